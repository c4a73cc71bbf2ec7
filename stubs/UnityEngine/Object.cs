// Stand-in for Unity's UnityEngine.Object: names, Unity equality (a destroyed object equals null), Instantiate and Destroy (headless engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        [NonSerialized] internal int instanceId = ++nextId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName = string.Empty;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }

        public override int GetHashCode() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal Object ShallowCopy()
        {
            var copy = (Object)MemberwiseClone();
            copy.instanceId = ++nextId;
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original); }

        /// <summary>
        /// Takes effect at the end of the frame, or of the first frame after the delay.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (!IsNull(obj)) EngineLoop.ScheduleDestroy(obj, t);
        }

        /// <summary>
        /// Keeps a root object (and all below it) when a scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.keptOnLoad = true;
        }

        /// <summary>
        /// Active objects and the components on them.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in GameObject.all)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) found.Add(t);
                foreach (Component c in go.components)
                    if (c is T tc) found.Add(tc);
            }
            return found.ToArray();
        }
    }
}
