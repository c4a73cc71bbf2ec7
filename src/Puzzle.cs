/// <summary>
/// One entry of the puzzle list: its resource name, whether it is free, and its background
/// (empty for none).
/// </summary>
public class Puzzle
{
    public string Name;
    public bool isFree;
    public string background;

    public Puzzle(string name, bool isFree, string background)
    {
        this.Name = name;
        this.isFree = isFree;
        this.background = background;
    }
}
