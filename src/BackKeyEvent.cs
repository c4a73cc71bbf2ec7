using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Back-key handler. Only the most recently started instance responds, unless ignoreKeyLevel is
/// set.
/// </summary>
public class BackKeyEvent : MonoBehaviour 
{
    public static int backKeyLevel = 0;
    static readonly List<BackKeyEvent> started = new List<BackKeyEvent>();

    public UnityEvent backKeyEvent;
    public bool ignoreKeyLevel = false;

    int myKeyLevel;

    // Use this for initialization
    void Start () {
        // Each instance takes the next level, so the newest popup handles Escape first.
        myKeyLevel = ++ backKeyLevel;
        started.Add(this);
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
        // Releases this level; the handlers started after this one move down a level each, so
        // the newest stays topmost and no two share a level.
        backKeyLevel --;
        started.Remove(this);
        for (int i = 0; i < started.Count; i++)
            started[i].myKeyLevel = i + 1;
    }
}
