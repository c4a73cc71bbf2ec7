using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// In-process tests share the engine's and the game's static state, so they run one at a time:
/// each on its own prefs file, with the log captured, and with every root object gone afterwards.
/// </summary>
[Collection("Engine")]
public abstract class EngineTest : IDisposable
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    string prefsFile;

    protected EngineTest()
    {
        Console.SetOut(log);
        Prefs("");
    }

    protected string Log { get { return log.ToString(); } }

    /// <summary>
    /// A new prefs file with these lines (';' between them); the stand-in reads it when the path changes.
    /// </summary>
    protected void Prefs(string lines)
    {
        prefsFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        File.WriteAllText(prefsFile, lines.Replace(';', '\n'));
        Environment.SetEnvironmentVariable("UNITY_PREFS", prefsFile);
    }

    protected string SavedPrefs { get { return File.ReadAllText(prefsFile); } }

    public void Dispose()
    {
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (t.parent == null)
                UnityEngine.Object.Destroy(t.gameObject);
        EngineLoop.Step(0);
        Console.SetOut(stdout);
    }
}
