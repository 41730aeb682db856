using System.Collections.Generic;
using UnityEngine;

namespace Dordevel
{
    /// <summary>
    /// Texts come from the one English table, whatever language is asked for. A key that is not in
    /// the table comes back as itself.
    /// </summary>
    public static class Localizator
    {
        private static Dictionary<string, string> texts;

        public static string Translate(this string key)
        {
            if (texts == null)
            {
                texts = new Dictionary<string, string>();

                foreach (string line in Resources.Load<LocalizationTable>("Texts/English").Lines)
                {
                    int separator = line.IndexOf('=');
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }

            string text;
            return key != null && texts.TryGetValue(key, out text) ? text : key;
        }

        public static string Translate(string key, SystemLanguage language)
        {
            return Translate(key);
        }

        public static string localized(string key)
        {
            return Translate(key);
        }
    }
}
