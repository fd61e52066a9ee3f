/*
 * Counts tracked insertions, deletions and moves in a Word range and splits each counted
 * revision's text into stats items at paragraph, sentence, word and character level. Process
 * resets per-call state and calls ProcessRange, which enumerates the range's revisions. When that
 * enumeration overruns its count or meets an invalid revision, ProcessRange hands over to
 * ProcessRangeWithInvalidRevs, a Selection-based walk that resumes after the last recorded
 * revision. Both passes share _processedRevs, so no revision key is counted twice within one call.
 * Collected items are sorted by start, paired character edits inside one word become Word items,
 * and touching word runs merge into WordRange items before joining _allStatsItems.
 */
using Microsoft.Office.Interop.Word;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

using JaldeNia;
using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office;
using JaldeNia.Office.Word;
using JaldeNia.Others;
using JaldeNia.Progress;

using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
#pragma warning disable
    /// <summary>
    /// Derives from WordRangeProcessorBase, whose IsCancelled flag is polled between revisions. One
    /// instance can serve many Process calls. _allStatsItems and the three distinct counters grow
    /// across calls and are not reset by Process, while the dedup set, the retry state and the
    /// current item list start fresh each time.
    /// </summary>
    class WordRevisionCounterOld : WordRangeProcessorBase
    {
        /// <summary>
        /// Adapts a start/end pair to IRangeProvider&lt;int&gt; by holding it as a
        /// RangeBounds&lt;int&gt; created once in the constructor and exposed read-only.
        /// </summary>
        private class ProcessedRange : IRangeProvider<int>
        {
            private RangeBounds<int> _rangeBounds;
            public ProcessedRange(int start, int end)
            {
                _rangeBounds = new RangeBounds<int>(start, end);
            }
            public RangeBounds<int> RangeBounds { get { return _rangeBounds; } }
        }
        /// <summary>
        /// Orders stats items by NonTrimmedRangeStart alone. List&lt;T&gt;.Sort is not stable, so
        /// two items with equal starts, such as a deletion and an insertion at the same spot, may
        /// come out in either order.
        /// </summary>
        private class StatsItemSorter : IComparer<WordRevisionStatsItem>
        {
            public int Compare(WordRevisionStatsItem x, WordRevisionStatsItem y)
            {
                return x.NonTrimmedRangeStart.CompareTo(y.NonTrimmedRangeStart);
            }
        }
        /// <summary>
        /// Orders revision tuples by story type (Item4), then start (Item1), then revision type
        /// (Item3), and only last by end (Item2). For example, two tuples in the same story that
        /// both start at 40 are ordered by their revision type's enum value, even if one ends at 45
        /// and the other at 90.
        /// </summary>
        private class RevInfoSorter : IComparer<Tuple<int, int, WdRevisionType, WdStoryType>>
        {
            public int Compare(Tuple<int, int, WdRevisionType, WdStoryType> x, Tuple<int, int, WdRevisionType, WdStoryType> y)
            {
                // Tuple does not overload ==, so this is a reference check. Equal-valued but
                // distinct tuples fall through and still return 0 once every field compares equal.
                // A null sorts before any tuple.
                if (x == y) { return 0; }
                if (x == null) { return -1; }
                if (y == null) { return 1; }

                int returnVal;
                returnVal = x.Item4.CompareTo(y.Item4);
                if (returnVal != 0) { return returnVal; }

                returnVal = x.Item1.CompareTo(y.Item1);
                if (returnVal != 0) { return returnVal; }

                returnVal = x.Item3.CompareTo(y.Item3);
                if (returnVal != 0) { return returnVal; }

                returnVal = x.Item2.CompareTo(y.Item2);

                return returnVal;
            }
        }
        /// <summary>
        /// Orders ProcessedRange objects by their RangeBounds, with the same reference and null
        /// handling as RevInfoSorter.
        /// </summary>
        private class ProcessedRangeComparer : IComparer<ProcessedRange>
        {
            public int Compare(ProcessedRange x, ProcessedRange y)
            {
                if (x == y) { return 0; }
                if (x == null) { return -1; }
                if (y == null) { return 1; }

                return x.RangeBounds.CompareTo(y.RangeBounds);
            }
        }



        /// <summary>
        /// Flag result of GetTextSpecialCharTypes. Other is zero, so it means neither flag is set,
        /// and text holding both punctuation and whitespace yields Punctuation | Whitespace. A
        /// single flag is tested by masking with &amp;, while comparing with == Whitespace means
        /// whitespace without punctuation.
        /// </summary>
        [Flags]
        private enum CharTypes
        {
            Other = 0x0,
            Punctuation = 0x1,
            Whitespace = 0x2,
        }
        /// <summary>
        /// Selects which character classes IsTrimmableCharacter treats as removable. Each bit
        /// enables one case of its switch, and TrimAll sets all four. None is rejected by
        /// TrimRangeWhitespace.
        /// </summary>
        [Flags]
        private enum TrimRangeOptions
        {
            None = 0x0,
            TrimLineBreak = 0x1,
            TrimWordBreaks = 0x2,
            TrimTab = 0x4,
            TrimSpaces = 0x8,
            TrimAll = TrimLineBreak | TrimWordBreaks | TrimTab | TrimSpaces
        }
        /// <summary>
        /// A carriage return followed by the \x07 control character. AddStatsRange cuts it from the
        /// end of recorded text, ProcessRange strips it from debug output, and
        /// IsTrimmableCharacterRange treats a step whose text is exactly this pair as trimmable.
        /// </summary>
        private const string CellEndSequence = "\r\x07";
        /// <summary>
        /// Matches one letter or digit of any script; IsWord creates it on first use and then
        /// reuses it.
        /// </summary>
        private Regex _wordTestingRegex;
        /// <summary>
        /// Keys (start, end, type) of every revision already counted or registered during the
        /// current Process call. ProcessRevision and RegisterEnumeratedRange add to it in the
        /// enumerator pass, and the fallback walk stops with a failure if it meets a key already
        /// here, so the two passes cannot count the same revision twice.
        /// </summary>
        private HashSet<Tuple<int, int, WdRevisionType>> _processedRevs;
        /// <summary>
        /// Key of the revision most recently added by ProcessRevision or RegisterEnumeratedRange;
        /// its end position is where ProcessRangeWithInvalidRevs resumes. Null means nothing has
        /// been recorded yet, and the walk then starts at the range start.
        /// </summary>
        private Tuple<int, int, WdRevisionType> _lastSuccessfulRev;
        /// <summary>
        /// Process resets this to zero, and ProcessRange increases it each time the fallback walk
        /// is about to start. The walk only starts while the count stays at or below
        /// MaxEndlessLoopRetries.
        /// </summary>
        private int _endlessLoopRetryCount;
        /// <summary>
        /// Also caps consecutive repeated keys in ProcessRangeWithInvalidRevs: the eleventh repeat
        /// in a row makes the walk give up.
        /// </summary>
        private const int MaxEndlessLoopRetries = 10;

        /// <summary>
        /// Only the accumulated list is created here; Process creates the per-call set and list.
        /// </summary>
        public WordRevisionCounterOld()
        {
            _allStatsItems = new List<WordRevisionStatsItem>();
        }

        /// <summary>
        /// Must be set before Process runs on a range that has revisions, because IsObjectValid and
        /// Selection are read from it. A null value throws at the first validity check.
        /// </summary>
        public Word.Application AppObject { get; set; }
        /// <summary>
        /// Raised once for each item the enumerator pass handles, including null items and
        /// revisions that produce no stats. It is not raised for the item that ends the pass, nor
        /// for revisions found by the fallback walk.
        /// </summary>
        public event EventHandler<EventArgs> RevisionProcessed;
        protected virtual void OnRevisionProcessed(EventArgs e)
        {
            // Copying the delegate first means a subscriber that unsubscribes on another thread,
            // between the null test and the call, cannot cause a NullReferenceException.
            EventHandler<EventArgs> handler = RevisionProcessed;
            if (handler != null)
            { handler(this, e); }
        }

        private WordRevisionCountingMode _wordCountingMode;
        public WordRevisionCountingMode WordCountingMode
        {
            get { return _wordCountingMode; }
            set
            {
                // Enum.IsDefined rejects numeric casts that name no member, e.g.
                // (WordRevisionCountingMode)99, so any value set through this property is a named
                // member.
                if (!Enum.IsDefined(typeof(WordRevisionCountingMode), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _wordCountingMode = value;
            }
        }

        protected MultiStepProgress _progressObject;
        /// <summary>
        /// Optional; when it is null, every progress call in this class is skipped. ProcessRange
        /// sets the step total to the revision count, each handled revision increments it, and
        /// Process fills and closes the step at the end.
        /// </summary>
        public MultiStepProgress ProgressObject
        {
            get { return _progressObject; }
            set
            {
                _progressObject = value;
            }
        }
        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        private StatsItemSorter _statsItemSorter = new StatsItemSorter();
        /// <summary>
        /// Items found for the range of the current Process call. The list is replaced at the start
        /// of each call, sorted and merged by ProcessRange, and then appended by Process to
        /// _allStatsItems.
        /// </summary>
        private List<WordRevisionStatsItem> _currentStoryStatsItems;

        /// <summary>
        /// Accumulates items from every Process call on this instance. Nothing in this class clears
        /// it, and ExtractedStatsItems hands out this same list.
        /// </summary>
        private List<WordRevisionStatsItem> _allStatsItems;

        /// <summary>
        /// Lets the first detected endless loop start the fallback walk. ProcessRange clears it
        /// before starting the walk, and ProcessRevision or RegisterEnumeratedRange set it again
        /// whenever they meet a revision key already recorded.
        /// </summary>
        private bool _endlessLoopAllowRetry = true;
        /// <summary>
        /// Set when the fallback walk gives up before reaching the end of the range. This class
        /// never clears it, so once one Process call fails, ErrorEnumeratingAllRevs stays true for
        /// later calls too.
        /// </summary>
        private bool _invalidRevisionFailure;
        /// <summary>
        /// Revision type values given by number and compared directly with Revision.Type;
        /// RevisionHasRange and the counting switches refer to them by these names.
        /// </summary>
        private const WdRevisionType wdRevisionCellDeletion = (WdRevisionType)17;
        private const WdRevisionType wdRevisionCellInsertion = (WdRevisionType)16;
        private const WdRevisionType wdRevisionCellMerge = (WdRevisionType)18;
        private const WdRevisionType wdRevisionMovedFrom = (WdRevisionType)14;
        private const WdRevisionType wdRevisionMovedTo = (WdRevisionType)15;

        /// <summary>
        /// Number of insertion revisions classified by GetStatsItems, one per revision however many
        /// stats items it yields. The setter refuses negatives, and setting the value to zero
        /// restarts the count, which Process itself does not do.
        /// </summary>
        private int _distinctInsertions;

        public int DistinctInsertions
        {
            get { return _distinctInsertions; }
            set
            {
                if (value < 0) { throw new ArgumentOutOfRangeException("value"); }
                _distinctInsertions = value;
            }
        }

        /// <summary>
        /// Same rules as DistinctInsertions, for deletion revisions.
        /// </summary>
        private int _distinctDeletions;

        public int DistinctDeletions
        {
            get { return _distinctDeletions; }
            set
            {
                if (value < 0) { throw new ArgumentOutOfRangeException("value"); }
                _distinctDeletions = value;
            }
        }

        /// <summary>
        /// Same rules, counted for wdRevisionMovedTo revisions only. The wdRevisionMovedFrom side
        /// is only registered for dedup and resume position.
        /// </summary>
        private int _distinctMoves;

        public int DistinctMoves
        {
            get { return _distinctMoves; }
            set
            {
                if (value < 0) { throw new ArgumentOutOfRangeException("value"); }
                _distinctMoves = value;
            }
        }


        /// <summary>
        /// Returns the live accumulated list, not a copy, so changes a caller makes show up in
        /// later reads and in later Process calls.
        /// </summary>
        public List<WordRevisionStatsItem> ExtractedStatsItems
        { get { return _allStatsItems ?? new List<WordRevisionStatsItem>(); } }

        /// <summary>
        /// True once any fallback walk on this instance has stopped early; see
        /// _invalidRevisionFailure.
        /// </summary>
        public bool ErrorEnumeratingAllRevs
        {
            get
            {
                return _invalidRevisionFailure;
            }
        }

        [Conditional("DEBUG")]
        public void DebugProcessedRevisions()
        {
        }
        /// <summary>
        /// Handles one range: clears the per-call state, collects and post-processes items through
        /// ProcessRange, then appends them to _allStatsItems. Items are appended even when
        /// cancellation happened during collection, but the method then returns false. Otherwise it
        /// returns true only if this range produced at least one item.
        /// </summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            if (IsCancelled)
            {
                return false;
            }

            // Dedup and retry state are per call, so nothing stops a revision met by two separate
            // Process calls from being counted in each.
            _processedRevs = new HashSet<Tuple<int, int, WdRevisionType>>();
            _endlessLoopAllowRetry = true;
            _endlessLoopRetryCount = 0;
            _lastSuccessfulRev = null;

            _currentStoryStatsItems = new List<WordRevisionStatsItem>();

            ProcessRange(range);

            if (_allStatsItems == null)
            {
                _allStatsItems = new List<WordRevisionStatsItem>();
            }
            _allStatsItems.AddRange(_currentStoryStatsItems);

            if (IsCancelled)
            {
                return false;
            }

            // Fills the current progress step and moves to the next one, so each processed range
            // gets its own step.
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            return _currentStoryStatsItems.Count > 0;
        }

        private void CreateWordTestingRegex()
        {
            _wordTestingRegex = new Regex("[\\p{N}\\p{L}]", RegexOptions.Compiled);
        }
        /// <summary>
        /// True when the text holds at least one Unicode letter or digit anywhere; for example
        /// "--a" is true and "--" is false. Null and empty return false without touching the regex.
        /// </summary>
        private bool IsWord(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return false;
            }
            if (_wordTestingRegex == null)
            {
                CreateWordTestingRegex();
            }
            return _wordTestingRegex.IsMatch(word);
        }
        /// <summary>
        /// Enumerator pass over range.Revisions. Insertions, deletions and wdRevisionMovedTo
        /// revisions go through ProcessRevision into _currentStoryStatsItems, while other types
        /// that have a range are only registered, so they mark progress and cannot be recounted. If
        /// the enumerator yields more items than Count reported, or yields a revision that Word
        /// reports as invalid, the pass stops. ProcessRangeWithInvalidRevs may then continue, if
        /// allowed. Only when recursive is false are items sorted, merged, dumped to debug output
        /// and the progress step filled.
        /// </summary>
        private void ProcessRange(Word.Range range, bool recursive = false)
        {
            bool endlessLoopDetected = false;

            if (range == null)
            {
                return;
            }

            Revisions revisions = null;
            Revision revision = null;
            Word.Range rev_range = null;

            try
            {
                revisions = range.Revisions;

                // Count is read once and used as a ceiling. With a Count of 3, a fourth successful
                // MoveNext makes revs_enumerated 4 and is treated as the enumerator looping.
                int rev_count = revisions.Count;

                if (IsProgressObjectEnabled())
                {
                    _progressObject.SetCurrentStepTotal(rev_count);
                    _progressObject.SetOptimumStepNotificationSize();
                }

                int revs_enumerated = 0;
                // Null when there are no revisions, or when the first one is invalid or throws
                // while probed. The retry block below sits inside this test, so in that case
                // neither the loop nor the fallback walk runs, and the range yields no items.
                IEnumerator enumerator = GetSafeRevisionsEnumerator(revisions);
                if (enumerator != null)
                {
                    while (enumerator.MoveNext())
                    {
                        if (IsCancelled)
                        {
                            return;
                        }

                        // A non-Revision item becomes null here; it still counts toward
                        // revs_enumerated, progress and the event, but is not processed.
                        revision = enumerator.Current as Revision;
                        ++revs_enumerated;
                        if (revs_enumerated > rev_count)
                        {
                            endlessLoopDetected = true;
                            break;
                        }
                        if (revision != null)
                        {
                            // An invalid object ends the pass at once. The revisions after it are
                            // left to the fallback walk, which resumes after _lastSuccessfulRev.
                            if (AppObject.IsObjectValid[revision])
                            {
                                WdRevisionType revision_type = revision.Type;
                                // Only these three types are counted. Other types with a range are
                                // recorded in _processedRevs and _lastSuccessfulRev so the
                                // fallback walk knows where to resume, and types without a range
                                // are skipped in this pass.
                                if (revision_type == WdRevisionType.wdRevisionDelete ||
                                    revision_type == WdRevisionType.wdRevisionInsert ||
                                    revision_type == wdRevisionMovedTo)
                                {
                                    List<WordRevisionStatsItem> statsItems = ProcessRevision(revision);
                                    if (statsItems != null)
                                    {
                                        _currentStoryStatsItems.AddRange(statsItems);
                                    }
                                }
                                else if (RevisionHasRange(revision_type))
                                {
                                    RegisterEnumeratedRange(revision);
                                }
                            }
                            else
                            {
                                endlessLoopDetected = true;
                                break;
                            }

                            // The revision is released on every iteration and nulled so the
                            // finally block does not release it a second time. When a break
                            // happens before this point, the finally block releases it instead.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                            revision = null;
                        }
                        if (IsProgressObjectEnabled())
                        {
                            _progressObject.Increment();
                        }
                        OnRevisionProcessed(new EventArgs());
                    }

                    if (IsCancelled)
                    {
                        return;
                    }

                    // The walk starts only if this is the first detection in the call, or a
                    // duplicate key has re-enabled retries, and only while the retry count stays
                    // within MaxEndlessLoopRetries.
                    if (endlessLoopDetected && _endlessLoopAllowRetry)
                    {
                        _endlessLoopAllowRetry = false;
                        ++_endlessLoopRetryCount;

                        if (_endlessLoopRetryCount <= MaxEndlessLoopRetries)
                        {
                            ProcessRangeWithInvalidRevs(range);
                        }
                    }
                }
            }
            finally
            {
                if (revision != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision); }
                if (revisions != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisions); }
                if (rev_range != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(rev_range); }
            }

            // Sorting must come first because both conversions compare each item only with its
            // neighbour in the list. With one item or none there is no pair to merge. Fallback
            // items are included, since they were added to the same list.
            if (!recursive && _currentStoryStatsItems.Count > 1)
            {
                _currentStoryStatsItems.Sort(_statsItemSorter);
                ConvertCharactersStatsItemsToWords(_currentStoryStatsItems, range);
                ConvertWordStatsItemsToWordRanges(_currentStoryStatsItems);
            }

            if (!recursive)
            {
                foreach (WordRevisionStatsItem item in _currentStoryStatsItems)
                {
                    Debug.WriteLine(item.ToMemberwiseString());
                    // The label is "Del" for deletions recorded as paragraph, sentence, word or
                    // word-range items and "Ins" for every other item, and the cell-end pair is
                    // removed from the printed text.
                    Debug.WriteLine("rev={0}, \"{1}\"", new object[] {
                        ((item.RevisionType == CountableWordRevisionType.Deletion &&
                        (item.Type == WordRevisionStatsItemType.Paragraph ||
                        item.Type == WordRevisionStatsItemType.Sentence ||
                        item.Type == WordRevisionStatsItemType.Word ||
                        item.Type == WordRevisionStatsItemType.WordRange)) ? "Del" : "Ins"),
                        item.Text.Replace(CellEndSequence, String.Empty) });

                    Debug.WriteLine(item.ToMemberwiseString());
                    Debug.WriteLine(string.Empty);
                }
            }

            // Fills the step even when the pass ended early, so the step reports complete.
            if (!recursive && IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
            }
        }

        /// <summary>
        /// Steps the selection from revision to revision with NextRevision until it lands on one
        /// that Word reports as valid, then leaves the selection collapsed after it, so the
        /// caller's next search begins beyond that revision. Returns false when NextRevision
        /// returns null. It also returns false, setting _invalidRevisionFailure, when NextRevision
        /// selects a start/end pair already visited in this call.
        /// </summary>
        private bool SkipOverInvalidRevs(Word.Selection selection)
        {
            HashSet<Tuple<int, int>> seenSelectionPositions = new HashSet<Tuple<int, int>>();

            Revision revision = null;
            try
            {
                while (true)
                {
                    revision = selection.NextRevision(false);
                    if (revision == null)
                    {
                        return false;
                    }

                    // NextRevision selects the revision it finds, so the selection bounds identify
                    // it. Seeing the same bounds again means the search is going round in a
                    // circle.
                    Tuple<int, int> currentPos = new Tuple<int, int>(selection.Start, selection.End);
                    if (seenSelectionPositions.Contains(currentPos))
                    {
                        _invalidRevisionFailure = true;
                        return false;
                    }
                    seenSelectionPositions.Add(currentPos);

                    if (AppObject.IsObjectValid[revision])
                    {
                        break;
                    }
                    // Collapsing to the end lets the next NextRevision call search past this
                    // invalid revision. The seen-position set is what ends the loop if the search
                    // finds the same spot.
                    selection.Collapse(WdCollapseDirection.wdCollapseEnd);
                }
                selection.Collapse(WdCollapseDirection.wdCollapseEnd);
                return true;
            }
            finally
            {
                if (revision != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision); }
            }
        }
        /// <summary>
        /// Fallback walk used after the enumerator pass stops early. It places a collapsed
        /// selection at the end of _lastSuccessfulRev, or at the range start, and skips invalid
        /// revisions. It then calls NextRevision repeatedly until none is left or the selection
        /// starts at or past range.End. Counted types go straight to GetStatsItems, guarded by
        /// _processedRevs, and every key seen is also kept locally to detect revisits. This method
        /// moves the document's selection and does not restore it.
        /// </summary>
        private void ProcessRangeWithInvalidRevs(Word.Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            Word.Range workingRange = null;
            Word.Selection selection = null;
            Word.Revision revision = null;
            try
            {
                workingRange = range.Duplicate;
                if (workingRange == null)
                {
                    return;
                }
                // Keys of all revisions met during this walk, whether counted or not; a repeat
                // means NextRevision returned to a revision already visited.
                HashSet<Tuple<int, int, WdRevisionType>> allSeenRevRanges = new HashSet<Tuple<int, int, WdRevisionType>>();

                // Key with the greatest end seen so far. When a revisit is detected,
                // SkipOverEndlessLoop jumps one character beyond that end.
                Tuple<int, int, WdRevisionType> latestRevInfo = null;


                // Resume just after the last revision counted by the enumerator pass. With no
                // successful revision, the search starts from the start of the range.
                if (_lastSuccessfulRev != null)
                {
                    workingRange.SetRange(_lastSuccessfulRev.Item2, _lastSuccessfulRev.Item2);
                }
                else
                {
                    workingRange.Collapse(WdCollapseDirection.wdCollapseStart);
                }
                // NextRevision is a Selection method, so the working range is selected and the
                // application's Selection object is used from here on.
                workingRange.Select();
                selection = AppObject.Selection;
                if (!SkipOverInvalidRevs(selection))
                {
                    return;
                }

                // Counts revisits in a row, and any new key resets it. After ten recoveries in a
                // row by SkipOverEndlessLoop, the next revisit makes the count 11 and the walk
                // gives up.
                int replicatedEndlessLoopCount = 0;
                while (true)
                {
                    revision = selection.NextRevision(false);
                    if (revision == null)
                    {
                        break;
                    }
                    // NextRevision searches past the range, so the walk ends at the first revision
                    // that starts at or beyond range.End.
                    if (selection.Start >= range.End)
                    {
                        break;
                    }
                    if (AppObject.IsObjectValid[revision])
                    {
                        WdRevisionType revType = revision.Type;

                        // Types with a range are keyed by revision.Range. Others are keyed by the
                        // selection bounds NextRevision left, since no range is read for them.
                        if (RevisionHasRange(revType))
                        {
                            Word.Range revRange = null;
                            try
                            {
                                revRange = revision.Range;
                                if (revRange == null)
                                {
                                    // A revision without a range ends the walk without marking a
                                    // failure.
                                    break;
                                }

                                Tuple<int, int, WdRevisionType> revKey = new Tuple<int, int, WdRevisionType>(revRange.Start, revRange.End, revType);
                                if (allSeenRevRanges.Contains(revKey))
                                {
                                    ++replicatedEndlessLoopCount;
                                    if (replicatedEndlessLoopCount > MaxEndlessLoopRetries)
                                    {
                                        _invalidRevisionFailure = true;
                                        break;
                                    }

                                    // On a revisit, the walk jumps past the furthest revision seen
                                    // and searches again; when that jump is impossible, the walk
                                    // fails.
                                    if (SkipOverEndlessLoop(latestRevInfo, selection))
                                    {
                                        continue;
                                    }

                                    _invalidRevisionFailure = true;
                                    break;
                                }
                                replicatedEndlessLoopCount = 0;
                                allSeenRevRanges.Add(revKey);

                                if (latestRevInfo == null || latestRevInfo.Item2 < revKey.Item2)
                                {
                                    latestRevInfo = revKey;
                                }

                                // A key already in _processedRevs was recorded by the enumerator
                                // pass or earlier in this walk. Meeting it again stops the walk
                                // with a failure.
                                if (_processedRevs.Contains(revKey))
                                {
                                    _invalidRevisionFailure = true;
                                    break;
                                }
                                _processedRevs.Add(revKey);

                                if (revType == WdRevisionType.wdRevisionDelete ||
                                    revType == WdRevisionType.wdRevisionInsert ||
                                    revType == wdRevisionMovedTo)
                                {
                                    // GetStatsItems is called directly, so unlike ProcessRevision
                                    // this does not move _lastSuccessfulRev.
                                    List<WordRevisionStatsItem> statsItems = GetStatsItems(revision);
                                    if (statsItems != null)
                                    {
                                        _currentStoryStatsItems.AddRange(statsItems);
                                    }
                                }
                            }
                            finally
                            {
                                if (revRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(revRange); }
                            }
                        }
                        else
                        {
                            // Revisions without a range are tracked only for revisit detection and
                            // for the furthest-end marker; they are not added to _processedRevs.
                            Tuple<int, int, WdRevisionType> revKey = new Tuple<int, int, WdRevisionType>(selection.Start, selection.End, revType);
                            if (allSeenRevRanges.Contains(revKey))
                            {
                                ++replicatedEndlessLoopCount;
                                if (replicatedEndlessLoopCount > MaxEndlessLoopRetries)
                                {
                                    _invalidRevisionFailure = true;
                                    break;
                                }

                                if (SkipOverEndlessLoop(latestRevInfo, selection))
                                {
                                    continue;
                                }

                                _invalidRevisionFailure = true;
                                break;
                            }
                            replicatedEndlessLoopCount = 0;
                            allSeenRevRanges.Add(revKey);

                            if (latestRevInfo == null || latestRevInfo.Item2 < revKey.Item2)
                            {
                                latestRevInfo = revKey;
                            }
                        }
                    }
                    else
                    {
                        // An invalid revision met after the initial skip is not stepped over
                        // again; the walk stops and reports failure.
                        _invalidRevisionFailure = true;
                        break;
                    }

                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                    revision = null;

                    if (IsProgressObjectEnabled())
                    {
                        _progressObject.Increment();
                    }
                }
            }
            finally
            {
                if (revision != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision); }
                if (selection != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection); }
                if (workingRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange); }
            }
        }
        /// <summary>
        /// Collapses the selection at latestRevInfo's end and moves its start one character
        /// forward. It returns true only if the start really moved past that end. For example, with
        /// a latest end of 120 the selection starts at 121, and the next NextRevision searches from
        /// there. Returns false when nothing has been seen yet, or when MoveStart cannot move, as
        /// at the end of the story.
        /// </summary>
        private bool SkipOverEndlessLoop(Tuple<int, int, WdRevisionType> latestRevInfo, Word.Selection selection)
        {
            if (latestRevInfo == null)
            {
                return false;
            }

            selection.SetRange(latestRevInfo.Item2, latestRevInfo.Item2);
            if (selection.MoveStart(Word.WdUnits.wdCharacter, 1) <= 0)
            {
                return false;
            }

            if (selection.Start <= latestRevInfo.Item2)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// True for the ten revision types whose Range is read for a key and for counting. The
        /// enumerator pass skips other types entirely, and the fallback walk keys them by selection
        /// bounds.
        /// </summary>
        private bool RevisionHasRange(WdRevisionType revType)
        {
            if (revType == WdRevisionType.wdRevisionDelete ||
                revType == WdRevisionType.wdRevisionInsert ||
                revType == WdRevisionType.wdRevisionParagraphProperty ||
                revType == WdRevisionType.wdRevisionReplace ||
                revType == WdRevisionType.wdRevisionStyle ||
                revType == wdRevisionMovedFrom ||
                revType == wdRevisionMovedTo ||
                revType == wdRevisionCellInsertion ||
                revType == wdRevisionCellDeletion ||
                revType == wdRevisionCellMerge)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Probes revisions[1], since the collection is 1-based, and returns an enumerator only if
        /// that first revision exists and Word reports it valid. A COMException during the probe is
        /// swallowed and gives null, as does an empty collection, so callers treat null as nothing
        /// to enumerate.
        /// </summary>
        private IEnumerator GetSafeRevisionsEnumerator(Revisions revisions)
        {
            if (revisions == null)
            {
                return null;
            }
            if (revisions.Count > 0)
            {
                Revision revFirst = null;
                try
                {
                    revFirst = revisions[1];
                    if (revFirst != null)
                    {
                        if (AppObject.IsObjectValid[revFirst])
                        {
                            return revisions.GetEnumerator();
                        }
                    }
                }
                catch (COMException)
                { }
                finally
                {
                    if (revFirst != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(revFirst); }
                }
            }

            return null;
        }



        /// <summary>
        /// Turns a deletion and an insertion that touch each other inside one word into two Word
        /// items, and needs the list sorted by start. Example: a deleted Characters item at
        /// [100,102] is followed by an inserted Characters item at [102,103]. The word around them
        /// runs from 98 to 106, so both become Word items with WordCount 1 and keep their character
        /// counts. If the pair crossed a word boundary, the word range would stop short of 103 and
        /// nothing would change.
        /// </summary>
        private void ConvertCharactersStatsItemsToWords(List<WordRevisionStatsItem> statsItems, Word.Range parentRange)
        {
            for (int i = 0; i < statsItems.Count - 1; ++i)
            {
                WordRevisionStatsItem item = statsItems[i];
                if (item.Type != WordRevisionStatsItemType.Characters ||
                    (item.RevisionType != CountableWordRevisionType.Deletion && item.RevisionType != CountableWordRevisionType.Insertion))
                {
                    continue;
                }

                WordRevisionStatsItem nextItem = statsItems[i + 1];

                // Both items must be Characters, adjacent with no gap, and of opposite revision
                // types; a deletion followed by another deletion, for example, is left alone.
                if (nextItem.NonTrimmedRangeStart != item.NonTrimmedRangeEnd ||
                    nextItem.Type != WordRevisionStatsItemType.Characters ||
                    (item.RevisionType == CountableWordRevisionType.Deletion && nextItem.RevisionType != CountableWordRevisionType.Insertion) ||
                    (item.RevisionType == CountableWordRevisionType.Insertion && nextItem.RevisionType != CountableWordRevisionType.Deletion)
                    )
                {
                    continue;
                }

                Word.Range workingRange = null;
                try
                {
                    workingRange = parentRange.Duplicate;
                    workingRange.SetRange(item.NonTrimmedRangeStart, nextItem.NonTrimmedRangeEnd);
                    // StartOf with wdMove collapses the range to the start of the word holding the
                    // first item, and EndOf with wdExtend then stretches its end to the end of
                    // that word only.
                    workingRange.StartOf(WdUnits.wdWord, WdMovementType.wdMove);
                    workingRange.EndOf(WdUnits.wdWord, WdMovementType.wdExtend);
                    if (workingRange.Start <= item.NonTrimmedRangeStart &&
                        workingRange.End >= nextItem.NonTrimmedRangeEnd)
                    {
                        item.Type = WordRevisionStatsItemType.Word;
                        item.Statistics = new WordRevisionCountStatistics(1, item.Statistics.CharacterCount, item.Statistics.CharacterCountNoSpaces);
                        nextItem.Type = WordRevisionStatsItemType.Word;
                        nextItem.Statistics = new WordRevisionCountStatistics(1, nextItem.Statistics.CharacterCount, nextItem.Statistics.CharacterCountNoSpaces);
                        // Skips the partner so it is not paired again with the item after it.
                        ++i;
                    }
                }
                finally
                {
                    if (workingRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange); }
                }
            }
        }
        /// <summary>
        /// Merges each run of two or more Word items that share the first item's revision type and
        /// touch end to start into one WordRange item; the list must be sorted by start. Example:
        /// Word insertions at [0,4], [4,9] and [9,12], followed by a deletion, become one insertion
        /// WordRange at [0,12] followed by the deletion.
        /// </summary>
        private void ConvertWordStatsItemsToWordRanges(List<WordRevisionStatsItem> statsItems)
        {
            for (int i = 0; i < statsItems.Count - 1; ++i)
            {
                WordRevisionStatsItem item = statsItems[i];
                if (item.Type != WordRevisionStatsItemType.Word)
                {
                    continue;
                }

                int startId = i;
                int endId = startId;
                // The do-while never runs i past the last index, because the for condition keeps
                // startId below Count - 1 and the loop continues only while i < Count - 1.
                do
                {
                    ++i;

                    if (statsItems[i].Type != WordRevisionStatsItemType.Word ||
                         statsItems[startId].RevisionType != statsItems[i].RevisionType ||
                         statsItems[i - 1].NonTrimmedRangeEnd != statsItems[i].NonTrimmedRangeStart
                        )
                    {
                        break;
                    }
                    endId = i;
                }
                while (i < statsItems.Count - 1);

                if (endId > startId)
                {
                    ConvertWordStatsItemsToWordRanges(statsItems, startId, endId);
                }
                // Resetting i to startId lets the for increment move to the item after the merged
                // item or, when nothing merged, to the item right after the run start.
                i = startId;
            }
        }
        /// <summary>
        /// Replaces items startIndex through endIndex, inclusive, with one WordRange item whose
        /// text is their concatenation and whose counts are their sums; e.g. counts (1,5,4) and
        /// (1,6,5) give (2,11,9). The new item takes the start of the first item and the end of the
        /// last. The method does nothing when the span holds fewer than two items.
        /// </summary>
        private void ConvertWordStatsItemsToWordRanges(List<WordRevisionStatsItem> statsItems, int startIndex, int endIndex)
        {
            if (endIndex <= startIndex)
            {
                return;
            }

            StringBuilder textBuilder = new StringBuilder(statsItems[startIndex].Text);
            int charCount = statsItems[startIndex].Statistics.CharacterCount;
            int charCountNoSpaces = statsItems[startIndex].Statistics.CharacterCountNoSpaces;
            int wordCount = statsItems[startIndex].Statistics.WordCount;

            for (int i = startIndex + 1; i <= endIndex; ++i)
            {
                textBuilder.Append(statsItems[i].Text);
                charCount += statsItems[i].Statistics.CharacterCount;
                charCountNoSpaces += statsItems[i].Statistics.CharacterCountNoSpaces;
                wordCount += statsItems[i].Statistics.WordCount;
            }

            WordRevisionStatsItem newWordRangeItem = new WordRevisionStatsItem()
            {
                Text = textBuilder.ToString(),
                Type = WordRevisionStatsItemType.WordRange,
                RevisionType = statsItems[startIndex].RevisionType,
                NonTrimmedRangeStart = statsItems[startIndex].NonTrimmedRangeStart,
                NonTrimmedRangeEnd = statsItems[endIndex].NonTrimmedRangeEnd,
                Statistics = new WordRevisionCountStatistics(wordCount, charCount, charCountNoSpaces)
            };

            statsItems.RemoveRange(startIndex, endIndex - startIndex + 1);
            statsItems.Insert(startIndex, newWordRangeItem);
        }

        /// <summary>
        /// Writes the revision's type, bounds and text to debug output; calls to it only run when
        /// the DEBUG symbol is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugRevision(Revision revision)
        {
            if (revision == null)
            {
                return;
            }
            Word.Range workingRange = null;
            try
            {
                workingRange = revision.Range;
                Debug.WriteLine("Revision type={0}, range=[{1},{2}], text={3}", new object[]
                {
                    revision.Type.ToString(),workingRange.Start, workingRange.End, workingRange.Text
                });
            }
            finally
            {
                if (workingRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange); }
            }
        }
        /// <summary>
        /// Counts one enumerated revision. Its key is built from revision.Range and the type, and a
        /// key already in _processedRevs returns null and re-enables the fallback retry. Otherwise
        /// the key is recorded as processed and as the last successful revision before
        /// GetStatsItems builds the items.
        /// </summary>
        private List<WordRevisionStatsItem> ProcessRevision(Revision revision)
        {
            if (revision == null)
            {
                return null;
            }

            Word.Range workingRange = null;

            try
            {
                DebugRevision(revision);

                workingRange = revision.Range;
                if (workingRange == null)
                {
                    return null;
                }

                Tuple<int, int, WdRevisionType> revInfo = new Tuple<int, int, WdRevisionType>(workingRange.Start, workingRange.End, revision.Type);

                if (_processedRevs.Contains(revInfo))
                {
                    _endlessLoopAllowRetry = true;
                    return null;
                }

                _processedRevs.Add(revInfo);
                _lastSuccessfulRev = revInfo;
                return GetStatsItems(revision);
            }
            finally
            {
                if (workingRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange); }
            }
        }
        /// <summary>
        /// Same bookkeeping as ProcessRevision, for revisions that have a range but are not
        /// counted: it records the key and moves _lastSuccessfulRev, or re-enables retry on a
        /// repeat, without building items.
        /// </summary>
        private void RegisterEnumeratedRange(Revision revision)
        {
            if (revision == null)
            {
                return;
            }

            Word.Range workingRange = null;

            try
            {
                workingRange = revision.Range;

                if (workingRange != null)
                {
                    Tuple<int, int, WdRevisionType> revInfo = new Tuple<int, int, WdRevisionType>(workingRange.Start, workingRange.End, revision.Type);

                    if (_processedRevs.Contains(revInfo))
                    {
                        _endlessLoopAllowRetry = true;
                        return;
                    }

                    _processedRevs.Add(revInfo);
                    _lastSuccessfulRev = revInfo;
                }
            }
            finally
            {
                if (workingRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange); }
            }
        }
        /// <summary>
        /// Records as a Paragraph item each paragraph that lies inside the revision range, either
        /// whole or after trimming its whitespace and marks. The text before the first and after
        /// the last recorded paragraph then goes down to sentence level, or the whole range does if
        /// no paragraph qualifies. Example: for range [50,300] with paragraphs [40,120], [120,250]
        /// and [250,320], only [120,250] is recorded, and [50,120] and [250,300] are split further.
        /// </summary>
        private void GetStatsItemsForParagraphs(Word.Range range, List<WordRevisionStatsItem> allStatsItems, CountableWordRevisionType revisionType)
        {
            bool lastBiggerChunkInsideRev = false;

            int lastParagraphBeginning = -1;
            int lastParagraphEnd = -1;

            int rngStart = range.Start;
            int rngEnd = range.End;

            Word.Paragraph paragraph = null;
            Word.Range paragraph_range = null;
            Word.Paragraphs paragraphs = null;
            try
            {
                paragraphs = range.Paragraphs;
                int paras_count = paragraphs.Count;
                IEnumerator paraEnumerator = paragraphs.GetEnumerator();
                if (paraEnumerator != null)
                {
                    int para_index = 0;
                    while (paraEnumerator.MoveNext())
                    {
                        ++para_index;
                        paragraph = paraEnumerator.Current as Word.Paragraph;
                        if (paragraph == null)
                        {
                            break;
                        }

                        paragraph_range = paragraph.Range;

                        // A paragraph wholly inside the range is recorded with its full text and
                        // counts.
                        if (rngStart <= paragraph_range.Start && rngEnd >= paragraph_range.End)
                        {
                            Word.Range paragraphCleanRange = null;
                            try
                            {
                                paragraphCleanRange = TrimRangeWhitespace(paragraph_range);

                                AddStatsRange(allStatsItems, paragraphCleanRange, paragraph_range,
                                    WordRevisionStatsItemType.Paragraph, revisionType, paragraph_range.Start, paragraph_range.End);

                                // para_index counts from 1, so this marks the last of several
                                // paragraphs.
                                if (para_index != 1 && para_index == paras_count)
                                {
                                    lastBiggerChunkInsideRev = true;
                                }

                                if (lastParagraphBeginning == -1)
                                {
                                    lastParagraphBeginning = paragraph_range.Start;
                                }
                                lastParagraphEnd = paragraph_range.End;
                            }
                            finally
                            {
                                if (paragraphCleanRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphCleanRange); }
                            }
                        }
                        else
                        {
                            Word.Range paragraphCleanRange2 = null;
                            try
                            {
                                paragraphCleanRange2 = TrimRangeWhitespace(paragraph_range);
                                // A paragraph that sticks out of the range still counts when its
                                // trimmed span fits, for instance when only its paragraph mark
                                // lies outside. Its text and counts then come from the trimmed
                                // span, while the recorded bounds stay those of the full
                                // paragraph.
                                if (paragraphCleanRange2.Start < paragraphCleanRange2.End)
                                {
                                    if (rngStart <= paragraphCleanRange2.Start && rngEnd >= paragraphCleanRange2.End)
                                    {
                                        AddStatsRange(allStatsItems, paragraphCleanRange2, paragraphCleanRange2,
                                            WordRevisionStatsItemType.Paragraph, revisionType, paragraph_range.Start, paragraph_range.End);

                                        if (para_index != 1 && para_index == paras_count)
                                        {
                                            lastBiggerChunkInsideRev = true;
                                        }

                                        if (lastParagraphBeginning == -1)
                                        {
                                            lastParagraphBeginning = paragraph_range.Start;
                                        }
                                        lastParagraphEnd = paragraph_range.End;
                                    }
                                }
                            }
                            finally
                            {
                                if (paragraphCleanRange2 != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphCleanRange2); }
                            }
                        }

                        // Both the paragraph and its range are released each iteration; the
                        // finally block covers only objects still held when an exception or break
                        // leaves the loop.
                        if (paragraph_range != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph_range);
                            paragraph_range = null;
                        }
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                        paragraph = null;
                    }
                }
            }
            finally
            {
                if (paragraph_range != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph_range); }
                if (paragraph != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph); }
                if (paragraphs != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs); }
            }

            if (lastParagraphBeginning != -1)
            {
                Word.Range beforeTheLastPara = null;
                Word.Range fromTheLastPara = null;
                try
                {
                    beforeTheLastPara = range.Duplicate;
                    fromTheLastPara = range.Duplicate;
                    // Only the parts before the first recorded paragraph and after the last one go
                    // to the finer level; anything between them is treated as covered, and a
                    // leftover may be empty.
                    beforeTheLastPara.End = lastParagraphBeginning;
                    fromTheLastPara.Start = lastParagraphEnd;
                    GetStatsItemsForSentences(beforeTheLastPara, allStatsItems, false, revisionType);
                    GetStatsItemsForSentences(fromTheLastPara, allStatsItems, false, revisionType);
                }
                finally
                {
                    if (beforeTheLastPara != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(beforeTheLastPara); }
                    if (fromTheLastPara != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(fromTheLastPara); }
                }
            }
            else
            {
                GetStatsItemsForSentences(range, allStatsItems, lastBiggerChunkInsideRev, revisionType);
            }
        }
        /// <summary>
        /// Sentence-level counterpart of GetStatsItemsForParagraphs. It records sentences inside
        /// the range, in full or after trimming, as Sentence items. The parts before the first and
        /// after the last recorded sentence, or the whole range when none qualifies, go to
        /// GetStatsItemsForWords. Each element of Sentences is a Range.
        /// </summary>
        private void GetStatsItemsForSentences(Word.Range range, List<WordRevisionStatsItem> allStatsItems, bool lastBiggerChunkInsideRev, CountableWordRevisionType revisionType)
        {
            bool lastOneHandled = false;

            int lastSentenceBeginning = -1;
            int lastSentenceEnd = -1;

            int rngStart = range.Start;
            int rngEnd = range.End;

            Word.Sentences sentences = null;
            Word.Range sentence = null;
            try
            {
                sentences = range.Sentences;
                int sents_count = sentences.Count;
                IEnumerator sentenceEnumerator = sentences.GetEnumerator();
                if (sentenceEnumerator != null)
                {
                    int sent_index = 0;
                    while (sentenceEnumerator.MoveNext())
                    {
                        ++sent_index;
                        sentence = sentenceEnumerator.Current as Word.Range;

                        if (sentence == null)
                        {
                            break;
                        }

                        if (rngStart <= sentence.Start && rngEnd >= sentence.End)
                        {
                            Word.Range sentenceCleanRange = null;
                            try
                            {
                                sentenceCleanRange = TrimRangeWhitespace(sentence);

                                AddStatsRange(allStatsItems, sentenceCleanRange, sentence,
                                    WordRevisionStatsItemType.Sentence, revisionType, sentence.Start, sentence.End);

                                if (sent_index != 1 && sent_index == sents_count)
                                {
                                    lastOneHandled = true;
                                }

                                if (lastSentenceBeginning == -1)
                                {
                                    lastSentenceBeginning = sentence.Start;
                                }
                                lastSentenceEnd = sentence.End;
                            }
                            finally
                            {
                                if (sentenceCleanRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentenceCleanRange); }
                            }
                        }
                        else
                        {
                            Word.Range sentenceCleanRange2 = null;
                            try
                            {
                                sentenceCleanRange2 = TrimRangeWhitespace(sentence);
                                if (sentenceCleanRange2.Start < sentenceCleanRange2.End)
                                {
                                    if (rngStart <= sentenceCleanRange2.Start && rngEnd >= sentenceCleanRange2.End)
                                    {
                                        AddStatsRange(allStatsItems, sentenceCleanRange2, sentenceCleanRange2
                                            , WordRevisionStatsItemType.Sentence, revisionType, sentence.Start, sentence.End);

                                        if (sent_index != 1 && sent_index == sents_count)
                                        {
                                            lastOneHandled = true;
                                        }

                                        if (lastSentenceBeginning == -1)
                                        {
                                            lastSentenceBeginning = sentence.Start;
                                        }
                                        lastSentenceEnd = sentence.End;
                                    }
                                }
                            }
                            finally
                            {
                                if (sentenceCleanRange2 != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentenceCleanRange2); }
                            }
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentence);
                        sentence = null;
                    }
                }
            }
            finally
            {
                if (sentence != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentence); }
                if (sentences != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentences); }
            }

            if (lastSentenceBeginning != -1)
            {
                Word.Range beforeTheLastSentence = null;
                Word.Range fromTheLastSentence = null;
                try
                {
                    beforeTheLastSentence = range.Duplicate;
                    fromTheLastSentence = range.Duplicate;
                    beforeTheLastSentence.End = lastSentenceBeginning;
                    fromTheLastSentence.Start = lastSentenceEnd;
                    GetStatsItemsForWords(beforeTheLastSentence, allStatsItems, false, revisionType);
                    GetStatsItemsForWords(fromTheLastSentence, allStatsItems, false, revisionType);
                }
                finally
                {
                    if (beforeTheLastSentence != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(beforeTheLastSentence); }
                    if (fromTheLastSentence != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(fromTheLastSentence); }
                }
            }
            else
            {
                GetStatsItemsForWords(range, allStatsItems, lastOneHandled, revisionType);
            }
        }
        /// <summary>
        /// Word-level counterpart that ends the descent. Whole words, or words whose trimmed span
        /// fits, become Word items. The parts before the first and after the last recorded word
        /// become Characters items, which AddStatsRange may relabel as Whitespaces or
        /// PunctuationWhitespaces. Example: in leftover [50,58] with words [47,53] and [53,58],
        /// only [53,58] is a Word item, [50,53] becomes a Characters item, and the empty [58,58]
        /// adds nothing.
        /// </summary>
        private void GetStatsItemsForWords(Word.Range range, List<WordRevisionStatsItem> allStatsItems, bool lastBiggerChunkInsideRev, CountableWordRevisionType revisionType)
        {
            int lastWordBeginning = -1;
            int lastWordEnd = -1;

            int rngStart = range.Start;
            int rngEnd = range.End;

            Word.Words words = null;
            Word.Range word = null;
            try
            {
                words = range.Words;
                int words_count = words.Count;

                IEnumerator wordEnumerator = words.GetEnumerator();
                if (wordEnumerator != null)
                {
                    while (wordEnumerator.MoveNext())
                    {
                        word = wordEnumerator.Current as Word.Range;

                        if (word == null)
                        {
                            break;
                        }

                        if (rngStart <= word.Start && rngEnd >= word.End)
                        {
                            Word.Range wordCleanRange = null;
                            try
                            {
                                wordCleanRange = TrimRangeWhitespace(word);
                                AddStatsRange(allStatsItems, wordCleanRange, word,
                                     WordRevisionStatsItemType.Word, revisionType, word.Start, word.End);

                                if (lastWordBeginning == -1)
                                {
                                    lastWordBeginning = word.Start;
                                }
                                lastWordEnd = word.End;
                            }
                            finally
                            {
                                if (wordCleanRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordCleanRange); }
                            }
                        }
                        else
                        {
                            Word.Range wordCleanRange2 = null;
                            try
                            {
                                wordCleanRange2 = TrimRangeWhitespace(word);
                                if (wordCleanRange2.Start < wordCleanRange2.End)
                                {
                                    if (rngStart <= wordCleanRange2.Start && rngEnd >= wordCleanRange2.End)
                                    {
                                        AddStatsRange(allStatsItems, wordCleanRange2, wordCleanRange2,
                                            WordRevisionStatsItemType.Word, revisionType, word.Start, word.End);

                                        if (lastWordBeginning == -1)
                                        {
                                            lastWordBeginning = word.Start;
                                        }
                                        lastWordEnd = word.End;
                                    }
                                }
                            }
                            finally
                            {
                                if (wordCleanRange2 != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordCleanRange2); }
                            }
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(word);
                        word = null;
                    }
                }
            }
            finally
            {
                if (word != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(word); }
                if (words != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(words); }
            }

            if (lastWordBeginning != -1)
            {
                Word.Range beforeTheLastWord = null;
                Word.Range fromTheLastWord = null;
                try
                {
                    beforeTheLastWord = range.Duplicate;
                    fromTheLastWord = range.Duplicate;
                    beforeTheLastWord.End = lastWordBeginning;
                    fromTheLastWord.Start = lastWordEnd;

                    AddStatsRange(allStatsItems, beforeTheLastWord, beforeTheLastWord,
                        WordRevisionStatsItemType.Characters, revisionType, beforeTheLastWord.Start, beforeTheLastWord.End);
                    AddStatsRange(allStatsItems, fromTheLastWord, fromTheLastWord,
                        WordRevisionStatsItemType.Characters, revisionType, fromTheLastWord.Start, fromTheLastWord.End);
                }
                finally
                {
                    if (beforeTheLastWord != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(beforeTheLastWord); }
                    if (fromTheLastWord != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(fromTheLastWord); }
                }
            }
            else
            {
                // With no word recorded, the entire range becomes one Characters item, relabelled
                // by AddStatsRange as needed.
                AddStatsRange(allStatsItems, range, range,
                    WordRevisionStatsItemType.Characters, revisionType, range.Start, range.End);
            }
        }
        /// <summary>
        /// Classifies one revision and builds its items. The distinct counter for its type goes up
        /// before the text is read, so even a revision with empty text is counted, while
        /// unsupported types return an empty list uncounted. Text that trims to nothing, or that
        /// holds only punctuation and whitespace, becomes one item covering the whole revision.
        /// Anything containing a letter, a digit or any other character goes through the paragraph,
        /// sentence and word breakdown.
        /// </summary>
        private List<WordRevisionStatsItem> GetStatsItems(Revision revision)
        {
            if (revision == null)
            {
                throw new ArgumentNullException("revision");
            }

            List<WordRevisionStatsItem> allStatsItems = new List<WordRevisionStatsItem>();

            CountableWordRevisionType revisionType;
            switch (revision.Type)
            {
                case WdRevisionType.wdRevisionInsert:
                    revisionType = CountableWordRevisionType.Insertion;
                    ++_distinctInsertions;
                    break;
                case WdRevisionType.wdRevisionDelete:
                    revisionType = CountableWordRevisionType.Deletion;
                    ++_distinctDeletions;
                    break;
                case wdRevisionMovedTo:
                    revisionType = CountableWordRevisionType.Move;
                    ++_distinctMoves;
                    break;
                default:
                    return allStatsItems;
            }

            Word.Range workingRange = null;
            try
            {
                workingRange = revision.Range;

                string revisionText = workingRange.Text;

                if (string.IsNullOrEmpty(revisionText))
                {
                    return allStatsItems;
                }

                // TrimAll strips breaks, tabs and spaces, so a revision made of a space, a tab and
                // a paragraph mark becomes a WhitespaceOnlyRevision.
                if (string.IsNullOrEmpty(TrimTextWhitespace(revisionText, TrimRangeOptions.TrimAll)))
                {
                    WordRevisionStatsItem statsItem = new WordRevisionStatsItem(WordRevisionStatsItemType.WhitespaceOnlyRevision,
                                                    revisionText, revisionType, workingRange.Start, workingRange.End);

                    allStatsItems.Add(statsItem);
                    return allStatsItems;
                }

                // Control and format characters count as whitespace to GetTextSpecialCharTypes but
                // are not removed by the trim above, so a text of such characters reaches the
                // second whitespace-only case. For example, "—, " gives Punctuation | Whitespace
                // and a PunctuationAndSpacingOnlyRevision, while "?!" gives a
                // PunctuationOnlyRevision.
                CharTypes specialCharTypes = GetTextSpecialCharTypes(revisionText);

                if (specialCharTypes != CharTypes.Other)
                {
                    if ((specialCharTypes & CharTypes.Punctuation) == CharTypes.Punctuation)
                    {
                        if ((specialCharTypes & CharTypes.Whitespace) == CharTypes.Whitespace)
                        {
                            WordRevisionStatsItem statsItem = new WordRevisionStatsItem(WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision,
                                revisionText, revisionType, workingRange.Start, workingRange.End);
                            allStatsItems.Add(statsItem);
                        }
                        else
                        {
                            WordRevisionStatsItem statsItem = new WordRevisionStatsItem(WordRevisionStatsItemType.PunctuationOnlyRevision,
                                revisionText, revisionType, workingRange.Start, workingRange.End);
                            allStatsItems.Add(statsItem);
                        }
                        return allStatsItems;
                    }
                    else if ((specialCharTypes & CharTypes.Whitespace) == CharTypes.Whitespace)
                    {
                        WordRevisionStatsItem statsItem = new WordRevisionStatsItem(WordRevisionStatsItemType.WhitespaceOnlyRevision,
                                                            revisionText, revisionType, workingRange.Start, workingRange.End);
                        allStatsItems.Add(statsItem);
                        return allStatsItems;
                    }
                }

                GetStatsItemsForParagraphs(workingRange, allStatsItems, revisionType);
            }
            finally
            {
                if (workingRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange); }
            }

            return allStatsItems;
        }

        /// <summary>
        /// Appends one item, or nothing when trimmedRange is empty or has no text. trimmedRange
        /// only decides whether anything is recorded and, for Characters, which label fits; the
        /// item's text and counts come from nonTrimmedRange, and its bounds from the two explicit
        /// positions. Native mode counts words with GetStatistics. The other mode gives a Word item
        /// exactly one word and asks Word's ComputeStatistics for the remaining types, such as
        /// sentences and paragraphs.
        /// </summary>
        private void AddStatsRange(List<WordRevisionStatsItem> list, Word.Range trimmedRange, Word.Range nonTrimmedRange,
            WordRevisionStatsItemType statsItemType, CountableWordRevisionType revisionType, int nonTrimmedRangeStart, int nonTrimmedRangeEnd)
        {
            if (trimmedRange.Start == trimmedRange.End)
            {
                return;
            }

            string trimmedText = trimmedRange.Text;
            if (string.IsNullOrEmpty(trimmedText))
            {
                return;
            }
            string nonTrimmedText = nonTrimmedRange.Text;
            // Drops a trailing cell-end pair before counting, so "abc" followed by the pair, five
            // characters long, becomes "abc".
            if (nonTrimmedText.Length >= 2 && nonTrimmedText.Substring(nonTrimmedText.Length - 2) == CellEndSequence)
            {
                nonTrimmedText = nonTrimmedText.Substring(0, nonTrimmedText.Length - 2);
            }

            if (statsItemType == WordRevisionStatsItemType.Characters)
            {
                CharTypes specialChars = GetTextSpecialCharTypes(trimmedText);
                // This is an exact comparison: only text with whitespace and no punctuation
                // becomes Whitespaces. Any punctuation, with or without whitespace, gives
                // PunctuationWhitespaces, and any letter or digit keeps Characters.
                if (specialChars == CharTypes.Whitespace)
                {
                    statsItemType = WordRevisionStatsItemType.Whitespaces;
                }
                else if ((specialChars & CharTypes.Punctuation) == CharTypes.Punctuation)
                {
                    statsItemType = WordRevisionStatsItemType.PunctuationWhitespaces;
                }
            }

            WordRevisionStatsItem newItem;

            if (WordCountingMode == WordRevisionCountingMode.Native)
            {
                WordRevisionCountStatistics itemStats;

                if (statsItemType == WordRevisionStatsItemType.Whitespaces || statsItemType == WordRevisionStatsItemType.WhitespaceOnlyRevision)
                {
                    // Whitespace counts zero words and zero non-space characters, so three spaces
                    // give (0, 3, 0).
                    itemStats = new WordRevisionCountStatistics(0, nonTrimmedText.Length, 0);
                }
                else if (statsItemType == WordRevisionStatsItemType.Characters || statsItemType == WordRevisionStatsItemType.PunctuationWhitespaces ||
                    statsItemType == WordRevisionStatsItemType.PunctuationOnlyRevision || statsItemType == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
                {
                    // Only character counts are requested for fragments and punctuation.
                    itemStats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText,
                        WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                }
                else
                {
                    itemStats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText, WordRevisionCountStatisticsOptions.Default);
                }
                newItem = new WordRevisionStatsItem(statsItemType, nonTrimmedText, revisionType, itemStats, nonTrimmedRangeStart, nonTrimmedRangeEnd);
            }
            else
            {
                WordRevisionCountStatistics itemStats;
                if (statsItemType == WordRevisionStatsItemType.Whitespaces || statsItemType == WordRevisionStatsItemType.WhitespaceOnlyRevision)
                {
                    itemStats = new WordRevisionCountStatistics(0, nonTrimmedText.Length, 0);
                }
                else if (statsItemType == WordRevisionStatsItemType.Characters || statsItemType == WordRevisionStatsItemType.PunctuationWhitespaces ||
                    statsItemType == WordRevisionStatsItemType.PunctuationOnlyRevision || statsItemType == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
                {
                    itemStats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText,
                        WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                }
                else if (statsItemType == WordRevisionStatsItemType.Word)
                {
                    // In this mode a Word item counts as exactly one word, whatever its text
                    // holds.
                    WordRevisionCountStatistics stats = WordRevisionCountStatistics.GetStatistics(
                        nonTrimmedText, WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                    itemStats = new WordRevisionCountStatistics(1, stats.CharacterCount, stats.CharacterCountNoSpaces);
                }
                else
                {
                    // Asks Word itself for the word count of nonTrimmedRange, which for items from
                    // the trimmed-fit branches is the trimmed span.
                    int newWordCount = nonTrimmedRange.ComputeStatistics(WdStatistic.wdStatisticWords);

                    WordRevisionCountStatistics stats = WordRevisionCountStatistics.GetStatistics(
                        nonTrimmedText, WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                    itemStats = new WordRevisionCountStatistics(newWordCount, stats.CharacterCount, stats.CharacterCountNoSpaces);
                }
                newItem = new WordRevisionStatsItem(statsItemType, nonTrimmedText, revisionType, itemStats, nonTrimmedRangeStart, nonTrimmedRangeEnd);
            }

            list.Add(newItem);
        }
        /// <summary>
        /// Recomputes counts from an item's stored Text with the same rules as the Native branch of
        /// AddStatsRange; a null item throws.
        /// </summary>
        private WordRevisionCountStatistics RecalcStats(WordRevisionStatsItem statsItem)
        {
            if (statsItem == null)
            {
                throw new ArgumentNullException("statsItem");
            }

            WordRevisionCountStatistics itemStats;

            if (statsItem.Type == WordRevisionStatsItemType.Whitespaces || statsItem.Type == WordRevisionStatsItemType.WhitespaceOnlyRevision)
            {
                itemStats = new WordRevisionCountStatistics(0, statsItem.Text.Length, 0);
            }
            else if (statsItem.Type == WordRevisionStatsItemType.Characters || statsItem.Type == WordRevisionStatsItemType.PunctuationWhitespaces ||
                statsItem.Type == WordRevisionStatsItemType.PunctuationOnlyRevision || statsItem.Type == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
            {
                itemStats = WordRevisionCountStatistics.GetStatistics(statsItem.Text,
                    WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
            }
            else
            {
                itemStats = WordRevisionCountStatistics.GetStatistics(statsItem.Text, WordRevisionCountStatisticsOptions.Default);
            }
            return itemStats;
        }

        /// <summary>
        /// Classifies text as whitespace, punctuation, both, or Other. Null, empty and
        /// whitespace-only text count as Whitespace, and the scan returns Other at the first
        /// character that is neither, so "a," is Other while ", " is Punctuation | Whitespace.
        /// </summary>
        private CharTypes GetTextSpecialCharTypes(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return CharTypes.Whitespace;
            }

            bool hasPunctuation = false;
            bool hasWhitespace = false;

            foreach (char c in text)
            {
                CharTypes charType = GetCharType(c);
                if (charType == CharTypes.Whitespace)
                {
                    hasWhitespace = true;
                }
                else if (charType == CharTypes.Punctuation)
                {
                    hasPunctuation = true;
                }
                else
                {
                    return CharTypes.Other;
                }
            }

            if (hasPunctuation && hasWhitespace)
            {
                return CharTypes.Punctuation | CharTypes.Whitespace;
            }
            else if (hasPunctuation)
            {
                return CharTypes.Punctuation;
            }
            else if (hasWhitespace)
            {
                return CharTypes.Whitespace;
            }
            else
            {
                return CharTypes.Other;
            }
        }
        /// <summary>
        /// Maps a character to one class by its Unicode category. Control and format characters,
        /// such as tab or carriage return, count as whitespace. Symbols such as $ or + are Other,
        /// so a revision holding only "$" is broken down as text.
        /// </summary>
        private CharTypes GetCharType(char c)
        {
            UnicodeCategory charCategory = Char.GetUnicodeCategory(c);
            switch (charCategory)
            {
                case UnicodeCategory.SpaceSeparator:
                case UnicodeCategory.LineSeparator:
                case UnicodeCategory.ParagraphSeparator:
                case UnicodeCategory.Control:
                case UnicodeCategory.Format:
                    return CharTypes.Whitespace;
                case UnicodeCategory.ConnectorPunctuation:
                case UnicodeCategory.DashPunctuation:
                case UnicodeCategory.OpenPunctuation:
                case UnicodeCategory.ClosePunctuation:
                case UnicodeCategory.InitialQuotePunctuation:
                case UnicodeCategory.FinalQuotePunctuation:
                case UnicodeCategory.OtherPunctuation:
                    return CharTypes.Punctuation;
                default:
                    return CharTypes.Other;
            }
        }
        /// <summary>
        /// Removes characters accepted by IsTrimmableCharacter from both ends; for example, a tab,
        /// a space, "ab", a space and a carriage return give "ab". Text made only of such
        /// characters, as well as null or empty text, gives an empty string.
        /// </summary>
        private string TrimTextWhitespace(string text, TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            int end = text.Length - 1;
            int start = 0;
            while (start <= end && IsTrimmableCharacter(text[start], options))
            {
                ++start;
            }

            // The backward scan runs only when the forward scan left something, so start never
            // passes end inside it.
            if (start <= end)
            {
                while (end >= start && IsTrimmableCharacter(text[end], options))
                {
                    --end;
                }
            }

            if (start <= end)
            {
                return text.Substring(start, end - start + 1);
            }
            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns a new duplicate of range, narrowed to drop trimmable characters at both ends;
        /// the caller owns it and must release it. The end is pulled in first by stepping back one
        /// character at a time, then the start is pushed forward up to the new end. Example: "ab "
        /// followed by a paragraph mark at [10,14] trims to [10,12]. If everything is trimmable,
        /// the result is empty at range.Start, which AddStatsRange skips.
        /// </summary>
        private Word.Range TrimRangeWhitespace(Word.Range range, TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }
            if (options == TrimRangeOptions.None)
            {
                throw new ArgumentOutOfRangeException("options");
            }

            Word.Range returnVal = null;
            Word.Range workingRange = null;

            returnVal = range.Duplicate;
            int shrinkReturn;
            try
            {
                workingRange = range.Duplicate;
                workingRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                do
                {
                    workingRange.Collapse(WdCollapseDirection.wdCollapseStart);
                    // Each step collapses to the previous step's start and extends one character
                    // back, so workingRange covers the character just before the one last tested.
                    // A return of 0 from MoveStart means the story start was reached.
                    shrinkReturn = workingRange.MoveStart(WdUnits.wdCharacter, -1);
                    if (shrinkReturn < 0)
                    {
                        // A character before range.Start ends the scan, and returnVal.End stays
                        // where the last trimmable character put it.
                        if (workingRange.Start >= range.Start)
                        {
                            if (IsTrimmableCharacterRange(workingRange, options))
                            {
                                returnVal.End = workingRange.Start;
                            }
                            else
                            {
                                // The first non-trimmable character from the end fixes End just
                                // after it.
                                returnVal.End = workingRange.End;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                while (shrinkReturn < 0);
            }
            finally
            {
                if (workingRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
                    workingRange = null;
                }
            }

            // Skipped when the end scan emptied the range, so the start scan never moves Start
            // past End. Example: "  ab" at [20,24] gives Start 22.
            if (returnVal.End > range.Start)
            {
                try
                {
                    workingRange = returnVal.Duplicate;
                    workingRange.Collapse(WdCollapseDirection.wdCollapseStart);
                    do
                    {
                        workingRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        shrinkReturn = workingRange.MoveEnd(WdUnits.wdCharacter, 1);
                        if (shrinkReturn <= 0)
                        {
                            break;
                        }

                        // Characters beyond the new end are not considered, so Start can reach End
                        // but not pass it.
                        if (workingRange.End <= returnVal.End)
                        {
                            if (IsTrimmableCharacterRange(workingRange, options))
                            {
                                returnVal.Start = workingRange.End;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    while (shrinkReturn > 0);
                }
                finally
                {
                    if (workingRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRange);
                        workingRange = null;
                    }
                }
            }

            return returnVal;
        }
        /// <summary>
        /// Decides for one character step. Empty text and the cell-end pair count as trimmable, any
        /// other text longer than one character does not, and a single character is tested by
        /// IsTrimmableCharacter.
        /// </summary>
        private bool IsTrimmableCharacterRange(Word.Range range, TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            string text = range.Text;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            if (text == CellEndSequence)
            {
                return true;
            }

            if (text.Length > 1)
            {
                return false;
            }

            return IsTrimmableCharacter(text[0], options);
        }
        /// <summary>
        /// Maps characters to the option bits that allow removing them. The explicit cases win over
        /// the default, so with TrimSpaces alone a tab, a vertical tab or a carriage return stays,
        /// even though Char.IsWhiteSpace accepts them.
        /// </summary>
        private bool IsTrimmableCharacter(char ch, TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            switch (ch)
            {
                case '\a':
                case '\r':
                case '\f':
                case '\u000E':
                    return (options & TrimRangeOptions.TrimWordBreaks) == TrimRangeOptions.TrimWordBreaks;
                case '\v':
                    return (options & TrimRangeOptions.TrimLineBreak) == TrimRangeOptions.TrimLineBreak;
                case '\t':
                    return (options & TrimRangeOptions.TrimTab) == TrimRangeOptions.TrimTab;
                default:
                    return (options & TrimRangeOptions.TrimSpaces) == TrimRangeOptions.TrimSpaces && Char.IsWhiteSpace(ch);
            }
        }
    }
#pragma warning restore
}
