/*
 * On Start, puts MyMusic's credit text, trimmed, into this object's Text.
 */
using UnityEngine;

public class SetCreditsText : MonoBehaviour {

	// Use this for initialization
	void Start () {
		UnityEngine.UI.Text text = GetComponent<UnityEngine.UI.Text> ();

		text.text = MyMusic.GetCCInfo().Trim();
	}
}
