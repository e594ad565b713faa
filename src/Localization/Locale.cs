using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// Holds the strings of the current language, read from the tab-separated table
    /// Resources/strings: a header line "key, language names", then one "key, texts" line per key.
    /// </summary>
    public static class Locale
    {
        const string LanguagePrefsKey = "language";

        static string currentLanguage;

        /// <summary>
        /// Refilled in place when the language changes, so it is never null; empty until a language
        /// is set or when the table is missing.
        /// </summary>
        public static Dictionary<string, string> CurrentLanguageStrings = new Dictionary<string, string>();

        public static bool currentLanguageHasBeenSet;

        /// <summary>
        /// The language saved in PlayerPrefs; the device language until one has been saved.
        /// </summary>
        public static SystemLanguage PlayerLanguage
        {
            get
            {
                string saved = PlayerPrefs.GetString(LanguagePrefsKey, string.Empty);

                if (PlayerPrefs.HasKey(LanguagePrefsKey) && Enum.IsDefined(typeof(SystemLanguage), saved))
                {
                    return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), saved);
                }

                return Application.systemLanguage;
            }
            set
            {
                PlayerPrefs.SetString(LanguagePrefsKey, value.ToString());
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Setting a language name loads its column of the table. A language without a column, or a
        /// line without a text in it, gets the table's first language instead.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
                CurrentLanguageStrings.Clear();

                TextAsset table = Resources.Load<TextAsset>("strings");

                if (table == null)
                    return;

                string[] lines = table.text.Split('\n');
                string[] header = lines[0].TrimEnd('\r').Split('\t');
                int column = Array.IndexOf(header, value);

                if (column < 1)
                    column = 1;

                for (int i = 1; i < lines.Length; i++)
                {
                    string[] cells = lines[i].TrimEnd('\r').Split('\t');

                    if (cells.Length < 2 || cells[0].Length == 0)
                        continue;

                    string text = column < cells.Length && cells[column].Length > 0 ? cells[column] : cells[1];
                    CurrentLanguageStrings[cells[0]] = text;
                }
            }
        }
    }
}
