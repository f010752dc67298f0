// Stand-in for the Unity engine, not the engine itself: its object model (objects, components,
// transforms, behaviours) and the frame loop that runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => Alive(a) ? (object)a == b : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool Alive(Object o) => (object)o != null && !o.destroyed;

        /// <summary>
        /// Copies the whole hierarchy; public fields that point inside it are pointed at the copies.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, parent, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
            {
                foreach (var field in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    var value = field.GetValue(pair.Key);
                    field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out var inner) ? inner : value);
                }
            }
            // The copy is always active; Unity's clone keeps the original's active state, so
            // cloning an inactive object gives an inactive clone.
            copy.activeSelf = true;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Names are kept as they are; Unity adds (Clone) to the copied root's name.
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
            copy.transform.SetParent(parent);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localAngle = source.transform.localAngle;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Where(c => !(c is Transform)))
            {
                // Only public fields are copied onto these new instances; Unity also copies
                // private fields marked SerializeField.
                map[component] = copy.Add((Component)Activator.CreateInstance(component.GetType()));
            }
            foreach (var child in source.transform.children)
            {
                Copy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Destroys at the end of the frame, or t seconds later; a repeat call keeps the earliest time.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // Only GameObjects are accepted: a component passed here throws InvalidCastException,
            // where Unity removes just that component.
            var go = (GameObject)obj;
            int due = Engine.frame + (int)Math.Ceiling(t / Time.deltaTime - 0.001);
            if (!Engine.due.TryGetValue(go, out var earlier) || due < earlier)
            {
                Engine.due[go] = due;
            }
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.running).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = Add(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool running => !destroyed && activeInHierarchy;

        public T AddComponent<T>() where T : Component, new() => Add(new T());

        internal T Add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>
        /// Turning a running object off calls OnDisable on the behaviours that stop running.
        /// </summary>
        public void SetActive(bool value)
        {
            var stopping = value ? new List<GameObject>() : Tree().Where(g => g.running).ToList();
            activeSelf = value;
            foreach (var g in stopping)
            {
                g.Send("OnDisable");
            }
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        internal void Send(string message, params object[] args)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Send(message, args);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>
    /// 2D: position is the parent's position plus localPosition, and the angle about z adds up the
    /// same way.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        internal float localAngle;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }

        /// <summary>
        /// Keeps the local position and angle.
        /// </summary>
        public void SetParent(Transform parent)
        {
            // Unity's SetParent keeps the world position by default instead.
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }

        public Vector3 position
        {
            // The local offset is not turned by the parent's rotation; in Unity a rotated parent
            // swings its children round.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => new Quaternion { z = localAngle + (parent == null ? 0 : parent.rotation.z) };
            set => localAngle = value.z - (parent == null ? 0 : parent.rotation.z);
        }

        public Vector3 eulerAngles => rotation.eulerAngles;

        public Vector3 right => new Vector3(MathF.Cos(rotation.z * MathF.PI / 180), MathF.Sin(rotation.z * MathF.PI / 180), 0);

        public Transform GetChild(int index) => children[index];
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Runs the routine to its first yield now; each later frame it goes on after Update.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Engine.coroutines.Add((this, routine));
            }
        }

        internal void Send(string message, object[] args)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"{GetType().Name}.{message}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }
    }

    /// <summary>
    /// The host's side of the stand-in: it runs the frames.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour owner, IEnumerator routine)> coroutines = new List<(MonoBehaviour, IEnumerator)>();
        internal static readonly Dictionary<GameObject, int> due = new Dictionary<GameObject, int>();
        internal static int frame;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--)
            {
                Step();
            }
        }

        public static void Step()
        {
            frame++;
            // Only Start, Update, OnDisable and the collision messages reach behaviours; Unity
            // also sends Awake, OnEnable, FixedUpdate, LateUpdate and OnDestroy.
            foreach (var b in Behaviours().Where(b => !b.started && b.gameObject.running))
            {
                b.started = true;
                b.Send("Start", null);
            }
            Physics2D.Simulate();
            foreach (var b in Behaviours().Where(b => b.started && b.gameObject.running))
            {
                b.Send("Update", null);
            }
            foreach (var c in coroutines.ToList())
            {
                // Whatever a routine yields, it resumes the next frame, so WaitForSeconds does not
                // wait as it does in Unity.
                if (!c.owner.gameObject.running || !c.routine.MoveNext())
                {
                    coroutines.Remove(c);
                }
            }
            foreach (var g in due.Where(d => d.Value <= frame).Select(d => d.Key).ToList())
            {
                due.Remove(g);
                DestroyNow(g);
            }
            SceneManagement.SceneManager.LoadPending();
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed)
            {
                return;
            }
            g.SetActive(false);
            foreach (var o in g.Tree().ToList())
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
                objects.Remove(o);
            }
            g.transform.SetParent(null);
        }
    }
}
