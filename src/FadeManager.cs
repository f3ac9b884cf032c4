using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Full-screen overlay that fades the scene in (alpha 1 to 0) and out (alpha 0 to 1).
/// </summary>
public class FadeManager : MonoBehaviour
{
    [SerializeField] Image FadeImage;

    // Calls may overlap; the newest one moves the alpha and the older ones stop.
    private int fadeCnt = 0;

    void Awake()
    {
        //シーン開始時は暗転している
        setAlpha(1f);
    }

    //フェードイン
    public IEnumerator FadeIn(float time)
    {
        return Fade(1f, 0f, time);
    }

    //フェードアウト
    public IEnumerator FadeOut(float time)
    {
        return Fade(0f, 1f, time);
    }

    //完全に透明ならtrue
    public bool is_alpha0()
    {
        return FadeImage.color.a <= 0f;
    }

    IEnumerator Fade(float from, float to, float time)
    {
        int myCnt = ++fadeCnt;
        float tmp_time = 0;

        while (tmp_time < time)
        {
            if (myCnt != fadeCnt)
            {
                yield break;
            }
            tmp_time += Time.deltaTime;
            setAlpha(tmp_time >= time ? to : from + (to - from) * tmp_time / time);
            yield return null;
        }
        if (myCnt == fadeCnt)
        {
            setAlpha(to);
        }
    }

    private void setAlpha(float alpha)
    {
        FadeImage.color = new Color(FadeImage.color.r, FadeImage.color.g, FadeImage.color.b, alpha);
    }
}
