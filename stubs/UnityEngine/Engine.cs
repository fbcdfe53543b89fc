// Stand-in for the Unity engine's internals (not Unity API): the registry of live objects, the lifecycle
// messages sent by reflection, Instantiate's deep clone, Destroy, and the coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int suspended;
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.ToArray().Where(g => !g.destroyed && !g.Root.isAsset);
        }

        internal static IEnumerable<Object> Find(Type type)
        {
            return SceneObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)));
        }

        internal static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        internal static bool Live(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enableCalled && mb.isActiveAndEnabled;
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (!methods.TryGetValue(key, out var found))
            {
                for (var t = type; found == null && t != null && t != typeof(Object); t = t.BaseType)
                {
                    found = t.GetMethods(All).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = found;
            }
            return found;
        }

        internal static void Send(MonoBehaviour mb, string name)
        {
            Invoke(mb, FindMethod(mb.GetType(), name, 0), null);
        }

        internal static void Send(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name, 1);
            if (m != null) Invoke(mb, m, new[] { value });
            else Send(mb, name);
        }

        private static void Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            if (m == null) return;
            try
            {
                m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        // Brings one object and its children in line with their active and enabled state:
        // Awake once when first active, OnEnable/OnDisable on each change, coroutines stopped on deactivation.
        internal static void Sync(GameObject go)
        {
            if (suspended > 0 || go.destroyed || go.Root.isAsset) return;
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                if (b.destroyed) continue;
                var mb = b as MonoBehaviour;
                if (go.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    if (mb != null) Send(mb, "Awake");
                }
                bool on = go.activeInHierarchy && b.enabled && !b.destroyed;
                if (on != b.enableCalled)
                {
                    b.enableCalled = on;
                    if (mb != null) Send(mb, on ? "OnEnable" : "OnDisable");
                }
                if (!go.activeInHierarchy) StopCoroutines(b);
            }
            foreach (var child in go.children.ToArray()) Sync(child);
        }

        internal static void SyncAll()
        {
            foreach (var g in SceneObjects().Where(g => g.parent == null)) Sync(g);
        }

        internal static void Build(Action build)
        {
            suspended++;
            try
            {
                build();
            }
            finally
            {
                suspended--;
            }
            SyncAll();
        }

        internal static void RunStarts()
        {
            foreach (var mb in Behaviours()) Start(mb);
        }

        internal static void Start(MonoBehaviour mb)
        {
            if (mb.startCalled || !Live(mb)) return;
            mb.startCalled = true;
            Send(mb, "Start");
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is Transform t) obj = t.gameObject;
            if (obj is GameObject go)
            {
                var all = go.SelfAndDescendants(true).ToList();
                var behaviours = all.SelectMany(g => g.components.OfType<Behaviour>()).ToList();
                foreach (var b in behaviours) Disable(b);
                foreach (var mb in behaviours.OfType<MonoBehaviour>().Where(b => b.awoken)) Send(mb, "OnDestroy");
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
                go.parent?.children.Remove(go);
                go.parent = null;
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken && b is MonoBehaviour mb) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void Disable(Behaviour b)
        {
            StopCoroutines(b);
            if (!b.enableCalled) return;
            b.enableCalled = false;
            if (b is MonoBehaviour mb) Send(mb, "OnDisable");
        }

        internal static void FlushDestroyed()
        {
            var list = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (var o in list) DestroyNow(o);
        }

        internal static GameObject Clone(GameObject original, Action<Transform> place)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            suspended++;
            try
            {
                clone = CloneTree(original, null, map);
                clone.name = original.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component).ToList()) CopyFields(pair.Key, pair.Value, map);
                place?.Invoke(clone.transform);
            }
            finally
            {
                suspended--;
            }
            Sync(clone);
            return clone;
        }

        private static GameObject CloneTree(GameObject src, GameObject parent, Dictionary<object, object> map)
        {
            var dst = new GameObject(src.name, (Transform)Activator.CreateInstance(src.transform.GetType(), true));
            dst.tag = src.tag;
            dst.isActive = src.isActive;
            map[src] = dst;
            map[src.transform] = dst.transform;
            if (parent != null)
            {
                dst.parent = parent;
                parent.children.Add(dst);
            }
            foreach (var c in src.components.Skip(1).Where(c => !c.destroyed))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = dst;
                dst.components.Add(n);
                map[c] = n;
            }
            foreach (var child in src.children) CloneTree(child, dst, map);
            return dst;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != typeof(Object) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(All))
                {
                    // Copies every instance field not marked NonSerialized, private ones and
                    // property backing fields included, skipping delegates; Unity's Instantiate
                    // copies only serialized fields, so a private field without SerializeField
                    // keeps its default there but is copied here.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        private static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            // A copied UnityEvent starts with no listeners at all; Unity keeps the persistent
            // listeners set in the Inspector and drops only those added with AddListener.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType(), true);
            if (v is Array a)
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(type);
                foreach (var e in (IList)v) n.Add(CopyValue(e, map));
                return n;
            }
            // Any other object, such as an instance of a plain serializable class, is shared
            // between original and clone, where Unity gives the clone its own copy.
            return v;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            Step(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        private static void Step(Coroutine c)
        {
            try
            {
                while (c.stack.Count > 0)
                {
                    var e = c.stack.Peek();
                    if (!e.MoveNext())
                    {
                        c.stack.Pop();
                        continue;
                    }
                    var y = e.Current;
                    c.resumeFrame = Time.frameCount + 1;
                    c.resumeTime = 0;
                    if (y is IEnumerator nested)
                    {
                        c.stack.Push(nested);
                        continue;
                    }
                    if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                    // Null and any other yielded value resume on the next frame; a yielded
                    // Coroutine is not waited on, where Unity resumes only once it has finished.
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            c.done = true;
        }

        internal static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Time.frameCount >= c.resumeFrame && Time.time >= c.resumeTime) Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        private static void StopCoroutines(Behaviour b)
        {
            foreach (var c in coroutines.Where(c => ReferenceEquals(c.owner, b))) c.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal int resumeFrame;
        internal float resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
