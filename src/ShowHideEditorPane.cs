using UnityEngine;

public class ShowHideEditorPane : MonoBehaviour {

	public GameObject editorPane;

	// Use this for initialization
	void Start () {
		// The pane starts hidden in every run.
		editorPane.SetActive (false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
