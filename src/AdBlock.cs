/*
 * Shows a promo block for the app given by appId. It hides itself when that app is the running app
 * or its full version. Its label comes from the localized string keyed by the id and is refilled
 * when the language changes. Blocks that wake before any Start has run log whether their app is
 * installed. A click either launches the installed app or opens its download link, through the
 * parental gate when settings ask for one.
 */
using UnityEngine;
using UnityEngine.UI;
using SA.GoogleDoc;

[ExecuteInEditMode]
public class AdBlock : MonoBehaviour
{
    public AppInfo.ID appId;
    public Text appLabel;
    public Image appIcon;

    public Image freeImage;

    /// <summary>
    /// Shared by all instances: every block whose Awake runs before the first Start logs, and that
    /// first Start stops any later logging.
    /// </summary>
    static bool isLogged = false;

    /// <summary>
    /// Language the label was last filled for; null until the first Localize, so the first call
    /// always writes the text.
    /// </summary>
    LangCode? mLanguage;

    public void Awake()
    {
        if (Application.isPlaying)
        {
            var curAppInfo = AppInfo.CurrentAppInfo;
            var fullVersion = curAppInfo.fullVersionAppInfo;

            // Hidden when it would advertise the app already running or that app's full version.
            if (appId == AppInfo.CurrentAppInfo.id ||
                (fullVersion != null && fullVersion.id == appId))
            {
                gameObject.SetActive(false);
            }
        }

        Localize();
        // Removed again in OnDestroy, so the static event stops calling into a destroyed block.
        Localization.OnLanguageChanged += Localization_OnLanguageChanged;

        if(!isLogged && Application.isPlaying)
        {
            if (AppInfo.Get(appId).isAppInstalled)
            {
                GA.LogEvent("About Apps", appId.ToString(), "Installed", 0);
            }
            else
            {
                GA.LogEvent("About Apps", appId.ToString(), "Show Ad", 0);
            }
        }

    }

    public void Start()
    {
        isLogged = true;
    }

    public void OpenAppUrl()
    {
        if (AppInfo.Get(appId).isAppInstalled)
        {
            GA.LogEvent("About Click", appId.ToString(), "Open App", 0);
            AppInfo.Get(appId).StartAppIfInstalled();
        }
        else
        {
            GA.LogEvent("About Click", appId.ToString(), "Click Ad", 0);

            if (!AppSettings.UseParentalGate)
            {
                Application.OpenURL(AppInfo.Get(appId).appDownloadURL);
            }
            else
            {
                GetComponent<ParentalGateOpenURL>().OpenParentalGateURL(AppInfo.Get(appId).appDownloadURL);
            }
        }
    }

    public void Localize()
    {
        // Returns early only when a language has been recorded and it equals the current one.
        if (mLanguage.GetValueOrDefault() == MyLang.CurrentLanguage() && mLanguage != null) return;

        mLanguage = MyLang.CurrentLanguage();
        var label = MyLang.Get(appId.ToString());

        if (appLabel)
        {
            appLabel.text = label;
        }
        else
        {
            Debug.LogError("AppLabel == null, appId:" + appId);
            return;
        }
    }

    private void Localization_OnLanguageChanged()
    {
        Debug.Log("Localization Chnaged: " + Localization.CurrentLanguage);
        Localize();
    }

    void OnEnable()
    {
        Localize();
    }

    private void OnDestroy()
    {
        Localization.OnLanguageChanged -= Localization_OnLanguageChanged;
    }
}
