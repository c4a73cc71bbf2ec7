/*
 * Builds the puzzle scene: the gate, buy, piece and balloon prefabs and a shared hole material,
 * then two identical pages, then the Play Control object that holds both pages, then an overlay
 * canvas with the back key, the editor tools and the ptero. Each page is its own canvas drawn by
 * its own camera and carries a PuzzlePage whose PuzzleControl is wired to that page's background,
 * name label, purchase panel, Next button and balloon generator. Both Next buttons call the same
 * PlayControl.PlayNextPuzzle. The animation clips are made in code as legacy curves over one
 * component field.
 */
using System;
using CameraTransitions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 1, the puzzle play, as the Unity scene file holds it: two pages that PlayControl swaps with a
/// camera transition, the "Main Canvas" above them for dialogs, the ptero and the editor pane.
/// The pages are built before PlayControl, so their scripts start first, as the scene's order has it.
/// </summary>
static class PuzzleScene
{
    public static void Build()
    {
        var prefabRoot = Ui.PrefabRoot("Puzzle Prefabs");
        var gatePrefab = Prefabs.ParentalGate(prefabRoot);
        var buyPrefab = BuyPopup(prefabRoot);
        var partPrefab = PartPrefab(prefabRoot);
        var balloonPrefab = BalloonPrefab(prefabRoot);
        // One material instance shared by both pages' PuzzleControls.
        var holeMaterial = new Material(Shader.Find("UI/PuzzleHole")) { name = "PuzzleHole" };

        var page1 = Page("Page1", partPrefab, balloonPrefab, holeMaterial, gatePrefab, buyPrefab);
        var page2 = Page("Page2", partPrefab, balloonPrefab, holeMaterial, gatePrefab, buyPrefab);

        var playObj = new GameObject("Play Control");
        // CameraTransition shares the object with PlayControl, which swaps the two page cameras.
        playObj.AddComponent<CameraTransition>();
        var play = playObj.AddComponent<PlayControl>();
        play.puzzlePage1 = page1;
        play.puzzlePage2 = page2;
        playObj.AddComponent<GALogScreen>().screenName = "Play";
        // Whichever page is showing, its Next button leads to the same PlayControl.
        page1.puzzleControl.buttonNext.onClick.AddListener(play.PlayNextPuzzle);
        page2.puzzleControl.buttonNext.onClick.AddListener(play.PlayNextPuzzle);

        var canvas = Ui.Canvas<MyGraphicRaycaster>("Main Canvas", "Main Canvas");
        // The overlay canvas gets the same drag test as the page canvases.
        canvas.GetComponent<MyGraphicRaycaster>().DoCanDragTest = true;
        var root = canvas.transform;
        // Back from a puzzle returns to the menu scene with a transition.
        canvas.gameObject.AddComponent<BackKeyEvent>().backKeyEvent.AddListener(() => AppSceneLoader.LoadSceneTransition(AppScenes.Scene_Main));

        // The editor's tools: hidden at start by ShowHideEditorPane.
        var editor = Ui.Node(root, "Editor", Vector2.zero, Vector2.zero).AddComponent<ShowHideEditorPane>();
        editor.editorPane = Ui.Node(editor.transform, "Editor Pane", Vector2.zero, new Vector2(400, 300));
        // The lambda asks PlayControl for the current PuzzleControl at press time, so it acts on
        // whichever page is showing.
        Ui.Button(editor.editorPane.transform, "Editor Save Positions", new Vector2(0, 70), new Vector2(380, 120), "Save positions",
            () => play.GetPuzzleControl().UpdatePuzzlePartPositions());
        Ui.Button(editor.editorPane.transform, "Editor Finish", new Vector2(0, -70), new Vector2(380, 120), "Finish", play.DebugPlayFinish);

        var pteroImage = Ui.Image(root, "Ptero", Vector2.zero, new Vector2(240, 160), Ui.Sprite("Ptero"));
        // Pinned to the top-left corner, 180 in and 140 down.
        Ui.Anchor(pteroImage.transform, new Vector2(0, 1), new Vector2(180, -140));
        // The CanvasGroup is what the fly clip animates, so it must exist on the same object.
        pteroImage.gameObject.AddComponent<CanvasGroup>();
        var ptero = pteroImage.gameObject.AddComponent<ptero>();
        ptero.sound = Ui.Clip("Ptero", 1.5f);
        ptero.anim = pteroImage.gameObject.AddComponent<Animation>();
        // Not played on start; the clip runs only when asked to.
        ptero.anim.playAutomatically = false;
        // Alpha 1, dipping to 0.6 at 0.3 s, back to 1 at 0.6 s, then fading to 0 by 1.5 s.
        ptero.clip = Clip("PteroFly", typeof(CanvasGroup), "alpha", new Keyframe(0, 1), new Keyframe(0.3f, 0.6f), new Keyframe(0.6f, 1),
            new Keyframe(1.5f, 0));
    }

    static PuzzlePage Page(string n, PuzzlePart partPrefab, Balloon balloonPrefab, Material holeMaterial, GameObject gatePrefab, GameObject buyPrefab)
    {
        var canvas = Ui.Canvas<MyGraphicRaycaster>(n);
        canvas.GetComponent<MyGraphicRaycaster>().DoCanDragTest = true;
        var root = canvas.transform;
        // The camera is parented under its own canvas, and the canvas switches to camera space so
        // that camera draws it.
        var camera = new GameObject(n + " Camera").AddComponent<Camera>();
        camera.transform.SetParent(root, false);
        canvas.renderMode = RenderMode.ScreenSpaceCamera;
        canvas.worldCamera = camera;
        var page = canvas.gameObject.AddComponent<PuzzlePage>();
        // PuzzlePage keeps its camera for PlayControl's transitions.
        page.camera = camera;

        var bg = Ui.Stretch(root, n + " Background");
        bg.AddComponent<RawImage>();
        // The fitter sits beside the background RawImage and is given the hidden centre marker.
        var fitter = bg.AddComponent<MyAspectRatioFitter>();
        var centre = Ui.Image(bg.transform, n + " Background Centre", Vector2.zero, new Vector2(40, 40), Ui.Sprite("CenterPointer"));
        centre.raycastTarget = false;
        centre.gameObject.SetActive(false);
        fitter.centerPointer = centre.rectTransform;
        var background = bg.AddComponent<PuzzleBackground>();
        // A 4 by 4 texture the background is given as its default.
        background.defaultTexture = new Texture2D(4, 4) { name = "DefaultBackground" };

        // The puzzle image: 6 canvas units an image pixel, placed and scaled by AspectScaler.
        var image = Ui.Image(root, n + " Puzzle", Vector2.zero, new Vector2(1024, 768));
        image.gameObject.AddComponent<AspectScaler>();
        image.gameObject.AddComponent<Shadow>();
        var control = image.gameObject.AddComponent<PuzzleControl>();
        // A tap on the puzzle image goes to ImageClickAction; the purchase panel below calls the
        // same handler.
        image.gameObject.AddComponent<Button>().onClick.AddListener(control.ImageClickAction);
        control.playSound = Ui.Clip("PuzzlePlay");
        control.finishSound = Ui.Clip("PuzzleFinish", 0.5f);
        control.goLockedSound = Ui.Clip("PuzzleLocked");
        control.puzzlePartPrefab = partPrefab;
        control.puzzleHoleMaterial = holeMaterial;
        control.puzzleBackground = background;
        // The page exposes its PuzzleControl so PlayControl and the Next wiring can reach it.
        page.puzzleControl = control;

        var nameObj = Ui.Node(root, n + " Animal Name", Vector2.zero, new Vector2(900, 160));
        // Bottom centre, 480 left and 180 up; inactive at start.
        Ui.Anchor(nameObj.transform, new Vector2(0.5f, 0), new Vector2(-480, 180));
        nameObj.SetActive(false);
        var label = nameObj.AddComponent<Text>();
        // The name label must not take raycasts, so it does not block taps on the puzzle.
        label.raycastTarget = false;
        var tween = nameObj.AddComponent<EasyTween>();
        tween.openScale = Vector3.one;
        var soundLabel = nameObj.AddComponent<SoundLabel>();
        soundLabel.label = label;
        // SoundLabel is given the text and the tween that opens it.
        soundLabel.EasyTweenStart = tween;
        control.animalNameLabel = soundLabel;

        // The purchase panel veils the locked page: a tap on it shakes the puzzle; Buy opens the parental gate,
        // whose accept makes the panel open the buy popup.
        var panel = Ui.Stretch(root, n + " Purchase");
        panel.AddComponent<Image>().color = new Color(0, 0, 0, 0.25f);
        panel.AddComponent<Button>().onClick.AddListener(control.ImageClickAction);
        // The opener is the target of the gate's "OpenPopup" message below and holds the buy
        // prefab.
        var opener = panel.AddComponent<MyPopupOpener>();
        opener.popupPrefab = buyPrefab;
        var lockImage = Ui.Image(panel.transform, n + " Lock", Vector2.zero, new Vector2(800, 600), Ui.Sprite("Lock"));
        // The lock sits on the right, 500 in from the edge.
        Ui.Anchor(lockImage.transform, new Vector2(1, 0.5f), new Vector2(-500, 0));
        var buy = Ui.Button(lockImage.transform, n + " Buy", new Vector2(0, -180), new Vector2(360, 140), "Buy", null);
        var gate = buy.gameObject.AddComponent<ParentalGateSendMessage>();
        gate.parentalGatePrefab = gatePrefab;
        gate.targetObject = panel;
        // On accept the gate sends "OpenPopup" to the panel, which the MyPopupOpener there
        // receives.
        gate.msgAccept = "OpenPopup";
        gate.msgCancel = string.Empty;
        buy.onClick.AddListener(gate.OpenParentalGate);
        control.purchasePanel = panel;

        var next = Ui.Image(root, n + " Next", Vector2.zero, new Vector2(240, 240), Ui.Sprite("Next")).gameObject.AddComponent<MyTweenButton>();
        Ui.Anchor(next.transform, new Vector2(1, 0), new Vector2(-200, 200));
        // Next starts hidden.
        next.startVisible = false;
        next.clickSound = Ui.Clip("ButtonClick");
        control.buttonNext = next;

        // Over the whole page, inactive until the puzzle is complete.
        var balloons = Ui.Stretch(root, n + " Balloons");
        balloons.SetActive(false);
        // The generator is given its balloon prefab, sound and timings.
        var generator = balloons.AddComponent<BalloonGenerator>();
        generator.balloonPrefab = balloonPrefab;
        generator.sound = Ui.Clip("Balloons", 1f);
        generator.generationTime = 4f;
        generator.disablePanelTime = 3f;
        generator.balloonSpeed = new Vector2(500, 800);
        control.balloonGenerator = generator;
        return page;
    }

    /// <summary>
    /// A piece: its Image shows its part of the puzzle; the clips drive PuzzlePartAnimator.progress.
    /// </summary>
    static PuzzlePart PartPrefab(Transform prefabRoot)
    {
        // A 100 by 100 piece with an Image, a CanvasGroup and a particle system.
        var go = Ui.Node(prefabRoot, "PuzzlePart", Vector2.zero, new Vector2(100, 100));
        go.AddComponent<Image>();
        go.AddComponent<CanvasGroup>();
        go.AddComponent<ParticleSystem>();
        var animator = go.AddComponent<PuzzlePartAnimator>();
        // Progress climbs past 1 to 1.08 by 0.45 s, then settles at 1 by 0.6 s.
        animator.goAwayAnimation = Clip("GoAway", typeof(PuzzlePartAnimator), "progress", new Keyframe(0, 0), new Keyframe(0.45f, 1.08f),
            new Keyframe(0.6f, 1));
        // Progress rises to 1 by 0.25 s and falls back to 0 by 0.5 s, out and back.
        animator.goLockedAnimation = Clip("GoLocked", typeof(PuzzlePartAnimator), "progress", new Keyframe(0, 0), new Keyframe(0.25f, 1),
            new Keyframe(0.5f, 0));
        go.AddComponent<PuzzlePartDragHandeler>();
        // The PuzzlePart component is returned as the prefab handle that PuzzleControl clones.
        return go.AddComponent<PuzzlePart>();
    }

    static Balloon BalloonPrefab(Transform prefabRoot)
    {
        var balloon = Ui.Image(prefabRoot, "Balloon", Vector2.zero, new Vector2(150, 200)).gameObject.AddComponent<Balloon>();
        var pop = Ui.Node(balloon.transform, "Balloon Pop", Vector2.zero, new Vector2(150, 150));
        balloon.balloonPopParticle = pop.AddComponent<ParticleSystem>();
        // The pop particles stay inactive until the balloon pops.
        pop.SetActive(false);
        // Two pop sounds for the balloon to use.
        balloon.popSounds = new[] { Ui.Clip("BalloonPop1"), Ui.Clip("BalloonPop2") };
        return balloon;
    }

    /// <summary>
    /// The buy popup that the purchase panel opens once the parental gate has let the user through.
    /// </summary>
    static GameObject BuyPopup(Transform prefabRoot)
    {
        Transform panel;
        var popup = Prefabs.Popup(prefabRoot, "Buy Popup", new Vector2(1000, 900), out panel);
        var root = popup.gameObject;
        // About is reused here only for its OnPurchaseClick handler.
        var about = root.AddComponent<About>();
        // The back key closes the buy popup.
        root.AddComponent<BackKeyEvent>().backKeyEvent.AddListener(popup.Close);
        Ui.Image(panel, "Buy Popup Image", new Vector2(0, 120), new Vector2(640, 480)).gameObject.AddComponent<LoadBuyDialogImage>();
        Ui.Button(panel, "Buy Popup Purchase", new Vector2(-220, -330), new Vector2(360, 140), "Purchase", about.OnPurchaseClick);
        Ui.Button(panel, "Buy Popup Close", new Vector2(220, -330), new Vector2(360, 140), "Close", popup.Close);
        return root;
    }

    static AnimationClip Clip(string name, Type type, string member, params Keyframe[] keys)
    {
        // Marked legacy because these clips are played by the legacy Animation component.
        var clip = new AnimationClip { name = name, legacy = true };
        // An empty path aims the curve at the animated object itself, on the given component type
        // and member.
        clip.SetCurve("", type, member, new AnimationCurve(keys));
        return clip;
    }
}
