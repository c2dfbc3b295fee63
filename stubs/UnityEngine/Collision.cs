// Stand-in for UnityEngine.Collision: the other side of a contact.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; private set; }

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }
}
