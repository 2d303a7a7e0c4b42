// Stand-in for the engine's UI kit (UnityEngine.UI): a text label holding its text, drawn by no one.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}
