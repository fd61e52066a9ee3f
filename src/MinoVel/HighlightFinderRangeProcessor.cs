/*
 * Finds the first highlighted run inside a Word range whose highlight color is in a configured
 * set, and keeps it as FirstMatch. Process hands the range to FindFirstMatch, which collapses it
 * to its start, runs Word's Find for highlighted formatting and walks forward one match at a time.
 * The walk stops when CorrectHighlightedRange accepts a match, when a match ends past the original
 * end, when the search is cancelled, or when Find misses twice in a row. Colors must be added with
 * AddColor before Process. A set containing HighlightcolorAny accepts any color; in that mode, a
 * mixed-color match keeps only the block that shares its first character's color. Each accepted
 * result is a new Duplicate, and Process stores it in FirstMatch after releasing the previous one.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JaldeNia;
using JaldeNia.Progress;
using JaldeNia.Office.Word;
using Range = Microsoft.Office.Interop.Word.Range;

namespace MinoVel
{
    internal class HighlightFinderRangeProcessor : WordRangeProcessorBase
    {
        /// <summary>
        /// Optional progress sink; when null, every progress call is skipped. Matches report their
        /// start character position through IncrementUpTo, so positions act as progress units.
        /// </summary>
        protected MultiStepProgress _progressObject = null;
        private int _wordVersion = 0;
        /// <summary>
        /// Chooses the value given to the Find font's Hidden criterion: HighlightcolorMixed when
        /// true, 0 when false.
        /// </summary>
        private bool _lookInHiddenText = true;
        /// <summary>
        /// Accepted highlight color codes; adding a duplicate has no effect. Validate rejects the
        /// processor while the set is empty.
        /// </summary>
        private HashSet<int> _colors = new HashSet<int>();
        /// <summary>
        /// Cached answer to whether _colors contains HighlightcolorAny. AddColor recomputes it and
        /// ClearColors resets it, so editing _colors any other way would leave it stale.
        /// </summary>
        private bool _hasAnyHighlightColor = false;
        /// <summary>
        /// COM range of the last match that Process accepted; this object releases it when it is
        /// replaced by Process or set to null.
        /// </summary>
        private Range _firstMatchRange = null;
        #region Constants of highlight colors
        /// <summary>
        /// Compared with GetRangeHighlightColor results to detect a run holding more than one
        /// color, which triggers a per-character scan.
        /// </summary>
        private const int HighlightcolorMixed = 9999999;
        /// <summary>
        /// Having color 0 in _colors switches matching to any-color mode.
        /// </summary>
        private const int HighlightcolorAny = 0;
        #endregion

        #region Public props n methods & constructors
        /// <summary>
        /// The document is used only to record whether it is protected; a null document throws
        /// ArgumentNullException.
        /// </summary>
        public HighlightFinderRangeProcessor(Microsoft.Office.Interop.Word.Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
        }

        public MultiStepProgress ProgressObject { get { return _progressObject; } set { _progressObject = value; } }

        protected bool IsProgressObjectEnabled()
        {
            return _progressObject != null;
        }

        public int WordVersion { get { return _wordVersion; } set { _wordVersion = value; } }

        public bool LookInHiddenText { get { return _lookInHiddenText; } set { _lookInHiddenText = value; } }

        /// <summary>
        /// Adding 0 turns on any-color mode; for example, AddColor(7) followed by AddColor(0)
        /// leaves the flag true, and it stays true until ClearColors.
        /// </summary>
        public void AddColor(int color)
        {
            _colors.Add(color);
            _hasAnyHighlightColor = _colors.Contains(HighlightcolorAny);
        }

        /// <summary>
        /// Empties the set, so Validate returns false until a color is added again.
        /// </summary>
        public void ClearColors()
        {
            _colors.Clear();
            _hasAnyHighlightColor = false;
        }

        /// <summary>
        /// With no colors, neither the exact-color test nor any-color mode could accept a match, so
        /// the processor reports itself invalid.
        /// </summary>
        public override bool Validate()
        {
            if (_colors == null || _colors.Count == 0)
                return false;

            return true;
        }

        /// <summary>
        /// Only a null assignment releases the held COM range; a non-null value replaces the
        /// reference without releasing the previous one.
        /// </summary>
        public Range FirstMatch
        {
            get { return _firstMatchRange; }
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
        #endregion

        #region Public main method of word range processing that should be overriden
        /// <summary>
        /// The given range is collapsed and moved by the search, so its bounds change. On a miss,
        /// FirstMatch keeps its earlier value and false is returned.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            //To pass an emty range, SelectionShrinkable() method may be used on range with selection
            WordHelpers.EnableHiddenTextInRange(range);
            Range foundRange = FindFirstMatch(range);
            if (foundRange != null)
            {
                // Each result is a separate Duplicate, so the old match is released before the new
                // one is stored.
                if (_firstMatchRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
                    _firstMatchRange = null;
                }
                _firstMatchRange = foundRange;
                return true;
            }
            return false;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Returns a new range for the first accepted highlighted run that starts at or after
        /// range.Start and ends no later than the original range.End, or null. Example: for range
        /// 0..100 and a first match at 120..130, End 130 exceeds maxPos 100 and null is returned at
        /// once.
        /// </summary>
        private Range FindFirstMatch(Range range)
        {
            // Captured before the collapse, because Find later overwrites the range's End with
            // each match.
            int maxPos = range.End;

            Microsoft.Office.Interop.Word.Find currentFind = null;
            Microsoft.Office.Interop.Word.Font fontWithHighlight = null;

            try
            {
                //1. clear old search criteria

                //sets a range's start and end equal to each other so it represents an insertion point. The insertion point is placed either at the beginning or at the end of the original range depending on the option you select.
                range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart);

                // Find and its Font are COM objects obtained here and released in the finally
                // block on every exit.
                currentFind = range.Find;
                if (currentFind == null)
                    return null;

                fontWithHighlight = currentFind.Font;
                if (fontWithHighlight == null)
                    return null;

                // Criteria left over from earlier searches on this Find object are cleared before
                // the highlight criterion is set.
                currentFind.ClearAllFuzzyOptions();
                currentFind.ClearFormatting();

                currentFind.Text = "";
                currentFind.Forward = true;
                currentFind.Wrap = Microsoft.Office.Interop.Word.WdFindWrap.wdFindStop;
                currentFind.Format = true;
                // With empty Text and Format on, the search matches on formatting alone, here
                // highlighting.
                currentFind.Highlight = -1;

                fontWithHighlight.Hidden = _lookInHiddenText ? HighlightcolorMixed : 0;

                //2. find it
                bool isEndSent = false;
                // Each pass runs Find from the current range position. After a rejected hit, the
                // range is collapsed to its end, so the loop moves forward through the matches.
                while (true)
                {
                    if (IsCancelled)
                        break;

                    // Only the Replace argument is given, as wdReplaceNone, so the search changes
                    // nothing and the criteria set above apply.
                    currentFind.Execute(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Word.WdReplace.wdReplaceNone, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                    //After run, found range becomes collapsed, and 'range' object is also changed
                    if (currentFind.Found)
                    {
                        // Find only moves forward, so once a match ends past maxPos no later match
                        // can lie inside the original range.
                        if (range.End > maxPos)
                            return null;

                        // A hit resets the miss flag, so the one-character skip below can be tried
                        // again after a later miss.
                        isEndSent = false;

                        //progress indicator
                        if (IsProgressObjectEnabled())
                            _progressObject.IncrementUpTo(range.Start);

                        //3. Corrent precise range 
                        string rangeText = range.Text;
                        if (!String.IsNullOrEmpty(rangeText))
                        {
                            if (rangeText.Length == 1)
                            {
                                // A lone paragraph mark or vertical tab is never returned: the
                                // range is collapsed past it and the search resumes.
                                if (rangeText[0] == '\r' ||
                                    rangeText[0] == '\v')
                                {
                                    int s = range.End;

                                    range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);

                                    // Continue only if the collapse moved forward; otherwise stop
                                    // rather than searching the same spot again.
                                    if (range.Start >= s)
                                        continue;

                                    break;
                                }
                            }

                            // A non-null result is the accepted part of the match, and range may
                            // already have been narrowed to it; null means the search steps past
                            // this match.
                            var resultRange = CorrectHighlightedRange(range);
                            if (resultRange != null)
                                return resultRange;

                            //now go after
                            int start = range.End;
                            range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);
                            if (range.Start >= start)
                                continue;

                            break;
                        }
                        else
                        {
                            // An empty found text with inverted, negative or zero-width bounds
                            // ends the search, because collapsing could not advance.
                            if (range.End < range.Start)
                                break;

                            if (range.End < 0)
                                break;

                            if (range.Start == range.End)
                                break;
                            
                            int start = range.End;
                            range.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);
                            if (range.Start >= start)
                                continue;

                            break;
                        }
                    }
                    else
                    {
                        // Two misses in a row end the search. After the first miss, the start is
                        // set one past the current end and Find runs once more; for example, a
                        // miss ending at 50 in a story of length 80 retries from 51.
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
                // Only the Find and Font obtained here are released; the range argument belongs to
                // the caller.
                if (fontWithHighlight != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fontWithHighlight);
                if (currentFind != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentFind);
            }

            return null;
        }

        /// <summary>
        /// Decides whether a found run has an accepted color and returns a new Duplicate of the
        /// accepted part, or null. For a mixed run, it keeps the first contiguous block of one
        /// color and narrows the passed range to it. Example: match 10..16 with characters 10-12 in
        /// color 7 and 13-15 in color 6, and _colors {6}. Positions 10-12 are skipped, 13 sets
        /// foundColor 6 and newS 13, and 14-15 extend newE to 16, so 13..16 is returned.
        /// </summary>
        private Range CorrectHighlightedRange(Range range)
        {
            Range rng = null;

            int rangeColor = GetRangeHighlightColor(range);
            // The color that the kept block must share; it stays null until one is chosen.
            int? foundColor = null;


            if (_hasAnyHighlightColor)
            {
                // In any-color mode, a single-color run is accepted unchanged.
                if (rangeColor != HighlightcolorMixed)
                    return range.Duplicate;

                Range firstChar = null;

                // Characters is 1-based in Word, so this reads the first character's color. A
                // COMException leaves foundColor null; then no character can equal it, and the
                // scan returns null.
                try
                {
                    firstChar = range.Characters[1];
                    foundColor = GetRangeHighlightColor(firstChar);
                }
                catch (COMException) { }
                finally
                {
                    if (firstChar != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstChar);
                }
            }

            if (rangeColor == HighlightcolorMixed)
            {

                try
                {

                    int newS = -1;
                    int newE = -1;
                    // The scan moves a separate copy one character at a time, so the caller's
                    // range keeps its bounds until a block is chosen. The copy is released in
                    // finally.
                    rng = range.Duplicate;
                    if (rng != null)
                    {
                        int s = rng.Start;
                        int e = rng.End;


                        if (s < e)
                        {
                            // The scan ends at the first character that breaks a block already
                            // started, so at most one block is taken.
                            for (int pos = s; pos < e; pos++)
                            {
                                //Record one highlighted color block inside mixx area
                                rng.SetRange(pos, pos + 1);
                                if (IsProgressObjectEnabled())
                                    _progressObject.IncrementUpTo(pos);
                                int color = GetRangeHighlightColor(rng);

                                // Any-color mode: the block grows while characters match the first
                                // character's color, which starts the block at position s.
                                if (_hasAnyHighlightColor)
                                {
                                    if (foundColor == color)
                                    {
                                        if (newS == -1)
                                            newS = rng.Start;

                                        newE = rng.End;
                                    }
                                    else if (newS != -1)
                                    {
                                        break;
                                    }
                                }
                                else if (foundColor == null)
                                {
                                    // Before a color is chosen, the first character whose color is
                                    // in _colors fixes foundColor and starts the block; characters
                                    // before it are skipped.
                                    if (_colors.Contains(color))
                                    {
                                        foundColor = color;
                                        if (newS == -1)
                                            newS = rng.Start;

                                        newE = rng.End;
                                    }
                                }
                                else if (foundColor == color)
                                {
                                    // Later characters of the chosen color extend the block.
                                    if (newS == -1)
                                        newS = rng.Start;

                                    newE = rng.End;
                                }
                                else if (newS != -1)
                                {
                                    break;
                                }
                            }
                        }

                        // The caller's range itself is narrowed before duplicating, so
                        // FindFirstMatch also sees the narrowed bounds.
                        if (newS != -1)
                        {
                            range.SetRange(newS, newE);
                            return range.Duplicate;
                        }
                    }
                }
                finally
                {
                    if (rng != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rng);
                }
            }
            else
            {
                // A single-color run is accepted only when that exact color code was added.
                if (_colors.Contains(rangeColor))
                    return range.Duplicate;
            }
            return null;
        }
        #endregion
    }
}
