using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// Localised texts from Resources/Localization/&lt;EN|CN&gt;.json (a flat {"key": "text"} object), EN when the
    /// language has no file.
    /// The language comes from the environment setting GAME_LANGUAGE ("CN" or "EN"); English by default.
    /// </summary>
    public static class LTLocalization
    {
        private static Dictionary<string, string> texts;
        private static string textsFile;

        public static LanguageType LanguageType
        {
            get
            {
                string setting = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                return string.Equals(setting, "CN", StringComparison.OrdinalIgnoreCase) ? LanguageType.CN : LanguageType.EN;
            }
        }

        /// <summary>The text for the key; the key itself when the file has none.</summary>
        public static string GetText(string key)
        {
            string fileName = LanguageType == LanguageType.CN ? "CN" : "EN";
            if (fileName != textsFile)
            {
                // A language without its own file (no Chinese texts are shipped) reads the English one.
                TextAsset file = Resources.Load<TextAsset>("Localization/" + fileName) ?? Resources.Load<TextAsset>("Localization/EN");
                texts = JsonMapper.ToObject<Dictionary<string, string>>(file.text);
                textsFile = fileName;
            }
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
