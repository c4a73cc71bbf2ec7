/*
 * Puts a parental gate in front of opening a popup. OpenParentalGate points the gate prefab at
 * this object and opens it under the canvas. When acceptance arrives while this opener is active,
 * it waits openPopupDelay, then opens popupPrefab and closes popupToClose. Cancel only clears the
 * flag. If no canvas is assigned, the first object tagged "Main Canvas" supplies it.
 */
using UnityEngine;

public class ParentalGateOpenPopUp: MonoBehaviour {

    [Tooltip("This popup opens on ParentalGate Accept")]
    public GameObject popupPrefab; 
    [Tooltip("This popup will be closed on ParentalGate Accept")]
    public MyPopup popupToClose; 
    public GameObject popupParentalGate;
    public Canvas canvas;

    public float openPopupDelay = 0.5f; //задержка перед открытием попапа, для того чтобы предыдущие попапы закрылись.

    /// <summary>
    /// Acceptance reaches this object and its parents by message, so the flag makes only an opener
    /// that showed the gate react, and only once.
    /// </summary>
    bool isActive = false;

    protected void Start()
    {
        if (!canvas) {
            GameObject[] objList = GameObject.FindGameObjectsWithTag("Main Canvas");
            if (objList.Length > 0) {
                canvas = objList[0].GetComponent<Canvas> ();
            } else {
                Debug.LogError ("Main Canvas tag not found!");
            }
        }
    }

    public void OpenParentalGate()
    {
        isActive = true;
        // This sets the field on the prefab itself, so the new instance takes this object as its
        // receiver. A later opener of the same prefab overwrites it.
        popupParentalGate.GetComponent<ParentalGate>().messageReceiver = gameObject;
        OpenPopup(popupParentalGate);
    }

    public void OpenPopup(GameObject popupPrefab)
    {
        GameObject popupInstance = Instantiate<GameObject>(popupPrefab);
        popupInstance.SetActive(true);
        popupInstance.transform.localScale = Vector3.zero;
        // Parenting with worldPositionStays false keeps the zero local scale relative to the
        // canvas.
        popupInstance.transform.SetParent(canvas.transform, false);

        MyPopup myPopup = popupInstance.GetComponent<MyPopup>();
        myPopup.canvas = canvas;
        myPopup.Open();
    }

    void ParentalGateAccept()
    {
        if (isActive) {
            isActive = false;
            Invoke("OpenPopupDelayed", openPopupDelay);
        }
    }

    void ParentalGateCancel()
    {
        isActive = false;
    }

    void OpenPopupDelayed()
    {
        OpenPopup(popupPrefab);
        if (popupToClose) {
            popupToClose.Close();
        }
    }
}
