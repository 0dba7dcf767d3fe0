// Stand-in for the engine's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        // Destroys at once: a GameObject with its children and components, or one component.
        public static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Unity delays destroying an object until after the current Update loop, so it still
            // compares non-null until then; this stub destroys it at once.
            if (obj is GameObject go) EngineLoop.DestroyGameObject(go);
            else if (obj is Transform t)
                Debug.Log("Can't destroy the Transform of '" + t.name + "'; destroy the GameObject instead.");
            else if (obj is Component c) EngineLoop.DestroyComponent(c);
            else obj.destroyed = true;
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Unity's Equals treats a destroyed object as equal to null, as the == operator does; this
        /// stub compares references only.
        /// </summary>
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        public override string ToString()
        {
            // Unity puts the type's full name in the parentheses, such as UnityEngine.GameObject;
            // this stub uses the short name.
            return name + " (" + GetType().Name + ")";
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, Type.EmptyTypes)
        {
        }

        // With typeof(RectTransform) among the types the object's transform is a RectTransform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            EngineLoop.objects.Add(this);
            foreach (Type type in components)
            {
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            }
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (!t.gameObject.active) return false;
                }
                return true;
            }
        }

        // Activating runs Awake (first time) and OnEnable down the hierarchy at once; deactivating
        // runs OnDisable and stops the coroutines of the object and its children.
        public void SetActive(bool value)
        {
            if (destroyed || active == value) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineLoop.Activate(this);
            else if (was && !now) EngineLoop.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found) return found;
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T found) list.Add(found);
            }
            return list.ToArray();
        }

        // Depth first, this object first; inactive objects only when includeInactive.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> into)
        {
            foreach (Component c in go.components)
            {
                if (c is T found) into.Add(found);
            }
            foreach (Transform child in go.transform.children)
            {
                if (includeInactive || child.gameObject.active) Collect(child.gameObject, includeInactive, into);
            }
        }

        // Awake and OnEnable of a new script on an active object wait for the start of the next frame.
        public T AddComponent<T>() where T : Component, new()
        {
            return (T)AddComponent(typeof(T));
        }

        Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (c is Collider collider) EngineLoop.colliders.Add(collider);
            if (c is MonoBehaviour mb)
            {
                EngineLoop.behaviours.Add(mb);
                // Unity runs Awake and OnEnable inside AddComponent on an active object; this stub
                // only queues the script for the next frame.
                if (activeInHierarchy) EngineLoop.pending.Add(mb);
            }
            return c;
        }

        // The first active live object with that name, in creation order.
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.objects)
            {
                if (go.name == name && go.activeInHierarchy) return go;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                EnabledChanged();
            }
        }

        internal virtual void EnabledChanged()
        {
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;     // Awake has run
        internal bool onEnabled;  // OnEnable has run and OnDisable not since
        internal bool started;    // Start has run

        internal override void EnabledChanged()
        {
            if (destroyed) return;
            if (enabled && awoken && !onEnabled && gameObject.activeInHierarchy)
            {
                onEnabled = true;
                EngineLoop.Send(this, Messages.For(GetType()).OnEnable);
            }
            else if (!enabled && onEnabled)
            {
                onEnabled = false;
                EngineLoop.Send(this, Messages.For(GetType()).OnDisable);
            }
        }

        // Runs the routine at once up to its first yield; it then resumes in later frames.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new ArgumentNullException(nameof(routine));
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(co);
            EngineLoop.Advance(co);
            return co;
        }
    }

    public class ScriptableObject : Object
    {
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }
}
