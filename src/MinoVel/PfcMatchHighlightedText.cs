/*
 * Records one run of highlighted text in a Word range, together with its highlight color, its
 * story index and, when requested, whether any of it is formatted hidden. The description shown in
 * the results is a snapshot of the range text. That snapshot is capped at 500 characters plus an
 * ellipsis, taken in the constructor and refreshed through UpdateDescriptionText. VerifyMatchRange
 * checks that the range still exists in Word. The options offered are Ignore, which is the
 * default, and clearing the highlight.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// Represents highlighted text with certain highlight color.
    /// </summary>
    internal partial class PfcMatchHighlightedText : PfcMatchBase
    {
        /// <summary>
        /// Snapshot of the range text. It is an empty string when the range has no text, and at
        /// most 501 characters when truncated.
        /// </summary>
        private string _descriptionText;
        private const int MaxRetrievedTextLength = 500;
        private Microsoft.Office.Interop.Word.WdColorIndex _color;
        /// <summary>
        /// Stays false when the constructor was told not to check hidden text. A false value
        /// therefore means either no hidden text or not checked.
        /// </summary>
        private bool _hasHiddenText;

        
        /// <summary>
        /// Initializes a new instance of the <see cref="PfcMatchHighlightedText"/> class.
        /// </summary>
        /// <param name="workingRange">Range object representing the hieghlighted text.</param>
        /// <param name="color">Color of the highlighted text.</param>
        /// <param name="checkHiddenText">Specifies whether we should report on the hidden text.</param>
        /// <param name="storyIndex">Integer that represents the story type of the match (see <see cref="M:MinoVel.JaldeNiaUtilsWord.CorrectStoryIndex(Microsoft.Office.Interop.Word.Application,Microsoft.Office.Interop.Word.Range)"/> for details)</param>
        /// <exception cref="System.ArgumentNullException">workingRange is a null reference</exception>
        public PfcMatchHighlightedText(Microsoft.Office.Interop.Word.Range workingRange, Microsoft.Office.Interop.Word.WdColorIndex color, bool checkHiddenText, int storyIndex)
        {
            if (workingRange == null)
            {
                throw new ArgumentNullException("workingRange");
            }
            // The range is kept and read again later by UpdateDescriptionText and
            // VerifyMatchRange.
            _workingRange = workingRange;
            _color = color;
            StoryIndex = storyIndex;
            
            if (checkHiddenText)
            {
                Microsoft.Office.Interop.Word.Font workingRangeFont = null;
                try
                {
                    workingRangeFont = _workingRange.Font;
                    // Font.Hidden is a number rather than a bool, and any non-zero value counts as
                    // hidden. This includes the undefined value Word returns for a range that
                    // mixes hidden and visible text.
                    _hasHiddenText = workingRangeFont.Hidden != 0;
                }
                finally
                {
                    if (workingRangeFont != null)
                    {
                        // The Font wrapper is released in finally, even if reading Hidden throws.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(workingRangeFont);
                    }
                }
            }
            
            string workingRangeText = _workingRange.Text;
            if (string.IsNullOrEmpty(workingRangeText))
            {
                this._descriptionText = string.Empty;
                return;
            }
            
            // Example: 800 characters of highlighted text give a 501-character description, the
            // first 500 characters plus the ellipsis.
            if (workingRangeText.Length > MaxRetrievedTextLength)
            {
                this._descriptionText = workingRangeText.Substring(0, MaxRetrievedTextLength) + "…"; // Unicode Character 'HORIZONTAL ELLIPSIS' (U+2026)
                return;
            }
            
            this._descriptionText = workingRangeText;
        }

        /// <summary>
        /// Updates the text that will be displayed in the results listview
        /// as match description.
        /// </summary>
        public void UpdateDescriptionText()
        {
            // A description longer than the cap has already been truncated with the ellipsis. The
            // range is then not read again and the truncated text is kept.
            if (this._descriptionText != null && this._descriptionText.Length > MaxRetrievedTextLength)
            {
                return;
            }
            
            // Otherwise the current range text goes through the same empty, truncate and copy
            // rules as in the constructor.
            string workingRangeText = _workingRange.Text;
            if (string.IsNullOrEmpty(workingRangeText))
            {
                this._descriptionText = string.Empty;
                return;
            }

            if (workingRangeText.Length > MaxRetrievedTextLength)
            {
                this._descriptionText = workingRangeText.Substring(0, MaxRetrievedTextLength) + "…"; // Unicode Character 'HORIZONTAL ELLIPSIS' (U+2026)
                return;
            }

            this._descriptionText = workingRangeText;
        }

        /// <summary>
        /// Returns a new list on each call: Ignore first, then clearing the highlight.
        /// </summary>
        public static List<PfcMatchModificationOption> GetModificationOptions()
        {
            // First option - leave as is
            List<PfcMatchModificationOption> options = new List<PfcMatchModificationOption>
            {
                PfcModificationOptionLibrary.Instance.StandardOptionIgnore,
                PfcModificationOptionLibrary.Instance.StandardOptionClearHighlight
            };
            return options;
        }

        public Microsoft.Office.Interop.Word.WdColorIndex Color
        {
            get { return _color; }
        }

        public bool HasHiddenText
        {
            get { return _hasHiddenText; }
        }

        public override JaldeNia.RangeOffsets SortingRangeOffsets
        {
            get { return new JaldeNia.RangeOffsets(0, 0); }
        }

        public override PfcCheckType CheckType
        {
            get { return PfcCheckType.HighlightedText; }
        }

        public override string Description
        {
            get { return _descriptionText; }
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
                // The default is fixed to Ignore, so highlighted text is only changed when another
                // option is chosen.
                return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
            }
        }

        public override PfcMatchVerificationResult VerifyMatchRange(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
            {
                throw new System.ArgumentNullException("app");
            }
            // A null range, or one Word reports as no longer valid, yields RangeInvalid.
            if (_workingRange == null || !app.IsObjectValid[_workingRange])
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            return PfcMatchVerificationResult.OK;
        }

        public override byte Certainty
        {
            // Fixed at 100, whatever the color or hidden-text state.
            get { return 100; }
        }

        public override bool IsRangeProtectable()
        {
            return false;
        }
    }
}
