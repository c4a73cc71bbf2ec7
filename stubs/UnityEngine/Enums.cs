// Stand-in for Unity's enums KeyCode, SystemLanguage, OperatingSystemFamily, FilterMode, TextureFormat and TextureWrapMode (headless engine stand-in).
namespace UnityEngine
{
    /// <summary>
    /// The keys the game and the host use, with Unity's values.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        RightShift = 303,
        LeftShift = 304
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic,
        Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian,
        Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public enum OperatingSystemFamily { Other, MacOSX, Windows, Linux }

    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

    public enum TextureWrapMode { Repeat, Clamp }
}
