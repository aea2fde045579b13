// Stand-in for Unity's engine: GameObject (components, activation, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool keep; // DontDestroyOnLoad

        /// <summary>
        /// Any string is taken as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// No range check here, unlike Unity, which accepts only layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.Exists(components ?? Type.EmptyTypes, t => typeof(RectTransform).IsAssignableFrom(t));
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            World.roots.Add(transform);
            foreach (Type t in components ?? Type.EmptyTypes)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy =>
            activeSelfFlag && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores SetActive in this stub, unlike Unity, which
            // throws MissingReferenceException when a destroyed object is used.
            if (activeSelfFlag == value || destroyed) return;
            activeSelfFlag = value;
            World.RefreshTree(transform);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            World.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // [RequireComponent]: the required types are read from the attribute's Type fields.
            foreach (object attribute in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (FieldInfo f in attribute.GetType().GetFields())
                    if (f.FieldType == typeof(Type) && f.GetValue(attribute) is Type required && GetComponent(required) == null)
                        AddComponent(required);
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (typeof(RectTransform).IsAssignableFrom(type) && !(transform is RectTransform)) UseRectTransform();
                return transform;
            }
            var c = (Component)World.New(type);
            Attach(c);
            World.Fill(c, 0);
            World.Refresh(c);
            return c;
        }

        // The Transform becomes a RectTransform, keeping its place, children and local values.
        void UseRectTransform()
        {
            Transform old = transform;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.go = this;
            rt.parentT = old.parentT;
            List<Transform> siblings = old.parentT is null ? World.roots : old.parentT.children;
            siblings[siblings.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (Transform child in rt.children) child.parentT = rt;
            components[components.IndexOf(old)] = rt;
            World.components[World.components.IndexOf(old)] = rt;
            old.destroyed = true;
            transform = rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        // Calls the method on every enabled behaviour of an active object (no receiver is not an error here).
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || (c is Behaviour b && !b.enabled)) continue;
                MethodInfo m = World.FindMethod(c.GetType(), methodName);
                if (m != null) World.Call(c, m, value);
            }
        }
    }
}
