using System;
using System.Runtime.InteropServices;

using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// Base class for matches that replace one phrase with another.
    /// </summary>
    internal abstract class SymbolizerRuleMatchSimpleTextReplacement : SymbolizerRuleMatchBase
    {
        protected string _currentText;
        protected string _replacementText;
        protected byte _certainty;

        public SymbolizerRuleMatchSimpleTextReplacement(Word.Range workingRange, Word.Range contextRange, string currentText, string replacementText)
            : base(workingRange, contextRange)
        {
            if (string.IsNullOrEmpty(currentText)) { throw new ArgumentNullException("currentText"); }
            if (string.IsNullOrEmpty(replacementText)) { throw new ArgumentNullException("replacementText"); }

            _currentText = currentText;
            _replacementText = replacementText;
            _certainty = 100;
            // The snapshot taken here is what VerifyMatchRange compares against later, so any edit
            // to the working range after construction makes Correct refuse with RangeModified.
            _verificationText = workingRange.Text;
        }

        /// <summary>
        /// Phrase to be replaced.
        /// </summary>
        public override string Phrase
        {
            get { return _currentText;}
        }

        /// <summary>
        /// Replacement phrase.
        /// </summary>
        /// <remarks>Adopted only for quick access to one of the options (most obvious?).</remarks>
        public override string ReplacementPhrase
        {
            get { return _replacementText; }
        }

        /// <summary>
        /// Verification made for the Match. When user has an option to go approve probable
        /// corrections, the Match might have been modified.
        /// </summary>
        public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            if ((_workingRange == null) ||
                (app.IsObjectValid(_workingRange) == false))
            {
                return SymbolizerMatchVerificationResult.RangeInvalid;
            }

            // Only the text is compared, so a formatting-only change to the range still verifies
            // as OK.
            if (WordHelpers.RangeTextEquals(_workingRange, _verificationText))
            {
                return SymbolizerMatchVerificationResult.OK;
            }

            return SymbolizerMatchVerificationResult.RangeModified;
        }

        /// <summary>
        /// Probability the match is correct.
        /// </summary>
        public override byte Certainty
        {
            get { return _certainty; }
        }

        /// <param name="options">
        /// Correction options.
        /// Use 1 for the current text replacement.
        /// </param>
        public override SymbolizerMatchCorrectionResponse Correct(Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            // Option 0 means keep unchanged; any option other than 0 or 1 is reported as Fail
            // rather than ignored.
            if (options.CorrectionOption == 0) { return SymbolizerMatchCorrectionResponse.NoChange; }
            if (options.CorrectionOption != 1) { return SymbolizerMatchCorrectionResponse.Fail; } // not supported
            if (_workingRange == null) { return SymbolizerMatchCorrectionResponse.Fail; } // nothing to be done

            // Verification runs before any highlight or replacement, so a stale or edited range is
            // never touched.
            SymbolizerMatchVerificationResult verificationResult = VerifyMatchRange(app);
            if (verificationResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
                {
                    return SymbolizerMatchCorrectionResponse.RangeInvalid;
                }
                return SymbolizerMatchCorrectionResponse.RangeModified;
            }

            bool rangeIsOKFieldException = false;
            WordRangeInternalFieldResult internalFieldResult;
            // A range containing field code may only be replaced when it is a field whose result
            // is always visible; in that case the replacement is narrowed to the field result
            // further down.
            internalFieldResult = WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange, false);
            if (internalFieldResult != WordRangeInternalFieldResult.NoInternalFields)
            {
                rangeIsOKFieldException = WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(_workingRange);
                if (rangeIsOKFieldException == false) 
                { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }
            }

            Word.Range highlightRange = null;
            try
            {
                // The highlight is applied before the replacement so that it covers the original
                // span; the highlight range is released right away because the replacement uses
                // its own duplicate.
                if (options.ApplyHighlights)
                {
                    highlightRange = GetHighlightRange(_workingRange, 0, 0);
                    HighlightRange(highlightRange, options);
                }
            }
            finally // local cleanup
            {
                if (highlightRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange); }
            }

            Word.Range currentRange = null;
            try
            {
                // A duplicate is used so that shrinking to the field result does not move
                // _workingRange itself.
                currentRange = _workingRange.Duplicate;
                if (rangeIsOKFieldException)
                    WordFieldHelpers.ShrinkRangeToFieldResult(currentRange);

                // unsuperscription of symbols that do not usually are superscripted:
                string replacementPhrase = ReplacementPhrase;
                // Only ©, ® and ™ lose their superscript; other replacements keep whatever
                // formatting the text already had.
                if ((replacementPhrase == "©") ||
                    (replacementPhrase == "®") ||
                    (replacementPhrase == "™"))
                {
                    UnsuperscriptRangeIfNeeded(currentRange);
                }

                WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, ReplacementPhrase);

            }
            finally
            {
                if (currentRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentRange); }
            }
            return SymbolizerMatchCorrectionResponse.OK;
        }

        /// <summary>
        /// Note that in this particular case we do not consider white space formatting
        /// option, which is typical for the degree symbol match.
        /// </summary>
        public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            // typically available options:
            // 0 - keep as is; 1 - apply suggested modification

            if ((option != 0) && (option != 1)) { return null; }
            if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
            {
                return null;
            }

            // The caller receives this duplicate through RangeCorrectionInfo and is responsible
            // for it, so it is not released here.
            Word.Range currentRange = _workingRange.Duplicate;
            if (option == 0)
            {
                return new RangeCorrectionInfo(currentRange, currentRange.Text);
            }
            else // option == 1
            {
                return new RangeCorrectionInfo(currentRange, ReplacementPhrase);
            }
        }

        // If the range is superscripted, makes it regular. Uses Word.Font directly
        // and does not use WordFormatHelpers.RangeSetFontFormatting due to weird
        // behaviour of Intersect() method sometimes return Arguments.
        private void UnsuperscriptRangeIfNeeded(Word.Range range)
        {
            if (range == null) { return; }

            bool? isTextSuperscripted = WordHelpers.GetRangeSuperscript(range);
            // A null result means the superscript is mixed across the range; it is cleared in that
            // case too, so the whole range ends up regular.
            if ((isTextSuperscripted == null) || ((bool)isTextSuperscripted))
            {
                Word.Font font = null;
                try
                {
                    font = range.Font;
                    font.Superscript = 0;
                }
                finally // local cleanup
                {
                    if (font != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(font); }
                }
            }
        }
    }
}
