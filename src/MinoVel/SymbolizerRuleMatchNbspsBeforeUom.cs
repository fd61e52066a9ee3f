/*
 * Flags the gap in front of a phrase that follows a number, and offers to replace it with one
 * no-break space or one regular space. It also accepts a match with no space between the number
 * and the phrase, at lower certainty. The constructor collapses the working range to the phrase's
 * start and records sorting offsets from the spaces before it. VerifyMatchRange walks back over at
 * most three spaces to a digit. Correct and GetCorrectionInfo verify first and then rewrite or
 * describe those spaces, and IsRangeContextValid rejects a match whose preceding character is
 * superscript.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    class SymbolizerRuleMatchNbspsBeforeUom : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// Spaces seen before the phrase when the match was found. Zero is a valid value here: it
        /// lowers Certainty and must still be zero when VerifyMatchRange runs.
        /// </summary>
        private int _precedingSpaceCount;
        private string _phrase;

        /// <summary>
        /// Offsets from SetSortingRangeOffsets. Both stay 0 when no preceding spaces range was
        /// found at construction.
        /// </summary>
        private int _startSortingRangeOffset;
        private int _endSortingRangeOffset;

        public SymbolizerRuleMatchNbspsBeforeUom(Range workingRange, Range contextRange, int precedingSpaceCount, string phrase) : base(workingRange, contextRange)
        {
            // Rejects an empty phrase before the working range is collapsed.
            if (string.IsNullOrEmpty(phrase)) throw new ArgumentNullException("phrase");

            Range precedingSpacesRange = null;
            try
            {
                // From here on the working range is an insertion point at the phrase's start, and
                // both VerifyMatchRange and GetPrecedingSpacesRange measure backwards from it.
                _workingRange.Collapse(WdCollapseDirection.wdCollapseStart);
                precedingSpacesRange = GetPrecedingSpacesRange();
                if (precedingSpacesRange != null)
                {
                    SetSortingRangeOffsets(_workingRange, precedingSpacesRange, ref _startSortingRangeOffset, ref _endSortingRangeOffset);
                }
            }
            finally
            {
                // The temporary spaces range is released even if computing the offsets throws.
                if (precedingSpacesRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(precedingSpacesRange);
            }

            _phrase = phrase;
            _precedingSpaceCount = precedingSpaceCount;
        }

        public override RangeOffsets SortingRangeOffsets
        {
            get { return new RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset); }
        }

        public override MatchModificationSide ModificationSide
        {
            get { return MatchModificationSide.InsertBefore; }
        }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalNbspsBeforeUom; }
        }
        
        public override string Phrase
        {
            get { return _phrase; }
        }

        public override string ReplacementPhrase
        {
            // Always previews a single no-break space before the phrase, even when several spaces
            // or none were found.
            get { return '\u00A0' + _phrase; }
        }

        public override string Description
        {
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_Uom_Tpl, this._phrase); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                List<SymbolizerRuleMatchModificationOption> options = new List<SymbolizerRuleMatchModificationOption>();
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp);
                // With exactly one preceding space only keep and no-break space are offered. With
                // 0 or 2 or more spaces the regular-space choice is added as a third entry.
                if (_precedingSpaceCount != 1) options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseRegularSpace);
                return options;
            }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get { return SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp; }
        }

        public override SymbolizerMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null) throw new ArgumentNullException("app");
            // Reports RangeInvalid when the range is gone or Word no longer accepts it as valid.
            if (_workingRange == null || !app.IsObjectValid[_workingRange]) return SymbolizerMatchVerificationResult.RangeInvalid;

            Range decapitatedRange = null;
            bool haveFoundSomeNumerals = false;
            int spaceCount = 0;
            try
            {
                // Each pass on this duplicate widens the start by one character, reads that
                // character, and collapses onto it so the next pass reads the one before.
                decapitatedRange = _workingRange.Duplicate;
                int unitsMoved;
                do
                {
                    // A negative return means the start moved; 0 means the story start was
                    // reached, which ends the loop.
                    unitsMoved = decapitatedRange.MoveStart(WdUnits.wdCharacter, -1);
                    if (unitsMoved < 0)
                    {
                        string rangeText = decapitatedRange.Text;
                        if (string.IsNullOrEmpty(rangeText)) break;
                        else if (StringHelpers.IsSpace(rangeText[0], false))
                        {
                            spaceCount++;
                            // At most three spaces are skipped; a fourth ends the walk with no
                            // numeral, giving RangeModified.
                            if (spaceCount <= 3) decapitatedRange.Collapse(WdCollapseDirection.wdCollapseStart);
                            else break;
                        }
                        else if (StringHelpers.IsNumber(rangeText[0]))
                        {
                            // Unlike the word check in the particle rule, a digit counts even with
                            // no space before the phrase. For example, "5kg" reaches '5' with
                            // spaceCount 0, and "5  kg" reaches it with spaceCount 2.
                            haveFoundSomeNumerals = true;
                            break;
                        }
                        else break;
                    }
                } while (unitsMoved < 0);
            }
            finally
            {
                if (decapitatedRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(decapitatedRange);
            }

            // The sign test requires that "spaces present" and "no spaces" agree with construction
            // time. A match made with 0 spaces fails once a space is typed, and one made with 2
            // spaces passes with 1 or 3.
            if (!haveFoundSomeNumerals) return SymbolizerMatchVerificationResult.RangeModified;
            else if (Math.Sign(spaceCount) != Math.Sign(_precedingSpaceCount)) return SymbolizerMatchVerificationResult.RangeModified;
            else return SymbolizerMatchVerificationResult.OK;
        }

        public override byte Certainty
        {
            // A match with no space at all is less certain: 75 instead of 100.
            get { return (byte)(_precedingSpaceCount != 0 ? 100 : 75); }
        }

        public override SymbolizerMatchCorrectionResponse Correct(Microsoft.Office.Interop.Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");
            // No-change returns before verification, so it never reports a modified range.
            if (options.CorrectionOption == SymbolizerMatchCorrectionOptions.Standard_NoChange) return SymbolizerMatchCorrectionResponse.NoChange;
            // Any option other than the two overrides fails without editing.
            if (options.CorrectionOption != (int)OveridingSpaceCorrectionOption.UseNbsp_Override &&
                options.CorrectionOption != (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override) return SymbolizerMatchCorrectionResponse.Fail;
            if (_workingRange == null) return SymbolizerMatchCorrectionResponse.Fail;

            // Verification runs right before the edit. RangeInvalid stays RangeInvalid, and every
            // other failure becomes RangeModified.
            SymbolizerMatchVerificationResult verificationResult = VerifyMatchRange(app);
            if (verificationResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid) return SymbolizerMatchCorrectionResponse.RangeInvalid;
                else return SymbolizerMatchCorrectionResponse.RangeModified;
            }

            Range precedingRange = null;
            Range highlightRange = null;
            try
            {
                // Spaces are looked up again rather than taken from the constructor, so the edit
                // reflects the current text. A null result falls through to Fail.
                precedingRange = GetPrecedingSpacesRange();
                if (precedingRange != null)
                {
                    WordRangeInternalFieldResult fieldInfo = precedingRange.RangeGetInternalFieldInfo(false);
                    // Ranges with internal fields are skipped before highlighting or replacing.
                    if (fieldInfo != WordRangeInternalFieldResult.NoInternalFields) return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;

                    if (options.ApplyHighlights)
                    {
                        // Highlighting happens while precedingRange still spans the original
                        // spaces.
                        highlightRange = GetHighlightRange(precedingRange, 1, 1);
                        HighlightRange(highlightRange, options);
                    }

                    // The whole run is replaced by one character. For example, three spaces become
                    // one no-break space, or two become one regular space.
                    precedingRange.ReplaceRange(
                        options.CorrectionOption == (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override ? " " : "\u00A0");
                    return SymbolizerMatchCorrectionResponse.OK;
                }
            }
            finally
            {
                // Released on every path, including the returns inside the try.
                if (highlightRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
                if (precedingRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(precedingRange);
            }

            return SymbolizerMatchCorrectionResponse.Fail;
        }

        public override JaldeNia.Office.Word.RangeCorrectionInfo GetCorrectionInfo(Microsoft.Office.Interop.Word.Application app, int option)
        {
            if (app == null) throw new ArgumentNullException("app");
            switch (option)
            {
                case SymbolizerMatchCorrectionOptions.Standard_NoChange:
                case (int)OveridingSpaceCorrectionOption.UseNbsp_Override:
                case (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override:
                    // A match that fails verification gets no correction info.
                    if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK) return null;

                    // Ownership of this range passes to the returned RangeCorrectionInfo, so it is
                    // not released here.
                    Range precedingRange = GetPrecedingSpacesRange();
                    
                    // For no-change, the range's own text is used as the replacement, so the
                    // described change leaves the text as it is.
                    if (option == SymbolizerMatchCorrectionOptions.Standard_NoChange) return new RangeCorrectionInfo(precedingRange, precedingRange.Text);
                    else return new RangeCorrectionInfo(precedingRange, option == (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override ? " " : "\u00A0");

                default:
                    return null;
            }
        }

        public override bool IsRangeContextValid()
        {
            Range precedingSpacesRange = null;
            try
            {
                precedingSpacesRange = GetPrecedingSpacesRange();
                // Extends the spaces range one character back so the superscript check also covers
                // the character just before the spaces. For example, a superscript 2 there makes
                // the match invalid.
                precedingSpacesRange.MoveStart(WdUnits.wdCharacter, -1);
                // A null superscript result is treated as not superscript, so the context counts
                // as valid.
                if (precedingSpacesRange.GetRangeSuperscript().GetValueOrDefault()) return false;
                return true;
            }
            finally
            {
                // Released even when the superscript lookup throws.
                if (precedingSpacesRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(precedingSpacesRange);
            }
        }

        private Range GetPrecedingSpacesRange()
        {
            // Single lookup shared by the constructor, Correct, GetCorrectionInfo and
            // IsRangeContextValid, so all four see the same run of space characters before the
            // phrase, with 3 passed as the limit.
            return this._workingRange.GetPrecedingRange(StringHelpers.GetSpaceCharacters(true), 3);
        }
    }
}
