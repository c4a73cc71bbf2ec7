/*
 * Decides when to show interstitial ads and which of two providers shows them, and forwards the
 * app's ad notifications to MyKidoz. The first AdMan to wake becomes a persistent singleton, adds
 * a MyKidoz component, creates MyAppodeal only if interstitials are already enabled by run day,
 * and subscribes to remote settings updates. Callers use the static Notify: AfterPlay counts
 * finished plays, and BeforePlay shows an interstitial once enough plays have passed, then resets
 * the count. Notify depends on the static instance and myKidoz set in that first Awake; if it runs
 * before then, the resulting exception is caught and logged.
 */
using UnityEngine;

public class AdMan : MonoBehaviour
{
    /// <summary>
    /// Each value selects one branch of Notify.
    /// </summary>
    public enum AdNotification { MainMenu, Play, BeforePlay, AfterPlay, ShowFlexiAd, HideFlexiAd };

    /// <summary>
    /// Holds the first AdMan that ran Awake; later AdMan objects never replace it.
    /// </summary>
    static AdMan instance = null;
    /// <summary>
    /// Number of AfterPlay notifications needed before an interstitial is tried; zero or less turns
    /// interstitials off.
    /// </summary>
    public int InterstitialPageSkipCount = 5;
    /// <summary>
    /// How many interstitials the current provider gets before switching; a zero here means the
    /// other provider never switches to this one.
    /// </summary>
    public int InterstitialCountKidoz = 1;
    public int InterstitialCountAppodeal = 1;

    /// <summary>
    /// Interstitials attempted by the current provider since it was last selected.
    /// </summary>
    public int currentInterstitialCount;
    /// <summary>
    /// 1 means MyKidoz and 2 means MyAppodeal; Awake overwrites this from InterstitialMode, and
    /// other values are clamped into 1..2 before use.
    /// </summary>
    public int currentInterstitialProvider = 2;
    public static MyKidoz myKidoz;

    /// <summary>
    /// Static, so the count survives scene loads and is shared by every AdMan.
    /// </summary>
    static int interstitialPagePlayCount;

    //  Remoute Settings
    public int InterstitialMode
    {
        // Defaults to 2 when nothing is stored; 0 stops ShowInterstitialIfNeeded from showing
        // anything.
        get { return PlayerPrefs.GetInt("InterstitialMode", 2); }
        set
        {
            PlayerPrefs.SetInt("InterstitialMode", value);
            // The log reads the value back through the getter, so it shows what PlayerPrefs now
            // holds.
            Debug.Log("* AdMan.InterstitialMode = " + InterstitialMode);
        }
    }

    public static int FirstInterstitialRunday
    {
        // Defaults to run day 3; 0 turns interstitials off entirely.
        get { return PlayerPrefs.GetInt("FirstInterstitialRunday", 3); }
        set
        {
            PlayerPrefs.SetInt("FirstInterstitialRunday", value);
            Debug.Log("* AdMan.FirstInterstitialRunday = " + FirstInterstitialRunday);
        }
    }

    public static int CrossPromoRunDays
    {
        get { return PlayerPrefs.GetInt("CrossPromoRunDays", 3); }
        set
        {
            PlayerPrefs.SetInt("CrossPromoRunDays", value);
            Debug.Log("* AdMan.CrossPromoRunDays = " + CrossPromoRunDays);
        }
    }

    /// <summary>
    /// With CrossPromoRunDays 3, a run-day count of 2 gives false and 3 gives true; a setting of 0
    /// gives false on every day.
    /// </summary>
    public static bool IsCrossPromoEnabled()
    {
        if(CrossPromoRunDays == 0) { return false; }
        if (DaysFromInstall.GetRunDayCount() < CrossPromoRunDays) { return false; }
        return true;
    }

    public static bool IsInterstitialEnabled()
    {
        if (FirstInterstitialRunday == 0) { return false; }
        if(DaysFromInstall.GetRunDayCount() < FirstInterstitialRunday) { return false; }
        return true;
    }

    #region RemoteSettings

    /// <summary>
    /// In the full version only CrossPromoRunDays is updated. The property setters write back to
    /// PlayerPrefs, so the new values last into later launches.
    /// </summary>
    void RemoteSettingsUpdated()
    {
        if (!AppInfo.IsFullVersion)
        {
            // Interstitial
            MyRS.UpdateValue("InterstitialPageSkipCount", ref InterstitialPageSkipCount);
            MyRS.UpdateValue("InterstitialCount-Kidoz", ref InterstitialCountKidoz);
            MyRS.UpdateValue("InterstitialCount-Appodeal", ref InterstitialCountAppodeal);

            InterstitialMode = MyRS.GetInt("InterstitialMode", InterstitialMode);

            FirstInterstitialRunday = MyRS.GetInt("FirstInterstitialRunday", FirstInterstitialRunday);
        }

        CrossPromoRunDays = MyRS.GetInt("CrossPromoRunDays", CrossPromoRunDays);
    }

    #endregion

    /// <summary>
    /// Any later AdMan does not set itself up and only sends MainMenu, which hides the flexi view.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Keeps the counters and the MyKidoz component alive across scene loads.
            DontDestroyOnLoad(gameObject);

            myKidoz = gameObject.AddComponent<MyKidoz>();

            if (IsInterstitialEnabled())
            {
                Debug.Log("* AdMan - MyAppodeal.CreateInstance() " + FirstInterstitialRunday + " / " + DaysFromInstall.GetRunDayCount());
                MyAppodeal.CreateInstance();
            }

            // Mode 1 starts with MyKidoz and mode 2 with MyAppodeal; the count starts at zero, so
            // the first provider gets its full quota.
            currentInterstitialProvider = InterstitialMode;
            currentInterstitialCount = 0;

            // Only the first instance subscribes, so each update is handled once.
            RemoteSettings.Updated += RemoteSettingsUpdated;
        }

        else
        {
            Notify(AdNotification.MainMenu);
        }
    }

    /// <summary>
    /// Any exception, including a null instance or myKidoz, is logged through GA.LogEvent under the
    /// notification name rather than passed to the caller.
    /// </summary>
    public static void Notify(AdNotification adNotification)
    {
        Debug.Log("* AdMan Notify: " + adNotification);
        try
        {
            switch (adNotification)
            {
                case AdNotification.MainMenu:
                    myKidoz.HideFlexiView();
                    break;
                case AdNotification.Play:
                    myKidoz.LoadInterstitial();
                    break;
                case AdNotification.BeforePlay:
                    instance.ShowInterstitialIfNeeded();
                    break;
                case AdNotification.AfterPlay:
                    interstitialPagePlayCount++;
                    break;
                case AdNotification.ShowFlexiAd:
                    myKidoz.AddOrShowFlexyView();
                    break;
                case AdNotification.HideFlexiAd:
                    myKidoz.HideFlexiView();
                    break;
                default:
                    break;
            }
        }
        catch (System.Exception e)
        {
            GA.LogEvent("Errors", "AdMan.Notify(): " + adNotification, e.Message, 0);
        }
    }
    /// <summary>
    /// With InterstitialPageSkipCount 5, the fifth AfterPlay makes the next BeforePlay attempt an
    /// interstitial.
    /// </summary>
    void ShowInterstitialIfNeeded()
    {
        if (!IsInterstitialEnabled())
        {
            Debug.Log("* AdMan - Interstitial not enabled: " + FirstInterstitialRunday + " / " + DaysFromInstall.GetRunDayCount());
            return;
        }

        Debug.Log("* AdMan, ShowInterstitialIfNeeded(), SkipCounts: " + interstitialPagePlayCount + "/" + InterstitialPageSkipCount);
        if (InterstitialPageSkipCount > 0 && InterstitialMode > 0 && interstitialPagePlayCount >= InterstitialPageSkipCount)
        {
            // Covers values such as 0 or 3 left in the field by Awake.
            currentInterstitialProvider = Mathf.Clamp(currentInterstitialProvider, 1, 2);

            // With both counts at 1, starting on provider 2: the first ad uses Appodeal (count
            // becomes 1). The next call sees 1 >= 1, switches to Kidoz and resets the count, so
            // providers alternate.
            if (currentInterstitialProvider == 1)
            {
                if (currentInterstitialCount >= InterstitialCountKidoz && InterstitialCountAppodeal > 0)
                { currentInterstitialProvider = 2; currentInterstitialCount = 0; }
            }
            else
            {
                if (currentInterstitialCount >= InterstitialCountAppodeal && InterstitialCountKidoz > 0)
                { currentInterstitialProvider = 1; currentInterstitialCount = 0; }
            }

            Debug.Log("* AdMan, ShowInterstitial, Provider: " + currentInterstitialProvider + " cnt:" + currentInterstitialCount);
            // If the chosen provider reports nothing shown, the other provider is tried once.
            if (currentInterstitialProvider == 1)
            {
                if (!myKidoz.ShowInterstitial())
                    MyAppodeal.ShowInterstitial();
            }
            else
            {
                if (!MyAppodeal.ShowInterstitial())
                    myKidoz.ShowInterstitial();
            }

            // The attempt counts toward the quota even when neither provider showed an ad.
            currentInterstitialCount++;
            interstitialPagePlayCount = 0;
        }
    }
}
