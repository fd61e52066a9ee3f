/*
 * Represents an ordinary space followed by a number character, which should become a non-breaking
 * space. The constructor collapses the working range to its start, so the match is the point just
 * before the space, and records sorting offsets from that point. Verification reads the two
 * characters after the point and accepts only an ordinary space followed by a character that
 * IsNumber accepts. Correct and GetCorrectionInfo then widen a duplicate of the point by one
 * character to cover that space and replace it with a non-breaking space, or describe that
 * replacement.
 */
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    internal class SymbolizerRuleMatchNbspAsThousandSeparator : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// Option code for switching to a non-breaking space; apart from IgnoreCode it is the only
        /// code Correct and GetCorrectionInfo act on.
        /// </summary>
        private const Int32 OptionUseNbspCode = 1028;

        private Int32 _startSortingRangeOffset;
        private Int32 _endSortingRangeOffset;

        public SymbolizerRuleMatchNbspAsThousandSeparator(Microsoft.Office.Interop.Word.Range workingRange, Microsoft.Office.Interop.Word.Range contextRange)
            : base(workingRange, contextRange)
        {
            // Collapsing comes before SetSortingRangeOffsets so that the offsets describe the
            // point; later steps widen a duplicate by one character to reach the space.
            _workingRange.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart);
            SetSortingRangeOffsets(_workingRange, _contextRange, ref _startSortingRangeOffset, ref _endSortingRangeOffset);
        }

        public override RangeOffsets SortingRangeOffsets
        {
            get { return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset); }
        }

        public override MatchModificationSide ModificationSide
        {
            // The change always lies after the collapsed point, which is where the space sits.
            get { return MatchModificationSide.InsertAfter; }
        }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalNbspAsThousandSeparator; }
        }

        public override String Phrase
        {
            get { return StringHelpers.SpaceChar.ToString(); }
        }

        public override String ReplacementPhrase
        {
            get { return StringHelpers.NbspChar.ToString(); }
        }

        public override String Description
        {
            get { return Properties.Resources.Symbolizer_Rule_MatchDescription_NbspAsThousandSeparator; }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                return new List<SymbolizerRuleMatchModificationOption>
                {
                    SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged,
                    SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp
                };
            }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get { return SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp; }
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

            // Quick sanity check of the next two chars
            String followingChars = _workingRange.GetFollowingText(2);

            if (String.IsNullOrEmpty(followingChars))
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }
            else if (String.IsNullOrEmpty(followingChars) || followingChars.Length != 2)
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }
            else if (followingChars[0] != ' ' || !followingChars[1].IsNumber())
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            return SymbolizerMatchVerificationResult.OK;
        }

        public override SymbolizerMatchCorrectionResponse Correct(Microsoft.Office.Interop.Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            // IgnoreCode returns before any verification or edit.
            if (options.CorrectionOption == IgnoreCode)
            {
                return SymbolizerMatchCorrectionResponse.NoChange;
            }
            else if (options.CorrectionOption != OptionUseNbspCode) // this rule can only respond to a subset of possible codes
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            if (_workingRange == null)
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            // Verified again right before editing; the verification result maps onto the
            // corresponding response.
            SymbolizerMatchVerificationResult verificationResult = VerifyMatchRange(app);

            if (verificationResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
                {
                    return SymbolizerMatchCorrectionResponse.RangeInvalid;
                }

                return SymbolizerMatchCorrectionResponse.RangeModified;
            }

            Microsoft.Office.Interop.Word.Range followingSpaceRange = null;
            Microsoft.Office.Interop.Word.Range highlightRange = null;

            try
            {
               // A duplicate is widened so that _workingRange stays a collapsed point for later
               // verification.
               followingSpaceRange = _workingRange.Duplicate;

                if (followingSpaceRange != null)
                {
                    // Expand to include the logical space
                    followingSpaceRange.End += 1;

                    // A field overlap skips the edit; the finally block still releases the range.
                    if (followingSpaceRange.RangeGetInternalFieldInfo(false) != WordRangeInternalFieldResult.NoInternalFields)
                    {
                        return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
                    }

                    if (options.ApplyHighlights)
                    {
                        highlightRange = GetHighlightRange(followingSpaceRange, 1, 1);
                        HighlightRange(highlightRange, options);
                    }

                    // Replaces only the one space character.
                    WordRangeReplacer.ReplaceRange(followingSpaceRange, StringHelpers.NbspChar.ToString());
                 
                    return SymbolizerMatchCorrectionResponse.OK;
                }
            }
            finally
            {
                // Runs on every exit, including the early SkippedFieldOverlap return.
                if (highlightRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
                }

                if (followingSpaceRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(followingSpaceRange);
                }
            }

            // Reached only when Duplicate returned null.
            return SymbolizerMatchCorrectionResponse.Fail;
        }

        /// <summary>
        /// Returns null for other options or when verification fails. Otherwise it returns the
        /// one-character range with its current text for IgnoreCode, or with a non-breaking space
        /// for OptionUseNbspCode.
        /// </summary>
        public override RangeCorrectionInfo GetCorrectionInfo(Microsoft.Office.Interop.Word.Application app, Int32 option)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            switch (option)
            {
                case IgnoreCode:
                case OptionUseNbspCode:
                    if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
                    {
                        return null;
                    }

                    Microsoft.Office.Interop.Word.Range rDeleteMarkRange = _workingRange.Duplicate;
                    // Same one-character widening as in Correct, so the mark covers exactly the
                    // space; the range is handed to the returned info.
                    rDeleteMarkRange.End += 1;

                    if (option == IgnoreCode)
                    {
                        return new RangeCorrectionInfo(rDeleteMarkRange, rDeleteMarkRange.Text);
                    }
                    
                    return new RangeCorrectionInfo(rDeleteMarkRange, StringHelpers.NbspChar.ToString());
            }

            return null;
        }

        /// <summary>
        /// Fixed at 100, as in the other two matches shown.
        /// </summary>
        public override Byte Certainty
        {
            get { return 100; }
        }
    }
}
