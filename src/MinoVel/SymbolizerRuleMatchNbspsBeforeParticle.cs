/*
 * Flags the spaces in front of a phrase that follows a word, and offers to replace them with one
 * no-break space or one regular space. The constructor collapses the working range to the phrase's
 * start and records sorting offsets from the spaces before it. VerifyMatchRange walks back from
 * that point to confirm that one to three spaces still sit after a letter or digit. Correct and
 * GetCorrectionInfo run that check first, then find the same spaces again through
 * GetPrecedingSpacesRange and either rewrite them or describe the rewrite.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    class SymbolizerRuleMatchNbspsBeforeParticle : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// Number of spaces the caller saw before the phrase. It decides whether the regular-space
        /// option is listed, and VerifyMatchRange compares it by sign.
        /// </summary>
        private int _precedingSpaceCount;
        private string _phrase;

        /// <summary>
        /// Document offsets filled by SetSortingRangeOffsets. Both stay 0 when no preceding spaces
        /// range was found at construction.
        /// </summary>
        private int _startSortingRangeOffset;
        private int _endSortingRangeOffset;

        public SymbolizerRuleMatchNbspsBeforeParticle(Range workingRange, Range contextRange, int precedingSpaceCount, string phrase) : base(workingRange, contextRange)
        {
            // The phrase is checked before the working range is collapsed, so an empty phrase
            // throws with the range left as the base constructor stored it.
            if (string.IsNullOrEmpty(phrase)) throw new ArgumentNullException("phrase");

            Range precedingSpacesRange = null;
            try
            {
                // After this the working range is an insertion point before the phrase, and it
                // stays collapsed for the object's lifetime. VerifyMatchRange and
                // GetPrecedingSpacesRange both measure from this point.
                _workingRange.Collapse(WdCollapseDirection.wdCollapseStart);
                precedingSpacesRange = GetPrecedingSpacesRange();
                if (precedingSpacesRange != null)
                {
                    SetSortingRangeOffsets(_workingRange, precedingSpacesRange, ref _startSortingRangeOffset, ref _endSortingRangeOffset);
                }
            }
            finally
            {
                // The spaces range is only needed for the offsets, so it is released here even if
                // SetSortingRangeOffsets throws.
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
            get { return SymbolizerRuleType.GlobalNbspsBeforeParticle; }
        }
        
        public override string Phrase
        {
            get { return _phrase; }
        }

        public override string ReplacementPhrase
        {
            // The preview is always one no-break space followed by the phrase, whatever the number
            // of spaces found.
            get { return '\u00A0' + _phrase; }
        }

        public override string Description
        {
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspBeforeText_Tpl, this._phrase); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                List<SymbolizerRuleMatchModificationOption> options = new List<SymbolizerRuleMatchModificationOption>();
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp);
                // The regular-space choice is left out only when exactly one space preceded the
                // phrase. With 1 space the list has two entries; with 0 or 2 spaces it has three.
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
            if (_workingRange == null || !app.IsObjectValid[_workingRange]) return SymbolizerMatchVerificationResult.RangeInvalid;

            Range decapitatedRange = null;
            bool haveFoundSomeWords = false;
            int spaceCount = 0;
            try
            {
                // Works on a duplicate so the stored range does not move. Each pass extends the
                // start one character left, reads that single character, and collapses back onto
                // it so the next pass looks one character further.
                decapitatedRange = _workingRange.Duplicate;
                int unitsMoved;
                do
                {
                    // MoveStart returns a negative count when the start moved, and 0 at the start
                    // of the story, which ends the loop.
                    unitsMoved = decapitatedRange.MoveStart(WdUnits.wdCharacter, -1);
                    if (unitsMoved < 0)
                    {
                        string rangeText = decapitatedRange.Text;
                        if (string.IsNullOrEmpty(rangeText)) break;
                        else if (StringHelpers.IsSpace(rangeText[0], false))
                        {
                            spaceCount++;
                            // Up to three spaces are stepped over. A fourth space stops the walk
                            // with no word found, which yields RangeModified.
                            if (spaceCount <= 3) decapitatedRange.Collapse(WdCollapseDirection.wdCollapseStart);
                            else break;
                        }
                        else if (StringHelpers.IsLetterOrNumber(rangeText[0]) && spaceCount > 0)
                        {
                            // A letter or digit counts only after at least one space. For example,
                            // "ab  cd" walks two spaces, reaches 'b' and succeeds, while "abcd"
                            // reaches 'b' with spaceCount 0 and hits the final break.
                            haveFoundSomeWords = true;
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

            // A word is only found with spaceCount between 1 and 3. The sign test therefore passes
            // only when the count given at construction was also positive.
            if (!haveFoundSomeWords) return SymbolizerMatchVerificationResult.RangeModified;
            else if (Math.Sign(spaceCount) != Math.Sign(_precedingSpaceCount)) return SymbolizerMatchVerificationResult.RangeModified;
            else return SymbolizerMatchVerificationResult.OK;
        }

        public override byte Certainty
        {
            get { return 100; }
        }

        public override SymbolizerMatchCorrectionResponse Correct(Microsoft.Office.Interop.Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");
            // No-change is answered before any verification, so it returns NoChange even if the
            // document has changed.
            if (options.CorrectionOption == SymbolizerMatchCorrectionOptions.Standard_NoChange) return SymbolizerMatchCorrectionResponse.NoChange;
            // Only the two override options can be applied; any other value fails without touching
            // the document.
            if (options.CorrectionOption != (int)OveridingSpaceCorrectionOption.UseNbsp_Override &&
                options.CorrectionOption != (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override) return SymbolizerMatchCorrectionResponse.Fail;
            if (_workingRange == null) return SymbolizerMatchCorrectionResponse.Fail;

            // Re-checks the text just before editing. RangeInvalid is passed on as RangeInvalid,
            // and every other non-OK result becomes RangeModified.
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
                // The spaces are located again from the collapsed working range so the edit
                // matches the current text. If none are found, control falls through to Fail.
                precedingRange = GetPrecedingSpacesRange();
                if (precedingRange != null)
                {
                    WordRangeInternalFieldResult fieldInfo = precedingRange.RangeGetInternalFieldInfo(false);
                    // A spaces range with internal fields is skipped before any highlight or edit
                    // is made.
                    if (fieldInfo != WordRangeInternalFieldResult.NoInternalFields) return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;

                    if (options.ApplyHighlights)
                    {
                        // The highlight is taken while precedingRange still covers the original
                        // spaces, before they are replaced.
                        highlightRange = GetHighlightRange(precedingRange, 1, 1);
                        HighlightRange(highlightRange, options);
                    }

                    // The whole run becomes a single character. For example, three regular spaces
                    // turn into one no-break space, or two into one regular space.
                    precedingRange.ReplaceRange(options.CorrectionOption == (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override ?
                        " " : "\u00A0");
                    return SymbolizerMatchCorrectionResponse.OK;
                }
            }
            finally
            {
                // This finally block also runs for the early returns inside the try, so both COM
                // ranges are released on every path.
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
                    // A match that no longer verifies gets null instead of a correction
                    // description.
                    if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK) return null;

                    // Not released here because this range is handed to the returned
                    // RangeCorrectionInfo.
                    Range precedingRange = GetPrecedingSpacesRange();

                    // For no-change, the replacement text is the range's current text, so the
                    // described replacement equals what is already there.
                    if (option == SymbolizerMatchCorrectionOptions.Standard_NoChange) return new RangeCorrectionInfo(precedingRange, precedingRange.Text);
                    else return new RangeCorrectionInfo(precedingRange, option == (int)OveridingSpaceCorrectionOption.UseRegularSpace_Override ? " " : "\u00A0");

                default:
                    return null;
            }
        }

        private Range GetPrecedingSpacesRange()
        {
            // Shared by the constructor, Correct and GetCorrectionInfo so all three work on the
            // same run of space characters before the phrase, with 3 passed as the limit.
            return this._workingRange.GetPrecedingRange(StringHelpers.GetSpaceCharacters(true), 3);
        }
    }
}
