/*
 * Sizes a GridLayoutGroup from the canvas aspect ratio at Start and on each resize event from the
 * canvas's OnRectTransformResizeEvent, unsubscribing in OnDestroy. Cell size and spacing blend
 * between the gridSizes_iPad and gridSizes_GS8 values, and the grid's constraint count switches
 * with the aspect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[ExecuteInEditMode]
public class PageSelectorGridResizer : MonoBehaviour {

	public GridLayoutGroup grid;

	[Tooltip("x: Cell Size, y: Spacing, z: reserved")]
	public Vector3 gridSizes_iPad = new Vector3(40, 18, 0);
	[Tooltip("x: Cell Size, y: Spacing, z: reserved")]
	public Vector3 gridSizes_GS8 = new Vector3(40, 20, 0);

	[Tooltip("умножаем на этот коэфициент размер по Y")]
	public float sizeY_K = 1;

	RectTransform rt;
	RectTransform canvasRT;
	Canvas canvas;

	public float currentAspect = 1;

	[Tooltip("Если аспект < этого значения - 1 линия, если больше - 2 линии")]
	public float singleLineAspect = 1.4f;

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
		
		if (! grid) {
			grid = GetComponentInChildren<GridLayoutGroup> ();
		}
		canvas = GetComponentInParent<Canvas>();
		// Requires an OnRectTransformResizeEvent on the parent canvas; without one this line
		// throws.
		canvas.GetComponent <OnRectTransformResizeEvent> ().onRectTransformResize.AddListener (OnScreenAspectChanged);
		
		ResizeGridNow ();
	}

	void OnDestroy ()  {
		if (canvas) {
			canvas.GetComponent <OnRectTransformResizeEvent> ().onRectTransformResize.RemoveListener (OnScreenAspectChanged);
		}
	}

	void ResizeGridNow() {
		if (grid) {
			CheckRT ();
			// A canvas ratio of 1.7166667 gives k 0.5: cells 40 by 40 times sizeY_K and spacing 19
			// with the defaults; Lerp clamps k outside 0 to 1.
			float k = (canvasRT.sizeDelta.x / canvasRT.sizeDelta.y - 1.3333334f) / 0.76666653f;
			float w = Mathf.Lerp(gridSizes_iPad.x, gridSizes_GS8.x, k);
			float sp = Mathf.Lerp(gridSizes_iPad.y, gridSizes_GS8.y, k);

			grid.cellSize = new Vector2 (w, w*sizeY_K);
			grid.spacing = new Vector2(sp, sp);

			currentAspect = canvasRT.sizeDelta.x / canvasRT.sizeDelta.y;
			// Example: an aspect of 1.78 exceeds the default 1.4 and sets constraintCount 1, while
			// 1.33 sets 2.
			grid.constraintCount = (currentAspect > singleLineAspect) ? 1 : 2;

			Debug.Log ("* ResizeGridNow, aspect: " + currentAspect);


		} else {
			Debug.LogError ("* grid == null");
		}
	}

	void OnScreenAspectChanged() {
		ResizeGridNow ();
	}

}
