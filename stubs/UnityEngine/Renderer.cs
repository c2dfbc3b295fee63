// Stand-in for UnityEngine.Renderer: its material (made the renderer's own copy on first use, as
// Unity does), whether it draws, and its sorting order. Nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material sharedMaterial;

        public bool enabled = true;

        public int sortingOrder;

        private bool ownMaterial;

        public Material material
        {
            get
            {
                if (!ownMaterial)
                {
                    sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
                    ownMaterial = true;
                }

                return sharedMaterial;
            }
        }
    }
}
