/*
 * Runs one puzzle on this object's UI Image. Load reads the front, mask and back textures, the
 * PuzzleInfo, the sounds and the background from Resources, and sets the locked state. MakePuzzle
 * spawns a child PuzzlePart per PuzzlePartInfo, and Play scatters the parts when the puzzle is
 * unlocked. OnPuzzlePartHome checks the flexi notification and completion; completion runs the
 * balloons, then the particles, clears the parts and plays the animal sound. puzzleParts,
 * isPuzzleCompleted and _playingSound are the state these coroutines share, and the remaining
 * public methods record layouts and export JSON.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using SA.GoogleDoc;
using UnityEngine;
using UnityEngine.UI;

public class PuzzleControl : MonoBehaviour
{
    public const string PuzzleResPath = "Puzzles";
    public const string BackgroundsResPath = "Backgrounds";


    public Puzzle puzzle;
    public Texture2D puzzleImage;
    public Texture2D puzzleMask;
    public Texture2D puzzleBackImage;

    public PuzzleBackground puzzleBackground;
    public PuzzlePart puzzlePartPrefab;
    public PuzzleInfo puzzleInfo;

    public Material puzzleHoleMaterial;
    public GameObject purchasePanel;

    [Tooltip("На это значение увеличиваем животное при проигрывании его звука")]
    public float playSoundScale = 1.1f;

    [Tooltip("Начальный звук при разбрасывании пазлов")]
    public AudioClip playSound;
    [Tooltip("Звук при подсветке животного по завершению сборки")]
    public AudioClip finishSound;
    [Tooltip("Задержка звука заблокированных пазлов")]
    public float goLockedSoundDelay = 0.2f;
    [Tooltip("Звук заблокированных пазлов")]
    public AudioClip goLockedSound;
    [Tooltip("Звук животного, загружается автоматически")]
    public AudioClip animalSound;
    [Tooltip("Имя животного, загружается автоматически")]
    public AudioClip animalNameSound;
    public SoundLabel animalNameLabel;

    public bool isEditMode;
    public bool autoLoadPuzzle;

    public bool showImage;
    public bool showMask;

    public BalloonGenerator balloonGenerator;
    public MyTweenButton buttonNext;

    Canvas canvas;


    public string PuzzleName
    {
        get
        {
            return puzzle == null ? string.Empty : puzzle.Name;
        }
    }

    /// <summary>
    /// These hold the last applied values of showImage and showMask; Update compares them every
    /// frame and reapplies on a change.
    /// </summary>
    bool _showImage;
    bool _showMask;

    /// <summary>
    /// Filled one frame after Play or a locked click, from the child parts. The home, flexi and
    /// finish checks iterate it, so it must be filled before they run.
    /// </summary>
    PuzzlePart[] puzzleParts;
    bool isPuzzleCompleted;

    /// <summary>
    /// Cached copy of AppSettings.ShowPuzzleGrid. ApplyShaderProps refreshes it, and Update calls
    /// ShowGrid whenever the global setting drifts from it.
    /// </summary>
    [SerializeField]
    bool _showGridSaved = true;

    public bool ShowGrid
    {
        get { return _showGridSaved; }
        set
        {
            // Writes the global setting rather than the field; ApplyShaderProps then copies it
            // back, so the getter reflects the new value after the call.
            if (_showGridSaved != value)
            {
                AppSettings.ShowPuzzleGrid = value;
                ApplyShaderProps();
            }
        }
    }

    float startPlayTime;
    /// <summary>
    /// Makes the flexi notification fire at most once between MakePuzzle calls.
    /// </summary>
    bool isFlexiAlerted;


    AspectScaler _aspectScaler;
    public AspectScaler aspectScaler
    {
        get
        {
            if (!_aspectScaler)
                _aspectScaler = GetComponent<AspectScaler>();
            return _aspectScaler;
        }
    }

    public float CurrentScale
    {
        get
        {
            // Any exception, such as one from a missing AspectScaler, yields scale 1 instead of
            // propagating; CurrentPos does the same with zero.
            try
            {
                return aspectScaler.CurrentScale;
            }
            catch (Exception)
            {

                return 1;
            }
        }
        set
        {
            aspectScaler.CurrentScale = value;
        }
    }

    public Vector2 CurrentPos
    {
        get
        {
            try
            {
                return aspectScaler.CurrentPos;
            }
            catch (Exception)
            {

                return Vector2.zero;
            }
        }
        set
        {
            aspectScaler.CurrentPos = value;
        }
    }



    Shadow _shadow;
    public Shadow shadow
    {
        get
        {
            if (!_shadow)
                _shadow = GetComponent<Shadow>();
            return _shadow;
        }
    }

    const float effectTime = 0.3f;

    /// <summary>
    /// Chooses between normal play and the locked flow. Load sets it from the full-version flag or
    /// the puzzle's free flag, and Play, ImageClickAction and the purchase panel all follow it.
    /// </summary>
    public bool isUnlocked = true; 

    public void SetIsEditMode(bool isEditMode)
    {
        this.isEditMode = isEditMode;
    }

    /// <summary>
    /// With the grid off, the Image uses its default material. Otherwise each call instantiates a
    /// fresh copy of puzzleHoleMaterial, so this puzzle's mask is set on a private copy. It reads
    /// puzzle.Name, so a puzzle must be loaded first.
    /// </summary>
    void ApplyShaderProps ()
    {
        _showGridSaved = AppSettings.ShowPuzzleGrid;
        var img = GetComponent<Image>();
        if (!ShowGrid)
        {
            img.material = null;
            return;
        }
        img.material = Instantiate(puzzleHoleMaterial);
        img.material.name = puzzle.Name;
        img.material.SetTexture("MaskTexture", puzzleMask);
        img.material.SetInt("ShowGrid", AppSettings.ShowPuzzleGrid ? 1 : 0);
        img.material.SetInt("ShowMask", showMask ? 1 : 0);

    }

    void Start()
    {
        // Requires a Canvas above this object that carries an OnRectTransformResizeEvent;
        // GetCanvasAspect also relies on the canvas found here.
        canvas = GetComponentInParent<Canvas>();
        canvas.GetComponent<OnRectTransformResizeEvent>().onRectTransformResize.AddListener(ScreenAspectChanged);
    }

    void ScreenAspectChanged()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Loads whatever puzzle is already assigned, once, and then clears the flag.
        if (autoLoadPuzzle)
        {
            Load((Puzzle)null);
            autoLoadPuzzle = false;
        }

        if (showImage != _showImage)
        {
            _showImage = showImage;
            // showImage selects the finished front image; otherwise the back side is shown.
            if (showImage)
                SetImageTexture(puzzleImage);
            else
                SetImageTexture (puzzleBackImage);
        }

        if (_showMask != showMask)
        {
            _showMask = showMask;
            ApplyShaderProps();
        }

        // Polls the global grid setting, so a change made elsewhere reaches this puzzle on the
        // next frame.
        if (AppSettings.ShowPuzzleGrid != _showGridSaved)
        {
            ShowGrid = AppSettings.ShowPuzzleGrid;
        }
    }

    public void Load(string mPuzzleName)
    {
        // Load(null) keeps the puzzle built here and leaves isUnlocked alone, so a puzzle loaded
        // by name always plays unlocked.
        puzzle = new Puzzle(mPuzzleName, true, string.Empty);
        isUnlocked = true;
        Load((Puzzle)null);
    }

    public void Load(Puzzle mPuzzle = null)
    {
        Debug.Log("* Load Puzzle: " + (mPuzzle != null ? mPuzzle.Name : puzzle.Name));
        var time = Time.realtimeSinceStartup;

        isPuzzleCompleted = false;

        // With null, the current puzzle is reloaded and its unlocked state is kept.
        if (mPuzzle != null)
        {
            puzzle = mPuzzle;
            isUnlocked = AppInfo.CurrentAppInfo.isFullVersion || mPuzzle.isFree;
        }


        var resPath = "Puzzles/" + puzzle.Name + "/image";
        puzzleImage = LoadTexture(resPath,false,FilterMode.Bilinear);
        resPath = "Puzzles/" + puzzle.Name + "/mask";
        // The mask uses point filtering so sampled mask colors are not blended between texels. The
        // readable flag only takes effect when the resource is stored as encoded bytes.
        puzzleMask = LoadTexture(resPath, true, FilterMode.Point);
        resPath = "Puzzles/" + puzzle.Name + "/backside";
        puzzleBackImage = LoadTexture(resPath, true, FilterMode.Bilinear);
        resPath = "Puzzles/" + puzzle.Name + "/puzzleinfo";
        LoadPuzzleInfo(resPath);

        // Passes both stored layouts, the ones UpdatePuzzlePartPositions writes for its two aspect
        // bands.
        aspectScaler.SetPosScale(puzzleInfo.posScale_iPad, puzzleInfo.posScale_S8);


        // The Image shows the back side until completion, when doPlayParticlesAndSounds switches
        // it to the front image.
        SetImageTexture(puzzleBackImage);

        ApplyShaderProps();

        animalSound = Resources.Load("Sounds/" + puzzle.Name) as AudioClip;
        // Name clips are looked up per current language, under Names/<language>/<puzzle name>.
        animalNameSound = Resources.Load("Names/" + MyLang.CurrentLanguageStr + "/" + puzzle.Name) as AudioClip;
        if (animalNameLabel)
        {
            // The label stays hidden until doPlayAnimalSound shows it after the animal sound.
            animalNameLabel.gameObject.SetActive(false);
            animalNameLabel.SetTextSound (MyLang.Get(puzzle.Name, LangSection.Animals), animalNameSound);
        }

        if (puzzleBackground != null)
        {
            puzzleBackground.LoadBackground(this);
        } 

        if (buttonNext)
            buttonNext.SetVisible(!isUnlocked, true);

        // A time of 0 takes the instant path in SetShadowSize, and a zero offset disables the
        // shadow.
        SetShadowSize(Vector2.zero, 0);

        purchasePanel.gameObject.SetActive(!isUnlocked);

        // Elapsed seconds are sent as whole milliseconds; for example, 0.1234 s becomes 123.
        GA.LogTiming("Load Puzzle", (long)((Time.realtimeSinceStartup - time) * 1000), puzzle.Name, "ms");
    }

    public void Unload()
    {
        // Every reference is dropped before UnloadUnusedAssets, so these textures and clips can be
        // freed when nothing else holds them.
        puzzle = null;

        ClearPuzzleParts();

        puzzleImage = null;
        puzzleMask = null;
        puzzleBackImage = null;

        animalSound = null;
        animalNameSound = null;

        Resources.UnloadUnusedAssets();
    }

    void UnloadAsset(UnityEngine.Object asset)
    {
        // Skips null or destroyed objects, and logs unload failures instead of throwing.
        if (!asset)
            return;
        try
        {
            Debug.Log("* Unload asset: " + asset.name);
            Resources.UnloadAsset(asset);
        }
        catch (Exception ex)
        {
            Debug.LogError("* Unload asset error: " + ex.Message);
        }
    }


    void SetImageTexture(Texture2D tex)
    {
        var img = GetComponent<Image>();
        // Builds a new sprite over the whole texture, with a centered pivot, on each call.
        img.sprite = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2 (0.5f, 0.5f));
    }

    void LoadPuzzleInfo(string path)
    {
        var startTime = Time.realtimeSinceStartup;
        Debug.Log("* Load PuzzlePartInfos: " + path);
        puzzleInfo = Resources.Load(path, typeof(PuzzleInfo)) as PuzzleInfo;
        if (puzzleInfo != null)
        {
            Debug.Log("* PuzzleInfo loaded, time: " + (Time.realtimeSinceStartup - startTime) * 1000 + " ms");
        }
        else
        {
            Debug.LogError("* PuzzleInfo not found, creating..");
            // puzzleInfo is therefore non-null after this method, even when the resource is
            // missing.
            CreatePuzzleInfo();
            Debug.Log("* PuzzleInfo created, time: " + (Time.realtimeSinceStartup - startTime) * 1000 + " ms");
        }
    }

    public static string GetPuzzleTextureResourcePath (string puzzleName)
    {
        return "Puzzles/" + puzzleName + "/image";
    }

    public static Texture2D LoadPuzzleTexture(string puzzleName)
    {
        return LoadTexture(GetPuzzleTextureResourcePath(puzzleName));
    }

    /// <summary>
    /// Accepts either an imported Texture2D or a TextAsset holding encoded image bytes.
    /// markReadable and filterMode only apply in the TextAsset case, and null is returned, with an
    /// error logged, when the resource is neither.
    /// </summary>
    public static Texture2D LoadTexture (string resPath, bool markReadable = false, FilterMode filterMode = FilterMode.Bilinear)
    {
        Texture2D tex = null;
        var resTime = Time.realtimeSinceStartup;
        var res = Resources.Load(resPath);
        tex = res as Texture2D;
        if (tex == null)
        {
            var ta = (res) as TextAsset;
            if (ta)
            {
                // The 1×1 RGB24 texture is a placeholder; LoadImage replaces its size and format
                // with those of the decoded image.
                tex = new Texture2D(1, 1, TextureFormat.RGB24, false, false);
                tex.mipMapBias = 0;
                tex.anisoLevel = 0;
                tex.filterMode = filterMode;
                tex.wrapMode = TextureWrapMode.Repeat;
                // Passing !markReadable drops the CPU copy unless the caller needs it, as Load
                // does for the mask and back image.
                tex.LoadImage(ta.bytes,!markReadable);
                // The bytes asset is released once it has been decoded.
                Resources.UnloadAsset(ta);
                resTime = (Time.realtimeSinceStartup - resTime) * 1000f;
                Debug.Log("* Load TextureBIN, time:" + resTime + " ms, path:" + resPath);
            }
            else
            {
                resTime = (Time.realtimeSinceStartup - resTime) * 1000f;
                Debug.LogError("* Error load Texture, time" + resTime + " ms, path:" + resPath);
            }
        }
        else
        {
            resTime = (Time.realtimeSinceStartup - resTime) * 1000f;
            Debug.Log("* Load Texture2D, time:" + resTime + " ms, path:" + resPath);
        }

        return tex;
    }

    public string GetPuzzleInfoPath()
    {
        // Editor-side asset path; it shows a dialog and throws when the puzzle folder is absent.
        var path = "Assets/DIS/Puzzles/Resources/Puzzles/" + puzzle.Name;
        if (!System.IO.Directory.Exists(path))
        {
            MyUtils.DisplayEditorDialog("Error", "Puzzle path not found\n" + path, "OK");
            throw new Exception("GetAssetPath() - not found.");
        }
        path += "\\puzzleinfo.txt";
        return path;
    }

    void CreatePuzzleInfo()
    {
        puzzleInfo = ScriptableObject.CreateInstance<PuzzleInfo>();
        Debug.LogError("* CreatePuzzleInfo() - Not in EDIT mode.");
    }

    public float GetCanvasAspect()
    {
        var size = (canvas.transform as RectTransform).sizeDelta;
        // Width over height of the canvas sizeDelta; for example, 2048×1536 gives 1.333.
        return size.x / size.y;
    }

    public void UpdatePuzzlePartPositions()
    {
        // Stores the background center currently applied, so it is saved along with the layout.
        puzzleInfo.backgroundCenter = puzzleBackground.GetImageCenter();

        // The slot is chosen by canvas aspect. An aspect of 1.3–1.4 (e.g. 1.333) writes the iPad
        // slot, and 1.9–2.2 (e.g. 2220×1080 ≈ 2.06) writes the S8 slot. Anything else, such as
        // 16:9 at 1.78, throws. aspectScaler is updated as well, so the running view matches what
        // was saved.
        var needToSaveIpad = false;
        var aspect = GetCanvasAspect();
        if (aspect > 1.3 && aspect < 1.4)
        {
            needToSaveIpad = true;
            puzzleInfo.posScale_iPad = aspectScaler.CurrentPosScale;
            aspectScaler.posScale_iPad = puzzleInfo.posScale_iPad;
        }
        else if (aspect > 1.9 && aspect < 2.2)
        {
            needToSaveIpad = false;
            puzzleInfo.posScale_S8 = aspectScaler.CurrentPosScale;
            aspectScaler.posScale_S8 = puzzleInfo.posScale_S8;
        }
        else
        {
            Debug.LogError("*" + aspect);
            throw new Exception("GetAssetPath() - not found.");
        }

        // Each child part's current local position becomes its posAway value for the chosen slot.
        var parts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart puzzlePart in parts)
        {
            if (needToSaveIpad)
                puzzlePart.puzzlePartInfo.posAway_iPad = puzzlePart.transform.localPosition;
            else
                puzzlePart.puzzlePartInfo.posAway_GS8 = puzzlePart.transform.localPosition;
        }

        Debug.Log("* PuzzlePartPositions updated, aspect:" + (needToSaveIpad? "iPad" :  "GS8") );
    }

    public bool UpdatePuzzlePartFlexiState ()
    {
        // Marks exactly the parts now at Home as flexi and clears the rest. It returns true when
        // at least one part was marked, and it needs puzzleParts to be filled.
        var flexiAdded = false;
        foreach (PuzzlePart puzzlePart in puzzleParts)
        {
            if (puzzlePart.state == PuzzlePart.State.Home)
            {
                puzzlePart.puzzlePartInfo.isKidozFlexy = true;
                flexiAdded = true;
            }
            else
            {
                puzzlePart.puzzlePartInfo.isKidozFlexy = false;
            }
        }
        return flexiAdded;
    }

    public string GetJsonString(int indent)
    {
        SimpleJSON.JSONNode N = new SimpleJSON.JSONObject();
        // Produces an object with a PuzzleParts array holding one entry per child part, in
        // hierarchy order; indent is passed on to ToString.
        N["PuzzleParts"] = new JSONArray();

        int i = 0;
        var parts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart puzzlePart in parts)
        {
            N["PuzzleParts"][i++] = puzzlePart.puzzlePartInfo.GetJson();
        }

        return N.ToString(indent);
    }

    public void ClearPuzzleParts()
    {
        var parts = GetComponentsInChildren<PuzzlePart>();
        foreach (PuzzlePart puzzlePart in parts)
        {
            // Destroy takes effect at the end of the frame, so GetComponentsInChildren still finds
            // these parts until then.
            Destroy(puzzlePart.gameObject);
        }
    }

    public void MakePuzzle()
    {
        ClearPuzzleParts();
        isPuzzleCompleted = false;
        isFlexiAlerted = false;

        // Expects Load to have set puzzleInfo and the textures; one part is made for each
        // PuzzlePartInfo.
        foreach (var part in puzzleInfo.puzzlePartInfos)
        {
            MakePuzzlePart(part);
        }
    }

    void MakePuzzlePart(PuzzlePartInfo puzzlePartInfo)
    {
        PuzzlePart piece = Instantiate(puzzlePartPrefab);
        piece.transform.SetParent(transform);
        // Scale is set after parenting, so the part ends up at HomeScale relative to this
        // transform.
        piece.transform.localScale = PuzzlePart.HomeScale;
        piece.name = "PuzzlePart-" + puzzlePartInfo.maskColor;
        piece.puzzleImage = puzzleImage;
        piece.puzzleMask = puzzleMask;
        piece.puzzlePartInfo = puzzlePartInfo;
        piece.SetHomeState();
        Debug.Log("* Created " + piece.name);
    }

    public void Play()
    {
      
        GA.LogScreen("Play: " + puzzle.Name);

        // Locked puzzles stay assembled here; their parts move only when ImageClickAction runs
        // doPlayLocked.
        startPlayTime = Time.realtimeSinceStartup;
        if (isUnlocked)
            StartCoroutine(doPlay());
    }

    IEnumerator doPlay()
    {
        // After one frame, parts passed to Destroy earlier, as MakePuzzle does, are gone, so only
        // the current parts are collected.
        yield return 0;
        puzzleParts = GetComponentsInChildren<PuzzlePart>();

        foreach (var puzzlePart in puzzleParts)
        {
            puzzlePart.GoAway(true, false);
        }
        MyUtils.PlayClip(playSound, false);
    }

    IEnumerator doPlayLocked()
    {
        yield return 0;
        puzzleParts = GetComponentsInChildren<PuzzlePart>();

        foreach (var puzzlePart in puzzleParts)
        {
            puzzlePart.GoLocked();
        }

        // The locked sound trails the GoLocked calls by goLockedSoundDelay, 0.2 s by default.
        yield return new WaitForSeconds(goLockedSoundDelay);
        MyUtils.PlayClip(goLockedSound, false);
    }


    public bool IsAllPuzzlePartsAtHome()
    {
        // Returns true for an empty array.
        foreach (var puzzlePart in puzzleParts)
        {
            if (puzzlePart.state != PuzzlePart.State.Home)
                return false;
        }
        return true;
    }

    public void CheckAndAlertIfAllFlexiAtHome()
    {
        if (isFlexiAlerted)
            return;

        // Any flexi part not yet at Home postpones the notification; with no flexi parts it fires
        // on the first call.
        foreach (var puzzlePart in puzzleParts)
        {
            if (puzzlePart.puzzlePartInfo.isKidozFlexy && puzzlePart.state != PuzzlePart.State.Home)
                return;
        }
        isFlexiAlerted = true;
        AdMan.Notify(AdMan.AdNotification.ShowFlexiAd);
    }

    public void OnPuzzlePartHome(PuzzlePart puzzlePart)
    {
        Debug.Log("* OnPuzzlePartHome() " + puzzlePart.name);
        
        // Runs before the completion check, so the last part to reach Home can trigger both
        // notifications.
        CheckAndAlertIfAllFlexiAtHome();

        if (IsAllPuzzlePartsAtHome())
        {
            OnPuzzleCompleted();
        }
    }

    void OnPuzzleCompleted()
    {
        // The listener removes all listeners when it runs, so one balloon finish triggers the
        // finishing sequence only once.
        balloonGenerator.onFinishBalloons.AddListener(() =>
        {
            Debug.Log("* OnPuzzleCompleted(), name: ".Bold() + puzzle.Name);
            balloonGenerator.onFinishBalloons.RemoveAllListeners();

            if (buttonNext)
                buttonNext.Visible = true;

            StartCoroutine(doPlayParticlesAndSounds());
        });
        balloonGenerator.gameObject.SetActive(true);

        // Measured from Play and logged in milliseconds.
        var playTime = (Time.realtimeSinceStartup - startPlayTime);
        GA.LogTiming("Puzzle Completion", (long)(playTime * 1000), puzzle.Name, "ms");

        AdMan.Notify(AdMan.AdNotification.AfterPlay);
    }

    IEnumerator doPlayParticlesAndSounds ()
    {
        var image = GetComponent<Image>();
        image.material = null;
        SetImageTexture(puzzleImage);

        MyUtils.PlayClip (finishSound, false);

        // Particles start 0.05 s apart, so 20 parts take about 1 s before the parts are cleared.
        foreach (var part in puzzleParts)
        {
            part.PlayParticleSystem();
            yield return new WaitForSeconds (0.05f);
        }
        ClearPuzzleParts();
        yield return new WaitForSeconds(effectTime);

        // The flag is set only now, so ImageClickAction plays the animal sound right away; clicks
        // on an unlocked puzzle before this point do nothing.
        isPuzzleCompleted = true;
        _playingSound = false;
        ImageClickAction();
    }

    public void ImageClickAction()
    {
        // Unlocked puzzles react only after completion and while no animal sound is playing;
        // locked puzzles replay the locked animation on every click.
        if (isUnlocked)
        {
            if (isPuzzleCompleted && !_playingSound)
            {
                StartCoroutine(doPlayAnimalSound());
            }
        }
        else
        {
            StartCoroutine(doPlayLocked());
        }
    }

    bool _playingSound;
    IEnumerator doPlayAnimalSound()
    {
        _playingSound = true;

        // Grows by playSoundScale (1.1 by default) and deepens the shadow over effectTime. It then
        // waits for the time PlayClip returns and scales back to 1 with a smaller shadow.
        aspectScaler.TweenScaleK (playSoundScale, effectTime);
        SetShadowSize( new Vector2 (7, -8), effectTime);
        var time = MyUtils.PlayClip(animalSound, false);
        yield return new WaitForSeconds(time);

        aspectScaler.TweenScaleK (1, effectTime);
        SetShadowSize(new Vector2(1, -2), effectTime);
        if (AppSettings.ShowAnimalName)
        {
            if (animalNameLabel)
                animalNameLabel.gameObject.SetActive(true);
            else
                Debug.LogError("animalNameLabel == NULL");
        }

        _playingSound = false;
    }

    public void DebugPlayFinish()
    {
        StartCoroutine(doDebugPlayFinish());
        balloonGenerator.StopBalloons();
    }

    IEnumerator doDebugPlayFinish()
    {
        foreach (var puzzlePart in puzzleParts)
        {
            if (puzzlePart.state != PuzzlePart.State.Home)
            {
                puzzlePart.GoHomeAnimated(0.020f);
                // Parts that are not at Home go home 0.21 s apart (0.021 × 10).
                yield return new WaitForSeconds(0.021f * 10);
            }
        }
    }


    void SetShadowSize (Vector2 targetShadow, float time)
    {
        // The shadow is enabled only for a non-zero offset.
        shadow.enabled = (targetShadow != Vector2.zero);
        // Inactive objects cannot start coroutines, so in that case, and for times up to 0.01 s,
        // the offset is set at once.
        if (!gameObject.activeInHierarchy || time <= 0.01)
        {
            shadow.effectDistance = targetShadow;
            return;
        }
        StartCoroutine(doSetShadowSize(targetShadow, time));
    }

    IEnumerator doSetShadowSize(Vector2 targetShadow, float time)
    {
        var startShadow = shadow.effectDistance;
        var t = 0f;

        do
        {
            // Stops as soon as the puzzle is not completed, so Load or MakePuzzle, both of which
            // clear the flag, halt any running tween.
            if (!isPuzzleCompleted)
                yield break;

            t += Time.deltaTime;
            // t/time runs past 1 on the last frame and Lerp clamps it; with time 0.3 and 0.1 s
            // frames the steps are 1/3, 2/3 and 1.
            shadow.effectDistance = Vector2.Lerp(startShadow, targetShadow, t / time);
            yield return 0;
        } while (t < time);
    }
}
