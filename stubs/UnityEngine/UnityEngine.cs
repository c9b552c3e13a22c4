// Plain stand-in for the UnityEngine members that src/ calls, not Unity itself: a scene of plain objects,
// the MonoBehaviour messages, and the player loop that the host runs (Engine.Load, Engine.Step, Input.Press).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        // Approximate, so that a point reached by another float path (through a parent, by Lerp) still matches.
        public static bool operator ==(Vector3 a, Vector3 b) => Distance(a, b) < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        /// <summary>
        /// Equals is approximate here like ==, and the hash is fixed; Unity's Equals compares
        /// components exactly.
        /// </summary>
        public override int GetHashCode() => 0;

        public static float Distance(Vector3 a, Vector3 b) =>
            MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do v = new Vector3(random.NextSingle() * 2 - 1, random.NextSingle() * 2 - 1, random.NextSingle() * 2 - 1);
                while (Vector3.Distance(v, default) > 1);
                return v;
            }
        }
    }

    public static class Input
    {
        static HashSet<string> typed = new HashSet<string>(), down = new HashSet<string>(), up = new HashSet<string>();

        // The host's keyboard: the key is down on the next frame and up on the frame after.
        public static void Press(string key) => typed.Add(key);

        internal static void Next()
        {
            up = down;
            down = typed;
            typed = new HashSet<string>();
        }

        internal static void Clear()
        {
            typed.Clear();
            down.Clear();
            up.Clear();
        }

        /// <summary>
        /// Only a null or empty name throws here; Unity also throws for a non-empty name it doesn't
        /// know.
        /// </summary>
        public static bool GetKeyDown(string key) => down.Contains(Known(key));
        public static bool GetKeyUp(string key) => up.Contains(Known(key));

        // As in Unity, asking for a key with no name throws.
        static string Known(string key) => string.IsNullOrEmpty(key) ? throw new ArgumentException($"Input Key named: {key} is unknown") : key;
    }

    public class GameObject
    {
        public string name;
        public string tag;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Unity's matching constructor takes component types, not a tag and parent, and puts the
        /// object in the scene at once; here it joins a scene only through Load or Instantiate.
        /// </summary>
        public GameObject(string name, string tag = "Untagged", Transform parent = null)
        {
            this.name = name;
            this.tag = tag;
            transform = AddComponent<Transform>();
            transform.parent = parent;
            parent?.children.Add(transform);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity sends Awake and OnEnable here for an active object; this stub waits for Load
            // or Instantiate.
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        /// <summary>
        /// An undefined tag gives null or an empty array here, where Unity throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Objects().Where(g => g.tag == tag).ToArray();

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name, tag, parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            // Fields are copied shallowly and references to the original's own children are not
            // redirected to the copies, unlike Unity's Instantiate.
            foreach (Component component in components.Where(c => c != transform))
                copy.components.Add(component.CopyTo(copy));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(copy.transform);
            return copy;
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    // Positions only follow the parent's position; nothing in the game turns or scales a parent.
    public class Transform : Component
    {
        public Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awake, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                bool turnedOn = value && !isEnabled;
                isEnabled = value;
                if (turnedOn && awake)
                    Send("OnEnable");
            }
        }

        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);

        internal void Wake()
        {
            awake = true;
            Send("Awake");
            if (isEnabled)
                Send("OnEnable");
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = original.Clone(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Add(copy);
            return copy;
        }

        /// <summary>
        /// Only detaches the object from the scene; Unity also sends OnDisable and OnDestroy.
        /// </summary>
        public static void DestroyImmediate(GameObject target) => Engine.Remove(target);
    }

    public class AudioSource : Behaviour
    {
        public int plays;

        public void Play() => plays++;
    }

    public class MeshRenderer : Behaviour
    {
    }

    // The player loop: what Unity does to a loaded scene each frame.
    public static class Engine
    {
        static readonly List<GameObject> roots = new List<GameObject>();

        internal static IEnumerable<GameObject> Objects() => roots.SelectMany(Tree);

        static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.SelectMany(c => Tree(c.gameObject)).Prepend(g);

        static List<MonoBehaviour> Scripts(IEnumerable<GameObject> objects) =>
            objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        // Makes these objects the scene, as Unity loads one: Awake (and OnEnable) for each, before any Start.
        public static void Load(params GameObject[] scene)
        {
            roots.Clear();
            Time.time = 0;
            Input.Clear();
            roots.AddRange(scene);
            Scripts(Objects()).ForEach(s => s.Wake());
        }

        internal static void Add(GameObject g)
        {
            roots.Add(g);
            Scripts(Tree(g)).ForEach(s => s.Wake());
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.Next();
            foreach (MonoBehaviour script in Scripts(Objects()).Where(s => s.enabled && !s.started))
            {
                script.started = true;
                Run(script, "Start");
            }
            foreach (MonoBehaviour script in Scripts(Objects()).Where(s => s.enabled && s.started))
                Run(script, "Update");
        }

        internal static void Remove(GameObject g)
        {
            roots.Remove(g);
            g.transform.parent?.children.Remove(g.transform);
        }

        // As in Unity, a script's exception is logged and the frame goes on.
        static void Run(MonoBehaviour script, string message)
        {
            try
            {
                script.Send(message);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{script.GetType().Name}.{message}: {e.Message}");
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace and call nothing in it.
    public static class SceneManager
    {
    }
}
