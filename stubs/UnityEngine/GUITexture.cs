// Stand-in for UnityEngine.GUITexture: a screen-space image, state only.
namespace UnityEngine
{
    public class GUITexture : GUIElement
    {
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        public Texture texture;
    }
}
