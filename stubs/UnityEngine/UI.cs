// Stand-in for the engine's UI kit (UnityEngine.UI): a text label holding its text and a button calling its listeners
// when clicked, drawn by no one.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Button : Behaviour
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>The listeners a click calls (the event system's click: the start's tap on the button).</summary>
        public class ButtonClickedEvent
        {
            System.Action listeners;

            public void AddListener(System.Action call) { listeners += call; }

            public void Invoke() { listeners?.Invoke(); }
        }
    }
}
