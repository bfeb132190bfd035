// Stand-in for Unity's object model (Object, GameObject, Component, MonoBehaviour, ScriptableObject),
// not Unity's code: written from this project's calls. Destroy takes effect at the end of the frame,
// and a destroyed object compares equal to null and converts to false, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }
        internal virtual bool gone => destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.gone, bNull = b is null || b.gone;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => EngineLoop.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            EngineLoop.Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            EngineLoop.Instantiate(original, position, rotation, parent);

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                go.pendingDestroy = true;
            EngineLoop.destroyQueue.Add(obj);
        }

        /// <summary>
        /// Given a child object, this keeps its whole root, where Unity only warns that the call
        /// works on root objects.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as GameObject) ?? ((Component)target).gameObject).transform.root.gameObject.kept = true;

        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array, unlike
        /// Unity.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            EngineLoop.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept, pendingDestroy;
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineLoop.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !gone && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            EngineLoop.Awaken(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            EngineLoop.Prepare(component);
            components.Add(component);
            EngineLoop.Awaken(this);
            return component;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => EngineLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value = null) => EngineLoop.SendMessage(this, methodName, value, true);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool gone => destroyed || gameObject.gone;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t is not null; t = t.parentT)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>
        /// Inactive children are included, unlike Unity, whose call without includeInactive skips
        /// them.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            found.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
            foreach (Transform child in t.children)
                Collect(child, found);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) =>
            EngineLoop.timers.Add(new EngineLoop.Timer { owner = this, method = methodName, wait = time, frame = EngineLoop.frame });

        /// <summary>
        /// It starts even on an inactive object, which Unity refuses with an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this, routine = routine };
            coroutine.Next();
            EngineLoop.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// No Awake or OnEnable runs on the new object, unlike Unity.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => Activator.CreateInstance<T>();
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
        internal bool realtime, done;
        internal int frame;

        internal void Next()
        {
            frame = EngineLoop.frame;
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            realtime = routine.Current is WaitForSecondsRealtime;
            // Any other yielded value, such as another coroutine, waits one frame, unlike Unity,
            // which waits for a yielded coroutine to finish.
            wait = routine.Current is WaitForSeconds w ? w.seconds : routine.Current is WaitForSecondsRealtime r ? r.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }
}
