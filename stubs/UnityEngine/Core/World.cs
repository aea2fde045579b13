// Stand-in for Unity's engine: the loaded objects, message dispatch, lifecycle, serialized fields and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class World
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Component> components = new List<Component>(); // creation order
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static bool building; // a scene builder runs: no message until it returns
        internal static bool inFrame;
        internal static int frame;
        static double fixedTime;

        // Active GameObjects in hierarchy order.
        internal static IEnumerable<GameObject> Active()
        {
            foreach (Transform root in roots.ToArray())
                foreach (GameObject go in Active(root)) yield return go;
        }

        static IEnumerable<GameObject> Active(Transform t)
        {
            if (!t.gameObject.activeSelf || t.destroyed) yield break;
            yield return t.gameObject;
            foreach (Transform child in t.children.ToArray())
                foreach (GameObject go in Active(child)) yield return go;
        }

        // ---- Messages: found whatever their access; the most derived declaration wins.
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) { found = m; break; }
            return methods[(type, name)] = found;
        }

        // An exception in a message is logged and the frame goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object arg = null)
        {
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException.ToString()); }
            catch (ArgumentException e) { Debug.LogError(m.Name + ": " + e.Message); }
            return null;
        }

        internal static void Send(object target, string message)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null || m.GetParameters().Length != 0) return;
            if (Call(target, m) is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        // ---- Lifecycle: Awake once when first active; OnEnable / OnDisable as the component goes live or not.
        internal static void Refresh(Component c)
        {
            if (c.destroyed) return;
            bool active = c.go.activeInHierarchy;
            if (!active && c is MonoBehaviour mb) Coroutines.Stop(r => ReferenceEquals(r.owner, mb));
            if (building) return;
            if (active && !c.awoken) { c.awoken = true; Send(c, "Awake"); }
            bool live = !c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabledFlag);
            if (live && !c.live) { c.live = true; Send(c, "OnEnable"); }
            else if (!live && c.live) { c.live = false; Send(c, "OnDisable"); }
        }

        internal static void RefreshTree(Transform t)
        {
            foreach (Component c in t.gameObject.components.ToArray()) Refresh(c);
            foreach (Transform child in t.children.ToArray()) RefreshTree(child);
        }

        internal static void RefreshAll()
        {
            foreach (Component c in components.ToArray()) Refresh(c);
        }

        internal static void FlushDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] queue = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            var all = new List<Component>();
            if (o is GameObject go) Collect(go.transform, all);
            else if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
            else if (o is Component comp) all.Add(comp);
            foreach (Component c in all) if (c.live) { c.live = false; Send(c, "OnDisable"); }
            foreach (Component c in all) if (c.awoken) Send(c, "OnDestroy");
            if (o is GameObject g)
            {
                Transform t = g.transform;
                if (t.parentT is null) roots.Remove(t); else t.parentT.children.Remove(t);
                MarkDestroyed(t);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
            foreach (Component c in all) if (c is MonoBehaviour mb) Coroutines.Stop(r => ReferenceEquals(r.owner, mb));
            components.RemoveAll(c => c.destroyed);
        }

        static void Collect(Transform t, List<Component> all)
        {
            all.AddRange(t.gameObject.components);
            foreach (Transform child in t.children) Collect(child, all);
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components) c.destroyed = true;
            foreach (Transform child in t.children) MarkDestroyed(child);
        }

        // Everything goes at once, without messages.
        internal static void Clear()
        {
            foreach (Transform root in roots) MarkDestroyed(root);
            roots.Clear();
            components.Clear();
            destroyQueue.Clear();
            building = inFrame = false;
            frame = 0;
            fixedTime = 0;
        }

        // ---- The frame (order fixed by the contract).
        internal static void Frame(Action duringUpdate)
        {
            frame++;
            inFrame = true;
            try
            {
                // Each frame advances time by exactly one sixtieth of a second, however long the
                // frame really took, while Unity uses the measured time since the previous frame;
                // so the timing here is fixed from run to run.
                Time.Advance(1f / 60f);
                foreach (Component c in components.ToArray())
                    if (c.live && !c.started && !c.destroyed) { c.started = true; Send(c, "Start"); }
                fixedTime += Time.deltaTime;
                while (fixedTime >= Time.fixedDeltaTime - 1e-6 && Time.fixedDeltaTime > 0f)
                {
                    fixedTime -= Time.fixedDeltaTime;
                    Time.inFixedStep = true;
                    Each("FixedUpdate");
                    Physics2D.Step(Time.fixedDeltaTime);
                    Time.inFixedStep = false;
                }
                Each("Update");
                duringUpdate?.Invoke();
                Coroutines.Resume(false);
                Coroutines.RunInvokes();
                Each("LateUpdate");
                Coroutines.Resume(true);
                SceneManagement.SceneManager.LoadRequested();
                FlushDestroys();
            }
            finally { inFrame = false; Time.inFixedStep = false; }
        }

        static void Each(string message)
        {
            // FixedUpdate, Update and LateUpdate reach components in the order of the components
            // list here; Unity leaves this order undefined unless a script execution order is set.
            foreach (Component c in components.ToArray())
                if (c.live && c.started && !c.destroyed) Send(c, message);
        }

        // ---- Serialized fields: public or [SerializeField] instance fields, not [NonSerialized], not readonly.
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        /// <summary>
        /// Nested [Serializable] classes are filled and copied only down to this depth here, while
        /// Unity's serializer allows ten levels of nesting.
        /// </summary>
        const int MaxDepth = 7;

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Storable(f.FieldType))
                        list.Add(f);
            return serialized[type] = list.ToArray();
        }

        // A type whose values Unity keeps in a serialized field.
        static bool Storable(Type t)
        {
            // Jagged arrays and lists of lists pass this check here, though Unity does not
            // serialize such nested collections directly.
            if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
            if (IsList(t)) return Storable(t.GetGenericArguments()[0]);
            // Every value type counts here, including custom structs without [Serializable], which
            // Unity does not serialize.
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsDataClass(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        // A [Serializable] class of the game or the engine (not a UnityEngine.Object, not a .NET collection).
        static bool IsDataClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        // As a component loaded from a scene: no null array, List<>, string or [Serializable] class.
        internal static void Fill(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (IsList(t)) value = Activator.CreateInstance(t);
                    else if (IsDataClass(t) && depth < MaxDepth) value = New(t);
                    else continue;
                    f.SetValue(target, value);
                }
                if (IsDataClass(t) && depth < MaxDepth) Fill(value, depth + 1);
            }
        }

        // Copies the serialized fields; references to objects of the copied hierarchy go to their copies.
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static object Copy(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out Object copy) ? copy : o;
                case string _: return value;
                case Array a:
                    Array array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map, depth), i);
                    return array;
                case IList l when IsList(value.GetType()):
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) list.Add(Copy(item, map, depth));
                    return list;
            }
            if (!IsDataClass(value.GetType()) || depth >= MaxDepth) return value;
            object instance = New(value.GetType());
            CopyFields(value, instance, map, depth + 1);
            return instance;
        }
    }
}
