// Engine stand-in (UnityEngine): Input read from what the host sets (keys, mouse, axes, touches; on a touch screen the mouse button is the first finger); no device.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public static partial class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] touchList = new Touch[0];
        static Vector3 lastMousePosition;
        public static Vector3 mousePosition { get; set; }
        /// <summary>宿主: 屏幕是触摸屏, 按着的鼠标左键就是第一根手指 (没有另外设置触摸时).</summary>
        public static bool mouseIsTouch { get; set; }
        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return down.Count > 0; } }

        // ---- 宿主设置输入 ----
        /// <summary>按下或松开一个键 (鼠标键是 Mouse0..); 下一帧读得到 Down/Up.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        /// <summary>屏幕上现在的触摸 (一直保持到下次设置).</summary>
        public static void SetTouches(params Touch[] touches) { touchList = touches; }
        internal static void EndFrame() { down.Clear(); up.Clear(); lastMousePosition = mousePosition; }
        internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); touchList = new Touch[0]; mousePosition = lastMousePosition = Vector3.zero; mouseIsTouch = false; ResetGyro(); }

        /// <summary>设置的触摸; 没有时, 触摸屏上按着 (或这一帧刚松开) 的鼠标左键是一根手指.</summary>
        static Touch[] Current
        {
            get
            {
                if (touchList.Length > 0 || !mouseIsTouch) return touchList;
                bool pressed = down.Contains(KeyCode.Mouse0), released = up.Contains(KeyCode.Mouse0);
                if (!held.Contains(KeyCode.Mouse0) && !released) return touchList;
                Vector2 delta = pressed ? Vector2.zero : (Vector2)(mousePosition - lastMousePosition);
                var phase = pressed ? TouchPhase.Began : released ? TouchPhase.Ended : delta == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                return new[] { new Touch { fingerId = 0, position = mousePosition, deltaPosition = delta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } };
            }
        }
        public static int touchCount { get { return Current.Length; } }
        public static Touch[] touches { get { return (Touch[])Current.Clone(); } }
        public static Touch GetTouch(int index) { return Current[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        static KeyCode Parse(string name)
        {
            // Only a few of Unity's key names are mapped; names like "left shift" or "mouse 0"
            // throw unless they match a KeyCode member name.
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "escape": return KeyCode.Escape;
                case "return": case "enter": return KeyCode.Return;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
            }
            if (Enum.TryParse(name, true, out KeyCode k)) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        /// <summary>
        /// An axis that was never set gives 0 with no smoothing, whereas Unity throws for an axis
        /// that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        /// <summary>
        /// The set value is reduced to its sign, so 0.3 gives 1, whereas Unity's raw joystick
        /// values can lie between -1 and 1.
        /// </summary>
        public static float GetAxisRaw(string axisName) { var v = GetAxis(axisName); return v > 0 ? 1 : v < 0 ? -1 : 0; }
    }
}
