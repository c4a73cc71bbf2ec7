using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's puzzles, read once from Resources/PuzzleList: a puzzle a line,
/// `name,free|paid,background|none`.
/// </summary>
public static class PuzzleList
{
    /// <summary>
    /// 0-based index of the puzzle last loaded into a page.
    /// </summary>
    public static int CurrentIdx;

    static List<Puzzle> puzzles;
    public static List<Puzzle> Puzzles
    {
        get
        {
            if (puzzles == null)
                puzzles = Load();
            return puzzles;
        }
    }

    static List<Puzzle> Load()
    {
        var list = new List<Puzzle>();
        var ta = Resources.Load<TextAsset>("PuzzleList");
        if (ta == null)
        {
            Debug.LogError("* PuzzleList not found");
            return list;
        }

        foreach (var line in ta.text.Split('\n'))
        {
            var fields = line.Trim().Split(',');
            if (fields.Length < 3)
                continue;
            var background = fields[2].Trim();
            list.Add(new Puzzle(fields[0].Trim(), fields[1].Trim() == "free", background == "none" ? string.Empty : background));
        }
        Debug.Log("* PuzzleList loaded: " + list.Count + " puzzles");
        return list;
    }
}
