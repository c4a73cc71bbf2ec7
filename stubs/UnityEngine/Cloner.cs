// Stand-in for Unity's Object.Instantiate: clones a hierarchy and copies serialized fields, re-pointing references into the clone (headless engine stand-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;
        static readonly object Skip = new object();
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original)
        {
            if (ReferenceEquals(original, null) || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                map[original] = copy;
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone = CloneTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            clone.name = source.name + "(Clone)";
            clone.activeSelfField = source.activeSelfField;
            if (clone.activeInHierarchy) EngineLoop.HierarchyActiveChanged(clone, true);
            return map[original];
        }

        /// <summary>
        /// Builds the object tree with new components, inactive at the root so that nothing runs yet.
        /// </summary>
        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            clone.activeSelfField = parent != null && source.activeSelfField;
            clone.tag = source.tag;
            clone.transform.parentField = parent;
            parent?.children.Add(clone.transform);
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.Attach(copy);
                if (c is Behaviour b) ((Behaviour)copy).enabledField = b.enabledField;
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, clone.transform, map);
            return clone;
        }

        /// <summary>
        /// The fields Unity serializes: a script's public or [SerializeField] ones, not readonly; all the engine's own.
        /// </summary>
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] fields;
            if (fieldCache.TryGetValue(type, out fields)) return fields;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (t.Assembly == engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))))
                        list.Add(f);
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in Fields(source.GetType()))
            {
                object v = Copy(f.GetValue(source), f.DeclaringType.Assembly == engine, map, depth);
                if (v != Skip) f.SetValue(target, v);
            }
        }

        /// <summary>
        /// Scripts' fields are copied as Unity serializes them; the engine's own fields are all copied.
        /// </summary>
        static object Copy(object v, bool engineField, Dictionary<Object, Object> map, int depth)
        {
            // A null field stays null here and a struct is returned whole, so Object references
            // inside it keep pointing at the original; Unity gives a null [Serializable] class
            // field a new instance, copies only [Serializable] structs, and re-points the
            // references inside them.
            if (v == null || v is string || v is ValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (v is UnityEventBase ev) return ev.Clone(target => target is Object t && map.TryGetValue(t, out Object m) ? m : target);
            if (depth > 7) return Skip;
            // Arrays of arrays and lists of lists are copied here, which Unity's serializer does
            // not do.
            if (v is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Element(array.GetValue(i), map, depth), i);
                return copy;
            }
            Type type = v.GetType();
            if (v is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Element(item, map, depth));
                return copy;
            }
            // The value's runtime type is copied, so a derived instance stays derived and an
            // interface-typed field holding a [Serializable] object is copied too; Unity, without
            // [SerializeReference], serializes by the field's declared type and leaves
            // interface-typed fields alone.
            if (IsPlain(type))
            {
                object copy = HasDefaultCtor(type) ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            if (!engineField) return Skip;
            if (v is IDictionary dict)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = Element(e.Value, map, depth);
                return copy;
            }
            return v;
        }

        /// <summary>
        /// Gives null serialized fields of a new script the values Unity's serializer gives them: "", empty arrays and
        /// lists, new events and [Serializable] objects.
        /// </summary>
        internal static void InitSerialized(object target, int depth = 0)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                if (f.DeclaringType.Assembly == engine || f.GetValue(target) != null || typeof(Object).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(target, string.Empty);
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (depth < 3 && !t.IsAbstract
                    && (IsPlain(t) || typeof(IList).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)) && HasDefaultCtor(t))
                {
                    object value = Activator.CreateInstance(t, true);
                    InitSerialized(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>
        /// A [Serializable] class that Unity serializes field by field: not a delegate, not one of System's.
        /// </summary>
        static bool IsPlain(Type t)
        {
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? string.Empty).StartsWith("System");
        }

        static bool HasDefaultCtor(Type t) { return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null; }

        static object Element(object item, Dictionary<Object, Object> map, int depth)
        {
            object v = Copy(item, true, map, depth + 1);
            return v == Skip ? item : v;
        }
    }
}
