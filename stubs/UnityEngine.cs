// Stand-in for the Unity engine (namespace UnityEngine): not the engine, only the members that the
// game's scripts and the start (example/) call, each doing its plain work. One scene is live at a
// time; the start lays out its objects and runs its frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            foreach (var c in original.components) copy.components.Add(c.CopyTo(copy));
            return copy;
        }

        // The objects of active GameObjects in the live scene: the GameObjects themselves or their components.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return GameObject.scene.Where(g => g.activeSelf).SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            scene.Add(this);
        }

        public void SetActive(bool value) { activeSelf = value; }
        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) { return scene.Find(g => g.activeSelf && g.name == name); }
        /// <summary>
        /// A tag that was never defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) { return scene.Find(g => g.activeSelf && g.tag == tag); }

        // Calls the method, public or not, on each MonoBehaviour of this object, with the value if it takes one.
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is skipped silently here, unlike Unity, which by
            // default logs an error when nothing receives the message.
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
            {
                var m = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m?.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        internal virtual Component CopyTo(GameObject to)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = to;
            return c;
        }
    }

    public class Transform : Component { public Vector3 position; }
    public class Behaviour : Component { public bool enabled = true; }
    public class MonoBehaviour : Behaviour { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { public Vector2 size, offset; }
    public class SpriteRenderer : Component { public Sprite sprite; }
    public class Sprite : Object { }
    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() { isPlaying = true; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.GetValueOrDefault(name); }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { return ints.GetValueOrDefault(name); }

        internal override Component CopyTo(GameObject to)
        {
            var a = (Animator)base.CopyTo(to);
            a.bools = new Dictionary<string, bool>(bools);
            a.ints = new Dictionary<string, int>(ints);
            return a;
        }
    }

    // One screen unit is one world unit.
    public class Camera : Behaviour
    {
        public static Camera main { get; } = new Camera();
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which maps pixel coordinates through the
        /// camera's view.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    /// <summary>
    /// identity is all zeros here, unlike Unity's (0, 0, 0, 1).
    /// </summary>
    public struct Quaternion { public static Quaternion identity { get { return new Quaternion(); } } }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 down { get { return new Vector3(0, -1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 zero { get { return new Vector3(); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> store = new Dictionary<string, object>();
        public static bool HasKey(string key) { return store.ContainsKey(key); }
        public static int GetInt(string key) { return store.GetValueOrDefault(key) as int? ?? 0; }
        public static string GetString(string key) { return store.GetValueOrDefault(key) as string ?? ""; }
        public static void SetInt(string key, int value) { store[key] = value; }
        public static void SetString(string key, string value) { store[key] = value; }
        /// <summary>
        /// Writes nothing, unlike Unity, which saves the prefs to disk; values here last only while
        /// the process runs.
        /// </summary>
        public static void Save() { }
        public static void DeleteAll() { store.Clear(); }
    }

    public enum KeyCode { UpArrow, DownArrow, RightArrow, W, S, D, Escape }
    public enum TouchPhase { Moved, Stationary }
    public struct Touch { public TouchPhase phase; public Vector2 position; }

    // Reads the keys and touches that the host holds down for the frame.
    public static class Input
    {
        public static HashSet<KeyCode> heldKeys = new HashSet<KeyCode>();
        public static Touch[] touches = new Touch[0];
        public static bool anyKey { get { return heldKeys.Count > 0; } }
        public static int touchCount { get { return touches.Length; } }
        public static bool GetKey(KeyCode key) { return heldKeys.Contains(key); }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    // The host runs one frame at the 30 a second that the game asks for.
    public static class Time { public static float deltaTime { get { return 1f / 30; } } }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string loadedLevelName;

        // The current scene's objects are no longer live; the host builds the named scene next.
        public static void LoadLevel(string name)
        {
            GameObject.scene.Clear();
            loadedLevelName = name;
        }
    }

    public static class Resources
    {
        // A Sprite when Resources/<path>.png stands beside the program, else null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            // Looks for a png file on disk and ignores the type asked for, unlike Unity, which
            // loads from assets built into the game.
            return File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = path } : null;
        }
    }
}
