// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and
// ScriptableObject: a destroyed object compares equal to null, Instantiate clones a hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => other == null ? destroyed : ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Unity's Destroy waits until the end of the current frame, but this stub destroys at once
        /// through DestroyImmediate, so the object already compares equal to null on the next line.
        /// </summary>
        public static void Destroy(Object o) => DestroyImmediate(o);

        public static void DestroyImmediate(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject go) go.DestroyHierarchy();
            else if (o is Component c) { c.gameObject.components.Remove(c); c.destroyed = true; }
            else o.destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object =>
            Engine.Instantiate(original, parent, instantiateInWorldSpace);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T clone = Engine.Instantiate(original, parent, true);
            Transform t = clone is GameObject g ? g.transform : ((Component)(Object)clone).transform;
            t.position = position;
            t.rotation = rotation;
            return clone;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T o = Activator.CreateInstance<T>();
            Serialization.FillDefaults(o);
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public string tag = "Untagged";

        public GameObject(string name = "GameObject", params Type[] types)
        {
            this.name = name;
            Type transformType = Array.Exists(types, t => t == typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform);
            Attach((Component)Activator.CreateInstance(transformType));
            Engine.AddRoot(this);
            foreach (Type t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        /// <summary>A clone, not yet in the scene.</summary>
        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            Attach((Component)Activator.CreateInstance(transformType));
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>Objects outside the scene (prefabs) get no messages.</summary>
        internal bool InScene { get { Transform t = transform; while (t.parent is not null) t = t.parent; return Engine.IsRoot(t.gameObject); } }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            c.name = name;
            components.Add(c);
        }

        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            // Unity sends OnDisable when an object is deactivated; here deactivating only clears
            // the flag and sends nothing.
            if (active == value) return;
            active = value;
            if (value) Engine.AwakeHierarchy(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) is null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type);
            Serialization.FillDefaults(c);
            Attach(c);
            Engine.AwakeHierarchy(this);
            return c;
        }

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// Unity's parameterless GetComponentInChildren skips inactive objects, but this search
        /// also returns components on inactive objects.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            if (found != null) return found;
            foreach (Transform child in transform.children)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        /// <summary>
        /// Unity's parameterless GetComponentsInChildren leaves out inactive objects, but this
        /// collects from every object in the hierarchy, active or not.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        private void Collect<T>(List<T> list)
        {
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        internal void DestroyHierarchy()
        {
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyHierarchy();
            transform.SetParent(null);
            Engine.RemoveRoot(this);
            destroyed = true;
            foreach (Component c in components) c.destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        internal bool awoken, started;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
