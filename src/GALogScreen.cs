/*
 * Logs screenName through GA half a second after Start, adding " FULL" for the full version when
 * addPurchaseState is set; Invoke finds doLogScreen by name, so renaming it stops the log.
 */
using UnityEngine;

public class GALogScreen : MonoBehaviour
{
    public string screenName;
    public bool addCurrentLevelNum;
    public bool addPurchaseState;

    void Start ()
    {
        Invoke("doLogScreen", 0.5f);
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

        GA.LogScreen(titleName);
    }
}
