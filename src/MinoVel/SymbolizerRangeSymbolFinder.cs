/*
 * Sets a SymbolizerSymbolFinder's rule switches from a profile, runs it on the whole text of a
 * range, and turns each text hit into a rule match that holds Word ranges. ConfigureFromProfile
 * has to run before Search, because Search returns an empty list while the finder is not
 * activated. Search reads the text from a duplicate range and maps each hit's offsets through
 * RangePositionMap. It then filters hits by the selection, reports progress, and builds the match
 * for the hit's rule type in CreateMatch. Ranges that go into a match are handed over to it, and
 * every other range is released.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia.Languages;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Symbolizer finder for the sign rules (SymbolizerSymbolFinder): scans the range's text and
    /// maps every hit back to document ranges as a rule match.
    /// </summary>
    internal class SymbolizerRangeSymbolFinder : SymbolizerRangeProcessorBase
    {
        /// <summary>
        /// Holds both the rule switches and the text search; this class only sets the switches and
        /// maps the results to ranges.
        /// </summary>
        private readonly SymbolizerSymbolFinder _finder = new SymbolizerSymbolFinder();

        /// <summary>
        /// Delegates to the finder, so it reflects the switches the last ConfigureFromProfile call
        /// set.
        /// </summary>
        public bool IsActivated
        {
            get { return _finder.IsActivated; }
        }

        public override bool Validate()
        {
            return IsActivated;
        }

        /// <summary>
        /// The language rules (Russian number sign, French spaces) need a language filter that
        /// names their language; without one only the global rules are configured.
        /// </summary>
        public override void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
        {
            if (profile == null) { throw new ArgumentNullException("profile"); }

            _finder.DegreeSign = profile.IsRuleActive(SymbolizerRuleType.GlobalSymbolsDegreeSign);
            _finder.MultiplicationSign = profile.IsRuleActive(SymbolizerRuleType.GlobalSymbolsMultiplicationSign);
            _finder.SpacesAfterEndPunct = profile.IsRuleActive(SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct);
            _finder.SpacesBeforeBracket = profile.IsRuleActive(SymbolizerRuleType.GlobalInsertSpacesBeforeBracket);
            _finder.SpacesAfterBracket = profile.IsRuleActive(SymbolizerRuleType.GlobalInsertSpacesAfterBracket);
            _finder.Slash = profile.IsRuleActive(SymbolizerRuleType.GlobalInsertSpacesAroundSlash);
            SymbolizerRuleSettings slashSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalInsertSpacesAroundSlash);
            // Falls back to NoSpaces when the rule has no settings or its Parameters are not a
            // SymbolizerSlashSpacing. The value is set even when the slash rule is off, and
            // CreateMatch passes it to every slash match.
            _finder.SlashSpacing = (slashSettings != null && slashSettings.Parameters is SymbolizerSlashSpacing) ? (SymbolizerSlashSpacing)slashSettings.Parameters : SymbolizerSlashSpacing.NoSpaces;

            // The language switches are reset first, so a previous call's language rules do not
            // survive a call with no language filter.
            _finder.RusNumberSign = _finder.FrePunct = _finder.FreColonOnly = false;
            if (langFilter == null || langFilter.Count == 0) { return; }

            // Needs both the rule to be active and at least one filter entry that matches "ru".
            _finder.RusNumberSign = profile.IsRuleActive(SymbolizerRuleType.RusSymbolNumber) && langFilter.Exists(l => LanguageHelpers.IsLanguageFilterMatch(l, "ru"));
            // Only the mutually exclusive language-specific settings chosen for this filter are
            // examined. Either French rule turns FrePunct on, while FreColonOnly follows the last
            // French rule in the sequence.
            foreach (var settings in profile.GetMutuallyExclusiveLanguageSpecificRuleSettings(langFilter))
            {
                SymbolizerRuleType type = settings.Item2.Rule.Type;
                if (type == SymbolizerRuleType.FreNbspColon || type == SymbolizerRuleType.FreNbspPunctAndGuillemets)
                {
                    _finder.FrePunct = true;
                    _finder.FreColonOnly = (type == SymbolizerRuleType.FreNbspColon);
                }
            }
        }

        /// <summary>
        /// The base processing entry point is not supported here; callers must use Search to get
        /// matches.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            throw new InvalidOperationException("SymbolizerRangeSymbolFinder should be used by calling Search method.");
        }

        /// <summary>
        /// Finds the configured rules' matches in the range (within the selection when one is
        /// given), in the finder's order.
        /// </summary>
        public List<ISymbolizerRuleMatch> Search(Range storyRange, WordDocumentSelection selection)
        {
            if (storyRange == null) { throw new ArgumentNullException("storyRange"); }

            var matches = new List<ISymbolizerRuleMatch>();
            if (!IsActivated) { return matches; }

            Range subjectRange = null;
            try
            {
                subjectRange = storyRange.Duplicate;
                // Text retrieval options are changed on the duplicate, not on the caller's range.
                // The hit offsets refer to the text read right after this call.
                WordHelpers.ChangeRangeTextRetrievalOptions(subjectRange, true, false);
                List<SymbolizerRuleTextMatch> hits = _finder.Search(subjectRange.Text);
                if (IsProgressObjectEnabled())
                {
                    _progressObject.SetCurrentStepTotal(hits.Count);
                    _progressObject.SetOptimumStepNotificationSize();
                }

                // Offsets are taken from the start of subjectRange. The map reads the
                // per-character bounds only when a direct offset lookup fails to find the expected
                // text.
                var map = new SymbolizerParagraphTextMatchToRangeTranslator.RangePositionMap(subjectRange);
                foreach (SymbolizerRuleTextMatch hit in hits)
                {
                    if (IsCancelled) { break; }
                    if (IsProgressObjectEnabled()) { _progressObject.Increment(); }

                    Range working = map.GetRange(hit.MatchStart, hit.MatchEnd, hit.MatchText);
                    // The context range is looked up only when the match range was found. A hit
                    // that lacks either range is dropped, and any range it did get is released.
                    Range context = (working == null) ? null : map.GetRange(hit.ContextStart, hit.ContextEnd, hit.ContextText);
                    bool perform = (context != null);
                    if (perform && selection != null)
                    {
                        // The check uses the context range. When the selection reports that the
                        // search cannot continue, the search stops, but matches already collected
                        // are still returned.
                        bool canContinue;
                        perform = selection.InSelection(context, out canContinue);
                        if (!canContinue)
                        {
                            ReleaseRanges(working, context);
                            break;
                        }
                    }
                    // A match keeps the working and context ranges. Rule types with no case in
                    // CreateMatch give null, so their ranges are released instead.
                    ISymbolizerRuleMatch match = perform ? CreateMatch(hit, working, context) : null;
                    if (match != null) { matches.Add(match); }
                    else { ReleaseRanges(working, context); }
                }
                // The progress step is completed only when the loop was not cancelled.
                if (IsProgressObjectEnabled() && !IsCancelled)
                {
                    _progressObject.IncrementToEnd();
                    _progressObject.NextStep();
                }
            }
            finally
            {
                // Runs even if the search throws. The matches' ranges are separate duplicates made
                // by the map, so releasing this range leaves them with the matches.
                if (subjectRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(subjectRange); }
            }
            return matches;
        }

        private ISymbolizerRuleMatch CreateMatch(SymbolizerRuleTextMatch hit, Range working, Range context)
        {
            // The hit's ContextInfo is cast without a check; any type other than HitInfo would
            // throw InvalidCastException here.
            var info = (SymbolizerSymbolFinder.HitInfo)hit.ContextInfo;
            switch (hit.RuleType)
            {
                case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                    // The fifth argument is true when there is at least one ordinary space; for
                    // example, SpaceCount 1 gives true and SpaceCount 0 gives false.
                    return new SymbolizerRuleMatchSymbolDegreeSign(working, context, info.SpaceCount, info.NbspCount, info.SpaceCount > 0, info.Sign, info.Symbol, info.Certainty);
                case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                    return new SymbolizerRuleMatchSymbolMultiplicationSign(working, context, info.Sign, info.Certainty);
                case SymbolizerRuleType.RusSymbolNumber:
                    return new SymbolizerRuleMatchRusSymbolNumber(working, context, info.SpaceCount, info.NbspCount, true);
                case SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct:
                    return new SymbolizerRuleMatchInsertSpacesAfterEndPunct(working, context, hit.MatchText, info.Flag);
                case SymbolizerRuleType.GlobalInsertSpacesBeforeBracket:
                    return new SymbolizerRuleMatchInsertSpacesBeforeBracket(working, context, hit.MatchText);
                case SymbolizerRuleType.GlobalInsertSpacesAfterBracket:
                    return new SymbolizerRuleMatchInsertSpacesAfterBracket(working, context, hit.MatchText);
                case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                    // Uses the slash spacing set in ConfigureFromProfile for every hit, together
                    // with the spacing counts and characters found around the slash.
                    return new SymbolizerRuleMatchInsertSpacesAroundSlash(working, context, _finder.SlashSpacing, info.SpaceCount, info.SpaceCountAfter, info.CharsBefore, info.CharsAfter, info.Flag);
                case SymbolizerRuleType.FreNbspColon:
                case SymbolizerRuleType.FreNbspPunctAndGuillemets:
                    // Only the first character of Sign is passed, so Sign must not be empty for
                    // the French rules.
                    return new SymbolizerRuleMatchInsertNbspNearPunct(working, context, info.Sign[0], info.Flag, info.SpaceCount);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Either range may be null, since a hit can fail to get one or both ranges.
        /// </summary>
        private static void ReleaseRanges(Range working, Range context)
        {
            if (working != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(working); }
            if (context != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(context); }
        }
    }
}
