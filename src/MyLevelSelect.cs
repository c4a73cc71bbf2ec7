/*
 * Pages a horizontal ScrollRect whose content children are the pages, each mapped to a normalized
 * scroll position. OnEndDrag turns a long enough swipe into EaseToPage, which sets a start and a
 * target that Update eases between; otherwise Update pulls the view back onto the current page.
 * The side buttons hide during drags and moves and show only where a neighbouring page exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MyLevelSelect : MonoBehaviour, 	IBeginDragHandler,
												IEndDragHandler
{

	public CameraTransitions.EaseType easeType;
	public CameraTransitions.EaseMode easeMode = CameraTransitions.EaseMode.InOut;
	public float easeTime = 1;

    public AudioClip tweenSound;

	public float swipeDistance = 0.1f;

    public UnityEvent onCurrentPageChanged;

	/// <summary>
	/// Static, so the index is shared by all instances and kept when this component is destroyed
	/// and recreated.
	/// </summary>
	static int _currentPageIdx = 0;
    public int CurrentPageIdx
    {
        get
        {
            return _currentPageIdx;
        }
        set
        {
            if (_currentPageIdx != value)
            {
                _currentPageIdx = value;
                onCurrentPageChanged.Invoke();
            }
        }
    }

	public float backSpeed = 10f;

	public MyTweenButton btnLeft;
	public MyTweenButton btnRight;

	UnityEngine.UI.ScrollRect scrollRect;
	float targetHorizontalPosition;
	bool isDraging;
	/// <summary>
	/// -100 marks that no eased move is running; Update tests for it with &gt; -10.
	/// </summary>
	float startPosX = -100;
	float startT;
	float startDragPosX;

	void Awake() {
		scrollRect = GetComponent<ScrollRect> ();
	}

	void Start () {
		// Puzzle indexes 1 to 3 give page 0 and 7 gives page 2; ShowPageAnimated clamps again to
		// the last existing page.
		CurrentPageIdx = Mathf.Clamp((PuzzleList.CurrentIdx - 1) / 3, 0, PageCount);
		Debug.Log("* PuzzleList.CurrentIdx = " + PuzzleList.CurrentIdx + "  CurrentPageIdx = " + CurrentPageIdx.ToString());
		ShowPageAnimated(CurrentPageIdx);
		
	}

	public int PageCount {
		get { return scrollRect.content.transform.childCount; }
	}

	/// <summary>
	/// Example: with 4 pages, page 2 maps to 2/3, about 0.667.
	/// </summary>
	public float PageOffset(int pageIdx) {
		// Maps a page index into 0..1. A single page sits at 0.
		float k = PageCount > 1 ? (float)pageIdx / (PageCount-1) : 0;
		return k;
	}

	public void TweenMenuPanel(int pageIdx) {
		if (pageIdx < 0 || pageIdx >= scrollRect.content.childCount) {
			Debug.LogError ("* TweenMenuPanel() bad pageIdx: " + pageIdx);
			return;
		}

		var page = scrollRect.content.GetChild(pageIdx);
		TweenMenuPanel menuPanel = page.GetComponent<TweenMenuPanel>();
		if (menuPanel) {
			menuPanel.TweenItems();
		} else {
			Debug.LogError ("* TweenMenuPanel() menuPanel == null");
		}
	}

    void Update () {
        if (! isDraging) {
			// Eased mode: startT runs from 0 to 1 over easeTime seconds; an easeTime of 0.05 or
			// less falls through to the Lerp branch.
			if (startPosX > -10 && easeTime > 0.05f) {
				startT += Time.deltaTime / easeTime;
				if (startT < 1) {
					scrollRect.horizontalNormalizedPosition = CameraTransitions.Easing.Ease (easeType, easeMode, startPosX, targetHorizontalPosition, startT);
					ShowButtons (false);
				} else {
					scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
					startPosX = -100;
					ShowButtons (true);
				} 

			} else {

				// Settle mode closes a backSpeed times deltaTime share of the gap each frame and
				// snaps within 0.001, which also returns the view after a swipe too short to
				// change page.
				if (Mathf.Abs (scrollRect.horizontalNormalizedPosition - targetHorizontalPosition) < 0.001f) {
					scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
					ShowButtons (true);
				} else {
					scrollRect.horizontalNormalizedPosition = Mathf.Lerp (scrollRect.horizontalNormalizedPosition, targetHorizontalPosition, Time.deltaTime*backSpeed);
					ShowButtons (false);
				}
			}
		} else {
			ShowButtons (false);
		}
	}

	void ShowButtons(bool visible) {
		bool showLeft = (CurrentPageIdx > 0);
		bool showRight = (CurrentPageIdx < PageCount-1);
		if (btnLeft) {
			btnLeft.Visible = visible && showLeft;
		}
		if (btnRight) {
			btnRight.Visible = visible && showRight;
		}
	}


	public void OnBeginDrag (PointerEventData eventData)
	{
		isDraging = true;
		startPosX = -100;
		startDragPosX = scrollRect.horizontalNormalizedPosition;
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		isDraging = false;
		float deltaPos = scrollRect.horizontalNormalizedPosition - startDragPosX;
        // Drag distance is scaled by page count: with 4 pages a 0.05 move gives 0.2, above the
        // default 0.1, so the page changes.
        if (Mathf.Abs(deltaPos) * PageCount > swipeDistance)
        {
            if (deltaPos > 0) {
				SelectNext ();
			} else {
				SelectPrev ();
			}
		}
	}

	/// <summary>
	/// Linear scan over every page offset; on a tie the lower index wins, since only a strictly
	/// smaller distance replaces it.
	/// </summary>
	public int GetClosestPageIdx() {
		float curPosX = scrollRect.horizontalNormalizedPosition;

		int selectedIdx = 0;
		float selectedDist = Mathf.Abs( PageOffset(selectedIdx) - curPosX );
		for (int i=1; i<PageCount; ++i) {
			float dist = Mathf.Abs( PageOffset(i) - curPosX ); 
			if (dist < selectedDist) {
				selectedIdx = i;
				selectedDist = dist;
			}
		}
		return selectedIdx;
	}

	// --------------------------------------------- 

	public void ShowPageAnimated(int idx) {
		// Jumps straight to the page with no scroll ease; the only animation is the page panel's
		// item tween.
		idx = Mathf.Clamp (idx, 0, PageCount-1);
		CurrentPageIdx = idx;
		targetHorizontalPosition = PageOffset (CurrentPageIdx);
		if (scrollRect) {
			scrollRect.horizontalNormalizedPosition = targetHorizontalPosition;
		}
		TweenMenuPanel (CurrentPageIdx);
	}

	public void SelectPage(int idx) {
		EaseToPage (idx);
	}

	public void SelectPrev() {
		EaseToPage (CurrentPageIdx - 1);
	}

	public void SelectNext() {
		EaseToPage (CurrentPageIdx + 1);
	}

	public void EaseToPage(int idx) {
		idx = Mathf.Clamp (idx, 0, PageCount-1);

		// Selecting the current page, or one clamped back onto it, does nothing, so no sound plays
		// past the first or last page.
		if (idx != CurrentPageIdx) {
			Debug.Log ("* EaseToPage: " + idx);
			
			startPosX = scrollRect.horizontalNormalizedPosition;
			startT = 0;
			CurrentPageIdx = idx;
			targetHorizontalPosition = PageOffset(CurrentPageIdx);

			DoSound ();

		}
	}

	void DoSound() {
		MyUtils.PlayClip (tweenSound);
	}

}
