/*
 * Carries the correction code that a match's Correct method acts on, plus two highlight colors.
 * The default and one-argument constructors leave the colors at their enum default.
 * ApplyHighlights is true when either color differs from wdNoHighlight, and the Correct methods
 * check it before calling HighlightRange.
 */
using System;

namespace MinoVel
{
    // This class is used to pass correction options to rule matches
    internal partial class SymbolizerMatchCorrectionOptions
    {
        public SymbolizerMatchCorrectionOptions()
        {
        }

        public SymbolizerMatchCorrectionOptions(Int32 correctionOption)
        {
            CorrectionOption = correctionOption;
        }

        public SymbolizerMatchCorrectionOptions(Int32 correctionOption, Microsoft.Office.Interop.Word.WdColorIndex confidentColor,
            Microsoft.Office.Interop.Word.WdColorIndex uncertainColor)
        {
            CorrectionOption = correctionOption;
            ConfidentHightlightColor = confidentColor;
            UncertainHightlightColor = uncertainColor;
        }

        /// <summary>
        /// Each Correct method compares this against IgnoreCode and against its own option codes;
        /// any other value makes it return Fail.
        /// </summary>
        public Int32 CorrectionOption { get; set; }
        public Microsoft.Office.Interop.Word.WdColorIndex ConfidentHightlightColor { get; set; }
        public Microsoft.Office.Interop.Word.WdColorIndex UncertainHightlightColor { get; set; }

        public Boolean ApplyHighlights
        {
            get
            {
                if (ConfidentHightlightColor != Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight ||
                    UncertainHightlightColor != Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
