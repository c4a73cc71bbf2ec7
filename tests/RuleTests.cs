/*
 * Runs single game types inside the test process and drives the engine loop by hand, so each check
 * sees exactly the frames it steps. The constructor captures console output into a buffer and
 * points UNITY_PREFS at a fresh file; Prefs can swap in another file partway through a test.
 * Dispose undoes this: it destroys every root object, steps one frame so those destructions take
 * effect, restores the console and deletes the file. Node and NewCanvas build the small UI trees
 * the checks need, and Day and RunDays write dates in the prefs format.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SA.GoogleDoc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, in process. The engine's and the game's static state is shared, so these run one
/// at a time, each on its own prefs file, with the log captured and every root object destroyed afterwards.
/// </summary>
[Collection("Engine")]
public class RuleTests : IDisposable
{
    /// <summary>
    /// Holds everything the game writes to the console during the test; Log reads it.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// The real console writer, restored in Dispose.
    /// </summary>
    readonly TextWriter stdout = Console.Out;
    string prefsFile;

    public RuleTests()
    {
        // Output is captured before the first prefs file is made, so nothing from set-up is lost.
        Console.SetOut(log);
        Prefs("");
    }

    public void Dispose()
    {
        // Only roots are destroyed, since a root takes its children with it.
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                UnityEngine.Object.Destroy(t.gameObject);
        // Destroy only takes effect at the end of a frame, so this step removes the objects before
        // the next test.
        EngineLoop.Step(0);
        Console.SetOut(stdout);
        File.Delete(prefsFile);
    }

    string Log { get { return log.ToString(); } }

    string SavedPrefs { get { return File.ReadAllText(prefsFile); } }

    // A new prefs file with these lines (';' between them): the stand-in reads it when the path changes.
    void Prefs(string lines)
    {
        // Each change replaces the earlier file, so at most one file per test is left for Dispose
        // to delete.
        if (prefsFile != null)
            File.Delete(prefsFile);
        // A new GUID name makes every test and every change start from its own file.
        prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        File.WriteAllText(prefsFile, lines.Replace(';', '\n'));
        Environment.SetEnvironmentVariable("UNITY_PREFS", prefsFile);
    }

    /// <summary>
    /// Uses the same yyyy-MM-dd form as PlayerRun.Today.
    /// </summary>
    static string Day(int offset) { return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd"); }

    /// <summary>
    /// LastRunDate set to today means reading the run day count does not raise it.
    /// </summary>
    static string RunDays(int count) { return "LastRunDate=" + Day(0) + ";RunDayCount=" + count; }

    static Transform NewCanvas() { return new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>().transform; }

    static RectTransform Node(Transform parent, float width = 0, float height = 0)
    {
        var rt = (RectTransform)new GameObject("Node", typeof(RectTransform)).transform;
        // Passing false keeps the node's local values, so its size and position are relative to
        // the parent.
        rt.SetParent(parent, false);
        rt.sizeDelta = new Vector2(width, height);
        return rt;
    }

    [Fact]
    public void DaysFromInstall_CountsEachCalendarDayOnceAndTheDaysSinceInstall()
    {
        Assert.Equal(1, DaysFromInstall.GetRunDayCount());
        // A second call on the same calendar day does not count the day again.
        Assert.Equal(1, DaysFromInstall.GetRunDayCount());
        Assert.Contains("InstallDate=" + Day(0), SavedPrefs);
        Prefs("InstallDate=" + Day(-10) + ";LastRunDate=" + Day(-1) + ";RunDayCount=4");
        // The last run was yesterday, so the count rises from 4 to 5.
        Assert.Equal(5, DaysFromInstall.GetRunDayCount());
        Assert.Equal("10", DaysFromInstall.GetDaysStr());
        Assert.Contains("LastRunDate=" + Day(0), SavedPrefs);
        Prefs("InstallDate=someday;" + RunDays(7));
        // An unreadable install date gives "0" days and a log line, and leaves the run day count
        // as it was.
        Assert.Equal("0", DaysFromInstall.GetDaysStr());
        Assert.Equal(7, DaysFromInstall.GetRunDayCount());
        Assert.Contains("bad InstallDate", Log);
    }

    [Fact]
    public void AdMan_InterstitialsStartOnTheirRunDayAndZeroTurnsThemOff()
    {
        // Interstitials start on run day 3 by default. FirstInterstitialRunday moves the start to
        // another day, and 0 turns them off.
        foreach (var (prefs, on) in new[] { (RunDays(2), false), (RunDays(3), true), (RunDays(1) + ";FirstInterstitialRunday=1", true),
            (RunDays(9) + ";FirstInterstitialRunday=0", false) })
        {
            Prefs(prefs);
            Assert.Equal(on, AdMan.IsInterstitialEnabled());
        }
    }

    [Fact]
    public void AdMan_ShowsAfterSkipCountPlaysRotatingProvidersByQuotaWithFallback()
    {
        Prefs(RunDays(3));
        var ad = new GameObject("AdMan").AddComponent<AdMan>();
        // One frame starts the provider and loads an interstitial before the first press.
        EngineLoop.Step(0); // MyAppodeal starts and loads an interstitial
        // Each press is one play ending and the next beginning; the returned text is only what
        // those presses logged.
        Func<int, string> press = times =>
        {
            int from = Log.Length;
            for (int i = 0; i < times; i++)
            {
                AdMan.Notify(AdMan.AdNotification.AfterPlay);
                AdMan.Notify(AdMan.AdNotification.BeforePlay);
            }
            return Log.Substring(from);
        };
        ad.InterstitialPageSkipCount = 1;
        // Skip count 1 makes this press show, so the counter starts the next run of presses from
        // 0.
        press(1); // shows one, so the count starts from 0
        ad.InterstitialPageSkipCount = 2;
        ad.InterstitialCountAppodeal = 2;
        ad.currentInterstitialProvider = 2;
        ad.currentInterstitialCount = 0;
        // With a skip count of 2 and the counter at 0, every second press shows an ad, so eight
        // presses give four.
        var log = press(8);
        // Appodeal twice, then Kidoz once (it has nothing, so Appodeal shows), then Appodeal again.
        Assert.Equal("2212", string.Concat(Regex.Matches(log, "Provider: (\\d)").Select(m => m.Groups[1].Value)));
        Assert.Equal(4, Regex.Matches(log, "Appodeal: interstitial shown").Count);
        // InterstitialMode 0 stops showing entirely, so no provider is chosen.
        ad.InterstitialMode = 0;
        Assert.DoesNotContain("Provider:", press(2));
    }

    [Fact]
    public void AppSettings_SavesASettingAtOnce()
    {
        AppSettings.ShowPuzzleGrid = false;
        Assert.False(AppSettings.ShowPuzzleGrid);
        // Each set writes the prefs file at once, as 0 or 1.
        Assert.Contains("ShowPuzzleGrid=0", SavedPrefs);
        AppSettings.ShowPuzzleGrid = true;
        Assert.Contains("ShowPuzzleGrid=1", SavedPrefs);
    }

    [Fact]
    public void MyLang_MapsSystemLanguagesAndReadsStoredCodesInAnyCase()
    {
        // Ukrainian and Belarusian map to Russian, and Japanese falls back to English.
        foreach (var (system, code) in new[] { (SystemLanguage.Ukrainian, LangCode.ru), (SystemLanguage.Belarusian, LangCode.ru),
            (SystemLanguage.German, LangCode.de), (SystemLanguage.Chinese, LangCode.zh_CN), (SystemLanguage.ChineseTraditional, LangCode.zh_TW),
            (SystemLanguage.Korean, LangCode.ko), (SystemLanguage.Japanese, LangCode.en) })
            Assert.Equal(code, MyLang.SystemLanguageToLangCode(system));
        // Stored codes are read in any case.
        Assert.Equal(LangCode.zh_TW, MyLang.StringToLangCode("ZH_tw"));
    }

    [Fact]
    public void ParentalGate_AsksDistinctDigits()
    {
        var gate = Node(NewCanvas()).gameObject.AddComponent<ParentalGate>();
        gate.digitsToEnter = Node(gate.transform).gameObject.AddComponent<Text>();
        gate.digitsEntered = Node(gate.transform).gameObject.AddComponent<Text>();
        // Asking for all ten digits makes any repeat show up, since only distinct digits sort into
        // "0123456789".
        gate.digitCount = 10;
        // One frame lets the gate set up and write its words. GateDigits then finds no screen line
        // and reads the words directly.
        EngineLoop.Step(0);
        Assert.Equal("0123456789", string.Concat(PlayerRun.GateDigits(gate.digitsToEnter.text).OrderBy(c => c)));
    }

    // The fox's parts at home in a 1024x768 puzzle image shown at half size.
    static PuzzlePart[] FoxParts()
    {
        var image = Node(NewCanvas(), 1024, 768);
        // A half-size image means one world unit is two image units.
        image.localScale = new Vector3(0.5f, 0.5f, 1);
        var info = (PuzzleInfo)Resources.Load("Puzzles/fox/puzzleinfo", typeof(PuzzleInfo));
        return info.puzzlePartInfos.Select(i =>
        {
            var go = Node(image).gameObject;
            go.AddComponent<Image>();
            var animator = go.AddComponent<PuzzlePartAnimator>();
            // A single shared clip gives the animator something to play when the part goes away or
            // is locked.
            animator.goAwayAnimation = animator.goLockedAnimation = new AnimationClip { name = "clip" };
            var part = go.AddComponent<PuzzlePart>();
            part.puzzleImage = Resources.Load<Texture2D>("Puzzles/fox/image");
            part.puzzleMask = Resources.Load<Texture2D>("Puzzles/fox/mask");
            part.puzzlePartInfo = i;
            // Each part starts at its home position.
            part.SetHomeState();
            return part;
        }).ToArray();
    }

    [Fact]
    public void PuzzlePart_SnapsWithin40CanvasUnitsGoesAwayByScreenAspectAndDragsOnlyOnItsMaskColour()
    {
        var parts = FoxParts();
        var red = parts[0];
        var image = red.transform.parent;
        // The screen point in the middle of image pixel (px, py); the image is 256x192, 4 units a pixel.
        Func<int, int, Vector2> pixel = (px, py) => image.TransformPoint(new Vector3(-510 + 4 * px, -382 + 4 * py));
        Assert.True(red.CanDrag(pixel(20, 20), null));
        Assert.False(red.CanDrag(pixel(136, 10), null)); // inside red's rectangle, on green's shape
        Assert.True(parts[1].CanDrag(pixel(136, 10), null));
        Assert.False(red.CanDrag(pixel(200, 20), null)); // outside red's rectangle

        var home = red.transform.position;
        // This frame lets the new parts start before they are moved and dropped.
        EngineLoop.Step(0);
        red.state = PuzzlePart.State.Away;
        red.transform.position = home + new Vector3(0, 41); // 82 of the half-size image's units
        red.OnEndDrag();
        // 0.2 s lets a snap animation, if any, play out.
        EngineLoop.Run(0.2f);
        Assert.Equal(PuzzlePart.State.Away, red.state);
        // Thirty-nine world units, 78 image units, is within the 40-unit snap distance, while 41
        // is not.
        red.transform.position = home + new Vector3(39, 0);
        red.OnEndDrag();
        EngineLoop.Run(0.2f);
        Assert.Equal(PuzzlePart.State.Home, red.state);
        // A snapped part lands on its home point.
        Assert.True(Vector3.Distance(home, red.transform.position) < 0.01f);
        bool finished = false;
        red.GoAway(false, false);
        // The part is already away, so the animated call takes the quick path and its callback
        // fires within 0.3 s.
        red.GetComponent<PuzzlePartAnimator>().GoAwayAnimated(null, () => finished = true); // already away: the quick path
        EngineLoop.Run(0.3f);
        Assert.True(finished);

        try
        {
            Assert.Equal(new Vector2(1640, -420), red.GetAwayPos()); // 4:3
            Screen.SetResolution(2560, 1200, true);
            EngineLoop.Step(0);
            // At 2560x1200 the aspect is above 2.1, so the wide value is used.
            Assert.Equal(new Vector2(2200, -440), red.GetAwayPos()); // 2.1 and wider
            Screen.SetResolution(2060, 1200, true);
            EngineLoop.Step(0);
            // 2060x1200 is an aspect of about 1.717, halfway between 4:3 and 2.1, so x is halfway
            // between 1640 and 2200: 1920.
            Assert.Equal(1920, red.GetAwayPos().x, 0); // halfway
        }
        finally
        {
            // The resolution is reset even when a check fails, so later tests run at 4:3.
            Screen.SetResolution(2048, 1536, true);
        }
    }

    [Fact]
    public void MyTweenButton_FiresAtItsPressDelayStageAndBlocksRepeatsUntilTheTimeoutAfterRelease()
    {
        var canvas = NewCanvas();
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        // A tap is a press and a release one fixed step apart, in the middle of the 200x200
        // button.
        Action tap = () =>
        {
            PointerInput.Down(new Vector2(1024, 768));
            EngineLoop.Step(EngineLoop.FixedDeltaTime);
            PointerInput.Up(new Vector2(1024, 768));
            EngineLoop.Step(EngineLoop.FixedDeltaTime);
        };
        // The press tween takes 0.2 s, the release tween another 0.2 s.
        foreach (var (mode, atTap, after250ms) in new[] { (MyTweenButton.PressEventDelay.invokeImmediately, 1, 1),
            (MyTweenButton.PressEventDelay.invokeOnIntroTween, 0, 1), (MyTweenButton.PressEventDelay.invokeOnExitTween, 0, 0) })
        {
            var go = Node(canvas, 200, 200).gameObject;
            go.AddComponent<Image>();
            var button = go.AddComponent<MyTweenButton>();
            button.pressEventDelay = mode;
            int presses = 0;
            button.onClick.AddListener(() => presses++);
            // One frame lets the new button start before it is tapped.
            EngineLoop.Step(0);
            tap();
            Assert.Equal(atTap, presses);
            EngineLoop.Run(0.25f);
            Assert.Equal(after250ms, presses);
            EngineLoop.Run(0.25f);
            tap(); // within 0.5 s of the release tween's end
            EngineLoop.Run(0.5f);
            // This tap came too soon after the release tween ended, so it was dropped and the
            // count stays at 1.
            Assert.Equal(1, presses);
            tap();
            EngineLoop.Run(0.5f);
            // After another 0.5 s a tap is accepted again.
            Assert.Equal(2, presses);
            // Destroying each button keeps it from taking the next mode's taps at the same point.
            UnityEngine.Object.Destroy(go);
        }
    }

    [Fact]
    public void AppVersion_WritesOneDigitAPartAndDropsAZeroLastPart()
    {
        Assert.Equal("2.1.2", AppVersion.Version);
        // Each part takes one digit except the first, which takes the rest, and a zero last part
        // is dropped: 210 gives "2.1" and 1234 gives "12.3.4".
        Assert.Equal("2.1", AppVersion.VersionCodeToVString(210));
        Assert.Equal("12.3.4", AppVersion.VersionCodeToVString(1234));
    }

    [Fact]
    public void AppInfo_RegistersEveryAppAfterItsFullVersionAndLinksItsPurchase()
    {
        var ids = Enum.GetValues<AppInfo.ID>();
        // Every ID but NOT_DEFINED has an entry, and each entry's id matches the ID it is looked
        // up by.
        Assert.Equal(ids.Where(id => id != AppInfo.ID.NOT_DEFINED), ids.Where(id => AppInfo.Get(id) != null).Select(id => AppInfo.Get(id).id));
        Assert.Equal("LearnAnimalsFree>LearnAnimalsEx VegeFruits>Nature Transport>HumanWorld SaveAnimalsFree>SaveAnimalsFull "
            + "PuzzlesForKids>PuzzlesForKidsFull SafariPuzzles>SafariPuzzlesFull DinoPuzzles>DinoPuzzlesFull",
            string.Join(" ", ids.Where(id => AppInfo.Get(id)?.fullVersionAppInfo != null).Select(id => id + ">" + AppInfo.Get(id).fullVersionAppInfo.id)));

        // An install four days back makes utm_term 4 in the purchase link.
        Prefs("InstallDate=" + Day(-4));
        Assert.Equal(AppInfo.ID.PuzzlesForKids, AppInfo.Id);
        Assert.Equal("market://details?id=net.torvotor.PuzzlesForKidsFull&referrer=utm_source%3Dtorvotor-app%26utm_medium%3DPuzzlesForKids%26utm_term%3D4",
            AppInfo.AppPurchaseURL);
    }

    [Fact]
    public void PuzzlePartInfo_JsonKeepsMaskAndAwayPositions()
    {
        var info = new PuzzlePartInfo(new Color(0, 1, 0, 1), new Vector2(128, 0), new Vector2(256, 112))
        {
            posAway_iPad = new Vector2(1000, 400), posAway_GS8 = new Vector2(1200, -440.5f), isKidozFlexy = true,
        };
        var json = info.GetJson();
        Assert.Equal("{\"r\":0,\"g\":1,\"b\":0,\"a\":1}", json["maskColor"].ToString(0));
        var copy = new PuzzlePartInfo();
        copy.LoadFromJson(json);
        // A copy loaded from the JSON writes exactly the same JSON, so colour and both away points
        // survive the round trip.
        Assert.Equal(json.ToString(0), copy.GetJson().ToString(0));
        Assert.Equal(info.posAway_GS8, copy.posAway_GS8);
        // The flag is not written to the JSON, so a loaded copy always has it false.
        Assert.False(copy.isKidozFlexy); // not written
    }

    [Fact]
    public void MyUtils_IsTimeoutReachedOnceTheTimeoutHasPassedAndRestartsIt()
    {
        float start = Time.realtimeSinceStartup;
        EngineLoop.Run(2.9f);
        // At 2.9 s the 3 s timeout has not passed.
        Assert.False(MyUtils.IsTimeoutReached(ref start, 3f));
        EngineLoop.Run(0.1f);
        Assert.True(MyUtils.IsTimeoutReached(ref start, 3f));
        // Reaching the timeout moves start to now, so the next check waits a full 3 s again.
        Assert.Equal(Time.realtimeSinceStartup, start);
        Assert.False(MyUtils.IsTimeoutReached(ref start, 3f));
    }

    [Fact]
    public void BackKeyEvent_OnlyTheNewestHandlerAndThoseIgnoringLevelsAct()
    {
        string acted = "";
        Action<string> handler = name =>
        {
            var back = new GameObject(name).AddComponent<BackKeyEvent>();
            back.backKeyEvent = new UnityEvent();
            back.backKeyEvent.AddListener(() => acted += name);
            back.ignoreKeyLevel = name == "Any";
            EngineLoop.Step(0);
        };
        // Handlers are registered in this order, one frame each, and only "Any" ignores levels.
        handler("Any");
        handler("Menu");
        handler("Popup");
        Input.PressKey(KeyCode.Escape);
        EngineLoop.Step(0);
        // Escape reaches the newest handler and the one ignoring levels. The middle one, Menu,
        // never acts.
        Assert.Equal("AnyPopup", acted);
    }
}
