// Stand-in for the device's camera (WebCamTexture, one stand-in camera) and for WWW: a real HTTP
// request made at once. The setting GAME_SERVER points every http(s) request at the stand-in
// server on this machine, keeping the original host as the first path segment; file:// reads the
// file. Without the setting no request leaves the process: it fails as an unreachable host.
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; internal set; }
    }

    public class WebCamTexture : Texture
    {
        public static WebCamDevice[] devices { get { return new[] { new WebCamDevice { name = "Stand-in camera" } }; } }
        private bool playing;
        public int videoRotationAngle { get { return 0; } }
        public bool didUpdateThisFrame { get { return playing; } }
        public WebCamTexture(string deviceName) { name = deviceName; width = Screen.width; height = Screen.height; }
        public void Play() { playing = true; Console.WriteLine("[Camera] " + name + " playing"); }
        public void Pause() { playing = false; Console.WriteLine("[Camera] " + name + " paused"); }
        public void Stop() { playing = false; Console.WriteLine("[Camera] " + name + " stopped"); }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; private set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

        public WWW(string url)
        {
            this.url = url;
            try
            {
                if (url.StartsWith("file://")) bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
                else Fetch(url);
            }
            catch (Exception e) { error = e.Message; bytes = null; }
            isDone = true;
        }

        private void Fetch(string url)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            if (string.IsNullOrEmpty(server)) throw new Exception("Cannot resolve destination host");
            var uri = new Uri(url);
            string target = server.TrimEnd('/') + "/" + uri.Host + uri.PathAndQuery;
            using (HttpResponseMessage r = client.GetAsync(target).Result)
            {
                if (!r.IsSuccessStatusCode) throw new Exception((int)r.StatusCode + " " + r.ReasonPhrase);
                bytes = r.Content.ReadAsByteArrayAsync().Result;
            }
        }

        public void Dispose() { bytes = null; }

    }
}
