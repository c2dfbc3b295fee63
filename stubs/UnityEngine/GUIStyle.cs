// Stand-in for UnityEngine.GUIStyle: only the style's name; a string names a style of the skin.
namespace UnityEngine
{
    public class GUIStyle
    {
        public string name;

        public static implicit operator GUIStyle(string name)
        {
            return new GUIStyle { name = name };
        }
    }
}
