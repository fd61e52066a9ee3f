/*
 * Represents one run of excess spaces in a Word document and applies the correction the user
 * picks. The constructor snapshots the working range text; VerifyMatchRange then checks that the
 * range is still valid and its text unchanged, and both Update and GetUpdateInfo verify before
 * doing anything else. ModificationOptions builds the offered options from the ExcessiveSpaceType
 * flag bits and the current text length. Option ids are the powers of two 1 to 128, and the same
 * ids drive that list, the Update switch and the GetUpdateInfo switch, so the three must stay
 * aligned. Update can highlight the neighbouring characters, then replaces the spaces or, for
 * option 64, deletes them while shifting the paragraph's first-line indent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using JaldeNia.Math;

namespace MinoVel {
    internal class PfcMatchExcessiveSpaces : PfcMatchBase {

        /// <summary>
        /// Flag bits describing where the spaces sit; Description tests them in a fixed order, so
        /// the first bit that matches wins.
        /// </summary>
        private ExcessiveSpaceType _excessiveSpaceType;
        /// <summary>
        /// Used only to fill the description templates.
        /// </summary>
        private int _spaceCount;
        private bool _indentOption;
        /// <summary>
        /// An option id that DefaultModificationOption looks up in the current option list.
        /// </summary>
        private int _defaultOption;

        public PfcMatchExcessiveSpaces(Range workingRange, Range contextRange, int spaceCount, ExcessiveSpaceType excessiveSpaceType,
                bool indentOption, int defaultOption, int storyIndex) : base(workingRange, contextRange) {

            this._spaceCount = spaceCount;
            this._excessiveSpaceType = excessiveSpaceType;
            this._indentOption = indentOption;
            this._defaultOption = defaultOption;
            // Snapshot compared by VerifyMatchRange to detect later edits to the spaces.
            this._verificationText = workingRange.Text;
            this.StoryIndex = storyIndex;
        }

        public override PfcCheckType CheckType { get { return PfcCheckType.ExcessiveSpaces; } }

        public override string Description {
            get {
                // Tested in the order ParaStart, ParaEnd, LineStart, LineEnd, AfterPunct,
                // BeforePunct; a value with both ParaStart and LineStart set gets the
                // paragraph-start text.
                if ((this._excessiveSpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart) {
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartPara_Tpl, _spaceCount);
                }
                else if ((this._excessiveSpaceType & ExcessiveSpaceType.ParaEnd) == ExcessiveSpaceType.ParaEnd) {
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndPara_Tpl, _spaceCount);
                }
                else if ((this._excessiveSpaceType & ExcessiveSpaceType.LineStart) == ExcessiveSpaceType.LineStart) {
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartLine_Tpl, _spaceCount);
                }
                else if ((this._excessiveSpaceType & ExcessiveSpaceType.LineEnd) == ExcessiveSpaceType.LineEnd) {
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndLine_Tpl, _spaceCount);
                }
                else if ((this._excessiveSpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct) {
                    string puct = string.Empty;
                    // Without a context range there is no punctuation to show, and the template
                    // receives an empty string.
                    if (this._contextRange != null) {
                        string contextText = this.GetContextRangeText();
                        // For AfterPunct, the context range begins with the punctuation mark, so
                        // its first character is shown.
                        if (! string.IsNullOrEmpty(contextText)) { puct = contextText[0].ToString(); }
                    }
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesAfterPunct_Tpl, puct);
                }
                else if ((this._excessiveSpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct) {
                    string puct = string.Empty;
                    if (this._contextRange != null) {
                        string contextText = this.GetContextRangeText();
                        // For BeforePunct, the punctuation ends the context range, so its last
                        // character is taken.
                        if (! string.IsNullOrEmpty(contextText)) { puct = contextText.Substring((contextText.Length - 1)); }
                    }
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesBeforePunct_Tpl, puct);
                }
                else {
                    return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_ExcessiveSpaces_Tpl, _spaceCount);
                }
            }
        }

        public override List<PfcMatchModificationOption> ModificationOptions {
            get {
                // Rebuilt from the live range text on each read. Example: three plain spaces
                // flagged AfterPunct give Ignore, 1, 4, 8, 16, 32 and 128; option 2 is left out
                // because the first character is already a space.
                List<PfcMatchModificationOption> optList = new List<PfcMatchModificationOption>();
                // This becomes empty if Word raises a COM error, so the length-based options below
                // drop out and Ignore and Delete all remain.
                string text = this.GetWorkingRangeText();

                optList.Add(PfcModificationOptionLibrary.Instance.StandardOptionIgnore);

                // Remove additional spaces

                if (text.Length > 1) {
                    // Option 1 keeps only the first character, which makes sense only when there
                    // is more than one.
                    optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(1, PfcCheckType.ExcessiveSpaces));
                }

                // Remove additional spaces but retain a plain space

                if ((text.Length > 1) && (text[0] != ' ')) {
                    optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(2, PfcCheckType.ExcessiveSpaces));
                }

                // Change to tab or soft return
                if (! this.IsSpaceAtStartEndOfParaOrLine()) {
                    optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(4, PfcCheckType.ExcessiveSpaces));

                    if ((this._excessiveSpaceType & ExcessiveSpaceType.BeforePunct) != ExcessiveSpaceType.BeforePunct) {
                        optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(8, PfcCheckType.ExcessiveSpaces));
                    }
                }

                // Change to para return

                if (   ((this._excessiveSpaceType & ExcessiveSpaceType.ParaStart) != ExcessiveSpaceType.ParaStart)
                    && ((this._excessiveSpaceType & ExcessiveSpaceType.ParaEnd) != ExcessiveSpaceType.ParaEnd)
                    && ((this._excessiveSpaceType & ExcessiveSpaceType.BeforePunct) != ExcessiveSpaceType.BeforePunct)) {
                    optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(16, PfcCheckType.ExcessiveSpaces));
                }

                // Delete all

                optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(32, PfcCheckType.ExcessiveSpaces));

                // Delete all, indenting remaining paragraph

                if (this._indentOption && (this._excessiveSpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart) {
                    optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(64, PfcCheckType.ExcessiveSpaces));
                }

                // Change spaces to non-breaking spaces

                if (text.Length > 1) {
                    optList.Add(PfcModificationOptionLibrary.Instance.QueryOption(128, PfcCheckType.ExcessiveSpaces));
                }

                return optList;
            }
        }

        public override PfcMatchModificationOption DefaultModificationOption {
            get {
                // Gives null when the configured default is not among the options offered for this
                // run.
                return this.ModificationOptions.FirstOrDefault(opt => (opt.Type == this._defaultOption));
            }
        }

        public override PfcMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app) {
            if (app == null) { throw new ArgumentNullException("app"); }

            // False once Word has removed the range, for instance after the surrounding text was
            // deleted.
            if (! app.get_IsObjectValid(this._workingRange)) {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            // Any change to the text since detection makes the match stale, even if the range
            // itself is still valid.
            if (! WordHelpers.RangeTextEquals(this._workingRange, this._verificationText)) {
                return PfcMatchVerificationResult.RangeModified;
            }
            
            return PfcMatchVerificationResult.OK;
        }

        public override byte Certainty { get { return 100; } }

        public override PfcMatchUpdateResponse Update(Microsoft.Office.Interop.Word.Application app, PfcMatchUpdateOptions options) {

            if (app == null) { throw new ArgumentNullException("app"); }

            // Ignore returns before any range checks, so it succeeds even on a released or stale
            // range.
            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE) { return PfcMatchUpdateResponse.NoChange; }

            if (this._workingRange == null) { return PfcMatchUpdateResponse.Fail; }

            // Double-check the range is still valid

            PfcMatchVerificationResult verifyResult = this.VerifyMatchRange(app);
            // Every non-OK result other than RangeInvalid is reported as RangeModified.
            if (verifyResult != PfcMatchVerificationResult.OK) {
                if (verifyResult == PfcMatchVerificationResult.RangeInvalid) { return PfcMatchUpdateResponse.RangeInvalid; }
                return PfcMatchUpdateResponse.RangeModified;
            }

            // Workout update type

            string replacementText;
            Range spaceRange = null;

            try {
                int highlightCharsBefore = 0;
                int highlightCharsAfter = 0;

                // Each case sets the replacement text and how many neighbouring characters the
                // highlight takes in, so the mark stays visible once the spaces shrink or
                // disappear.
                switch (options.UpdateOption) {

                    case 1: {
                        replacementText = this._workingRange.Text.Substring(0, 1);
                        highlightCharsBefore = 1;
                        highlightCharsAfter = 1;
                        break;
                    }

                    case 2: {
                        replacementText = " ";
                        highlightCharsBefore = 1;
                        highlightCharsAfter = 1;
                        break;
                    }

                    case 4: {
                        replacementText = "\t";
                        highlightCharsBefore = 1;
                        highlightCharsAfter = 1;
                        break;
                    }

                    case 8: {
                        replacementText = "\v";
                        highlightCharsBefore = 1;
                        highlightCharsAfter = 1;
                        break;
                    }

                    case 16: {
                        replacementText = "\r";
                        highlightCharsBefore = 1;
                        highlightCharsAfter = 1;
                        break;
                    }

                    case 32: {
                        replacementText = string.Empty;
                        // When deleting at the start of a paragraph or line there is nothing
                        // printable before it, so only the following character is highlighted; at
                        // the end, only the preceding one.
                        if (((this._excessiveSpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart) || ((this._excessiveSpaceType & ExcessiveSpaceType.LineStart) == ExcessiveSpaceType.LineStart)) {
                            highlightCharsBefore = 0;
                            highlightCharsAfter = 1;
                        }
                        else if (((this._excessiveSpaceType & ExcessiveSpaceType.ParaEnd) == ExcessiveSpaceType.ParaEnd) || ((this._excessiveSpaceType & ExcessiveSpaceType.LineEnd) == ExcessiveSpaceType.LineEnd)) {
                            highlightCharsBefore = 1;
                            highlightCharsAfter = 0;
                        }
                        else {
                            highlightCharsBefore = 1;
                            highlightCharsAfter = 1;
                        }
                        break;
                    }

                    case 64: {
                        // This text is not used, because option 64 goes to
                        // RemoveSpacesAndIndentParagraph below.
                        replacementText = "";
                        highlightCharsBefore = 0;
                        highlightCharsAfter = 1;
                        break;
                    }

                    case 128: {
                        replacementText = "\u00A0";
                        highlightCharsBefore = 1;
                        highlightCharsAfter = 1;
                        break;
                    }

                    default: { return PfcMatchUpdateResponse.Fail; }
                }

                spaceRange = this._workingRange.Duplicate;
                // A range that touches fields is skipped before any highlighting or replacement,
                // so the document is left as it was.
                if (WordFieldHelpers.RangeGetInternalFieldInfo(spaceRange, false) != WordRangeInternalFieldResult.NoInternalFields) {
                    return PfcMatchUpdateResponse.SkippedFieldOverlap;
                }

                // Perform highlighting

                PfcCheckParamsExcessiveSpaces extraOpts = options.ExtraOptions as PfcCheckParamsExcessiveSpaces;
                // Highlighting happens only when the extra options are the excessive-spaces
                // parameters and their colour is not wdAuto.
                if (extraOpts != null) {
                    WdColorIndex highlightColor = (WdColorIndex)extraOpts.HighlightColor;
                    if (highlightColor != WdColorIndex.wdAuto) {
                        Range highlightRange = null;
                        try {
                            // The highlight range is a separate duplicate built before the
                            // replacement and released right after use.
                            highlightRange = GetHighlightRange(spaceRange, highlightCharsBefore, highlightCharsAfter);
                            this.HighlightRange(highlightRange, highlightColor);
                        }
                        finally {
                            if (highlightRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightRange); }
                        }
                    }
                }

                // Replace the range

                if (options.UpdateOption == 64) {
                    // The indent is adjusted before the deletion, so that the text after the
                    // removed spaces keeps its horizontal position.
                    RemoveSpacesAndIndentParagraph(spaceRange);
                }
                else {
                    WordRangeReplacer.ReplaceRange(spaceRange, replacementText);
                }
                return PfcMatchUpdateResponse.OK;
            }
            finally {
                if (spaceRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(spaceRange); }
            }
        }

        /// <summary>
        /// Maps the same option ids to replacement text without changing the document; option 0
        /// gives the current text unchanged. It returns null when verification fails or the id is
        /// unknown. The range in the result is a new duplicate, separate from the match's own
        /// range.
        /// </summary>
        public override RangeCorrectionInfo GetUpdateInfo(Microsoft.Office.Interop.Word.Application app, int option) {
            if (app == null) { throw new ArgumentNullException("app"); }

            if (this.VerifyMatchRange(app) != PfcMatchVerificationResult.OK) {
                return null;
            }

            string replacementText;

            switch (option) {

                case 0: {
                    replacementText = this._workingRange.Text;
                    break;
                }

                case 1: {
                    replacementText = this._workingRange.Text.Substring(0, 1);
                    break;
                }

                case 2: {
                    replacementText = " ";
                    break;
                }

                case 4: {
                    replacementText = "\t";
                    break;
                }

                case 8: {
                    replacementText = "\v";
                    break;
                }

                case 16: {
                    replacementText = "\r";
                    break;
                }

                case 32: {
                    replacementText = string.Empty;
                    break;
                }

                case 64: {
                    replacementText = "";
                    break;
                }

                case 128: {
                    replacementText = "\u00A0";
                    break;
                }

                default: { return null; }
            }

            return new RangeCorrectionInfo(this._workingRange.Duplicate, replacementText);
        }

        public override bool IsRangeProtectable() { return true; }

        /// <summary>
        /// True for any of the four start or end flags; ModificationOptions uses it to hold back
        /// the tab and line-break options.
        /// </summary>
        private bool IsSpaceAtStartEndOfParaOrLine() {
            if ((this._excessiveSpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart) { return true; }
            if ((this._excessiveSpaceType & ExcessiveSpaceType.ParaEnd) == ExcessiveSpaceType.ParaEnd) { return true; }
            if ((this._excessiveSpaceType & ExcessiveSpaceType.LineStart) == ExcessiveSpaceType.LineStart) { return true; }
            if ((this._excessiveSpaceType & ExcessiveSpaceType.LineEnd) == ExcessiveSpaceType.LineEnd) { return true; }
            return false;
        }

        /// <summary>
        /// Measures the horizontal position at each end of the spaces and returns without deleting
        /// anything when the two are equal. Otherwise it increases the first-line indent of the
        /// first paragraph by the width of the spaces and then deletes them. Example: positions of
        /// 0 and 18 points with an indent of 0 set the indent to 18 points, so the text that
        /// follows stays where it was.
        /// </summary>
        private void RemoveSpacesAndIndentParagraph(Range spaceRange) {

            Range startSpaceRange = null;
            Range endSpaceRange = null;
            Paragraphs paras = null;
            Paragraph firstPara = null;
            ParagraphFormat paraFormat = null;

            try {

                // Check that removing empty space does not result in unwanted indents

                startSpaceRange = spaceRange.Duplicate;
                startSpaceRange.Collapse(WdCollapseDirection.wdCollapseStart);
                float startHorizontalPos = (float)startSpaceRange.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary);

                endSpaceRange = spaceRange.Duplicate;
                endSpaceRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                float endHorizontalPos = (float)endSpaceRange.get_Information(WdInformation.wdHorizontalPositionRelativeToTextBoundary);

                if (MathHelpers.FloatEqual(startHorizontalPos, endHorizontalPos)) { return; }

                // Adjust indent

                paras = spaceRange.Paragraphs;
                // Word collections are 1-based, so index 1 is the paragraph that contains the
                // start of the spaces.
                firstPara = paras[1];

                paraFormat = firstPara.Format;
                float originalFirstLineIndent = paraFormat.FirstLineIndent;
                paraFormat.FirstLineIndent = (originalFirstLineIndent + endHorizontalPos - startHorizontalPos);

                // Delete

                WordRangeReplacer.ReplaceRange(spaceRange, "");
            }
            finally {
                // Each COM object obtained above is released here, even when an exception cut the
                // method short.
                if (paraFormat != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraFormat); }
                if (firstPara != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstPara); }
                if (paras != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras); }

                if (startSpaceRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(startSpaceRange); }
                if (endSpaceRange != null) { JaldeNia.Office.OfficeHelpers.ReleaseComObject(endSpaceRange); }
            }
        }
    }

}
