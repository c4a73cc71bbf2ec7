/*
 * Logs screenName once at Start through the console-only FBA logger, appending " FULL" when
 * addPurchaseState is set and the app is the full version.
 */
using UnityEngine;

public class FBALogScreen : MonoBehaviour
{
    public string screenName;
    public bool addCurrentLevelNum;
    public bool addPurchaseState;

    void Start ()
    {
        doLogScreen();
    }
	
    void doLogScreen()
    {
        var titleName = screenName;
        if (addPurchaseState)
        {
            if (AppInfo.IsFullVersion)
            {
                titleName += " FULL";
            }
        }

        FBA.LogScreen(titleName);
    }
}
