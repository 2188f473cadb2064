/*
 * Stand-in for the engine's (UnityEngine's) runtime services: Time with a fixed frame step, Input
 * fed by the host, Random with a seed, Application, Screen, Debug printing to the console and
 * PlayerPrefs kept in a file.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static bool inFixedUpdate;
        internal static float fixedTimeLeft;
        internal static float levelLoadTime;

        /// <summary>Frames per second of game time: each frame advances by 1 / captureFramerate.</summary>
        public static int captureFramerate { get; set; } = 60;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// The real clock is never read, so each frame lasts exactly 1/captureFramerate (1/60 s by
        /// default). In Unity, captureFramerate defaults to 0 and deltaTime follows real time.
        /// </summary>
        public static float unscaledDeltaTime => 1f / captureFramerate;
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : unscaledDeltaTime * timeScale;
        /// <summary>
        /// No smoothing is done here, unlike Unity, which averages over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static float timeSinceLevelLoad => time - levelLoadTime;

        internal static void BeginFrame()
        {
            frameCount++;
            time += deltaTime;
            unscaledTime += unscaledDeltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            time = unscaledTime = levelLoadTime = fixedTimeLeft = 0;
            timeScale = 1;
            fixedDeltaTime = 0.02f;
        }
    }

    public static class Input
    {
        internal static HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), previousKeys = new HashSet<KeyCode>();
        internal static HashSet<string> pendingButtons = new HashSet<string>(), buttons = new HashSet<string>(), previousButtons = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool pendingClick;
        private static bool click;

        public static Vector3 mousePosition { get; internal set; }

        internal static void BeginFrame()
        {
            previousKeys = keys;
            keys = new HashSet<KeyCode>(pendingKeys);
            previousButtons = buttons;
            buttons = new HashSet<string>(pendingButtons);
            click = pendingClick;
            pendingClick = false;
        }

        internal static void Reset()
        {
            pendingKeys.Clear();
            keys.Clear();
            previousKeys.Clear();
            pendingButtons.Clear();
            buttons.Clear();
            previousButtons.Clear();
            axes.Clear();
            pendingClick = click = false;
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !previousKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && previousKeys.Contains(key);

        /// <summary>Joystick buttons by name: "joystick 2 button 3", or "joystick button 3" for any joystick.</summary>
        public static bool GetKey(string name) => Held(buttons, name);
        public static bool GetKeyDown(string name) => Held(buttons, name) && !Held(previousButtons, name);
        public static bool GetKeyUp(string name) => !Held(buttons, name) && Held(previousButtons, name);

        private static bool Held(HashSet<string> held, string name) =>
            held.Contains(name) || (name.StartsWith("joystick button ") && held.Any(b => b.StartsWith("joystick ") && b.EndsWith(name.Substring(8))));

        /// <summary>"Horizontal" and "Vertical" follow the arrows and WASD; other axes are the joystick's.</summary>
        public static float GetAxis(string axisName)
        {
            // The two key axes jump straight to -1, 0 or 1 with no smoothing, whereas Unity's
            // keyboard axes ramp gradually. If both directions are held, they cancel to 0.
            switch (axisName)
            {
                case "Horizontal":
                    return Direction(KeyCode.RightArrow, KeyCode.D) - Direction(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Direction(KeyCode.UpArrow, KeyCode.W) - Direction(KeyCode.DownArrow, KeyCode.S);
            }
            if (!axes.TryGetValue(axisName, out var value))
                throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            return value;
        }

        private static float Direction(KeyCode arrow, KeyCode letter) => GetKey(arrow) || GetKey(letter) ? 1 : 0;

        /// <summary>
        /// Only the left button is reported, and only for the one frame after the host sets
        /// pendingClick; any other button always gives false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && click;
    }

    public static class Random
    {
        private static System.Random random = new System.Random();

        public static int seed { set { random = new System.Random(value); } }

        public static float value => (float)random.NextDouble();

        /// <summary>
        /// Because NextDouble is below 1, max itself is never returned, while Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + value * (max - min);

        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);

        public static Vector2 insideUnitCircle
        {
            get
            {
                var angle = value * 2 * Mathf.PI;
                var radius = (float)Math.Sqrt(value);
                return new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
            }
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isEditor => platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.LinuxEditor;

        public static bool isWebPlayer => platform == RuntimePlatform.OSXWebPlayer || platform == RuntimePlatform.WindowsWebPlayer;

        public static int targetFrameRate { get; set; } = -1;

        public static int loadedLevel { get; internal set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLoad = index;

        public static void Quit() => EngineHost.QuitRequested = true;

        /// <summary>
        /// The script is printed to the console, not run in a page as Unity does.
        /// </summary>
        public static void ExternalEval(string script) => Console.WriteLine("ExternalEval: " + script);

        public static void ExternalCall(string functionName, params object[] args) =>
            Console.WriteLine("ExternalCall: " + functionName + "(" + string.Join(", ", args) + ")");
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool showCursor { get; set; } = true;

        /// <summary>
        /// The fullscreen argument has no effect in this stub.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; }

        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;
        private static string loadedPath;

        /// <summary>The file that keeps the prefs between runs.</summary>
        public static string path { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "PlayerPrefs.txt");

        private static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedPath != path)
                {
                    loadedPath = path;
                    values = File.Exists(path)
                        ? File.ReadAllLines(path).Select(line => line.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1], CultureInfo.InvariantCulture))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        /// <summary>
        /// The file is rewritten on every change. Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }
}
