// Stand-in for Unity's UnityEngine, not the engine: only the types and members that the game's
// scripts call, enough to run them outside Unity. Engine.Frame() plays one frame of the player loop;
// there is no rendering, physics or navmesh.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();

        // Components added since the last frame are enabled here, after the level has set their fields.
        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in All().Where(b => !b.awake)) { b.awake = true; b.Refresh(); }
            foreach (Behaviour b in All().Where(b => b.live && !b.started))
            {
                b.started = true;
                if (b.Send("Start") is IEnumerator routine) ((MonoBehaviour)b).Run("Start", routine);
            }
            foreach (Behaviour b in All().Where(b => b.live)) b.Send("Update");
            Routines(false);
            GUI.drawn.Clear();
            foreach (Behaviour b in All().Where(b => b.live)) b.Send("OnGUI");
            Routines(true);
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        // Unloads the level: every behaviour gets OnDisable and every object is destroyed.
        public static void Clear()
        {
            foreach (Behaviour b in All()) { b.awake = false; b.Refresh(); }
            foreach (GameObject g in objects) { g.destroyed = true; g.components.ForEach(c => c.destroyed = true); }
            objects.Clear();
            Time.time = 0;
            Time.frameCount = 0;
        }

        static IEnumerable<Behaviour> All() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<Behaviour>();

        static void Routines(bool endOfFrame)
        {
            foreach (MonoBehaviour m in All().OfType<MonoBehaviour>().Where(m => m.gameObject.activeInHierarchy))
                foreach (Routine r in m.routines.ToArray())
                    if (m.routines.Contains(r) && r.endOfFrame == endOfFrame && Time.frameCount >= r.frame && Time.time + 1e-4f >= r.at)
                        m.Step(r);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 s in this stub, so one second is 50 frames; in Unity it is the measured
        /// length of the last frame.
        /// </summary>
        public static float deltaTime = 0.02f;
        public static float time;
        public static int frameCount;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed in this stub; Unity reports the real size of the game view or window.
        /// </summary>
        public static int width = 800, height = 600;
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted in this stub; in Unity, setting a tag that is not defined throws.
        /// </summary>
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity calls Awake and, on an active object, OnEnable during AddComponent; this stub
        /// calls neither here: OnEnable comes at the next Engine.Frame and Awake is never sent.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched in this stub, while Unity's GetComponentInChildren and
        /// GetComponentsInChildren skip them unless asked to include inactive ones.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            activeSelf = value;
            foreach (Behaviour b in GetComponentsInChildren<Behaviour>())
            {
                b.Refresh();
                if (!b.gameObject.activeInHierarchy && b is MonoBehaviour m) m.routines.Clear();
            }
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        // Calls a message such as Update on this component, public or not, if it has one.
        internal object Send(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awake, live, started;

        public bool enabled { get => _enabled; set { _enabled = value; Refresh(); } }

        internal void Refresh()
        {
            bool on = awake && _enabled && gameObject.activeInHierarchy;
            if (on == live) return;
            live = on;
            Send(on ? "OnEnable" : "OnDisable");
        }
    }

    internal class Routine
    {
        public string name;
        public IEnumerator body;
        public int frame;
        public float at;
        public bool endOfFrame;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Routine> routines = new List<Routine>();

        public void StartCoroutine(string methodName) => Run(methodName, (IEnumerator)Send(methodName));
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.name == methodName);
        public void Invoke(string methodName, float time) => Run(null, Delay(methodName, time));

        IEnumerator Delay(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }

        internal void Run(string name, IEnumerator body)
        {
            Routine r = new Routine { name = name, body = body };
            routines.Add(r);
            Step(r);
        }

        internal void Step(Routine r)
        {
            if (!r.body.MoveNext()) { routines.Remove(r); return; }
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.frame = Time.frameCount + (r.endOfFrame ? 0 : 1);
            r.at = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public enum Space { World }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Keeps the world position and rotation, as Unity does; a parent's scale is not applied.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
                rotation = r;
            }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);

        public void Translate(Vector3 translation, Space relativeTo) => position += translation;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);

        public static Vector2 ClampMagnitude(Vector2 vector, float maxLength)
        {
            float m = vector.magnitude;
            return m > maxLength ? new Vector2(vector.x * maxLength / m, vector.y * maxLength / m) : vector;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 0 ? this / magnitude : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
    }

    // Euler angles in degrees, applied z, then x, then y, as Unity does.
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion Euler(float x, float y, float z) => Axis(y, Vector3.up) * Axis(x, new Vector3(1, 0, 0)) * Axis(z, Vector3.forward);

        static Quaternion Axis(float degrees, Vector3 axis)
        {
            double half = degrees * Math.PI / 360;
            Vector3 v = axis * (float)Math.Sin(half);
            return new Quaternion(v.x, v.y, v.z, (float)Math.Cos(half));
        }

        public Vector3 eulerAngles => new Vector3(
            Degrees(Math.Asin(Mathf.Clamp(2 * (w * x - y * z), -1, 1))),
            Degrees(Math.Atan2(2 * (x * z + w * y), 1 - 2 * (x * x + y * y))),
            Degrees(Math.Atan2(2 * (x * y + w * z), 1 - 2 * (x * x + z * z))));

        static float Degrees(double radians) => (float)((radians * 180 / Math.PI + 360) % 360);

        // The rotation that looks along forward with no roll; a zero vector gives the identity.
        public static Quaternion LookRotation(Vector3 forward)
        {
            if (forward.magnitude == 0) return identity;
            Vector3 f = forward.normalized;
            return Euler(-Degrees(Math.Asin(f.y)), Degrees(Math.Atan2(f.x, f.z)), 0);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0, 1);
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0 ? -1 : 1;
            Quaternion q = new Quaternion(a.x + (s * b.x - a.x) * t, a.y + (s * b.y - a.y) * t, a.z + (s * b.z - a.z) * t, a.w + (s * b.w - a.w) * t);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = 2 * Vector3.Cross(u, v);
            return v + q.w * t + Vector3.Cross(u, t);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Abs(float f) => Math.Abs(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public class Texture : Object { }

    public static class GUI
    {
        // What OnGUI drew in the last frame, for the host to read.
        public static readonly List<(Rect position, Texture image)> drawn = new List<(Rect, Texture)>();
        public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image));
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + p.x * f / p.z, Screen.height / 2f + p.y * f / p.z, p.z);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        /// <summary>
        /// Any name is stored in this stub; Unity's Animator ignores, with a warning, a parameter
        /// its controller does not define.
        /// </summary>
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int value) ? value : 0;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only sets a flag: no clip plays, and isPlaying stays true until Stop, whereas Unity
        /// clears it when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class CapsuleCollider : Component
    {
        public Vector3 center;
        public float radius = 0.5f;
    }

    public class Renderer : Component { }

    public struct RaycastHit { }

    // Moves its object straight toward the destination at speed while enabled: there is no navmesh.
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float baseOffset;
        public Vector3 destination { get; private set; }
        bool hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Always reports success in this stub; Unity's agent returns false when the
            // destination cannot be requested.
            return hasPath = true;
        }

        void Update()
        {
            if (!hasPath) return;
            Vector3 to = destination - transform.position;
            float step = speed * Time.deltaTime;
            transform.position = to.magnitude <= step ? destination : transform.position + to.normalized * step;
        }
    }

    // Kept in memory for the run; nothing is written to disk.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public class HideInInspector : Attribute { }
}
