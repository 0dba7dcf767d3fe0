// Stand-in for the engine's player loop and Time (UnityEngine): the frame order, script messages, coroutines, the trigger pass, plus the host hooks Frame and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    // The script messages of one class, looked up once by name, walking up from the most derived
    // class (private ones too); the first match wins.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Type[] none = Type.EmptyTypes;
        static readonly Type[] colliderArg = { typeof(Collider) };

        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter;

        public static Messages For(Type type)
        {
            Messages m;
            if (!cache.TryGetValue(type, out m))
            {
                m = new Messages
                {
                    Awake = Find(type, "Awake", none),
                    OnEnable = Find(type, "OnEnable", none),
                    Start = Find(type, "Start", none),
                    Update = Find(type, "Update", none),
                    LateUpdate = Find(type, "LateUpdate", none),
                    OnDisable = Find(type, "OnDisable", none),
                    OnDestroy = Find(type, "OnDestroy", none),
                    OnTriggerEnter = Find(type, "OnTriggerEnter", colliderArg),
                };
                cache[type] = m;
            }
            return m;
        }

        static MethodInfo Find(Type type, string name, Type[] args)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, flags, null, args, null);
                if (m != null) return m;
            }
            return null;
        }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<long> touching = new HashSet<long>();
        static HashSet<long> touchingNow = new HashSet<long>();
        static readonly List<int> enterPairs = new List<int>();
        static int frame;
        static double clock;

        // One frame: time, pending Awake/OnEnable, Start, triggers, Update, coroutines, tweens,
        // LateUpdate, then the frame's key-downs are cleared.
        public static void Frame(float deltaTime)
        {
            frame++;
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)clock;
            Input.BeginFrame();

            RunPending();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && Runs(mb))
                {
                    mb.started = true;
                    object result = Send(mb, Messages.For(mb.GetType()).Start);
                    if (result is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }

            TriggerPass();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb)) Send(mb, Messages.For(mb.GetType()).Update);
            }

            CoroutinePass();

            DG.Tweening.DOTween.Step(deltaTime);

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started && Runs(mb)) Send(mb, Messages.For(mb.GetType()).LateUpdate);
            }

            Input.EndFrame();
        }

        // Forgets the whole scene (no messages are sent), tweens, pools and Resources
        // registrations, and sets the clock back to 0.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            pending.Clear();
            colliders.Clear();
            coroutines.Clear();
            touching.Clear();
            touchingNow.Clear();
            frame = 0;
            clock = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Input.Clear();
            Resources.Clear();
            DG.Tweening.DOTween.Clear();
            PathologicalGames.PoolManager.Clear();
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        // Calls a message; exceptions from the script come out unwrapped.
        internal static object Send(MonoBehaviour mb, MethodInfo message, params object[] args)
        {
            if (message == null) return null;
            return message.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
        }

        static void RunPending()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour[] batch = pending.ToArray();
                pending.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (!mb.destroyed && mb.gameObject.activeInHierarchy) Wake(mb);
                }
            }
        }

        static void Wake(MonoBehaviour mb)
        {
            Messages m = Messages.For(mb.GetType());
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, m.Awake);
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Send(mb, m.OnEnable);
            }
        }

        // The object has just become active in hierarchy: Awake (first time) and OnEnable for each
        // script, this object first, then its active children.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is MonoBehaviour mb && !mb.destroyed) Wake(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (child.gameObject.activeSelf) Activate(child.gameObject);
            }
        }

        // The object has just become inactive in hierarchy: OnDisable and coroutines stopped,
        // for it and its children.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed) Disable(mb);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
        }

        // Stops the script's coroutines and sends OnDisable if it was enabled.
        static void Disable(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Send(mb, Messages.For(mb.GetType()).OnDisable);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go);
            Transform parent = go.transform.parent;
            if (!ReferenceEquals(parent, null)) parent.children.Remove(go.transform);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToArray()) Forget(c);
            go.components.Clear();
            objects.Remove(go);
            go.destroyed = true;
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb) Disable(mb);
            Forget(c);
            c.gameObject.components.Remove(c);
        }

        // Sends OnDestroy (to scripts that woke) and drops the component from the loop's lists.
        static void Forget(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                if (mb.awoken) Send(mb, Messages.For(mb.GetType()).OnDestroy);
                behaviours.Remove(mb);
            }
            if (c is Collider collider) colliders.Remove(collider);
            c.destroyed = true;
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine co in coroutines)
            {
                if (ReferenceEquals(co.owner, mb)) co.done = true;
            }
        }

        // Steps a routine to its next yield and notes when it resumes: next frame, or once the
        // WaitForSeconds time has passed.
        internal static void Advance(Coroutine co)
        {
            bool more = co.routine.MoveNext();
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                return;
            }
            co.resumeFrame = frame + 1;
            co.resumeTime = co.routine.Current is WaitForSeconds wait ? clock + wait.seconds : 0;
        }

        static void CoroutinePass()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                // A tiny allowance keeps float steps (e.g. 5 x 0.02 s) from missing a wait by a frame.
                if (frame >= co.resumeFrame && clock >= co.resumeTime - 1e-6) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
        }

        // Pairs of enabled colliders on active objects, at least one a trigger, that overlap now but
        // did not in the last pass: each trigger's scripts get OnTriggerEnter(the other collider).
        // As in the engine, a pair counts only where a moving body (here a CharacterController, with
        // the colliders of its children) meets something other than itself.
        static void TriggerPass()
        {
            Collider[] cs = colliders.ToArray();
            int n = cs.Length;
            var live = new bool[n];
            var min = new Vector3[n];
            var max = new Vector3[n];
            var body = new CharacterController[n];
            for (int i = 0; i < n; i++)
            {
                live[i] = cs[i].IsLive;
                for (Transform t = cs[i].transform; t != null && live[i] && body[i] == null; t = t.parent)
                    body[i] = t.gameObject.GetComponent<CharacterController>();
                if (live[i])
                {
                    Bounds b = cs[i].bounds;
                    min[i] = b.min;
                    max[i] = b.max;
                }
            }

            touchingNow.Clear();
            enterPairs.Clear();
            for (int i = 0; i < n; i++)
            {
                if (!live[i]) continue;
                Collider a = cs[i];
                Vector3 amin = min[i], amax = max[i];
                for (int j = i + 1; j < n; j++)
                {
                    if (!live[j]) continue;
                    Collider b = cs[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(body[i], body[j])) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (amin.x > max[j].x || amax.x < min[j].x ||
                        amin.y > max[j].y || amax.y < min[j].y ||
                        amin.z > max[j].z || amax.z < min[j].z) continue;
                    long key = Key(a, b);
                    touchingNow.Add(key);
                    if (!touching.Contains(key))
                    {
                        enterPairs.Add(i);
                        enterPairs.Add(j);
                    }
                }
            }
            HashSet<long> swap = touching;
            touching = touchingNow;
            touchingNow = swap;

            int[] pairs = enterPairs.ToArray();
            for (int k = 0; k < pairs.Length; k += 2)
            {
                Collider a = cs[pairs[k]], b = cs[pairs[k + 1]];
                // An earlier message may have switched one of them off.
                if (!a.IsLive || !b.IsLive)
                {
                    touching.Remove(Key(a, b));
                    continue;
                }
                if (a.isTrigger) SendTrigger(a, b);
                if (b.isTrigger && a.IsLive && b.IsLive) SendTrigger(b, a);
            }
        }

        static long Key(Collider a, Collider b)
        {
            int lo = Math.Min(a.id, b.id), hi = Math.Max(a.id, b.id);
            return ((long)lo << 32) | (uint)hi;
        }

        static void SendTrigger(Collider trigger, Collider other)
        {
            foreach (Component c in trigger.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Send(mb, Messages.For(mb.GetType()).OnTriggerEnter, other);
                }
            }
        }
    }
}
