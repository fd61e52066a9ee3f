/*
 * Represents one spot where a non-breaking space belongs next to a punctuation character: after an
 * opening guillemet «, and before any other character. The constructor collapses the working range
 * to that side and records sorting offsets from the collapsed point. VerifyMatchRange rereads up
 * to four characters on that side and checks that spaces are present exactly when they were at
 * match time. Correct and GetCorrectionInfo verify first, then take the run of up to three space
 * characters on that side, possibly empty, and replace it with one non-breaking or ordinary space,
 * or describe that replacement.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    // If the find is successful, the point is collapsed relative to the proposed direction of change - e.g.
    // if nbsp is to be inserted after, the range is collapsed to wdCollapseEnd.
    internal class SymbolizerRuleMatchInsertNbspNearPunct : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// Option codes for inserting an ordinary space and a non-breaking space. Together with
        /// IgnoreCode they are the only codes Correct and GetCorrectionInfo act on; any other code
        /// gives Fail or null.
        /// </summary>
        private const Int32 OptionInsertSpaceCode = 4112;
        private const Int32 OptionInsertNbspCode = 8224;

        /// <summary>
        /// Number of spaces seen next to the punctuation when the match was made. Verification
        /// compares only its sign, and any value other than 1 adds the ordinary-space option.
        /// </summary>
        private Int32 _spaceCount;
        /// <summary>
        /// Decides the side: « means insert after, and any other character means insert before (see
        /// InsertSpaceAfter).
        /// </summary>
        private Char _punctChar;
        /// <summary>
        /// Only selects which rule type the match reports, FreNbspColon or
        /// FreNbspPunctAndGuillemets; it does not change how spaces are found or replaced.
        /// </summary>
        private Boolean _useColonRule;
        /// <summary>
        /// Set once in the constructor from the collapsed point and never updated afterwards.
        /// </summary>
        private Int32 _startSortingRangeOffset;
        private Int32 _endSortingRangeOffset;

        public SymbolizerRuleMatchInsertNbspNearPunct(Range workingRange, Range contextRange, Char punctChar, Boolean useColonRule, Int32 spaceCount)
            : base(workingRange, contextRange)
        {
            // The constructor goes on to read _contextRange.Text and pass the range to
            // SetSortingRangeOffsets, so a null range is rejected here.
            if (contextRange == null)
            {
                throw new ArgumentNullException("contextRange");
            }

            _spaceCount = spaceCount;
            _punctChar = punctChar;
            _useColonRule = useColonRule;

            // Collapsing must come before SetSortingRangeOffsets so that the offsets describe the
            // collapsed insertion point: after « for that character, before any other.
            if (InsertSpaceAfter())
            {
                _workingRange.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseEnd);
            }
            else
            {
                _workingRange.Collapse(Microsoft.Office.Interop.Word.WdCollapseDirection.wdCollapseStart);
            }

            SetSortingRangeOffsets(_workingRange, _contextRange, ref _startSortingRangeOffset, ref _endSortingRangeOffset);
            _verificationText = _contextRange.Text;
        }

        public override MatchModificationSide ModificationSide
        {
            get
            {
                if (InsertSpaceAfter())
                {
                    return MatchModificationSide.InsertAfter;
                }

                return MatchModificationSide.InsertBefore;
            }
        }

        public override RangeOffsets SortingRangeOffsets
        {
            get { return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset); }
        }

        public override SymbolizerRuleType Rule
        {
            get
            {
                if (_useColonRule)
                {
                    return SymbolizerRuleType.FreNbspColon;
                }

                return SymbolizerRuleType.FreNbspPunctAndGuillemets;
            }
        }

        public override String Phrase
        {
            get { return _punctChar.ToString(); }
        }

        public override String ReplacementPhrase
        {
            get { return StringHelpers.NbspChar + _punctChar.ToString(); }
        }

        public override String Description
        {
            get 
            {
                if (InsertSpaceAfter())
                {
                    return String.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspAfterText_Tpl, _punctChar);
                }

                return String.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspBeforeText_Tpl, _punctChar);
            }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                // A new list is built on each read, so changes made by a caller do not carry over
                // to later reads.
                List<SymbolizerRuleMatchModificationOption> options = new List<SymbolizerRuleMatchModificationOption>();
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionInsertNbsp);

                if (_spaceCount != 1) // if a second space needs to be added after the initial insertion, the user must be allowed of insert a space
                {
                    options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionInsertSpace);
                }

                return options;
            }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get { return SymbolizerModificationOptionLibrary.Instance.StandardOptionInsertNbsp; }
        }

        /// <summary>
        /// Returns OK only when the range is still a valid object, the context check on the
        /// insertion side passes, and spaces are present now exactly when they were at match time.
        /// Every other outcome is RangeModified or RangeInvalid.
        /// </summary>
        public override SymbolizerMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            // Checked first because the context helpers below read from _workingRange.
            if (!app.get_IsObjectValid(_workingRange))
            {
                return SymbolizerMatchVerificationResult.RangeInvalid;
            }

            Int32 spaceCount;

            if (InsertSpaceAfter())
            {
                if (VerifyFollowingContext(out spaceCount))
                {
                    // Only presence is compared: 2 spaces now against 1 at match time still gives
                    // OK, while 0 now against 1 gives RangeModified.
                    if (Math.Sign(spaceCount) != Math.Sign(_spaceCount))
                    {
                        return SymbolizerMatchVerificationResult.RangeModified;
                    }

                    return SymbolizerMatchVerificationResult.OK;
                }
            }
            else
            {
                if (VerifyPreviousContext(out spaceCount))
                {
                    if (Math.Sign(spaceCount) != Math.Sign(_spaceCount))
                    {
                        return SymbolizerMatchVerificationResult.RangeModified;
                    }

                    return SymbolizerMatchVerificationResult.OK;
                }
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

            // IgnoreCode returns before verification, so ignoring a match never reads or changes
            // the document.
            if (options.CorrectionOption == IgnoreCode)
            {
                return SymbolizerMatchCorrectionResponse.NoChange;
            }
            else if (options.CorrectionOption != OptionInsertSpaceCode && options.CorrectionOption != OptionInsertNbspCode) // this rule can only respond to a subset of possible codes
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            if (_workingRange == null)
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            // Verified again right before editing, since the document may have changed after the
            // match was found; the verification result maps onto the corresponding response.
            SymbolizerMatchVerificationResult verificationResult = VerifyMatchRange(app);

            if (verificationResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
                {
                    return SymbolizerMatchCorrectionResponse.RangeInvalid;
                }

                return SymbolizerMatchCorrectionResponse.RangeModified;
            }

            Range nearbyRange = null;
            Range highlightRange = null;

            try
            {
                if (InsertSpaceAfter())
                {
                    nearbyRange = GetFollowingSpacesRange();
                }
                else
                {
                    nearbyRange = GetPrecedingSpacesRange();
                }

                // If there are no spaces next to the point, this yields a collapsed range.
                if (nearbyRange != null)
                {
                    // A spaces run that touches a field is left alone and reported as
                    // SkippedFieldOverlap; the finally block still releases the range.
                    if (nearbyRange.RangeGetInternalFieldInfo(false) != WordRangeInternalFieldResult.NoInternalFields)
                    {
                        return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
                    }

                    // Highlighting is applied before the replacement, on a range derived from the
                    // spaces range.
                    if (options.ApplyHighlights)
                    {
                        highlightRange = GetHighlightRange(nearbyRange, 1, 1);
                        HighlightRange(highlightRange, options);
                    }

                    // The whole run becomes one character. For example, two ordinary spaces before
                    // ':' become one non-breaking space with OptionInsertNbspCode, or one ordinary
                    // space with OptionInsertSpaceCode; an empty run is replaced by that same
                    // single character.
                    WordRangeReplacer.ReplaceRange(nearbyRange, options.CorrectionOption == OptionInsertSpaceCode ? StringHelpers.SpaceChar.ToString() : StringHelpers.NbspChar.ToString());

                    return SymbolizerMatchCorrectionResponse.OK;
                }
            }
            finally
            {
                // Runs on every exit, including the early SkippedFieldOverlap return, so both COM
                // range references are released.
                if (highlightRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
                }

                if (nearbyRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(nearbyRange);
                }
            }

            // Reached only when the spaces helper returned null.
            return SymbolizerMatchCorrectionResponse.Fail;
        }

        /// <summary>
        /// Returns null for unsupported options or when verification fails. Otherwise it pairs the
        /// spaces range with the text the range would hold: its current text for IgnoreCode, or one
        /// ordinary or non-breaking space for the other two codes.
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
                case OptionInsertSpaceCode:
                case OptionInsertNbspCode:
                    if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
                    {
                        return null;
                    }

                    // The range goes into the returned info and is not released here.
                    Range rDeleteMarkRange = InsertSpaceAfter() ? GetFollowingSpacesRange() : GetPrecedingSpacesRange();

                    if (option == IgnoreCode)
                    {
                        return new RangeCorrectionInfo(rDeleteMarkRange, rDeleteMarkRange.Text);
                    }

                    return new RangeCorrectionInfo(rDeleteMarkRange, option == OptionInsertSpaceCode ? StringHelpers.SpaceChar.ToString() : StringHelpers.NbspChar.ToString());
            }

            return null;
        }
        
        /// <summary>
        /// Reads up to four characters after the point and counts the leading spaces, never
        /// counting the last character read. Example: following text "  ab" gives endIndex 3;
        /// indices 0 and 1 are spaces and index 2 stops the loop, so spaceCount is 2 and the method
        /// returns true. Empty text returns false with spaceCount 0.
        /// </summary>
        private Boolean VerifyFollowingContext(out Int32 spaceCount)
        {
            spaceCount = 0;
            String verificationText = _workingRange.GetFollowingText(4);

            if (String.IsNullOrEmpty(verificationText))
            {
                return false;
            }

            Int32 endIndex = verificationText.Length - 1;
            Int32 currentIndex = 0;
            Int32 maxSpaces = 3; // do not allow modification of match range if there are more than 3 spaces following the position

            for (; currentIndex < endIndex && (verificationText[currentIndex].IsSpace(false) && spaceCount < maxSpaces + 1); currentIndex++)
            {
                ++spaceCount;
            }

            if (spaceCount > maxSpaces) // ignore correction if there are more than 3 spaces following the match
            {
                return false;
            }

            if (currentIndex > endIndex)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Walks backwards from the character just before the point, counting spaces. Example:
        /// previous text "ab  " counts indices 3 and 2, stops at 'b' with currentIndex 1 and
        /// returns true with spaceCount 2. Four spaces give spaceCount 4 and false. Text made only
        /// of spaces, such as "  ", ends with currentIndex -1 and also returns false.
        /// </summary>
        private Boolean VerifyPreviousContext(out Int32 spaceCount)
        {
            spaceCount = 0;
            String verificationText = _workingRange.GetPreviousText(4);

            if (String.IsNullOrEmpty(verificationText))
            {
                return false;
            }

            Int32 currentIndex = verificationText.Length - 1;
            Int32 maxSpaces = 3; // do not allow modification of match range if there are more than 3 spaces preceding the position

            for (; currentIndex >= 0 && (verificationText[currentIndex].IsSpace(false) && spaceCount < maxSpaces + 1); currentIndex--)
            {
                ++spaceCount;
            }

            if (spaceCount > maxSpaces) // ignore correction if there are more than 3 spaces preceding the match
            {
                return false;
            }

            if (currentIndex < 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// « is the only character that gets the space after it; every other character gets it
        /// before.
        /// </summary>
        private Boolean InsertSpaceAfter()
        {
            return _punctChar == '«';
        }

        /// <summary>
        /// Range over the space characters just before the point, limited to 3, the same maximum
        /// verification allows; it is collapsed when there are no spaces.
        /// </summary>
        private Range GetPrecedingSpacesRange()
        {
            return _workingRange.GetPrecedingRange(StringHelpers.GetSpaceCharacters(false), 3);
        }

        /// <summary>
        /// Mirror of GetPrecedingSpacesRange on the following side, used when InsertSpaceAfter is
        /// true.
        /// </summary>
        private Range GetFollowingSpacesRange()
        {
            return _workingRange.GetFollowingRange(StringHelpers.GetSpaceCharacters(false), 3);
        }
    }
}
