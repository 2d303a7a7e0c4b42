// Stand-in for the engine (UnityEngine): the immediate-mode GUI that OnGUI calls, without drawing;
// each frame's controls are recorded for the host (GUI.Controls), a press the host injects reaches
// the control of that text on the next OnGUI, and the text field holding the keyboard focus takes
// the characters typed on the device this frame.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class GUIStyle
    {
        public int fontSize;
    }

    public sealed class GUISkin
    {
        public GUIStyle button = new GUIStyle(), label = new GUIStyle(), textField = new GUIStyle(), textArea = new GUIStyle();
    }

    /// <summary>A control OnGUI drew this frame: its kind (button, choice, chosen, label, field, area) and its text.</summary>
    public sealed class GUIControl
    {
        public string kind, text;
        internal string id;
    }

    public static class GUI
    {
        static string nextName, focused, injected, press;
        static string typed = "";
        static readonly List<GUIControl> controls = new List<GUIControl>();

        public static GUISkin skin { get; set; } = new GUISkin();

        /// <summary>The controls drawn on the last frame's OnGUI, in the order drawn.</summary>
        public static IReadOnlyList<GUIControl> Controls { get { return controls; } }

        /// <summary>
        /// A touch on the control of that text (whitespace runs count as one space): a button's call
        /// answers true on the next OnGUI, a text field takes the focus. False if none was drawn.
        /// </summary>
        public static bool InjectPress(string text)
        {
            text = Plain(text);
            if (!controls.Exists(c => c.text == text && c.kind != "label" && c.kind != "area")) return false;
            injected = text;
            return true;
        }

        /// <summary>Characters typed this frame, for the focused field (set at the frame's start).</summary>
        internal static void BeginFrame(string text)
        {
            typed = text;
            press = injected;
            injected = null;
            controls.Clear();
        }

        internal static void Reset()
        {
            nextName = focused = injected = press = null;
            typed = "";
            controls.Clear();
            skin = new GUISkin();
        }

        static string Plain(string s) { return Regex.Replace(s ?? "", @"\s+", " ").Trim(); }

        /// <summary>Records the control; true when the host's press is for it (taken once).</summary>
        internal static bool Record(string kind, string text, out string id)
        {
            GUIControl c = new GUIControl { kind = kind, text = Plain(text), id = nextName ?? "#" + controls.Count };
            nextName = null;
            controls.Add(c);
            id = c.id;
            if (press == null || press != c.text || kind == "label" || kind == "area") return false;
            press = null;
            return true;
        }

        /// <summary>A text field or area: focused on a press, with what was typed this frame when it holds the focus.</summary>
        internal static string Field(string kind, string text)
        {
            if (Record(kind, text, out string id)) focused = id;
            if (id != focused || typed.Length == 0) return text;
            text += typed;
            typed = "";
            return text;
        }

        public static void SetNextControlName(string name) { nextName = name; }

        public static void FocusControl(string name) { focused = name; }

        public static bool Button(Rect position, string text) { return Record("button", text, out string id); }

        public static string TextField(Rect position, string text, GUIStyle style) { return Field("field", text); }

        public static string TextArea(Rect position, string text) { return Field("area", text); }
    }

    /// <summary>A layout option (a width limit): nothing is laid out, so it holds nothing.</summary>
    public sealed class GUILayoutOption { }

    public static class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }

        public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption(); }

        public static void Space(float pixels) { }

        public static void BeginHorizontal(params GUILayoutOption[] options) { }

        public static void EndHorizontal() { }

        public static void BeginVertical(params GUILayoutOption[] options) { }

        public static void BeginVertical(string style, params GUILayoutOption[] options) { }

        public static void EndVertical() { }

        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }

        public static void EndScrollView() { }

        public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Record("button", text, out string id); }

        /// <summary>One choice per text; a press on one selects it.</summary>
        public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options)
        {
            int chosen = selected;
            for (int i = 0; i < texts.Length; i++)
                if (GUI.Record(i == selected ? "chosen" : "choice", texts[i], out string id)) chosen = i;
            return chosen;
        }

        public static void Label(string text, params GUILayoutOption[] options) { GUI.Record("label", text, out string id); }

        public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field("field", text); }
    }

    public static class GUILayoutUtility
    {
        /// <summary>Nothing is laid out: the rectangle asked for, at the origin.</summary>
        public static Rect GetRect(float width, float height) { return new Rect(0f, 0f, width, height); }
    }
}
