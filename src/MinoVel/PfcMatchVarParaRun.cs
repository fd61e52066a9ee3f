/*
 * Holds one run of text with its formatting, visible length, symbol flag and hyperlink index, and
 * compares the formatting of two runs on only the aspects the caller selects.
 */
using System;

namespace MinoVel
{
    class PfcMatchVarParaRun
    {
        public string Text
        {
            get;
            set;
        }
        public PfcMatchVarParaRunFormat Format
        {
            get;
            set;
        }
        public int VisibleLength
        {
            get;
            set;
        }
        public bool IsSymbol
        {
            get;
            set;
        }
        public int HyperlinkIndex
        {
            get;
            set;
        }

        /// <summary>
        /// Each selected flag adds one check, and with no flags selected any non-null run counts as
        /// equal. Example: Name and Size selected, with fonts "Arial" and "ARIAL" both at size 11,
        /// returns true because names are compared ordinally, ignoring case.
        /// </summary>
        public bool HasEqualFormatting(PfcMatchVarParaRun other, PfcVarParaFormattingDiffs formattingToCompare)
        {
            if (other == null)
            {
                return false;
            }

            // If references match, then the values will, too - no need to manually check
            if (this == other)
            {
                return true;
            }

            if ((formattingToCompare & PfcVarParaFormattingDiffs.Name) == PfcVarParaFormattingDiffs.Name)
            {
                if (!string.Equals(this.Format.FontName, other.Format.FontName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            if ((formattingToCompare & PfcVarParaFormattingDiffs.Size) == PfcVarParaFormattingDiffs.Size)
            {
                if (this.Format.FontSize != other.Format.FontSize)
                {
                    return false;
                }
            }
            if ((formattingToCompare & PfcVarParaFormattingDiffs.Color) == PfcVarParaFormattingDiffs.Color)
            {
                // Color counts as different if either the color value or its color type differs.
                if ((this.Format.FontColor != other.Format.FontColor) || (this.Format.FontColorType != other.Format.FontColorType))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
