using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Draws a finger at the pointer position. Left Shift shows the finger and Right Shift shows the
/// system cursor.
/// </summary>
public class Finger : MonoBehaviour, IMoveHandler
{

    public GameObject fingerObj;

    // Use this for initialization
    void Start () 
    {
        Cursor.visible = false;
    }
	
	// Update is called once per frame
	void Update () 
    {
        transform.position = Input.mousePosition;

        fingerObj.SetActive(Input.GetKey(KeyCode.LeftShift));

        // Runs every frame, so it overrides the hidden cursor set in Start while Right Shift is
        // held.
        Cursor.visible = Input.GetKey(KeyCode.RightShift);
    }

    public void OnMove(AxisEventData eventData)
    {
    }
}
