// Stand-in for UnityEngine.Component: the link to its GameObject and the Unity 4 shortcuts.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        /// <summary>
        /// A component's name is its GameObject's name, and setting it renames the GameObject.
        /// </summary>
        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(System.Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>() where T : Component
        {
            return owner.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return owner.GetComponentsInChildren<T>();
        }

        public void SendMessage(string methodName)
        {
            owner.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            owner.SendMessage(methodName, value);
        }

        public Renderer renderer
        {
            get { return owner.renderer; }
        }

        public Animation animation
        {
            get { return owner.animation; }
        }

        public Camera camera
        {
            get { return owner.camera; }
        }

        public AudioSource audio
        {
            get { return owner.audio; }
        }

        public Rigidbody rigidbody
        {
            get { return owner.rigidbody; }
        }

        public GUIText guiText
        {
            get { return owner.guiText; }
        }
    }
}
