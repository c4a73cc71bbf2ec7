/*
 * Builds a catalog of app descriptions indexed by the ID enum, and exposes the running app's
 * details, store links, install checks and app launching. CheckAppInfo fills appInfoArray on first
 * use and then sets currentAppInfo. The static accessors that read currentAppInfo call
 * CheckAppInfo first, so the catalog exists before any read. Free editions point to their full
 * edition through fullVersionAppInfo, which purchase links, install checks and launching all
 * follow. Names and store links are derived from bundleId, and package lookups go through Unity's
 * Android Java bridge.
 */
using UnityEngine;
using System.IO;
using System;


/// <summary>
/// Each instance describes one app edition: its ID, bundle id, display name, platform ids, ad keys,
/// social ids, tracking code and optional full edition. Instances also cache whether that app is
/// installed on the device.
/// </summary>
public class AppInfo
{
    /// <summary>
    /// The values are used directly as indices into appInfoArray, so each value's position is its
    /// slot. NOT_DEFINED never gets an entry in CheckAppInfo, so Get(ID.NOT_DEFINED) returns null.
    /// </summary>
    public enum ID
    {
        LearnAnimalsFree,
        LearnAnimalsEx,
        Nature,
        VegeFruits,
        HumanWorld,
        Transport,
        LearnAnimalsExBetaTest,
        SaveAnimalsFree,
		SaveAnimalsFull,
		LearnToRead,
        PuzzlesForKids,
        PuzzlesForKidsFull,
        SafariPuzzles,
        SafariPuzzlesFull,
        Microcosm,
        DinoPuzzles,
        DinoPuzzlesFull,
        NOT_DEFINED
    }


    /// <summary>
    /// Wraps a single application id string; the vkInfo and facebookInfo fields each hold one.
    /// </summary>
    public struct SocialNetworkInfo
    {
        public SocialNetworkInfo(string ApplicationId)
        {
            this.ApplicationId = ApplicationId;
        }
        public string ApplicationId;
    }

    /// <summary>
    /// Stores one ad key per store. Only AppKey reads the stored keys, and it chooses between the
    /// Google Play and Amazon keys.
    /// </summary>
    public struct AppodealInfo
    {
        public AppodealInfo(string AppKeyGooglePlay, string AppKeyAmazon, string AppKeyIOS)
        {
            this.AppKeyGooglePlay = AppKeyGooglePlay;
            this.AppKeyAmazon = AppKeyAmazon;
            this.AppKeyIOS = AppKeyIOS;
        }

        /// <summary>
        /// Selects the key for the current build: the Amazon key when IsAmazonBuild is true,
        /// otherwise the Google Play key.
        /// </summary>
        public string AppKey
        {
            get
            {
                if (AppInfo.IsAmazonBuild) return AppKeyAmazon;
                else return AppKeyGooglePlay;
            }
        }

        string AppKeyGooglePlay;
        string AppKeyAmazon;
        string AppKeyIOS;
    }

    public ID id;
    public string appName;
    /// <summary>
    /// Drives appNameExt, every store link built here, and the Android package lookups in the
    /// install and launch checks.
    /// </summary>
    public string bundleId;
    public string appleId;

    public string wp8AppId;
    public string wp10AppId;

    /// <summary>
    /// Each entry registered in CheckAppInfo appends its own query suffix to this default, so every
    /// instance starts from the same base value.
    /// </summary>
    public string websiteLink = "http://torvotor.net";
    public SocialNetworkInfo vkInfo;
    public SocialNetworkInfo facebookInfo;
    public AppodealInfo appodealInfo;

    public string googleLVL;

    /// <summary>
    /// Null for editions that are themselves full. For a free edition it is set to the full
    /// edition's instance, which must already be stored in appInfoArray when the free edition is
    /// built.
    /// </summary>
    public AppInfo fullVersionAppInfo;

    public string googleAnalyticsTrackingCode;

    /// <summary>
    /// Stays null until CheckAppInfo finishes. That null is the test CheckAppInfo uses to decide
    /// whether the catalog still has to be built.
    /// </summary>
    private static AppInfo currentAppInfo;

    /// <summary>
    /// Sized from the number of ID names, including NOT_DEFINED, so casting any ID value to int
    /// gives a valid index.
    /// </summary>
    static AppInfo[] appInfoArray = new AppInfo[Enum.GetNames(typeof(ID)).Length];

    static bool isDebugMode = false;
    public static bool IsDebugMode
    {
        get
        {
            return true;
        }
        set
        {
            isDebugMode = value;
        }
    }

    static bool isProfilerOn = false;
    /// <summary>
    /// Reports true only when the stored flag is set and IsDebugMode is also true.
    /// </summary>
    public static bool IsProfilerOn
    {
        get
        {
            return isProfilerOn && IsDebugMode;
        }
        set
        {
            isProfilerOn = value;
        }
    }

    /// <summary>
    /// Runs CheckAppInfo first, so the first read of this property also builds the whole catalog.
    /// </summary>
    public static AppInfo CurrentAppInfo
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo;
		}
	}

	/// <summary>
	/// Per-instance cache for isAppInstalled. appInstalled holds the last probe result, and
	/// lastAppCheckTime is passed by ref to MyUtils.IsTimeoutReached to decide when to probe again.
	/// </summary>
	bool appInstalled = false;
	float lastAppCheckTime = -9999.0f;

    /// <summary>
    /// Public lookup. Runs CheckAppInfo so the array is filled, then indexes it by the ID value.
    /// </summary>
    public static AppInfo Get(ID id)
    {
        CheckAppInfo();
        return _get(id);
    }

    /// <summary>
    /// Reads the array without calling CheckAppInfo. CheckAppInfo uses this to link free editions
    /// to full ones while currentAppInfo is still null. Calling Get there instead would re-enter
    /// CheckAppInfo, which would start the build again and never finish.
    /// </summary>
    static AppInfo _get(ID id)
    {
        return appInfoArray[(int)id];
    }

    public AppInfo(ID id, string bundleId)
    {
        this.id = id;
        this.bundleId = bundleId;
    }

    public static bool IsAmazonBuild
    {
        get
        {
            return false;
        }
    }

    public static bool IsAmazonUndergroundBuild
    {
        get
        {
            return false;
        }
    }

    /// <summary>
    /// Returns a platform label chosen from IsAmazonBuild. LongAppNameStr uses it as the first part
    /// of its result.
    /// </summary>
    public static string Platform
    {
        get
        {
            if (IsAmazonBuild) return "Amazon";
            return "Android";
        }
    }

    public static bool IsFullVersion
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.isFullVersion;
        }
    }

    public static bool IsInAppPurchaseSupported
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.isInAppPurchaseSupported;
        }
    }

    /// <summary>
    /// Returns true for a fixed set of paid editions. LearnToRead and Microcosm return
    /// AppSettings.IsPurchased instead, and every other ID returns false. Those two IDs are the
    /// same ones isInAppPurchaseSupported accepts, so in-app purchase decides their full status.
    /// </summary>
    public bool isFullVersion
    {
        get
        {
            switch (id)
            {
                case ID.LearnAnimalsEx:
				case ID.SaveAnimalsFull:
                case ID.Nature:
                case ID.HumanWorld:
                case ID.LearnAnimalsExBetaTest:
                case ID.PuzzlesForKidsFull:
                case ID.SafariPuzzlesFull:
                case ID.DinoPuzzlesFull:
                    return true;
				case ID.LearnToRead:
                case ID.Microcosm:
                    return AppSettings.IsPurchased;
                default:
                    return false;
            }
        }
    }
    /// <summary>
    /// Returns true only for LearnToRead and Microcosm, matching the IDs whose isFullVersion
    /// depends on a purchase.
    /// </summary>
    public bool isInAppPurchaseSupported
    {
        get
        {
            switch (id)
            {
                case ID.LearnToRead:
                case ID.Microcosm:
                    return true;
                default:
                    return false;
            }
        }
    }

    public static ID Id
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.id;
        }
    }

    public static string BundleId
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.bundleId;
        }
    }

    public static string AppNameExt
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.appNameExt;
        }
    }

    /// <summary>
    /// Takes the last dot-separated segment of the bundle id and trims spaces and dots from it.
    /// Example: "net.torvotor.PuzzlesForKids" gives ".PuzzlesForKids", which becomes
    /// "PuzzlesForKids".
    /// </summary>
    public string appNameExt
    {
        get
        {
            char[] trimChars = new char[] { ' ', '.' };
			CheckAppInfo();
			
            string ext = System.IO.Path.GetExtension(bundleId);
            if (IsAmazonUndergroundBuild)
                ext = System.IO.Path.GetExtension(System.IO.Path.ChangeExtension(bundleId, string.Empty).Trim(trimChars));

            // This ID replaces the segment taken from the bundle id, so its localized name key and
            // URL scheme are built from "LearnAnimals-Full".
            if (id == ID.LearnAnimalsEx) ext = "LearnAnimals-Full";
            return ext.Trim(trimChars);
        }
    }

    public static string LongAppNameStr
    {
        get
        {
            // Joins the platform label, the current app's name segment and the current language
            // string with hyphens, for example "Android-PuzzlesForKids-" followed by the language
            // string.
            return Platform + "-" + AppNameExt + "-" + MyLang.CurrentLanguageStr;
        }
    }

    /// <summary>
    /// Example: PuzzlesForKids gives "torvotor-PuzzlesForKids".
    /// </summary>
    public string appUrlScheme
    {
        get
        {
			CheckAppInfo();
			string ext = appNameExt;
			char[] trimChars = new char[] {' ', '.'};
            return ("torvotor-" + ext.Trim(trimChars));
        }
    }
    
    public string getLocalizedAppName
    {
        get
        {
            // Builds the lookup key from appNameExt, so PuzzlesForKids looks up
            // "APPNAME:PuzzlesForKids" through MyLang.Get.
            return MyLang.Get("APPNAME:" + appNameExt);
        }
    }

    /// <summary>
    /// Returns the developer's listing page on the store chosen by IsAmazonBuild. It does not
    /// depend on which app is current.
    /// </summary>
    public static string AllAppsUrl
    {
        get
        {
            if (IsAmazonBuild)
                return "amzn://apps/android?s=TORVOTOR";
            return "https://play.google.com/store/apps/developer?id=TORVOTOR";
        }
    }

    public static string AppPurchaseURL
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.appPurchaseURL;
        }
    }

    /// <summary>
    /// With webLink true, returns the store's web page for the package; otherwise it returns a
    /// store URI scheme meant to open in the store app. Google Play links of both kinds get the
    /// string from GA.GetGooglePlayParamString appended. Amazon links get nothing extra.
    /// </summary>
    public static string GetAndroidMarketLink(string bundleId, bool webLink)
    {
        if (webLink)
        {
			if (IsAmazonBuild)
				return "http://www.amazon.com/gp/mas/dl/android?p=" + bundleId;
			else
                return "http://play.google.com/store/apps/details?id=" + bundleId + GA.GetGooglePlayParamString();
        }

        if (IsAmazonBuild)
            return "amzn://apps/android?p=" + bundleId;
		else
            return "market://details?id=" + bundleId + GA.GetGooglePlayParamString();
    }

    public string appDownloadURL
    {
        get
        {
            return GetAndroidMarketLink(bundleId, false);
        }
    }

    /// <summary>
    /// Sends buyers to the full edition when one is linked. For example, PuzzlesForKids yields the
    /// store link for the PuzzlesForKidsFull bundle id, while an entry with no full edition links
    /// to its own page.
    /// </summary>
    public string appPurchaseURL
    {
        get
        {
            if (fullVersionAppInfo != null)
                return GetAndroidMarketLink(fullVersionAppInfo.bundleId, false);

            return GetAndroidMarketLink(bundleId, false);
        }
    }

    public static string AppRateURL
    {
        get
        {
            CheckAppInfo();
            return currentAppInfo.appRateURL;
        }
    }

    /// <summary>
    /// Builds the same store-app link as appDownloadURL, so rating and downloading open the same
    /// store page.
    /// </summary>
    public string appRateURL
    {
        get
        {
			return GetAndroidMarketLink(bundleId, false);
        }
    }
        
    /// <summary>
    /// Probes the device directly, without the cache. It asks the current Unity activity's
    /// PackageManager for a launch intent for the app's bundle id. The using declarations release
    /// each Java reference when the method exits, on every return path.
    /// </summary>
    protected static bool IsAppInstalledForced(AppInfo app)
    {
        try
        {
            using AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

            using AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", app.bundleId);

            // A null launch intent means the package manager found nothing launchable for that
            // bundle id, so the app counts as not installed.
            if (launchIntent == null)
            {
                Debug.Log("App NOT Installed ->" + app.bundleId + "  launchIntent == null");
                return false;
            }

            Debug.LogWarning("App Installed! ->" + app.bundleId);
            return true;
        }
        catch (Exception ex)
        {
            Debug.LogWarning("App NOT Installed ->" + app.bundleId + "  Error: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Looks at the first digit in SystemInfo.operatingSystem and reports whether it is '8'. For
    /// "Windows 8.1 (6.3.9600) 64bit", the first digit is '8', giving true. For "Windows 10 ...",
    /// the scan stops at '1', giving false. A string with no digits gives false.
    /// </summary>
    public static bool IsWindows8x()
    {
        if (SystemInfo.operatingSystemFamily != OperatingSystemFamily.Windows) return false;

        string operatingSystem = SystemInfo.operatingSystem;

        for (int i = 0; i < operatingSystem.Length; ++i)
        {
            if (operatingSystem[i] == '8')
                return true;

            // Stopping at the first digit that is not '8' keeps later digits, such as build
            // numbers, from matching.
            if (operatingSystem[i] >= '0' && operatingSystem[i] <= '9')
                break;
        }

        return false;
    }

    /// <summary>
    /// Same first-digit test as IsWindows8x, but it returns false at once unless the OS string
    /// contains "Windows Phone".
    /// </summary>
    public static bool IsWindowsPhone8x()
    {
        if (SystemInfo.operatingSystemFamily != OperatingSystemFamily.Windows) return false;

        string operatingSystem = SystemInfo.operatingSystem;
        if (operatingSystem.IndexOf("Windows Phone") < 0) return false;

        for (int i = 0; i < operatingSystem.Length; ++i)
        {
            if (operatingSystem[i] == '8')
                return true;

            if (operatingSystem[i] >= '0' && operatingSystem[i] <= '9')
                break;
        }

        return false;
    }

    /// <summary>
    /// First checks the app's own cached status, which already covers its linked full edition. It
    /// then reads the full edition's own cache through Get, which refreshes on that instance's own
    /// timer.
    /// </summary>
    public static bool IsAppInstalled(ID id)
    {
        AppInfo app = Get(id);
        if (app.isAppInstalled) return true;

        if (app.fullVersionAppInfo != null)
            return Get(app.fullVersionAppInfo.id).isAppInstalled;

        return false;
    }

    /// <summary>
    /// Reprobes only when MyUtils.IsTimeoutReached, called with a 30-second argument and this
    /// instance's lastAppCheckTime, reports a timeout. Otherwise it returns the cached appInstalled
    /// value.
    /// </summary>
    public bool isAppInstalled
    {
        get
        {
            if (MyUtils.IsTimeoutReached(ref lastAppCheckTime, 30.0f))
            {
                try
                {
                    appInstalled = IsAppInstalledForced(this);
                    // Treats a free edition as installed when its full edition is installed. The
                    // cached flag therefore means that some edition of this app is present.
                    if (!appInstalled && fullVersionAppInfo != null)
                        appInstalled = IsAppInstalledForced(fullVersionAppInfo);
                }
                catch (Exception ex)
                {
                    Debug.LogError("Error: " + ex.Message);
                    appInstalled = false;
                }
            }

            return appInstalled;
        }
    }


    /// <summary>
    /// Looks up the launch intent the same way as IsAppInstalledForced and, if one exists, starts
    /// it from the current Unity activity. It returns false when there is no intent or when any
    /// bridge call throws.
    /// </summary>
    static bool StartAppIfInstalled(AppInfo app)
    {
        Debug.Log("StartAppIfInstalled( " + app.bundleId + " )");

        try
        {
            using AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
            using AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

            using AndroidJavaObject launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", app.bundleId);

            if (launchIntent == null)
            {
                Debug.Log("App NOT Installed ->" + app.bundleId + "  launchIntent == null");
                return false;
            }

            Debug.Log("App Installed, starting!");

            // Hands the app's own launch intent to the current activity, so control moves to the
            // other app.
            ca.Call("startActivity", launchIntent);
            Debug.Log("OK!");
            return true;
        }
        catch (Exception ex)
        {
            Debug.Log("App NOT Installed ->" + app.bundleId + "  Error: " + ex.Message);
            return false;
        }
    }

    /// <summary>
    /// Prefers the full edition: if it is linked and installed, that edition is launched. Otherwise
    /// the app itself is launched if installed. Both paths probe the device directly rather than
    /// using the isAppInstalled cache, and the launch helper then looks up the intent again.
    /// </summary>
    public bool StartAppIfInstalled()
    {
        if (fullVersionAppInfo != null && IsAppInstalledForced(fullVersionAppInfo))
            return StartAppIfInstalled(fullVersionAppInfo);

        if (IsAppInstalledForced(this))
            return StartAppIfInstalled(this);

        return false;
    }


    /// <summary>
    /// On first call, creates one instance per registered ID and stores it at its index in
    /// appInfoArray, then sets currentAppInfo. Later calls return immediately because
    /// currentAppInfo is no longer null.
    /// </summary>
    public static void CheckAppInfo()
    {
        if (currentAppInfo == null)
        {
            AppInfo appInfo;

            // Full editions are created before the free editions that reference them, because _get
            // reads whatever the array holds at that moment. If DinoPuzzles were built before
            // DinoPuzzlesFull, its fullVersionAppInfo would be null.
            appInfo = new AppInfo(ID.DinoPuzzlesFull, "net.torvotor.DinoPuzzlesFull");
            appInfo.appName = "Dino Puzzles (FULL)";
            appInfo.appleId = "APPLE_APP_ID_DINO_PUZZLES_FULL";
            appInfo.wp8AppId = "???";
            appInfo.wp10AppId = "???";
			appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=dino";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("???");
			appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "???";
    
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_DINO_PUZZLES_FULL";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.DinoPuzzles, "net.torvotor.DinoPuzzles");
            appInfo.appName = "Dino Puzzles";
            appInfo.appleId = "APPLE_APP_ID_DINO_PUZZLES";
            appInfo.wp8AppId = "???";
            appInfo.wp10AppId = "???";
			// Links this free edition to the full-edition instance stored just above. Both the
			// purchase URL and the install and launch checks follow this link.
			appInfo.fullVersionAppInfo = _get(ID.DinoPuzzlesFull);
			appInfo.websiteLink += "/?app=dino";
			appInfo.appodealInfo = new AppodealInfo("APPODEAL_KEY_GOOGLEPLAY_DINO_PUZZLES", "APPODEAL_KEY_AMAZON_DINO_PUZZLES", "APPODEAL_KEY_IOS_DINO_PUZZLES");
            appInfo.vkInfo = new SocialNetworkInfo("???");
            appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "???";			
			
			appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_DINO_PUZZLES";
            
            appInfoArray[(int)appInfo.id] = appInfo;
					
            appInfo = new AppInfo(ID.SafariPuzzlesFull, "net.torvotor.SafariPuzzlesFull");
            appInfo.appName = "Kids Puzzles (FULL)";
            appInfo.appleId = "APPLE_APP_ID_SAFARI_PUZZLES_FULL";
			appInfo.wp8AppId = "WP8_APP_ID_SAFARI_PUZZLES_FULL";
			appInfo.wp10AppId = "WP10_APP_ID_SAFARI_PUZZLES_FULL";
			appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=safari";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("???");
			appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "???";
    
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_SAFARI_PUZZLES_FULL";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.SafariPuzzles, "net.torvotor.SafariPuzzles");
            appInfo.appName = "Kids Puzzles";
            appInfo.appleId = "APPLE_APP_ID_SAFARI_PUZZLES";
			appInfo.wp8AppId = "WP8_APP_ID_SAFARI_PUZZLES";
			appInfo.wp10AppId = "WP10_APP_ID_SAFARI_PUZZLES";
			appInfo.fullVersionAppInfo = _get(ID.SafariPuzzlesFull);
            appInfo.websiteLink += "/?app=safari";
            appInfo.appodealInfo = new AppodealInfo("APPODEAL_KEY_GOOGLEPLAY_SAFARI_PUZZLES", "APPODEAL_KEY_AMAZON_SAFARI_PUZZLES", "APPODEAL_KEY_IOS_SAFARI_PUZZLES");
            appInfo.vkInfo = new SocialNetworkInfo("???");
            appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "???";    
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_SAFARI_PUZZLES";
					
			appInfoArray[(int)appInfo.id] = appInfo;

			appInfo = new AppInfo (ID.PuzzlesForKidsFull, "net.torvotor.PuzzlesForKidsFull");
			appInfo.appName = "Puzzles for Kids (FULL)";
			appInfo.appleId = "APPLE_APP_ID_PUZZLES_FOR_KIDS_FULL";
			appInfo.wp8AppId = "WP8_APP_ID_PUZZLES_FOR_KIDS_FULL";
			appInfo.wp10AppId = "WP10_APP_ID_PUZZLES_FOR_KIDS_FULL";
			appInfo.fullVersionAppInfo = null;
			appInfo.websiteLink += "/?app=puzzles";
			appInfo.appodealInfo = new AppodealInfo("Android", "Amazon", "IOS");
			appInfo.vkInfo = new SocialNetworkInfo ("???");
			appInfo.facebookInfo = new SocialNetworkInfo("???");
			appInfo.googleLVL = "???";

			appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_PUZZLES_FOR_KIDS_FULL";

			appInfoArray [(int)appInfo.id] = appInfo;

			appInfo = new AppInfo (ID.PuzzlesForKids, "net.torvotor.PuzzlesForKids");
			appInfo.appName = "Puzzles for Kids";
			appInfo.appleId = "APPLE_APP_ID_PUZZLES_FOR_KIDS";
			appInfo.wp8AppId = "WP8_APP_ID_PUZZLES_FOR_KIDS";
			appInfo.wp10AppId = "WP10_APP_ID_PUZZLES_FOR_KIDS";
			appInfo.fullVersionAppInfo = _get(ID.PuzzlesForKidsFull);
			appInfo.websiteLink += "/?app=puzzles";
			appInfo.appodealInfo = new AppodealInfo ("APPODEAL_KEY_GOOGLEPLAY_PUZZLES_FOR_KIDS", "APPODEAL_KEY_AMAZON_PUZZLES_FOR_KIDS", "APPODEAL_KEY_IOS_PUZZLES_FOR_KIDS");
			appInfo.vkInfo = new SocialNetworkInfo ("???");
			appInfo.facebookInfo = new SocialNetworkInfo("???");
			appInfo.googleLVL = "???";			
			
			appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_PUZZLES_FOR_KIDS";

			appInfoArray [(int)appInfo.id] = appInfo;

            appInfo = new AppInfo(ID.SaveAnimalsFull, "net.torvotor.SaveAnimalsFull");
            appInfo.appName = "Учись читать (полная)";
            appInfo.appleId = "APPLE_APP_ID_SAVE_ANIMALS_FULL";
            appInfo.wp8AppId = "WP8_APP_ID_SAVE_ANIMALS_FULL";
            appInfo.wp10AppId = "WP10_APP_ID_SAVE_ANIMALS_FULL";
            appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=sa";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("???");
            appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_SAVE_ANIMALS_FULL";
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_SAVE_ANIMALS_FULL";

            appInfoArray[(int)appInfo.id] = appInfo;


            appInfo = new AppInfo(ID.SaveAnimalsFree, "net.torvotor.SaveAnimalsFree");
			appInfo.appName = "Учись читать, спасай зверей";
			appInfo.appleId = "APPLE_APP_ID_SAVE_ANIMALS_FREE";
			appInfo.wp8AppId = "WP8_APP_ID_SAVE_ANIMALS_FREE";
			appInfo.wp10AppId = "WP10_APP_ID_SAVE_ANIMALS_FREE";
			// Works only because SaveAnimalsFull was stored in the array a few lines earlier.
			appInfo.fullVersionAppInfo = _get(ID.SaveAnimalsFull);
			appInfo.websiteLink += "/?app=sa";
			appInfo.appodealInfo = new AppodealInfo("APPODEAL_KEY_GOOGLEPLAY_SAVE_ANIMALS_FREE", "Amazon", "APPODEAL_KEY_IOS_SAVE_ANIMALS_FREE");			
			appInfo.vkInfo = new SocialNetworkInfo("???");
            appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_SAVE_ANIMALS_FREE";
        
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_SAVE_ANIMALS_FREE";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.LearnToRead, "net.torvotor.LearnToRead");
            appInfo.appName = "Learn to Read & Save the Animals";
            appInfo.appleId = "APPLE_APP_ID_LEARN_TO_READ";
            appInfo.wp8AppId = "WP8_APP_ID_LEARN_TO_READ";
            appInfo.wp10AppId = "WP10_APP_ID_LEARN_TO_READ";
            appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=lr";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "APPODEAL_KEY_IOS_LEARN_TO_READ");
            appInfo.vkInfo = new SocialNetworkInfo("???");
            appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = string.Empty;
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_LEARN_TO_READ";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.LearnAnimalsEx, "net.torvotor.LearnAnimalsEx");
            appInfo.appName = "Animals";
            appInfo.appleId = "APPLE_APP_ID_LEARN_ANIMALS_EX";
            appInfo.wp8AppId = "WP8_APP_ID_LEARN_ANIMALS_EX";
            appInfo.wp10AppId = "WP10_APP_ID_LEARN_ANIMALS_EX";
            appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=a";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_LEARN_ANIMALS_EX");
            appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_LEARN_ANIMALS_EX");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_LEARN_ANIMALS_EX";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_LEARN_ANIMALS_EX";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.LearnAnimalsExBetaTest, "net.torvotor.LearnAnimalsExBetaTest");
            appInfo.appName = "Animals Test";
            appInfo.appleId = "?????";
            appInfo.wp8AppId = "?????";
            appInfo.wp10AppId = "???";
            appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=a";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_LEARN_ANIMALS_EX_BETA_TEST");
            appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_LEARN_ANIMALS_EX");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_LEARN_ANIMALS_EX_BETA_TEST";
            
            appInfo.googleAnalyticsTrackingCode = "???";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.LearnAnimalsFree, "net.torvotor.LearnAnimals");
            appInfo.appName = "Animals";
            appInfo.appleId = "APPLE_APP_ID_LEARN_ANIMALS";
            appInfo.wp8AppId = "WP8_APP_ID_LEARN_ANIMALS";
            appInfo.wp10AppId = "WP10_APP_ID_LEARN_ANIMALS";
            // LearnAnimalsEx was stored earlier in this method, so this link resolves to that
            // instance.
            appInfo.fullVersionAppInfo = _get(ID.LearnAnimalsEx);
            appInfo.websiteLink += "/?app=a";
            appInfo.appodealInfo = new AppodealInfo("APPODEAL_KEY_GOOGLEPLAY_LEARN_ANIMALS", "APPODEAL_KEY_AMAZON_LEARN_ANIMALS", "APPODEAL_KEY_IOS_LEARN_ANIMALS");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_LEARN_ANIMALS");
            appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_LEARN_ANIMALS");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_LEARN_ANIMALS";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_LEARN_ANIMALS";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.Nature, "net.torvotor.Nature");
            appInfo.appName = "Nature";
            appInfo.appleId = "APPLE_APP_ID_NATURE";
            appInfo.wp8AppId = "WP8_APP_ID_NATURE";
            appInfo.wp10AppId = "WP10_APP_ID_NATURE";
            appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=nature";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_NATURE");
			appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_NATURE");
			appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_NATURE";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_NATURE";
            
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.VegeFruits, "net.torvotor.VegeFruits");
            appInfo.appName = "VegeFruits";
            appInfo.appleId = "APPLE_APP_ID_VEGE_FRUITS";
            appInfo.wp8AppId = "WP8_APP_ID_VEGE_FRUITS";
            appInfo.wp10AppId = "WP10_APP_ID_VEGE_FRUITS";
			// Nature is stored just above, so this entry's purchase link and install check follow
			// the Nature edition.
			appInfo.fullVersionAppInfo = _get(ID.Nature);
            appInfo.websiteLink += "/?app=vf";
            appInfo.appodealInfo = new AppodealInfo("APPODEAL_KEY_GOOGLEPLAY_VEGE_FRUITS", "APPODEAL_KEY_AMAZON_VEGE_FRUITS", "APPODEAL_KEY_IOS_VEGE_FRUITS");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_VEGE_FRUITS");
            appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_VEGE_FRUITS");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_VEGE_FRUITS";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_VEGE_FRUITS";
            
            appInfoArray[(int)appInfo.id] = appInfo;
			
			appInfo = new AppInfo(ID.HumanWorld, "net.torvotor.HumanWorld");
			appInfo.appName = "Human World";
			appInfo.appleId = "APPLE_APP_ID_HUMAN_WORLD";
			appInfo.wp8AppId = "WP8_APP_ID_HUMAN_WORLD";
			appInfo.wp10AppId = "WP10_APP_ID_HUMAN_WORLD";
			appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=hw";
			appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_HUMAN_WORLD");
            appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_HUMAN_WORLD");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_HUMAN_WORLD";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_HUMAN_WORLD";
        
            appInfoArray[(int)appInfo.id] = appInfo;
            
            appInfo = new AppInfo(ID.Transport, "net.torvotor.Transport");
            appInfo.appName = "Cars";
			appInfo.appleId = "APPLE_APP_ID_TRANSPORT";
			appInfo.wp8AppId = "WP8_APP_ID_TRANSPORT";
			appInfo.wp10AppId = "WP10_APP_ID_TRANSPORT";
            // HumanWorld is stored just above, so it serves as this entry's full edition.
            appInfo.fullVersionAppInfo = _get(ID.HumanWorld);
            appInfo.websiteLink += "/?app=cars";
			appInfo.appodealInfo = new AppodealInfo("APPODEAL_KEY_GOOGLEPLAY_TRANSPORT", "APPODEAL_KEY_AMAZON_TRANSPORT", "APPODEAL_KEY_IOS_TRANSPORT");
            appInfo.vkInfo = new SocialNetworkInfo("VK_APP_ID_TRANSPORT");
            appInfo.facebookInfo = new SocialNetworkInfo("FACEBOOK_APP_ID_TRANSPORT");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_TRANSPORT";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_TRANSPORT";
            
            appInfoArray[(int)appInfo.id] = appInfo;

            appInfo = new AppInfo(AppInfo.ID.Microcosm, "net.torvotor.Microcosm");
            appInfo.appName = "Microcosm Secrets";
            appInfo.appleId = "???";
            appInfo.wp8AppId = "WP8_APP_ID_MICROCOSM";
            appInfo.wp10AppId = "WP10_APP_ID_MICROCOSM";
            appInfo.fullVersionAppInfo = null;
            appInfo.websiteLink += "/?app=mc";
            appInfo.appodealInfo = new AppodealInfo("GooglePlay", "Amazon", "IOS");
            appInfo.vkInfo = new SocialNetworkInfo("???");
            appInfo.facebookInfo = new SocialNetworkInfo("???");
            appInfo.googleLVL = "GOOGLE_LVL_PUBLIC_KEY_MICROCOSM";
            
            appInfo.googleAnalyticsTrackingCode = "GA_TRACKING_ID_MICROCOSM";
            
            appInfoArray[(int)appInfo.id] = appInfo;


            // Set only after every entry is stored. Until this assignment, currentAppInfo stays
            // null, which is why the build code uses _get instead of Get. Which ID is chosen here
            // determines every static accessor's result.
            currentAppInfo = _get(AppInfo.ID.PuzzlesForKids);
        }
    }
}
