// Part of a plain stand-in of the Unity engine for running the game's scripts here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go?.name; set => go.name = value; }
        public bool CompareTag(string tag) => go.CompareTag(tag);
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
        internal virtual void Sync() { }
    }

    public class Transform : Component
    {
        Vector3 localPos, scale = Vector3.one;
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => scale; set => scale = value; }

        /// <summary>
        /// World position is local position plus the parent's, with no rotation or parent scale
        /// applied, unlike Unity's Transform.
        /// </summary>
        public Vector3 position { get => localPos + (parentT?.position ?? Vector3.zero); set => localPos = value - (parentT?.position ?? Vector3.zero); }

        public Transform parent { get => parentT; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            var world = position;
            if (parentT?.children.Remove(this) != true)
                EngineHost.roots.Remove(go);
            parentT = parent;
            parent?.children.Add(this);
            if (parent is null && go.inScene)
                EngineHost.roots.Add(go);
            if (worldPositionStays)
                position = world;
            go.SyncTree();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled { get => isEnabled; set { isEnabled = value; Sync(); } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, running, started;

        bool Live => !dying && !destroyed && !(go is null) && go.Live;

        internal override void Sync()
        {
            if (Live && !awoken && (awoken = true))
                EngineHost.Call(this, "Awake");
            if (Live ? enabled != running : running)
                EngineHost.Call(this, (running = !running) ? "OnEnable" : "OnDisable");
            if (!Live)
                EngineHost.coroutines.ForEach(c => c.done |= c.owner == this);
        }

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, EngineHost.now + time));
        public void CancelInvoke() => EngineHost.invokes.RemoveAll(i => i.owner == this);
        public void CancelInvoke(string methodName) => EngineHost.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
        public Coroutine StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)EngineHost.Call(this, methodName, value));

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            EngineHost.coroutines.Add(c);
            c.Step();
            return c;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal bool done;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Func<bool> Ready;

        internal Coroutine() { }

        internal void Step()
        {
            try
            {
                while (stack.Count > 0 && !done)
                {
                    var top = stack.Peek();
                    if (!top.MoveNext())
                        stack.Pop();
                    else if (top.Current is IEnumerator e)
                        stack.Push(e);
                    else
                    {
                        var w = top.Current;
                        var f = EngineHost.frame;
                        var until = EngineHost.now + ((w as WaitForSeconds)?.seconds ?? 0) - 1e-5;
                        Ready = () => w is AsyncOperation a ? a.isDone : w is Coroutine c ? c.done : w is WaitForSeconds ? EngineHost.now >= until : EngineHost.frame > f;
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            done = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        /// <summary>
        /// Fixed at 16:9 unless set, while Unity derives it from the screen or target size.
        /// </summary>
        public float aspect { get; set; } = 16 / 9f;
        public static Camera main => EngineHost.All().Where(g => g.activeInHierarchy && g.CompareTag("MainCamera")).SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1;
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only marks the source as playing; no sound is made and isPlaying never turns false,
        /// unlike Unity, where it clears when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
        public bool IsName(string name) => state != null && (state == name || name.EndsWith("." + state));
    }

    public class Animator : Behaviour
    {
        AnimatorStateInfo info;
        public void Play(string stateName) => Play(stateName, -1, 0);
        /// <summary>
        /// Only records the state name and time; normalizedTime never advances, while Unity's
        /// Animator plays the state forward.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime) => info = new AnimatorStateInfo { state = stateName, normalizedTime = normalizedTime };
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => info;
    }

    /// <summary>
    /// No physics runs: velocity and gravityScale are only stored, so bodies never move on their
    /// own as in Unity.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float gravityScale { get; set; } = 1;
    }

    public class Collider2D : Behaviour { }

    public class Collision2D
    {
        public Collision2D(Collider2D collider) { this.collider = collider; }
        public Collider2D collider { get; }
        public GameObject gameObject => collider?.gameObject;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }
}
