// Stand-in for Unity: input, time and screen. The start program and the tests set the input
// (Press, Release, mousePosition, scrollWheel) from what the user types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Space, Return, Escape, End, KeypadEnter, LeftShift, LeftControl, LeftAlt,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1, Mouse2
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        // The input manager's usual buttons.
        static Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            { "Jump", new[] { KeyCode.Space } },
            { "Fire1", new[] { KeyCode.Mouse0, KeyCode.LeftControl } },
            { "Fire2", new[] { KeyCode.Mouse1, KeyCode.LeftAlt } },
        };

        public static Vector3 mousePosition { get; set; } = new Vector3(Screen.width / 2, Screen.height / 2);
        static Vector3 lastMousePosition = mousePosition, mouseDelta;
        /// <summary>The wheel's turn in this frame.</summary>
        public static float scrollWheel;

        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        internal static void BeginFrame()
        {
            mouseDelta = mousePosition - lastMousePosition;
            lastMousePosition = mousePosition;
        }

        internal static void EndFrame()
        {
            down.Clear();
            scrollWheel = 0;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyByName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetButton(string name) => buttons[name].Any(GetKey);
        public static bool GetButtonDown(string name) => buttons[name].Any(GetKeyDown);

        /// <summary>Keys by the names the scripts use: "d", "mouse 2".</summary>
        public static KeyCode KeyByName(string name) =>
            name.StartsWith("mouse ") ? KeyCode.Mouse0 + int.Parse(name.Substring(6)) : (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // These give exactly -1, 0 or 1 as soon as a key is held or let go, as GetAxisRaw
                // does in Unity, whose default Horizontal and Vertical axes ramp toward the target
                // over several frames.
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                // A pixel of mouse movement counts 0.1, Unity's default sensitivity.
                case "Mouse X": return mouseDelta.x * 0.1f;
                case "Mouse Y": return mouseDelta.y * 0.1f;
                case "Mouse ScrollWheel": return scrollWheel;
                default: throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        static float Axis(KeyCode key, KeyCode other) => GetKey(key) || GetKey(other) ? 1 : 0;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size that nothing here updates, unlike Unity, where Screen.width and height
        /// report the actual window.
        /// </summary>
        public static int width = 1280, height = 720;
    }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    // Stand-in for Unity's Standard Assets: reads the same Input.
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => UnityEngine.Input.GetAxis(name);
        public static bool GetButton(string name) => UnityEngine.Input.GetButton(name);
        public static bool GetButtonDown(string name) => UnityEngine.Input.GetButtonDown(name);
    }
}
