// Stands in for the SmartLocalization asset: texts come from the language files Language.CODE.txt
// (key=value lines, UTF-8, # comments, \n for a line break) in the build output's assets folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string nativeName;
    }

    public class LanguageManager
    {
        private static LanguageManager instance;
        private readonly List<SmartCultureInfo> languages;
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            // Created on first use as a plain object, whereas the asset's LanguageManager is a
            // MonoBehaviour that Instance places on a GameObject of its own.
            get { return instance ?? (instance = new LanguageManager()); }
        }

        /// <summary>Starts in English.</summary>
        private LanguageManager()
        {
            string folder = Path.Combine(Application.dataPath, "assets");
            languages = (Directory.Exists(folder) ? Directory.GetFiles(folder, "Language.*.txt") : new string[0])
                .Select(f => Path.GetFileName(f).Split('.')[1]).OrderBy(c => c, System.StringComparer.Ordinal)
                .Select(c => new SmartCultureInfo { languageCode = c, nativeName = Read(c)["LanguageName"] }).ToList();
            ChangeLanguage("en");
        }

        public List<SmartCultureInfo> GetSupportedLanguages()
        {
            return languages;
        }

        public bool IsCultureSupported(SmartCultureInfo culture)
        {
            return languages.Any(c => c.languageCode == culture.languageCode);
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            ChangeLanguage(culture.languageCode);
        }

        /// <summary>An unsupported language leaves the current one in place.</summary>
        public void ChangeLanguage(string languageCode)
        {
            if (languages.Any(c => c.languageCode == languageCode))
            {
                texts = Read(languageCode);
            }
            else
            {
                Debug.LogError("LanguageManager: language not supported: " + languageCode);
            }
        }

        /// <summary>A key missing from the language file answers the key itself.</summary>
        public string GetTextValue(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }

        private static Dictionary<string, string> Read(string languageCode)
        {
            return File.ReadAllLines(Path.Combine(Application.dataPath, "assets", "Language." + languageCode + ".txt"))
                .Where(l => l.Length > 0 && l[0] != '#' && l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1).Replace("\\n", "\n"));
        }
    }
}
