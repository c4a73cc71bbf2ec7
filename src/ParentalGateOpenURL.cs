/*
 * Opens a URL only after the parental gate is passed. OpenParentalGateURL stores the URL, points
 * the gate prefab at this object and opens the gate. Acceptance schedules Application.OpenURL and
 * an analytics event after openUrlDelay. Cancel clears the stored URL, so a later acceptance opens
 * nothing.
 */
using UnityEngine;

public class ParentalGateOpenURL: MonoBehaviour {

    string _url = string.Empty; 
    public GameObject parentalGatePrefab;
    public Canvas canvas;

    public float openUrlDelay = 0.5f; //задержка перед открытием URL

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

    public void OpenParentalGateURL(string url)
    {
        _url = url;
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
        // An empty _url means no request is waiting.
        if (!string.IsNullOrEmpty(_url)) {
            Invoke("OpenUrlDelayed", openUrlDelay);
        }
    }

    void ParentalGateCancel()
    {
        _url = string.Empty;
    }

    void OpenUrlDelayed()
    {
        // _url is read when the delayed call runs, not when it was scheduled.
        Application.OpenURL(_url);
        
        GA.LogEvent("ParentalGate", "OpenUrl", _url, 0);
    }
}
