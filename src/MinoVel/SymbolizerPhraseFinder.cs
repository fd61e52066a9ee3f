namespace MinoVel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text.RegularExpressions;
    using JaldeNia.Globalization.WordBreaker;
    using JaldeNia.Languages;
    using JaldeNia.RegularExpressions;
    using JaldeNia.Strings;

    /// <summary>
    /// The finder works in three stages. Phrases are collected with AddPhrase or
    /// ConfigureFromProfile. CommitPhrases then parses them and builds the anchor dictionaries and
    /// searchers. Search is only usable after that commit.
    /// </summary>
    class SymbolizerPhraseFinder
    {
        /// <summary>
        /// Représente la structure d'un item de phrase dans le dictionnaire.
        /// </summary>
        private class PhraseInfo
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="PhraseInfo"/> class.
            /// </summary>
            public PhraseInfo()
            {
                // Set AnchorWordPartIndex to a negative number when ParseInfo
                // is created so that if something is wrong when we intialize
                // it to 0 we don't get a valid value
                this.AnchorWordPartIndex = -1;
            }

            /// <summary>
            /// Gets or sets la structure de phrase.
            /// </summary>
            /// <value>Structure de phrase.</value>
            public SymbolizerRulePhrase Phrase { get; set; }

            /// <summary>
            /// Gets or sets the type of the rule.
            /// </summary>
            /// <value>
            /// The type of the rule.
            /// </value>
            public SymbolizerRuleType RuleType { get; set; }

            /// <summary>
            /// Stores parts of the phrase that were identified by tokenizing
            /// the phrase into words and spaces.  The parts could additionally
            /// have wildcard components.
            /// </summary>
            public List<ParsedPhrasePart> ParsedParts { get; set; }

            /// <summary>
            /// Gets or sets the index for one of ParsedParts that contains an
            /// anchor word component (have need deal with wildcards so it could
            /// be a combination of text that needs to be matched exactly and
            /// an part that is matched inexactly via a wildcard that we will
            /// check with a regex over the actual input test).  The anchor word
            /// is used to determine if we should even attempt to match this
            /// rule.
            /// </summary>
            public int AnchorWordPartIndex { get; set; }

            /// <summary>
            /// Gets or sets the index for a component of the parsed part for which
            /// the anchor word was assigned.
            /// </summary>
            /// <value>
            /// The component index for ParsedParts[AnchorWordPartIndex].
            /// </value>
            public int AnchorWordWildcardComponentIndex { get; set; }

            /// <summary>
            /// Gets or sets the anchor word start index for
            /// ParsedParts[AnchorWordPartIndex].WildcardComponents[AnchorWordWildcardComponentIndex].
            /// </summary>
            /// <value>
            /// The start index for
            /// ParsedParts[AnchorWordPartIndex].WildcardComponents[AnchorWordWildcardComponentIndex].
            /// </value>
            public int AnchorWordStartIndex { get; set; }

            /// <summary>
            /// Gets or sets AnchorWord, the text of the anchor word.
            /// </summary>
            /// <value>Anchor word.</value>
            public string AnchorWord { get; set; }

            /// <summary>
            /// Gets or sets Type, the type of the anchor word - is it
            /// contains wildcard characters, is the complete phrase?
            /// </summary>
            /// <value>Anchor word type.</value>
            public AnchorWordType Type { get; set; }

            /// <summary>
            /// Stores a list of phrase intefragments combined with the current anchor
            /// word match in order beginning with the anchor word and heading forwards
            /// in the direction to strip from - there must be a strip in this direction
            /// to assign a value to ForwardMatchers, otherwise it is null.
            /// </summary>
            public List<TextMatcher> ForwardMatchers { get; set; }

            /// <summary>
            /// Stores a list of phrase intefragments combined with the current anchor
            /// word match in order ending with the anchor word and heading backwards
            /// in the direction to strip from - there must be a strip in this direction
            /// to assign a value to BackwardMatchers, otherwise it is null.
            /// </summary>
            public List<TextMatcher> BackwardMatchers { get; set; }
        }

        /// <summary>
        /// Represents parts of a phrase consisting of whitespace.
        /// </summary>
        private class ParsedPhrasePart
        {
            /// <summary>
            /// Text is backed by a field so that assigning it recomputes HasWildcards. The two can
            /// never disagree.
            /// </summary>
            private string _text;

            /// <summary>
            /// Gets or sets the original substring index in a string for a word
            /// or a pattern that came from a phrase.
            /// </summary>
            /// <value>The index.</value>
            public int StartIndex { get; set; }

            /// <summary>
            /// Gets or sets the length of a word or a pattern specified in the
            /// text of a phrase
            /// </summary>
            /// <value>The length of the fragment identified by a tokenizer.</value>
            public int Length { get; set; }

            /// <summary>
            /// Gets or sets a the original substring specified in a text of a
            /// phrase that represents a word or a pattern.
            /// </summary>
            /// <value>
            /// The original substring specified in a text of a phrase that
            /// represents a word or a pattern.
            /// </value>
            /// <remarks>
            /// This setter toggles <see cref="ParsedPhrasePart.HasWildcards"/>.
            /// </remarks>
            public string Text
            {
                get
                {
                    return _text;
                }

                set
                {
                    _text = value;
                    this.HasWildcards = TextHasWildcards(value);
                }
            }

            /// <summary>
            /// Gets or sets parsed phrase part text in a normal display form.
            /// </summary>
            /// <value>
            /// The parsed phrase part text in a normal display form.
            /// </value>
            public string NormalizedText { get; set; }

            /// <summary>
            /// Gets or sets a value indicating the type of a phrase part
            /// as output by the initial tokenizer.
            /// </summary>
            /// <value>A value indicating the part type.</value>
            public PartType Type { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the text of a phrase
            /// and the text of a match are to be compared in a case-sensitive
            /// manner.
            /// </summary>
            /// <value>
            /// <c>true</c> if the text comparison is case-sensitive; otherwise,
            /// <c>false</c>.
            /// </value>
            public bool CaseSensitive { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the text of a phrase
            /// part has one or more wildcard characters.
            /// </summary>
            /// <value>
            /// <c>true</c> if the phrase part has at least one wildcard
            /// character; otherwise, <c>false</c>.
            /// </value>
            public bool HasWildcards { get; set; }

            /// <summary>
            /// Gets or sets a list of components returned by parsing a part of
            /// a phrase with the wildcard parser (there are at least as many
            /// components as the count of the wildcard characters in the part).
            /// </summary>
            /// <value>
            /// A list of components returned by parsing a part of
            /// a phrase with the wildcard parser.
            /// </value>
            public List<WildcardComponent> WildcardComponents { get; set; }

            private bool TextHasWildcards(string text)
            {
                if (string.IsNullOrEmpty(text))
                {
                    return false;
                }

                return text.IndexOfAny(WildcardCharacters) >= 0;
            }
        }

        /// <summary>
        /// Represents a single string component of a phrase part that may or
        /// may not contain wildcard characters, as joined by the parser using
        /// a regular expression.
        /// </summary>
        private class WildcardComponent
        {
            /// <summary>
            /// Gets or sets the original substring index in a string for a word
            /// or a pattern that came from a phrase.
            /// </summary>
            /// <value>The index.</value>
            public int Start { get; set; }

            /// <summary>
            /// Gets or sets the length of a word or a pattern specified in the
            /// text of a phrase
            /// </summary>
            /// <value>The length of the fragment identified by a tokenizer.</value>
            public int Length { get; set; }

            /// <summary>
            /// Gets or sets a substring specified in a text of a phrase that
            /// represents a word or a pattern.
            /// </summary>
            /// <value>
            /// The substring specified in a text of a phrase that represents a
            /// word or a pattern.
            /// </value>
            public string Text { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the substring specified
            /// in a text of a phrase that represents a word or a pattern has
            /// one or more wildcard characters.
            /// </summary>
            /// <value>
            /// <c>true</c> if the substring has at least one wildcard
            /// character; otherwise, <c>false</c>.
            /// </value>
            public bool HasWildcards { get; set; }

            /// <summary>
            /// Gets or sets a <see cref="Regex"/> used to match a component of
            /// a phrase against an input text.
            /// </summary>
            /// <value>A <see cref="Regex"/> comparing the phrase component.</value>
            public Regex Regex { get; set; }
        }

        /// <summary>
        /// Represents a subportion of a <see cref="WildcardComponent"/> that does
        /// not include wildcard characters - several variables as well.
        /// </summary>
        private class NonWildcardPortionInfo
        {
            /// <summary>
            /// Gets or sets the text.
            /// </summary>
            /// <value>The text.</value>
            public string Text { get; set; }

            /// <summary>
            /// Gets or sets the index of the original containing wildcard
            /// component.
            /// </summary>
            /// <value>The index of the original containing wildcard component.</value>
            public int ComponentIndex { get; set; }

            /// <summary>
            /// Gets or sets the start index.
            /// </summary>
            /// <value>The start index.</value>
            public int StartIndex { get; set; }
        }

        /// <summary>
        /// Encapsulates information used to match text (that includes a space
        /// that may or may not correspond to a space in source text).
        /// </summary>
        /// <remarks>
        /// This class only consideres space to be the whitespace that needs to
        /// be processed and replaced with a wildcard.
        /// Tabulations are ffrom the <see cref="ParsedPhrasePart"/>s with the
        /// parameter set to <see cref="PartType.Space"/>.
        /// </remarks>
        private class TextMatcher
        {
            /// <summary>
            /// This constructor is private, so every matcher must go through the public constructor
            /// that builds its regex.
            /// </summary>
            private TextMatcher()
            {
                // Just the default constructor.
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="TextMatcher"/> class.
            /// </summary>
            /// <param name="type">The value for the <see cref="TextMatcher.Type"/> property.</param>
            /// <param name="text">The initial value of the <see cref="TextMatcher.Text"/> property.</param>
            /// <param name="caseSensitive">
            /// <c>true</c> to indicate that the text comparison is
            /// case-sensitive; otherwise, <c>false</c>.
            /// </param>
            public TextMatcher(TextMatcherType type, string text, bool caseSensitive)
            {
                this.Type = type;
                this.Text = text;
                this.CaseSensitive = caseSensitive;

                // Only a Wildcard matcher with non-empty text gets a regex. Exact and Space
                // matchers keep Regex null and are compared by text or by character class instead.
                if (type == TextMatcherType.Wildcard && !string.IsNullOrEmpty(text))
                {
                    string pattern = RegexHelpers.Escape(text, false);
                    // Each '*' becomes a run of letters, symbols, numbers, marks or surrogates,
                    // possibly empty. Every other character is escaped and compared literally. The
                    // regex built below is anchored with ^ and $, so the whole candidate word must
                    // fit the pattern.
                    pattern = pattern.Replace(@"\*", @"[\p{L}\p{S}\p{N}\p{M}\p{Cs}]*");
                    RegexOptions options = RegexOptions.Compiled;

                    if (!caseSensitive)
                    {
                        options |= RegexOptions.IgnoreCase;
                    }

                    this.Regex = new Regex(@"^" + pattern + "$", options);
                }
            }

            /// <summary>
            /// Gets a value indicating how this instance is to be used while
            /// attempting to match a phrase up to a specified position (or
            /// matching a phrase exactly, if <see cref="TextMatcher.Type"/>
            /// is <see cref="TextMatcherType.Exact"/>).
            /// </summary>
            /// <value>
            /// A <see cref="TextMatcherType"/> discribing this instance.
            /// </value>
            public TextMatcherType Type { get; private set; }

            /// <summary>
            /// Gets the text to match, exactly as found in a phrase.
            /// </summary>
            /// <value>The text to match.</value>
            public string Text { get; private set; }

            /// <summary>
            /// Gets the regular expression used to identify any substring matching
            /// the wildcard pattern provided.
            /// </summary>
            /// <value>
            /// The regular expression used to identify any substring matching
            /// the wildcard pattern provided.
            /// </value>
            public Regex Regex { get; private set; }

            /// <summary>
            /// Gets value indicating whether the comparison is case-sensitive.
            /// </summary>
            /// <value>
            /// <c>true</c> if the comparison to be performed is case-sensitive;
            /// otherwise, <c>false</c>.
            /// </value>
            public bool CaseSensitive { get; private set; }
        }

        /// <summary>
        /// Describes the pattern in a phrase that was broken into parts.
        /// </summary>
        private enum PartType
        {
            /// <summary>
            /// A part was not evaluated by a tokenizer.
            /// </summary>
            None,

            /// <summary>
            /// The part is a word that might include wildcard characters.
            /// </summary>
            Word,

            /// <summary>
            /// The part is a space (including tabs in the original text).
            /// </summary>
            Space
        }

        /// <summary>
        /// Enumerates states of a <see cref="TextMatcher"/>.
        /// </summary>
        private enum TextMatcherType
        {
            /// <summary>
            /// The text matcher requires a text that exactly matches its
            /// <see cref="TextMatcher.Text"/> property.
            /// </summary>
            Exact,

            /// <summary>
            /// The text matcher requires a text with one or more whitespace
            /// characters.
            /// </summary>
            Space,

            /// <summary>
            /// The text matcher requires a text that matches its
            /// <see cref="TextMatcher.Regex"/> property.
            /// </summary>
            Wildcard
        }

        /// <summary>
        /// Enumerates possible types of anchor words.
        /// </summary>
        private enum AnchorWordType
        {
            /// <summary>
            /// An anchor word is not available, which means the phrase cannot
            /// be used for searching.
            /// </summary>
            Invalid,

            /// <summary>
            /// The phrase has one part that consists of a single non-wildcard
            /// word.
            /// </summary>
            OneWord,

            /// <summary>
            /// The phrase has one part and it contains one or more wildcards
            /// anywhere, but a single word remains if the wildcards are
            /// treated as empty strings.
            /// </summary>
            OneWordWildcard,

            /// <summary>
            /// The phrase has more than one part and all of its parts are not
            /// wildcards.
            /// </summary>
            MultiWord,

            /// <summary>
            /// More than one part of a phrase contains wildcards, which allows
            /// matching multiple text words to a phrase.
            /// </summary>
            MultiWordWildcard
        }

        /// <summary>
        /// Lists available wildcard characters dictionary is capable of
        /// handling.  Currently there is only one available, the asterisk.
        /// </summary>
        public static char[] WildcardCharacters = { '*' };

        private WordBreaker _inputTextWordBreaker;
        private Regex _spaceNormalizationRegex;
        private Regex _wordBreakerRegex;
        private Regex _wildcardComponentParsingRegex;
        private Regex _engDayToMonthCheckRegex;
        private Regex _rusYearAbbrevToDateCheckRegex;
        private Regex _rusYearAbbrevToYearCheckRegex;
        private const int SpaceLimit = 3;
        private const int MinimumGoodAnchorLength = 3;
        private List<PhraseInfo> _caseSensitivePhrases;
        private List<PhraseInfo> _caseInsensitivePhrases;
        private Dictionary<string, List<int>> _caseSensitiveAnchorWords;
        private Dictionary<string, List<int>> _caseInsensitiveAnchorWords;
        private AhoCorasick _caseSensitiveSearcher;
        private AhoCorasick _caseInsensitiveSearcher;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolizerPhraseFinder"/> class.
        /// </summary>
        private SymbolizerPhraseFinder()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolizerPhraseFinder"/> class.
        /// </summary>
        /// <param name="lang">The language tag.</param>
        public SymbolizerPhraseFinder(string lang = "")
        {
            // An empty tag is accepted and means no language-specific word breaking options. Null
            // is rejected.
            if (lang == null)
            {
                throw new ArgumentNullException("lang");
            }

            this.CreateWordBreaker(lang);
            this.CreateAuxiliaryObjects();
        }

        #endregion

        /// <summary>
        /// Gets a value indicating whether this profile contains an enabled
        /// rule.
        /// </summary>
        /// <value>
        /// <c>true</c> if this profile instance has at least one enabled
        /// rule; otherwise, <c>false</c>.
        /// </value>
        public bool IsActivated
        {
            get
            {
                return
                    (_caseSensitivePhrases != null && _caseSensitivePhrases.Count > 0) ||
                    (_caseInsensitivePhrases != null && _caseInsensitivePhrases.Count > 0);
            }
        }

        /// <summary>
        /// Initializes the dictionary with the rules from a specified
        /// <see cref="SymbolizerProfile"/> object.
        /// </summary>
        /// <param name="profile">Symboliser profile.</param>
        /// <param name="langFilter">
        /// Sequence of language tags used to restrict the search set (optional).
        /// </param>
        public void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            // Reconfiguring discards every previous phrase, anchor word and searcher.
            // CommitPhrases must be called again afterwards.
            if (_caseSensitivePhrases != null || _caseInsensitivePhrases != null)
            {
                this.ClearPhrases();
            }

            bool isLanguageFilterEmpty = langFilter == null || langFilter.Count == 0;
            SymbolizerRuleType[] nbspRules =
            {
                SymbolizerRuleType.GlobalNbspsBeforeUom,
                SymbolizerRuleType.GlobalNbspsBeforeTitle,
                SymbolizerRuleType.GlobalNbspsAfterNumberedNoun,
                SymbolizerRuleType.GlobalNbspsAfterPreposition,
                SymbolizerRuleType.GlobalNbspsBeforeParticle,
                SymbolizerRuleType.GlobalNbspsInsidePhrase,
                SymbolizerRuleType.GlobalNbspsReplacePhrase
            };

            // Each rule is added in this fixed order, so phrase indexes in the anchor dictionaries
            // follow rule order, then profile order.
            foreach (SymbolizerRuleType rule in nbspRules)
            {
                SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(rule);

                if (ruleSettings != null && ruleSettings.IsActive)
                {
                    if (ruleSettings.Parameters is List<SymbolizerRulePhrase>)
                    {
                        foreach (SymbolizerRulePhrase phrase in (List<SymbolizerRulePhrase>)ruleSettings.Parameters)
                        {
                            // First skip phrases that do not correspond to language preferences.
                            if (string.IsNullOrEmpty(phrase.Language) ||
                                (!isLanguageFilterEmpty &&
                                langFilter.FindIndex(
                                    lang => LanguageHelpers.IsLanguageFilterMatch(
                                        lang, phrase.Language)) >= 0))
                            {
                                // InsidePhrase has an additional rule that the pattern must have at least one space in it.
                                if (rule != SymbolizerRuleType.GlobalNbspsInsidePhrase || TextHasSpaces(phrase.Text))
                                {
                                    // ReplacePhrase has 'if replace is active' and 'if match is active' both enabled.
                                    // Only add this phrase to the rule if the replacement value specified in it has spaces.
                                    // Other phrases shall be skipped as inactive for this rule.
                                    if (rule != SymbolizerRuleType.GlobalNbspsReplacePhrase ||
                                        TextHasSpaces(phrase.ReplacementText))
                                    {
                                        this.AddPhrase(phrase, rule);
                                    }
                                }
                            }                            
                        }
                    }
                }
            }

            // These rules do not have configurable phrases.  Their behavior is set by code.

            List<SymbolizerRuleType> codedRules = new List<SymbolizerRuleType>();

            // The coded date rules are only enabled when a filter is given. An empty or null
            // filter never adds them.
            if (!isLanguageFilterEmpty)
            {
                if (langFilter.FindIndex(lang => LanguageHelpers.IsLanguageFilterMatch(lang, "en")) >= 0)
                {
                    codedRules.Add(SymbolizerRuleType.EngNbspGlueDayMonth);
                }
            }

            if (!isLanguageFilterEmpty)
            {
                if (langFilter.FindIndex(lang => LanguageHelpers.IsLanguageFilterMatch(lang, "ru")) >= 0)
                {
                    codedRules.Add(SymbolizerRuleType.RusNbspGlueDayMonth);
                    codedRules.Add(SymbolizerRuleType.RusNbspGlueYearAbbrevToDate);
                    codedRules.Add(SymbolizerRuleType.RusNbspGlueYearAbbrevToYear);
                }
            }

            foreach (SymbolizerRuleType rule in codedRules)
            {
                SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(rule);

                if (ruleSettings != null && ruleSettings.IsActive)
                {
                    switch (rule)
                    {
                        case SymbolizerRuleType.EngNbspGlueDayMonth:
                            this.AddPhrasesForRule_EngNbspGlueDayMonth();
                            break;
                        case SymbolizerRuleType.RusNbspGlueDayMonth:
                            this.AddPhrasesForRule_RusNbspGlueDayMonth();
                            break;
                        case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                        case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                            // Both Russian year rules use the same case-sensitive "г." phrase. The
                            // anchor dictionary then lists two indexes under one key, and each
                            // rule applies its own left-context check.
                            this.AddPhrase(
                                new SymbolizerRulePhrase(@"г.", "ru", true),
                                rule);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new phrase to the object to appropriate list of phrases
        /// (in accordance  with the <see cref="T:SymbolizerPhraseFinder.PhraseInfo.Phrase.CaseSensitive"/> setting).
        /// </summary>
        /// <param name="phrase">Phrase to add.</param>
        /// <param name="ruleType">The rule type.</param>
        public void AddPhrase(SymbolizerRulePhrase phrase, SymbolizerRuleType ruleType)
        {
            if (phrase == null)
            {
                throw new ArgumentNullException("phrase");
            }

            // Values outside the enum and Invalid are rejected up front. An Invalid rule would
            // otherwise be parsed into an unusable phrase.
            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType) || ruleType == SymbolizerRuleType.Invalid)
            {
                throw new ArgumentOutOfRangeException("ruleType");
            }

            if (string.IsNullOrEmpty(phrase.Text))
            {
                throw new ArgumentException("Phrase text is empty.", "phrase");
            }

            // Phrases go into two separate lists by case sensitivity. The anchor dictionaries
            // store positions in these lists, so entries must never be removed or reordered after
            // a commit.
            if (phrase.CaseSensitive)
            {
                if (_caseSensitivePhrases == null)
                {
                    _caseSensitivePhrases = new List<PhraseInfo>();
                }

                PhraseInfo item = new PhraseInfo()
                {
                    Phrase = phrase,
                    RuleType = ruleType
                };

                _caseSensitivePhrases.Add(item);
            }
            else
            {
                if (_caseInsensitivePhrases == null)
                {
                    _caseInsensitivePhrases = new List<PhraseInfo>();
                }

                PhraseInfo item = new PhraseInfo()
                {
                    Phrase = phrase,
                    RuleType = ruleType
                };

                _caseInsensitivePhrases.Add(item);
            }
        }

        /// <summary>
        /// Commit the added phrases by starting processing them for the search
        /// routines to be ready to perform their task correctly after calling
        /// this method.  Without calling this method the seach rotuines might
        /// throw null argument exceptions or produce unexpected results.
        /// </summary>
        public void CommitPhrases()
        {
            // The order of these three calls is required. Anchor words exist only after parsing,
            // and the searchers are built from the anchor dictionaries.
            this.ParsePhrases();
            this.CreateAnchorWordDictionaries();
            this.CreateSearchObjects();
        }

        /// <summary>
        /// Clears the imported and parsed phrases.
        /// </summary>
        public void ClearPhrases()
        {
            // The lists and anchor dictionaries are reset together. A stale dictionary index would
            // otherwise point into a new phrase list.
            _caseSensitivePhrases = null;
            _caseInsensitivePhrases = null;
            _caseSensitiveAnchorWords = null;
            _caseInsensitiveAnchorWords = null;
            _caseSensitiveSearcher = null;
            _caseInsensitiveSearcher = null;
        }

        /// <summary>
        /// Finds the phrases from the rules that are present in a provided text.
        /// </summary>
        /// <param name="inputText">Input text.</param>
        /// <returns>A list of rule text ranges.</returns>
        public IEnumerable<SymbolizerRuleTextMatch> Search(string inputText)
        {
            if (inputText == null)
            {
                throw new ArgumentNullException("inputText");
            }

            // An empty input yields nothing instead of throwing.
            if (inputText == string.Empty)
            {
                // Just exit, nothing to match in an empty input, but should
                // not raise an error not to spoil test runs and batch processes.
                yield break;
            }

            // The word breaker result is computed lazily, at most once per call. It is shared by
            // both the case-sensitive and case-insensitive passes and is only computed when some
            // anchor actually matched.
            WordBreakingResult inputTextWords = null;
            CharacterWordBoundaries[] wordBoundaries = null;

            // Case-sensitive matches are yielded before case-insensitive ones. Within each pass
            // the order follows the searcher's hits, not text position, and overlapping matches
            // from different phrases are all returned.
            if (_caseSensitiveSearcher != null && _caseSensitiveAnchorWords != null && _caseSensitivePhrases != null)
            {
                foreach (WordMatch match in _caseSensitiveSearcher.Search(inputText))
                {
                    List<int> indexes;

                    // The searcher reports anchor words. Each anchor may belong to several
                    // phrases, and every one of them is tried at the same position.
                    if (_caseSensitiveAnchorWords.TryGetValue(match.Word, out indexes) && indexes != null)
                    {
                        foreach (int i in indexes)
                        {
                            PhraseInfo phrase = _caseSensitivePhrases[i];
                            NeedleInfo range = this.MatchPhrase(inputText,
                                                                phrase,
                                                                match.Word,
                                                                match.Index,
                                                                StringComparison.Ordinal);

                            if (!range.IsEmpty)
                            {
                                if (inputTextWords == null)
                                {
                                    inputTextWords = _inputTextWordBreaker.Process(inputText);
                                    wordBoundaries = inputTextWords.CharacterWordBoundaries;
                                }

                                int leftContextStart;
                                int rightContextEnd;
                                object contextInfo;

                                // The boundary flags come from the first and last characters of
                                // the candidate range. range is non-empty here, so both indexes
                                // are valid.
                                if (this.CheckMatchBoundaries(inputText,
                                                              range,
                                                              wordBoundaries[range.Start].WordBoundaryBefore,
                                                              wordBoundaries[range.Start + range.Length - 1].WordBoundaryAfter,
                                                              phrase.RuleType,
                                                              out leftContextStart,
                                                              out rightContextEnd,
                                                              out contextInfo))
                                {
                                    // GlobalNbspsReplacePhrase rule should not return a match if the
                                    // replacement value and the found value are the same, to speed up
                                    // processing and let the possible ordinary replacement algorithms
                                    // later to process other rules.
                                    // One of the points here is that this algorithm should only be a preprocessor.
                                    if (phrase.RuleType == SymbolizerRuleType.GlobalNbspsReplacePhrase)
                                    {
                                        // Elevate case sensitivity to this level.
                                        string foundValue = inputText.Substring(range.Start, range.Length);
                                        // Runs of spaces in the replacement are compacted to a
                                        // non-breaking space before the ordinal comparison. Text
                                        // that already reads exactly like the replacement produces
                                        // no match.
                                        string replacementValue = StringHelpers.CompactSpaces(
                                            phrase.Phrase.ReplacementText ?? string.Empty,
                                            "\u00A0");

                                        if (foundValue == replacementValue)
                                        {
                                            continue;
                                        }
                                    }

                                    // The match end and context end are inclusive indexes. The
                                    // substrings below therefore add one to the length.
                                    SymbolizerRuleTextMatch match3 = new SymbolizerRuleTextMatch(
                                        range.Start,
                                        range.Start + range.Length - 1,
                                        inputText.Substring(range.Start, range.Length),
                                        leftContextStart,
                                        rightContextEnd,
                                        inputText.Substring(leftContextStart, rightContextEnd - leftContextStart + 1),
                                        phrase.RuleType,
                                        phrase.Phrase,
                                        contextInfo);

                                    yield return match3;
                                }
                            }
                        }
                    }
                }
            }

            if (_caseInsensitiveSearcher != null && _caseInsensitiveAnchorWords != null && _caseInsensitivePhrases != null)
            {
                foreach (WordMatch match in _caseInsensitiveSearcher.Search(inputText))
                {
                    List<int> indexes;

                    // The dictionary uses OrdinalIgnoreCase, so the hit text finds its anchor in
                    // any letter case.
                    if (_caseInsensitiveAnchorWords.TryGetValue(match.Word, out indexes) && indexes != null)
                    {
                        foreach (int i in indexes)
                        {
                            PhraseInfo phrase = _caseInsensitivePhrases[i];

                            NeedleInfo range = this.MatchPhrase(inputText,
                                                                phrase,
                                                                match.Word,
                                                                match.Index,
                                                                StringComparison.OrdinalIgnoreCase);

                            if (!range.IsEmpty)
                            {
                                if (inputTextWords == null)
                                {
                                    inputTextWords = _inputTextWordBreaker.Process(inputText);
                                    wordBoundaries = inputTextWords.CharacterWordBoundaries;
                                }

                                int leftContextStart;
                                int rightContextEnd;
                                object contextInfo;

                                if (this.CheckMatchBoundaries(inputText,
                                                              range,
                                                              wordBoundaries[range.Start].WordBoundaryBefore,
                                                              wordBoundaries[range.Start + range.Length - 1].WordBoundaryAfter,
                                                              phrase.RuleType,
                                                              out leftContextStart,
                                                              out rightContextEnd,
                                                              out contextInfo))
                                {
                                    // GlobalNbspsReplacePhrase rule should not return a match if the
                                    // replacement value and the found value are the same, to speed up
                                    // processing and let the possible ordinary replacement algorithms
                                    // later to process other rules.
                                    // One of the points here is that this algorithm should only be a preprocessor.
                                    if (phrase.RuleType == SymbolizerRuleType.GlobalNbspsReplacePhrase)
                                    {
                                        // Elevate case sensitivity to this level.
                                        string foundValue = inputText.Substring(range.Start, range.Length);
                                        string replacementValue = StringHelpers.CompactSpaces(
                                            phrase.Phrase.ReplacementText ?? string.Empty,
                                            "\u00A0");

                                        if (foundValue == replacementValue)
                                        {
                                            continue;
                                        }
                                    }

                                    SymbolizerRuleTextMatch match2 = new SymbolizerRuleTextMatch(
                                        range.Start,
                                        range.Start + range.Length - 1,
                                        inputText.Substring(range.Start, range.Length),
                                        leftContextStart,
                                        rightContextEnd,
                                        inputText.Substring(leftContextStart, rightContextEnd - leftContextStart + 1),
                                        phrase.RuleType,
                                        phrase.Phrase,
                                        contextInfo);

                                    yield return match2;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void AddPhrasesForRule_EngNbspGlueDayMonth()
        {
            // Each name and abbreviation is its own case-insensitive phrase. "May" has no separate
            // short form because it is already three letters.
            string[] monthNames =
            {
                "December",
                "January",
                "February",
                "March",
                "April",
                "May",
                "June",
                "July",
                "August",
                "September",
                "October",
                "November",
                "Dec",
                "Jan",
                "Feb",
                "Mar",
                "Apr",
                "Jun",
                "Jul",
                "Aug",
                "Sep",
                "Oct",
                "Nov"
            };

            foreach (string monthName in monthNames)
            {
                this.AddPhrase(new SymbolizerRulePhrase(monthName, "en", false), SymbolizerRuleType.EngNbspGlueDayMonth);
            }
        }

        private void AddPhrasesForRule_RusNbspGlueDayMonth()
        {
            // These are genitive month forms, which is the form that follows a day number.
            string[] monthNames =
            {
                "декабря",
                "января",
                "февраля",
                "марта",
                "апреля",
                "мая",
                "июня",
                "июля",
                "августа",
                "сентября",
                "октября",
                "ноября"
            };

            foreach (string monthName in monthNames)
            {
                this.AddPhrase(new SymbolizerRulePhrase(monthName, "ru", false), SymbolizerRuleType.RusNbspGlueDayMonth);
            }
        }

        /// <summary>
        /// Determines whether the specified input text only has non-breaking
        /// spaces in it.
        /// </summary>
        /// <param name="text">The input text.</param>
        /// <returns>
        /// <c>True</c> if the specified input text has only non-breaking spaces
        /// in it; otherwise, <c>false</c>.
        /// </returns>
        private bool MatchHasNbspsOnly(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                // I know I should just use || operator here to get boolean true
                // in two cases, but I would rather present a visible distinction
                // in processing.
                return true;
            }

            // This returns true when every whitespace character is U+00A0, including text with no
            // whitespace at all.
            return text.ToCharArray().All(
                new Func<char, bool>(c => !char.IsWhiteSpace(c) || c == '\u00A0'));
        }

        /// <summary>
        /// Determines whether the specified text has spaces.
        /// </summary>
        /// <param name="text">The text to analyze.</param>
        /// <returns>
        /// <c>True</c> if text has spaces; otherwise, <c>false</c>.
        /// </returns>
        private bool TextHasSpaces(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }

            // Any whitespace counts, including tabs and non-breaking spaces.
            return text.ToCharArray().Any(new Func<char, bool>(char.IsWhiteSpace));
        }

        /// <summary>
        /// Determines whether the phrase requires non-breaking spaces after it
        /// (that are not optional); given the symbols it ends with.
        /// </summary>
        /// <param name="phrase">The phrase text.</param>
        /// <returns>
        /// <c>True</c> if the specified phrase has to have spaces, non-breaking
        /// or any other, after it; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Rather quick and imperfect, this method only examines the last
        /// character in a phrase, where any single arbitrary decision can be
        /// false.
        /// </remarks>
        private bool IsSpacesAfterPhraseNotOptional(string phrase)
        {
            if (string.IsNullOrEmpty(phrase))
            {
                return false;
            }

            // Only the last character is examined. "Dr." ends in a period and allows a glued
            // following word, while "Mr" ends in a letter and requires a space.
            if (StringHelpers.IsLetterOrNumber(phrase[phrase.Length - 1]))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if a match is valid given a rule type and boundary characters.
        /// </summary>
        /// <param name="inputText">Input text.</param>
        /// <param name="matchInfo">Match information.</param>
        /// <param name="boundaryBefore">Boundary associated with the first character of the match.</param>
        /// <param name="boundaryAfter">Boundary associated with the last character of the match.</param>
        /// <param name="ruleType">Type of the rule.</param>
        /// <param name="leftContextStart">
        /// Index of a character specifying the lower index of the context
        /// including the matching phrase.
        /// </param>
        /// <param name="rightContextEnd">
        /// Index of a character specifying the higher index of the context
        /// including the matching phrase.
        /// </param>
        /// <param name="contextInfo">
        /// Pointer to an arbitrary structure describing the the phrase and its
        /// immediate surroundings (both before and after).
        /// </param>
        /// <returns>
        /// <c>true</c> if the match just found satisfies all extra criteria
        /// needed by the rule associated with it; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This method checks match for compliance with rules that take into
        /// account things like only matching non-breaking spaces if there
        /// is a number after them.  They are supposed only to be returned if
        /// the context (characters before and after the match) fits the rule
        /// criteria.  This method simplifies returning matches, since it is
        /// called from two places in the class, maintainance and debugging.
        /// </remarks>
        private bool CheckMatchBoundaries(
            string inputText,
            NeedleInfo matchInfo,
            WordBoundary boundaryBefore,
            WordBoundary boundaryAfter,
            SymbolizerRuleType ruleType,
            out int leftContextStart,
            out int rightContextEnd,
            out object contextInfo)
        {
            // rightMatchEnd is inclusive: a match at 4 with length 3 ends at 6.
            int rightMatchEnd = matchInfo.Start + matchInfo.Length - 1;
            int inputTextLength = inputText.Length;

            leftContextStart = matchInfo.Start;
            rightContextEnd = rightMatchEnd;
            contextInfo = null;

            // The first switch rejects matches that run into adjacent word text. A main word
            // boundary reported by the word breaker, or the start or end of the text, is accepted
            // without the character heuristic.
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                case SymbolizerRuleType.GlobalNbspsBeforeParticle:  // same boundaries
                    // These two rules get one boundary each, from the match.
                    if (boundaryAfter != WordBoundary.MainFinal &&
                        boundaryAfter != WordBoundary.MainInitial &&
                        rightMatchEnd < inputTextLength - 1 &&
                        !this.IsWordBoundaryAfter(inputText[rightMatchEnd], inputText[rightMatchEnd + 1], ruleType))
                    {
                        return false;
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                case SymbolizerRuleType.GlobalNbspsAfterPreposition:    // same boundaries
                case SymbolizerRuleType.GlobalNbspsBeforeTitle:         // same boundaries
                    // These rules get one boundary each, from the match.
                    if (boundaryBefore != WordBoundary.MainInitial &&
                        boundaryBefore != WordBoundary.MainFinal &&
                        matchInfo.Start > 0 &&
                        !this.IsWordBoundaryBefore(inputText[matchInfo.Start], inputText[matchInfo.Start - 1], ruleType))
                    {
                        return false;
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                case SymbolizerRuleType.EngNbspGlueDayMonth:
                case SymbolizerRuleType.RusNbspGlueDayMonth:
                    // Here we need two boundaries, just from two characters.
                    if (boundaryBefore != WordBoundary.MainInitial &&
                        boundaryBefore != WordBoundary.MainFinal &&
                        matchInfo.Start > 0 &&
                        !this.IsWordBoundaryBefore(inputText[matchInfo.Start], inputText[matchInfo.Start - 1], ruleType))
                    {
                        return false;
                    }

                    if (boundaryAfter != WordBoundary.MainFinal &&
                        boundaryAfter != WordBoundary.MainInitial &&
                        rightMatchEnd < inputTextLength - 1 &&
                        !this.IsWordBoundaryAfter(inputText[rightMatchEnd], inputText[rightMatchEnd + 1], ruleType))
                    {
                        return false;
                    }

                    break;
            }

            // The second switch checks the context each rule requires. It widens leftContextStart
            // or rightContextEnd to cover that context and stores the number of spaces found in
            // contextInfo.
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                    // 1. Search for preceding spaces - disallow phrase after, if there are more than three
                    // spaces in a row or the number of non-breaking spaces is one (given the rule says that NBSPs
                    // are to be inserted after a numeral-UOM pair).
                    int j = matchInfo.Start - 1; // Assume there is at least one space before this match and skip it
                    int processedSpaces = 0; // Count the number of preceding spaces processed
                    int nonBreakingSpacesMet = 0; // Count the number of non-breaking spaces met

                    // Examine space-like characters to the left of the UOM abbreviation
                    // until we meet a letter or a non-space character
                    while (j >= 0 && StringHelpers.IsSpace(inputText[j]) && processedSpaces < SpaceLimit)
                    {
                        processedSpaces++;

                        if (inputText[j] == '\u00A0')
                        {
                            nonBreakingSpacesMet++;
                        }

                        j--;
                    }

                    if (j < 0)
                    {
                        // We have encountered an impossible situation: the first character in the
                        // input text is an abbreviation of a unit of measurment.
                        return false;
                    }

                    if (processedSpaces == 1 && nonBreakingSpacesMet == 1)
                    {
                        // We have a non-breaking space between the number
                        // and the unit of measurement, which means we
                        // do not need to change anything.
                        return false;
                    }

                    // 2. Search for the number it the preceding space-like characters are valid
                    if (StringHelpers.IsNumber(inputText[j]))
                    {
                        // A unit glued to its number ("10kg") is accepted only when the digit run
                        // is not preceded by a letter. "A10kg" is therefore skipped.
                        if (processedSpaces == 0)
                        {
                            // Additional check: left context has exactly what the rule requires.
                            if (!this.CheckLeftContextForRule_UnitOfMeasurement(inputText, j))
                            {
                                return false;
                            }
                        }

                        leftContextStart = j;
                        // contextInfo carries the count of spaces between the number and the unit,
                        // here 0 to 3.
                        contextInfo = processedSpaces;

                        return true;
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                    // Right context matters for this rule.
                    int j2 = rightMatchEnd + 1;  // Assume there is at least one space after this match and skip it
                    string matchText = inputText.Substring(matchInfo.Start, matchInfo.Length);
                    int processedSpaces2 = 0;
                    int nonBreakingSpacesMet2 = 0;

                    // Examine space-like characters to the right of the title
                    // until we meet a letter or a non-space character
                    while (j2 < inputTextLength - 1 && StringHelpers.IsSpace(inputText[j2]) && processedSpaces2 < (SpaceLimit + 1))
                    {
                        processedSpaces2++;

                        if (inputText[j2] == '\u00A0')
                        {
                            nonBreakingSpacesMet2++;
                        }

                        j2++;
                    }

                    if (processedSpaces2 == 0)
                    {
                        // With no space after the title, the match stays only if a quotation mark
                        // follows or the title ends in a non-alphanumeric character.
                        if (!(j2 < inputTextLength - 1 && StringHelpers.IsQuotationMark(inputText[j2])))
                        {
                            if (this.IsSpacesAfterPhraseNotOptional(matchText))
                            {
                                return false;
                            }
                        }
                    }
                    else if (processedSpaces2 > SpaceLimit)
                    {
                        return false;
                    }

                    if (processedSpaces2 == 1 && nonBreakingSpacesMet2 == 1)
                    {
                        // We have a non-breaking space between two words,
                        // which means we do not need to change anything.
                        return false;
                    }

                    // Skip the quotation mark if it is found.
                    if (j2 < inputTextLength - 1 && StringHelpers.IsQuotationMark(inputText[j2]))
                    {
                        // After an opening guillemet or single angle quote, one space is skipped
                        // before the capital letter is checked.
                        if ((inputText[j2] == '«' || inputText[j2] == '‹') && StringHelpers.IsSpace(inputText[j2 + 1]))
                        { // Do not allow space after опening guillemets and single angle quotes.
                            j2++;
                        }

                        j2++;
                    }

                    // Check for the capital letter at index j2, skipping the quotation mark
                    // if any.
                    if (j2 <= inputTextLength - 1)
                    {
                        UnicodeCategory letterCategory = char.GetUnicodeCategory(inputText[j2]);

                        // OtherLetter is accepted because scripts without letter case have no
                        // uppercase form.
                        if (letterCategory == UnicodeCategory.UppercaseLetter ||
                            letterCategory == UnicodeCategory.TitlecaseLetter ||
                            letterCategory == UnicodeCategory.OtherLetter)
                        {
                            rightContextEnd = j2;
                            contextInfo = processedSpaces2;

                            return true;
                        }
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                    // Right context matters for this rule.
                    int j3 = rightMatchEnd + 1;  // Assume there is at least one space after this match and skip it
                    string matchText2 = inputText.Substring(matchInfo.Start, matchInfo.Length);
                    int processedSpaces3 = 0;
                    int nonBreakingSpacesMet3 = 0;

                    // Examine space-like characters to the right of the noun
                    // until we meet a letter or a non-space character
                    while (j3 < inputTextLength - 1 && StringHelpers.IsSpace(inputText[j3]) && processedSpaces3 < (SpaceLimit + 1))
                    {
                        processedSpaces3++;

                        if (inputText[j3] == '\u00A0')
                        {
                            nonBreakingSpacesMet3++;
                        }

                        j3++;
                    }

                    if (processedSpaces3 == 0)
                    {
                        // A noun ending in a letter or digit with no following space is part of a
                        // longer token, so it is rejected.
                        if (this.IsSpacesAfterPhraseNotOptional(matchText2))
                        {
                            return false;
                        }
                    }
                    else if (processedSpaces3 > SpaceLimit)
                    {
                        return false;
                    }

                    if (processedSpaces3 == 1 && nonBreakingSpacesMet3 == 1)
                    {
                        // We have a non-breaking space between two words,
                        // which means we do not need to change anything.
                        return false;
                    }

                    // Check for the number
                    if (j3 <= inputTextLength - 1 && StringHelpers.IsNumber(inputText[j3]))
                    {
                        rightContextEnd = j3;
                        contextInfo = processedSpaces3;

                        return true;
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                    // Right context matters for this rule.
                    int j4 = rightMatchEnd + 1;  // Assume there is at least one space after this match and skip it
                    int processedSpaces4 = 0;
                    int nonBreakingSpacesMet4 = 0;

                    // Examine space-like characters to the right of the preposition
                    // until we meet a letter or a non-space character
                    while (j4 < inputTextLength - 1 && StringHelpers.IsSpace(inputText[j4]) && processedSpaces4 < (SpaceLimit + 1))
                    {
                        processedSpaces4++;

                        if (inputText[j4] == '\u00A0')
                        {
                            nonBreakingSpacesMet4++;
                        }

                        j4++;
                    }

                    // A preposition always needs one to three spaces after it, and the next word
                    // must start with a letter or digit.
                    if (processedSpaces4 == 0 || processedSpaces4 > SpaceLimit)
                    {
                        return false;
                    }

                    if (processedSpaces4 == 1 && nonBreakingSpacesMet4 == 1)
                    {
                        // We have a non-breaking space between a preposition
                        // and a word, wich means we do not need to change anything.
                        return false;
                    }

                    // Check for the letter.
                    if (j4 <= inputTextLength - 1 && StringHelpers.IsLetterOrNumber(inputText[j4]))
                    {
                        rightContextEnd = j4;
                        contextInfo = processedSpaces4;

                        return true;
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                    // This rule checks the left context and only accepts things preceded by word, numeral or symbols
                    // (same as preposition, but the NBSP goes before part of the match.
                    int j5 = matchInfo.Start - 1; // Assume there is at least one space before this match and skip it
                    int processedSpaces5 = 0; // Count the number of preceding spaces processed
                    int nonBreakingSpacesMet5 = 0; // Count the number of non-breaking spaces met

                    // Examine space-like characters to the left of the word.
                    while (j5 >= 0 && StringHelpers.IsSpace(inputText[j5]) && processedSpaces5 < (SpaceLimit + 1))
                    {
                        processedSpaces5++;

                        if (inputText[j5] == '\u00A0')
                        {
                            nonBreakingSpacesMet5++;
                        }

                        j5--;
                    }

                    // The particle needs one to three spaces before it, preceded by a letter or
                    // digit.
                    if (processedSpaces5 == 0 || processedSpaces5 > SpaceLimit)
                    {
                        // We have an impossible situation if processedSpaces == 0,
                        // since ot means that the match should have been preceded by
                        // a whitespace character.
                        // 
                        // For other occasions the text does not match the criteria
                        // specified in the method although they are less significatn.
                        return false;
                    }

                    if (processedSpaces5 == 1 && nonBreakingSpacesMet5 == 1)
                    {
                        // We have a non-breaking space between words,
                        // which means we do not need to change anything.
                        return false;
                    }

                    // Find characters.
                    if (j5 >= 0 && StringHelpers.IsLetterOrNumber(inputText[j5]))
                    {
                        leftContextStart = j5;
                        contextInfo = processedSpaces5;

                        return true;
                    }

                    break;

                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                    // This rule returns text as valid as long as there are spaces in it.
                    // Phrase data rejects empty texts and texts without spaces.
                    // The only sort-of-a-catch here is that the match must not consist
                    // of non-breaking spaces only.
                    if (this.MatchHasNbspsOnly(inputText.Substring(matchInfo.Start, matchInfo.Length)))
                    {
                        // We don't want a match here.
                        return false;
                    }

                    // Otherwise, return the perfect match.
                    return true;

                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    // No checks at all, for an unconditional replacement requires
                    // no start or ending patterns.
                    return true;

                case SymbolizerRuleType.EngNbspGlueDayMonth:
                    // Check the left context and if it provides, what we need, return found match;
                    // otherwise check the right context and if it matches, return found match.
                    int adjustedLeftContextStart;
                    int precedingSpaceCount;
                    int precedingNbspCount;

                    // The left context is tried first ("21st May"). The right context ("May 21")
                    // is used only when the left one fails.
                    if (this.CheckLeftContextForRule_EngNbspGlueDayMonth(
                        inputText,
                        matchInfo.Start,
                        out adjustedLeftContextStart,
                        out precedingSpaceCount,
                        out precedingNbspCount))
                    {
                        // A single existing non-breaking space means the pair is already glued, so
                        // the match is dropped instead of trying the right side.
                        if (precedingSpaceCount == 1 && precedingNbspCount == 1)
                        {
                            // We have a non-breaking space between the day
                            // and the month, which means we do not need to change anything.
                            return false;
                        }

                        leftContextStart = adjustedLeftContextStart;

                        // Item2 tells the caller which side the day was on: false means left, true
                        // means right.
                        contextInfo = new Tuple<int, bool>(precedingSpaceCount, false);

                        return true;
                    }
                    else
                    {
                        int k = rightMatchEnd + 1;  // Assume there is at least one space after this match and skip it
                        int followingSpaces = 0;
                        int followingNbsps = 0;

                        // Examine space-like characters to the right of the month
                        // until we meet a character that will indicate the return of a match
                        while (k < inputTextLength - 1 && StringHelpers.IsSpace(inputText[k]) && followingSpaces < (SpaceLimit + 1))
                        {
                            followingSpaces++;

                            if (inputText[k] == '\u00A0')
                            {
                                followingNbsps++;
                            }

                            k++;
                        }

                        if (followingSpaces == 0 || followingSpaces > SpaceLimit)
                        {
                            return false;
                        }

                        if (followingSpaces == 1 && followingNbsps == 1)
                        {
                            // We have a non-breaking space between the day
                            // and the month, which means we do not need to change anything.
                            return false;
                        }

                        // Check for the digits - they must contain a number.
                        int processedDigits = 0;

                        // Day numbers have one or two digits. A third digit stops the loop, and
                        // the boundary check below then rejects the match, because a digit is not
                        // a word boundary character.
                        while (k <= inputTextLength - 1 &&
                            char.IsDigit(inputText[k]) &&
                            processedDigits < 2) // Day numbers are of 1 to 2 digits long.
                        {
                            processedDigits++;
                            k++;
                        }

                        if (processedDigits < 1)
                        {
                            return false;
                        }
                        else if (k <= inputTextLength - 1 && !this.IsWordBoundaryCharForDigit(inputText[k]))
                        {
                            return false;
                        }

                        rightContextEnd = k - 1;
                        contextInfo = new Tuple<int, bool>(followingSpaces, true);

                        return true;
                    }

                case SymbolizerRuleType.RusNbspGlueDayMonth:
                    // Check the left context and if it provides, what we need, return found match.
                    int k2 = matchInfo.Start - 1;  // Assume there is at least one space before this match and skip it
                    int processedSpaces6 = 0;
                    int nonBreakingSpacesMet6 = 0;

                    // Examine space-like characters to the left of the month
                    // until we meet a character that will indicate the return of a match
                    while (k2 >= 0 && StringHelpers.IsSpace(inputText[k2]) && processedSpaces6 < (SpaceLimit + 1))
                    {
                        processedSpaces6++;

                        if (inputText[k2] == '\u00A0')
                        {
                            nonBreakingSpacesMet6++;
                        }

                        k2--;
                    }

                    if (processedSpaces6 == 0 || processedSpaces6 > SpaceLimit)
                    {
                        return false;
                    }

                    if (processedSpaces6 == 1 && nonBreakingSpacesMet6 == 1)
                    {
                        // We have a non-breaking space between the day
                        // and the month, which means we do not need to change anything.
                        return false;
                    }

                    // Check for the digits - they must contain a number.
                    int processedDigits2 = 0;

                    // The scan runs leftward over at most two digits. As in the English rule, a
                    // third digit fails the boundary check below.
                    while (k2 >= 0 &&
                        char.IsDigit(inputText[k2]) &&
                        processedDigits2 < 2) // Day numbers are of 1 to 2 digits long.
                    {
                        processedDigits2++;
                        k2--;
                    }

                    if (processedDigits2 < 1)
                    {
                        return false;
                    }
                    else if (k2 >= 0 && !this.IsWordBoundaryCharForDigit(inputText[k2]))
                    {
                        return false;
                    }

                    // k2 stopped one position before the first digit of the day.
                    leftContextStart = k2 + 1;
                    contextInfo = processedSpaces6;

                    return true;

                case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                    // Check the left context and if it provides, what we need, return found match
                    int k3 = matchInfo.Start - 1;  // Assume there is at least one space before this match and skip it
                    int processedSpaces7 = 0;
                    int nonBreakingSpacesMet7 = 0;

                    // Examine space-like characters to the left of the abbreviation
                    // until we meet a character that will indicate the return of a match
                    while (k3 >= 0 && StringHelpers.IsSpace(inputText[k3]) && processedSpaces7 < (SpaceLimit + 1))
                    {
                        processedSpaces7++;

                        if (inputText[k3] == '\u00A0')
                        {
                            nonBreakingSpacesMet7++;
                        }

                        k3--;
                    }

                    // Zero spaces are allowed here, so "2020г." still matches.
                    if (processedSpaces7 > SpaceLimit)
                    {
                        return false;
                    }

                    if (processedSpaces7 == 1 && nonBreakingSpacesMet7 == 1)
                    {
                        // We have a non-breaking space between the date
                        // and the abbreviation, which means we do not need to change anything.
                        return false;
                    }

                    // The date pattern dd.mm.yyyy is exactly ten characters long, and k3 is its
                    // last character. The window therefore starts one character earlier, so that
                    // \b in the regex can see what precedes the date. For example, with k3 = 15
                    // the window covers indices 5 to 15 (11 chars). With k3 = 9 the lookback would
                    // be -1, so the window is clamped to start at 0 and the date must begin the
                    // text.
                    int lookbackIndex = k3 - 10;

                    if (lookbackIndex == -1)
                    {
                        // Only check to the beginning of the text if the lookback index turns
                        // out to be exactly -1
                        lookbackIndex = 0;
                    }
                    else if (lookbackIndex < 0)
                    {
                        return false;
                    }

                    string medianString = inputText.Substring(lookbackIndex, k3 - lookbackIndex + 1);

                    // The regexes are created lazily on first use and then reused.
                    this.CreateRegexForRule_RusNbspGlueYearAbbrevToDate();

                    if (_rusYearAbbrevToDateCheckRegex.IsMatch(medianString))
                    {
                        // This is the first character of the ten-character date. For example, k3 =
                        // 15 gives leftContextStart = 6.
                        leftContextStart = k3 - 9;
                        contextInfo = processedSpaces7;

                        return true;
                    }

                    break;

                case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                    // Check the left context and if it provides, what we need, return found match
                    int k4 = matchInfo.Start - 1;  // Assume there is at least one space before this match and skip it
                    int processedSpaces8 = 0;
                    int nonBreakingSpacesMet8 = 0;

                    // Examine space-like characters to the left of the abbreviation
                    // until we meet a character that will indicate the return of a match
                    while (k4 >= 0 && StringHelpers.IsSpace(inputText[k4]) && processedSpaces8 < (SpaceLimit + 1))
                    {
                        processedSpaces8++;

                        if (inputText[k4] == '\u00A0')
                        {
                            nonBreakingSpacesMet8++;
                        }

                        k4--;
                    }

                    if (processedSpaces8 > SpaceLimit)
                    {
                        return false;
                    }

                    if (processedSpaces8 == 1 && nonBreakingSpacesMet8 == 1)
                    {
                        // We have a non-breaking space between the year
                        // and the abbreviation, which means we do not need to change anything.
                        return false;
                    }

                    // The year is four digits ending at k4. The window reaches two extra
                    // characters back so the (?<!\d\.) lookbehind can reject a year that ends a
                    // dotted date. For example, with k4 = 10 the window covers indices 5 to 10. A
                    // lookback of -1 or -2 means the year sits at or near the text start, so the
                    // window is clamped to 0. Anything lower means fewer than four characters
                    // exist before the abbreviation.
                    int lookbackIndex2 = k4 - 5;

                    if (lookbackIndex2 == (-1 - 1) || lookbackIndex2 == -1)
                    {
                        // Only check to the beginning of the text if the lookback index turns
                        // out to be -1 or -2.
                        lookbackIndex2 = 0;
                    }
                    else if (lookbackIndex2 < 0)
                    {
                        return false;
                    }

                    string medianString2 = inputText.Substring(lookbackIndex2, k4 - lookbackIndex2 + 1);
                    this.CreateRegexForRule_RusNbspGlueYearAbbrevToYear();

                    if (_rusYearAbbrevToYearCheckRegex.IsMatch(medianString2))
                    {
                        // This is the first digit of the four-digit year. For example, k4 = 10
                        // gives leftContextStart = 7.
                        leftContextStart = k4 - 3;
                        contextInfo = processedSpaces8;

                        return true;
                    }

                    break;
            }

            return false;
        }

        /// <summary>
        /// Checks the left context of a unit of measurement to ensure the match
        /// does not need to be extended.
        /// </summary>
        /// <param name="inputText">The input text.</param>
        /// <param name="firstPrecedingDigitIndex">
        /// The index of the index of the first non-space character preceding
        /// the unit of measurement abbreviation found.
        /// </param>
        /// <returns>
        /// <c>true</c> if the context does not have any letters between
        /// <paramref name="firstPrecedingDigitIndex"/> and the first occurence
        /// of a space-like character; otherwise, <c>false</c>.
        /// </returns>
        private bool CheckLeftContextForRule_UnitOfMeasurement(string inputText, int firstPrecedingDigitIndex)
        {
            int i = firstPrecedingDigitIndex - 1;

            // This walks back over the rest of the digit run, then tests the character before it.
            while (i >= 0 && StringHelpers.IsNumber(inputText[i]))
            {
                i--;
            }

            if (i >= 0 && StringHelpers.IsLetter(inputText[i]))
            {
                return false;
            }

            return true;
        }

        private bool CheckLeftContextForRule_EngNbspGlueDayMonth(
            string inputText,
            int matchStartIndex,
            out int leftContextStart,
            out int precedingSpaceCount,
            out int precedingNbspCount)
        {
            leftContextStart = matchStartIndex;
            precedingSpaceCount = 0;
            precedingNbspCount = 0;

            int localIndex = matchStartIndex - 1;
            int processedSpaces = 0;
            int nonBreakingSpacesMet = 0;

            // Examine space-like characters to the left of the month
            // until we meet a character that will indicate the return of a match
            while (localIndex >= 0 && StringHelpers.IsSpace(inputText[localIndex]) && processedSpaces < (SpaceLimit + 1))
            {
                processedSpaces++;

                if (inputText[localIndex] == '\u00A0')
                {
                    nonBreakingSpacesMet++;
                }

                localIndex--;
            }

            if (processedSpaces == 0 || processedSpaces > SpaceLimit)
            {
                return false;
            }

            string preceding = string.Empty;
            int processedLetters = 0;

            // The loop collects at most four letters or digits before the month, which is enough
            // for "21st". The length check below reuses MinimumGoodAnchorLength (3) as the
            // minimum, so "1st" is the shortest accepted day.
            while (localIndex >= 0 &&  // A global condition
                char.IsLetterOrDigit(inputText[localIndex]) &&
                processedLetters < (MinimumGoodAnchorLength + 1))
            {
                preceding = inputText[localIndex] + preceding;

                processedLetters++;
                localIndex--;
            }

            if (processedLetters < MinimumGoodAnchorLength)
            {
                return false;
            }
            else if (localIndex >= 0 && !IsWordBoundaryCharForDigit(inputText[localIndex]))
            {
                return false;
            }

            // Now a pure day-month match shall appear.
            this.CreateRegexForRule_EngNbspGlueDayMonth();

            if (_engDayToMonthCheckRegex.IsMatch(preceding))
            {
                leftContextStart = localIndex + 1;
                precedingSpaceCount = processedSpaces;
                precedingNbspCount = nonBreakingSpacesMet;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified character is a boundary character
        /// for a digital sequence that can include a letter.
        /// </summary>
        /// <param name="symbol">The character to check.</param>
        /// <returns>
        /// <c>True</c> if the character is the same for a digital sequence of
        /// form "10 eggs" or "November 10", where the day is already followed
        /// by a non-breaking space, and the month is ready for the right match;
        /// otherwise, <c>false</c>.
        /// </returns>
        private bool IsWordBoundaryCharForDigit(char symbol)
        {
            // A boundary is anything that is not a letter, digit, symbol or mark, such as spaces,
            // punctuation and control characters.
            switch (char.GetUnicodeCategory(symbol))
            {
                case UnicodeCategory.LowercaseLetter:
                case UnicodeCategory.UppercaseLetter:
                case UnicodeCategory.TitlecaseLetter:
                case UnicodeCategory.OtherLetter:
                case UnicodeCategory.ModifierLetter:
                case UnicodeCategory.Surrogate:
                case UnicodeCategory.DecimalDigitNumber:
                case UnicodeCategory.LetterNumber:
                case UnicodeCategory.OtherNumber:
                case UnicodeCategory.CurrencySymbol:
                case UnicodeCategory.MathSymbol:
                case UnicodeCategory.OtherSymbol:
                case UnicodeCategory.ModifierSymbol:
                case UnicodeCategory.EnclosingMark:
                case UnicodeCategory.NonSpacingMark:
                case UnicodeCategory.SpacingCombiningMark:
                    return false;

                default:
                    return true;
            }
        }

        /// <summary>
        /// Determines whether the specified text match has a boundary after it.
        /// </summary>
        /// <param name="thisChar">
        /// The character that is at the last position of the match.
        /// </param>
        /// <param name="nextChar">
        /// The character that goes after the matched position in the input
        /// text.
        /// </param>
        /// <param name="ruleType">The rule that is being used to verify if
        /// there is a word boundary found for a match just found.</param>
        /// <returns>
        /// <c>True</c> if text has a boundary after the matched positions;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This method is a heuristic measure to prevent false matching of
        /// text due to the inability to change the rules that govern the
        /// WordBreaker object requests and its set up.  Arguments in this class
        /// that texts with at least two breaking spaces between text that
        /// otherwise could be required to be glued.
        /// </remarks>
        private bool IsWordBoundaryAfter(char thisChar, char nextChar, SymbolizerRuleType ruleType)
        {
            // A next character that is whitespace, a dash, a bracket or a quote ends the word. A
            // match ending in '.' is treated as ending a word even when text follows directly.
            if (char.IsWhiteSpace(nextChar))
            {
                return true;
            }

            switch (char.GetUnicodeCategory(nextChar))
            {
                case UnicodeCategory.LineSeparator:
                case UnicodeCategory.ParagraphSeparator:
                case UnicodeCategory.DashPunctuation:
                case UnicodeCategory.OpenPunctuation:
                case UnicodeCategory.ClosePunctuation:
                case UnicodeCategory.InitialQuotePunctuation:
                case UnicodeCategory.FinalQuotePunctuation:
                    return true;
            }

            if (thisChar == '.')
            {
                // Not sure about this, since some undiscovered rules might
                // only apply to texts after a period ('v. dispiton')
                return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified text match has a boundary before
        /// it.
        /// </summary>
        /// <param name="thisChar">
        /// The character that is at the first position of the match.
        /// </param>
        /// <param name="prevChar">
        /// The character that goes before the position in the input text.
        /// </param>
        /// <param name="ruleType">The rule that is being used to verify if
        /// there is a word boundary found for a match just found.</param>
        /// <returns>
        /// <c>True</c> if text has a boundary before the matched positions;
        /// otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// This method is a heuristic measure to prevent false matching of
        /// text due to the inability to change the rules that govern the
        /// WordBreaker object requests and its set up.  Arguments in this class
        /// that texts with at least two breaking spaces between text that
        /// otherwise could be required to be glued.
        /// </remarks>
        private bool IsWordBoundaryBefore(char thisChar, char prevChar, SymbolizerRuleType ruleType)
        {
            // This mirrors IsWordBoundaryAfter, without the period exception.
            if (char.IsWhiteSpace(prevChar))
            {
                return true;
            }

            switch (char.GetUnicodeCategory(prevChar))
            {
                case UnicodeCategory.LineSeparator:
                case UnicodeCategory.ParagraphSeparator:
                case UnicodeCategory.DashPunctuation:
                case UnicodeCategory.OpenPunctuation:
                case UnicodeCategory.ClosePunctuation:
                case UnicodeCategory.InitialQuotePunctuation:
                case UnicodeCategory.FinalQuotePunctuation:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Gets an array of components returned by parsing a part of a phrase with
        /// the wildcard parser.
        /// </summary>
        /// <param name="word">
        /// The word a part of a phrase that represents a phrase part with one or
        /// more wildcard characters.
        /// </param>
        /// <param name="caseSensitive">
        /// <c>true</c> to indicate that the comparisons related to wildcards in
        /// a phrase part and an input string are case-sensitive; otherwise,
        /// <c>false</c>.
        /// </param>
        /// <returns>An array of <see cref="WildcardComponent"/> objects representing
        /// the parts of a phrase separated by wildcard components.</returns>
        /// <remarks>
        /// Substrings delimited by wildcard characters are represented as more
        /// than one component in order to preserve the initial positions of
        /// those subtrings - to avoid their recalculation.
        /// </remarks>
        private List<WildcardComponent> GetWildcardComponents(string word, bool caseSensitive)
        {
            // Fix case where we are passing in phrase part as whitespace only
            // which occurs when the word we originally parsed was multiple
            // consecutive spaces - this can cause an exception to occur
            if (string.IsNullOrEmpty(word))
            {
                return null;
            }

            List<WildcardComponent> components = new List<WildcardComponent>();

            foreach (TextMatchInfo info in RegexHelpers.GetTokens(_wildcardComponentParsingRegex, word))
            {
                WildcardComponent component = new WildcardComponent()
                {
                    Text = info.Text,
                    Start = info.Start,
                    Length = info.Length,
                    HasWildcards = info.IsMatch
                };

                if (info.IsMatch)
                {
                    string pattern = RegexHelpers.Escape(info.Text, false);
                    // This uses the same wildcard translation as TextMatcher. Keep the two in
                    // step, or a component and its matcher will disagree about what '*' covers.
                    pattern = pattern.Replace(@"\*", @"[\p{L}\p{S}\p{N}\p{M}\p{Cs}]*");
                    RegexOptions options = RegexOptions.Compiled;

                    if (!caseSensitive)
                    {
                        options |= RegexOptions.IgnoreCase;
                    }

                    component.Regex = new Regex(@"^" + pattern + "$", options);
                }

                components.Add(component);
            }

            return components;
        }

        /// <summary>
        /// Returns a pair of start and end indices of a matching phrase.  A
        /// phrase details are specified through a <paramref name="phraseInfo"/> parameter.
        /// </summary>
        /// <param name="inputText">The input text searched for the phrase.</param>
        /// <param name="phraseInfo">The information about the phrase to search
        /// for.</param>
        /// <param name="anchorMatchText">The anchor word of the phrase found in
        /// the <paramref name="inputText"/> input text.</param>
        /// <param name="anchorMatchIndex">The position of the anchor word match
        /// found in the input text.</param>
        /// <param name="comparisonType">One of the values of the <see cref="StringComparison"/>
        /// enumeration, used to specify the type of comparison to perform on
        /// matches that are not wildcards).</param>
        /// <returns>A structure that contains information on the start and the
        /// length of the phrase found in the input text.  This method can return
        /// the closed-right interval (GetEnd(intervalStart, intervalLength) ==
        /// intervalStart + intervalLength - 1) of the following form: [intervalStart, (intervalStart + intervalLength - 1)].</returns>
        private NeedleInfo MatchPhrase(string inputText, PhraseInfo phraseInfo, string anchorMatchText, int anchorMatchIndex, StringComparison comparisonType)
        {
            // Search for phrase at the specified position (we know where the
            // first matched char is because case insensitive dictionary with
            // info on where each match was found exists already, so this
            // should not be too trivial.
            // 
            // 1. Search to each side of the position to find the start and end of phrase.
            int phraseStartIndex = anchorMatchIndex;
            // Both ends are inclusive. The anchor alone spans anchorMatchIndex to anchorMatchIndex
            // + length - 1.
            int phraseEndIndex = anchorMatchIndex + anchorMatchText.Length - 1;
            // This holds the full length. The loops below compare against it with <.
            int inputTextLengthMinusOne = inputText.Length;

            // 2. When walking in one cardinal direction, use the patterns matches in order
            // they were found from the anchor word (search forward).
            List<TextMatcher> forwardMatchers = phraseInfo.ForwardMatchers;

            if (forwardMatchers != null)
            {
                // Forward matching starts at the anchor's own start, because the first forward
                // matcher always covers the anchor itself.
                int forwardIndex = phraseStartIndex;

                // forwardIndex might point beyond array boundaries, which are represented by
                // forwardMatchers.Length, and we check for the upper array index after every operation
                // increasing a value of forwardIndex, so we don't check for it here.
                for (int i = 0; i < forwardMatchers.Count; i++)
                {
                    // Assume this is an exact match, and attempt to miss at earliest convenience
                    TextMatcher currentMatcher = forwardMatchers[i];

                    // A Space matcher accepts one to three space characters, exactly one tab on
                    // its own, or one space together with one tab. Any other mix fails the whole
                    // phrase.
                    if (currentMatcher.Type == TextMatcherType.Space)
                    {
                        // Move the cursor while we see space-like text in a phrase
                        int localSpaceCount = 0;
                        int localTabulationCount = 0;

                        while (forwardIndex < inputTextLengthMinusOne)
                        {
                            char c = inputText[forwardIndex];

                            if (StringHelpers.IsSpace(c))
                            {
                                localSpaceCount++;
                            }
                            else if (c == '\t')
                            {
                                localTabulationCount++;
                            }
                            else
                            {
                                break;
                            }

                            forwardIndex++;
                        }

                        if (localSpaceCount == 0)
                        {
                            if (localTabulationCount > 1 || localTabulationCount == 0)
                            {
                                // We matched something a tabulation & text
                                // or more than one tabulation
                                // - we don't need to deal with this. Phrases
                                // match verbatim, or manually adapted by the
                                // text specifier with whitespace characters.
                                return NeedleInfo.Empty;
                            }
                        }
                        else
                        {
                            // Too many spaces or tabulation mixed with space (one case allowed for simplicity).
                            if (localSpaceCount > 3)
                            {
                                return NeedleInfo.Empty;
                            }

                            if (localTabulationCount == 1)
                            {
                                // Something is for sure wrong - not a word matches a tabulation verbatim.
                                if (localSpaceCount > 1)
                                {
                                    return NeedleInfo.Empty;
                                }
                            }
                            else if (localTabulationCount > 1)
                            {
                                return NeedleInfo.Empty;
                            }
                        }

                        // The end only moves past characters that were consumed. A lone tab counts
                        // as the gap.
                        phraseEndIndex = forwardIndex - 1;
                    }
                    else if (currentMatcher.Type == TextMatcherType.Exact)
                    {
                        string exactText = currentMatcher.Text;

                        if (forwardIndex < inputTextLengthMinusOne)
                        {
                            // SubstringOrRemainder lets a comparison near the text end fail
                            // instead of throwing.
                            if (string.Equals(
                                    exactText,
                                    StringHelpers.SubstringOrRemainder(inputText, forwardIndex, exactText.Length),
                                    comparisonType))
                            {
                                forwardIndex += exactText.Length;
                                phraseEndIndex = forwardIndex - 1;
                            }
                            else
                            {
                                return NeedleInfo.Empty;
                            }
                        }
                        else
                        {
                            // We ran out of inputText, because the text that would be next is known to us.
                            return NeedleInfo.Empty;
                        }
                    }
                    else if (currentMatcher.Type == TextMatcherType.Wildcard)
                    {
                        int localIndex = forwardIndex;
                        string rawPattern = currentMatcher.Text;

                        // A wildcard matcher greedily takes the whole run of word characters, and
                        // the regex must match that entire run. A wildcard never stops partway
                        // through a word.
                        if (localIndex < inputTextLengthMinusOne)
                        {
                            // Walk forward till the end of the text or till a character
                            // that is not a letter, mark, number or symbol
                            while (localIndex < inputTextLengthMinusOne)
                            {
                                bool isWordCharacter;

                                switch (char.GetUnicodeCategory(inputText[localIndex]))
                                {
                                    case UnicodeCategory.UppercaseLetter:
                                    case UnicodeCategory.LowercaseLetter:
                                    case UnicodeCategory.TitlecaseLetter:
                                    case UnicodeCategory.ModifierLetter:
                                    case UnicodeCategory.OtherLetter:
                                    case UnicodeCategory.NonSpacingMark:
                                    case UnicodeCategory.SpacingCombiningMark:
                                    case UnicodeCategory.EnclosingMark:
                                    case UnicodeCategory.DecimalDigitNumber:
                                    case UnicodeCategory.LetterNumber:
                                    case UnicodeCategory.OtherNumber:
                                    case UnicodeCategory.Surrogate:
                                    case UnicodeCategory.MathSymbol:
                                    case UnicodeCategory.CurrencySymbol:
                                    case UnicodeCategory.ModifierSymbol:
                                    case UnicodeCategory.OtherSymbol:
                                        isWordCharacter = true;
                                        break;

                                    default:
                                        isWordCharacter = false;
                                        break;
                                }

                                if (!isWordCharacter)
                                {
                                    break;
                                }

                                localIndex++;
                            }

                            string subCandidate = inputText.Substring(forwardIndex, localIndex - forwardIndex);

                            // An empty run satisfies only a bare "*". Any literal text in the
                            // pattern needs at least one character.
                            if (subCandidate == string.Empty)
                            {
                                if (rawPattern != "*")
                                {
                                    // There is nothing to match against a pattern
                                    // that is more than a lone wildcard.
                                    return NeedleInfo.Empty;
                                }
                            }
                            else
                            {
                                if (currentMatcher.Regex.IsMatch(subCandidate))
                                {
                                    forwardIndex = localIndex;
                                    phraseEndIndex = forwardIndex - 1;
                                }
                                else
                                {
                                    return NeedleInfo.Empty;
                                }
                            }
                        }
                        else
                        {
                            if (rawPattern != "*")
                            {
                                return NeedleInfo.Empty;
                            }
                        }
                    }
                }
            }

            // 3. Step back and search in the opposite direction until the first part
            // ends.
            List<TextMatcher> backwardMatchers = phraseInfo.BackwardMatchers;

            if (backwardMatchers != null)
            {
                // Backward matching starts just before the anchor. Its matchers are ordered from
                // nearest to farthest.
                int localIndex = phraseStartIndex - 1;

                // backwardIndex might point beyond array boundaries, which are represented by
                // forwardMatchers.Length, and we check for the lower array index after every operation
                // decreasing a value of backwardIndex, so we don't check for it here.
                for (int i = 0; i < backwardMatchers.Count; i++)
                {
                    TextMatcher currentMatcher = backwardMatchers[i];

                    if (currentMatcher.Type == TextMatcherType.Space)
                    {
                        // Move the cursor while we see space-like text in a phrase
                        int localSpaceCount = 0;
                        int localTabulationCount = 0;

                        while (localIndex >= 0)
                        {
                            char c = inputText[localIndex];

                            if (StringHelpers.IsSpace(c))
                            {
                                localSpaceCount++;
                            }
                            else if (c == '\t')
                            {
                                localTabulationCount++;
                            }
                            else
                            {
                                break;
                            }

                            localIndex--;
                        }

                        if (localSpaceCount == 0)
                        {
                            if (localTabulationCount > 1 || localTabulationCount == 0)
                            {
                                // We matched something a tabulation & text
                                // or more than one tabulation
                                // - we don't need to deal with this. Phrases
                                // match verbatim, or manually adapted by the
                                // text specifier with whitespace characters.
                                return NeedleInfo.Empty;
                            }
                        }
                        else
                        {
                            // Too many spaces or tabulation mixed with space (one case allowed for simplicity).
                            if (localSpaceCount > 3)
                            {
                                return NeedleInfo.Empty;
                            }

                            if (localTabulationCount == 1)
                            {
                                // Something is for sure wrong - not a word matches a tabulation verbatim.
                                if (localSpaceCount > 1)
                                {
                                    return NeedleInfo.Empty;
                                }
                            }
                            else if (localTabulationCount > 1)
                            {
                                return NeedleInfo.Empty;
                            }
                        }

                        phraseStartIndex = localIndex + 1;
                    }
                    else if (currentMatcher.Type == TextMatcherType.Exact)
                    {
                        string exactText = currentMatcher.Text;

                        // The literal must fit entirely before localIndex. Otherwise the substring
                        // below would start at a negative index.
                        if (localIndex + 1 >= exactText.Length)
                        {
                            if (string.Equals(exactText, inputText.Substring(localIndex - exactText.Length + 1, exactText.Length), comparisonType))
                            {
                                localIndex -= exactText.Length;
                                phraseStartIndex = localIndex + 1;
                            }
                            else
                            {
                                return NeedleInfo.Empty;
                            }
                        }
                        else
                        {
                            return NeedleInfo.Empty;
                        }
                    }
                    else if (currentMatcher.Type == TextMatcherType.Wildcard)
                    {
                        // Walk backward till the start of the text or till a character
                        // that is not a letter, mark, number or symbol
                        int localInputWindow = localIndex;
                        string rawPattern = currentMatcher.Text;

                        if (localInputWindow >= 0)
                        {
                            while (localInputWindow >= 0)
                            {
                                bool isWordCharacter;

                                switch (char.GetUnicodeCategory(inputText[localInputWindow]))
                                {
                                    case UnicodeCategory.UppercaseLetter:
                                    case UnicodeCategory.LowercaseLetter:
                                    case UnicodeCategory.TitlecaseLetter:
                                    case UnicodeCategory.ModifierLetter:
                                    case UnicodeCategory.OtherLetter:
                                    case UnicodeCategory.NonSpacingMark:
                                    case UnicodeCategory.SpacingCombiningMark:
                                    case UnicodeCategory.EnclosingMark:
                                    case UnicodeCategory.DecimalDigitNumber:
                                    case UnicodeCategory.LetterNumber:
                                    case UnicodeCategory.OtherNumber:
                                    case UnicodeCategory.Surrogate:
                                    case UnicodeCategory.MathSymbol:
                                    case UnicodeCategory.CurrencySymbol:
                                    case UnicodeCategory.ModifierSymbol:
                                    case UnicodeCategory.OtherSymbol:
                                        isWordCharacter = true;
                                        break;

                                    default:
                                        isWordCharacter = false;
                                        break;
                                }

                                if (!isWordCharacter)
                                {
                                    break;
                                }

                                localInputWindow--;
                            }

                            // The run covers localInputWindow + 1 through localIndex inclusive.
                            // For example, a window stopping at 3 with localIndex 7 gives 4
                            // characters.
                            string subCandidate = inputText.Substring(localInputWindow + 1, localIndex - localInputWindow);

                            if (subCandidate == string.Empty)
                            {
                                // There is nothing to match against a pattern
                                // that is more than a lone wildcard.
                                if (rawPattern != "*")
                                {
                                    return NeedleInfo.Empty;
                                }
                            }
                            else
                            {
                                if (currentMatcher.Regex.IsMatch(subCandidate))
                                {
                                    localIndex = localInputWindow;
                                    phraseStartIndex = localIndex + 1;
                                }
                                else
                                {
                                    return NeedleInfo.Empty;
                                }
                            }
                        }
                        else
                        {
                            // The window is too far to the left.
                            if (rawPattern != "*")
                            {
                                return NeedleInfo.Empty;
                            }
                        }
                    }
                }
            }

            // The length is computed from the inclusive ends. Start 5 and end 9 give length 5.
            return new NeedleInfo(phraseStartIndex, (phraseEndIndex - phraseStartIndex + 1));
        }

        /// <summary>
        /// Creates the regular expressions used to normalize spacing, to break
        /// phrases into words and spaces and to split words into wildcard components.
        /// </summary>
        private void CreateAuxiliaryObjects()
        {
            _spaceNormalizationRegex = new Regex(
                "(?:[\\u0020\\u00A0\\u1680\\u2000\\u2001\\u2002\\u2003\\u2004\\u2005\\u2006\\u2007\\u2008\\u2009\\u200A\\u202F\\u205F\\u3000]+|\t)",
                RegexOptions.Compiled);
            // Phrases are split on any whitespace run. Each run becomes one Space part, whatever
            // its length.
            _wordBreakerRegex = new Regex(@"\s+", RegexOptions.Compiled);
            _wildcardComponentParsingRegex = new Regex(
                @"[\p{L}\p{S}\p{N}\p{M}\p{Cs}]*(?:\*[\p{L}\p{S}\p{N}\p{M}\p{Cs}]*)+",
                RegexOptions.Compiled);
        }

        /// <summary>
        /// Compiles the required regular expression used to "glue" a numeral
        /// day abbreviation (e.g. '10th') to a month name.
        /// </summary>
        private void CreateRegexForRule_EngNbspGlueDayMonth()
        {
            if (_engDayToMonthCheckRegex == null)
            {
                // The pattern accepts only ordinal day numbers from 1st to 31st, such as "3rd",
                // "12th" and "22nd". It is anchored on both ends, so "131st" or "5" do not match.
                const string pattern =
@"^(?:1(?:st|[0-9]th)|2(?:nd|1st|2nd|3rd|[04-9]th)|3(?:rd|1st|0th)|[4-9]th)$";

                _engDayToMonthCheckRegex =
                    new Regex(pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
            }
        }

        private void CreateRegexForRule_RusNbspGlueYearAbbrevToDate()
        {
            if (_rusYearAbbrevToDateCheckRegex == null)
            {
                const string pattern = @"\b\d{2}\.\d{2}\.\d{4}$";

                _rusYearAbbrevToDateCheckRegex =
                    new Regex(pattern, RegexOptions.Compiled);
            }
        }

        private void CreateRegexForRule_RusNbspGlueYearAbbrevToYear()
        {
            if (_rusYearAbbrevToYearCheckRegex == null)
            {
                const string pattern = @"(?<!\d\.)\b\d{4}$";

                _rusYearAbbrevToYearCheckRegex =
                    new Regex(pattern, RegexOptions.Compiled);
            }
        }

        /// <summary>
        /// Parses the text in the rule phrases, parses the text and caches
        /// additional data about them, including determines which words can be
        /// used for searching for a match.
        /// </summary>
        private void ParsePhrases()
        {
            if (_caseSensitivePhrases != null)
            {
                foreach (PhraseInfo phraseInfo in _caseSensitivePhrases)
                {
                    this.ParsePhrase(phraseInfo, true);
                }
            }

            if (_caseInsensitivePhrases != null)
            {
                foreach (PhraseInfo phraseInfo in _caseInsensitivePhrases)
                {
                    this.ParsePhrase(phraseInfo, false);
                }
            }
        }

        /// <summary>
        /// Outputs a representation of the single phrase object given,
        /// useful post-hoc debugging of findings.
        /// </summary>
        /// <param name="p">A structure containing the phrase to analyze.</param>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugPhrase(PhraseInfo p)
        {
            if (p == null)
            {
                throw new ArgumentNullException("p");
            }

            if (p.ParsedParts != null && p.ParsedParts.Count > 0)
            {
                foreach (ParsedPhrasePart pp in p.ParsedParts)
                {
                }
            }

            if (p.ForwardMatchers != null)
            {
                foreach (TextMatcher tm in p.ForwardMatchers)
                {
                }
            }

            if (p.BackwardMatchers != null)
            {
                foreach (TextMatcher tm in p.BackwardMatchers)
                {
                }
            }
        }

        /// <summary>
        /// Outputs a representation of a dictionary of anchor words to
        /// phrases that end up matching them.
        /// </summary>
        /// <param name="dictionary">The dictionary</param>
        [System.Diagnostics.Conditional("DEBUG")]
        private void DebugAnchorWordDictionary(Dictionary<string, List<int>> dictionary)
        {
            if (dictionary == null)
            {
                return;
            }

            foreach (KeyValuePair<string, List<int>> kvp in dictionary)
            {
            }
        }

        #region Phrase Processing

        /// <summary>
        /// Parses a phrase and adds any extra information the object
        /// associates with the <paramref name="phrase"/> from which
        /// the current dictionary shall only search for.
        /// </summary>
        /// <param name="phrase">Structure to the phrase.</param>
        /// <param name="caseSensitive">Automatic matchings settings are set.</param>
        private void ParsePhrase(PhraseInfo phrase, bool caseSensitive)
        {
            //// Parse text
            //// wildcards "*" are marked
            //// phrase is divided into subphrases separated by whitespace characters,
            //// other fragments are parsed for wildcard characters
            //// select anchor word (longest available and the one closeto the end)
            //// (if all words have identical lengths, select the one closest to the end,
            //// since the base language is likely to have moved closer to the end of the phrase).

            if (phrase == null)
            {
                throw new ArgumentNullException("phrase");
            }

            // Do not parse phrases with missing text and rule type - they shall
            // not be used to produce any matches anyway.
            if (phrase.Phrase == null ||
                phrase.RuleType == SymbolizerRuleType.Invalid ||
                string.IsNullOrEmpty(phrase.Phrase.Text))
            {
                phrase.Type = AnchorWordType.Invalid;
                return;
            }

            string text = phrase.Phrase.Text;

            // Step one, what will be parsed
            // - break the phrase into components
            List<ParsedPhrasePart> parsedParts = new List<ParsedPhrasePart>();

            foreach (TextMatchInfo info in RegexHelpers.GetTokens(_wordBreakerRegex, text))
            {
                ParsedPhrasePart part = new ParsedPhrasePart()
                {
                    Text = info.Text,
                    StartIndex = info.Start,
                    Length = info.Length,
                    Type = info.IsMatch ? PartType.Space : PartType.Word,
                    CaseSensitive = caseSensitive
                };

                if (info.IsMatch)
                {
                    // Space parts keep no wildcard components. Their original whitespace is
                    // recorded only in Text.
                    part.NormalizedText = " ";
                }
                else
                {
                    part.WildcardComponents = this.GetWildcardComponents(info.Text, caseSensitive);
                }

                parsedParts.Add(part);
            }

            phrase.ParsedParts = parsedParts;

            if (parsedParts.Count == 0)
            {
                phrase.Type = AnchorWordType.Invalid;
                return;
            }

            // See how many components are present that can be used for matching.
            if (parsedParts.Count == 1)
            {
                if (parsedParts[0].Type == PartType.Space)
                {
                    phrase.Type = AnchorWordType.Invalid;
                    return;
                }

                NonWildcardPortionInfo portion = this.GetNonWildcardComponentInfo(parsedParts[0].WildcardComponents);

                if (portion == null)
                {
                    phrase.Type = AnchorWordType.Invalid;
                    return;
                }

                // We have one part that is one word, with wildcards or sans them.
                phrase.AnchorWordPartIndex = 0;
                phrase.AnchorWord = portion.Text;
                phrase.Type = parsedParts[0].HasWildcards ? AnchorWordType.OneWordWildcard : AnchorWordType.OneWord;
                phrase.AnchorWordWildcardComponentIndex = portion.ComponentIndex;
                phrase.AnchorWordStartIndex = portion.StartIndex;
            }
            else
            {
                bool hasWildcards = parsedParts.Any(p => p.HasWildcards);

                // For multi-part phrases the anchor comes from the first word part with a literal
                // run of at least three characters. Failing that, it comes from the earliest part
                // with the longest run.
                Tuple<int, NonWildcardPortionInfo> nonWildcardPortionInfo = this.GetNonWildcardComponentInfo(parsedParts);

                if (nonWildcardPortionInfo == null)
                {
                    phrase.Type = AnchorWordType.Invalid;
                    return;
                }

                phrase.AnchorWordPartIndex = nonWildcardPortionInfo.Item1;
                phrase.Type = hasWildcards ? AnchorWordType.MultiWordWildcard : AnchorWordType.MultiWord;
                phrase.AnchorWord = nonWildcardPortionInfo.Item2.Text;
                phrase.AnchorWordWildcardComponentIndex = nonWildcardPortionInfo.Item2.ComponentIndex;
                phrase.AnchorWordStartIndex = nonWildcardPortionInfo.Item2.StartIndex;
            }

            // The anchor must be non-empty because it is the key in the anchor dictionary and the
            // search pattern.
            if (string.IsNullOrEmpty(phrase.AnchorWord))
            {
                phrase.Type = AnchorWordType.Invalid;
            }

            // Create patterns for maintained phrase updates
            this.BuildForwardMatchers(phrase);
            this.BuildBackwardMatchers(phrase);
        }
        #endregion

        private void BuildForwardMatchers(PhraseInfo phrase)
        {
            if (phrase == null)
            {
                throw new ArgumentNullException("phrase");
            }

            // If we cannot provide an anchor word, then we cannot use this phrase
            // for routine processoin anyway.
            if (phrase.Type == AnchorWordType.Invalid)
            {
                return;
            }

            if (phrase.ParsedParts == null)
            {
                return;
            }

            // A single literal word is matched entirely by the anchor search, so no matchers are
            // needed.
            if (phrase.ParsedParts.Count == 1 &&
                phrase.ParsedParts[0].Type == PartType.Word &&
                phrase.ParsedParts[0].WildcardComponents.Count == 1 &&
                phrase.AnchorWord.Length == phrase.Phrase.Text.Length)
            {
                // Just one match, and we can match the thing in one comparison.
                phrase.ForwardMatchers = null;
                return;
            }

            List<TextMatcher> forwardMatchers = new List<TextMatcher>();
            // This flag makes sure the anchor itself is emitted once, as an Exact matcher, before
            // any later component or space. A Wildcard matcher that already covers the anchor sets
            // the flag as well.
            bool nextMatcherShouldBeMentioned = false;

            int anchorWordPartIndex = phrase.AnchorWordPartIndex;
            int anchorWordWildcardComponentIndex = phrase.AnchorWordWildcardComponentIndex;

            for (int i = anchorWordPartIndex; i < phrase.ParsedParts.Count; i++)
            {
                ParsedPhrasePart p = phrase.ParsedParts[i];

                if (anchorWordPartIndex == i)
                {
                    for (int j = anchorWordWildcardComponentIndex; j < p.WildcardComponents.Count; j++)
                    {
                        WildcardComponent c = p.WildcardComponents[j];

                        if (j == anchorWordWildcardComponentIndex)
                        {
                            // Check the remainder of the component and add if it is needed
                            int remainderStart = phrase.AnchorWordStartIndex + phrase.AnchorWord.Length;

                            // When literal text or a wildcard follows the anchor inside its
                            // component, one Wildcard matcher covers the anchor plus that
                            // remainder. For example, anchor "abc" at 0 in "abc*" gives the
                            // matcher "abc*".
                            if (remainderStart < c.Text.Length)
                            {
                                forwardMatchers.Add(
                                    new TextMatcher(TextMatcherType.Wildcard, phrase.AnchorWord + c.Text.Substring(remainderStart), phrase.Phrase.CaseSensitive));

                                nextMatcherShouldBeMentioned = true;
                            }
                        }
                        else
                        {
                            // Be sure to cover the anchor word
                            if (!nextMatcherShouldBeMentioned)
                            {
                                forwardMatchers.Add(new
TextMatcher(TextMatcherType.Exact, phrase.AnchorWord, phrase.Phrase.CaseSensitive));
                                nextMatcherShouldBeMentioned = true;
                            }

                            forwardMatchers.Add(
                                new TextMatcher(
                                    c.HasWildcards ? TextMatcherType.Wildcard : TextMatcherType.Exact,
                                    c.Text,
                                    phrase.Phrase.CaseSensitive));
                        }
                    }
                }
                else
                {
                    if (p.Type == PartType.Space)
                    {
                        if (!nextMatcherShouldBeMentioned)
                        {
                            forwardMatchers.Add(new
TextMatcher(TextMatcherType.Exact, phrase.AnchorWord, phrase.Phrase.CaseSensitive));
                            nextMatcherShouldBeMentioned = true;
                        }
                        
                        forwardMatchers.Add(
                            new TextMatcher(TextMatcherType.Space, " ", phrase.Phrase.CaseSensitive));
                    }
                    else
                    {   // Type == PartType.Word
                        for (int j = 0; j < p.WildcardComponents.Count; j++)
                        {
                            WildcardComponent c = p.WildcardComponents[j];

                            if (!nextMatcherShouldBeMentioned)
                            {
                                forwardMatchers.Add(new
TextMatcher(TextMatcherType.Exact, phrase.AnchorWord, phrase.Phrase.CaseSensitive));
                                nextMatcherShouldBeMentioned = true;
                            }

                            forwardMatchers.Add(
                                new TextMatcher(
                                    c.HasWildcards ? TextMatcherType.Wildcard : TextMatcherType.Exact,
                                    c.Text,
                                    phrase.Phrase.CaseSensitive));
                        }
                    }
                }
            }

            // A list holding only the anchor as Exact adds nothing to the anchor search, so it is
            // stored as null.
            if (forwardMatchers.Count == 0 ||
               (forwardMatchers.Count == 1 && forwardMatchers[0].Type == TextMatcherType.Exact))
            {
                phrase.ForwardMatchers = null;
            }
            else
            {
                phrase.ForwardMatchers = forwardMatchers;
            }
        }

        private void BuildBackwardMatchers(PhraseInfo phrase)
        {
            if (phrase == null)
            {
                throw new ArgumentNullException("phrase");
            }

            // If we cannot provide an anchor word, then we cannot use this phrase
            // for routine processoin anyway.
            if (phrase.Type == AnchorWordType.Invalid)
            {
                return;
            }

            if (phrase.ParsedParts == null)
            {
                return;
            }

            if (phrase.ParsedParts.Count == 1 &&
               phrase.ParsedParts[0].Type == PartType.Word &&
               phrase.ParsedParts[0].WildcardComponents.Count == 1 &&
               phrase.AnchorWord.Length == phrase.Phrase.Text.Length)
            {
                // Just one match, and we can match the thing in one comparison.
                phrase.BackwardMatchers = null;
                return;
            }

            List<TextMatcher> backwardMatchers = new List<TextMatcher>();

            int anchorWordPartIndex = phrase.AnchorWordPartIndex;
            int anchorWordWildcardComponentIndex = phrase.AnchorWordWildcardComponentIndex;

            // Parts are walked from the anchor toward the start. Components inside each word are
            // reversed as well, so the matchers follow the backward scan order.
            for (int i = anchorWordPartIndex; i >= 0; i--)
            {
                ParsedPhrasePart p = phrase.ParsedParts[i];

                if (anchorWordPartIndex == i)
                {
                    for (int j = anchorWordWildcardComponentIndex; j >= 0; j--)
                    {
                        WildcardComponent c = p.WildcardComponents[j];

                        if (j == anchorWordWildcardComponentIndex)
                        {
                            // Check the remainder of the component and add if it is needed
                            // The rest of the component matched anyway, as part of the anchor word.
                            if (phrase.AnchorWordStartIndex > 0)
                            {
                                backwardMatchers.Add(
                                    new TextMatcher(TextMatcherType.Wildcard, c.Text.Substring(0, phrase.AnchorWordStartIndex), phrase.Phrase.CaseSensitive));
                            }
                        }
                        else
                        {
                            // Be sure to cover the anchor word, but no changes
                            // to the comparison sequence, since we are traveling backwards now.
                            backwardMatchers.Add(
                                new TextMatcher(
                                    c.HasWildcards ? TextMatcherType.Wildcard : TextMatcherType.Exact,
                                    c.Text,
                                    phrase.Phrase.CaseSensitive));
                        }
                    }
                }
                else
                {
                    if (p.Type == PartType.Space)
                    {
                        backwardMatchers.Add(
                            new TextMatcher(TextMatcherType.Space, " ", phrase.Phrase.CaseSensitive));
                    }
                    else
                    {   // Type == PartType.Word
                        for (int j = p.WildcardComponents.Count - 1; j >= 0; j--)
                        {
                            WildcardComponent c = p.WildcardComponents[j];

                            backwardMatchers.Add(
                                new TextMatcher(
                                    c.HasWildcards ? TextMatcherType.Wildcard : TextMatcherType.Exact,
                                    c.Text,
                                    phrase.Phrase.CaseSensitive));
                        }
                    }
                }
            }

            // Null means the phrase starts at the anchor.
            phrase.BackwardMatchers = backwardMatchers.Count > 0 ? backwardMatchers : null;
        }

        /// <summary>
        /// Gets normalized spacing for a text where spaces with different internal values
        /// that all count in to display as common spaces are replaced with a common instance
        /// of an ordinary space.
        /// </summary>
        /// <param name="text">Arbitrary text.</param>
        /// <returns>Normalized representation.</returns>
        private string NormalizeSpacing(string text)
        {
            return _spaceNormalizationRegex.Replace(text, " ");
        }

        private void CreateAnchorWordDictionaries()
        {
            if (_caseSensitivePhrases != null)
            {
                // The position in the phrase list is stored as the index. Search uses it directly
                // to find the phrase.
                for (int i = 0; i < _caseSensitivePhrases.Count; i++)
                {
                    if (_caseSensitivePhrases[i].Type != AnchorWordType.Invalid)
                    {
                        this.UpdateAnchorWordDictionary(_caseSensitivePhrases[i], i, true);
                    }
                }
            }

            if (_caseInsensitivePhrases != null)
            {
                for (int i = 0; i < _caseInsensitivePhrases.Count; i++)
                {
                    if (_caseInsensitivePhrases[i].Type != AnchorWordType.Invalid)
                    {
                        this.UpdateAnchorWordDictionary(_caseInsensitivePhrases[i], i, false);
                    }
                }
            }
        }

        private void CreateSearchObjects()
        {
            if (_caseSensitivePhrases != null && _caseSensitiveAnchorWords != null)
            {
                // Searcher comparison must agree with its dictionary's comparer, or found words
                // would miss their entries.
                _caseSensitiveSearcher = new AhoCorasick(CharComparer.Ordinal);
                foreach (KeyValuePair<string, List<int>> kvp in _caseSensitiveAnchorWords)
                {
                    _caseSensitiveSearcher.Add(kvp.Key);
                }
                // BuildFail must run after all words are added and before searching.
                _caseSensitiveSearcher.BuildFail();
            }

            if (_caseInsensitivePhrases != null && _caseInsensitiveAnchorWords != null)
            {
                _caseInsensitiveSearcher = new AhoCorasick(CharComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, List<int>> kvp in _caseInsensitiveAnchorWords)
                {
                    _caseInsensitiveSearcher.Add(kvp.Key);
                }
                _caseInsensitiveSearcher.BuildFail();
            }
        }

        private void UpdateAnchorWordDictionary(PhraseInfo phrase, int phraseIndex, bool caseSensitive)
        {
            if (phrase == null)
            {
                throw new ArgumentNullException("phrase");
            }

            if (phrase.Type == AnchorWordType.Invalid)
            {
                return;
            }

            string anchorWordText = phrase.AnchorWord;

            if (string.IsNullOrEmpty(anchorWordText))
            {
                return;
            }

            List<int> indices;

            if (caseSensitive)
            {
                if (_caseSensitiveAnchorWords == null)
                {
                    _caseSensitiveAnchorWords = new Dictionary<string, List<int>>(StringComparer.Ordinal);
                }

                // Identical anchors share one list, so every phrase using that anchor is tried at
                // each hit.
                if (_caseSensitiveAnchorWords.TryGetValue(anchorWordText, out indices))
                {
                    indices.Add(phraseIndex);
                }
                else
                {
                    indices = new List<int>() { phraseIndex };
                    _caseSensitiveAnchorWords.Add(anchorWordText, indices);
                }
            }
            else
            {
                if (_caseInsensitiveAnchorWords == null)
                {
                    _caseInsensitiveAnchorWords = new Dictionary<string, List<int>>(StringComparer.OrdinalIgnoreCase);
                }

                if (_caseInsensitiveAnchorWords.TryGetValue(anchorWordText, out indices))
                {
                    indices.Add(phraseIndex);
                }
                else
                {
                    indices = new List<int>() { phraseIndex };
                    _caseInsensitiveAnchorWords.Add(anchorWordText, indices);
                }
            }
        }

        /// <summary>
        /// Gets the part information consisting of indices to the corresponding parsed parts and wildcard
        /// components as well as the non-empty substring correpsonding to a non-wildcard portion of a
        /// wildcard component in an attempt to find the longest possible fragment to be used for the
        /// dictionary search.
        /// </summary>
        /// <param name="parsedParts">
        /// Composed parsed parts only.  No empty sequence is to be verified here.
        /// This method is to be called only if there is at least one non-Space
        /// part verified earlier to be present into the list provided.
        /// </param>
        /// <returns>
        /// <c>Null</c> if there is an error validating the text or otherwise;
        /// otherwise, <c>a pair consisting of an index of the recommended
        /// part and an object that represents the longest substring of a
        /// non-wildcard part of the component</c>.
        /// </returns>
        private Tuple<int, NonWildcardPortionInfo> GetNonWildcardComponentInfo(List<ParsedPhrasePart> parts)
        {
            bool hasWildcards = parts.Any(p => p.HasWildcards);

            // For every word part, determine its longest non-wildcard portion
            // in order to attempt to find the longest word to pin against the input text.
            List<Tuple<int, NonWildcardPortionInfo>> componentPartMap = new List<Tuple<int, NonWildcardPortionInfo>>();

            int bestPartIndex = -1;
            int bestPartMaxLength = 0;

            for (int i = 0; i < parts.Count; i++)
            {
                if (parts[i].Type == PartType.Word)
                {
                    NonWildcardPortionInfo portion = this.GetNonWildcardComponentInfo(parts[i].WildcardComponents);

                    if (portion != null)
                    {
                        // Add an item that refers to an original part in the parsed phrase.
                        componentPartMap.Add(new Tuple<int, NonWildcardPortionInfo>(i, portion));

                        // The search stops at the first part with a literal run of three or more
                        // characters. Otherwise the earliest longest run wins, because ties do not
                        // replace it.
                        if (portion.Text.Length >= MinimumGoodAnchorLength)
                        {
                            bestPartIndex = componentPartMap.Count - 1;
                            break;
                        }
                        else if (bestPartMaxLength < portion.Text.Length)
                        {
                            bestPartMaxLength = portion.Text.Length;
                            bestPartIndex = componentPartMap.Count - 1;
                        }
                    }
                }
            }

            if (bestPartIndex == -1)
            {
                return null;
            }

            return componentPartMap[bestPartIndex];
        }

        /// <summary>
        /// Gets a component array that contains a component with at least three
        /// adjacent characters with no wildcards intermixed.
        /// </summary>
        /// <param name="components">The components.</param>
        /// <returns>An object describing the first wildcard component with the
        /// correct component array index in order for the string.  If no such
        /// component exists, <c>null</c><paramref name="components" />is returned; otherwise,
        /// <c>an object with the wildcard component information from
        /// <paramref name="components" /></c> is returned. </returns>
        /// <exception cref="ArgumentException">
        /// Thrown if the <paramref name="components" /> argument is null or an
        /// empty array.
        /// </exception>
        private NonWildcardPortionInfo GetNonWildcardComponentInfo(List<WildcardComponent> components)
        {
            // An empty component list is treated as a caller error here, not as an absence of an
            // anchor.
            if (components == null || components.Count == 0)
            {
                throw new ArgumentException("components");
            }

            // For every component get its longest substring without wildcard characters.
            List<Tuple<int, NeedleInfo>> componentPartMap = new List<Tuple<int, NeedleInfo>>(components.Count);

            int bestPartIndex = -1;
            int bestPartMaxLength = 0;

            for (int i = 0; i < components.Count; i++)
            {
                WildcardComponent component = components[i];

                // Small exection - the component can have no wildcards at all.
                if (component.HasWildcards)
                {
                    // The resulting range might be empty.
                    NeedleInfo newRange = this.GetNonWildcardComponent(component.Text);

                    if (newRange != NeedleInfo.Empty)
                    {
                        // Add an item that refers to an original part in the wildcard component.
                        componentPartMap.Add(new Tuple<int, NeedleInfo>(i, newRange));

                        if (newRange.Length >= MinimumGoodAnchorLength)
                        {
                            bestPartIndex = componentPartMap.Count - 1;
                            break;
                        }
                        else if (bestPartMaxLength < newRange.Length)
                        {
                            bestPartMaxLength = newRange.Length;
                            bestPartIndex = componentPartMap.Count - 1;
                        }
                    }
                }
                else
                {
                    // A component without wildcards is usable as a whole, from offset 0.
                    componentPartMap.Add(new Tuple<int, NeedleInfo>(i, new NeedleInfo(0, component.Text.Length)));

                    if (component.Text.Length >= MinimumGoodAnchorLength)
                    {
                        bestPartIndex = componentPartMap.Count - 1;
                        break;
                    }
                    else if (bestPartMaxLength < component.Text.Length)
                    {
                        bestPartMaxLength = component.Text.Length;
                        bestPartIndex = componentPartMap.Count - 1;
                    }
                }
            }

            if (bestPartIndex >= 0)
            {
                Tuple<int, NeedleInfo> pair = componentPartMap[bestPartIndex];
                string text = components[pair.Item1].Text.Substring(pair.Item2.Start, pair.Item2.Length);

                return new NonWildcardPortionInfo()
                {
                    Text = text,
                    ComponentIndex = pair.Item1,
                    StartIndex = pair.Item2.Start
                };
            }

            return null;
        }

        private NeedleInfo GetNonWildcardComponent(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return NeedleInfo.Empty;
            }

            // The literal runs between '*' characters are collected. For example, "ab*cdef" gives
            // (0,2) and (3,4).
            int rangeStart = text.IndexOfAny(WildcardCharacters);

            int processedIndex = 0;
            List<Tuple<int, int>> nonWildcardRanges = new List<Tuple<int, int>>();

            while (rangeStart >= 0)
            {
                if (rangeStart > processedIndex)
                {
                    // add a range of characters to be processed before the wildcard
                    nonWildcardRanges.Add(new Tuple<int, int>(processedIndex, rangeStart - processedIndex));
                }

                processedIndex = rangeStart + 1;

                rangeStart = text.IndexOfAny(WildcardCharacters, rangeStart + 1);
            }

            // Text remains after the last wildcard character.
            if (text.Length > processedIndex)
            {
                // Add the last part of a wildcard component to the ranges.
                nonWildcardRanges.Add(new Tuple<int, int>(processedIndex, text.Length - processedIndex));
            }

            // Now we have gotten all the substrings that do not contain wildcards.
            if (nonWildcardRanges.Count == 0)
            {
                return NeedleInfo.Empty;
            }

            int bestMatchIndex = -1;  // Set an invalid value for all further verification routines.
            int bestMatchLength = 0;

            for (int i = 0; i < nonWildcardRanges.Count; i++)
            {
                // If an item in the list actually the criteria set, use it as the best match immediately.
                if (nonWildcardRanges[i].Item2 > bestMatchLength)
                {
                    bestMatchLength = nonWildcardRanges[i].Item2;
                    bestMatchIndex = i;

                    // Bypass the remaining components if the needle has been found.
                    if (bestMatchLength > MinimumGoodAnchorLength - 1)
                    {
                        break;
                    }
                }
            }

            if (bestMatchIndex == -1)
            {
                return NeedleInfo.Empty;
            }

            return new NeedleInfo(nonWildcardRanges[bestMatchIndex].Item1, nonWildcardRanges[bestMatchIndex].Item2);
        }

        private void CreateWordBreaker(string lang = "")
        {
            if (lang == null)
            {
                throw new ArgumentNullException("lang");
            }

            WordBreakOptions options = WordBreakOptions.ApostropheIsIWB | WordBreakOptions.HyphenMinusIsIWB | WordBreakOptions.SpaceIsThousandSeparator;
            string language = lang.ToLowerInvariant();

            // Swedish and Finnish treat a colon as inside a word, so forms like "EU:s" stay one
            // word.
            if (language == "sv" || language == "sv-fi" || language == "sv-se" || language == "fi")
            {
                options |= WordBreakOptions.ColonIsIWB;
            }

            _inputTextWordBreaker = new WordBreaker(options);
        }

        /// <summary>
        /// Attempts to find matching text in input text, given a normalized needle which corresponds
        /// to a normalized text to be found.
        /// </summary>
        /// <param name="inputText">Text to work with.</param>
        /// <param name="normalizedNeedle">Normalized needle based on a user-supplied text, considering only spaces.</param>
        /// <param name="inputTextStartIndex">Start index to begin to compare with the needle (from left to right).</param>
        /// <param name="caseSensitive">
        /// Determines whether the comparison between a pattern and input text is case-sensitive.
        /// </param>
        /// <returns>Non-negative character count represented by the match, or zero if no match is possible.</returns>
        private int MatchForwardIgnoreSpacing(string inputText, string normalizedNeedle, int inputTextStartIndex, bool caseSensitive)
        {
            if (string.IsNullOrEmpty(inputText))
            {
                throw new ArgumentNullException("inputText");
            }

            if (string.IsNullOrEmpty(normalizedNeedle))
            {
                throw new ArgumentNullException("normalizedNeedle");
            }

            int inputTextLength = inputText.Length;

            if (inputTextStartIndex < 0 || inputTextStartIndex >= inputTextLength)
            {
                return 0;
            }

            CharComparer comparer = caseSensitive ? CharComparer.Ordinal : CharComparer.OrdinalIgnoreCase;
            int normalizedNeedleLength = normalizedNeedle.Length;
            int currentIternalInputTextIndex = inputTextStartIndex;
            int currentNeedleIndex = 0;

            // A space in the needle matches one to three space characters in the input. Every
            // other character must match one-for-one. For example, needle "a b" against "a  b"
            // returns 4.
            while (currentIternalInputTextIndex < inputTextLength && currentNeedleIndex < normalizedNeedleLength)
            {
                if (normalizedNeedle[currentNeedleIndex] == ' ')
                {
                    int spaceCount = 0;

                    while (currentIternalInputTextIndex < inputTextLength && StringHelpers.IsSpace(inputText[currentIternalInputTextIndex]))
                    {
                        currentIternalInputTextIndex++;
                        spaceCount++;
                    }

                    // Zero spaces, or more than three, end the comparison. The result is then 0
                    // unless the needle was already consumed.
                    if (spaceCount == 0 || spaceCount > 3)
                    {
                        break;
                    }

                    currentNeedleIndex++;
                }
                else
                {
                    if (!comparer.Equals(normalizedNeedle[currentNeedleIndex], inputText[currentIternalInputTextIndex]))
                    {
                        break;
                    }

                    currentIternalInputTextIndex++;
                    currentNeedleIndex++;
                }
            }

            // The result is the number of input characters consumed, not the needle length.
            if (currentNeedleIndex == normalizedNeedleLength)
            {
                return currentIternalInputTextIndex - inputTextStartIndex;
            }

            return 0;
        }

        /// <summary>
        /// Attempts to find matching text in input text, given a normalized needle which corresponds
        /// to a normalized text to be found.
        /// </summary>
        /// <param name="inputText">Text to work with.</param>
        /// <param name="normalizedNeedle">Normalized needle based on a user-supplied text, considering only spaces.</param>
        /// <param name="inputTextStartIndex">Start index to begin to compare with the needle (from right to left).</param>
        /// <param name="caseSensitive">
        /// Determines whether the comparison between a pattern and input text is case-sensitive.
        /// </param>
        /// <returns>Non-negative character count represented by the match, or zero if no match is possible.</returns>
        private int MatchBackwardIgnoreSpacing(string inputText, string normalizedNeedle, int inputTextStartIndex, bool caseSensitive)
        {
            if (string.IsNullOrEmpty(inputText))
            {
                throw new ArgumentNullException("inputText");
            }

            if (string.IsNullOrEmpty(normalizedNeedle))
            {
                throw new ArgumentNullException("normalizedNeedle");
            }

            if (inputTextStartIndex < 0 || inputTextStartIndex >= inputText.Length)
            {
                return 0;
            }

            CharComparer comparer = caseSensitive ? CharComparer.Ordinal : CharComparer.OrdinalIgnoreCase;
            int currentIternalInputTextIndex = inputTextStartIndex;
            int currentNeedleIndex = normalizedNeedle.Length - 1;

            // This mirrors the forward version. The scan starts at the last needle character and
            // moves left from inputTextStartIndex.
            while (currentIternalInputTextIndex >= 0 && currentNeedleIndex >= 0)
            {
                if (normalizedNeedle[currentNeedleIndex] == ' ')
                {
                    int spaceCount = 0;

                    while (currentIternalInputTextIndex >= 0 && StringHelpers.IsSpace(inputText[currentIternalInputTextIndex]))
                    {
                        currentIternalInputTextIndex--;
                        spaceCount++;
                    }

                    if (spaceCount == 0 || spaceCount > 3)
                    {
                        break;
                    }

                    currentNeedleIndex--;
                }
                else
                {
                    if (!comparer.Equals(normalizedNeedle[currentNeedleIndex], inputText[currentIternalInputTextIndex]))
                    {
                        break;
                    }

                    currentIternalInputTextIndex--;
                    currentNeedleIndex--;
                }
            }

            if (currentNeedleIndex == -1)
            {
                // The count is inclusive of the start. Consuming indexes 7 down to 4 leaves the
                // index at 3 and returns 4.
                return inputTextStartIndex - currentIternalInputTextIndex;
            }

            return 0;
        }
    }
}
