// Stand-in for UnityEngine.GUIText.
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
    }
}
