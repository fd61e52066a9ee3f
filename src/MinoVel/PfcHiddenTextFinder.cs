/*
 * Finds runs of hidden text in one Word story range at a time and counts them, or also records
 * them as matches up to a limit. A configure method sets the mode and clears earlier results; then
 * Process or Search is called for each story, and the counts and list are read afterwards through
 * the properties. Search drives Word's Find with an empty search text and the hidden font
 * attribute, stepping a duplicate range from match to match. Runs that touch end to start are
 * merged into one result. With AccumulateResults set, totals carry over from story to story;
 * otherwise each Search starts from zero.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Finds hidden text ranges in Word documents using Word Interop COM API.
    /// </summary>
    internal sealed class PfcHiddenTextFinder : PfcStoryRangeAnalyzerBase
    {
        /// <summary>
        /// Activation flag read by Validate and set by every configure method.
        /// </summary>
        private bool _checkHiddenText;
        /// <summary>
        /// When false, only _foundHiddenRangesCount grows and no match objects are created.
        /// </summary>
        private bool _recordHiddenTextRanges;
        /// <summary>
        /// Number of distinct hidden runs seen. It keeps counting past the limit, so it can exceed
        /// the length of the recorded list.
        /// </summary>
        private int _foundHiddenRangesCount;
        /// <summary>
        /// Created on the first recorded run, so it stays null while nothing has been recorded.
        /// </summary>
        private List<IPfcMatch> _foundHiddenRanges;
        /// <summary>
        /// Default cap on recorded matches; the constructor applies it through the validating
        /// property.
        /// </summary>
        private const int DefaultHiddenTextRangeLimit = 200;

        public PfcHiddenTextFinder(Application appObject, int appVersion)
            : base(appObject, appVersion)
        {
            HiddenTextRangeLimit = DefaultHiddenTextRangeLimit;
        }

        public bool IsActivated
        {
            get
            {
                return _checkHiddenText;
            }
        }

        public override bool Validate()
        {
            return IsActivated;
        }

        /// <summary>
        /// Recording follows the profile's DefaultShowList only when the check is active and the
        /// parameters have the hidden-text type. Earlier results are cleared either way.
        /// </summary>
        public override void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            _recordHiddenTextRanges = false;
            var checkSettings = profile.GetCheckSettings(PfcCheckType.HiddenText);
            _checkHiddenText = checkSettings.IsActive;

            if (_checkHiddenText)
            {
                var checkParams = checkSettings.Parameters as PfcCheckParamsHiddenText;
                if (checkParams != null)
                {
                    _recordHiddenTextRanges = checkParams.DefaultShowList;
                }
            }

            _foundHiddenRangesCount = 0;
            _foundHiddenRanges = null;
        }

        /// <summary>
        /// Turns the check on with recording, whatever any profile said, and clears earlier
        /// results.
        /// </summary>
        public void ConfigureForHiddenTextSearch()
        {
            _checkHiddenText = true;
            _recordHiddenTextRanges = true;

            _foundHiddenRangesCount = 0;
            _foundHiddenRanges = null;
        }

        /// <summary>
        /// Turns the check on but only counts, so HiddenTextRanges stays empty and
        /// HasMoreHiddenTextRanges stays false.
        /// </summary>
        public void ConfigureForHiddenTextCounting()
        {
            _checkHiddenText = true;
            _recordHiddenTextRanges = false;

            _foundHiddenRangesCount = 0;
            _foundHiddenRanges = null;
        }

        private int _hiddenTextRangeLimit;
        /// <summary>
        /// Accepts only positive values. It caps the recorded matches, not the count.
        /// </summary>
        public int HiddenTextRangeLimit
        {
            get
            {
                return _hiddenTextRangeLimit;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }

                _hiddenTextRangeLimit = value;
            }
        }

        /// <summary>
        /// True when more runs were counted than recorded. With the default limit of 200 and 250
        /// runs found, the list holds 200 and this returns true.
        /// </summary>
        public bool HasMoreHiddenTextRanges
        {
            get
            {
                if (_recordHiddenTextRanges)
                {
                    return (_foundHiddenRanges?.Count ?? 0) < _foundHiddenRangesCount;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// While recording, returns the live internal list, so later accumulating searches add to a
        /// list the caller may already hold; otherwise returns a new empty list on each call.
        /// </summary>
        public List<IPfcMatch> HiddenTextRanges
        {
            get
            {
                if (_recordHiddenTextRanges && _foundHiddenRanges != null)
                {
                    return _foundHiddenRanges;
                }
                else
                {
                    return new List<IPfcMatch>();
                }
            }
        }

        public int HiddenTextRangeCount
        {
            get
            {
                return _foundHiddenRangesCount;
            }
        }

        /// <summary>
        /// Incremented on each Process call and not reset by the configure methods, so the index
        /// handed to matches keeps rising over the finder's lifetime.
        /// </summary>
        private int _storyIndex = 0;
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            // Without accumulation, Search restarts the count at zero, so zero is the baseline;
            // with accumulation, the count before the call is. The result is true only if this
            // story added at least one newly counted run.
            int oldFoundCount = AccumulateResults ? _foundHiddenRangesCount : 0;

            _storyIndex++;
            Search(range, selection, _storyIndex);

            return oldFoundCount < _foundHiddenRangesCount;
        }

        /// <summary>
        /// When true, counts and recorded matches carry over from one Search to the next; when
        /// false, each Search clears them first.
        /// </summary>
        public bool AccumulateResults { get; set; }

        /// <summary>
        /// Scans one story range for hidden runs and adds them to the results; each new match keeps
        /// the supplied story index.
        /// </summary>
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
                _foundHiddenRanges = null;
                _foundHiddenRangesCount = 0;
            }

            if (IsProgressObjectEnabled())
            {
                // Progress is measured in character positions, up to the story's end position.
                _progressObject.SetCurrentStepTotal(storyRange.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            bool selectionValid = (selection != null);

            Range range = null;
            Find found = null;
            Microsoft.Office.Interop.Word.Font font = null;
            try
            {
                // A duplicate is moved from match to match, leaving the caller's range where it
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

                // Empty text with Format on makes Find match on formatting alone. Font.Hidden set
                // to -1 asks for hidden text, and wdFindStop keeps the search from wrapping back
                // to the story start.
                found.Text = "";
                found.Forward = true;
                found.Wrap = WdFindWrap.wdFindStop;
                found.Format = true;

                font = found.Font;
                font.Hidden = -1;

                // End of the last counted run in the selection; -1 ensures the first run is never
                // taken as a continuation.
                int lastEnd = -1;
                PfcMatchHiddenText match = null;
                bool searchingDone = false;

                do
                {
                    // Cancellation leaves the loop with the results found so far, and the progress
                    // step is left open.
                    if (IsCancelled)
                    {
                        break;
                    }

                    // On success Find moves range onto the found run; a failure ends the scan.
                    found.Execute(Replace: WdReplace.wdReplaceNone);
                    if (found.Found)
                    {
                        if (IsProgressObjectEnabled())
                        {
                            _progressObject.IncrementUpTo(range.End);
                        }

                        // A found run with text is a hidden run. An empty one is handled further
                        // down only to keep the range moving forward.
                        if (!string.IsNullOrEmpty(range.Text))
                        {
                            bool inSelection, continueSearch;

                            // Found a hidden range.
                            if (selectionValid)
                            {
                                bool selectionDone;

                                // The selection decides whether this run counts and, through
                                // continueSearch, whether any later run still can.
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

                                    lastEnd = range.End;

                                    // If the first run was past the limit, match is null and no
                                    // recorded entry is extended.
                                    if (_recordHiddenTextRanges && match != null)
                                    {
                                        // Amend previous result.
                                        match.WorkingRange.End = lastEnd;
                                        // Rebuilds the description after the match's end has
                                        // moved. For runs at 10–15 and 15–22, the single match
                                        // ends at 22 and the count stays at one.
                                        match.UpdateDescriptionText();
                                    }
                                }
                                else
                                {
                                    // A run that does not touch the previous one is a new result.
                                    // It is always counted but recorded only while the count stays
                                    // within the limit: with a limit of 200, run 201 is counted,
                                    // match becomes null, and a run touching it extends no
                                    // recorded entry.
                                    _foundHiddenRangesCount++;
                                    lastEnd = range.End;
                                    match = null;

                                    if (_recordHiddenTextRanges && _foundHiddenRangesCount <= HiddenTextRangeLimit)
                                    {
                                        if (_foundHiddenRanges == null)
                                        {
                                            _foundHiddenRanges = new List<IPfcMatch>();
                                        }

                                        // The match gets its own duplicate, since range keeps
                                        // moving and is released when Search ends.
                                        match = new PfcMatchHiddenText(range.Duplicate, storyIndex);
                                        _foundHiddenRanges.Add(match);
                                    }
                                }

                                // Reset to just after most-recently-found range.

                                int newRangeStart = range.End;

                                // Collapse range at end.
                                range.Collapse(WdCollapseDirection.wdCollapseEnd);

                                // Collapsing to the end must not move backwards, because the next
                                // Find would then revisit text; if it does, the scan stops.
                                if (range.Start < newRangeStart)
                                {
                                    // If this happens, it will result in an infinite loop.
                                    searchingDone = true;
                                }
                            }
                            else
                            {
                                // Reset to just after most-recently-found range.

                                int newRangeStart = range.End;

                                // Collapse range at end.
                                range.Collapse(WdCollapseDirection.wdCollapseEnd);

                                // Runs outside the selection are stepped over without touching
                                // lastEnd, so a later run inside the selection is never merged
                                // across them.
                                if (range.Start < newRangeStart)
                                {
                                    // If this happens, it will result in an infinite loop.
                                    searchingDone = true;
                                }
                            }

                            // Checked after stepping over the run, so the current run has already
                            // been counted if it was inside the selection.
                            if (!continueSearch)
                            {
                                // No more ranges will be relevant.
                                break;
                            }
                        }
                        else
                        {
                            // For a found range with no text, a reversed or negative end stops the
                            // scan and a non-empty span is stepped over. A zero-length range also
                            // stops it, because Find would keep returning the same spot.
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
                        // No more found.
                        searchingDone = true;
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

            // A cancelled search returns here, before the progress step is closed.
            if (IsCancelled)
            {
                return;
            }

            // Closes this story's progress step, even when no hidden text was found.
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }
        }
    }
}
