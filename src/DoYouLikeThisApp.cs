/*
 * Decides once per app run whether to open the rating question. On the first Start only, the
 * prompt must be enabled, the user must not have been asked yet, and the DaysFromInstall run-day
 * count must have reached the threshold. When all of these hold, the popup opens through
 * MyPopupOpener after openDialogDelay. The threshold, the asked flag and the dislike flag live in
 * PlayerPrefs. The threshold defaults to 3, and remote settings can replace it.
 */
using UnityEngine;


public class DoYouLikeThisApp : MonoBehaviour {

    /// <summary>
    /// A value of zero or less turns the prompt off, and it also stops HideRateButtonIfDisliked
    /// from hiding its button.
    /// </summary>
    public static int DoYouLikeThisGameRundays
    {
        get
        {
            return PlayerPrefs.GetInt("DoYouLikeThisGameRundays", 3);
        }
        set
        {
            PlayerPrefs.SetInt("DoYouLikeThisGameRundays", value);
            Debug.Log("* Set DoYouLikeThisGameRundays = " + DoYouLikeThisGameRundays);
        }
    }

    public static bool IsUserAskedForRating
    {
        get
        {
            return PlayerPrefs.GetInt("IsAskedForRating", 0) == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("IsAskedForRating", value ? 1 : 0);
        }
    }

    public static bool UserDislikeTheApp
    {
        get
        {
            return PlayerPrefs.GetInt("UserDislikeTheApp", 0) == 0 ? false : true;
        }
        set
        {
            PlayerPrefs.SetInt("UserDislikeTheApp", value ? 1 : 0);
        }
    }

    private static bool isFirstStart = true;

    public float openDialogDelay = 1;

    // Use this for initialization
    void Start () 
    {

        if (isFirstStart && DoYouLikeThisGameRundays > 0 && !IsUserAskedForRating)
        {
            if (DaysFromInstall.GetRunDayCount() >= DoYouLikeThisGameRundays)
            {
                Invoke("OpenDialog", openDialogDelay);
            }
        }
        // The static flag is cleared even when no dialog opens, so later scene loads skip the
        // check until the app restarts.
        isFirstStart = false;


        //subscribe for changes 
        RemoteSettings.Updated += RemoteSettingsUpdated;
    }

    void OnDestroy()
    {
        RemoteSettings.Updated -= RemoteSettingsUpdated;
    }

    void RemoteSettingsUpdated()
    {
        // If the remote key is absent, the current stored value is kept.
        DoYouLikeThisGameRundays = MyRS.GetInt("DoYouLikeThisGameRundays", DoYouLikeThisGameRundays);
    }

    void OpenDialog()
    {
        GetComponent<MyPopupOpener>().OpenPopup();
    }
}
