/*
 * Represents one rule match in a Word document. It holds the range to change and an optional wider
 * context range, and it gives derived matches shared helpers. Derived classes supply the rule, the
 * phrases, the options, the certainty, verification and correction. The base supplies diagnostics,
 * default sorting offsets and modification side, text reads that return an empty string on a COM
 * failure, and highlighting. GetHighlightRange widens a copy of a correction range, and
 * HighlightRange then colours it by certainty. ReleaseComObjects frees both ranges and sets the
 * fields to null, so it belongs at the end of a match's life.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Shared state and helpers for rule matches: the range to change, an optional wider context
    /// range, and the text used to spot later edits.
    /// </summary>
    internal abstract class SymbolizerRuleMatchBase : ISymbolizerRuleMatch
    {
        /// <summary>
        /// Not null after construction, because the constructor throws on null; only
        /// ReleaseComObjects sets it to null.
        /// </summary>
        protected Range _workingRange;
        /// <summary>
        /// Optional: the constructor accepts null, and SetSortingRangeOffsets leaves the offsets
        /// untouched when it is missing.
        /// </summary>
        protected Range _contextRange;
        protected string _verificationText;

        /// <summary>
        /// The correction option that leaves the match as it is.
        /// </summary>
        protected const int IgnoreCode = SymbolizerModificationOptionLibrary.OPTION_KEEPUNCHANGED;

        public abstract SymbolizerRuleType Rule { get; }
        public abstract string Phrase { get; }
        public abstract string ReplacementPhrase { get; }
        public abstract string Description { get; }
        public abstract List<SymbolizerRuleMatchModificationOption> ModificationOptions { get; }
        public abstract SymbolizerRuleMatchModificationOption DefaultModificationOption { get; }
        /// <summary>
        /// A percentage: HighlightRange treats 100 and above as certain, and GetDiagnosticInfo
        /// prints it followed by '%'.
        /// </summary>
        public abstract byte Certainty { get; }

        public abstract SymbolizerMatchVerificationResult VerifyMatchRange(Application app);
        public abstract SymbolizerMatchCorrectionResponse Correct(Application app, SymbolizerMatchCorrectionOptions options);
        public abstract RangeCorrectionInfo GetCorrectionInfo(Application app, int option);

        /// <summary>
        /// Only the working range is required. From here on, both ranges are released by
        /// ReleaseComObjects.
        /// </summary>
        public SymbolizerRuleMatchBase(Range workingRange, Range contextRange)
        {
            if (workingRange == null) { throw new ArgumentNullException("workingRange"); }
            _workingRange = workingRange;
            _contextRange = contextRange;
        }

        public virtual Range WorkingRange
        {
            get { return _workingRange; }
        }

        /// <summary>
        /// The default is no offset between the ranges; derived matches can override it, for
        /// example with values from SetSortingRangeOffsets.
        /// </summary>
        public virtual RangeOffsets SortingRangeOffsets
        {
            get { return new RangeOffsets(0, 0); }
        }

        public virtual MatchModificationSide ModificationSide
        {
            get { return MatchModificationSide.None; }
        }

        public virtual bool IsRangeContextValid()
        {
            return true;
        }

        public virtual string GetDiagnosticInfo()
        {
            // A working range from 120 to 122 prints as "[120-122]"; after ReleaseComObjects it
            // prints as "[-]".
            string range = (_workingRange == null) ? "-" : string.Format("{0}-{1}", _workingRange.Start, _workingRange.End);
            return string.Format("{0} [{1}] '{2}' -> '{3}' ({4}%)", Rule, range, Phrase, ReplacementPhrase, Certainty);
        }

        public virtual void ReleaseComObjects()
        {
            if (_workingRange != null)
            {
                // If the release helper throws ArgumentException, the exception is swallowed and
                // the assignment after the call is skipped, so the field keeps its reference.
                try
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(_workingRange);
                    _workingRange = null;
                }
                catch (ArgumentException) { }
            }
            if (_contextRange != null)
            {
                try
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(_contextRange);
                    _contextRange = null;
                }
                catch (ArgumentException) { }
            }
        }

        protected string GetWorkingRangeText()
        {
            // A COMException from reading Range.Text is turned into an empty string, so callers
            // get text or "" but no COM error.
            try { return _workingRange.Text; }
            catch (COMException) { }
            return string.Empty;
        }

        protected string GetContextRangeText()
        {
            try { return _contextRange.Text; }
            catch (COMException) { }
            return string.Empty;
        }

        /// <summary>
        /// Offsets of the second range from the first: a context starting two characters earlier
        /// gives a startOffset of -2. Without a second range both stay 0.
        /// </summary>
        protected void SetSortingRangeOffsets(Range workingRange, Range contextRange, ref int startOffset, ref int endOffset)
        {
            if (workingRange == null || contextRange == null) { return; }
            // The end offset is positive when the context ends later: a working range 10-12 with a
            // context of 8-15 gives -2 and 3.
            startOffset = (contextRange.Start - workingRange.Start);
            endOffset = (contextRange.End - workingRange.End);
        }

        protected Range GetHighlightRange(Range correctionRange, int charsBefore = 0, int charsAfter = 0)
        {
            if (correctionRange == null) { throw new ArgumentNullException("correctionRange"); }

            // Works on a duplicate so the correction range passed in keeps its own bounds.
            Range highlightRange = correctionRange.Duplicate;
            for (int count = 0; count < charsBefore; count++)
            {
                // MoveStart returns the number of characters moved, which is negative when moving
                // back. A result of 0 or more means the start could not move, as at the document
                // start, so widening stops.
                if (highlightRange.MoveStart(WdUnits.wdCharacter, -1) >= 0) { break; }
                string text = highlightRange.Text;
                if (string.IsNullOrEmpty(text)) { break; }
                // The newly included character is at text[0]. With a range 10-12, charsBefore 2,
                // 'x' at 9 and a paragraph mark at 8, the start goes to 9, then to 8, and then
                // back to 9, giving 9-12.
                if ((text[0] < ' ') && (text[0] != '\t'))
                {
                    // Gone past the start of the printable characters, so advance one
                    highlightRange.Start = highlightRange.Start + 1;
                    break;
                }
            }
            for (int count = 0; count < charsAfter; count++)
            {
                // MoveEnd returns a positive count when the end moved; 0 means the document end
                // was reached.
                if (highlightRange.MoveEnd(WdUnits.wdCharacter, 1) <= 0) { break; }
                string text = highlightRange.Text;
                if (string.IsNullOrEmpty(text)) { break; }
                // The character just added is the last one of the range text; a control character
                // other than tab is taken back out again.
                char chr = text[text.Length - 1];
                if ((chr < ' ') && (chr != '\t'))
                {
                    highlightRange.End = highlightRange.End - 1;
                    break;
                }
            }
            return highlightRange;
        }

        /// <summary>
        /// Highlights in the options' confident colour when the match is certain (100), else in the
        /// uncertain colour; an empty range or "no highlight" leaves the text as it is.
        /// </summary>
        protected void HighlightRange(Range highlightRange, SymbolizerMatchCorrectionOptions options)
        {
            if (highlightRange == null || options == null) { return; }
            // A collapsed range has no characters to colour.
            if (highlightRange.End == highlightRange.Start) { return; }

            WdColorIndex color = (Certainty >= 100) ? options.ConfidentHightlightColor : options.UncertainHightlightColor;
            // wdAuto is skipped as well as wdNoHighlight, so either setting leaves the existing
            // highlight as it is.
            if (color != WdColorIndex.wdNoHighlight && color != WdColorIndex.wdAuto)
            {
                highlightRange.HighlightColorIndex = color;
            }
        }
    }
}
