// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: component lookups, messages
// called by name (Awake, Start, Update, OnClick, ...) and coroutines run by the host's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool enabledRaw = true;
        /// <summary>
        /// Setting enabled only flips the flag. Unlike Unity, no OnEnable or OnDisable message is
        /// sent.
        /// </summary>
        public bool enabled { get { return enabledRaw; } set { enabledRaw = value; } }
        public bool isActiveAndEnabled { get { return enabledRaw && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the message method by name, as the engine does; false when there is none.</summary>
        internal bool Message(string name, object arg = null, bool hasArg = false)
        {
            MethodInfo m = FindMethod(GetType(), name);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 1 ? new object[] { arg } : null;
            object result;
            // An exception thrown by the message method goes on to the caller, where Unity would
            // log it and carry on with the other scripts.
            try { result = m.Invoke(this, args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            // Any message that returns an IEnumerator is started as a coroutine here, but Unity
            // does not run Awake or Update as coroutines.
            if (result is IEnumerator routine) StartCoroutine(routine);
            return true;
        }

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine((IEnumerator)FindMethod(GetType(), methodName).Invoke(this, null));
        }

        public void StopCoroutine(IEnumerator routine) { EngineHost.StopCoroutine(this, routine); }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }

        public static void print(object message) { Debug.Log(message); }
    }
}
