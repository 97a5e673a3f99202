// Stand-in for Unity's Time, Debug, Screen, Application, SystemInfo and Input: plain state the host sets through Player.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        internal static float s_time;
        internal static float s_realtime;

        internal static void Reset()
        {
            s_time = 0f;
            s_realtime = 0f;
        }

        public static float time
        {
            get { return s_time; }
        }

        public static float deltaTime
        {
            // Fixed at one thirtieth of a second for every frame, unlike Unity, where it is the
            // measured length of the last frame.
            get { return 1f / 30f; }
        }

        public static float timeSinceLevelLoad
        {
            // The same as time here, unlike Unity, which starts it again from 0 when a scene
            // finishes loading.
            get { return s_time; }
        }

        public static float realtimeSinceStartup
        {
            get { return s_realtime; }
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            // Always true, unlike Unity, where it is false in player builds that are not
            // development builds.
            get { return true; }
        }

        public static void Log(object message)
        {
            Player.log.Add(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Player.log.Add("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Player.log.Add("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Player.exceptions.Add(exception);
            Player.log.Add("Exception: " + exception);
        }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class Screen
    {
        internal static int s_width;
        internal static int s_height;
        internal static float s_dpi;

        // A 9.7-inch tablet unless the host sets another screen.
        internal static void Reset()
        {
            s_width = 2048;
            s_height = 1536;
            s_dpi = 264f;
            orientation = ScreenOrientation.LandscapeLeft;
            autorotateToLandscapeLeft = false;
            autorotateToLandscapeRight = false;
            autorotateToPortrait = false;
            autorotateToPortraitUpsideDown = false;
        }

        static Screen()
        {
            Reset();
        }

        public static int width
        {
            get { return s_width; }
        }

        public static int height
        {
            get { return s_height; }
        }

        public static float dpi
        {
            get { return s_dpi; }
        }

        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WebGLPlayer = 17
    }

    public static class Application
    {
        internal static RuntimePlatform s_platform;
        internal static string s_persistentDataPath;

        // The URLs that OpenURL was asked to open; nothing is opened.
        public static readonly System.Collections.Generic.List<string> openedUrls = new System.Collections.Generic.List<string>();

        internal static void Reset()
        {
            s_platform = RuntimePlatform.Android;
            openedUrls.Clear();
        }

        static Application()
        {
            Reset();
        }

        public static RuntimePlatform platform
        {
            get { return s_platform; }
        }

        public static string version
        {
            get { return "1.0.0"; }
        }

        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null)
                {
                    // A new folder for each process under the temp path, unlike Unity, whose
                    // folder stays the same across runs of the app.
                    s_persistentDataPath = Path.Combine(Path.GetTempPath(), "standin-" + Environment.ProcessId);
                    Directory.CreateDirectory(s_persistentDataPath);
                }
                return s_persistentDataPath;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
        }

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "StandIn Tablet"; }
        }
    }

    public static class Input
    {
        internal static Vector3 s_mousePosition;
        internal static bool s_mouseDown;
        internal static bool s_mouseHeld;
        internal static Vector3 s_acceleration;

        internal static void Reset()
        {
            s_mousePosition = Vector3.zero;
            s_mouseDown = false;
            s_mouseHeld = false;
            s_acceleration = new Vector3(0f, 0f, -1f);
        }

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static bool multiTouchEnabled { get; set; } = true;

        public static int touchCount
        {
            // Always 0, so no touches are ever seen, unlike Unity on a touch screen.
            get { return 0; }
        }

        public static Vector3 acceleration
        {
            get { return s_acceleration; }
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 can read as held here, while Unity also reports buttons 1 and 2.
            return button == 0 && s_mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_mouseDown;
        }
    }
}
