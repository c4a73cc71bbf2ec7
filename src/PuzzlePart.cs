using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A piece of the puzzle: shows the puzzle image inside its mask rectangle, goes away, home or
/// into the locked shake through its PuzzlePartAnimator, snaps home when dropped near it and
/// lets taps on its clear area through (ICanDrag).
/// </summary>
public class PuzzlePart : MonoBehaviour, ICanDrag
{
    public enum State
    {
        Home,
        MovingAway,
        Away,
        MovingLocked
    }

    public static Vector3 HomeScale = Vector3.one;

    /// <summary>
    /// Dropped closer than this to home (canvas units), the part goes home.
    /// </summary>
    const float HomeSnapDistance = 40f;
    /// <summary>
    /// How far off home the locked shake goes, in the puzzle's local units.
    /// </summary>
    const float LockedShift = 30f;
    const float MaskColorTolerance = 0.05f;

    public State state;
    public Texture2D puzzleImage;
    public Texture2D puzzleMask;
    public PuzzlePartInfo puzzlePartInfo;

    RectTransform rt
    {
        get { return transform as RectTransform; }
    }

    PuzzlePartAnimator animator
    {
        get { return GetComponent<PuzzlePartAnimator>(); }
    }

    Vector2 MaskSize
    {
        get { return puzzlePartInfo.maskPosRightUp - puzzlePartInfo.maskPosLeftBottom; }
    }

    /// <summary>
    /// Puzzle local units per image pixel: the puzzle image's rect against its texture.
    /// </summary>
    Vector2 PixelScale
    {
        get
        {
            var size = ((RectTransform)transform.parent).rect.size;
            return new Vector2(size.x / puzzleImage.width, size.y / puzzleImage.height);
        }
    }

    void ShowPiece()
    {
        var lb = puzzlePartInfo.maskPosLeftBottom;
        GetComponent<Image>().sprite = Sprite.Create(puzzleImage, new Rect(lb.x, lb.y, MaskSize.x, MaskSize.y), new Vector2(0.5f, 0.5f));

        var scale = PixelScale;
        rt.anchorMin = rt.anchorMax = rt.pivot = new Vector2(0.5f, 0.5f);
        rt.sizeDelta = new Vector2(MaskSize.x * scale.x, MaskSize.y * scale.y);
    }

    public Vector2 GetHomePos()
    {
        var rect = ((RectTransform)transform.parent).rect;
        var scale = PixelScale;
        var center = (puzzlePartInfo.maskPosLeftBottom + puzzlePartInfo.maskPosRightUp) * 0.5f;
        return new Vector2(rect.x + center.x * scale.x, rect.y + center.y * scale.y);
    }

    public Vector2 GetAwayPos()
    {
        return Vector2.Lerp(puzzlePartInfo.posAway_iPad, puzzlePartInfo.posAway_GS8, AspectScaler.GetAspectK(transform));
    }

    /// <summary>
    /// A short way off home, outwards from the puzzle's centre.
    /// </summary>
    public Vector2 GetLockedPos()
    {
        var home = GetHomePos();
        var d = home.magnitude;
        return d > 0 ? home * (1 + LockedShift / d) : home;
    }

    public void SetHomeState()
    {
        ShowPiece();
        state = State.Home;
        rt.localPosition = GetHomePos();
        rt.localScale = HomeScale;
    }

    public void GoAway(bool animated, bool playSound)
    {
        if (animated)
        {
            var control = GetComponentInParent<PuzzleControl>();
            animator.GoAwayAnimated(playSound && control ? control.playSound : null);
        }
        else
        {
            state = State.Away;
            rt.localPosition = GetAwayPos();
        }
    }

    public void GoLocked()
    {
        animator.GoLockedAnimated();
    }

    /// <summary>
    /// Every way home ends here, so the arrival always reaches PuzzleControl.
    /// </summary>
    public void GoHomeAnimated(float time)
    {
        animator.GoHomeAnimated(time, OnArrivedHome);
    }

    void OnArrivedHome()
    {
        var control = GetComponentInParent<PuzzleControl>();
        if (control)
            control.OnPuzzlePartHome(this);
    }

    public void PlayParticleSystem()
    {
        var ps = GetComponentInChildren<ParticleSystem>();
        if (ps)
            ps.Play();
    }

    public void OnBeginDrag()
    {
        // A part still flying away stops where the finger took it.
        if (state == State.MovingAway)
        {
            animator.StopAllCoroutines();
            animator.isMoving = false;
            state = State.Away;
        }
    }

    public void OnDrag()
    {
    }

    public void OnEndDrag()
    {
        // The locked shake ends at home anyway.
        if (state == State.MovingLocked)
            return;

        Vector2 home = transform.parent.TransformPoint(GetHomePos());
        if (Vector2.Distance(transform.position, home) < HomeSnapDistance)
        {
            GoHomeAnimated(0.1f);
        }
        else
        {
            state = State.Away;
        }
    }

    /// <summary>
    /// True where the mask pixel under the point has this part's maskColor.
    /// </summary>
    public bool CanDrag(Vector2 screenPosition, Camera eventCamera)
    {
        Vector2 local;
        if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(rt, screenPosition, eventCamera, out local))
            return false;

        var r = rt.rect;
        var u = new Vector2((local.x - r.x) / r.width, (local.y - r.y) / r.height);
        if (u.x < 0 || u.x > 1 || u.y < 0 || u.y > 1)
            return false;

        var lb = puzzlePartInfo.maskPosLeftBottom;
        var ru = puzzlePartInfo.maskPosRightUp;
        var x = Mathf.Clamp(Mathf.FloorToInt(lb.x + u.x * MaskSize.x), (int)lb.x, (int)ru.x - 1);
        var y = Mathf.Clamp(Mathf.FloorToInt(lb.y + u.y * MaskSize.y), (int)lb.y, (int)ru.y - 1);

        var c = puzzleMask.GetPixel(x, y);
        var m = puzzlePartInfo.maskColor;
        return Mathf.Abs(c.r - m.r) < MaskColorTolerance && Mathf.Abs(c.g - m.g) < MaskColorTolerance
            && Mathf.Abs(c.b - m.b) < MaskColorTolerance && Mathf.Abs(c.a - m.a) < MaskColorTolerance;
    }
}
