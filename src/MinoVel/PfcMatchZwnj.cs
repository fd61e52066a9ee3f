/*
 * Represents one zero-width non-joiner found in a Word story. The range text is captured at
 * construction, and VerifyMatchRange compares it with the live range, so Update and GetUpdateInfo
 * act only while the range still holds what was found. The offered fixes are removal, highlighting
 * and ignoring, and the default comes from the configured action, with removal as the fallback.
 * Update deletes the range text or highlights an expanded range. It returns Fail for any other
 * option, including replacement with a space.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

namespace MinoVel
{
    class PfcMatchZwnj : PfcMatchBase
    {
        public PfcMatchZwnj
        (
            Range workingRange,
            Range contextRange,
            PfcDefaultZwnjAction defaultAction,
            int storyIndex
        ) : base(workingRange, contextRange)
        {
            // Snapshot that VerifyMatchRange compares with the live text before any update.
            _verificationText = workingRange.Text;
            _defaultAction = defaultAction;

            StoryIndex = storyIndex;
        }

        #region Fields
        private PfcDefaultZwnjAction _defaultAction;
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
                return PfcCheckType.ZeroWidthNonJoiners;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.PreflightChecker_Check_MatchDescription_Zwnj;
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
                // Values that are not listed fall back to Remove, whereas the tab match falls back
                // to Ignore.
                switch (_defaultAction)
                {
                    case PfcDefaultZwnjAction.Ignore:
                        return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                    case PfcDefaultZwnjAction.Highlight:
                        return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
                    case PfcDefaultZwnjAction.Remove:
                        return PfcModificationOptionLibrary.Instance.StandardOptionRemove;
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

            // An ordinal comparison with the construction snapshot; any change gives
            // RangeModified.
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
                // Fixed at full certainty; no context lowers it, unlike the tab match.
                return 100;
            }
        }
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// A new list on each call, in the order Remove, Highlight, Ignore. Unlike the
        /// zero-width-space match, it has no ReplaceWithSpace entry.
        /// </summary>
        public static List<PfcMatchModificationOption> GetModificationOptions()
        {
            return new List<PfcMatchModificationOption>()
            {
                PfcModificationOptionLibrary.Instance.StandardOptionRemove,
                PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor,
                PfcModificationOptionLibrary.Instance.StandardOptionIgnore,
            };
        }

        public override PfcMatchUpdateResponse Update(Application app, PfcMatchUpdateOptions options)
        {
            if (app == null) throw new ArgumentNullException("app");

            // Ignore returns NoChange before the range is checked at all.
            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
            {
                return PfcMatchUpdateResponse.NoChange;
            }
            if (_workingRange == null)
            {
                return PfcMatchUpdateResponse.Fail;
            }

            // Verification comes first, so an edited or invalid range is reported and never
            // modified.
            PfcMatchVerificationResult verifyResult = VerifyMatchRange(app);
            if (verifyResult != PfcMatchVerificationResult.OK)
            {
                return (verifyResult == PfcMatchVerificationResult.RangeInvalid) ? PfcMatchUpdateResponse.RangeInvalid : PfcMatchUpdateResponse.RangeModified;
            }

            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
            {
                // Ranges that overlap field internals are skipped instead of being deleted.
                if (WordFieldHelpers.RangeGetInternalFieldInfo(_workingRange) != WordRangeInternalFieldResult.NoInternalFields)
                {
                    return PfcMatchUpdateResponse.SkippedFieldOverlap;
                }

                // Setting empty text deletes the matched character from the document.
                _workingRange.Text = "";
                return PfcMatchUpdateResponse.OK;
            }

            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR)
            {
                // Highlighting takes its color from the ZWNJ check parameters. If the parameters
                // are null or of another type, or the color is wdNoHighlight, highlighting is
                // skipped but OK is still returned.
                var extra = options.ExtraOptions as PfcCheckParamsZwnj;
                if (extra != null)
                {
                    var colorIdx = (WdColorIndex)(extra.HighlightColor);
                    if (colorIdx != WdColorIndex.wdNoHighlight)
                    {
                        Range highlightedRange = null;
                        try
                        {
                            // The expansion is called with false, as in the zero-width-space
                            // match; the tab match passes true. The returned range is released in
                            // finally, even if highlighting throws.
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

            // ReplaceWithSpace and any unknown option id end here with Fail.
            return PfcMatchUpdateResponse.Fail;
        }

        /// <summary>
        /// Describes an option's effect without editing: a duplicate range and the text it would
        /// hold. Returns null if verification fails or the option is not handled.
        /// </summary>
        public override RangeCorrectionInfo GetUpdateInfo(Application app, int option)
        {
            if (app == null) throw new ArgumentNullException("app");
            if (VerifyMatchRange(app) != PfcMatchVerificationResult.OK) return null;

            if (option == PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
            {
                return new RangeCorrectionInfo(_workingRange.Duplicate, "");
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
            // Returns true for ZWNJ matches, as for tabs and zero-width spaces.
            return true;
        }
        #endregion
    }
}
