/*
 * Builds the main menu in code: the persistent app services first, then the popup prefabs under a
 * holder, then a canvas carrying the screen loggers, the scrolling level pages, the About, Parents
 * and rating openers, the mute-switch warning, a back-key quit and a finger hint. The prefabs come
 * before the canvas because the openers are given references to them. The parental gate prefab is
 * built first of all, since the About prefab and the Parents button both take it. Buttons get
 * their listeners only after the component that owns the handler has been added and filled in.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 0 (AppScenes.Scene_Main): the menu, as the Unity scene file holds it. Scripts wake as they
/// are added, so each is added once what its Awake or OnEnable reads is in place.
/// </summary>
static class MenuScene
{
    public static void Build()
    {
        BuildApp();

        // Every prefab below is parented to this one holder. The gate comes first because
        // AboutPopup needs it for its URL openers.
        var prefabRoot = Ui.PrefabRoot("Prefabs");
        var gatePrefab = Prefabs.ParentalGate(prefabRoot);
        var aboutPrefab = Prefabs.AboutPopup(prefabRoot, gatePrefab);
        var adsTestPrefab = Prefabs.AdsTestPopup(prefabRoot);
        var ratePrefab = Prefabs.RateDialog(prefabRoot);

        var canvas = Ui.Canvas<GraphicRaycaster>("Main Canvas", "Main Canvas");
        var root = canvas.transform;
        // One click clip, shared by the level items and both arrow buttons.
        var click = Ui.Clip("ButtonClick");

        // A zero-sized node that only carries the two screen loggers.
        var analytics = Ui.Node(root, "Menu Analytics", Vector2.zero, Vector2.zero);
        analytics.AddComponent<GALogScreen>().screenName = "Main Menu";
        // The About popup's GALogScreenOnDestroy logs this same name, so the menu is logged again
        // when About closes.
        analytics.AddComponent<FBALogScreen>().screenName = "Main Menu";

        BuildLevelSelect(root, click);

        var about = Ui.Button(root, "About", Vector2.zero, new Vector2(240, 120), "About", null);
        // Pinned to the top-right corner and pulled 160 in and 100 down; Parents mirrors it at the
        // top-left.
        Ui.Anchor(about.transform, new Vector2(1, 1), new Vector2(-160, -100));
        // The opener is given its prefab and canvas before the press is wired to it, so OpenPopup
        // already has both when it runs.
        var aboutOpener = about.gameObject.AddComponent<MyPopupOpener>();
        aboutOpener.popupPrefab = aboutPrefab;
        aboutOpener.canvas = canvas;
        about.onClick.AddListener(aboutOpener.OpenPopup);

        var parents = Ui.Button(root, "Parents", Vector2.zero, new Vector2(240, 120), "Parents", null);
        Ui.Anchor(parents.transform, new Vector2(0, 1), new Vector2(160, -100));
        // The gate prefab is what a press shows first; the ads test prefab is the popup the opener
        // holds for after the gate.
        var gateOpener = parents.gameObject.AddComponent<ParentalGateOpenPopUp>();
        gateOpener.popupParentalGate = gatePrefab;
        gateOpener.popupPrefab = adsTestPrefab;
        gateOpener.canvas = canvas;
        parents.onClick.AddListener(gateOpener.OpenParentalGate);
        // A second listener on the same button: the gate opens first, then the "Parental Gate"
        // screen is logged.
        var gateLog = parents.gameObject.AddComponent<GALogScreenByRequest>();
        gateLog.screenName = "Parental Gate";
        parents.onClick.AddListener(gateLog.LogScreenNow);

        var rating = Ui.Node(root, "DoYouLikeThisApp", Vector2.zero, Vector2.zero);
        rating.AddComponent<DoYouLikeThisApp>();
        // No button is wired to this opener here; it shares the node with DoYouLikeThisApp and
        // holds the rate dialog prefab and canvas.
        var rateOpener = rating.AddComponent<MyPopupOpener>();
        rateOpener.popupPrefab = ratePrefab;
        rateOpener.canvas = canvas;

        BuildMuteWarning(root);

        // On the menu the back key quits, whereas the puzzle scene's back key returns here.
        Ui.Node(root, "Back Key", Vector2.zero, Vector2.zero).AddComponent<BackKeyEvent>().backKeyEvent.AddListener(Application.Quit);

        var finger = Ui.Node(root, "Finger", Vector2.zero, new Vector2(100, 100)).AddComponent<Finger>();
        var fingerImage = Ui.Image(finger.transform, "Finger Image", Vector2.zero, new Vector2(100, 100), Ui.Sprite("Finger"));
        // The finger image must not take raycasts, or it would swallow taps meant for what lies
        // under it.
        fingerImage.raycastTarget = false;
        finger.fingerObj = fingerImage.gameObject;
        // The finger starts hidden; the Finger component holds the image through fingerObj.
        finger.fingerObj.SetActive(false);
    }

    /// <summary>
    /// The app services, kept across loads by their own Awake; a copy built on a later load of this
    /// scene is what tells AdMan that the menu is back, and MyMusic then destroys that copy.
    /// </summary>
    static void BuildApp()
    {
        var app = new GameObject("App");
        // A looping source, kept on the same object as MyMusic.
        app.AddComponent<AudioSource>().loop = true;
        app.AddComponent<AdMan>();
        // An empty credits text until the music loads, as the inspector leaves a string field.
        app.AddComponent<MyMusic>().musicInfo = string.Empty;
        app.AddComponent<StartGoogleAnalytics>();
        app.AddComponent<GALogStartValues>();
    }

    /// <summary>
    /// The level pages: a horizontal ScrollRect whose content holds one page per three puzzles,
    /// arrow buttons and a numbered page row, all driven by one MyLevelSelect.
    /// </summary>
    static void BuildLevelSelect(Transform root, AudioClip click)
    {
        var puzzles = PuzzleList.Puzzles;
        // Ceiling of count / 3, never below 1: 7 puzzles give (7 + 2) / 3 = 3 pages, and 0 puzzles
        // still give one empty page.
        int pageCount = Mathf.Max(1, (puzzles.Count + 2) / 3);

        var view = Ui.Stretch(root, "Level Select");
        // The coloured Image also gives the view a raycast target, so drags over empty areas reach
        // the ScrollRect.
        view.AddComponent<Image>().color = new Color(0.55f, 0.8f, 1f, 1f);
        var scroll = view.AddComponent<ScrollRect>();
        scroll.horizontal = true;
        scroll.vertical = false;

        // The content is pageCount screens wide; each page is a screen wide and an item high.
        var content = (RectTransform)Ui.Stretch(view.transform, "Pages").transform;
        // With anchorMin at 0 and anchorMax.x equal to pageCount, the content is pageCount view
        // widths across; the left pivot keeps it starting at the view's left edge.
        content.anchorMax = new Vector2(pageCount, 1);
        content.pivot = new Vector2(0, 0.5f);
        scroll.content = content;

        // Items are squares of 30% of the screen height, e.g. 324 units on a 1080-high screen, and
        // each page is that tall.
        float side = Screen.height * 0.3f;
        for (int p = 0; p < pageCount; p++)
        {
            var page = (RectTransform)Ui.Node(content, "Panel-" + (p + 1), Vector2.zero, new Vector2(0, side)).transform;
            // Page p covers p / pageCount to (p + 1) / pageCount of the content, one view width:
            // with 3 pages, page 1 spans 1/3 to 2/3.
            page.anchorMin = new Vector2((float)p / pageCount, 0.5f);
            page.anchorMax = new Vector2((float)(p + 1) / pageCount, 0.5f);
            // Up to three slots per page; the second test stops at the last puzzle, so the final
            // page may hold one or two.
            for (int k = 0; k < 3 && p * 3 + k < puzzles.Count; k++)
                BuildItem(page, p * 3 + k, k, side, click);
            page.gameObject.AddComponent<TweenMenuPanel>(); // after its items: it collects them in Awake
        }

        // Added once every page exists, and its arrow buttons are built after it so they can bind
        // its SelectPrev and SelectNext.
        var select = view.AddComponent<MyLevelSelect>();
        select.easeType = CameraTransitions.EaseType.Quad;
        select.easeMode = CameraTransitions.EaseMode.InOut;
        select.easeTime = 0.6f;
        select.tweenSound = Ui.Clip("PageTween", 0.5f);
        select.btnLeft = NavButton(root, "Left", true, select.SelectPrev, click);
        select.btnRight = NavButton(root, "Right", false, select.SelectNext, click);

        var selector = Ui.Node(root, "Page Selector", Vector2.zero, new Vector2(400, 140));
        // The page row sits at bottom centre, 120 up; its grid is sized by
        // PageSelectorGridResizer.
        Ui.Anchor(selector.transform, new Vector2(0.5f, 0), new Vector2(0, 120));
        var grid = selector.AddComponent<GridLayoutGroup>();
        grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        grid.childAlignment = TextAnchor.MiddleCenter;
        selector.AddComponent<PageSelectorGridResizer>().grid = grid;
        for (int p = 0; p < pageCount; p++)
        {
            // A fresh copy for each pass, because a lambda capturing p would see its final value,
            // pageCount, on every button.
            int idx = p;
            // Buttons are 60 apart and centred on zero: with 3 pages, p = 0, 1, 2 give x = -60, 0,
            // 60.
            Ui.Button(selector.transform, "Page-" + (p + 1), new Vector2((p - (pageCount - 1) / 2f) * 60, 0), new Vector2(40, 40),
                (p + 1).ToString(), () => select.SelectPage(idx));
        }
    }

    /// <summary>
    /// A puzzle item: grows in with its page, and on a press picks its puzzle and loads the puzzle
    /// scene (the game's code for that step is not among the files, so the host wires it here).
    /// </summary>
    static void BuildItem(RectTransform page, int idx, int slot, float side, AudioClip click)
    {
        // The puzzle's name is the item's sprite name, part of its object names and its
        // localization key.
        var name = PuzzleList.Puzzles[idx].Name;
        var item = Ui.Image(page, "Item-" + name, Vector2.zero, new Vector2(side, side), Ui.Sprite(name));
        // Slot k is centred at x = (2k + 1) / 6 of the page: 1/6, 1/2 and 5/6, the middles of
        // three equal thirds.
        Ui.Anchor(item.transform, new Vector2((2 * slot + 1) / 6f, 0.5f), Vector2.zero);

        var button = item.gameObject.AddComponent<MyTweenButton>();
        // The EasyTween is read back from the item once the button has been added; an open scale
        // of one makes the item open at its normal size.
        item.GetComponent<EasyTween>().openScale = Vector3.one;
        button.clickSound = click;
        button.onClick.AddListener(() =>
        {
            // The chosen index is stored before the load, so the puzzle scene can read which
            // puzzle to show.
            PuzzleList.CurrentIdx = idx;
            // Index 1 is the scene that Program's builder makes with PuzzleScene.Build.
            AppSceneLoader.LoadSceneTransition((AppScenes)1);
        });
        item.gameObject.AddComponent<MenuItemStartTween>();
        item.gameObject.AddComponent<MenuItemResizer>();
        // The name label sits 0.4 of an item below the item's centre, in a band a fifth of an item
        // high.
        Ui.Label(item.transform, "Item-" + name + " Label", new Vector2(0, -side * 0.4f), new Vector2(side, side * 0.2f),
            MyLang.Get(name, SA.GoogleDoc.LangSection.Animals));
    }

    static MyTweenButton NavButton(Transform root, string name, bool isLeft, UnityEngine.Events.UnityAction onClick, AudioClip click)
    {
        // A 60 by 200 arrow, centred on the left or right edge at mid-height.
        var image = Ui.Image(root, name, Vector2.zero, new Vector2(60, 200), Ui.Sprite(isLeft ? "ArrowLeft" : "ArrowRight"));
        Ui.Anchor(image.transform, new Vector2(isLeft ? 0 : 1, 0.5f), Vector2.zero);
        var button = image.gameObject.AddComponent<MyTweenButton>();
        button.clickSound = click;
        button.onClick.AddListener(onClick);
        // The resizer is told which side it is on.
        image.gameObject.AddComponent<MenuNavButtonResizer>().isButtonLeft = isLeft;
        return button;
    }

    /// <summary>
    /// The mute-switch warning (inactive until the switch is reported on) and its detector "MuteSwitch".
    /// </summary>
    static void BuildMuteWarning(Transform root)
    {
        Transform panel;
        // Dialog returns the dimming root; the centred panel comes back through the out parameter.
        var dialog = Prefabs.Dialog(root, "MuteWarning", new Vector2(1200, 700), out panel);
        Ui.Label(panel, "MuteText", new Vector2(0, 200), new Vector2(1100, 200), "The mute switch is on: the sounds are off.");
        var toggle = Ui.Image(panel, "DoNotShow", new Vector2(-300, 0), new Vector2(80, 80)).gameObject.AddComponent<Toggle>();
        toggle.graphic = Ui.Image(toggle.transform, "DoNotShow Check", Vector2.zero, new Vector2(60, 60));
        // The check image must not take raycasts, so taps on it still reach the Toggle underneath.
        toggle.graphic.raycastTarget = false;
        Ui.Label(panel, "DoNotShow Label", new Vector2(100, 0), new Vector2(700, 80), "Do not show again");

        var mute = Ui.Node(root, "MuteSwitch", Vector2.zero, Vector2.zero);
        mute.AddComponent<MuteSwitchDetector>();
        // The warning handler shares the node with the detector and is given the dialog and the
        // checkbox.
        var warning = mute.AddComponent<iOS_ShowHideMuteWarningDialog>();
        warning.dialogGameObj = dialog;
        warning.doNotShowCheckbox = toggle;
        // Close and More info are built after the handler because their listeners are its methods.
        Ui.Button(panel, "MuteClose", new Vector2(-250, -220), new Vector2(360, 120), "Close", warning.OnCloseButtonPressed);
        Ui.Button(panel, "MoreInfo", new Vector2(250, -220), new Vector2(360, 120), "More info", warning.OnMoreInfoButtonPressed);
        // Hidden only after its children and the handler's references are all in place.
        dialog.SetActive(false);
    }
}
