using UnityEngine;

/// <summary>
/// Logs an error instead of a screen.
/// </summary>
public class GALogScreenByRequest : MonoBehaviour
{
    public string screenName;
    public bool addCurrentLevelNum;

    public void LogScreenNow()
    {
        Debug.LogError("* LogScreenNow() - not implemented");
    }
}
