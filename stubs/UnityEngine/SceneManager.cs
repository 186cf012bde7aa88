// Stand-in for UnityEngine.SceneManagement: LoadSceneAsync finishes on a later frame; Single mode
// destroys every root not kept by DontDestroyOnLoad, then sceneLoaded is raised (the host builds
// the scene's objects there), then the operation is done.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op, int frame)> pending = new List<(string, LoadSceneMode, AsyncOperation, int)>();
        static Scene active;

        public static Scene GetActiveScene() { return active; }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // Any name is accepted and later reported as loaded; Unity logs an error and returns
            // null for a scene not in the build settings.
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op, EngineHost.frameCount));
            return op;
        }

        internal static void LoadPending()
        {
            foreach (var load in pending.ToArray())
            {
                if (load.frame >= EngineHost.frameCount) continue;
                pending.Remove(load);
                if (load.mode == LoadSceneMode.Single)
                {
                    foreach (GameObject go in EngineHost.SceneObjects())
                        if (go.transform.parent == null && !go.keepOnLoad) go.DestroyTree();
                }
                active = new Scene { name = load.name };
                Debug.Log("Scene loaded: " + load.name);
                sceneLoaded?.Invoke(active, load.mode);
                load.op.isDone = true;
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
            active = new Scene();
        }
    }
}
