using System.Collections;
using UnityEngine;

/// <summary>
/// A dialog on the canvas: Open grows it from zero scale, Close shrinks it and destroys it.
/// </summary>
public class MyPopup : MonoBehaviour
{
    const float ScaleTime = 0.2f;

    public Canvas canvas;

    bool isClosing;

    public void Open()
    {
        Debug.Log("* MyPopup.Open: " + name);
        StartCoroutine(ScaleTo(0f, 1f, false));
    }

    public void Close()
    {
        // A second Close while shrinking is ignored.
        if (isClosing) { return; }
        isClosing = true;
        Debug.Log("* MyPopup.Close: " + name);
        StopAllCoroutines();
        StartCoroutine(ScaleTo(transform.localScale.x, 0f, true));
    }

    IEnumerator ScaleTo(float from, float to, bool destroy)
    {
        yield return MyUtils.Tween(from, to, ScaleTime, SetScale);
        if (destroy)
        {
            Destroy(gameObject);
        }
    }

    void SetScale(float scale)
    {
        transform.localScale = new Vector3(scale, scale, scale);
    }
}
