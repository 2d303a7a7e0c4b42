// Stands in for the engine's Animator: a component that only holds its place (no animation is played).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
    }
}
