// Stand-in for the EasyTween UI tween package (EasyTween and UITween.AnimationParts), scale tweens only.
using UnityEngine;
using UnityEngine.Events;

namespace UITween
{
    [System.Serializable]
    public class AnimationParts
    {
        public enum State { OPEN, CLOSE }

        /// <summary>Whether the tween's ends raise their events: IntroEvents after opening, ExitEvents after closing.</summary>
        public enum CallbackCall { NOTHING, END_OF_INTRO_AND_END_OF_EXIT_ANIM }

        public State ObjectState = State.CLOSE;
        public CallbackCall CallCallback = CallbackCall.NOTHING;
        public UnityEvent IntroEvents = new UnityEvent();
        public UnityEvent ExitEvents = new UnityEvent();
    }
}

/// <summary>
/// Tweens rectTransform.localScale in 0.2 s from where it is to openScale (opening) or one (closing).
/// The default suits a press tween, which MyTweenButton gets through RequireComponent: closed is the
/// rest size, open is pressed in a little. A show tween (menu items, SoundLabel) sets openScale to
/// Vector3.one: its callers zero the scale to hide the object, and the tween grows it back; a
/// repeated toggle then also ends at full size.
/// </summary>
public class EasyTween : MonoBehaviour
{
    const float Duration = 0.2f;

    public RectTransform rectTransform;
    public UITween.AnimationParts animationParts = new UITween.AnimationParts();
    public Vector3 openScale = new Vector3(0.9f, 0.9f, 1f);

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
        animationParts.ObjectState = IsObjectOpened() ? UITween.AnimationParts.State.CLOSE : UITween.AnimationParts.State.OPEN;
        from = rectTransform.localScale;
        progress = 0;
    }

    void Update()
    {
        if (progress < 0)
            return;

        progress += Time.deltaTime / Duration;
        Vector3 to = IsObjectOpened() ? openScale : Vector3.one;
        rectTransform.localScale = Vector3.Lerp(from, to, progress);
        if (progress < 1)
            return;

        // Finished before raising the events, so a listener may start the next tween.
        progress = -1;
        if (animationParts.CallCallback == UITween.AnimationParts.CallbackCall.END_OF_INTRO_AND_END_OF_EXIT_ANIM)
            (IsObjectOpened() ? animationParts.IntroEvents : animationParts.ExitEvents).Invoke();
    }
}
