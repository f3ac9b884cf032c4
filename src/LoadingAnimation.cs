/*
 * Animates the loading screen every frame: three dots appear one after another in a one-second
 * cycle, and an image scrolls left and wraps around.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

//ロード時のドットのアニメーション処理
public class LoadingAnimation : MonoBehaviour
{
    float time;
    [SerializeField] GameObject[] LoadingDots;
    [SerializeField] GameObject Image;
    [SerializeField] float speed;

    // Update is called once per frame
    void Update()
    {
        LoadingTextAnimation();
        ImageAnimation();
    }

    //ドットを点滅させる
    private void LoadingTextAnimation()
    {

        // Frame time is capped by Data.Min_deltaTime so a long frame cannot skip ahead; time runs
        // from 0 up to 1 second and then restarts at 0.
        time += Mathf.Min(Time.deltaTime, Data.Min_deltaTime);

        if (time < 0 || time >= 1)
        {
            time = 0;
        }

        // There are no dots before 0.25 s, then one from 0.25, two from 0.5 and three from 0.75;
        // SetActive is called only when a dot's state changes.
        if (time >= 0.25f)
        {
            if (!LoadingDots[0].activeSelf)
            {
                LoadingDots[0].SetActive(true);
            }
        }
        else
        {
            if (LoadingDots[0].activeSelf)
            {
                LoadingDots[0].SetActive(false);
            }
        }

        if (time >= 0.5f)
        {
            if (!LoadingDots[1].activeSelf)
            {
                LoadingDots[1].SetActive(true);
            }
        }
        else
        {
            if (LoadingDots[1].activeSelf)
            {
                LoadingDots[1].SetActive(false);
            }
        }

        if (time >= 0.75f)
        {
            if (!LoadingDots[2].activeSelf)
            {
                LoadingDots[2].SetActive(true);
            }
        }
        else
        {
            if (LoadingDots[2].activeSelf)
            {
                LoadingDots[2].SetActive(false);
            }
        }
    }


    //画像を動かす
    void ImageAnimation()
    {
        Image.transform.localPosition += Vector3.left * speed * Mathf.Min(Time.deltaTime, Data.Min_deltaTime);

        // Once past x -600 the image jumps 1200 to the right, so it loops over a 1200-unit span.
        if (Image.transform.localPosition.x < -600)
        {
            Image.transform.localPosition += Vector3.right * 1200;
        }

    }
}
