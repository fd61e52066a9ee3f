using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    /// <summary>
    /// A match placed after a preposition; the correction targets the spaces following the working
    /// range, not the range itself.
    /// </summary>
    class SymbolizerRuleMatchNbspsAfterPreposition : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// These codes must match the values carried by the standard modification options, because
        /// Correct compares against them directly.
        /// </summary>
        private const int OptionNoChange = 0;
        private const int OptionNbsp = 1028;
        private const int OptionRegularSpace = 2056;
        private const string NoBreakingSpace = "\u00A0";

        /// <summary>
        /// Number of spaces seen after the phrase at scan time; only its sign is rechecked later,
        /// while the exact value decides which options are offered.
        /// </summary>
        private int _followingSpaceCount;
        private string _phrase;
        private int _startSortingRangeOffset;
        private int _endSortingRangeOffset;


        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolizerRuleMatchNbspsAfterPreposition"/> class.
        /// </summary>
        /// <param name="workingRange">The range that contains the text for this rule.</param>
        /// <param name="contextRange">The context range</param>
        /// <param name="followingSpaceCount">The following space count.</param>
        /// <param name="phrase">The phrase.</param>
        public SymbolizerRuleMatchNbspsAfterPreposition(Word.Range workingRange, Word.Range contextRange, 
            int followingSpaceCount, string phrase)
            : base(workingRange, contextRange)
        {
            if (string.IsNullOrEmpty(phrase))
            {
                throw new ArgumentNullException("phrase");
            }

            // get sort offsets
            Word.Range rng = _workingRange;
            // rng is the same object as _workingRange, not a copy, so this collapse moves the
            // stored working range to its end point and everything later measures from there.
            rng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
            Word.Range rngFollowingSpace = null;
            try
            {
                rngFollowingSpace = this.GetFollowingSpacesRange();
                if (rngFollowingSpace != null)
                {
                    // Sort position spans both the phrase and the spaces after it, so matches are
                    // ordered by where the edit lands.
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
                return SymbolizerRuleType.GlobalNbspsAfterPreposition;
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
                return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspAfterText_Tpl, _phrase);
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
                // With exactly one following space a regular space would change nothing, so that
                // option is offered only for zero or several spaces.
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
            
            // Four characters are enough for up to three spaces and the letter or digit after
            // them.
            string followingTxt = WordHelpers.GetFollowingText(_workingRange, 4);
            if (string.IsNullOrEmpty(followingTxt))
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            int ix = 0;
            int lastCharIx = followingTxt.Length - 1;
            const int MAX_SPACE_LENGTH = 3;
            const int MAX_RECORDED_SPACE_LENGTH = MAX_SPACE_LENGTH + 1;
            int totalSpaces = 0;
            // The loop stops one short of the last character so a following character always
            // remains to test, and counts at most four so "more than three" can be detected.
            while (ix < lastCharIx && StringHelpers.IsSpace(followingTxt[ix], false)
                && totalSpaces < MAX_RECORDED_SPACE_LENGTH)
            {
                totalSpaces++;
                ix++;
            }

            if (totalSpaces == 0)
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            // More than three spaces no longer looks like the gap this rule found, so the match is
            // treated as stale.
            if (totalSpaces > MAX_SPACE_LENGTH)
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            // The word after the preposition must start with a letter or digit, otherwise the
            // context has changed.
            if (ix > lastCharIx || !StringHelpers.IsLetterOrNumber(followingTxt[ix]))
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }

            // Only whether spaces exist is compared, not how many; two spaces where one was found
            // still verifies.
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

            // Re-verify right before editing so text changed after the scan is never overwritten.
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
                // Null means no following spaces were found, which falls through to Fail after
                // cleanup.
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
                        // Highlight one character on each side of the spaces, so a lone replaced
                        // space stays visible.
                        highlightRng = GetHighlightRange(rng, 1, 1);
                        HighlightRange(highlightRng, options);
                    }

                    // The whole run of up to three spaces becomes a single character, so "by   5"
                    // ends up as "by", NBSP, "5".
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

                    // This range is returned to the caller and not released here; the caller owns
                    // it.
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



        /// <summary>
        /// Up to three space characters right after the working range; no line breaks, because of
        /// the false argument.
        /// </summary>
        private Word.Range GetFollowingSpacesRange()
        {
            return WordHelpers.GetFollowingRange(_workingRange, StringHelpers.GetSpaceCharacters(false), 3);
        }
    }
}
