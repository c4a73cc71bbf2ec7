/*
 * Checks the menu's behaviour end to end by starting the Player as a separate process through
 * PlayerRun, typing command scripts, and matching what it prints, its `screen` dumps and the prefs
 * it saves. A test either calls Run for a single script that ends the process, or keeps a
 * PlayerRun open to type several steps and check each dump before End. The prefs returned by one
 * run can seed the next run, which is how the tests check what persists between starts.
 * ThirdRunDay and AdsPanel build the third-run-day state that the ad and rating checks need.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// The menu's jobs, and the rules that show only through a whole run, each run through Player as a
/// new user meets them.
/// </summary>
public class MenuTests
{
    /// <summary>
    /// LastRunDate set to today keeps the stored count at 3, because a count only grows on a new
    /// calendar day. IsAskedForRating=1 keeps the rating prompt from opening over the test; the
    /// rating test removes it.
    /// </summary>
    static readonly string ThirdRunDay = "IsAskedForRating=1;RunDayCount=3;LastRunDate=" + Today;

    /// <summary>
    /// Parents, then the digits the gate shows: the ads test panel opens.
    /// </summary>
    static PlayerRun AdsPanel(params string[] env)
    {
        // The third run day is the first day with interstitials enabled by default, so the panel's
        // ad buttons have something to show.
        var run = new PlayerRun(ThirdRunDay, env);
        // GateDigits turns the gate's spoken words into a two-character digit string, for example
        // "two, seven" into "27".
        var code = GateDigits(run.Type("wait 1;tap Parents;wait 0.5;screen"));
        // The digits must be keyed in their shown order. The 1.2 s wait covers the popup's
        // opening, which the gate test finds absent 0.7 s after the last digit and present 0.5 s
        // later.
        run.Type($"key {code[0]};key {code[1]};wait 1.2");
        return run;
    }

    [Fact]
    public void LevelSelect_PagesMoveByButtonsSwipeAndSelectorWithStaggeredItemsAndAspectSizes()
    {
        var run = new PlayerRun();
        var s = run.Type("wait 0.25;screen");
        // Box index 2 is the width. At 0.25 s the fox is fully grown at 461 units and the rabbit
        // has not started, so the items appear one after another.
        Assert.Equal(new float[] { 461, 0 }, new[] { Box(s, "Item-fox")[2], Box(s, "Item-rabbit")[2] });
        Assert.InRange(Box(s, "Item-bear")[2], 1, 460); // one after another
        s = run.Type("wait 1;tap Right;wait 0.5;screen"); // the press acts after its 0.2 s tween
        // Half a second after the tap the page is still easing, so the owl lies somewhere between
        // its start and end positions.
        Assert.InRange(Box(s, "Item-owl")[0], 200, 2000); // on its way
        // Left stays hidden until the move reaches the second page. The next dump shows Left and
        // hides Right, so there are only two pages.
        Lacks(s, "Left [");
        s = run.Type("wait 1;screen");
        // 341,768 is the centre of the first item slot on a page, so the owl there means page 2 is
        // in place.
        At(s, "Item-owl", "341 768");
        Shows(s, "Left [");
        Lacks(s, "Right [");
        At(run.Type("tap Page-1;wait 1;screen"), "Item-fox", "341 768");
        // A 300-unit swipe to the left moves one page forward, just as Right does.
        At(run.Type("drag 1500 1100 1200 1100;wait 1;screen"), "Item-owl", "341 768");
        At(run.Type("tap Left;wait 1;screen"), "Item-fox", "341 768");
        run.End();

        // A 2560x1200 screen has an aspect of about 2.13, which makes the grid resize and the
        // buttons widen.
        var wide = Run("wait 1;screen", "", "UNITY_SCREEN=2560x1200").Out;
        Shows(wide, "* ResizeGridNow, aspect: 2.13");
        Assert.Equal(80, Box(wide, "Right")[2]); // 60 at 4:3
    }

    [Fact]
    public void Language_SystemLanguageIsMappedSavedAndFollowedByTextsAndAppLabels()
    {
        const string about = "wait 1;tap About;wait 0.5;screen";
        // An empty prefs string means a first start, so the language comes from the system
        // language.
        var ru = Run(about, "", "UNITY_SYSTEM_LANGUAGE=Russian");
        Shows(ru.Out, "\"Лиса\"", "\"Детские пазлы\"", "\"Версия 2.1.2 (Бесплатная)\"");
        Shows(ru.Prefs, "Language=ru");
        // A second run on the saved prefs keeps Russian under an English system, so a stored
        // language outranks the system one.
        Shows(Run(about, ru.Prefs, "UNITY_SYSTEM_LANGUAGE=English").Out, "\"Лиса\"");
        // German maps to its own texts, but the app label falls back to the English one.
        Shows(Run(about, "", "UNITY_SYSTEM_LANGUAGE=German").Out, "\"Fuchs\"", "\"Kids Puzzles\""); // no German name
    }

    [Fact]
    public void About_ShowsVersionCreditsAndStoreImagesAndOpensEveryLink()
    {
        // The 3.5 s wait lets the start-up finish before About opens. The taps then open each link
        // in turn.
        var run = Run("wait 3.5;tap About;wait 0.5;screen;tap Website;tap AllApps;tap VK;tap Email;tap Rate;tap Purchase", "IsAskedForRating=1");
        // utm_term is the number of days since install, 0 on fresh prefs; RuleTests gets 4 for an
        // install four days back.
        const string referrer = "&referrer=utm_source%3Dtorvotor-app%26utm_medium%3DPuzzlesForKids%26utm_term%3D0";
        // The opened URLs must appear in exactly the tap order, one per tap, with nothing opened
        // in between.
        Assert.Equal(new[]
        {
            "http://torvotor.net/?app=puzzles", "https://play.google.com/store/apps/developer?id=TORVOTOR", "https://vk.com/torvotor",
            "mailto:support@torvotor.net?subject=[Android-PuzzlesForKids-en]", "market://details?id=net.torvotor.PuzzlesForKids" + referrer,
            "market://details?id=net.torvotor.PuzzlesForKidsFull" + referrer,
        }, Regex.Matches(run.Out, "OpenURL: (.*)").Select(m => m.Groups[1].Value));
        Shows(run.Out, "\"Version 2.1.2 (Free)\"", "Happy Tune", "sprite=GooglePlay", "sprite=PuzzlesForKidsFull");
    }

    [Fact]
    public void ParentalGate_ShowsDigitsAsWordsClearsAWrongEntryOpensThePopupOnTheRightOneAndCancels()
    {
        var run = new PlayerRun();
        var code = GateDigits(run.Type("wait 1;tap Parents;wait 0.5;screen"));
        // The gate always asks for exactly two digits.
        Assert.Matches("^[0-9]{2}$", code);
        // The second digit is keyed before the first is tapped, so the entry is wrong.
        var s = run.Type($"key {code[1]};tap Digit-{code[0]};wait 1;screen"); // reversed: wrong
        // A wrong entry plays the error sound and leaves the entered-digits text empty.
        Assert.Matches("Audio: GateError(.*\n)*DigitsEntered \\[.*text=\"\"", s);
        // The right order, mixing a tap and a key, still has no popup 0.7 s later; the popup opens
        // by 1.2 s.
        Lacks(run.Type($"tap Digit-{code[0]};key {code[1]};wait 0.7;screen"), "AdsTestPopup");
        s = run.Type("wait 0.5;screen");
        Shows(s, "AdsTestPopup(Clone) [");
        Lacks(s, "ParentalGate(Clone) [");
        // Reopening the gate and pressing Cancel must leave neither the gate nor the popup on the
        // final screen.
        run.End("tap Close;wait 0.5;tap Parents;wait 0.5;tap Cancel;wait 1.5;screen");
        Lacks(run.Out.Substring(run.Out.LastIndexOf("> screen")), "ParentalGate(Clone) [", "AdsTestPopup(Clone) [");
    }

    [Fact]
    public void CrossPromotionBlocks_HideTheOwnAppsLinkTheOthersAndLogOnce()
    {
        // Escape closes About between the click and the second opening, so the About blocks are
        // built twice.
        var o = Run("wait 1;tap About;wait 0.5;screen;tap AdBlock-DinoPuzzles;key Escape;wait 0.5;tap About;wait 0.5").Out;
        // The blocks for this app and for its own full version are never shown.
        Lacks(o, "AdBlock-PuzzlesForKids [", "AdBlock-PuzzlesForKidsFull [");
        Shows(o, "\"Kids Puzzles\"", "\"Dino Puzzles\"", "About Click act:DinoPuzzles L:Click Ad", "OpenURL: market://details?id=net.torvotor.DinoPuzzles&");
        // Four About Apps events span both openings and the click, so any duplicate logging
        // changes this count.
        Assert.Equal(4, Regex.Matches(o, "cat:About Apps").Count);
    }

    [Fact]
    public void InterstitialAds_OnTheThirdRunDayShowEveryFifthPlayFollowRemoteSettingsAndTheTestPanel()
    {
        var run = AdsPanel();
        // IsLoaded reports the loaded interstitial. Four BeforePlay presses stay below the default
        // skip count, so nothing shows.
        var s = run.Type("tap IsLoaded;screen;tap SendBeforePlay;tap SendBeforePlay;tap SendBeforePlay;tap SendBeforePlay");
        Shows(s, "\"IsLoaded = True\"");
        Lacks(s, "interstitial shown");
        // The fifth press is the first to show an interstitial.
        run.End("tap SendBeforePlay;tap ShowTestScreen");
        Shows(run.Out, "appKey: APPODEAL_KEY_GOOGLEPLAY_PUZZLES_FOR_KIDS", "Appodeal: interstitial shown", "Appodeal: test screen");

        // A remote skip count of 2 lowers the gap, so three presses give exactly one interstitial.
        var remote = AdsPanel("UNITY_REMOTE_SETTINGS=InterstitialPageSkipCount=2").End("tap SendBeforePlay;tap SendBeforePlay;tap SendBeforePlay");
        Assert.Single(Regex.Matches(remote.Out, "interstitial shown"));
    }

    [Fact]
    public void RatingPrompt_OpensOnTheThirdRunDayOnceAndShowsTheRateButtonAfterYes()
    {
        // Without IsAskedForRating, day 3 makes the prompt due.
        var run = new PlayerRun(ThirdRunDay.Replace("IsAskedForRating=1;", ""));
        // The prompt has not opened 0.7 s into the run, and the Rate button stays hidden before
        // the user answers.
        Lacks(run.Type("wait 0.2;tap About;wait 0.5;screen"), "RateDialog", "\nRate [");
        Shows(run.Type("wait 0.5;screen"), "RateDialog(Clone) [");
        // Yes answers the prompt, Escape closes it, and reopening About shows whether Rate now
        // appears.
        run.End("tap Yes;key Escape;wait 0.5;tap About;wait 0.5;screen");
        Shows(run.Out.Substring(run.Out.LastIndexOf("> screen")), "\nRate [");
        // The answer is saved in prefs, so the next start on those prefs never asks again.
        Lacks(Run("wait 2", run.Prefs).Out, "RateDialog");
    }

    [Fact]
    public void Analytics_StartsTheTrackerWithItsSampleRateAndLogsStartValuesScreensAndTimings()
    {
        // The remote setting asks for 50, yet the first start samples at 100%: remote values are
        // saved and only used on the next start.
        var first = Run("wait 2;tap About;wait 1;tap Close;wait 1;tap Parents;wait 1;tap Cancel;wait 1;tap Item-fox;wait 3", "",
            "UNITY_REMOTE_SETTINGS=GA-SampleFrequency=50");
        Shows(first.Out, "GAv4 start: GA_TRACKING_ID_PUZZLES_FOR_KIDS, PuzzlesForKids 2.1.2 (GP), sample 100%", "act:App Language L:en",
            "act:Sys Language L:English", "act:Music L:True", "act:Device L:Headless Device", "act:GA-SampleFrequency L:100",
            "GA.LogScreen: Main Menu", "FBA.LogScreen: Main Menu", "GA.LogTiming: cat:Load Puzzle", "GA.LogScreen: Play: fox");
        // Each screen change logs its screen name right after the tap that caused it, and the gate
        // logs its name after the popup opens.
        Assert.Matches(new Regex("> tap About.*GA.LogScreen: About\n.*> tap Close.*GA.LogScreen: Main Menu\n.*" +
            "> tap Parents.*MyPopup.Open: ParentalGate.*GA.LogScreen: Parental Gate\n", RegexOptions.Singleline), first.Out);
        // Starting a puzzle must not log Main Menu again.
        Lacks(first.Out.Substring(first.Out.IndexOf("> tap Item-fox")), "GA.LogScreen: Main Menu");
        Shows(Run("wait 1", first.Prefs).Out, "sample 50%", "act:GA-SampleFrequency L:50");
    }

    [Fact]
    public void BackKey_ClosesTheTopmostPopupOnlyThenQuits()
    {
        var run = new PlayerRun();
        // With a popup open, Escape closes that popup only.
        var s = run.Type("wait 1;tap About;wait 0.5;key Escape;wait 0.5;screen");
        Shows(s, "* MyPopup.Close: AboutPopup(Clone)");
        Lacks(s, "AboutPopup(Clone) [", "Quit");
        // With no popup left, Escape quits, and Quit is the last line printed.
        Assert.EndsWith("> key Escape\nQuit\n", run.End("key Escape").Out);
    }

    [Fact]
    public void MuteSwitchWarning_ShowsHidesStaysAwayWhenTickedAndLinksMoreInfo()
    {
        var run = new PlayerRun();
        // A muted report shows the warning and logs the switch state.
        Shows(run.Type("wait 1;send MuteSwitch OnMuteSwitchReport true;screen"), "MuteWarning [", "cat:MuteSwitch act:ON");
        Lacks(run.Type("send MuteSwitch OnMuteSwitchReport false;screen"), "MuteWarning [");
        // After DoNotShow is ticked, a new muted report must not bring the warning back. MoreInfo
        // opens the help link.
        run.End("send MuteSwitch OnMuteSwitchReport true;tap MoreInfo;tap DoNotShow;tap MuteClose;send MuteSwitch OnMuteSwitchReport true;screen");
        Shows(run.Out, "OpenURL: http://torvotor.net/?act=silent");
        Lacks(run.Out.Substring(run.Out.LastIndexOf("> screen")), "MuteWarning [");
    }

    [Fact]
    public void AppCatalogue_ReportsTheVersionAndLaunchesInstalledAppsOrTheirFullVersions()
    {
        // Both full versions are installed, so taps launch apps instead of opening store pages.
        var o = Run("wait 1;tap About;wait 0.5;tap AdBlock-SafariPuzzles;tap Purchase", "",
            "UNITY_INSTALLED_APPS=net.torvotor.SafariPuzzlesFull,net.torvotor.PuzzlesForKidsFull").Out;
        // A block whose full app is installed opens that app. Purchase launches this app's
        // installed full version.
        Shows(o, "PuzzlesForKids 2.1.2 (GP)", "act:SafariPuzzles L:Installed", "act:DinoPuzzles L:Show Ad", "act:SafariPuzzles L:Open App",
            "startActivity: net.torvotor.SafariPuzzlesFull", "startActivity: net.torvotor.PuzzlesForKidsFull");
        Lacks(o, "OpenURL");
    }

    [Fact]
    public void DoYouLikeThisApp_AsksOnlyFromItsRunDayUnlessTurnedOffAndHidesRateAfterNo()
    {
        // LastRunDate set to today keeps each given RunDayCount unchanged for the run.
        string days = ";LastRunDate=" + Today, about = "wait 2;tap About;wait 0.5;screen";
        Lacks(Run(about, "RunDayCount=2" + days).Out, "RateDialog");
        // DoYouLikeThisGameRundays=0 turns the prompt off even on day 9.
        var off = Run(about, "RunDayCount=9;DoYouLikeThisGameRundays=0" + days).Out;
        Lacks(off, "RateDialog");
        Shows(off, "\nRate ["); // never asked, shown all the same
        // On day 3 the prompt is open by 1.5 s. No hides Rate and is saved as UserDislikeTheApp.
        var no = Run("wait 1.5;tap No;wait 0.5;tap About;wait 0.5;screen", "RunDayCount=3" + days);
        Lacks(no.Out, "\nRate [");
        Shows(no.Prefs, "UserDislikeTheApp=1");
    }

    [Fact]
    public void MyLang_AnUnknownStoredLanguageGivesEnglishNotTheSystemLanguage()
    {
        // An unknown stored code is logged and falls back to English, not to the Russian system
        // language.
        Shows(Run("wait 1;screen", "Language=klingon", "UNITY_SYSTEM_LANGUAGE=Russian").Out, "language not found: klingon", "\"Fox\"");
    }

    [Fact]
    public void MyLevelSelect_ASwipeBelowATenthOfThePagesStaysAndPagesAreClamped()
    {
        var run = new PlayerRun();
        var s = run.Type("wait 1;drag 1500 1100 1410 1100;wait 1;screen"); // 90 of 2048 units on 2 pages: 0.088
        At(s, "Item-fox", "341 768");
        // Prev on the first page and Next on the last change nothing. SelectPage 7 is clamped to
        // the last page, where the owl shows.
        s = run.Type("send Level Select SelectPrev;send Level Select SelectPage 7;wait 1;send Level Select SelectNext;wait 1;screen");
        At(s, "Item-owl", "341 768");
        // A rightward swipe above the tenth threshold goes back to page 1.
        s = run.Type("drag 600 1100 715 1100;wait 1;screen"); // 115 units: 0.112
        run.End();
        At(s, "Item-fox", "341 768");
        // Only two eases are logged, to page index 1 and then 0: the short swipe and the moves
        // beyond the ends ease nowhere.
        Assert.Equal("10", string.Concat(Regex.Matches(run.Out, @"EaseToPage: (\d)").Select(m => m.Groups[1].Value)));
    }
}
