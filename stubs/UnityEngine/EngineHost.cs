// Host-side part of the engine stand-in, not a Unity API: the player loop (frames with Start,
// FixedUpdate, Update, coroutines, OnGUI and timed destroys), the scene's object list, prefab
// registration, hierarchy building from path specs, and what the host sets or reads (input,
// screen, data folder, log, Android calls, Quit and OpenURL).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float waitUntil;
        internal AsyncOperation waitOp;
        internal Coroutine waitFor;
        internal int lastFrame;

        internal bool Ready
        {
            get
            {
                return !done && lastFrame != EngineHost.frameCount && Time.time >= waitUntil
                    && (waitOp == null || waitOp.isDone) && (waitFor == null || waitFor.done);
            }
        }

        internal void Step()
        {
            lastFrame = EngineHost.frameCount;
            waitOp = null;
            waitFor = null;
            waitUntil = 0f;
            // A coroutine that throws is marked done, and the exception leaves Frame and skips the
            // rest of that frame. Unity would log it and go on.
            try
            {
                if (!routine.MoveNext()) { done = true; return; }
            }
            catch { done = true; throw; }
            object current = routine.Current;
            if (current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
            else if (current is AsyncOperation op) waitOp = op;
            else if (current is Coroutine c) waitFor = c;
            else if (current is IEnumerator nested) waitFor = owner.StartCoroutine(nested);
        }
    }

    public static class EngineHost
    {
        public static bool echo;
        public static bool quitCalled;
        public static readonly List<string> log = new List<string>();
        public static readonly List<string> androidCalls = new List<string>();
        public static readonly List<string> openedUrls = new List<string>();
        public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static int frameCount { get; private set; }

        internal static bool buildingAsset;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static void Register(GameObject go)
        {
            if (go.placed || go.isAsset) return;
            go.placed = true;
            objects.Add(go);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        internal static void Unregister(GameObject go) { objects.Remove(go); }

        internal static GameObject[] SceneObjects() { return objects.Where(o => !o.destroyed).ToArray(); }

        static MonoBehaviour[] Behaviours()
        {
            return SceneObjects().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).ToArray();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            co.Step();
            co.lastFrame = -1;
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines) if (co.owner == owner && co.routine == routine) co.done = true;
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (Coroutine co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        internal static void StopCoroutinesUnder(GameObject go)
        {
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>()) StopCoroutines(mb);
        }

        internal static void ScheduleDestroy(Object obj, float due) { destroys.Add((obj, due)); }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame(float deltaTime = 1f / 60f)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            SceneManagement.SceneManager.LoadPending();
            // Unlike Unity, no OnEnable or LateUpdate is ever sent; the loop calls only Start,
            // FixedUpdate, Update and OnGUI.
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; mb.Message("Start"); }
            // FixedUpdate runs exactly once before Update each frame, whatever deltaTime is, while
            // Unity runs it on its own fixed timestep, zero or more times a frame.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (MonoBehaviour mb in Behaviours())
                    if (mb.started && mb.isActiveAndEnabled) mb.Message(message);
            // Coroutines of a disabled behaviour pause here until it is enabled again, while Unity
            // keeps running them.
            foreach (Coroutine co in coroutines.ToArray())
                if (co.Ready && co.owner.isActiveAndEnabled) co.Step();
            coroutines.RemoveAll(c => c.done || c.owner.destroyed);
            // OnGUI is called once a frame here, while Unity calls it once for each GUI event,
            // often several times a frame.
            foreach (MonoBehaviour mb in Behaviours())
                if (mb.started && mb.isActiveAndEnabled) mb.Message("OnGUI");
            foreach (var d in destroys.ToArray())
                if (d.due <= Time.time) { destroys.Remove(d); Object.DestroyImmediate(d.obj); }
            Input.keysDown.Clear();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            float end = Time.time + seconds - deltaTime * 0.5f;
            while (Time.time < end) Frame(deltaTime);
        }

        /// <summary>Runs frames until the condition holds; false when it still fails after maxSeconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 30f, float deltaTime = 1f / 60f)
        {
            float end = Time.time + maxSeconds;
            while (!condition())
            {
                if (Time.time >= end) return false;
                Frame(deltaTime);
            }
            return true;
        }

        public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }
        public static void SetMouse(Vector3 position) { Input.mousePosition = position; }
        public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

        /// <summary>Destroys every object and clears the engine's state, for a fresh start.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in SceneObjects()) go.DestroyTree();
            objects.Clear();
            coroutines.Clear();
            destroys.Clear();
            Resources.assets.Clear();
            SceneManagement.SceneManager.Reset();
            log.Clear();
            androidCalls.Clear();
            openedUrls.Clear();
            GUI.labels.Clear();
            Gizmos.drawn.Clear();
            PlayerPrefs.ints.Clear();
            Input.keysDown.Clear();
            Input.mousePosition = Vector3.zero;
            SetScreen(1920, 1080);
            Random.InitState(0);
            quitCalled = false;
            frameCount = 0;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Directory.CreateDirectory(persistentDataPath);
            Application.persistentDataPath = persistentDataPath;
        }

        /// <summary>
        /// Builds objects from specs "path/to/child:Type1,Type2" under a new root (an empty path
        /// names the root itself), as an editor-made scene would hold them.
        /// </summary>
        public static GameObject Build(string rootName, params string[] specs)
        {
            return Add(new GameObject(rootName), specs);
        }

        public static GameObject Add(GameObject root, params string[] specs)
        {
            bool wasAsset = buildingAsset;
            buildingAsset = root.isAsset;
            try { AddSpecs(root, specs); }
            finally { buildingAsset = wasAsset; }
            return root;
        }

        static void AddSpecs(GameObject root, string[] specs)
        {
            foreach (string spec in specs)
            {
                string[] parts = spec.Split(':');
                Transform t = root.transform;
                if (parts[0].Length > 0)
                {
                    foreach (string name in parts[0].Split('/'))
                    {
                        Transform next = t.Find(name);
                        if (next == null)
                        {
                            next = new GameObject(name).transform;
                            next.SetParent(t, false);
                        }
                        t = next;
                    }
                }
                if (parts.Length > 1)
                    foreach (string typeName in parts[1].Split(','))
                        t.gameObject.AddComponent(FindType(typeName));
            }
        }

        /// <summary>Builds a prefab (not in the scene) and registers it for Resources.Load(path).</summary>
        public static GameObject Prefab(string path, params string[] specs)
        {
            buildingAsset = true;
            try
            {
                GameObject root = Build(path.Substring(path.LastIndexOf('/') + 1), specs);
                Resources.assets[path] = root;
                return root;
            }
            finally { buildingAsset = false; }
        }

        static Type FindType(string name)
        {
            if (!types.TryGetValue(name, out Type type))
            {
                type = typeof(EngineHost).Assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
                types[name] = type ?? throw new ArgumentException("No component type " + name);
            }
            return type;
        }
    }
}
