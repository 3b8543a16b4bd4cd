// Stand-in for Unity: time, input, prefs, screen, settings, random and the console. The host (StandIn) sets what a device would.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's services with fixed or in-memory values that StandIn sets and reads in
    /// place of real devices, files or clocks.
    /// </summary>
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Unlike Unity, which measures real frame time, deltaTime here is always 0.02 times
        /// timeScale, or fixedDeltaTime inside a fixed step; fixedDeltaTime is fixed at 0.02 and
        /// cannot be set.
        /// </summary>
        public static float deltaTime => Engine.inFixed ? fixedDeltaTime : 0.02f * timeScale;
    }

    public enum KeyCode
    {
        None = 0, Return = 13, Escape = 27, Space = 32,
        Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        A = 97, D = 100, E = 101, I = 105, J = 106, K = 107, L = 108, P = 112, Q = 113, R = 114, U = 117, W = 119,
        LeftShift = 304, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>(),
            pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void BeginFrame()
        {
            down.UnionWith(pressed); up.UnionWith(released);
            pressed.Clear(); released.Clear();
        }

        internal static void EndFrame() { down.Clear(); up.Clear(); }

        internal static void Clear()
        {
            held.Clear(); down.Clear(); up.Clear(); pressed.Clear(); released.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static Vector3 mousePosition { get; internal set; }
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out object v) && v is float f ? f : 0;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.GetTempPath();
        public static int targetFrameRate { get; set; } = -1;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; private set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed gives the same sequence every run, unlike Unity, which seeds differently
        /// each run.
        /// </summary>
        internal static System.Random random = new System.Random(1);
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.log.Add(message?.ToString());
            Console.WriteLine(message);
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which shows the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum TransparencySortMode { Default = 0, Perspective = 1, Orthographic = 2, CustomAxis = 3 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { }

    public sealed class AsyncOperation
    {
        internal bool done;
        public bool isDone => done;
    }
}
