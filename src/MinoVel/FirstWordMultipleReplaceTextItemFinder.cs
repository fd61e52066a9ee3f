/*
 * Finds, one Word range at a time, the first match among a set of multiple-replace search items.
 * Plain-text items are searched with Word's Find, and regular expressions are run with .NET Regex
 * over the paragraph text. AddTextItems splits the items into a text list and a regex list, drops
 * duplicates and precompiles the patterns. Process then picks a list by TextItemType, finds the
 * first match, and keeps its range, item and regex replacement in the FirstMatch properties. Items
 * whose pattern is invalid, or whose Find raises a known COM error, are flagged, skipped
 * afterwards and reported by FailedItemsInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Word;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

namespace MinoVel
{
    #region FirstWordMultipleReplaceTextItemFinder
    /// <summary>
    /// Process overrides the base class entry point and returns true once a match is stored in the
    /// FirstMatch properties. A false return means this range held no usable match for the current
    /// item type.
    /// </summary>
    internal class FirstWordMultipleReplaceTextItemFinder : WordRangeProcessorBase
    {
        /// <summary>
        /// Optional. When it is null, every progress increment is skipped, so the finder runs
        /// without progress reporting.
        /// </summary>
        protected MultiStepProgress _progressObject;

        public MultiStepProgress ProgressObject
        {
            get { return _progressObject; }
            set { _progressObject = value; }
        }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        /// <summary>
        /// Passed unchanged to ParagraphTextMatchToRangeTranslator.SetMatchRanges when regex
        /// offsets are turned into Word ranges. The plain-text path does not read it.
        /// </summary>
        private int _wordVersion;

        public int WordVersion
        {
            get { return _wordVersion; }
            set { _wordVersion = value; }
        }

        /// <summary>
        /// Handed to SetMatchRanges together with the version number. Only the regex path uses it.
        /// </summary>
        public Application AppObject { get; set; }

        private SearchableTextItemType _textItemType;

        public SearchableTextItemType TextItemType
        {
            get
            {
                return _textItemType;
            }

            // Rejects numeric values that are not enum members. Process acts only on Text and
            // RegularExpression; any other defined value makes it return false without searching.
            set
            {
                if (!Enum.IsDefined(typeof(SearchableTextItemType), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _textItemType = value;
            }
        }

        /// <summary>
        /// Holds every item added since the last ClearTextItems. AddTextItems appends to it, so
        /// each rebuild of the unique lists covers the whole accumulated set.
        /// </summary>
        private List<WordMultipleReplaceTextItem> _textItems = new List<WordMultipleReplaceTextItem>();

        /// <summary>
        /// Holds plain-text items after duplicate removal, sorted by SearchSortCompareTo. Removed
        /// duplicates stay as null slots, so every reader of this list skips nulls.
        /// </summary>
        private List<FindItem> _uniqueTextItems;

        /// <summary>
        /// Holds regex items in the same sorted, null-slotted form, each with its compiled Regex
        /// when the pattern parsed.
        /// </summary>
        private List<FindItem> _uniqueRegexItems;

        /// <summary>
        /// Returns the list length, which includes the null slots that duplicate removal leaves
        /// behind. It returns 0 before any list exists.
        /// </summary>
        public int UniqueTextItemCount
        {
            get
            {
                if (_uniqueTextItems != null)
                {
                    return _uniqueTextItems.Count;
                }

                return 0;
            }
        }

        /// <summary>
        /// Set while the unique lists are out of date. RecreateUniqueItemList clears it as its last
        /// step, and FailedItemsInfo reports nothing while it is set.
        /// </summary>
        private bool _recreateTextItemList;

        /// <summary>
        /// Set by a regex that fails to parse during a rebuild, or by a known Find COM error in
        /// HandleFindError. AddTextItems and ClearTextItems reset it.
        /// </summary>
        private bool _hasFailedItems = false;

        public bool HasFailedItems
        {
            get
            {
                return this._hasFailedItems;
            }
        }

        /// <summary>
        /// Yields each unique item whose Error is set, text items first and then regex items,
        /// paired with that error. The iterator is lazy, so it reads the lists when enumerated
        /// rather than when the property is read.
        /// </summary>
        public IEnumerable<Tuple<WordMultipleReplaceTextItem, SearchItemError>> FailedItemsInfo
        {
            get
            {
                if (_hasFailedItems)
                {
                    if (_recreateTextItemList)
                    {
                        yield break;
                    }

                    if (_uniqueTextItems != null)
                    {
                        foreach (FindItem item in _uniqueTextItems)
                        {
                            if (item != null && item.Error != null)
                            {
                                yield return new Tuple<WordMultipleReplaceTextItem, SearchItemError>(item.TextItem, item.Error);
                            }
                        }
                    }

                    if (_uniqueRegexItems != null)
                    {
                        foreach (FindItem item in _uniqueRegexItems)
                        {
                            if (item != null && item.Error != null)
                            {
                                yield return new Tuple<WordMultipleReplaceTextItem, SearchItemError>(item.TextItem, item.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when at least one regex pattern compiled. Process skips the regex search otherwise,
        /// so a list holding only invalid or empty patterns never searches.
        /// </summary>
        private bool _hasValidRegex;

        public bool HasValidRegex
        {
            get
            {
                return this._hasValidRegex;
            }
        }

        /// <summary>
        /// Appends the items and rebuilds the unique lists at once. The failure and regex flags are
        /// reset first because the rebuild recomputes them over all items, not only the new ones. A
        /// null collection is ignored and leaves all state unchanged.
        /// </summary>
        public void AddTextItems(IEnumerable<WordMultipleReplaceTextItem> collection)
        {
            if (collection == null)
            {
                return;
            }

            _recreateTextItemList = true;
            _hasFailedItems = false;
            _hasValidRegex = false;
            _textItems.AddRange(collection);
            RecreateUniqueItemList();
        }

        /// <summary>
        /// Replaces the lists with empty ones rather than null, so Process and the counters can
        /// read them right away. The rebuild flag is left false; the next AddTextItems sets it
        /// again before rebuilding.
        /// </summary>
        public void ClearTextItems()
        {
            _textItems = new List<WordMultipleReplaceTextItem>();
            _uniqueTextItems = new List<FindItem>();
            _uniqueRegexItems = new List<FindItem>();
            _hasFailedItems = false;
            _hasValidRegex = false;
            _recreateTextItemList = false;
        }

        /// <summary>
        /// Owned by this finder. It is released when Process stores a later match or when
        /// FirstMatch is set to null.
        /// </summary>
        private Range _firstMatchRange;

        public Range FirstMatch
        {
            get { return _firstMatchRange; }
            // Setting null releases the held range. Setting a non-null range stores it as given,
            // without releasing a range already held.
            set
            {
                if (value == null)
                {
                    if (_firstMatchRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
                        _firstMatchRange = null;
                    }
                }
                else
                {
                    _firstMatchRange = value;
                }
            }
        }

        private WordMultipleReplaceTextItem _firstMatchTextItem;

        public WordMultipleReplaceTextItem FirstMatchTextItem
        {
            get { return _firstMatchTextItem; }
            set { _firstMatchTextItem = value; }
        }

        /// <summary>
        /// Replacement text already expanded for the stored regex match through Match.Result. It is
        /// null after a plain-text match.
        /// </summary>
        private string _firstMatchRegexReplacement;

        public string FirstMatchRegexReplacement
        {
            get { return _firstMatchRegexReplacement; }
            set { _firstMatchRegexReplacement = value; }
        }

        /// <summary>
        /// Reads the unique lists directly, so AddTextItems or ClearTextItems must have run first.
        /// The previously stored match is released only when a new one is found; a range without a
        /// match leaves the earlier one in place and returns false.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            WordMultipleReplaceRangeMatch firstMatch;

            // The count includes null duplicate slots; FindFirstTextMatch filters them out while
            // searching.
            if (_textItemType == SearchableTextItemType.Text)
            {
                if (_uniqueTextItems.Count > 0)
                {
                    firstMatch = FindFirstTextMatch(range, selection);

                    if (firstMatch != null)
                    {
                        // Release resources if required.
                        if (_firstMatchRange != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
                            _firstMatchRange = null;
                        }

                        // The old item and replacement are cleared before the new values are
                        // stored, so no mix of old and new values survives.
                        _firstMatchTextItem = null;
                        _firstMatchRegexReplacement = null;

                        // Store info about first match.
                        _firstMatchRange = firstMatch.Range;
                        _firstMatchTextItem = firstMatch.SearchItem as WordMultipleReplaceTextItem;
                        // Plain-text matches carry no regex replacement.
                        _firstMatchRegexReplacement = null;

                        // Stop searching. We have found a match.
                        return true;
                    }
                }
            }
            else if (_textItemType == SearchableTextItemType.RegularExpression)
            {
                // No pattern compiled, so there is nothing to run and the method falls through to
                // false.
                if (_hasValidRegex)
                {
                    firstMatch = FindFirstRegexMatchInParagraph(range, selection);

                    if (firstMatch != null)
                    {
                        // Release resources if required.
                        if (_firstMatchRange != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
                            _firstMatchRange = null;
                        }

                        _firstMatchTextItem = null;
                        _firstMatchRegexReplacement = null;

                        // Store info about first match.
                        _firstMatchRange = firstMatch.Range;
                        _firstMatchTextItem = firstMatch.SearchItem as WordMultipleReplaceTextItem;
                        // Group references such as $1 in the item's replacement text have already
                        // been expanded against this match.
                        _firstMatchRegexReplacement = firstMatch.RegexReplacement;

                        // Stop searching. We have found a match.
                        return true;
                    }
                }
            }

            // Also reached when the text list is empty, when nothing matched, when the search was
            // cancelled, or when TextItemType is neither handled value.
            return false;
        }
        #endregion

        #region Help_methods

        /// <summary>
        /// Searches each usable text item separately over its own copy of the range, collecting at
        /// most one hit per item. The candidates are then sorted with CompareMatches, the head is
        /// returned and the ranges of the rest are released. For example, if item A first hits at
        /// offset 40 and item B at 12, both are collected and B's hit is returned. Returns null on
        /// cancellation or when nothing matched.
        /// </summary>
        private WordMultipleReplaceRangeMatch FindFirstTextMatch(Range range, WordDocumentSelection selection)
        {
            List<WordMultipleReplaceRangeMatch> textItemMatches = new List<WordMultipleReplaceRangeMatch>();
            int uniqueItemCountMatched = 0;
            Range findRange = null;

            try
            {
                // Skips null duplicate slots and items flagged by an earlier error, so a failed
                // pattern is not retried on later ranges.
                foreach (FindItem findItem in _uniqueTextItems.Where(si => si != null && si.Error == null))
                {
                    // Matches already collected hold Word ranges, so they are released before
                    // giving up.
                    if (this.IsCancelled)
                    {
                        ReleaseAllMatches(textItemMatches);

                        return null;
                    }

                    // Each item gets a fresh duplicate because FindFirstTextMatchForTextItem
                    // collapses and moves the range it is given.
                    findRange = range.Duplicate;

                    try
                    {
                        if (FindFirstTextMatchForTextItem(findItem.TextItem, textItemMatches, findRange, selection))
                        {
                            uniqueItemCountMatched++;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Known bad-pattern COM errors mark the item failed and let the remaining
                        // items go on. Any other exception propagates after the finally block
                        // releases the current range.
                        if (!HandleFindError(ex, findItem))
                        {
                            throw;
                        }
                    }

                    // Released per item, so only one search range is alive at a time.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(findRange);
                    findRange = null;

                    // Advanced once per searched item, including items that raised a handled
                    // error.
                    if (IsProgressObjectEnabled())
                        _progressObject.Increment();
                }
            }
            finally
            {
                // Non-null here only when an exception left the loop before the per-item release.
                if (findRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(findRange);
                }
            }

            if (textItemMatches.Count > 1)
            {
                textItemMatches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
            }

            // Cancellation can also stop the last item's search partway, so the collected matches
            // are discarded here too.
            if (this.IsCancelled)
            {
                ReleaseAllMatches(textItemMatches);

                return null;
            }
            else
            {
                if (textItemMatches.Count > 0)
                {
                    WordMultipleReplaceRangeMatch result = textItemMatches[0];

                    if (textItemMatches.Count > 1)
                    {
                        // Release all ranges which will not be used since those items start later in the paragraph.
                        for (int index = 1; index < textItemMatches.Count; index++)
                        {
                            WordMultipleReplaceRangeMatch match = textItemMatches[index];

                            if (match.Range != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
                                match.Range = null;
                            }
                        }
                    }

                    return result;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Releases and clears the Range of each match; the match objects themselves stay in the
        /// list.
        /// </summary>
        private void ReleaseAllMatches(List<WordMultipleReplaceRangeMatch> matches)
        {
            if (matches == null)
            {
                return;
            }

            foreach (WordMultipleReplaceRangeMatch match in matches)
            {
                if (match.Range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
                    match.Range = null;
                }
            }
        }

        /// <summary>
        /// Finds the first non-empty hit of one item inside the range; it adds that hit to matches
        /// and returns true, or returns false. Word's Find moves the range onto each hit, so
        /// prevEnd keeps the original end and hits past it are rejected. With a selection, hits
        /// outside it are skipped and the search resumes after the hit. Cancellation ends the loop
        /// with whatever was found so far.
        /// </summary>
        private bool FindFirstTextMatchForTextItem(WordMultipleReplaceTextItem item, List<WordMultipleReplaceRangeMatch> matches, Range range, WordDocumentSelection selection)
        {
            int prevEnd = range.End;
            Find rangeFind = null;
            bool hasMatches = false;
            bool checkIfRangeInSelection = selection != null;

            try
            {
                // Collapsing makes the search begin at the range start. How far Find may run
                // depends on the settings applied below, which is why hits beyond prevEnd are
                // rejected later.
                range.Collapse(WdCollapseDirection.wdCollapseStart);
                rangeFind = range.Find;

                if (rangeFind == null)
                {
                    return false;
                }

                // Applies the item's search settings to the Find object before the first Execute.
                WordMultipleReplaceTextItemHelpers.SetFindObject(item, rangeFind);

                bool hasNextMatch = true;
                while (hasNextMatch)
                {
                    if (this.IsCancelled)
                    {
                        break;
                    }

                    // On success Word moves range onto the hit. wdReplaceNone leaves the document
                    // text unchanged.
                    rangeFind.Execute(Replace: WdReplace.wdReplaceNone);

                    if (!rangeFind.Found)
                    {
                        hasNextMatch = false;
                        continue;
                    }

                    // A hit ending beyond the original end lies outside the searched range, so the
                    // search stops without recording it. For a range ending at 120, a hit spanning
                    // 118 to 125 is rejected.
                    if (range.End > prevEnd)
                    {
                        break;
                    }

                    // Empty hits are never recorded, and the code below moves past them.
                    if (!string.IsNullOrEmpty(range.Text))
                    {
                        bool addMatch;

                        if (checkIfRangeInSelection)
                        {
                            // A match outside the selection is skipped and the search goes on,
                            // since a later match in the paragraph may still fall inside it.
                            addMatch = selection.InSelection(range, out var isOverlapping);
                        }
                        else
                        {
                            addMatch = true;
                        }

                        if (addMatch)
                        {
                            WordMultipleReplaceRangeMatch matchInfo = new WordMultipleReplaceRangeMatch();
                            // A duplicate is stored because range itself belongs to the caller,
                            // which releases it after this method returns.
                            matchInfo.Range = range.Duplicate;
                            matchInfo.MatchStart = range.Start;
                            matchInfo.MatchEnd = range.End;
                            matchInfo.SearchItem = item;
                            matchInfo.IsValid = true;
                            matches.Add(matchInfo);
                            hasMatches = true;

                            // We have found the first match. Since it can overlap a later part of the paragraph,
                            // we need to wait to check if another search item might match earlier in the paragraph.
                            // Therefore, we exit the loop now

                            break;
                        }
                    }

                    // The Find moved forward without taking a usable match (empty text, or outside
                    // the selection); collapse to the end of the found range
                    // and search again. If the range does not move forward past the match end, or
                    // the match is empty, the loop stops so it cannot repeat the same find
                    // forever.
                    if (range.End >= range.Start && range.End >= 0)
                    {
                        if (range.Start != range.End)
                        {
                            int matchEnd = range.End;

                            // For example, a hit spanning 30 to 35 collapses to 35 to 35. Because
                            // 35 is not before the old end, searching resumes from there.
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);

                            if (range.Start >= matchEnd)
                            {
                                continue;
                            }
                        }

                        // Reached for a zero-length hit or a collapse that did not advance, either
                        // of which would repeat the same find.
                        hasNextMatch = false;
                    }
                    else
                    {
                        // Inverted or negative positions end the search without a match.
                        hasNextMatch = false;
                    }
                }
            }
            finally
            {
                if (rangeFind != null)
                {
                    // The Find object is released here even when cancellation or an exception ends
                    // the loop.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeFind);
                }
            }

            return hasMatches;
        }

        /// <summary>
        /// Scans the paragraph text, minus its final marks, with every compiled regex and collects
        /// all matches of all items as character offsets with an inclusive end. Only after that are
        /// offsets turned into Word ranges. With a selection, every match gets a range and is then
        /// filtered. Without one, overlapping matches are dropped, and only the first match gets a
        /// range unless some item needs a font check. The chosen match keeps its range and the
        /// other ranges are released.
        /// </summary>
        private WordMultipleReplaceRangeMatch FindFirstRegexMatchInParagraph(Range paraRange, WordDocumentSelection selection)
        {
            List<WordMultipleReplaceRangeMatch> matches = null;
            WordMultipleReplaceRangeMatch result = null;
            // Read once; every offset computed below is a position in this string.
            string text = paraRange.Text;
            bool hasItemWithFindFormatting = false;
            bool checkIfRangeInSelection = selection != null;

            // Remove final paragraph mark
            WordHelpers.ParagraphTextRemoveFinalAuxiliaryChars(ref text);

            // An empty paragraph returns null but still advances progress at the end.
            if (!string.IsNullOrEmpty(text))
            {
                // Skips null duplicate slots, failed patterns and patterns that were never
                // compiled.
                foreach (FindItem findItem in _uniqueRegexItems.Where(si => si != null && si.Error == null && si.CompiledRegex != null))
                {
                    if (this.IsCancelled)
                    {
                        return null;
                    }

                    // Every match of the pattern is collected, not only the first, because a later
                    // one may be the first inside the selection or the first with matching
                    // formatting.
                    for (Match searchItemMatch = findItem.CompiledRegex.Match(text); searchItemMatch.Success; searchItemMatch = searchItemMatch.NextMatch())
                    {
                        WordMultipleReplaceRangeMatch matchInfo = null;

                        // With a capturing group chosen, only that group's text becomes the match.
                        // The rebuild reset the group index to 0 for any pattern that lacks that
                        // group.
                        if (findItem.TextItem.RegexCapturingGroupIndex > 0)
                        {
                            if (searchItemMatch.Groups.Count > findItem.TextItem.RegexCapturingGroupIndex)
                            {
                                Group group = searchItemMatch.Groups[findItem.TextItem.RegexCapturingGroupIndex];

                                // A group that did not take part or captured nothing yields no
                                // match for this hit, and the loop goes on to the next hit.
                                if (group.Success && !string.IsNullOrEmpty(group.Value))
                                {
                                    // MatchEnd is inclusive: a group at index 4 with length 3
                                    // gives MatchStart 4 and MatchEnd 6. The replacement is still
                                    // expanded from the whole match, so $0 refers to the full
                                    // match text.
                                    matchInfo = new WordMultipleReplaceRangeMatch()
                                    {
                                        MatchStart = group.Index,
                                        MatchEnd = group.Index + group.Length - 1,
                                        MatchText = group.Value,
                                        SearchItem = findItem.TextItem,
                                        RegexReplacement = searchItemMatch.Result(findItem.TextItem.ReplacementText),
                                        IsValid = true
                                    };

                                    // Records that at least one match needs a font check, which
                                    // decides below whether every match must get a Word range.
                                    if (findItem.TextItem.HasFindFormatting)
                                    {
                                        hasItemWithFindFormatting = true;
                                    }
                                }
                            }
                            else
                            {
                                // When the match has no group at the chosen index, the whole match
                                // is used instead.
                                matchInfo = new WordMultipleReplaceRangeMatch()
                                {
                                    MatchStart = searchItemMatch.Index,
                                    MatchEnd = searchItemMatch.Index + searchItemMatch.Length - 1,
                                    MatchText = searchItemMatch.Value,
                                    SearchItem = findItem.TextItem,
                                    RegexReplacement = searchItemMatch.Result(findItem.TextItem.ReplacementText),
                                    IsValid = true
                                };

                                if (findItem.TextItem.HasFindFormatting)
                                {
                                    hasItemWithFindFormatting = true;
                                }
                            }
                        }
                        else
                        {
                            // With no group chosen the whole match is used, with the same
                            // inclusive end: index 10 and length 5 give 10 to 14.
                            matchInfo = new WordMultipleReplaceRangeMatch()
                            {
                                MatchStart = searchItemMatch.Index,
                                MatchEnd = searchItemMatch.Index + searchItemMatch.Length - 1,
                                MatchText = searchItemMatch.Value,
                                SearchItem = findItem.TextItem,
                                RegexReplacement = searchItemMatch.Result(findItem.TextItem.ReplacementText),
                                IsValid = true
                            };

                            if (findItem.TextItem.HasFindFormatting)
                            {
                                hasItemWithFindFormatting = true;
                            }
                        }

                        if (matchInfo != null)
                        {
                            if (matches == null)
                            {
                                matches = new List<WordMultipleReplaceRangeMatch>();
                            }

                            matches.Add(matchInfo);
                        }
                    }
                }

                if (matches != null && matches.Count > 0)
                {
                    if (checkIfRangeInSelection)
                    {
                        SortAndFindMatchesWithinSelection(matches, selection, paraRange);

                        // We must wait to check formatting until we know which of the matches
                        // are within the selection
                    }
                    else
                    {
                        // Sort and remove overlapping matches
                        WordMultipleReplaceRangeMatchHelpers.SortAndFilterRegexMatches(matches);

                        List<IMatchedTextRangeInfo> matchInterfaces;

                        if (hasItemWithFindFormatting)
                        {
                            // We must include all matches
                            matchInterfaces = matches.Cast<IMatchedTextRangeInfo>().ToList();
                        }
                        else
                        {
                            // We will not check formatting, just find the first match
                            // The other matches will not be used, so we must not set the ranges for them

                            matchInterfaces = new List<IMatchedTextRangeInfo>(1)
                                {
                                    matches[0]
                                };
                        }

                        // Turns each listed match's paragraph offsets into a Word range on
                        // paraRange. Matches left out of the list keep a null range.
                        ParagraphTextMatchToRangeTranslator.SetMatchRanges
                            (
                                paraRange,
                                this.AppObject,
                                _wordVersion,
                                matchInterfaces,
                                isEarlyStyleSearch: false,
                                allowExceptionForRefetchMatchedRange: true
                            );
                    }

                    // Stays -1 when no match qualifies, and null is then returned.
                    int indexToReturn = -1;

                    if (!hasItemWithFindFormatting)
                    {
                        if (checkIfRangeInSelection)
                        {
                            // After the selection filter, the first match still marked valid is
                            // taken.
                            indexToReturn = matches.FindIndex((WordMultipleReplaceRangeMatch match) => match.IsValid);
                        }
                        else
                        {
                            // In this case only matches[0] was given a range, so it is the only
                            // candidate.
                            indexToReturn = 0; // Return first match
                        }
                    }
                    else
                    {
                        // We must check formatting
                        Font matchRangeFont = null;

                        try
                        {
                            // Walks the matches in sorted order and takes the first valid one
                            // whose item has no find formatting, or whose range font equals the
                            // item's formatting. The font of each rejected match is released
                            // before the next try.
                            for (int index = 0; index < matches.Count; index++)
                            {
                                WordMultipleReplaceRangeMatch match = matches[index];

                                if (match.IsValid)
                                {
                                    WordMultipleReplaceTextItem matchItem = match.SearchItem as WordMultipleReplaceTextItem;

                                    // A match whose range could not be set is passed over.
                                    if (matchItem != null && match.Range != null)
                                    {
                                        if (matchItem.HasFindFormatting)
                                        {
                                            matchRangeFont = match.Range.Font;

                                            if (matchItem.FindFormatting.EqualsFontFormatting(matchRangeFont))
                                            {
                                                indexToReturn = index;                               
                                                break;
                                            }
                                            else
                                            {
                                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(matchRangeFont);
                                                matchRangeFont = null;
                                            }
                                        }
                                        else
                                        {
                                            indexToReturn = index;

                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Releases the font of the chosen match, or a font left over when an
                            // exception interrupted the loop.
                            if (matchRangeFont != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(matchRangeFont);
                            }
                        }
                    }

                    // Release range from matches that will not be used
                    if (checkIfRangeInSelection || hasItemWithFindFormatting)
                    {
                        // Skipped when there is neither a selection nor formatting, because then
                        // only the returned match received a range.
                        for (int index = 0; index < matches.Count; index++)
                        {
                            if (index != indexToReturn && matches[index].IsValid &&
                                matches[index].Range != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(matches[index].Range);
                                matches[index].Range = null;
                            }
                        }
                    }

                    // Return match
                    if (indexToReturn >= 0)
                    {
                        result = matches[indexToReturn];
                    }
                }
            }

            // Advanced once per paragraph, whether or not anything matched. It is not advanced
            // when the search was cancelled.
            if (IsProgressObjectEnabled())
                _progressObject.Increment();

            return result;
        }

        /// <summary>
        /// Sorts the regex matches and gives each one a Word range. It marks matches outside the
        /// selection invalid and releases their ranges, then sweeps the rest so that no two valid
        /// matches overlap. Example with sorted matches A 2–5, B 2–8, C 6–9 and D 9–10: B replaces
        /// A, C starts inside B and is dropped, and D starts after 8 and is kept. Returns without
        /// changes when any argument is null or the list is empty.
        /// </summary>
        private void SortAndFindMatchesWithinSelection(List<WordMultipleReplaceRangeMatch> matches, WordDocumentSelection selectionObj, Range paraRange)
        {
            if (paraRange == null)
            {
                return;
            }

            if (matches == null)
            {
                return;
            }

            if (selectionObj == null)
            {
                return;
            }

            if (matches.Count == 0)
            {
                return;
            }

            // Sort matches
            if (matches.Count > 1)
            {
                matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
            }

            var matchInterfaces = matches.Cast<IMatchedTextRangeInfo>().ToList();

            // Unlike the no-selection path, allowExceptionForRefetchMatchedRange is passed as
            // false here.
            ParagraphTextMatchToRangeTranslator.SetMatchRanges
                (
                    paraRange,
                    this.AppObject,
                    _wordVersion,
                    matchInterfaces,
                    isEarlyStyleSearch: false,
                    allowExceptionForRefetchMatchedRange: false
                );

            foreach (WordMultipleReplaceRangeMatch match in matches)
            {
                // A match whose range lies outside the selection becomes invalid. The
                // isOverlapping output is not used.
                match.IsValid = selectionObj.InSelection(match.Range, out var isOverlapping);

                if (!match.IsValid && match.Range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(match.Range);
                    match.Range = null;
                }
            }

            // The matches are now sorted and all the matches that were out of the scope has been removed ...
            // ... so all the remaining matches are in scope ...
            // ... but there may still be overlapping matches

            int lastValidMatchIndex = GetNextValidMatchIndex(matches, 0);
            // Every match lay outside the selection, so there is nothing to sweep.
            if (lastValidMatchIndex < 0)
            {
                // There are no valid matches
                return;
            }

            // Find first match that starts a new scope and remove all overlapping matches
            int index = lastValidMatchIndex;

            // The sweep keeps lastValidMatchIndex pointing at the accepted match that covers the
            // furthest span so far. It ends when no valid match follows or the last element has
            // been handled.
            do
            {
                index = GetNextValidMatchIndex(matches, index + 1);

                if (index < 0)
                {
                    break;
                }

                bool isValid = false;

                // A match with the same start replaces the kept one only when it ends later;
                // otherwise it is dropped below.
                if (matches[index].MatchStart == matches[lastValidMatchIndex].MatchStart)
                {
                    if (matches[index].MatchEnd > matches[lastValidMatchIndex].MatchEnd)
                    {
                        // This match has the same start, but the end is later in the paragraph.
                        // Since the the ransge we keep track of is overlapping this match, we
                        // must remove the previous match and use this match in stead.

                        matches[lastValidMatchIndex].IsValid = false;
                        isValid = true;

                        // Release COM object
                        if (matches[lastValidMatchIndex].Range != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(matches[lastValidMatchIndex].Range);
                            matches[lastValidMatchIndex].Range = null;
                        }

                        lastValidMatchIndex = index;
                    }

                    // Remove this match since it is overlapping
                }
                else if (matches[index].MatchStart > matches[lastValidMatchIndex].MatchEnd)
                {
                    // This match starts outside the range we keep track of and is therefore valid
                    isValid = true;
                    lastValidMatchIndex = index;
                }

                // Also drops any match that starts at or before the kept match's inclusive end.
                matches[index].IsValid = isValid;

                if (!isValid && matches[index].Range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(matches[index].Range);
                    matches[index].Range = null;
                }
            }
            while (index > 0 && index < matches.Count - 1);
        }

        /// <summary>
        /// Returns the index of the first valid match at or after startIndex. It returns -1 when
        /// there is none or when startIndex lies outside the list.
        /// </summary>
        private int GetNextValidMatchIndex(List<WordMultipleReplaceRangeMatch> matches, int startIndex)
        {
            if (startIndex >= 0 && startIndex < matches.Count)
            {
                for (int index = startIndex; index < matches.Count; index++)
                {
                    if (matches[index].IsValid)
                    {
                        return index;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Rebuilds the two unique lists from all items unless both already exist and no rebuild is
        /// pending. Items are split by Type; any type other than RegularExpression goes to the text
        /// list. Each list is sorted, and each run of items equal to the run's first item by
        /// SearchSortIsEqualTo is reduced to that first item. The others become null, so positions
        /// stay put. Regex patterns are compiled once, and a pattern that fails to parse marks its
        /// item failed.
        /// </summary>
        private void RecreateUniqueItemList()
        {
            if (_uniqueTextItems != null && _uniqueRegexItems != null && !_recreateTextItemList)
            {
                return;
            }

            _hasFailedItems = false;
            _hasValidRegex = false;
            _uniqueTextItems = new List<FindItem>(_textItems.Count);
            _uniqueRegexItems = new List<FindItem>(_textItems.Count);

            foreach (WordMultipleReplaceTextItem textItem in _textItems)
            {
                if (textItem.Type == SearchableTextItemType.RegularExpression)
                {
                    _uniqueRegexItems.Add(new FindItem() { TextItem = textItem });
                }
                else
                {
                    _uniqueTextItems.Add(new FindItem() { TextItem = textItem });
                }
            }

            // Remove duplicates and set Regex and take care of invalid Regex
            if (_uniqueTextItems.Count > 1)
            {
                // For sorted items A, A and B, index 1 is set to null and scanning resumes at B,
                // giving A, null, B.
                _uniqueTextItems.Sort((item1, item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));
                int outerIndex = 0;

                do
                {
                    FindItem outerItem = _uniqueTextItems[outerIndex];

                    int lastDuplicateIndex = outerIndex;

                    for (int innerIndex = outerIndex + 1; innerIndex < _uniqueTextItems.Count; innerIndex++)
                    {
                        if (!outerItem.TextItem.SearchSortIsEqualTo(_uniqueTextItems[innerIndex].TextItem))
                        {
                            break;
                        }

                        // Remove duplicate item
                        _uniqueTextItems[innerIndex] = null;
                        lastDuplicateIndex = innerIndex;
                    }

                    // Jumps past the run just handled. The last element never needs to start a
                    // run, because nothing follows it.
                    outerIndex = lastDuplicateIndex + 1;
                }
                while (outerIndex < _uniqueTextItems.Count - 1);
            }

            if (_uniqueRegexItems.Count > 1)
            {
                _uniqueRegexItems.Sort((item1, item2) => item1.TextItem.SearchSortCompareTo(item2.TextItem));
                int outerIndex = 0;

                do
                {
                    FindItem outerItem = _uniqueRegexItems[outerIndex];

                    int lastDuplicateIndex = outerIndex;

                    for (int innerIndex = outerIndex + 1; innerIndex < _uniqueRegexItems.Count; innerIndex++)
                    {
                        if (!outerItem.TextItem.SearchSortIsEqualTo(_uniqueRegexItems[innerIndex].TextItem))
                        {
                            break;
                        }

                        // Remove duplicate item
                        _uniqueRegexItems[innerIndex] = null;
                        lastDuplicateIndex = innerIndex;
                    }

                    outerIndex = lastDuplicateIndex + 1;
                }
                while (outerIndex < _uniqueRegexItems.Count - 1);
            }

            // Precompile Regexes
            foreach (FindItem item in _uniqueRegexItems)
            {
                // Empty patterns are neither compiled nor flagged, so they never take part in a
                // search.
                if (item != null && !string.IsNullOrEmpty(item.TextItem.FindText))
                {
                    try
                    {
                        // RegexOptions.Compiled costs build time once and speeds up the repeated
                        // matching across paragraphs. IgnoreCase is added unless the item asks for
                        // a case-sensitive search.
                        Regex compiledRegex = 
                            new Regex(
                                item.TextItem.FindText,
                                item.TextItem.CaseSensitiveSearchEnabled
                                    ? RegexOptions.Compiled
                                    : RegexOptions.Compiled | RegexOptions.IgnoreCase);

                        item.CompiledRegex = compiledRegex;
                        _hasValidRegex = true;

                        if (item.TextItem.RegexCapturingGroupIndex > 0)
                        {
                            // Ensure that regex contains selected capturing group
                            bool hasIndex = compiledRegex.GetGroupNumbers().Any(groupIndex => groupIndex == item.TextItem.RegexCapturingGroupIndex);

                            if (!hasIndex)
                            {
                                // A chosen group number the pattern does not define is reset to 0
                                // on the item itself, so the whole match is used from then on.
                                item.TextItem.RegexCapturingGroupIndex = 0;
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        // Regex throws ArgumentException for a pattern that does not parse. The
                        // item is flagged and keeps no compiled regex, so it is skipped in every
                        // search.
                        _hasFailedItems = true;
                        item.Error = new SearchItemError(SearchItemErrorType.RegexInvalid);

                        continue;
                    }
                }
            }

            // Cleared only after a full rebuild, so FailedItemsInfo reads finished lists.
            _recreateTextItemList = false;
        }

        /// <summary>
        /// Decides whether a Find exception is a known pattern problem. For those COM error codes
        /// it records the matching error on the item, sets the failure flag and returns true so the
        /// caller goes on. For anything else it returns false and the caller rethrows.
        /// </summary>
        private bool HandleFindError(Exception ex, FindItem findItem)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            if (findItem == null)
            {
                throw new ArgumentNullException("findItem");
            }

            var comEx = ex as COMException;

            if (comEx != null)
            {
                // ErrorCode holds the HRESULT that is compared with the Word error constants.
                int errorCode = comEx.ErrorCode;

                switch (errorCode)
                {
                    // Invalid pattern
                    case WordConstants.ErrorCodeFindWhatRangeInvalid:
                    case WordConstants.ErrorCodeFindWhatPatternMatchExpressionInvalid:
                        findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatInvalidSyntax);
                        _hasFailedItems = true;

                        return true;

                    // Too long pattern
                    case WordConstants.ErrorCodeFindWhatTooLong:
                        findItem.Error = new SearchItemError(SearchItemErrorType.FindWhatTooLong);
                        _hasFailedItems = true;

                        return true;

                    default:
                        break;
                }
            }

            return false;
        }
        #endregion

        /// <summary>
        /// Pairs a search item with its compiled regex and any error. Once Error is set, the item
        /// is left out of every later search and listed by FailedItemsInfo.
        /// </summary>
        private class FindItem
        {
            public WordMultipleReplaceTextItem TextItem { get; set; }

            public Regex CompiledRegex { get; set; }

            public SearchItemError Error { get; set; }
        }
    } // class FirstWordMultipleReplaceTextItemFinder
} // namespace
