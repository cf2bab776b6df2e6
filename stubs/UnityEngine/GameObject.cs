// Stand-in for Unity's UnityEngine.GameObject (the engine can't be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        internal bool isPrefab;
        internal bool active = true;

        public GameObject(string name) : this(name, typeof(Transform)) { }

        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, t => t == typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform))
        {
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t))
                    AddComponent(t);
        }

        private GameObject(string name, Type transformType)
        {
            this.name = name;
            var t = (Transform)Activator.CreateInstance(transformType, true);
            t.go = this;
            components.Add(t);
            transform = t;
            Engine.gameObjects.Add(this);
        }

        internal static GameObject Create(string name, bool rect) => new GameObject(name, rect ? typeof(RectTransform) : typeof(Transform));

        public Transform transform { get; private set; }

        public GameObject gameObject => this;

        public bool activeSelf => active;

        /// <summary>False in prefabs: their components run no lifecycle.</summary>
        public bool activeInHierarchy => ActiveChain && !transform.root.go.isPrefab;

        /// <summary>Active here and in every parent; prefabs count as active for component searches.</summary>
        internal bool ActiveChain => active && !destroyed && (transform.parent == null || transform.parent.go.ActiveChain);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            var was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Required components first; serializable fields instanced; Awake/OnEnable at once when active.</summary>
        public Component AddComponent(Type type)
        {
            // Only m_Type0 of each RequireComponent is added in this stub, while Unity also adds
            // the second and third types the attribute can name.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            if (type == typeof(RectTransform))
            {
                if (transform is not RectTransform)
                    transform.ReplaceWith(new RectTransform());
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            Serializer.Instance(c);
            if (activeInHierarchy)
                Engine.Activate(this, c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        internal void SetTransform(Transform t)
        {
            components[components.IndexOf(transform)] = t;
            t.go = this;
            transform = t;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>This object first, then its children depth first in sibling order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || ActiveChain)
                Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.active)
                return;
            foreach (var c in go.components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            foreach (var child in go.transform.children)
                Collect(child.go, includeInactive, list);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            var all = GetComponentsInParent<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (var t = transform; t != null; t = t.parent)
                if (includeInactive || t.go.ActiveChain)
                    foreach (var c in t.go.components)
                        if (c is T x && !c.destroyed)
                            list.Add(x);
            return list.ToArray();
        }
    }
}
