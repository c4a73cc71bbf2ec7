using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


/// <summary>
/// Необходимо, чтобы прозрачные части кадров пропускали попадание точки от мыши (дополнительный луч для этого и выполняет)
/// </summary>
public class MyGraphicRaycaster : GraphicRaycaster
{
    /// <summary>
    /// Если true - выполняем проверку прозрачности элементов, иначе стандартное поведение GraphicRaycaster
    /// </summary>
    [Tooltip("Если true - выполняем проверку прозрачности элементов, иначе стандартное поведение GraphicRaycaster")]
    public bool DoCanDragTest;

    public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
    {
        // The base results are filtered afterwards, so the sorting and blocking done by
        // GraphicRaycaster still apply.
        base.Raycast(eventData, resultAppendList);

        // Если точка попадает в область проходимого кадра - удаляем объект из списка
        if (!DoCanDragTest) { return; }

        // Iterating backwards lets RemoveAt drop entries without shifting the indices still to be
        // visited. The list is appended to, so this loop also checks and can remove results that
        // other raycasters added before this one.
        for (int i = resultAppendList.Count - 1; i >= 0; i--)
        {
            // Hits on objects without an ICanDrag component are always kept.
            ICanDrag cCanDrag = resultAppendList[i].gameObject.GetComponent<ICanDrag>();
            if (cCanDrag != null && !cCanDrag.CanDrag(resultAppendList[i].screenPosition, eventCamera))
            {
                resultAppendList.RemoveAt(i);
            }
        }
    }
}
