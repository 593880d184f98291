// Stand-in for the Unity engine's assets and devices: Resources (read from Assets/Resources), WWW
// (local files), AssetBundle (content supplied by the host), TextAsset, Texture, Texture2D, Material,
// Shader, AudioClip, AudioSource, Camera, Collider, BoxCollider and AndroidJavaClass (reaches the
// stand-in class of that Java name). Textures, sounds and atlases are blank placeholders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static GameObject holder;

        /// <summary>An inactive object that holds the components of loaded assets, out of the scene.</summary>
        internal static Transform Holder
        {
            get
            {
                if (holder == null) { holder = new GameObject("assets"); holder.activeSelf = false; }
                return holder.transform;
            }
        }

        public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

        /// <summary>The asset whose file, of any extension, is there; null when absent.</summary>
        public static Object Load(string path, Type type)
        {
            string key = type.Name + ":" + path;
            Object asset;
            if (loaded.TryGetValue(key, out asset) && asset != null) return asset;
            string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string name = Path.GetFileName(path);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, name + ".*").FirstOrDefault() : null;
            if (file == null) return null;
            if (type == typeof(TextAsset)) asset = new TextAsset { name = name, text = File.ReadAllText(file) };
            else if (typeof(Texture).IsAssignableFrom(type)) asset = new Texture2D { name = name };
            else if (type == typeof(Material)) asset = new Material(Shader.Find("Unlit/Texture")) { name = name, mainTexture = new Texture2D { name = name } };
            else if (type == typeof(AudioClip)) asset = new AudioClip(name, 1);
            else if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name);
                go.transform.SetParent(Holder);
                asset = go.AddComponent(type);
                if (asset is UIAtlas) ((UIAtlas)asset).spriteMaterial = (Material)Load(path, typeof(Material));
            }
            loaded[key] = asset;
            return asset;
        }

        public static void UnloadAsset(Object asset)
        {
            foreach (string key in loaded.Where(kv => ReferenceEquals(kv.Value, asset)).Select(kv => kv.Key).ToArray()) loaded.Remove(key);
        }

        /// <summary>The next Load reads the file anew; objects still held stay as they are.</summary>
        public static void UnloadUnusedAssets() { loaded.Clear(); }
    }

    /// <summary>Reads local paths and file:// URLs; an error when there is nothing there.</summary>
    public class WWW : IDisposable
    {
        byte[] bytes;
        readonly string path;

        public WWW(string url)
        {
            path = url.StartsWith("file://") ? url.Substring(7) : url;
            AssetBundle supplied;
            if (AssetBundle.supplied.TryGetValue(Path.GetFileName(path), out supplied)) assetBundle = new AssetBundle(supplied.contents);
            else if (File.Exists(path)) bytes = File.ReadAllBytes(path);
            else error = "Couldn't open file " + path;
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public AssetBundle assetBundle { get; private set; }
        public Texture2D texture { get { return bytes == null ? null : new Texture2D { name = Path.GetFileNameWithoutExtension(path) }; } }
        public void Dispose() { bytes = null; }
    }

    public class AssetBundle : Object
    {
        internal static Dictionary<string, AssetBundle> supplied = new Dictionary<string, AssetBundle>();
        internal List<Object> contents;

        internal AssetBundle(List<Object> contents) { this.contents = contents; }

        /// <summary>The host supplies a bundle's content under its file name, as the game's build would.</summary>
        public static void Supply(string fileName, IEnumerable<Object> contents)
        {
            supplied[fileName] = new AssetBundle(contents.ToList()) { name = fileName };
        }

        public Object Load(string name, Type type)
        {
            foreach (Object o in contents)
            {
                if (o.name != name) continue;
                if (type.IsInstanceOfType(o)) return o;
                if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
            }
            return null;
        }

        /// <summary>Drops the bundle; objects already loaded from it stay.</summary>
        public void Unload(bool unloadAllLoadedObjects) { contents = new List<Object>(); }
    }

    public class TextAsset : Object { public string text; }
    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader;
        public Material(Shader shader) { this.shader = shader; }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays, loops and stops a clip; each play is logged, as the player would hear it.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop;
        bool playing;
        float startedAt;

        public bool isPlaying
        {
            get { return playing && clip != null && !destroyed && (loop || Time.time < startedAt + clip.length / pitch); }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            startedAt = Time.time;
            Debug.Log(string.Format("[sound] {0}{1}, volume {2:0.##}", clip.name, loop ? " (loop)" : "", volume));
        }

        public void Stop() { playing = false; }
        internal override string Describe() { return isPlaying ? "playing " + clip.name : null; }
    }

    /// <summary>No projection: screen and world points are the same.</summary>
    public class Camera : Behaviour
    {
        public static Camera mainCamera { get { return (Camera)FindSceneObjectsOfType(typeof(Camera)).FirstOrDefault(); } }
        public Vector3 WorldToScreenPoint(Vector3 position) { return position; }
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    /// <summary>Takes taps where enabled; no physics, so no trigger messages are raised.</summary>
    public class Collider : Component
    {
        public bool enabled { get { return enabledSelf; } set { enabledSelf = value; } }
        public bool isTrigger;
        internal override string Describe() { return enabled ? null : "disabled"; }
    }

    public class BoxCollider : Collider { }

    /// <summary>Reaches the stand-in class whose full name is the Java class name.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly Type type;

        public AndroidJavaClass(string className)
        {
            type = Type.GetType(className);
            if (type == null) throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { type.GetMethod(methodName).Invoke(null, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)type.GetMethod(methodName).Invoke(null, args); }
        public void SetStatic<T>(string fieldName, T value) { type.GetField(fieldName).SetValue(null, value); }
        public void Dispose() { }
    }
}
