// Stand-in for the Appodeal ads plugin's interstitial listener interface (AppodealAds.Unity.Common).
namespace AppodealAds.Unity.Common
{
    public interface IInterstitialAdListener
    {
        void onInterstitialLoaded(bool isPrecache);
        void onInterstitialShown();
        void onInterstitialClosed();
    }
}
