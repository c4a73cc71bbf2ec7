using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// On each canvas: tells listeners that the screen (the canvas rect) changed its size.
/// </summary>
public class OnRectTransformResizeEvent : MonoBehaviour
{
    public UnityEvent onRectTransformResize = new UnityEvent();

    void OnRectTransformDimensionsChange()
    {
        onRectTransformResize.Invoke();
    }
}
