// Stand-in for UnityEngine.KeyCode: the keys the scripts read, with Unity's values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        RightArrow = 275,
        LeftArrow = 276
    }
}
