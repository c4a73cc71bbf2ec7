using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Back-key handler. Only the most recently started instance responds, unless ignoreKeyLevel is
/// set.
/// </summary>
public class BackKeyEvent : MonoBehaviour 
{
    public static int backKeyLevel = 0;

    public UnityEvent backKeyEvent;
    public bool ignoreKeyLevel = false;

    int myKeyLevel;

    // Use this for initialization
    void Start () {
        // Each instance takes the next level, so the newest popup handles Escape first.
        myKeyLevel = ++ backKeyLevel;
    }
	
	// Update is called once per frame
	void LateUpdate () 
    {
        bool back = Input.GetKeyDown(KeyCode.Escape);
        if (back)
        {
            if (myKeyLevel >= backKeyLevel || ignoreKeyLevel)
            {
                backKeyEvent.Invoke();
            }
        }
    }

    void OnDestroy()
    {
        // Releases this level so the previous handler becomes topmost again.
        backKeyLevel --;
    }
}
