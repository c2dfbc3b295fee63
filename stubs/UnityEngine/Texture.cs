// Stand-in for UnityEngine.Texture: only its size is kept.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal int textureWidth;

        internal int textureHeight;

        public int width
        {
            get { return textureWidth; }
        }

        public int height
        {
            get { return textureHeight; }
        }
    }
}
