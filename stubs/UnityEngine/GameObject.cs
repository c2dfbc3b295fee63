// Stand-in for UnityEngine.GameObject: components, activation (Awake/OnEnable/OnDisable as Unity
// runs them), tags, layers and the Unity 4 shortcut properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        internal bool activeSelfValue = true;

        /// <summary>
        /// Prefabs loaded from Resources are assets: never in a scene, never sent messages.
        /// </summary>
        internal bool isAsset;

        internal bool keepOnLoad;

        public string tag = "Untagged";

        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset || PlayerLoop.BuildingAsset;
            AddComponentInternal(new Transform());

            if (!isAsset)
            {
                PlayerLoop.Register(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return activeSelfValue; }
        }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform.parent;

                return activeSelfValue && !destroyed && (ReferenceEquals(parent, null) || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }

            bool wasActive = activeInHierarchy;

            activeSelfValue = value;

            if (wasActive != activeInHierarchy)
            {
                PlayerLoop.ActivationChanged(this, activeInHierarchy);
            }
        }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);

            AddComponentInternal(c);

            PlayerLoop.ComponentAdded(c);

            return c;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal void AddComponentInternal(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        /// <summary>
        /// Depth first, this object included; inactive children are left out as in Unity.
        /// </summary>
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            List<T> found = new List<T>();

            CollectInChildren(this, found);

            return found.ToArray();
        }

        private static void CollectInChildren<T>(GameObject go, List<T> found) where T : Component
        {
            if (!go.activeInHierarchy)
            {
                return;
            }

            found.AddRange(go.GetComponents<T>());

            foreach (Transform child in go.transform)
            {
                CollectInChildren(child.gameObject, found);
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        /// <summary>
        /// Calls the method of that name on every script of this object; with no receiver Unity logs
        /// an error and goes on.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;

            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                received |= Messages.Send(mb, methodName, value == null ? new object[0] : new[] { value });
            }

            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        /// <summary>
        /// The whole string is compared with each name, so a name with slashes is not read as a
        /// parent and child path the way Unity's Find reads it.
        /// </summary>
        public static GameObject Find(string name)
        {
            return PlayerLoop.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        /// <summary>
        /// When no active object carries the tag, any tag gives null here, whereas Unity throws for
        /// a tag that is not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return PlayerLoop.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.tag == tag);
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public Rigidbody rigidbody
        {
            get { return GetComponent<Rigidbody>(); }
        }

        public GUIText guiText
        {
            get { return GetComponent<GUIText>(); }
        }
    }
}
