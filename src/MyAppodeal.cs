/*
 * Wraps the Appodeal SDK for interstitials only. CreateInstance makes a GameObject holding this
 * component. Start, not CreateInstance, sets the singleton: the first MyAppodeal initializes the
 * SDK with the app key, registers itself for callbacks and persists, and any later one destroys
 * itself. The static ShowInterstitial reports through its return value whether an ad was loaded
 * and shown, which AdMan uses to fall back to the other provider. The callback handlers only log
 * analytics events.
 */
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;
using UnityEngine;

public class MyAppodeal : MonoBehaviour, IInterstitialAdListener
{
    /// <summary>
    /// Stays null until the new object's Start runs, so a second CreateInstance in the same frame
    /// also creates an object, which then destroys itself in Start.
    /// </summary>
    static public MyAppodeal instance = null;

    public static void CreateInstance()
    {
        if (instance == null)
        {
            var go = new GameObject("MyAppodeal");
            go.AddComponent<MyAppodeal>();
        }
    }

    void Start()
    {
        if (instance == null)
        {
            Initialize();

            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void Initialize()
    {
        string appKey = AppInfo.CurrentAppInfo.appodealInfo.AppKey;
        Debug.Log("* MyAppodeal.Initialize, appKey: " + appKey);

        // These options are set before Appodeal.initialize so that they apply to this session.
        Appodeal.setLogLevel(Appodeal.LogLevel.Verbose);

        Appodeal.disableLocationPermissionCheck();
        Appodeal.disableWriteExternalStoragePermissionCheck();

        // Makes onInterstitialLoaded fire for precache ads too, which is why it receives
        // isPrecache.
        Appodeal.setTriggerOnLoadedOnPrecache(Appodeal.INTERSTITIAL, true);
        Appodeal.setChildDirectedTreatment(true);
        Appodeal.initialize(appKey, Appodeal.INTERSTITIAL);
        Appodeal.setInterstitialCallbacks(this);
    }

    public static bool IsLoadedInterstitial()
    {
        return Appodeal.isLoaded(Appodeal.INTERSTITIAL);
    }

    /// <summary>
    /// Returns false without showing anything when no interstitial is loaded.
    /// </summary>
    public static bool ShowInterstitial()
    {
        if (Appodeal.isLoaded(Appodeal.INTERSTITIAL))
        {
            GA.LogEvent("MyAppodeal", "ShowInterstitial", "OK", 0);
            Appodeal.show(Appodeal.INTERSTITIAL);
            return true;
        }
        GA.LogEvent("MyAppodeal", "ShowInterstitial", "Not Loaded", 0);
        return false;
    }

    #region Callback Handlers

    public void onInterstitialLoaded(bool isPrecache)
    { GA.LogEvent("MyAppodeal", "Interstitial", "Loaded", 0); }

    public void onInterstitialFailedToLoad()
    { GA.LogEvent("MyAppodeal", "Interstitial", "Failed to load", 0); }

    public void onInterstitialShown()
    { GA.LogEvent("MyAppodeal", "Interstitial", "Shown", 0);
        // A second event under the Interstitial category names the provider that showed the ad.
        GA.LogEvent("Interstitial", "Appodeal", string.Empty, 0);
    }

    public void onInterstitialClosed()
    { GA.LogEvent("MyAppodeal", "Interstitial", "Closed", 0); }

    public void onInterstitialClicked()
    { GA.LogEvent("MyAppodeal", "Interstitial", "Clicked", 0); }

    public void onInterstitialExpired()
    { GA.LogEvent("MyAppodeal", "Interstitial", "Expired", 0); }

    #endregion
}
