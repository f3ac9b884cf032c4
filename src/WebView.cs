/*
 * Opens an in-game web view, either for a bundled HTML page copied into persistent storage or for
 * a remote URL that is fetched first to test the connection. notTouch is the object made active
 * while a view is open; close_wv and BackWebView destroy the view and deactivate it. While a URL
 * request is in progress, isrun_open_wv_byURL blocks a second request and makes close_wv do
 * nothing. check_timeout ends a fetch through the shared time_out flag.
 */
using UnityEngine;
using System.Collections;
using UnityBilling;

public class WebView : MonoBehaviour
{
	private string m_filePath;

	private WebViewObject wv = null;

	public GameObject notTouch;

	private bool wv_cor = false;

    private bool time_out = false;

    [SerializeField]
	private BillingScriptMain BillingScriptMain;

	private bool isrun_open_wv_byURL = false;

	/// <summary>
	/// Plays the submit sound and activates notTouch before the page loads, then runs the load as a
	/// coroutine.
	/// </summary>
	public void open_wv_button(string fName)
	{
		SoundControll.PlaySE(SoundControll.fName_submit, 3f);

        notTouch.SetActive(true);
        StartCoroutine(open_wv_byfName(fName));
    }
    private IEnumerator open_wv_byfName(string fName)
    {
        if (!fName.Equals(string.Empty))
        {
            wv = new GameObject("WebViewObject").AddComponent<WebViewObject>();
            wv.Init((msg) => Debug.Log(msg), false);
            wv.SetMargins(10, 200, 10, 30);
            wv.SetVisibility(true);

            string src = System.IO.Path.Combine(Data.path_Html, fName);
            string dst = System.IO.Path.Combine(Application.persistentDataPath, fName);

            string result = string.Empty;
            // A source containing "://" cannot be read with File, so it is fetched with WWW; a
            // plain path is read directly.
            if (src.Contains("://"))
            {
                WWW www = new WWW(src);
                yield return www;
                result = www.text;
                www.Dispose();
            }
            else
            {
                result = System.IO.File.ReadAllText(src);
            }
            // The page is copied to persistentDataPath and loaded from there as a file URL, with
            // spaces escaped as %20.
            System.IO.File.WriteAllText(dst, result);
            wv.LoadURL("file://" + dst.Replace(" ", "%20"));
            // On platforms other than Android, injected script defines window.Unity.call when the
            // page loads; each call adds and then removes an iframe whose src is "unity:" plus the
            // message.
            if (Application.platform != RuntimePlatform.Android)
            {
                wv.EvaluateJS(
                    "window.addEventListener('load', function() {" +
                    "\twindow.Unity = {" +
                    "\t\tcall:function(msg) {" +
                    "\t\t\tvar iframe = document.createElement('IFRAME');" +
                    "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
                    "\t\t\tdocument.documentElement.appendChild(iframe);" +
                    "\t\t\tiframe.parentNode.removeChild(iframe);" +
                    "\t\t\tiframe = null;" +
                    "\t\t}" +
                    "\t}" +
                    "}, false);");
            }
        }
    }

    /// <summary>
    /// Ignored while an earlier URL request is still running, so repeated taps start only one
    /// request.
    /// </summary>
    public void openURL_wv_button(string URL)
    {
        if(!isrun_open_wv_byURL)
        {
            SoundControll.PlaySE(SoundControll.fName_submit, 3f);

            StartCoroutine(open_wv_byURL(URL));
        }
    }
    private IEnumerator open_wv_byURL(string URL)
    {
        if (!URL.Equals(string.Empty))
        {
            isrun_open_wv_byURL = true;
            WWW www = new WWW(URL);
            time_out = false;
            // Gives the request a 10-second real-time limit; time_out is reset just before, so a
            // flag left from an earlier request does not end this one.
            StartCoroutine(check_timeout(www, 10f));

            while (!www.isDone && !time_out)
            {
                yield return null;
            }

            if (time_out)
            {
                if (Data.isDebug)
                {
                    Debug.Log("open_wv_byURL : timeout" + "\nURL : " + URL);
                }
                isrun_open_wv_byURL = false;
                // Each failure path clears the busy flag first and reports through
                // BillingScriptMain's error dialog; notTouch is activated only on success.
                BillingScriptMain.OpenBillingErrorDialog_text("接続がタイムアウトしました。");
            }
            else if (www.error != null)
            {
                if (Data.isDebug)
                {
                    Debug.Log("open_wv_byURL : error" + "\nURL : " + URL);
                    Debug.Log(www.error);
                }
                isrun_open_wv_byURL = false;
                BillingScriptMain.OpenBillingErrorDialog_text("通信に失敗しました。");
            }
            else if (www.isDone)
            {
                notTouch.SetActive(true);

                if (Data.isDebug)
                {
                    Debug.Log("open_wv_byURL : success" + "\nURL : " + URL);
                }

                wv = new GameObject("WebViewObject").AddComponent<WebViewObject>();
                wv.Init((msg) => Debug.Log(msg), false);
                wv.SetMargins(10, 200, 10, 30);
                wv.SetVisibility(true);

                wv.LoadURL(www.url);
                yield return null;

                if (Application.platform != RuntimePlatform.Android)
                {
                    wv.EvaluateJS(
                        "window.addEventListener('load', function() {" +
                        "\twindow.Unity = {" +
                        "\t\tcall:function(msg) {" +
                        "\t\t\tvar iframe = document.createElement('IFRAME');" +
                        "\t\t\tiframe.setAttribute('src', 'unity:' + msg);" +
                        "\t\t\tdocument.documentElement.appendChild(iframe);" +
                        "\t\t\tiframe.parentNode.removeChild(iframe);" +
                        "\t\t\tiframe = null;" +
                        "\t\t}" +
                        "\t}" +
                        "}, false);");
                }
                // The busy flag stays set for 0.2 seconds after the load starts, and close_wv does
                // nothing while it is set.
                yield return new WaitForSeconds(0.2f);
                isrun_open_wv_byURL = false;
            }
            else
            {
                if (Data.isDebug)
                {
                    Debug.Log("open_wv_byURL : failed" + "\nURL : " + URL);
                }
                isrun_open_wv_byURL = false;
                BillingScriptMain.OpenBillingErrorDialog_text("通信に失敗しました。");
            }
            www.Dispose();
        }
    }
    private IEnumerator check_timeout(WWW www, float timeout)
    {
        float request_time = Time.realtimeSinceStartup;

        while (!www.isDone && !time_out)
        {
            if (Time.realtimeSinceStartup - request_time >= timeout)
            {
                time_out = true;
                if (Data.isDebug)
                {
                    Debug.Log("TimeOut");
                }
                break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Does nothing while a URL request is running. Otherwise it destroys any open view and, if
    /// notTouch is active, plays the cancel sound and deactivates it.
    /// </summary>
    public void close_wv()
	{
		if (!isrun_open_wv_byURL)
		{
			if (wv != null)
			{
				Destroy(wv.gameObject);
			}

			if (notTouch.activeSelf)
			{
				SoundControll.PlaySE(SoundControll.fName_cancel, 3f);
				notTouch.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Returns whether notTouch was active, in which case close_wv has been called; that call does
	/// nothing while a URL request is running.
	/// </summary>
	public bool BackWebView()
	{
		if (notTouch.activeSelf)
		{
			close_wv();
			return true;
		}
		else
		{
			return false;
		}
	}

    /// <summary>
    /// Chooses the help page by build type; any other Data.apkType opens nothing.
    /// </summary>
    public void OpenHelpButton()
    {
        switch (Data.apkType)
        {
            case Data.ApkType.gp:
                open_wv_button("help_android.html");
                break;
            case Data.ApkType.sugotoku:
                open_wv_button("help.html");
                break;
            case Data.ApkType.ausp:
                open_wv_button("help.html");
                break;
            case Data.ApkType.ios:
                open_wv_button("help_ios.html");
                break;
        }
    }
}
