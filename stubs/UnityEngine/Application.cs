// Stand-in for the engine (UnityEngine): the application, the console log, saved settings, screen and device.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum SystemLanguage { Korean = 23, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 43 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Every line the scripts log, as the engine hands it to listeners.</summary>
        public static event LogCallback logMessageReceived;

        internal static void Log(string text, string trace, LogType type)
        {
            logMessageReceived?.Invoke(text, trace, type);
        }

        /// <summary>The game is the Android build, running as a player (not in the editor).</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static bool isWebPlayer { get { return false; } }
        public static bool isMobilePlatform { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version { get; set; } = "1.0.0";
        public static string bundleIdentifier { get; set; } = "com.garrinex.game";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Korean;
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }

        static string Folder(string name)
        {
            // A folder under the system temp path, created on each read, stands for the app's data
            // folders on the device.
            string path = Path.Combine(Path.GetTempPath(), "garrinex-" + Environment.UserName, name);
            Directory.CreateDirectory(path);
            return path;
        }

        public static string persistentDataPath { get { return Folder("persistent"); } }
        public static string temporaryCachePath { get { return Folder("cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }

        /// <summary>URLs the game asked the device to open, newest last.</summary>
        public static readonly List<string> openedUrls = new List<string>();

        public static void OpenURL(string url) { openedUrls.Add(url); }

        /// <summary>
        /// Calls nothing here, where the engine calls the named function in the page of a web
        /// player build.
        /// </summary>
        public static void ExternalCall(string functionName, params object[] args) { }

        /// <summary>No renderer: a capture writes an empty placeholder file.</summary>
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(Path.Combine(persistentDataPath, filename), new byte[0]);
        }

        public static bool quitRequested { get; private set; }

        /// <summary>
        /// Only sets the flag, and Frame keeps running, where the engine ends the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here, whatever the build.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : "Error: ";
            Console.WriteLine(prefix + text);
            Application.Log(text, "", type);
        }

        public static void Log(object message) { Write(message, LogType.Log); }
        public static void Log(object message, Object context) { Write(message, LogType.Log); }
        public static void LogWarning(object message) { Write(message, LogType.Warning); }
        public static void LogWarning(object message, Object context) { Write(message, LogType.Warning); }
        public static void LogError(object message) { Write(message, LogType.Error); }
        public static void LogError(object message, Object context) { Write(message, LogType.Error); }
        /// <summary>Printed whole; listeners get it as the engine gives it: "Type: message", and its call frames as the trace (without the runtime's reflection frames, which differ from call to call).</summary>
        public static void LogException(Exception e)
        {
            Console.WriteLine("Error: " + e);
            System.Text.StringBuilder trace = new System.Text.StringBuilder();
            foreach (System.Diagnostics.StackFrame f in new System.Diagnostics.StackTrace(e, false).GetFrames())
            {
                System.Reflection.MethodBase m = f.GetMethod();
                if (m != null && m.DeclaringType != null && m.DeclaringType.Namespace != "System.Reflection" && m.DeclaringType != typeof(RuntimeMethodHandle))
                    trace.Append(m.DeclaringType.FullName).Append(':').Append(m.Name).Append(" ()\n");
            }
            Application.Log(e.GetType().Name + ": " + e.Message, trace.ToString(), LogType.Exception);
        }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
        public static void LogWarningFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Warning); }
        public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        /// <summary>
        /// Does nothing, where the engine pauses the editor.
        /// </summary>
        public static void Break() { }
    }

    /// <summary>Saved settings, kept in memory for the process.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetFloat(string key, float value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
        public static void Save() { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 320f;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; set; } = "stand-in-device-0001";
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string deviceName { get { return "stand-in"; } }
        public static string operatingSystem { get { return "Android OS 9 / API-28"; } }
        public static int systemMemorySize { get { return 4096; } }
    }
}
