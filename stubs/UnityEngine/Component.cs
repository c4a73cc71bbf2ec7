// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (headless engine stand-in).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public bool CompareTag(string tag) { return go.CompareTag(tag); }
        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessage(methodName, value, options);
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            go.SendMessageUpwards(methodName, value, options);
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool enabledField = true;
        /// <summary>
        /// Awake has run; live: OnEnable has run and OnDisable not since; started: Start has run.
        /// </summary>
        [NonSerialized] internal bool awoken, live, started;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (value) EngineLoop.Activate(this);
                else EngineLoop.Disable(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Coroutine.running)
                if (co.owner == this && co.routine == routine) co.done = true;
        }

        public void StopAllCoroutines() { Coroutine.StopAll(this); }

        public void Invoke(string methodName, float time) { Invocation.Add(this, methodName, time); }

        public void CancelInvoke() { Invocation.Cancel(this, null); }

        public void CancelInvoke(string methodName) { Invocation.Cancel(this, methodName); }

        public bool IsInvoking() { return Invocation.Pending(this, null); }

        public bool IsInvoking(string methodName) { return Invocation.Pending(this, methodName); }
    }
}

namespace UnityEngine
{
    /// <summary>
    /// AddComponent adds the required components first.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { types = new[] { requiredComponent, requiredComponent2 }; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { types = new[] { requiredComponent, requiredComponent2, requiredComponent3 }; }
    }

    /// <summary>
    /// Instantiate copies a private field marked with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
