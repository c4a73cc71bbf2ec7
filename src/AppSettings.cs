using UnityEngine;
using UnityEngine.Events;

public class AppSettings {

    public static bool UseParentalGate {
        get {
            return false;
        }
    }

    public static UnityEvent OnPurchasedChanged = new UnityEvent();

    static bool? isPurchased;

    public static bool IsPurchased {
        get {
            return GetBoolValue("IsPurchased", ref isPurchased, false);
        }
        set {
			if (isPurchased != value) {
				SetBoolValue("IsPurchased", ref isPurchased, value);
				OnPurchasedChanged.Invoke ();
			}
        }
    }

    static bool? showPuzzleGrid;

    public static bool ShowPuzzleGrid {
        get {
            return GetBoolValue("ShowPuzzleGrid", ref showPuzzleGrid, true);
        }
        set {
            SetBoolValue("ShowPuzzleGrid", ref showPuzzleGrid, value);
        }
    }

    static bool? showPuzzleBackground;

    public static bool ShowPuzzleBackground {
        get {
            return GetBoolValue("ShowPuzzleBackground", ref showPuzzleBackground, true);
        }
        set {
            SetBoolValue("ShowPuzzleBackground", ref showPuzzleBackground, value);
        }
    }

    static bool? musicOn;

    public static bool MusicOn {
        get {
            return GetBoolValue("MusicOn", ref musicOn, true);
        }
        set {
            SetBoolValue("MusicOn", ref musicOn, value);
        }
    }
    
    public static bool PuzzleAutoCompletion {
        get {
#if UNITY_IOS
            return true;
#else 
            return false;
#endif
        }
    }

    public static bool ShowAnimalName {
        get {
            if (AppInfo.CurrentAppInfo.id == AppInfo.ID.DinoPuzzles || AppInfo.CurrentAppInfo.id == AppInfo.ID.DinoPuzzlesFull) {
                return true;
            }
            return false;
        }
    }

    static bool GetBoolValue(string paramName, ref bool? paramVar, bool defaultValue) {
        if (paramVar == null) {
            paramVar = PlayerPrefs.GetInt(paramName, defaultValue ? 1 : 0) != 0;
        }
        return paramVar == true;
    }
    static void SetBoolValue(string paramName, ref bool? paramVar, bool value) {
        paramVar = value;
        PlayerPrefs.SetInt(paramName, paramVar == true ? 1 : 0);
        PlayerPrefs.Save();
    }

}
