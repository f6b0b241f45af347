// Stand-in for the Unity engine: objects, game objects, components and transforms, with Unity's null rule.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name;
        public virtual string name { get => _name; set => _name = value; }
        internal bool destroyed, dying;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && !this;
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name; Unity's ToString adds the type in parentheses after it.
        /// </summary>
        public override string ToString() => name;

        /// <summary>At the end of the frame; until then the object gets no more Updates.</summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            Engine.pendingDestroy.Add(obj);
            obj.dying = true;
            if (obj is GameObject go) foreach (var o in Engine.Subtree(go)) o.dying = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            var go = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            Engine.Clone(go, map);
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var copy = Instantiate(original);
            var t = (copy as GameObject)?.transform ?? (copy as Component).transform;
            // Position and rotation are applied after the copy's Awake and OnEnable have already
            // run; Unity places the copy before Awake.
            t.position = position;
            t.rotation = rotation;
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T { name = typeof(T).Name };
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
            : this(name, types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform())
        {
            foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, Transform t) { this.name = name; transform = t; t.gameObject = this; components.Add(t); Engine.objects.Add(this); }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour m) Engine.behaviours.Add(m);
            if (activeInHierarchy && !Engine.building) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var c = GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in transform)
            {
                c = child.gameObject.GetComponentInChildren<T>();
                if (c != null) return c;
            }
            return default;
        }

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var subtree = Engine.Subtree(this).ToList();
            var before = subtree.Select(o => o.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < subtree.Count; i++)
                if (before[i] != subtree[i].activeInHierarchy && !Engine.building)
                    foreach (var c in subtree[i].components.ToList())
                        if (value) Engine.Activate(c); else Engine.Deactivate(c);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => !o.destroyed && o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
        /// <summary>
        /// Every field is copied as it stands, private ones included, and lists stay shared with
        /// the original. Unity's Instantiate copies only serialized fields, gives the copy its own
        /// lists, and leaves other fields at their initial values.
        /// </summary>
        internal Component CloneTo(GameObject go) { var c = (Component)MemberwiseClone(); c.gameObject = go; c.OnCloned(); return c; }
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                bool live = gameObject.activeInHierarchy && !Engine.building;
                if (live && !value) Engine.Deactivate(this);
                _enabled = value;
                if (live && value) Engine.Activate(this);
            }
        }
        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal override void OnCloned() { awoken = started = false; }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
        }

        public Vector3 position
        {
            // The parent's scale is not applied; in Unity a scaled parent also scales the child's
            // world offset.
            get => _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition;
            set => localPosition = _parent == null ? value : Inverse(_parent.rotation) * (value - _parent.position);
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
    [AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string name) { } }
}
