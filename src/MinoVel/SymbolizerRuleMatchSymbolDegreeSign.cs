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
    /// Degree-sign match: replaces a wrong or missing degree sign before C, Cyrillic С or F, and
    /// can also normalise the spaces that come before it.
    /// </summary>
    internal class SymbolizerRuleMatchSymbolDegreeSign : SymbolizerRuleMatchBase
    {
        private int _modificationOptions;
        private int _defaultModificationOption;
        private byte _certainty;
        private string _currentDegreeSign;
        private string _degreeSymbol;

        private int _startSortingRangeOffset;

        /// <summary>
        /// Constructor of the new match.
        /// </summary>
        /// <param name="workingRange">Current working range. Will be duplicated to other ranges if available. Will be set to null in the constructor.</param>
        /// <param name="contextRange">Additional context range for more complex matches. Will be set to null if available.</param>
        /// <param name="precedingSpaceCount">Number of space characters (ASCII #32) that precede the match.</param>
        /// <param name="precedingNbspCount">Number of NBSP characters (Unicode x00A0) that precede the match.</param>
        /// <param name="provideNbspOption">Indicates if NBSP replacement option should be shown.</param>
        /// <param name="degreeSymbol">Degree symbol - one of the following: 'C', 'С', or 'F'. The second one is in cyrillics.</param>
        public SymbolizerRuleMatchSymbolDegreeSign(Word.Range workingRange,
            Word.Range contextRange,
            int precedingSpaceCount,
            int precedingNbspCount,
            bool provideNbspOption,
            string degreeSign,
            string degreeSymbol,
            byte certainty = 100)
            : base(workingRange, contextRange)
        {
            _certainty = certainty;
            _currentDegreeSign = degreeSign;
            _degreeSymbol = degreeSymbol;

            // When a context range is given, the snapshot includes the preceding whitespace, so a
            // later edit to those spaces also counts as a modification.
            if (contextRange != null)
            {
                _verificationText = GetVerificationTextWithSpaces();
            }
            else
            {
                _verificationText = workingRange.Text;
            }

            // Compute start offset for sorting algorithm:
            Word.Range currentRange = null;
            try
            {
                // The sorting offset is zero or negative: with two preceding spaces it becomes -2,
                // so the match sorts from where its spaces begin.
                currentRange = GetMatchRangeCopyWithPrecedingSpaces();
                if (currentRange != null)
                {
                    _startSortingRangeOffset = currentRange.Start - _workingRange.Start;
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
                // The NBSP option is skipped only when exactly one preceding whitespace character
                // exists and it is already an NBSP; e.g. 1 space and 0 NBSP, or 2 and 2, still
                // offer it and make it the default.
                if ( (precedingSpaceCount != precedingNbspCount) ||
                    (precedingNbspCount != 1) )
                {
                    _modificationOptions |= 0x00000002; // NBSP option
                    _defaultModificationOption = 0x00000002; // NBSP option is default in this case
                }
            }
            // Keeping one space is offered only when at least one whitespace character precedes
            // the match.
            if (precedingSpaceCount > 0)
            {
                _modificationOptions |= 0x00000004; // keep one space option
            }
       }

        /// <summary>
        /// Offsets required for correct sorting.
        /// </summary>
        public override RangeOffsets SortingRangeOffsets
        {
            get
            {
                return new RangeOffsets(_startSortingRangeOffset, 0);
            }
        }

        public override MatchModificationSide ModificationSide
        {
            get { return MatchModificationSide.InsertBefore; }
        }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsDegreeSign; }
        }

        /// <summary>
        /// Degree symbol - one of the following: 'C', 'С', or 'F'. The second one is in cyrillics.
        /// </summary>
        public override string Phrase
        {
            get { return _degreeSymbol; }
        }

        public override string ReplacementPhrase
        {
            get 
            {
                switch (_degreeSymbol)
                {
                    case "C":
                    case "С":
                        return "°C";
                    case "F":
                        return "°F";
                    default:
                        // Any other symbol gives an empty replacement, which Correct would write
                        // into the document as the replacement text.
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Human-readable string describing the match in general.
        /// </summary>
        public override string Description
        {
            get
            {
                // An empty current sign means no degree sign was present; the resource text for
                // "none" is shown in its place.
                return string.Format(Resources.Symbolizer_Rule_MatchDescription_SymbolDegreeSign,
                    (_currentDegreeSign == string.Empty ? Resources.Symbolizer_Rule_MatchDescription_SymbolDegreeSign_None : _currentDegreeSign));
            }
        }

        /// <summary>
        /// Provides a list of Modification (Correction) options. An empty
        /// list means the match cannot be modified.
        ///
        /// Note that you should NOT rely upon the static standard options
        /// supplied by SymbolizerModificationOptionLibrary.Instance.StandardOption*
        /// (for option modification). These are supplied here for convinience only.
        /// </summary>
        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                List<SymbolizerRuleMatchModificationOption> result = new List<SymbolizerRuleMatchModificationOption>();
                
                // Keep unchanged is always the first entry, so the list is never empty even when
                // no option bit is set.
                result.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);

                if ((_modificationOptions & 0x00000001) == 0x00000001)
                {
                    result.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(1, SymbolizerRuleType.GlobalSymbolsDegreeSign));
                }

                if ((_modificationOptions & 0x00000002) == 0x00000002)
                {
                    result.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(2, SymbolizerRuleType.GlobalSymbolsDegreeSign));
                }

                if ((_modificationOptions & 0x00000004) == 0x00000004)
                {
                    result.Add(SymbolizerModificationOptionLibrary.Instance.QueryOption(4, SymbolizerRuleType.GlobalSymbolsDegreeSign));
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
                // The default is an option code (1 or 2), not an index into ModificationOptions.
                return SymbolizerModificationOptionLibrary.Instance.QueryOption(_defaultModificationOption, SymbolizerRuleType.GlobalSymbolsDegreeSign);
            }
        }

        public override SymbolizerMatchVerificationResult VerifyMatchRange(Word.Application app)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            // If the context range is still valid, only the whitespace-inclusive text decides; the
            // working range check below is used only when there is no valid context.
            if ((_contextRange != null) &&
                (app.IsObjectValid(_contextRange)))
            {
                // primary check for spaces before degree symbol - messes up white
                // spaces that are not part of the match:
                if (String.Equals(GetVerificationTextWithSpaces(), _verificationText))
                {
                    return SymbolizerMatchVerificationResult.OK;
                }

                return SymbolizerMatchVerificationResult.RangeModified;
            }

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
            get { return _certainty; }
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

            // Option codes are compared exactly; a combination of bits matches none of the
            // branches and ends in Fail.
            if (options.CorrectionOption == 0x00000001) // new implementation
            {
                // option 1 = no spaces, no replacement of space with nbsp
                Word.Range currentRange = null;
                Word.Range highlightRange = null;
                try
                {
                    currentRange = _workingRange.Duplicate;
                    if (currentRange != null)
                    {
                        if (WordFieldHelpers.RangeGetInternalFieldInfo(currentRange, false) != WordRangeInternalFieldResult.NoInternalFields)
                        { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }

                        // The Cyrillic letter itself has to be replaced with the Latin C in "°C",
                        // so the whole range is rewritten.
                        if (_degreeSymbol == "С") // these are cyrillic symbols - just replace (no need to do anything special):
                        {
                            // highlight: (no preceding and no trailing space units)
                            if (options.ApplyHighlights)
                            {
                                highlightRange = GetHighlightRange(currentRange, 0, 0);
                                HighlightRange(highlightRange, options);
                            }
                            UnsuperscriptRangeIfNeeded(currentRange);
                            WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, ReplacementPhrase);
                        }
                        else // but these are non-cyrillic symbols - degree symbol is locale-independent, move end of the range back by 1
                        {
                            // For Latin C or F the last character is the letter, which is kept;
                            // only what comes before it is replaced with °.
                            currentRange.MoveEnd(Word.WdUnits.wdCharacter, -1);
                            // highlight: (no preceding and no trailing space units)
                            if (options.ApplyHighlights)
                            {
                                highlightRange = GetHighlightRange(currentRange, 0, 0);
                                HighlightRange(highlightRange, options);
                            }
                            UnsuperscriptRangeIfNeeded(currentRange);
                            WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, "°");
                        }
                        return SymbolizerMatchCorrectionResponse.OK;
                    }
                }
                finally // local cleanup
                {
                    if (highlightRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange); }
                    if (currentRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentRange); }
                }
            }
            else if (options.CorrectionOption == 0x00000002)
            {
                // option 2 = one uspecified space, nbsp replacement of space
                Word.Range currentRange = null;
                Word.Range highlightRange = null;
                try
                {
                    // This range includes up to two preceding whitespace characters, which are
                    // replaced together with the sign by one NBSP.
                    currentRange = GetMatchRangeCopyWithPrecedingSpaces();
                    if (currentRange != null)
                    {
                        if (WordFieldHelpers.RangeGetInternalFieldInfo(currentRange, false) != WordRangeInternalFieldResult.NoInternalFields)
                        { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }

                        if (_degreeSymbol == "С") // these are cyrillic 'S' symbols - just replace (no need to do anything special):
                        {
                            if (options.ApplyHighlights)
                            {
                                // The highlight is widened by one unit at the start so that the
                                // inserted NBSP is highlighted as well.
                                highlightRange = GetHighlightRange(currentRange, 1, 0);
                                HighlightRange(highlightRange, options);
                            }
                            UnsuperscriptRangeIfNeeded(currentRange);
                            WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, "\u00A0" + ReplacementPhrase);
                        }
                        else // but these are non-cyrillic 'S' symbols - degree symbol is locale-independent, move end of the range back by 1
                        {
                            // The trailing letter is again kept, so only the spaces and the old
                            // sign are replaced by NBSP and °.
                            currentRange.MoveEnd(Word.WdUnits.wdCharacter, -1);
                            // highlight: (one space unit, no trailing space units)
                            if (options.ApplyHighlights)
                            {
                                highlightRange = GetHighlightRange(currentRange, 1, 0);
                                HighlightRange(highlightRange, options);
                            }
                            UnsuperscriptRangeIfNeeded(currentRange);
                            WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, "\u00A0°");
                        }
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
                    // The preceding spaces are included in the range that gets replaced, and the
                    // replacement adds no space, so no space is left before the degree sign
                    // (option 1 keeps the spacing).
                    currentRange = GetMatchRangeCopyWithPrecedingSpaces();
                    if (currentRange != null)
                    {
                        if (WordFieldHelpers.RangeGetInternalFieldInfo(currentRange, false) != WordRangeInternalFieldResult.NoInternalFields)
                        { return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap; }

                        if (_degreeSymbol == "С") // these are cyrillic symbols - just replace (no need to do anything special):
                        {
                            // highlight: (no preceding nor trailing space units)
                            if (options.ApplyHighlights)
                            {
                                highlightRange = GetHighlightRange(currentRange, 0, 0);
                                HighlightRange(highlightRange, options);
                            }
                            UnsuperscriptRangeIfNeeded(currentRange);
                            WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, ReplacementPhrase);
                        }
                        else // but these are non-cyrillic symbols - degree symbol is locale-independent, move end of the range back by 1
                        {
                            currentRange.MoveEnd(Word.WdUnits.wdCharacter, -1);

                            // highlight: (no preceding and no trailing space units)
                            if (options.ApplyHighlights)
                            {
                                highlightRange = GetHighlightRange(currentRange, 0, 0);
                                HighlightRange(highlightRange, options);
                            }
                            UnsuperscriptRangeIfNeeded(currentRange);
                            WordRangeReplacer.ReplaceRangeWithFormatting(currentRange, "°");
                        }
                        return SymbolizerMatchCorrectionResponse.OK;
                    }
                }
                finally // local cleanup
                {
                    if (highlightRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange); }
                    if (currentRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentRange); }
                }
            }

            // Reached for unknown option codes and whenever the duplicated range came back null.
            return SymbolizerMatchCorrectionResponse.Fail;
        }

        public override RangeCorrectionInfo GetCorrectionInfo(Word.Application app, int option)
        {
            if (app == null) { throw new ArgumentNullException("app"); }

            if (VerifyMatchRange(app) != SymbolizerMatchVerificationResult.OK)
            {
                return null;
            }

            // The option 0 info replaces the range with its own current text, so callers always
            // get a result.
            if (option == 0)
            {
                // mode 0 - nothing to do really (a trick to have always something
                // to return in these modes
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
                // Options 2 and 4 report the space-extended range, which matches the span Correct
                // rewrites for those options.
                return new RangeCorrectionInfo(GetMatchRangeCopyWithPrecedingSpaces(),
                    "\u00A0" + ReplacementPhrase);
            }
            else if (option == 0x00000004)
            {
                return new RangeCorrectionInfo(GetMatchRangeCopyWithPrecedingSpaces(),
                    ReplacementPhrase);
            }

            return null;
        }

        private Word.Range GetMatchRangeCopyWithPrecedingSpaces()
        {
            Word.Range currentRange = _workingRange.Duplicate;

            int unitsMoved;
            // The start is moved back over at most 2 whitespace characters; fewer are taken if
            // fewer are there.
            WordHelpers.MoveStartBackwardBy(currentRange, StringHelpers.GetSpaceCharacters(false), 2, out unitsMoved);

            return currentRange;
        }

        private string GetVerificationTextWithSpaces()
        {
            if (_contextRange == null) { return null; }

            Word.Range tmp = null;
            try
            {
                // note: move start is done because the context contains one non-whitespace
                // character preceding the whitespace
                tmp = _contextRange.Duplicate;
                // The first character of the context is the non-whitespace character before the
                // spaces; skipping it leaves only the spaces and the match.
                tmp.Start = tmp.Start + 1;
                return tmp.Text;
            }
            finally // local cleanup
            {
                if (tmp != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(tmp); }
            }
        }

        // If the range is superscripted, makes it regular. Uses Word.Font directly
        // and does not use WordFormatHelpers.RangeSetFontFormatting due to weird
        // behaviour of Intersect() method sometimes return Arguments.
        private void UnsuperscriptRangeIfNeeded(Word.Range range)
        {
            if (range == null) { return; }

            bool? isTextSuperscripted = WordHelpers.GetRangeSuperscript(range);
            // A mixed (null) superscript state is cleared as well as a fully superscripted one.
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
