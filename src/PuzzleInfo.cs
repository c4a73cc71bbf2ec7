using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A puzzle's parts and layout, loaded from Puzzles/NAME/puzzleinfo. posScale: x, y a position,
/// z a scale; backgroundCenter: the background point to centre, z a max screen aspect.
/// </summary>
public class PuzzleInfo : ScriptableObject
{
    public List<PuzzlePartInfo> puzzlePartInfos = new List<PuzzlePartInfo>();
    public Vector3 posScale_iPad;
    public Vector3 posScale_S8;
    public Vector3 backgroundCenter;
}
