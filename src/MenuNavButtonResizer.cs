/*
 * Places and sizes a side navigation button from the canvas aspect ratio, at Start and whenever
 * its own RectTransform dimensions change; position and width blend between the sizes_iPad and
 * sizes_GS8 values, and the x offset is mirrored negative unless isButtonLeft is set.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MenuNavButtonResizer : MonoBehaviour {

	public GridLayoutGroup grid;

	[Tooltip("x: Button PosX, y: Width, z: reserved")]
	public Vector3 sizes_iPad = new Vector3(40, 60, 0);
	[Tooltip("x: Button PosX, y: Width, z: reserved")]
	public Vector3 sizes_GS8 = new Vector3(60, 80, 0);

	RectTransform rt;
	RectTransform canvasRT;

	[Tooltip("Button shift on iPhoneX")]
	public int notch_iPhoneX = 40;
	public bool isButtonLeft;

	void CheckRT() {
		if (!canvasRT) {
			canvasRT = GetComponentInParent<Canvas> ().GetComponent<RectTransform> ();
		}
		if (!rt) {
			rt = GetComponent<RectTransform> ();
		}
	}

	void Start () {
		CheckRT ();
		ResizeButtonNow ();
	}

	void ResizeButtonNow() {
		CheckRT ();
		// k is 0 at a canvas width/height of 1.3333334 and 1 at 1.3333334 + 0.76666653, and Lerp
		// clamps it; a ratio of 1.7166667 gives k 0.5, x 50 (or -50 on the right) and width 70
		// with the defaults.
		float k = (canvasRT.sizeDelta.x / canvasRT.sizeDelta.y - 1.3333334f) / 0.76666653f;
		const int isIphoneX = 0;
		float x = (Mathf.Lerp(sizes_iPad.x, sizes_GS8.x + isIphoneX * notch_iPhoneX, k)) * (isButtonLeft ? 1 : -1);
		float w = Mathf.Lerp(sizes_iPad.y, sizes_GS8.y, k);

		rt.sizeDelta = new Vector2 (w, rt.sizeDelta.y);
		rt.anchoredPosition = new Vector2 (x, rt.anchoredPosition.y);
	}

	void OnRectTransformDimensionsChange() {
		ResizeButtonNow ();
	}
}
