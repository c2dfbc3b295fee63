// Stand-in for UnityEngine.Rigidbody: marks an object the physics stand-in reports contacts for;
// the stand-in does not move bodies, so a force changes nothing.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public void AddForce(Vector3 force)
        {
        }
    }
}
