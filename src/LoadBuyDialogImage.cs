/*
 * Picks a Resources sprite path by app id and puts it on the required Image at start.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadBuyDialogImage: MonoBehaviour {
	
	// Use this for initialization
	void Start () 
    {
        string imgName = "Puzzles/fox/image";

        // Only the three free ids are listed. The full ids and any other id fall to the fox image
        // with an error log.
        switch (AppInfo.Id) {
        case AppInfo.ID.PuzzlesForKids:
            imgName = "Puzzles/fox/image";
            break;
        case AppInfo.ID.SafariPuzzles:
            imgName = "Puzzles/panda/image";
            break;
        case AppInfo.ID.DinoPuzzles:
            imgName = "Dino-Full-512";
            break;
        default:
            imgName = "Puzzles/fox/image";
            Debug.LogError("* LoadBuyDialogImage: Unknown App: " + AppInfo.Id);
            break;
        }

        Sprite sprite = Resources.Load<Sprite>(imgName);
        // If no sprite is found, the Image keeps its existing sprite.
        if (sprite != null) {
            GetComponent<Image>().sprite = sprite;
        } else {
            Debug.LogError("* Sprite not found: " + imgName);
        }
	}
}
