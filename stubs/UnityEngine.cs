// A plain stand-in for the Unity engine, not Unity itself: only the members that the game's scripts call,
// and the engine's own part (Awake, Start, Update, coroutines, messages by name).
// It has no physics, rendering or audio.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum KeyCode { A, S, D, F, Home }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => (float)System.Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // As Unity's, t is clamped to 0..1.
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * System.Math.Clamp(t, 0f, 1f);

        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public class Object
    {
        // Unity's test for existence: if (component).
        public static implicit operator bool(Object o) => o != null;

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.All.Where(g => g.activeSelf).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    public class GameObject : Object
    {
        internal static List<GameObject> All = new List<GameObject>();
        readonly List<Component> m_Components = new List<Component>();
        public string tag;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject()
        {
            All.Add(this);
            transform = AddComponent<Transform>();
        }

        internal IEnumerable<MonoBehaviour> Behaviours => m_Components.OfType<MonoBehaviour>();

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => m_Components.OfType<T>().FirstOrDefault();

        // Awake is called at once.
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            m_Components.Add(component);
            component.Call("Awake");
            return component;
        }

        // Calls the method of that name on each component, private ones too.
        public void SendMessage(string name, object value) => m_Components.ForEach(c => c.Call(name, value));
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal void Call(string name, params object[] args) =>
            GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Transform : Component
    {
        public Vector3 position;

        // No parents here: local is world.
        public Vector3 localPosition { get => position; set => position = value; }
        /// <summary>
        /// Always world up here; Unity's follows the object's rotation.
        /// </summary>
        public Vector3 up => Vector3.up;
    }

    public class MonoBehaviour : Component
    {
        internal bool m_Started;

        // Runs the routine at once to its first yield; the player loop resumes it from the next frame on.
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                PlayerLoop.Routines.Add(routine);
            }
        }
    }

    public class Collider : Component
    {
        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();
    }

    public class Collision
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        // No physics: a force changes the velocity at once, as on a mass of one.
        public void AddForce(Vector3 force) => velocity += force;
    }

    // A sound counts as playing while its GameObject is active.
    public class AudioSource : Component
    {
    }

    public class Camera : Component
    {
        public static Camera main => FindObjectOfType<Camera>();

        // One fixed view: the camera looks straight down, at 100 pixels to a unit.
        // Screen x is world x, screen y is world z, and the depth z is measured down in y.
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(p.x / 100, -p.z, p.y / 100);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed, unlike Unity, where it is the real time of the last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
    }

    // Fed by the start as by the keyboard and the computer mouse; a press, release or click counts for one frame.
    public static class Input
    {
        internal static readonly HashSet<string> Events = new HashSet<string>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => Events.Contains("down " + key);
        public static bool GetKeyUp(KeyCode key) => Events.Contains("up " + key);
        public static bool GetMouseButtonDown(int button) => Events.Contains("click " + button);

        public static void Press(KeyCode key) => Events.Add("down " + key);
        public static void Release(KeyCode key) => Events.Add("up " + key);
        public static void Click(int button) => Events.Add("click " + button);
    }

    // Unity's part: runs the frames.
    public static class PlayerLoop
    {
        internal static List<IEnumerator> Routines = new List<IEnumerator>();

        // Empties the world for a fresh scene.
        public static void Reset()
        {
            GameObject.All.Clear();
            Routines.Clear();
            Input.Events.Clear();
            Input.mousePosition = Vector3.zero;
            Time.time = 0;
        }

        // Start once before a behaviour's first Update, then Update on each behaviour of an active object,
        // then the coroutines that were waiting before this frame.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var waiting = Routines.ToList();
            var behaviours = GameObject.All.Where(g => g.activeSelf).SelectMany(g => g.Behaviours).ToList();
            foreach (var behaviour in behaviours.Where(b => !b.m_Started))
            {
                behaviour.m_Started = true;
                behaviour.Call("Start");
            }
            behaviours.ForEach(b => b.Call("Update"));
            waiting.ForEach(r => { if (!r.MoveNext()) Routines.Remove(r); });
            Input.Events.Clear();
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
