/*
 * Configures a type-and-amount selector for Word line spacing and converts between its state and a
 * WordParagraphLineSpacingValue. Six types are added, keyed by their enum numbers. IsAmountUsed
 * tells the base which types use the amount box, and the amount shows "pt" only for at least and
 * exactly.
 */
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of line spacing: single, 1.5 lines or double, or at least / exactly a
    /// number of points, or a multiple of lines.
    /// </summary>
    internal class ParagraphLineSpacingSelector : TypeAndAmountSelector
    {
        public ParagraphLineSpacingSelector() : base(Resources.ParagraphLineSpacingSelector_Label_LineSpacing, null)
        {
            AddType(Resources.Formatting_Para_LineSpacing_Option_Single, (int)WordParagraphLineSpacingType.Single);
            AddType(Resources.Formatting_Para_LineSpacing_Option_OneHalfLines, (int)WordParagraphLineSpacingType.OneHalfLines);
            AddType(Resources.Formatting_Para_LineSpacing_Option_Double, (int)WordParagraphLineSpacingType.Double);
            AddType(Resources.Formatting_Para_LineSpacing_Option_AtLeast, (int)WordParagraphLineSpacingType.AtLeast);
            AddType(Resources.Formatting_Para_LineSpacing_Option_Exactly, (int)WordParagraphLineSpacingType.Exactly);
            AddType(Resources.Formatting_Para_LineSpacing_Option_Multiple, (int)WordParagraphLineSpacingType.Multiple);
            // Switching type relabels the amount: "pt" for at least and exactly, and no unit
            // otherwise.
            TypeBox.SelectedIndexChanged += (sender, e) => AmountBox.Units = IsInPoints(SelectedType) ? "pt" : null;
            Value = WordParagraphLineSpacingValue.Single;
        }

        public WordParagraphLineSpacingValue Value
        {
            get
            {
                var type = (WordParagraphLineSpacingType)SelectedType;
                switch (type)
                {
                    // The three fixed spacings ignore the amount box and return shared predefined
                    // values.
                    case WordParagraphLineSpacingType.Single: return WordParagraphLineSpacingValue.Single;
                    case WordParagraphLineSpacingType.OneHalfLines: return WordParagraphLineSpacingValue.OneHalfLines;
                    case WordParagraphLineSpacingType.Double: return WordParagraphLineSpacingValue.Double;
                }
                // Only at least, exactly and multiple of the added types reach here. For example,
                // exactly with 12 gives 12 in Points, while multiple gives its amount in
                // Characters.
                return new WordParagraphLineSpacingValue(Amount, IsInPoints((int)type) ? WordMeasurementUnit.Points : WordMeasurementUnit.Characters, type);
            }
            set
            {
                SelectedType = (int)value.LineSpacingType;
                // The amount is written only for types that use it, so a fixed spacing leaves the
                // box's previous number in place.
                if (IsAmountUsed((int)value.LineSpacingType)) Amount = value.Value.Value;
            }
        }

        private static bool IsInPoints(int type)
        {
            return type == (int)WordParagraphLineSpacingType.AtLeast || type == (int)WordParagraphLineSpacingType.Exactly;
        }

        protected override bool IsAmountUsed(int type)
        {
            return IsInPoints(type) || type == (int)WordParagraphLineSpacingType.Multiple;
        }
    }
}
