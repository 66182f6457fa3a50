using System;
using System.Collections.Generic;
using UnityEngine;

namespace Localizations
{
    /// <summary>
    /// Texts by key in English and Russian; the dictionary is handed over by AsyncPrefabs.
    /// </summary>
    public static class Localization
    {
        [Serializable]
        public class StrFormat
        {
            public string en;
            public string ru;
        }

        public static Dictionary<string, StrFormat> LocalizationDict;

        public static string GetString(string key)
        {
            var str = LocalizationDict[key];
            return Application.systemLanguage == SystemLanguage.Russian ? str.ru : str.en;
        }
    }
}
