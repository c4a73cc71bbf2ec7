/*
 * Only the first instance in a session does anything: 0.4 s after waking it logs the app and
 * system languages, the music setting and the device model. It also subscribes to remote settings
 * updates, logging a test value each time they arrive.
 */
using UnityEngine;

public class GALogStartValues : MonoBehaviour
{
    static bool isReported = false;

    void Awake ()
    {
        if(!isReported)
        {
            isReported = true;
             // Invoke looks up doLogValues by name, so renaming the method silently stops the
             // report.
             Invoke("doLogValues", 0.4f);
            RemoteSettings.Updated += RemoteSettingsUpdated;
        }

    }

    void doLogValues()
    {
        GA.LogEvent("Start Values", "App Language", "" + MyLang.Language, (int)Application.systemLanguage);
        GA.LogEvent("Start Values", "Sys Language", "" + Application.systemLanguage, 0);

        GA.LogEvent("Start Values", "App/Sys Languages", string.Format("{0} / {1}", MyLang.Language, Application.systemLanguage), 0);

        GA.LogEvent("Start Values", "Music", "" + AppSettings.MusicOn, AppSettings.MusicOn ? 1 : 0);
        GA.LogEvent("Start Values", "Device", "" + MyUtils.GetDeviceModel(), 0);
    }

    void RemoteSettingsUpdated()
    {
        var val = RemoteSettings.GetString("TestValue", "error");
        Debug.LogFormat("* RS: {0} == {1}", "TestValue", val);
        GA.LogEvent("Start Values", "TestValue", val, (int)Application.systemLanguage);
    }

}
