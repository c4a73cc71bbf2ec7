/*
 * On Start, shows the Amazon sprite on this Image for Amazon builds and the Google Play sprite for
 * every other build.
 */
using UnityEngine;

public class SetStoreImage : MonoBehaviour {

	UnityEngine.UI.Image img;

	public Sprite imgGooglePlay;
	public Sprite imgAppStore;
	public Sprite imgAmazon;
	public Sprite imgWindows;

	// Use this for initialization
	void Start () {
		img = GetComponent<UnityEngine.UI.Image> ();

		if (AppInfo.IsAmazonBuild)  {
			img.sprite = imgAmazon;
		} else {
            img.sprite = imgGooglePlay;
        }
    }
}
