using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: does what the Unity player does. Builds the scenes, runs the frames at a fixed step and hands
/// the scripts the commands typed on standard input, one a line.
/// </summary>
static class Program
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        SceneManager.SceneBuilder = index => { if (index == 0) MenuScene.Build(); else PuzzleScene.Build(); };
        SceneManager.LoadScene(0);
        EngineLoop.Step(0f);

        string line;
        while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#"))
                continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                if (!Run(args))
                    Console.WriteLine("Unknown command: " + line.Trim() + " (wait S, tap NAME|X Y, drag NAME X Y, key KEY, send NAME METHOD [ARG], screen)");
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
        switch (a[0])
        {
            case "wait" when a.Length == 2 && float.TryParse(a[1], NumberStyles.Float, Inv, out seconds):
                EngineLoop.Run(seconds);
                return true;
            case "tap" when a.Length == 3 && Point(a, 1).HasValue:
                Tap(Point(a, 1).Value);
                return true;
            case "tap" when a.Length > 1:
                var at = Centre(Join(a, 1, a.Length));
                if (at.HasValue)
                    Tap(at.Value);
                return true;
            case "drag" when a.Length == 5 && Point(a, 1).HasValue && Point(a, 3).HasValue:
                Drag(Point(a, 1).Value, Point(a, 3).Value);
                return true;
            case "drag" when a.Length > 3 && Point(a, a.Length - 2).HasValue:
                var from = Centre(Join(a, 1, a.Length - 2));
                if (from.HasValue)
                    Drag(from.Value, Point(a, a.Length - 2).Value);
                return true;
            case "key" when a.Length == 2 && (a[1].Length == 1 && char.IsDigit(a[1][0]) || Enum.TryParse(a[1], true, out key)):
                Input.PressKey(a[1].Length == 1 && char.IsDigit(a[1][0]) ? KeyCode.Alpha0 + (a[1][0] - '0') : key);
                Frame();
                return true;
            case "send" when a.Length > 2:
                // Object names may hold spaces: the longest leading run of words that names an active object.
                for (int n = a.Length - 1; n > 1; n--)
                {
                    var go = GameObject.Find(Join(a, 1, n));
                    if (go == null)
                        continue;
                    if (n + 1 < a.Length)
                        go.SendMessage(a[n], Join(a, n + 1, a.Length));
                    else
                        go.SendMessage(a[n]);
                    return true;
                }
                Console.WriteLine("Error: no active object in: " + Join(a, 1, a.Length));
                return true;
            case "screen" when a.Length == 1:
                PrintScreen();
                return true;
        }
        return false;
    }

    static Vector2? Point(string[] a, int i)
    {
        float x, y;
        if (float.TryParse(a[i], NumberStyles.Float, Inv, out x) && float.TryParse(a[i + 1], NumberStyles.Float, Inv, out y))
            return new Vector2(x, y);
        return null;
    }

    static string Join(string[] a, int from, int to)
    {
        return string.Join(" ", a, from, to - from);
    }

    static void Frame()
    {
        EngineLoop.Step(EngineLoop.FixedDeltaTime);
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
        return new Vector2((c[0].x + c[2].x) / 2, (c[0].y + c[2].y) / 2);
    }

    static void Tap(Vector2 p)
    {
        PointerInput.Down(p);
        Frame();
        PointerInput.Up(p);
        Frame();
    }

    static void Drag(Vector2 from, Vector2 to)
    {
        const int steps = 10;
        PointerInput.Down(from);
        Frame();
        // A finger crosses the drag threshold close to where it pressed, then moves on.
        PointerInput.Move(Vector2.Lerp(from, to, Mathf.Min(1f, 12f / (to - from).magnitude)));
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            PointerInput.Move(Vector2.Lerp(from, to, (float)i / steps));
            Frame();
        }
        PointerInput.Up(to);
        Frame();
    }

    static void PrintScreen()
    {
        var c = new Vector3[4];
        foreach (var g in EngineLoop.VisibleGraphics())
        {
            g.rectTransform.GetWorldCorners(c);
            var s = string.Format(Inv, "{0} [{1:0},{2:0},{3:0},{4:0}]", g.name, c[0].x, c[0].y, c[2].x - c[0].x, c[2].y - c[0].y);
            if (g is Text text)
                s += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
            else if (g is Image image && image.sprite != null)
                s += " sprite=" + (string.IsNullOrEmpty(image.sprite.name) && image.sprite.texture != null ? image.sprite.texture.name : image.sprite.name);
            else if (g is RawImage raw && raw.texture != null)
                s += " texture=" + raw.texture.name;
            if (g.material != null)
                s += " material=" + g.material.name;
            float alpha = g.color.a * g.canvasRenderer.GetAlpha();
            foreach (var group in g.GetComponentsInParent<CanvasGroup>())
                alpha *= group.alpha;
            if (alpha < 0.995f)
                s += " alpha=" + alpha.ToString("0.00", Inv);
            Console.WriteLine(s);
        }
    }
}
