/*
 * Lets the player drag a puzzle piece in world space across its canvas unless the piece is already
 * home. Drag start records where in the piece it was grabbed, turns off raycast blocking and
 * notifies PuzzlePart. During the drag that grab offset eases to zero over a second, sliding the
 * pivot under the pointer. EndDrag restores raycasts and notifies PuzzlePart, and a press brings
 * the piece to the front.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class PuzzlePartDragHandeler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerDownHandler
{
    public Vector3 startPosition;
    /// <summary>
    /// Static, so it is shared by every handler; OnDrag and EndDrag act only while it is set.
    /// </summary>
    public static GameObject itemBeingDragged;

    RectTransform rt;
    Canvas canvas;
    PuzzlePart puzzlePart;

    Vector3 moveOffset3;
    bool isZeroOffsetWorking;

    void Start()
    {
        canvas = GetComponentInParent<Canvas>();
        rt = GetComponent<RectTransform>();
        puzzlePart = GetComponent<PuzzlePart>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (canvas == null)
        {
            Debug.LogError("* OnBeginDrag: canvas == null");
            return;
        }

        if (puzzlePart.state == PuzzlePart.State.Home)
        {
            Debug.Log("* OnBeginDrag: CANCEL, puzzlePart.state == PuzzlePart.State.Home");
            return;
        }

        Debug.Log("* OnBeginDrag: " + eventData.position);

        RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out moveOffset3);
        // Offset of the grab point from the pivot in world space, e.g. a grab 30 units right of
        // the pivot first keeps the piece 30 units left of the pointer.
        moveOffset3 -= rt.TransformPoint(Vector3.zero);

        itemBeingDragged = gameObject;
        startPosition = transform.position;

        var cg = GetComponent<CanvasGroup>();
        if (!cg)
        {
            cg = gameObject.AddComponent<CanvasGroup>();
        }

        cg.blocksRaycasts = false;

        SetDraggedPosition(eventData);

        puzzlePart.OnBeginDrag();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (itemBeingDragged)
        {
            SetDraggedPosition(eventData);
            puzzlePart.OnDrag();

            if (!isZeroOffsetWorking)
            {
                StartCoroutine(doZeroMoveOffset());
            }
        }
    }

    IEnumerator doZeroMoveOffset(float time = 1f)
    {
        isZeroOffsetWorking = true;
        var startTime = time;
        do
        {
            // The lerp factor rises from 0 toward 1 as time runs down, so the offset shrinks
            // slowly at first and is forced to zero at the end.
            moveOffset3 = Vector3.Lerp(moveOffset3, Vector3.zero, (startTime - time) / startTime);

            time -= Time.deltaTime;
            yield return 0;
        } while (time > 0);
        moveOffset3 = Vector3.zero;
        isZeroOffsetWorking = false;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        EndDrag();
    }

    public void EndDrag()
    {
        if (itemBeingDragged)
        {
            itemBeingDragged = null;
            GetComponent<CanvasGroup>().blocksRaycasts = true;

            puzzlePart.OnEndDrag();
        }
    }

    void SetDraggedPosition(PointerEventData eventData)
    {
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(canvas.transform as RectTransform, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            transform.position = globalMousePos - moveOffset3;
            transform.rotation = canvas.transform.rotation;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.Log("* OnPointerDown: " + eventData.position);

        if (!rt)
        {
            rt = GetComponent<RectTransform>();
        }
        if (rt)
        {
            // The last sibling is drawn on top of the other UI children.
            rt.SetAsLastSibling();
        }
    }
}
