using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Run days and days since the first start, kept in PlayerPrefs (InstallDate, LastRunDate as yyyy-MM-dd, RunDayCount).
/// </summary>
public static class DaysFromInstall
{
    const string DateFormat = "yyyy-MM-dd";

    static void CountToday()
    {
        var today = DateTime.Today.ToString(DateFormat, CultureInfo.InvariantCulture);
        if (!PlayerPrefs.HasKey("InstallDate"))
        {
            PlayerPrefs.SetString("InstallDate", today);
        }
        // Counted once per calendar day.
        if (PlayerPrefs.GetString("LastRunDate", string.Empty) != today)
        {
            PlayerPrefs.SetString("LastRunDate", today);
            PlayerPrefs.SetInt("RunDayCount", PlayerPrefs.GetInt("RunDayCount", 0) + 1);
            PlayerPrefs.Save();
            Debug.Log("* DaysFromInstall - RunDayCount = " + PlayerPrefs.GetInt("RunDayCount", 0));
        }
    }

    /// <summary>
    /// The number of calendar days the game was started on, today included.
    /// </summary>
    public static int GetRunDayCount()
    {
        CountToday();
        return PlayerPrefs.GetInt("RunDayCount", 1);
    }

    /// <summary>
    /// Whole days since the first start, as text.
    /// </summary>
    public static string GetDaysStr()
    {
        CountToday();
        var installStr = PlayerPrefs.GetString("InstallDate", string.Empty);
        DateTime installDate;
        if (!DateTime.TryParseExact(installStr, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out installDate))
        {
            Debug.LogError("* DaysFromInstall - bad InstallDate: " + installStr);
            installDate = DateTime.Today;
        }
        return ((int)(DateTime.Today - installDate).TotalDays).ToString(CultureInfo.InvariantCulture);
    }
}
