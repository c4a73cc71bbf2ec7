// Stand-in for Unity's UnityEngine.UI: graphics, Button, Toggle, ScrollRect, GridLayoutGroup, Shadow, layout and GraphicRaycaster; nothing is drawn (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
        [NonSerialized] CanvasRenderer m_CanvasRenderer;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public CanvasRenderer canvasRenderer { get { return m_CanvasRenderer ?? (m_CanvasRenderer = new CanvasRenderer()); } }

        /// <summary>
        /// The ignoreTimeScale argument is ignored, whereas Unity lets the fade run on unscaled
        /// time.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { canvasRenderer.CrossFade(alpha, duration); }

        /// <summary>
        /// False when a CanvasGroup above blocks raycasts.
        /// </summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            return !GetComponentsInParent<CanvasGroup>().Any(group => group.enabled && !group.blocksRaycasts);
        }

        /// <summary>
        /// The active and enabled graphics under a canvas, in draw order.
        /// </summary>
        internal static List<Graphic> InCanvas(Canvas canvas)
        {
            return canvas.GetComponentsInChildren<Graphic>().Where(g => g.enabled).ToList();
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Shadow : UIBehaviour
    {
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Button : UIBehaviour, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            // There is no interactable flag, so an active button always fires on a left click;
            // Unity also requires the button to be interactable.
            if (eventData.button == PointerEventData.InputButton.Left && IsActive()) onClick.Invoke();
        }
    }

    public class Toggle : UIBehaviour, IPointerClickHandler
    {
        public Graphic graphic;
        bool m_IsOn = true;

        /// <summary>
        /// The graphic (the check mark) shows while on.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                // There is no onValueChanged event and no toggle group here, and the check mark's
                // alpha changes at once; Unity notifies listeners and can fade the mark.
                if (m_IsOn == value) return;
                m_IsOn = value;
                OnEnable();
            }
        }

        void OnEnable()
        {
            if (graphic != null) graphic.canvasRenderer.SetAlpha(m_IsOn ? 1f : 0f);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive()) isOn = !isOn;
        }
    }

    /// <summary>
    /// Dragging moves the content by the pointer's way; the normalized position places the content in the scroll rect.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        [NonSerialized] bool dragging;
        [NonSerialized] Vector2 pointerStart, contentStart;

        RectTransform View { get { return (RectTransform)transform; } }

        public float horizontalNormalizedPosition
        {
            get
            {
                float min, width;
                ContentBounds(out min, out width);
                Rect view = View.rect;
                float hidden = width - view.width;
                if (hidden <= 0.001f) return view.xMin > min ? 1f : 0f;
                return (view.xMin - min) / hidden;
            }
            set
            {
                float min, width;
                ContentBounds(out min, out width);
                Rect view = View.rect;
                float offset = view.xMin - value * (width - view.width) - min;
                content.anchoredPosition = content.anchoredPosition + new Vector2(offset, 0f);
            }
        }

        /// <summary>
        /// The content's left edge and width in the scroll rect's space.
        /// </summary>
        void ContentBounds(out float min, out float width)
        {
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            Vector3 a = View.InverseTransformPoint(corners[0]), b = View.InverseTransformPoint(corners[2]);
            min = Math.Min(a.x, b.x);
            width = Math.Abs(b.x - a.x);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(View, eventData.position, eventData.pressEventCamera, out pointerStart);
            contentStart = content.anchoredPosition;
            dragging = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (!dragging || !IsActive()) return;
            Vector2 pointer;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(View, eventData.position, eventData.pressEventCamera, out pointer);
            // The content follows the pointer exactly, with no clamping, elasticity or inertia,
            // unlike Unity's ScrollRect, which by default pulls the content back inside its
            // bounds.
            Vector2 position = contentStart + pointer - pointerStart;
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            content.anchoredPosition = position;
        }

        public void OnEndDrag(PointerEventData eventData) { dragging = false; }
    }

    public interface ILayoutController
    {
        void SetLayoutHorizontal();
        void SetLayoutVertical();
    }

    public interface ILayoutSelfController : ILayoutController
    {
    }

    /// <summary>
    /// Places the active children in cells, row by row from the upper left, the block aligned by childAlignment.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class GridLayoutGroup : UIBehaviour, ILayoutController
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        Vector2 m_CellSize = new Vector2(100f, 100f);
        Vector2 m_Spacing;
        Constraint m_Constraint;
        int m_ConstraintCount = 2;
        TextAnchor m_ChildAlignment;

        public Vector2 cellSize { get { return m_CellSize; } set { m_CellSize = value; EngineLoop.layoutDirty = true; } }
        public Vector2 spacing { get { return m_Spacing; } set { m_Spacing = value; EngineLoop.layoutDirty = true; } }
        public Constraint constraint { get { return m_Constraint; } set { m_Constraint = value; EngineLoop.layoutDirty = true; } }
        public int constraintCount { get { return m_ConstraintCount; } set { m_ConstraintCount = Math.Max(1, value); EngineLoop.layoutDirty = true; } }
        public TextAnchor childAlignment { get { return m_ChildAlignment; } set { m_ChildAlignment = value; EngineLoop.layoutDirty = true; } }

        /// <summary>
        /// There is no padding, start corner or start axis here; Unity offers all three.
        /// </summary>
        public void SetLayoutHorizontal()
        {
            var rt = (RectTransform)transform;
            List<RectTransform> items = rt.children.OfType<RectTransform>().Where(c => c.gameObject.activeSelf).ToList();
            int n = items.Count;
            if (n == 0) return;
            Rect r = rt.rect;
            int cols = m_Constraint == Constraint.FixedColumnCount ? m_ConstraintCount
                : m_Constraint == Constraint.FixedRowCount ? (n + m_ConstraintCount - 1) / m_ConstraintCount
                : (int)Math.Floor((r.width + m_Spacing.x + 0.001f) / (m_CellSize.x + m_Spacing.x));
            cols = Math.Max(1, Math.Min(cols, n));
            int rows = (n + cols - 1) / cols;
            if (m_Constraint == Constraint.FixedRowCount) rows = Math.Min(rows, m_ConstraintCount);
            var block = new Vector2(cols * m_CellSize.x + (cols - 1) * m_Spacing.x, rows * m_CellSize.y + (rows - 1) * m_Spacing.y);
            float x0 = (r.width - block.x) * ((int)m_ChildAlignment % 3) * 0.5f;
            float y0 = (r.height - block.y) * ((int)m_ChildAlignment / 3) * 0.5f;
            for (int i = 0; i < n; i++)
            {
                RectTransform item = items[i];
                item.anchorMin = item.anchorMax = new Vector2(0f, 1f);
                item.sizeDelta = m_CellSize;
                item.anchoredPosition = new Vector2(
                    x0 + (i % cols) * (m_CellSize.x + m_Spacing.x) + item.pivot.x * m_CellSize.x,
                    -(y0 + (i / cols) * (m_CellSize.y + m_Spacing.y) + (1f - item.pivot.y) * m_CellSize.y));
            }
        }

        public void SetLayoutVertical() { }
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// The layout is rebuilt at the end of the frame.
        /// </summary>
        public static void MarkLayoutForRebuild(RectTransform rect) { EngineLoop.layoutDirty = true; }

        /// <summary>
        /// Runs every live layout controller, parents before children: horizontal, then vertical.
        /// </summary>
        internal static void RebuildAll()
        {
            // Every controller is run whatever rect was marked, unlike Unity, which rebuilds only
            // the layout root above the marked rect.
            List<ILayoutController> controllers = EngineLoop.behaviours
                .Where(b => b.live && b is ILayoutController)
                .OrderBy(b => Depth(b.transform)).Cast<ILayoutController>().ToList();
            foreach (ILayoutController c in controllers) Run(c.SetLayoutHorizontal);
            foreach (ILayoutController c in controllers) Run(c.SetLayoutVertical);
        }

        static int Depth(Transform t) { return t.parent == null ? 0 : 1 + Depth(t.parent); }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>
    /// Hits the canvas's active graphics with raycastTarget under the point, topmost first.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : UIBehaviour
    {
        public virtual Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                // A world-space canvas with no camera gives null here, where Unity falls back to
                // Camera.main.
                return canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            }
        }

        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            Camera camera = eventCamera;
            List<Graphic> graphics = Graphic.InCanvas(canvas);
            for (int i = graphics.Count - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !RectTransformUtility.RectangleContainsScreenPoint(g.rectTransform, eventData.position, camera)
                    || !g.Raycast(eventData.position, camera)) continue;
                // Only these three fields are filled; Unity also sets depth, distance, sorting
                // order and index, which the EventSystem uses to sort hits.
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject, module = this, screenPosition = eventData.position
                });
            }
        }
    }
}
