/*
 * Wraps the SA.GoogleDoc Localization for the app. The static constructor initializes localization
 * and picks the language: the saved PlayerPrefs code if there is one, otherwise the device's
 * system language, which then gets saved. The Get overloads look up strings, and the Language
 * setter switches the language and saves it. AppPostfix gives a suffix per app family.
 */
using UnityEngine;

using SA.GoogleDoc;

public class MyLang {

    private const string PREFS_Language = "Language";

    /// <summary>
    /// This runs before the first use of any MyLang member, so every Get call sees an initialized
    /// Localization.
    /// </summary>
    static MyLang() {
        InitLanguage();
    }

    /// <summary>
    /// Free and full variants of an app share one suffix, and PuzzlesForKids has an empty suffix.
    /// </summary>
    public static string AppPostfix {
        get {
            switch(AppInfo.Id) {
            case AppInfo.ID.PuzzlesForKids:
            case AppInfo.ID.PuzzlesForKidsFull:
                return string.Empty;
            case AppInfo.ID.SafariPuzzles:
            case AppInfo.ID.SafariPuzzlesFull:
                return "_Safari";
            case AppInfo.ID.DinoPuzzles:
            case AppInfo.ID.DinoPuzzlesFull:
                return "_Dinos";
            default:
                Debug.LogError("AppPostfix: Unknown App: " + AppInfo.Id);
                return string.Empty;
            }
        }
    }

    public static string Get(string name) {
        return Localization.GetLocalizedString(name);
    }

    public static string Get(string name, LangCode language, LangSection section = LangSection.UI) {
        return Localization.GetLocalizedString(name, section, language);
    }

    public static string Get(string name, LangSection section) {
        return Localization.GetLocalizedString(name, section);
    }

    static void InitLanguage() {
        Localization.Init();
        
        if (!PlayerPrefs.HasKey(PREFS_Language)) {
            // Going through the setter also saves the code, so the system language is read only on
            // the first launch.
            Language = GetSystemLangCode();
        } else {
            // The key exists here, so the fallback argument goes unused. A saved code that fails
            // to parse becomes English through StringToLangCode.
            string langCode = PlayerPrefs.GetString(PREFS_Language, Localization.CurrentLanguage.ToString());
            Localization.SetLanguage(StringToLangCode(langCode));
        }
    }

    public static SA.GoogleDoc.LangCode Language {
        get {
            return Localization.CurrentLanguage;
        }
        set {
            Localization.SetLanguage(value);
            PlayerPrefs.SetString(PREFS_Language, value.ToString());
        }
    }

    public static SA.GoogleDoc.LangCode DefaultLanguage {
        get {
            return LangCode.en;
        }
    }

    public static SA.GoogleDoc.LangCode CurrentLanguage() {
        return Language;
    }

    public static string CurrentLanguageStr {
        get {
            return Language.ToString();
        }
    }

    // from: http://docs.unity3d.com/Manual/LocalizationSystemLanguage.html
    public static SystemLanguage GetSystemLanguage() {
        return Application.systemLanguage;
    }

    public static SA.GoogleDoc.LangCode GetSystemLangCode() {
        return SystemLanguageToLangCode(GetSystemLanguage());
    }

    /// <summary>
    /// Преобразует системный Language в Language, который использует сообщения
    /// </summary>
    public static SA.GoogleDoc.LangCode SystemLanguageToLangCode(SystemLanguage name) {
        // Ukrainian and Belarusian map to Russian, and both Chinese and ChineseSimplified map to
        // zh_CN. Any language not listed gives English.
        switch (name) {
            case SystemLanguage.Ukrainian:
            case SystemLanguage.Belarusian:
            case SystemLanguage.Russian:
                return LangCode.ru;
            case SystemLanguage.German:
                return LangCode.de;
            case SystemLanguage.Spanish:
                return LangCode.es;
            case SystemLanguage.French:
                return LangCode.fr;
            case SystemLanguage.Korean:
                return LangCode.ko;

            //Chinese Simplified
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.Chinese:
                return LangCode.zh_CN;

// Chinese Traditional
            case SystemLanguage.ChineseTraditional:
                return LangCode.zh_TW;
        }

        return LangCode.en;
    }

    public static SA.GoogleDoc.LangCode StringToLangCode(string name) {
        LangCode code = LangCode.en;
        try {
            // Parsing ignores case, so "RU" gives ru. An unknown name such as "xx" throws, which
            // is logged, and the method returns en.
            code = (LangCode)System.Enum.Parse(typeof(LangCode), name, true);
        } catch (System.Exception) {
            Debug.LogError("StringToLangCode(), language not found: " + name);
        }

        return code;
    }
}
