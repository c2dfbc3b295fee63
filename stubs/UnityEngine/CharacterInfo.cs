// Stand-in for UnityEngine.CharacterInfo with its Unity 4 fields: the advance, the glyph's quad
// relative to the pen (a negative height, as in Unity 4) and its place in the font texture.
namespace UnityEngine
{
    public struct CharacterInfo
    {
        public float width;

        public Rect vert;

        public Rect uv;

        public bool flipped;
    }
}
