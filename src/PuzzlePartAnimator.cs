/*
 * Moves a puzzle piece between positions supplied by its PuzzlePart: away, home and locked. While
 * isMoving is set, Update lerps localPosition from startPos to targetPos by progress. In the clip
 * moves this class only resets progress and waits while the Animation plays. The easy and home
 * moves advance progress themselves over a given time. Each move sets PuzzlePart state and runs an
 * optional callback when done, and the test flags let a move be triggered from the Inspector.
 */
using System.Collections;
using UnityEngine;

public class PuzzlePartAnimator : MonoBehaviour
{
    public delegate void Callback();
    public Vector2 startPos;
    public Vector2 targetPos;
    /// <summary>
    /// 0 at startPos and 1 at targetPos; LerpUnclamped lets values outside 0..1 overshoot either
    /// end.
    /// </summary>
    public float progress;

    public AnimationClip goAwayAnimation;
    public AnimationClip goLockedAnimation;

    public bool isMoving;
    public bool goAwayTest;
    public bool goLockedTest;

    RectTransform rt;
    PuzzlePart puzzlePart;

    void Start()
    {
        rt = GetComponent<RectTransform>();
        puzzlePart = GetComponent<PuzzlePart>();

        var anim = GetComponent<Animation>();
        if (!anim)
        {
            anim = gameObject.AddComponent<Animation>();
        }

        // Both clips must be assigned, since their names are read here; registering each under its
        // own name lets Play find it later.
        anim.AddClip(goAwayAnimation, goAwayAnimation.name);
        anim.AddClip(goLockedAnimation, goLockedAnimation.name);
        anim.playAutomatically = false;
    }

    void Update()
    {
        if (goAwayTest)
        {
            goAwayTest = false;
            GoAwayAnimated();
        }
        if (goLockedTest)
        {
            goLockedTest = false;
            GoLockedAnimated();
        }

        if (isMoving)
        {
            rt.localPosition = Vector2.LerpUnclamped(startPos, targetPos, progress);
        }
    }

    public void GoAwayAnimated(AudioClip awaySound = null, Callback OnFinish= null)
    {
        // Parts already within 20 units of the away position slide there quietly in 0.2 s; the
        // clip and sound are used only for a longer trip.
        var d = ((Vector2)rt.localPosition - puzzlePart.GetAwayPos()).magnitude;
        // E.g. a piece 15 units from its away position takes the quiet 0.2 s slide, one 50 units
        // away plays the clip and sound.
        if (d < 20f)
        {
            StartCoroutine(doGoAwayEasy(0.2f, OnFinish));
        }
        else
        {
            MyUtils.PlaySound(awaySound);
            StartCoroutine(doGoAwayAnimated(OnFinish));
        }
    }

    IEnumerator doGoAwayAnimated(Callback OnFinish)
    {
        progress = 0;
        startPos = rt.localPosition;
        targetPos = puzzlePart.GetAwayPos();
        isMoving = true;

        puzzlePart.state = PuzzlePart.State.MovingAway;

        var anim = GetComponent<Animation>();
        anim.Play(goAwayAnimation.name);
        // Waits a frame at a time while the Animation reports playing, so any clip on it keeps the
        // wait going.
        while (anim.isPlaying)
        {
            yield return 0;
        }

        isMoving = false;
        puzzlePart.state = PuzzlePart.State.Away;

        if (OnFinish != null)
        {
            OnFinish();
        }
    }

    public void GoLockedAnimated(Callback OnFinish = null)
    {
        StartCoroutine(doGoLockedAnimated(OnFinish));
    }

    IEnumerator doGoLockedAnimated(Callback OnFinish)
    {
        progress = 0;
        // Starts from the home position, not the current one, so the piece is taken to be at home
        // already.
        startPos = puzzlePart.GetHomePos();
        targetPos = puzzlePart.GetLockedPos();
        isMoving = true;

        puzzlePart.state = PuzzlePart.State.MovingLocked;

        var anim = GetComponent<Animation>();
        anim.Play(goLockedAnimation.name);
        while (anim.isPlaying)
        {
            yield return 0;
        }

        isMoving = false;
        // Ends through PuzzlePart's own home-state setup rather than a plain state value.
        puzzlePart.SetHomeState();

        if (OnFinish != null)
        {
            OnFinish();
        }
    }


    IEnumerator doGoAwayEasy(float time, Callback OnFinish)
    {
        progress = 0;
        startPos = rt.localPosition;
        targetPos = puzzlePart.GetAwayPos();
        puzzlePart.state = PuzzlePart.State.MovingAway;

        // Clamping keeps the per-frame division finite, e.g. a time of 0 becomes 0.01 s.
        time = Mathf.Clamp(time, 0.01f, 999f);
        isMoving = true;
        do
        {
            // Each frame adds deltaTime/time, capped at 1, e.g. time 0.2 at 60 fps adds about
            // 0.083, finishing in about 12 frames; the last step can pass 1, and the snap to
            // targetPos corrects it.
            progress += Mathf.Clamp(Time.deltaTime / time, 0f, 1f);
            yield return 0;

        } while (progress < 1f);

        puzzlePart.state = PuzzlePart.State.Away;
        rt.localPosition = targetPos;
        isMoving = false;

        if (OnFinish != null)
        {
            OnFinish();
        }
    }

    /// <summary>
    /// The default of 0.05 s makes the return almost instant.
    /// </summary>
    public void GoHomeAnimated(float time = 0.05f, Callback OnFinish = null)
    {
        StartCoroutine(doGoHomeAnimated(time, OnFinish));
    }

    IEnumerator doGoHomeAnimated(float time, Callback OnFinish)
    {
        var rtime = Time.realtimeSinceStartup;
        progress = 0;
        startPos = rt.localPosition;
        targetPos = puzzlePart.GetHomePos();
        // Unlike the other moves, state becomes Home at the start, so the piece counts as home
        // while still travelling.
        puzzlePart.state = PuzzlePart.State.Home;

        time = Mathf.Clamp(time, 0.01f, 999f);
        isMoving = true;
        do
        {
            progress += Mathf.Clamp(Time.deltaTime / time, 0f, 1f);
            yield return 0;

            Debug.Log("* doGoHomeAnimated " + progress);
        } while (progress < 1f);

        Debug.Log("* doGoHomeAnimated done" + (Time.realtimeSinceStartup - rtime));
        rt.localPosition = targetPos;
        isMoving = false;

        if (OnFinish!=null)
        {
            OnFinish();
        }
    }

}
