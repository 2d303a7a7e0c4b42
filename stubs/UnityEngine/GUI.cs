// Stand-in for the engine (UnityEngine): the immediate-mode GUI that OnGUI calls, without drawing;
// the text field holding the keyboard focus takes the characters typed on the device this frame.
namespace UnityEngine
{
    public class GUIStyle { }

    public static class GUI
    {
        static string nextName, focused;
        static string typed = "";

        /// <summary>Characters typed this frame, for the focused field (set at the frame's start).</summary>
        internal static void BeginFrame(string text) { typed = text; }

        internal static void Reset() { nextName = focused = null; typed = ""; }

        public static void SetNextControlName(string name) { nextName = name; }

        public static void FocusControl(string name) { focused = name; }

        /// <summary>The field's text, with what was typed this frame when it holds the focus.</summary>
        public static string TextField(Rect position, string text, GUIStyle style)
        {
            string name = nextName;
            nextName = null;
            if (name == null || name != focused || typed.Length == 0) return text;
            text += typed;
            typed = "";
            return text;
        }
    }
}
