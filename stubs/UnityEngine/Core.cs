// Stand-in for Unity's Time, Input, Cursor, Application, Debug, PlayerPrefs and JsonUtility.
// Input is set by the console host; PlayerPrefs live in memory and Save writes them to a JSON file
// (PlayerPrefs.Path) so names and settings survive a restart of the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }
        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            // Unity caps deltaTime at Time.maximumDeltaTime; here a long dt passes through whole.
            deltaTime = dt * timeScale;
            now += deltaTime;
        }
        internal static void Reset() { now = 0; deltaTime = 0; timeScale = 1; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        Joystick1Button0, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4, Joystick1Button5,
    }

    /// <summary>Keys and axes as the host sets them; a change takes effect at the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> toPress = new HashSet<KeyCode>(), toRelease = new HashSet<KeyCode>(), releaseLater = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Down for one frame, up on the next.</summary>
        public static void Press(KeyCode k) { toPress.Add(k); releaseLater.Add(k); }
        public static void Hold(KeyCode k) => toPress.Add(k);
        public static void Release(KeyCode k) => toRelease.Add(k);
        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void BeginFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in toRelease) if (held.Remove(k)) up.Add(k);
            toRelease.Clear();
            toRelease.UnionWith(releaseLater); releaseLater.Clear();
            foreach (var k in toPress) if (held.Add(k)) down.Add(k);
            toPress.Clear();
        }
        internal static void Reset()
        {
            foreach (var s in new[] { held, down, up, toPress, toRelease, releaseLater }) s.Clear();
            axes.Clear();
        }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        /// <summary>
        /// An axis nobody set reads 0 here; Unity throws an ArgumentException for an axis not set
        /// up in the Input Manager.
        /// </summary>
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        /// <summary>
        /// Only Jump, on Space, is known here; any other button reads false, where Unity throws for
        /// a button not set up.
        /// </summary>
        public static bool GetButtonDown(string name) => name == "Jump" && GetKeyDown(KeyCode.Space);
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor { public static CursorLockMode lockState { get; set; } }

    public static class Application
    {
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;
        /// <summary>The file Save writes; GAME_PREFS in the environment overrides the default.</summary>
        public static string Path = Environment.GetEnvironmentVariable("GAME_PREFS") ??
            System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fps-game-prefs.json");

        /// <summary>Forgets what is in memory; the next read loads the file again, as a restarted program does.</summary>
        public static void Reload() => values = null;

        static Dictionary<string, JsonElement> Values => values ??= File.Exists(Path)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(Path))
            : new Dictionary<string, JsonElement>();

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        /// <summary>
        /// Unity also writes PlayerPrefs to disk when the application quits; here nothing reaches
        /// the file until Save is called.
        /// </summary>
        public static void Save() => File.WriteAllText(Path, JsonSerializer.Serialize(Values));
    }

    /// <summary>Public and [SerializeField] fields of [Serializable] types; delegates and properties are left out.</summary>
    public static class JsonUtility
    {
        static IEnumerable<FieldInfo> Saved(Type t) =>
            t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsNotSerialized
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType));

        /// <summary>
        /// Nested values go to System.Text.Json as they are; it skips fields by default, so a
        /// nested [Serializable] class loses its fields, which Unity would write.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false) =>
            JsonSerializer.Serialize(Saved(obj.GetType()).ToDictionary(f => f.Name, f => f.GetValue(obj)),
                new JsonSerializerOptions { WriteIndented = prettyPrint });

        public static T FromJson<T>(string json)
        {
            object box = Activator.CreateInstance<T>();
            var read = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json);
            foreach (var f in Saved(typeof(T)))
                if (read.TryGetValue(f.Name, out var v)) f.SetValue(box, v.Deserialize(f.FieldType));
            return (T)box;
        }
    }
}
