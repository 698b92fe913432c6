// A plain stand-in for the Unity engine, written from what src/ calls: objects, components, maths, input and sound.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Copies the object with its children and components into the running scene; fields that
        /// point into the original's hierarchy point into the copy's.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var map = new Dictionary<object, object>();
            var copy = Copy(original, map);
            copy.name += "(Clone)";
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != null; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is object v && map.TryGetValue(v, out var mine)) f.SetValue(c, mine);
            copy.transform.parent = parent;
            // The rotation argument is ignored in this stub, unlike Unity, which gives the copy
            // that rotation.
            copy.transform.position = position;
            return copy;
        }

        static GameObject Copy(GameObject o, Dictionary<object, object> map)
        {
            var c = new GameObject(o.name) { tag = o.tag, active = o.active };
            c.transform.local = o.transform.local;
            map[o] = c;
            map[o.transform] = c.transform;
            foreach (var k in o.components.Skip(1))
            {
                var n = (Component)k.MemberwiseClone();
                n.gameObject = c;
                n.started = false;
                c.components.Add(n);
                map[k] = n;
            }
            foreach (var child in o.transform.children) Copy(child.gameObject, map).transform.parent = c.transform;
            return c;
        }

        /// <summary>Removes the object with its children at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(GameObject obj, float t = 0f) => obj.destroyIn = Math.Min(obj.destroyIn, t);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        internal bool active = true;
        internal float destroyIn = float.PositiveInfinity;

        /// <summary>Made while a scene builds or runs, it belongs to that scene; else it is a prefab.</summary>
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            // Outside a live scene the object is not added to Engine.Objects, unlike Unity, where
            // a new GameObject always joins the active scene.
            if (Engine.live) Engine.Objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool started;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
    }

    /// <summary>Keeps its position relative to its parent, so moving a parent moves its children.</summary>
    public class Transform : Component
    {
        internal Vector3 local;
        internal readonly List<Transform> children = new();
        Transform up;

        public Transform parent
        {
            get => up;
            // Setting the parent keeps the local offset, so the world position moves, unlike
            // Unity, which keeps the world position.
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            // World position here only adds the parents' offsets, unlike Unity, which also applies
            // their rotation and scale.
            get => up == null ? local : Vector3.Add(up.position, local, 1);
            set => local = up == null ? value : Vector3.Add(value, up.position, -1);
        }

        public Transform GetChild(int index) => children[index];
        public void Translate(float x, float y, float z) => local = Vector3.Add(local, new Vector3(x, y, z), 1);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal static Vector3 Add(Vector3 a, Vector3 b, float k) => new(a.x + k * b.x, a.y + k * b.y, a.z + k * b.z);
    }

    public struct Quaternion
    {
        public static readonly Quaternion identity;
    }

    public static class Mathf
    {
        /// <summary>
        /// Math.Clamp throws when min is greater than max, unlike Unity's Mathf.Clamp, which does
        /// not throw.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static int Max(int a, int b) => Math.Max(a, b);
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new() { r = 1, g = 1, b = 1, a = 1 };
        public static Color green => new() { g = 1, a = 1 };
        public static Color red => new() { r = 1, a = 1 };
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Counts real time, whatever Time.timeScale is.</summary>
    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float time) : base(time) { }
    }

    public static class Time
    {
        /// <summary>The frame's real length times timeScale.</summary>
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum KeyCode { Space, LeftShift, P, LeftArrow, RightArrow, UpArrow, DownArrow }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);

        /// <summary>"Horizontal" from the left and right arrows, "Vertical" from up and down: -1, 0 or 1.</summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal"
            ? Axis(KeyCode.RightArrow, KeyCode.LeftArrow) : Axis(KeyCode.UpArrow, KeyCode.DownArrow);

        /// <summary>
        /// Values jump straight to -1, 0 or 1, and any name but "Horizontal" reads the vertical
        /// keys, unlike Unity, which smooths axes and throws on unknown names.
        /// </summary>
        static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public static class Application
    {
        public static event Action quitting;
        /// <summary>
        /// This stub only raises quitting and then returns, unlike a Unity player, which closes.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    public class AudioClip : Object { }

    /// <summary>There is no sound device: a play prints the clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() => PlayOneShot(clip);
        public void PlayOneShot(AudioClip clip) => Console.WriteLine("sound: " + clip.name);
    }

    public class Animator : Behaviour { }

    public class Material
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        bool own;

        /// <summary>The first read gives this renderer its own copy of its shared material.</summary>
        public Material material
        {
            get
            {
                if (!own) sharedMaterial = new Material { color = sharedMaterial.color };
                own = true;
                return sharedMaterial;
            }
        }
    }

    /// <summary>A box of the given size round its object's position.</summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector3 size;

        internal bool Overlaps(Vector3 p, Vector3 s)
        {
            var q = transform.position;
            return Math.Abs(p.x - q.x) * 2 < size.x + s.x && Math.Abs(p.y - q.y) * 2 < size.y + s.y;
        }
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;
        internal Collision2D(GameObject other) => gameObject = other;
        public Transform transform => gameObject.transform;
    }
}
