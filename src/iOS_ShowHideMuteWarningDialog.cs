/*
 * Shows a warning panel when the MuteSwitchDetector on this object reports the mute switch on, and
 * hides it when off, logging analytics. A ticked "do not show" box stops the warning for the rest
 * of the app run. That choice is kept only in a static field, not saved between launches.
 */
using UnityEngine;
using UnityEngine.UI;


public class iOS_ShowHideMuteWarningDialog : MonoBehaviour
{
    public static bool doNotShowMuteWarningChecked = false;

    public GameObject dialogGameObj;
    public Toggle doNotShowCheckbox;

    MuteSwitchDetector muteDetector;

    // Use this for initialization
    void Start()
    {

        muteDetector = GetComponent<MuteSwitchDetector>();

        muteDetector.onMuteSwitchChanged.AddListener(ShowHideMuteSwitchWarning);

        // The checkbox starts unticked and is unticked again each time the warning shows.
        doNotShowCheckbox.isOn = false;

    }

    void Destroy()
    {
        muteDetector.onMuteSwitchChanged.RemoveListener(ShowHideMuteSwitchWarning);
    }

    public void ShowHideMuteSwitchWarning(bool isMuted)
    {
        Debug.Log("ShowHideMuteSwitchWarning, isMuted = " + isMuted);
        if (isMuted)
        {
            if (!doNotShowMuteWarningChecked)
            {
                doNotShowCheckbox.isOn = false;
                dialogGameObj.SetActive(true);
                GA.LogEvent("MuteSwitch", "ON", string.Empty, 0);
            }
        }
        else
        {
            // OFF is logged only when the panel was visible, so unmuting while it is hidden
            // records nothing.
            if (dialogGameObj.active)
            {
                GA.LogEvent("MuteSwitch", "OFF", string.Empty, 0);
            }

            dialogGameObj.SetActive(false);
        }
    }

    public void OnCloseButtonPressed()
    {
        // The checkbox is read only when the panel is closed with this button.
        doNotShowMuteWarningChecked = doNotShowCheckbox.isOn;
        dialogGameObj.SetActive(false);

        GA.LogEvent("MuteSwitch", "Close", string.Empty, doNotShowMuteWarningChecked ? 1 : 0);
    }

    public void OnMoreInfoButtonPressed()
    {
        GA.OpenURL("http://torvotor.net/?act=silent", "MuteSwitch-MoreInfo");
    }
}
