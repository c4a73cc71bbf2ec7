/*
 * Static front for the GoogleAnalyticsV4 tracker. All calls but LogException echo to the Unity
 * console, then fetch the current tracker and forward only when one exists, so calls made before
 * it is created are just printed. An exception thrown while forwarding is written to the log
 * instead of reaching the caller. It also builds the store referrer query and opens URLs after
 * logging them as an event.
 */
using System;
using UnityEngine;

public static class GA
{
    /// <summary>
    /// Refetched by CheckInstance on every call rather than kept, so a tracker created after
    /// startup is picked up.
    /// </summary>
    private static GoogleAnalyticsV4 ga;

    private static bool CheckInstance()
    {
        ga = GoogleAnalyticsV4.getInstance();
        return ga != null;
    }

    public static void LogScreen(string title)
    {
        Debug.Log("GA.LogScreen: " + title);
        try
        {
            if (CheckInstance())
            {
                ga.LogScreen(title);
            }
        }
        catch (Exception er)
        {
            Debug.LogException(er);
        }
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.LogFormat("GA.LogEvent: cat:{0} act:{1} L:{2}", eventCategory, eventAction, eventLabel);
        try
        {
            if (CheckInstance())
            {
                // The value reaches the tracker but is not part of the console line above.
                ga.LogEvent(eventCategory, eventAction, eventLabel, value);
            }
        }
        catch (Exception er)
        {
            Debug.LogException(er);
        }
    }

    public static void LogException(string exceptionDescription, bool isFatal)
    {
        try
        {
            if (CheckInstance())
            {
                ga.LogException(exceptionDescription, isFatal);
            }
        }
        catch (Exception er)
        {
            Debug.LogException(er);
        }
    }

    public static void LogTiming(string timingCategory,
                                        long timingInterval,
                                        string timingName,
                                        string timingLabel)
    {
        Debug.LogFormat("GA.LogTiming: cat:{0} interval:{1} name:{2} label:{3}", timingCategory, timingInterval, timingName, timingLabel);
        try
        {
            if (CheckInstance())
            {
                ga.LogTiming(timingCategory, timingInterval, timingName, timingLabel);
            }
        }
        catch (Exception er)
        {
            Debug.LogException(er);
        }
    }

    public static void LogSocial(string socialNetwork,
                                        string socialAction,
                                        string socialTarget)
    {
        Debug.LogFormat("GA.LogSocial({0}, {1}, {2})", socialNetwork, socialAction, socialTarget);
        try
        {
            if (CheckInstance())
            {
                ga.LogSocial(socialNetwork, socialAction, socialTarget);
            }
        }
        catch (Exception er)
        {
            Debug.LogException(er);
        }
    }


    public static string GetGooglePlayParamString(string content_LinkName = "", string keyword = "")
    {
        var param = "&referrer=utm_source%3Dtorvotor-app"; // source=torvotor-app

        // The referrer value is one encoded string, e.g.
        // &referrer=utm_source%3D...%26utm_medium%3D<name>%26utm_term%3D<days>, with utm_content
        // added only when a link name is given.
        param += "%26utm_medium%3D" + AppInfo.AppNameExt;

        if(!string.IsNullOrEmpty(content_LinkName)) // content=AppIcon
        {
            param += "%26utm_content%3D" + content_LinkName;
        }

        if (!string.IsNullOrEmpty(keyword)) // keyword=launcher-icon1
        {
            param += "%26utm_term%3D" + keyword;
        }
        else // days from install, for update statistic
        {
            param += "%26utm_term%3D" + DaysFromInstall.GetDaysStr();
        }

        return param;
    }

    public static void OpenURL(string url, string eventAction)
    {
        // The URL itself becomes the event label and the value is always zero.
        LogEvent("OpenURL", eventAction, url, 0);
        Application.OpenURL(url);
    }


}
