/*
 * Console-only analytics stubs: screens and events are written to the Unity log and nothing else.
 * A helper builds the URL-encoded referrer query for store links, and another logs an event then
 * opens a URL.
 */
using UnityEngine;

public static class FBA
{
    public static void LogScreen(string title)
    {
        Debug.Log("### FBA.LogScreen: " + title);
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel , long value)
    {
        // The value argument is not included in the printed line.
        Debug.LogFormat("### FBA.LogEvent: cat:{0} act:{1} L:{2}", eventCategory, eventAction, eventLabel);
    }

    public static string GetGooglePlayParamString(string content_LinkName = "", string keyword = "")
    {
        var param = "&referrer=utm_source%3Dtorvotor-app"; // source=torvotor-app

        // Separators are pre-encoded (%26 for &, %3D for =) so the whole utm list stays inside the
        // single referrer parameter.
        param += "%26utm_medium%3D" + AppInfo.AppNameExt;

        if (!string.IsNullOrEmpty(content_LinkName)) // content=AppIcon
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
        LogEvent("OpenURL", eventAction, url, 0);
        Application.OpenURL(url);
    }



}
