// Stand-in for Unity's object model, not the engine: objects, components, hierarchy and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones a GameObject with its children and components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var copy = Clone((GameObject)(object)original, null);
            foreach (var m in Engine.Behaviours(copy)) Engine.Activate(m);
            return (T)(object)copy;
        }

        static GameObject Clone(GameObject source, Transform parent)
        {
            var copy = new GameObject(source.name + (parent == null ? "(Clone)" : "")) { activeSelf = source.activeSelf };
            copy.transform.SetParent(parent);
            foreach (var c in source.components.Skip(1))
            {
                // A shallow copy: fields pointing at objects in the source hierarchy still point
                // at the originals, whereas Unity's Instantiate points them at the matching
                // copies.
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.awoken = m.started = false;
                copy.components.Add(k);
            }
            foreach (var child in source.transform.children) Clone(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Destruction and OnDestroy happen at once here; Unity delays them until after the current
        /// Update loop, so the object still compares non-null until then.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (!(obj is GameObject || obj is Component)) { obj.destroyed = true; return; }
            var go = obj as GameObject;
            var components = go != null ? go.Subtree().SelectMany(g => g.components).ToList() : new List<Component> { (Component)obj };
            foreach (var m in components.OfType<MonoBehaviour>().Where(m => m.awoken))
            {
                if (m.gameObject.activeInHierarchy) Engine.Deactivate(m);
                Engine.Call(m, "OnDestroy");
            }
            foreach (var c in components)
            {
                c.destroyed = true;
                if (go == null) c.gameObject.components.Remove(c);
            }
            if (go == null) return;
            foreach (var g in go.Subtree()) { g.destroyed = true; Engine.objects.Remove(g); }
            go.transform.SetParent(null);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as GameObject) ?? ((Component)target).gameObject).keep = true;
        }

        public static T FindObjectOfType<T>(bool includeInactive = false) where T : Object
        {
            return FindObjectsOfType<T>(includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            return Engine.objects.Where(go => includeInactive || go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        public string name;
        internal readonly List<Component> components = new List<Component>();
        internal bool keep;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;

        internal IEnumerable<GameObject> Subtree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Subtree()));

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour m) Engine.Activate(m);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => Subtree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var wasActive = value ? new List<MonoBehaviour>() : Engine.Behaviours(this).ToList();
            activeSelf = value;
            foreach (var m in value ? Engine.Behaviours(this).ToList() : wasActive)
                if (value) Engine.Activate(m); else Engine.Deactivate(m);
        }

        /// <summary>A name, or a path from a root object such as "Canvas/Settings/Close"; active objects only.</summary>
        public static GameObject Find(string name)
        {
            string[] path = name.Split('/', 2);
            foreach (var go in Engine.objects.ToList())
            {
                if (go.name != path[0] || (path.Length > 1 && go.transform.parent != null)) continue;
                var found = path.Length > 1 ? go.transform.Find(path[1])?.gameObject : go;
                if (found != null && found.activeInHierarchy) return found;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            var args = value == null ? new object[0] : new[] { value };
            bool received = false;
            foreach (var m in components.OfType<MonoBehaviour>().ToList()) received |= Engine.Call(m, methodName, args) != Engine.NoMethod;
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 position;

        public Transform parent { get => _parent; set => SetParent(value); }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// worldPositionStays is ignored and position is left as it was; when it is true, Unity
        /// changes the local position so the world position holds.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
        }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// Starts even on an inactive object and returns nothing; Unity returns a Coroutine and
        /// refuses, with an error, when the object is inactive.
        /// </summary>
        public void StartCoroutine(System.Collections.IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class HideInInspector : Attribute { }
}
