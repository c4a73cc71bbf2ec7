/*
 * Plays the open tween of each MenuItemStartTween found under this panel in Awake, one after
 * another, on enable or when TweenItems is called, optionally collapsing them first.
 */
using UnityEngine;
using System.Collections;

public class TweenMenuPanel : MonoBehaviour {

	[Tooltip("Начальная задержка анимации")]
	public float startDelay = 0.0f;
	MenuItemStartTween[] items;

	public bool zeroScaleOnEnable = true;
	public bool tweenOnEnable = true;

	[Tooltip("Задержка анимации последующих элементов")]
	public float nextDelay = 0.2f;


	void Awake () {
		items = GetComponentsInChildren<MenuItemStartTween> ();
	}
	
	public void HideItems() {
		foreach (var item in items) {
			item.HideItem ();
		}
	}

	public void TweenItems() {
		if (zeroScaleOnEnable) {
			HideItems ();
		}
		StartCoroutine (doTweenItems ());
	}

	IEnumerator doTweenItems() {
		yield return new WaitForSeconds (startDelay);
		if (items.Length > 0) {
			items [0].StartTween ();
		}

		// Staggered start: with startDelay 0 and nextDelay 0.2, three items start at 0, 0.2 and
		// 0.4 seconds.
		for (int i = 1; i < items.Length; ++i) {
			yield return new WaitForSeconds (nextDelay);
			items [i].StartTween ();
		}
	}

	void OnEnable() {
		if (tweenOnEnable) {
			TweenItems ();
		}
	}

}
