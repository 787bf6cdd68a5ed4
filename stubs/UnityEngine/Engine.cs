// Stands in for the Unity engine (scene objects, life cycle, coroutines, the frame); it is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public override string ToString() => name;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = original.Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Wake();
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Only GameObjects are destroyed in this stub; passing a component does nothing,
            // unlike Unity, which removes that component.
            if (obj is GameObject g)
            {
                g.doomed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, doomed, gone;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            AddComponent<Transform>();
            foreach (var type in components) AddComponent(type);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !gone && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            }
            return Attach((Component)Activator.CreateInstance(type));
        }

        // Serialized lists are never null, and a copy gets lists of its own, as Unity's serializer does.
        Component Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = f.GetValue(c);
                    f.SetValue(c, list == null ? Activator.CreateInstance(f.FieldType) : Activator.CreateInstance(f.FieldType, list));
                }
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Matches the whole name only, unlike Unity, where a name containing '/' is walked as a
        /// path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Copy()
        {
            var g = new GameObject(name) { tag = tag, active = active };
            foreach (var c in components)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform) g.AddComponent<RectTransform>();
                    g.transform.eulerAngles = t.eulerAngles;
                }
                else
                {
                    g.Attach(c.Copy());
                }
            }
            foreach (Transform child in transform)
            {
                var copy = child.gameObject.Copy();
                copy.transform.SetParent(g.transform);
                copy.transform.localPosition = child.localPosition;
            }
            return g;
        }

        internal void Gone()
        {
            gone = true;
            foreach (Transform child in transform) child.gameObject.Gone();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// A shallow copy, so a copied script's fields still point to the original's objects.
        /// Unity's Instantiate instead points references inside the copied hierarchy to their
        /// copies.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A field here, so changing it calls no OnEnable or OnDisable until the next Wake, unlike
        /// Unity, which calls them as the property is set.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        internal override Component Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.live = copy.started = false;
            return copy;
        }

        // Unity calls a script's messages by name, private ones too.
        internal object Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal void Sync()
        {
            if (gameObject.activeInHierarchy && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            bool now = gameObject.activeInHierarchy && enabled && awoken;
            if (now != live)
            {
                live = now;
                Call(now ? "OnEnable" : "OnDisable");
            }
            if (!gameObject.activeInHierarchy) Engine.routines.RemoveAll(r => r.owner == this);
        }

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Routine { owner = this, steps = routine });

        public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Call(methodName));
    }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            // Parents' rotation is ignored and position is just the sum of local offsets, unlike
            // Unity, which applies the parents' rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation { get => new Quaternion { euler = eulerAngles }; set => eulerAngles = value.euler; }

        public void SetParent(Transform p)
        {
            var world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }

        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        /// <summary>
        /// relativeTo is ignored and the angles simply add, unlike Unity, where Space.Self turns
        /// about the object's own axes.
        /// </summary>
        public void Rotate(float x, float y, float z, Space relativeTo) => eulerAngles += new Vector3(x, y, z);

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform { }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    class Routine
    {
        public MonoBehaviour owner;
        public IEnumerator steps;
        public int resume;
    }

    /// <summary>The host's side of the engine: the scene's objects and the frame step.</summary>
    public static class Engine
    {
        public const float deltaTime = 0.02f;
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static int frame;
        static bool loading;
        internal static string pending;

        /// <summary>Destroys every object and builds the scene registered under that name.</summary>
        public static void Load(string scene)
        {
            var build = SceneManager.scenes[scene];
            objects.ForEach(g => g.gone = true);
            Wake();
            objects.Clear();
            routines.Clear();
            contacts.Clear();
            pending = null;
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            Wake();
        }

        /// <summary>Calls Awake, OnEnable and OnDisable on the behaviours whose liveness changed.</summary>
        internal static void Wake()
        {
            if (loading) return;
            foreach (var b in Behaviours()) b.Sync();
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        public static void Frame()
        {
            frame++;
            Wake();
            foreach (var b in Behaviours().Where(b => Live(b) && !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in Behaviours())
            {
                if (Live(b) && b.started) b.Call("Update");
            }
            foreach (var r in routines.ToList())
            {
                if (r.resume <= frame && routines.Remove(r)) Resume(r);
            }
            // Physics runs after Update and coroutines, unlike Unity, which steps physics before
            // Update. Trigger colliders get no calls here, while Unity sends them OnTriggerEnter.
            Physics();
            var doomed = objects.Where(g => g.doomed).ToList();
            doomed.ForEach(g => g.Gone());
            Wake();
            doomed.ForEach(g => g.transform.SetParent(null));
            objects.RemoveAll(g => g.gone);
            if (pending != null) Load(pending);
        }

        internal static void Resume(Routine r)
        {
            if (!r.steps.MoveNext()) return;
            r.resume = frame + (r.steps.Current is WaitForSeconds w ? (int)Math.Ceiling(w.seconds / deltaTime - 0.001) : 1);
            routines.Add(r);
        }

        static void Physics()
        {
            var live = objects.Where(g => g.activeInHierarchy).ToList();
            foreach (var body in live.Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
            {
                body.velocity += new Vector3(0, -9.81f, 0) * deltaTime;
                body.transform.position += body.velocity * deltaTime;
            }
            var colliders = live.SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && !c.isTrigger).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) || !Touch(a, b)) continue;
                    touching.Add((a, b));
                    if (contacts.Contains((a, b))) continue;
                    Hit(a, b);
                    Hit(b, a);
                }
            }
            contacts = touching;
        }

        static void Hit(Collider self, Collider other)
        {
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList()) b.Call("OnCollisionEnter", new Collision { gameObject = other.gameObject });
        }

        static bool Touch(Collider a, Collider b)
        {
            if (a is BoxCollider) (a, b) = (b, a);
            if (!(a is SphereCollider s)) return false;
            Vector3 p = a.transform.position, q = b.transform.position;
            if (b is SphereCollider t) return Vector3.Distance(p, q) <= s.radius + t.radius;
            var nearest = new Vector3(Math.Clamp(p.x, q.x - .5f, q.x + .5f), Math.Clamp(p.y, q.y - .5f, q.y + .5f), Math.Clamp(p.z, q.z - .5f, q.z + .5f));
            return Vector3.Distance(p, nearest) <= s.radius;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scenes that the host builds, by name.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            // Throws for an unregistered name, unlike Unity, which logs an error instead.
            if (!scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered");
            Engine.pending = sceneName;
        }
    }
}
