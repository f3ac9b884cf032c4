/*
 * Runs the Loading scene. It loads saved data and, if the catch copy has not been shown, plays it
 * on a black background. Meanwhile it loads the target scene in the background with activation
 * held back. LoadTargetScene fetches update data and loads all game data, then waits on the catch
 * copy, the scene load, SPControll and an interstitial ad, and then a minimum display time.
 * Finally it fades out and lets the new scene activate. showCatchCopy and LoadTargetScene share
 * StartTime and the saved ChatchCopy_showed flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingMain : MonoBehaviour
{
    [SerializeField] FadeManager FadeManager;
    [SerializeField] SPControll SPControll;
    [SerializeField] UpdaterControll UpdaterControll;
    [SerializeField] GameObject LoadingObject;
    float StartTime;

    //カラフル！AR 見てね
    [SerializeField] Text text1;
    [SerializeField] Text text2;
    // Use this for initialization
    void Start()
    {
        Data.Load();


        //キャッチコピーを見たことがあるかどうか
        if (GameControll.gamedata.ChatchCopy_showed == false)
        {
            LoadingObject.SetActive(false);
            text1.gameObject.SetActive(true);
            text2.gameObject.SetActive(true);
            Camera.main.backgroundColor = new Color(0, 0, 0, 1);

            StartCoroutine(showCatchCopy());
        }

        StartCoroutine(LoadTargetScene());
    }



    IEnumerator LoadTargetScene()
    {
        StartTime = Time.time;

        AsyncOperation Sync;
        // A null or empty target falls back to Niwasaki.
        if (GameControll.LoadTargetName == null || GameControll.LoadTargetName.Equals(string.Empty))
        {
            Sync = SceneManager.LoadSceneAsync("Niwasaki");
        }
        else
        {
            Sync = SceneManager.LoadSceneAsync(GameControll.LoadTargetName);
        }

        // Holding activation keeps the loaded scene from replacing this one, and Unity reports
        // progress only up to 0.9 while it is held.
        Sync.allowSceneActivation = false;

        // The fade-in is started but not awaited, so it runs alongside the following steps.
        StartCoroutine(FadeManager.FadeIn(0.3f));

        yield return new WaitForSeconds(0.1f);

        yield return UpdaterControll.getUpdateData();

        yield return new WaitForEndOfFrame();

        Data.LoadAllData(true);

        if (Data.isDebug)
        {
            Debug.Log("LoadedAllData");
        }

        yield return new WaitForEndOfFrame();

        //読み込みが進んでいるならシーンをロードする
        while (GameControll.gamedata.ChatchCopy_showed == false || Sync.progress < 0.9f || (SPControll.get_isConnect() && (Time.time - StartTime) < 5)
            || ((Data.apkType == Data.ApkType.gp || Data.apkType == Data.ApkType.ios) && (Time.time - StartTime) < 5 && !AdMobScript.InterstitialLoaded_static()))
        {
            yield return null;
        }

        // The screen stays up for at least 3 s. showCatchCopy resets StartTime when it ends, so
        // after the catch copy both the 5 s and 3 s windows count from then.
        while ((Time.time - StartTime) < 3)
        {
            yield return new WaitForEndOfFrame();
        }

        //ロード完了
        yield return FadeManager.FadeOut(0.3f);

        Sync.allowSceneActivation = true;
    }


    //キャッチコピー表示
    IEnumerator showCatchCopy()
    {
        yield return StartCoroutine(FadeManager.FadeIn(0.5f));

        yield return FadeInText(new Text[] { text1 }, 2.0f);
        yield return FadeInText(new Text[] { text2 }, 2.0f);

        yield return new WaitForSeconds(3.0f);

        yield return FadeOutText(new Text[] { text1, text2 }, 2.0f);

        yield return StartCoroutine(FadeManager.FadeOut(0.5f));

        StartTime = Time.time;
        LoadingObject.SetActive(true);
        text1.gameObject.SetActive(false);
        text2.gameObject.SetActive(false);

        Camera.main.backgroundColor = new Color(1, 1, 1, 1);

        StartCoroutine(FadeManager.FadeIn(0.3f));

        // Setting this flag releases the first wait loop in LoadTargetScene, so the scene cannot
        // switch before the copy finishes.
        GameControll.gamedata.ChatchCopy_showed = true;
        Data.Save();
    }

    //テキストをフェードイン演出
    IEnumerator FadeInText(Text[] texts, float time)
    {
        float tmp_time = 0;

        while (tmp_time < time)
        {
            tmp_time += Time.deltaTime;
            foreach (Text text in texts)
            {
                if (tmp_time >= time)
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, 1f);
                }
                else
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, tmp_time / time);

                }
            }
            yield return new WaitForEndOfFrame();
        }

    }

    //テキストをフェードアウト演出
    IEnumerator FadeOutText(Text[] texts, float time)
    {
        float tmp_time = 0;

        while (tmp_time < time)
        {
            tmp_time += Time.deltaTime;
            foreach (Text text in texts)
            {
                if (tmp_time >= time)
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
                }
                else
                {
                    text.color = new Color(text.color.r, text.color.g, text.color.b, (time - tmp_time) / time);
                }
            }
            yield return new WaitForEndOfFrame();
        }

    }


}
