// Stand-in for UnityEngine.GameObject: components (AddComponent runs Awake at once on an active
// object, later on activation), Find (active objects, "a/b" paths), FindWithTag, SetActive and
// SendMessage, as Unity does for the scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfRaw = true;
        internal bool keepOnLoad;
        internal bool isAsset;
        internal bool placed;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws on a tag that is not defined in
        /// its tag manager.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool place)
        {
            this.name = name;
            isAsset = EngineHost.buildingAsset;
            Attach(new Transform());
            if (place) OnPlaced();
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfRaw; } }

        public bool activeInHierarchy
        {
            get { return activeSelfRaw && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        /// <summary>Registers a new object (and its children) with the scene and wakes it.</summary>
        internal void OnPlaced()
        {
            if (isAsset || placed) return;
            EngineHost.Register(this);
            WakeTree();
        }

        internal void WakeTree()
        {
            if (!placed || !activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed) { mb.awoken = true; mb.Message("Awake"); }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.WakeTree();
        }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            activeSelfRaw = value;
            // Activation only wakes scripts not yet awoken, and deactivation only stops
            // coroutines; Unity also sends OnEnable and OnDisable.
            if (value) WakeTree();
            else EngineHost.StopCoroutinesUnder(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && placed && activeInHierarchy) { mb.awoken = true; mb.Message("Awake"); }
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            components.Remove(c);
            c.destroyed = true;
            EngineHost.StopCoroutines(c);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>The object itself first, then its children depth first (inactive ones too).</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && mb.Message(methodName, value, value != null)) received = true;
            // A message that no script receives throws here, while Unity's default logs an error
            // instead.
            if (!received) throw new InvalidOperationException("SendMessage " + methodName + " has no receiver on " + name);
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in EngineHost.SceneObjects())
            {
                if (go.name != parts[0] || !go.activeInHierarchy) continue;
                if (parts.Length == 1) return go;
                Transform t = go.transform.Find(name.Substring(parts[0].Length + 1));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in EngineHost.SceneObjects())
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        internal void DestroyTree()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            if (transform.parent != null) transform.parent.children.Remove(transform);
            // Unlike Unity, no OnDestroy message is sent to the destroyed scripts.
            foreach (Component c in components) { c.destroyed = true; EngineHost.StopCoroutines(c); }
            destroyed = true;
            EngineHost.Unregister(this);
        }
    }
}
