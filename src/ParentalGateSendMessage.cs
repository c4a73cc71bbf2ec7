/*
 * Relays the gate's result to targetObject. After OpenParentalGate shows the gate, an accept or
 * cancel sends msgAccept or msgCancel to targetObject with SendMessage. The active flag allows one
 * relay per opening, and a missing target or empty message name sends nothing.
 */
using UnityEngine;

public class ParentalGateSendMessage : MonoBehaviour {

    bool active = false;
    public string msgAccept = "OnParentalGateAccept";
    public string msgCancel = "OnParentalGateCancel";

    public GameObject parentalGatePrefab;
    public Canvas canvas;
    public GameObject targetObject;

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
        active = true;
        // This sets the field on the prefab itself, so the gate instance created next reports back
        // to this object.
        parentalGatePrefab.GetComponent<ParentalGate>().messageReceiver = gameObject;
        OpenPopup(parentalGatePrefab);
    }

    public void OpenPopup(GameObject popupPrefab)
    {
        GameObject popupInstance = Instantiate<GameObject>(popupPrefab);
        popupInstance.SetActive(true);
        popupInstance.transform.localScale = Vector3.zero;
        popupInstance.transform.SetParent(canvas.transform, false);

        MyPopup myPopup = popupInstance.GetComponent<MyPopup>();
        myPopup.canvas = canvas;
        myPopup.Open();
    }

    void ParentalGateAccept()
    {
        if (active) {
            active = false;
            if (targetObject && !string.IsNullOrEmpty(msgAccept)) {
                // SendMessage with default options logs an error if no component on the target has
                // a method of that name.
                targetObject.SendMessage(msgAccept);
            }
        }
    }

    void ParentalGateCancel()
    {
        if (active) {
            active = false;
            if (targetObject && !string.IsNullOrEmpty(msgCancel)) {
                targetObject.SendMessage(msgCancel);
            }
        }
    }
}
