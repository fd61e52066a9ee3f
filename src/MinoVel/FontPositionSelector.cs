/*
 * Lets a grid cell choose Normal, Raised or Lowered with an amount in points. Value builds a
 * WordFontPositionValue from the base's selected type and amount.
 */
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of the character position: normal, raised or lowered by points.
    /// </summary>
    internal class FontPositionSelector : TypeAndAmountSelector
    {
        public FontPositionSelector() : base(null, "pt")
        {
            AddType(Resources.Formatting_Font_Position_Option_Normal, (int)WordFontPositionType.Normal);
            AddType(Resources.Formatting_Font_Position_Option_Raised, (int)WordFontPositionType.Raised);
            AddType(Resources.Formatting_Font_Position_Option_Lowered, (int)WordFontPositionType.Lowered);
            Value = WordFontPositionValue.Normal;
        }

        public WordFontPositionValue Value
        {
            get
            {
                var type = (WordFontPositionType)SelectedType;
                // Normal always gives 0 points, whatever number the amount box holds.
                return new WordFontPositionValue(new WordMeasurementValue(type == WordFontPositionType.Normal ? 0 : Amount, WordMeasurementUnit.Points), type);
            }
            set
            {
                SelectedType = (int)value.Type;
                // The measurement's number is taken as it stands, and its unit is not read.
                Amount = value.Value.Value;
            }
        }

        protected override bool IsAmountUsed(int type)
        {
            // Tells the base that the amount matters only for Raised and Lowered.
            return type != (int)WordFontPositionType.Normal;
        }
    }
}
