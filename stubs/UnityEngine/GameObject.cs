// Part of a plain stand-in of the Unity engine for running the game's scripts here.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene, active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool scene)
        {
            this.name = name;
            Attach(transform = new Transform());
            if (inScene = scene)
                EngineHost.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => active;
        Transform Up => transform.parentT;
        public bool activeInHierarchy => active && (Up is null || Up.gameObject.activeInHierarchy);
        internal bool Live => inScene && !destroyed && !dying && active && (Up is null || Up.gameObject.Live);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (active != value)
            {
                active = value;
                SyncTree();
            }
        }

        internal void SyncTree()
        {
            foreach (var c in components.ToArray())
                c.Sync();
            foreach (var t in transform.children.ToArray())
                t.gameObject.SyncTree();
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) is null)
                    AddComponent(r.m_Type0);
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            c.Sync();
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<GameObject>();
            EngineHost.Collect(list, this);
            return list.Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; !(t is null); t = t.parentT)
            {
                if (t.gameObject.GetComponent(typeof(T)) is T c)
                    return c;
            }
            return default;
        }

        /// <summary>
        /// A message with no receiver passes silently here, while Unity by default logs an error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.OfType<MonoBehaviour>().ToArray())
                EngineHost.Call(c, methodName, value);
        }

        /// <summary>
        /// A name containing "/" is matched whole here, while Unity reads it as a path through
        /// parents.
        /// </summary>
        public static GameObject Find(string name) => EngineHost.All().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        /// <summary>
        /// Any tag string is accepted; an undefined tag gives null here, where Unity throws.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineHost.All().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }
}
