/*
 * Gives a panel two calls on the item's EasyTween: collapse it to zero scale, then play its
 * open/close animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuItemStartTween : MonoBehaviour {

	EasyTween tween;

	void Awake () {
		tween = GetComponent<EasyTween> ();
	}
	
	public void HideItem() {
		tween.rectTransform.localScale = Vector2.zero;
	}

	public void StartTween() {
		tween.OpenCloseObjectAnimation ();
	}


}
