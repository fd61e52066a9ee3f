/*
 * Finds runs of highlighted text in one Word story range at a time and counts them. When
 * recording, it also keeps up to a set number as matches that carry the highlight colour. The
 * calling order follows the hidden-text finder: configure, call Process or Search for each story,
 * then read totals and the list from the properties. Search drives Word's Find on the highlight
 * attribute from a duplicate range and merges runs that touch end to start. After one failed Find,
 * it moves one position past the range and tries again before giving up. LookInHiddenText decides
 * whether hidden text is searched.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Finds highlighted text ranges in Word documents using Word Interop COM API.
    /// </summary>
    internal sealed class PfcHighlightedTextFinder : PfcStoryRangeAnalyzerBase
    {
        /// <summary>
        /// Activation flag, set by ConfigureFromProfile and ConfigureForHighlightedTextSearch.
        /// </summary>
        private bool _checkHighlightedText;
        private bool _recordHighlightedTextRanges;
        /// <summary>
        /// Distinct highlighted runs seen, counted past the limit too.
        /// </summary>
        private int _foundHighlightedRangesCount;
        /// <summary>
        /// Created on the first recorded run; it stays null while nothing has been recorded.
        /// </summary>
        private List<IPfcMatch> _foundHighlightedRanges;
        private const int DefaultHighlightedTextRangeLimit = 200;

        public PfcHighlightedTextFinder(Application appObject, int appVersion)
            : base(appObject, appVersion)
        {
            HighlightedTextRangeLimit = DefaultHighlightedTextRangeLimit;
            // Hidden text is included by default; Search turns this into the Find font's Hidden
            // setting.
            LookInHiddenText = true;
        }

        public bool IsActivated
        {
            get
            {
                return _checkHighlightedText;
            }
        }

        public override bool Validate()
        {
            return IsActivated;
        }

        /// <summary>
        /// Recording follows DefaultShowList only for an active check whose parameters have the
        /// highlighted-text type, and earlier results are cleared every time.
        /// </summary>
        public override void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            _recordHighlightedTextRanges = false;
            var checkSettings = profile.GetCheckSettings(PfcCheckType.HighlightedText);
            _checkHighlightedText = checkSettings.IsActive;

            if (_checkHighlightedText)
            {
                var checkParams = checkSettings.Parameters as PfcCheckParamsHighlightedText;
                if (checkParams != null)
                {
                    _recordHighlightedTextRanges = checkParams.DefaultShowList;
                }
            }

            _foundHighlightedRangesCount = 0;
            _foundHighlightedRanges = null;
        }

        /// <summary>
        /// Turns the check on with recording and clears earlier results. A count-only mode arises
        /// only from a profile without DefaultShowList.
        /// </summary>
        public void ConfigureForHighlightedTextSearch()
        {
            _checkHighlightedText = true;
            _recordHighlightedTextRanges = true;

            _foundHighlightedRangesCount = 0;
            _foundHighlightedRanges = null;
        }

        public bool LookInHiddenText
        {
            get;
            set;
        }

        private int _highlightedTextRangeLimit;
        /// <summary>
        /// Only positive values are accepted. The limit caps recorded matches while the count keeps
        /// growing.
        /// </summary>
        public int HighlightedTextRangeLimit
        {
            get
            {
                return _highlightedTextRangeLimit;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _highlightedTextRangeLimit = value;
            }
        }

        /// <summary>
        /// True only while recording and when more runs were counted than kept; for example, 230
        /// runs with a limit of 200 leaves 30 unrecorded.
        /// </summary>
        public bool HasMoreHighlightedTextRanges
        {
            get
            {
                if (_recordHighlightedTextRanges)
                {
                    return (_foundHighlightedRanges?.Count ?? 0) < _foundHighlightedRangesCount;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the live list while recording, or a new empty list otherwise.
        /// </summary>
        public List<IPfcMatch> HighlightedTextRanges
        {
            get
            {
                if (_recordHighlightedTextRanges && _foundHighlightedRanges != null)
                {
                    return _foundHighlightedRanges;
                }
                else
                {
                    return new List<IPfcMatch>();
                }
            }
        }

        public int HighlightedTextRangeCount
        {
            get
            {
                return _foundHighlightedRangesCount;
            }
        }

        /// <summary>
        /// Incremented per Process call and untouched by the configure methods, so story indexes
        /// keep rising over the instance's life.
        /// </summary>
        private int _storyIndex = 0;
        /// <summary>
        /// Returns true only if this story added at least one newly counted run; a run merged into
        /// an earlier one adds nothing.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            int oldFoundCount = AccumulateResults ? _foundHighlightedRangesCount : 0;

            _storyIndex++;
            Search(range, selection, _storyIndex);

            return oldFoundCount < _foundHighlightedRangesCount;
        }

        /// <summary>
        /// When true, counts and recorded matches carry over between Search calls; when false, each
        /// Search clears them first.
        /// </summary>
        public bool AccumulateResults { get; set; }

        public void Search(Range storyRange, WordDocumentSelection selection, int storyIndex)
        {
            if (storyRange == null)
            {
                throw new ArgumentNullException("storyRange");
            }

            if (!AccumulateResults)
            {
                // Start new clean search.
                // Reset result vars.
                _foundHighlightedRanges = null;
                _foundHighlightedRangesCount = 0;
            }

            if (IsProgressObjectEnabled())
            {
                // Progress is measured in character positions up to the story's end.
                _progressObject.SetCurrentStepTotal(storyRange.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            bool selectionValid = (selection != null);

            Range range = null;
            Find found = null;
            Microsoft.Office.Interop.Word.Font font = null;
            try
            {
                // A duplicate is moved through the story, so the caller's range stays where it
                // was.
                range = storyRange.Duplicate;
                WordHelpers.EnableHiddenTextInRange(range);

                // Collapse range at start.
                range.Collapse(WdCollapseDirection.wdCollapseStart);

                found = range.Find;

                if (found == null)
                {
                    return;
                }

                // Empty text with Format on makes Find match on formatting alone, and Highlight
                // set to -1 asks for highlighted text.
                found.Text = "";
                found.Forward = true;
                found.Wrap = WdFindWrap.wdFindStop;
                found.Format = true;
                found.Highlight = -1;

                font = found.Font;
                // WdUndefined leaves the hidden attribute out of the search, so both hidden and
                // visible highlighted text match; 0 restricts matches to text that is not hidden.
                font.Hidden = (LookInHiddenText ? WordConstants.WdUndefined : 0);

                // End of the last counted run; -1 keeps the first run from being taken as a
                // continuation.
                int lastEnd = -1;
                PfcMatchHighlightedText match = null;
                bool searchingDone = false;
                // Set when a failed Find has used its one retry. Any success clears it, so a retry
                // is available again after each match.
                bool resetPerformed = false;

                do
                {
                    if (IsCancelled)
                    {
                        break;
                    }

                    // On success Find moves range onto the found run.
                    found.Execute(Replace: WdReplace.wdReplaceNone);
                    if (found.Found)
                    {
                        resetPerformed = false;

                        if (IsProgressObjectEnabled())
                        {
                            _progressObject.IncrementUpTo(range.End);
                        }

                        if (!string.IsNullOrEmpty(range.Text))
                        {
                            bool inSelection;
                            bool continueSearch;

                            // Found a highlighted range.
                            if (selectionValid)
                            {
                                bool selectionDone;

                                // The selection decides whether the run counts and, through
                                // continueSearch, whether later runs can.
                                inSelection = selection.InSelectionShrinkable(range, out continueSearch, out selectionDone);
                            }
                            else
                            {
                                inSelection = true;
                                continueSearch = true;
                            }

                            if (inSelection)
                            {
                                // 1st entry.
                                if (lastEnd == range.Start)
                                {
                                    // Previous range must be stitched to this one.
                                    // (found.Execute() can return a single match made up of more than one highlighting
                                    // colour; we count these multiple matches as a single match.)

                                    lastEnd = range.End;

                                    // If the first run was beyond the limit, match is null and no
                                    // recorded entry is extended.
                                    if (_recordHighlightedTextRanges && match != null)
                                    {
                                        // Amend previous result.
                                        match.WorkingRange.End = lastEnd;
                                        match.UpdateDescriptionText();
                                    }
                                }
                                else
                                {
                                    // A run that does not touch the last counted one is new:
                                    // always counted, recorded only up to the limit. With a limit
                                    // of 200, run 201 leaves match null, so a run touching it
                                    // extends no recorded entry.
                                    _foundHighlightedRangesCount++;
                                    lastEnd = range.End;
                                    match = null;

                                    if (_recordHighlightedTextRanges && _foundHighlightedRangesCount <= HighlightedTextRangeLimit)
                                    {
                                        if (_foundHighlightedRanges == null)
                                        {
                                            _foundHighlightedRanges = new List<IPfcMatch>();
                                        }
                                        // The match receives its own duplicate range, since range
                                        // keeps moving and is released later, along with the found
                                        // range's highlight colour and the LookInHiddenText
                                        // setting.
                                        match = new PfcMatchHighlightedText(range.Duplicate, range.HighlightColorIndex, LookInHiddenText, storyIndex);
                                        _foundHighlightedRanges.Add(match);
                                    }
                                }
                            }

                            // Checked before stepping past the run; breaking here skips the
                            // collapse, and the range is still released in the finally.
                            if (!continueSearch)
                            {
                                break;
                            }

                            // Reset to just after most-recently-found range.

                            int newRangeStart = range.End;

                            // Collapse range at end.
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);

                            // A collapse that moved backwards would make Find revisit text, so the
                            // scan stops.
                            if (range.Start < newRangeStart)
                            {
                                // If this happens, it will result in an infinite loop.
                                searchingDone = true;
                            }
                        }
                        else
                        {
                            // For a found range with no text, a reversed or negative end stops the
                            // scan and a non-empty span is stepped over. A zero-length range also
                            // stops it, since Find would keep returning the same spot.
                            if ((range.End < range.Start) || (range.End < 0))
                            {
                                // If this happens, it will result in an infinite loop.
                                searchingDone = true;
                            }
                            else if (range.Start != range.End)
                            {
                                int newRangeStart = range.End;

                                // Collapse range at end.
                                range.Collapse(WdCollapseDirection.wdCollapseEnd);

                                if (range.Start < newRangeStart)
                                {
                                    // If this happens, it will result in an infinite loop.
                                    searchingDone = true;
                                }
                            }
                            else
                            {
                                // If this happens, it will result in an infinite loop.
                                searchingDone = true;
                            }
                        }
                    }
                    else
                    {
                        // A second failed Find in a row ends the scan.
                        if (resetPerformed)
                        {
                            searchingDone = true;
                        }
                        else
                        {
                            resetPerformed = true;

                            // Retries once from one position past the range's end, but only when
                            // the story is longer than that end. For example, a range ending at
                            // 100 in a story of length 500 restarts at 101, while one ending at
                            // 500 stops.
                            if (range.StoryLength > range.End)
                            {
                                // Try resetting the search.
                                range.Start = range.End + 1;
                            }
                            else
                            {
                                // If this happens, it will result in an infinite loop.
                                searchingDone = true;
                            }
                        }
                    }
                } while (!searchingDone);
            }
            finally
            {
                if (font != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                }
                if (found != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(found);
                }
                if (range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }
            }

            // A cancelled search returns here and leaves the progress step open.
            if (IsCancelled)
            {
                return;
            }

            // Closes this story's progress step, even when nothing highlighted was found.
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }
        }
    }
}
