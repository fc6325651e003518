// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour): the members the game's scripts use, with Unity's rules that a destroyed object
// equals null and converts to false, and Instantiate copying a whole hierarchy.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.PlayerLoop;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies a GameObject with its children and components; references inside the
        /// copy point at the copied parts.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here: a Component original becomes null and CopyTree
            // throws. Unity instead copies the component's whole GameObject and returns the
            // matching component.
            var copy = CopyTree(original as GameObject, null, map);
            copy.name += "(Clone)";
            foreach (var c in map.Values.OfType<Behaviour>())
                for (var t = c.GetType(); t != typeof(Behaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(c), map));
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Frames.AwakeTree(copy);
            return copy as T;
        }

        static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.Place(original.transform, parent);
            foreach (var c in original.components.Where(c => !(c is Transform)))
                map[c] = copy.Attach(c.Clone());
            foreach (Transform child in original.transform)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out var mapped))
                return mapped;
            if (value is Object[] array)
            {
                var copy = (Object[])array.Clone();
                for (int i = 0; i < copy.Length; i++)
                    if (copy[i] is not null && map.TryGetValue(copy[i], out var m))
                        copy[i] = m;
                return copy;
            }
            return value;
        }

        public static void Destroy(Object obj) => Frames.pending.Add(obj);
        public static void DestroyImmediate(Object obj) => Frames.Remove(obj);
        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(new Transform());
            Frames.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Frames.AwakeTree(this);
        }

        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = (T)Attach(new T());
            if (c is MonoBehaviour b && activeInHierarchy)
                Frames.Wake(b);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Frames.Send(this, methodName, value, options);

        /// <summary>The first active object of that name, in the loaded scene or kept.</summary>
        public static GameObject Find(string name) => Frames.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        internal Component Clone()
        {
            // MemberwiseClone copies every field, including private and non-serialized ones, and
            // the copy shares lists with the original, since only Object references are remapped
            // afterwards. Unity's Instantiate gives non-serialized fields their initial values and
            // copies serialized lists.
            var c = (Component)MemberwiseClone();
            if (c is MonoBehaviour b)
                b.awoken = b.started = false;
            return c;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            var t = transform;
            // This walk up the parents does not check whether objects are active, unlike Unity's
            // GetComponentInParent, which skips inactive objects by default.
            while (t.parent != null && t.GetComponent<T>() == null)
                t = t.parent;
            return t.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            // Inactive children are collected too, unlike Unity's GetComponentsInChildren, which
            // skips inactive objects by default.
            found.AddRange(t.gameObject.components.OfType<T>());
            foreach (Transform child in t)
                Collect(child, found);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Frames.StartCoroutine(this, routine);
    }
}
