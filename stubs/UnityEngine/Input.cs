// Stand-in for the engine (UnityEngine): touches, keys and typed text, injected by the host or a test.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None = 0, Escape = 27, Return = 13, Space = 32 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public struct AccelerationEvent
    {
        public Vector3 acceleration { get; set; }
        public float deltaTime { get; set; }
    }

    public static class Input
    {
        static readonly Queue<Touch[]> pending = new Queue<Touch[]>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static Touch[] current = new Touch[0];
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static string pendingText = "";

        /// <summary>Queues the touches of one frame; each queued set is seen on one later frame.</summary>
        public static void InjectTouches(params Touch[] touches) { pending.Enqueue(touches); }

        public static void InjectKeyDown(KeyCode key) { pendingKeys.Add(key); }

        /// <summary>Characters typed on the device's keyboard, seen on the next frame.</summary>
        public static void InjectText(string text) { pendingText += text; }

        /// <summary>
        /// Typed characters go to the open touch keyboard, which also takes Return (done) and Escape
        /// (the back key: cancelled); with none open they go to the focused GUI text field.
        /// </summary>
        internal static void BeginFrame()
        {
            current = pending.Count > 0 ? pending.Dequeue() : new Touch[0];
            keysDown = new HashSet<KeyCode>(pendingKeys);
            pendingKeys.Clear();
            TouchScreenKeyboard kb = TouchScreenKeyboard.open;
            GUI.BeginFrame(kb == null ? pendingText : "");
            if (kb != null)
            {
                kb.text += pendingText;
                if (keysDown.Remove(KeyCode.Escape)) kb.Close(true);
                else if (keysDown.Remove(KeyCode.Return)) kb.Close(false);
            }
            pendingText = "";
        }

        internal static void Reset()
        {
            pending.Clear();
            pendingKeys.Clear();
            current = new Touch[0];
            keysDown.Clear();
            pendingText = "";
            TouchScreenKeyboard.open = null;
            GUI.Reset();
        }

        public static int touchCount { get { return current.Length; } }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get { return current.Length > 0 ? (Vector3)current[0].position : Vector3.zero; } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && current.Length > 0 && current[0].phase != TouchPhase.Ended && current[0].phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && current.Length > 0 && current[0].phase == TouchPhase.Ended; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return false; }
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        public static Vector3 acceleration { get { return new Vector3(0f, 0f, -1f); } }
        public static AccelerationEvent[] accelerationEvents { get { return new AccelerationEvent[0]; } }
    }
}
