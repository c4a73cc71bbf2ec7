using UnityEngine;

/// <summary>
/// Creates the analytics tracker once, using the sample rate cached from the last remote settings
/// update.
/// </summary>
public class StartGoogleAnalytics : MonoBehaviour
{
    public bool dryRunOnEditor = true;
    public bool iosSendIDFA;
    public bool androidSendIDFA = true;

    public int SampleFrequency = 100;   // 0..100

    GoogleAnalyticsV4 ga;

    public string GetAppPlatform()
    {
        if (AppInfo.IsAmazonBuild)
        {
            return "Amazon";
        }
        else
        {
            return "GP";
        }
    }

    void Awake ()
    {
        if(GoogleAnalyticsV4.getInstance() == null)
        {
            // Remote values are stored for the next launch; this launch uses the value cached in
            // Start.
            RemoteSettings.Updated += RemoteSettingsUpdated;
        }
	}

    void OnDestroy()
    {
        RemoteSettings.Updated -= RemoteSettingsUpdated;
    }

    void RemoteSettingsUpdated()
    {
        SampleFrequency = MyRS.GetInt("GA-SampleFrequency", 100);

        PlayerPrefs.SetInt("GA-SampleFrequency", SampleFrequency);
        PlayerPrefs.Save();
    }

    void Start()
    {
        if(GoogleAnalyticsV4.getInstance() == null)
        {
            SampleFrequency = PlayerPrefs.GetInt("GA-SampleFrequency", 100);
            StartGoogleAnalyticsNow();
        }
    }

    void StartGoogleAnalyticsNow()
    {
        ga = gameObject.AddComponent<GoogleAnalyticsV4>();
        // An instance already present right after AddComponent means the plugin registered itself
        // in Awake before the fields below are set.
        if (GoogleAnalyticsV4.getInstance() != null)
        {
            Debug.Log("ERROR: Awake() method should be renamed to Start() in GoogleAnalyticsV4.cs!!!");
         }

        ga.androidTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;
        ga.IOSTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;
        ga.otherTrackingCode = AppInfo.CurrentAppInfo.googleAnalyticsTrackingCode;

        ga.productName = AppInfo.CurrentAppInfo.appNameExt;
        ga.bundleIdentifier = AppInfo.CurrentAppInfo.bundleId;
        ga.bundleVersion = AppVersion.Version + " (" + GetAppPlatform() + ")";

        ga.UncaughtExceptionReporting = true;
        ga.sendLaunchEvent = true;
        // A percentage of sessions to track, so it is held to 0..100.
        ga.sampleFrequency = Mathf.Clamp(SampleFrequency, 0, 100);
        ga.dryRun = dryRunOnEditor && Application.isEditor;
#if UNITY_IOS
        ga.enableAdId = iosSendIDFA;
#else
        ga.enableAdId = androidSendIDFA;
#endif

        Invoke("ReportSampleFrequency", 0.5f);
    }

    void ReportSampleFrequency()
    {
        // Reports the rate that was actually applied.
        GA.LogEvent("Start Values", "GA-SampleFrequency", "" + ga.sampleFrequency, ga.sampleFrequency);
    }
}
