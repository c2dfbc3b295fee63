// Stand-in for UnityEngine.BoxCollider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }
}
