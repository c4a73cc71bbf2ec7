using UnityEngine;

/// <summary>
/// RemoteSettings values that fall back to the given value when the key is not there.
/// </summary>
public static class MyRS
{
    public static int GetInt(string key, int defaultValue)
    {
        if (!RemoteSettings.HasKey(key)) { return defaultValue; }
        int value = RemoteSettings.GetInt(key, defaultValue);
        Debug.Log("* MyRS - " + key + " = " + value);
        return value;
    }

    public static void UpdateValue(string key, ref int value)
    {
        value = GetInt(key, value);
    }
}
