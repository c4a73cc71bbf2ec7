using UnityEngine;

/// <summary>
/// While enabled, sizes its rect to cover the parent at aspectRatio (as Unity's AspectRatioFitter
/// in EnvelopeParent mode: anchors stretched, pivot centre) and shifts it so that ImageCenter
/// comes to the parent's middle, as far as the rect still covers the parent.
/// </summary>
public class MyAspectRatioFitter : MonoBehaviour
{
    public float aspectRatio = 1;
    public bool showCenterPointer;
    public RectTransform centerPointer;

    Vector3 imageCenter = new Vector3(0.5f, 0.5f, 0);
    /// <summary>
    /// x, y: the image point, 0 to 1, to bring to the middle; z is not used here.
    /// </summary>
    public Vector3 ImageCenter
    {
        get { return imageCenter; }
        set
        {
            imageCenter = value;
            if (enabled)
                Fit();
        }
    }

    void OnEnable()
    {
        Fit();
    }

    void Update()
    {
        Fit();
    }

    void Fit()
    {
        var rt = transform as RectTransform;
        var parentSize = ((RectTransform)rt.parent).rect.size;
        var size = new Vector2(parentSize.x, parentSize.x / aspectRatio);
        if (size.y < parentSize.y)
            size = new Vector2(parentSize.y * aspectRatio, parentSize.y);

        var maxShift = (size - parentSize) * 0.5f;
        var pos = new Vector2(
            Mathf.Clamp((0.5f - imageCenter.x) * size.x, -maxShift.x, maxShift.x),
            Mathf.Clamp((0.5f - imageCenter.y) * size.y, -maxShift.y, maxShift.y));

        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.pivot = new Vector2(0.5f, 0.5f);
        rt.sizeDelta = size - parentSize;
        rt.anchoredPosition = pos;

        if (centerPointer)
        {
            centerPointer.gameObject.SetActive(showCenterPointer);
            var r = rt.rect;
            centerPointer.position = rt.TransformPoint(new Vector3(r.x + imageCenter.x * r.width, r.y + imageCenter.y * r.height, 0));
        }
    }
}
