// Stand-in for Unity's engine: Object (identity, Instantiate, Destroy, Find) and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.go != null ? c.go.name : m_Name;
            set { if (this is Component c && c.go != null) c.go.name = value; else m_Name = value; }
        }

        // As Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Clone(original, parent, worldPositionStays);

        // Done at the end of the frame (OnDisable, then OnDestroy).
        public static void Destroy(Object obj)
        {
            if (obj && !World.destroyQueue.Contains(obj)) World.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform.parent != null)
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
            else go.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }

        // Components (enabled or not) of active GameObjects, in hierarchy order.
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (GameObject go in World.Active())
            {
                if (go is T g) list.Add(g);
                foreach (Component c in go.components) if (c is T t) list.Add(t);
            }
            return list.ToArray();
        }

        static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)World.New(so.GetType());
                World.CopyFields(so, copy, null, 0);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only GameObjects, components and ScriptableObjects can be cloned in this stub; for
            // any other engine object, such as a material or mesh, this throws
            // NotSupportedException, whereas Unity's Instantiate copies it.
            if (source == null) throw new NotSupportedException("Instantiate of " + original.GetType().Name);

            // Build the whole copy first, then its fields, and only then its messages.
            var map = new Dictionary<Object, Object>();
            Transform root = CloneTree(source.transform, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c && !(c is Transform)) World.CopyFields(c, pair.Value, map, 0);
            root.gameObject.name = source.name + "(Clone)";
            if (parent == null || worldPositionStays)
            {
                root.localPosition = source.transform.position;
                root.localRotation = source.transform.rotation;
            }
            if (parent != null) root.SetParent(parent, worldPositionStays);
            World.RefreshTree(root);
            return map[original];
        }

        static Transform CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject from = source.gameObject;
            var go = new GameObject(from.name, source is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            {
                tag = from.tag, layer = from.layer, activeSelfFlag = from.activeSelf
            };
            Transform t = go.transform;
            if (parent != null) t.Link(parent);
            t.localPosition = source.localPosition;
            t.localRotation = source.localRotation;
            t.localScale = source.localScale;
            if (source is RectTransform rs) ((RectTransform)t).sizeDelta = rs.sizeDelta;
            map[from] = go;
            map[source] = t;
            foreach (Component c in from.components)
            {
                if (c is Transform) continue;
                var copy = (Component)World.New(c.GetType());
                go.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabledFlag = b.enabledFlag;
                map[c] = copy;
            }
            foreach (Transform child in source.children) CloneTree(child, t, map);
            return t;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)World.New(type);
            so.name = "";
            World.Fill(so, 0);
            World.Send(so, "Awake");
            World.Send(so, "OnEnable");
            return so;
        }
    }
}
