// Stand-in for UnityEngine.GUIText: a screen-space text, state only.
namespace UnityEngine
{
    public class GUIText : GUIElement
    {
        public string text;
    }
}
