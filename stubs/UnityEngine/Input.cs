// Stand-in for UnityEngine's input, camera, screen, cursor, application, debug log and inspector
// attributes. The host sets keys and axes (Input.SetKey, Input.SetAxis). Plain stand-in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds keys, axes and mouse position as the host sets them. SetKey fills held, and BeginFrame
    /// copies that into the last and down sets that GetKey and GetKeyDown read, so a change shows
    /// only after the next BeginFrame. The other classes hold fixed or host-set values.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Plus = 43, Minus = 45,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Equals = 61,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
        Keypad0 = 256, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    /// <summary>Keys, axes and mouse that the host sets; GetKeyDown lasts the one frame after a change.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), last = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }
        /// <summary>(host) Holds or releases a key (mouse buttons are Mouse0..2); released and held again between two frames is a new press.</summary>
        public static void SetKey(KeyCode k, bool pressed) { if (pressed) held.Add(k); else if (held.Remove(k)) released.Add(k); }
        /// <summary>(host) Sets an axis such as "Mouse X".</summary>
        public static void SetAxis(string name, float value) => axes[name] = value;
        /// <summary>(host) Releases every key and zeroes the axes.</summary>
        internal static void BeginFrame()
        {
            down.Clear();
            foreach (var k in held) if (!last.Contains(k) || released.Contains(k)) down.Add(k);
            released.Clear();
            last.Clear(); last.UnionWith(held);
        }
        internal static void Reset() { held.Clear(); released.Clear(); last.Clear(); down.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
        public static bool GetKey(KeyCode k) => last.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        static KeyCode Parse(string name)
        {
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (name.Length == 1 && char.IsLetter(name[0])) return KeyCode.A + (char.ToLower(name[0]) - 'a');
            // Only single letters, digits and the names below are known here. Other names Unity
            // accepts, such as "left ctrl" or "f1", throw in this stub.
            switch (name)
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": case "enter": return KeyCode.Return;
                case "tab": return KeyCode.Tab;
                case "backspace": return KeyCode.Backspace;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": return KeyCode.LeftShift;
                case "right shift": return KeyCode.RightShift;
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        static float Pair(KeyCode neg1, KeyCode neg2, KeyCode pos1, KeyCode pos2) =>
            (GetKey(pos1) || GetKey(pos2) ? 1f : 0f) - (GetKey(neg1) || GetKey(neg2) ? 1f : 0f);
        /// <summary>
        /// Horizontal and Vertical jump straight to -1, 0 or 1 from the keys, without the smoothing
        /// of Unity's default axes, plus any host value. An axis that was never set gives 0 here,
        /// where Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string name)
        {
            if (name == "Horizontal") return Pair(KeyCode.A, KeyCode.LeftArrow, KeyCode.D, KeyCode.RightArrow) + Get(name);
            if (name == "Vertical") return Pair(KeyCode.S, KeyCode.DownArrow, KeyCode.W, KeyCode.UpArrow) + Get(name);
            return Get(name);
        }
        static float Get(string name) => axes.TryGetValue(name, out float v) ? v : 0f;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public struct Resolution { public int width, height, refreshRate; public override string ToString() => $"{width} x {height}"; }
    public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen = true;
        /// <summary>
        /// Always 1920 x 1080 at 60 Hz in this stub, whatever SetResolution was given.
        /// </summary>
        public static Resolution currentResolution => new Resolution { width = 1920, height = 1080, refreshRate = 60 };
        /// <summary>
        /// Takes effect at once here, while Unity applies a resolution change when the current
        /// frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
        public static void SetResolution(int w, int h, FullScreenMode mode) => SetResolution(w, h, mode != FullScreenMode.Windowed);
    }

    public enum RuntimePlatform { LinuxPlayer = 13, WindowsPlayer = 2, OSXPlayer = 1 }
    public static class Application
    {
        /// <summary>(host) How many times Quit was called.</summary>
        public static int quitCalls { get; private set; }
        public static event Action quitting;
        /// <summary>(host) Can be pointed at a folder.</summary>
        public static string persistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-persistent");
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Only counts and raises quitting, and the program keeps running, unlike a Unity player.
        /// </summary>
        public static void Quit() { quitCalls++; quitting?.Invoke(); }
        internal static void Reset() { quitCalls = 0; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }
    /// <summary>Writes to the console and keeps what was logged for the host to read.</summary>
    public static class Debug
    {
        /// <summary>(host) Everything logged, with its type.</summary>
        public static readonly List<(LogType type, string message)> logs = new List<(LogType, string)>();
        /// <summary>(host) Whether the log is written to the console too.</summary>
        public static bool echo = true;
        static void Write(LogType t, object m)
        {
            string s = m?.ToString() ?? "Null";
            logs.Add((t, s));
            if (echo) Console.WriteLine((t == LogType.Log ? "" : t + ": ") + s);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
        public static void LogException(Exception e, Object context) => Write(LogType.Exception, e);
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
    }

    /// <summary>Editor-only drawing: does nothing.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawWireSphere(Vector3 c, float r) { }
        public static void DrawCube(Vector3 c, Vector3 s) { }
    }

    /// <summary>A perspective camera; main is the enabled camera tagged MainCamera.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, depth;
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
        /// <summary>
        /// Same as main in this stub. Unity's current is the camera rendering at that moment and
        /// null outside rendering.
        /// </summary>
        public static Camera current => main;
        public float aspect => (float)Screen.width / Screen.height;
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 l = transform.InverseTransformDirection(p - transform.position);
            float f = 1f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float z = Mathf.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            float nx = l.x * f / aspect / z, ny = l.y * f / z;
            return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public class MinAttribute : Attribute { public MinAttribute(float min) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ContextMenu : Attribute { public ContextMenu(string name) { } }
}

namespace UnityEngine.SceneManagement { public static class SceneManager { } }
namespace UnityEngine.Playables { public class PlayableDirector : Behaviour { } }
namespace UnityEngine.Assertions { public static class Assert { } }
