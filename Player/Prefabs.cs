/*
 * Builds the popups that the scenes open at run time. Each is a half-black blocker stretched over
 * its parent, with a centred panel of fixed size and MyPopup on the root, filled with labels and
 * buttons at fixed panel offsets. The parental gate prefab is built once by the scene and passed
 * in, so About and each of its cross-promotion blocks can show it through ParentalGateOpenURL.
 * Where a button both acts and closes, its action is passed to Ui.Button and Close is added after
 * it, so the action runs before the popup closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The prefabs the scenes open at run time, built under an inactive holder (Ui.PrefabRoot).
/// Listeners are method groups only, so Instantiate re-points them at the clone.
/// </summary>
static class Prefabs
{
    /// <summary>
    /// One size shared by the Close, Cancel, link and Yes/No buttons.
    /// </summary>
    static readonly Vector2 ButtonSize = new Vector2(360, 120);

    /// <summary>
    /// A dialog frame: a dimmed blocker over the whole canvas (the returned root) with a panel in its
    /// middle; the panel comes back in <paramref name="panel"/>.
    /// </summary>
    public static GameObject Dialog(Transform parent, string name, Vector2 size, out Transform panel)
    {
        var root = Ui.Stretch(parent, name);
        // Half-alpha black: it dims what lies behind and, as a raycast target, keeps taps from
        // reaching it.
        root.AddComponent<Image>().color = new Color(0, 0, 0, 0.5f);
        // The panel has no offset, so it sits in the middle of the blocker.
        panel = Ui.Image(root.transform, name + " Panel", Vector2.zero, size).transform;
        return root;
    }

    /// <summary>
    /// A popup prefab: a dialog frame with MyPopup on its root.
    /// </summary>
    public static MyPopup Popup(Transform prefabRoot, string name, Vector2 size, out Transform panel)
    {
        // MyPopup goes on the blocker, so closing the popup removes the dimming with it.
        return Dialog(prefabRoot, name, size, out panel).AddComponent<MyPopup>();
    }

    static Button Close(Transform panel, MyPopup popup, Vector2 pos)
    {
        return Ui.Button(panel, "Close", pos, ButtonSize, "Close", popup.Close);
    }

    public static GameObject ParentalGate(Transform prefabRoot)
    {
        Transform panel;
        var popup = Popup(prefabRoot, "ParentalGate", new Vector2(1200, 1000), out panel);
        // global:: is needed because inside this class the bare name ParentalGate would mean this
        // method, not the component type.
        var gate = popup.gameObject.AddComponent<global::ParentalGate>();
        gate.digitsToEnter = Ui.Label(panel, "DigitsToEnter", new Vector2(0, 400), new Vector2(1100, 100), string.Empty);
        gate.digitsEntered = Ui.Label(panel, "DigitsEntered", new Vector2(0, 280), new Vector2(600, 100), string.Empty);
        gate.errorSound = Ui.Clip("GateError");
        // A zero-sized node on the panel holds the gate's particle system.
        gate.particleSystem = Ui.Node(panel, "Particles", Vector2.zero, Vector2.zero).AddComponent<ParticleSystem>();

        for (int d = 0; d < 10; d++)
        {
            // A 5 by 2 keypad 220 apart: the column is d % 5 and the row is d / 5, so d = 0 sits
            // at (-440, 100) and d = 7 at (0, -120).
            var pos = new Vector2(-440 + 220 * (d % 5), 100 - 220 * (d / 5));
            var button = Ui.Button(panel, "Digit-" + d, pos, new Vector2(180, 180), d.ToString(), null);
            var digit = button.gameObject.AddComponent<ParentalGateDigit>();
            digit.digit = d.ToString();
            // The digit's text is the label child that Ui.Button made from d.ToString().
            digit.numberText = button.GetComponentInChildren<Text>();
            digit.parentalGate = gate;
            button.onClick.AddListener(digit.OnButtonPressed);
        }

        // Cancel first runs the gate's own Cancel, then the added listener closes the popup.
        var cancel = Ui.Button(panel, "Cancel", new Vector2(0, -380), ButtonSize, "Cancel", gate.Cancel);
        cancel.onClick.AddListener(popup.Close);
        return popup.gameObject;
    }

    /// <summary>
    /// The About popup: version, links, cross-promotion blocks, credits and store images.
    /// </summary>
    public static GameObject AboutPopup(Transform prefabRoot, GameObject parentalGate)
    {
        Transform panel;
        var popup = Popup(prefabRoot, "AboutPopup", new Vector2(1700, 1400), out panel);
        var go = popup.gameObject;
        var about = go.AddComponent<About>();
        // The About links ask for the gate through this opener, which holds the shared gate
        // prefab.
        go.AddComponent<ParentalGateOpenURL>().parentalGatePrefab = parentalGate;
        go.AddComponent<BackKeyEvent>().backKeyEvent.AddListener(popup.Close);
        go.AddComponent<GALogScreen>().screenName = "About";
        // Logs "About" on open and the menu's name again when the popup is destroyed.
        go.AddComponent<GALogScreenOnDestroy>().screenName = "Main Menu";

        about.labelVersion = Ui.Label(panel, "Version", new Vector2(0, 620), new Vector2(1500, 100), string.Empty);

        // A name, a caption and a handler for each link; the name also selects which button gets
        // the extra component below.
        var links = new (string name, string text, UnityAction action)[]
        {
            ("Website", "Website", about.OnWebsiteClick),
            ("AllApps", "All apps", about.OnAllApplicationsClick),
            ("VK", "VK", about.OnVKontakteClick),
            ("Email", "E-mail", about.OnEmailClick),
            ("Rate", "Rate", about.OnRateClick),
            ("Purchase", "Purchase", about.OnPurchaseClick),
        };
        for (int i = 0; i < links.Length; i++)
        {
            // One column at x = -580, 150 apart from y = 480 down: the sixth button sits at 480 -
            // 150 * 5 = -270.
            var button = Ui.Button(panel, links[i].name, new Vector2(-580, 480 - 150 * i), ButtonSize, links[i].text, links[i].action);
            // Only the Rate button gets HideRateButtonIfDisliked.
            if (links[i].name == "Rate")
                button.gameObject.AddComponent<HideRateButtonIfDisliked>();
        }

        var apps = new[] { AppInfo.ID.PuzzlesForKids, AppInfo.ID.PuzzlesForKidsFull, AppInfo.ID.SafariPuzzles, AppInfo.ID.DinoPuzzles };
        // Four blocks at x = 250, 190 apart from y = 460 down, the last at -110.
        for (int i = 0; i < apps.Length; i++)
            AdBlock(panel, apps[i], new Vector2(250, 460 - 190 * i), parentalGate);

        Ui.Label(panel, "Credits", new Vector2(0, -400), new Vector2(1500, 100), string.Empty).gameObject.AddComponent<SetCreditsText>();

        // SetStoreImage is given one sprite for each of the four stores.
        var store = Ui.Image(panel, "StoreImage", new Vector2(-500, -560), new Vector2(360, 120)).gameObject.AddComponent<SetStoreImage>();
        store.imgGooglePlay = Ui.Sprite("GooglePlay");
        store.imgAppStore = Ui.Sprite("AppStore");
        store.imgAmazon = Ui.Sprite("Amazon");
        store.imgWindows = Ui.Sprite("Windows");
        Ui.Node(panel, "FullGameImage", new Vector2(-50, -540), new Vector2(180, 180)).AddComponent<LoadFullGameImage>();

        Close(panel, popup, new Vector2(560, -580));
        return go;
    }

    /// <summary>
    /// A cross-promotion block "AdBlock-ID": icon, localized name, and a tap that opens the app or its store page.
    /// </summary>
    static void AdBlock(Transform panel, AppInfo.ID id, Vector2 pos, GameObject parentalGate)
    {
        // The enum name makes both the object name and the icon's sprite name.
        string name = "AdBlock-" + id;
        // No caption and no listener at creation; the label and the tap are added below once
        // AdBlock exists.
        var button = Ui.Button(panel, name, pos, new Vector2(900, 160), null, null);
        var block = button.gameObject.AddComponent<AdBlock>();
        block.appId = id;
        block.appIcon = Ui.Image(button.transform, name + " Icon", new Vector2(-360, 0), new Vector2(140, 140), Ui.Sprite(id.ToString()));
        // The icon must not take raycasts, so a tap on it still reaches the block's button.
        block.appIcon.raycastTarget = false;
        block.appLabel = Ui.Label(button.transform, name + " Label", new Vector2(90, 0), new Vector2(700, 140), string.Empty);
        // Each block has its own ParentalGateOpenURL holding the shared gate prefab.
        button.gameObject.AddComponent<ParentalGateOpenURL>().parentalGatePrefab = parentalGate;
        button.onClick.AddListener(block.OpenAppUrl);
    }

    /// <summary>
    /// The ads test panel that the Parents button opens behind the gate.
    /// </summary>
    public static GameObject AdsTestPopup(Transform prefabRoot)
    {
        Transform panel;
        var popup = Popup(prefabRoot, "AdsTestPopup", new Vector2(1000, 1100), out panel);
        var test = popup.gameObject.AddComponent<MyAppodealTest>();
        test.isLoadedText = Ui.Label(panel, "IsLoadedText", new Vector2(0, 440), new Vector2(900, 100), "IsLoaded = ?");

        // Each button is captioned with its own name.
        var buttons = new (string name, UnityAction action)[]
        {
            ("ShowInterstitial", test.ShowInterstitial),
            ("IsLoaded", test.IsLoaded),
            ("ShowTestScreen", test.ShowTestScreen),
            ("SendBeforePlay", test.SendBeforePlay),
        };
        // Four buttons 160 apart from y = 270 down: 270, 110, -50, -210; Close goes below them at
        // -440.
        for (int i = 0; i < buttons.Length; i++)
            Ui.Button(panel, buttons[i].name, new Vector2(0, 270 - 160 * i), new Vector2(600, 120), buttons[i].name, buttons[i].action);

        Close(panel, popup, new Vector2(0, -440));
        return popup.gameObject;
    }

    /// <summary>
    /// The "do you like this app" dialog: Yes and No answer and close it.
    /// </summary>
    public static GameObject RateDialog(Transform prefabRoot)
    {
        Transform panel;
        var popup = Popup(prefabRoot, "RateDialog", new Vector2(1000, 600), out panel);
        var dialog = popup.gameObject.AddComponent<DoYouLikeThisAppDialog>();
        Ui.Label(panel, "Question", new Vector2(0, 150), new Vector2(900, 120), "Do you like this app?");
        // Yes and No each send their answer to the dialog first, then close the popup.
        Ui.Button(panel, "Yes", new Vector2(-220, -130), ButtonSize, "Yes", dialog.YesPressed).onClick.AddListener(popup.Close);
        Ui.Button(panel, "No", new Vector2(220, -130), ButtonSize, "No", dialog.NoPressed).onClick.AddListener(popup.Close);
        return popup.gameObject;
    }
}
