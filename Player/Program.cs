/*
 * Runs the game without a screen from a text script on standard input. Scene 0 is built by
 * MenuScene and any other index by PuzzleScene; the first scene is loaded and a zero-length frame
 * is run before any command. Each non-blank line not starting with "#" is echoed and run: wait
 * advances time, tap, drag and key feed input followed by frames, send calls SendMessage on an
 * active object found by name, and screen prints the visible graphics. An exception from a command
 * is logged and the loop goes on; PlayerPrefs are saved when it ends.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host, as the Unity player: builds the scenes, runs frames at a fixed step and hands the scripts the
/// commands read from standard input, one a line, until the input ends or the game quits.
/// </summary>
static class Program
{
    /// <summary>
    /// Invariant culture, so "0.5" parses the same under any system locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        SceneManager.SceneBuilder = index => { if (index == 0) MenuScene.Build(); else PuzzleScene.Build(); };
        SceneManager.LoadScene(0);
        // A zero-length frame lets the first scene's scripts start before the first command is
        // read.
        EngineLoop.Step(0f);

        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // A null separator list splits on any whitespace, and empty entries are dropped, so
            // runs of spaces act as one.
            var args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#"))
                continue;
            // The echo shows the command with its spacing normalised.
            var command = string.Join(" ", args);
            Console.WriteLine("> " + command);
            try
            {
                if (!Run(args))
                    Console.WriteLine("Unknown command: " + command + " (wait, tap, drag, key, send, screen)");
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
        }
        PlayerPrefs.Save();
    }

    static bool Run(string[] a)
    {
        float seconds;
        KeyCode key = KeyCode.None;
        // A single decimal digit such as "key 5" is mapped to Alpha5 rather than parsed as a
        // KeyCode name or number.
        bool digit = a.Length == 2 && a[1].Length == 1 && char.IsDigit(a[1][0]);
        switch (a[0])
        {
            case "wait" when a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, Inv, out seconds):
                EngineLoop.Run(seconds);
                return true;
            // With exactly three words a tap first tries them as x and y; failing that, the words
            // after "tap" are taken as an object name.
            case "tap" when a.Length > 1:
                var at = a.Length == 3 ? Point(a, 1) : null;
                Pointer(at ?? Centre(Join(a, 1, a.Length)), null);
                return true;
            // The last two words must parse as the end point; the start is a point only with
            // exactly five words, otherwise the centre of the object named by the words between.
            case "drag" when a.Length > 3 && Point(a, a.Length - 2).HasValue:
                var from = a.Length == 5 ? Point(a, 1) : null;
                Pointer(from ?? Centre(Join(a, 1, a.Length - 2)), Point(a, a.Length - 2));
                return true;
            // && binds tighter than ||, so a digit wins; when it does, TryParse is never called
            // and key stays None but is not used.
            case "key" when digit || a.Length == 2 && Enum.TryParse(a[1], true, out key):
                Input.PressKey(digit ? KeyCode.Alpha0 + (a[1][0] - '0') : key);
                EngineLoop.Step(EngineLoop.FixedDeltaTime);
                return true;
            case "send" when a.Length > 2:
                // A name may hold spaces: the longest run of words after "send" that names an active object.
                for (int n = a.Length - 1; n > 1; n--)
                {
                    var go = GameObject.Find(Join(a, 1, n));
                    if (go == null)
                        continue;
                    // The word after the name is the method; any words after that are joined into
                    // one string argument, or null when there are none.
                    go.SendMessage(a[n], n + 1 < a.Length ? Join(a, n + 1, a.Length) : null);
                    return true;
                }
                Console.WriteLine("Error: no active object in: " + Join(a, 1, a.Length));
                // Returns true even here, so a missing object is not also reported as an unknown
                // command.
                return true;
            case "screen" when a.Length == 1:
                PrintScreen();
                return true;
        }
        return false;
    }

    /// <summary>
    /// Joins a[from] up to but not including a[to].
    /// </summary>
    static string Join(string[] a, int from, int to) => string.Join(" ", a, from, to - from);

    /// <summary>
    /// Reads a[i] and a[i + 1] as x and y; callers check the length first.
    /// </summary>
    static Vector2? Point(string[] a, int i)
    {
        float x, y;
        if (float.TryParse(a[i], NumberStyles.Float, Inv, out x) && float.TryParse(a[i + 1], NumberStyles.Float, Inv, out y))
            return new Vector2(x, y);
        return null;
    }

    static Vector2? Centre(string name)
    {
        var go = GameObject.Find(name);
        var rt = go != null ? go.transform as RectTransform : null;
        if (rt == null)
        {
            Console.WriteLine("Error: no active object with a RectTransform: " + name);
            return null;
        }
        var c = new Vector3[4];
        rt.GetWorldCorners(c);
        // The midpoint of the bottom-left and top-right corners, the first and third that
        // GetWorldCorners gives.
        return new Vector2((c[0].x + c[2].x) / 2, (c[0].y + c[2].y) / 2);
    }

    // Press, a frame; for a drag, a first move just past the drag threshold, then ten moves to `to`, a frame
    // each; release, a frame.
    static void Pointer(Vector2? from, Vector2? to)
    {
        // Centre returns null when the object is missing, and then nothing is pressed.
        if (!from.HasValue)
            return;
        var p = from.Value;
        PointerInput.Down(p);
        EngineLoop.Step(EngineLoop.FixedDeltaTime);
        for (int i = 0; to.HasValue && i <= 10; i++)
        {
            // The first move covers 12 units or the whole way if shorter: over 300 units that is
            // 12 / 300 = 0.04; a zero-length drag gives infinity, clamped to 1.
            p = Vector2.Lerp(from.Value, to.Value, i == 0 ? Mathf.Min(1f, 12f / (to.Value - from.Value).magnitude) : i / 10f);
            PointerInput.Move(p);
            EngineLoop.Step(EngineLoop.FixedDeltaTime);
        }
        PointerInput.Up(p);
        EngineLoop.Step(EngineLoop.FixedDeltaTime);
    }

    // What would be seen, bottom to top: name, screen rect, then what it shows.
    static void PrintScreen()
    {
        var c = new Vector3[4];
        foreach (var g in EngineLoop.VisibleGraphics())
        {
            g.rectTransform.GetWorldCorners(c);
            // Culled when the rect lies wholly left, right, below or above the screen.
            if (c[2].x <= 0 || c[0].x >= Screen.width || c[2].y <= 0 || c[0].y >= Screen.height)
                continue; // off the screen, as the scroll view's items of other pages
            // Position and size rounded to whole units, e.g. "Play [100,200,300,120]".
            var s = string.Format(Inv, "{0} [{1:0},{2:0},{3:0},{4:0}]", g.name, c[0].x, c[0].y, c[2].x - c[0].x, c[2].y - c[0].y);
            // A sprite without a name is shown by its texture's name.
            if (g is Text text)
                s += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
            else if (g is Image image && image.sprite != null)
                s += " sprite=" + (string.IsNullOrEmpty(image.sprite.name) && image.sprite.texture != null ? image.sprite.texture.name : image.sprite.name);
            else if (g is RawImage raw && raw.texture != null)
                s += " texture=" + raw.texture.name;
            if (g.material != null)
                s += " material=" + g.material.name;
            // The alpha seen is the graphic's own colour alpha times its renderer's alpha times
            // that of every CanvasGroup above it.
            float alpha = g.color.a * g.canvasRenderer.GetAlpha();
            foreach (var group in g.GetComponentsInParent<CanvasGroup>())
                alpha *= group.alpha;
            // Printed only when visibly below 1 at two decimals.
            if (alpha < 0.995f)
                s += " alpha=" + alpha.ToString("0.00", Inv);
            Console.WriteLine(s);
        }
    }
}
