using System;

namespace JaldeNia.Languages
{
    internal static class LanguageHelpers
    {
        /// <summary>
        /// The neutral part of a language tag: "fr" for "fr-CA" or "fr_CA", the tag itself when it
        /// has no region.
        /// </summary>
        public static string GetGenericLanguage(string language)
        {
            if (string.IsNullOrEmpty(language))
            {
                return language;
            }
            int index = language.IndexOfAny(new[] { '-', '_' });
            return index > 0 ? language.Substring(0, index) : language;
        }

        /// <summary>
        /// Whether a language of a filter and a language tag name the same language, ignoring
        /// case: equal tags match, and a neutral tag ("en") matches every regional form of it
        /// ("en-GB"); two different regional forms do not match.
        /// </summary>
        public static bool IsLanguageFilterMatch(string filterLanguage, string language)
        {
            if (string.IsNullOrEmpty(filterLanguage) || string.IsNullOrEmpty(language))
            {
                return false;
            }
            if (string.Equals(filterLanguage, language, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            string genericFilter = GetGenericLanguage(filterLanguage);
            string generic = GetGenericLanguage(language);
            bool oneIsNeutral = genericFilter.Length == filterLanguage.Length || generic.Length == language.Length;
            return oneIsNeutral && string.Equals(genericFilter, generic, StringComparison.OrdinalIgnoreCase);
        }
    }
}
