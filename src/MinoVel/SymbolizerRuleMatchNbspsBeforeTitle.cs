using System;
using System.Collections.Generic;
using System.Globalization;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    /// <summary>
    /// A match placed before a title; the correction targets the spaces after the title phrase,
    /// where the name is expected to follow.
    /// </summary>
    class SymbolizerRuleMatchNbspsBeforeTitle : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// These codes must match the values carried by the standard modification options.
        /// </summary>
        private const int OptionNoChange = 0;
        private const int OptionNbsp = 1028;
        private const int OptionRegularSpace = 2056;
        private const string NoBreakingSpace = "\u00A0";

        private int _followingSpaceCount;
        private string _phrase;
        private int _startSortingRangeOffset;
        private int _endSortingRangeOffset;


        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolizerRuleMatchNbspsBeforeTitle"/> class.
        /// </summary>
        /// <param name="workingRange">The range that contains the text for this rule.</param>
        /// <param name="contextRange">The context range</param>
        /// <param name="followingSpaceCount">The following space count.</param>
        /// <param name="phrase">The phrase.</param>
        public SymbolizerRuleMatchNbspsBeforeTitle(Word.Range workingRange, Word.Range contextRange, 
            int followingSpaceCount, string phrase)
            : base(workingRange, contextRange)
        {
            if (string.IsNullOrEmpty(phrase))
            {
                throw new ArgumentNullException("phrase");
            }

            // get sort offsets
            Word.Range rng = _workingRange;
            // rng refers to the stored working range itself, so this collapse moves _workingRange
            // to its end.
            rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
            Word.Range rngFollowingSpace = null;
            try
            {
                rngFollowingSpace = this.GetFollowingSpacesRange();
                if (rngFollowingSpace != null)
                {
                    // Sort position covers the title and the spaces after it.
                    SetSortingRangeOffsets(_workingRange, rngFollowingSpace, ref _startSortingRangeOffset, ref _endSortingRangeOffset);
                }
            }
            finally
            {
                if (rngFollowingSpace != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rngFollowingSpace);
                }
            }

            _phrase = phrase;
            _followingSpaceCount = followingSpaceCount;
        }


        /// <summary>
        /// Gets a <see cref="JaldeNia.RangeOffsets"/> object representing the range offsets
        /// this match should be sorted by.
        /// </summary>
        public override JaldeNia.RangeOffsets SortingRangeOffsets
        {
            get
            {
                return new JaldeNia.RangeOffsets(_startSortingRangeOffset, _endSortingRangeOffset);
            }
        }


        /// <summary>
        /// The side of this working range this match applies the modification to.
        /// </summary>
        public override MatchModificationSide ModificationSide
        {
            get
            {
                return MatchModificationSide.InsertAfter;
            }
        }

        /// <summary>
        /// The rule that instantiated this match.
        /// </summary>
        public override SymbolizerRuleType Rule
        {
            get
            {
                return SymbolizerRuleType.GlobalNbspsBeforeTitle;
            }
        }

        /// <summary>
        /// The phrase that this match is built from.
        /// </summary>
        public override string Phrase
        {
            get
            {
                return _phrase;
            }
        }

        /// <summary>
        /// Gets the replacement phrase for this match.
        /// It basically returns this instance's <see cref="Phrase"/> value with a following NBSP.
        /// </summary>
        public override string ReplacementPhrase
        {
            get
            {
                return _phrase + NoBreakingSpace;
            }
        }


        /// <summary>
        /// Returns a description of this match.
        /// </summary>
        public override string Description
        {
            get
            {
                return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspTitle_Tpl, _phrase);
            }
        }

        /// <summary>
        /// Gets a list of modification options to present to the user for this match.
        /// </summary>
        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                List<SymbolizerRuleMatchModificationOption> options = 
                    new List<SymbolizerRuleMatchModificationOption>();
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp);
                // A regular space is offered only when the gap is not already exactly one space.
                if (_followingSpaceCount != 1)
                {
                    options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseRegularSpace);
                }

                return options;
            }
        }

        /// <summary>
        /// Gets the default modification option.
        /// </summary>
        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get
            {
                return SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp;
            }
        }


        /// <summary>
        /// Verifies that this item's range is still valid.
        /// </summary>
        /// <param name="app">The Word application object.</param>
        public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            if (_workingRange == null || !app.get_IsObjectValid(_workingRange))
            {
                return SymbolizerMatchVerificationResult.RangeInvalid;
            }
            
            // Five characters, one more than the other rules, leave room for up to three spaces,
            // an opening quote, a space inside a guillemet, and the first letter of the name.
            string followingTxt = WordHelpers.GetFollowingText(_workingRange, 5);
            if (string.IsNullOrEmpty(followingTxt))
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            int ix = 0;
            int lastCharIx = followingTxt.Length - 1;
            const int MAX_SPACE_LENGTH = 3;
            const int MAX_RECORDED_SPACE_LENGTH = MAX_SPACE_LENGTH + 1;
            int totalSpaces = 0;
            // The count is capped at four, one above the limit, so that too many spaces can be
            // detected; the last character is always left to inspect.
            while (ix < lastCharIx && StringHelpers.IsSpace(followingTxt[ix], false)
                && totalSpaces < MAX_RECORDED_SPACE_LENGTH)
            {
                totalSpaces++;
                ix++;
            }

            // No spaces is accepted when a quote follows directly, or when the title ends in
            // punctuation, as with "Mr."; a title ending in a letter or digit must have a space.
            if (totalSpaces == 0)
            {
                if (ix < lastCharIx && StringHelpers.IsQuotationMark(followingTxt[ix]))
                {
                    // this is a title immediately followed by a quote. Carry on.
                }
                else if (IsSpacesAfterPhraseNotOptional(_phrase))
                {
                    return SymbolizerMatchVerificationResult.RangeModified;
                }
            }
            else if (totalSpaces > MAX_SPACE_LENGTH)
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            if (ix < lastCharIx && StringHelpers.IsQuotationMark(followingTxt[ix]))
            {
                // Guillemets may be followed by a space before the name, as in "« Name", so that
                // space is skipped as well.
                if (followingTxt[ix] == '«' || followingTxt[ix] == '‹')
                {
                    // ix is below lastCharIx here, so ix + 1 is still within the text.
                    if (StringHelpers.IsSpace(followingTxt[ix + 1], false))
                    {
                        ix++;
                    }
                }
                ix++;
            }

            // The name must start with an uppercase, titlecase or caseless letter; a lowercase
            // word means the title no longer precedes a name.
            if (ix <= lastCharIx)
            {
                UnicodeCategory cat = Char.GetUnicodeCategory(followingTxt[ix]);
                switch (cat)
                {
                    case UnicodeCategory.UppercaseLetter:
                    case UnicodeCategory.TitlecaseLetter:
                    case UnicodeCategory.OtherLetter:
                        break;

                    default:
                        return SymbolizerMatchVerificationResult.RangeModified;
                }
            }
            else
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            // Spaces present versus absent must match the scan; the exact count may differ.
            if (Math.Sign(totalSpaces) != Math.Sign(_followingSpaceCount))
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }
            
            return SymbolizerMatchVerificationResult.OK;
        }


        /// <summary>
        /// Gets a value from 0-100, indicating the algorithmic certainty that this match should be corrected.
        /// This may assist a human user in skipping matches that may require more manual assessment.
        /// </summary>
        public override byte Certainty
        {
            get { return 100; }
        }


        /// <summary>
        /// Performs the correction on this match item.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="options">The options.</param>
        public override SymbolizerMatchCorrectionResponse Correct(Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            if (options.CorrectionOption == OptionNoChange)
            {
                return SymbolizerMatchCorrectionResponse.NoChange;
            }

            if (options.CorrectionOption != OptionNbsp
                && options.CorrectionOption != OptionRegularSpace)
            {
                return SymbolizerMatchCorrectionResponse.Fail;
            }

            if (_workingRange == null)
            {
                return SymbolizerMatchCorrectionResponse.Fail; 
            }

            // Re-verify right before editing so stale text is never overwritten.
            SymbolizerMatchVerificationResult verifyResult = this.VerifyMatchRange(app);
            if (verifyResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verifyResult == SymbolizerMatchVerificationResult.RangeInvalid)
                {
                    return SymbolizerMatchCorrectionResponse.RangeInvalid;
                }
                else
                {
                    return SymbolizerMatchCorrectionResponse.RangeModified;
                }
            }

            Word.Range rng = null;
            Word.Range highlightRng = null;
            try
            {
                rng = this.GetFollowingSpacesRange();

                if (rng != null)
                {
                    WordRangeInternalFieldResult fieldResult = WordFieldHelpers.RangeGetInternalFieldInfo(rng, false);
                    if (fieldResult != WordRangeInternalFieldResult.NoInternalFields)
                    {
                        // abort if the field overlaps with the working range
                        return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
                    }

                    if (options.ApplyHighlights)
                    {
                        // Highlight one character on each side so a single replaced space stays
                        // visible.
                        highlightRng = GetHighlightRange(rng, 1, 1);
                        HighlightRange(highlightRng, options);
                    }

                    // The whole run of following spaces becomes one character.
                    WordRangeReplacer.ReplaceRange(rng,
                        (options.CorrectionOption == OptionRegularSpace)
                        ? " " : NoBreakingSpace);

                    return SymbolizerMatchCorrectionResponse.OK;
                }
            }
            finally
            {
                if (highlightRng != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRng);
                }
                if (rng != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rng);
                }
            }
            return SymbolizerMatchCorrectionResponse.Fail;
        }

        /// <summary>
        /// Gets a sample of the correction that would be applied if the given correction option
        /// were selected.
        /// </summary>
        /// <param name="app">The app.</param>
        /// <param name="option">The option.</param>
        public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            switch (option)
            {
                case OptionNoChange:
                case OptionNbsp:
                case OptionRegularSpace:

                    SymbolizerMatchVerificationResult verifyResult = this.VerifyMatchRange(app);
                    if (verifyResult != SymbolizerMatchVerificationResult.OK)
                    {
                        return null;
                    }

                    // The returned range is owned by the caller and is not released here.
                    Word.Range followingRng = GetFollowingSpacesRange();
                    if (option == OptionNoChange)
                    {
                        return new RangeCorrectionInfo(followingRng, followingRng.Text);
                    }
                    else
                    {
                        return new RangeCorrectionInfo(followingRng,
                        (option == OptionRegularSpace) ? " " : NoBreakingSpace);

                    }
            }
            return null;
        }



        private Word.Range GetFollowingSpacesRange()
        {
            return WordHelpers.GetFollowingRange(_workingRange, StringHelpers.GetSpaceCharacters(false), 3);
        }

        /// <summary>
        /// True when the phrase ends in a letter or digit, where a following space is required;
        /// false for a phrase ending in punctuation and for an empty phrase.
        /// </summary>
        private bool IsSpacesAfterPhraseNotOptional(string phrase)
        {
            // Used to validate that the phrase does not end with a special character that denotes the
            // the end of the title. For example, having a spaces after the following: Mrs. or Mr. is optional,
            // since there can't be any other text that are part of the names other than ones that start with a 
            // letter, number or quote. However, for phrases such as St. John's, the title cannot be followed by
            // and letters, numbers or quote.

            if (string.IsNullOrEmpty(phrase))
            {
                return false;
            }

            if (StringHelpers.IsLetterOrNumber(phrase[phrase.Length - 1]))
            {
                return true;
            }
            return false;
        }
    }
}
