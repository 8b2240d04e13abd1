// Part of a plain stand-in of the Unity engine for running the game's scripts here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static double now;
        internal static long frame;
        static string dataPath = Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME") is string x && x != "" ? x
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share"), "unity-standin", "player");

        public static string DataPath { get => dataPath; set { dataPath = value; PlayerPrefs.Unload(); } }
        public static bool HasQuit { get; internal set; }
        public static GameObject[] RootObjects() => roots.ToArray();
        public static void PressKey(KeyCode key) => Input.pendingKeys.Add(key);

        public static void Touch(Vector3 position)
        {
            Input.mousePosition = position;
            Input.pendingDown = true;
        }

        public static void Run(float seconds)
        {
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            for (int i = (int)Math.Ceiling(seconds / dt - 1e-4); i > 0 && !HasQuit; i--)
                RunFrame(dt);
        }

        public static void RunFrame(float deltaTime)
        {
            if (HasQuit)
                return;
            frame++;
            now += Time.deltaTime = deltaTime;
            Input.Frame(true);
            var behaviours = All().SelectMany(g => g.components).OfType<MonoBehaviour>().ToArray();
            foreach (var b in behaviours.Where(b => b.running && !b.started))
            {
                b.started = true;
                // A Start declared as IEnumerator is called, but its result is dropped, so it
                // stops at its first yield, unlike Unity, which runs it as a coroutine.
                Call(b, "Start");
            }
            // Only Start, Update and LateUpdate are sent each frame; Unity also sends FixedUpdate
            // and physics callbacks, which never arrive here.
            Send(behaviours, "Update");
            foreach (var i in invokes.Where(i => i.at <= now + 1e-5).OrderBy(i => i.at).ToArray())
            {
                if (invokes.Remove(i) && i.owner)
                    Call(i.owner, i.method);
            }
            var pending = coroutines.ToList();
            List<Coroutine> due;
            do
            {
                pending.ForEach(c => c.done |= !c.owner.gameObject.Live);
                due = pending.Where(c => !c.done && c.Ready()).ToList();
                due.ForEach(c => { pending.Remove(c); c.Step(); });
            }
            while (due.Count > 0);
            coroutines.RemoveAll(c => c.done);
            Send(behaviours, "LateUpdate");
            for (; destroyQueue.Count > 0; destroyQueue.RemoveAt(0))
                Kill(destroyQueue[0]);
            Input.Frame(false);
        }

        public static void ClearScene()
        {
            All().ForEach(g => g.components.Append<Object>(g).ToList().ForEach(o => o.destroyed = true));
            roots.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            invokes.Clear();
            Input.pendingKeys.Clear();
            Input.pendingDown = Input.pendingUp = HasQuit = false;
            Input.mousePosition = Vector3.zero;
            Input.Frame(false);
            now = Time.deltaTime = 0;
            Application.Reset();
            AudioListener.volume = 1;
        }

        static void Send(MonoBehaviour[] behaviours, string message)
        {
            foreach (var b in behaviours.Where(b => b.running && b.started))
                Call(b, message);
        }

        static void Kill(Object o)
        {
            if (o is null || o.destroyed || o is Transform)
                return;
            o.dying = true;
            var tree = new List<GameObject>();
            if (o is GameObject g)
            {
                g.SyncTree();
                Collect(tree, g);
                if (g.transform.parentT?.children.Remove(g.transform) != true)
                    roots.Remove(g);
            }
            var all = tree.SelectMany(x => x.components).Append(o as Component).Where(x => !(x is null)).ToArray();
            (o as Component)?.Sync();
            foreach (var m in all.OfType<MonoBehaviour>().Where(m => m.awoken))
                Call(m, "OnDestroy");
            (o as Component)?.gameObject.components.Remove((Component)o);
            tree.ForEach(x => x.destroyed = true);
            Array.ForEach(all, x => x.destroyed = true);
            o.destroyed = true;
        }

        internal static List<GameObject> All()
        {
            var list = new List<GameObject>();
            roots.ForEach(r => Collect(list, r));
            return list;
        }

        internal static void Collect(List<GameObject> list, GameObject g)
        {
            list.Add(g);
            g.transform.children.ForEach(t => Collect(list, t.gameObject));
        }

        internal static object Call(object target, string name, object arg = null)
        {
            var type = target.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                }
                methods[(type, name)] = m;
            }
            try
            {
                return m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
                return null;
            }
        }
    }
}
