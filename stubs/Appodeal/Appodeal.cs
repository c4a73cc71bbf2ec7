// Stand-in for the Appodeal ads plugin's API (AppodealAds.Unity.Api.Appodeal): an interstitial is always at hand, showing prints a line.
using AppodealAds.Unity.Common;
using UnityEngine;

namespace AppodealAds.Unity.Api
{
    public static class Appodeal
    {
        public const int INTERSTITIAL = 3;

        public enum LogLevel { None, Debug, Verbose }

        static IInterstitialAdListener listener;
        static bool loaded;

        // Settings with no effect on the stand-in.
        public static void setLogLevel(LogLevel logLevel) { }
        public static void disableLocationPermissionCheck() { }
        public static void disableWriteExternalStoragePermissionCheck() { }
        public static void setTriggerOnLoadedOnPrecache(int adTypes, bool trigger) { }
        public static void setChildDirectedTreatment(bool value) { }

        /// <summary>The interstitial loads at once; a listener set later hears of it then.</summary>
        public static void initialize(string appKey, int adTypes)
        {
            Debug.Log("Appodeal: initialize " + appKey);
            if ((adTypes & INTERSTITIAL) != 0)
                Load();
        }

        public static void setInterstitialCallbacks(IInterstitialAdListener interstitialListener)
        {
            listener = interstitialListener;
            if (loaded)
                listener.onInterstitialLoaded(false);
        }

        public static bool isLoaded(int adTypes)
        {
            return (adTypes & INTERSTITIAL) != 0 && loaded;
        }

        /// <summary>Shows and closes the ad at once, then loads the next one.</summary>
        public static bool show(int adTypes)
        {
            if (!isLoaded(adTypes))
                return false;

            Debug.Log("Appodeal: interstitial shown");
            loaded = false;
            if (listener != null)
            {
                listener.onInterstitialShown();
                listener.onInterstitialClosed();
            }
            Load();
            return true;
        }

        public static void showTestScreen()
        {
            Debug.Log("Appodeal: test screen");
        }

        static void Load()
        {
            loaded = true;
            if (listener != null)
                listener.onInterstitialLoaded(false);
        }
    }
}
