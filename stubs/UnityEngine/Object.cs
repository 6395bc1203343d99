// A stand-in for the Unity engine: objects, components and the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only GameObjects can be destroyed here, and a component fails the cast, where Unity
        /// removes just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
        public static void DontDestroyOnLoad(Object obj) => (obj as GameObject ?? ((Component)obj).gameObject).kept = true;

        /// <summary>
        /// The rotation argument is ignored, where Unity gives the copy that rotation, and the copy
        /// keeps the original's name without the "(Clone)" that Unity appends.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = ((GameObject)original).Clone();
            copy.transform.position = position;
            copy.Wake();
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept, active = true, template;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, false) { }

        // A template (a loaded prefab) takes no part in the frame loop.
        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            components.Add(transform = new Transform { gameObject = this });
            if (!template) Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (activeInHierarchy) Wake();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = Attach(type);
            if (activeInHierarchy && !template) c.Wake();
            return c;
        }

        Component Attach(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform takes the Transform's place.
                t.Take(transform);
                components[0] = transform = t;
            }
            else components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        // Awake on every component of this object and its active children that has not had it yet.
        internal void Wake()
        {
            if (!active || template) return;
            foreach (Component c in components.ToArray()) c.Wake();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Wake();
        }

        // Every object and component first; Awake comes after, from Instantiate.
        internal GameObject Clone(bool template = false)
        {
            var copy = new GameObject(name, template) { layer = layer, active = active };
            // Components are fresh instances with default field values, unlike Unity, which copies
            // their serialized values; children's local positions and all rotations are not copied
            // either.
            foreach (Component c in components.Skip(1)) copy.Attach(c.GetType());
            if (transform is RectTransform) copy.Attach(typeof(RectTransform));
            copy.transform.localScale = transform.localScale;
            foreach (Transform child in transform.children)
                child.gameObject.Clone(template).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awoken, started;

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Engine.Call(this, "Awake");
        }

        // What the screen's stand-in prints for this component, if anything.
        internal virtual string Describe() => null;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.Resume(co);
            return co;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal Func<bool> ready;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition, eulerAngles, localScale = new Vector3(1, 1, 1);

        public Transform parent => _parent;

        public Vector3 position
        {
            // World position is the parent's position plus the local one, ignoring the parent's
            // rotation and scale, which Unity applies.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public void Rotate(Vector3 by) => eulerAngles = new Vector3(
            Mathf.Repeat(eulerAngles.x + by.x, 360), Mathf.Repeat(eulerAngles.y + by.y, 360), Mathf.Repeat(eulerAngles.z + by.z, 360));

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public Transform FindChild(string n) => children.FirstOrDefault(c => c.name == n);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Min(index, _parent.children.Count), this);
        }

        internal void Take(Transform old)
        {
            (_parent, children, localPosition, eulerAngles, localScale) = (old._parent, old.children, old.localPosition, old.eulerAngles, old.localScale);
            if (_parent != null) _parent.children[_parent.children.IndexOf(old)] = this;
            foreach (Transform c in children) c._parent = this;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) => this.type = type;
    }
}
