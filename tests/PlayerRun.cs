using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// The real Player as a new user runs it: a fresh prefs file (or the given lines), the given UNITY_*
/// settings (UNITY_REMOTE_SETTINGS=the file's lines), the typed commands (';' between them).
/// </summary>
sealed class PlayerRun
{
    public static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");
    static readonly string[] Words = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
    static readonly string Dll = FindPlayer();

    readonly Process p;
    readonly string prefsFile = Path.GetTempFileName(), remoteFile = Path.GetTempFileName();
    readonly StringBuilder all = new StringBuilder();

    public string Out { get { return all.ToString(); } }
    public string Prefs { get; private set; }

    static string FindPlayer()
    {
        var here = AppContext.BaseDirectory;
        if (File.Exists(Path.Combine(here, "Player.runtimeconfig.json")))
            return Path.Combine(here, "Player.dll");
        var net = new DirectoryInfo(here); // tests/bin/<configuration>/net10.0
        return Path.Combine(net.Parent.Parent.Parent.Parent.FullName, "Player", "bin", net.Parent.Name, "net10.0", "Player.dll");
    }

    public PlayerRun(string prefs = "", params string[] env)
    {
        File.WriteAllText(prefsFile, prefs.Replace(';', '\n'));
        var info = new ProcessStartInfo("dotnet", "\"" + Dll + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
        foreach (var key in info.Environment.Keys.Where(k => k.StartsWith("UNITY_")).ToList())
            info.Environment.Remove(key);
        info.Environment["UNITY_PREFS"] = prefsFile;
        foreach (var e in env)
        {
            string key = e.Split('=')[0], value = e.Substring(key.Length + 1);
            if (key == "UNITY_REMOTE_SETTINGS")
                File.WriteAllText(remoteFile, value.Replace(';', '\n'));
            info.Environment[key] = key == "UNITY_REMOTE_SETTINGS" ? remoteFile : value;
        }
        p = Process.Start(info);
    }

    public static PlayerRun Run(string commands, string prefs = "", params string[] env)
    {
        return new PlayerRun(prefs, env).End(commands);
    }

    /// <summary>
    /// Types the commands and returns what they printed.
    /// </summary>
    public string Type(string commands)
    {
        p.StandardInput.Write(commands.Replace(';', '\n') + "\nwait 0.000\n");
        p.StandardInput.Flush();
        var sb = new StringBuilder();
        string line;
        while ((line = p.StandardOutput.ReadLine()) != null && line != "> wait 0.000")
            sb.AppendLine(line);
        all.Append(sb);
        return sb.ToString();
    }

    public PlayerRun End(string commands = "")
    {
        p.StandardInput.Write(commands.Replace(';', '\n') + "\n");
        p.StandardInput.Close();
        all.Append(p.StandardOutput.ReadToEnd());
        if (!p.WaitForExit(60000))
            p.Kill();
        Prefs = File.ReadAllText(prefsFile);
        File.Delete(prefsFile);
        File.Delete(remoteFile);
        return this;
    }

    /// <summary>
    /// The parental gate's digits, from its words ("two, seven") or the last `screen` showing them.
    /// </summary>
    public static string GateDigits(string screen)
    {
        var shown = Regex.Matches(screen, "DigitsToEnter \\[.*text=\"(.*)\"");
        var words = shown.Count > 0 ? shown.Last().Groups[1].Value : screen;
        return string.Concat(words.Split(", ").Select(w => Array.IndexOf(Words, w)));
    }

    /// <summary>
    /// NAME's screen rect (x, y, width, height) in the last `screen` showing it.
    /// </summary>
    public static float[] Box(string screen, string name)
    {
        var m = Regex.Matches(screen, "^" + Regex.Escape(name) + " \\[(-?\\d+),(-?\\d+),(\\d+),(\\d+)\\]", RegexOptions.Multiline).Last();
        return Enumerable.Range(1, 4).Select(i => float.Parse(m.Groups[i].Value)).ToArray();
    }

    /// <summary>
    /// NAME's centre is within 15 units of the point "X Y" (a dragged part trails the finger by up to 12).
    /// </summary>
    public static void At(string screen, string name, string xy)
    {
        var b = Box(screen, name);
        var p = xy.Split(' ').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
        Assert.True(Math.Abs(b[0] + b[2] / 2 - p[0]) <= 15 && Math.Abs(b[1] + b[3] / 2 - p[1]) <= 15, name + " at " + string.Join(",", b));
    }

    public static string Xy(float x, float y)
    {
        return FormattableString.Invariant($"{x} {y}");
    }

    public static void Shows(string output, params string[] texts)
    {
        foreach (var text in texts)
            Assert.Contains(text, output);
    }

    public static void Lacks(string output, params string[] texts)
    {
        foreach (var text in texts)
            Assert.DoesNotContain(text, output);
    }
}
