using UnityEngine;

namespace RalroRo
{
    /// <summary>
    /// Base of the game's scripts: caches its Transform and GameObject in Awake, then calls
    /// RalroRoAwake, which subclasses override instead of defining Awake.
    /// </summary>
    public class RalroRoBehaviour : MonoBehaviour
    {
        public Transform cachedTransform;

        public GameObject cachedGameObject;

        protected void Awake()
        {
            AssignCachedComponents();
            RalroRoAwake();
        }

        public virtual void RalroRoAwake()
        {
        }

        public void AssignCachedComponents()
        {
            cachedTransform = transform;
            cachedGameObject = gameObject;
        }

        public T GetCachedComponent<T>() where T : Component
        {
            return GetComponent<T>();
        }
    }
}
