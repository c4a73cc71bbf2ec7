// Stand-in for Unity's UnityEngine.EventSystems: pointer input from the host, raycast through the canvases' raycasters and sent to the handlers (headless engine stand-in).
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Host pointer input is queued by PointerInput and replayed by EventSystem.ProcessInput, which
    /// drives one touch-like pointer through Press, Move and Release. Each step raycasts the drawn
    /// canvases, tracks the hovered parent chain for exit events, and finds handlers by walking up
    /// the parents, as ExecuteEvents does. Unlike Unity, EventSystem is a static class rather than
    /// a component with input modules, and no enter, drop, scroll or move events are sent.
    /// </summary>
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    /// <summary>
    /// Has no OnMove(AxisEventData) member, unlike Unity's IMoveHandler, so implementers compile
    /// without one.
    /// </summary>
    public interface IMoveHandler : IEventSystemHandler { }

    /// <summary>
    /// No move events are sent: only a handler's parameter type.
    /// </summary>
    public class AxisEventData
    {
    }

    public class PointerEventData
    {
        public enum InputButton { Left, Right, Middle }

        public Vector2 position;
        public Vector2 pressPosition;
        public InputButton button = InputButton.Left;
        public bool dragging;
        public GameObject pointerPress;
        public GameObject pointerDrag;
        public RaycastResult pointerCurrentRaycast;
        public RaycastResult pointerPressRaycast;

        public Camera pressEventCamera { get { return pointerPressRaycast.module != null ? pointerPressRaycast.module.eventCamera : null; } }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
        /// <summary>
        /// Typed as GraphicRaycaster, where Unity's field is a BaseRaycaster.
        /// </summary>
        public GraphicRaycaster module;
        public Vector2 screenPosition;
    }

    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>
    /// Host: queues pointer events, handled at the start of the next EngineLoop.Step.
    /// </summary>
    public static class PointerInput
    {
        internal static readonly List<KeyValuePair<int, Vector2>> queue = new List<KeyValuePair<int, Vector2>>();

        public static void Down(Vector2 screenPos) { queue.Add(new KeyValuePair<int, Vector2>(0, screenPos)); }
        public static void Move(Vector2 screenPos) { queue.Add(new KeyValuePair<int, Vector2>(1, screenPos)); }
        public static void Up(Vector2 screenPos) { queue.Add(new KeyValuePair<int, Vector2>(2, screenPos)); }
    }

    /// <summary>
    /// One pointer, as a touch: press, drag beyond 10 px, release and click, with ExecuteEvents semantics.
    /// </summary>
    static class EventSystem
    {
        const float DragThreshold = 10f;
        static PointerEventData pointer;
        static List<GameObject> hovered = new List<GameObject>();

        internal static void ProcessInput()
        {
            KeyValuePair<int, Vector2>[] events = PointerInput.queue.ToArray();
            PointerInput.queue.Clear();
            foreach (KeyValuePair<int, Vector2> e in events)
            {
                Input.mousePosition = e.Value;
                if (e.Key == 0) Press(e.Value);
                else if (e.Key == 1) Move(e.Value);
                else Release(e.Value);
            }
        }

        static void Press(Vector2 pos)
        {
            if (pointer != null) Release(pointer.position);
            var data = new PointerEventData { position = pos, pressPosition = pos };
            GameObject over = Raycast(data);
            data.pointerPressRaycast = data.pointerCurrentRaycast;
            GameObject down = Handler<IPointerDownHandler>(over);
            Execute<IPointerDownHandler>(down, h => h.OnPointerDown(data));
            data.pointerPress = down ?? Handler<IPointerClickHandler>(over);
            // Unity sets pointerDrag only from an IDragHandler; the fallback here lets an object
            // with only a begin-drag handler still receive OnBeginDrag.
            data.pointerDrag = Handler<IDragHandler>(over) ?? Handler<IBeginDragHandler>(over);
            pointer = data;
        }

        static void Move(Vector2 pos)
        {
            PointerEventData data = pointer ?? new PointerEventData();
            data.position = pos;
            Raycast(data);
            if (pointer == null || data.pointerDrag == null) return;
            if (!data.dragging && (pos - data.pressPosition).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                Execute<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
                data.dragging = true;
                if (data.pointerPress != data.pointerDrag)
                {
                    Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
                    data.pointerPress = null;
                }
            }
            if (data.dragging) Execute<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
        }

        static void Release(Vector2 pos)
        {
            PointerEventData data = pointer;
            if (data == null) return;
            pointer = null;
            data.position = pos;
            GameObject over = Raycast(data);
            Execute<IPointerUpHandler>(data.pointerPress, h => h.OnPointerUp(data));
            if (!data.dragging && data.pointerPress != null && Handler<IPointerClickHandler>(over) == data.pointerPress)
                Execute<IPointerClickHandler>(data.pointerPress, h => h.OnPointerClick(data));
            if (data.dragging) Execute<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
            data.dragging = false;
            Hover(null, data);
        }

        /// <summary>
        /// Raycasts at the pointer, sends pointer exit to the objects it left, and gives the top hit.
        /// </summary>
        static GameObject Raycast(PointerEventData data)
        {
            List<RaycastResult> results = RaycastAll(data);
            data.pointerCurrentRaycast = results.Count > 0 ? results[0] : default(RaycastResult);
            GameObject over = data.pointerCurrentRaycast.gameObject;
            Hover(over, data);
            return over;
        }

        static void Hover(GameObject over, PointerEventData data)
        {
            var chain = new List<GameObject>();
            for (Transform t = over != null ? over.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            foreach (GameObject left in hovered)
                if (!chain.Contains(left)) Execute<IPointerExitHandler>(left, h => h.OnPointerExit(data));
            hovered = chain;
        }

        /// <summary>
        /// Every active raycaster of the drawn canvases, topmost canvas first.
        /// </summary>
        static List<RaycastResult> RaycastAll(PointerEventData data)
        {
            var results = new List<RaycastResult>();
            List<Canvas> canvases = Canvas.Drawn();
            // Each raycaster appends to one list in canvas order, topmost canvas first, with no
            // sort by priority and depth across raycasters as Unity's RaycastAll does.
            for (int i = canvases.Count - 1; i >= 0; i--)
                foreach (GraphicRaycaster raycaster in canvases[i].GetComponents<GraphicRaycaster>())
                {
                    if (!raycaster.isActiveAndEnabled) continue;
                    try
                    {
                        raycaster.Raycast(data, results);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            return results;
        }

        static List<T> Handlers<T>(GameObject go)
        {
            var list = new List<T>();
            if (go != null && go.activeInHierarchy)
                foreach (Component c in go.components)
                    if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) list.Add(h);
            return list;
        }

        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, Action<T> send)
        {
            foreach (T h in Handlers<T>(go))
            {
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
