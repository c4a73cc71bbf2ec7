/*
 * Shows the full-version app's icon. It loads the sprite "AdIcons/" followed by the enum name of
 * fullVersionAppInfo.id. If there is no full-version info, or the sprite is missing, it logs an
 * error and leaves the Image unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class LoadFullGameImage : MonoBehaviour {

    // Use this for initialization
    void Start()
    {
        var full = AppInfo.CurrentAppInfo.fullVersionAppInfo;
        if (full == null)
        {
            Debug.LogError("AppInfo.CurrentAppInfo.fullVersionAppInfo != null");
            return;
        }

        // Concatenation turns the enum into its name, so the id DinoPuzzlesFull gives
        // "DinoPuzzlesFull".
        string imgName = string.Empty + full.id;

        LoadImage(imgName);
    }

    public void LoadImage(string imgName)
    {
        string imgPath = "AdIcons/" + imgName;
        Sprite sprite = Resources.Load<Sprite>(imgPath);
        if (sprite != null)
        {
            GetComponent<Image>().sprite = sprite;
        }
        else
        {
            Debug.LogError("* Sprite not found: " + imgPath);
            return;
        }

    }
}
