using System;
using JaldeNia.Common;
using Microsoft.Office.Interop.Word;
using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// The font formatting Word's find and replace dialogue can look for or apply. A property that
    /// is not set (MixedBoolean.Null, a null value or an empty name) is left out: it matches any
    /// text and applying it changes nothing.
    /// </summary>
    internal class WordFindReplaceFontFormatting : ICloneable<WordFindReplaceFontFormatting>, ICloneable
    {
        public string Name { get; set; }
        public float? Size { get; set; }
        /// <summary>Word colour value (WdColor).</summary>
        public int? Color { get; set; }
        public WdUnderline? UnderlineStyle { get; set; }
        /// <summary>Word colour value (WdColor).</summary>
        public int? UnderlineColor { get; set; }
        public MixedBoolean Bold { get; set; }
        public MixedBoolean Italic { get; set; }
        public MixedBoolean StrikeThrough { get; set; }
        public MixedBoolean DoubleStrikeThrough { get; set; }
        public MixedBoolean Superscript { get; set; }
        public MixedBoolean Subscript { get; set; }
        public MixedBoolean SmallCaps { get; set; }
        public MixedBoolean AllCaps { get; set; }
        public MixedBoolean Hidden { get; set; }

        /// <summary>
        /// True when no property is set.
        /// </summary>
        public bool IsNull
        {
            get
            {
                return NameIsMixed() && !Size.HasValue && !Color.HasValue && !UnderlineStyle.HasValue && !UnderlineColor.HasValue
                    && Bold == MixedBoolean.Null && Italic == MixedBoolean.Null && StrikeThrough == MixedBoolean.Null
                    && DoubleStrikeThrough == MixedBoolean.Null && Superscript == MixedBoolean.Null && Subscript == MixedBoolean.Null
                    && SmallCaps == MixedBoolean.Null && AllCaps == MixedBoolean.Null && Hidden == MixedBoolean.Null;
            }
        }

        /// <summary>
        /// True when there is no single font name (the text has several, or none was chosen).
        /// </summary>
        public bool NameIsMixed()
        {
            return string.IsNullOrEmpty(Name);
        }

        /// <summary>
        /// Sets the set properties on the range's font. Of the pairs that exclude each other in
        /// Word, a True superscript wins over subscript, all caps over small caps and single over
        /// double strikethrough; a False is written only when neither of its pair is True.
        /// </summary>
        public void ApplyFormatting(Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Font font = null;
            try
            {
                font = range.Font;
                if (!NameIsMixed())
                    font.Name = Name;
                if (Size.HasValue)
                    font.Size = Size.Value;
                if (Color.HasValue)
                    font.Color = (WdColor)Color.Value;
                if (UnderlineStyle.HasValue)
                    font.Underline = UnderlineStyle.Value;
                if (UnderlineColor.HasValue)
                    font.UnderlineColor = (WdColor)UnderlineColor.Value;
                if (Bold != MixedBoolean.Null)
                    font.Bold = ToWord(Bold);
                if (Italic != MixedBoolean.Null)
                    font.Italic = ToWord(Italic);
                if (Hidden != MixedBoolean.Null)
                    font.Hidden = ToWord(Hidden);

                if (Superscript == MixedBoolean.True)
                    font.Superscript = ToWord(Superscript);
                else if (Subscript == MixedBoolean.True)
                    font.Subscript = ToWord(Subscript);
                else
                {
                    if (Superscript == MixedBoolean.False)
                        font.Superscript = 0;
                    if (Subscript == MixedBoolean.False)
                        font.Subscript = 0;
                }

                if (AllCaps == MixedBoolean.True)
                    font.AllCaps = ToWord(AllCaps);
                else if (SmallCaps == MixedBoolean.True)
                    font.SmallCaps = ToWord(SmallCaps);
                else
                {
                    if (AllCaps == MixedBoolean.False)
                        font.AllCaps = 0;
                    if (SmallCaps == MixedBoolean.False)
                        font.SmallCaps = 0;
                }

                if (StrikeThrough == MixedBoolean.True)
                    font.StrikeThrough = ToWord(StrikeThrough);
                else if (DoubleStrikeThrough == MixedBoolean.True)
                    font.DoubleStrikeThrough = ToWord(DoubleStrikeThrough);
                else
                {
                    if (StrikeThrough == MixedBoolean.False)
                        font.StrikeThrough = 0;
                    if (DoubleStrikeThrough == MixedBoolean.False)
                        font.DoubleStrikeThrough = 0;
                }
            }
            finally
            {
                if (font != null)
                    OfficeHelpers.ReleaseComObject(font);
            }
        }

        /// <summary>
        /// True when every set property has the same value in the font (names compared ignoring
        /// case). A font that is mixed (wdUndefined) in a set property does not match.
        /// </summary>
        public bool EqualsFontFormatting(Font font)
        {
            if (font == null)
                throw new ArgumentNullException("font");

            return (NameIsMixed() || string.Equals(Name, font.Name, StringComparison.OrdinalIgnoreCase))
                && (!Size.HasValue || Size.Value == font.Size)
                && (!Color.HasValue || Color.Value == (int)font.Color)
                && (!UnderlineStyle.HasValue || UnderlineStyle.Value == font.Underline)
                && (!UnderlineColor.HasValue || UnderlineColor.Value == (int)font.UnderlineColor)
                && Matches(Bold, () => font.Bold) && Matches(Italic, () => font.Italic)
                && Matches(StrikeThrough, () => font.StrikeThrough) && Matches(DoubleStrikeThrough, () => font.DoubleStrikeThrough)
                && Matches(Superscript, () => font.Superscript) && Matches(Subscript, () => font.Subscript)
                && Matches(SmallCaps, () => font.SmallCaps) && Matches(AllCaps, () => font.AllCaps)
                && Matches(Hidden, () => font.Hidden);
        }

        public WordFindReplaceFontFormatting Clone()
        {
            return (WordFindReplaceFontFormatting)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Word's integer boolean: -1 for True, 0 for False.
        /// </summary>
        private static int ToWord(MixedBoolean value)
        {
            return value == MixedBoolean.True ? -1 : 0;
        }

        private static bool Matches(MixedBoolean value, Func<int> wordValue)
        {
            return value == MixedBoolean.Null || ToWord(value) == wordValue();
        }
    }
}
