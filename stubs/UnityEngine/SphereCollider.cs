// Stand-in for UnityEngine.SphereCollider, taken by the physics stand-in as the box around it.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override Vector3 LocalExtents
        {
            get { return Vector3.one * radius; }
        }
    }
}
