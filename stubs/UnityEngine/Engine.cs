// A plain stand-in for the Unity engine's frame loop, written from what src/ calls; the host registers its
// scenes here, steps frames and feeds input.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal float wait;
            internal bool real;
            internal int frame;
        }

        static readonly List<(string name, Action build)> scenes = new();
        static readonly List<Routine> routines = new();
        static HashSet<(Collider2D, Collider2D)> touching = new();
        internal static readonly HashSet<KeyCode> held = new(), down = new();
        internal static int? next;
        internal static bool live;
        static int frame;
        static Vector3? pointer;
        static bool click;
        static GameObject over;

        /// <summary>The running scene's objects, children included.</summary>
        public static readonly List<GameObject> Objects = new();
        public static string Scene { get; private set; }
        public static bool Loading => next != null;

        /// <summary>Its build index is the order of registration.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));
        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);

        public static void Key(KeyCode key, bool pressed)
        {
            if (!pressed) held.Remove(key);
            else if (held.Add(key)) down.Add(key);
        }

        public static void Mouse(Vector3? position, bool press = false)
        {
            pointer = position;
            click = press;
        }

        public static void Step(float seconds)
        {
            live = true;
            frame++;
            if (next is int n)
            {
                Objects.Clear();
                routines.Clear();
                touching.Clear();
                over = null;
                next = null;
                Scene = scenes[n].name;
                scenes[n].build();
            }
            Time.deltaTime = seconds * Time.timeScale;

            var all = Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
            foreach (var b in all)
                if (Runs(b) && !b.started) { b.started = true; Call(b, "Start"); }
            foreach (var b in all)
                if (Runs(b) && b.started) Call(b, "Update");

            foreach (var r in routines.ToArray())
                if (r.frame < frame && (r.wait -= r.real ? seconds : Time.deltaTime) <= 0) Resume(r);

            var colliders = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    // Each touching pair gets one enter message, and none again until the pair
                    // stops overlapping. No exit message is ever sent, and no Rigidbody2D is
                    // needed, unlike Unity, which needs one for these messages and sends
                    // OnTriggerExit2D and OnCollisionExit2D.
                    if (!a.Overlaps(b.transform.position, b.size) || !now.Add((a, b)) || touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                }
            touching = now;

            // The first overlapping collider in object order counts as under the pointer, with no
            // depth sorting. OnMouseEnter and OnMouseUp are never sent, unlike Unity.
            var hit = pointer is Vector3 p ? colliders.FirstOrDefault(c => c.Overlaps(p, default))?.gameObject : null;
            if (over != null && over != hit) Send(over, "OnMouseExit");
            over = hit;
            if (hit != null) Send(hit, "OnMouseOver");
            if (hit != null && click) Send(hit, "OnMouseDown");
            click = false;

            foreach (var o in Objects.ToArray())
                if ((o.destroyIn -= Time.deltaTime) <= 0) Remove(o);
            down.Clear();
            live = false;
        }

        /// <summary>Runs a coroutine to its next yield; null waits a frame, WaitForSeconds scaled time,
        /// WaitForSecondsRealtime real time.</summary>
        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            r.frame = frame;
            r.real = r.steps.Current is WaitForSecondsRealtime;
            r.wait = (r.steps.Current as WaitForSeconds)?.seconds ?? 0;
            routines.Add(r);
        }

        static void Remove(GameObject o)
        {
            Objects.Remove(o);
            routines.RemoveAll(r => r.owner.gameObject == o);
            o.transform.parent = null;
            foreach (var child in o.transform.children.ToArray()) Remove(child.gameObject);
        }

        static bool Runs(Behaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>Sends a message to every behaviour on the object, by method name, private ones too.</summary>
        static void Send(GameObject o, string method, object arg = null)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToArray()) Call(b, method, arg);
        }

        static void Call(MonoBehaviour b, string method, object arg = null) =>
            b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, arg == null ? null : new[] { arg }, null);
    }
}
