using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using MSWord = Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Globalization;
using JaldeNia.Office.Word;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Represents a found instance of a paragraph containing paragraph-level variations.
    /// </summary>
    internal class PfcMatchVarPara : PfcMatchBase
    {
        /// <summary>
        /// Stored collapsed to the paragraph start, so it stays a single insertion point;
        /// GetParaRange expands a duplicate of it on each call.
        /// </summary>
        private MSWord.Range _paragraphStartRange;
        private PfcDefaultVarParasAction _defaultAction;
        private PfcFontSizeNormalization _fontSizeNormalization;
        private List<PfcMatchVarParaRun> _runs;
        private PfcVarParaFormattingDiffs _differences;

        /// <summary>
        /// Passed by reference as the Extend argument of Range.StartOf/EndOf: 0 moves the range, 1
        /// extends it.
        /// </summary>
        private const int wdMove = 0;
        private const int wdExtend = 1;

        private bool _varSpacesOnly;

        #region Stored formatting variation values

        private int _fontSizeCount;
        private int _fontCount;
        private int _fontColorCount;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PfcMatchVarPara"/> class.
        /// </summary>
        /// <param name="paragraph">The paragraph in which the variation paragraph occurs.</param>
        /// <param name="defaultAction"></param>
        /// <param name="fontSizeNormalization"></param>
        /// <param name="runs">The block of text that was identified as a consecutive match.</param>
        /// <param name="differences"></param>
        /// <param name="storyIndex"></param>
        public PfcMatchVarPara(MSWord.Paragraph paragraph, PfcDefaultVarParasAction defaultAction, 
            PfcFontSizeNormalization fontSizeNormalization, List<PfcMatchVarParaRun> runs, PfcVarParaFormattingDiffs differences, int storyIndex)
        {
            // A null paragraph leaves the start range null; VerifyMatchRange then reports
            // RangeInvalid and GetParaRange returns null.
            SetParagraphStartRange(paragraph);
            _defaultAction = defaultAction;
            _fontSizeNormalization = fontSizeNormalization;
            // _runs must not be null: the two checks below iterate it without a null check.
            _runs = runs;
            _differences = differences;
            StoryIndex = storyIndex;
            // Must run after _differences is assigned, because HasEqualFormatting compares only
            // the formatting kinds in _differences.
            CheckForSpaceOnlyVariations();
            // Must run after _fontSizeNormalization and _differences are assigned, since the size
            // count depends on both.
            CountUniqueFormattingVariations();
        }

        /// <summary>
        /// Gets the runs in this variable paragraph as a string with each uniquely formatted run enclosed in an indexed pair of brackets (e.g. [#> and <#] where # is a sequential number.
        /// </summary>
        /// <returns></returns>
        public string GetShortDisplayText()
        {
            if (_runs == null || _runs.Count == 0)
            {
                return string.Empty;
            }

            // Maps each distinct format to a 1-based tag number, so a format that comes back later
            // reuses its first number.
            Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings = new Dictionary<PfcMatchVarParaRunFormat, int>();
            // The default value is never compared meaningfully: uniqueStarted is false for the
            // first run, so that run always opens a tag.
            PfcMatchVarParaRunFormat lastFormat = default(PfcMatchVarParaRunFormat);
            bool uniqueStarted = false;
            string uniqueEndTag = null;

            StringBuilder sb = new StringBuilder();
            // Consecutive runs with the same format share one tag pair. For example, runs "A"(f1)
            // "B"(f1) "C"(f2) "D"(f1) give "[1>AB<1][2>C<2][1>D<1]".
            foreach (PfcMatchVarParaRun run in _runs)
            {
                if (uniqueStarted && lastFormat.Equals(run.Format))
                {
                    sb.Append(run.Text);
                }
                else
                {
                    // Closes the previous tag before opening the next one, so tags never nest.
                    if (uniqueEndTag != null)
                    {
                        sb.Append(uniqueEndTag);
                    }

                    lastFormat = run.Format;
                    uniqueStarted = true;

                    string idx = GetPrintableTagIndex(run, uniqueFormattings);
                    string startTag = "[" + idx + ">";

                    sb.Append(startTag);
                    sb.Append(run.Text);
                    uniqueEndTag = "<" + idx + "]";
                }
            }

            // Closes the last open tag; without this the final group would have no end tag.
            if (uniqueEndTag != null)
            {
                sb.Append(uniqueEndTag);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets or sets the baseline font size for normalization purposes.
        /// </summary>
        public PfcFontSizeNormalization FontSizeNormalization
        {
            get { return _fontSizeNormalization; }
            set 
            {
                // Rejects undefined enum values before they reach IsValidFontSizeDiff.
                if (!Enum.IsDefined(typeof(PfcFontSizeNormalization), value)) 
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value == _fontSizeNormalization) 
                {
                    return;
                }

                _fontSizeNormalization = value;
                // Only the size count depends on the normalization rule, so the counts are
                // recomputed only when sizes vary. Colour and font counts are rebuilt unchanged.
                if ((_differences & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
                {
                    CountUniqueFormattingVariations();
                }
            }
        }

        /// <summary>
        /// Whether there is any RTL text within the variable paragraph.
        /// </summary>
        public bool HasRtlText
        {
            get 
            {
                if (_runs == null)
                {
                    return false;
                }

                foreach (PfcMatchVarParaRun varRun in _runs)
                {
                    if (GlobalizationHelpers.IsRTL(varRun.Text, true))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Gets the formatting differences within the variable paragraph.
        /// </summary>
        public PfcVarParaFormattingDiffs FormattingDifferences
        {
            get { return _differences; }
        }

        /// <summary>
        /// Gets a list of the unique text + formatting runs within this variable paragraph match instance.
        /// </summary>
        public List<PfcMatchVarParaRun> Runs
        {
            get { return _runs; }
        }

        /// <summary>
        /// Sorting offsets are 0 for this because we're always listing these at the beginning.
        /// </summary>
        public override RangeOffsets SortingRangeOffsets
        {
            // Zero offsets make these matches sort ahead of matches that have real ranges.
            get { return new RangeOffsets(0, 0); }
        }

        /// <summary>
        /// Gets the type of find result.
        /// </summary>
        public override PfcCheckType CheckType
        {
            get { return PfcCheckType.ParagraphFormatVariations; }
        }

        /// <summary>
        /// Gets a human-readable description of the find result.
        /// </summary>
        public override string Description
        {
            get 
            {
                string baseDesc;

                // Exact comparisons: each combination of differences selects its own resource
                // string. A value not listed here gives an empty description.
                if (_differences == PfcVarParaFormattingDiffs.All)
                {
                    baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_All, 
                        _fontSizeCount, _fontCount, _fontColorCount);
                }
                else if (_differences == PfcVarParaFormattingDiffs.SizeAndName) 
                {
                    baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_SizeAndName, 
                        _fontSizeCount, _fontCount);
                }
                else if (_differences == PfcVarParaFormattingDiffs.SizeAndColor)
                {
                    baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_SizeAndColor, 
                        _fontSizeCount, _fontColorCount);
                }
                else if (_differences == PfcVarParaFormattingDiffs.NameAndColor)
                {
                    baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_NameAndColor, 
                        _fontCount, _fontColorCount);
                }
                else if (_differences == PfcVarParaFormattingDiffs.Color)
                {
                    baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_Color, _fontColorCount);
                }
                else if (_differences == PfcVarParaFormattingDiffs.Name)
                {
                    baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_Name, _fontCount);
                }
                else if (_differences == PfcVarParaFormattingDiffs.Size)
                {
                    // A size count of 1 means only the base run's size was counted: no other run
                    // differed enough under the normalization rule. The below-threshold note is
                    // prefixed in that case.
                    if (_fontSizeCount == 1)
                    {
                        baseDesc = Resources.PreFlightChecker_Results_VarPara_Desc_VarSizeBelowThreshold + " " +
                            String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_Size, _fontSizeCount);
                    }
                    else
                    {
                        baseDesc = String.Format(Resources.PreFlightChecker_Results_VarPara_Desc_Size, _fontSizeCount);
                    }
                }
                else
                {
                    return String.Empty;
                }

                // The spaces-only note is prefixed to whichever description was chosen above.
                if (_varSpacesOnly)
                {
                    return Resources.PreFlightChecker_Results_VarPara_Desc_VarSpacesOnly + " " + baseDesc;
                }

                return baseDesc;
            }
        }

        /// <summary>
        /// Gets a list of modification options that can be applied to this type of find match.
        /// </summary>
        public override List<PfcMatchModificationOption> ModificationOptions
        {
            get 
            {
                List<PfcMatchModificationOption> options = new List<PfcMatchModificationOption>();

                // Combined options are added before single ones, and only when every kind of
                // difference they cover is present. For example, Size|Color gives
                // NormalizeSizeAndColor, NormalizeSize, NormalizeColor, then Highlight and Ignore.
                if (_differences == PfcVarParaFormattingDiffs.All)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSizeFontAndColor);
                }

                if ((_differences & PfcVarParaFormattingDiffs.SizeAndName) == PfcVarParaFormattingDiffs.SizeAndName)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSizeAndFont);
                }

                if ((_differences & PfcVarParaFormattingDiffs.SizeAndColor) == PfcVarParaFormattingDiffs.SizeAndColor)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSizeAndColor);
                }

                if ((_differences & PfcVarParaFormattingDiffs.NameAndColor) == PfcVarParaFormattingDiffs.NameAndColor)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeFontAndColor);
                }

                if ((_differences & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSize);
                }

                if ((_differences & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeFont);
                }

                if ((_differences & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionNormalizeColor);
                }

                // Highlight and Ignore are always offered, last, whatever the differences are.
                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor);
                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionIgnore);

                return options;
            }
        }

        /// <summary>
        /// Gets the default modification option for the match instance.
        /// </summary>
        public override PfcMatchModificationOption DefaultModificationOption
        {
            get 
            {
                // Ignore and Highlight defaults do not depend on the paragraph's differences.
                if (_defaultAction == PfcDefaultVarParasAction.Ignore)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                }
                else if (_defaultAction == PfcDefaultVarParasAction.Highlight)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
                }

                // A normalize default is narrowed to what this paragraph actually varies in. An
                // exact match is used as is; NormalizeAll becomes the option for _differences.
                PfcVarParaFormattingDiffs optionDiffs = GetFormattingDiffsForAction(_defaultAction);
                if (optionDiffs != PfcVarParaFormattingDiffs.None)
                {
                    if (optionDiffs == _differences)
                    {
                        return GetOptionForFormattingDiffs(optionDiffs);
                    }
                    else if (optionDiffs == PfcVarParaFormattingDiffs.All)
                    {
                        return GetOptionForFormattingDiffs(_differences);
                    }
                    else if (optionDiffs == PfcVarParaFormattingDiffs.NameAndColor)
                    {
                        if ((_differences & optionDiffs) == optionDiffs)
                        {
                            return GetOptionForFormattingDiffs(optionDiffs);
                        }
                        if ((_differences & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
                        {
                            return GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs.Name);
                        }
                        else if ((_differences & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
                        {
                            return GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs.Color);
                        }
                    }
                    else if (optionDiffs == PfcVarParaFormattingDiffs.SizeAndColor)
                    {
                        if ((_differences & optionDiffs) == optionDiffs)
                        {
                            return GetOptionForFormattingDiffs(optionDiffs);
                        }
                        if ((_differences & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
                        {
                            return GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs.Size);
                        }
                        else if ((_differences & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
                        {
                            return GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs.Color);
                        }
                    }
                    else if (optionDiffs == PfcVarParaFormattingDiffs.SizeAndName) 
                    {
                        if ((_differences & optionDiffs) == optionDiffs)
                        {
                            return GetOptionForFormattingDiffs(optionDiffs);
                        }
                        if ((_differences & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
                        {
                            return GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs.Size);
                        }
                        else if ((_differences & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
                        {
                            return GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs.Name);
                        }
                    }
                }

                // Reached when the default shares no kind of difference with the paragraph, or
                // maps to None.
                return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
            }
        }

        /// <summary>
        /// Verifies the range of the match object is still valid (e.g. hadn't been deleted
        /// since the find pass is run).
        /// </summary>
        /// <param name="app">The MS Word application.</param>
        public override PfcMatchVerificationResult VerifyMatchRange(MSWord.Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            // get_IsObjectValid catches a start range that was deleted after the find pass.
            if (_paragraphStartRange == null || !app.get_IsObjectValid(_paragraphStartRange))
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            return PfcMatchVerificationResult.OK;
        }

        /// <summary>
        /// Gets a number between 0 and 100 that represents the "certainty" of the match.
        /// For variable paragraphs, the certainty is 100 since we include everything in
        /// the paragraph.
        /// </summary>
        public override byte Certainty
        {
            get { return 100; }
        }

        /// <summary>
        /// Updates the match range with the update option given.
        /// </summary>
        /// <param name="app">The Word application.</param>
        /// <param name="options">The update options for the modification.</param>
        /// <returns>The result from the attempted update.</returns>
        public override PfcMatchUpdateResponse Update(MSWord.Application app, PfcMatchUpdateOptions options)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }
            // Ignore returns before the range is verified, so it succeeds even when the range is
            // gone.
            if (options.UpdateOption == PfcCheckerMatchAction.Ignore)
            {
                return PfcMatchUpdateResponse.NoChange;
            }
            if (VerifyMatchRange(app) != PfcMatchVerificationResult.OK)
            {
                return PfcMatchUpdateResponse.RangeInvalid;
            }

            PfcCheckParamsVarParas extra = options.ExtraOptions as PfcCheckParamsVarParas;
            
            PfcVarParaFormattingDiffs requestedDiffs;
            // Highlight reports OK without changing anything when there are no extra options or
            // the colour is wdNoHighlight.
            if (options.UpdateOption == PfcCheckerMatchAction.Highlight)
            {
                // highlight the range and return
                if (extra != null)
                {
                    // HighlightColor is cast straight to WdColorIndex, so it must hold a
                    // WdColorIndex value.
                    MSWord.WdColorIndex highlightColorIndex = (MSWord.WdColorIndex)extra.HighlightColor;
                    if (highlightColorIndex != MSWord.WdColorIndex.wdNoHighlight)
                    {
                        MSWord.Range paraRange = null;

                        try
                        {
                            paraRange = GetParaRange();
                            if (paraRange == null)
                            {
                                return PfcMatchUpdateResponse.Fail;
                            }

                            HighlightRange(paraRange, highlightColorIndex);
                        }
                        catch (COMException)
                        {
                            return PfcMatchUpdateResponse.Fail;
                        }
                        finally
                        {
                            // GetParaRange returns a new duplicate range, so it is released here
                            // on every exit path.
                            if (paraRange != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                            }
                        }
                    }
                }
                return PfcMatchUpdateResponse.OK;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeColor)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.Color;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeFont)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.Name;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeSize)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.Size;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeFontAndColor)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.NameAndColor;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeSizeAndFont)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.SizeAndName;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeSizeAndColor)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.SizeAndColor;
            }
            else if (options.UpdateOption == PfcCheckerMatchAction.NormalizeSizeFontAndColor)
            {
                requestedDiffs = PfcVarParaFormattingDiffs.All;
            }
            else
            {
                return PfcMatchUpdateResponse.NoChange;
            }

            // Without extra options, the helper's default normalization rule is used rather than
            // this instance's FontSizeNormalization.
            PfcFontSizeNormalization fsn = extra == null ? 
                PfcHelpers.GetVarParasCheckDefaultFontSizeNormalization() : 
                extra.FontSizeNormalization;

            MSWord.Range tempParaRange = null;
            try
            {
                tempParaRange = GetParaRange();
                if (tempParaRange == null)
                {
                    return PfcMatchUpdateResponse.Fail;
                }

                return PfcVarParaProcessor.NormalizeParagraph(app, tempParaRange, requestedDiffs, fsn);
            }
            finally
            {
                // The duplicate is released even when NormalizeParagraph throws.
                if (tempParaRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempParaRange);
                }
            }
        }

        /// <summary>
        /// Gets the range correction information for the match object.  This information can be
        /// used to track changes within the range of the match, should changes occur (e.g. via scrolling
        /// the window causing vertical line number shifts, or running other checks to modify ranges.
        /// </summary>
        /// <param name="app">The MS Word application.</param>
        /// <param name="option">The (optional) filter for what update option is being requested.  A less
        /// specific update option might allow the range correction information to be coarser, thus more
        /// performant.</param>
        /// <returns>The RangeCorrectionInfo instance, or null if correction tracking is not available for 
        /// this type of match object.</returns>
        public override RangeCorrectionInfo GetUpdateInfo(MSWord.Application app, int option)
        {
            // Always null: this match type does not track range corrections.
            return null; // do not need them for the var para
        }

        /// <summary>
        /// Releases underlying COM resources associated with this match instance.  Use this method
        /// before removing the match from memory, otherwise leaks can occur.
        /// </summary>
        public override void ReleaseComObjects()
        {
            if (_paragraphStartRange != null)
            {
                try
                {
                    // The field is cleared only if the release succeeds. An ArgumentException
                    // leaves the reference in place and is swallowed.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(_paragraphStartRange);
                    _paragraphStartRange = null;
                }
                catch (ArgumentException) 
                {
                    // ignore
                }
            }
        }

        public override bool IsRangeProtectable()
        {
            return false;
        }

        #region Helper methods

        /// <summary>
        /// Gets the paragraph range for this paragraph-level variation.
        /// </summary>
        /// <returns>The paragraph range object (must be released when done).</returns>
        public MSWord.Range GetParaRange()
        {
            if (_paragraphStartRange == null)
            {
                return null;
            }

            // Works on a duplicate so the stored collapsed start range is never moved.
            MSWord.Range range = _paragraphStartRange.Duplicate;

            object wdParagraph = MSWord.WdUnits.wdParagraph;
            object wdMove = PfcMatchVarPara.wdMove;
            object wdExtend = PfcMatchVarPara.wdExtend;

            // Expands the insertion point to the whole paragraph: StartOf moves the range to the
            // paragraph start, then EndOf extends it to the paragraph end.
            range.StartOf(ref wdParagraph, ref wdMove);
            range.EndOf(ref wdParagraph, ref wdExtend);

            // remove all the hard breaks from the end, so that the user gets a warning
            // message if setting a style on the range (otherwise, the style will be set
            // elsewhere outside of the table)

            WordHelpers.RemoveHardBreaks(range, null, true);

            return range;
        }

        #endregion;

        #region Helper functions

        /// <summary>
        /// Checks the variable paragraph runs to see if the only variations are spaces; if so,
        /// then the _varSpacesOnly is set to true to override the difference message.
        /// </summary>
        private void CheckForSpaceOnlyVariations()
        {
            // go through runs and find one without only spaces
            int firstNonSpaceIndex = -1;
            for (int i = 0; i < _runs.Count; i++)
            {
                if (!IsNullOrWhitespace(_runs[i].Text))
                {
                    firstNonSpaceIndex = i;
                    break;
                }
            }

            // if no non-empty runs found, variations are spaces only
            if (firstNonSpaceIndex == -1)
            {
                _varSpacesOnly = true;
                return;
            }

            // see if the one run is the base formatting and all the other runs use that format
            PfcMatchVarParaRun firstNonSpaceRun = _runs[firstNonSpaceIndex];

            // Formatting is compared only for the kinds in _differences. Any non-whitespace run
            // with other formatting means the variation is real.
            for (int i = 0; i < _runs.Count; i++)
            {
                if (i != firstNonSpaceIndex)
                {
                    if (!firstNonSpaceRun.HasEqualFormatting(_runs[i], _differences))
                    {
                        if (!IsNullOrWhitespace(_runs[i].Text))
                        {
                            return;
                        }
                    }
                }
            }

            _varSpacesOnly = true;
        }

        /// <summary>
        /// Gets the "base" run in the variable paragraph.  Base runs are defined as the
        /// run with the most number of characters, that is not a symbol character.
        /// </summary>
        /// <returns></returns>
        private PfcMatchVarParaRun GetBaseRun()
        {
            int maxLength = 0;
            PfcMatchVarParaRun baseRun = null;

            int numSymbols = 0;
            int numEmpty = 0;

            // first see if we have any non-symbol, non-hyperlink runs that are not whitespace
            foreach (PfcMatchVarParaRun run in _runs)
            {
                if (!run.IsSymbol)
                {
                    if (String.IsNullOrWhiteSpace(run.Text))
                    {
                        numEmpty++;
                    }
                    else
                    {
                        if (run.HyperlinkIndex == -1)
                        {
                            // Strictly greater, so the earliest run wins ties, and runs with
                            // VisibleLength 0 are never chosen.
                            if (run.VisibleLength > maxLength)
                            {
                                maxLength = run.VisibleLength;
                                baseRun = run;
                            }
                        }
                    }
                }
                else
                {
                    numSymbols++;
                }
            }

            // see if we have any non-symbol, non-hyperlink runs including whitespace if that didn't
            // find a baseline base format
            if (baseRun == null && numEmpty > 0)
            {
                maxLength = 0;
                foreach (PfcMatchVarParaRun run in _runs)
                {
                    if (!run.IsSymbol && run.HyperlinkIndex == -1)
                    {
                        if (run.VisibleLength > maxLength)
                        {
                            maxLength = run.VisibleLength;
                            baseRun = run;
                        }
                    }
                }
            }

            // see if we have a non-symbol, hyperlink run that has visible characters if all else fails
            if (baseRun == null)
            {
                maxLength = 0;
                foreach (PfcMatchVarParaRun run in _runs)
                {
                    if (!run.IsSymbol && run.HyperlinkIndex >= 0)
                    {
                        if (run.VisibleLength > maxLength)
                        {
                            maxLength = run.VisibleLength;
                            baseRun = run;
                        }
                    }
                }

                // The symbol fallback needs more than one symbol run; with a single symbol run and
                // no other candidate, the result stays null.
                if (baseRun == null && numSymbols > 1) // we have to use symbol characters as the "base" then
                {
                    baseRun = _runs.FirstOrDefault(r => r.IsSymbol);
                }
            }

            return baseRun;
        }

        /// <summary>
        /// Counts the number of different fonts, sizes, and colors used in the variant paragraph.
        /// </summary>
        private void CountUniqueFormattingVariations()
        {
            // Colours are distinct by the pair of colour and colour type, so the same Color with a
            // different ColorType counts twice.
            HashSet<Tuple<Color, ColorType>> colors = new HashSet<Tuple<Color, ColorType>>();
            HashSet<float> sizes = new HashSet<float>();
            // Font names are compared case-insensitively, so "Arial" and "arial" count once.
            HashSet<string> fonts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            PfcMatchVarParaRun baseFormatRun = null;

            if ((_differences & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
            {
                // The base run's size is always counted first. Other sizes are counted only if
                // they differ from it under the normalization rule, so _fontSizeCount is at least
                // 1 when a base run exists.
                baseFormatRun = GetBaseRun();
                if (baseFormatRun != null)
                {
                    sizes.Add(baseFormatRun.Format.FontSize);
                }
            }

            foreach (PfcMatchVarParaRun run in _runs)
            {
                if ((_differences & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
                {
                    colors.Add(new Tuple<Color, ColorType>(run.Format.FontColor, run.Format.FontColorType));
                }

                // Symbol runs are left out of the font count.
                if ((_differences & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name && !run.IsSymbol)
                {
                    fonts.Add(run.Format.FontName);
                }

                if ((_differences & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size &&
                    baseFormatRun != null && (object)baseFormatRun != (object)run) // use ReferenceEquals
                {
                    // only count the font if there is a difference in accordance with the size/font rule
                    if (PfcVarParaProcessor.IsValidFontSizeDiff(_fontSizeNormalization, baseFormatRun.Format.FontSize, run.Format.FontSize))
                    {
                        sizes.Add(run.Format.FontSize);
                    }
                }
            }

            _fontColorCount = colors.Count;
            _fontCount = fonts.Count;
            _fontSizeCount = sizes.Count;
        }

        /// <summary>
        /// Ignore, Highlight and any unlisted action map to None.
        /// </summary>
        private PfcVarParaFormattingDiffs GetFormattingDiffsForAction(PfcDefaultVarParasAction action)
        {
            switch (action)
            {
                case PfcDefaultVarParasAction.NormalizeAll:
                    return PfcVarParaFormattingDiffs.All;
                case PfcDefaultVarParasAction.NormalizeFontAndColor:
                    return PfcVarParaFormattingDiffs.NameAndColor;
                case PfcDefaultVarParasAction.NormalizeSizeAndColor:
                    return PfcVarParaFormattingDiffs.SizeAndColor;
                case PfcDefaultVarParasAction.NormalizeSizeAndFont:
                    return PfcVarParaFormattingDiffs.SizeAndName;
                case PfcDefaultVarParasAction.NormalizeColor:
                    return PfcVarParaFormattingDiffs.Color;
                case PfcDefaultVarParasAction.NormalizeFont:
                    return PfcVarParaFormattingDiffs.Name;
                case PfcDefaultVarParasAction.NormalizeSize:
                    return PfcVarParaFormattingDiffs.Size;
                default:
                    return PfcVarParaFormattingDiffs.None;
            }
        }

        /// <summary>
        /// An unlisted or empty set of differences falls back to the highlight option.
        /// </summary>
        private PfcMatchModificationOption GetOptionForFormattingDiffs(PfcVarParaFormattingDiffs diffs)
        {
            if (diffs == PfcVarParaFormattingDiffs.All)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSizeFontAndColor;
            }
            else if (diffs == PfcVarParaFormattingDiffs.NameAndColor)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeFontAndColor;
            }
            else if (diffs == PfcVarParaFormattingDiffs.SizeAndColor)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSizeAndColor;
            }
            else if (diffs == PfcVarParaFormattingDiffs.SizeAndName)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSizeAndFont;
            }
            else if (diffs == PfcVarParaFormattingDiffs.Size)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeSize;
            }
            else if (diffs == PfcVarParaFormattingDiffs.Name)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeFont;
            }
            else if (diffs == PfcVarParaFormattingDiffs.Color)
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionNormalizeColor;
            }
            else
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
            }
        }

        /// <summary>
        /// Tag numbers are given in order of first appearance: the first new format gets 1, the
        /// next 2, and so on.
        /// </summary>
        private string GetPrintableTagIndex(PfcMatchVarParaRun run, Dictionary<PfcMatchVarParaRunFormat, int> uniqueFormattings)
        {
            if (run == null)
            {
                throw new ArgumentNullException("run");
            }
            if (uniqueFormattings == null)
            {
                throw new ArgumentNullException("uniqueFormattings");
            }

            PfcMatchVarParaRunFormat format = run.Format;
            int val;
            if (uniqueFormattings.TryGetValue(format, out val))
            {
                return val.ToString();
            }
            else
            {
                // Count + 1 gives 1-based numbers that stay unique, because entries are only ever
                // added.
                int idx = uniqueFormattings.Count + 1;
                uniqueFormattings.Add(format, idx);
                return idx.ToString();
            }
        }

        /// <summary>
        /// Sets the paragraph start range (begin collapsed).
        /// </summary>
        /// <param name="paragraph">The paragraph object containing the match.</param>
        private void SetParagraphStartRange(MSWord.Paragraph paragraph)
        {
            if (paragraph == null)
            {
                return;
            }

            _paragraphStartRange = paragraph.Range;
            object wdCollapseStart = MSWord.WdCollapseDirection.wdCollapseStart;
            // Collapsing keeps only the start point, which later expands back to the whole
            // paragraph.
            _paragraphStartRange.Collapse(ref wdCollapseStart);
        }

        /// <summary>
        /// Null or empty text counts as whitespace.
        /// </summary>
        private bool IsNullOrWhitespace(string text)
        {
            if (text == null)
            {
                return true;
            }

            for (int i = 0; i < text.Length; i++)
            {
                if (!IsWhitespace(text[i]))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsWhitespace(char c)
        {
            if (c <= '\u00ff') // within Latin-1 range, check for the common white space
            {
                // Latin-1 whitespace: the space, U+0009 through U+000E, no-break space U+00A0, and
                // U+0085.
                if (c == ' ' || (c >= '\t' && c <= '\u000e') || (c == '\u00a0') || (c == '\u0085'))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else // outside of Latin-1 range, check other codepoints using unicode data
            {
                // Outside Latin-1, only the space, line and paragraph separator categories count
                // as whitespace.
                UnicodeCategory category = Char.GetUnicodeCategory(c);
                switch (category)
                {
                    case UnicodeCategory.SpaceSeparator:
                    case UnicodeCategory.LineSeparator:
                    case UnicodeCategory.ParagraphSeparator:
                        return true;
                    default:
                        return false;
                }
            }
        }
        #endregion
    }
}
