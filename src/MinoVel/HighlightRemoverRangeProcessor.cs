/*
 * Clears highlighting in a Word range, either for every color, for the added colors, or, with
 * ClearExceptSelectedColors, for all colors except those. Process picks the path. When hidden text
 * is included and color 0 is in the set, one assignment clears the whole range. Otherwise a Find
 * loop visits each highlighted run, checks it against an optional WordDocumentSelection, and
 * clears it. If the whole-range assignment throws a COMException with
 * WordConstants.ErrorCodeHighlightingDisabled, the instance switches to RemoveHighlightColorAny
 * for this and every later call. Mixed-color runs are scanned one character at a time, so only an
 * accepted block is cleared. ProcessedCount tallies the runs cleared by the Find loops.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class HighlightRemoverRangeProcessor : HighlightRangeProcessorBase
    {
        /// <summary>
        /// No document is inspected, so IsProtectedDocument is not set by this constructor.
        /// </summary>
        public HighlightRemoverRangeProcessor()
        {
        }

        /// <summary>
        /// Records only whether the document is protected; a null document throws
        /// ArgumentNullException.
        /// </summary>
        public HighlightRemoverRangeProcessor(Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
        }

        #region Constants of highlight colors
        /// <summary>
        /// Matched against GetRangeHighlightColor to detect multi-color runs; the same value is
        /// given to the Find font's Hidden criterion when hidden text is searched.
        /// </summary>
        private const int HighlightcolorMixed = 9999999;
        /// <summary>
        /// Color 0 in _colors turns on clear-all mode, and Process returns false on the direct path
        /// when the whole range's color equals it.
        /// </summary>
        private const int HighlightcolorAny = 0;
        #endregion

        /// <summary>
        /// Set by the first COMException from the whole-range clear, so the disabled-highlighting
        /// check runs at most once per instance.
        /// </summary>
        private bool _highlightStatementDisabledErrorChecked = false;
        /// <summary>
        /// Once true, every later clear-all Process call goes straight to RemoveHighlightColorAny.
        /// </summary>
        private bool _useAlternativeClearingMethod = false;
        private HashSet<int> _colors = new HashSet<int>();
        /// <summary>
        /// Mirrors whether _colors contains HighlightcolorAny; AddColor and ClearColors keep it in
        /// step.
        /// </summary>
        private bool _hasAnyHighlightColor = false;
        private bool _lookInHiddenText = true;
        /// <summary>
        /// Inverts the test in CheckHighlightColor. It has no effect in clear-all mode, where every
        /// found run is cleared without a color check.
        /// </summary>
        private bool _clearExceptSelectedColors = false;
        /// <summary>
        /// Counts runs cleared by the Find-based methods; the single whole-range clear in Process
        /// does not add to it.
        /// </summary>
        private int _processedCount = 0;

        #region Public props n methods
        public bool ClearExceptSelectedColors { get { return _clearExceptSelectedColors; } set { _clearExceptSelectedColors = value; } }
        public bool LookInHiddenText { get { return _lookInHiddenText; } set { _lookInHiddenText = value; } }
        /// <summary>
        /// Adding 0 switches on clear-all mode; adding a color twice changes nothing.
        /// </summary>
        public void AddColor(int color)
        {
            _colors.Add(color);
            _hasAnyHighlightColor = _colors.Contains(HighlightcolorAny);
        }
        public void ClearColors()
        {
            _colors.Clear();
            _hasAnyHighlightColor = false;
        }
        public bool HasAnyHighlightColor {  get { return _hasAnyHighlightColor; } }
        /// <summary>
        /// Returns false while no colors are set, because then no path has a color to act on.
        /// </summary>
        public override bool Validate()
        {
            if (_colors == null || _colors.Count == 0)
                return false;

            return true;
        }

        public int ProcessedCount { get { return _processedCount; } }
        #endregion

        #region Public main method of word range processing that should be overriden
        /// <summary>
        /// Returns true when something was cleared. A cancellation returns false, even if some
        /// highlights were removed before it was noticed.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            if (IsProgressObjectEnabled())
            {
                // Progress units are character positions: the step total is range.End, and the
                // loops report each match's start.
                _progressObject.SetCurrentStepTotal(range.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            //To pass an emty range, SelectionShrinkable() method may be used on range with selection.
            WordHelpers.EnableHiddenTextInRange(range);

            if (IsCancelled)
                return false;

            bool ret;
            // The single assignment clears hidden text too, so it is used only when hidden text is
            // included and every color is to be cleared. All other cases go through
            // RemoveHighlightColor, whose Find criteria filter by the Hidden setting and by color.
            if (_lookInHiddenText && _hasAnyHighlightColor)
            {
                if (_useAlternativeClearingMethod)
                {
                    ret = RemoveHighlightColorAny(range, selection);
                }
                else
                {
                    try
                    {
                        // The color is read before clearing, because clearing changes it. ret is
                        // false only when GetRangeHighlightColor returns HighlightcolorAny for the
                        // whole range.
                        ret = GetRangeHighlightColor(range) != HighlightcolorAny;
                        range.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                    }
                    catch (COMException comEx)
                    {
                        // Only the first COMException is examined. If its code matches the
                        // disabled-highlighting constant, the instance switches to the Find-based
                        // method for this and later calls; any other exception, and every later
                        // one, is rethrown.
                        if (!_highlightStatementDisabledErrorChecked)
                        {
                            _highlightStatementDisabledErrorChecked = true;
                            if (IsHighlightColorDisabledException(comEx))
                            {
                                _useAlternativeClearingMethod = true;
                                ret = RemoveHighlightColorAny(range, selection);
                            }
                            else
                            {
                                throw;
                            }
                        }
                        else
                        {
                            throw;
                        }
                    }
                }
            }
            else
            {
                ret = RemoveHighlightColor(range, selection);
            }
            // A cancel during removal returns false and skips the progress completion below.
            if (IsCancelled)
                return false;
            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }
            return ret;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Find loop that clears accepted highlighted runs from the range start onward, limited by
        /// the selection when one is given. It returns true when at least one run was cleared and
        /// the loop was not cancelled. The passed range is collapsed and moved by Find, and in the
        /// mixed case it is also narrowed with SetRange.
        /// </summary>
        private bool RemoveHighlightColor(Range range, WordDocumentSelection selection)
        {
            Microsoft.Office.Interop.Word.Find currentFind = null;
            Range subRange = null;
            Font fontWithHighlight = null;
            // Without a selection, every found run counts as inside, and the search never stops on
            // selection grounds.
            bool isSelectionChecking = selection != null;

            bool removed = false;
            try
            {
                //1. clear old search criteria
                range.Collapse(WdCollapseDirection.wdCollapseStart);

                currentFind = range.Find;
                if (currentFind == null)
                    return false;

                fontWithHighlight = currentFind.Font;
                if (fontWithHighlight == null)
                    return false;

                currentFind.Text = "";
                currentFind.Forward = true;
                currentFind.Wrap = WdFindWrap.wdFindStop;
                currentFind.Format = true;
                currentFind.Highlight = -1;
                //Look replacementFunction 'constant e:HighlightColorAny' Zero based color code; use value -1 to find highlighted text regardless of color.

                fontWithHighlight.Hidden = _lookInHiddenText ? HighlightcolorMixed : 0;
                //Look text property:  You can use the Hidden property to find hidden text by setting the Hidden property to True.

                //2. find it
                bool isEndSent = false;
                while (true)
                {
                    // Cancelling discards the result, so the caller sees false even if some runs
                    // were already cleared.
                    if (IsCancelled)
                    {
                        removed = false;
                        break;
                    }

                    // Replace is wdReplaceNone, so Execute only locates runs; clearing happens by
                    // setting HighlightColorIndex on the found range.
                    currentFind.Execute(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdReplace.wdReplaceNone, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    if (currentFind.Found)
                    {
                        // A hit resets the miss flag, so the one-character retry below stays
                        // available after a later miss.
                        isEndSent = false;

                        if (IsProgressObjectEnabled())
                            _progressObject.IncrementUpTo(range.Start);

                        //3. remove highlighted color
                        if (!String.IsNullOrEmpty(range.Text))
                        {
                            bool inSelection;
                            bool continueSearch;
                            
                            //when selection is provided, remove highlight color only inside selection, if not - remove in all range
                            if (isSelectionChecking)
                            {
                                bool isShrunk;
                                // When continueSearch comes back false, the loop ends after this
                                // run has been handled.
                                inSelection = selection.InSelectionShrinkable(range, out continueSearch, out isShrunk);
                            }
                            else
                            {
                                inSelection = true;
                                continueSearch = true;
                            }

                            if (inSelection)
                            {
                                // Clear-all mode clears the whole found run without checking its
                                // color.
                                if (_hasAnyHighlightColor)
                                {
                                    range.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                    removed = true;
                                    _processedCount++;
                                }
                                else
                                {
                                    int color = GetRangeHighlightColor(range);
                                    // A mixed run is scanned one character at a time, and the
                                    // first contiguous block accepted by CheckHighlightColor is
                                    // cleared, even if it holds several accepted colors. Example:
                                    // run 20..26 with colors 5,5,7,7,5,5 and _colors {7}.
                                    // Positions 22-23 form the block, and the range becomes 22..24
                                    // and is cleared.
                                    if (color == HighlightcolorMixed)
                                    {
                                        int newS = -1;
                                        int newE = -1;
                                        // Scanning a copy keeps range on the found run until a
                                        // block is chosen.
                                        subRange = range.Duplicate;
                                        if (subRange != null)
                                        {
                                            int s = subRange.Start;
                                            int e = subRange.End;

                                            if (s < e)
                                            {
                                                for (int pos = s; pos < e; pos++)
                                                {
                                                    //Record one highlighted color block inside mixed area
                                                    subRange.SetRange(pos, pos + 1);
                                                    if (IsProgressObjectEnabled())
                                                        _progressObject.IncrementUpTo(pos);

                                                    if (CheckHighlightColor(GetRangeHighlightColor(subRange)))
                                                    {
                                                        if (newS == -1)
                                                            newS = subRange.Start;

                                                        newE = subRange.End;
                                                    }
                                                    else if (newS != -1)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }

                                            // After narrowing, the collapse below resumes from
                                            // newE, so the rest of the mixed run (24..26 in the
                                            // example) is searched again on later passes.
                                            if (newS != -1)
                                            {
                                                range.SetRange(newS, newE);
                                                range.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                                removed = true;
                                                _processedCount++;
                                            }
                                            // The copy is released and nulled here, so the finally
                                            // block does not release it a second time.
                                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(subRange);
                                            subRange = null;
                                        }
                                    }
                                    else if (CheckHighlightColor(color))
                                    {
                                        // A single-color run is cleared whole when its color
                                        // passes the selected or inverted test.
                                        range.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                        removed = true;
                                        _processedCount++;
                                    }
                                }
                            }

                            // Stop when the selection check says the search should not go on.
                            if (!continueSearch)
                                break;
                            
                            //4. continue find after
                            int start = range.End;
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);
                            // Collapsing should move the range to the old end; if it lands
                            // earlier, the loop stops instead of revisiting the same text.
                            if (range.Start < start)
                                break;
                        }
                        else
                        {
                            // An empty found text stops the loop on inverted, negative or
                            // zero-width bounds; otherwise the loop steps past it.
                            if (range.End < range.Start)
                                break;

                            if (range.End < 0)
                                break;

                            if (range.Start == range.End)
                                break;

                            int start = range.End;
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);
                            if (range.Start < start)
                                break;
                        }
                    }
                    else
                    {
                        // Two misses in a row end the loop. After the first, the start is set one
                        // past the end and Find runs once more, for example from 41 when the range
                        // ended at 40.
                        if (isEndSent)
                            break;

                        isEndSent = true;

                        // No retry once range.End has reached the story length.
                        if (range.StoryLength > range.End)
                            range.Start = range.End + 1;
                        else
                            break;
                    }
                }
            }
            finally
            {
                // The Find object, its Font and any leftover scan copy are released on every exit
                // path, including exceptions.
                if (fontWithHighlight != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fontWithHighlight);
                if (subRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(subRange);
                if (currentFind != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentFind);
            }
            return removed;
        }

        /// <summary>
        /// Same Find loop as RemoveHighlightColor, but with no color test: every found run inside
        /// the selection is cleared. Process uses it in clear-all mode once the direct clear has
        /// thrown the disabled-highlighting error.
        /// </summary>
        private bool RemoveHighlightColorAny(Range range, WordDocumentSelection selection)
        {
            Microsoft.Office.Interop.Word.Find currentFind = null;
            Range subRange = null;
            Font fontWithHighlight = null;
            bool isSelectionChecking = selection != null;

            bool removed = false;
            try
            {
                //1. clear old search criteria
                range.Collapse(WdCollapseDirection.wdCollapseStart);

                currentFind = range.Find;
                if (currentFind == null)
                    return false;

                fontWithHighlight = currentFind.Font;
                if (fontWithHighlight == null)
                    return false;

                currentFind.Text = "";
                currentFind.Forward = true;
                currentFind.Wrap = WdFindWrap.wdFindStop;
                currentFind.Format = true;
                currentFind.Highlight = -1; //Find only highlighted text; findText should be empty
                //Look replacementFunction 'constant e:HighlightColorAny' Zero based color code; use value -1 to find highlighted text regardless of color.

                fontWithHighlight.Hidden = _lookInHiddenText ? HighlightcolorMixed : 0;
                //Look text property: You can use the Hidden property to find hidden text by setting the Hidden property to True.

                //2. find it
                bool isEndSent = false;
                while (true)
                {
                    if (IsCancelled)
                    {
                        removed = false;
                        break;
                    }

                    currentFind.Execute(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdReplace.wdReplaceNone, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    if (currentFind.Found)
                    {
                        isEndSent = false;

                        if (IsProgressObjectEnabled())
                            _progressObject.IncrementUpTo(range.Start);

                        //3. remove highlighted color
                        if (!String.IsNullOrEmpty(range.Text))
                        {
                            bool inSelection;
                            bool continueSearch;

                            //when selection is provided, remove highlight color only inside selection, if not - remove in all range
                            if (isSelectionChecking)
                            {
                                bool isShrunk;
                                inSelection = selection.InSelectionShrinkable(range, out continueSearch, out isShrunk);
                            }
                            else
                            {
                                inSelection = true;
                                continueSearch = true;
                            }

                            if (inSelection)
                            {
                                // Each accepted run is cleared whole and counted once in
                                // _processedCount.
                                range.HighlightColorIndex = WdColorIndex.wdNoHighlight;
                                removed = true;
                                _processedCount++;
                            }

                            if (!continueSearch)
                                break;

                            //4. continue find after
                            int start = range.End;
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);
                            if (range.Start < start)
                                break;
                        }
                        else
                        {
                            if (range.End < range.Start)
                                break;

                            if (range.End < 0)
                                break;

                            if (range.Start == range.End)
                                break;

                            int start = range.End;
                            range.Collapse(WdCollapseDirection.wdCollapseEnd);
                            if (range.Start < start)
                                break;
                        }
                    }
                    else
                    {
                        if (isEndSent)
                            break;

                        isEndSent = true;

                        if (range.StoryLength > range.End)
                            range.Start = range.End + 1;
                        else
                            break;
                    }
                }
            }
            finally
            {
                if (fontWithHighlight != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fontWithHighlight);
                if (subRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(subRange);
                if (currentFind != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentFind);
            }
            return removed;
        }

        /// <summary>
        /// True when a color should be cleared: membership in _colors, inverted by
        /// _clearExceptSelectedColors. With _colors {7}, color 7 gives true and color 6 false; with
        /// the inversion on, 7 gives false and 6 true.
        /// </summary>
        private bool CheckHighlightColor(int color)
        {
            return (_colors.Contains(color)) ^ (_clearExceptSelectedColors);
        }

        /// <summary>
        /// Compares the COM HRESULT in ErrorCode with WordConstants.ErrorCodeHighlightingDisabled.
        /// </summary>
        private bool IsHighlightColorDisabledException(COMException comEx)
        {
            return comEx.ErrorCode == WordConstants.ErrorCodeHighlightingDisabled;
        }

        #endregion
    }
}
