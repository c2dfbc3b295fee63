// Stand-in for UnityEngine.Renderer.
namespace UnityEngine
{
    public class Renderer : Component
    {
    }
}
