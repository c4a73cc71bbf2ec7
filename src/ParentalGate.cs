/*
 * A parental-gate popup. On start it picks digitCount distinct random digits and shows their
 * localized names. OnDigitEntered collects what the user types. Once as many digits as required
 * have been entered, after half a second it either clears the input with an error effect and
 * sound, or closes its MyPopup and sends ParentalGateAccept upwards from messageReceiver. Cancel
 * sends ParentalGateCancel the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ParentalGate : MonoBehaviour {

    
    [Tooltip("Эти цифры отображаем текстом")]
    public Text digitsToEnter;
    [Tooltip("Сюда выводим цифрами введенный результат")]
    public Text digitsEntered;
    [Tooltip("определяет количество вводимых пользователем цифр (размер кода)")]
    public int digitCount = 2;
    public AudioClip errorSound;
    public ParticleSystem particleSystem;

    [Tooltip("Посылаем сюда сообщения: ParentalGateAccept")]
    public GameObject messageReceiver;


    /// <summary>
    /// The digits are stored as strings so they can be compared directly with the typed text.
    /// </summary>
    protected string[] digits;

// Use this for initialization
    void Start ()
    {
        // digitCount must be from 1 to 10. GetDigitsNames reads index 0, and only ten distinct
        // digits exist for GetUniqueRandomInt to choose from.
        digits = new string[digitCount];
        digitsEntered.text = string.Empty;

        GenerateRandomDigits();
        digitsToEnter.text = GetDigitsNames();
	}

    /// <summary>
    /// Resets every slot to "*" so digits from an earlier run don't count as taken; "*" never
    /// equals a digit.
    /// </summary>
    void ClearDigits() 
    {
        for (int i = 0; i < digits.Length; i++) {
            digits[i] = "*";
        }
    }

    /// <summary>
    /// Returns false as soon as any slot already holds d, and true otherwise.
    /// </summary>
    bool isUniqueDigit(int d) 
    {
        bool result = true;
        foreach(string digit in digits) {
            result = (d.ToString() != digit);
            if (result == false) {
                break;
            }
        }

        return result;
    }

    int GetUniqueRandomInt()
    {
        int d;
        do {
            // The int overload excludes the upper bound, so d is 0 to 9.
            d = UnityEngine.Random.Range(0, 10);
        } while(!isUniqueDigit(d));

        return d;
    }

    void GenerateRandomDigits()
    {
        ClearDigits();

        for (int i = 0; i < digits.Length; i++)
        {
            digits[i] = GetUniqueRandomInt().ToString();
        }
    }

    static Dictionary<string, int> ci;

    string GetDigitsString() 
    {
        return string.Join(string.Empty, digits);
    }

    /// <summary>
    /// Maps the stored digit to an English key and returns the localized text, so "7" becomes
    /// MyLang.Get("seven").
    /// </summary>
    string GetDigitName(int idx) {
        
        string digitName = "???";
        switch(digits[idx]) {
        case "0":
            digitName = "zero";
            break;
        case "1":
            digitName = "one";
            break;
        case "2":
            digitName = "two";
            break;
        case "3":
            digitName = "three";
            break;
        case "4":
            digitName = "four";
            break;
        case "5":
            digitName = "five";
            break;
        case "6":
            digitName = "six";
            break;
        case "7":
            digitName = "seven";
            break;
        case "8":
            digitName = "eight";
            break;
        case "9":
            digitName = "nine";
            break;
        default:
            digitName = "???";
            break;
        }

        return MyLang.Get(digitName);
    }

    string GetDigitsNames() 
    {
        // For the digits {"3","8"} this builds the localized "three, eight".
        string s = GetDigitName(0);
        for (int i = 1; i < digits.Length; i++){
            s += ", " + GetDigitName(i);
        }
        return s;
    }

	// Update is called once per frame
	void Update () 
    {
    }

    public void OnDigitEntered(string digit) 
    {
        digitsEntered.text += digit;


        // Checking happens only at the exact required length. For example, if the target is "38",
        // typing 3 then 8 matches and schedules Success.
        if (digitsEntered.text.Length == digits.Length) {
            if (digitsEntered.text == GetDigitsString()) {
                Invoke("Success", 0.5f);
            } else {
                Invoke("Error", 0.5f);
            }
        }
    }

    void Error() 
    {
        digitsEntered.text = string.Empty;

        if (particleSystem) {
            particleSystem.Play();
        }

        MyUtils.PlayClip(errorSound, false);
    }

    void Success()
    {
        // Needs a MyPopup on the same object.
        GetComponent<MyPopup>().Close();

        if (messageReceiver) {
            // SendMessageUpwards reaches the receiver and its parents, so every component on that
            // chain with the method reacts.
            messageReceiver.SendMessageUpwards("ParentalGateAccept");
        }
    }

    public void Cancel()
    {
        if (messageReceiver) {
            messageReceiver.SendMessageUpwards("ParentalGateCancel");
        }
    }
}
