// Stand-in for UnityEngine.Rigidbody: marks an object the physics stand-in reports contacts for;
// forces are only summed into its velocity, the stand-in does not move bodies.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;

        public Vector3 velocity;

        public void AddForce(Vector3 force)
        {
            velocity += force * (Time.fixedDeltaTime / mass);
        }
    }
}
