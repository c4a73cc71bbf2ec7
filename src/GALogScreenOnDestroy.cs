using UnityEngine;

/// <summary>
/// Logs the screen when the object is destroyed, e.g. when its dialog closes.
/// </summary>
public class GALogScreenOnDestroy : MonoBehaviour
{
    public string screenName;
    public bool addCurrentLevelNum;
    public bool addPurchaseState;

    void OnDestroy ()
    {
        doLogScreen();
    }
	
    void doLogScreen()
    {
        GA.LogScreen(addPurchaseState && AppInfo.IsFullVersion ? screenName + " FULL" : screenName);
    }
}
