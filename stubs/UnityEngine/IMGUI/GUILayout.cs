// Stands in for Unity 5's immediate-mode GUI (GUI, GUILayout, GUILayoutOption). Nothing is drawn; the controls of
// the current frame's OnGUI calls are recorded so the start can print them and act on them.
// Stub-only hooks for the start (example/):
//   GUILayout.Drawn      the controls drawn in the last frame that ran OnGUI, in order: Kind ("Label", "Button",
//                        "TextField"), Label (a text field's label is the Label drawn just before it), Value.
//   GUI.PendingClick     set it to a button's label: the next GUILayout.Button drawn with that label returns true
//                        (the request is consumed then).
//   GUI.PendingText      key: a text field's index among the text fields drawn in the frame ("0", "1", ...) or its
//                        label (trailing ':' and spaces ignored); value: the text typed. The next text field that
//                        matches returns that text (consumed then), as if the user had typed it.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static string PendingClick;
        public static readonly Dictionary<string, string> PendingText = new Dictionary<string, string>();

        public static bool enabled = true;
    }

    public sealed class GUILayoutOption
    {
        public readonly string type;
        public readonly float value;

        internal GUILayoutOption(string type, float value) { this.type = type; this.value = value; }
    }

    public static class GUILayout
    {
        public class Control
        {
            public string Kind;
            public string Label;
            public string Value;

            public override string ToString() { return Kind + " \"" + Label + "\"" + (Value != null ? " = \"" + Value + "\"" : ""); }
        }

        public static readonly List<Control> Drawn = new List<Control>();
        static int s_Frame = -1;
        static int s_TextFields;
        static int s_Depth;

        static void NewFrame()
        {
            if (s_Frame == Time.frameCount) return;
            s_Frame = Time.frameCount;
            Drawn.Clear();
            s_TextFields = 0;
            s_Depth = 0;
        }

        static Control Record(string kind, string label, string value)
        {
            NewFrame();
            var c = new Control { Kind = kind, Label = label, Value = value };
            Drawn.Add(c);
            return c;
        }

        static string Key(string s) { return (s ?? "").Trim().TrimEnd(':').Trim(); }

        public static void Label(string text, params GUILayoutOption[] options) { Record("Label", text, null); }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            Record("Button", text, null);
            if (!GUI.enabled || GUI.PendingClick == null || Key(GUI.PendingClick) != Key(text)) return false;
            GUI.PendingClick = null;
            return true;
        }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            NewFrame();
            Control prev = Drawn.Count > 0 ? Drawn[Drawn.Count - 1] : null;
            string label = prev != null && prev.Kind == "Label" ? prev.Label : null;
            Control c = Record("TextField", label, text ?? "");
            string index = (s_TextFields++).ToString();
            foreach (string pendingKey in new List<string>(GUI.PendingText.Keys))
            {
                if (pendingKey != index && (label == null || Key(pendingKey) != Key(label))) continue;
                if (GUI.enabled) c.Value = GUI.PendingText[pendingKey];
                GUI.PendingText.Remove(pendingKey);
                break;
            }
            return c.Value;
        }

        public static void Space(float pixels) { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { NewFrame(); s_Depth++; }

        public static void EndHorizontal() { EndGroup("EndHorizontal"); }

        public static void BeginVertical(params GUILayoutOption[] options) { NewFrame(); s_Depth++; }

        public static void EndVertical() { EndGroup("EndVertical"); }

        static void EndGroup(string call)
        {
            NewFrame();
            if (s_Depth == 0) Debug.LogError("GUILayout: " + call + " called without a matching Begin call.");
            else s_Depth--;
        }

        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
    }
}
