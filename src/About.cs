/*
 * Runs the About dialog. Start fills the version label and reads the parental-gate setting. Each
 * button handler logs an analytics event and then opens its link through OpenURL. OpenURL either
 * opens the link directly or, when useParentalGate is set, hands it to a ParentalGateOpenURL on
 * the same object. The gate's ParentalGateAccept and ParentalGateCancel messages reach this object
 * too, and acceptance closes this dialog's MyPopup after closeDialogDelay.
 */
using UnityEngine;
using UnityEngine.UI;

public class About : MonoBehaviour {
    public float closeDialogDelay = 0.4f; //задержка перед закрытием диалога, для того чтобы создался локальный GA event, для уже закрытого диалога.

    public Text labelVersion;
    public bool useParentalGate = false;

    // Use this for initialization
    void Start () 
    {
        // The setting from AppSettings overwrites whatever value was set in the inspector, so only
        // the app setting counts after Start.
        useParentalGate = AppSettings.UseParentalGate;

        if (labelVersion) {
            // For a full Amazon build the second format argument becomes the localized FULL text
            // plus " (Amazon)". The first argument is the dotted version, for example "2.1.2".
            string fullOrFree = (AppInfo.IsFullVersion) ?  MyLang.Get("FULL") : MyLang.Get("FREE") ;
            if (AppInfo.IsAmazonBuild) {
                fullOrFree += " (Amazon)";
            }

            labelVersion.text = string.Format(MyLang.Get("VERSION_NO"), AppVersion.Version, fullOrFree); 
        }
    }


    /* DIALOG BUTTONS BEHAVIOUR
    */
    public void OnWebsiteClick()
    {
        GA.LogEvent("About", "OnWebsiteClick", AppInfo.CurrentAppInfo.websiteLink, 0);

        OpenURL(AppInfo.CurrentAppInfo.websiteLink);
    }

    public void OnAllApplicationsClick()
    {
        GA.LogEvent("About", "OnAllApplicationsClick", AppInfo.AllAppsUrl, 0);

        OpenURL(AppInfo.AllAppsUrl);
    }

    public void OnVKontakteClick() 
    {
        GA.LogEvent("About", "OnVKontakteClick", "https://vk.com/torvotor", 0);

        OpenURL("https://vk.com/torvotor");
    }

    public void OnEmailClick() 
    {
        GA.LogEvent("About", "OnEmailClick", string.Empty, 0);

        OpenURL ("mailto:support@torvotor.net?subject=[" + AppInfo.LongAppNameStr + "]");
    }

    public void OnRateClick()
    {
        GA.LogEvent("About", "OnRateClick", AppInfo.AppRateURL, 0);

        OpenURL(AppInfo.AppRateURL);
    }

    public void OnPurchaseClick() 
    {
        GA.LogEvent("About", "OnPurchaseClick", string.Empty, 0);

        // Without in-app purchase, buying means starting the installed full app or else opening
        // the store page. With it, the Purchaser singleton does the purchase, and nothing happens
        // if no Purchaser exists.
        if (!AppInfo.IsInAppPurchaseSupported)
        {
            AppInfo full = AppInfo.CurrentAppInfo.fullVersionAppInfo;
            if (full != null && full.isAppInstalled)
            {
                full.StartAppIfInstalled();
            }
            else
            {
                OpenURL(AppInfo.AppPurchaseURL);
            }
        }
        else if (Purchaser.purchaser)
        {
            Purchaser.purchaser.BuyFullVersion();
        }
    }
#region UTILS
    public void OpenURL(string url) 
    {
        if (!useParentalGate) {
            Application.OpenURL(url);
        } else {
            // With the gate on, this object must also carry a ParentalGateOpenURL, which opens the
            // URL only after the gate is passed.
            GetComponent<ParentalGateOpenURL>().OpenParentalGateURL(url);
        }
    }

    void ParentalGateAccept()
    {
        GA.LogEvent("ParentalGate", "ACCEPT", "About", 0);
        Invoke("CloseDialog", closeDialogDelay);
    }

    void ParentalGateCancel()
    {
        GA.LogEvent("ParentalGate", "CANCEL", "About", 0);
    }

    void CloseDialog()
    {
        MyPopup popup = GetComponent<MyPopup>();
        if (popup) {
            popup.Close();
        }
    }
#endregion
}
