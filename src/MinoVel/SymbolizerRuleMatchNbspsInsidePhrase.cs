/*
 * Represents one phrase whose inner spaces should become non-breaking spaces, and corrects it
 * inside a Word range. The constructor snapshots the range text into the inherited
 * _verificationText and records whether the text holds a run of two or more whitespace characters.
 * VerifyMatchRange compares the live range text against that snapshot. Correct verifies first,
 * checks for fields, optionally highlights, then walks each run of space characters inside the
 * range and replaces it with one NBSP or one regular space. GetCorrectionInfo builds a preview
 * from _phrase instead of editing the document.
 */
using System;
using System.Collections.Generic;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
    class SymbolizerRuleMatchNbspsInsidePhrase : SymbolizerRuleMatchBase
    {
        /// <summary>
        /// Option codes compared with options.CorrectionOption; Correct fails on any other value
        /// and GetCorrectionInfo returns null for it.
        /// </summary>
        private const int OptionNoChange = 0;
        private const int OptionNbsp = 1028;
        private const int OptionRegularSpace = 2056;
        private const string NoBreakingSpace = "\u00A0";

        private string _phrase = null;
        /// <summary>
        /// Set only by the constructor scan; it decides whether the regular-space option is
        /// offered.
        /// </summary>
        private bool _hasMoreThanOneSpace = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="SymbolizerRuleMatchNbspsInsidePhrase"/> class.
        /// </summary>
        /// <param name="workingRange">The range that contains the text for this rule.</param>
        /// <param name="phrase">The phrase.</param>
        public SymbolizerRuleMatchNbspsInsidePhrase(Word.Range workingRange, string phrase)
            : base(workingRange, null)
        {
            // An empty phrase is rejected with ArgumentNullException just like null.
            if (string.IsNullOrEmpty(phrase))
            {
                throw new ArgumentNullException("phrase");
            }

            _phrase = phrase;

            // Scans for two adjacent whitespace characters, stopping at the first pair. For "Mr
            // Smith", index 2 sets prevCharIsSpace, index 3 finds it already set and raises the
            // flag; for "Mr Smith" the flag stays false.
            string rangeTxt = workingRange.Text;
            bool prevCharIsSpace = false;
            if (!string.IsNullOrEmpty(rangeTxt))
            {
                for (int i = 0; i < rangeTxt.Length; i++)
                {
                    // char.IsWhiteSpace also counts tabs, line breaks and NBSP, so an NBSP beside
                    // a regular space counts as a pair.
                    if (char.IsWhiteSpace(rangeTxt[i]))
                    {
                        if (prevCharIsSpace)
                        {
                            _hasMoreThanOneSpace = true;
                            break;
                        }
                        else
                        {
                            prevCharIsSpace = true;
                        }
                    }
                    else
                    {
                        // Any non-space character resets the pair tracking, so separate single
                        // spaces never set the flag.
                        prevCharIsSpace = false;
                    }
                }
            }

            // This snapshot is what VerifyMatchRange compares against, so it must be taken before
            // any correction edits the range.
            _verificationText = workingRange.Text;
        }

        /// <summary>
        /// The rule that instantiated this match.
        /// </summary>
        public override SymbolizerRuleType Rule
        {
            get
            {
                return SymbolizerRuleType.GlobalNbspsInsidePhrase;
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
        /// It basically returns this instance's <see cref="Phrase"/> value with its spaces
        /// compacted into NBSPs.
        /// </summary>
        public override string ReplacementPhrase
        {
            get
            {
                return StringHelpers.CompactSpaces(_phrase, NoBreakingSpace);
            }
        }


        /// <summary>
        /// Returns a description of this match.
        /// </summary>
        public override string Description
        {
            get
            {
                // The phrase is passed through ConvertNonPrintingSymbols before it is put into the
                // description template.
                return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_NbspInsidePhrase_Tpl,
                    StringHelpers.ConvertNonPrintingSymbols(_phrase, false, false, false, false, false));
            }
        }

        /// <summary>
        /// Gets a list of modification options to present to the user for this match.
        /// </summary>
        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            get
            {
                List<SymbolizerRuleMatchModificationOption> options
                    = new List<SymbolizerRuleMatchModificationOption>();
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged);
                options.Add(SymbolizerModificationOptionLibrary.Instance.StandardOptionUseNbsp);
                // Without a doubled space, every run is already a single character, so a
                // regular-space correction could only leave regular spaces as they are.
                if (_hasMoreThanOneSpace)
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

            // Verification is an exact text comparison. Any edit to the phrase, including one made
            // by this match's own earlier correction, yields RangeModified.
            if (WordHelpers.RangeTextEquals(_workingRange, _verificationText))
            {
                return SymbolizerMatchVerificationResult.OK;
            }
            else
            {
                return SymbolizerMatchVerificationResult.RangeModified;
            }   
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

            // NoChange returns before the null-range check and verification, so it never touches
            // the document.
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

            // RangeInvalid keeps its meaning; every other non-OK result is reported as
            // RangeModified.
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

            // Tracks whether the range holds fields that RangeIsFieldExceptAlwaysVisibleField
            // accepts. Any other field content skips the match.
            bool excludedFieldOverlap = false;

            // handle field overlap
            WordRangeInternalFieldResult fieldResult = WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange, false);
            if (fieldResult != WordRangeInternalFieldResult.NoInternalFields)
            {
                excludedFieldOverlap = WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(_workingRange);
                if (!excludedFieldOverlap)
                {
                    return SymbolizerMatchCorrectionResponse.SkippedFieldOverlap;
                }
            }

            Word.Range rng = null;
            Word.Range cloneRng = null;
            Word.Range highlightRange = null;
            try
            {
                if (options.ApplyHighlights)
                {
                    // Highlights the whole working range with zero padding, before any text is
                    // replaced.
                    highlightRange = GetHighlightRange(_workingRange, 0, 0);
                    HighlightRange(highlightRange, options);
                }

                // One character replaces each whole run, so two or three spaces shrink to one.
                string replacementChar = (options.CorrectionOption == OptionRegularSpace)
                    ? " " : NoBreakingSpace;

                string spChars = StringHelpers.GetSpaceCharacters(true);
                // Works on a duplicate so _workingRange itself is not moved or shrunk by the steps
                // below.
                rng = _workingRange.Duplicate;
                if (excludedFieldOverlap)
                {
                    // When accepted fields are present, only the field result part of the range is
                    // processed.
                    WordFieldHelpers.ShrinkRangeToFieldResult(rng);
                }

                // cloneRng acts as a cursor, starting collapsed at the beginning of rng.
                cloneRng = rng.Duplicate;
                cloneRng.Collapse(Word.WdCollapseDirection.wdCollapseStart);

                long replaceTally = 0;
                int currMove = 0;
                do
                {
                    // Moves the cursor start forward to the next character in spChars. A return of
                    // 0 or less ends the loop.
                    currMove = cloneRng.MoveStartUntil(spChars, Word.WdConstants.wdForward);
                    if (currMove > 0)
                    {
                        // Narrows the cursor to the single space character just found.
                        cloneRng.End = cloneRng.Start + 1;

                        // I could not find the source of the bug that caused this condition; I assume it's
                        // a Word the bug, which creates a double-length range in special circumstances.
                        // If (End < Start) then the replacement won't occur.
                        if (cloneRng.End > rng.End)
                        {
                            // Also stops when the search has run past the end of the phrase, so
                            // spaces beyond it are never replaced.
                            break;
                        }

                        int moveEndFAction;
                        // Extends the cursor end across the following space characters, passing a
                        // limit of 5. It is then clamped so it cannot cover text after rng. For
                        // "Mr  Smith" the run grows from one character to two.
                        WordHelpers.MoveEndForwardBy(cloneRng, spChars, 5, out moveEndFAction);
                        if (moveEndFAction > 0 && cloneRng.End > rng.End)
                        {
                            cloneRng.End = rng.End;
                        }

                        // A run that already equals the replacement (for example a lone NBSP when
                        // NBSP is chosen) is left untouched.
                        if (cloneRng.Text != replacementChar)
                        {
                            WordRangeReplacer.ReplaceRange(cloneRng, replacementChar);
                        }

                        // Collapsing to the end makes the next search start after the text just
                        // replaced.
                        cloneRng.Collapse(Word.WdCollapseDirection.wdCollapseEnd);
                    }
                } while (currMove > 0);

                // OK is returned even when no run needed replacing.
                return SymbolizerMatchCorrectionResponse.OK;
            }
            finally
            {
                // Releases only the ranges created in this method; _workingRange stays alive for
                // later calls.
                if (highlightRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange);
                }
                if (cloneRng != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cloneRng);
                }
                if (rng != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rng);
                }
            }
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

                    // A range that fails verification gives a null preview, the same as an unknown
                    // option.
                    SymbolizerMatchVerificationResult verifyResult = this.VerifyMatchRange(app);
                    if (verifyResult != SymbolizerMatchVerificationResult.OK)
                    {
                        return null;
                    }
                    
                    Word.Range outRng = _workingRange.Duplicate;
                    if (option == OptionNoChange)
                    {
                        return new RangeCorrectionInfo(outRng, outRng.Text);
                    }
                    else
                    {
                        // The preview text comes from _phrase through CompactSpaces, not from the
                        // live range. It matches what Correct writes only while the range text
                        // still equals the phrase.
                        return new RangeCorrectionInfo(
                            outRng,
                            (option == OptionRegularSpace)
                            ? StringHelpers.CompactSpaces(_phrase, " ")
                            : StringHelpers.CompactSpaces(_phrase, NoBreakingSpace));
                    }
            }
            // Option codes other than the three known ones produce no preview.
            return null;
        }
    }
}
