// Stand-in for Unity: Time, Application, Input, Screen, Resources and Debug. The host feeds Input
// and sets the screen size; LoadLevel goes through the host's scene builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Time, input and the screen follow only what the host calls, not any device. Time moves only
    /// when Advance is called. Input keeps only the keys, axes and single touch fed by HoldKey,
    /// HoldAxis and SetTouch, and EndFrame ages them. Screen keeps the size passed to SetSize.
    /// </summary>
    public sealed class Time
    {
        private static float scaledTime;
        private static float frameDelta;
        private static float realTime;
        private static float scale = 1f;
        private static float fixedStep = 0.02f;
        internal static float levelLoadTime;

        public static float deltaTime { get { return Engine.inFixedUpdate ? fixedStep : frameDelta; } }
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
        public static float time { get { return scaledTime; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }
        public static float realtimeSinceStartup { get { return realTime; } }
        public static float timeSinceLevelLoad { get { return scaledTime - levelLoadTime; } }
        public static int frameCount { get { return Engine.Frame; } }

        internal static void Advance(float realSeconds)
        {
            realTime += realSeconds;
            frameDelta = realSeconds * scale;
            scaledTime += frameDelta;
        }

        internal static void Reset()
        {
            scaledTime = frameDelta = realTime = levelLoadTime = 0f;
            scale = 1f;
            fixedStep = 0.02f;
        }
    }

    public sealed class Application
    {
        public static string dataPath { get { return Engine.Setting("DATA_PATH", Environment.CurrentDirectory); } }

        /// <summary>
        /// This is the same folder as dataPath here, while in Unity it is a separate writable
        /// folder.
        /// </summary>
        public static string persistentDataPath { get { return dataPath; } }

        public static RuntimePlatform platform
        {
            get
            {
                RuntimePlatform p;
                return Enum.TryParse(Engine.Setting("PLATFORM", "Android"), out p) ? p : RuntimePlatform.Android;
            }
        }

        /// <summary>
        /// This is always true here, while in Unity it is false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get { return Engine.LoadedLevel; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(name); }

        /// <summary>
        /// This only prints the address, while Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { System.Console.WriteLine("OpenURL: " + url); }

        /// <summary>The game ends at the end of this frame (Engine.Quit).</summary>
        public static void Quit()
        {
            if (Engine.QuitRequested) return;
            Engine.QuitRequested = true;
            System.Console.WriteLine("Application.Quit");
        }
    }

    public sealed class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly Dictionary<KeyCode, int> holdFrames = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, int> axisFrames = new Dictionary<string, int>();
        private static Touch[] touchList = new Touch[0];
        private static int touchFrames;
        private static Vector2 touchTo;
        private static bool[] mouseHeld = new bool[3];
        private static bool[] mouseDown = new bool[3];
        private static bool[] mouseUp = new bool[3];

        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition { get; internal set; }
        public static Touch[] touches { get { return touchList; } }
        public static int touchCount { get { return touchList.Length; } }
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return mouseHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return mouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return mouseUp[button]; }
        public static Touch GetTouch(int index) { return touchList[index]; }

        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// This gives the same value as GetAxis here, while in Unity it skips the smoothing that
        /// GetAxis applies.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

        /// <summary>Holds a key for the given number of frames (1 for a tap).</summary>
        internal static void HoldKey(KeyCode key, int frames)
        {
            if (!held.Contains(key)) down.Add(key);
            held.Add(key);
            holdFrames[key] = frames;
        }

        /// <summary>Holds an axis at a value for the given number of frames.</summary>
        internal static void HoldAxis(string axis, float value, int frames)
        {
            axes[axis] = value;
            axisFrames[axis] = frames;
        }

        /// <summary>Puts a finger on the screen for the given number of frames (Began, Stationary..., Ended).</summary>
        internal static void SetTouch(float x, float y, int frames) { SetTouch(x, y, frames, new Vector2(x, y)); }

        /// <summary>As above, the finger sliding to `to` on the next frame (Moved) and staying there.</summary>
        internal static void SetTouch(float x, float y, int frames, Vector2 to)
        {
            touchList = new[] { new Touch(0, new Vector2(x, y), TouchPhase.Began) };
            touchFrames = frames;
            touchTo = to;
            mousePosition = new Vector3(x, y, 0f);
            mouseHeld[0] = mouseDown[0] = true;
        }

        internal static void BeginFrame() { }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in holdFrames.Keys.ToList())
                if (--holdFrames[k] <= 0) { holdFrames.Remove(k); held.Remove(k); up.Add(k); }
            foreach (string a in axisFrames.Keys.ToList())
                if (--axisFrames[a] <= 0) { axisFrames.Remove(a); axes.Remove(a); }
            mouseDown[0] = mouseUp[0] = false;
            if (touchList.Length > 0)
            {
                Touch t = touchList[0];
                if (t.phase == TouchPhase.Ended) { touchList = new Touch[0]; }
                else
                {
                    touchFrames--;
                    TouchPhase phase = touchFrames <= 0 ? TouchPhase.Ended : t.position != touchTo ? TouchPhase.Moved : TouchPhase.Stationary;
                    touchList = new[] { new Touch(0, touchTo, phase) };
                    mousePosition = touchTo;
                    if (touchFrames <= 0) { mouseHeld[0] = false; mouseUp[0] = true; }
                }
            }
        }

        internal static void Reset()
        {
            held.Clear(); down.Clear(); up.Clear(); axes.Clear(); holdFrames.Clear(); axisFrames.Clear();
            touchList = new Touch[0];
            mouseHeld = new bool[3]; mouseDown = new bool[3]; mouseUp = new bool[3];
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }

    public sealed class Screen
    {
        private static int screenWidth = int.Parse(Engine.Setting("SCREEN_WIDTH", "1280"));
        private static int screenHeight = int.Parse(Engine.Setting("SCREEN_HEIGHT", "800"));

        public static int width { get { return screenWidth; } }
        public static int height { get { return screenHeight; } }
        /// <summary>
        /// This is fixed at 160, while Unity reports the device's screen density, or 0 when it is
        /// unknown.
        /// </summary>
        public static float dpi { get { return 160f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static Resolution currentResolution
        {
            get { return new Resolution { width = screenWidth, height = screenHeight }; }
        }

        /// <summary>The host sets the device's screen size.</summary>
        internal static void SetSize(int w, int h)
        {
            screenWidth = w;
            screenHeight = h;
        }
    }

    public sealed class Resources
    {
        public static Object Load(string path) { return Engine.LoadResource(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadResource(path, systemTypeInstance); }
    }

    public sealed class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        /// <summary>
        /// The context is ignored, while Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { System.Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { System.Console.WriteLine("Exception: " + exception); }
        /// <summary>
        /// These draw nothing, while in Unity they show lines in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }
}
