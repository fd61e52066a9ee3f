/*
 * Scrolls Word's current selection into view and, when it is empty or lies on a single line,
 * flashes a small surrounding range so it is easy to spot. FindSelection takes the selection's
 * range and hands it to FindNormalSelection. That method scrolls via ScrollToObject and decides
 * whether to blink. ExpandAndBlinkRange then widens the range with GetBlinkableRange, and
 * BlinkRange alternates between selecting it and collapsing the selection. The three clamped
 * properties set the width, timing and count of the flashing, and each method releases in a
 * finally block the COM objects it obtains from Word.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace JaldeNia.Office.Word
{
    using Math = System.Math;
    internal class WordSelectionFinder
    {
        /// <summary>
        /// Target horizontal distance, in points, between the two ends of the flashed range;
        /// GetBlinkableRange stops growing once the ends are at least this far apart.
        /// </summary>
        private const int DefaultRangeWidthPoints = 20;
        /// <summary>
        /// Lower bounds enforced by the property setters, so a flash is never narrower than 5
        /// points and no phase is shorter than 50 ms.
        /// </summary>
        private const int MinRangeWidthPoints = 5;
        private const int DefaultBlinkDelayMs = 500;
        private const int MinBlinkDelayMs = 50;
        private const int DefaultBlinkingRepetitions = 2;

        private int _rangeWidthPoints;
        private int _blinkDelayMs;
        private int _blinkingRepetitions;

        public WordSelectionFinder()
        {
            _rangeWidthPoints = DefaultRangeWidthPoints;
            _blinkDelayMs = DefaultBlinkDelayMs;
            _blinkingRepetitions = DefaultBlinkingRepetitions;
        }

        public int RangeWidthPoints
        {
            get { return _rangeWidthPoints; }
            set
            {
                // Values below the minimum are clamped, e.g. setting 2 stores 5.
                _rangeWidthPoints = value < MinRangeWidthPoints ? MinRangeWidthPoints : value;
            }
        }

        public int BlinkingDelay
        {
            get { return _blinkDelayMs; }
            set
            {
                // Clamped the same way, so a delay of 10 becomes 50 ms; the delay is used for both
                // the highlighted and the collapsed phase of each blink.
                _blinkDelayMs = value < MinBlinkDelayMs ? MinBlinkDelayMs : value;
            }
        }

        public int BlinkingRepetitions
        {
            get { return _blinkingRepetitions; }
            set
            {
                // Zero or negative counts become 1, so a blink that runs flashes at least once.
                _blinkingRepetitions = value < 1 ? 1 : value;
            }
        }

        /// <summary>
        /// Scrolls the application's selection into view and flashes it.
        /// </summary>
        public void FindSelection(Microsoft.Office.Interop.Word.Application app)
        {
            // Without an application there is no selection to query, so the call returns silently.
            if (null == app)
            {
                return;
            }
            Microsoft.Office.Interop.Word.Selection selection = null;
            Microsoft.Office.Interop.Word.Range range = null;
            // Selection and range are released here even if FindNormalSelection throws; none of
            // the callees release them.
            try
            {
                selection = app.Selection;
                range = selection.Range;
                // The boolean result is ignored here.
                FindNormalSelection(app, range, selection);
            }
            finally
            {
                if (null != range)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }
                if (null != selection)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
                }
            }
        }

        private bool FindNormalSelection(Microsoft.Office.Interop.Word.Application app, Microsoft.Office.Interop.Word.Range range,
            Microsoft.Office.Interop.Word.Selection selection)
        {
            // Scrolling happens before any decision, so selections that span several lines and are
            // never flashed are still brought into view.
            ScrollToObject(app, range);
            // if its an empty selection just expand until we have something 
            Microsoft.Office.Interop.Word.Characters chars = null;
            try
            {
                chars = range.Characters;
                // A caret has no characters, so it is widened before flashing; the single-line
                // check below still runs afterwards.
                if (chars.Count == 0)
                {
                    ExpandAndBlinkRange(range, selection);
                }
            }
            finally
            {
                if (null != chars)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(chars);
                }
            }
            // Compare the line and page of the last and the first character
            // of the range to see if the range lies on a single line.

            Microsoft.Office.Interop.Word.Range zeroStart = null, zeroEnd = null;
            try
            {
                // zeroStart covers the last character of the range, zeroEnd the first one
                zeroStart = range.Duplicate;
                zeroStart.Collapse(WdCollapseDirection.wdCollapseEnd);
                zeroStart.MoveStart(WdUnits.wdCharacter, -1);
                zeroEnd = range.Duplicate;
                zeroEnd.Collapse(WdCollapseDirection.wdCollapseStart);
                zeroEnd.MoveEnd(WdUnits.wdCharacter, 1);
                // Comparing the page as well as the line keeps two characters with the same line
                // number on different pages from counting as one line.
                int lineZe = (int)zeroEnd.Information[WdInformation.wdFirstCharacterLineNumber];
                int lineZs = (int)zeroStart.Information[WdInformation.wdFirstCharacterLineNumber];
                int pageZe = (int)zeroEnd.Information[WdInformation.wdActiveEndPageNumber];
                int pageZs = (int)zeroStart.Information[WdInformation.wdActiveEndPageNumber];
                if (lineZs == lineZe && pageZs == pageZe)
                {
                    // single line, redefine by expanding to both sides
                    return ExpandAndBlinkRange(range, selection);
                }
            }
            finally
            {
                if (null != zeroEnd)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(zeroEnd);
                }
                if (null != zeroStart)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(zeroStart);
                }
            }
            // Ranges over several lines are only scrolled to, not flashed, and still report
            // success.
            return true;

        }

        private bool ExpandAndBlinkRange(Microsoft.Office.Interop.Word.Range range, Microsoft.Office.Interop.Word.Selection selection)
        {
          
            Microsoft.Office.Interop.Word.Range blinkingRange = null;

            try
            {
                // The returned range is owned by this method and released in the finally.
                blinkingRange = GetBlinkableRange(range);
                if (null == blinkingRange)
                {
                    // Reports that nothing was flashed.
                    return false;
                }
                // A zero-width result is given one character so that selecting it shows a
                // highlight rather than a bare caret.
                if (blinkingRange.Start == blinkingRange.End)
                {
                    blinkingRange.End = blinkingRange.Start + 1;
                }
                BlinkRange(range, blinkingRange, selection);
            }
            finally
            {
                if (null != blinkingRange)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(blinkingRange);
                }
            }

            return true;
        }

        private void BlinkRange(Microsoft.Office.Interop.Word.Range origRange, Microsoft.Office.Interop.Word.Range blinkingRange, Microsoft.Office.Interop.Word.Selection selection)
        {

            if (null == origRange)
            {
                return;
            }

            if (null == blinkingRange)
            {
                return;
            }

            if (null == selection)
            {
                return;
            }

            // Each repetition is a highlighted phase and a collapsed phase of _blinkDelayMs each,
            // so with the defaults it takes 2 × (500 + 500) = 2000 ms, during which Thread.Sleep
            // blocks the calling thread.
            for (var i = 1; i <= _blinkingRepetitions; i++)
            {
                blinkingRange.Select();
                // DoEvents lets pending window messages of this thread be handled before sleeping,
                // so the new selection state can be painted.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(_blinkDelayMs);
                // Collapsing to the end removes the highlight and leaves the caret inside the
                // flashed area.
                selection.Collapse(WdCollapseDirection.wdCollapseEnd);
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(_blinkDelayMs);
            }

            // Reselects the range captured before blinking, giving back the selection the user
            // had.
            origRange.Select();
        }

        /// <summary>
        /// Example with characters about 5 points wide and the default width of 20: a caret at
        /// x=100 measures width 0 and grows to 2 characters. The next pass measures 95..105, width
        /// 10, and grows to 4 characters. The pass after that measures 90..110, and width 20 ends
        /// the loop. The caller owns the returned range and must release it.
        /// </summary>
        private Microsoft.Office.Interop.Word.Range GetBlinkableRange(Microsoft.Office.Interop.Word.Range range)
        {

            //The start baseline starts at the start of the range, the end baseline at its end.
            //Our search will be to expand until we get the specified number of points,
            //or until neither baseline can move any further within the first paragraph and line.

            var searchRange = range.Duplicate;
            Microsoft.Office.Interop.Word.Range targetStartBaseline = null, targetEndBaseline = null;
            Microsoft.Office.Interop.Word.Range endPara = null;
            Microsoft.Office.Interop.Word.Paragraph firstPara = null;
            Microsoft.Office.Interop.Word.Paragraphs paras = null;

            try
            {
                paras = searchRange.Paragraphs;
                // Paragraphs is 1-based in COM, so this is the paragraph holding the range start;
                // its Range, endPara, bounds the growth on both sides.
                firstPara = paras[1];
                endPara = firstPara.Range;

                targetStartBaseline = range.Duplicate;
                targetEndBaseline = range.Duplicate;

                targetStartBaseline.Collapse(WdCollapseDirection.wdCollapseStart);
                targetEndBaseline.Collapse(WdCollapseDirection.wdCollapseEnd);

                // Line of the original start; both ends must stay on this line.
                var lineFirstStart =
                    (int)targetStartBaseline.Information[WdInformation.wdFirstCharacterLineNumber];

                float width;
                int previousLength;
                do
                {
                    // Recorded so the loop condition can stop once a pass adds no characters.
                    previousLength = searchRange.End - searchRange.Start;
                    var xStart = (float)targetStartBaseline.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                    var xEnd = (float)targetEndBaseline.Information[WdInformation.wdHorizontalPositionRelativeToPage];
                    if (xStart < 0f)
                    {
                        break; //we've gone outside the page!
                    }

                    if (xEnd < 0f)
                    {
                        break;
                    }

                    width = Math.Abs(xEnd - xStart);
                    if (width >= _rangeWidthPoints)
                    {
                        break;
                    }

                    // MoveStart and MoveEnd return how many characters they moved, 0 at the
                    // document's start or end; they leave each baseline one character wide until
                    // it is collapsed below.
                    var movedStart = targetStartBaseline.MoveStart(WdUnits.wdCharacter, -1);
                    var movedEnd = targetEndBaseline.MoveEnd(WdUnits.wdCharacter, 1);
                    if (movedStart == 0 && movedEnd == 0)
                    {
                        break;
                    }

                    //Some part of the selection is outside the paragraph
                    if (targetStartBaseline.Start < endPara.Start)
                    {
                        // Pinned to the paragraph edge and counted as unmoved, so this side stops
                        // contributing.
                        targetStartBaseline.SetRange(endPara.Start, endPara.Start);
                        movedStart = 0;
                    }
                    else
                    {
                        // Otherwise it returns to zero width at its new, earlier position.
                        targetStartBaseline.Collapse(WdCollapseDirection.wdCollapseStart);
                    }

                    if (targetEndBaseline.End > endPara.End)
                    {
                        targetEndBaseline.SetRange(endPara.End, endPara.End);
                        movedEnd = 0;
                    }
                    else
                    {
                        targetEndBaseline.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }

                    if (movedStart == 0 && movedEnd == 0)
                    {
                        break; //no more room in either direction, cannot expand
                    }

                    //different line
                    if ((int)targetStartBaseline.Information[WdInformation.wdFirstCharacterLineNumber] != lineFirstStart)
                    {
                        // searchRange still holds the previous pass's bounds, so this undoes the
                        // step that crossed onto another line.
                        targetStartBaseline.SetRange(searchRange.Start, searchRange.Start);
                        movedStart = 0;
                    }

                    if ((int)targetEndBaseline.Information[WdInformation.wdFirstCharacterLineNumber] != lineFirstStart)
                    {
                        targetEndBaseline.SetRange(searchRange.End, searchRange.End);
                        movedEnd = 0;
                    }

                    // The search range only widens here, to the span between the two baselines.
                    searchRange.SetRange(targetStartBaseline.Start, targetEndBaseline.End);

                    if (movedStart == 0 && movedEnd == 0)
                    {
                        break;
                    }

                    // Re-collapsing keeps each baseline at a single point, so next pass measures
                    // positions, not spans.
                    targetStartBaseline.Collapse(WdCollapseDirection.wdCollapseStart);
                    targetEndBaseline.Collapse(WdCollapseDirection.wdCollapseEnd);
                } while (width < _rangeWidthPoints && searchRange.End - searchRange.Start > previousLength);
            }
            finally
            {
                if (targetStartBaseline != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(targetStartBaseline);
                }

                if (targetEndBaseline != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(targetEndBaseline);
                }

                if (endPara != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endPara);
                }

                if (firstPara != null)
                {

                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstPara);
                }

                if (paras != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
                }

            }

            // searchRange is not released in the finally because ownership passes to the caller.
            return searchRange;
        }

        /// <summary>
        /// Sets the passed object into view in the word app window.
        /// </summary>
        /// <param name="obj">Can be Range, Selection or InlineShape</param>
        private void ScrollToObject(Microsoft.Office.Interop.Word.Application app, object obj, bool displayHiddenText = false)
        {
            // Without an application there is no window to scroll.
            if (null == app)
            {
                return;
            }
            Window win = null;
            Microsoft.Office.Interop.Word.View view = null;
            try
            {
                win = app.ActiveWindow;
                if (null != win)
                {
                    // Hidden text is only turned on when requested; FindNormalSelection uses the
                    // default false.
                    if (displayHiddenText)
                    {
                        view = win.View;
                        if ((null != view) && (!view.ShowHiddenText))
                        {
                            view.ShowHiddenText = true;
                        }
                    }
                    win.ScrollIntoView(obj);
                }
            }
            catch (COMException)
            {
                return;
            }
            finally
            {
                if (null != view)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
                }
                if (null != win)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(win);
                }
            }
        }

    }
}
