// Stands in for Unity 5's Input: keys, axes and mouse, all fed by the start through
// Engine.SetKey/SetAxis/SetMouse. A key pressed or released shows in GetKeyDown/Up for one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), released = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pendingDown = new HashSet<KeyCode>(), pendingUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mouse;
        static Vector3 lastMouse, mouseDelta;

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

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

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
            // An axis name that was neither set nor built in gives 0 here, unlike Unity, which
            // throws an ArgumentException for an axis that is not set up.
            return 0f;
        }

        /// <summary>
        /// No smoothing is applied here: the raw value is returned at once, while Unity's GetAxis
        /// eases keyboard axes toward their target over several frames.
        /// </summary>
        public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

        public static Vector3 mousePosition { get { return mouse; } }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
    }
}
