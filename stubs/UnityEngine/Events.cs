// Stand-in for Unity's UnityEngine.Events: UnityEvent, UnityEvent<T> and UnityAction (headless engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Listeners are kept only as runtime delegates in one list; Unity also has persistent
    /// listeners set in the Inspector, which this stub lacks, and Clone is its own hook for
    /// Instantiate.
    /// </summary>
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>
        /// A copy for Instantiate: listeners whose target is re-pointed get a new delegate on the new target.
        /// </summary>
        internal UnityEventBase Clone(Func<object, object> remap)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate d in listeners)
            {
                object target = remap(d.Target);
                copy.listeners.Add(target == d.Target ? d : Delegate.CreateDelegate(d.GetType(), target, d.Method));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void Invoke()
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }

        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (Delegate d in listeners.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
