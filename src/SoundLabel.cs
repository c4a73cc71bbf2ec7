/*
 * Plays a label's pop-in tween and sound each time it is enabled. OnEnable resets the tween to
 * zero scale and closed state so OpenCloseObjectAnimation opens it, then requests the sound after
 * soundDelay.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SoundLabel : MonoBehaviour {

	public Text label;
	public AudioClip sound;
	public float soundDelay = 0;
	public EasyTween EasyTweenStart;
	public bool zeroScaleOnEnable = false;

	float startTime = 0;
	float soundDuration = 1f;

	public void SetTextSound(string text, AudioClip mSound) {
		label.text = text;
		sound = mSound;
	}

	IEnumerator TweenShowAndPlaySound() {
		if (! EasyTweenStart.rectTransform.gameObject.activeSelf) {
			yield break;
		}
		EasyTweenStart.rectTransform.localScale = Vector2.zero;
		EasyTweenStart.animationParts.ObjectState = UITween.AnimationParts.State.CLOSE;
		EasyTweenStart.OpenCloseObjectAnimation();
		PlaySound (soundDelay);
	}

	void OnEnable() {
		StartCoroutine (TweenShowAndPlaySound ());
	}

	public void PlaySound(float delay) {
		// Sound is throttled: the value PlayClip returns becomes the timeout before the next
		// request can play.
		if (MyUtils.IsTimeoutReached(ref startTime, soundDuration)) {
			StartCoroutine (_PlaySound (delay));
		}
	}

	IEnumerator _PlaySound(float delay) {
		yield return new WaitForSeconds (delay);

		soundDuration = MyUtils.PlayClip (sound);
	}
}
