// Stand-in for UnityEngine.Texture2D: a blank texture of a given size (a .png under Resources
// loads as one of the PNG's size).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }
    }
}
