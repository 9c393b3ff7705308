// Stand-in for Unity's UnityEngine.Rendering namespace, not the engine: the game imports it and uses none of it.
namespace UnityEngine.Rendering
{
    internal static class Namespace
    {
    }
}
