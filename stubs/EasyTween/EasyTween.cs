// Stand-in for the EasyTween UI tween package (EasyTween and UITween.AnimationParts), scale tweens only.
using UnityEngine;
using UnityEngine.Events;

namespace UITween
{
    [System.Serializable]
    public class AnimationParts
    {
        public enum State { OPEN, CLOSE }

        /// <summary>Which ends of the tween raise their events: IntroEvents after opening, ExitEvents after closing.</summary>
        public enum CallbackCall { NOTHING, END_OF_INTRO_ANIM, END_OF_EXIT_ANIM, END_OF_INTRO_AND_END_OF_EXIT_ANIM }

        public State ObjectState = State.CLOSE;
        public CallbackCall CallCallback = CallbackCall.NOTHING;
        public UnityEvent IntroEvents = new UnityEvent();
        public UnityEvent ExitEvents = new UnityEvent();
    }
}

/// <summary>
/// Tweens rectTransform.localScale from where it is to openScale (opening) or closedScale (closing).
/// The defaults suit a press tween, which MyTweenButton gets through RequireComponent: closed is the
/// rest size, open is pressed in a little. A show tween (menu items, SoundLabel) sets openScale to
/// Vector3.one and keeps closedScale: its callers zero the scale to hide the object, and the tween
/// grows it back; a repeated toggle then also ends at full size.
/// </summary>
public class EasyTween : MonoBehaviour
{
    public RectTransform rectTransform;
    public UITween.AnimationParts animationParts = new UITween.AnimationParts();
    public Vector3 openScale = new Vector3(0.9f, 0.9f, 1f);
    public Vector3 closedScale = Vector3.one;
    public float duration = 0.2f;

    Vector3 from;
    float progress = -1;

    void Awake()
    {
        if (!rectTransform)
            rectTransform = GetComponent<RectTransform>();
    }

    public bool IsObjectOpened()
    {
        return animationParts.ObjectState == UITween.AnimationParts.State.OPEN;
    }

    public void OpenCloseObjectAnimation()
    {
        Awake();
        animationParts.ObjectState = IsObjectOpened() ? UITween.AnimationParts.State.CLOSE : UITween.AnimationParts.State.OPEN;
        from = rectTransform.localScale;
        progress = 0;
    }

    void Update()
    {
        if (progress < 0)
            return;

        progress = duration > 0 ? progress + Time.deltaTime / duration : 1;
        Vector3 to = IsObjectOpened() ? openScale : closedScale;
        rectTransform.localScale = Vector3.Lerp(from, to, progress);
        if (progress < 1)
            return;

        // Finished before raising the events, so a listener may start the next tween.
        progress = -1;
        var call = animationParts.CallCallback;
        bool both = call == UITween.AnimationParts.CallbackCall.END_OF_INTRO_AND_END_OF_EXIT_ANIM;
        if (IsObjectOpened() && (both || call == UITween.AnimationParts.CallbackCall.END_OF_INTRO_ANIM))
            animationParts.IntroEvents.Invoke();
        else if (!IsObjectOpened() && (both || call == UITween.AnimationParts.CallbackCall.END_OF_EXIT_ANIM))
            animationParts.ExitEvents.Invoke();
    }
}
