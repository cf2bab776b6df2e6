// Stand-in for Unity's engine core: lifecycle messages, activation, destruction, the serializer and Instantiate (the engine can't be had here).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> assets = new List<ScriptableObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> pendingDestroy = new List<(Object, double)>();
        private static readonly HashSet<Object> dying = new HashSet<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a lifecycle method by name (any access, base classes included); an IEnumerator result runs as a coroutine.</summary>
        internal static void Send(Object target, string message)
        {
            var type = target.GetType();
            if (!messages.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(type, message)] = m;
            }
            if (m == null)
                return;
            object result;
            try
            {
                result = m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                // The exception leaves Send with its own stack trace, so a throwing Awake or
                // Update also stops the caller, such as the rest of Frame's loop. Unity logs the
                // exception and goes on to the next behaviour.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            // Here any message that returns IEnumerator becomes a coroutine, Awake, Update and
            // LateUpdate included. Unity runs Start this way but does not let Awake, Update or
            // LateUpdate be coroutines.
            if (result is IEnumerator routine && target is MonoBehaviour mb)
                mb.StartCoroutine(routine);
        }

        internal static IEnumerable<Component> Live(Type type, bool includeInactive)
        {
            foreach (var go in gameObjects.ToArray())
                if (includeInactive || go.activeInHierarchy)
                    foreach (var c in go.components.ToArray())
                        if (type.IsInstanceOfType(c) && !c.destroyed)
                            yield return c;
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            var now = go.activeInHierarchy;
            if (was == now)
                return;
            if (now)
                Activate(go, null);
            else
                Deactivate(go);
        }

        /// <summary>
        /// Fields the host set are completed and OnAfterDeserialize runs first for every component beneath go, inactive
        /// ones included, as a scene load does; then Awake and OnEnable component by component for the active ones.
        /// </summary>
        internal static void Activate(GameObject go, Component only)
        {
            var list = new List<Component>();
            var all = new List<GameObject>();
            if (only != null)
                list.Add(only);
            else
            {
                CollectActive(go, list);
                CollectAll(go, all);
            }
            foreach (var c in only != null ? list : all.SelectMany(g => g.components).ToList())
            {
                if (c.deserialized)
                    continue;
                c.deserialized = true;
                Serializer.Instance(c);
                Serializer.AfterDeserialize(c);
            }
            foreach (var c in list)
            {
                if (c is not MonoBehaviour mb || mb.destroyed || !mb.go.activeInHierarchy)
                    continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Send(mb, "Awake");
                }
                if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.go.activeInHierarchy)
                {
                    mb.onEnableCalled = true;
                    Send(mb, "OnEnable");
                }
            }
        }

        private static void CollectActive(GameObject go, List<Component> list)
        {
            if (!go.activeInHierarchy)
                return;
            list.AddRange(go.components);
            foreach (var child in go.transform.children.ToArray())
                CollectActive(child.go, list);
        }

        /// <summary>OnDisable and coroutine stop for the hierarchy that was active.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb)
                    Disable(mb);
            foreach (var child in go.transform.children.ToArray())
                if (child.go.activeSelf)
                    Deactivate(child.go);
        }

        private static void Disable(MonoBehaviour mb)
        {
            mb.StopAllCoroutines();
            if (!mb.onEnableCalled)
                return;
            mb.onEnableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.awoken || !mb.go.activeInHierarchy)
                return;
            if (mb.enabled && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Send(mb, "OnEnable");
            }
            else if (!mb.enabled && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Send(mb, "OnDisable");
            }
        }

        internal static ScriptableObject NewAsset(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serializer.Instance(so);
            assets.Add(so);
            return so;
        }

        /// <summary>OnAfterDeserialize, Awake and OnEnable, as asset loading does.</summary>
        internal static void LoadAsset(ScriptableObject so)
        {
            if (!so.awoken)
            {
                so.awoken = true;
                Serializer.AfterDeserialize(so);
                Send(so, "Awake");
            }
            if (!so.onEnableCalled && !so.destroyed)
            {
                so.onEnableCalled = true;
                Send(so, "OnEnable");
            }
        }

        /// <summary>OnDisable, then OnDestroy (children included), then the object is null.</summary>
        internal static void DestroyNow(Object obj)
        {
            // A Transform is skipped silently here. Unity also refuses to destroy one, but it logs
            // an error that says to destroy the GameObject instead.
            if (obj is null || obj.destroyed || obj is Transform || !dying.Add(obj))
                return;
            try
            {
                switch (obj)
                {
                    case GameObject go:
                        if (go.activeInHierarchy)
                            Deactivate(go);
                        var all = new List<GameObject>();
                        CollectAll(go, all);
                        foreach (var g in all)
                            foreach (var c in g.components.ToArray())
                                if (c is MonoBehaviour mb)
                                {
                                    mb.StopAllCoroutines();
                                    if (mb.awoken)
                                        Send(mb, "OnDestroy");
                                }
                        go.transform.Detach();
                        foreach (var g in all)
                        {
                            foreach (var c in g.components)
                                c.destroyed = true;
                            g.destroyed = true;
                            gameObjects.Remove(g);
                        }
                        break;
                    case Component c:
                        if (c is MonoBehaviour m)
                        {
                            Disable(m);
                            if (m.awoken)
                                Send(m, "OnDestroy");
                        }
                        c.destroyed = true;
                        c.go.components.Remove(c);
                        break;
                    case ScriptableObject so:
                        if (so.onEnableCalled)
                        {
                            so.onEnableCalled = false;
                            Send(so, "OnDisable");
                        }
                        if (so.awoken)
                            Send(so, "OnDestroy");
                        so.destroyed = true;
                        assets.Remove(so);
                        break;
                    default:
                        obj.destroyed = true;
                        break;
                }
            }
            finally
            {
                dying.Remove(obj);
            }
        }

        private static void CollectAll(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.children)
                CollectAll(child.go, list);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var c in Live(typeof(MonoBehaviour), false))
                list.Add((MonoBehaviour)c);
            return list;
        }

        /// <summary>Start, Update, coroutines, LateUpdate, then pending destroys.</summary>
        internal static void Frame(float deltaTime)
        {
            Time.frameCount++;
            // The frame time is not first clamped to Time.maximumDeltaTime as Unity does, so a
            // long step such as 2 s at timeScale 1 gives a deltaTime of 2 here.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.scaledTime += Time.deltaTime;
            Time.realTime += deltaTime;
            Input.NextFrame();
            SceneManagement.SceneManager.Progress();
            foreach (var mb in Behaviours())
                if (!mb.started && mb.onEnableCalled && !mb.destroyed)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var mb in Behaviours())
                if (mb.started && mb.onEnableCalled && !mb.destroyed)
                    Send(mb, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && !c.owner.destroyed && c.Ready)
                    c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var mb in Behaviours())
                if (mb.started && mb.onEnableCalled && !mb.destroyed)
                    Send(mb, "LateUpdate");
            foreach (var p in pendingDestroy.ToArray())
                if (p.time <= Time.scaledTime)
                {
                    pendingDestroy.Remove(p);
                    DestroyNow(p.obj);
                }
        }
    }

    /// <summary>What Unity's serializer does to fields: public or [SerializeField], not [NonSerialized] nor readonly.</summary>
    internal static class Serializer
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list))
                return list;
            list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)))
                        continue;
                    var marked = f.IsDefined(typeof(SerializeField)) || f.IsDefined(typeof(SerializeReference));
                    if (!f.IsPublic && !marked)
                        continue;
                    // A delegate is kept (by reference) only where a stand-in marks it [SerializeField].
                    if (f.IsDefined(typeof(SerializeReference)) || IsSerializable(f.FieldType) || marked && typeof(Delegate).IsAssignableFrom(f.FieldType))
                        list.Add(f);
                }
            fieldCache[type] = list;
            return list;
        }

        private static bool IsSerializable(Type t)
        {
            // Any struct passes here, while Unity serializes only its built-in structs (such as
            // Vector3) and structs marked [Serializable]. Other struct fields stay at their
            // defaults in Unity but are kept, copied and written to JSON here.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || typeof(Object).IsAssignableFrom(t))
                return true;
            // A list or array of lists or arrays passes here, since only the element type is
            // checked. Unity serializes no nested containers, so a List<int[]> field, for example,
            // is dropped there.
            if (t.IsArray)
                return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
            if (IsList(t))
                return IsSerializable(t.GetGenericArguments()[0]);
            return IsSerializableClass(t);
        }

        private static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        private static bool IsSerializableClass(Type t)
            => t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.Assembly != typeof(object).Assembly;

        internal static object New(Type t)
            => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);

        /// <summary>Null serializable class fields get new instances; null lists, arrays and strings become empty.</summary>
        internal static void Instance(object obj, int depth = 0)
        {
            if (depth > MaxDepth)
                return;
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.IsDefined(typeof(SerializeReference)))
                    continue;
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (t == typeof(string))
                {
                    if (v == null)
                        f.SetValue(obj, "");
                }
                else if (t.IsArray)
                {
                    if (v == null)
                        f.SetValue(obj, Array.CreateInstance(t.GetElementType(), 0));
                    else if (IsSerializableClass(t.GetElementType()))
                        foreach (var e in (Array)v)
                            if (e != null)
                                Instance(e, depth + 1);
                }
                else if (IsList(t))
                {
                    if (v == null)
                        f.SetValue(obj, Activator.CreateInstance(t));
                    else if (IsSerializableClass(t.GetGenericArguments()[0]))
                        foreach (var e in (IList)v)
                            if (e != null)
                                Instance(e, depth + 1);
                }
                else if (IsSerializableClass(t))
                {
                    if (v == null)
                    {
                        v = New(t);
                        f.SetValue(obj, v);
                    }
                    Instance(v, depth + 1);
                }
            }
        }

        /// <summary>OnAfterDeserialize on nested serializable objects, then on obj.</summary>
        internal static void AfterDeserialize(object obj, int depth = 0)
        {
            if (depth > MaxDepth)
                return;
            foreach (var f in Fields(obj.GetType()))
            {
                var v = f.GetValue(obj);
                if (v is IList list && !(v is Object))
                {
                    foreach (var e in list)
                        if (e != null && !(e is Object) && !e.GetType().IsPrimitive && !(e is string))
                            AfterDeserialize(e, depth + 1);
                }
                else if (v != null && !(v is Object) && !(v is string) && !(v is Delegate) && !v.GetType().IsValueType)
                    AfterDeserialize(v, depth + 1);
            }
            if (obj is ISerializationCallbackReceiver r)
                r.OnAfterDeserialize();
        }

        /// <summary>Deep-copies the serialized fields; references to objects in map point at their copies.</summary>
        internal static void Copy(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
        }

        private static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var copy) ? copy : o;
                case string _:
                    return v;
                case Delegate d:
                    // Unity never serializes a plain delegate, so a clone there keeps the field as
                    // its constructor left it. Here the delegate is copied and rebound to the
                    // clone of its target when that target is in map.
                    return d.Target is Object t && map.TryGetValue(t, out var target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (var i = 0; i < a.Length; i++)
                        array.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                    return array;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l)
                        list.Add(CopyValue(e, map, depth));
                    return list;
            }
            if (v.GetType().IsValueType || depth >= MaxDepth)
                return v;
            var n = New(v.GetType());
            Copy(v, n, map, depth + 1);
            return n;
        }
    }

    /// <summary>Object.Instantiate: copies the hierarchy, its components' serialized fields, then activates the copy.</summary>
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original is ScriptableObject so)
            {
                var asset = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                Serializer.Copy(so, asset, new Dictionary<Object, Object> { { so, asset } });
                Serializer.Instance(asset);
                asset.name = so.name + "(Clone)";
                Engine.assets.Add(asset);
                Engine.LoadAsset(asset);
                return asset;
            }
            var src = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform))
                {
                    Serializer.Copy(c, pair.Value, map);
                    Serializer.Instance(pair.Value);
                }
            root.name = src.name + "(Clone)";
            root.active = false;
            var t = root.transform;
            var st = src.transform;
            if (position.HasValue)
            {
                if (parent != null)
                    t.AttachTo(parent);
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            else if (parent == null)
            {
                if (st.parent != null)
                {
                    t.position = st.position;
                    t.rotation = st.rotation;
                }
            }
            else if (worldStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
                t.localScale = st.lossyScale;
                t.SetParent(parent, true);
            }
            else
                t.AttachTo(parent);
            root.SetActive(src.activeSelf);
            return map[original];
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = GameObject.Create(src.name, src.transform is RectTransform);
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null)
                go.transform.AttachTo(parent);
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in src.transform.children)
                CloneTree(child.go, go.transform, map);
            return go;
        }
    }
}
