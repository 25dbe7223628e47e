// Stand-in for Unity: the immediate-mode GUI (GUI, GUILayout, Event). Nothing is drawn: each OnGUI
// pass keeps what was drawn as text for the host's `show gui`, and a button returns true on the
// pass after the host pressed its caption.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUI
    {
        private static List<string> drawing = new List<string>();
        private static string lastBox = "";
        private static string pressCaption;
        private static string pressAfter;
        private static GUISkin defaultSkin;

        /// <summary>What the last OnGUI pass drew, one line a control.</summary>
        public static List<string> LastPass { get; private set; } = new List<string>();

        /// <summary>Presses the button with this caption on the next pass; with `after`, the first such
        /// button drawn after a box or label whose text starts with `after`.</summary>
        public static void Press(string caption, string after = null)
        {
            pressCaption = caption;
            pressAfter = after;
        }

        public static GUISkin skin
        {
            get { return defaultSkin ?? (defaultSkin = new GUISkin()); }
            set { defaultSkin = value; }
        }

        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        internal static void BeginPass()
        {
            drawing = new List<string>();
            lastBox = "";
            Event.current = new Event { type = EventType.Repaint };
        }

        internal static void EndPass()
        {
            LastPass = drawing;
            Event.current = null;
        }

        internal static void Reset()
        {
            LastPass = new List<string>();
            pressCaption = pressAfter = null;
        }

        internal static void Record(string line) { drawing.Add(line); }

        internal static void RecordText(string kind, string text)
        {
            drawing.Add(kind + ": " + text);
            lastBox = text ?? "";
        }

        internal static bool Clicked(string text)
        {
            drawing.Add("[" + text + "]");
            if (pressCaption == null || text != pressCaption) return false;
            if (pressAfter != null && !lastBox.StartsWith(pressAfter)) return false;
            pressCaption = pressAfter = null;
            return true;
        }

        public static bool Button(Rect position, string text) { return Clicked(text); }
        public static void Label(Rect position, string text) { RecordText("label", text); }
        public static void Box(Rect position, string text) { RecordText("box", text); }
        public static void DrawTexture(Rect position, Texture image) { }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
    }

    public sealed class GUILayoutOption { }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Box(string text, params GUILayoutOption[] options) { GUI.RecordText("box", text); }
        public static void Label(string text, params GUILayoutOption[] options) { GUI.RecordText("label", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            GUI.Record("slider: " + value + " (" + leftValue + ".." + rightValue + ")");
            return value;
        }
    }

    public sealed class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; set; }
    }
}
