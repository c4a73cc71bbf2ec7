using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builders the scenes share: what the Unity editor's scene and prefab files hold, made in code.
/// Positions are anchored at the parent's centre unless said.
/// </summary>
static class Ui
{
    public static GameObject Node(Transform parent, string name, Vector2 pos, Vector2 size)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = (RectTransform)go.transform;
        rt.SetParent(parent, false);
        rt.sizeDelta = size;
        rt.anchoredPosition = pos;
        return go;
    }

    /// <summary>
    /// A node that covers its parent.
    /// </summary>
    public static GameObject Stretch(Transform parent, string name)
    {
        var go = Node(parent, name, Vector2.zero, Vector2.zero);
        var rt = (RectTransform)go.transform;
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        return go;
    }

    /// <summary>
    /// Anchors t at one point of its parent (0..1 each way), pos away from it.
    /// </summary>
    public static void Anchor(Transform t, Vector2 anchor, Vector2 pos)
    {
        var rt = (RectTransform)t;
        rt.anchorMin = anchor;
        rt.anchorMax = anchor;
        rt.anchoredPosition = pos;
    }

    /// <summary>
    /// A root canvas over the whole screen, with its raycaster and resize event.
    /// </summary>
    public static Canvas Canvas<TRaycaster>(string name, string tag = null) where TRaycaster : GraphicRaycaster
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (tag != null)
            go.tag = tag;
        var canvas = go.AddComponent<Canvas>();
        go.AddComponent<TRaycaster>();
        go.AddComponent<OnRectTransformResizeEvent>();
        return canvas;
    }

    public static Image Image(Transform parent, string name, Vector2 pos, Vector2 size, Sprite sprite = null)
    {
        var image = Node(parent, name, pos, size).AddComponent<Image>();
        image.sprite = sprite;
        return image;
    }

    public static Text Label(Transform parent, string name, Vector2 pos, Vector2 size, string text)
    {
        var label = Node(parent, name, pos, size).AddComponent<Text>();
        label.text = text;
        label.raycastTarget = false;
        return label;
    }

    /// <summary>
    /// A button with an image and a label child; onClick may be null.
    /// </summary>
    public static Button Button(Transform parent, string name, Vector2 pos, Vector2 size, string text, UnityAction onClick)
    {
        var image = Image(parent, name, pos, size);
        if (text != null)
            Label(image.transform, name + " Label", Vector2.zero, size, text);
        var button = image.gameObject.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// An inactive holder: its children are prefabs, which Instantiate copies as new active roots.
    /// </summary>
    public static Transform PrefabRoot(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.transform;
    }

    /// <summary>
    /// A silent placeholder for a sound the scene assigns.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 0.2f)
    {
        return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);
    }

    /// <summary>
    /// A blank placeholder for art the scene assigns.
    /// </summary>
    public static Sprite Sprite(string name)
    {
        var tex = new Texture2D(4, 4);
        tex.name = name;
        var sprite = UnityEngine.Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
