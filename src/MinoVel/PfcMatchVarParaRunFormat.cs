/*
 * An immutable value that bundles a run's font name, size, color type and color and compares them
 * by value, so two formats can be matched or used as keys in hashed collections. Font names match
 * regardless of case; the hash code uses the same case-insensitive comparer so that equal values
 * hash alike.
 */
using System;
using JaldeNia.Office.Word;
using System.Drawing;

namespace MinoVel
{
    internal readonly struct PfcMatchVarParaRunFormat : IEquatable<PfcMatchVarParaRunFormat>
    {
        public PfcMatchVarParaRunFormat(string fontName, float fontSize, ColorType fontColorType, Color fontColor)
        {
            this.FontName = fontName;
            this.FontSize = fontSize;
            this.FontColor = fontColor;
            this.FontColorType = fontColorType;
        }

        public string FontName { get; }
        public float FontSize { get; }
        public Color FontColor { get; }
        public ColorType FontColorType { get; }

        public bool Equals(PfcMatchVarParaRunFormat other)
        {
            if (this.FontSize != other.FontSize)
                return false;

            // The static String.Equals treats two null names as equal, and "Arial" matches
            // "ARIAL".
            if (!String.Equals(this.FontName, other.FontName, StringComparison.OrdinalIgnoreCase))
                return false;

            if (this.FontColorType != other.FontColorType)
                return false;

            // System.Drawing.Color equality also compares named-color state, so Color.Red differs
            // from Color.FromArgb(255, 0, 0).
            if (this.FontColor != other.FontColor)
                return false;

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // A null, or a boxed value of any other type, yields false.
            if (obj is PfcMatchVarParaRunFormat)
            {
                PfcMatchVarParaRunFormat item2 = (PfcMatchVarParaRunFormat)obj;
                return this.Equals(item2);
            }

            return false;
        }

        public static bool operator ==(PfcMatchVarParaRunFormat item1, PfcMatchVarParaRunFormat item2)
        {
            return item1.Equals(item2);
        }

        public static bool operator !=(PfcMatchVarParaRunFormat item1, PfcMatchVarParaRunFormat item2)
        {
            return !item1.Equals(item2);
        }

        public override int GetHashCode()
        {
            int hash = 17;
            // A null name adds 0. Arithmetic may overflow and wrap in the default unchecked
            // context.
            hash = hash * 23 + (this.FontName == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.FontName));
            hash = hash * 23 + this.FontSize.GetHashCode();
            hash = hash * 23 + this.FontColorType.GetHashCode();
            hash = hash * 23 + this.FontColor.GetHashCode();

            return hash;
        }
    }
}
