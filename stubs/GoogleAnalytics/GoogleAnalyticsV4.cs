// Stand-in for the Google Analytics v4 plugin's tracker: each hit is printed as one line instead of being sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public string androidTrackingCode;
    public string IOSTrackingCode;
    public string otherTrackingCode;
    public string productName;
    public string bundleIdentifier;
    public string bundleVersion;
    public bool UncaughtExceptionReporting;
    public bool sendLaunchEvent;
    public int sampleFrequency = 100;
    public bool dryRun;
    public bool enableAdId;

    static GoogleAnalyticsV4 instance;
    bool sampledOut;

    public static GoogleAnalyticsV4 getInstance()
    {
        return instance;
    }

    // Registered in Start, not Awake, so the fields set right after AddComponent are in place.
    void Start()
    {
        instance = this;
        // A session is tracked with a chance of sampleFrequency percent.
        sampledOut = Random.Range(0, 100) >= sampleFrequency;
        Debug.Log("GAv4 start: " + otherTrackingCode + ", " + productName + " " + bundleVersion + ", sample " + sampleFrequency
            + "%" + (sampledOut ? ", sampled out" : string.Empty) + (dryRun ? ", dry run" : string.Empty));
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    void Hit(string line)
    {
        if (!sampledOut)
            Debug.Log("GAv4 hit: " + line);
    }

    public void LogScreen(string title)
    {
        Hit("screen " + title);
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Hit("event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }

    public void LogException(string exceptionDescription, bool isFatal)
    {
        Hit("exception " + exceptionDescription + (isFatal ? " (fatal)" : string.Empty));
    }

    public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel)
    {
        Hit("timing " + timingCategory + "/" + timingInterval + "/" + timingName + "/" + timingLabel);
    }

    public void LogSocial(string socialNetwork, string socialAction, string socialTarget)
    {
        Hit("social " + socialNetwork + "/" + socialAction + "/" + socialTarget);
    }
}
