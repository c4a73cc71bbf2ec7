using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using SA.GoogleDoc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules the jobs rest on, in process: small objects of the game driven frame by frame.
/// </summary>
public class RuleTests : EngineTest
{
    static string Day(int offset) { return DateTime.Today.AddDays(offset).ToString("yyyy-MM-dd"); }

    static string RunDays(int count) { return "LastRunDate=" + Day(0) + ";RunDayCount=" + count; }

    static RectTransform Node(string name, Transform parent, Vector2 size)
    {
        var rt = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        rt.SetParent(parent, false);
        rt.sizeDelta = size;
        return rt;
    }

    [Fact]
    public void DaysFromInstall_CountsEachCalendarDayOnceAndTheDaysSinceInstall()
    {
        Assert.Equal(1, DaysFromInstall.GetRunDayCount());
        Assert.Equal(1, DaysFromInstall.GetRunDayCount());
        Assert.Contains("InstallDate=" + Day(0), SavedPrefs);

        Prefs("InstallDate=" + Day(-10) + ";LastRunDate=" + Day(-1) + ";RunDayCount=4");
        Assert.Equal(5, DaysFromInstall.GetRunDayCount());
        Assert.Equal("10", DaysFromInstall.GetDaysStr());
        Assert.Contains("LastRunDate=" + Day(0), SavedPrefs);

        Prefs("InstallDate=someday;" + RunDays(7));
        Assert.Equal(7, DaysFromInstall.GetRunDayCount());
        Assert.Equal("0", DaysFromInstall.GetDaysStr());
        Assert.Contains("bad InstallDate: someday", Log);
    }

    [Fact]
    public void AdMan_InterstitialsAndCrossPromoStartOnTheirRunDayAndZeroTurnsThemOff()
    {
        Prefs(RunDays(2));
        Assert.False(AdMan.IsInterstitialEnabled());
        Assert.False(AdMan.IsCrossPromoEnabled());
        Prefs(RunDays(3));
        Assert.True(AdMan.IsInterstitialEnabled());
        Assert.True(AdMan.IsCrossPromoEnabled());
        Prefs(RunDays(1) + ";FirstInterstitialRunday=1;CrossPromoRunDays=1");
        Assert.True(AdMan.IsInterstitialEnabled());
        Assert.True(AdMan.IsCrossPromoEnabled());
        Prefs(RunDays(9) + ";FirstInterstitialRunday=0;CrossPromoRunDays=0");
        Assert.False(AdMan.IsInterstitialEnabled());
        Assert.False(AdMan.IsCrossPromoEnabled());
    }

    [Fact]
    public void AdMan_ShowsAfterSkipCountPlaysRotatingProvidersByQuotaWithFallback()
    {
        Prefs(RunDays(3));
        var ad = new GameObject("AdMan").AddComponent<AdMan>();
        EngineLoop.Step(0); // MyAppodeal starts and loads an interstitial
        Action press = () => { AdMan.Notify(AdMan.AdNotification.AfterPlay); AdMan.Notify(AdMan.AdNotification.BeforePlay); };
        ad.InterstitialPageSkipCount = 1;
        press(); // whatever plays were counted before, this shows one and starts the count again
        ad.InterstitialPageSkipCount = 2;
        ad.InterstitialCountAppodeal = 2;
        ad.currentInterstitialProvider = 2;
        ad.currentInterstitialCount = 0;
        int from = Log.Length;
        for (int i = 0; i < 8; i++)
            press();
        var log = Log.Substring(from);
        // Appodeal twice, then Kidoz once (it has nothing, so Appodeal shows), then Appodeal again.
        Assert.Equal("2212", string.Concat(Regex.Matches(log, "Provider: (\\d)").Select(m => m.Groups[1].Value)));
        Assert.Equal(4, Regex.Matches(log, "Appodeal: interstitial shown").Count);

        ad.InterstitialMode = 0;
        from = Log.Length;
        press();
        press();
        Assert.DoesNotContain("Provider:", Log.Substring(from));
    }

    [Fact]
    public void AppSettings_SavesEachSettingAndSignalsARealPurchaseChangeOnce()
    {
        AppSettings.ShowPuzzleGrid = false;
        AppSettings.MusicOn = false;
        AppSettings.ShowPuzzleBackground = true;
        Assert.False(AppSettings.ShowPuzzleGrid);
        Assert.Contains("ShowPuzzleGrid=0", SavedPrefs);
        Assert.Contains("MusicOn=0", SavedPrefs);
        Assert.Contains("ShowPuzzleBackground=1", SavedPrefs);

        AppSettings.IsPurchased = false;
        int changes = 0;
        UnityAction count = () => changes++;
        AppSettings.OnPurchasedChanged.AddListener(count);
        AppSettings.IsPurchased = true;
        AppSettings.IsPurchased = true;
        Assert.Equal(1, changes);
        Assert.Contains("IsPurchased=1", SavedPrefs);
        AppSettings.IsPurchased = false;
        AppSettings.OnPurchasedChanged.RemoveListener(count);
        Assert.Equal(2, changes);
    }

    [Fact]
    public void MyLang_MapsSystemLanguagesSavesTheChoiceAndReadsUnknownCodesAsEnglish()
    {
        var map = new Dictionary<SystemLanguage, LangCode>
        {
            { SystemLanguage.Russian, LangCode.ru }, { SystemLanguage.Ukrainian, LangCode.ru }, { SystemLanguage.Belarusian, LangCode.ru },
            { SystemLanguage.German, LangCode.de }, { SystemLanguage.Spanish, LangCode.es }, { SystemLanguage.French, LangCode.fr },
            { SystemLanguage.Korean, LangCode.ko }, { SystemLanguage.Chinese, LangCode.zh_CN }, { SystemLanguage.ChineseSimplified, LangCode.zh_CN },
            { SystemLanguage.ChineseTraditional, LangCode.zh_TW }, { SystemLanguage.Japanese, LangCode.en }, { SystemLanguage.English, LangCode.en },
        };
        foreach (var kv in map)
            Assert.Equal(kv.Value, MyLang.SystemLanguageToLangCode(kv.Key));
        Assert.Equal(LangCode.zh_TW, MyLang.StringToLangCode("ZH_tw"));
        Assert.Equal(LangCode.en, MyLang.StringToLangCode("klingon"));
        Assert.Contains("language not found: klingon", Log);

        MyLang.Language = LangCode.de;
        PlayerPrefs.Save();
        MyLang.Language = LangCode.en;
        Assert.Contains("Language=de", SavedPrefs);
    }

    class GateAnswer : MonoBehaviour
    {
        public int accepted;

        void ParentalGateAccept() { accepted++; }
    }

    [Fact]
    public void ParentalGate_AsksUniqueDigitsAndAcceptsOnlyTheRightEntry()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        var answer = new GameObject("Receiver").AddComponent<GateAnswer>();
        Func<int, ParentalGate> open = count =>
        {
            var go = Node("Gate", canvas.transform, Vector2.zero).gameObject;
            go.AddComponent<MyPopup>();
            var g = go.AddComponent<ParentalGate>();
            g.digitsToEnter = Node("ToEnter", go.transform, Vector2.zero).gameObject.AddComponent<Text>();
            g.digitsEntered = Node("Entered", go.transform, Vector2.zero).gameObject.AddComponent<Text>();
            g.errorSound = AudioClip.Create("GateError", 800, 1, 8000, false);
            g.digitCount = count;
            g.messageReceiver = answer.gameObject;
            EngineLoop.Step(0);
            return g;
        };
        var all = PlayerRun.GateDigits(open(10).digitsToEnter.text);
        Assert.Equal("0123456789", string.Concat(all.OrderBy(c => c)));

        var gate = open(2);
        var code = PlayerRun.GateDigits(gate.digitsToEnter.text);
        gate.OnDigitEntered(code.Substring(1));
        gate.OnDigitEntered(code.Substring(0, 1));
        EngineLoop.Run(0.6f);
        Assert.Equal("", gate.digitsEntered.text);
        Assert.Contains("Audio: GateError", Log);
        Assert.Equal(0, answer.accepted);

        gate.OnDigitEntered(code.Substring(0, 1));
        gate.OnDigitEntered(code.Substring(1));
        EngineLoop.Run(0.4f);
        Assert.Equal(0, answer.accepted);
        EngineLoop.Run(0.4f);
        Assert.Equal(1, answer.accepted);
        Assert.True(gate == null); // the popup closed
    }

    /// <summary>
    /// The fox's parts at home in a 1024x768 puzzle image shown at half size.
    /// </summary>
    static PuzzlePart[] FoxParts()
    {
        var image = Node("Puzzle", new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>().transform, new Vector2(1024, 768));
        image.localScale = new Vector3(0.5f, 0.5f, 1);
        var info = (PuzzleInfo)Resources.Load("Puzzles/fox/puzzleinfo", typeof(PuzzleInfo));
        return info.puzzlePartInfos.Select(i =>
        {
            var go = Node("Part", image, Vector2.zero).gameObject;
            go.AddComponent<Image>();
            var animator = go.AddComponent<PuzzlePartAnimator>();
            animator.goAwayAnimation = animator.goLockedAnimation = new AnimationClip { name = "clip" };
            var part = go.AddComponent<PuzzlePart>();
            part.puzzleImage = Resources.Load<Texture2D>("Puzzles/fox/image");
            part.puzzleMask = Resources.Load<Texture2D>("Puzzles/fox/mask");
            part.puzzlePartInfo = i;
            part.SetHomeState();
            return part;
        }).ToArray();
    }

    [Fact]
    public void PuzzlePart_SnapsHomeWithin40CanvasUnits()
    {
        var red = FoxParts()[0];
        var home = red.transform.position;
        EngineLoop.Step(0);
        red.state = PuzzlePart.State.Away;
        red.transform.position = home + new Vector3(0, 41);
        red.OnEndDrag();
        EngineLoop.Run(0.2f);
        Assert.Equal(PuzzlePart.State.Away, red.state);
        Assert.Equal(home.y + 41, red.transform.position.y, 2);

        red.transform.position = home + new Vector3(39, 0);
        red.OnEndDrag();
        EngineLoop.Run(0.2f);
        Assert.Equal(PuzzlePart.State.Home, red.state);
        Assert.Equal(home, red.transform.position);
    }

    [Fact]
    public void PuzzlePart_AwayPositionFollowsTheScreenAspect()
    {
        var red = FoxParts()[0];
        try
        {
            Assert.Equal(new Vector2(1640, -420), red.GetAwayPos()); // 4:3
            Screen.SetResolution(2560, 1200, true);
            EngineLoop.Step(0);
            Assert.Equal(new Vector2(2200, -440), red.GetAwayPos()); // 2.1 and wider
            Screen.SetResolution(2060, 1200, true);
            EngineLoop.Step(0);
            Assert.Equal(1920, red.GetAwayPos().x, 0); // halfway
        }
        finally
        {
            Screen.SetResolution(2048, 1536, true);
        }
    }

    [Fact]
    public void PuzzlePart_CanDragOnlyOnItsOwnMaskColour()
    {
        var parts = FoxParts();
        var image = parts[0].transform.parent;
        // The screen point at the middle of image pixel (px, py); the image is 256x192, 4 units a pixel.
        Func<int, int, Vector2> pixel = (px, py) => image.TransformPoint(new Vector3(-512 + 4 * px + 2, -384 + 4 * py + 2));
        Assert.True(parts[0].CanDrag(pixel(20, 20), null));
        Assert.False(parts[0].CanDrag(pixel(136, 10), null)); // inside red's rectangle, on green's shape
        Assert.True(parts[1].CanDrag(pixel(136, 10), null));
        Assert.False(parts[0].CanDrag(pixel(200, 20), null)); // outside red's rectangle
    }

    [Fact]
    public void MyTweenButton_FiresAtItsPressDelayStageAndBlocksRepeatsUntilTheTimeoutAfterRelease()
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
        canvas.gameObject.AddComponent<GraphicRaycaster>();
        Action tap = () =>
        {
            PointerInput.Down(new Vector2(1024, 768));
            EngineLoop.Step(EngineLoop.FixedDeltaTime);
            PointerInput.Up(new Vector2(1024, 768));
            EngineLoop.Step(EngineLoop.FixedDeltaTime);
        };
        var modes = new[]
        {
            (MyTweenButton.PressEventDelay.invokeImmediately, 1, 1),
            (MyTweenButton.PressEventDelay.invokeOnIntroTween, 0, 1), // the press tween takes 0.2 s
            (MyTweenButton.PressEventDelay.invokeOnExitTween, 0, 0),  // the release tween another 0.2 s
        };
        foreach (var (mode, atTap, after250ms) in modes)
        {
            var go = Node("Button", canvas.transform, new Vector2(200, 200)).gameObject;
            go.AddComponent<Image>();
            var button = go.AddComponent<MyTweenButton>();
            button.pressEventDelay = mode;
            int presses = 0;
            button.onClick.AddListener(() => presses++);
            EngineLoop.Step(0);

            tap();
            Assert.Equal(atTap, presses);
            EngineLoop.Run(0.25f);
            Assert.Equal(after250ms, presses);
            EngineLoop.Run(0.25f);
            Assert.Equal(1, presses);
            tap(); // within 0.5 s of the release tween's end
            EngineLoop.Run(0.5f);
            Assert.Equal(1, presses);
            tap();
            EngineLoop.Run(0.5f);
            Assert.Equal(2, presses);
            UnityEngine.Object.Destroy(go);
            EngineLoop.Run(1f);
        }
    }

    [Fact]
    public void AppVersion_WritesOneDigitAPartAndDropsAZeroLastPart()
    {
        Assert.Equal("2.1.2", AppVersion.Version);
        Assert.Equal("2.1", AppVersion.VersionCodeToVString(210));
        Assert.Equal("12.3.4", AppVersion.VersionCodeToVString(1234));
        Assert.Equal("2.1.0.0", AppVersion.VersionCodeToVString4(210));
    }

    [Fact]
    public void AppInfo_RegistersEveryAppAfterItsFullVersionAndBuildsItsLinks()
    {
        foreach (AppInfo.ID id in Enum.GetValues(typeof(AppInfo.ID)))
            Assert.Equal(id == AppInfo.ID.NOT_DEFINED ? null : (AppInfo.ID?)id, AppInfo.Get(id)?.id);
        var full = new Dictionary<AppInfo.ID, AppInfo.ID>
        {
            { AppInfo.ID.PuzzlesForKids, AppInfo.ID.PuzzlesForKidsFull }, { AppInfo.ID.SafariPuzzles, AppInfo.ID.SafariPuzzlesFull },
            { AppInfo.ID.DinoPuzzles, AppInfo.ID.DinoPuzzlesFull }, { AppInfo.ID.SaveAnimalsFree, AppInfo.ID.SaveAnimalsFull },
            { AppInfo.ID.LearnAnimalsFree, AppInfo.ID.LearnAnimalsEx }, { AppInfo.ID.VegeFruits, AppInfo.ID.Nature },
            { AppInfo.ID.Transport, AppInfo.ID.HumanWorld },
        };
        foreach (var kv in full)
            Assert.Same(AppInfo.Get(kv.Value), AppInfo.Get(kv.Key).fullVersionAppInfo);

        Prefs("InstallDate=" + Day(-4));
        var app = AppInfo.CurrentAppInfo;
        Assert.Equal(AppInfo.ID.PuzzlesForKids, app.id);
        Assert.False(AppInfo.IsFullVersion);
        Assert.Equal("http://torvotor.net/?app=puzzles", app.websiteLink);
        const string referrer = "&referrer=utm_source%3Dtorvotor-app%26utm_medium%3DPuzzlesForKids%26utm_term%3D4";
        Assert.Equal("market://details?id=net.torvotor.PuzzlesForKidsFull" + referrer, AppInfo.AppPurchaseURL);
        Assert.Equal("market://details?id=net.torvotor.PuzzlesForKids" + referrer, AppInfo.AppRateURL);
        Assert.Equal("http://play.google.com/store/apps/details?id=x" + referrer, AppInfo.GetAndroidMarketLink("x", true));
        Assert.Equal("torvotor-PuzzlesForKids", app.appUrlScheme);
        Assert.Equal("LearnAnimals-Full", AppInfo.Get(AppInfo.ID.LearnAnimalsEx).appNameExt);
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
        Assert.Equal(info.maskColor, copy.maskColor);
        Assert.Equal(info.maskPosLeftBottom, copy.maskPosLeftBottom);
        Assert.Equal(info.maskPosRightUp, copy.maskPosRightUp);
        Assert.Equal(info.posAway_iPad, copy.posAway_iPad);
        Assert.Equal(info.posAway_GS8, copy.posAway_GS8);
        Assert.False(copy.isKidozFlexy); // not written
    }

    [Fact]
    public void MyUtils_IsTimeoutReachedOnceTheTimeoutHasPassedAndRestartsIt()
    {
        float start = Time.realtimeSinceStartup;
        EngineLoop.Run(2.9f);
        Assert.False(MyUtils.IsTimeoutReached(ref start, 3f));
        EngineLoop.Run(0.1f);
        Assert.True(MyUtils.IsTimeoutReached(ref start, 3f));
        Assert.Equal(Time.realtimeSinceStartup, start);
        Assert.False(MyUtils.IsTimeoutReached(ref start, 3f));
    }

    [Fact]
    public void BackKeyEvent_OnlyTheNewestHandlerAndThoseIgnoringLevelsAct()
    {
        string acted = "";
        Func<string, bool, BackKeyEvent> handler = (name, ignore) =>
        {
            var back = new GameObject(name).AddComponent<BackKeyEvent>();
            back.backKeyEvent = new UnityEvent();
            back.backKeyEvent.AddListener(() => acted += name);
            back.ignoreKeyLevel = ignore;
            EngineLoop.Step(0);
            return back;
        };
        Action escape = () =>
        {
            acted = "";
            Input.PressKey(KeyCode.Escape);
            EngineLoop.Step(0);
        };
        handler("I", true);
        handler("Menu", false);
        var popup = handler("Popup", false);
        escape();
        Assert.Equal("IPopup", acted);
        UnityEngine.Object.Destroy(popup.gameObject);
        EngineLoop.Step(0);
        escape();
        Assert.Equal("IMenu", acted);
    }
}
