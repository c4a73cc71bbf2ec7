using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// The real Player as a new user runs it: a fresh prefs file (or the given lines), the given
/// UNITY_* settings, the typed commands. Type() answers what the commands printed, End() the rest.
/// </summary>
sealed class PlayerRun
{
    public static readonly string Today = DateTime.Today.ToString("yyyy-MM-dd");
    static readonly string[] Words = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
    static readonly string Dll = FindPlayer();

    readonly Process p;
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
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
        if (prefs != "")
            File.WriteAllText(prefsFile, prefs.Replace(';', '\n'));
        var info = new ProcessStartInfo("dotnet", "\"" + Dll + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
        foreach (var key in info.Environment.Keys.Where(k => k.StartsWith("UNITY_")).ToList())
            info.Environment.Remove(key);
        info.Environment["UNITY_PREFS"] = prefsFile;
        foreach (var e in env)
            info.Environment[e.Split('=')[0]] = e.Substring(e.IndexOf('=') + 1);
        p = Process.Start(info);
    }

    public static PlayerRun Run(string commands, string prefs = "", params string[] env)
    {
        return new PlayerRun(prefs, env).End(commands);
    }

    /// <summary>
    /// Types the commands (';' or newline between them) and returns what they printed.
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
        Prefs = File.Exists(prefsFile) ? File.ReadAllText(prefsFile) : "";
        File.Delete(prefsFile);
        return this;
    }

    /// <summary>
    /// The parental gate's digits, read from its words in the last `screen`.
    /// </summary>
    public static string GateDigits(string screen)
    {
        var words = Regex.Matches(screen, "DigitsToEnter \\[.*text=\"(.*)\"").Last().Groups[1].Value.Split(", ");
        return string.Concat(words.Select(w => Array.IndexOf(Words, w)));
    }

    /// <summary>
    /// The centre of NAME in the last `screen` that shows it.
    /// </summary>
    public static (float x, float y) Centre(string screen, string name)
    {
        var m = Regex.Matches(screen, "^" + Regex.Escape(name) + " \\[(-?\\d+),(-?\\d+),(\\d+),(\\d+)\\]", RegexOptions.Multiline).Last();
        Func<int, float> g = i => float.Parse(m.Groups[i].Value);
        return (g(1) + g(3) / 2, g(2) + g(4) / 2);
    }
}
