// Stand-in for Unity's UnityEngine.Transform and RectTransform: position and scale only, rotation is identity (headless engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentField;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 m_LocalPosition;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        public virtual Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }

        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.TransformPoint(localPosition); }
            set { localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentField == null ? localScale : Mul(parentField.lossyScale, localScale); }
        }

        /// <summary>
        /// Reading always gives identity and assigned values are dropped, while Unity keeps a real
        /// rotation that position and TransformPoint apply.
        /// </summary>
        public Quaternion rotation { get { return Quaternion.identity; } set { } }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + Mul(localScale, p);
            return parentField == null ? local : parentField.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            return Div((parentField == null ? p : parentField.InverseTransformPoint(p)) - localPosition, localScale);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

        static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

        public Transform parent { get { return parentField; } set { SetParent(value); } }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentField) return;
            bool wasActive = go.activeInHierarchy;
            Vector3 world = position;
            Vector3 lossy = lossyScale;
            parentField?.children.Remove(this);
            parentField = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                localScale = Div(lossy, p == null ? Vector3.one : p.lossyScale);
                position = world;
            }
            (this as RectTransform)?.CheckSize();
            EngineLoop.layoutDirty = true;
            if (wasActive != go.activeInHierarchy) EngineLoop.HierarchyActiveChanged(go, !wasActive);
        }

        public void SetAsLastSibling()
        {
            // A root transform is left where it is, while Unity moves a root object to the end of
            // its scene's root list.
            if (parentField == null) return;
            parentField.children.Remove(this);
            parentField.children.Add(this);
            EngineLoop.layoutDirty = true;
        }
    }

    /// <summary>
    /// A rect's size is sizeDelta plus the anchor span of the parent rect; localPosition is derived from
    /// anchoredPosition and the pivot-weighted anchor point.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_SizeDelta = new Vector2(100f, 100f);
        public Vector2 anchoredPosition;
        float z;
        Vector2 lastSize = new Vector2(100f, 100f);
        [NonSerialized] int notifyDepth;

        internal RectTransform() { }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; CheckSize(); } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; CheckSize(); } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; CheckSize(); } }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        Rect ParentRect { get { return parentField is RectTransform p ? p.rect : new Rect(0f, 0f, 0f, 0f); } }

        static Vector2 Mul(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }

        Vector2 Size { get { return m_SizeDelta + Mul(m_AnchorMax - m_AnchorMin, ParentRect.size); } }

        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorPoint
        {
            get
            {
                Rect p = ParentRect;
                Vector2 min = p.position + Mul(m_AnchorMin, p.size);
                Vector2 max = p.position + Mul(m_AnchorMax, p.size);
                return min + Mul(max - min, pivot);
            }
        }

        public override Vector3 localPosition
        {
            get { Vector2 p = AnchorPoint + anchoredPosition; return new Vector3(p.x, p.y, z); }
            set { anchoredPosition = (Vector2)value - AnchorPoint; z = value.z; }
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            // A null array or one shorter than four throws here, whereas Unity logs an error and
            // returns.
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin));
        }

        internal void InitSize() { lastSize = Size; }

        /// <summary>
        /// Sends OnRectTransformDimensionsChange when the size changed, then checks the children it stretches.
        /// </summary>
        internal void CheckSize()
        {
            Vector2 size = Size;
            if (size == lastSize || notifyDepth > 20) return;
            lastSize = size;
            EngineLoop.layoutDirty = true;
            notifyDepth++;
            if (go != null && go.activeInHierarchy)
                foreach (Component c in go.components.ToArray())
                    if (c is Behaviour b && b.live) EngineLoop.SendMessage(b, "OnRectTransformDimensionsChange");
            foreach (Transform child in children.ToArray())
                (child as RectTransform)?.CheckSize();
            notifyDepth--;
        }
    }

    /// <summary>
    /// World units are screen pixels, so the camera changes nothing.
    /// </summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
        {
            Vector3 scale = rect.lossyScale;
            Vector2 local;
            return scale.x != 0f && scale.y != 0f && ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }
    }
}
