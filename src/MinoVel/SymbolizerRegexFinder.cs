/*
 * Finds the spans of a string that a set of rules apply to, using regular expressions chosen from
 * a profile and a language filter. ConfigureFromProfile picks rule types from the profile settings
 * and the filter, and stores the JpFwToHf options in a field. It then builds each selected type's
 * compiled patterns through ConfigureRegexRules and appends them to the shared rule list. Search
 * runs every stored pattern over a string and lazily yields one SymbolizerRuleTextMatch per
 * accepted hit, with match and context bounds as inclusive character indexes. ClearRules empties
 * the list and resets the error flag; configuring again without clearing adds to the rules already
 * there.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using JaldeNia.Languages;

namespace MinoVel
{
    class SymbolizerRegexFinder
    {
        /// <summary>
        /// One search pattern plus how to cut a reported span out of its matches. A MatchGroupIndex
        /// of 0 or below means the whole match is reported. ContextStartOffset and ContextEndOffset
        /// shift the match bounds to form the context span. A null Regex marks a pattern that
        /// failed to compile, and Phrase is null for the built-in patterns.
        /// </summary>
        private class RegexRule
        {
            public Regex Regex
            {
                get;
                set;
            }

            public int MatchGroupIndex
            {
                get;
                set;
            }

            public SymbolizerRuleType Rule
            {
                get;
                set;
            }

            public int ContextStartOffset { get; set; }

            public int ContextEndOffset { get; set; }

            public string RegexText { get; set; }

            public int Flags { get; set; }

            public SymbolizerRulePhrase Phrase
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Holds the rules in the order Search runs them. ConfigureFromProfile and AddRegexRule
        /// append to it, and ClearRules replaces it.
        /// </summary>
        private List<RegexRule> _regexRules;

        /// <summary>
        /// Set when AddRegexRule cannot compile a pattern, and reset only by ClearRules.
        /// </summary>
        private bool _regexParsingErrors;

        /// <summary>
        /// Contains options specific to SymbolizerRuleType.JpFwToHf rule (comma-separated list of option names)
        /// and read from current profile. If null, JpFwToHf rule is not active.
        /// </summary>
        private string _ruleOptionsFwToHw;

        public SymbolizerRegexFinder()
        {
            _regexRules = new List<RegexRule>();
        }

        /// <summary>
        /// True once any rule is stored, including rules whose pattern failed to compile.
        /// </summary>
        public bool IsActivated
        {
            get
            {
                return (_regexRules != null && _regexRules.Count > 0);
            }
        }

        /// <summary>
        /// The list is replaced rather than cleared, so a Search enumeration already running keeps
        /// the old list, because foreach reads the field once.
        /// </summary>
        public void ClearRules()
        {
            _regexRules = new List<RegexRule>();
            _regexParsingErrors = false;
        }

        /// <summary>
        /// Selects the rule types to load from the profile and the language filter, then builds
        /// their patterns. A null or empty filter loads nothing. Earlier rules are kept, so call
        /// ClearRules first to avoid duplicate rules.
        /// </summary>
        public void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            // Reset first so that options from an earlier profile never reach
            // ConfigureRegexRules_JpFwToHf.
            _ruleOptionsFwToHw = null;

            bool noLangFilter = (langFilter == null || langFilter.Count == 0);
            List<SymbolizerRuleType> ruleForLoad = new List<SymbolizerRuleType>();

            // built-in regexes - supports certain languages
            if (!noLangFilter)
            {
                // IsLanguageFilterMatch decides whether a filter entry counts as the given
                // language; any one matching entry is enough.
                if (langFilter.FindIndex(s => LanguageHelpers.IsLanguageFilterMatch(s, "ru")) >= 0)
                {
                    if (profile.IsRuleActive(SymbolizerRuleType.RusNbspGlueInitials))
                    {
                        ruleForLoad.Add(SymbolizerRuleType.RusNbspGlueInitials);
                    }
                }
            }

            // special rule - JpFwToHf (full-width to half-width) - configure only if lang filter contains Japanese and the rule options are not empty
            if (!noLangFilter)
            {
                if (langFilter.FindIndex(s => LanguageHelpers.IsLanguageFilterMatch(s, "ja")) >= 0)
                {
                    SymbolizerRuleSettings rjpSettings = profile.GetRuleSettings(SymbolizerRuleType.JpFwToHf);
                    if (rjpSettings != null && rjpSettings.IsActive)
                    {
                        // one or more options of the JpFwToHf rule are active
                        _ruleOptionsFwToHw = rjpSettings.Parameters as string;
                        // If Parameters is not a string, or is whitespace only, the rule is not
                        // loaded, because its pattern is built from these options.
                        if (!string.IsNullOrWhiteSpace(_ruleOptionsFwToHw))
                        {
                            ruleForLoad.Add(SymbolizerRuleType.JpFwToHf);
                        }
                    }
                }
            }

            if (!noLangFilter)
            {
                // special rule GlobalNbspAsThousandSeparator - all languages are supported with a simple filtering by language name list (saved in Parameters) + actual language filter
                SymbolizerRuleSettings gnbspasSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalNbspAsThousandSeparator);
                if (gnbspasSettings != null && gnbspasSettings.IsActive)
                {
                    // Parameters holds a comma-separated list of language codes; any value that is
                    // not a string disables the rule.
                    string csvLangs = gnbspasSettings.Parameters as string;
                    if (csvLangs != null)
                    {
                        // Codes are compared exactly as split, without trimming, using a
                        // case-insensitive ordinal comparison. Empty entries, e.g. the middle one
                        // in "ru,,de", are skipped.
                        string[] langCodes = csvLangs.Split(',');
                        for (int i = 0; i < langCodes.Length; i++)
                        {
                            string lang = langCodes[i];
                            if (!string.IsNullOrEmpty(lang))
                            {
                                if (langFilter.FindIndex(s => string.Equals(s, lang, StringComparison.OrdinalIgnoreCase)) >= 0) // do not use IsLanguageFilterMatch here - only valid languages are used in XML profiles
                                {
                                    ruleForLoad.Add(SymbolizerRuleType.GlobalNbspAsThousandSeparator);
                                    break; // only one rule is needed
                                }
                            }
                        }
                    }
                }
            }

            // load selected rules
            foreach (SymbolizerRuleType rule in ruleForLoad)
            {
                // Loading runs only after all selection is done, so _ruleOptionsFwToHw is already
                // set when the JpFwToHf builder reads it.
                ConfigureRegexRules(rule);
            }
        }

        /// <summary>
        /// Lazily lists the phrase and rule type of each stored rule whose pattern failed to
        /// compile. Only AddRegexRule stores such rules; the built-in patterns are compiled outside
        /// any try block.
        /// </summary>
        public IEnumerable<Tuple<SymbolizerRulePhrase, SymbolizerRuleType>> FailedRegexes
        {
            get
            {
                foreach (RegexRule rule in _regexRules)
                {
                    if (rule.Regex == null)
                    {   // null .Regex property means parsing failed
                        yield return new Tuple<SymbolizerRulePhrase, SymbolizerRuleType>(rule.Phrase, rule.Rule);
                    }
                }
            }
        }

        /// <summary>
        /// Lazily runs every rule over inputText in list order and yields one match per accepted
        /// hit. Because this is an iterator, the null check throws only when enumeration starts,
        /// not at the call itself.
        /// </summary>
        public IEnumerable<SymbolizerRuleTextMatch> Search(string inputText)
        {
            if (inputText == null)
            {
                throw new ArgumentNullException("inputText");
            }

            if (inputText == string.Empty)
            {
                yield break;
            }

            if (_regexRules.Count == 0)
            {
                yield break;
            }

            foreach (RegexRule rule in _regexRules)
            {
                // use Match+NextMatch rather than Matches method because it is faster
                Match match = rule.Regex.Match(inputText);
                while (match.Success)
                {
                    bool result = true;

                    // Initials already joined by exactly one no-break space after each dot are
                    // skipped, so only spans that still need a change are reported.
                    if (rule.Rule == SymbolizerRuleType.RusNbspGlueInitials && ContainsSingleNbspsAfterDot(match.Value))
                    {
                        result = false;
                    }

                    if (result)
                    {

                        int mStart, mEnd;
                        string mText;
                        // Reports the whole match. For example, "А. Б. Иванов" at index 0 gives
                        // mStart 0, mEnd 11 and the full text.
                        if (rule.MatchGroupIndex <= 0)
                        {
                            mStart = match.Index;
                            mEnd = match.Index + match.Length - 1;
                            mText = match.Value;
                        }
                        else
                        {
                            // Reports only the chosen group. For the thousand-separator rule on
                            // "12 345", the whole match is "12 " at index 0 and group 1 is the
                            // space at index 2, so mStart and mEnd are both 2.
                            mStart = match.Groups[rule.MatchGroupIndex].Index;
                            mEnd = mStart + match.Groups[rule.MatchGroupIndex].Length - 1;
                            mText = match.Groups[rule.MatchGroupIndex].Value;
                        }

                        // Context bounds are inclusive. In the "12 345" case, offsets -1 and +1
                        // give the range 1..3 and the context text "2 3".
                        int cStart = mStart + rule.ContextStartOffset;
                        int cEnd = mEnd + rule.ContextEndOffset;

                        SymbolizerRuleTextMatch resultMatch = new SymbolizerRuleTextMatch(mStart, mEnd, mText, cStart, cEnd, inputText.Substring(cStart, cEnd - cStart + 1), rule.Rule, rule.Phrase);
                        yield return resultMatch;
                    }

                    // NextMatch continues after the current match, so the hits of a single rule
                    // never overlap each other.
                    match = match.NextMatch();
                }
            }

            yield break;
        }

        private bool ContainsSingleNbspsAfterDot(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            for (int dotIdx = text.IndexOf('.', 0); dotIdx >= 0 && dotIdx < text.Length - 1; dotIdx = text.IndexOf('.', dotIdx + 1))
            {
                if (text[dotIdx + 1] != 160)
                {
                    return false;
                }

                if (text.Length > dotIdx+2 && char.IsWhiteSpace(text[dotIdx+2]) )
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the patterns for one rule type and appends them. A type with no builder here, or
        /// a builder that returns null, adds nothing.
        /// </summary>
        private void ConfigureRegexRules(SymbolizerRuleType ruleType)
        {
            List<RegexRule> regexList = null;

            switch (ruleType)
            {
                case SymbolizerRuleType.RusNbspGlueInitials:
                    regexList = ConfigureRegexRules_RusNbspGlueInitials();
                    break;

                case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                    regexList = ConfigureRegexRules_GlobalNbspAsThousandSeparator();
                    break;

                case SymbolizerRuleType.JpFwToHf:
                    regexList = ConfigureRegexRules_JpFwToHf();
                    break;
            }

            if (regexList != null)
            {
                _regexRules.AddRange(regexList);
            }
        }

        /// <summary>
        /// Builds one pattern: a word boundary, then one or two capital initials, each followed by
        /// a dot and up to two of the listed space characters, then a capitalised word of at least
        /// three letters.
        /// </summary>
        private List<RegexRule> ConfigureRegexRules_RusNbspGlueInitials()
        {
            List<RegexRule> rv = new List<RegexRule>();

            // let us be generous and also allow 1 or 2 normal and/or thin spaces; 2 is the max simply because that's the nuber of nbsps we will add
            string inToken = @"[\p{Lu}\p{Lt}]\.[\u0020" +
                            @"\u00A0\u1680\u2000\u2001\u2002\u2003\u2004\u2005\u2006\u2007\u2008\u2009\u200A\u202F\u205F\u3000]{0,2}";

            string rx = @"\b" + inToken + @"(?:" + inToken + @")?[\p{Lu}\p{Lt}]\p{Ll}{2,}";

            RegexRule rr = new RegexRule()
                    {
                        Rule = SymbolizerRuleType.RusNbspGlueInitials,
                        Regex = new Regex(rx, RegexOptions.Compiled),
                        ContextStartOffset = 0,
                        ContextEndOffset = 0,
                        RegexText = rx,
                        Phrase = null
                    };

            rv.Add(rr);

            return rv;
        }

        /// <summary>
        /// Matches one to three digits after a word boundary, a currency sign or a letter, then a
        /// plain space followed by exactly three digits and then a non-digit or the end of text.
        /// Because the following digits sit in a lookahead, they are not consumed, so "12 345 678"
        /// yields both spaces. Group 1 is the space, and the context widens it by one character on
        /// each side.
        /// </summary>
        private List<RegexRule> ConfigureRegexRules_GlobalNbspAsThousandSeparator()
        {
            List<RegexRule> rv = new List<RegexRule>();

            // number.space.three digits, not followed by another digit
            string rx =  @"(?:\b|\p{Sc}|\p{L})\d{1,3}(\u0020)(?=\d{3}(\D|$))";
            
            RegexRule rr = new RegexRule()
            {
                Rule = SymbolizerRuleType.GlobalNbspAsThousandSeparator,
                Regex = new Regex(rx, RegexOptions.Compiled),
                ContextStartOffset = -1,
                ContextEndOffset = 1,
                MatchGroupIndex = 1,
                RegexText = rx,
                Phrase = null
            };

            rv.Add(rr);

            return rv;
        }

        /// <summary>
        /// Builds one character-class pattern from the comma-separated options in
        /// _ruleOptionsFwToHw: letters, digits, currency, punct and other, trimmed and compared
        /// case-insensitively. Unknown options are ignored, and null is returned when nothing is
        /// selected.
        /// </summary>
        private List<RegexRule> ConfigureRegexRules_JpFwToHf()
        {
            if (string.IsNullOrWhiteSpace(_ruleOptionsFwToHw))
            {
                return null;
            }

            List<RegexRule> rv = new List<RegexRule>();

            // raw Unicode points (codepoints, not UCS4 values!!!) of substrings from _ruleOptionsFwToHw 
            List<Tuple<char, char>> codePointRanges = new List<Tuple<char, char>>();

            string[] ruleOptions = _ruleOptionsFwToHw.Split(',');
            
            if (ArrayHasOption(ruleOptions, "letters"))
            {
                // A-Za-z
                codePointRanges.Add(new Tuple<char, char>('Ａ', 'Ｚ'));
                codePointRanges.Add(new Tuple<char, char>('ａ', 'ｚ'));
            }

            if (ArrayHasOption(ruleOptions, "digits"))
            {
                // 0-9
                codePointRanges.Add(new Tuple<char, char>('０', '９'));
            }

            if (ArrayHasOption(ruleOptions, "currency"))
            {
                // full-width currency ($ and so on)
                codePointRanges.Add(new Tuple<char, char>('＄', '＄'));
                codePointRanges.Add(new Tuple<char, char>('￥', '￦'));
                codePointRanges.Add(new Tuple<char, char>('￠', '￡'));
            }

            if (ArrayHasOption(ruleOptions, "punct"))
            {
                // full-width exclamation mark and punctuation
                codePointRanges.Add(new Tuple<char, char>('！', '！'));
                codePointRanges.Add(new Tuple<char, char>('，', '，'));
                codePointRanges.Add(new Tuple<char, char>('．', '．'));
                codePointRanges.Add(new Tuple<char, char>('：', '；'));
                codePointRanges.Add(new Tuple<char, char>('？', '？'));
            }

            if (ArrayHasOption(ruleOptions, "other"))
            {
                // other full-width characters
                codePointRanges.Add(new Tuple<char, char>('＂', '＃'));
                codePointRanges.Add(new Tuple<char, char>('％', '＋'));
                codePointRanges.Add(new Tuple<char, char>('－', '－'));
                codePointRanges.Add(new Tuple<char, char>('／', '／'));
                codePointRanges.Add(new Tuple<char, char>('＜', '＞'));
                codePointRanges.Add(new Tuple<char, char>('＠', '＠'));
                codePointRanges.Add(new Tuple<char, char>('［', '｀'));
                codePointRanges.Add(new Tuple<char, char>('｛', '｠'));
                codePointRanges.Add(new Tuple<char, char>('￢', '￤'));
            }

            if (codePointRanges.Count == 0)
            {
                return null;
            }

            // fold ranges to reduce size of regexes

            // sort by lower value
            codePointRanges.Sort( (t1, t2) => t1.Item1.CompareTo(t2.Item1));

            string foldedRanges = string.Empty;

            Tuple<char, char> cpr1 = codePointRanges[0];
            // Merges two ranges only when the next start is exactly one past the previous end. For
            // example, with punct and other both selected, '！' and the range '＂'–'＃' become the
            // single range '！'–'＃'.
            for ( int i = 1; i < codePointRanges.Count; i ++)
            {
                if (cpr1.Item2 != codePointRanges[i].Item1 - 1)
                {
                    foldedRanges += GetCharRangeForRegex(cpr1);
                    cpr1 = codePointRanges[i];
                }
                else
                {
                    cpr1 = new Tuple<char, char>(cpr1.Item1, codePointRanges[i].Item2);
                }
            }
            // The loop writes a range only when a gap follows it, so the last pending range is
            // written here.
            foldedRanges += GetCharRangeForRegex(cpr1);

            // The trailing + makes each match a whole run of the selected characters rather than a
            // single character.
            string rx = string.Format(@"[{0}]+", foldedRanges);

            RegexRule rr = new RegexRule()
            {
                Rule = SymbolizerRuleType.JpFwToHf,
                Regex = new Regex(rx, RegexOptions.Compiled),
                ContextStartOffset = 0,
                ContextEndOffset = 0,
                MatchGroupIndex = 0,
                RegexText = rx,
                Phrase = null
            };

            rv.Add(rr);

            return rv;
        }

        private string GetCharRangeForRegex(Tuple<char, char> codePointRange)
        {
            if (codePointRange == null)
            {
                throw new ArgumentNullException("codePointRange");
            }

            if (codePointRange.Item1 == codePointRange.Item2)
            {
               return string.Format("\\u{0:x4}", (int)codePointRange.Item1);
            }

            return string.Format("\\u{0:x4}-\\u{1:x4}", (int)codePointRange.Item1, (int)codePointRange.Item2);
        }

        /// <summary>
        /// Entries are trimmed before comparison, so " digits" matches "digits"; case is ignored.
        /// </summary>
        private bool ArrayHasOption(string[] array, string option)
        {
            return Array.FindIndex(array, el => string.Equals(el.Trim(), option, StringComparison.OrdinalIgnoreCase)) >= 0;
        }

        /// <summary>
        /// Adds a rule for a user phrase, compiled case-insensitively unless the phrase is
        /// case-sensitive. An invalid pattern makes the Regex constructor throw ArgumentException;
        /// the rule is then stored with a null Regex and the error flag is set, and FailedRegexes
        /// reports it.
        /// </summary>
        private void AddRegexRule(SymbolizerRulePhrase phrase, SymbolizerRuleType ruleType)
        {
            Regex regex = null;

            try
            {
                if (!phrase.CaseSensitive)
                {
                    regex = new Regex(phrase.Text, RegexOptions.Compiled | RegexOptions.IgnoreCase);
                }
                else
                {
                    regex = new Regex(phrase.Text, RegexOptions.Compiled);
                }
            }
            catch (System.ArgumentException)
            {
                _regexParsingErrors = true;
            }

            _regexRules.Add(new RegexRule()
            {
                Regex = regex,
                RegexText = phrase.Text,
                Rule = ruleType,
                Phrase = phrase
            });
        }
    }
}
