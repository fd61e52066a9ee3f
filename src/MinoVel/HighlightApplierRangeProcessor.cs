/*
 * Highlights, in one Word colour index, the matches of a list of text items inside a range.
 * AddTextItems keeps only the usable items. Process first runs each non-regex item through Word's
 * Find on a copy of the range. Then, if any expression compiles, it walks the range's paragraphs
 * and maps regex offsets in each paragraph's text back to Word ranges. Compiled expressions are
 * cached in _regexes until the item list changes. A selection, when given, limits which matches
 * are coloured and can stop a Find loop early. ProcessedCount keeps growing across every Process
 * call on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using Range = Microsoft.Office.Interop.Word.Range;

namespace MinoVel
{
    /// <summary>
    /// Highlights, in one colour, every match of the enabled text items within a range and an
    /// optional selection: plain-text items through Word's Find, regular expressions on each
    /// paragraph's text.
    /// </summary>
    class HighlightApplierRangeProcessor : HighlightRangeProcessorBase
    {
        /// <summary>
        /// Holds both Find items and regular-expression items, but only those that passed the
        /// AddTextItems filter.
        /// </summary>
        private readonly List<SimpleFormattableTextItem> _textItems = new List<SimpleFormattableTextItem>();
        /// <summary>
        /// Each entry pairs a compiled expression with the group number to highlight; null means
        /// the cache must be rebuilt on next use.
        /// </summary>
        private List<Tuple<Regex, int>> _regexes;
        private int _processedCount;

        public HighlightApplierRangeProcessor(Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            // Protection is checked once here, so a later change to the document's protection is
            // not seen by this instance.
            IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
        }

        public int HighlightColor { get; set; }
        public Application AppObject { get; set; }
        public int WordVersion { get; set; }

        /// <summary>Number of matches highlighted across all processed ranges.</summary>
        public int ProcessedCount { get { return _processedCount; } }

        /// <summary>True when any enabled regular-expression item compiles.</summary>
        public bool HasValidRegex { get { return GetRegexes().Count > 0; } }

        public void AddTextItems(IEnumerable<SimpleFormattableTextItem> collection)
        {
            if (collection == null)
                return;
            // A null, disabled or empty-FindText item never enters the list, so nothing later has
            // to check for them.
            _textItems.AddRange(collection.Where(i => i != null && !i.Disabled && !string.IsNullOrEmpty(i.FindText)));
            // Dropping the cache makes GetRegexes recompile and include any new expression items.
            _regexes = null;
        }

        public override bool Validate()
        {
            // This does not check that any expression compiles, so a list made only of invalid
            // expressions still passes.
            return _textItems.Count > 0 && HighlightColor > 0 && WordVersion >= WordConstants.Word2000;
        }

        public override bool Process(Range range, WordDocumentSelection selection)
        {
            var textItems = _textItems.Where(i => i.Type != SearchableTextItemType.RegularExpression).ToList();
            // Counting paragraphs only when an expression compiles makes paraCount 0 skip the
            // whole paragraph pass.
            int paraCount = HasValidRegex ? WordHelpers.GetParagraphCount(range) : 0;
            if (IsProgressObjectEnabled())
            {
                // There is one progress unit per Find item and one per paragraph; for example, 3
                // items and 40 paragraphs give 43.
                _progressObject.SetCurrentStepTotal(textItems.Count + paraCount);
                _progressObject.SetOptimumStepNotificationSize();
            }

            // Accumulated with |=, so one highlighted match anywhere makes the result true.
            bool result = false;
            foreach (var item in textItems)
            {
                // Cancelling returns false even when matches were already highlighted.
                if (IsCancelled)
                    return false;
                // The copy is collapsed and moved by Find, so the caller's range stays put and its
                // original End is passed as the limit.
                Range itemRange = range.Duplicate;
                try
                {
                    result |= HighlightTextMatches(item, itemRange, range.End, selection);
                }
                finally
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(itemRange);
                }
                if (IsProgressObjectEnabled())
                    _progressObject.Increment();
            }

            if (paraCount > 0)
            {
                Paragraphs paragraphs = range.Paragraphs;
                try
                {
                    foreach (Paragraph paragraph in paragraphs)
                    {
                        if (IsCancelled)
                            return false;
                        Range paraRange = paragraph.Range;
                        result |= HighlightRegexMatches(paraRange, selection);
                        // Each paragraph and its range are handed to ReleaseComObject as soon as
                        // they are done.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                        if (IsProgressObjectEnabled())
                            _progressObject.Increment();
                    }
                }
                finally
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
                }
            }

            if (IsCancelled)
                return false;
            if (IsProgressObjectEnabled())
            {
                // This fills any units not yet counted before moving on to the next step.
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }
            return result;
        }

        /// <summary>
        /// Builds the cache lazily on first use.
        /// </summary>
        private List<Tuple<Regex, int>> GetRegexes()
        {
            if (_regexes != null)
                return _regexes;

            _regexes = new List<Tuple<Regex, int>>();
            foreach (var item in _textItems.Where(i => i.Type == SearchableTextItemType.RegularExpression))
            {
                try
                {
                    // Matching ignores case unless the item asks for a case-sensitive search.
                    var regex = new Regex(item.FindText, item.CaseSensitiveSearchEnabled ? RegexOptions.None : RegexOptions.IgnoreCase);
                    // A group the expression does not define falls back to the whole match.
                    int group = regex.GetGroupNumbers().Contains(item.RegexCapturingGroupIndex) ? item.RegexCapturingGroupIndex : 0;
                    _regexes.Add(Tuple.Create(regex, group));
                }
                catch (ArgumentException)
                {
                    // An invalid expression is skipped.
                }
            }
            // The list is empty when there are no expression items or none compile, and
            // HasValidRegex then reads false.
            return _regexes;
        }

        /// <summary>Searches forward from the range's start up to limit and highlights each match found.</summary>
        private bool HighlightTextMatches(SimpleFormattableTextItem item, Range range, int limit, WordDocumentSelection selection)
        {
            Find find = null;
            bool found = false;
            try
            {
                // Collapsing to the start makes Find search forward from the range's start; each
                // Execute then moves the range onto the match.
                range.Collapse(WdCollapseDirection.wdCollapseStart);
                find = range.Find;
                if (find == null)
                    return false;

                find.ClearFormatting();
                find.Text = item.FindText;
                find.Forward = true;
                // With wdFindStop the search ends at the document's end instead of wrapping
                // around.
                find.Wrap = WdFindWrap.wdFindStop;
                find.Format = false;
                find.MatchWildcards = item.UseWordWildcardsSearchEnabled;
                find.MatchWholeWord = item.FindWholeWordsSearchEnabled;
                find.MatchCase = item.CaseSensitiveSearchEnabled;

                // A match that ends past the limit stops the loop unhighlighted; for example, a
                // match ending at 105 with a limit of 100.
                while (!IsCancelled && find.Execute(Replace: WdReplace.wdReplaceNone) && find.Found && range.End <= limit)
                {
                    bool goOn = true;
                    // Empty matches are skipped, and InSelection may clear goOn to end the search
                    // after this match.
                    if (range.Start < range.End && InSelection(range, selection, out goOn))
                    {
                        range.HighlightColorIndex = (WdColorIndex)HighlightColor;
                        _processedCount++;
                        found = true;
                    }
                    // The end is kept so the check below can tell whether collapsing moved past
                    // the match.
                    int end = range.End;
                    range.Collapse(WdCollapseDirection.wdCollapseEnd);
                    // Breaking when the start did not advance stops the loop from finding the same
                    // place again and again.
                    if (!goOn || range.Start < end || range.Start >= limit)
                        break;
                }
            }
            finally
            {
                if (find != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
            }
            return found;
        }

        private bool HighlightRegexMatches(Range paraRange, WordDocumentSelection selection)
        {
            string text = paraRange.Text;
            // The paragraph's trailing auxiliary characters are removed so that regex offsets line
            // up with the paragraph range.
            WordHelpers.ParagraphTextRemoveFinalAuxiliaryChars(ref text);
            if (string.IsNullOrEmpty(text))
                return false;

            var matches = new List<SimpleRangeMatch>();
            foreach (var regex in GetRegexes())
            {
                for (Match match = regex.Item1.Match(text); match.Success; match = match.NextMatch())
                {
                    // The group number is the item's own group, or 0 (the whole match) when the
                    // expression does not define it.
                    Group group = match.Groups[regex.Item2];
                    // MatchEnd is inclusive: a group at index 4 with length 3 gives MatchStart 4
                    // and MatchEnd 6; unmatched or empty groups are dropped.
                    if (group.Success && group.Length > 0)
                        matches.Add(new SimpleRangeMatch { MatchStart = group.Index, MatchEnd = group.Index + group.Length - 1, MatchText = group.Value, IsValid = true });
                }
            }
            if (matches.Count == 0)
                return false;

            // Overlapping matches of different expressions are dropped, the earlier one kept.
            SimpleRangeMatchHelpers.SortAndFilterRegexMatches(matches);
            // This fills each match's Range from its offsets within paraRange; a match left
            // without a range, or marked invalid, is skipped below.
            ParagraphTextMatchToRangeTranslator.SetMatchRanges(paraRange, AppObject, WordVersion,
                matches.Cast<IMatchedTextRangeInfo>().ToList(), false, true);

            bool found = false;
            foreach (var match in matches.Where(m => m.IsValid && m.Range != null))
            {
                bool goOn;
                if (InSelection(match.Range, selection, out goOn))
                {
                    match.Range.HighlightColorIndex = (WdColorIndex)HighlightColor;
                    _processedCount++;
                    found = true;
                }
                // Each match range is released whether or not it was highlighted.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
            }
            return found;
        }

        private static bool InSelection(Range range, WordDocumentSelection selection, out bool goOn)
        {
            // With no selection, every range counts as inside and searching continues.
            goOn = true;
            if (selection == null)
                return true;
            bool shrunk;
            // The shrunk result is not used here.
            return selection.InSelectionShrinkable(range, out goOn, out shrunk);
        }
    }
}
