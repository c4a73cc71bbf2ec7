// Stand-in for the SA.GoogleDoc localization package: a key/section/language table read from Resources/Localization.txt.
using System.Collections.Generic;
using UnityEngine;

namespace SA.GoogleDoc
{
    public enum LangCode { en, ru, de, es, fr, ko, zh_CN, zh_TW }

    public enum LangSection { UI, Animals }

    public delegate void LanguageChanged();

    /// <summary>
    /// The table is tab-separated: a header "key section en ru ..." and then a row a key.
    /// A missing translation gives the English one, a missing key gives the key itself.
    /// </summary>
    public static class Localization
    {
        public static event LanguageChanged OnLanguageChanged;

        static Dictionary<string, Dictionary<LangCode, string>> table;

        public static LangCode CurrentLanguage { get; private set; }

        public static void Init()
        {
            if (table != null)
                return;

            table = new Dictionary<string, Dictionary<LangCode, string>>();
            TextAsset asset = Resources.Load<TextAsset>("Localization");
            if (asset == null)
            {
                Debug.LogError("* Localization: Resources/Localization.txt not found");
                return;
            }

            string[] lines = asset.text.Replace("\r", string.Empty).Split('\n');
            string[] header = lines[0].Split('\t');
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split('\t');
                if (cells.Length < 3 || cells[0].Length == 0)
                    continue;

                var row = new Dictionary<LangCode, string>();
                for (int c = 2; c < cells.Length && c < header.Length; c++)
                {
                    LangCode code;
                    if (System.Enum.TryParse(header[c], out code) && cells[c].Length > 0)
                        row[code] = cells[c];
                }
                table[cells[1] + "/" + cells[0]] = row;
            }
        }

        public static void SetLanguage(LangCode language)
        {
            CurrentLanguage = language;
            if (OnLanguageChanged != null)
                OnLanguageChanged();
        }

        public static string GetLocalizedString(string name, LangSection section = LangSection.UI)
        {
            return GetLocalizedString(name, section, CurrentLanguage);
        }

        public static string GetLocalizedString(string name, LangSection section, LangCode language)
        {
            Init();
            Dictionary<LangCode, string> row;
            if (!table.TryGetValue(section + "/" + name, out row))
                return name;

            string text;
            if (row.TryGetValue(language, out text) || row.TryGetValue(LangCode.en, out text))
                return text;
            return name;
        }
    }
}
