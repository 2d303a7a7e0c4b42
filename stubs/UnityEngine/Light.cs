// Stand-in for the engine (UnityEngine): a light as a component to switch on and off; nothing is lit.
namespace UnityEngine
{
    public sealed class Light : Behaviour
    {
    }
}
