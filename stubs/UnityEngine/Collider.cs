// Stand-in for UnityEngine.Collider: an axis-aligned box in world space for the physics stand-in.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        internal bool enabledValue = true;

        public bool isTrigger;

        public Vector3 center;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        /// <summary>
        /// The collider's local half size before the transform's scale.
        /// </summary>
        internal virtual Vector3 LocalExtents
        {
            get { return Vector3.one * 0.5f; }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector3 extents = Vector3.Scale(LocalExtents, new Vector3(System.Math.Abs(scale.x), System.Math.Abs(scale.y), System.Math.Abs(scale.z)));

                return new Bounds(transform.TransformPoint(center), extents * 2);
            }
        }
    }
}
