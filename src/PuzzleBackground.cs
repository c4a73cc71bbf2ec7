/*
 * Shows a puzzle's background in a RawImage and sizes it with MyAspectRatioFitter. LoadBackground
 * takes one of two paths. It either loads the puzzle's texture from Backgrounds and enables the
 * fitter, or falls back to defaultTexture with the fitter off and zero size and offset.
 * SetImageCenter derives the fitter's aspect ratio and remembers the center, so resize events can
 * reapply it. Component lookups are cached on first use.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleBackground : MonoBehaviour
{
    const float MAX_SCREEN_ASPECT = 2;

    public Texture2D defaultTexture;

    RawImage m_image;
    RawImage image
    {
        get
        {
            if (m_image == null)
                m_image = GetComponent<RawImage>();
            return m_image;
        }
    }

    MyAspectRatioFitter m_aspectRatioFitter;
    MyAspectRatioFitter aspectRatioFitter
    {
        get
        {
            if (m_aspectRatioFitter == null)
                m_aspectRatioFitter = GetComponent<MyAspectRatioFitter>();
            return m_aspectRatioFitter;
        }
    }

    RectTransform m_rectTransform;
    RectTransform rectTransform
    {
        get
        {
            if (m_rectTransform == null)
                m_rectTransform = GetComponent<RectTransform>();
            return m_rectTransform;
        }
    }

    public bool ShowBackgroundCenter {
        get
        {
            return aspectRatioFitter.showCenterPointer;
        }
        set
        {
            aspectRatioFitter.showCenterPointer = value;
        }
    }

    void Start()
    {
        // Needs an OnRectTransformResizeEvent on this object or an ancestor.
        GetComponentInParent<OnRectTransformResizeEvent>().onRectTransformResize.AddListener(OnScreenAspectChanged);
    }

    void OnScreenAspectChanged()
    {
        // Only a loaded background has the fitter enabled; the saved center is reapplied so the
        // ratio follows the new screen aspect.
        if (aspectRatioFitter.enabled)
            SetImageCenter(savedImageCenter);
    }


    float ImageAspectFactor = 1;

    public void LoadBackground (PuzzleControl puzzleControl)
    {
        if (AppSettings.ShowPuzzleBackground && !String.IsNullOrEmpty(puzzleControl.puzzle.background))
        {
            var path = "Backgrounds/" + puzzleControl.puzzle.background;
            image.texture = PuzzleControl.LoadTexture(path, false, FilterMode.Bilinear);
            // Must come after the texture assignment, since GetAspectFactor measures
            // image.texture.
            ImageAspectFactor = GetAspectFactor(path);
            aspectRatioFitter.enabled = true;
            SetImageCenter(puzzleControl.puzzleInfo.backgroundCenter);
        }
        else
        {
            image.texture = defaultTexture;
            aspectRatioFitter.enabled = false;
            rectTransform.sizeDelta = Vector2.zero;
            rectTransform.anchoredPosition = Vector2.zero;
            ImageAspectFactor = 1;
        }
    }

    Vector3 savedImageCenter;
    public void SetImageCenter (Vector3 imageCenter)
    {
        Debug.Log("SetImageCenter: " + imageCenter);

        savedImageCenter = imageCenter;
        var screenAspect = ((float)Screen.width) / Screen.height;
        // The center's z doubles as the widest screen aspect to fit: it is used when above 1,
        // otherwise the limit is 2. For example, a factor of 1.5 on a 2400×1080 screen (aspect
        // 2.22) gives 1.5×2.22/2 ≈ 1.67, while on 1920×1080 (1.78) it stays 1.5.
        var maxScreenAspect = imageCenter.z > 1 ? imageCenter.z : MAX_SCREEN_ASPECT;

        if (screenAspect > maxScreenAspect)
            aspectRatioFitter.aspectRatio = ImageAspectFactor * screenAspect / maxScreenAspect;
        else
            aspectRatioFitter.aspectRatio = ImageAspectFactor;

        aspectRatioFitter.ImageCenter = imageCenter;
    }

    public Vector3 GetImageCenter ()
    {
        return savedImageCenter;
    }

    public float GetAspectFactor (string resName)
    {
        float aspect = ((float)image.texture.width) / image.texture.height;
        // An exactly square texture falls back to the aspect stored for this resource name in
        // MyUtils.ImageAspects.
        if (aspect == 1f)
        {
            aspect = MyUtils.ImageAspects.Get(resName);
        }
        return aspect;
    }

}
