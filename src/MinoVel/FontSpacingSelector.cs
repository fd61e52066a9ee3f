/*
 * Edits a character spacing value through the TypeAndAmountSelector base. Each spacing type is
 * registered under its enum number, and Value converts between the base's selected type plus
 * amount and a WordFontSpacingValue in points.
 */
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of character spacing: normal, expanded or condensed by points.
    /// </summary>
    internal class FontSpacingSelector : TypeAndAmountSelector
    {
        public FontSpacingSelector() : base(null, "pt")
        {
            AddType(Resources.Formatting_Font_Spacing_Option_Normal, (int)WordFontSpacingType.Normal);
            AddType(Resources.Formatting_Font_Spacing_Option_Expanded, (int)WordFontSpacingType.Expanded);
            AddType(Resources.Formatting_Font_Spacing_Option_Condensed, (int)WordFontSpacingType.Condensed);
            Value = WordFontSpacingValue.Normal;
        }

        public WordFontSpacingValue Value
        {
            get
            {
                var type = (WordFontSpacingType)SelectedType;
                // Normal spacing always yields a 0-point amount, whatever is still in the amount
                // box, so a value read back never carries a stale amount.
                return new WordFontSpacingValue(new WordMeasurementValue(type == WordFontSpacingType.Normal ? 0 : Amount, WordMeasurementUnit.Points), type);
            }
            set
            {
                SelectedType = (int)value.Type;
                Amount = value.Value.Value;
            }
        }

        /// <summary>
        /// Normal is the one registered type reported as taking no amount; Expanded and Condensed
        /// both use it.
        /// </summary>
        protected override bool IsAmountUsed(int type)
        {
            return type != (int)WordFontSpacingType.Normal;
        }
    }
}
