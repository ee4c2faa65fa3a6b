// A stand-in for Unity's API, not the engine: the scene's objects, their components and the frame
// loop that the host program runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene as one list of GameObjects and runs each frame over it: Start for components
    /// not yet started, then Update, then any pending scene rebuild. Unlike Unity, AddComponent
    /// sends no Awake or OnEnable, and deactivating or disabling sends no OnDisable.
    /// </summary>
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static bool quit;
        internal static int sceneToLoad = -1;
        static Action<int> buildScene;

        public static void Start(Action<int> build)
        {
            buildScene = build;
            Time.time = 0;
            quit = false;
            sceneToLoad = 0;
            LoadPendingScene();
        }

        // One frame: the keys go down, every due Start runs, then every Update, then the scene switch.
        public static void Frame(params KeyCode[] keys)
        {
            Input.down = keys;
            Time.time += Time.deltaTime;
            List<Component> components = objects.SelectMany(o => o.components).ToList();
            foreach (Component component in components.Where(c => !c.started && c.Live))
            {
                component.started = true;
                Send(component, "Start");
            }
            foreach (Component component in components.Where(c => c.started && c.Live))
            {
                Send(component, "Update");
            }
            Input.down = new KeyCode[0];
            LoadPendingScene();
        }

        // The components of type T on the scene's active objects, one an object.
        public static IEnumerable<T> Active<T>()
        {
            return objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).Where(c => c != null);
        }

        static void LoadPendingScene()
        {
            if (sceneToLoad >= 0)
            {
                int index = sceneToLoad;
                sceneToLoad = -1;
                objects.Clear();
                buildScene(index);
            }
        }

        // Messages are found by name, private or public, as Unity does.
        internal static void Send(Component component, string message)
        {
            component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(component, null);
        }
    }

    public class Object
    {
        public string name;

        // Copies the GameObject of the original, with all its components, into the scene.
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unlike Unity, children are not copied, and the cloned components are shallow copies
            // whose fields still point at the source's components and objects, not at the copy's.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = new GameObject(source.name + "(Clone)");
            copy.tag = source.tag;
            copy.transform.position = source.transform.position;
            foreach (Component component in source.components.Skip(1))
            {
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return original is GameObject ? copy as T : copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            (copy as GameObject ?? (copy as Component).gameObject).transform.position = position;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                foreach (Behaviour behaviour in components.OfType<Behaviour>().Where(b => b.enabled))
                {
                    Engine.Send(behaviour, "OnEnable");
                }
            }
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        internal bool Live => gameObject.activeInHierarchy && (!(this is Behaviour behaviour) || behaviour.enabled);

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool wakes = value && !isEnabled && gameObject.activeInHierarchy;
                isEnabled = value;
                if (wakes)
                {
                    Engine.Send(this, "OnEnable");
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        Vector3 local;
        public Transform parent { get; private set; }
        List<Transform> children = new List<Transform>();
        public Vector3 forward = new Vector3(0, 0, 1);

        public Vector3 localPosition => local;

        public Vector3 position
        {
            get { return parent == null ? local : parent.position + local; }
            set { local = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform newParent)
        {
            // Unlike Unity, which keeps the world position by default, this keeps the local offset
            // and leaves the transform listed under any earlier parent.
            parent = newParent;
            newParent.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void LookAt(Vector3 point)
        {
            forward = (point - position).normalized;
        }
    }
}
