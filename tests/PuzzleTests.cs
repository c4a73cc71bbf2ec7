/*
 * Plays puzzles in the Player process and checks them through its log and `screen` dumps. Parts,
 * Away, HomeX and HomeY are parallel arrays indexed by part, so part i is named Parts[i], is
 * scattered to Away[i] and belongs at image pixel (HomeX[i], HomeY[i]). Pixel maps those image
 * pixels onto the screen through the puzzle's current box, so DragHome can build drag commands
 * that reach each home wherever the puzzle is drawn. Scattered checks the start layout, and
 * several tests cut the output at a command so they only check what followed it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static PlayerRun;

/// <summary>
/// The puzzle play's jobs, and PuzzleList's wrap, each run through Player as a new user plays them.
/// </summary>
public class PuzzleTests
{
    /// <summary>
    /// Each part is named by its mask colour, so a drag or a Box lookup picks the part out by
    /// colour. PlayFox waits 3 s after the tap so the puzzle is loaded and scattered before the
    /// dump.
    /// </summary>
    const string Red = "PuzzlePart-RGBA(1.000, 0.000, 0.000, 1.000)", Green = "PuzzlePart-RGBA(0.000, 1.000, 0.000, 1.000)",
        Blue = "PuzzlePart-RGBA(0.000, 0.000, 1.000, 1.000)", PlayFox = "wait 1;tap Item-fox;wait 3;screen";
    static readonly string[] Parts = { Red, Green, Blue, "PuzzlePart-RGBA(1.000, 1.000, 0.000, 1.000)" };
    /// <summary>
    /// Scatter positions for each part, in the same order as Parts.
    /// </summary>
    static readonly string[] Away = { "1692 474", "1244 1048", "1692 1048", "1244 474" }; // on a 4:3 screen
    /// <summary>
    /// Home centres in the 256x192 image. Red, for example, sits at pixel (72, 56).
    /// </summary>
    static readonly int[] HomeX = { 72, 192, 72, 192 }, HomeY = { 56, 56, 144, 144 }; // image pixels

    /// <summary>
    /// The screen point of image pixel (px, py) of the 256x192 puzzle on page 1, dx units to the right.
    /// </summary>
    static string Pixel(string screen, float px, float py, float dx = 0)
    {
        var b = Box(screen, "Page1 Puzzle");
        // For example, a box of [512,384,1024,768] maps pixel (72, 56) to 512 + 72·4 = 800 and 384
        // + 56·4 = 608.
        return Xy(b[0] + px * b[2] / 256 + dx, b[1] + py * b[3] / 192);
    }

    static string DragHome(string screen, params int[] parts)
    {
        // Joins one drag per listed part with ';', so Type runs them one after another.
        return string.Join(";", parts.Select(i => "drag " + Parts[i] + " " + Pixel(screen, HomeX[i], HomeY[i])));
    }

    static void Scattered(string screen)
    {
        // At allows 15 units either way, so each part only needs to sit near its scatter point.
        for (int i = 0; i < 4; i++)
            At(screen, Parts[i], Away[i]);
    }

    [Fact]
    public void PuzzlePlayStarts_LoadsTheTappedPuzzleScattersItsPartsAndPreloadsTheNext()
    {
        var o = Run(PlayFox).Out;
        // The four parts are created before the next puzzle, bear, is preloaded, and the play
        // screen is logged last.
        Assert.Matches(@"Load Puzzle: fox\n(.*\n)*?(\* Created PuzzlePart-.*\n){4}\* Load Puzzle: bear(.*\n)*GA.LogScreen: Play: fox", o);
        Scattered(o);
    }

    [Fact]
    public void DraggingAPart_SnapsNearHomeStaysElsewhereKeepsHomePartsAndPassesClearAreasToTheNeighbour()
    {
        var run = new PlayerRun();
        var s = run.Type(PlayFox);
        // Seventy units is past the snap distance, so both parts stay where they are dropped.
        s = run.Type($"drag {Green} {Pixel(s, 192, 56, 70)};drag {Red} {Pixel(s, 72, 56, 70)};wait 1;screen"); // 70 units off home
        At(s, Green, Pixel(s, 192, 56, 70));
        At(s, Red, Pixel(s, 72, 56, 70));
        Lacks(s, "OnPuzzlePartHome");
        // Red lies on top; its pixel (136, 10) is clear, over green's shape. Blue goes 20 units off home.
        var red = Box(s, Red);
        // The drag starts at red's pixel (136, 10), converted with red's own width for both axes.
        // That pixel is clear in red's mask, so the drag passes to green underneath. Blue, 20
        // units off its home, snaps home, and the later drag on blue is refused.
        s = run.Type($"drag {Xy(red[0] + 136 * red[2] / 144, red[1] + 10 * red[2] / 144)} 1700 1300;drag {Blue} {Pixel(s, 72, 144, 20)};wait 1;"
            + $"drag {Blue} 1000 300;wait 1;screen");
        run.End();
        // Red has not moved at all, so the drag never took it.
        Assert.Equal(red, Box(s, Red));
        Assert.True(Box(s, Green)[0] > 1200);
        // CANCEL marks the refused drag of a part already at home.
        Shows(s, "* OnPuzzlePartHome() " + Blue, "CANCEL");
        At(s, Blue, Pixel(s, 72, 144));
    }

    [Fact]
    public void CompletingAPuzzle_LogsItsTimeShowsNextAndPlaysTheAnimalOnTap()
    {
        var run = new PlayerRun();
        var s = run.Type(PlayFox);
        // The 9 s wait covers the completion sequence before the tap on the finished picture.
        var done = run.Type(DragHome(s, 0, 1, 2, 3) + ";wait 9;screen;tap Page1 Puzzle;wait 0.15;screen");
        run.End();
        // Completion time is logged first, then the AfterPlay ad notice, then the completion
        // callback.
        Assert.Matches(@"Puzzle Completion interval:\d+ name:fox(.*\n)*\* AdMan Notify: AfterPlay(.*\n)*.*OnPuzzleCompleted\(\), name: \S*fox", done);
        Shows(done, "Page1 Next [", "Particles: " + Red, "Particles: " + Green);
        Shows(done.Substring(done.IndexOf("> tap Page1 Puzzle")), "Audio: fox");
        // The finished picture grows by more than 15 units of width.
        Assert.True(Box(done, "Page1 Puzzle")[2] > Box(s, "Page1 Puzzle")[2] + 15);
    }

    [Fact]
    public void NextPuzzle_TransitsToTheOtherPagePlaysTheSecondAndPreloadsTheThird()
    {
        // DebugPlayFinish ends the play without dragging, and the 9 s wait lets the finish
        // sequence run before Next.
        var o = Run("wait 1;tap Item-fox;wait 3;send Play Control DebugPlayFinish;wait 9;tap Page1 Next;wait 3;screen").Out;
        o = o.Substring(o.IndexOf("> tap Page1 Next"));
        // Next moves the camera to the other page, which plays bear and preloads rabbit.
        Assert.Matches(@"CameraTransition: \w+(.*\n)*\* Load Puzzle: rabbit(.*\n)*GA.LogScreen: Play: bear(.*\n)*Page2 Puzzle \[.*material=bear", o);
        Lacks(o, "Page1 Puzzle [");
        // The new puzzle's parts scatter to the same screen positions on the other page.
        Scattered(o);
    }

    [Fact]
    public void LockedPuzzle_ShowsThePurchasePanelShakesOnTapAndBuysThroughTheGate()
    {
        var run = new PlayerRun();
        // The owl, on the menu's second page, is locked, so it opens with the purchase panel and
        // red shown at home.
        var s = run.Type("wait 1;tap Right;wait 1;tap Item-owl;wait 3;screen");
        Shows(s, "Page1 Purchase [");
        At(s, Red, Pixel(s, 72, 56));
        var shaken = run.Type("tap Page1 Puzzle;wait 0.2;screen;wait 1");
        // A tap shakes the locked puzzle, so 0.2 s later red's box differs. The extra second lets
        // the shake settle before the gate.
        Assert.NotEqual(Box(s, Red), Box(shaken, Red));
        Shows(shaken, "Audio: PuzzleLocked");
        var code = GateDigits(run.Type("tap Page1 Buy;wait 0.5;screen"));
        // Entering the gate digits in order opens the purchase popup, whose button opens the full
        // version's store page.
        Shows(run.End($"key {code[0]};key {code[1]};wait 1.5;tap Buy Popup Purchase").Out, "OpenURL: market://details?id=net.torvotor.PuzzlesForKidsFull&");
    }

    [Fact]
    public void SettingsInPrefs_GridBackgroundAndMusicFollowThem()
    {
        // The start wait is split at 2.9 s so the music's first log can be placed between the two
        // waits.
        const string play = "wait 2.9;wait 0.2;tap Item-fox;wait 3;screen";
        var on = Run(play).Out;
        int music = on.IndexOf("Audio: Music"); // about 3 s after start
        Assert.True(on.IndexOf("> wait 0.2") < music && music < on.IndexOf("> tap Item-fox"));
        Assert.Matches(@"Page1 Puzzle \[.*material=fox", on);
        Assert.Matches(@"Page1 Background \[.*texture=meadow", on);
        var bg = Box(on, "Page1 Background");
        // The background covers the whole 2048x1536 screen.
        Assert.True(bg[0] <= 0 && bg[1] <= 0 && bg[0] + bg[2] >= 2048 && bg[1] + bg[3] >= 1536);
        // With all three settings at 0 the grid, the background and the music are all absent.
        Lacks(Run(play, "ShowPuzzleGrid=0;ShowPuzzleBackground=0;MusicOn=0").Out, "material=", "texture=meadow", "Audio: Music");
    }

    [Fact]
    public void SceneLoading_GoesToThePuzzleAndBackKeepingTheAppServices()
    {
        var o = Run("wait 3.5;tap Right;wait 1;tap Item-owl;wait 3;key Escape;wait 4;screen").Out;
        // Level 1 is loaded for play, and Escape returns to the menu with a MainMenu ad notice.
        Assert.Matches(@"Transition.LoadLevel: 1\n(.*\n)*> key Escape\n(.*\n)*\* AdMan Notify: MainMenu", o);
        // Music and analytics start once across both scene loads, so those services outlive a
        // scene change.
        Assert.Single(Regex.Matches(o, "Audio: Music"));
        Assert.Single(Regex.Matches(o, "GAv4 start"));
        // The menu comes back on the page of the last puzzle played.
        At(o, "Item-owl", "341 768"); // its page shows
    }

    [Fact]
    public void Balloons_RiseAcrossTheWidthPopOnTapAndFinish()
    {
        var run = new PlayerRun();
        run.Type("wait 1;tap Item-fox;wait 3;send Play Control DebugPlayFinish;wait 1.5");
        // Reads the x and y of every balloon in a dump.
        Func<string, float[][]> balloons = screen => Regex.Matches(screen, @"Balloon\(Clone\) \[(-?\d+),(-?\d+),")
            .Select(m => new[] { float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value) }).ToArray();
        var first = balloons(run.Type("screen"));
        var later = balloons(run.Type("wait 0.5;screen"));
        var xs = first.Concat(later).Select(b => b[0]).ToList();
        // Balloons are spread across more than 1000 units of width.
        Assert.True(xs.Max() - xs.Min() > 1000);
        foreach (var b in first.Where(b => b[1] < 500))
            Assert.Contains(later, l => l[0] == b[0] && l[1] - b[1] > 200);
        // Taps the balloon nearest y 600, offset into its box, and 8 s lets the finish complete.
        var one = later.OrderBy(b => Math.Abs(b[1] - 600)).First();
        var popped = run.End($"tap {Xy(one[0] + 75, one[1] + 100)};wait 8;screen").Out;
        Shows(popped, "Audio: BalloonPop", "OnPuzzleCompleted(), name:");
        // When the finish is complete no balloon is left.
        Lacks(popped.Substring(popped.LastIndexOf("> screen")), "Balloon(Clone) [");
    }

    [Fact]
    public void Decorations_FingerFollowsThePointerAndThePteroFliesOnceTapped()
    {
        var o = Run("wait 1;tap 1024 1200;key LeftShift;screen;tap Item-fox;wait 3;tap Ptero;wait 0.3;screen;wait 1.5;screen").Out;
        // The finger image follows the pointer to the tapped point.
        At(o, "Finger Image", "1024 1200");
        // The tapped ptero plays its sound, is fading 0.3 s later, and is gone 1.5 s after that.
        Assert.Matches(@"Audio: Ptero\n(.*\n)*Ptero \[.*alpha=0\.[0-9]+\n(.*\n)*> wait 1.5", o);
        Lacks(o.Substring(o.LastIndexOf("> screen")), "Ptero [");
    }

    [Fact]
    public void EditorCalls_SaveAwayPositionsPerAspectMarkFlexiPartsAndFinish()
    {
        var run = new PlayerRun();
        var s = run.Type(PlayFox);
        // Red, at home, is marked flexi; the positions are saved with green moved; the puzzle plays again.
        s = run.Type(DragHome(s, 0) + $";wait 1;send Page1 Puzzle UpdatePuzzlePartFlexiState;drag {Green} 1000 300;wait 1;"
            + "send Page1 Puzzle UpdatePuzzlePartPositions;key Escape;wait 3;tap Item-fox;wait 3;screen");
        // On a 4:3 screen the positions are saved into the iPad slot.
        Shows(s, "* PuzzlePartPositions updated, aspect:iPad");
        At(s, Green, "1000 300");
        var blue = run.Type(DragHome(s, 2) + ";wait 1");
        Shows(blue, "OnPuzzlePartHome() " + Blue);
        // Blue reaching home sends no ShowFlexiAd, since only red is marked and red is not home in
        // this play.
        Lacks(blue, "ShowFlexiAd"); // red, marked, is not home
        s = run.Type("send Play Control DebugPlayFinish;wait 9");
        run.End();
        // The finish brings red home, which sends ShowFlexiAd before completion.
        Assert.Matches(Regex.Escape("OnPuzzlePartHome() " + Red + "\n* AdMan Notify: ShowFlexiAd") + @"(.*\n)*.*OnPuzzleCompleted\(\)", s);

        var wide = Run("wait 1;tap Item-fox;wait 3;send Page1 Puzzle UpdatePuzzlePartPositions", "", "UNITY_SCREEN=1920x1080").Out;
        // A 1920x1080 screen, aspect 1.77, has no slot, so the update is refused with an error.
        Shows(wide, "Error: *1.77");
        Lacks(wide, "PuzzlePartPositions updated");
    }

    [Fact]
    public void PuzzleList_TheLastPuzzleIsFollowedByTheFirst()
    {
        // Frog, the last puzzle, preloads fox; Next then plays fox and preloads bear.
        Assert.Matches(@"Load Puzzle: frog\n(.*\n)*\* Load Puzzle: fox\n(.*\n)*> tap Page1 Next\n(.*\n)*\* Load Puzzle: bear\n(.*\n)*GA.LogScreen: Play: fox",
            Run("wait 1;tap Right;wait 1;tap Item-frog;wait 3;tap Page1 Next;wait 3").Out);
    }
}
