// Stand-in for Unity's runtime statics (Time, Input, Screen, Application, PlayerPrefs, Debug,
// Resources): the engine is not here, so these keep their values for the scripts and the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
        internal static float unscaledTime;
    }

    public enum KeyCode { None, Space, Escape, Return, Backspace }

    public static class Input
    {
        internal static readonly HashSet<string> held = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();
        internal static readonly HashSet<string> pressQueue = new HashSet<string>(), releaseQueue = new HashSet<string>();
        public static Vector3 mousePosition { get; internal set; }

        internal static void BeginFrame()
        {
            foreach (var k in pressQueue) if (held.Add(k)) down.Add(k);
            foreach (var k in releaseQueue) if (held.Remove(k)) up.Add(k);
            pressQueue.Clear();
            releaseQueue.Clear();
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static string Name(KeyCode key) => key.ToString().ToLowerInvariant();

        public static bool GetMouseButtonDown(int button) => down.Contains("mouse" + button);
        public static bool GetMouseButton(int button) => held.Contains("mouse" + button);
        public static bool GetMouseButtonUp(int button) => up.Contains("mouse" + button);
        public static bool GetKeyDown(string name) => down.Contains(name);
        public static bool GetKeyDown(KeyCode key) => down.Contains(Name(key));
        public static bool GetKey(KeyCode key) => held.Contains(Name(key));
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Screen
    {
        public static int width = 800, height = 480;
        public static int sleepTimeout;
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static RuntimePlatform platform => Host.Platform;
        internal static bool quitRequested;
        internal static readonly List<string> openedUrls = new List<string>();

        public static void LoadLevel(string name) => Engine.pendingLoad = (name, null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.pendingLoad = (name, op);
            return op;
        }
        public static void Quit() => quitRequested = true;
        public static void OpenURL(string url) => openedUrls.Add(url);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static T Get<T>(string key, T defaultValue) => values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteKey(string key) => values.Remove(key);
        public static void DeleteAll() => values.Clear();
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Host.log.Add(message?.ToString() ?? "Null");
        public static void LogError(object message) => Host.log.Add("Error: " + message);
        public static void LogException(Exception exception) => Host.log.Add("Exception: " + exception);
    }

    public static class Resources
    {
        /// <summary>The art is not here: every path gives a blank placeholder sprite named by its path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(Sprite)) return null;
            return (T)(Object)Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f)).Named(path);
        }
    }

    /// <summary>
    /// The host side of the stand-in (not Unity's surface): what the editor or the phone would do for
    /// the game. It registers scene builders, loads levels, steps frames, drives the pointer, keys and
    /// GUI, and reads the log, quits and opened URLs.
    /// </summary>
    public static partial class Host
    {
        public static float FrameTime = 0.02f;
        static readonly RuntimePlatform machinePlatform = Environment.OSVersion.Platform == PlatformID.Unix ? RuntimePlatform.LinuxPlayer : RuntimePlatform.WindowsPlayer;
        public static RuntimePlatform Platform = machinePlatform;
        internal static readonly List<string> log = new List<string>();
        public static IReadOnlyList<string> Log => log;
        public static IEnumerable<string> Errors => log.Where(l => l.StartsWith("Error") || l.StartsWith("Exception"));
        public static bool QuitRequested => Application.quitRequested;
        public static IReadOnlyList<string> OpenedUrls => Application.openedUrls;

        /// <summary>Registers the builder of a level: it makes the scene's objects and sets their data.</summary>
        public static void Scene(string level, Action builder) => Engine.builders[level] = builder;
        /// <summary>Loads a level at once (the first scene), as the player does on start.</summary>
        public static void Load(string level) => Engine.LoadNow(level);
        /// <summary>Builds objects outside a level load with Awake held back until the builder ends.</summary>
        public static void Build(Action builder) => Engine.Build(builder);
        /// <summary>Keeps an object out of the scene as a prefab that Instantiate copies.</summary>
        public static T Prefab<T>(T obj) where T : Object
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.prefab = true;
            return obj;
        }

        public static void Step() => Engine.Frame();
        public static void Frames(int count)
        {
            for (int i = 0; i < count && !QuitRequested; i++) Engine.Frame();
        }
        /// <summary>Runs frames until the given scaled seconds have passed (or the game quits).</summary>
        public static void Run(float seconds, int maxFrames = 100000)
        {
            float end = Time.time + seconds;
            for (int i = 0; Time.time < end - 1e-5f && i < maxFrames && !QuitRequested; i++) Engine.Frame();
        }
        /// <summary>Runs frames until the condition holds; false when maxFrames pass first.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 10000)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition()) return true;
                Engine.Frame();
            }
            return condition();
        }

        /// <summary>Presses the nth button (0: the first) that OnGUI draws with this text in the next frame.</summary>
        public static void PressGuiButton(string text, int nth = 0) => GUI.pressed = (text, nth);
        /// <summary>Types the text into the nth text field (0: the first) that OnGUI draws.</summary>
        public static void TypeGui(string text, int nth = 0) => GUI.typed[nth] = text;
        /// <summary>What OnGUI drew in the last frame ("Button:Submit", "Label:...", ...).</summary>
        public static IReadOnlyList<string> GuiDrawn => GUI.drawn;

        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
        public static void MoveMouse(Vector2 screen) => Input.mousePosition = screen;
        public static void Press(string key) => Input.pressQueue.Add(key);
        public static void Release(string key) => Input.releaseQueue.Add(key);
        public static void Press(KeyCode key) => Press(Input.Name(key));
        public static void Release(KeyCode key) => Release(Input.Name(key));
        public static void MouseDown(Vector2 screen) { MoveMouse(screen); Press("mouse0"); }
        public static void MouseUp(Vector2 screen) { MoveMouse(screen); Release("mouse0"); }
        /// <summary>Where a world point shows on the screen through the main camera.</summary>
        public static Vector2 ScreenPoint(Vector3 world)
        {
            var v = Camera.main.WorldToViewportPoint(world);
            return new Vector2(v.x * Screen.width, v.y * Screen.height);
        }
        /// <summary>A press and release at a world point, a frame each.</summary>
        public static void Tap(Vector3 world)
        {
            MouseDown(ScreenPoint(world));
            Step();
            MouseUp(ScreenPoint(world));
            Step();
        }

        /// <summary>Clears the engine: objects, time, input, prefs, log and host settings.</summary>
        public static void Reset()
        {
            foreach (var go in Engine.objects.ToList()) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            Engine.objects.Clear();
            Engine.destroyQueue.Clear();
            Engine.invokes.Clear();
            Engine.coroutines.Clear();
            Engine.builders.Clear();
            Engine.pendingLoad = null;
            Engine.building = false;
            Time.timeScale = 1;
            Time.time = Time.timeSinceLevelLoad = Time.unscaledTime = 0;
            Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.pressQueue.Clear(); Input.releaseQueue.Clear();
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.DeleteAll();
            log.Clear();
            Application.quitRequested = false;
            Application.openedUrls.Clear();
            Application.loadedLevelName = "";
            SetScreen(800, 480);
            Platform = machinePlatform;
            Physics2D.Reset();
            GUI.Reset();
            Device.Vibrations = 0;
            Device.Calls.Clear();
        }
    }
}
