using System;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Unhides a range: finds each run that carries the chosen hidden formatting and clears it,
    /// counting the runs.
    /// </summary>
    internal class UnhideRangeProcessor : HideUnhideRangeProcessorBase
    {
        private int _processedCount;

        public UnhideRangeProcessor(Word.Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
        }

        public int WordVersion { get; set; }

        /// <summary>Number of runs whose hidden formatting was cleared.</summary>
        public int ProcessedCount
        {
            get { return _processedCount; }
        }

        public override bool Validate()
        {
            return _hiddenTextFormatting != HiddenTextFormatting.None;
        }

        /// <summary>
        /// Returns true when any run was unhidden; runs outside the selection are left alone.
        /// </summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            if (IsProgressObjectEnabled())
            {
                _progressObject.SetCurrentStepTotal(range.End);
                _progressObject.SetOptimumStepNotificationSize();
            }

            // Word's Find matches hidden runs only while the window shows hidden text; it is shown
            // for the search and set back afterwards.
            WordHelpers.EnableHiddenTextInRange(range);
            Word.View view = range.Document.ActiveWindow.View;
            bool hiddenTextShown = view.ShowHiddenText;

            bool result = false;
            int limit = range.End;
            Word.Find find = null;
            Word.Font font = null;
            try
            {
                view.ShowHiddenText = true;
                range.Collapse(Word.WdCollapseDirection.wdCollapseStart);
                find = range.Find;
                if (find == null)
                    return false;

                find.ClearFormatting();
                find.Text = "";
                find.Forward = true;
                find.Wrap = Word.WdFindWrap.wdFindStop;
                find.Format = true;
                font = find.Font;
                SetHiddenFormatting(font, true);

                while (!IsCancelled && find.Execute(Replace: Word.WdReplace.wdReplaceNone) && find.Found && range.Start < limit)
                {
                    if (IsProgressObjectEnabled())
                        _progressObject.IncrementUpTo(range.Start);

                    bool inSelection = true;
                    bool goOn = true;
                    if (selection != null)
                    {
                        bool errorRaised;
                        inSelection = selection.InSelectionShrinkable(range, out goOn, out errorRaised);
                    }

                    if (inSelection && range.Start < range.End)
                    {
                        Word.Font rangeFont = range.Font;
                        try
                        {
                            SetHiddenFormatting(rangeFont, false);
                        }
                        finally
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeFont);
                        }
                        _processedCount++;
                        result = true;
                    }

                    // The search goes on after the run; a collapse that does not move forward ends it.
                    int end = range.End;
                    range.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                    if (!goOn || range.Start < end || range.Start >= limit)
                        break;
                }
            }
            finally
            {
                view.ShowHiddenText = hiddenTextShown;
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                if (find != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
            }

            if (IsCancelled)
                return false;

            if (IsProgressObjectEnabled())
            {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }
            return result;
        }

        /// <summary>
        /// Sets (on) or clears the font attribute that stands for hidden text; on a find's font it
        /// is the search condition.
        /// </summary>
        private void SetHiddenFormatting(Word.Font font, bool on)
        {
            if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
                font.DoubleStrikeThrough = on ? -1 : 0;
            else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
                font.Animation = on ? Word.WdAnimation.wdAnimationMarchingRedAnts : Word.WdAnimation.wdAnimationNone;
            else
                font.Hidden = on ? -1 : 0;
        }
    }
}
