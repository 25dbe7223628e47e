// Stand-in for Unity: the immediate-mode GUI (GUI, GUILayout, Event). Nothing is drawn: each OnGUI
// pass keeps what was drawn as text for the host's `show gui` (textures with the screen rect they
// cover: moved by the groups they are in and cut to them, as Unity draws them), and a button
// returns true on the pass after the host pressed its caption.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class GUI
    {
        private static List<string> drawing = new List<string>();
        private static readonly Stack<Rect> groups = new Stack<Rect>();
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
            groups.Clear();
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

        /// <summary>A rect given in the current group, on the screen: moved by the group and cut to it.</summary>
        private static Rect OnScreen(Rect r)
        {
            if (groups.Count == 0) return r;
            Rect g = groups.Peek();
            float x = Mathf.Max(g.x, g.x + r.x), y = Mathf.Max(g.y, g.y + r.y);
            float xMax = Mathf.Min(g.x + g.width, g.x + r.x + r.width), yMax = Mathf.Min(g.y + g.height, g.y + r.y + r.height);
            return new Rect(x, y, Mathf.Max(0f, xMax - x), Mathf.Max(0f, yMax - y));
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Rect r = OnScreen(position);
            Record(string.Format(CultureInfo.InvariantCulture, "texture {0} at ({1:0.#},{2:0.#}) size {3:0.#}x{4:0.#}",
                image ? image.name : "", r.x, r.y, r.width, r.height));
        }

        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
        public static void BeginGroup(Rect position) { groups.Push(OnScreen(position)); }
        public static void EndGroup() { groups.Pop(); }
    }

    public sealed class GUILayoutOption { }

    /// <summary>Automatic layout: as in Unity, it throws in the OnGUI of a script that set
    /// useGUILayout to false, since no layout pass ran for it.</summary>
    public class GUILayout
    {
        /// <summary>Whether the script whose OnGUI runs now has the layout pass (useGUILayout).</summary>
        internal static bool layoutPass = true;

        private static void RequireLayoutPass()
        {
            if (!layoutPass) throw new System.ArgumentException("GUILayout used in OnGUI with useGUILayout false: no layout pass ran");
        }

        public static void BeginArea(Rect screenRect) { RequireLayoutPass(); }
        public static void EndArea() { RequireLayoutPass(); }
        public static void BeginHorizontal(params GUILayoutOption[] options) { RequireLayoutPass(); }
        public static void EndHorizontal() { RequireLayoutPass(); }
        public static void BeginVertical(params GUILayoutOption[] options) { RequireLayoutPass(); }
        public static void EndVertical() { RequireLayoutPass(); }
        public static void Box(string text, params GUILayoutOption[] options) { RequireLayoutPass(); GUI.RecordText("box", text); }
        public static void Label(string text, params GUILayoutOption[] options) { RequireLayoutPass(); GUI.RecordText("label", text); }
        public static bool Button(string text, params GUILayoutOption[] options) { RequireLayoutPass(); return GUI.Clicked(text); }

        public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
        {
            RequireLayoutPass();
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
