/*
 * Matches the provider calls AdMan makes, but every method is empty or returns false. When Kidoz
 * is chosen, AdMan falls back to MyAppodeal, and flexi notifications do nothing.
 */
using UnityEngine;

public class MyKidoz : MonoBehaviour
{
    public static bool IsKidozEnabled { get { return false; } }

    public void AddOrShowFlexyView() { }

    public void AddFlexiView() { }

    public void ShowFlexiView() { }

    public void HideFlexiView() { }

    public void ShowHidePanel(bool visible) { }

    public void ExpandPanel() { }

    public void CollapsePanelView() { }

    // interstitial
    public void LoadInterstitial() { }

    public bool IsLoadedInterstitial()
    {
        return false;
    }

    /// <summary>
    /// Returning false makes AdMan try MyAppodeal instead.
    /// </summary>
    public bool ShowInterstitial()
    {
        return false;
    }

    // Rewarded Video
    public void LoadRewarded()
    {
    }

    public void ShowRewarded()
    {
    }
}
