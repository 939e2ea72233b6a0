// Stand-in for Unity's Application, Debug (with unityLogger), SystemInfo and Screen, on a desktop player.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Raised for every message Debug prints.</summary>
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        public static event Action<bool> focusChanged;
        internal static void RaiseLog(string c, string st, LogType t) { logMessageReceived?.Invoke(c, st, t); }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// These are fixed here; Unity reports the real editor state and whether the player window
        /// has focus.
        /// </summary>
        public static bool isFocused { get { return true; } }
        /// <summary>The folder named by the environment variable STICKMAN_DATA, else ./data.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("STICKMAN_DATA");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "data");
                p = Path.GetFullPath(p);
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { return Path.Combine(Path.GetTempPath(), "stickman-cache"); } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static string version
        {
            get
            {
                var a = Assembly.GetEntryAssembly();
                var info = a?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion;
                if (!string.IsNullOrEmpty(info)) return info.Split('+')[0];
                return a?.GetName().Version?.ToString(3) ?? "1.0";
            }
        }
        public static string identifier { get { return Assembly.GetEntryAssembly()?.GetName().Name ?? ""; } }
        public static string productName { get { return identifier; } }
        public static string companyName { get { return ""; } }
        /// <summary>
        /// A fixed string here, where Unity gives the version of the running engine.
        /// </summary>
        public static string unityVersion { get { return "2019.4.0f1"; } }
        /// <summary>
        /// Always English here, unlike Unity, which reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        /// <summary>
        /// Gives only ReachableViaLocalAreaNetwork or NotReachable, depending on whether any
        /// interface other than loopback or tunnel is up; Unity can also report
        /// ReachableViaCarrierDataNetwork.
        /// </summary>
        public static NetworkReachability internetReachability
        {
            get
            {
                try
                {
                    if (!NetworkInterface.GetIsNetworkAvailable()) return NetworkReachability.NotReachable;
                    bool up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up
                        && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel);
                    return up ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                }
                catch { return NetworkReachability.NotReachable; }
            }
        }
        internal static bool s_quitRequested;
        /// <summary>Sends OnApplicationQuit and raises quitting. The process itself is not ended: the host owns it.</summary>
        public static void Quit() { Quit(0); }
        /// <summary>
        /// exitCode is ignored and only the first call has any effect; Unity ends the player with
        /// that code.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (s_quitRequested) return;
            s_quitRequested = true;
            quitting?.Invoke();
            Engine.SendToAll("OnApplicationQuit", null);
        }
        /// <summary>
        /// Only logs the URL here; Unity opens it with the system's handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }
    public interface ILogger : ILogHandler
    {
        ILogHandler logHandler { get; set; }
        bool logEnabled { get; set; }
        LogType filterLogType { get; set; }
        bool IsLogTypeAllowed(LogType logType);
        void Log(LogType logType, object message);
        void Log(object message);
        void Log(string tag, object message);
        void LogWarning(string tag, object message);
        void LogError(string tag, object message);
        void LogFormat(LogType logType, string format, params object[] args);
    }

    public class Logger : ILogger
    {
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; logEnabled = true; filterLogType = LogType.Log; }
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; }
        public LogType filterLogType { get; set; }
        public bool IsLogTypeAllowed(LogType logType)
        {
            if (!logEnabled) return false;
            if (logType == LogType.Exception) return true;
            return filterLogType == LogType.Exception || logType <= filterLogType;
        }
        public void Log(LogType logType, object message) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, "{0}", Str(message)); }
        public void Log(object message) { Log(LogType.Log, message); }
        public void Log(string tag, object message) { Log(LogType.Log, tag + ": " + Str(message)); }
        public void LogWarning(string tag, object message) { Log(LogType.Warning, tag + ": " + Str(message)); }
        public void LogError(string tag, object message) { Log(LogType.Error, tag + ": " + Str(message)); }
        public void LogFormat(LogType logType, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, format, args); }
        public void LogFormat(LogType logType, Object context, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, context, format, args); }
        public void LogException(Exception exception, Object context) { if (logEnabled) logHandler.LogException(exception, context); }
        static string Str(object m) { return m == null ? "Null" : m.ToString(); }
    }

    internal sealed class ConsoleLogHandler : ILogHandler
    {
        public void LogFormat(LogType logType, Object context, string format, params object[] args)
        {
            var msg = args == null || args.Length == 0 ? format : string.Format(format, args);
            (logType == LogType.Log ? Console.Out : Console.Error).WriteLine(logType == LogType.Log ? msg : logType + ": " + msg);
            Application.RaiseLog(msg, "", logType);
        }
        public void LogException(Exception exception, Object context)
        {
            Console.Error.WriteLine("Exception: " + exception);
            Application.RaiseLog(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
    }

    /// <summary>Prints to the console while Debug.unityLogger.logEnabled is true.</summary>
    public static class Debug
    {
        static readonly Logger s_logger = new Logger(new ConsoleLogHandler());
        public static ILogger unityLogger { get { return s_logger; } }
        [Obsolete] public static ILogger logger { get { return s_logger; } }
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { s_logger.Log(LogType.Log, message); }
        /// <summary>
        /// The context argument of these overloads is dropped, while Unity passes it on to the log
        /// handler.
        /// </summary>
        public static void Log(object message, Object context) { s_logger.Log(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { s_logger.LogFormat(LogType.Log, format, args); }
        public static void LogFormat(Object context, string format, params object[] args) { s_logger.LogFormat(LogType.Log, format, args); }
        public static void LogWarning(object message) { s_logger.Log(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { s_logger.Log(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { s_logger.LogFormat(LogType.Warning, format, args); }
        public static void LogError(object message) { s_logger.Log(LogType.Error, message); }
        public static void LogError(object message, Object context) { s_logger.Log(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { s_logger.LogFormat(LogType.Error, format, args); }
        public static void LogException(Exception exception) { s_logger.LogException(exception, null); }
        public static void LogException(Exception exception, Object context) { s_logger.LogException(exception, context); }
        public static void LogAssertion(object message) { s_logger.Log(LogType.Assert, message); }
        public static void Assert(bool condition) { if (!condition) s_logger.Log(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) s_logger.Log(LogType.Assert, message); }
        /// <summary>
        /// The drawing calls and Break do nothing here; Unity draws in the Scene view and pauses
        /// the Editor.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void Break() { }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return Environment.MachineName; } }
        public static string deviceName { get { return Environment.MachineName; } }
        /// <summary>
        /// On .NET, string.GetHashCode differs between processes, so this value can change from run
        /// to run, unlike Unity's identifier, which stays the same on one device.
        /// </summary>
        public static string deviceUniqueIdentifier { get { return Environment.MachineName.GetHashCode().ToString("x8"); } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static int processorCount { get { return Environment.ProcessorCount; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here with fixed defaults, while Unity's width and height are read-only and
        /// follow the actual window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get { return 96f; } }
        public static int sleepTimeout { get; set; }
    }
    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
}
