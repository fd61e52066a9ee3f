using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    /// <summary>
    /// Symblizer text finder class. Finds and processes all matching mechanical substitution rules.
    /// </summary>
    internal class SymbolizerRangeTextFinder : SymbolizerRangeProcessorBase
    {
        /// <summary>
        /// Find and replace symbols for fractions.
        /// </summary>
        private Dictionary<string, string> _fractionSymbols;

        /// <summary>
        /// Stores a list of search phrases with all options.
        /// </summary>
        private List<SearchPhrase> _searchPhrases = new List<SearchPhrase>();

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolizerRangeTextFinder" /> class.
        /// </summary>
        public SymbolizerRangeTextFinder()
        {
            // create symbol dictionary
            CreateFractionSymbolDictionary();
        }

        /// <summary>
        /// Clears all of the rules.
        /// </summary>
        public void ClearRules()
        {
            // Replaces the list rather than clearing it, so IsActivated reports false until
            // ConfigureFromProfile adds phrases again.
            _searchPhrases = new List<SearchPhrase>();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SymbolizerRangeTextFinder"/> is activated.
        /// </summary>
        /// <value>
        /// <c>true</c> if activated; otherwise, <c>false</c>.
        /// </value>
        public bool IsActivated
        {
            // Activation depends only on whether at least one search phrase is configured, not on
            // which rules the profile enables.
            get { return _searchPhrases != null && _searchPhrases.Count > 0; }
        }

        /// <summary>
        /// Validates this instance and returns true if rule is activated and all error are non-critical.
        /// </summary>
        /// <returns></returns>
        public override bool Validate()
        {
            // Validation succeeds exactly when at least one phrase is configured; there are no
            // other error checks here.
            return IsActivated;
        }

        /// <summary>
        /// Configures processor only for the searching single rule.
        /// </summary>
        /// <param name="profile">The profile.</param>
        /// <param name="langFilter">If specified, only the rules that apply to specified languages will be configured.</param>
        /// <exception cref="ArgumentNullException">profile</exception>
        public override void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
        {
            // check and store profile object
            if (profile == null) { throw new ArgumentNullException("profile"); }

            // process rules
            foreach (var rule in new SymbolizerRuleType[] 
                {
                    SymbolizerRuleType.GlobalSymbolsTrademarkSign,
                    SymbolizerRuleType.GlobalSymbolsRegisteredMark,
                    SymbolizerRuleType.GlobalSymbolsCopyrightSign,
                    SymbolizerRuleType.GlobalSymbolsFractionSigns,
                    SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual,
                    SymbolizerRuleType.GlobalSymbolsLessThanOrEqual,
                    SymbolizerRuleType.GlobalSymbolsEllipsis,
                } )
            {
                // Each call appends phrases without clearing, so configuring twice without
                // ClearRules duplicates every phrase and reports each match twice.
                if (profile.IsRuleActive(rule))
                {
                    // add phrases for the rule
                    AddPhrasesForRule(rule);
                }
            }
        }

        /// <summary>
        /// Processes the specified range as defined by current configuration settings.
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="selection">The selection.</param>
        /// <returns><c>True</c> if any changes were made, <c>false</c> otherwise.</returns>
        /// <exception cref="System.InvalidOperationException">SymbolizerRangeTextFinder should be used by calling Search method.</exception>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            // This finder only reports matches and never edits text, so callers must use Search
            // instead.
            throw new InvalidOperationException("SymbolizerRangeTextFinder should be used by calling Search method.");
        }

        /// <summary>
        /// Performs search for rules defined in _searchPhrases.
        /// </summary>
        /// <param name="storyRange">The range to symbolized.</param>
        /// <param name="selection">The selection.</param>
        /// <returns>
        /// A list of objects for all of the found rule matches. 
        /// </returns>
        /// <exception cref="ArgumentNullException">storyRange</exception>
        public List<ISymbolizerRuleMatch> Search(Range storyRange, WordDocumentSelection selection)
        {
            // An empty list is returned for an unconfigured finder, but a null range is always an
            // error.
            if (storyRange == null) { throw new ArgumentNullException("storyRange"); } 

            // nothing to search for
            if (!IsActivated) { return new List<ISymbolizerRuleMatch>(); }

            // Declared outside the try so the finally block can release the duplicate even if a
            // later step throws.
            Range subjectRange = null;
            try
            {
                // duplicate
                subjectRange = storyRange.Duplicate;

                // set processor data
                if (IsProgressObjectEnabled())
                {
                    // One progress unit per phrase; FindAllSearchPhraseMatches increments once per
                    // phrase.
                    _progressObject.SetCurrentStepTotal(_searchPhrases.Count);
                    _progressObject.SetOptimumStepNotificationSize();
                }

                // need to look at hidden text, and the formatting doesn't really matter
                WordHelpers.ChangeRangeTextRetrievalOptions(subjectRange, true, false);
                // Collapsing to the start makes each phrase search run forward from the beginning
                // of the story.
                subjectRange.Collapse(WdCollapseDirection.wdCollapseStart);

                // do the search
                return FindAllSearchPhraseMatches(subjectRange, selection);
            }
            finally
            {
                // release RCW
                if(subjectRange != null)
                {
                    // release RCW
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(subjectRange);
                }
            }
        }

        /// <summary>
        /// Creates the fraction symbol dictionary.
        /// </summary>
        private void CreateFractionSymbolDictionary()
        {
            // Ordinal comparison keeps lookups exact, and these keys must match the fraction
            // FindText values because GetMatchObjectForRange indexes by the found text.
            _fractionSymbols = new Dictionary<string,string>(StringComparer.Ordinal);
            _fractionSymbols.Add("1/2", "½");
            _fractionSymbols.Add("1/3", "⅓");
            _fractionSymbols.Add("1/4", "¼");
            _fractionSymbols.Add("3/4", "¾");
        }

        /// <summary>
        /// Finds all instances of rules in the provided range for all of the configured phrases 
        /// </summary>
        /// <param name="range">The range.</param>
        /// <param name="selection">The selection.</param>
        /// <returns>A list of all matched objects for all of the found rule matches.</returns>
        private List<ISymbolizerRuleMatch> FindAllSearchPhraseMatches(Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
        {
            // Matches from all phrases are appended in phrase order, not document order.
            List<ISymbolizerRuleMatch> matches = new List<ISymbolizerRuleMatch>();
            // Holds the current duplicate so the finally block can release it if the search throws
            // partway.
            Range findRange = null;
            try
            {
                // process find steps for this range
                foreach (SearchPhrase phrase in _searchPhrases)
                {
                    // check cancellation
                    if (IsCancelled) { return matches; }

                    // increment    
                    if (IsProgressObjectEnabled()) { _progressObject.Increment(); }

                    // duplicate to ensure no changes are sent back
                    findRange = range.Duplicate;

                    // do search
                    List<ISymbolizerRuleMatch> results = this.FindSingleSearchPhraseMatches(phrase, findRange, selection);
                    // FindSingleSearchPhraseMatches returns null when the range has no Find
                    // object, so null is treated as no matches.
                    if (results != null && results.Count > 0)
                    {
                        matches.AddRange(results);
                    }

                    // release RCW
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(findRange);
                    // Nulling after release stops the finally block from releasing the same RCW
                    // twice.
                    findRange = null;
                }
            }
            finally
            {
                // release final RCW
                if (findRange != null)
                {
                    // release RCW
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(findRange);
                }
            }

            // done
            if (IsProgressObjectEnabled())
            {
                // Runs only after a full pass; a cancelled search returns early from the loop and
                // skips this step.
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            // return
            return matches;
        }

        /// <summary>
        /// Finds all instances of the specified phrase in the provided range.
        /// </summary>
        /// <param name="searchPhrase">The search phrase object.</param>
        /// <param name="range">The range.</param>
        /// <param name="selection">The selection.</param>
        /// <returns>Itemized list of matching rule objects.</returns>
        private List<ISymbolizerRuleMatch> FindSingleSearchPhraseMatches(SearchPhrase searchPhrase, Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
        {
            // Returns the matches found so far even when the loop ends through cancellation or a
            // selection stop.
            List<ISymbolizerRuleMatch> matches = new List<ISymbolizerRuleMatch>();
            Microsoft.Office.Interop.Word.Find findObj = null;

            // flag
            bool hasSelection = (selection != null);

            try
            {
                // collapse
                range.Collapse(WdCollapseDirection.wdCollapseStart);

                // settings
                findObj = range.Find;
                // Null here means the caller gets null rather than an empty list.
                if (findObj == null) { return null; }

                // set options
                findObj.ClearAllFuzzyOptions();
                // Every option is reset because the Find object may still hold settings from an
                // earlier search.
                findObj.ClearFormatting();
                findObj.Forward = true;
                // wdFindStop keeps the search from wrapping to the start, which would find the
                // same matches again.
                findObj.Wrap = WdFindWrap.wdFindStop;
                findObj.Format = false;
                findObj.MatchWildcards = false;
                findObj.MatchWholeWord = false;
                findObj.MatchCase = searchPhrase.CaseSensitive;
                // Wildcards are off, so characters such as "(", "<" and "/" in FindText are
                // matched literally.
                findObj.Text = searchPhrase.FindText;

                // finding loop
                bool continueFind = true;
                // On each success Find moves the range onto the match, and the loop collapses it
                // past the match before searching again.
                while (continueFind)
                {
                    // check cancellation
                    if (IsCancelled) { break; }

                    // set find range    
                    findObj.Execute(
                            Replace: WdReplace.wdReplaceNone);

                    // check for result
                    if (findObj.Found)
                    {
                        // check if empty - then decide what to do
                        if (!string.IsNullOrEmpty(range.Text))
                        {
                            // >>> THERE IS TEXT IN THIS RESULT <<<

                            // check if someone had it in their selection
                            bool perform = true;
                            if (hasSelection)
                            {
                                // check whether should process - if not, stop processing
                                bool wasProcessed;
                                // A false wasProcessed ends the whole search for this phrase, not
                                // just this match.
                                perform = selection.InSelection(range, out wasProcessed);
                                if (!wasProcessed) { break; }
                            }

                            // process
                            if (perform && ValidatePhraseMatchRange(range, searchPhrase.Rule, searchPhrase))
                            {
                                ISymbolizerRuleMatch match = GetMatchObjectForRange(range, searchPhrase.Rule, searchPhrase);
                                if (match != null)
                                {
                                    matches.Add(match);
                                }
                            }

                            // advance search
                            int oldEnd = range.End;
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);
                            // If collapsing did not move past the old end, the range made no
                            // progress, so the loop stops instead of finding the same match
                            // forever.
                            if (range.Start < oldEnd)
                            {
                                // stop looking
                                continueFind = false;
                            }
                        }
                        else if (range.End < range.Start || range.End < 0)
                        {
                            // >>> THERE IS NO TEXT IN THIS RESULT <<<

                            // stop looking
                            continueFind = false;
                        }
                        else if (range.Start != range.End)
                        {
                            // >>> THERE IS NO TEXT IN THIS RESULT <<<

                            // advance search
                            int oldEnd = range.End;
                            // An empty match that still spans characters is skipped in the same
                            // way, again with a check that the range moved forward.
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);
                            if (range.Start < oldEnd)
                            {
                                // stop looking
                                continueFind = false;
                            }
                        }
                        else
                        {
                            // stop looking
                            continueFind = false;
                        }
                    }
                    else
                    {
                        // stop looking
                        continueFind = false;
                    }
                }
            }
            finally
            {
                // Only the Find object is released here; the range belongs to the caller, who
                // releases it.
                if (findObj != null)
                {
                    // release RCW
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(findObj);
                }
            }
            // Closes out the phrase search; an empty list means the phrase was not found, unlike
            // the null that signals no Find object.
            return matches;
        }

        /// <summary>
        /// Builds the match object for a found range. The range is duplicated so the match keeps
        /// its own copy after the search range moves on.
        /// </summary>
        private ISymbolizerRuleMatch GetMatchObjectForRange(Range matchRange, SymbolizerRuleType ruleType, SearchPhrase phrase)
        {
            string currentText = matchRange.Text;

            // nothing - skip
            if (string.IsNullOrEmpty(currentText)) { return null; }

            // setup rule
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                    return new SymbolizerRuleMatchSymbolTrademarkSign(matchRange.Duplicate,
                                null,
                                currentText);
                case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                    return new SymbolizerRuleMatchSymbolRegisteredMark(matchRange.Duplicate,
                                null,
                                currentText);
                case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                    return new SymbolizerRuleMatchSymbolCopyrightSign(matchRange.Duplicate,
                                null,
                                currentText);
                case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                    return new SymbolizerRuleMatchSymbolGte(matchRange.Duplicate,
                                null);
                case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                    return new SymbolizerRuleMatchSymbolLte(matchRange.Duplicate,
                                null);
                case SymbolizerRuleType.GlobalSymbolsEllipsis:
                    return new SymbolizerRuleMatchSymbolEllipsis(matchRange.Duplicate,
                                null,
                                currentText);
                case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                    // The indexer throws if the found text is not a dictionary key, so fraction
                    // FindText values and dictionary keys must stay identical.
                    return new SymbolizerRuleMatchSymbolFractionSign(matchRange.Duplicate,
                                null,
                                currentText,
                                _fractionSymbols[currentText]);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Decides from the neighbouring text whether a raw hit should become a match; rules
        /// without extra checks always pass.
        /// </summary>
        private bool ValidatePhraseMatchRange(Range matchRange, SymbolizerRuleType ruleType, SearchPhrase phrase)
        {
            // validate
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                    // always valid
                    return true;

                case SymbolizerRuleType.GlobalSymbolsEllipsis:
                    return ValidatePhraseMatchRange_SymbolsEllipsis(matchRange, phrase);

                case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                    return ValidatePhraseMatchRange_SymbolsFractionSigns(matchRange, phrase);

                default:
                    // invalid
                    return false;
            }
        }

        /// <summary>
        /// Rejects fractions joined to other visible characters: "11/2" or "1/23" is skipped, while
        /// "1/2" next to a space, control character or boundary character passes.
        /// </summary>
        private bool ValidatePhraseMatchRange_SymbolsFractionSigns(Range matchRange, SearchPhrase phrase)
        {
            // check what's before and after
            string prev = WordHelpers.GetPreviousCharacterText(matchRange);
            if (!string.IsNullOrEmpty(prev) && prev.Length == 1 && prev[0] > ' ' &&  !prev[0].IsWordboundaryForLetterOrNumber())
            {
                return false;
            }
            string next = WordHelpers.GetNextCharacterText(matchRange);
            if (!string.IsNullOrEmpty(next) && next.Length == 1 && next[0] > ' ' && !next[0].IsWordboundaryForLetterOrNumber())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Skips three dots that are part of a longer run of dots, such as "....", so only an exact
        /// three-dot sequence becomes a match.
        /// </summary>
        private bool ValidatePhraseMatchRange_SymbolsEllipsis(Range matchRange, SearchPhrase phrase)
        {
            // check what's before and after
            string prev = WordHelpers.GetPreviousCharacterText(matchRange);
            if (prev == ".")
            {
                // fourth dot
                return false;
            }
            string next = WordHelpers.GetNextCharacterText(matchRange);
            if (next == ".")
            {
                // fourth dot
                return false;
            }

            return true;
        }

        /// <summary>
        /// Symbol rules (TM), (R) and (C) are searched without case sensitivity, so "(tm)" and
        /// "(c)" match too.
        /// </summary>
        private void AddPhrasesForRule(SymbolizerRuleType ruleType)
        {
            switch (ruleType)
            {
                case SymbolizerRuleType.GlobalSymbolsTrademarkSign:
                    _searchPhrases.Add(new SearchPhrase("(TM)", "™", false, ruleType));
                    break;
                case SymbolizerRuleType.GlobalSymbolsRegisteredMark:
                    _searchPhrases.Add(new SearchPhrase("(R)", "®", false, ruleType));
                    break;
                case SymbolizerRuleType.GlobalSymbolsCopyrightSign:
                    _searchPhrases.Add(new SearchPhrase("(C)", "©", false, ruleType));
                    break;
                case SymbolizerRuleType.GlobalSymbolsMoreThanOrEqual:
                    _searchPhrases.Add(new SearchPhrase(">=", "≥", true, ruleType));
                    break;
                case SymbolizerRuleType.GlobalSymbolsLessThanOrEqual:
                    _searchPhrases.Add(new SearchPhrase("<=", "≤", true, ruleType));
                    break;
                case SymbolizerRuleType.GlobalSymbolsEllipsis:
                    _searchPhrases.Add(new SearchPhrase("...", "…", true, ruleType));
                    break;
                case SymbolizerRuleType.GlobalSymbolsFractionSigns:
                    AddPhrasesForRule_SymbolsFractionSigns();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Replacement text is taken from the fraction dictionary, so the constructor must build it
        /// before rules are configured.
        /// </summary>
        private void AddPhrasesForRule_SymbolsFractionSigns()
        {
            // parts
            _searchPhrases.Add(new SearchPhrase(
                findText: "1/2",
                replacementText: _fractionSymbols["1/2"],
                caseSensitive: true,
                ruleType: SymbolizerRuleType.GlobalSymbolsFractionSigns
                ));
            _searchPhrases.Add(new SearchPhrase(
                findText: "1/3",
                replacementText: _fractionSymbols["1/3"],
                caseSensitive: true,
                ruleType: SymbolizerRuleType.GlobalSymbolsFractionSigns
                ));
            _searchPhrases.Add(new SearchPhrase(
                findText: "1/4",
                replacementText: _fractionSymbols["1/4"],
                caseSensitive: true,
                ruleType: SymbolizerRuleType.GlobalSymbolsFractionSigns
                ));
            _searchPhrases.Add(new SearchPhrase(
                findText: "3/4",
                replacementText: _fractionSymbols["3/4"],
                caseSensitive: true,
                ruleType: SymbolizerRuleType.GlobalSymbolsFractionSigns
                ));
        }

        /// <summary>
        /// Holds one search string and its replacement, case option and owning rule. Flags and
        /// Phrase are never set in this class.
        /// </summary>
        private class SearchPhrase
        {
            public SearchPhrase(string findText, string replacementText, bool caseSensitive, SymbolizerRuleType ruleType)
            {
                this.FindText = findText;
                this.ReplacementText = replacementText;
                this.CaseSensitive = caseSensitive;
                this.Rule = ruleType;
            }

            public string FindText { get; set; }

            public string ReplacementText { get; set; }

            public bool CaseSensitive { get; set; }

            public SymbolizerRuleType Rule { get; set; }

            public int Flags { get; set; }

            public SymbolizerRulePhrase Phrase { get; set; }
        }
    }
}
