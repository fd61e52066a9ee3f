using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Word = Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Match that replaces # with №, with options for the whitespace that follows the sign.
    /// </summary>
    internal class SymbolizerRuleMatchRusSymbolNumber : SymbolizerRuleMatchBase
    {
        private int _modificationOptions;
        private int _defaultModificationOption;
        private int _endSortingRangeOffset;

        /// <summary>
        /// Constructor of the new match.
        /// </summary>
        /// <param name="workingRange">Current working range. Will replace the target range if available.
        /// Will be set to null in the constructor.</param>
        /// <param name="contextRange">Additional context range for more complex matches. Will be set to null if available.</param>
        /// <param name="followingSpaceCount">Number of space characters (ASCII #32) that follow the match.</param>
        /// <param name="followingNbspCount">Number of NBSP characters (Unicode x00A0) that follow the match.</param>
        /// <param name="provideNbspOption">Indicated if NBSP option should be provided.</param>
        public SymbolizerRuleMatchRusSymbolNumber(Word.Range workingRange,
            Word.Range contextRange,
            int followingSpaceCount,
            int followingNbspCount,
            bool provideNbspOption)
            : base(workingRange, contextRange)
        {
            // Only the working range text is recorded; unlike the degree-sign match, edits to the
            // following spaces are not detected.
            _verificationText = workingRange.Text;

            // Compute end offset for sorting algorithm:
            Word.Range currentRange = null;
            try
            {
                // The sorting offset is zero or positive: for example, with two following spaces
                // the end is extended by 2.
                currentRange = GetMatchRangeCopyWithFollowingSpaces();
                if (currentRange != null)
                {
                    _endSortingRangeOffset = currentRange.End - _workingRange.End;
                }
            }
            finally // local cleanup
            {
                if (currentRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentRange); }
            }

            // set up options:
            _modificationOptions = 0x00000001; // default option
            _defaultModificationOption = 0x00000001; // default option

            if (provideNbspOption)
            {
                // The NBSP option is omitted only when exactly one whitespace character follows
                // and it is already an NBSP.
                if ((followingSpaceCount != followingNbspCount) ||
                    (followingNbspCount != 1))
                {
                    _modificationOptions |= 0x00000002; // NBSP option
                    _defaultModificationOption = 0x00000002; // NBSP option is default in this case
                }
            }
            // Keeping one space is offered only when at least one whitespace character follows.
            if (followingSpaceCount > 0)
            {
                _modificationOptions |= 0x00000004; // keep one space option
            }
        }

        /// <summary>
        /// Offsets required for correct sorting of the matches.
        /// </summary>
        public override RangeOffsets SortingRangeOffsets
        {
            get { return new RangeOffsets(0, _endSortingRangeOffset); }
        }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.RusSymbolNumber; }
        }

        public override string Phrase
        {
            get { return "#"; }
        }

        public override string ReplacementPhrase
        {
            get { return "№"; }
        }

        /// <summary>
        /// Human-readable string describing the match in general.
        /// </summary>
        public override string Description
        {
            get { return Resources.Symbolizer_Rule_MatchDescription_RusSymbolNumber; }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                List<SymbolizerRuleMatchModificationOption> result = new List<SymbolizerRuleMatchModificationOption>();
                result.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);

                if ((_modificationOptions & 0x00000001) == 0x00000001)
                {
                    result.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(1, SymbolizerRuleType.RusSymbolNumber));
                }

                if ((_modificationOptions & 0x00000002) == 0x00000002)
                {
                    result.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(2, SymbolizerRuleType.RusSymbolNumber));
                }

                if ((_modificationOptions & 0x00000004) == 0x00000004)
                {
                    result.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(4, SymbolizerRuleType.RusSymbolNumber));
                }

                return result;
            }
        }

        /// <summary>
        /// One of the ModificationOptions available.
        /// </summary>
        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            get
            {
                return SymbolizerModificationOptionLibrary.Instance.QueryOption(_defaultModificationOption, SymbolizerRuleType.RusSymbolNumber);
            }
        }

        /// <summary>
        /// Verfies if the match can be still corrected. For example, verifies
        /// if the user does not change the text or applied direct formatting
        /// while approving the modifications.
        /// </summary>
        public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            if ((_workingRange == null) ||
                (app.IsObjectValid(_workingRange) == false))
            {
                return SymbolizerMatchVerificationResult.RangeInvalid;
            }

            if (WordHelpers.RangeTextEquals(_workingRange, _verificationText))
            {
                return SymbolizerMatchVerificationResult.OK;
            }

            return SymbolizerMatchVerificationResult.RangeModified;
        }

        public override byte Certainty
        {
            get { return 100; }
        }

        public override SymbolizerMatchCorrectionResponse Correct(Word.Application app, SymbolizerMatchCorrectionOptions options)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            if (options.CorrectionOption == 0) { return SymbolizerMatchCorrectionResponse.NoChange; }
            if (_workingRange == null) { return SymbolizerMatchCorrectionResponse.Fail; } // nothing to be done

            SymbolizerMatchVerificationResult verificationResult = VerifyMatchRange(app);
            if (verificationResult != SymbolizerMatchVerificationResult.OK)
            {
                if (verificationResult == SymbolizerMatchVerificationResult.RangeInvalid)
                {
                    return SymbolizerMatchCorrectionResponse.RangeInvalid;
                }
                return SymbolizerMatchCorrectionResponse.RangeModified;
            }

            // Option codes are matched exactly; any other value falls through to Fail.
            if (options.CorrectionOption == 0x00000001) // new implementation
            {
                // option 1 = no spaces, no replacement of space with nbsp
                if (WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange, false) != WordRangeInternalFieldResult.NoInternalFields)
                { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }

                // highlight: (no preceding and no trailing space units)
                Word.Range highlightRange = null;
                try
                {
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

                // This replaces _workingRange directly instead of a duplicate, so the stored range
                // now covers the № written into the document.
                WordRangeReplacer.ReplaceRangeWithFormatting(_workingRange, ReplacementPhrase);
                return SymbolizerMatchCorrectionResponse.OK;
            }
            else if (options.CorrectionOption == 0x00000002)
            {
                // option 2 = one uspecified space, nbsp replacement of space
                Word.Range currentRange = null;
                Word.Range highlightRange = null;
                try
                {
                    // The range is extended over up to three following whitespace characters, and
                    // all of them are replaced by a single NBSP.
                    currentRange = GetMatchRangeCopyWithFollowingSpaces();
                    if (currentRange != null)
                    {
                        if (WordFieldHelpers.RangeGetInternalFieldInfo(currentRange, false) != WordRangeInternalFieldResult.NoInternalFields)
                        { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }

                        // highlight: (no preceding space units, one trailing space unit)
                        if (options.ApplyHighlights)
                        {
                            // The highlight is extended by one unit at the end so that it covers
                            // the new NBSP.
                            highlightRange = GetHighlightRange(currentRange, 0, 1);
                            HighlightRange(highlightRange, options);
                        }

                        WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, ReplacementPhrase + "\u00A0");
                        return SymbolizerMatchCorrectionResponse.OK;
                    }
                }
                finally // local cleanup
                {
                    if (highlightRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange); }
                    if (currentRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentRange); }
                }
            }
            else if (options.CorrectionOption == 0x00000004)
            {
                // option 3 = one space unit available, ignored, no replacement of space
                Word.Range currentRange = null;
                Word.Range highlightRange = null;
                try
                {
                    currentRange = GetMatchRangeCopyWithFollowingSpaces();
                    if (currentRange != null)
                    {
                        if (WordFieldHelpers.RangeGetInternalFieldInfo(currentRange, false) != WordRangeInternalFieldResult.NoInternalFields)
                        { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }

                        // highlight: (no preceding space units, one trailing space unit)
                        if (options.ApplyHighlights)
                        {
                            highlightRange = GetHighlightRange(currentRange, 0, 1);
                            HighlightRange(highlightRange, options);
                        }

                        // The trailing spaces are part of the replaced range and nothing is
                        // written for them, so no space is left after the sign (option 1 keeps it).
                        WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, ReplacementPhrase);
                        return SymbolizerMatchCorrectionResponse.OK;
                    }
                }
                finally // local cleanup
                {
                    if (highlightRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange); }
                    if (currentRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentRange); }
                }
            }

            return SymbolizerMatchCorrectionResponse.Fail;
        }

        public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            // typically available options:
            // 0 - keep as is; 1 - apply suggested modification (no spaces at all); 2 - apply suggested modification (NBSP follows); 4 - apply suggested modification (one space stays)

            if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
            {
                return null;
            }

            if (option == 0)
            {
                return new RangeCorrectionInfo(_workingRange.Duplicate,
                    _workingRange.Text);
            }
            else if (option == 0x00000001)
            {
                return new RangeCorrectionInfo(_workingRange.Duplicate,
                    ReplacementPhrase);
            }
            else if (option == 0x00000002)
            {
                // The space-extended range is returned to the caller and is not released here.
                return new RangeCorrectionInfo(GetMatchRangeCopyWithFollowingSpaces(),
                    ReplacementPhrase + "\u00A0");
            }
            else if (option == 0x00000004)
            {
                return new RangeCorrectionInfo(GetMatchRangeCopyWithFollowingSpaces(),
                    ReplacementPhrase);
            }

            return null; // assume not supported option
        }

        private Word.Range GetMatchRangeCopyWithFollowingSpaces()
        {
            Word.Range currentRange = _workingRange.Duplicate;

            int unitsMoved;
            // GetSpaceCharacters(true) is used here and false in the degree match, and the limit
            // is 3 rather than 2, so the whitespace counted after # differs from the whitespace
            // counted before a degree sign.
            WordHelpers.MoveEndForwardBy(currentRange, StringHelpers.GetSpaceCharacters(true), 3, out unitsMoved);

            return currentRange;
        }
    }
}
