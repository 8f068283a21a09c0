// Stand-in for the Standard Assets' CrossPlatformInput (UnityStandardAssets.CrossPlatformInput): virtual axes and buttons read from Input.
using System.Collections.Generic;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        /// <summary>虚拟按钮按下哪些键 (输入管理器的默认按钮).</summary>
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Fire1", new[] { KeyCode.LeftControl, KeyCode.Mouse0 } },
            { "Fire2", new[] { KeyCode.LeftAlt, KeyCode.Mouse1 } },
            { "Fire3", new[] { KeyCode.LeftShift, KeyCode.Mouse2 } },
            { "Jump", new[] { KeyCode.Space } },
            { "Submit", new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space } },
            { "Cancel", new[] { KeyCode.Escape } },
        };
        static bool Any(string name, System.Func<KeyCode, bool> test)
        {
            // A name missing from this table gives false with no error, whereas Unity's
            // Input.GetButton, which the standalone CrossPlatformInputManager reads, throws for a
            // button that is not set up.
            if (!buttons.TryGetValue(name, out var keys)) return false;
            foreach (var k in keys) if (test(k)) return true;
            return false;
        }

        /// <summary>虚拟轴的值是宿主设的 (Input.SetAxis).</summary>
        public static float GetAxis(string name) { return Input.GetAxis(name); }
        public static bool GetButton(string name) { return Any(name, Input.GetKey); }
        public static bool GetButtonDown(string name) { return Any(name, Input.GetKeyDown); }
        public static bool GetButtonUp(string name) { return Any(name, Input.GetKeyUp); }
    }
}
