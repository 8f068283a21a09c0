// Engine stand-in (UnityEngine): Time (simulated: a fixed step a frame, never sleeps), Debug, Application.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public const float Step = 0.02f;
        internal static bool inFixed;
        static double now;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return (float)now; } }
        public static float timeSinceLevelLoad { get { return (float)(now - levelLoadedAt); } }
        internal static double levelLoadedAt;
        /// <summary>
        /// Counts simulated frames times Step, so it ignores timeScale but never measures
        /// wall-clock time, unlike Unity's unscaledTime and realtimeSinceStartup; after 50 Advance
        /// calls both read 1.0.
        /// </summary>
        public static float unscaledTime { get { return frameCount * Step; } }
        public static float realtimeSinceStartup { get { return frameCount * Step; } }
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : Step * timeScale; } }
        public static float unscaledDeltaTime { get { return Step; } }
        public static float fixedDeltaTime { get; set; } = Step;
        /// <summary>
        /// Returns deltaTime unsmoothed, whereas Unity averages it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static int frameCount { get; private set; }
        public static int renderedFrameCount { get { return frameCount; } }
        internal static void Advance() { now += Step * timeScale; frameCount++; }
        internal static void Reset() { now = 0; frameCount = 0; levelLoadedAt = 0; timeScale = 1f; }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(LogType type, object message, string stack = "")
        {
            string text = message == null ? "Null" : message.ToString();
            string prefix = type == LogType.Log ? "" : "[" + type + "] ";
            Console.WriteLine(prefix + text);
            Application.RaiseLog(text, stack, type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? ""); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        /// <summary>编辑器里暂停; 播放器里什么也不做.</summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        /// <summary>
        /// Always true here, while Unity gives false in non-development player builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string c, string s, LogType t) { logMessageReceived?.Invoke(c, s, t); }

        public static bool isEditor { get { return Host.Editor; } }
        /// <summary>
        /// Always true here; Unity reports false in edit mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string productName { get { return "Ublockly"; } }
        public static string version { get { return "1.0"; } }
        /// <summary>存档目录: 设置 UBLOCKLY_DATA, 否则程序目录下的 PersistentData.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("UBLOCKLY_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static bool quitRequested { get; private set; }
        /// <summary>
        /// Only raises quitRequested for a caller to check; Unity's Quit shuts the player down.
        /// </summary>
        public static void Quit() { quitRequested = true; }
        /// <summary>
        /// Logs the URL instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }
}
