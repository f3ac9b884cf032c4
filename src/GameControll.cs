/*
 * Holds static state and helpers shared across scenes: the next scene name, location and weather
 * flags, and the saved GameData with its SP, volumes, counters and unlocked characters. LoadScene
 * always opens the Loading scene, which reads LoadTargetName to decide where to go next. SP
 * refills at a rate chosen by the SP type, and set_SPType only lets that rate get faster. The
 * Android helpers check runtime permissions through JNI.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// ゲーム全体を管理する処理
// シーン移行の際のデータの受け渡しや、共通して使う値（位置情報、天気情報、所持ポイントなど）をここで管理する

public class GameControll : MonoBehaviour
{
    public static string LoadTargetName;    //ロード先のシーン名
    public static float GPS_lat;  //緯度
    public static float GPS_lon;  //経度
    public static bool isSuccess_GetGPS = false;    //位置情報取得できていればtrue
    public static Weather.Status weatherstatus;   //天気
    public static bool isSuccess_GetWeather = false;//天気情報を取得できていればtrue
    public static bool isSuccess_GetPlace = false;    //GPS情報を地名に変えることができていればtrue
    public static bool isSuccessConnect = false;
    public static GameData gamedata = new GameData();
    public static float Unitytime = 0;//Unityのスタート時からの経過時間(秒)
    /// <summary>
    /// SP cap used by get_maxSP_time, get_nextSP_time and SP_Plus.
    /// </summary>
    public static float SP_MAX = 3;//SP最大値

    /// <summary>
    /// The destination is stored before switching, because the Loading scene reads LoadTargetName
    /// when it starts.
    /// </summary>
    public static void LoadScene(string TargetName)
    {
        //LoadingSceneへ遷移
        LoadTargetName = TargetName;
        LoadScene();
    }

    public static void LoadScene()
    {
        //LoadingSceneへ遷移
        SceneManager.LoadScene("Loading");
    }

    public static void resetGPSDatas()
    {
        // Clears the coordinates and the GPS and weather flags; isSuccess_GetPlace is left as it
        // is.
        GPS_lat = 0;
        GPS_lon = 0;
        isSuccess_GetGPS = false;
        isSuccess_GetWeather = false;
    }

    public static bool get_AdsOn()
    {
        // The sugotoku and ausp builds never show ads, whatever the SP type.
        if (Data.apkType == Data.ApkType.sugotoku || Data.apkType == Data.ApkType.ausp)
        {
            return false;
        }

        if (gamedata.SPType == Data.SPType.min60)
        {
            //SPの消費タイプが60分の場合は広告を流す
            return true;

        }
        else
        {
            //それ以外の場合は広告を流さない
            return false;

        }

    }

    //SPの燃費
    public static float Get_SP_base()
    {
        check_SPTypeItem();

        // The purchased rates apply only on the ios and gp builds; every other build always gets
        // 3600.
        if (Data.apkType == Data.ApkType.ios || Data.apkType == Data.ApkType.gp)
        {
            // Returns the seconds one SP point takes to refill; a type with no case here falls
            // through to 3600.
            switch (gamedata.SPType)
            {
                case Data.SPType.min60:
                    return 3600;
                case Data.SPType.min30:
                    return 1800;
                case Data.SPType.min15:
                    return 900;
                case Data.SPType.min1:
                    return 60;
            }
        }

        return 3600;
    }

    //SPの消費タイプ変更
    public static void set_SPType(Data.SPType type, DateTime datetime = default(DateTime))
    {

        // A type is accepted only if it refills at least as fast as the current one, in the order
        // min1, min15, min30, min60. With the current type min15, a request for min30 or min60
        // returns with nothing changed or saved, while min15 or min1 goes through.
        switch (type)
        {
            case Data.SPType.min1:
                break;

            case Data.SPType.min15:
                if (gamedata.SPType == Data.SPType.min1)
                {
                    return;
                }
                break;

            case Data.SPType.min30:
                if (gamedata.SPType == Data.SPType.min1)
                {
                    return;
                }
                else if (gamedata.SPType == Data.SPType.min15)
                {
                    return;
                }
                break;

            case Data.SPType.min60:
                if (gamedata.SPType == Data.SPType.min1)
                {
                    return;
                }
                else if (gamedata.SPType == Data.SPType.min15)
                {
                    return;
                }
                else if (gamedata.SPType == Data.SPType.min30)
                {
                    return;
                }
                break;
        }

        gamedata.SPType = type;
        // With no date given, the expiry is set to the stored gamedata.datetime; with a date, the
        // expiry only moves later.
        if (datetime == default(DateTime))
        {
            gamedata.datetime_ItemExpirationDate = gamedata.datetime;
        }
        else
        {
            if (datetime > gamedata.datetime_ItemExpirationDate)
            {
                gamedata.datetime_ItemExpirationDate = datetime;
            }
        }
        Data.Save();
    }

    //SPの燃費有効期限確認
    public static void check_SPTypeItem()
    {

    }

    //今のSPを満タンにするまでの時間をはじき出す
    public static float get_maxSP_time()
    {
        // Seconds to full: at SP 1 and 3600 per point, (3 - 1) x 3600 = 7200.
        return (SP_MAX - gamedata.SP) * Get_SP_base();
    }

    //次のSPが回復するまでの時間をはじき出す
    public static float get_nextSP_time()
    {
        float tmp_time = (SP_MAX - gamedata.SP) * Get_SP_base();
        // Remainder of a whole-point refill; with SP 1.5 it is 5400 % 3600 = 1800. When SP is a
        // whole number below the maximum the remainder is 0, and a whole point is still to come.
        tmp_time = tmp_time % Get_SP_base();
        // At SP_MAX the remainder is 0 but the condition fails, so 0 is returned.
        if (tmp_time == 0 && gamedata.SP < SP_MAX) { tmp_time = Get_SP_base(); }
        return tmp_time;
    }

    public static void useSP(float Point)
    {
        //SP消費
        float tmp_sp = gamedata.SP;
        tmp_sp -= Point;
        // Clamps at 0: SP 0.5 minus 1 leaves 0, not -0.5.
        if (tmp_sp < 0)
        {
            gamedata.SP = 0;
        }
        else
        {
            gamedata.SP = tmp_sp;
        }
    }

    public static void SP_Plus(float Point)
    {
        //SP回復
        float tmp_sp = gamedata.SP;
        tmp_sp += Point;
        // Clamps at SP_MAX: SP 2.5 plus 1 gives 3.
        if (tmp_sp > SP_MAX)
        {
            gamedata.SP = SP_MAX;
        }
        else
        {
            gamedata.SP = tmp_sp;
        }

    }

    public static DateTime getDateTime()
    {
        DateTime result;

        // When a stored datetime exists, the result adds the real time elapsed since Unitytime in
        // whole milliseconds, so Unitytime is read as the realtimeSinceStartup value matching that
        // datetime. Otherwise the device clock is used.
        if (!DateTime.Equals(gamedata.datetime, default(DateTime)))
        {
            result = gamedata.datetime + new TimeSpan(0, 0, 0, 0, Mathf.FloorToInt((Time.realtimeSinceStartup - Unitytime) * 1000));
        }
        else
        {
            result = DateTime.Now;
        }

        return result;
    }

    public static void ZukanShowCnt_plus(string zukanId)
    {
        // The first sighting of an id adds it with count 1; later sightings increment it.
        if (GameControll.gamedata.ZukanShowCnt.ContainsKey(zukanId))
        {
            GameControll.gamedata.ZukanShowCnt[zukanId]++;
        }
        else
        {
            GameControll.gamedata.ZukanShowCnt.Add(zukanId, 1);
        }
    }

    public static int showncnt_animationId_byZukanId(string zukanid)
    {
        return showncnt_animationId_byZukanData(Data.getZukanData_byid(zukanid));
    }

    public static int showncnt_animationId_byZukanData(ZukanData zukandata)
    {
        int result = 0;

        // Counts the entry's animation ids marked true in CharaIsShow; ids missing from the
        // dictionary count as not shown.
        foreach (string chara in zukandata.animationIds)
        {
            if (GameControll.gamedata.CharaIsShow.ContainsKey(chara))
            {
                if (GameControll.gamedata.CharaIsShow[chara] == true)
                {
                    result++;
                }
            }
        }

        return result;
    }

    public static void GetChara_byId(string animationId)
    {
        //データにキャラクター追加する
        if (GameControll.gamedata.CharaIsShow.ContainsKey(animationId))
        {
            GameControll.gamedata.CharaIsShow[animationId] = true;
        }
        else
        {
            GameControll.gamedata.CharaIsShow.Add(animationId, true);
        }
    }

    public static float getSEVolume()
    {
        if (gamedata != null)
        {
            // The stored volume is divided by 10, so 7 gives 0.7. Without game data the defaults
            // are 1 for SE and 0.4 for BGM.
            return gamedata.SEVolume / 10f;
        }
        else
        {
            return 1;
        }
    }

    public static float getBGMVolume()
    {
        if (gamedata != null)
        {
            return gamedata.BGMVolume / 10f;
        }
        else
        {
            return 0.4f;
        }
    }

    public static void IncrementOpenDoorCnt()
    {
        gamedata.OpenDoorCnt++;
    }

    public static void IncrementScreenShotCnt()
    {
        gamedata.ScreenShotCnt++;
    }

    //指定したパーミッションを持ってるかチェックしてNGだった場合はパーミッションを要求する。返り値でパーミッションを持ってるか判定する。false:NG(パーミッション無し)
    public static bool CheckPermission(string permission)
    {
        // Asks Android's ContextCompat.checkSelfPermission about the current Unity activity, where
        // 0 is PERMISSION_GRANTED. Otherwise the permission is requested and false is returned, so
        // false means it was missing when checked, not the user's answer.
        using (AndroidJavaClass jp = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = jp.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaClass contextCompat = new AndroidJavaClass("android.support.v4.content.ContextCompat"))
                {
                    int permissionCheck = contextCompat.CallStatic<int>("checkSelfPermission", currentActivity, permission);
                    if (permissionCheck == 0)
                    {
                        //持ってるのでtrue
                        return true;
                    }
                }
            }
        }

        requestPermission(permission);
        //持ってないのでfalse（要求済み）
        return false;
    }

    //指定したパーミッションを持ってるかチェックする（要求はしない）。false:NG(パーミッション無し)
    public static bool CheckPermission_norequest(string permission)
    {
        // Same check as CheckPermission, but a missing permission only returns false and nothing
        // is requested.
        using (AndroidJavaClass jp = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = jp.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaClass contextCompat = new AndroidJavaClass("android.support.v4.content.ContextCompat"))
                {
                    int permissionCheck = contextCompat.CallStatic<int>("checkSelfPermission", currentActivity, permission);
                    if (permissionCheck == 0)
                    {
                        //持ってるのでtrue
                        return true;
                    }
                }
            }
        }

        //持ってないのでfalse
        return false;
    }

    public static void requestPermission(string permission)
    {
        // Calls the static requestPermission method on the myUnityPlayerNativeActivity Java class.
        using (AndroidJavaClass testUnityPlayerActivity = new AndroidJavaClass("com.unity3d.player.myUnityPlayerNativeActivity"))
        {
            testUnityPlayerActivity.CallStatic("requestPermission", permission);
        }
    }

}
