using UnityEngine;

/// <summary>
/// Logs the screen when LogScreenNow is called, e.g. from a button or an event.
/// </summary>
public class GALogScreenByRequest : MonoBehaviour
{
    public string screenName;
    public bool addCurrentLevelNum;

    public void LogScreenNow()
    {
        GA.LogScreen(screenName);
    }
}
