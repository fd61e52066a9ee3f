using System;
using System.Threading;
using JaldeNia.Progress;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Hands the paragraphs of a range, one at a time, to another range processor. Each paragraph
    /// range is clipped to the processed range. The processor steps the progress object for the
    /// paragraphs it gets; this class steps it for the ones it skips, so the steps still add up to
    /// the paragraph count.
    /// </summary>
    internal class ParagraphRangeEnumerator : WordRangeProcessorBase
    {
        public ParagraphRangeEnumerator()
        {
            ProcessingLimit = -1;
        }

        public IWordRangeProcessor RangeProcessor { get; set; }

        public ProcessingDirection Direction { get; set; }

        /// <summary>
        /// Stop at the first paragraph the processor reports success for.
        /// </summary>
        public bool ExitOnSuccess { get; set; }

        public bool ProcessEmptyParagraphs { get; set; }

        /// <summary>
        /// Paragraphs starting at or after this position are skipped; -1 for no limit.
        /// </summary>
        public int ProcessingLimit { get; set; }

        public MultiStepProgress ProgressObject { get; set; }

        /// <summary>
        /// Also given to the range processor.
        /// </summary>
        public override CancellationToken CancellationToken
        {
            get { return base.CancellationToken; }
            set
            {
                base.CancellationToken = value;
                if (RangeProcessor != null)
                    RangeProcessor.CancellationToken = value;
            }
        }

        public override bool Validate()
        {
            return RangeProcessor != null && RangeProcessor.Validate();
        }

        /// <summary>
        /// True when the processor reported success for any paragraph.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (RangeProcessor == null)
                throw new InvalidOperationException("RangeProcessor is not set.");

            bool result = false;
            int rangeStart = range.Start;
            int rangeEnd = range.End;
            Paragraphs paragraphs = null;
            try
            {
                paragraphs = range.Paragraphs;
                int count = paragraphs.Count;
                bool forward = Direction == ProcessingDirection.Forward;
                for (int i = forward ? 1 : count; forward ? i <= count : i >= 1; i += forward ? 1 : -1)
                {
                    if (IsCancelled)
                        break;
                    if (ProcessParagraph(paragraphs[i], rangeStart, rangeEnd, selection))
                    {
                        result = true;
                        if (ExitOnSuccess)
                            break;
                    }
                }
            }
            finally
            {
                if (paragraphs != null)
                    OfficeHelpers.ReleaseComObject(paragraphs);
            }
            return result;
        }

        private bool ProcessParagraph(Paragraph paragraph, int rangeStart, int rangeEnd, WordDocumentSelection selection)
        {
            Range paraRange = null;
            try
            {
                paraRange = paragraph.Range;
                paraRange.SetRange(System.Math.Max(paraRange.Start, rangeStart), System.Math.Min(paraRange.End, rangeEnd));
                if ((ProcessingLimit >= 0 && paraRange.Start >= ProcessingLimit)
                    || (!ProcessEmptyParagraphs && paraRange.IsEmptyParagraphRange())
                    || (selection != null && !selection.OverlapsSelection(paraRange)))
                {
                    if (ProgressObject != null)
                        ProgressObject.Increment();
                    return false;
                }
                return RangeProcessor.Process(paraRange, selection);
            }
            finally
            {
                if (paraRange != null)
                    OfficeHelpers.ReleaseComObject(paraRange);
                OfficeHelpers.ReleaseComObject(paragraph);
            }
        }
    }
}
