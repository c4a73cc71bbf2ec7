using UnityEngine;

/// <summary>
/// One of PlayControl's two pages: loads a puzzle of PuzzleList into its PuzzleControl.
/// </summary>
public class PuzzlePage : MonoBehaviour
{
    public PuzzleControl puzzleControl;
    public Camera camera;

    public void LoadCurrent()
    {
        puzzleControl.Load(PuzzleList.Puzzles[PuzzleList.CurrentIdx]);
        puzzleControl.MakePuzzle();
    }

    /// <summary>
    /// Moves CurrentIdx on by one, after the last back to the first, and loads that puzzle.
    /// </summary>
    public void LoadNext()
    {
        PuzzleList.CurrentIdx = (PuzzleList.CurrentIdx + 1) % PuzzleList.Puzzles.Count;
        LoadCurrent();
    }
}
