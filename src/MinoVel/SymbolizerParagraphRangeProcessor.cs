/*
 * Finds symbolization rule matches in the plain text of one paragraph range and turns them into
 * match objects built on Word ranges. ConfigureFromProfile builds a phrase finder and a regex
 * finder from a profile. Each Process call then reads the range text, collects text matches from
 * whichever finders are active, sorts them and has them translated into Word ranges. Each match
 * whose range checks out is wrapped by CreateRuleMatchObject in a rule-specific match object and
 * appended to a match list that grows across calls until ClearMatches replaces it. Ranges of
 * discarded matches have their COM objects released.
 */
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Progress;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// The class of range processor for symbolization, intended to work in paragraph mode
    /// </summary>
    class SymbolizerParagraphRangeProcessor: WordRangeProcessorBase
    {
        /// <summary>
        /// Searches the paragraph text for profile phrases; it is built with the document language
        /// in CreateObjects.
        /// </summary>
        private SymbolizerPhraseFinder _phraseFinder;
        private SymbolizerRegexFinder _regexFinder;
        /// <summary>
        /// Both flags come from the finders' IsActivated after configuration; Process consults a
        /// finder only when its flag is set, and Validate fails when both are false.
        /// </summary>
        private bool _usePhraseFinder;
        private bool _useRegexFinder;
        /// <summary>
        /// Accumulates match objects across Process calls; it stays null until ConfigureFromProfile
        /// or ClearMatches creates it, so one of those must run before Process appends to it.
        /// </summary>
        private List<ISymbolizerRuleMatch> _matchList;
        private string _docLanguage = string.Empty;
        /// <summary>
        /// Handed to the text-to-range translator in Process.
        /// </summary>
        private int _wordVersion;




        //methods
        public SymbolizerParagraphRangeProcessor(string docLanguage)
        {
            // The language is only stored here; CreateObjects later passes it to the phrase
            // finder, and nothing can be searched until ConfigureFromProfile runs.
            _docLanguage = docLanguage;
        }



        #region === OBJECT PROPERTIES ===


        public int WordVersion
        {
            get { return _wordVersion; }
            set { _wordVersion = value; }
        }


        public Word.Application AppObject { get; set; }


        #endregion



        #region === DATA ACCESS METHODS ===


        /// <summary>
        /// With releaseComObjects set, every held match releases its Word COM objects before the
        /// list is replaced; with the default false the old matches are only dropped from this
        /// object, so other holders can still use them.
        /// </summary>
        public void ClearMatches(bool releaseComObjects = false)
        {
            if (releaseComObjects && _matchList != null && _matchList.Count > 0)
            {
                foreach (ISymbolizerRuleMatch rm in _matchList)
                {
                    rm.ReleaseComObjects();
                }
            }
            _matchList = new List<ISymbolizerRuleMatch>();
        }


        /// <summary>
        /// Rebuilds both finders from the profile and passes langFilter to each unchanged; a null
        /// profile throws before any state changes.
        /// </summary>
        public void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            CreateObjects(profile, langFilter);
        }


        /// <summary>
        /// When no list exists yet this returns a fresh empty list, so items added to that result
        /// are not kept.
        /// </summary>
        public List<ISymbolizerRuleMatch> Matches
        {
            get { return _matchList ?? new List<ISymbolizerRuleMatch>(); }
        }
        #endregion



        #region === MULTISTEP OBJECT METHODS ===

        /// <summary>
        /// Usable only when at least one finder is active; the owning range processor uses this
        /// result to decide whether paragraph processing runs at all.
        /// </summary>
        public override bool Validate()
        {
            if (!_useRegexFinder && !_usePhraseFinder)
            {
                return false;
            }

            return true;
        }


        protected bool IsProgressObjectEnabled()
        {
            return false;
        }

        #endregion



        #region === RANGE PROCESSING METHODS ===

        /// <summary>
        /// Handles one paragraph range: returns false for a null range or one with no text,
        /// otherwise true, even when nothing matched.
        /// </summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            if (range == null)
            {
                return false;
            }


            string rangeText = range.Text;
            if (string.IsNullOrEmpty(rangeText))
            {
                return false;
            }


            // Regex matches are gathered before phrase matches, but the sort below sets their
            // final order.
            List<SymbolizerRuleTextMatch> matches = new List<SymbolizerRuleTextMatch>();
            if (_useRegexFinder)
            {
                matches.AddRange(_regexFinder.Search(rangeText));
            }

            if (_usePhraseFinder)
            {
                matches.AddRange(_phraseFinder.Search(rangeText));
            }

            SymbolizerRuleTextMatchHelpers.SortMatches(matches);
            // Turns text offsets within rangeText into Word ranges on each match, which are read
            // below as MatchRange and ContextRange.
            SymbolizerParagraphTextMatchToRangeTranslator.SetMatchRanges(range, AppObject, _wordVersion, matches);


            // Without an application object the IsObjectValid check is skipped, and any non-null
            // MatchRange counts as valid.
            bool checkObjValidity = (AppObject != null);
            foreach (SymbolizerRuleTextMatch textMatch in matches)
            {
                bool isMatchRangeValid = (textMatch.MatchRange != null);
                if (isMatchRangeValid && checkObjValidity)
                {
                    isMatchRangeValid = AppObject.IsObjectValid(textMatch.MatchRange);
                }

                if (isMatchRangeValid)
                {
                    // A null result means the rule type has no match class here or its context
                    // data had the wrong shape; such a match is neither kept nor released.
                    ISymbolizerRuleMatch ruleMatch = CreateRuleMatchObject(textMatch);
                    if (ruleMatch != null)
                    {
                        // A match whose range context fails the check releases its COM objects at
                        // once, since nothing else keeps it; the diagnostic line is logged in both
                        // cases.
                        if (this.IsValidMatchObject(ruleMatch))
                        {
                            _matchList.Add(ruleMatch);
                        }
                        else
                        {
                            ruleMatch.ReleaseComObjects();
                        }
                        Logger.Debug(string.Format("FROM PARAGRAPH: {0}", ruleMatch.GetDiagnosticInfo()));
                    }
                }
                else
                {
                    // An unusable match still owns its ranges, so both are released here; a
                    // COMException during release is ignored so the remaining matches are still
                    // handled.
                    try
                    {
                        if (textMatch.MatchRange != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(textMatch.MatchRange);
                        }
                        if (textMatch.ContextRange != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(textMatch.ContextRange);
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                    }
                }
            }


            return true;
        }


        /// <summary>
        /// Null counts as invalid; otherwise the match's own IsRangeContextValid decides.
        /// </summary>
        private bool IsValidMatchObject(ISymbolizerRuleMatch ruleMatch)
        {
            if (ruleMatch == null)
            {
                return false;
            }

            return ruleMatch.IsRangeContextValid();
        }


        /// <summary>
        /// Maps the text match's rule type to its match class. ContextInfo is unboxed as an int
        /// with null treated as 0, so a context holding another type throws InvalidCastException
        /// here; rule types not listed leave the result null.
        /// </summary>
        private ISymbolizerRuleMatch CreateRuleMatchObject(SymbolizerRuleTextMatch textMatch)
        {
            if (textMatch == null)
            {
                throw new ArgumentNullException("textMatch");
            }

            ISymbolizerRuleMatch ruleMatch = null;
            SymbolizerRuleType rt = textMatch.RuleType;
            switch (rt)
            {
                case SymbolizerRuleType.GlobalNbspsBeforeUom:
                    ruleMatch = new SymbolizerRuleMatchNbspsBeforeUom
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text
                    );
                    break;
                case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                    ruleMatch = new SymbolizerRuleMatchNbspsBeforeParticle
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text
                    );
                    break;
                case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                    ruleMatch = new SymbolizerRuleMatchNbspsBeforeTitle
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text
                    );
                    break;
                case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                    ruleMatch = new SymbolizerRuleMatchNbspsAfterNumberedNoun
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text
                    );
                    break;
                case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                    ruleMatch = new SymbolizerRuleMatchNbspsAfterPreposition
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text
                    );
                    break;

                case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                    ruleMatch = new SymbolizerRuleMatchNbspsInsidePhrase
                    (
                        textMatch.MatchRange,
                        textMatch.Phrase.Text
                    );
                    break;
                // The replace-phrase rule takes the phrase's replacement text instead of a context
                // range.
                case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                    ruleMatch = new SymbolizerRuleMatchNbspsReplacePhrase
                    (
                        textMatch.MatchRange,
                        textMatch.Phrase.Text,
                        textMatch.Phrase.ReplacementText
                    );
                    break;


                case SymbolizerRuleType.EngNbspGlueDayMonth:
                    // This rule expects a Tuple<int, bool> context; anything else, including null,
                    // leaves ruleMatch null, and the caller skips the match.
                    Tuple<int, bool> engDayMonthTplData = textMatch.ContextInfo as Tuple<int, bool>;
                    if (engDayMonthTplData != null)
                    {
                        ruleMatch = new SymbolizerRuleMatchEngNbspGlueDayMonth
                        (
                            textMatch.MatchRange,
                            textMatch.ContextRange,
                            engDayMonthTplData.Item1,
                            textMatch.Phrase.Text,
                            engDayMonthTplData.Item2
                        );
                    }
                    break;
                case SymbolizerRuleType.RusNbspGlueDayMonth:
                    ruleMatch = new SymbolizerRuleMatchRusNbspGlueDayMonth
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text
                    );
                    break;
                // Both year-abbreviation rules share one match class and are told apart by the
                // rule type passed last.
                case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                    ruleMatch = new SymbolizerRuleMatchRusNbspGlueYearAbbrev
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text,
                        textMatch.RuleType
                    );
                    break;
                case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                    ruleMatch = new SymbolizerRuleMatchRusNbspGlueYearAbbrev
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange,
                        (int)(textMatch.ContextInfo ?? 0),
                        textMatch.Phrase.Text,
                        textMatch.RuleType
                    );
                    break;
                // The second argument is a Duplicate, a separate Range object over the same span
                // as the match range, and the raw matched text is passed instead of the phrase.
                case SymbolizerRuleType.RusNbspGlueInitials:
                    ruleMatch = new SymbolizerRuleMatchRusNbspGlueInitials
                    (
                        textMatch.MatchRange,
                        textMatch.MatchRange.Duplicate,
                        textMatch.MatchText
                    );
                    break;

                // Built like the initials rule: a duplicate of the match range plus the raw
                // matched text.
                case SymbolizerRuleType.JpFwToHf:
                    ruleMatch = new SymbolizerRuleMatchJpFwToHf
                    (
                        textMatch.MatchRange,
                        textMatch.MatchRange.Duplicate,
                        textMatch.MatchText
                    );
                    break;

                case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                    ruleMatch = new SymbolizerRuleMatchNbspAsThousandSeparator
                    (
                        textMatch.MatchRange,
                        textMatch.ContextRange
                    );
                    break;
            }

            return ruleMatch;
        }


        /// <summary>
        /// The phrase finder must commit its phrases before its IsActivated is read.
        /// ClearMatches(false) then starts an empty list without releasing matches from any earlier
        /// configuration.
        /// </summary>
        private void CreateObjects(SymbolizerProfile profile, List<string> langFilter = null)
        {
            _phraseFinder = new SymbolizerPhraseFinder(_docLanguage);
            _phraseFinder.ConfigureFromProfile(profile, langFilter);
            _phraseFinder.CommitPhrases();

            _regexFinder = new SymbolizerRegexFinder();
            _regexFinder.ConfigureFromProfile(profile, langFilter);

            _usePhraseFinder = _phraseFinder.IsActivated;
            _useRegexFinder = _regexFinder.IsActivated;

            this.ClearMatches(false);
        }


        #endregion
    }
}
