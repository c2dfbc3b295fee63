// Part of the engine stand-in: the scene objects and one frame of Unity's player loop (Start,
// FixedUpdate, Update, Invoke, coroutines, OnGUI, then destruction and scene loads at frame end).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static class PlayerLoop
    {
        internal class Invocation
        {
            public MonoBehaviour Target;
            public string Method;
            public float Time;
            public float RepeatRate;
        }

        private static readonly List<GameObject> sceneObjects = new List<GameObject>();

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal static readonly List<Invocation> invokes = new List<Invocation>();

        private static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

        private static readonly List<Component> pendingAwake = new List<Component>();

        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();

        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

        internal static string pendingLevel;

        internal static string loadedLevelName;

        internal static bool quitRequested;

        internal static bool hasQuit;

        /// <summary>
        /// While a scene builder runs, Awake and OnEnable wait until the builder has set every field.
        /// </summary>
        internal static bool Building;

        internal static bool BuildingAsset;

        internal static bool inFixedUpdate;

        internal static void Register(GameObject go)
        {
            sceneObjects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            return sceneObjects.Where(go => !go.destroyed).ToList();
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabledValue && mb.awoken && mb.gameObject.activeInHierarchy;
        }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset)
            {
                return;
            }

            if (Building)
            {
                pendingAwake.Add(c);

                return;
            }

            if (c.gameObject.activeInHierarchy)
            {
                Activate(c);
            }
        }

        private static void Activate(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;

            if (mb == null || mb.destroyed)
            {
                return;
            }

            if (!mb.awoken)
            {
                mb.awoken = true;
                Messages.Send(mb, "Awake");
            }

            if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Messages.Send(mb, "OnEnable");
            }
        }

        /// <summary>
        /// Activates the components of everything in the subtree that is active itself, or disables
        /// them and stops their coroutines.
        /// </summary>
        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset || Building)
            {
                return;
            }

            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour mb = c as MonoBehaviour;

                if (active)
                {
                    Activate(c);
                }
                else if (mb != null && mb.awoken)
                {
                    if (mb.enabledValue)
                    {
                        Messages.Send(mb, "OnDisable");
                    }

                    StopCoroutines(mb);
                }
            }

            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelfValue)
                {
                    ActivationChanged(child.gameObject, active);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;

            if (mb == null || b.gameObject.isAsset || Building || !mb.awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }

            Messages.Send(mb, b.enabledValue ? "OnEnable" : "OnDisable");
        }

        internal static void StopCoroutines(MonoBehaviour mb, string methodName = null)
        {
            Predicate<Coroutine> stops = c => ReferenceEquals(c.owner, mb) && (methodName == null || c.methodName == methodName);

            foreach (Coroutine c in coroutines.Where(c => stops(c)))
            {
                c.done = true;
            }

            coroutines.RemoveAll(stops);
        }

        internal static void QueueDestroy(Object obj, float time)
        {
            pendingDestroy.Add(new KeyValuePair<Object, float>(obj, time));
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            Component component = obj as Component;

            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToList())
                {
                    DestroyNow(child.gameObject);
                }

                foreach (Component c in go.components.ToList())
                {
                    DestroyComponent(c);
                }

                if (!ReferenceEquals(go.transform.parent, null))
                {
                    go.transform.SetParentInternal(null);
                }

                go.destroyed = true;
                sceneObjects.Remove(go);
            }
            else if (component != null && !(component is Transform))
            {
                DestroyComponent(component);
                component.gameObject.components.Remove(component);
            }
            else if (component == null)
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;

            if (mb != null && mb.awoken && !mb.destroyed && !c.gameObject.isAsset)
            {
                if (mb.enabledValue && c.gameObject.activeInHierarchy)
                {
                    Messages.Send(mb, "OnDisable");
                }

                Messages.Send(mb, "OnDestroy");
                StopCoroutines(mb);
            }

            c.destroyed = true;
        }

        /// <summary>
        /// Destroys the scene's objects except DontDestroyOnLoad ones, then runs the scene's builder
        /// and wakes what it made.
        /// </summary>
        internal static void LoadScene(string name)
        {
            Action build = scenes.FirstOrDefault(s => s.Key == name).Value;

            if (build == null)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");

                return;
            }

            foreach (GameObject go in SceneObjects().Where(go => ReferenceEquals(go.transform.parent, null) && !go.keepOnLoad))
            {
                DestroyNow(go);
            }

            loadedLevelName = name;
            Build(build);
        }

        /// <summary>
        /// Runs a builder with Awake and OnEnable held back until it has set every field.
        /// </summary>
        internal static void Build(Action build)
        {
            pendingAwake.Clear();
            Building = true;

            try
            {
                build();
            }
            finally
            {
                Building = false;
            }

            foreach (Component c in pendingAwake.ToList())
            {
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                {
                    Activate(c);
                }
            }

            pendingAwake.Clear();
        }

        internal static void Frame()
        {
            Time.BeginFrame();
            UnityPlayerActivity.DeliverMessages();

            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && Runs(mb))
                {
                    mb.started = true;
                    Messages.Send(mb, "Start");
                }
            }

            // This runs as many fixed steps as the scaled time allows, with no upper limit, while
            // Unity caps the catch-up with Time.maximumDeltaTime.
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.scaledTime && Time.timeScale > 0)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                inFixedUpdate = true;

                try
                {
                    SendToAll("FixedUpdate");
                    Physics.Simulate();
                }
                finally
                {
                    inFixedUpdate = false;
                }
            }

            SendToAll("Update");
            RunInvokes();

            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                else if (c.CanResume)
                {
                    c.Step();
                }
            }

            coroutines.RemoveAll(c => c.done);
            GUI.controls.Clear();
            // OnGUI runs once per frame here and gets no events, while Unity calls it at least
            // twice per frame (for layout and repaint) and once more for each input event.
            SendToAll("OnGUI");
            EndFrame();
        }

        /// <summary>
        /// Sends to every running script; frame messages only reach those that have started.
        /// </summary>
        internal static void SendToAll(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if ((mb.started || args.Length > 0 || message == "OnApplicationQuit") && Runs(mb))
                {
                    if (message == "OnGUI")
                    {
                        GUILayout.Begin();
                    }

                    Messages.Send(mb, message, args);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (Invocation i in invokes.Where(i => i.Time <= Time.scaledTime).ToList())
            {
                if (i.RepeatRate < 0)
                {
                    invokes.Remove(i);
                }
                else
                {
                    i.Time += Math.Max(i.RepeatRate, Time.fixedDeltaTime);
                }

                if (i.Target.destroyed)
                {
                    invokes.Remove(i);
                }
                else if (Messages.Find(i.Target.GetType(), i.Method, 0) == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.Target.GetType().Name + "." + i.Method + " couldn't be called.");
                }
                else
                {
                    Messages.Send(i.Target, i.Method);
                }
            }
        }

        private static void EndFrame()
        {
            foreach (KeyValuePair<Object, float> d in pendingDestroy.Where(d => d.Value <= Time.scaledTime).ToList())
            {
                pendingDestroy.Remove(d);

                if (d.Key)
                {
                    DestroyNow(d.Key);
                }
            }

            foreach (AsyncOperation op in loads.ToList())
            {
                // Progress rises by a fixed 0.05 per frame, so a load waits at least eighteen
                // frames before it can activate, while in Unity progress follows the real loading.
                op.progressValue = Math.Min(0.9f, op.progressValue + 0.05f);

                if (op.progressValue >= 0.9f && op.allowSceneActivation)
                {
                    loads.Remove(op);
                    LoadScene(op.sceneName);
                    op.progressValue = 1;
                    op.isDone = true;
                }
            }

            if (pendingLevel != null)
            {
                string level = pendingLevel;

                pendingLevel = null;
                LoadScene(level);
            }

            if (quitRequested && !hasQuit)
            {
                hasQuit = true;
                SendToAll("OnApplicationQuit");

                // Then, as Unity, every object is disabled and destroyed.
                DestroyAll();
            }
        }

        /// <summary>
        /// Destroys every object, the kept ones too, with all it holds.
        /// </summary>
        private static void DestroyAll()
        {
            foreach (GameObject go in SceneObjects().Where(go => ReferenceEquals(go.transform.parent, null)))
            {
                DestroyNow(go);
            }
        }

        /// <summary>
        /// Destroys everything, the kept objects too, and forgets the running state.
        /// </summary>
        internal static void Reset()
        {
            DestroyAll();
            sceneObjects.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            pendingAwake.Clear();
            loads.Clear();
            pendingLevel = null;
            loadedLevelName = null;
            quitRequested = false;
            hasQuit = false;
            Physics.Reset();
        }
    }
}
