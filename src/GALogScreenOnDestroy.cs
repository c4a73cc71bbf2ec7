using UnityEngine;

/// <summary>
/// Logs an error on destroy instead of a screen.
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
        Debug.LogError("* doLogScreen() - not implemented");
    }
}
