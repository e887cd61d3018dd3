// Stands in for Unity 5's Input: keys, buttons, axes, mouse and mouse-driven touches, all fed by the start through
// Engine.SetKey/SetAxis/SetMouse/SetMouseButton. A key pressed or released shows in GetKeyDown/Up for one frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        static Vector3 lastMouse, mouseDelta;

        public static bool multiTouchEnabled = true;
        public static bool simulateMouseWithTouches = true;
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); released.Clear(); pendingDown.Clear(); pendingUp.Clear(); axes.Clear();
            mouse = lastMouse = mouseDelta = Vector3.zero;
        }

        internal static void Set(KeyCode key, bool down)
        {
            if (down) { held.Add(key); pendingDown.Add(key); }
            else if (held.Remove(key)) pendingUp.Add(key);
        }

        internal static void BeginFrame()
        {
            pressed.Clear(); pressed.UnionWith(pendingDown); pendingDown.Clear();
            released.Clear(); released.UnionWith(pendingUp); pendingUp.Clear();
            mouseDelta = mouse - lastMouse;
            lastMouse = mouse;
        }

        static KeyCode Code(string name)
        {
            string n = (name ?? "").Replace(" ", "").ToLowerInvariant();
            switch (n)
            {
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "enter": return KeyCode.KeypadEnter;
                case "leftctrl": return KeyCode.LeftControl;
                case "rightctrl": return KeyCode.RightControl;
                case "esc": return KeyCode.Escape;
            }
            if (n.Length == 1 && char.IsDigit(n[0])) return KeyCode.Alpha0 + (n[0] - '0');
            if (n.Length == 3 && n[0] == '[' && char.IsDigit(n[1])) return KeyCode.Keypad0 + (n[1] - '0');
            foreach (KeyCode k in Enum.GetValues(typeof(KeyCode)))
                if (k.ToString().ToLowerInvariant() == n) return k;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Code(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Code(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Code(name)); }

        public static bool anyKey { get { return held.Count > 0; } }
        public static bool anyKeyDown { get { return pressed.Count > 0; } }

        static KeyCode[] ButtonKeys(string button)
        {
            switch (button)
            {
                case "Fire1": return new[] { KeyCode.Mouse0, KeyCode.LeftControl };
                case "Fire2": return new[] { KeyCode.Mouse1, KeyCode.LeftAlt };
                case "Fire3": return new[] { KeyCode.Mouse2, KeyCode.LeftShift };
                case "Jump": return new[] { KeyCode.Space };
                case "Submit": return new[] { KeyCode.Return, KeyCode.KeypadEnter, KeyCode.Space };
                case "Cancel": return new[] { KeyCode.Escape };
                case "Horizontal": return new[] { KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D };
                case "Vertical": return new[] { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.W, KeyCode.S };
            }
            return new KeyCode[0];
        }

        public static bool GetButton(string buttonName) { return ButtonKeys(buttonName).Any(held.Contains) || (axes.ContainsKey(buttonName) && axes[buttonName] != 0f); }
        public static bool GetButtonDown(string buttonName) { return ButtonKeys(buttonName).Any(pressed.Contains); }
        public static bool GetButtonUp(string buttonName) { return ButtonKeys(buttonName).Any(released.Contains); }

        static float Pair(KeyCode neg, KeyCode pos, KeyCode neg2, KeyCode pos2)
        {
            return (held.Contains(pos) || held.Contains(pos2) ? 1f : 0f) - (held.Contains(neg) || held.Contains(neg2) ? 1f : 0f);
        }

        public static float GetAxisRaw(string axisName)
        {
            float v;
            if (axes.TryGetValue(axisName, out v)) return v;
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.A, KeyCode.D);
                case "Vertical": return Pair(KeyCode.DownArrow, KeyCode.UpArrow, KeyCode.S, KeyCode.W);
                case "Mouse X": return mouseDelta.x * 0.1f;
                case "Mouse Y": return mouseDelta.y * 0.1f;
            }
            return 0f;
        }

        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static Vector3 mousePosition { get { return mouse; } }
        public static Vector2 mouseScrollDelta { get { return Vector2.zero; } }
        public static bool mousePresent { get { return true; } }
        public static bool touchSupported { get { return false; } }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static int touchCount { get { return GetMouseButton(0) || GetMouseButtonUp(0) ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
            TouchPhase phase = GetMouseButtonDown(0) ? TouchPhase.Began : GetMouseButtonUp(0) ? TouchPhase.Ended : mouseDelta.sqrMagnitude > 0f ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { position = mouse, deltaPosition = mouseDelta, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
        }

        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }

        public static void ResetInputAxes() { axes.Clear(); held.Clear(); }
    }
}
