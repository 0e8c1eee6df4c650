// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Application, Debug and their enums.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 60f;

        internal static double s_time;
        internal static int s_frameCount;
        private static float s_timeScale = 1f;

        public static float deltaTime
        {
            // Here this is a fixed 1/60 s step scaled by timeScale, unlike Unity, which measures
            // the real frame time; time moves only through Advance.
            get { return Step * s_timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return Step; }
        }

        public static float time
        {
            get { return (float)s_time; }
        }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = Math.Max(0f, value); }
        }

        internal static void Advance()
        {
            s_time += (double)Step * s_timeScale;
            s_frameCount++;
        }

        internal static void Reset()
        {
            s_time = 0.0;
            s_frameCount = 0;
            s_timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        Escape = 27,
        Alpha1 = 49,
        A = 97,
        D = 100,
        F = 102,
        R = 114,
        S = 115
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_current = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_current.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            s_pending.Add(key);
        }

        internal static void BeginFrame()
        {
            s_current.Clear();
            s_current.UnionWith(s_pending);
            s_pending.Clear();
        }

        internal static void EndFrame()
        {
            s_current.Clear();
        }

        internal static void Reset()
        {
            s_pending.Clear();
            s_current.Clear();
        }
    }

    public static class Screen
    {
        public static int width
        {
            // Here the screen is a fixed 720x1280, unlike Unity, which reports the real screen
            // size.
            get { return 720; }
        }

        public static int height
        {
            get { return 1280; }
        }

        public static Rect safeArea
        {
            get { return new Rect(0f, 0f, width, height); }
        }

        public static bool fullScreen { get; set; } = true;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0
    }

    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            // Always Android here, unlike Unity, which reports the platform actually running.
            get { return RuntimePlatform.Android; }
        }

        public static NetworkReachability internetReachability
        {
            // Always NotReachable here, unlike Unity, which reports the device's real network
            // state.
            get { return NetworkReachability.NotReachable; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                // Comes from UNITY_PERSISTENT_DATA_PATH when it is set, otherwise a folder beside
                // the binaries, unlike Unity's per-platform user-data folder.
                string fromEnv = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(fromEnv))
                {
                    return fromEnv;
                }
                return System.IO.Path.Combine(AppContext.BaseDirectory, "persistent");
            }
        }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            // Only saves prefs and sets a flag for the host, unlike Unity, which quits the player.
            EngineHost.QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null)
            {
                return;
            }
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("logMessageReceived handler failed: " + e);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Emit(ToText(message), "", LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Emit(ToText(message), "", LogType.Warning);
        }

        public static void LogError(object message)
        {
            Emit(ToText(message), "", LogType.Error);
        }

        public static void LogException(Exception exception)
        {
            if (exception == null)
            {
                return;
            }
            Emit(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }

        private static string ToText(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        private static void Emit(string condition, string stackTrace, LogType type)
        {
            if (EngineHost.EchoLogToConsole)
            {
                switch (type)
                {
                    case LogType.Log:
                        Console.WriteLine(condition);
                        break;
                    case LogType.Warning:
                        Console.WriteLine("Warning: " + condition);
                        break;
                    case LogType.Exception:
                        Console.WriteLine(condition + (stackTrace.Length > 0 ? "\n" + stackTrace : ""));
                        break;
                    default:
                        Console.WriteLine("Error: " + condition);
                        break;
                }
            }
            Application.RaiseLog(condition, stackTrace, type);
        }
    }
}
