// Stand-in for Unity's UnityEngine.GameObject (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each object keeps its components in a list with the Transform first, because transform reads
    /// index 0, and the static finds scan a creation-order list of every object. AddComponent first
    /// adds the RequireComponent types. For a transform type it returns the existing Transform or a
    /// newly swapped-in RectTransform; for any other type it attaches the new component and hands
    /// it to EngineLoop to activate. An object counts as active in the hierarchy only while it and
    /// all its parents have activeSelf set and it is not destroyed.
    /// </summary>
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Every live object, in creation order.
        /// </summary>
        internal static readonly List<GameObject> all = new List<GameObject>();

        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true;
        [NonSerialized] internal bool keptOnLoad;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            this.components.Add(t);
            all.Add(this);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.activeSelfField) return false;
                return !destroyed;
            }
        }

        [Obsolete("GameObject.active is obsolete. Use GameObject.SetActive(), GameObject.activeSelf or GameObject.activeInHierarchy.")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            EngineLoop.layoutDirty = true;
            if (was != activeInHierarchy) EngineLoop.HierarchyActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type required in rc.types)
                    if (required != null && GetComponent(required) == null) AddComponent(required);
            if (type == typeof(RectTransform)) return UseRectTransform();
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Cloner.InitSerialized(c);
            Attach(c);
            EngineLoop.Activate(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Behaviour b) EngineLoop.behaviours.Add(b);
        }

        /// <summary>
        /// Replaces the plain Transform by a RectTransform, as Unity does when a UI component is added.
        /// </summary>
        RectTransform UseRectTransform()
        {
            if (transform is RectTransform rt) return rt;
            Transform old = transform;
            rt = new RectTransform { go = this, localScale = old.localScale };
            components[0] = rt;
            rt.parentField = old.parentField;
            if (old.parentField != null) old.parentField.children[old.parentField.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children)
            {
                child.parentField = rt;
                rt.children.Add(child);
            }
            rt.localPosition = old.localPosition;
            rt.InitSize();
            old.destroyed = true;
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (Component c in components)
                if (c is T t) found.Add(t);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            if (activeInHierarchy) Collect(transform, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            foreach (Component c in t.go.components)
                if (c is T tc) found.Add(tc);
            foreach (Transform child in t.children)
                if (child.go.activeSelfField) Collect(child, found);
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>()
        {
            var found = new List<T>();
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in all)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>
        /// An undefined tag just gives an empty array here, whereas Unity throws a UnityException
        /// for a tag not defined in its tag manager.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return all.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Send(methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Has no value or SendMessageOptions parameters, unlike Unity's overloads, so each object
        /// up the parent chain is called with no argument.
        /// </summary>
        public void SendMessageUpwards(string methodName)
        {
            bool received = false;
            for (Transform t = transform; t != null; t = t.parent)
                received |= t.gameObject.Send(methodName, null);
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>
        /// Calls the method on every script of this active object; a string value is converted to the parameter type.
        /// </summary>
        bool Send(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = c is MonoBehaviour ? EngineLoop.FindMessage(c.GetType(), methodName, true) : null;
                if (m == null) continue;
                received = true;
                ParameterInfo[] ps = m.GetParameters();
                try
                {
                    object arg = value;
                    if (ps.Length == 1 && value is string s && ps[0].ParameterType != typeof(string))
                        arg = Convert.ChangeType(s, ps[0].ParameterType, CultureInfo.InvariantCulture);
                    EngineLoop.Invoke(m, c, ps.Length == 0 ? null : new[] { arg });
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return received;
        }
    }
}
