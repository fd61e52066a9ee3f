/*
 * Represents one zero-width space found in a Word story. At construction it stores the matched
 * range text, the configured default action and the story index. VerifyMatchRange compares the
 * live range text with that snapshot, so an update happens only while the range is valid and
 * unchanged. It offers four fixes (remove, replace with a space, highlight, ignore). Update
 * deletes the text, writes a single space or highlights an expanded range, and it refuses edits
 * that overlap field internals. GetUpdateInfo describes the same outcomes without touching the
 * document.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
    class PfcMatchZwsp : PfcMatchBase
    {
        public PfcMatchZwsp
        (
            Range workingRange,
            Range contextRange,
            PfcDefaultZwspAction defaultAction,
            int storyIndex
        ) : base(workingRange, contextRange)
        {
            // Snapshot used by VerifyMatchRange to detect edits made after detection.
            _verificationText = workingRange.Text;
            _defaultAction = defaultAction;

            StoryIndex = storyIndex;
        }

        #region Fields
        private PfcDefaultZwspAction _defaultAction;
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
                return PfcCheckType.ZeroWidthSpaces;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.PreflightChecker_Check_MatchDescription_Zwsp;
            }
        }
        public override List<PfcMatchModificationOption> ModificationOptions
        {
            get
            {
                return GetModificationOptions();
            }
        }
        public override PfcMatchModificationOption DefaultModificationOption
        {
            get
            {
                // The four configured actions map one-to-one to options. Values that are not
                // listed fall back to Remove.
                switch (_defaultAction)
                {
                    case PfcDefaultZwspAction.Ignore:
                        return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                    case PfcDefaultZwspAction.Highlight:
                        return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
                    case PfcDefaultZwspAction.Remove:
                        return PfcModificationOptionLibrary.Instance.StandardOptionRemove;
                    case PfcDefaultZwspAction.ReplaceWithSpace:
                        return PfcModificationOptionLibrary.Instance.StandardOptionReplaceWithSpace;
                    default:
                        return PfcModificationOptionLibrary.Instance.StandardOptionRemove;
                }
            }
        }

        public override PfcMatchVerificationResult VerifyMatchRange(Application app)
        {
            if (app == null) throw new ArgumentNullException("app");

            // RangeInvalid when the range is null or Word no longer reports the COM object as
            // valid.
            if (_workingRange == null || !app.get_IsObjectValid(_workingRange))
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            // An ordinal comparison with the snapshot; any changed character gives RangeModified.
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
                // Fixed at full certainty for every zero-width-space match.
                return 100;
            }
        }
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// A new list on each call, in the order Remove, ReplaceWithSpace, Highlight, Ignore.
        /// Compared with the ZWNJ match, it adds ReplaceWithSpace.
        /// </summary>
        public static List<PfcMatchModificationOption> GetModificationOptions()
        {
            return new List<PfcMatchModificationOption>()
            {
                PfcModificationOptionLibrary.Instance.StandardOptionRemove,
                PfcModificationOptionLibrary.Instance.StandardOptionReplaceWithSpace,
                PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor,
                PfcModificationOptionLibrary.Instance.StandardOptionIgnore,
            };
        }

        public override PfcMatchUpdateResponse Update(Application app, PfcMatchUpdateOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");

            // Ignore returns NoChange even when the range is null or stale, because it is tested
            // before any range check.
            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
            {
                return PfcMatchUpdateResponse.NoChange;
            }
            // A null range gives Fail here, before VerifyMatchRange could report it as
            // RangeInvalid.
            if (_workingRange == null)
            {
                return PfcMatchUpdateResponse.Fail;
            }

            // Verification comes before any edit, and each failure result is mapped to the
            // matching update response.
            PfcMatchVerificationResult verifyResult = VerifyMatchRange(app);
            if (verifyResult != PfcMatchVerificationResult.OK)
            {
                return (verifyResult == PfcMatchVerificationResult.RangeInvalid) ? PfcMatchUpdateResponse.RangeInvalid : PfcMatchUpdateResponse.RangeModified;
            }

            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
            {
                // Ranges that overlap field internals are skipped. ReplaceWithSpace below uses the
                // same guard.
                if (WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange) != WordRangeInternalFieldResult.NoInternalFields)
                {
                    return PfcMatchUpdateResponse.SkippedFieldOverlap;
                }

                // Empty text deletes the zero-width space from the document.
                _workingRange.Text = "";
                return PfcMatchUpdateResponse.OK;
            }

            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_REPLACE_WITH_SPACE)
            {
                if (WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange) != WordRangeInternalFieldResult.NoInternalFields)
                {
                    return PfcMatchUpdateResponse.SkippedFieldOverlap;
                }

                // The whole working range becomes one space, where Remove leaves it empty.
                _workingRange.Text = " ";
                return PfcMatchUpdateResponse.OK;
            }

            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR)
            {
                // The color comes from the zero-width-space check parameters. If the parameters
                // are missing or the color is wdNoHighlight, nothing changes but OK is still
                // returned.
                var extra = options.ExtraOptions as PfcCheckParamsZwsp;
                if (extra != null)
                {
                    var colorIdx = (WdColorIndex)(extra.HighlightColor);
                    if (colorIdx != WdColorIndex.wdNoHighlight)
                    {
                        Range highlightedRange = null;
                        try
                        {
                            // The highlight covers the range returned by the expansion. That range
                            // is released in finally, even if highlighting throws.
                            highlightedRange = ExpandRangeToAdjacentPrintableCharsInSameParagraph(_workingRange, false);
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

            // Any option id not handled above ends with Fail.
            return PfcMatchUpdateResponse.Fail;
        }

        /// <summary>
        /// Mirrors Update's three edit branches without changing the document, returning a
        /// duplicate range and its resulting text, or null when verification fails or the option is
        /// unknown.
        /// </summary>
        public override RangeCorrectionInfo GetUpdateInfo(Application app, int option)
        {
            if (app == null) throw new ArgumentNullException("app");
            if (VerifyMatchRange(app) != PfcMatchVerificationResult.OK) return null;

            if (option == PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
            {
                return new RangeCorrectionInfo(_workingRange.Duplicate, "");
            }
            if (option == PfcMatchModificationOption.STANDARD_OPT_ID_REPLACE_WITH_SPACE)
            {
                // Same single-space result that Update writes for this option.
                return new RangeCorrectionInfo(_workingRange.Duplicate, " ");
            }
            if ((option == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR) || (option == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE))
            {
                // Highlight and Ignore keep the text, so the current text is returned as the
                // replacement.
                return new RangeCorrectionInfo(_workingRange.Duplicate, _workingRange.Text);
            }

            return null;
        }

        public override bool IsRangeProtectable()
        {
            // Returns true for zero-width-space matches, unlike hidden-text matches.
            return true;
        }
        #endregion
    }
}
