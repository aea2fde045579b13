// Stand-in for Unity's engine: Component, Behaviour and MonoBehaviour (coroutines and Invoke).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started; // live: OnEnable sent and OnDisable not yet

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }

        public T GetComponent<T>() => go.GetComponent<T>();

        /// <summary>
        /// Unlike Unity, which by default skips components on inactive objects, this stub returns
        /// the first match on the object or any parent, active or not.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        // Sends OnEnable / OnDisable when the change matters (object active).
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag == value) return; enabledFlag = value; World.Refresh(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        // Runs a method of this behaviour (any access) that returns IEnumerator; StopCoroutine(name) stops it.
        public Coroutine StartCoroutine(string methodName, object value)
        {
            if (!Coroutines.CanStart(this)) return null;
            MethodInfo m = World.FindMethod(GetType(), methodName);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Coroutines.Stop(c => ReferenceEquals(c.owner, this) && c.name == methodName);

        public void Invoke(string methodName, float time) => Coroutines.invokes.Add(new Invocation(this, methodName, time, 0f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Coroutines.invokes.Add(new Invocation(this, methodName, time, repeatRate));
        public void CancelInvoke() => Coroutines.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public void CancelInvoke(string methodName) => Coroutines.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
    }
}
