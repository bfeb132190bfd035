// Stand-in for Unity's player loop, not Unity's code: the host steps frames (physics, Start, Update,
// coroutines, Invoke, LateUpdate, then the end-of-frame destroys, with OnDestroy, and scene load); Awake
// runs when an object is first active; Instantiate clones an object tree with its serialized fields, as
// Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float wait;
            internal int frame;
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Action> later = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int frame;

        public static void PressKey(KeyCode key) => Input.keysDown.Add(key);

        public static void Step(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Action[] calls = later.ToArray();
            later.Clear();
            foreach (Action call in calls)
                call();
            // Physics moves once per frame by the whole scaled delta and FixedUpdate is never
            // called, unlike Unity, which steps physics at a fixed interval and calls FixedUpdate
            // before each step.
            Physics2D.Simulate(Time.deltaTime);
            List<MonoBehaviour> live = objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.awoken).ToList();
            foreach (MonoBehaviour b in live)
                if (!b.started && Runs(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b))
                    Call(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !Runs(c.owner))
                    coroutines.Remove(c);
                else if (c.frame < frame && (c.wait -= c.realtime ? Time.unscaledDeltaTime : Time.deltaTime) <= 0)
                    Guard(c.owner, "coroutine", c.Next);
            }
            foreach (Timer t in timers.ToArray())
            {
                if (t.owner.gone)
                    timers.Remove(t);
                else if (t.frame < frame && Runs(t.owner) && (t.wait -= Time.deltaTime) <= 0)
                {
                    timers.Remove(t);
                    Call(t.owner, t.method);
                }
            }
            foreach (MonoBehaviour b in live)
                if (b.started && Runs(b))
                    Call(b, "LateUpdate");
            Input.keysDown.Clear();
            foreach (Object o in destroyQueue.ToArray())
                Kill(o);
            destroyQueue.Clear();
            if (SceneManager.pending != null)
                LoadScene();
        }

        static bool Runs(MonoBehaviour b) => !b.gone && !b.gameObject.pendingDestroy && b.gameObject.activeInHierarchy;

        static void LoadScene()
        {
            string sceneName = SceneManager.pending;
            SceneManager.pending = null;
            foreach (GameObject o in objects.ToArray())
                if (!o.transform.root.gameObject.kept)
                    Kill(o);
            building = true;
            SceneManager.sceneBuilder(sceneName);
            building = false;
            foreach (GameObject o in objects.ToArray())
                Awaken(o);
            SceneManager.activeScene = new Scene { name = sceneName };
            SceneManager.SceneLoaded(SceneManager.activeScene);
        }

        static void Kill(Object o)
        {
            o.destroyed = true;
            // A destroyed component is only detached and gets no OnDestroy call, unlike Unity,
            // which calls OnDestroy on a destroyed MonoBehaviour that had awoken.
            if (o is Component c)
                c.gameObject.components.Remove(c);
            if (o is GameObject go)
            {
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => b.awoken).ToArray())
                    Call(b, "OnDestroy");
                objects.Remove(go);
                go.transform.parentT?.children.Remove(go.transform);
                foreach (Transform child in go.transform.children.ToArray())
                    Kill(child.gameObject);
            }
        }

        internal static void Awaken(GameObject go)
        {
            if (building || !go.activeInHierarchy)
                return;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken)
                {
                    b.awoken = true;
                    // Only Awake runs here; OnEnable and OnDisable are never called, unlike Unity,
                    // which calls OnEnable after Awake and when an object is activated again.
                    Call(b, "Awake");
                }
            foreach (Transform child in go.transform.children.ToArray())
                Awaken(child.gameObject);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(Fields).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        static bool Call(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Method(b.GetType(), name);
            if (m == null)
                return false;
            ParameterInfo[] parameters = m.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { Convert(arg, parameters[0].ParameterType) };
            Guard(b, name, () => m.Invoke(b, args));
            return true;
        }

        /// <summary>
        /// A string argument is converted to the receiver's parameter type, so a text number
        /// reaches a float parameter; Unity passes the value unchanged.
        /// </summary>
        static object Convert(object value, Type type) =>
            value is string s && type != typeof(string) && type != typeof(object) ? System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture) : value;

        static void Guard(MonoBehaviour b, string name, Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException t ? t.InnerException : e;
                Debug.LogError(b.GetType().Name + "." + name + ": " + cause);
            }
        }

        /// <summary>
        /// Messages reach behaviours on inactive objects too, unlike Unity, which sends none to
        /// inactive objects.
        /// </summary>
        internal static void SendMessage(GameObject go, string name, object value, bool requireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                received |= Call(b, name, value);
            if (!received && requireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Clone((original as GameObject) ?? ((Component)(Object)original).gameObject, map);
            clone.name += "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            clone.transform.SetParent(parent, false);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation.Value;
            }
            Awaken(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { layer = source.layer, active = source.active };
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if ((f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute)) : f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType))
                        yield return f;
        }

        /// <summary>
        /// Any struct field is copied, while Unity copies only structs marked Serializable and its
        /// own value types.
        /// </summary>
        static bool Serializable(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t)
            || (t.IsArray && Serializable(t.GetElementType()))
            || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]))
            || (t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly == typeof(Object).Assembly);

        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(type))
                f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Copy(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(list.GetType());
                foreach (object item in list)
                    copy.Add(Copy(item, map));
                return copy;
            }
            if (value != null && value.GetType().IsClass && !(value is string))
            {
                Type t = value.GetType();
                object copy = t.GetConstructor(Fields, Type.EmptyTypes) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(value, copy, t, map);
                return copy;
            }
            return value;
        }

        internal static void Prepare(Component component)
        {
            foreach (FieldInfo f in SerializedFields(component.GetType()))
                if (f.GetValue(component) == null && f.FieldType.IsGenericType)
                    f.SetValue(component, Activator.CreateInstance(f.FieldType));
        }
    }
}
