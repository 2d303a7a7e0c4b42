// Stand-in for the engine (UnityEngine): the device's touch keyboard; what the host types on the
// device (Input.InjectText, then Return for Enter or Escape for the back key) reaches the open one.
namespace UnityEngine
{
    public class TouchScreenKeyboard
    {
        /// <summary>The keyboard on screen, if any; the device shows one at a time.</summary>
        internal static TouchScreenKeyboard open;

        public string text { get; set; }
        public bool done { get; private set; }
        public bool wasCanceled { get; private set; }

        /// <summary>Whether it is on screen; false closes it.</summary>
        public bool active
        {
            get { return open == this; }
            set { if (value) open = this; else if (open == this) open = null; }
        }

        /// <summary>Opens the keyboard over the given text, in place of one already open.</summary>
        public static TouchScreenKeyboard Open(string text)
        {
            return open = new TouchScreenKeyboard { text = text };
        }

        /// <summary>Enter closes it done, the back key closes it cancelled.</summary>
        internal void Close(bool canceled)
        {
            if (canceled) wasCanceled = true; else done = true;
            active = false;
        }
    }
}
