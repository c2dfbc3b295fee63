// Stand-in for UnityEngine.Texture2D: a texture of a given size whose pixels start clear (a .png
// under Resources loads as a blank one of the PNG's size).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private Color[] pixels;

        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        private Color[] Pixels
        {
            get { return pixels ?? (pixels = new Color[textureWidth * textureHeight]); }
        }

        public void SetPixel(int x, int y, Color color)
        {
            Pixels[y * textureWidth + x] = color;
        }

        public Color GetPixel(int x, int y)
        {
            return Pixels[y * textureWidth + x];
        }

        /// <summary>
        /// Uploads the pixels to the graphics card in Unity; here they are only kept.
        /// </summary>
        public void Apply()
        {
        }
    }
}
