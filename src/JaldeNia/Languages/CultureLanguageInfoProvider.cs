/*
 * Turns the framework's neutral and specific cultures into language records, caches them sorted by
 * name, and answers lookups and searches against that cache. GetAll builds the list on its first
 * call, and GetInfo, FindSingle and FindAll all read through it, so whichever runs first pays for
 * enumerating the cultures. CreateInfo maps one culture to a record, and the private LanguageInfo
 * class holds it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace JaldeNia.Languages
{
    /// <summary>
    /// Language information read from the framework's cultures: each neutral and specific culture
    /// becomes a language whose code is the culture's name ("ru", "fr-CA"), with its English and
    /// native names, ISO codes, number separators and LCID. Quote styles and Office versions are
    /// not part of a culture and stay unset.
    /// </summary>
    internal class CultureLanguageInfoProvider : IExtendedLanguageInfoProvider
    {
        /// <summary>
        /// Null until the first GetAll call, then reused by every query and never rebuilt.
        /// </summary>
        private List<IExtendedLanguageInfo> _languages;

        public IExtendedLanguageInfo GetInfo(string code)
        {
            // A null or empty code returns null without building the list; otherwise the first
            // code equal ignoring case wins, so "FR-ca" finds "fr-CA".
            if (string.IsNullOrEmpty(code)) return null;
            return GetAll().FirstOrDefault(l => string.Equals(l.Code, code, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerable<IExtendedLanguageInfo> GetAll()
        {
            if (_languages == null)
            {
                // The invariant culture has an empty name and is filtered out; sorting by name
                // ignoring case puts "fr" before "fr-CA", which fixes the order FindSingle picks
                // from.
                _languages = CultureInfo.GetCultures(CultureTypes.NeutralCultures | CultureTypes.SpecificCultures)
                    .Where(c => !string.IsNullOrEmpty(c.Name))
                    .OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase)
                    .Select(CreateInfo)
                    .ToList();
            }
            return _languages;
        }

        public IExtendedLanguageInfo FindSingle(string query, bool fuzzySearch, ttExtendedLanguageSearchFields searchedFields)
        {
            // The first match in name order, or null when nothing matches.
            return FindAll(query, fuzzySearch, searchedFields).FirstOrDefault();
        }

        /// <summary>
        /// Languages whose searched fields equal the query, or contain it when fuzzySearch is set;
        /// case is ignored.
        /// </summary>
        public IEnumerable<IExtendedLanguageInfo> FindAll(string query, bool fuzzySearch, ttExtendedLanguageSearchFields searchedFields)
        {
            // An empty query is refused here because IndexOf with an empty string returns 0, which
            // would make a fuzzy search match every language.
            if (string.IsNullOrEmpty(query)) return Enumerable.Empty<IExtendedLanguageInfo>();

            // Null field values never match.
            Func<string, bool> isMatch = value => value != null && (fuzzySearch
                ? value.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0
                : string.Equals(value, query, StringComparison.OrdinalIgnoreCase));
            // The flags are combined with OR, so searching Code and Name for "fr" finds a language
            // by either field; Where is lazy, so the filter runs only when the result is
            // enumerated.
            return GetAll().Where(l =>
                ((searchedFields & ttExtendedLanguageSearchFields.Code) != 0 && isMatch(l.Code)) ||
                ((searchedFields & ttExtendedLanguageSearchFields.Name) != 0 && isMatch(l.Name)) ||
                ((searchedFields & ttExtendedLanguageSearchFields.LocalizedName) != 0 && isMatch(l.LocalizedName)));
        }

        private static IExtendedLanguageInfo CreateInfo(CultureInfo culture)
        {
            // IsoCode21, IsoCode22 and AlternativeThousandSeparator are never set and stay null.
            var info = new LanguageInfo
            {
                Code = culture.Name,
                Name = culture.EnglishName,
                LocalizedName = culture.DisplayName,
                IsGeneric = culture.IsNeutralCulture,
                IsoCode1 = culture.TwoLetterISOLanguageName,
                IsoCode3 = culture.ThreeLetterISOLanguageName,
                MicrosoftLangId = culture.LCID
            };
            // Neutral cultures have no number format of their own.
            if (!culture.IsNeutralCulture)
            {
                info.ThousandSeparator = culture.NumberFormat.NumberGroupSeparator;
                info.DecimalSeparator = culture.NumberFormat.NumberDecimalSeparator;
            }
            return info;
        }

        /// <summary>
        /// A plain settable record with no validation of its own.
        /// </summary>
        private class LanguageInfo : IExtendedLanguageInfo
        {
            public string Code { get; set; }
            public string Name { get; set; }
            public string LocalizedName { get; set; }
            public bool IsGeneric { get; set; }
            public string IsoCode1 { get; set; }
            public string IsoCode21 { get; set; }
            public string IsoCode22 { get; set; }
            public string IsoCode3 { get; set; }
            public string ThousandSeparator { get; set; }
            public string AlternativeThousandSeparator { get; set; }
            public string DecimalSeparator { get; set; }
            public ttQuoteStyle QuoteStyleOuter1 { get; set; }
            public ttQuoteStyle QuoteStyleInner1 { get; set; }
            public ttQuoteStyle QuoteStyleOuter2 { get; set; }
            public ttQuoteStyle QuoteStyleInner2 { get; set; }
            public int MicrosoftLangId { get; set; }
            public int MsoMinVersion { get; set; }
            public int MsoMaxVersion { get; set; }

            public object GetCustomProperty(string name)
            {
                return null;
            }
        }
    }
}
