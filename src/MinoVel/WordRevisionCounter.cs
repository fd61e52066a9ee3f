/*
 * Counts tracked changes in a Word document in two phases. Each Process call walks the revisions
 * of one range and keeps deletions, insertions and moved-to revisions as (start, end, type, story
 * index) records. Records whose range has text are kept apart from those whose text is empty,
 * adjacent same-type records are merged, and overlaps between kinds are cut away before the
 * records join document-wide lists. When Word hands back invalid revisions, the walk falls back to
 * stepping through them with the application Selection. Afterwards the AnalyzeDocument methods
 * split each record into paragraph, sentence, word and character stats items, and FinalizeAnalysis
 * sorts them and fuses character fragments and word runs. ReleaseObjects drops the story ranges
 * that every later step indexes, so it must be called last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;

using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Progress;
using JaldeNia.Office.Word;
using System.Globalization;

namespace MinoVel
{
    internal partial class WordRevisionCounter : WordRangeProcessorBase
    {
        /// <summary>
        /// Raised once per item visited by either the collection walk or the Selection walk, after
        /// progress is bumped. It fires for null or non-counted items too, but not for the item
        /// that ends a walk.
        /// </summary>
        public event EventHandler<EventArgs> RevisionProcessed;
        protected virtual void OnRevisionProcessed()
        {
            // Copying the delegate into a local before the null check means a handler removed
            // between the check and the call cannot leave a null delegate to invoke.
            EventHandler<EventArgs> handler = RevisionProcessed;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        /// <summary>
        /// Bit flags returned by GetTextSpecialCharTypes. Other (zero) means at least one character
        /// is neither punctuation nor whitespace. Punctuation | Whitespace means the text mixes
        /// only those two kinds.
        /// </summary>
        [Flags]
        private enum CharTypes
        {
            Other = 0,
            Punctuation = 0x01,
            Whitespace = 0x02
        }

        /// <summary>
        /// Flags selecting which character groups IsTrimmableCharacter may strip.
        /// TrimRangeWhitespace rejects None, and every call site in the class passes TrimAll.
        /// </summary>
        [Flags]
        private enum TrimRangeOptions
        {
            None = 0x00,
            TrimLineBreak = 0x01,
            TrimWordBreaks = 0x02,
            TrimTab = 0x04,
            TrimSpaces = 0x08,

            TrimAll = TrimLineBreak | TrimWordBreaks | TrimTab | TrimSpaces
        }

        /// <summary>
        /// Position record for one revision span: start and end offsets within a story, the Word
        /// revision type, and an index into _referencedStoryRanges naming the story range to reopen
        /// when text is needed. Equality and hashing use those four values only, so Text never
        /// affects set membership or comparisons.
        /// </summary>
        private class RevInfo : IRangeProvider<int>, IEquatable<RevInfo>
        {
            /// <summary>
            /// Holds start and end together; RangeBounds exposes it to the RangeTree queries in
            /// RemoveOverlaps and to RevInfoComparer, while Start and End read its parts.
            /// </summary>
            RangeBounds<int> _rangeBounds;

            private RevInfo()
            {
            }

            /// <summary>
            /// storyRangeIndex is either _referencedStoryRanges.Count - 1 at capture time or is
            /// copied from the record being split, trimmed or merged.
            /// </summary>
            public RevInfo(int start, int end, WdRevisionType type, int storyRangeIndex)
            {
                _rangeBounds = new RangeBounds<int>(start, end);
                Type = type;
                StoryRangeIndex = storyRangeIndex;
            }

            public string Text
            {
                get;
                set;
            }

            public int Start { get { return _rangeBounds.Start; } }

            public int End { get { return _rangeBounds.End; } }

            public WdRevisionType Type { get; private set; }

            public int StoryRangeIndex { get; private set; }

            public RangeBounds<int> RangeBounds { get { return _rangeBounds; } }

            /// <summary>
            /// Compares the four identifying fields in turn and stops at the first difference. Two
            /// records with the same span and type but from different stories are not equal.
            /// </summary>
            public bool Equals(RevInfo other)
            {
                if (other == null)
                {
                    return false;
                }

                if (ReferenceEquals(this, other))
                {
                    return true;
                }

                if (Start != other.Start)
                {
                    return false;
                }

                if (End != other.End)
                {
                    return false;
                }

                if (Type != other.Type)
                {
                    return false;
                }

                if (StoryRangeIndex != other.StoryRangeIndex)
                {
                    return false;
                }

                return true;
            }

            public override bool Equals(Object obj)
            {
                RevInfo other = obj as RevInfo;
                if (other == null)
                {
                    return false;
                }

                return this.Equals(other);
            }

            /// <summary>
            /// The casts to object stop the null tests from calling this operator again. When
            /// either side is null, Object.Equals makes two nulls equal and makes a null unequal to
            /// any record.
            /// </summary>
            public static bool operator ==(RevInfo item1, RevInfo item2)
            {
                if (((object)item1 == null) || ((object)item2 == null))
                {
                    return Object.Equals(item1, item2);
                }

                return item1.Equals(item2);
            }

            public static bool operator !=(RevInfo item1, RevInfo item2)
            {
                if (((object)item1 == null) || ((object)item2 == null))
                {
                    return !Object.Equals(item1, item2);
                }

                return !(item1.Equals(item2));
            }

            /// <summary>
            /// Folds the same four fields Equals compares into one value, multiplying by 23 at each
            /// step over a fixed seed, so equal records always hash alike as HashSet and Dictionary
            /// require.
            /// </summary>
            public override int GetHashCode()
            {
                return (((unchecked(17 * 23) + Start.GetHashCode()) * 23
                    + End.GetHashCode()) * 23
                    + Type.GetHashCode()) * 23
                    + StoryRangeIndex.GetHashCode();
            }
        }

        /// <summary>
        /// Orders records for the RangeTree instances built by the overlap removal helpers. Nulls
        /// sort before any record, and the real order comes from RangeBounds.CompareTo.
        /// </summary>
        private class RevInfoComparer : IComparer<RevInfo>
        {
            public int Compare(RevInfo x, RevInfo y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                return x.RangeBounds.CompareTo(y.RangeBounds);
            }
        }

        /// <summary>
        /// Sorts stats items by story index, then by untrimmed start offset, which puts each
        /// story's items in document order so FinalizeAnalysis can compare neighbours. It does no
        /// null checks, and items with equal keys end up in whatever order List.Sort leaves them.
        /// </summary>
        private class StatsItemSorter : IComparer<WordRevisionStatsItem>
        {
            public int Compare(WordRevisionStatsItem x, WordRevisionStatsItem y)
            {
                int result = x.StoryRangeIndex.CompareTo(y.StoryRangeIndex);
                if (result != 0)
                {
                    return result;
                }

                return x.NonTrimmedRangeStart.CompareTo(y.NonTrimmedRangeStart);
            }
        }

        /// <summary>
        /// Orders (start, end, revision type, story type) tuples by story type, then start, then
        /// revision type, and only then by end, so the revision type is compared before the end
        /// offset.
        /// </summary>
        private class RevInfoTupleSorter : IComparer<Tuple<int, int, WdRevisionType, WdStoryType>>
        {
            public int Compare(Tuple<int, int, WdRevisionType, WdStoryType> x, Tuple<int, int, WdRevisionType, WdStoryType> y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                int result = x.Item4.CompareTo(y.Item4);
                if (result != 0)
                {
                    return result;
                }

                result = x.Item1.CompareTo(y.Item1);
                if (result != 0)
                {
                    return result;
                }

                result = x.Item3.CompareTo(y.Item3);
                if (result != 0)
                {
                    return result;
                }

                return x.Item2.CompareTo(y.Item2);
            }
        }


        /// <summary>
        /// Two-character terminator that AddStatsRange strips from the end of item text and that
        /// IsTrimmableCharacterRange counts as trimmable even though it is longer than one
        /// character.
        /// </summary>
        private const string CellEndSequence = "\r\x0007";

        /// <summary>
        /// Aliases for enum members, read by RevisionHasRange alongside the fully qualified ones.
        /// </summary>
        private const WdRevisionType wdRevisionCellDeletion = WdRevisionType.wdRevisionCellDeletion;
        private const WdRevisionType wdRevisionCellInsertion = WdRevisionType.wdRevisionCellInsertion;
        private const WdRevisionType wdRevisionCellMerge = WdRevisionType.wdRevisionCellMerge;
        private const WdRevisionType wdRevisionMovedFrom = WdRevisionType.wdRevisionMovedFrom;
        private const WdRevisionType wdRevisionMovedTo = WdRevisionType.wdRevisionMovedTo;

        private StatsItemSorter _statsItemSorter = new StatsItemSorter();
        private RevInfoComparer _revInfoComparer = new RevInfoComparer();

        private Regex _wordTestingRegex;
        /// <summary>
        /// Keys (start, end, type) of every revision recorded during the current Process call.
        /// AddRevisionInfo and RegisterEnumeratedRange skip a key already present, and the
        /// Selection walk treats meeting one as a failure. It is recreated at the start of every
        /// Process call.
        /// </summary>
        private HashSet<Tuple<int, int, WdRevisionType>> _processedRevs;

        /// <summary>
        /// Per-call working lists for the range being processed, one per counted type, holding
        /// revisions whose range has text. ProcessRange merges and trims them and then appends them
        /// to the matching document lists.
        /// </summary>
        private List<RevInfo> _storyInsertions;
        private List<RevInfo> _storyMoves;
        private List<RevInfo> _storyDeletions;
        /// <summary>
        /// Same, for counted revisions whose range text is null or empty. Before overlap removal,
        /// ProcessRange also appends the text records to these lists, so from then on they hold
        /// both kinds.
        /// </summary>
        private List<RevInfo> _storyInsertionsForObjects;
        private List<RevInfo> _storyMovesForObjects;
        private List<RevInfo> _storyDeletionsForObjects;

        /// <summary>
        /// Optional; every progress call is guarded by IsProgressObjectEnabled, so leaving it null
        /// turns reporting off.
        /// </summary>
        protected MultiStepProgress _progressObject;
        /// <summary>
        /// Accumulates the output of the three AnalyzeDocument methods; FinalizeAnalysis sorts it
        /// and rewrites it in place.
        /// </summary>
        private List<WordRevisionStatsItem> _allStatsItems;
        /// <summary>
        /// Set when the Selection-based recovery cannot get past invalid or repeating revisions.
        /// Nothing in the class sets it back to false, so ErrorEnumeratingAllRevs reports any
        /// failure since construction.
        /// </summary>
        private bool _invalidRevisionFailure;
        /// <summary>
        /// Counts invalid revisions stepped over by SkipOverInvalidRevs and GetNextRevision. A
        /// selection position already seen is not counted again.
        /// </summary>
        private int _invalidRevisionCount;


        /// <summary>
        /// Only the stats list is created here; the per-call lists come from Process and the
        /// document lists from their field initializers.
        /// </summary>
        public WordRevisionCounter()
        {
            _allStatsItems = new List<WordRevisionStatsItem>();
        }

        /// <summary>
        /// Must be set before Process: the revision walks call IsObjectValid on it, and the
        /// recovery walk reads its Selection.
        /// </summary>
        public Application AppObject { get; set; }

        /// <summary>
        /// Chooses how AddStatsRange fills in word counts. Plain takes them from text statistics,
        /// while any other value uses fixed counts for words and Word's own word statistic for
        /// paragraphs and sentences. Values not defined in the enum are rejected.
        /// </summary>
        public WordRevisionCountingMode WordCountingMode
        {
            get
            {
                return _wordCountingMode;
            }
            set
            {
                if (!Enum.IsDefined(typeof(WordRevisionCountingMode), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _wordCountingMode = value;
            }
        }

        public MultiStepProgress ProgressObject
        {
            get
            {
                return _progressObject;
            }
            set
            {
                _progressObject = value;
            }
        }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        /// <summary>
        /// Incremented by GetStatsItems once for each text insertion record it analyzes, so it
        /// counts records after merging and overlap splitting, not raw Word revisions. The setter
        /// allows a reset but rejects negatives.
        /// </summary>
        public int DistinctInsertions
        {
            get
            {
                return _distinctInsertions;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _distinctInsertions = value;
            }
        }

        /// <summary>
        /// Incremented by GetStatsItems once for each text deletion record it analyzes; negatives
        /// are rejected.
        /// </summary>
        public int DistinctDeletions
        {
            get
            {
                return _distinctDeletions;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _distinctDeletions = value;
            }
        }

        /// <summary>
        /// Counts analyzed moved-to records, the only move kind the walks count; negatives are
        /// rejected.
        /// </summary>
        public int DistinctMoves
        {
            get
            {
                return _distinctMoves;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _distinctMoves = value;
            }
        }

        /// <summary>
        /// Returns the backing list itself rather than a copy, so callers see any later additions.
        /// </summary>
        public List<WordRevisionInternalObjectInfo> InternalObjectInfo
        {
            get
            {
                return _revInternalObjects;
            }
        }

        /// <summary>
        /// Returns the backing list itself, so the result reflects the rewriting done by
        /// FinalizeAnalysis; the null fallback yields a fresh empty list on each call.
        /// </summary>
        public List<WordRevisionStatsItem> ExtractedStatsItems
        {
            get
            {
                return _allStatsItems ?? new List<WordRevisionStatsItem>();
            }
        }

        /// <summary>
        /// True once the Selection-based walk has given up, which means some revisions may not have
        /// been counted.
        /// </summary>
        public bool ErrorEnumeratingAllRevs
        {
            get
            {
                return _invalidRevisionFailure;
            }
        }

        public int InvalidRevisionCount
        {
            get
            {
                return _invalidRevisionCount;
            }
        }

        /// <summary>
        /// Document-wide lists fed by every ProcessRange call and read by the AnalyzeDocument
        /// methods. They are only ever appended to, so each story's records stay for the counter's
        /// lifetime.
        /// </summary>
        private List<RevInfo> _docInsertions = new List<RevInfo>();
        private List<RevInfo> _docMoves = new List<RevInfo>();
        private List<RevInfo> _docDeletions = new List<RevInfo>();
        private List<RevInfo> _docInsertionsForObjects = new List<RevInfo>();
        private List<RevInfo> _docMovesForObjects = new List<RevInfo>();
        private List<RevInfo> _docDeletionsForObjects = new List<RevInfo>();

        private List<WordRevisionInternalObjectInfo> _revInternalObjects = new List<WordRevisionInternalObjectInfo>();

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are kept only in builds that
        /// define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public void DebugProcessedRevisions()
        {
        }

        [Conditional("DEBUG")]
        public void DebugDocumentReport()
        {
        }


        /// <summary>
        /// Duplicates of each story range that produced a record; a record's StoryRangeIndex is its
        /// position here. GetStatsItems, GetCorrectRevision and ConvertCharactersStatsItemsToWords
        /// reopen text through these entries, so the entries must outlive all analysis.
        /// </summary>
        private List<Range> _referencedStoryRanges = new List<Range>();

        /// <summary>
        /// Releases every held story range and swaps in an empty list. After this, every stored
        /// StoryRangeIndex points past the end and GetStatsItems would throw
        /// InvalidOperationException, so call it only after FinalizeAnalysis.
        /// </summary>
        public void ReleaseObjects()
        {
            if (_referencedStoryRanges != null && _referencedStoryRanges.Count > 0)
            {
                _referencedStoryRanges.ForEach(range =>
                    {
                        if (range != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                        }
                    });

                _referencedStoryRanges = new List<Range>();
            }
        }

        /// <summary>
        /// Duplicate of the range given to the current Process call. It is created lazily on the
        /// first counted revision, so a story without one adds no entry. It is reset to null by
        /// each Process call, which is what gives the next story a new index.
        /// </summary>
        private Range _currentStoryRange;

        /// <summary>
        /// Key of the latest revision the collection walk accepted: counted text revisions and
        /// other ranged types, but not empty-text ones. ProcessRangeWithInvalidRevs starts its
        /// Selection walk at this revision's end.
        /// </summary>
        private Tuple<int, int, WdRevisionType> _lastSuccessfulRev;

        /// <summary>
        /// Handles one range: resets the per-call state, collects and tidies its revisions, then
        /// finishes the progress step. It returns true only when text insertions, deletions or
        /// moves remain after overlap removal, so a range holding only empty-text revisions gives
        /// false. A cancel before or during ProcessRange also gives false.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            if (IsCancelled)
            {
                return false;
            }

            // These must be fresh for every range, because record indices, duplicate detection and
            // the recovery start point all refer to the current story only.
            _processedRevs = new HashSet<Tuple<int, int, WdRevisionType>>();
            _storyInsertions = new List<RevInfo>();
            _storyMoves = new List<RevInfo>();
            _storyDeletions = new List<RevInfo>();
            _storyInsertionsForObjects = new List<RevInfo>();
            _storyMovesForObjects = new List<RevInfo>();
            _storyDeletionsForObjects = new List<RevInfo>();
            _currentStoryRange = null;
            _lastSuccessfulRev = null;

            ProcessRange(range);

            if (IsCancelled)
            {
                return false;
            }

            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }

            return _storyInsertions.Count > 0
                || _storyDeletions.Count > 0
                || _storyMoves.Count > 0;
        }

        /// <summary>
        /// Number of consecutive repeated revisions the Selection walk tolerates, each followed by
        /// a one-character skip, before it sets the failure flag and stops. The count resets
        /// whenever a new revision appears.
        /// </summary>
        private const int MaxEndlessLoopRetries = 10;

        /// <summary>
        /// Walks range.Revisions through the guarded enumerator, sending counted types to
        /// AddRevisionInfo and other ranged types to RegisterEnumeratedRange. On an invalid
        /// revision, or when the enumerator yields more items than Count reported, it stops and
        /// continues with ProcessRangeWithInvalidRevs. After the walk it merges each text list,
        /// combines text and empty-text records, removes cross-type overlaps and appends everything
        /// to the document lists.
        /// </summary>
        private void ProcessRange(Range range)
        {
            if (range == null)
            {
                return;
            }

            bool invalidRevFound = false;
            Revisions revisions = null;
            Revision revision = null;

            try
            {
                // The collection and the current revision are released in the finally, so they are
                // freed even when the walk throws or returns early.
                revisions = range.Revisions;
                // Count is read once; the walk compares its own index with it to catch an
                // enumerator that keeps producing items.
                int totalRevisions = revisions.Count;

                if (IsProgressObjectEnabled())
                {
                    _progressObject.SetCurrentStepTotal(totalRevisions);
                    _progressObject.SetOptimumStepNotificationSize();
                }

                int i = 0;
                // Null when the collection is empty, or its first element is invalid or throws. In
                // that case neither the walk nor the recovery runs, and the per-call lists stay
                // empty.
                IEnumerator safeEnumerator = GetSafeRevisionsEnumerator(revisions);

                if (safeEnumerator != null)
                {
                    while (safeEnumerator.MoveNext())
                    {
                        if (IsCancelled)
                        {
                            return;
                        }

                        // Elements that are not Revision objects come back as null; they are
                        // counted and passed over.
                        revision = safeEnumerator.Current as Revision;
                        i++;

                        // Example: Count reported 12 and a 13th item arrives, so the walk stops
                        // and the Selection-based recovery takes over.
                        if (i > totalRevisions)
                        {
                            invalidRevFound = true;
                            break;
                        }

                        if (revision != null)
                        {
                            // IsObjectValid tells whether the COM object still refers to a live
                            // revision. The first invalid one ends the collection walk and hands
                            // the rest to the recovery.
                            if (AppObject.IsObjectValid[revision])
                            {
                                switch (revision.Type)
                                {
                                    // Only these three kinds are counted. A moved-from revision is
                                    // only registered as seen, so a move is counted at its
                                    // destination alone.
                                    case WdRevisionType.wdRevisionDelete:
                                    case WdRevisionType.wdRevisionInsert:
                                    case WdRevisionType.wdRevisionMovedTo:
                                        {
                                            AddRevisionInfo(revision, range);
                                            break;
                                        }
                                    default:
                                        {
                                            // Other ranged types are only remembered, so repeats
                                            // are skipped and the recovery start point moves past
                                            // them; types without a range are ignored here.
                                            if (RevisionHasRange(revision.Type))
                                            {
                                                RegisterEnumeratedRange(revision);
                                            }

                                            break;
                                        }
                                }
                            }
                            else
                            {
                                invalidRevFound = true;
                                break;
                            }

                            // Released as soon as it has been handled, so at most one revision
                            // reference is held while the walk moves on.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                            revision = null;
                        }

                        if (IsProgressObjectEnabled())
                        {
                            _progressObject.Increment();
                        }

                        OnRevisionProcessed();
                    }

                    // A cancelled walk returns before anything is merged or copied, so a cancelled
                    // story adds nothing to the document lists.
                    if (IsCancelled)
                    {
                        return;
                    }

                    // Recovery resumes from _lastSuccessfulRev. If it meets a revision this walk
                    // already recorded, it sets the failure flag instead of counting it again.
                    if (invalidRevFound)
                    {
                        ProcessRangeWithInvalidRevs(range);
                    }
                }
            }
            finally
            {
                if (revision != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                }

                if (revisions != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisions);
                }
            }

            // Each list holds one revision type, so SortAndMerge sorts by position, drops
            // same-type overlaps and fuses touching spans; for example, [0,5) and [5,9) become
            // [0,9).
            SortAndMerge(_storyInsertions);
            SortAndMerge(_storyMoves);
            SortAndMerge(_storyDeletions);


            // Text records are appended to the empty-text lists. A sort is needed only if the list
            // had entries of its own, because the appended part is already sorted and merged.
            int originalInsertionForObjsCount = _storyInsertionsForObjects.Count;
            _storyInsertionsForObjects.AddRange(_storyInsertions);
            if (originalInsertionForObjsCount > 0)
            {
                _storyInsertionsForObjects.Sort(CompareRevInfoForMerge);
            }

            int originalMoveForObjsCount = _storyMovesForObjects.Count;
            _storyMovesForObjects.AddRange(_storyMoves);
            if (originalMoveForObjsCount > 0)
            {
                _storyMovesForObjects.Sort(CompareRevInfoForMerge);
            }

            int originalDeletionForObjsCount = _storyDeletionsForObjects.Count;
            _storyDeletionsForObjects.AddRange(_storyDeletions);
            if (originalDeletionForObjsCount > 0)
            {
                _storyDeletionsForObjects.Sort(CompareRevInfoForMerge);
            }

            // Overlap removal runs after merging, so it cuts merged spans, and before the append,
            // so only trimmed records reach the document lists.
            RemoveOverlapsFromMainStoryRevs();
            RemoveOverlapsFromSecondaryStoryRevs();

            _docInsertions.AddRange(_storyInsertions);
            _docMoves.AddRange(_storyMoves);
            _docDeletions.AddRange(_storyDeletions);

            _docInsertionsForObjects.AddRange(_storyInsertionsForObjects);
            _docMovesForObjects.AddRange(_storyMovesForObjects);
            _docDeletionsForObjects.AddRange(_storyDeletionsForObjects);

            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
            }
        }

        /// <summary>
        /// Moves the Selection forward past invalid revisions until it reaches a valid one, then
        /// collapses the selection to that revision's start and returns true. It returns false when
        /// no further revision exists or when a loop cannot be broken; a loop also sets the failure
        /// flag. A repeat of already-seen selection bounds counts as a loop, and only the first
        /// repeat gets a rescue: collapse to the end and push the start one character forward.
        /// </summary>
        private bool SkipOverInvalidRevs(Selection selection)
        {
            // Selection bounds seen so far; NextRevision leaving the selection where it already
            // was is how a loop shows up.
            HashSet<Tuple<int, int>> selectionRanges = new HashSet<Tuple<int, int>>();
            int endlessLoopCount = 0;

            Revision revision = null;
            try
            {
                while (true)
                {
                    // false is passed as NextRevision's wrap argument, so the search stops at the
                    // end rather than starting again from the beginning.
                    object readingOrder = false;
                    revision = selection.NextRevision(ref readingOrder);

                    if (revision == null)
                    {
                        return false;
                    }

                    Tuple<int, int> selectionRange = new Tuple<int, int>(selection.Start, selection.End);
                    if (selectionRanges.Contains(selectionRange))
                    {
                        endlessLoopCount++;
                        // endlessLoopCount is never reset within the call, so only the first
                        // repeat is retried; a second repeat anywhere ends the skip with failure.
                        if (endlessLoopCount <= 1)
                        {
                            object oCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                            selection.Collapse(ref oCollapseEnd);

                            object oUnitCharacter = WdUnits.wdCharacter;
                            object oUnitCount = 1;
                            // moveCount is the number of characters actually moved. Zero means the
                            // selection cannot advance, and retrying would only repeat.
                            int moveCount = selection.MoveStart(ref oUnitCharacter, ref oUnitCount);
                            if (moveCount == 0)
                            {
                                _invalidRevisionFailure = true;
                                return false;
                            }
                        }
                        else
                        {
                            // Endless loop detected and failed to resolve by just moving the range forward.
                            _invalidRevisionFailure = true;
                            return false;
                        }
                    }
                    else
                    {
                        selectionRanges.Add(selectionRange);
                        // A valid revision ends the skipping; an invalid one is counted, and the
                        // selection collapses to its end before the next search.
                        if (AppObject.IsObjectValid[revision])
                        {
                            break;
                        }

                        _invalidRevisionCount++;

                        object oCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                        selection.Collapse(ref oCollapseEnd);
                    }
                }

                // The selection has been reset to the beginning of the next revision

                object oCollapseDirection = WdCollapseDirection.wdCollapseStart;
                // Leaves an insertion point at the valid revision's start, where the next search
                // by GetNextRevision begins.
                selection.Collapse(ref oCollapseDirection);

                return true;
            }
            finally
            {
                if (revision != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                }
            }
        }

        /// <summary>
        /// Returns the next valid revision after the selection, or null at the end or on failure;
        /// the caller owns and must release the result. Invalid revisions are released, counted and
        /// skipped, and completedRange tracks the furthest-ending selection seen. A repeated
        /// selection that ends before that furthest end means the search went backwards, and the
        /// walk fails. A repeat at or past it makes the selection jump one character beyond the
        /// furthest end.
        /// </summary>
        private Revision GetNextRevision(Selection selection)
        {
            Revision revision = null;
            HashSet<Tuple<int, int>> selectionRanges = new HashSet<Tuple<int, int>>();

            Tuple<int, int> selectionRange = new Tuple<int, int>(selection.Start, selection.End);
            Tuple<int, int> completedRange = selectionRange;
            // The starting bounds count as already seen, so coming back to them is treated as a
            // repeat.
            selectionRanges.Add(selectionRange);

            while (true)
            {
                object readingOrder = false;
                revision = selection.NextRevision(ref readingOrder);

                if (revision == null)
                {
                    return null;
                }

                if (AppObject.IsObjectValid[revision])
                {
                    return revision;
                }
                else
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);

                    selectionRange = new Tuple<int, int>(selection.Start, selection.End);

                    if (selectionRanges.Contains(selectionRange))
                    {
                        if (selectionRange.Item2 < completedRange.Item2)
                        {
                            _invalidRevisionFailure = true;
                            break;
                        }
                        else
                        {
                            // Example: the furthest end seen is 40 and [30,40) comes back again,
                            // so the selection is set to the empty range at 41.
                            selection.SetRange(
                                completedRange.Item2 + 1,
                                completedRange.Item2 + 1);
                        }
                    }
                    else
                    {
                        _invalidRevisionCount++;
                        selectionRanges.Add(selectionRange);

                        if (selectionRange.Item2 > completedRange.Item2)
                        {
                            completedRange = selectionRange;
                        }

                        object oCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                        selection.Collapse(ref oCollapseEnd);
                    }
                }
            }

            // Reached only through the failure break above.
            return null;
        }

        /// <summary>
        /// Recovery walk used when the collection contains invalid revisions. It places a copy of
        /// the range at the end of the last accepted revision, or at the range start, selects it
        /// and skips invalid revisions. It then repeatedly asks GetNextRevision for the next valid
        /// revision and records counted types in the per-call lists. A local set of seen keys
        /// catches loops, and meeting a key already in _processedRevs ends the walk with the
        /// failure flag set. The loop ends only when no revision comes back or one of these checks
        /// returns.
        /// </summary>
        private void ProcessRangeWithInvalidRevs(Range range)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            Range tempRange = null;
            Selection selection = null;
            Revision revision = null;

            try
            {
                // The duplicate is what gets moved and selected, so the caller's range keeps its
                // bounds; the document's selection, however, is changed by Select.
                tempRange = range.Duplicate;
                if (tempRange == null)
                {
                    return;
                }

                // Local to this walk and used only for loop detection, while _processedRevs spans
                // the whole Process call.
                HashSet<Tuple<int, int, WdRevisionType>> processedRevs = new HashSet<Tuple<int, int, WdRevisionType>>();
                // Key of the seen revision with the largest end; SkipOverEndlessLoop jumps just
                // past its end when a key repeats.
                Tuple<int, int, WdRevisionType> latestRevInfo = null;

                // Select the end of last successful revision
                if (_lastSuccessfulRev != null)
                {
                    tempRange.SetRange(
                        _lastSuccessfulRev.Item2,
                        _lastSuccessfulRev.Item2);
                }
                else
                {
                    object oCollapseStart = WdCollapseDirection.wdCollapseStart;
                    tempRange.Collapse(ref oCollapseStart);
                }

                tempRange.Select();

                selection = AppObject.Selection;
                if (!SkipOverInvalidRevs(selection))
                {
                    return;
                }

                int endlessLoopCount = 0;

                while (true)
                {
                    revision = GetNextRevision(selection);
                    if (revision == null)
                    {
                        return;
                    }

                    // Ranged types are keyed by the revision's own range; other types fall to the
                    // else branch and are keyed by the current selection bounds.
                    WdRevisionType currRevType = revision.Type;
                    if (RevisionHasRange(currRevType))
                    {
                        Range revisionRange = null;
                        try
                        {
                            revisionRange = revision.Range;
                            if (revisionRange == null)
                            {
                                return;
                            }

                            Tuple<int, int, WdRevisionType> currRevInfo =
                                    new Tuple<int, int, WdRevisionType>(
                                        revisionRange.Start,
                                        revisionRange.End,
                                        currRevType);

                            // A repeat means NextRevision returned to a revision already visited.
                            // The walk fails after more than MaxEndlessLoopRetries consecutive
                            // repeats or when no forward jump is possible. continue still runs the
                            // finally below, so revisionRange is released.
                            if (processedRevs.Contains(currRevInfo))
                            {
                                endlessLoopCount++;
                                if (endlessLoopCount > MaxEndlessLoopRetries)
                                {
                                    _invalidRevisionFailure = true;
                                    return;
                                }

                                if (SkipOverEndlessLoop(latestRevInfo, selection))
                                {
                                    continue;
                                }
                                else
                                {
                                    _invalidRevisionFailure = true;
                                    return;
                                }
                            }
                            else
                            {
                                endlessLoopCount = 0;
                            }

                            processedRevs.Add(currRevInfo);

                            if (latestRevInfo == null
                                || latestRevInfo.Item2 < currRevInfo.Item2)
                            {
                                latestRevInfo = currRevInfo;
                            }

                            // A key recorded by the collection walk reappearing means the recovery
                            // has run back into revisions already counted, and it stops with
                            // failure rather than count them twice.
                            if (_processedRevs.Contains(currRevInfo))
                            {
                                _invalidRevisionFailure = true;
                                return;
                            }
                            else
                            {
                                _processedRevs.Add(currRevInfo);
                            }

                            switch (currRevType)
                            {
                                case WdRevisionType.wdRevisionDelete:
                                case WdRevisionType.wdRevisionInsert:
                                case WdRevisionType.wdRevisionMovedTo:
                                    {
                                        // Same split as AddRevisionInfo: text revisions go to the
                                        // text lists and empty-text ones to the object lists. Both
                                        // use the current story index, creating the story entry on
                                        // first need. Unlike AddRevisionInfo, this path does not
                                        // move _lastSuccessfulRev.
                                        if (!String.IsNullOrEmpty(revisionRange.Text))
                                        {
                                            if (_currentStoryRange == null)
                                            {
                                                _currentStoryRange = range.Duplicate;
                                                _referencedStoryRanges.Add(_currentStoryRange);
                                            }

                                            RevInfo revInfo = new RevInfo(
                                                currRevInfo.Item1,
                                                currRevInfo.Item2,
                                                currRevInfo.Item3,
                                                _referencedStoryRanges.Count - 1);

                                            switch (currRevType)
                                            {
                                                case WdRevisionType.wdRevisionDelete:
                                                    {
                                                        _storyDeletions.Add(revInfo);
                                                        break;
                                                    }
                                                case WdRevisionType.wdRevisionInsert:
                                                    {
                                                        _storyInsertions.Add(revInfo);
                                                        break;
                                                    }
                                                case WdRevisionType.wdRevisionMovedTo:
                                                    {
                                                        _storyMoves.Add(revInfo);
                                                        break;
                                                    }
                                            }
                                        }
                                        else
                                        {
                                            if (_currentStoryRange == null)
                                            {
                                                _currentStoryRange = range.Duplicate;
                                                _referencedStoryRanges.Add(_currentStoryRange);
                                            }

                                            RevInfo revInfo = new RevInfo(
                                                currRevInfo.Item1,
                                                currRevInfo.Item2,
                                                currRevInfo.Item3,
                                                _referencedStoryRanges.Count - 1);

                                            switch (currRevType)
                                            {
                                                case WdRevisionType.wdRevisionDelete:
                                                    {
                                                        _storyDeletionsForObjects.Add(revInfo);
                                                        break;
                                                    }
                                                case WdRevisionType.wdRevisionInsert:
                                                    {
                                                        _storyInsertionsForObjects.Add(revInfo);
                                                        break;
                                                    }
                                                case WdRevisionType.wdRevisionMovedTo:
                                                    {
                                                        _storyMovesForObjects.Add(revInfo);
                                                        break;
                                                    }
                                            }
                                        }
                                        break;
                                    }
                            }
                        }
                        finally
                        {
                            if (revisionRange != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisionRange);
                            }
                        }
                    }
                    else
                    {
                        Tuple<int, int, WdRevisionType> currRevInfo =
                                    new Tuple<int, int, WdRevisionType>(
                                        selection.Start,
                                        selection.End,
                                        currRevType);

                        if (processedRevs.Contains(currRevInfo))
                        {
                            endlessLoopCount++;
                            if (endlessLoopCount > MaxEndlessLoopRetries)
                            {
                                _invalidRevisionFailure = true;
                                return;
                            }

                            if (SkipOverEndlessLoop(latestRevInfo, selection))
                            {
                                continue;
                            }
                            else
                            {
                                _invalidRevisionFailure = true;
                                return;
                            }
                        }
                        else
                        {
                            endlessLoopCount = 0;
                        }

                        processedRevs.Add(currRevInfo);

                        if (latestRevInfo == null
                            || latestRevInfo.Item2 < currRevInfo.Item2)
                        {
                            latestRevInfo = currRevInfo;
                        }
                    }

                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                    revision = null;

                    if (IsProgressObjectEnabled())
                    {
                        _progressObject.Increment();
                    }

                    OnRevisionProcessed();
                }
            }
            finally
            {
                if (revision != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revision);
                }

                if (selection != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
                }

                if (tempRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                }
            }
        }

        private int _distinctInsertions;
        private int _distinctDeletions;
        private int _distinctMoves;

        private WordRevisionCountingMode _wordCountingMode;

        /// <summary>
        /// Reads a revision's text through its Range and releases that Range even if reading Text
        /// throws.
        /// </summary>
        private string GetRevText(Revision revision)
        {
            Range range = null;

            try
            {
                range = revision.Range;
                return range.Text;
            }
            finally
            {
                if (range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }
            }
        }

        /// <summary>
        /// Kept only in DEBUG builds because of the Conditional attribute; a null revision returns
        /// at once.
        /// </summary>
        [Conditional("DEBUG")]
        private void DebugRevision(Revision revision)
        {
            if (revision == null) { return; }
        
            Range range = null;
            try
            {
                range = revision.Range;
            }
            finally
            {
                if (range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }
            }
        }

        /// <summary>
        /// Reads the text at a record's offsets from the current Process call's story, not from the
        /// story named by the record's StoryRangeIndex, so it fits only records of the story being
        /// processed. It throws when no story range has been captured yet.
        /// </summary>
        private string GetCurrentStoryRevText(RevInfo revInfo)
        {
            if (_currentStoryRange == null)
            {
                throw new InvalidOperationException("Current story range is NULL.");
            }

            Range range = null;

            try
            {
                range = _currentStoryRange.Duplicate;
                range.SetRange(revInfo.Start, revInfo.End);
                string storyText = range.Text;

                return storyText;
            }
            finally
            {
                if (range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }
            }
        }

        /// <summary>
        /// Collapses the selection to the end of the furthest-reaching revision seen and moves its
        /// start one character forward. It returns true only when a character was moved and the
        /// start now lies past that end; for example, an end of 57 gives a start of 58. A null
        /// latestRevInfo, meaning nothing was seen yet, or a position that cannot advance gives
        /// false.
        /// </summary>
        private bool SkipOverEndlessLoop(
            Tuple<int, int, WdRevisionType> latestRevInfo,
            Selection selection)
        {
            if (latestRevInfo == null)
            {
                return false;
            }

            selection.SetRange(
                latestRevInfo.Item2,
                latestRevInfo.Item2);

            object oUnitCharacter = WdUnits.wdCharacter;
            object oUnitCount = 1;
            int moveCount = selection.MoveStart(ref oUnitCharacter, ref oUnitCount);
            if (moveCount > 0)
            {
                // Successfuly moved forward (1 character).
                if (selection.Start > latestRevInfo.Item2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Cuts cross-type overlaps out of the text lists with a fixed precedence: insertions stay
        /// whole, moves lose any part covered by an insertion, and deletions lose any part covered
        /// by an insertion or a move. Every tree is filled and rebuilt before the first cut, so
        /// deletions are cut against moves as they stood before the moves themselves were trimmed.
        /// </summary>
        private void RemoveOverlapsFromMainStoryRevs()
        {
            RangeTree<int, RevInfo> insertionTree = new RangeTree<int, RevInfo>(_revInfoComparer);
            insertionTree.Add(_storyInsertions);
            insertionTree.Rebuild();

            RangeTree<int, RevInfo> moveTree = new RangeTree<int, RevInfo>(_revInfoComparer);
            moveTree.Add(_storyMoves);
            moveTree.Rebuild();

            RangeTree<int, RevInfo> insertionAndMoveTree = new RangeTree<int, RevInfo>(_revInfoComparer);
            insertionAndMoveTree.Add(_storyInsertions);
            insertionAndMoveTree.Add(_storyMoves);
            insertionAndMoveTree.Rebuild();

            RemoveOverlaps(_storyDeletions, insertionAndMoveTree);
            RemoveOverlaps(_storyMoves, insertionTree);
        }

        /// <summary>
        /// Applies the same cutting to the combined lists of empty-text and text records.
        /// deletionTree holds insertions and deletions, moveOrInsertionTree holds deletions, and
        /// moveOrDeletionTree holds insertions and moves. So deletions lose parts covered by
        /// insertions or moves, insertions lose parts covered by deletions, and moves lose parts
        /// covered by insertions or deletions. Because all trees are built before any cut, an area
        /// where an insertion and a deletion overlap is removed from both.
        /// </summary>
        private void RemoveOverlapsFromSecondaryStoryRevs()
        {
            RangeTree<int, RevInfo> deletionTree = new RangeTree<int, RevInfo>(_revInfoComparer);
            deletionTree.Add(_storyInsertionsForObjects);
            deletionTree.Add(_storyDeletionsForObjects);
            deletionTree.Rebuild();

            RangeTree<int, RevInfo> moveOrInsertionTree = new RangeTree<int, RevInfo>(_revInfoComparer);
            moveOrInsertionTree.Add(_storyDeletionsForObjects);
            moveOrInsertionTree.Rebuild();

            RangeTree<int, RevInfo> moveOrDeletionTree = new RangeTree<int, RevInfo>(_revInfoComparer);
            moveOrDeletionTree.Add(_storyInsertionsForObjects);
            moveOrDeletionTree.Add(_storyMovesForObjects);
            moveOrDeletionTree.Rebuild();

            RemoveOverlaps(_storyDeletionsForObjects, moveOrDeletionTree);
            RemoveOverlaps(_storyInsertionsForObjects, moveOrInsertionTree);
            RemoveOverlaps(_storyMovesForObjects, deletionTree);
        }

        /// <summary>
        /// Replaces each record the tree reports as conflicting with the pieces lying outside the
        /// conflicting spans, in order, and moves the index past the new pieces so they are not
        /// queried again. Example: record [10,30) with conflicts [12,15) and [20,25) becomes
        /// [10,12), [15,20) and [25,30). A fully covered record leaves nothing, and the next record
        /// slides into position i. A null or empty tree leaves the list untouched.
        /// </summary>
        private void RemoveOverlaps(List<RevInfo> revList, RangeTree<int, RevInfo> conflictingRevRangeTree)
        {
            if (conflictingRevRangeTree == null || conflictingRevRangeTree.Count == 0)
            {
                return;
            }

            int i = 0;
            while (i < revList.Count)
            {
                RevInfo revInfo = revList[i];
                // Whatever QueryExclusive returns is treated as a conflict; the pieces are
                // computed from the returned Start and End values only.
                List<RevInfo> conflictingRevInfoList = conflictingRevRangeTree.QueryExclusive(revInfo.RangeBounds);

                if (conflictingRevInfoList.Count > 0)
                {
                    int consumedCount = 0;
                    int nextStart = revInfo.Start;

                    // The original is removed first, so the pieces are inserted at i +
                    // consumedCount in left-to-right order.
                    revList.RemoveAt(i);

                    if (conflictingRevInfoList.Count > 1)
                    {
                        // Conflicts are sorted by start so the gap walk below moves from left to
                        // right.
                        conflictingRevInfoList.Sort(CompareRevInfoForMerge);
                    }

                    foreach (RevInfo confRevInfo in conflictingRevInfoList)
                    {
                        // A piece is emitted only for a gap before the next conflict that still
                        // lies inside the record; nextStart then jumps to that conflict's end.
                        if (confRevInfo.Start > nextStart && nextStart < revInfo.End)
                        {
                            RevInfo partialRevInfo = new RevInfo(
                            nextStart,
                            confRevInfo.Start,
                            revInfo.Type,
                            revInfo.StoryRangeIndex);

                            revList.Insert(i + consumedCount, partialRevInfo);
                            consumedCount++;
                        }

                        nextStart = confRevInfo.End;
                    }

                    // The tail after the last conflict, if any, becomes the final piece.
                    if (nextStart < revInfo.End)
                    {
                        RevInfo partialRevInfo = new RevInfo(
                            nextStart,
                            revInfo.End,
                            revInfo.Type,
                            revInfo.StoryRangeIndex);

                        revList.Insert(i + consumedCount, partialRevInfo);
                        consumedCount++;
                    }

                    // Skipping exactly the new pieces leaves i on the record that followed the
                    // original.
                    i += consumedCount;
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Expects a list sorted by start and then end, as SortAndMerge provides, and resolves
        /// overlaps between neighbouring records of the same type. Exact duplicates lose the second
        /// copy, records with a shared start keep whichever GetCorrectRevision picks, and a record
        /// starting inside its predecessor is cut to begin at the predecessor's end. Example:
        /// [5,10) and [8,15) become [5,10) and [10,15). After any removal, the same index is
        /// checked again against its new neighbour.
        /// </summary>
        void RemoveOverlapsOfSameType(List<RevInfo> revInfoList)
        {
            if (revInfoList == null || revInfoList.Count == 0)
            {
                return;
            }

            int i = 0;
            while (i < revInfoList.Count - 1)
            {
                RevInfo currRevInfo = revInfoList[i];
                RevInfo nextRevInfo = revInfoList[i + 1];

                // The revInfoList must be sorted to satisfy currRevInfo.Start <= nextRevInfo.Start

                if (currRevInfo.Type == nextRevInfo.Type)
                {
                    // For a shared start, identical spans collapse to one record; otherwise the
                    // list order guarantees the next record is the longer one, and the loser is
                    // removed at its own index.
                    if (currRevInfo.Start == nextRevInfo.Start)
                    {
                        if (currRevInfo.End == nextRevInfo.End)
                        {
                            // Same rev
                            revInfoList.RemoveAt(i + 1);
                            continue;
                        }
                        else
                        {
                            // nextRevInfo has to be always equal or bigger than currRevInfo because the list is sorted
                            if (GetCorrectRevision(currRevInfo, nextRevInfo) == currRevInfo)
                            {
                                // Smaller bigger rev
                                revInfoList.RemoveAt(i + 1);
                                continue;
                            }
                            else
                            {
                                // Bigger smaller rev
                                revInfoList.RemoveAt(i);
                                continue;
                            }
                        }
                    }
                    else if (currRevInfo.End > nextRevInfo.Start)
                    {
                        // Disjointed overlaps
                        revInfoList.RemoveAt(i + 1);

                        // The overlapping record keeps only its part past the current record's
                        // end; if it ends inside the current record, nothing of it remains.
                        if (nextRevInfo.End > currRevInfo.End)
                        {
                            RevInfo adjustedRevInfo = new RevInfo(
                                currRevInfo.End,
                                nextRevInfo.End,
                                currRevInfo.Type,
                                currRevInfo.StoryRangeIndex);

                            revInfoList.Insert(i + 1, adjustedRevInfo);
                        }

                        continue;
                    }
                    else
                    {
                        i++;
                    }
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Decides between two same-type records that start together, where smallerRev ends first.
        /// It inspects Word's revisions inside the longer span. The longer record wins only if a
        /// revision of the same type covers the extra part [smaller end, bigger end) and no
        /// opposite-kind revision covering that part is dated at or after it. Otherwise, including
        /// when the revisions cannot be read, the shorter record is kept. Example: insertions
        /// [100,110) and [100,125) keep the longer one if an insertion covers 110 to 125 and no
        /// deletion covering 110 to 125 is dated at or after it.
        /// </summary>
        private RevInfo GetCorrectRevision(RevInfo smallerRev, RevInfo biggerRev)
        {
            if (smallerRev == null)
            {
                throw new ArgumentNullException("smallerRev");
            }

            if (biggerRev == null)
            {
                throw new ArgumentNullException("biggerRev");
            }

            if (smallerRev.Start != biggerRev.Start)
            {
                throw new InvalidOperationException("The compared revisions must have same start.");
            }

            if (biggerRev.End <= smallerRev.End)
            {
                throw new InvalidOperationException("biggerRev.End must be larger than smallerRev.End.");
            }

            Tuple<int, int> diffRangeBounds = new Tuple<int, int>(
                smallerRev.End,
                biggerRev.End);

            WdRevisionType[] revisionTypesToCheck;
            // Opposite kinds: an insertion or move is challenged by deletions, and a deletion by
            // insertions or moves.
            if (smallerRev.Type == WdRevisionType.wdRevisionInsert
                || smallerRev.Type == WdRevisionType.wdRevisionMovedTo)
            {
                revisionTypesToCheck = new WdRevisionType[] { WdRevisionType.wdRevisionDelete };
            }
            else
            {
                revisionTypesToCheck = new WdRevisionType[] { WdRevisionType.wdRevisionInsert, WdRevisionType.wdRevisionMovedTo };
            }

            List<Tuple<int, int, DateTime>> conflictingRevisionsInfos = new List<Tuple<int, int, DateTime>>();
            DateTime? biggerRevDate = null;

            bool conflictingRevFound = false;
            Range storyRange = null;
            Revisions revisions = null;
            Revision rev = null;
            Range revRange = null;
            try
            {
                // Reopens the story through the record's index; this throws if ReleaseObjects has
                // already emptied the list.
                storyRange = _referencedStoryRanges[biggerRev.StoryRangeIndex].Duplicate;
                storyRange.SetRange(biggerRev.Start, biggerRev.End);

                revisions = storyRange.Revisions;
                if (revisions == null)
                {
                    return smallerRev;
                }

                IEnumerator safeEnumerator = GetSafeRevisionsEnumerator(revisions);
                if (safeEnumerator == null)
                {
                    return smallerRev;
                }

                while (safeEnumerator.MoveNext())
                {
                    rev = safeEnumerator.Current as Revision;

                    // Invalid revisions inside the span are skipped.
                    if (rev != null)
                    {
                        if (AppObject.IsObjectValid[rev])
                        {
                            if (rev.Type == smallerRev.Type)
                            {
                                revRange = rev.Range;

                                // A same-type revision supports the longer record only if it
                                // covers the whole extra part.
                                if (revRange.Start <= diffRangeBounds.Item1
                                    && revRange.End >= diffRangeBounds.Item2)
                                {
                                    conflictingRevFound = true;
                                    // With several covering same-type revisions, the date of the
                                    // last one enumerated is the one kept.
                                    biggerRevDate = rev.Date;
                                }

                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(revRange);
                                revRange = null;
                            }
                            else if (revisionTypesToCheck.Contains(rev.Type))
                            {
                                revRange = rev.Range;
                                conflictingRevisionsInfos.Add(
                                    new Tuple<int, int, DateTime>(
                                        revRange.Start,
                                        revRange.End,
                                        rev.Date));

                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(revRange);
                                revRange = null;
                            }
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rev);
                        rev = null;
                    }
                }
            }
            finally
            {
                if (revRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revRange);
                }

                if (rev != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rev);
                }

                if (revisions != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisions);
                }

                if (storyRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                }
            }

            // biggerRevDate is set whenever conflictingRevFound is, so the null test here only
            // guards the read of Value.
            if (conflictingRevFound && biggerRevDate != null
                && !conflictingRevisionsInfos.Any(
                    conflictingRev => this.IsValidConflictingRevision(
                        conflictingRev,
                        diffRangeBounds,
                        biggerRevDate.Value)))
            {
                return biggerRev;
            }

            return smallerRev;
        }

        /// <summary>
        /// True when an opposite-kind revision spans the whole extra part and is dated no earlier
        /// than the covering same-type revision; an equal date counts as well.
        /// </summary>
        private bool IsValidConflictingRevision(
            Tuple<int, int, DateTime> revInfo,
            Tuple<int, int> diffRangeBounds,
            DateTime biggerRevDate)
        {
            return revInfo.Item1 <= diffRangeBounds.Item1
                && revInfo.Item2 >= diffRangeBounds.Item2
                && DateTime.Compare(revInfo.Item3, biggerRevDate) >= 0;
        }

        /// <summary>
        /// Sorts by start and end, resolves same-type overlaps, then collapses each chain into a
        /// single record. A chain is a run of records of one type where each ends exactly where the
        /// next starts. Example: [0,5), [5,9) and [9,12) become [0,12), and the merged record takes
        /// the first record's story index. A gap of even one offset, as between [0,5) and [6,9),
        /// stops the chain.
        /// </summary>
        private void SortAndMerge(List<RevInfo> revInfoList)
        {
            if (revInfoList == null || revInfoList.Count == 0)
            {
                return;
            }

            if (revInfoList.Count > 1)
            {
                revInfoList.Sort(CompareRevInfoForMerge);
                RemoveOverlapsOfSameType(revInfoList);

                // After a merge, the loop goes on at i + 1, which is the record that followed the
                // chain.
                for (int i = 0; i < revInfoList.Count - 1; i++)
                {
                    RevInfo initialRev = revInfoList[i];
                    RevInfo lastEncounteredRev = initialRev;
                    int lasEncounteredRevIndex = i;

                    for (int j = i + 1; j < revInfoList.Count; j++)
                    {
                        RevInfo nextRev = revInfoList[j];

                        if (lastEncounteredRev.End != nextRev.Start
                            || lastEncounteredRev.Type != nextRev.Type)
                        {
                            break;
                        }

                        lastEncounteredRev = nextRev;
                        lasEncounteredRevIndex = j;
                    }

                    if (i < lasEncounteredRevIndex)
                    {
                        // Merge
                        RevInfo mergedRevInfo = new RevInfo(
                            initialRev.Start,
                            revInfoList[lasEncounteredRevIndex].End,
                            initialRev.Type,
                            initialRev.StoryRangeIndex);

                        // Inserting at i shifts the originals one place to the right, so the run
                        // to delete starts at i + 1 and has lasEncounteredRevIndex - i + 1
                        // entries. For [0,5), [5,9), [9,12) at i = 0, that removes the three
                        // entries at positions 1 to 3.
                        revInfoList.Insert(i, mergedRevInfo);
                        revInfoList.RemoveRange(i + 1, lasEncounteredRevIndex - i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Orders by start, then end. Type and story index are ignored, and records with equal
        /// bounds keep no defined order under List.Sort.
        /// </summary>
        private int CompareRevInfoForMerge(RevInfo revInfo1, RevInfo revInfo2)
        {
            int result = revInfo1.Start.CompareTo(revInfo2.Start);
            if (result != 0)
            {
                return result;
            }

            return revInfo1.End.CompareTo(revInfo2.End);
        }

        /// <summary>
        /// Lists the revision types that the walks treat as having a usable range keyed by
        /// revision.Range. The recovery walk keys any other type by the selection bounds, and the
        /// collection walk ignores it.
        /// </summary>
        private bool RevisionHasRange(WdRevisionType revType)
        {
            if (revType == WdRevisionType.wdRevisionDelete
                || revType == WdRevisionType.wdRevisionInsert
                || revType == WdRevisionType.wdRevisionParagraphProperty
                || revType == WdRevisionType.wdRevisionReplace
                || revType == WdRevisionType.wdRevisionStyle
                || revType == wdRevisionMovedFrom
                || revType == wdRevisionMovedTo
                || revType == wdRevisionCellInsertion
                || revType == wdRevisionCellDeletion
                || revType == wdRevisionCellMerge)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Probes the first element, since Word collections are indexed from 1, before handing out
        /// the enumerator. A null collection, an empty one, an invalid first revision or a
        /// COMException while fetching it all give null. The probed revision is released in every
        /// case. A valid first item says nothing about later ones, which ProcessRange and
        /// GetCorrectRevision check item by item.
        /// </summary>
        private IEnumerator GetSafeRevisionsEnumerator(Revisions revisions)
        {
            if (revisions == null)
            {
                return null;
            }

            if (revisions.Count > 0)
            {
                Revision rev = null;

                try
                {
                    rev = revisions[1];
                    if (rev != null && AppObject.IsObjectValid[rev])
                    {
                        return revisions.GetEnumerator();
                    }
                }
                catch (COMException) { }
                finally
                {
                    if (rev != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rev);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Runs on the sorted list and looks for a deletion Characters item directly followed, in
        /// the same story and at the same offset, by an insertion Characters item, or the reverse.
        /// If both fragments lie inside one word of the document, each is relabelled Word with a
        /// word count of 1 and keeps its character counts. Moves are never paired. Example: a
        /// deleted fragment at [40,42) touching an inserted fragment at [42,43) inside one word
        /// become two Word items.
        /// </summary>
        private void ConvertCharactersStatsItemsToWords(List<WordRevisionStatsItem> statsItems)
        {
            for (int i = 0; i < statsItems.Count - 1; i++)
            {
                WordRevisionStatsItem currStatsItem = statsItems[i];

                if (currStatsItem.Type == WordRevisionStatsItemType.Characters)
                {
                    if (currStatsItem.RevisionType == CountableWordRevisionType.Deletion
                        || currStatsItem.RevisionType == CountableWordRevisionType.Insertion)
                    {
                        WordRevisionStatsItem nextStatsItem = statsItems[i + 1];

                        if (currStatsItem.StoryRangeIndex == nextStatsItem.StoryRangeIndex)
                        {
                            if (nextStatsItem.NonTrimmedRangeStart == currStatsItem.NonTrimmedRangeEnd)
                            {
                                if (nextStatsItem.Type == WordRevisionStatsItemType.Characters)
                                {
                                    if ((currStatsItem.RevisionType == CountableWordRevisionType.Deletion
                                        && nextStatsItem.RevisionType == CountableWordRevisionType.Insertion)
                                        || (currStatsItem.RevisionType == CountableWordRevisionType.Insertion
                                        && nextStatsItem.RevisionType == CountableWordRevisionType.Deletion))
                                    {
                                        Range testRange = null;
                                        try
                                        {
                                            testRange = _referencedStoryRanges[currStatsItem.StoryRangeIndex].Duplicate;
                                            testRange.SetRange(
                                                currStatsItem.NonTrimmedRangeStart,
                                                nextStatsItem.NonTrimmedRangeEnd);

                                            // StartOf with wdMove collapses the test range to the
                                            // start of the word containing its start, and EndOf
                                            // with wdExtend then stretches its end to that word's
                                            // end, so the range becomes that single word.
                                            object unit = WdUnits.wdWord;
                                            object extend = WdMovementType.wdMove;
                                            testRange.StartOf(ref unit, ref extend);

                                            unit = WdUnits.wdWord;
                                            extend = WdMovementType.wdExtend;
                                            testRange.EndOf(ref unit, ref extend);

                                            // Passes only when that word encloses both fragments;
                                            // fragments spanning two words stay Characters items.
                                            if (testRange.Start <= currStatsItem.NonTrimmedRangeStart &&
                                                testRange.End >= nextStatsItem.NonTrimmedRangeEnd)
                                            {
                                                // A new statistics object keeps each side's
                                                // character counts and sets its word count to 1, so
                                                // each side reports one word.
                                                currStatsItem.Type = WordRevisionStatsItemType.Word;
                                                currStatsItem.Statistics = new WordRevisionCountStatistics(
                                                    1,
                                                    currStatsItem.Statistics.CharacterCount,
                                                    currStatsItem.Statistics.CharacterCountNoSpaces);

                                                nextStatsItem.Type = WordRevisionStatsItemType.Word;
                                                nextStatsItem.Statistics = new WordRevisionCountStatistics(
                                                    1,
                                                    nextStatsItem.Statistics.CharacterCount,
                                                    nextStatsItem.Statistics.CharacterCountNoSpaces);

                                                // The next item should not be checked in the next iteration
                                                // because it would make a Word-WordRange pair during the final range conversion
                                                i += 1;
                                            }
                                        }
                                        finally
                                        {
                                            if (testRange != null)
                                            {
                                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds runs of consecutive Word items that share story and revision type and touch end to
        /// start. Each run of two or more is replaced by one WordRange through the overload below.
        /// After each run, i is reset to the run's first index, so the loop continues with the item
        /// after it. Example: insertion Word items [10,14), [14,19) and [19,22) become one
        /// WordRange [10,22).
        /// </summary>
        private void ConvertWordStatsItemsToWordRanges(List<WordRevisionStatsItem> statsItems)
        {
            for (int i = 0; i < statsItems.Count - 1; i++)
            {
                if (statsItems[i].Type == WordRevisionStatsItemType.Word)
                {
                    int firstWordItemIndex = i;
                    int lastRangableIndex = firstWordItemIndex;

                    do
                    {
                        i++;
                        if (statsItems[i].Type != WordRevisionStatsItemType.Word)
                        {
                            break;
                        }

                        if (statsItems[firstWordItemIndex].StoryRangeIndex != statsItems[i].StoryRangeIndex)
                        {
                            break;
                        }

                        if (statsItems[firstWordItemIndex].RevisionType != statsItems[i].RevisionType)
                        {
                            break;
                        }

                        if (statsItems[i - 1].NonTrimmedRangeEnd != statsItems[i].NonTrimmedRangeStart)
                        {
                            break;
                        }

                        lastRangableIndex = i;
                    }
                    while (i < statsItems.Count - 1);

                    if (lastRangableIndex > firstWordItemIndex)
                    {
                        ConvertWordStatsItemsToWordRanges(
                            statsItems,
                            firstWordItemIndex,
                            lastRangableIndex);
                    }

                    i = firstWordItemIndex;
                }
            }
        }

        /// <summary>
        /// Builds one WordRange item from the items startIndex through endIndex. Texts are
        /// concatenated and word and character counts summed, the bounds run from the first item's
        /// start to the last item's end, and the revision type and story come from the first item.
        /// The originals are removed and the new item is inserted at startIndex; a span of fewer
        /// than two items is left alone.
        /// </summary>
        private void ConvertWordStatsItemsToWordRanges(List<WordRevisionStatsItem> statsItems, int startIndex, int endIndex)
        {
            if (endIndex <= startIndex)
            {
                return;
            }

            string text = statsItems[startIndex].Text;
            int characterCount = statsItems[startIndex].Statistics.CharacterCount;
            int characterCountNoSpaces = statsItems[startIndex].Statistics.CharacterCountNoSpaces;
            int wordCount = statsItems[startIndex].Statistics.WordCount;

            for (int i = startIndex + 1; i <= endIndex; i++)
            {
                text += statsItems[i].Text;
                characterCount += statsItems[i].Statistics.CharacterCount;
                characterCountNoSpaces += statsItems[i].Statistics.CharacterCountNoSpaces;
                wordCount += statsItems[i].Statistics.WordCount;
            }

            WordRevisionStatsItem rangeItem = new WordRevisionStatsItem
            {
                Text = text,
                Type = WordRevisionStatsItemType.WordRange,
                RevisionType = statsItems[startIndex].RevisionType,
                NonTrimmedRangeStart = statsItems[startIndex].NonTrimmedRangeStart,
                NonTrimmedRangeEnd = statsItems[endIndex].NonTrimmedRangeEnd,
                Statistics = new WordRevisionCountStatistics(wordCount, characterCount, characterCountNoSpaces),
                StoryRangeIndex = statsItems[startIndex].StoryRangeIndex
            };

            statsItems.RemoveRange(
                startIndex,
                endIndex - startIndex + 1);

            statsItems.Insert(startIndex, rangeItem);
        }

        /// <summary>
        /// Records one counted revision from the collection walk. Its (start, end, type) key is
        /// checked against _processedRevs, so a revision reached twice is kept once. Revisions with
        /// text go to the text lists and move _lastSuccessfulRev, while those with null or empty
        /// text go to the object lists. The story range is duplicated on the first record of the
        /// Process call, and its list position becomes the record's StoryRangeIndex.
        /// </summary>
        private void AddRevisionInfo(Revision revision, Range storyRange)
        {
            if (revision == null)
            {
                return;
            }

            Range revisionRange = null;

            try
            {
                revisionRange = revision.Range;

                if (revisionRange != null)
                {
                    WdRevisionType revType = revision.Type;
                    Tuple<int, int, WdRevisionType> revInfo =
                            new Tuple<int, int, WdRevisionType>(
                                revisionRange.Start,
                                revisionRange.End,
                                revType);

                    if (_processedRevs.Contains(revInfo))
                    {
                        return;
                    }
                    else
                    {
                        _processedRevs.Add(revInfo);
                    }

                    if (!String.IsNullOrEmpty(revisionRange.Text))
                    {
                        if (_currentStoryRange == null)
                        {
                            _currentStoryRange = storyRange.Duplicate;
                            _referencedStoryRanges.Add(_currentStoryRange);
                        }

                        RevInfo revInfoObj = new RevInfo(
                            revInfo.Item1,
                            revInfo.Item2,
                            revInfo.Item3,
                            _referencedStoryRanges.Count - 1);

                        if (revType == WdRevisionType.wdRevisionDelete)
                        {
                            _storyDeletions.Add(revInfoObj);
                        }
                        else if (revType == WdRevisionType.wdRevisionInsert)
                        {
                            _storyInsertions.Add(revInfoObj);
                        }
                        else if (revType == WdRevisionType.wdRevisionMovedTo)
                        {
                            _storyMoves.Add(revInfoObj);
                        }

                        _lastSuccessfulRev = revInfo;
                    }
                    else
                    {
                        if (_currentStoryRange == null)
                        {
                            _currentStoryRange = storyRange.Duplicate;
                            _referencedStoryRanges.Add(_currentStoryRange);
                        }

                        RevInfo revInfoObj = new RevInfo(
                            revInfo.Item1,
                            revInfo.Item2,
                            revInfo.Item3,
                            _referencedStoryRanges.Count - 1);

                        if (revType == WdRevisionType.wdRevisionDelete)
                        {
                            _storyDeletionsForObjects.Add(revInfoObj);
                        }
                        else if (revType == WdRevisionType.wdRevisionInsert)
                        {
                            _storyInsertionsForObjects.Add(revInfoObj);
                        }
                        else if (revType == WdRevisionType.wdRevisionMovedTo)
                        {
                            _storyMovesForObjects.Add(revInfoObj);
                        }
                    }
                }
            }
            finally
            {
                if (revisionRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisionRange);
                }
            }
        }

        /// <summary>
        /// Marks a ranged revision that is not counted as seen and moves _lastSuccessfulRev to it,
        /// so the recovery walk starts after it; a repeated key changes nothing.
        /// </summary>
        private void RegisterEnumeratedRange(Revision revision)
        {
            if (revision == null)
            {
                return;
            }

            Range revisionRange = null;

            try
            {
                revisionRange = revision.Range;
                if (revisionRange != null)
                {
                    Tuple<int, int, WdRevisionType> revInfo =
                    new Tuple<int, int, WdRevisionType>(
                        revisionRange.Start,
                        revisionRange.End,
                        revision.Type);

                    if (_processedRevs.Contains(revInfo))
                    {
                        return;
                    }
                    else
                    {
                        _processedRevs.Add(revInfo);
                        _lastSuccessfulRev = revInfo;
                    }
                }
            }
            finally
            {
                if (revisionRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisionRange);
                }
            }
        }

        /// <summary>
        /// Turns every collected deletion record into stats items: text records through
        /// GetStatsItems, and the combined list through GetInternalObjectStatsItems, whose returned
        /// list is always empty. Call it after all Process calls and before FinalizeAnalysis and
        /// ReleaseObjects. Calling it twice adds the items and the distinct count again.
        /// </summary>
        public void AnalyzeDocumentDeletions(MultiStepProgress overallProgress)
        {
            if (_allStatsItems == null)
            {
                _allStatsItems = new List<WordRevisionStatsItem>();
            }

            if (overallProgress != null)
            {
                // The step total covers both lists, because both loops below call Increment once
                // per record.
                overallProgress.SetCurrentStepTotal(_docDeletions.Count + _docDeletionsForObjects.Count);
            }

            foreach (RevInfo revInfo in _docDeletions)
            {
                List<WordRevisionStatsItem> statsItems = GetStatsItems(revInfo);
                _allStatsItems.AddRange(statsItems);

                if (overallProgress != null)
                {
                    overallProgress.Increment();
                }
            }

            // These records are the empty-text deletions plus every text deletion appended in
            // ProcessRange, so text deletions go through both loops.
            foreach (RevInfo revInfo in _docDeletionsForObjects)
            {
                List<WordRevisionStatsItem> statsItems = GetInternalObjectStatsItems(revInfo);
                _allStatsItems.AddRange(statsItems);

                if (overallProgress != null)
                {
                    overallProgress.Increment();
                }
            }
        }

        /// <summary>
        /// Same pass for insertions; each text record bumps DistinctInsertions, and the combined
        /// list goes to GetInternalObjectStatsItems.
        /// </summary>
        public void AnalyzeDocumentInsertions(MultiStepProgress overallProgress)
        {
            if (_allStatsItems == null)
            {
                _allStatsItems = new List<WordRevisionStatsItem>();
            }

            if (overallProgress != null)
            {
                overallProgress.SetCurrentStepTotal(_docInsertions.Count + _docInsertionsForObjects.Count);
            }

            foreach (RevInfo revInfo in _docInsertions)
            {
                List<WordRevisionStatsItem> statsItems = GetStatsItems(revInfo);
                _allStatsItems.AddRange(statsItems);

                if (overallProgress != null)
                {
                    overallProgress.Increment();
                }
            }

            foreach (RevInfo revInfo in _docInsertionsForObjects)
            {
                List<WordRevisionStatsItem> statsItems = GetInternalObjectStatsItems(revInfo);
                _allStatsItems.AddRange(statsItems);

                if (overallProgress != null)
                {
                    overallProgress.Increment();
                }
            }
        }

        /// <summary>
        /// Same pass for moved-to records; each text record bumps DistinctMoves.
        /// </summary>
        public void AnalyzeDocumentMoves(MultiStepProgress overallProgress)
        {
            if (_allStatsItems == null)
            {
                _allStatsItems = new List<WordRevisionStatsItem>();
            }

            if (overallProgress != null)
            {
                overallProgress.SetCurrentStepTotal(_docMoves.Count + _docMovesForObjects.Count);
            }

            foreach (RevInfo revInfo in _docMoves)
            {
                List<WordRevisionStatsItem> statsItems = GetStatsItems(revInfo);
                _allStatsItems.AddRange(statsItems);

                if (overallProgress != null)
                {
                    overallProgress.Increment();
                }
            }

            foreach (RevInfo revInfo in _docMovesForObjects)
            {
                List<WordRevisionStatsItem> statsItems = GetInternalObjectStatsItems(revInfo);
                _allStatsItems.AddRange(statsItems);

                if (overallProgress != null)
                {
                    overallProgress.Increment();
                }
            }
        }
        
        /// <summary>
        /// Sorts all items by story and start, then pairs adjacent deletion and insertion fragments
        /// inside one word, and finally fuses touching Word items into WordRanges. The pairing
        /// needs the sort, and the fusing sees the Word items the pairing creates. With zero or one
        /// item, nothing changes. The story ranges must still be held at this point, because the
        /// pairing step reopens them.
        /// </summary>
        public void FinalizeAnalysis()
        {
            if (_allStatsItems != null && _allStatsItems.Count > 1)
            {
                _allStatsItems.Sort(_statsItemSorter);
                ConvertCharactersStatsItemsToWords(_allStatsItems);
                ConvertWordStatsItemsToWordRanges(_allStatsItems);
            }
        }

        /// <summary>
        /// Words already credited through a Characters fragment, keyed by the word's start and
        /// story index. Deletions use one set, and insertions and moves share the other; neither is
        /// ever cleared.
        /// </summary>
        private HashSet<Tuple<int, int>> _uniqueWordsInCharDeletions = new HashSet<Tuple<int, int>>();
        private HashSet<Tuple<int, int>> _uniqueWordsInCharInsertions = new HashSet<Tuple<int, int>>();

        /// <summary>
        /// First level of a coarse-to-fine split of a revision range. Each paragraph that lies
        /// inside the range, wholly or under the partial-range rules, becomes a Paragraph item. The
        /// parts of the range before the first and after the last accepted paragraph go on to
        /// GetStatsItemsForSentences, and if no paragraph was accepted the whole range does.
        /// Sentences pass their leftovers to words in the same way, and words pass theirs to
        /// character items.
        /// </summary>
        private void GetStatsItemsForParagraphs(
            Range range,
            List<WordRevisionStatsItem> allStatsItems,
            CountableWordRevisionType revisionType,
            int storyRangeIndex)
        {
            bool isLastParaPartialRange = false;

            int firstNonTrimmedParagraphStart = -1;
            int lastNonTrimmedParagraphEnd = -1;

            int rangeStart = range.Start;
            int rangeEnd = range.End;

            Paragraph paragraph = null;
            Range paragraphRange = null;
            Paragraphs paragraphs = null;
            try
            {
                paragraphs = range.Paragraphs;
                int totalParagraphs = paragraphs.Count;

                IEnumerator safeEnumerator = paragraphs.GetEnumerator();
                if (safeEnumerator != null)
                {
                    int i = 0;

                    while (safeEnumerator.MoveNext())
                    {
                        i++;

                        paragraph = safeEnumerator.Current as Paragraph;
                        // A null element ends the walk, and any paragraphs after it are not
                        // examined.
                        if (paragraph == null)
                        {
                            break;
                        }

                        paragraphRange = paragraph.Range;

                        bool inRange = false;

                        // Insertions and moves let the first and last paragraph stick out of the
                        // range through CheckStartPartialRange and CheckEndPartialRange, while
                        // deletions need each paragraph to be wholly inside. When there is only
                        // one paragraph, it gets only the start check.
                        if (revisionType != CountableWordRevisionType.Deletion
                            && i == 1)
                        {
                            inRange = CheckStartPartialRange(paragraphRange, range);
                        }
                        else if (revisionType != CountableWordRevisionType.Deletion
                            && i == totalParagraphs)
                        {
                            inRange = CheckEndPartialRange(paragraphRange, range);
                        }
                        else
                        {
                            inRange = paragraphRange.InRange(range);
                        }

                        if (inRange)
                        {
                            Range trimmedRange = null;

                            try
                            {
                                // The trimmed bounds only decide whether the item is empty and how
                                // it is classified; its text and statistics come from the
                                // untrimmed paragraph range.
                                trimmedRange = TrimRangeWhitespace(
                                    paragraphRange,
                                    TrimRangeOptions.TrimAll);

                                AddStatsRange(
                                    allStatsItems,
                                    trimmedRange,
                                    paragraphRange,
                                    WordRevisionStatsItemType.Paragraph,
                                    revisionType,
                                    paragraphRange.Start,
                                    paragraphRange.End,
                                    storyRangeIndex);

                                if (i != 1 && i == totalParagraphs)
                                {
                                    isLastParaPartialRange = true;
                                }

                                // The first and last accepted paragraph bounds mark the middle
                                // section already covered; only what lies outside them is split
                                // further.
                                if (firstNonTrimmedParagraphStart == -1)
                                {
                                    firstNonTrimmedParagraphStart = paragraphRange.Start;
                                }

                                lastNonTrimmedParagraphEnd = paragraphRange.End;
                            }
                            finally
                            {
                                if (trimmedRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(trimmedRange);
                                }
                            }
                        }
                        else
                        {
                            // When the whole paragraph fails, its trimmed core gets the same
                            // tests, so a paragraph whose surrounding breaks or spaces lie outside
                            // the range can still count, while an empty core is skipped. The item
                            // then uses the trimmed range for both arguments, but its recorded
                            // bounds stay those of the whole paragraph.
                            Range searchTrimmedRange = null;

                            try
                            {
                                searchTrimmedRange = TrimRangeWhitespace(
                                    paragraphRange,
                                    TrimRangeOptions.TrimAll);

                                inRange = false;
                                if (searchTrimmedRange.Start != searchTrimmedRange.End)
                                {
                                    if (revisionType != CountableWordRevisionType.Deletion
                                        && i == 1)
                                    {
                                        inRange = CheckStartPartialRange(searchTrimmedRange, range);
                                    }
                                    else if (revisionType != CountableWordRevisionType.Deletion
                                        && i == totalParagraphs)
                                    {
                                        inRange = CheckEndPartialRange(searchTrimmedRange, range);
                                    }
                                    else
                                    {
                                        inRange = searchTrimmedRange.InRange(range);
                                    }
                                }

                                if (inRange)
                                {
                                    AddStatsRange(
                                        allStatsItems,
                                        searchTrimmedRange,
                                        searchTrimmedRange,
                                        WordRevisionStatsItemType.Paragraph,
                                        revisionType,
                                        paragraphRange.Start,
                                        paragraphRange.End,
                                        storyRangeIndex);

                                    if (i != 1 && i == totalParagraphs)
                                    {
                                        isLastParaPartialRange = true;
                                    }

                                    if (firstNonTrimmedParagraphStart == -1)
                                    {
                                        firstNonTrimmedParagraphStart = paragraphRange.Start;
                                    }

                                    lastNonTrimmedParagraphEnd = paragraphRange.End;
                                }
                            }
                            finally
                            {
                                if (searchTrimmedRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchTrimmedRange);
                                }
                            }
                        }

                        // Released and set to null each iteration so the finally does not release
                        // it a second time.
                        if (paragraphRange != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
                            paragraphRange = null;
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                        paragraph = null;
                    }
                }
            }
            finally
            {
                if (paragraphRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
                }

                if (paragraph != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                }

                if (paragraphs != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
                }
            }

            // Example: range [100,400) with accepted paragraphs spanning [120,380) leaves
            // [100,120) and [380,400) for sentence splitting; anything between the first and last
            // accepted paragraph counts as covered.
            if (firstNonTrimmedParagraphStart != -1)
            {
                Range partialRange1 = null;
                Range partialRange2 = null;

                try
                {
                    partialRange1 = range.Duplicate;
                    partialRange2 = range.Duplicate;

                    partialRange1.End = firstNonTrimmedParagraphStart;
                    partialRange2.Start = lastNonTrimmedParagraphEnd;

                    GetStatsItemsForSentences(partialRange1, allStatsItems, false, revisionType, storyRangeIndex);
                    GetStatsItemsForSentences(partialRange2, allStatsItems, false, revisionType, storyRangeIndex);
                }
                finally
                {
                    if (partialRange1 != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(partialRange1);
                    }

                    if (partialRange2 != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(partialRange2);
                    }
                }
            }
            else
            {
                GetStatsItemsForSentences(
                    range,
                    allStatsItems,
                    isLastParaPartialRange,
                    revisionType,
                    storyRangeIndex);
            }
        }

        /// <summary>
        /// Second level: the same acceptance rules as the paragraph step, producing Sentence items.
        /// The parts before the first and after the last accepted sentence, or the whole range if
        /// no sentence was accepted, go to GetStatsItemsForWords.
        /// </summary>
        private void GetStatsItemsForSentences(
            Range range,
            List<WordRevisionStatsItem> allStatsItems,
            bool lastBiggerChunkInsideRev,
            CountableWordRevisionType revisionType,
            int storyRangeIndex)
        {
            bool isLastSentencePartialRange = false;

            int firstNonTrimmedSentenceStart = -1;
            int lastNonTrimmedSentenceEnd = -1;

            int rangeStart = range.Start;
            int rangeEnd = range.End;

            Sentences sentences = null;
            Range sentenceRange = null;
            try
            {
                sentences = range.Sentences;
                int totalSentences = sentences.Count;

                IEnumerator safeEnumerator = sentences.GetEnumerator();
                if (safeEnumerator != null)
                {
                    int i = 0;

                    while (safeEnumerator.MoveNext())
                    {
                        i++;

                        // Sentences yields one Range per sentence; each is released at the end of
                        // its iteration, or in the finally if the walk throws.
                        sentenceRange = safeEnumerator.Current as Range;
                        if (sentenceRange == null)
                        {
                            break;
                        }

                        bool inRange = false;

                        if (revisionType != CountableWordRevisionType.Deletion
                            && i == 1)
                        {
                            inRange = CheckStartPartialRange(sentenceRange, range);
                        }
                        else if (revisionType != CountableWordRevisionType.Deletion
                            && i == totalSentences)
                        {
                            inRange = CheckEndPartialRange(sentenceRange, range);
                        }
                        else
                        {
                            inRange = sentenceRange.InRange(range);
                        }

                        if (inRange)
                        {
                            Range trimmedRange = null;

                            try
                            {
                                trimmedRange = TrimRangeWhitespace(
                                        sentenceRange,
                                        TrimRangeOptions.TrimAll);

                                AddStatsRange(
                                    allStatsItems,
                                    trimmedRange,
                                    sentenceRange,
                                    WordRevisionStatsItemType.Sentence,
                                    revisionType,
                                    sentenceRange.Start,
                                    sentenceRange.End,
                                    storyRangeIndex);

                                if (i != 1 && i == totalSentences)
                                {
                                    isLastSentencePartialRange = true;
                                }

                                if (firstNonTrimmedSentenceStart == -1)
                                {
                                    firstNonTrimmedSentenceStart = sentenceRange.Start;
                                }

                                lastNonTrimmedSentenceEnd = sentenceRange.End;
                            }
                            finally
                            {
                                if (trimmedRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(trimmedRange);
                                }
                            }
                        }
                        else
                        {
                            Range searchTrimmedRange = null;

                            try
                            {
                                searchTrimmedRange = TrimRangeWhitespace(
                                    sentenceRange,
                                    TrimRangeOptions.TrimAll);

                                inRange = false;
                                if (searchTrimmedRange.Start != searchTrimmedRange.End)
                                {
                                    if (revisionType != CountableWordRevisionType.Deletion
                                        && i == 1)
                                    {
                                        inRange = CheckStartPartialRange(searchTrimmedRange, range);
                                    }
                                    else if (revisionType != CountableWordRevisionType.Deletion
                                        && i == totalSentences)
                                    {
                                        inRange = CheckEndPartialRange(searchTrimmedRange, range);
                                    }
                                    else
                                    {
                                        inRange = searchTrimmedRange.InRange(range);
                                    }
                                }

                                if (inRange)
                                {
                                    AddStatsRange(
                                        allStatsItems,
                                        searchTrimmedRange,
                                        searchTrimmedRange,
                                        WordRevisionStatsItemType.Sentence,
                                        revisionType,
                                        sentenceRange.Start,
                                        sentenceRange.End,
                                        storyRangeIndex);

                                    if (i != 1 && i == totalSentences)
                                    {
                                        isLastSentencePartialRange = true;
                                    }

                                    if (firstNonTrimmedSentenceStart == -1)
                                    {
                                        firstNonTrimmedSentenceStart = sentenceRange.Start;
                                    }

                                    lastNonTrimmedSentenceEnd = sentenceRange.End;
                                }
                            }
                            finally
                            {
                                if (searchTrimmedRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchTrimmedRange);
                                }
                            }
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentenceRange);
                        sentenceRange = null;
                    }
                }
            }
            finally
            {
                if (sentenceRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentenceRange);
                }

                if (sentences != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(sentences);
                }
            }

            if (firstNonTrimmedSentenceStart != -1)
            {
                Range partialRange1 = null;
                Range partialRange2 = null;

                try
                {
                    partialRange1 = range.Duplicate;
                    partialRange2 = range.Duplicate;

                    partialRange1.End = firstNonTrimmedSentenceStart;
                    partialRange2.Start = lastNonTrimmedSentenceEnd;

                    GetStatsItemsForWords(partialRange1, allStatsItems, false, revisionType, storyRangeIndex);
                    GetStatsItemsForWords(partialRange2, allStatsItems, false, revisionType, storyRangeIndex);
                }
                finally
                {
                    if (partialRange1 != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(partialRange1);
                    }

                    if (partialRange2 != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(partialRange2);
                    }
                }
            }
            else
            {
                GetStatsItemsForWords(
                    range,
                    allStatsItems,
                    isLastSentencePartialRange,
                    revisionType,
                    storyRangeIndex);
            }
        }

        /// <summary>
        /// Last splitting level: accepted words become Word items. The leftovers before the first
        /// and after the last accepted word become Characters items through AddStatsRange, which
        /// drops empty ones. With no accepted word, the whole range becomes one Characters item.
        /// </summary>
        private void GetStatsItemsForWords(
            Range range,
            List<WordRevisionStatsItem> allStatsItems,
            bool lastBiggerChunkInsideRev,
            CountableWordRevisionType revisionType,
            int storyRangeIndex)
        {
            int firstNonTrimmedWordStart = -1;
            int lastNonTrimmedWordEnd = -1;

            Words words = null;
            Range wordRange = null;
            try
            {
                words = range.Words;
                int totalWords = words.Count;

                IEnumerator safeEnumerator = words.GetEnumerator();
                if (safeEnumerator != null)
                {
                    int i = 0;

                    while (safeEnumerator.MoveNext())
                    {
                        i++;

                        wordRange = safeEnumerator.Current as Range;
                        if (wordRange == null)
                        {
                            break;
                        }

                        bool inRange = false;

                        if (revisionType != CountableWordRevisionType.Deletion
                            && i == 1)
                        {
                            inRange = CheckStartPartialRange(wordRange, range);
                        }
                        else if (revisionType != CountableWordRevisionType.Deletion
                            && i == totalWords)
                        {
                            inRange = CheckEndPartialRange(wordRange, range);
                        }
                        else
                        {
                            inRange = wordRange.InRange(range);
                        }

                        if (inRange)
                        {
                            Range trimmedRange = null;

                            try
                            {
                                trimmedRange = TrimRangeWhitespace(
                                    wordRange,
                                    TrimRangeOptions.TrimAll);

                                AddStatsRange(
                                    allStatsItems,
                                    trimmedRange,
                                    wordRange,
                                    WordRevisionStatsItemType.Word,
                                    revisionType,
                                    wordRange.Start,
                                    wordRange.End,
                                    storyRangeIndex);

                                if (firstNonTrimmedWordStart == -1)
                                {
                                    firstNonTrimmedWordStart = wordRange.Start;
                                }

                                lastNonTrimmedWordEnd = wordRange.End;
                            }
                            finally
                            {
                                if (trimmedRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(trimmedRange);
                                }
                            }
                        }
                        else
                        {
                            Range searchTrimmedRange = null;

                            try
                            {
                                searchTrimmedRange = TrimRangeWhitespace(
                                    wordRange,
                                    TrimRangeOptions.TrimAll);

                                inRange = false;
                                if (searchTrimmedRange.Start != searchTrimmedRange.End)
                                {
                                    if (revisionType != CountableWordRevisionType.Deletion
                                        && i == 1)
                                    {
                                        inRange = CheckStartPartialRange(searchTrimmedRange, range);
                                    }
                                    else if (revisionType != CountableWordRevisionType.Deletion
                                        && i == totalWords)
                                    {
                                        inRange = CheckEndPartialRange(searchTrimmedRange, range);
                                    }
                                    else
                                    {
                                        inRange = searchTrimmedRange.InRange(range);
                                    }
                                }

                                if (inRange)
                                {
                                    AddStatsRange(
                                        allStatsItems,
                                        searchTrimmedRange,
                                        searchTrimmedRange,
                                        WordRevisionStatsItemType.Word,
                                        revisionType,
                                        wordRange.Start,
                                        wordRange.End,
                                        storyRangeIndex);

                                    if (firstNonTrimmedWordStart == -1)
                                    {
                                        firstNonTrimmedWordStart = wordRange.Start;
                                    }

                                    lastNonTrimmedWordEnd = wordRange.End;
                                }
                            }
                            finally
                            {
                                if (searchTrimmedRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchTrimmedRange);
                                }
                            }
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordRange);
                        wordRange = null;
                    }
                }
            }
            finally
            {
                if (wordRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordRange);
                }

                if (words != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(words);
                }
            }

            if (firstNonTrimmedWordStart != -1)
            {
                Range partialRange1 = null;
                Range partialRange2 = null;

                try
                {
                    partialRange1 = range.Duplicate;
                    partialRange2 = range.Duplicate;

                    partialRange1.End = firstNonTrimmedWordStart;
                    partialRange2.Start = lastNonTrimmedWordEnd;

                    // Example: accepted words covering [205,230) inside range [200,233) leave
                    // [200,205) and [230,233) as Characters items.
                    AddStatsRange(
                        allStatsItems,
                        partialRange1,
                        partialRange1,
                        WordRevisionStatsItemType.Characters,
                        revisionType,
                        partialRange1.Start,
                        partialRange1.End,
                        storyRangeIndex);

                    AddStatsRange(
                        allStatsItems,
                        partialRange2,
                        partialRange2,
                        WordRevisionStatsItemType.Characters,
                        revisionType,
                        partialRange2.Start,
                        partialRange2.End,
                        storyRangeIndex);
                }
                finally
                {
                    if (partialRange1 != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(partialRange1);
                    }

                    if (partialRange2 != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(partialRange2);
                    }
                }
            }
            else
            {
                AddStatsRange(
                    allStatsItems,
                    range,
                    range,
                    WordRevisionStatsItemType.Characters,
                    revisionType,
                    range.Start,
                    range.End,
                    storyRangeIndex);
            }
        }

        /// <summary>
        /// Accepts a unit that lies inside the range. It also accepts one that starts before the
        /// range and reaches into it, when the clipped part [range start, min(unit end, range end))
        /// has the same non-empty Text as the whole unit, compared case-sensitively. In that case
        /// the unit is shrunk to the clipped bounds, which the callers then record. Equal text
        /// means the part outside the range adds no characters to the Text Word reports. Any other
        /// unit is rejected.
        /// </summary>
        private bool CheckStartPartialRange(Range partialRange, Range range)
        {
            if (partialRange.InRange(range))
            {
                return true;
            }
            else if (partialRange.Start < range.Start
                && partialRange.End > range.Start)
            {
                Range searchRange = null;
                try
                {
                    searchRange = partialRange.Duplicate;
                    searchRange.Start = range.Start;

                    if (partialRange.End > range.End)
                    {
                        searchRange.End = range.End;
                    }

                    string text = searchRange.Text;
                    if (!String.IsNullOrEmpty(text)
                        && String.Equals(
                            text,
                            partialRange.Text,
                            StringComparison.Ordinal)) // case-sensitive search!
                    {
                        partialRange.SetRange(searchRange.Start, searchRange.End);
                        return true;
                    }

                    return false;
                }
                finally
                {
                    if (searchRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
                    }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Mirror of CheckStartPartialRange for a unit that ends past the range end. Only the end
        /// is clipped, to range.End, and on equal non-empty text the unit's end is moved there. The
        /// start is never clipped, so a unit sticking out on both sides is compared with only its
        /// end trimmed.
        /// </summary>
        private bool CheckEndPartialRange(Range partialRange, Range range)
        {
            if (partialRange.InRange(range))
            {
                return true;
            }
            else if (partialRange.End > range.End
                && partialRange.Start < range.End)
            {
                Range searchRange = null;
                try
                {
                    searchRange = partialRange.Duplicate;
                    searchRange.End = range.End;

                    string text = searchRange.Text;
                    if (!String.IsNullOrEmpty(text)
                        && String.Equals(
                            text,
                            partialRange.Text,
                            StringComparison.Ordinal)) // case-sensitive search!
                    {
                        partialRange.End = range.End;
                        return true;
                    }

                    return false;
                }
                finally
                {
                    if (searchRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(searchRange);
                    }
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies one text record and returns its stats items. The revision type picks the
        /// countable kind and bumps the matching distinct counter; any other type returns an empty
        /// list. The text is reread from the stored story range: empty text yields nothing, text
        /// that trims to nothing becomes one WhitespaceOnlyRevision item, and text made only of
        /// punctuation and whitespace becomes one punctuation item. Only text with some other
        /// character goes through the paragraph, sentence and word split.
        /// </summary>
        private List<WordRevisionStatsItem> GetStatsItems(RevInfo revInfo)
        {
            if (revInfo == null)
            {
                throw new ArgumentNullException("revInfo");
            }

            // An index past the list end, as after ReleaseObjects, is reported as
            // InvalidOperationException.
            if (revInfo.StoryRangeIndex >= _referencedStoryRanges.Count)
            {
                throw new InvalidOperationException("Referenced story range does not exist.");
            }

            List<WordRevisionStatsItem> allStatsItems = new List<WordRevisionStatsItem>();

            CountableWordRevisionType revisionType;
            switch (revInfo.Type)
            {
                case WdRevisionType.wdRevisionInsert:
                    {
                        revisionType = CountableWordRevisionType.Insertion;
                        _distinctInsertions++;
                        break;
                    }
                case WdRevisionType.wdRevisionDelete:
                    {
                        revisionType = CountableWordRevisionType.Deletion;
                        _distinctDeletions++;
                        break;
                    }
                case WdRevisionType.wdRevisionMovedTo:
                    {
                        revisionType = CountableWordRevisionType.Move;
                        _distinctMoves++;
                        break;
                    }
                default:
                    {
                        return allStatsItems;
                    }
            }

            // This is the held duplicate itself, not a copy; only the Duplicate taken from it
            // below is released here.
            Range storyRange = _referencedStoryRanges[revInfo.StoryRangeIndex];
            if (storyRange == null)
            {
                return allStatsItems;
            }

            Range revisionRange = null;

            try
            {
                revisionRange = storyRange.Duplicate;
                // The record's offsets are applied to a duplicate of its story, so the text read
                // is the document's current text at those offsets.
                revisionRange.SetRange(revInfo.Start, revInfo.End);
                string text = revisionRange.Text;

                if (String.IsNullOrEmpty(text))
                {
                    return allStatsItems;
                }
                else
                {
                    // TrimTextWhitespace strips from both ends the characters IsTrimmableCharacter
                    // accepts. If nothing survives, for example a revision of only tabs and
                    // carriage returns, the whole revision counts as whitespace.
                    if (String.IsNullOrEmpty(TrimTextWhitespace(text, TrimRangeOptions.TrimAll)))
                    {
                        WordRevisionStatsItem statsItem =
                            new WordRevisionStatsItem(
                                    WordRevisionStatsItemType.WhitespaceOnlyRevision,
                                    text,
                                    revisionType,
                                    revisionRange.Start,
                                    revisionRange.End);

                        statsItem.StoryRangeIndex = revInfo.StoryRangeIndex;
                        allStatsItems.Add(statsItem);

                        return allStatsItems;
                    }
                    else
                    {
                        // Whitespace here means separator, control or format characters as
                        // GetCharType defines them, a wider set than trimming removes, so text can
                        // survive the trim test and still be whitespace only. Example: space,
                        // comma, space gives Punctuation | Whitespace and a
                        // PunctuationAndSpacingOnlyRevision item, while a lone comma gives
                        // PunctuationOnlyRevision.
                        CharTypes nonWordCharTypes = GetTextSpecialCharTypes(text);
                        if (nonWordCharTypes != CharTypes.Other)
                        {
                            if ((nonWordCharTypes & CharTypes.Punctuation) == CharTypes.Punctuation)
                            {
                                if ((nonWordCharTypes & CharTypes.Whitespace) == CharTypes.Whitespace)
                                {
                                    WordRevisionStatsItem statsItem =
                                        new WordRevisionStatsItem(
                                            WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision,
                                            text,
                                            revisionType,
                                            revisionRange.Start,
                                            revisionRange.End);

                                    statsItem.StoryRangeIndex = revInfo.StoryRangeIndex;
                                    allStatsItems.Add(statsItem);
                                }
                                else
                                {
                                    WordRevisionStatsItem statsItem =
                                        new WordRevisionStatsItem(
                                            WordRevisionStatsItemType.PunctuationOnlyRevision,
                                            text,
                                            revisionType,
                                            revisionRange.Start,
                                            revisionRange.End);

                                    statsItem.StoryRangeIndex = revInfo.StoryRangeIndex;
                                    allStatsItems.Add(statsItem);
                                }

                                return allStatsItems;
                            }
                            else if ((nonWordCharTypes & CharTypes.Whitespace) == CharTypes.Whitespace)
                            {
                                WordRevisionStatsItem statsItem =
                                    new WordRevisionStatsItem(
                                        WordRevisionStatsItemType.WhitespaceOnlyRevision,
                                        text,
                                        revisionType,
                                        revisionRange.Start,
                                        revisionRange.End);

                                statsItem.StoryRangeIndex = revInfo.StoryRangeIndex;
                                allStatsItems.Add(statsItem);

                                return allStatsItems;
                            }
                        }
                    }

                    // Only text with at least one character that is neither punctuation nor
                    // whitespace reaches the paragraph split.
                    GetStatsItemsForParagraphs(
                        revisionRange,
                        allStatsItems,
                        revisionType,
                        revInfo.StoryRangeIndex);
                }
            }
            finally
            {
                if (revisionRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisionRange);
                }
            }

            return allStatsItems;
        }

        /// <summary>
        /// Maps the record's type, reopens its span in the stored story and passes it to
        /// CountInternalObjects along with the countable kind. Unlike GetStatsItems, it touches no
        /// distinct counter, and the list it returns is never filled, so the caller's AddRange adds
        /// nothing.
        /// </summary>
        private List<WordRevisionStatsItem> GetInternalObjectStatsItems(RevInfo revInfo)
        {
            if (revInfo == null)
            {
                throw new ArgumentNullException("revInfo");
            }

            if (revInfo.StoryRangeIndex >= _referencedStoryRanges.Count)
            {
                throw new InvalidOperationException("Referenced story range does not exist.");
            }

            List<WordRevisionStatsItem> allStatsItems = new List<WordRevisionStatsItem>();

            CountableWordRevisionType revisionType;
            switch (revInfo.Type)
            {
                case WdRevisionType.wdRevisionInsert:
                    {
                        revisionType = CountableWordRevisionType.Insertion;
                        break;
                    }
                case WdRevisionType.wdRevisionDelete:
                    {
                        revisionType = CountableWordRevisionType.Deletion;
                        break;
                    }
                case WdRevisionType.wdRevisionMovedTo:
                    {
                        revisionType = CountableWordRevisionType.Move;
                        break;
                    }
                default:
                    {
                        return allStatsItems;
                    }
            }

            Range storyRange = _referencedStoryRanges[revInfo.StoryRangeIndex];
            if (storyRange == null)
            {
                return allStatsItems;
            }

            Range revisionRange = null;

            try
            {
                revisionRange = storyRange.Duplicate;
                revisionRange.SetRange(revInfo.Start, revInfo.End);

                CountInternalObjects(revisionRange, revisionType);
            }
            finally
            {
                if (revisionRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(revisionRange);
                }
            }

            return allStatsItems;
        }

        /// <summary>
        /// Creates one stats item, or none when the trimmed range is empty or has no text. The
        /// trimmed text only decides emptiness and, for Characters items, a finer type. Counts and
        /// stored text come from the untrimmed text with any trailing cell terminator removed, and
        /// the item keeps the untrimmed bounds passed in.
        /// </summary>
        private void AddStatsRange(
            List<WordRevisionStatsItem> list,
            Range trimmedRange,
            Range nonTrimmedRange,
            WordRevisionStatsItemType statsItemType,
            CountableWordRevisionType revisionType,
            int nonTrimmedRangeStart,
            int nonTrimmedRangeEnd,
            int storyRangeIndex)
        {
            if (trimmedRange.Start == trimmedRange.End)
            {
                return;
            }

            string text = trimmedRange.Text;
            if (String.IsNullOrEmpty(text))
            {
                return;
            }

            string nonTrimmedText = nonTrimmedRange.Text;
            // Example: untrimmed text of three letters followed by the two-character terminator is
            // cut back to those three letters before anything is counted.
            if (nonTrimmedText.Length >= 2
            && nonTrimmedText.Substring(nonTrimmedText.Length - 2) == CellEndSequence)
            {
                nonTrimmedText = nonTrimmedText.Substring(0, nonTrimmedText.Length - 2);
            }

            if (statsItemType == WordRevisionStatsItemType.Characters)
            {
                CharTypes specialCharTypes = GetTextSpecialCharTypes(text);
                // Only whitespace gives Whitespaces, and any punctuation with no other character
                // gives PunctuationWhitespaces; text containing an ordinary character stays
                // Characters.
                if (specialCharTypes == CharTypes.Whitespace)
                {
                    statsItemType = WordRevisionStatsItemType.Whitespaces;
                }
                else if ((specialCharTypes & CharTypes.Punctuation) == CharTypes.Punctuation)
                {
                    statsItemType = WordRevisionStatsItemType.PunctuationWhitespaces;
                }
            }

            // Plain mode takes word counts from GetStatistics with Default options. Punctuation
            // items and repeated character fragments request only the character options.
            if (WordCountingMode == WordRevisionCountingMode.Plain)
            {
                WordRevisionCountStatistics stats;
                if (statsItemType == WordRevisionStatsItemType.Whitespaces
                    || statsItemType == WordRevisionStatsItemType.WhitespaceOnlyRevision)
                {
                    // Example: two spaces and a tab give 0 words, 3 characters and 0 characters
                    // without spaces.
                    stats = new WordRevisionCountStatistics(0, nonTrimmedText.Length, 0);
                }
                else if (statsItemType == WordRevisionStatsItemType.Characters)
                {
                    // Only the first fragment of a given word gets full statistics; later
                    // fragments of the same word get character counts only, so a word split across
                    // fragments is not counted several times.
                    if (IsCharRangeUniqueWord(nonTrimmedRange, revisionType, storyRangeIndex))
                    {
                        stats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText, WordRevisionCountStatisticsOptions.Default);
                    }
                    else
                    {
                        stats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText, WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                    }
                }
                else if (statsItemType == WordRevisionStatsItemType.PunctuationWhitespaces
                    || statsItemType == WordRevisionStatsItemType.PunctuationOnlyRevision
                    || statsItemType == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
                {
                    stats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText, WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                }
                else
                {
                    stats = WordRevisionCountStatistics.GetStatistics(nonTrimmedText, WordRevisionCountStatisticsOptions.Default);
                }

                var item = new WordRevisionStatsItem(
                    statsItemType,
                    nonTrimmedText,
                    revisionType,
                    stats,
                    nonTrimmedRangeStart,
                    nonTrimmedRangeEnd);

                item.StoryRangeIndex = storyRangeIndex;

                list.Add(item);
            }
            else
            {
                // Other modes fix the word count instead: 1 for the first fragment of a word and
                // for each Word item, Word's own wdStatisticWords for paragraphs and sentences,
                // and no word count requested for punctuation or repeated fragments.
                WordRevisionCountStatistics stats;
                if (statsItemType == WordRevisionStatsItemType.Whitespaces
                    || statsItemType == WordRevisionStatsItemType.WhitespaceOnlyRevision)
                {
                    stats = new WordRevisionCountStatistics(0, nonTrimmedText.Length, 0);
                }
                else if (statsItemType == WordRevisionStatsItemType.Characters)
                {
                    if (IsCharRangeUniqueWord(nonTrimmedRange, revisionType, storyRangeIndex))
                    {
                        WordRevisionCountStatistics charStats = WordRevisionCountStatistics.GetStatistics(
                            nonTrimmedText,
                            WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);

                        stats = new WordRevisionCountStatistics(
                            1,
                            charStats.CharacterCount,
                            charStats.CharacterCountNoSpaces);
                    }
                    else
                    {
                        stats = WordRevisionCountStatistics.GetStatistics(
                            nonTrimmedText,
                            WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                    }
                }
                else if (statsItemType == WordRevisionStatsItemType.PunctuationWhitespaces
                    || statsItemType == WordRevisionStatsItemType.PunctuationOnlyRevision
                    || statsItemType == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
                {
                    stats = WordRevisionCountStatistics.GetStatistics(
                        nonTrimmedText,
                        WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
                }
                else if (statsItemType == WordRevisionStatsItemType.Word)
                {
                    WordRevisionCountStatistics charStats = WordRevisionCountStatistics.GetStatistics(
                        nonTrimmedText,
                        WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);

                    stats = new WordRevisionCountStatistics(
                        1,
                        charStats.CharacterCount,
                        charStats.CharacterCountNoSpaces);
                }
                else
                {
                    // ComputeStatistics runs on the untrimmed range, while the character counts
                    // come from its text with any cell terminator removed.
                    int wordCount = nonTrimmedRange.ComputeStatistics(WdStatistic.wdStatisticWords);

                    WordRevisionCountStatistics charStats = WordRevisionCountStatistics.GetStatistics(
                        nonTrimmedText,
                        WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);

                    stats = new WordRevisionCountStatistics(
                        wordCount,
                        charStats.CharacterCount,
                        charStats.CharacterCountNoSpaces);
                }

                var item = new WordRevisionStatsItem(
                    statsItemType,
                    nonTrimmedText,
                    revisionType,
                    stats,
                    nonTrimmedRangeStart,
                    nonTrimmedRangeEnd);

                item.StoryRangeIndex = storyRangeIndex;

                list.Add(item);
            }
        }

        /// <summary>
        /// Reports whether the fragment's word is seen for the first time. The key is the start of
        /// the first word Word finds in the fragment plus the story index, looked up in the
        /// deletion set or in the set shared by insertions and moves. The first call for a key adds
        /// it, so the same word gives false afterwards. A fragment in which Word finds no words
        /// also gives false.
        /// </summary>
        private bool IsCharRangeUniqueWord(Range charRange, CountableWordRevisionType revisionType, int storyRangeIndex)
        {
            Words words = null;
            Range wordRange = null;

            try
            {
                words = charRange.Words;

                if (words != null && words.Count > 0)
                {
                    // Index 1 is the first word, as Word collections start at 1.
                    wordRange = words[1];
                    HashSet<Tuple<int, int>> uniqueWords =
                        revisionType == CountableWordRevisionType.Deletion
                        ? _uniqueWordsInCharDeletions
                        : _uniqueWordsInCharInsertions;

                    Tuple<int, int> uniqueWordInfo = new Tuple<int, int>(wordRange.Start, storyRangeIndex);

                    if (!uniqueWords.Contains(uniqueWordInfo))
                    {
                        uniqueWords.Add(uniqueWordInfo);
                        return true;
                    }
                }
            }
            finally
            {
                if (wordRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordRange);
                }

                if (words != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(words);
                }
            }

            return false;
        }

        /// <summary>
        /// Recomputes statistics from an item's stored text alone, using the same type groups
        /// AddStatsRange uses in Plain mode. The difference is that every Characters item gets
        /// character counts only, with no uniqueness check.
        /// </summary>
        private WordRevisionCountStatistics RecalcStats(WordRevisionStatsItem statsItem)
        {
            if (statsItem == null)
            {
                throw new ArgumentNullException("statsItem");
            }

            WordRevisionCountStatistics stats;
            if (statsItem.Type == WordRevisionStatsItemType.Whitespaces
                || statsItem.Type == WordRevisionStatsItemType.WhitespaceOnlyRevision)
            {
                stats = new WordRevisionCountStatistics(0, statsItem.Text.Length, 0);
            }
            else if (statsItem.Type == WordRevisionStatsItemType.Characters
                || statsItem.Type == WordRevisionStatsItemType.PunctuationWhitespaces
                || statsItem.Type == WordRevisionStatsItemType.PunctuationOnlyRevision
                || statsItem.Type == WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision)
            {
                stats = WordRevisionCountStatistics.GetStatistics(
                    statsItem.Text,
                    WordRevisionCountStatisticsOptions.CharCount | WordRevisionCountStatisticsOptions.CharCountNoSpaces);
            }
            else
            {
                stats = WordRevisionCountStatistics.GetStatistics(statsItem.Text, WordRevisionCountStatisticsOptions.Default);
            }

            return stats;
        }

        /// <summary>
        /// Classifies a whole string. Null, empty or all white space gives Whitespace, and any
        /// character outside punctuation and whitespace gives Other at once. Otherwise the flags of
        /// the kinds present are returned. Example: dash plus space gives Punctuation | Whitespace,
        /// three dots give Punctuation, and a letter followed by a dot gives Other.
        /// </summary>
        private CharTypes GetTextSpecialCharTypes(string text)
        {
            if (String.IsNullOrWhiteSpace(text))
            {
                return CharTypes.Whitespace;
            }

            bool hasPunctuation = false;
            bool hasWhitespace = false;

            foreach (char ch in text)
            {
                CharTypes charType = GetCharType(ch);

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

            return CharTypes.Other;
        }

        /// <summary>
        /// Maps Unicode categories: the seven punctuation categories give Punctuation, and
        /// separators plus control and format characters give Whitespace. Everything else gives
        /// Other, including symbols such as plus or dollar signs.
        /// </summary>
        private CharTypes GetCharType(char c)
        {
            UnicodeCategory charCategory = Char.GetUnicodeCategory(c);
            switch (charCategory)
            {
                case UnicodeCategory.ConnectorPunctuation:
                case UnicodeCategory.DashPunctuation:
                case UnicodeCategory.OpenPunctuation:
                case UnicodeCategory.ClosePunctuation:
                case UnicodeCategory.InitialQuotePunctuation:
                case UnicodeCategory.FinalQuotePunctuation:
                case UnicodeCategory.OtherPunctuation:
                    {
                        return CharTypes.Punctuation;
                    }
                case UnicodeCategory.SpaceSeparator:
                case UnicodeCategory.LineSeparator:
                case UnicodeCategory.ParagraphSeparator:
                case UnicodeCategory.Control:
                case UnicodeCategory.Format:
                    {
                        return CharTypes.Whitespace;
                    }
            }

            return CharTypes.Other;
        }

        /// <summary>
        /// String counterpart of TrimRangeWhitespace: start moves right and end moves left over
        /// trimmable characters, and the part between them is returned. An empty string comes back
        /// when nothing is left or the input is null or empty. Example: a tab, a space, ab, a space
        /// and a carriage return give ab.
        /// </summary>
        private string TrimTextWhitespace(
            string text,
            TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }

            int end = text.Length - 1;
            int start = 0;

            while (start <= end && IsTrimmableCharacter(text[start], options))
            {
                start++;
            }

            // The backward scan runs only if a non-trimmable character remains, so all-trimmable
            // input skips it.
            if (start <= end)
            {
                while (end >= start && IsTrimmableCharacter(text[end], options))
                {
                    end--;
                }
            }

            if (start <= end)
            {
                return text.Substring(start, end - start + 1);
            }

            return String.Empty;
        }

        /// <summary>
        /// Returns a new range, a duplicate the caller must release, with trimmable characters
        /// removed from both ends, checked one Word character step at a time rather than from Text.
        /// The first loop walks back from the end and pulls End in over trimmable characters. The
        /// second walks forward from the start and pushes Start past them, never beyond the new
        /// End. Example: a range at [0,5) holding space, a, b, space and a carriage return gives
        /// [1,3), and an all-trimmable range ends up collapsed at its start.
        /// </summary>
        private Range TrimRangeWhitespace(
            Range range,
            TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            if (range == null)
            {
                throw new ArgumentNullException("range");
            }

            // None would make no character trimmable, so it is rejected as an argument error.
            if (options == TrimRangeOptions.None)
            {
                throw new ArgumentOutOfRangeException("options");
            }

            Range startRange = null;
            Range secondRange = null;

            startRange = range.Duplicate;

            int moveCount;

            try
            {
                secondRange = range.Duplicate;
                object oCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                secondRange.Collapse(ref oCollapseEnd);

                do
                {
                    object oCollapseStart = WdCollapseDirection.wdCollapseStart;
                    secondRange.Collapse(ref oCollapseStart);

                    object oUnitCharacter = WdUnits.wdCharacter;
                    object oUnitCount = -1;
                    moveCount = secondRange.MoveStart(ref oUnitCharacter, ref oUnitCount);

                    // MoveStart with -1 returns a negative count when it moved; zero means the
                    // document start was reached, which ends the loop.
                    if (moveCount < 0) // characters moved successfully
                    {
                        // Stepping before the original start means every character was trimmable,
                        // and End has already been pulled back to that start.
                        if (secondRange.Start < range.Start)
                        {
                            break;
                        }

                        if (!IsTrimmableCharacterRange(
                            secondRange,
                            options))
                        {
                            // The first non-trimmable character from the right fixes End at that
                            // character's end.
                            startRange.End = secondRange.End;
                            break;
                        }

                        // Each trimmable trailing character pulls End back to its start.
                        startRange.End = secondRange.Start;
                    }
                }
                while (moveCount < 0);
            }
            finally
            {
                if (secondRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(secondRange);
                    secondRange = null;
                }
            }

            // Skipped when the backward pass left nothing, so the result is returned collapsed at
            // the start.
            if (startRange.End > range.Start)
            {
                try
                {
                    secondRange = startRange.Duplicate;
                    object oCollapseStart = WdCollapseDirection.wdCollapseStart;
                    secondRange.Collapse(ref oCollapseStart);

                    do
                    {
                        object oCollapseEnd = WdCollapseDirection.wdCollapseEnd;
                        secondRange.Collapse(ref oCollapseEnd);

                        object oUnitCharacter = WdUnits.wdCharacter;
                        object oUnitCount = 1;
                        // MoveEnd by one extends the collapsed range over the next character; zero
                        // means the document end was reached.
                        moveCount = secondRange.MoveEnd(ref oUnitCharacter, ref oUnitCount);

                        if (moveCount > 0) // one character moved successfully
                        {
                            // Crossing the new End stops the forward pass, keeping Start at or
                            // before End.
                            if (secondRange.End > startRange.End)
                            {
                                break;
                            }

                            if (!IsTrimmableCharacterRange(
                                secondRange,
                                options))
                            {
                                break;
                            }

                            // Each trimmable leading character moves Start just past it.
                            startRange.Start = secondRange.End;
                        }
                    } while (moveCount > 0);
                }
                finally
                {
                    if (secondRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(secondRange);
                        secondRange = null;
                    }
                }
            }

            return startRange;
        }

        /// <summary>
        /// Decides trimming for the text of one Word character step. Empty text and the cell
        /// terminator count as trimmable, and any other text longer than one character does not. A
        /// single character goes to IsTrimmableCharacter.
        /// </summary>
        private bool IsTrimmableCharacterRange(
            Range range,
            TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            string text = range.Text;

            if (String.IsNullOrEmpty(text))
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
        /// Sorts characters into option groups: the four control characters in the first case
        /// follow TrimWordBreaks, 0x0B follows TrimLineBreak, tab follows TrimTab, and anything
        /// Char.IsWhiteSpace accepts follows TrimSpaces. The earlier cases return first, so a
        /// carriage return is governed by TrimWordBreaks even though it is also white space.
        /// </summary>
        private bool IsTrimmableCharacter(
            char ch,
            TrimRangeOptions options = TrimRangeOptions.TrimAll)
        {
            switch (ch)
            {
                case '\x0007':
                case '\x000C':
                case '\r':                    
                case '\x000E':
                    {
                        return (options & TrimRangeOptions.TrimWordBreaks)
                            == TrimRangeOptions.TrimWordBreaks;
                    }
                case '\x000B':
                    {
                        return (options & TrimRangeOptions.TrimLineBreak) ==
                            TrimRangeOptions.TrimLineBreak;
                    }
                case '\t':
                    {
                        return (options & TrimRangeOptions.TrimTab) ==
                            TrimRangeOptions.TrimTab;
                    }
                default:
                    {
                        return (options & TrimRangeOptions.TrimSpaces) ==
                            TrimRangeOptions.TrimSpaces && Char.IsWhiteSpace(ch);
                    }
            }
        }
    }
}
