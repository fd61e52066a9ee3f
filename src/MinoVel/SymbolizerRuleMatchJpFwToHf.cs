/*
 * Represents a run of full-width text that can be converted to half-width. The text found at match
 * time is kept in _verificationText. It serves as the Phrase, as the reference VerifyMatchRange
 * compares the live range against, and as the source of every replacement string. Correct verifies
 * the range and refuses ranges that overlap a field, except always-visible fields, where it
 * narrows the edit to the field result. It then optionally highlights and replaces a duplicate of
 * the working range through ReplaceRangeWithFormatting.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JaldeNia;
using JaldeNia.Globalization;
using JaldeNia.Office.Word;

namespace MinoVel
{
    internal class SymbolizerRuleMatchJpFwToHf : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// This code is looked up in the option library together with JpFwToHf, so the same number
        /// can stand for a different option under other rules; Correct accepts only this code and
        /// IgnoreCode.
        /// </summary>
        private const Int32 OptionReplaceCode = 1;

        public SymbolizerRuleMatchJpFwToHf(Microsoft.Office.Interop.Word.Range workingRange, Microsoft.Office.Interop.Word.Range contextRange, String currentText)
            : base(workingRange, contextRange)
        {
            // Null and empty text both throw, because this text is the only reference used for
            // verification and conversion.
            if (String.IsNullOrEmpty(currentText))
            {
                throw new ArgumentNullException("currentText");
            }

            // Unlike the nbsp matches, the working range is not collapsed: VerifyMatchRange needs
            // it to hold exactly this text.
            _verificationText = currentText;
        }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.JpFwToHf; }
        }

        public override String Phrase
        {
            get { return _verificationText; }
        }

        public override String ReplacementPhrase
        {
            get { return GetReplacementText(); }
        }

        public override String Description
        {
            get { return Properties.Resources.Symbolizer_Rule_Ja_FwToHf; }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                return new List<SymbolizerRuleMatchModificationOption>
                {
                    SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged,
                    SymbolizerModificationOptionLibrary.Instance.QueryOption(OptionReplaceCode, SymbolizerRuleType.JpFwToHf)
                };
            }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get { return SymbolizerModificationOptionLibrary.Instance.QueryOption(OptionReplaceCode, SymbolizerRuleType.JpFwToHf); }
        }

        public override SymbolizerMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            if (_workingRange == null || !app.get_IsObjectValid(_workingRange))
            {
                return SymbolizerMatchVerificationResult.RangeInvalid;
            }

            // Any change to the text inside the range since the match was made, including an
            // earlier conversion, makes this RangeModified.
            if (_workingRange.RangeTextEquals(_verificationText))
            {
                return SymbolizerMatchVerificationResult.OK;
            }

            return SymbolizerMatchVerificationResult.RangeModified;
        }

        public override Byte Certainty
        {
            get { return 100; }
        }

        public override SymbolizerMatchCorrectionResponse Correct(Microsoft.Office.Interop.Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            if (options.CorrectionOption == IgnoreCode)
            {
                return SymbolizerMatchCorrectionResponse.NoChange;
            }
            else if (options.CorrectionOption != OptionReplaceCode) // this rule can only respond to a subset of possible codes
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            if (_workingRange == null)
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            SymbolizerMatchVerificationResult verificationResult = VerifyMatchRange(app);

            if (verificationResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
                {
                    return SymbolizerMatchCorrectionResponse.RangeInvalid;
                }

                return SymbolizerMatchCorrectionResponse.RangeModified;
            }

            // Records whether a field overlap is tolerated; when true, the replacement below is
            // narrowed to the field result.
            Boolean exceptForVisibleField = false;
            
            if (_workingRange.RangeGetInternalFieldInfo(false) != WordRangeInternalFieldResult.NoInternalFields)
            {
                exceptForVisibleField = _workingRange.RangeIsFieldExceptAlwaysVisibleField();

                if (!exceptForVisibleField)
                {
                    // We will not replace the range if it overlaps an internal field.
                    return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
                }
            }

            Microsoft.Office.Interop.Word.Range highlightRange = null;

            // Highlighting has its own try block, so its range is released before the replacement
            // starts.
            try
            {
                if (options.ApplyHighlights)
                {
                    highlightRange = GetHighlightRange(_workingRange, 0, 0);
                    HighlightRange(highlightRange, options);
                }
            }
            finally
            {
                if (highlightRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
                }
            }

            Microsoft.Office.Interop.Word.Range workingRangeDuplicate = null;

            try
            {
                // A duplicate is edited so that shrinking it to the field result leaves
                // _workingRange unchanged.
                workingRangeDuplicate = _workingRange.Duplicate;

                if (exceptForVisibleField)
                {
                    workingRangeDuplicate.ShrinkRangeToFieldResult();
                }

                // The replacement is converted from the stored text, not from the current text of
                // the possibly shrunk range.
                WordRangeReplacer.ReplaceRangeWithFormatting(workingRangeDuplicate, GetReplacementText());
            }
            finally
            {
                if (workingRangeDuplicate != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRangeDuplicate);
                }
            }

            return SymbolizerMatchCorrectionResponse.OK;
        }

        /// <summary>
        /// Returns null for other options or when verification fails. For IgnoreCode it pairs the
        /// range with its current text; for the replace code, with the converted text.
        /// </summary>
        public override RangeCorrectionInfo GetCorrectionInfo(Microsoft.Office.Interop.Word.Application app, Int32 option)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            if (option != IgnoreCode && option != OptionReplaceCode)
            {
                return null;
            }

            if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
            {
                return null;
            }

            // The duplicate goes into the returned info and is not released here.
            Microsoft.Office.Interop.Word.Range rDeleteMarkRange = _workingRange.Duplicate;

            if (option == IgnoreCode)
            {
                return new RangeCorrectionInfo(rDeleteMarkRange, rDeleteMarkRange.Text);
            }

            return new RangeCorrectionInfo(rDeleteMarkRange, GetReplacementText());
        }

        private String GetReplacementText()
        {
            return _verificationText.ConvertFullWidthToHalfWidth();
        }
    }
}
