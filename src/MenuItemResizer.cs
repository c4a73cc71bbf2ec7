/*
 * Keeps a UI item square, each side equal to its parent's height, whenever the layout system runs
 * SetLayoutVertical; a size change only sets setDirty, and the next Update marks the parent's
 * layout for rebuild.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class MenuItemResizer : UIBehaviour, ILayoutSelfController {

	RectTransform parentRT;

	RectTransform rt;

	void CheckRT() {
		if (!rt) {
			rt = GetComponent<RectTransform> ();
		}
		if (!parentRT) {
            parentRT = transform.parent.GetComponent<RectTransform>();
		}
	}

	public void SetLayoutVertical () {
		ResizeMenuItem ();
	}

	public void SetLayoutHorizontal () {
	}

    void ResizeMenuItem() {
		CheckRT ();
		// A parent height of 120 makes the item 120 by 120; an unchanged size raises no rebuild.
		if (rt.sizeDelta != new Vector2 (parentRT.sizeDelta.y, parentRT.sizeDelta.y)) {
			rt.sizeDelta = new Vector2 (parentRT.sizeDelta.y, parentRT.sizeDelta.y);
			setDirty = true;
		}
	}

	public bool setDirty;
	void Update() {
		if (setDirty) {
			setDirty = false;
			SetDirty();
		}
	}

	protected void SetDirty() {
		if (!IsActive()) {
			return;
		}
		LayoutRebuilder.MarkLayoutForRebuild(parentRT);
	}

}
