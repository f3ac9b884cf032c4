// Stand-in for the WebViewObject plug-in: keeps the URL, margins and visibility it was given and
// renders nothing. A file:// page must exist.
using System;
using System.IO;

public class WebViewObject : UnityEngine.MonoBehaviour
{
    private Action<string> callback;
    public string url { get; private set; }
    public bool visibility { get; private set; }
    public int[] margins { get; private set; }

    public void Init(Action<string> cb, bool transparent) { callback = cb; }
    public void SetMargins(int left, int top, int right, int bottom) { margins = new[] { left, top, right, bottom }; }
    public void SetVisibility(bool v) { visibility = v; }
    public void LoadURL(string url)
    {
        if (url.StartsWith("file://") && !File.Exists(Uri.UnescapeDataString(url.Substring(7))))
            throw new FileNotFoundException("WebViewObject: no page at " + url);
        this.url = url;
        Console.WriteLine("[WebView] " + url);
    }
    public void EvaluateJS(string js) { }
}
