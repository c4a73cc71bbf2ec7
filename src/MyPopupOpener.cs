using UnityEngine;

/// <summary>
/// Opens popupPrefab on the canvas. Shares ParentalGateOpenURL's canvas lookup (Start) and its OpenPopup steps.
/// </summary>
public class MyPopupOpener : ParentalGateOpenURL
{
    public GameObject popupPrefab;

    public void OpenPopup()
    {
        Debug.Log("* MyPopupOpener.OpenPopup: " + popupPrefab.name);
        OpenPopup(popupPrefab);
    }
}
