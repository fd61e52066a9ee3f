/*
 * Represents one optional hyphen found in a Word document range. It captures the range, its text
 * at detection time and a context range for display, and offers ignoring or removing the hyphen,
 * with ignore as the default. Before a change is applied, VerifyMatchRange checks that the range
 * is still valid and still holds the captured text.
 */
using System;
using System.Collections.Generic;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Match for an optional hyphen in a document range.
    /// </summary>
    internal partial class PfcMatchOptionalHyphen : PfcMatchBase
    {
        /// <summary>
        /// The range is kept as given rather than copied, and its current text becomes the baseline
        /// that VerifyMatchRange compares against.
        /// </summary>
        public PfcMatchOptionalHyphen(Word.Range workingRange, int storyIndex)
        {
            if (workingRange == null)
            {
                throw new ArgumentNullException("workingRange");
            }

            StoryIndex = storyIndex;
            _workingRange = workingRange;
            _verificationText = workingRange.Text;
            // The context is the hyphen's word, so that a results list shows where it is.
            object wdWord = Word.WdUnits.wdWord, wdMove = 0, wdExtend = 1;
            _contextRange = workingRange.Duplicate;
            // With wdMove the copy collapses to the start of its first word, then EndOf with
            // wdExtend pushes only the end out to the word's end.
            _contextRange.StartOf(ref wdWord, ref wdMove);
            _contextRange.EndOf(ref wdWord, ref wdExtend);
        }

        /// <summary>
        /// Zero offsets on both sides, so sorting uses the match range itself without widening.
        /// </summary>
        public override JaldeNia.RangeOffsets SortingRangeOffsets
        {
            get
            {
                return new JaldeNia.RangeOffsets(0, 0);
            }
        }

        public override PfcCheckType CheckType
        {
            get
            {
                return PfcCheckType.OptionalHyphens;
            }
        }

        public override string Description
        {
            get
            {
                return string.Empty;
            }
        }

        public static List<PfcMatchModificationOption> GetModificationOptions()
        {
            var options = new List<PfcMatchModificationOption>
            {
                PfcModificationOptionLibrary.Instance.StandardOptionIgnore,
                PfcModificationOptionLibrary.Instance.StandardOptionRemove,
            };

            return options;
        }

        public override List<PfcMatchModificationOption> ModificationOptions
        {
            get
            {
                return PfcMatchOptionalHyphen.GetModificationOptions();
            }
        }

        public override PfcMatchModificationOption DefaultModificationOption
        {
            get
            {
                return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
            }
        }

        public override PfcMatchVerificationResult VerifyMatchRange(Word.Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }

            // A range that Word no longer considers valid, for example after its text was deleted,
            // is reported before any text comparison is tried.
            if (_workingRange == null || ((Word._Application) app).IsObjectValid[_workingRange] == false)
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }

            // Any change in the text since construction reports RangeModified.
            if (WordHelpers.RangeTextEquals(_workingRange, _verificationText))
            {
                return PfcMatchVerificationResult.OK;
            }

            return PfcMatchVerificationResult.RangeModified;
        }

        public override byte Certainty
        {
            get
            {
                return 100;
            }
        }

        public override bool IsRangeProtectable()
        {
            return false;
        }
    }
}
