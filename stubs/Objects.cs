// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour and Resources, with Unity's rules for the scene, prefab assets, Instantiate, Destroy,
// fake null and the messages that activation sends. The frame loop that drives them is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string _name;
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (!a || !b)
                return !a && !b;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Gives the bare name, whereas Unity adds the object's type in brackets after it.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Clone(original, (position, rotation));

        static T Clone<T>(T original, (Vector3, Quaternion)? place) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = GameObject.CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, (Component)pair.Value, map);
            if (place.HasValue)
            {
                copy.transform.position = place.Value.Item1;
                copy.transform.rotation = place.Value.Item2;
            }
            if (copy.activeInHierarchy)
                Host.Activate(copy, true);
            return (T)map[original];
        }

        // Public fields are copied as Unity copies serialized fields, and the stand-in's own state too;
        // references into the original hierarchy are pointed at the clone's.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every public field is copied, with classes copied by reference, even when
                    // Unity would not serialize its type (a dictionary, for instance); Unity would
                    // leave such a field at its initial value in the clone. Private fields of the
                    // game's scripts stay at their defaults even when they are marked
                    // SerializeField, which Unity would copy.
                    if (f.IsNotSerialized || !(f.IsPublic || t.Assembly == typeof(Object).Assembly))
                        continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped))
                        value = mapped;
                    else if (value is Object[] array)
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object m))
                                copy[i] = m;
                        value = copy;
                    }
                    f.SetValue(to, value);
                }
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => Host.destroys.Add((obj, Time.time + t));

        /// <summary>
        /// Does nothing here, whereas Unity keeps the object alive when another scene is loaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object =>
            GameObject.Scene().SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        // Every GameObject that is not part of an asset, in creation order (the host's scene).
        internal static readonly List<GameObject> all = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool active = true, isAsset;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool addTransform)
        {
            this.name = name;
            all.Add(this);
            if (addTransform)
                Attach(new Transform());
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool was = activeInHierarchy;
            if (!value && was)
                Host.Activate(this, false);
            active = value;
            if (value && activeInHierarchy)
                Host.Activate(this, true);
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component
        {
            // A RequireComponent attribute on T has no effect here, whereas Unity first adds the
            // component that the attribute names.
            T c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            if (activeInHierarchy && c is MonoBehaviour b)
                Host.Wake(b);
            return c;
        }

        void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        /// <summary>
        /// Inactive children are searched as well here, whereas Unity's overload without
        /// includeInactive skips them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components).OfType<T>().ToArray();

        // This object and its children, depth first.
        internal IEnumerable<GameObject> Tree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

        internal static IEnumerable<GameObject> Scene() => all.Where(g => g.activeInHierarchy).ToList();

        public static GameObject Find(string name) => Scene().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, or an empty array from
        /// FindGameObjectsWithTag, whereas Unity throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Scene().FirstOrDefault(g => g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Scene().Where(g => g.tag == tag).ToArray();

        internal static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false) { tag = source.tag, active = source.active };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(clone);
                map[c] = clone;
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }

        public bool CompareTag(string tag) => go.CompareTag(tag);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Transform : Component, IEnumerable
    {
        public Vector3 localPosition;
        internal Quaternion localRotation = Quaternion.identity;
        [NonSerialized] Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // There is no scale, so a parent's scale plays no part in either direction, whereas
            // Unity multiplies it in.
            get => _parent == null ? localPosition : _parent.rotation * localPosition + _parent.position;
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Vector3 up => rotation * Vector3.up;
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour b && gameObject.activeInHierarchy)
                    Host.Send(b, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Host.StartCoroutine(this, (IEnumerator)Host.Method(GetType(), methodName).Invoke(this, null), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Host.coroutines.Where(c => c.owner == this && c.methodName == methodName))
                c.done = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    public static class Resources
    {
        // The host's part: the assets registered under their names.
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
    }
}
