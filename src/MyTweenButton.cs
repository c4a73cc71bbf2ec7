/*
 * Turns a UI element into a button whose EasyTween plays an intro on pointer down and an exit on
 * release or exit, and whose click event can wait for either animation to end. Pointer state flows
 * through IsPointerDown into TweenNowIfNeeded, and the end-of-tween callbacks call it again so the
 * tween catches up with pointer changes made mid-animation. Press blocks repeats through the
 * pressed flag until nextPressDelay after the exit tween, and SetVisible fades the CanvasGroup
 * alpha and deactivates the object when hidden.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.Events;


[RequireComponent(typeof(EasyTween))]
[RequireComponent(typeof(CanvasGroup))]
public class MyTweenButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IPointerExitHandler	{

	/// <summary>
	/// обзор событий
	/// 
	/// 1. OnPointerClick
	/// 0. (Down) OnPointerDown -> dragging (2)
	/// 2. Up
	/// 
	/// 
	/// о сложности идеального обработчика:
	/// http://forum.unity3d.com/threads/ispointerclickhandler-and-ipointerdownhandler-ipointeruphandler-both-work-but-im-looking-to-add-some-style.451567/
	/// приводится вариант с логикой для мобильных приложений
	/// 
	/// от нулевой до полной высоты, увеличение площади тапа

	/// </summary>
	public enum PressEventKind
	{
		eventOnPointerClick,
		eventOnPointerDown
	}

	public enum PressEventDelay {
		invokeImmediately,
		invokeOnIntroTween, 
		invokeOnExitTween
	}

	private enum AnimationState {
		none,
		introPlayed,
		exitPlayed
	}

	public PressEventKind pressEventKind;

	public PressEventDelay pressEventDelay = PressEventDelay.invokeOnIntroTween;

	/// <summary>
	/// True while a press tween runs; IsPointerDown changes made meanwhile are applied from the
	/// tween end callbacks.
	/// </summary>
	bool isTweeningNow;
	bool pressDelayed;
	bool pressed;

	public AudioClip clickSound;

	EasyTween pressTween;

	public float showHideTime = 0.2f;

	CanvasGroup canvasGroup;

	[Tooltip("Следующее нажатие возможно только после этого таймаута")]
	public float nextPressDelay = 0.5f;	// количество секунд, которые обязательно надо ожидать после нажатия на кнопку

	AnimationState animationState = AnimationState.none;

	public bool startVisible = true;

	bool _visible = true;
	public bool Visible {
		get {
			return _visible;
		}
		set {
			SetVisible (value);
		}
	}

	/// <summary>
	/// Returns early when the state already matches; otherwise it cancels any fade still running so
	/// the old fade cannot override the new request.
	/// </summary>
	public void SetVisible(bool visible, bool immidiately = false) {
		if (Visible == visible)
			return;
		// ------------------

		StopAllCoroutines ();
		if (immidiately || showHideTime < 0.01f) {
			canvasGroup.alpha = visible ? 1 : 0;
			gameObject.SetActive (visible);
			_visible = visible;
		} else {
			_visible = visible;
			// Showing starts at alpha 0 and activates the object first so the coroutine can run;
			// hiding keeps the object active until the fade ends.
			if (visible) {
				canvasGroup.alpha = 0;
				gameObject.SetActive (true);
			}
			StartCoroutine (doSetVisible (visible));
		}
	}

	IEnumerator doSetVisible(bool visible) {
		float time = 0;
		float startAlfa = visible ? 0 : 1;
		float stopAlfa = visible ? 1 : 0;
		// Runs at least one frame; with showHideTime 0.2 and 0.05 s frames, alpha steps through
		// 0.25, 0.5, 0.75 and 1.
		do {
			time += Time.deltaTime;
			canvasGroup.alpha = Mathf.Lerp ( startAlfa, stopAlfa, time / showHideTime);
			yield return 0;
		} while (time < showHideTime);
		if (! visible) {
			gameObject.SetActive (false);
		}
	}

	bool _isPointerDown;
	bool IsPointerDown {
		get{ 
			return _isPointerDown;
		}
		set{ 
			if (_isPointerDown != value) {
				_isPointerDown = value;
				if (! isTweeningNow) {
					TweenNowIfNeeded ();
				}
			}
		}
	}

	void Awake() {
		pressTween = GetComponent <EasyTween>();
		canvasGroup = GetComponent<CanvasGroup> ();
	}

	void Start() {
		// The tween must report both the intro end and the exit end, since the re-tween and
		// delayed-press logic hang on them.
		pressTween.animationParts.CallCallback = UITween.AnimationParts.CallbackCall.END_OF_INTRO_AND_END_OF_EXIT_ANIM;
		pressTween.animationParts.IntroEvents.AddListener(EndOfIntroTween);
		pressTween.animationParts.ExitEvents.AddListener(EndOfExitTween);
		// With startVisible true this returns early, as _visible already starts true.
		SetVisible (startVisible, true);
	}


	[System.Serializable]
	public class ButtonClickedEvent : UnityEvent {}
	[SerializeField]

	public ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

	public ButtonClickedEvent onClick
	{
		get { return m_OnClick; }
		set { m_OnClick = value; }
	}

	void Press() {
		
		// Further presses are ignored until ClearPressed runs after the exit tween.
		if (pressed) {
			return;
		}
		pressed = true;
		MyUtils.PlayClip (clickSound);
		// Otherwise the press waits in pressDelayed until EndOfIntroTween or EndOfExitTween
		// invokes it.
		if (pressEventDelay == PressEventDelay.invokeImmediately ||
			(pressEventDelay == PressEventDelay.invokeOnIntroTween && animationState == AnimationState.introPlayed) ||
			(pressEventDelay == PressEventDelay.invokeOnExitTween && animationState == AnimationState.exitPlayed)) {
			
			DoPressNow ();
		
		} else {
			pressDelayed = true;
		}
	}

	void DoPressNow() {
		pressed = true;
		m_OnClick.Invoke();
		pressDelayed = false;
	}

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
	{
		IsPointerDown = true;

		if (pressEventKind != PressEventKind.eventOnPointerDown) {
			return;
		}
		if (eventData.button != PointerEventData.InputButton.Left) {
			return;
		}
		Press ();
	}
    public void OnPointerUp (PointerEventData eventData)
    {
		IsPointerDown = false;
    }

	public void OnPointerExit (PointerEventData eventData)
	{
		IsPointerDown = false;
	}


	void IPointerClickHandler.OnPointerClick (PointerEventData eventData)
	{
		if (pressEventKind != PressEventKind.eventOnPointerClick) {
			return;
		}
		if (eventData.button != PointerEventData.InputButton.Left) {
			return;
		}

		Press ();
	}
		
	void TweenNowIfNeeded() {
		// A mismatch between the tween's open state and the pointer calls for one toggle; a new
		// press resets animationState so a waiting click needs this intro to finish.
		if (pressTween.IsObjectOpened () != IsPointerDown) {
			isTweeningNow = true;
			if (IsPointerDown) {
				animationState = AnimationState.none;
			}
			pressTween.OpenCloseObjectAnimation ();
		} else {
			isTweeningNow = false;
		}
	}



	public void EndOfIntroTween() {
		animationState = AnimationState.introPlayed;
		TweenNowIfNeeded ();
		if (pressDelayed && pressEventDelay == PressEventDelay.invokeOnIntroTween) {
			DoPressNow ();
		}
	}

	public void EndOfExitTween() {
		animationState = AnimationState.exitPlayed;
		TweenNowIfNeeded ();
		if (pressDelayed && pressEventDelay == PressEventDelay.invokeOnExitTween) {
			DoPressNow ();
		}
		// pressed clears only after the exit tween plus this delay, so a held button cannot fire
		// again until it is released.
		if (nextPressDelay > 0.01f) {
			Invoke ("ClearPressed", nextPressDelay);
		} else {
			ClearPressed ();
		}
	}
		
	void ClearPressed() {
		pressed = false;
	}

	public void PressTest() {
		Debug.Log ("PressTest()".Colored (Colors.red));
	}
}
