/*
 * Shows the logo, counts an app start, saves, and moves to the Niwasaki scene through the loading
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoMain : MonoBehaviour
{
    [SerializeField] FadeManager FadeManager;
    [SerializeField] WaitInput WaitInput;

    private void Awake()
    {
        // Screens 2560 or more pixels tall are halved, so 1440 by 2560 becomes 720 by 1280 in
        // fullscreen.
        if (Screen.height >= 2560)
        {
            Screen.SetResolution(Screen.width / 2, Screen.height / 2, true);
        }
        // The interstitial is requested here so it can load before the loading scene waits for it.
        if (GameControll.get_AdsOn())
        {
            AdMobScript.RequestInterstitial_static();
        }

    }

    // Use this for initialization
    void Start()
    {

        Data.Load();
        StartCoroutine(showLogo());

    }


    IEnumerator showLogo()
    {
        StartCoroutine(FadeManager.FadeIn(0.5f));

        yield return WaitInput.WaitInputTouch(3.0f);

        GameControll.gamedata.AppliStartCnt++;
        Data.Save();
        yield return StartCoroutine(FadeManager.FadeOut(0.5f));

        GameControll.LoadScene("Niwasaki");
    }
}
