/*
 * Represents one tab character found by a preflight check, together with the facts the detector
 * gathered about its surroundings: whether it comes before a break, starts a line, follows a
 * possible bullet or precedes a proper-case word, and how many spaces were counted. These flags
 * choose the description wording, which fix is offered (remove or replace with a space), the
 * default fix, and a lower certainty for the ambiguous bullet and proper-case cases. The range
 * text is captured at construction. Update and GetUpdateInfo both run VerifyMatchRange against
 * that snapshot before they act on an option or describe it.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
    class PfcMatchTab : PfcMatchBase
    {
        public PfcMatchTab
        (
            Range workingRange,
            Range contextRange,
            PfcDefaultTabAction defaultAction,
            bool afterPotentialBullet,
            bool beforeProperCaseWord,
            bool beforeBreak,
            bool atStartOfLine,
            int tabCount,
            int spaceCount,
            int storyIndex
        ) : base(workingRange, contextRange)
        {
            // Snapshot of the matched text. VerifyMatchRange compares the live range with it, so
            // any edit to the range after detection makes Update return RangeModified instead of
            // editing.
            _verificationText = workingRange.Text;
            _defaultAction = defaultAction;
            _afterPotentialBullet = afterPotentialBullet;
            _beforeProperCaseWord = beforeProperCaseWord;
            _beforeBreak = beforeBreak;
            _atStartOfLine = atStartOfLine;
            _tabCount = tabCount;
            // Description only uses this value as zero or nonzero, to choose the with-spaces
            // wording.
            _spaceCount = spaceCount;

            StoryIndex = storyIndex;
        }

        #region Fields
        /// <summary>
        /// Configured default action, turned into a concrete option by DefaultModificationOption.
        /// </summary>
        private PfcDefaultTabAction _defaultAction;
        private bool _afterPotentialBullet;
        private bool _beforeProperCaseWord;
        /// <summary>
        /// Description tests before-break ahead of start-of-line. ModificationOptions and
        /// DefaultModificationOption treat both alike, choosing Remove.
        /// </summary>
        private bool _beforeBreak;
        private bool _atStartOfLine;
        private int _spaceCount;
        private int _tabCount;
        #endregion
        #region Properties
        #region Abstract properties
        public override JaldeNia.RangeOffsets SortingRangeOffsets
        {
            get { return new JaldeNia.RangeOffsets(0, 0); }
        }
        public override PfcCheckType CheckType
        {
            get
            {
                return PfcCheckType.TabCharacters;
            }
        }
        public override string Description
        {
            get
            {
                // The wording has two parts. First the position picks one of three base texts;
                // break is tested before line start, so a tab that is both is described as before
                // a break. Then a nonzero space count selects the with-spaces variant of that
                // text.
                string begin;
                if (_beforeBreak)
                {
                    if (_spaceCount > 0)
                    {
                        begin = Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_WithSpacesBeforeBreak;
                    }
                    else
                    {
                        begin = Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_BeforeBreak;
                    }
                }
                else if (_atStartOfLine)
                {
                    if (_spaceCount > 0)
                    {
                        begin = Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_WithSpacesAtLineStart;
                    }
                    else
                    {
                        begin = Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_AtLineStart;
                    }
                }
                else
                {
                    if (_spaceCount > 0)
                    {
                        begin = Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_WithSpacesBetweenWords;
                    }
                    else
                    {
                        begin = Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_BetweenWords;
                    }
                }

                // Only one qualifier is appended, and a possible bullet outranks a proper-case
                // word, the same order Certainty uses. Example: start of line, two spaces and a
                // possible bullet give the at-line-start-with-spaces text, a space, then the
                // preceded-by-bullet text.
                if (_afterPotentialBullet)
                {
                    return begin + " " + Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_PrecededByBullet;
                }
                else if (_beforeProperCaseWord)
                {
                    return begin + " " + Properties.Resources.PreflightChecker_Check_MatchDescription_Tab_FollowedByProperCaseWord;
                }
                else
                {
                    return begin;
                }
            }
        }
        public override List<PfcMatchModificationOption> ModificationOptions
        {
            get
            {
                var options = new List<PfcMatchModificationOption>();

                // Remove and ReplaceWithSpace never appear together. A tab before a break or at a
                // line start gets Remove, and every other tab gets ReplaceWithSpace. Highlight and
                // Ignore always follow, in that order.
                if (_beforeBreak || _atStartOfLine)
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionRemove);
                }
                else
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionReplaceWithSpace);
                }

                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor);
                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionIgnore);
                return options;
            }
        }
        public override PfcMatchModificationOption DefaultModificationOption
        {
            get
            {
                // ReplaceOrRemove uses the same position rule as ModificationOptions, so the
                // default is always one of the offered options. Values that are not listed fall
                // back to Ignore.
                switch (_defaultAction)
                {
                    case PfcDefaultTabAction.Ignore:
                        return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                    case PfcDefaultTabAction.Highlight:
                        return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
                    case PfcDefaultTabAction.ReplaceOrRemove:
                        if (_beforeBreak || _atStartOfLine)
                        {
                            return PfcModificationOptionLibrary.Instance.StandardOptionRemove;
                        }
                        else
                        {
                            return PfcModificationOptionLibrary.Instance.StandardOptionReplaceWithSpace;
                        }
                    default:
                        return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                }
            }
        }

        public override PfcMatchVerificationResult VerifyMatchRange(Application app)
        {
            if (app == null) throw new ArgumentNullException("app");

            if (_workingRange == null || !app.get_IsObjectValid(_workingRange))
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            // An ordinal comparison with the snapshot taken at construction; a single differing
            // character gives RangeModified.
            if (_workingRange.Text.Equals(_verificationText))
            {
                return PfcMatchVerificationResult.OK;
            }
            else
            {
                return PfcMatchVerificationResult.RangeModified;
            }
        }

        public override byte Certainty
        {
            get
            {
                // Bullet is checked first, so a tab that has both flags scores 50, not 80.
                if (_afterPotentialBullet) return 50;
                if (_beforeProperCaseWord) return 80;
                return 100;
            }
        }
        #endregion
        #endregion

        public override PfcMatchUpdateResponse Update(Application app, PfcMatchUpdateOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");

                // Ignore returns NoChange before any range check, so it succeeds even for a null
                // or stale range.
                if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
                {
                    return PfcMatchUpdateResponse.NoChange;
                }

            if (_workingRange == null)
            {
                return PfcMatchUpdateResponse.Fail;
            }

            // Verification comes before any edit, so a range changed since detection is never
            // overwritten. The two failure results are mapped to the matching update responses.
            PfcMatchVerificationResult verifyResult = VerifyMatchRange(app);
            if (verifyResult != PfcMatchVerificationResult.OK)
            {
                return (verifyResult == PfcMatchVerificationResult.RangeInvalid) ? PfcMatchUpdateResponse.RangeInvalid : PfcMatchUpdateResponse.RangeModified;
            }

                if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_REPLACE_WITH_SPACE)
                {
                    // A range that overlaps field internals is skipped rather than rewritten. The
                    // Remove branch uses the same guard.
                    if (WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange) != WordRangeInternalFieldResult.NoInternalFields)
                    {
                        return PfcMatchUpdateResponse.SkippedFieldOverlap;
                    }

                    // The whole working range is replaced by a single space.
                    _workingRange.Text = " ";
                    return PfcMatchUpdateResponse.OK;
                }

                if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
                {
                    if (WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange) != WordRangeInternalFieldResult.NoInternalFields)
                    {
                        return PfcMatchUpdateResponse.SkippedFieldOverlap;
                    }

                    _workingRange.Text = "";
                    return PfcMatchUpdateResponse.OK;
                }

                if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR)
                {
                    // Highlighting takes its color from the tab check parameters. If those
                    // parameters are missing or the color is wdNoHighlight, nothing changes but
                    // the response is still OK.
                    var extra = options.ExtraOptions as PfcCheckParamsTabs;
                    if (extra != null)
                    {
                        var colorIdx = (WdColorIndex)(extra.HighlightColor);
                        if (colorIdx != WdColorIndex.wdNoHighlight)
                        {
                            Range highlightedRange = null;
                            try
                            {
                                // The highlight covers the range returned by the expansion, not
                                // just the working range. That range is released in finally, even
                                // when highlighting throws.
                                highlightedRange = ExpandRangeToAdjacentPrintableCharsInSameParagraph(_workingRange, true);
                                HighlightRange(highlightedRange, colorIdx);
                            }
                            finally
                            {
                                if (highlightedRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(highlightedRange);
                            }
                        }
                    }
                    return PfcMatchUpdateResponse.OK;
                }

            // Any other option id falls through to Fail.
            return PfcMatchUpdateResponse.Fail;
        }

        /// <summary>
        /// Describes what an option would do without applying it: a duplicate of the working range
        /// paired with the text it would hold afterwards. Returns null when verification fails or
        /// the option is unknown.
        /// </summary>
        public override RangeCorrectionInfo GetUpdateInfo(Application app, int option)
        {
            if (app == null) throw new ArgumentNullException("app");
            if (VerifyMatchRange(app) != PfcMatchVerificationResult.OK) return null;

            if (option == PfcMatchModificationOption.STANDARD_OPT_ID_REPLACE_WITH_SPACE)
            {
                return new RangeCorrectionInfo(_workingRange.Duplicate, " ");
            }
            if (option == PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
            {
                return new RangeCorrectionInfo(_workingRange.Duplicate, "");
            }
            if ((option == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR) || (option == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE))
            {
                // Highlight and Ignore leave the text as it is, so the current text is the
                // replacement.
                return new RangeCorrectionInfo(_workingRange.Duplicate, _workingRange.Text);
            }

            return null;
        }

        public override bool IsRangeProtectable()
        {
            // Returns true for tab matches, whereas hidden-text matches return false.
            return true;
        }
    }
}
