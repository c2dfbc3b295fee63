// Stand-in for UnityEngine.Font: a dynamic font whose glyphs sit in a 16 x 16 grid of its texture,
// one cell per character code, with metrics computed from the size: each glyph is as high as the
// size and half as wide, its top on the pen line. As in Unity, a glyph is only there once its
// character has been requested at that size. The texture never runs out of room, so it is never
// rebuilt and textureRebuildCallback is never called.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Font : Object
    {
        public delegate void FontTextureRebuildCallback();

        private readonly HashSet<long> inTexture = new HashSet<long>();

        private Material fontMaterial;

        public FontTextureRebuildCallback textureRebuildCallback { get; set; }

        public Material material
        {
            get { return fontMaterial ?? (fontMaterial = new Material((Shader)null) { mainTexture = new Texture2D(256, 256) }); }
        }

        public void RequestCharactersInTexture(string characters, int size)
        {
            foreach (char c in characters)
            {
                inTexture.Add(((long)size << 16) | c);
            }
        }

        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size)
        {
            info = new CharacterInfo();

            if (!inTexture.Contains(((long)size << 16) | ch))
            {
                return false;
            }

            info.width = size / 2f;
            info.vert = new Rect(0, 0, size / 2f, -size);
            info.uv = new Rect(ch % 16 / 16f, ch / 16 % 16 / 16f, 1 / 16f, 1 / 16f);

            return true;
        }
    }
}
