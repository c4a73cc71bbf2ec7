using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Scene change behind a full-screen overlay of one colour: it fades in, the scene loads half-way,
/// and the overlay, kept across the load, fades out and goes.
/// </summary>
public static class Transition
{
    static GameObject current;

    public static void LoadLevel(AppScenes scene, float duration, Color color)
    {
        // One scene change at a time: a request while the overlay shows is dropped.
        if (current)
            return;

        Debug.Log("* Transition.LoadLevel: " + scene);
        var obj = new GameObject("Transition");
        current = obj;
        Object.DontDestroyOnLoad(obj);

        obj.AddComponent<Canvas>().sortingOrder = 1000;

        var imageObj = new GameObject("Transition Image");
        imageObj.transform.SetParent(obj.transform, false);
        var image = imageObj.AddComponent<Image>();
        image.rectTransform.anchorMin = Vector2.zero;
        image.rectTransform.anchorMax = Vector2.one;
        image.rectTransform.sizeDelta = Vector2.zero;
        color.a = 0f;
        image.color = color;

        var fader = obj.AddComponent<Fader>();
        fader.StartCoroutine(fader.Run(scene, duration, image));
    }

    class Fader : MonoBehaviour
    {
        public IEnumerator Run(AppScenes scene, float duration, Image image)
        {
            System.Action<float> setAlpha = alpha =>
            {
                var color = image.color;
                color.a = alpha;
                image.color = color;
            };
            yield return MyUtils.Tween(0f, 1f, duration / 2, setAlpha);
            SceneManager.LoadScene((int)scene);
            yield return MyUtils.Tween(1f, 0f, duration / 2, setAlpha);
            Destroy(gameObject);
        }
    }
}
