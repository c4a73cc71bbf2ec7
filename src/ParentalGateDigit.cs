/*
 * One key of the gate keypad. Each frame it copies digit into its label. It also forwards the
 * digit to the ParentalGate, found in its parents if not assigned, when a typed key matches or
 * when the button is pressed. ExecuteInEditMode keeps the label in sync in the editor too.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ParentalGateDigit : MonoBehaviour {

    public string digit;
    public Text numberText;
    public ParentalGate parentalGate;
	
    // Use this for initialization
    void Start () 
    {
        if (!numberText) {
            numberText = GetComponentInChildren<Text>();
        }

        if (!parentalGate) {
            parentalGate = GetComponentInParent<ParentalGate>();
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (digit != numberText.text) {
            numberText.text = digit;
        }

        if (Input.anyKeyDown) {
            // inputString holds the characters typed this frame, so a match needs exactly this one
            // character.
            if (digit == Input.inputString) {
                Debug.Log("KeyPress: " + Input.inputString);
                OnButtonPressed();
            }
        }
    }

    public void OnButtonPressed() 
    {
        parentalGate.OnDigitEntered(digit);
    }
}
