// Stand-in for UnityEngine.SpriteAlignment: the values the scripts use, with Unity's numbers.
namespace UnityEngine
{
    public enum SpriteAlignment
    {
        Center = 0,
        LeftCenter = 4,
        BottomCenter = 7
    }
}
