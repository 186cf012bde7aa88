// Stand-in for the rest of the UnityEngine API the scripts call: Time, Input, Screen,
// Application, Debug, PlayerPrefs, JsonUtility, Resources and assets, audio, Animator, physics
// bodies, Camera, LayerMask, GUI, Gizmos, yield instructions and the Android bridge.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
    }

    public enum RuntimePlatform { WindowsEditor, OSXPlayer, IPhonePlayer, Android }
    public enum SystemLanguage { ChineseTraditional }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; } = Path.GetTempPath();
        /// <summary>
        /// This always reports Android, and the language is always Traditional Chinese, whatever
        /// machine runs it, unlike Unity, which reports the real platform and language.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.ChineseTraditional; } }
        /// <summary>
        /// Quit only sets a flag and logs, and frames keep running; unlike Unity, the player is not
        /// closed.
        /// </summary>
        public static void Quit() { EngineHost.quitCalled = true; Debug.Log("Application.Quit"); }
        public static void OpenURL(string url) { EngineHost.openedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string line = message == null ? "Null" : message.ToString();
            EngineHost.log.Add(line);
            if (EngineHost.echo) Console.WriteLine(line);
        }

        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Values live only in memory until EngineHost.Reset; unlike Unity, nothing is written to
        /// disk.
        /// </summary>
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) { return ints.TryGetValue(key, out int v) ? v : defaultValue; }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// System.Text.Json also writes and reads public properties, which Unity's JsonUtility
        /// ignores.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { textures[name] = value; }
    }

    /// <summary>Assets by path: prefabs the host registered, else the files under Resources/.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (assets.TryGetValue(path, out Object found)) return found;
            string full = Path.Combine(EngineHost.resourcesPath, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                Object asset = FromFile(file);
                if (asset != null) return assets[path] = asset;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            string dir = Path.Combine(EngineHost.resourcesPath, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir))
                    if (Load(Path.Combine(path, Path.GetFileNameWithoutExtension(file))) is T t) list.Add(t);
            }
            return list.ToArray();
        }

        static Object FromFile(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            // Only .csv, .txt, .png and .mat files become assets here, and any other file loads as
            // null, while Unity imports many more kinds.
            switch (Path.GetExtension(file))
            {
                case ".csv":
                case ".txt": return new TextAsset { name = name, text = File.ReadAllText(file) };
                case ".png": return new Texture { name = name };
                case ".mat": return new Material { name = name };
            }
            return null;
        }
    }

    public class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Length, channels, frequency and stream are ignored, so the clip holds only its name.
            return new AudioClip { name = name };
        }
    }

    /// <summary>Plays only while enabled; records each play (clip, loop, volume).</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public readonly List<string> played = new List<string>();
        bool playing;

        /// <summary>
        /// isPlaying stays true until Stop or disabling. Unlike Unity, it does not turn false when
        /// the clip ends.
        /// </summary>
        public bool isPlaying { get { return playing && isActiveAndEnabled; } }

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            played.Add((clip != null ? clip.name : "null") + (loop ? " loop" : "") + " volume " + volume);
        }

        public void Stop() { playing = false; }

        public void PlayOneShot(AudioClip shot)
        {
            if (isActiveAndEnabled) played.Add((shot != null ? shot.name : "null") + " once volume " + volume);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing applies this velocity, because the frame loop has no physics step.
        /// </summary>
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider { }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);

        /// <summary>A flat UI camera: one world unit a pixel, its position at the screen's centre.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(p.x - c.x + Screen.width * 0.5f, p.y - c.y + Screen.height * 0.5f, p.z - c.z);
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        public static int NameToLayer(string name)
        {
            // An unknown name gets a new layer number instead of the -1 Unity returns. With only
            // "Default" known, the first new name gets 1 + 7 = 8 and the next gets 9.
            if (!layers.TryGetValue(name, out int layer)) layers[name] = layer = layers.Count + 7;
            return layer;
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>What Label was given, for the host to read.</summary>
        public static readonly List<string> labels = new List<string>();
        public static void Label(Rect position, string text, GUIStyle style) { labels.Add(text); }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>What was drawn, for the host to read.</summary>
        public static readonly List<string> drawn = new List<string>();
        public static void DrawSphere(Vector3 center, float radius) { drawn.Add("Sphere " + center + " " + radius + " " + color); }
        public static void DrawCube(Vector3 center, Vector3 size) { drawn.Add("Cube " + center + " " + size + " " + color); }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    /// <summary>Records and logs each call to the Android side, which answers nothing here.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            string call = className + "." + methodName + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")";
            EngineHost.androidCalls.Add(call);
            Debug.Log("AndroidJavaClass " + call);
        }

        public T GetStatic<T>(string fieldName)
        {
            EngineHost.androidCalls.Add(className + "." + fieldName);
            Debug.Log("AndroidJavaClass " + className + "." + fieldName);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
