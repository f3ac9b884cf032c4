// Stand-in for the engine services the scripts read: Time (virtual), Screen, Application, Debug,
// Handheld, Camera and audio. Settings come from environment variables (see README).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale = 1;
        public static int frameCount { get { return PlayerLoop.frameCount; } }
        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }
        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }
    }

    public static class Screen
    {
        private static int[] size = ReadSize();
        private static int[] ReadSize()
        {
            string s = Environment.GetEnvironmentVariable("GAME_SCREEN") ?? "720x1280";
            string[] p = s.Split('x');
            return new[] { int.Parse(p[0]), int.Parse(p[1]) };
        }
        public static int width { get { return size[0]; } }
        public static int height { get { return size[1]; } }
        public static void SetResolution(int width, int height, bool fullscreen) { size = new[] { width, height }; }
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>
        /// Unity reports the platform the player really runs on, but this stub reports Android
        /// unless code assigns the field.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string bundleIdentifier = "com.example.garden";
        internal static bool quitting;
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "garden");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static void OpenURL(string url) { Console.WriteLine("[Application] open URL " + url); }
        /// <summary>
        /// Unity closes the application, but here Quit only sets the flag that ConsolePlayer.Run
        /// checks before it reads each command.
        /// </summary>
        public static void Quit() { Console.WriteLine("[Application] quit"); quitting = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public static class Handheld
    {
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera tagged MainCamera, but here it is the
                // first camera on any active object, with no tag check.
                foreach (GameObject go in PlayerLoop.allObjects)
                    if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }
    }

    public partial class AudioClip : Object
    {
        public float length { get; private set; }
        internal AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        private float volumeValue = 1;
        public float volume
        {
            get { return volumeValue; }
            set
            {
                if (isPlaying && value != volumeValue) Console.WriteLine("[Sound] " + (clip != null ? clip.name : "(none)") + " volume " + value.ToString("0.##"));
                volumeValue = value;
            }
        }
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[Sound] play " + (clip != null ? clip.name : "(none)") + " volume " + volume.ToString("0.##") + (loop ? " loop" : ""));
        }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Pause only clears isPlaying, just as Stop does.
        /// </summary>
        public void Pause() { isPlaying = false; }
    }
}
