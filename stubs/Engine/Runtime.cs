// Stand-in for the engine's Time, Input, KeyCode, Cursor, Screen, Application, Debug, PlayerPrefs and LayerMask, written from the callers in src/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine {
    public static class Time {
        internal static double t, ut, fixedAccum;
        internal static bool inFixed;
        public static float time => (float)t;
        /// <summary>
        /// Unlike Unity, where deltaTime is the measured frame time, every frame here lasts a fixed
        /// 0.02 s times timeScale, and unscaledDeltaTime is always 0.02.
        /// </summary>
        public static float deltaTime => inFixed ? fixedDeltaTime : 0.02f * timeScale;
        public static float unscaledDeltaTime => 0.02f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        internal static int frameCount;
    }

    public enum KeyCode {
        None, Backspace, Tab, Clear, Return, Pause, Escape, Space, Exclaim, Quote, Hash, Dollar, Ampersand, LeftParen, RightParen, Asterisk,
        Plus, Comma, Minus, Period, Slash, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9, Colon, Semicolon,
        Less, Equals, Greater, Question, At, LeftBracket, Backslash, RightBracket, Caret, Underscore, BackQuote,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete,
        Keypad0, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide,
        KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals, UpArrow, DownArrow, RightArrow, LeftArrow, Insert, Home, End,
        PageUp, PageDown, F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Numlock, CapsLock, ScrollLock,
        RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, LeftCommand, RightCommand,
        Mouse0, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static class Input {
        internal static HashSet<KeyCode> hostKeys = new(), held = new(), down = new(), up = new(), released = new(), pressedAgain = new();
        static float h, v;
        public static Vector3 mousePosition => Host.mousePosition;
        internal static void SetMouse(int b, bool held) { if (b >= 0 && b <= 6) SetKey(KeyCode.Mouse0 + b, held); }
        // A key let go and pressed again between two frames is a new press.
        internal static void SetKey(KeyCode k, bool on) {
            if (on) { if (released.Contains(k)) pressedAgain.Add(k); hostKeys.Add(k); } else { hostKeys.Remove(k); if (held.Contains(k)) released.Add(k); }
        }
        internal static void Apply() {
            down = new HashSet<KeyCode>(hostKeys.Except(held).Concat(pressedAgain.Intersect(hostKeys)));
            released.Clear(); pressedAgain.Clear();
            up = new HashSet<KeyCode>(held.Except(hostKeys));
            held = new HashSet<KeyCode>(hostKeys);
            h = Smooth(h, Raw(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A));
            v = Smooth(v, Raw(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S));
        }
        internal static void EndFrame() { down.Clear(); up.Clear(); }
        internal static void Reset() { hostKeys.Clear(); held.Clear(); released.Clear(); pressedAgain.Clear(); down.Clear(); up.Clear(); h = v = 0; }
        static float Raw(KeyCode p1, KeyCode p2, KeyCode n1, KeyCode n2) => (GetKey(p1) || GetKey(p2) ? 1 : 0) - (GetKey(n1) || GetKey(n2) ? 1 : 0);
        static float Smooth(float cur, float raw) {
            if (raw != 0 && cur != 0 && Math.Sign(raw) != Math.Sign(cur)) cur = 0;
            // Smoothing uses a fixed rate of 3 per second over a fixed 0.02 s frame, not the
            // gravity and sensitivity set in Unity's Input Manager.
            return Mathf.MoveTowards(cur, raw, 3f * 0.02f);
        }
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
        public static float GetAxis(string axis) => axis == "Horizontal" ? h : axis == "Vertical" ? v : GetAxisRaw(axis);
        public static float GetAxisRaw(string axis) {
            switch (axis) {
                case "Horizontal": return Raw(KeyCode.RightArrow, KeyCode.D, KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Raw(KeyCode.UpArrow, KeyCode.W, KeyCode.DownArrow, KeyCode.S);
            }
            throw new ArgumentException("Unknown input axis '" + axis + "'.");
        }
    }

    public enum CursorLockMode { None, Locked }
    public static class Cursor {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen {
        /// <summary>
        /// Fixed at 1280 by 720, whereas Unity reports the real screen or window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Application {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        static bool inLog;
        internal static void ClearHandlers() => logMessageReceived = null;
        internal static void Raise(string c, string s, LogType t) {
            if (inLog || logMessageReceived == null) return;
            inLog = true;
            try { logMessageReceived(c, s, t); } catch (Exception e) { Console.Out.WriteLine("ERROR: " + e.GetType().Name + ": " + e.Message); } finally { inLog = false; }
        }
        public static void Quit() => Host.quit = true;
        /// <summary>
        /// Only stored; unlike Unity, nothing here limits the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
    }

    public enum LogType { Error, Log, Exception }
    public static class Debug {
        static void Write(LogType t, object m, string stack) {
            var s = m?.ToString() ?? "Null";
            Console.Out.WriteLine((t == LogType.Log ? "" : "ERROR: ") + s);
            Application.Raise(s, stack, t);
        }
        public static void Log(object message) => Write(LogType.Log, message, "");
        public static void LogError(object message) => Write(LogType.Error, message, "");
        public static void LogException(Exception e) {
            var at = e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();
            Write(LogType.Exception, e.GetType().Name + ": " + e.Message + (at != null ? " (" + at + ")" : ""), e.StackTrace ?? "");
        }
        /// <summary>
        /// Empty body, so unlike Unity it clears nothing.
        /// </summary>
        public static void ClearDeveloperConsole() { }
    }

    public static class PlayerPrefs {
        const string FileName = "PlayerPrefs.txt";
        static Dictionary<string, object> d;
        static Dictionary<string, object> D { get { if (d == null) Load(); return d; } }
        static string Esc(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unesc(string s) {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++) {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }
        static void Load() {
            d = new Dictionary<string, object>();
            if (!File.Exists(FileName)) return;
            foreach (var line in File.ReadAllLines(FileName)) {
                var p = line.Split('\t');
                if (p.Length != 3) continue;
                var k = Unesc(p[1]); var v = Unesc(p[2]);
                if (p[0] == "i" && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) d[k] = i;
                else if (p[0] == "s") d[k] = v;
            }
        }
        public static void Save() {
            File.WriteAllLines(FileName, D.Select(e => (e.Value is int ? "i" : "s") + "\t" + Esc(e.Key) + "\t"
                + Esc(Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
        }
        public static int GetInt(string key, int defaultValue = 0) => D.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        /// <summary>
        /// Unlike Unity, which keeps changes in memory until Save or quit, every set here rewrites
        /// PlayerPrefs.txt at once.
        /// </summary>
        public static void SetInt(string key, int value) { D[key] = value; Save(); }
        public static void SetString(string key, string value) { D[key] = value ?? ""; Save(); }
        public static bool HasKey(string key) => D.ContainsKey(key);
        public static void DeleteAll() { D.Clear(); Save(); }
    }

    public struct LayerMask {
        int mask;
        static readonly string[] names = new string[32];
        static LayerMask() {
            // Layer names come from this fixed table instead of the project's layer settings that
            // Unity reads.
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
            names[8] = "Ground"; names[9] = "Player"; names[10] = "Enemy"; names[11] = "EnergyShield"; names[12] = "Item";
            names[13] = "Projectile"; names[14] = "Wall";
        }
        public int value => mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
