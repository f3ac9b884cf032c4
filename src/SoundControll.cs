/*
 * Plays a one-shot sound effect by name on its own persistent GameObject at the main camera's
 * position, and removes that object once the clip and an extra delay have passed. The static
 * fields hold the effect names; PlaySE finds the clip and myPlayClipAtPoint owns the object's
 * lifetime.
 */
using UnityEngine;

public class SoundControll : MonoBehaviour 
{
    // ※破棄して音が鳴らなくなるまでの時間（秒数）を引数に渡す
    // SE ドアを開く
    public static string fName_opDoor = "se01";
    // SE ドアを閉める
    public static string fName_clDoor1 = "se02";
    // SE ドアを閉める
    public static string fName_clDoor2 = "se03";
    // SE 決定
    public static string fName_open = "se04";
    // SE キャンセル
    public static string fName_cancel = "se05";
    // SE 選択
    public static string fName_kursor = "se06";
    // SE 閉じたり、変更したり
    public static string fName_submit = "se07";
    // SE シャッター
    public static string fName_camera = "se08";
    // SE 枡に石門銭
    public static string fName_coin = "se09";
    // SE 街作成時のカタカタ音、餌を回収した音
    public static string fName_katakata = "se10";
    // SE もりあげ
    public static string fName_moriage1 = "se11";
    // SE もりあげ
    public static string fName_moriage2 = "se12";
    // SE 風
    public static string fName_wind = "se13";
    // SE カラス
    public static string fName_karasu = "se14";
    // SE 雨
    public static string fName_rain = "se15";
    // SE 虫
    public static string fName_suzumushi = "se16";



    /// <summary>
    /// Returns the playing GameObject, or null when the SE volume is 0 or neither source has the
    /// clip; when a clip is found, Camera.main must exist.
    /// </summary>
    public static GameObject PlaySE(string fName, float destroy_tPlus = 3f)
    {
        // Runs on every call, even when nothing will play.
        Resources.UnloadUnusedAssets();
        if (GameControll.gamedata.SEVolume > 0)
        {
            AudioClip audio = Updater.getAudioData(fName);                          // oggファイルを読み込む
            if (audio != null)
            {
                return myPlayClipAtPoint(audio, Camera.main.transform.position, GameControll.getSEVolume(), destroy_tPlus);
            }
            else
            {
                // Falls back to the built-in asset under Resources/Sound/SE when Updater has no
                // clip of that name.
                audio = Resources.Load<AudioClip>("Sound/SE/" + fName);
                if (audio != null)
                {
                    return myPlayClipAtPoint(audio, Camera.main.transform.position, GameControll.getSEVolume(), destroy_tPlus);
                }
            }
        }

        return null;
    }

    // AudioSource コンポーネントを追加し、クリップを再生後に破棄する静的メソッド
    private static GameObject myPlayClipAtPoint(AudioClip clip, Vector3 position, float volume, float destroy_tPlus)
    {
        // 音の GameObject を生成し、シーン遷移後も残るようにする
        GameObject go = new GameObject(clip.name);                              // 何も構成要素を持っていないゲームオブジェクトを作る
        go.transform.position = position;                                       // オーディオ再生位置を決める デフォルトの引数でカメラの位置が設定されています

        DontDestroyOnLoad(go);

        // AudioSource コンポーネントをアタッチして、音を再生する
        AudioSource source = (AudioSource)go.AddComponent(typeof(AudioSource)); // オーディオソースを追加する オーディオソースは音源の中でどの位置で聞くかということを決める
        source.clip = clip;                                                     // 読み込んだ音源を変数に代入する
        source.volume = volume;                                                 // 音源のボリュームを調整する
        source.Play();                                                          // 音を出力する
        // At timeScale 0.5 a 2 s clip gives 1 s, so with the default 3 s extra the object goes
        // after 4 s.
        float cliplength = clip.length * Time.timeScale;                        // audioの長さ
        Destroy(go, cliplength + destroy_tPlus);                                // 各音の管理はtimeScaleを考慮してaudioを破棄する
        // Destroying the returned object stops the sound early.
        return go;
    }
}
