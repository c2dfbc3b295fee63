// Stand-in for UnityEngine.GUILayoutOption: a fixed width or height for a GUILayout control.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        internal readonly bool height;

        internal readonly float value;

        internal GUILayoutOption(bool height, float value)
        {
            this.height = height;
            this.value = value;
        }
    }
}
