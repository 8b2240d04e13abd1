// Part of a plain stand-in of the Unity engine for running the game's scripts here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed, dying;
        [NonSerialized] string objectName = "";

        public virtual string name { get { return objectName; } set { objectName = value; } }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original) => Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position);
        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position);
        public static void Destroy(Object obj) => EngineHost.destroyQueue.Add(obj);
        public static T FindObjectOfType<T>() where T : Object => EngineHost.All().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        static Object Clone(Object original, Vector3? position)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var src = original is Component oc ? oc.gameObject : original as GameObject;
            if (src is null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var root = Copy(src, map, null);
            root.name = src.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component).ToArray())
                CopyFields(pair.Key, pair.Value, map);
            root.transform.localPosition = position ?? root.transform.localPosition;
            var tree = new List<GameObject>();
            EngineHost.Collect(tree, root);
            tree.ForEach(g => g.inScene = true);
            EngineHost.roots.Add(root);
            root.SyncTree();
            return map[original];
        }

        static GameObject Copy(GameObject src, Dictionary<Object, Object> map, Transform parent)
        {
            var go = new GameObject(src.name, false) { tag = src.tag, active = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
                go.Attach((Component)(map[c] = (Object)Activator.CreateInstance(c.GetType(), true)));
            if (!(parent is null))
                go.transform.SetParent(parent, false);
            src.transform.children.ForEach(t => Copy(t.gameObject, map, go.transform));
            return go;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            var t = v?.GetType();
            if (v is Object o)
                return map.TryGetValue(o, out var n) ? n : o;
            if (v is Array a)
            {
                var r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(t);
                foreach (var e in list)
                    l.Add(CopyValue(e, map));
                return l;
            }
            if (t == null || !t.IsClass || !t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace?.StartsWith("System") == true || v is Delegate)
                return v;
            var c = Activator.CreateInstance(t, true);
            CopyFields(v, c, map);
            return c;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = Activator.CreateInstance(typeof(T), true);
            EngineHost.Call(o, "Awake");
            EngineHost.Call(o, "OnEnable");
            return (T)o;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public class AudioClip : Object { }

    public class AsyncOperation
    {
        internal volatile bool done;
        public virtual bool isDone => done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
