/*
 * Button handlers for checking Appodeal interstitials and AdMan's play counting by hand.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;

public class MyAppodealTest : MonoBehaviour
{
    public Text isLoadedText;

    public void ShowInterstitial()
    {
        MyAppodeal.ShowInterstitial();
    }

    public void IsLoaded()
    {
        isLoadedText.text = "IsLoaded = " + MyAppodeal.IsLoadedInterstitial();
    }

    public void ShowTestScreen()
    {
        Appodeal.showTestScreen();
    }

    /// <summary>
    /// Each press adds one play and then asks for an interstitial, so it fires once the skip count
    /// is reached.
    /// </summary>
    public void SendBeforePlay()
    {
        AdMan.Notify(AdMan.AdNotification.AfterPlay);
        AdMan.Notify(AdMan.AdNotification.BeforePlay);
    }
}
