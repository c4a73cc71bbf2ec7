using System.Collections;
using UnityEngine;

/// <summary>
/// Places and scales the puzzle image by the canvas aspect: posScale_iPad on a 4:3 canvas,
/// posScale_S8 on a 2.1 one, interpolated in between (x, y the anchored position, z the scale).
/// </summary>
public class AspectScaler : MonoBehaviour
{
    public Vector3 posScale_iPad = new Vector3(0, 0, 1);
    public Vector3 posScale_S8 = new Vector3(0, 0, 1);

    RectTransform rt
    {
        get { return transform as RectTransform; }
    }

    /// <summary>
    /// 0 on a 4:3 canvas, 1 on a 2.1 one, clamped; the same k as MenuNavButtonResizer's.
    /// Walks up to the root canvas by hand, so it works on an inactive page too.
    /// </summary>
    public static float GetAspectK(Transform t)
    {
        var size = Vector2.zero;
        for (; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>() != null)
                size = ((RectTransform)t).sizeDelta;
        }
        return Mathf.Clamp01((size.x / size.y - 1.3333334f) / 0.76666653f);
    }

    public void SetPosScale(Vector3 posScale_iPad, Vector3 posScale_S8)
    {
        this.posScale_iPad = posScale_iPad;
        this.posScale_S8 = posScale_S8;
        StopAllCoroutines();
        CurrentPosScale = AppliedPosScale;
    }

    Vector3 AppliedPosScale
    {
        get { return Vector3.Lerp(posScale_iPad, posScale_S8, GetAspectK(transform)); }
    }

    public Vector3 CurrentPosScale
    {
        get
        {
            return new Vector3(CurrentPos.x, CurrentPos.y, CurrentScale);
        }
        set
        {
            CurrentPos = new Vector2(value.x, value.y);
            CurrentScale = value.z;
        }
    }

    public Vector2 CurrentPos
    {
        get { return rt.anchoredPosition; }
        set { rt.anchoredPosition = value; }
    }

    public float CurrentScale
    {
        get { return rt.localScale.x; }
        set { rt.localScale = new Vector3(value, value, 1); }
    }

    /// <summary>
    /// Tweens the scale to k times the applied one.
    /// </summary>
    public void TweenScaleK(float k, float time)
    {
        StopAllCoroutines();
        StartCoroutine(doTweenScale(AppliedPosScale.z * k, time));
    }

    IEnumerator doTweenScale(float target, float time)
    {
        var start = CurrentScale;
        var t = 0f;
        do
        {
            t += Time.deltaTime;
            CurrentScale = Mathf.Lerp(start, target, t / time);
            yield return 0;
        } while (t < time);
    }
}
