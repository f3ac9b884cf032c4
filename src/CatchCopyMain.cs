/*
 * Plays the two-line catch copy once. It loads saved data and fades the screen in, then fades each
 * line in for two seconds, holds for three seconds and fades both out. It then records that the
 * copy was shown, saves, fades the screen out and goes to Niwasaki by way of the loading scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CatchCopyMain : MonoBehaviour
{
    [SerializeField] FadeManager FadeManager;
    [SerializeField] WaitInput WaitInput;

    //カラフル！AR 見てね
    [SerializeField] Text text1;
    [SerializeField] Text text2;

    // Use this for initialization
    void Start()
    {

        Data.Load();
        StartCoroutine(showCatchCopy());

    }

    IEnumerator showCatchCopy()
    {
        yield return StartCoroutine(FadeManager.FadeIn(0.5f));

        yield return FadeInText(new Text[] { text1 }, 2.0f);
        yield return FadeInText(new Text[] { text2 }, 2.0f);

        yield return new WaitForSeconds(3.0f);

        yield return FadeOutText(new Text[] { text1, text2 }, 2.0f);


        // The flag is saved before the fade-out and scene change, so the stored data already marks
        // the copy as seen while those run.
        GameControll.gamedata.ChatchCopy_showed = true;
        Data.Save();

        yield return StartCoroutine(FadeManager.FadeOut(0.5f));


        GameControll.LoadScene("Niwasaki");
    }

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
                    // Alpha rises linearly with elapsed time, so 0.5 s into a 2 s fade gives 0.25.
                    // The final step is set to exactly 1 because the elapsed time can pass the
                    // duration.
                    text.color = new Color(text.color.r, text.color.g, text.color.b, tmp_time / time);

                }
            }
            yield return new WaitForEndOfFrame();
        }

    }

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
                    // Alpha falls with the share of time left: 1.5 s into a 2 s fade leaves 0.25.
                    text.color = new Color(text.color.r, text.color.g, text.color.b, (time - tmp_time) / time);
                }
            }
            yield return new WaitForEndOfFrame();
        }

    }
}
