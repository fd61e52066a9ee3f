/*
 * Collects formatting issues from Word story ranges by running a set of finder objects over one
 * range per Process call and merging their matches into one list. A profile decides which finders
 * are active, so ConfigureFromProfile must run and Document must be set before Validate accepts
 * the analyzer or Process will run. Each Process call wraps every match in a PfcMatchRecord. It
 * then sorts the batch with MatchComparer, marks colliding conflicting matches invalid in
 * FilterMatches, and appends the batch to FoundIssues, which grows across calls until
 * ClearMatches. Progress and cancellation settings are forwarded to every finder, and running
 * hidden-text, highlighted-text and optional-hyphen totals accumulate until ClearCounts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Progress;
using JaldeNia.Logging;

namespace MinoVel
{
    /// <summary>
    /// Wraps one finder match with a validity flag used by filtering, an order index used by
    /// sorting, and a lazily computed start and length taken from the match's Word range.
    /// </summary>
    internal class PfcMatchRecord
    {
        private int _length;
        private IPfcMatch _match;
        private int _index;
        /// <summary>
        /// -1 means "not yet computed": RecacheStartLength only does work while _start is negative,
        /// and assigning Match puts the sentinel back.
        /// </summary>
        private int _start = -1;


        public PfcMatchRecord()
        {
        }


        public IPfcMatch Match
        {
            get { return _match; }
            // Resetting _start here keeps Start and Length from reporting the previous match's
            // position after the match is swapped; the next read recomputes from the new match.
            set
            {
                _match = value;
                _start = -1;
            }
        }

        /// <summary>
        /// Process sets this true for every record it creates, and FilterMatches only ever flips it
        /// to false for matches that collide with an earlier conflicting match.
        /// </summary>
        public bool IsValid { get; set; }


        // Getter only.  May be costly to fetch if it had to be recached
        public int Start
        {
            get
            {
                // If Match or its WorkingRange is null nothing is computed, so this returns -1.
                RecacheStartLength();
                return _start;
            }
        }


        // Getter only.  May be costly to fetch if it had to be recached
        public int Length
        {
            get
            {
                // Shares the recache with Start; with no match it keeps the field default of 0, or
                // the last computed value.
                RecacheStartLength();
                return _length;
            }
        }


        /// <summary>
        /// MatchComparer compares this before position. Process leaves it 0 for space, symbol, tab,
        /// hidden, highlighted and optional-hyphen matches and numbers table-row,
        /// variable-paragraph and footnote matches from 1, so all index-0 matches sort ahead of
        /// every numbered one.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }


        // This is used when we lose track of _start and _length
        // due to the match being replaced.
        private void RecacheStartLength()
        {
            // A record whose match has no working range yet keeps retrying on every read until one
            // is available.
            if (_start < 0 && _match != null && _match.WorkingRange != null)
            {
                JaldeNia.RangeOffsets sortingRangeOffsets = _match.SortingRangeOffsets;

                // Start is the Word range start plus the start offset, and Length runs to the
                // range end plus the end offset. For example, a working range of 100 to 105 with
                // offsets -1 and +2 gives start 99 and length 105 + 2 - 99 = 8. A computed start
                // below zero leaves the sentinel in place, so the next read repeats the COM calls.
                _start = (int)_match.WorkingRange.Start + sortingRangeOffsets.StartOffset;
                _length = (int)_match.WorkingRange.End + sortingRangeOffsets.EndOffset - _start;
            }
        }
    }


    /// <summary>
    /// Event data carrying a single count of affected items, fixed at construction because the
    /// setter is private.
    /// </summary>
    internal class PfcResultsListCtlAffectedItemEventArgs : System.EventArgs
    {
        public PfcResultsListCtlAffectedItemEventArgs(int count)
        {
            this.AffectedItemCount = count;
        }

        public int AffectedItemCount { get; private set; }
    }


    /// <summary>
    /// Shared base for story-range analyzers: holds the Word application and version and an
    /// optional progress object, and offers helpers that collect TOC/TOA field result bounds and
    /// test ranges against them.
    /// </summary>
    internal abstract class PfcStoryRangeAnalyzerBase : JaldeNia.Office.Word.WordRangeProcessorBase
    {
        protected JaldeNia.Progress.MultiStepProgress _progressObject = null;


        /// <summary>
        /// Private so derived classes cannot chain to a parameterless constructor; every analyzer
        /// must supply an application object and a version.
        /// </summary>
        private PfcStoryRangeAnalyzerBase() { }

        public PfcStoryRangeAnalyzerBase(Word.Application appObject, int appVersion)
        {
            if (appObject == null)
                throw new ArgumentNullException("appObject");
            // Versions below the Word 2003 constant are rejected; there is no upper limit.
            if (appVersion < JaldeNia.Office.Word.WordConstants.Word2003)
                throw new ArgumentOutOfRangeException("appVersion");

            this.AppObject  = appObject;
            this.AppVersion = appVersion; // no support for "automatic" values
        }


        /// <summary>
        /// Derived classes read their settings from the profile here; in PfcStoryRangeAnalyzer this
        /// is the only place finders get switched on.
        /// </summary>
        public abstract void ConfigureFromProfile( PfcProfile profile );


        /// <summary>
        /// Set once in the constructor; the private setter keeps it fixed afterwards.
        /// </summary>
        public virtual Word.Application AppObject { get; private set; }


        public virtual int AppVersion { get; private set; }


        /// <summary>
        /// Virtual so a derived class can pass the same progress object on to its helpers; the base
        /// setter only stores it.
        /// </summary>
        public virtual JaldeNia.Progress.MultiStepProgress ProgressObject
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


        /// <summary>
        /// Progress reporting is optional, so callers check this before using _progressObject.
        /// </summary>
        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }


        // Keep in mind that ranges with no bounds could return true.
        // The best way to use this is to ensure that the bounds range also has at
        // least one bounds record.
        protected bool IsRangeInBounds( Word.Range range,
                                        JaldeNia.DataStructures.RangeTree.RangeTree<int, TextBounds> boundsRangeTree )
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (boundsRangeTree == null)
                throw new ArgumentNullException("boundsRangeTree");

            // An empty tree gives false without querying; otherwise the range's Start and End are
            // passed as one bounds pair to the tree's exclusive query.
            if (boundsRangeTree.Count == 0)
                return false;

            return boundsRangeTree.HasQueryExclusiveResults( new JaldeNia.DataStructures.RangeTree.RangeBounds<int>( range.Start, range.End ) );
        }


        /// <summary>
        /// Builds a range tree of the result spans of the TOC and TOA fields inside the range, so
        /// other code can ask whether a position falls inside generated table-of-contents or
        /// table-of-authorities text.
        /// </summary>
        protected JaldeNia.DataStructures.RangeTree.RangeTree<int, TextBounds> GetTocToaBounds( Word.Range range )
        {
            if (range == null)
                throw new ArgumentNullException("range");

            JaldeNia.DataStructures.RangeTree.RangeTree<int, TextBounds> results = new JaldeNia.DataStructures.RangeTree.RangeTree<int, TextBounds>( new TextBoundsComparer() );

            // Declared outside the try so the finally block can release whatever was obtained
            // before a failure.
            Word.Fields fields = null;
            Word.Field field = null;
            try
            {
                fields = range.Fields;

                // Count is read once; Word collections are 1-based, hence the loop from 1 to
                // fieldCount inclusive.
                int fieldCount = fields.Count;
                if (fieldCount > 0)
                {
                    for (int fieldIndex = 1; fieldIndex <= fieldCount; ++fieldIndex)
                    {
                        field = fields[fieldIndex];
                        if (field.Type == Word.WdFieldType.wdFieldTOC
                            || field.Type == Word.WdFieldType.wdFieldTOA)
                        {
                            // The stored bounds are the field's result span as reported by
                            // WordFieldBoundInfo, not the span of the field code.
                            JaldeNia.Office.Word.WordFieldBoundInfo fieldBoundInfo = new JaldeNia.Office.Word.WordFieldBoundInfo( field );
                            results.Add( new TextBounds( fieldBoundInfo.ResultStart, fieldBoundInfo.ResultEnd ) );
                        }
                        // Each field is released as soon as it is inspected and the variable
                        // cleared, so the finally block only releases a field left behind when an
                        // exception interrupts the loop.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject( field );
                        field = null;
                    }
                }
            }
            finally
            {
                if (field != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( field );
                if (fields != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( fields );
            }

            // Called once after all additions and before the tree is returned for queries; a range
            // with no TOC or TOA fields yields an empty, rebuilt tree.
            results.Rebuild();
            return results;
        }
    }


    /// <summary>
    /// Runs the configured finders over one story range per Process call and keeps the combined,
    /// sorted and filtered matches across calls.
    /// </summary>
    internal sealed class PfcStoryRangeAnalyzer : PfcStoryRangeAnalyzerBase
    {
        /// <summary>
        /// Accumulates records from every Process call; ClearMatches replaces the list instead of
        /// clearing it.
        /// </summary>
        private List<PfcMatchRecord> _foundIssues;
        private PfcExcessiveSpaceFinder _spaceFinder;
        private PfcSymbolFinder _symbolFinder;
        private PfcTabFinder _tabFinder;
        private PfcTableRowFinder _tableRowFinder;
        private PfcHiddenTextFinder _hiddenTextFinder;
        private PfcHighlightedTextFinder _highlightedTextFinder;
        private PfcOptionalHyphenFinder _optionalHyphenFinder;
        private PfcVarParaProcessor _varParaFinder;
        private PfcFootnoteShifter _footnoteShiftBeforePunctProcessor;
        private PfcFootnoteShifter _footnoteShiftAfterPunctProcessor;
        /// <summary>
        /// Copies of each finder's IsActivated flag taken in ConfigureFromProfile; Process and
        /// Validate read these rather than asking the finders.
        /// </summary>
        private bool _useSymbolFinder;
        private bool _useVarParaFinder;
        private bool _useSpaceFinder;
        private bool _useTabFinder;
        private bool _useTableRowFinder;
        private bool _useHiddenTextFinder;
        private bool _useHighlightedTextFinder;
        private bool _useOptionalHyphenFinder;
        private bool _useFootnoteShiftBeforePunctProcessor;
        private bool _useFootnoteShiftAfterPunctProcessor;
        /// <summary>
        /// Caps handed to the three range-collecting finders in CreateFinderObjects.
        /// </summary>
        private const int DefaultHiddenTextRangeLimit = 200;
        private const int DefaultHighlightedTextRangeLimit = 200;
        private const int DefaultOptionalHyphenRangeLimit = 200;
        private MatchComparer _comparer;
        /// <summary>
        /// Running totals summed from the hidden-text, highlighted-text and optional-hyphen finders
        /// after each search; only ClearCounts or the setters reset them.
        /// </summary>
        private int _hiddenTextCount;
        private int _highlightedTextCount;
        private int _optionalHyphenCount;
        /// <summary>
        /// Incremented at the start of every Process call, including calls that return early, and
        /// passed to each finder's Search as the story number.
        /// </summary>
        private int _storyIndex;
        /// <summary>
        /// Counts only Process calls that finished without cancellation.
        /// </summary>
        private int _processedCount;


        /// <summary>
        /// The base constructor validates the arguments first; every finder is then created with
        /// its use flag off until a profile is applied.
        /// </summary>
        public PfcStoryRangeAnalyzer( Word.Application appObject, int appVersion )
            : base( appObject, appVersion )
        {
            _foundIssues = new List<PfcMatchRecord>();
            _comparer = new MatchComparer();
            this.CreateFinderObjects( appObject, appVersion );
        }


        /// <summary>
        /// Must be set before Process, which throws without it; the variable-paragraph finder also
        /// receives it in its Search call.
        /// </summary>
        public Word.Document Document { get; set; }


        /// <summary>
        /// Every finder is configured whether active or not, so any of them can be switched on
        /// later without reconfiguring.
        /// </summary>
        public override void ConfigureFromProfile( PfcProfile profile )
        {
            if (profile == null)
                throw new ArgumentNullException( "profile" );

            _spaceFinder.ConfigureFromProfile( profile );
            _symbolFinder.ConfigureFromProfile( profile );
            _varParaFinder.ConfigureFromProfile( profile );
            _tabFinder.ConfigureFromProfile( profile );
            _hiddenTextFinder.ConfigureFromProfile( profile );
            _highlightedTextFinder.ConfigureFromProfile( profile );
            _optionalHyphenFinder.ConfigureFromProfile( profile );
            _tableRowFinder.ConfigureFromProfile( profile );
            _footnoteShiftBeforePunctProcessor.ConfigureFromProfile( profile );
            _footnoteShiftAfterPunctProcessor.ConfigureFromProfile( profile );

            // These are separate member variables since it is possible
            // they need to be toggled on and off during processing
            // reusing the Finder object rather than recontructing it.
            _useSpaceFinder = _spaceFinder.IsActivated;
            _useSymbolFinder = _symbolFinder.IsActivated;
            _useVarParaFinder = _varParaFinder.IsActivated;
            _useTabFinder = _tabFinder.IsActivated;
            _useHiddenTextFinder = _hiddenTextFinder.IsActivated;
            _useHighlightedTextFinder = _highlightedTextFinder.IsActivated;
            _useOptionalHyphenFinder = _optionalHyphenFinder.IsActivated;
            _useTableRowFinder = _tableRowFinder.IsActivated;
            _useFootnoteShiftBeforePunctProcessor = _footnoteShiftBeforePunctProcessor.IsActivated;
            _useFootnoteShiftAfterPunctProcessor = _footnoteShiftAfterPunctProcessor.IsActivated;
        }


        public int HiddenTextCount
        {
            get { return _hiddenTextCount; }
            set
            {
                // Negative totals are rejected; ClearCounts resets to zero by writing the fields
                // directly.
                if (value < 0)
                    throw new ArgumentOutOfRangeException( "value" );
                _hiddenTextCount = value;
            }
        }


        public int HighlightedTextCount
        {
            get { return _highlightedTextCount; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException( "value" );
                _highlightedTextCount = value;
            }
        }


        public int OptionalHyphenCount
        {
            get { return _optionalHyphenCount; }
            set
            {
                if (value < 0)
                    throw new ArgumentOutOfRangeException( "value" );
                _optionalHyphenCount = value;
            }
        }


        public List<PfcMatchRecord> FoundIssues
        {
            get
            {
                // Ensure success, also helpful if this is called after ReleaseFoundIssues()
                if (_foundIssues == null)
                    _foundIssues = new List<PfcMatchRecord>();

                return _foundIssues;
            }
        }


        /// <summary>
        /// Resets the running totals without touching FoundIssues; ClearMatches is the separate
        /// reset for matches.
        /// </summary>
        public void ClearCounts()
        {
            _hiddenTextCount = 0;
            _highlightedTextCount = 0;
            _optionalHyphenCount = 0;
        }


        /// <summary>
        /// With releaseComObjects true, each stored match releases its COM objects first. Either
        /// way a new list is assigned, so a list obtained earlier from FoundIssues keeps its
        /// records, though they may then hold released objects.
        /// </summary>
        public void ClearMatches( bool releaseComObjects = false )
        {
            if (releaseComObjects && 
                _foundIssues != null
                && _foundIssues.Count > 0)
            {
                foreach (PfcMatchRecord foundItem in _foundIssues)
                {
                    if (foundItem.Match != null)
                        foundItem.Match.ReleaseComObjects();
                }
            }

            _foundIssues = new List<PfcMatchRecord>();
        }

        /// <summary>
        /// Stores the object and hands the same instance to all ten finders so their progress goes
        /// to one place; setting null detaches them all.
        /// </summary>
        public override MultiStepProgress ProgressObject
        {
            get
            {
                return _progressObject;
            }
            set
            {
                _progressObject = value;
                _spaceFinder.ProgressObject = _progressObject;
                _symbolFinder.ProgressObject = _progressObject;
                _varParaFinder.ProgressObject = _progressObject;
                _tabFinder.ProgressObject = _progressObject;
                _hiddenTextFinder.ProgressObject = _progressObject;
                _highlightedTextFinder.ProgressObject = _progressObject;
                _optionalHyphenFinder.ProgressObject = _progressObject;
                _tableRowFinder.ProgressObject = _progressObject;
                _footnoteShiftBeforePunctProcessor.ProgressObject = _progressObject;
                _footnoteShiftAfterPunctProcessor.ProgressObject = _progressObject;
            }
        }


        /// <summary>
        /// Same forwarding for cancellation: the base processor and every finder share one token,
        /// and the IsCancelled check in Process reads the base side.
        /// </summary>
        public override System.Threading.CancellationToken CancellationToken
        {
            get
            {
                return base.CancellationToken;
            }
            set
            {
                base.CancellationToken = value;
                _spaceFinder.CancellationToken = value;
                _symbolFinder.CancellationToken = value;
                _varParaFinder.CancellationToken = value;
                _tabFinder.CancellationToken = value;
                _hiddenTextFinder.CancellationToken = value;
                _highlightedTextFinder.CancellationToken = value;
                _optionalHyphenFinder.CancellationToken = value;
                _tableRowFinder.CancellationToken = value;
                _footnoteShiftBeforePunctProcessor.CancellationToken = value;
                _footnoteShiftAfterPunctProcessor.CancellationToken = value;
            }
        }


        /// <summary>
        /// Ensures object will process succesfully.
        /// </summary>
        /// <returns>True if ok to call Process, else false.</returns>
        public override bool Validate()
        {
            // Process would throw without a Document, so validation fails early instead.
            if (this.Document == null)
                return false;

            // Returns false when no finder is active, which stays the case until
            // ConfigureFromProfile turns at least one on.
            if (!(this._useSymbolFinder
                || this._useVarParaFinder
                || this._useSpaceFinder
                || this._useTabFinder
                || this._useHiddenTextFinder
                || this._useHighlightedTextFinder
                || this._useOptionalHyphenFinder
                || this._useTableRowFinder
                || this._useFootnoteShiftBeforePunctProcessor
                || this._useFootnoteShiftAfterPunctProcessor))
                return false;

            return true;
        }


        /// <summary>
        /// Read-only views of the use flags; they change only through ConfigureFromProfile.
        /// </summary>
        public bool UseSpaceFinder
        {
            get { return _useSpaceFinder; }
        }


        public bool UseSymbolFinder
        {
            get { return _useSymbolFinder; }
        }


        public bool UseTabFinder
        {
            get { return _useTabFinder; }
        }


        public bool UseHiddenTextFinder
        {
            get { return _useHiddenTextFinder; }
        }


        public bool UseHighlightedTextFinder
        {
            get { return _useHighlightedTextFinder; }
        }


        public bool UseOptionalHyphenFinder
        {
            get { return _useOptionalHyphenFinder; }
        }


        public bool UseTableRowFinder
        {
            get { return _useTableRowFinder; }
        }


        public bool UseVarParaFinder
        {
            get { return _useVarParaFinder; }
        }


        public bool UseFootnoteShiftBeforePunctFinder
        {
            get { return _useFootnoteShiftBeforePunctProcessor; }
        }


        public bool UseFootnoteShiftAfterPunctFinder
        {
            get { return _useFootnoteShiftAfterPunctProcessor; }
        }


        public int ProcessedCount
        {
            get { return _processedCount; }
        }


        /// <summary>
        /// Runs each active finder over the range in a fixed order and wraps its matches in
        /// records. It then sorts and filters this call's batch and appends it to FoundIssues.
        /// Returns false for a null range or after cancellation, true otherwise; filtering never
        /// compares against matches stored by earlier calls.
        /// </summary>
        public override bool Process( Word.Range range, JaldeNia.Office.Word.WordDocumentSelection selection )
        {
            ++_storyIndex; // do this first since we return during processing

            if (this.Document == null)
                throw new InvalidOperationException( "Document not specified" );

            // A null range returns false without running any finder, after the story index has
            // already advanced.
            if (range == null)
                return false;

            // This call's matches are gathered separately so that sorting and filtering see only
            // this story's batch.
            List<PfcMatchRecord> currentFoundIssues = new List<PfcMatchRecord>();

            if (this._useSpaceFinder)
            {
                List<IPfcMatch> found = _spaceFinder.Search( range, selection, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    foreach (IPfcMatch match in found)
                    {
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true // must do this here on all matches for filtering to work properly
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useSymbolFinder)
            {
                List<IPfcMatch> found = _symbolFinder.Search( range, selection, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    foreach (IPfcMatch match in found)
                    {
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useTabFinder)
            {
                List<IPfcMatch> found = _tabFinder.Search( range, selection, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    foreach (IPfcMatch match in found)
                    {
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useHiddenTextFinder)
            {
                // These three finders report through properties, and the value returned by Search
                // is ignored here.
                _hiddenTextFinder.Search( range, selection, _storyIndex );

                // Added on every call, so the totals span all stories processed since the last
                // ClearCounts.
                this._hiddenTextCount += _hiddenTextFinder.HiddenTextRangeCount;

                if (_hiddenTextFinder.HiddenTextRanges != null
                    && _hiddenTextFinder.HiddenTextRanges.Count > 0)
                {
                    foreach (IPfcMatch match in _hiddenTextFinder.HiddenTextRanges)
                    {
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useHighlightedTextFinder)
            {
                _highlightedTextFinder.Search( range, selection, _storyIndex );

                this._highlightedTextCount += _highlightedTextFinder.HighlightedTextRangeCount;

                if (_highlightedTextFinder.HighlightedTextRanges != null
                    && _highlightedTextFinder.HighlightedTextRanges.Count > 0)
                {
                    foreach (IPfcMatch match in _highlightedTextFinder.HighlightedTextRanges)
                    {
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useOptionalHyphenFinder)
            {
                _optionalHyphenFinder.Search( range, selection, _storyIndex );

                this._optionalHyphenCount += _optionalHyphenFinder.OptionalHyphenRangeCount;

                if (_optionalHyphenFinder.OptionalHyphenRanges != null
                    && _optionalHyphenFinder.OptionalHyphenRanges.Count > 0)
                {
                    foreach (IPfcMatch match in _optionalHyphenFinder.OptionalHyphenRanges)
                    {
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useTableRowFinder)
            {
                List<IPfcMatch> found = _tableRowFinder.Search( range, selection, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    // The index restarts at 1 in each numbered finder, so the first table-row,
                    // first variable-paragraph and first footnote match all share index 1 and are
                    // then ordered by position.
                    int index = 0;
                    foreach (IPfcMatch match in found)
                    {
                        ++index;
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true,
                            Index = index
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            if (this._useVarParaFinder)
            {
                List<IPfcMatch> found = _varParaFinder.Search( range, selection, this.Document, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    int tableRowIndex = 0; // borrow this to set highlight order
                    foreach (IPfcMatch match in found)
                    {
                        ++tableRowIndex;
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true,
                            Index = tableRowIndex
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            // Only one footnote shifter contributes per call: the after-punctuation one runs only
            // when the before-punctuation one is off, even if both flags are set.
            if (this._useFootnoteShiftBeforePunctProcessor)
            {
                List<IPfcMatch> found = _footnoteShiftBeforePunctProcessor.Search( range, selection, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    int index = 0;
                    foreach (IPfcMatch match in found)
                    {
                        ++index;
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true,
                            Index = index
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }
            else if (this._useFootnoteShiftAfterPunctProcessor)
            {
                List<IPfcMatch> found = _footnoteShiftAfterPunctProcessor.Search( range, selection, _storyIndex );
                if (found != null
                    && found.Count > 0)
                {
                    int index = 0;
                    foreach (IPfcMatch match in found)
                    {
                        ++index;
                        PfcMatchRecord matchRecord = new PfcMatchRecord()
                        {
                            Match = match,
                            IsValid = true,
                            Index = index
                        };
                        currentFoundIssues.Add( matchRecord );
                    }
                }
            }

            // Consolidate these new foundIssues into the class member so we have
            // an accumulation of found issues which later will be filtered and sorted.
            if (currentFoundIssues.Count > 1)
            {
                // Sort by index and position to have a more direct model for filtering
                // The sort includes a way to post-sort inserts when they share a start point
                // which is required by the filtering.
                currentFoundIssues.Sort( _comparer );

                // Filter the current set to remove known invalid matches
                FilterMatches( currentFoundIssues );
            }

            // Sorting and filtering run only for batches of two or more, so a single match is
            // stored as is. This loop reads each record's WorkingRange and ContextRange before the
            // batch is stored.
            foreach (PfcMatchRecord currentFoundIssue in currentFoundIssues)
            {
                // Ensure that comobject's start/end caches are fetched
                Word.Range DebugWordWorkingRange = currentFoundIssue.Match.WorkingRange;
                Word.Range DebugWordcontextRange = currentFoundIssue.Match.ContextRange;
            }

            // Filtering only flags records, so invalid ones are stored here with IsValid false and
            // consumers must check the flag.
            this._foundIssues.AddRange( currentFoundIssues );

            // Cancellation is checked only after every finder has run and the batch has been
            // stored, so a cancelled call still contributes matches but is not counted in
            // ProcessedCount.
            if (this.IsCancelled)
                return false;

            ++this._processedCount;

            return true;
        }


        /// <summary>
        /// Repeats the base constructor's argument checks, then builds one instance of every finder
        /// against the same application and version.
        /// </summary>
        private void CreateFinderObjects( Word.Application appObject, int appVersion )
        {
            if (appObject == null)
                throw new ArgumentNullException( "appObject" );
            if (appVersion < JaldeNia.Office.Word.WordConstants.Word2003)
                throw new ArgumentOutOfRangeException( "appVersion" );

            _spaceFinder = new PfcExcessiveSpaceFinder( appObject, appVersion );
            _symbolFinder = new PfcSymbolFinder( appObject, appVersion );
            _tabFinder = new PfcTabFinder( appObject, appVersion );
            _varParaFinder = new PfcVarParaProcessor( appObject, appVersion );
            _hiddenTextFinder = new PfcHiddenTextFinder( appObject, appVersion )
            {
                AccumulateResults = false, // we are capturing into our match list below
                HiddenTextRangeLimit = DefaultHiddenTextRangeLimit
            };
            _highlightedTextFinder = new PfcHighlightedTextFinder( appObject, appVersion )
            {
                AccumulateResults = false, // we are capturing into our match list below
                HighlightedTextRangeLimit = DefaultHighlightedTextRangeLimit

            };
            _optionalHyphenFinder = new PfcOptionalHyphenFinder( appObject, appVersion )
            {
                AccumulateResults = false, // we are capturing into our match list below
                OptionalHyphenRangeLimit = DefaultOptionalHyphenRangeLimit
            };
            _tableRowFinder = new PfcTableRowFinder( appObject, appVersion );
            // The two footnote shifters are the same class, built with opposite directions.
            _footnoteShiftBeforePunctProcessor = new PfcFootnoteShifter( PfcFootnoteShiftDirection.BeforePrecedingPunctuation, appObject, appVersion );
            _footnoteShiftAfterPunctProcessor = new PfcFootnoteShifter( PfcFootnoteShiftDirection.AfterFollowingPunctuation, appObject, appVersion );

            // Assume no items are selected, even after Configure() is called
            _useSpaceFinder = false;
            _useSymbolFinder = false;
            _useVarParaFinder = false;
            _useTabFinder = false;
            _useHiddenTextFinder = false;
            _useHighlightedTextFinder = false;
            _useOptionalHyphenFinder = false;
            _useTableRowFinder = false;
            _useFootnoteShiftBeforePunctProcessor = false;
            _useFootnoteShiftAfterPunctProcessor = false;
        }


        // The sort in Process() ensures these will be in area start order, so only the
        // matches following the current one need to be looked at.

        // Note that only matches which also return IsConflictingMatch == true are considered
        // for deleting other nearby matches.

        private void FilterMatches(List<PfcMatchRecord> matches)
        {
            // Fewer than two matches leave nothing to compare.
            if (matches == null || matches.Count <= 1)
                return;

            // j starts at the second-to-last entry and runs backwards. A match is only invalidated
            // by one before it, so each fj invalidates its followers before any earlier match can
            // mark fj itself invalid, and fj's own IsValid is not checked.
            for (int j = matches.Count - 2; j >= 0; --j)
            {
                PfcMatchRecord fj = matches[j];
                {
                    if (IsConflictingMatch( fj ))
                    {
                        // Scans right from fj and stops at the first match that neither shares
                        // fj's start, starts inside fj, nor is a zero-length insert right at fj's
                        // end. For example, with fj at 10 and length 5, a match at 12 is
                        // invalidated, a zero-length match at 15 is invalidated when fj inserts
                        // after, and a 3-character match at 15 ends the scan.
                        for (int k = j + 1; k < matches.Count; ++k)
                        {
                            if (fj.Start == matches[k].Start)
                            {
                                // Non-conflicting check types are never invalidated here, just as
                                // they never cause invalidation.
                                if (matches[k].IsValid
                                    && IsConflictingMatch( matches[k] ))
                                {
                                    matches[k].IsValid = false;
                                }
                            }
                            // Does this match start that falls inside of fj match area?
                            else if (matches[k].Start < (fj.Start + fj.Length))
                            {
                                if (matches[k].IsValid
                                    && IsConflictingMatch( matches[k] ))
                                {
                                    matches[k].IsValid = false;
                                }
                            }
                            // Immediately follows a match that we are highlighting.
                            else if (matches[k].Start == (fj.Start + fj.Length)
                                    && matches[k].Length == 0
                                    && fj.Length > 0 && fj.Match.ModificationSide == MatchModificationSide.InsertAfter)
                            {
                                // Applies only when fj covers at least one character and inserts
                                // after it, so a zero-length match placed exactly where fj inserts
                                // is dropped.
                                if (matches[k].IsValid
                                    && IsConflictingMatch( matches[k] ))
                                {
                                    matches[k].IsValid = false;
                                }
                            }
                            else // no need to continue
                            {
                                break;
                            }
                        } // inner for
                    }
                }
            } // outer for
        }


        /// <summary>
        /// Five check types return false (hidden text, highlighted text, paragraph format
        /// variations, false TOCs and row heights), so they coexist with any overlapping match;
        /// every other type takes part in overlap filtering.
        /// </summary>
        private bool IsConflictingMatch( PfcMatchRecord matchRecord )
        {
            switch (matchRecord.Match.CheckType)
            {
                case PfcCheckType.HiddenText:
                case PfcCheckType.HighlightedText:
                case PfcCheckType.ParagraphFormatVariations:
                case PfcCheckType.FalseTocs:
                case PfcCheckType.RowHeights:
                    return false;
                default:
                    return true;
            }
        }


        /// <summary>
        /// Orders records by Index, then start position, then insert placement, then check-type
        /// rank, then longest first. Reading Start and Length may call into Word to recompute
        /// positions during sorting.
        /// </summary>
        private class MatchComparer : IComparer<PfcMatchRecord>
        {
            public int Compare( PfcMatchRecord x, PfcMatchRecord y )
            {
                // Index first
                int storyIndexCompare = x.Index.CompareTo( y.Index );
                if (storyIndexCompare != 0)
                    return storyIndexCompare;

                // Match range start by increasing position
                int startCompare = x.Start.CompareTo( y.Start );
                if (startCompare != 0)
                    return startCompare;

                // The rest of this only occurs if the start positions match.

                // Deal with insert actions following characters where there is at least one end of a range
                // sharing its end position with a match start.  Put the insert after that character first.

                if (x.Length == 0)
                {
                    // When one record is empty and the other has length and inserts before its
                    // text, the empty record goes after it. For example, x of length 0 at 20
                    // against y of length 4 at 20 inserting before returns 1, placing y first. Two
                    // empty records, or a non-empty record inserting after, fall through to the
                    // rank comparison.
                    if (y.Length > 0
                        && y.Match.ModificationSide == MatchModificationSide.InsertBefore)
                    {
                        // We know we have an insert ''Before' action
                        return 1; // incorporate after
                    }
                }
                else if (y.Length == 0
                         && x.Length > 0
                         && x.Match.ModificationSide == MatchModificationSide.InsertBefore)
                {
                    // We know we have an insert ''Before' action
                    return -1; // incorporate before
                }

                // Finder specific specificity
                int checkTypeSpecificityCompare = GetCheckSpecificityIndex( x.Match.CheckType ).CompareTo( GetCheckSpecificityIndex( y.Match.CheckType ) );
                // Equal ranks fall to length, longest first, so a wider match precedes a narrower
                // one at the same start and FilterMatches can then invalidate the narrower one
                // through the same-start branch.
                if (checkTypeSpecificityCompare != 0)
                    return checkTypeSpecificityCompare;

                // Longest length first
                return y.Length.CompareTo( x.Length );
            }


            /// <summary>
            /// Tab characters rank 1; every other type ranks at its enum value plus 500, which
            /// keeps it after tabs for any enum value above -499 while keeping enum order among the
            /// rest.
            /// </summary>
            private int GetCheckSpecificityIndex( PfcCheckType checkType )
            {
                if (checkType == PfcCheckType.TabCharacters)
                    return 1;

                return (int)checkType + 500;
            }
        }


        /// <summary>
        /// The Conditional attribute removes calls to this method unless the TIMING symbol is
        /// defined; the body still compiles.
        /// </summary>
        [Conditional("TIMING")]
        private void DebugStoryInformation( Word.Range storyRange )
        {
            int paragraphCount = JaldeNia.Office.Word.WordHelpers.GetParagraphCount( storyRange );

            // Uses the table-row finder's RowScope to decide which tables' cells are counted.
            int cellCount = DebugRangeGetCellCount( storyRange, _tableRowFinder.RowScope );
        }


        [Conditional("TIMING")]
        private void DebugStartStory( Word.Range storyRange )
        {
        }


        [Conditional("TIMING")]
        private void DebugEndStory()
        {
        }


        [Conditional("TIMING")]
        private void DebugStartStep( System.Diagnostics.Stopwatch stopWatch, string stepName )
        {
            // Reset then Start, so each step's elapsed time begins at zero even when one stopwatch
            // is reused across steps.
            stopWatch.Reset();
            stopWatch.Start();
        }


        [Conditional("TIMING")]
        private void DebugEndStep( System.Diagnostics.Stopwatch stopWatch, string stepName )
        {
            stopWatch.Stop();
        }


        /// <summary>
        /// Sums cells over every top-level table in the range, with nested tables handled by
        /// DebugTableGetCellCount. A missing or empty Tables collection gives 0, and the finally
        /// block still releases it.
        /// </summary>
        private int DebugRangeGetCellCount( Word.Range storyRange, PfcDefaultRowHeightScope rowHeightScope )
        {
            int cellCount = 0;

            Word.Tables tables = null;
            Word.Table table = null;
            try
            {
                tables = storyRange.Tables;
                if (tables == null)
                    return 0;

                int tableCount = tables.Count;
                if (tableCount == 0)
                    return 0;

                for (int tableIndex = 1; tableIndex <= tableCount; ++tableIndex)
                {
                    // Each table is released right after counting and the variable cleared, so the
                    // finally block only releases a table left behind by an exception.
                    table = tables[tableIndex];
                    if (table != null)
                    {
                        cellCount += DebugTableGetCellCount( table, rowHeightScope );
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject( table );
                        table = null;
                    }
                }
            }
            finally
            {
                if (table != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( table );
                if (tables != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( tables );
            }

            return cellCount;
        }


        /// <summary>
        /// Returns the height rule reported by the table's Rows collection, releasing that
        /// collection even if reading the rule throws.
        /// </summary>
        private Word.WdRowHeightRule DebugGetTableRowHeightRule( Word.Table table )
        {
            if (table == null)
                throw new ArgumentNullException( "table" );

            Word.Rows rows = null;
            try
            {
                rows = table.Rows;
                return rows.HeightRule;
            }
            finally
            {
                if (rows != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( rows );
            }
        }


        /// <summary>
        /// Counts the cells of a table whose rows have a fixed height, or an at-least height when
        /// the scope is FixedAndMinHeight, then adds its nested tables recursively.
        /// </summary>
        private int DebugTableGetCellCount( Word.Table table, PfcDefaultRowHeightScope rowHeightScope )
        {
            if (table == null)
                throw new ArgumentNullException( "table" );

            Word.WdRowHeightRule rowHeightRule = DebugGetTableRowHeightRule( table );
            // Returning here also skips the table's nested tables, so a fixed-height table nested
            // inside an auto-height one is not counted.
            if (rowHeightRule == Word.WdRowHeightRule.wdRowHeightAuto)
                return 0;

            // Under any scope other than FixedAndMinHeight, at-least rows are excluded too; for
            // example, an at-least table under a fixed-only scope returns 0.
            if (rowHeightScope != PfcDefaultRowHeightScope.FixedAndMinHeight
                && rowHeightRule == Word.WdRowHeightRule.wdRowHeightAtLeast)
                return 0;

            int cellCount = 0;

            Word.Cells cells = null;
            Word.Range tableRange = null;
            try
            {
                tableRange = table.Range;
                cells = tableRange.Cells;
                if (cells != null)
                    cellCount += cells.Count;
            }
            finally
            {
                if (cells != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( cells );
                if (tableRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( tableRange );
            }

            Word.Tables nestedTables = null;
            Word.Table nestedTable = null;
            try
            {
                // Nested tables are counted by recursion with the same scope, and each one is
                // released before moving on.
                nestedTables = table.Tables;
                if (nestedTables != null)
                {
                    int count = nestedTables.Count;
                    for (int nestedTableIndex = 1; nestedTableIndex <= count; ++nestedTableIndex)
                    {
                        nestedTable = nestedTables[nestedTableIndex];
                        if (nestedTable != null)
                        {
                            cellCount += DebugTableGetCellCount( nestedTable, rowHeightScope );
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject( nestedTable );
                            nestedTable = null;
                        }
                    }
                }
            }
            finally
            {
                if (nestedTable != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( nestedTable );
                if (nestedTables != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject( nestedTables );
            }

            return cellCount;
        }


        /// <summary>
        /// Conditional like the other timing helpers, and its body is empty, so calls do nothing
        /// even when TIMING is defined.
        /// </summary>
        [Conditional("TIMING")]
        private void WriteToLogAndDebug( string message, bool isSeparator = false )
        {
        }
    }
}
