/*
 * Holds the shared state and Word-range helpers for a match found in a document. Each match keeps
 * a working range, which is the text that gets verified and replaced, an optional context range,
 * and a verification snapshot string that subclasses fill in. Subclasses supply the check type,
 * the options, verification and the update logic. The base class falls back to the working range
 * when no context range was given, and reads range text as an empty string when Word raises a COM
 * error. The expand and highlight helpers return new duplicate ranges, and the caller must release
 * them; ReleaseComObjects drops the two held ranges.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia;
using JaldeNia.Strings;
using JaldeNia.Office.Word;
using JaldeNia.Office;
using Microsoft.Office.Interop.Word;

namespace MinoVel {
    internal abstract class PfcMatchBase : IPfcMatch {

        /// <summary>
        /// The range the match acts on; the constructor rejects null, so it is set from
        /// construction until ReleaseComObjects clears it.
        /// </summary>
        protected Range _workingRange;
        /// <summary>
        /// May be null; ContextRange and GetContextRangeText then use the working range in its
        /// place.
        /// </summary>
        protected Range _contextRange;
        /// <summary>
        /// Text captured by the subclass when the match is built, so later verification can tell
        /// whether the document was edited since.
        /// </summary>
        protected string _verificationText;

        public abstract PfcCheckType CheckType { get; }

        public abstract string Description { get; }

        public abstract List<PfcMatchModificationOption> ModificationOptions { get; }
        public abstract PfcMatchModificationOption DefaultModificationOption { get; }

        public abstract PfcMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app);

        public abstract PfcMatchUpdateResponse Update(Microsoft.Office.Interop.Word.Application app, PfcMatchUpdateOptions options);

        public abstract RangeCorrectionInfo GetUpdateInfo(Microsoft.Office.Interop.Word.Application app, int option);

        public abstract byte Certainty { get; }

        // Constructor

        public PfcMatchBase() { }

        /// <summary>
        /// Only the working range is required; a null context range is allowed and handled by the
        /// fallbacks below.
        /// </summary>
        public PfcMatchBase(Range workingRange, Range contextRange) {
            if (workingRange == null) { throw new ArgumentNullException("workingRange"); }
            this._workingRange = workingRange;
            this._contextRange = contextRange;
        }

        // Properties

        public virtual Range WorkingRange {
            get { return this._workingRange; }
            private set { this._workingRange = value; }
        }

        public virtual Range ContextRange {
            get {
                // Callers therefore never get null here while the working range is still held.
                if (this._contextRange == null) { return this._workingRange; }
                return this._contextRange;
            }
            private set { this._contextRange = value; }
        }

        /// <summary>
        /// Zero offsets by default; subclasses that need a sorting adjustment override this.
        /// </summary>
        public virtual RangeOffsets SortingRangeOffsets {
            get { return new RangeOffsets(0, 0); }
        }

        public virtual MatchModificationSide ModificationSide { get { return MatchModificationSide.None; } }

        public virtual int StoryIndex { get; set; }

        // Methods

        public virtual void ReleaseComObjects() {
            // Each range is released on its own, so a failure on one does not stop the other; a
            // field is nulled only after its release succeeds, and on ArgumentException it keeps
            // its reference.
            if (this._workingRange != null) {
                try {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(this._workingRange);
                    this._workingRange = null;
                }
                catch (ArgumentException) {
                    // Already released -- indicates redundancy, but can ignore
                }
            }

            if (this._contextRange != null) {
                try {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(this._contextRange);
                    this._contextRange = null;
                }
                catch (ArgumentException) {
                    // Already released -- indicates redundancy, but can ignore
                }
            }
        }

        /// <summary>
        /// No-op by default, so calling it on a match type that does not support selection is
        /// harmless.
        /// </summary>
        public virtual void ScrollToRangeAndSelect(Microsoft.Office.Interop.Word.Application app) {
            // Operation will be carried out in classes which support it
        }

        public virtual bool IsRangeContextValid() {
            return true;
        }

        public virtual bool IsRangeProtectable() {
            return true;
        }

        public bool IsConfidentMatch {
            // Certainty is a byte, so any value from 100 to 255 counts as confident.
            get { return (this.Certainty >= 100); }
        }

        /// <summary>
        /// A COMException, for example from a range Word no longer backs, yields an empty string
        /// instead of propagating.
        /// </summary>
        protected string GetWorkingRangeText() {
            try {
                return this._workingRange.Text;
            }
            catch (COMException) {
            }
            return string.Empty;
        }

        protected string GetContextRangeText() {
            try {
                // Reads the context range when present, otherwise the working range, matching the
                // ContextRange getter.
                return (this._contextRange ?? this._workingRange).Text;
            }
            catch (COMException) {
            }
            return string.Empty;
        }

        protected string GetRangeText(Range range) {
            try {
                return range.Text;
            }
            catch (COMException) {
            }
            return string.Empty;
        }

        /// <summary>
        /// Widens origRange outward on each side across spaces to take in the nearest printable
        /// character, within the same paragraph. Example: in "ab  x  cd" with origRange on x, the
        /// start walks back over two spaces to 'b' and the end walks forward to 'c', giving "b  x
        /// c". If a boundary character is reached first, that side stays at origRange's own edge.
        /// The result is a new duplicate range that the caller owns.
        /// </summary>
        protected Range ExpandRangeToAdjacentPrintableCharsInSameParagraph(Range origRange, bool breakOnLineBreak = false) {

            // Get smallest printable char run containing range

            int elemEnd = origRange.End;
            // Both bounds default to origRange's own edges and change only when a printable
            // character is found.
            int charRunStart = origRange.Start;
            Range startRange = null;
            try {
                startRange = origRange.Duplicate;
                startRange.Collapse(WdCollapseDirection.wdCollapseStart);
                int nextStart = 0;
                do {
                    // MoveStart returns a negative count when it moved and 0 at the start of the
                    // story, which ends the loop.
                    nextStart = startRange.MoveStart(WdUnits.wdCharacter, -1);
                    if (nextStart < 0) {
                        string text = startRange.Text;
                        if (string.IsNullOrEmpty(text)) { break; }
                        char chr = text[0];
                        if ((chr == '\r')
                                || (chr == '\f')
                                || (chr == '\u000E')
                                || (chr == '\a')) {
                            break;
                        }
                        // Vertical tab stops the walk only when the caller asks for it; otherwise
                        // it passes the IsSpace test or the printable test like any other
                        // character.
                        if (breakOnLineBreak && (chr == '\v')) {
                            break;
                        }
                        else if (! StringHelpers.IsSpace(chr)) {
                            charRunStart = startRange.Start;
                            break;
                        }
                        else {
                            // Collapsing leaves an empty range one character further back, so the
                            // next MoveStart looks at exactly one earlier character.
                            startRange.Collapse(WdCollapseDirection.wdCollapseStart);
                        }
                    }
                } while (nextStart < 0);
            }
            finally {
                if (startRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(startRange); }
            }

            // Expand smallest printable char run containing range to printable chars surrounding it

            Range endRange = null;
            try {
                endRange = origRange.Duplicate;
                endRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                int nextEnd = 0;
                do {
                    // Mirrors the backward walk: MoveEnd returns a positive count when it moved
                    // and 0 at the end of the story.
                    nextEnd = endRange.MoveEnd(WdUnits.wdCharacter, 1);
                    if (nextEnd > 0) {
                        string text = endRange.Text;
                        if (string.IsNullOrEmpty(text)) { break; }
                        char chr = text[0];
                        if (   (chr == '\r')
                                || (chr == '\f')
                                || (chr == '\u000E')
                                || (chr == '\a')) {
                            break;
                        }
                        if (breakOnLineBreak && (chr == '\v')) {
                            break;
                        }
                        else if (! StringHelpers.IsSpace(chr)) {
                            elemEnd = endRange.End;
                            break;
                        }
                        else {
                            endRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        }
                    }
                } while (nextEnd > 0);
            }
            finally {
                if (endRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(endRange); }
            }

            // A fresh duplicate is returned so that origRange is left unchanged; the caller must
            // release it.
            Range maxPrintableRange = origRange.Duplicate;
            maxPrintableRange.SetRange(charRunStart, elemEnd);
            return maxPrintableRange;
        }

        /// <summary>
        /// Returns a duplicate of correctionRange widened by up to charsBefore and charsAfter
        /// characters, stopping short of any control character other than tab. Example: with
        /// charsBefore 1 and a paragraph mark just before the range, MoveStart takes in the '\r',
        /// the check sees a code below space, and Start + 1 undoes the move.
        /// </summary>
        protected Range GetHighlightRange(Range correctionRange, int charsBefore = 0, int charsAfter = 0) {

            if (correctionRange == null) { throw new ArgumentNullException("correctionRange"); }

            int moveResult;
            Range highlightRange = correctionRange.Duplicate;

            // Move highlight range back before changeable element

            if (charsBefore > 0) {
                int count = 0;
                do {
                    // Each step adds one character at the front, so text[0] is the character just
                    // taken in.
                    moveResult = highlightRange.MoveStart(WdUnits.wdCharacter, -1);
                    if (moveResult < 0) {
                        // Must have moved back

                        string text = highlightRange.Text;
                        if (string.IsNullOrEmpty(text)) { break; }

                        char chr = text[0];
                        // Any code below space except tab counts as leaving the printable run.
                        if ((chr < ' ') && (chr != '\t')) {
                            // Gone back too far, gone past start of printable character range, so advance one

                            highlightRange.Start = (highlightRange.Start + 1);
                            break;
                        }
                    }
                    // The count goes up even on a failed move, but a move result of 0 ends the
                    // loop anyway.
                    count++;
                } while ((moveResult < 0) && (count < charsBefore));
            }

            // Move highlight range after changeable element

            if (charsAfter > 0) {
                int count = 0;
                do {
                    moveResult = highlightRange.MoveEnd(WdUnits.wdCharacter, 1);
                    if (moveResult > 0) {
                        // Must have moved forward

                        string text = highlightRange.Text;
                        if (string.IsNullOrEmpty(text)) { break; }

                        // MoveEnd grows the range at its end, so the new character is the last one
                        // in the text.
                        char chr = text[(text.Length - 1)];
                        if ((chr < ' ') && (chr != '\t')) {
                            // Gone forward too far, gone past end of printable character range, so precede one

                            highlightRange.End = (highlightRange.End - 1);
                            break;
                        }
                    }
                    count++;
                } while ((moveResult > 0) && (count < charsAfter));
            }

            return highlightRange;
        }

        /// <summary>
        /// Does nothing for a null or empty range, or when the colour is wdAuto, so callers can
        /// pass these through unchecked.
        /// </summary>
        protected void HighlightRange(Range highlightRange, WdColorIndex highlightColor) {

            if (highlightRange == null) { return; }

            if (highlightRange.End == highlightRange.Start) { return; }

            if (highlightColor != WdColorIndex.wdAuto) {
                highlightRange.HighlightColorIndex = highlightColor;
            }
        }

        /// <summary>
        /// Gives the context edges relative to the working edges. Example: a working range of 10 to
        /// 15 and a context range of 8 to 20 give a startOffset of -2 and an endOffset of 5.
        /// </summary>
        protected void GetRangeOffsets(Range workingRange, Range contextRange, ref int startOffset, ref int endOffset) {
            startOffset = (contextRange.Start - workingRange.Start);
            endOffset = (contextRange.End - workingRange.End);
        }
    }

}
