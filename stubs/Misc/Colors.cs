// Stand-in for the small outside helper that colours log strings with rich-text tags.
public enum Colors { red }

public static class ColorsStringExtensions
{
    public static string Colored(this string text, Colors color)
    {
        return "<color=" + color + ">" + text + "</color>";
    }

    public static string Bold(this string text)
    {
        return "<b>" + text + "</b>";
    }
}
