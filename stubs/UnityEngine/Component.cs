// Stand-in for Unity's UnityEngine.Component, Behaviour and MonoBehaviour (headless engine stand-in).
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        /// <summary>
        /// Still gives the object after the component is destroyed, where Unity throws a
        /// MissingReferenceException.
        /// </summary>
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return go.GetComponentInParent<T>(includeInactive); }
        public T[] GetComponentsInParent<T>() { return go.GetComponentsInParent<T>(); }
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

        public void StopAllCoroutines() { Coroutine.StopAll(this); }

        public void Invoke(string methodName, float time) { Invocation.Add(this, methodName, time); }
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

        /// <summary>
        /// Only the one-type constructor exists here; Unity's attribute also takes two or three
        /// types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { types = new[] { requiredComponent }; }
    }

    /// <summary>
    /// Instantiate copies a private field marked with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
