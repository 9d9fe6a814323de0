// Stand-in for the Unity engine (namespace UnityEngine): objects, components, messages called by
// name, coroutines, invokes, destroying and the scene. Host.cs runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so a copied component's fields still refer to the
        /// original's objects and components; Unity's Instantiate instead points references inside
        /// the copied hierarchy at the new copies.
        /// </summary>
        internal Object Clone() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => (T)Copy(original, null, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy(original, position, rotation);

        static Object Copy(Object original, Vector3? position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = source.Copy(null, source.name + "(Clone)");
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation;
            }
            copy.Refresh();
            return original is GameObject ? copy : copy.components.First(original.GetType().IsInstanceOfType);
        }

        public static void Destroy(Object obj, float t = 0f) => Host.destroys.Add((obj, Time.time + t));

        public static void DestroyImmediate(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            List<Component> parts = obj is GameObject g ? g.Hierarchy() : new List<Component> { (Component)obj };
            foreach (Component c in parts)
            {
                c.destroyed = true;
                if (obj is GameObject) c.gameObject.destroyed = true;
            }
            if (obj is GameObject root) root.transform.parentT?.children.Remove(root.transform);
            else ((Component)obj).gameObject.components.Remove((Component)obj);
            foreach (Behaviour b in parts.OfType<Behaviour>())
            {
                b.Refresh();
                if (b.awoken) b.Send("OnDestroy");
            }
            GameObject.all.RemoveAll(x => x.destroyed);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.all.Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool prefab;
        bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name, params Type[] components)
            : this(name, components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            foreach (Type type in components.Where(c => !typeof(Transform).IsAssignableFrom(c))) AddComponent(type);
        }

        GameObject(string name, Transform transform)
        {
            this.name = name;
            this.transform = transform;
            transform.gameObject = this;
            components.Add(transform);
            all.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        internal bool InScene
        {
            get
            {
                Transform root = transform;
                while (root.parentT is not null) root = root.parentT;
                return !root.gameObject.prefab && !destroyed;
            }
        }

        /// <summary>
        /// Only an exact object name matches here; Unity's GameObject.Find also accepts a
        /// slash-separated path through parents.
        /// </summary>
        public static GameObject Find(string name) => FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject;

        public void SetActive(bool value)
        {
            active = value;
            Refresh();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal List<Component> Hierarchy()
        {
            var list = new List<Component>(components);
            foreach (Transform child in transform.children.ToList()) list.AddRange(child.gameObject.Hierarchy());
            return list;
        }

        internal void Refresh()
        {
            foreach (Behaviour b in Hierarchy().OfType<Behaviour>()) b.Refresh();
        }

        internal GameObject Copy(Transform parent, string copyName)
        {
            var t = (Transform)transform.Clone();
            t.children = new List<Transform>();
            t.parentT = parent;
            parent?.children.Add(t);
            var g = new GameObject(copyName, t) { tag = tag, active = active };
            foreach (Component c in components.Skip(1))
            {
                var k = (Component)c.Clone();
                k.gameObject = g;
                if (k is Behaviour b) b.awoken = b.started = b.live = false;
                g.components.Add(k);
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(t, child.name);
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Inactive objects are searched too, while Unity's GetComponentInParent skips inactive
        /// objects unless it is asked to include them.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Behaviour : Component
    {
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        bool isEnabled = true;
        internal bool awoken, started, live;

        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; Refresh(); }
        }

        internal bool Active => !destroyed && gameObject.InScene && gameObject.activeInHierarchy;

        /// <summary>Sends Awake, OnEnable and OnDisable as the object's state now asks.</summary>
        internal void Refresh()
        {
            if (Active && !awoken)
            {
                awoken = true;
                Send("Awake");
            }
            bool now = Active && isEnabled;
            if (now == live) return;
            live = now;
            Send(now ? "OnEnable" : "OnDisable");
        }

        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                methods[key] = method;
            }
            try { method?.Invoke(this, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.coroutines.Add(c);
            if (!c.Step()) Host.coroutines.Remove(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine) => Host.coroutines.Remove(routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Host.invokes.Add(new Host.Invoke { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float due;

        internal bool ForFixedUpdate => routine.Current is WaitForFixedUpdate;

        internal bool Step()
        {
            if (!routine.MoveNext()) return false;
            frame = Host.frame;
            due = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f);
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForFixedUpdate { }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentT;
        public Vector3 localPosition;
        /// <summary>
        /// Each object keeps its own rotation, which is never combined with a parent's, unlike
        /// Unity, where a child's world rotation follows its parent.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value); }
        public Vector3 position
        {
            // The world position only adds the parent's position and ignores parent rotation and
            // scale, whereas Unity places localPosition in the parent's rotated and scaled space.
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position, as Unity does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            position = world;
            gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Rect rect;
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is stored here; Unity's Animator warns and stores nothing for a parameter its
        /// controller lacks, and GetBool then gives false.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
    }

    public class Sprite : Object { }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Input
    {
        public static bool GetMouseButton(int button) => button == 0 && Host.touch;
        public static Vector3 acceleration => Host.tilt;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Host.step;
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the working folder.</summary>
    public static class PlayerPrefs
    {
        const string path = "PlayerPrefs.txt";

        static Dictionary<string, string> Load() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => Load().TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value.ToString();
            // The file is rewritten at once on every SetInt; Unity holds changes in memory and
            // writes them on PlayerPrefs.Save or at quit.
            File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() => File.Delete(path);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }
}
