// Stand-in for UnityEngine.Input: touches, the mouse button as Unity simulates it from the first
// touch, the Escape key, and the location service. The console player feeds it frame by frame.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum LocationServiceStatus { Stopped, Initializing, Running, Failed }

    public struct LocationInfo
    {
        public float latitude;
        public float longitude;
    }

    /// <summary>The device location from the setting GAME_LOCATION ("lat,lon"); unset means location is off.</summary>
    public class LocationService
    {
        public LocationServiceStatus status { get; private set; }
        public LocationInfo lastData { get; private set; }
        public bool isEnabledByUser { get { return Environment.GetEnvironmentVariable("GAME_LOCATION") != null; } }
        public void Start()
        {
            if (!isEnabledByUser) return;
            string[] p = Environment.GetEnvironmentVariable("GAME_LOCATION").Split(',');
            lastData = new LocationInfo
            {
                latitude = float.Parse(p[0], CultureInfo.InvariantCulture),
                longitude = float.Parse(p[1], CultureInfo.InvariantCulture)
            };
            // Goes straight to Running; Unity reports Initializing first, until a location fix
            // arrives.
            status = LocationServiceStatus.Running;
        }
        public void Stop() { status = LocationServiceStatus.Stopped; }
    }

    public static class Input
    {
        private class Frame
        {
            public Touch[] touches = new Touch[0];
            public KeyCode key;
            public Action events;
        }
        private static readonly Queue<Frame> queue = new Queue<Frame>();
        private static Frame current = new Frame();
        private static Vector3 lastPosition;
        public static readonly LocationService location = new LocationService();

        /// <summary>Queues one frame of input: the touches held in it, a key pressed in it, and the
        /// pointer events the event system sends in it.</summary>
        public static void Feed(Touch[] touches, KeyCode key = KeyCode.None, Action events = null)
        {
            queue.Enqueue(new Frame { touches = touches ?? new Touch[0], key = key, events = events });
        }
        public static bool pending { get { return queue.Count > 0; } }

        internal static void BeginFrame()
        {
            current = queue.Count > 0 ? queue.Dequeue() : new Frame();
            if (current.touches.Length > 0) lastPosition = current.touches[0].position;
        }
        internal static void SendEvents()
        {
            try { current.events?.Invoke(); }
            catch (Exception e) { PlayerLoop.LogException(e); }
        }
        internal static void Reset() { queue.Clear(); current = new Frame(); }

        public static int touchCount { get { return current.touches.Length; } }
        public static Touch[] touches { get { return (Touch[])current.touches.Clone(); } }
        public static Touch GetTouch(int index) { return current.touches[index]; }
        public static Vector3 mousePosition { get { return lastPosition; } }

        private static bool Phase(int button, Func<TouchPhase, bool> test)
        {
            return button == 0 && current.touches.Length > 0 && test(current.touches[0].phase);
        }
        public static bool GetMouseButton(int button) { return Phase(button, p => p != TouchPhase.Ended && p != TouchPhase.Canceled); }
        public static bool GetMouseButtonDown(int button) { return Phase(button, p => p == TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return Phase(button, p => p == TouchPhase.Ended); }
        public static bool GetKey(KeyCode key) { return current.key == key && key != KeyCode.None; }
        public static bool GetKeyDown(KeyCode key) { return GetKey(key); }
    }
}
