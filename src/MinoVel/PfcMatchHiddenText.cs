/*
 * Represents one hidden-text finding in a Word story. The constructor takes a snapshot of at most
 * 500 characters of the range text as the description, so the description survives later unhiding.
 * VerifyMatchRange only checks that the Word range object is still valid and does not compare
 * text. Update and GetUpdateInfo throw NotSupportedException, so this class itself edits nothing.
 */
using System;
using System.Collections.Generic;

using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    class PfcMatchHiddenText : PfcMatchBase
    {
        public PfcMatchHiddenText(Range workingRange, int storyIndex)
        {
            // The range is rejected here because the description snapshot below reads its Text
            // straight away.
            if (workingRange == null) throw new ArgumentNullException("workingRange");
            
            StoryIndex = storyIndex;
            _workingRange = workingRange;

            // Grab a static version of its description. Since a potential hiding
            // of the range content might be automatically revoked by the checker at
            // a later stage, we cannot rely on fetching the range text after that.
            var txt = _workingRange.Text;
            // Null or empty text gives an empty description rather than null, so Description never
            // returns null after construction.
            if (string.IsNullOrEmpty(txt))
            {
                _descriptionText = string.Empty;
            }
            else
            {
                // Example: a 620-character hidden run keeps its first 500 characters plus an
                // ellipsis, which makes a 501-character description. Text of 500 characters or
                // fewer is kept as it is.
                _descriptionText = (txt.Length > MaxRetrievedTextLength)
                    ? txt.Substring(0, MaxRetrievedTextLength) + "…"
                    : txt;
            }
        }

        #region Fields
        private string _descriptionText;
        /// <summary>
        /// Maximum number of range characters kept before the ellipsis is appended.
        /// </summary>
        private const int MaxRetrievedTextLength = 500;
        #endregion

        #region Properties
        /// <summary>
        /// Reads the range text again, using the same null, empty and truncation rules as the
        /// constructor.
        /// </summary>
        public void UpdateDescriptionText()
        {
            // As we're requesting a static description text, we can shortcircuit here
            if (_descriptionText != null && _descriptionText.Length > MaxRetrievedTextLength) return;

            var txt = _workingRange.Text;
            if (string.IsNullOrEmpty(txt))
            {
                _descriptionText = string.Empty;
            }
            else
            {
                _descriptionText = (txt.Length > MaxRetrievedTextLength)
                    ? txt.Substring(0, MaxRetrievedTextLength) + "…"
                    : txt;
            }
        }

        #region Abstract properties
        public override JaldeNia.RangeOffsets SortingRangeOffsets
        {
            get { return new JaldeNia.RangeOffsets(0, 0); }
        }
        public override PfcCheckType CheckType
        {
            get
            {
                return PfcCheckType.HiddenText;
            }
        }
        public override string Description
        {
            get
            {
                return _descriptionText;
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
                return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
            }
        }

        /// <summary>
        /// Only COM validity is checked, so an edit to the hidden text never produces
        /// RangeModified, unlike the tab, ZWNJ and ZWSP matches.
        /// </summary>
        public override PfcMatchVerificationResult VerifyMatchRange(Application app)
        {
            if (app == null) throw new ArgumentNullException("app");

            if (_workingRange == null || !app.get_IsObjectValid(_workingRange))
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            return PfcMatchVerificationResult.OK;
        }

        public override byte Certainty
        {
            get
            {
                // Fixed at full certainty for every hidden-text match.
                return 100;
            }
        }
        #endregion
        #endregion

        #region Public Methods
        /// <summary>
        /// Static, so the option list is available without an instance. A new list is built on each
        /// call, so a caller can change it without affecting other matches.
        /// </summary>
        public static List<PfcMatchModificationOption> GetModificationOptions()
        {
            return new List<PfcMatchModificationOption>()
            {
                PfcModificationOptionLibrary.Instance.StandardOptionIgnore,
                PfcModificationOptionLibrary.Instance.StandardOptionUnhide,
                PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor
            };
        }
        /// <summary>
        /// Throws for every option, including Ignore.
        /// </summary>
        public override PfcMatchUpdateResponse Update(Application app, PfcMatchUpdateOptions options)
        {
            // No modifications done in this class. Validly read-only operation.
            throw new NotSupportedException();
        }

        public override JaldeNia.Office.Word.RangeCorrectionInfo GetUpdateInfo(Application app, int option)
        {
            // No modifications done in this class. Validly read-only operation.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns false, whereas the tab, ZWNJ and ZWSP matches return true.
        /// </summary>
        public override bool IsRangeProtectable()
        {
            return false;
        }
        #endregion
    }
}
