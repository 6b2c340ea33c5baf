// A plain stand-in for the Unity engine: objects, components, transforms and messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// Game objects keep their components in a list with the transform first, and every change,
    /// destruction included, takes effect at once.
    /// </summary>
    public class Object {
        public virtual string name { get; set; }
        internal bool destroyed;

        public static implicit operator bool (Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Takes effect immediately, whereas Unity destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy (Object o) {
            if (!o) return;
            o.destroyed = true;
            if (o is Component c) c.gameObject.components.Remove(c);
            if (o is GameObject go) {
                foreach (var comp in go.components) comp.destroyed = true;
                foreach (var child in go.transform.children.ToArray()) Destroy(child.gameObject);
                go.transform.parent = null;
                GameObject.all.Remove(go);
            }
        }

        public static void DontDestroyOnLoad (Object o) => ((o as GameObject) ?? ((Component)o).gameObject).kept = true;

        public static Object Instantiate (Object original) {
            // Only a GameObject can be cloned here; Unity also accepts a component and clones its
            // game object.
            var t = ((GameObject)original).transform;
            return Instantiate(original, t.position, t.rotation);
        }

        public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
            var clone = ((GameObject)original).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Application.WakeAll();
            return clone;
        }

        /// <summary>The loaded, active objects of the type (game objects or components).</summary>
        public static Object[] FindObjectsOfType (Type type) =>
            GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.Prepend<Object>(g)).Where(type.IsInstanceOfType).ToArray();
    }

    public class GameObject : Object {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public int layer;
        /// <summary>Stand-in for an asset: never in the running scene; its clones are.</summary>
        public bool prefab;

        public GameObject (string name = "New Game Object") {
            this.name = name;
            all.Add(this);
            Add(new Transform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => active && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public Collider2D collider2D => GetComponent<Collider2D>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();

        public void SetActive (bool value) {
            active = value;
            Application.WakeAll();
        }

        public T GetComponent<T> () where T : Component => (T)components.FirstOrDefault(c => c is T);

        public T GetComponentInChildren<T> () where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        public T AddComponent<T> () where T : Component, new() {
            var c = Add(new T());
            Application.WakeAll();
            return c;
        }

        internal T Add<T> (T c) where T : Component {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject Find (string name) => all.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// Components with no method of that name are skipped silently, whereas Unity by default
        /// logs an error when no component receives the message.
        /// </summary>
        public void SendMessage (string methodName, object value) {
            foreach (var c in components.ToArray()) c.Send(methodName, value);
        }

        /// <summary>Like Unity's serialization: each component is a new instance with the original's public fields.</summary>
        internal GameObject Clone (Transform parent) {
            var go = new GameObject(parent == null ? name + "(Clone)" : name) { layer = layer, active = active };
            go.transform.parent = parent;
            foreach (var c in components) {
                var copy = c is Transform ? go.transform : go.Add((Component)Activator.CreateInstance(c.GetType()));
                // Reference fields are copied as they are, so a clone's fields still point at the
                // original's objects, while Unity remaps references inside the cloned hierarchy to
                // the copies; Unity also copies serialized private fields.
                foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) f.SetValue(copy, f.GetValue(c));
            }
            foreach (var child in transform.children) child.gameObject.Clone(go.transform);
            return go;
        }
    }

    public class Component : Object {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Rigidbody rigidbody => gameObject.rigidbody;
        public Collider collider => gameObject.collider;
        public Collider2D collider2D => gameObject.collider2D;
        public Renderer renderer => gameObject.renderer;
        public AudioSource audio => gameObject.audio;

        public T GetComponent<T> () where T : Component => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T> () where T : Component => gameObject.GetComponentInChildren<T>();

        /// <summary>Calls the message method if this component has one; an exception is printed, as Unity logs it.</summary>
        internal void Send (string method, params object[] args) {
            var key = (GetType(), method);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (m == null) return;
            try {
                m.Invoke(this, m.GetParameters().Length == 0 ? null : args);
            } catch (TargetInvocationException e) {
                Console.WriteLine($"exception in {GetType().Name}.{method}: {e.InnerException.GetType().Name}: {e.InnerException.Message}");
            }
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine (IEnumerator routine) => Application.StartCoroutine(this, routine);
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform p;

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent {
            get => p;
            set {
                var pos = position;
                var rot = rotation;
                p?.children.Remove(this);
                p = value;
                p?.children.Add(this);
                position = pos;
                rotation = rot;
            }
        }

        internal Vector3 lossyScale => p == null ? localScale : Vector3.Scale(p.lossyScale, localScale);

        public Vector3 position {
            get => p == null ? localPosition : p.position + p.rotation * Vector3.Scale(p.lossyScale, localPosition);
            set {
                if (p == null) { localPosition = value; return; }
                Vector3 s = p.lossyScale, v = Quaternion.Inverse(p.rotation) * (value - p.position);
                localPosition = new Vector3(v.x / s.x, v.y / s.y, v.z / s.z);
            }
        }

        public Quaternion rotation {
            get => p == null ? localRotation : p.rotation * localRotation;
            set => localRotation = p == null ? value : Quaternion.Inverse(p.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
