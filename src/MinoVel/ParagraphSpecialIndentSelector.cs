/*
 * Configures a type-and-amount selector for a paragraph's special indent, with the types none,
 * first line and hanging, and an amount box that accepts cm, mm, in, pt and ch. For the two indent
 * types, Value parses the box's text as a measurement. For none it returns the shared None value,
 * which the constructor selects at the start.
 */
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of the special indent: none, or a first-line or hanging indent by a
    /// measurement whose unit is typed with the number.
    /// </summary>
    internal class ParagraphSpecialIndentSelector : TypeAndAmountSelector
    {
        public ParagraphSpecialIndentSelector() : base(Resources.ParagraphSpecialIndentSelector_Label_SpecialIndent, "cm|mm|in|pt|ch")
        {
            AddType(Resources.Formatting_Para_SpecialIndent_Option_None, (int)WordParagraphSpecialIndentType.None);
            AddType(Resources.Formatting_Para_SpecialIndent_Option_FirstLine, (int)WordParagraphSpecialIndentType.FirstLine);
            AddType(Resources.Formatting_Para_SpecialIndent_Option_Hanging, (int)WordParagraphSpecialIndentType.Hanging);
            Value = WordParagraphSpecialIndentValue.None;
        }

        public WordParagraphSpecialIndentValue Value
        {
            get
            {
                var type = (WordParagraphSpecialIndentType)SelectedType;
                if (type == WordParagraphSpecialIndentType.None) return WordParagraphSpecialIndentValue.None;

                return new WordParagraphSpecialIndentValue(LabelledNumericUpDownWithUnit.ParseMeasurement(AmountBox, AmountBox.Units), type);
            }
            set
            {
                SelectedType = (int)value.IndentType;
                // The measurement is written back as its string form, which the getter parses
                // again. For none, the box keeps its old text.
                if (value.IndentType != WordParagraphSpecialIndentType.None) AmountBox.Text = value.Value.ToString();
            }
        }

        protected override bool IsAmountUsed(int type)
        {
            return type != (int)WordParagraphSpecialIndentType.None;
        }
    }
}
