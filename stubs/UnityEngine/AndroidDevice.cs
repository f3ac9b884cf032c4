// Stand-ins for the Java classes the scripts call through AndroidJavaClass/AndroidJavaObject: the
// Unity activity, package manager, permissions, the game's native activity (notifications, places
// near the device, GCM option), the picture folder plug-in, intents and the activation screen.
// They do what the device would and print what a user would see happen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    [JavaClass("com.unity3d.player.UnityPlayer")]
    public class JavaUnityPlayer
    {
        public static JavaActivity currentActivity { get; } = new JavaActivity();
    }

    public class JavaActivity
    {
        /// <summary>
        /// Returns the activity itself; on Android, getApplicationContext returns the application's
        /// context, which is a different object.
        /// </summary>
        public JavaActivity getApplicationContext() { return this; }
        public JavaPackageManager getPackageManager() { return new JavaPackageManager(); }
        public string getPackageName() { return Application.bundleIdentifier; }
        /// <summary>
        /// Only prints the intent; Android would start the activity the intent resolves to, or
        /// throw ActivityNotFoundException if none matches.
        /// </summary>
        public void startActivity(JavaIntent intent) { Console.WriteLine("[Android] startActivity " + intent); }
    }

    /// <summary>Installed packages: this app and those named in GAME_INSTALLED_APPS (comma-separated).</summary>
    public class JavaPackageManager
    {
        public static int GET_ACTIVITIES { get { return 1; } }
        /// <summary>
        /// Any package name gives version "1.0.0" here, installed or not, and flags are ignored.
        /// Android's getPackageInfo gives the package's own version and throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public JavaPackageInfo getPackageInfo(string packageName, int flags) { return new JavaPackageInfo { versionName = "1.0.0" }; }
        public JavaList getInstalledApplications(int flags)
        {
            var apps = new List<object> { new JavaApplicationInfo { packageName = Application.bundleIdentifier } };
            foreach (string p in (Environment.GetEnvironmentVariable("GAME_INSTALLED_APPS") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                apps.Add(new JavaApplicationInfo { packageName = p.Trim() });
            return new JavaList(apps);
        }
    }
    public class JavaPackageInfo { public string versionName; }
    public class JavaApplicationInfo { public string packageName; }
    public class JavaList
    {
        private readonly List<object> items;
        public JavaList(List<object> items) { this.items = items; }
        public int size() { return items.Count; }
        public object get(int index) { return items[index]; }
    }

    [JavaClass("android.os.Build$VERSION")]
    public class JavaBuildVersion
    {
        /// <summary>
        /// Fixed at 23 here; on a device, SDK_INT is the API level of its Android version.
        /// </summary>
        public static int SDK_INT { get { return 23; } }
    }

    /// <summary>Permissions: a permission is granted once it has been requested, and the device keeps
    /// it (in GAME_DATA_PATH/permissions.txt, one a line).</summary>
    [JavaClass("android.support.v4.content.ContextCompat")]
    public class JavaContextCompat
    {
        internal static string File { get { return Path.Combine(Application.persistentDataPath, "permissions.txt"); } }
        public static int checkSelfPermission(JavaActivity activity, string permission)
        {
            return System.IO.File.Exists(File) && System.IO.File.ReadAllLines(File).Contains(permission) ? 0 : -1;
        }
    }

    [JavaClass("com.unity3d.player.myUnityPlayerNativeActivity")]
    public class JavaNativeActivity
    {
        /// <summary>The reminders scheduled, as the device's alarm manager keeps them.</summary>
        public static readonly List<DateTime> scheduled = new List<DateTime>();
        /// <summary>The notification option, which the device keeps (GAME_DATA_PATH/notification.txt); on until switched off.</summary>
        private static bool gcmOption
        {
            get { return !File.Exists(OptionFile) || File.ReadAllText(OptionFile) != "off"; }
            set { File.WriteAllText(OptionFile, value ? "on" : "off"); }
        }
        private static string OptionFile { get { return Path.Combine(Application.persistentDataPath, "notification.txt"); } }

        private static void Schedule(string ms)
        {
            DateTime at = DateTime.Now.AddMilliseconds(double.Parse(ms, CultureInfo.InvariantCulture));
            scheduled.Clear();
            scheduled.Add(at);
            Console.WriteLine("[Notification] scheduled at " + at.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        public static void setNotification(string ms) { Schedule(ms); }
        public static void NotificationOn(string ms) { gcmOption = true; Schedule(ms); }
        public static void NotificationOff() { gcmOption = false; scheduled.Clear(); Console.WriteLine("[Notification] off"); }
        public static void cancelNotification() { scheduled.Clear(); Console.WriteLine("[Notification] cancelled"); }
        public static void startGCMcheck() { }
        public static bool getGCMOption() { return gcmOption; }
        public static void requestPermission(string permission)
        {
            System.IO.File.AppendAllLines(JavaContextCompat.File, new[] { permission });
            Console.WriteLine("[Android] permission " + permission + " granted");
        }
        public static void requestBilling() { Console.WriteLine("[Billing] not purchased"); }

        /// <summary>Places within 5 km of the device location (GAME_LOCATION), from Device/places.csv.</summary>
        public static string getNearPlacesFromUnity()
        {
            if (!Input.location.isEnabledByUser) return string.Empty;
            Input.location.Start();
            LocationInfo here = Input.location.lastData;
            var found = new List<string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Device", "places.csv")))
            {
                if (line.StartsWith("#") || line.Trim().Length == 0) continue;
                string[] c = line.Split(',');
                double lat = double.Parse(c[1], CultureInfo.InvariantCulture), lon = double.Parse(c[2], CultureInfo.InvariantCulture);
                double km = Distance(here.latitude, here.longitude, lat, lon);
                if (km > 5) continue;
                string likelihood = (1 / (1 + km)).ToString("0.###", CultureInfo.InvariantCulture);
                found.Add("{\"name\":\"" + c[0] + "\",\"latitude\":" + c[1] + ",\"longitude\":" + c[2] + ",\"Likelihood\":" + likelihood
                    + ",\"Types\":[" + string.Join(",", c[3].Split(':')) + "]}");
            }
            return "{\"places\":[" + string.Join(",", found) + "]}";
        }

        internal static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
            double h = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371 * 2 * Math.Asin(Math.Sqrt(h));
        }
    }

    /// <summary>The picture folder plug-in: GAME_DATA_PATH/Pictures stands for the device's pictures folder.</summary>
    [JavaClass("priritec.zaltatec.niwasaki.PluginConnector")]
    public class JavaPictureFolder
    {
        public static string getPictureDir()
        {
            string dir = Path.Combine(Application.persistentDataPath, "Pictures");
            Directory.CreateDirectory(dir);
            return dir;
        }
        public static void scanMedia(string path)
        {
            Console.WriteLine(File.Exists(path) ? "[MediaScanner] added " + path : "[MediaScanner] no file " + path);
        }
    }

    /// <summary>The activation service always refuses.</summary>
    [JavaClass("jp.priritec.activation.DocomoActivation")]
    public class JavaActivation
    {
        public static void showPrivacyPolicy(JavaActivity activity) { Console.WriteLine("[Activation] privacy policy shown; activation refused"); }
    }

    [JavaClass("android.content.Intent")]
    public class JavaIntent
    {
        private string action, type, package;
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();
        public JavaIntent setAction(string a) { action = a; return this; }
        public JavaIntent setType(string t) { type = t; return this; }
        public JavaIntent setPackage(string p) { package = p; return this; }
        /// <summary>
        /// Stores the package and class joined by "/" in the package text; Android's setClassName
        /// sets the intent's component instead.
        /// </summary>
        public JavaIntent setClassName(string p, string className) { package = p + "/" + className; return this; }
        public JavaIntent putExtra(string key, object value) { extras[key] = value; return this; }
        public override string ToString()
        {
            var sb = new StringBuilder("action=" + action + " type=" + type + " package=" + package);
            foreach (var e in extras) sb.Append(" " + e.Key + "=" + e.Value);
            return sb.ToString();
        }
    }

    [JavaClass("java.io.File")]
    public class JavaFile
    {
        private readonly string path;
        public JavaFile(string path) { this.path = path; }
        public override string ToString() { return path; }
    }

    [JavaClass("android.net.Uri")]
    public class JavaUri
    {
        private string uri;
        public static JavaUri fromFile(JavaFile file) { return new JavaUri { uri = "file://" + file }; }
        public override string ToString() { return uri; }
    }
}
