/*
 * Each GetReadableText builds a one-line text from resource strings. A type with no amount returns
 * a fixed resource text. Any other type gets a label, which is placed with its amount in a format
 * resource. Amounts are formatted in the current culture, so the same value reads "1.5" or "1,5"
 * depending on the user's settings.
 */
using System.Globalization;
using MinoVel.Properties;

namespace MinoVel
{
    // Texts shown for the DTP formatting values (command tooltips and the formatting grid), in the
    // current culture.

    internal partial struct WordFontSpacingValue
    {
        public static string GetReadableText(WordFontSpacingValue value)
        {
            // Normal has no amount, so only the fixed Normal text is shown.
            if (value.Type == WordFontSpacingType.Normal)
                return Resources.Formatting_Font_Spacing_Format_Normal;
            // Any type other than Expanded, including an out-of-range cast, is labelled Condensed.
            string type = value.Type == WordFontSpacingType.Expanded
                ? Resources.Formatting_Font_Spacing_Option_Expanded
                : Resources.Formatting_Font_Spacing_Option_Condensed;
            // The amount keeps its stored sign and unit and is formatted in the current culture.
            // It is passed as the second argument, after the label: Expanded 1.5 pt gives the
            // label and "1.5 pt", or "1,5 pt" under a comma-decimal culture.
            return string.Format(Resources.Formatting_Font_Spacing_Format_Other, type, value.Value.ToString(CultureInfo.CurrentCulture));
        }
    }

    internal partial struct WordFontPositionValue
    {
        public static string GetReadableText(WordFontPositionValue value)
        {
            if (value.Type == WordFontPositionType.Normal)
                return Resources.Formatting_Font_Position_Format_Normal;
            // Anything that is not Raised gets the Lowered label.
            string type = value.Type == WordFontPositionType.Raised
                ? Resources.Formatting_Font_Position_Option_Raised
                : Resources.Formatting_Font_Position_Option_Lowered;
            return string.Format(Resources.Formatting_Font_Position_Format_Other, type, value.Value.ToString(CultureInfo.CurrentCulture));
        }
    }

    internal partial struct WordParagraphLineSpacingValue
    {
        /// <summary>
        /// "Line spacing: " and the rule; the rules with an amount add it, in its unit.
        /// </summary>
        public static string GetReadableText(WordParagraphLineSpacingValue value)
        {
            string text;
            switch (value.LineSpacingType)
            {
                case WordParagraphLineSpacingType.AtLeast: text = Resources.Formatting_Para_LineSpacing_Option_AtLeast; break;
                case WordParagraphLineSpacingType.Exactly: text = Resources.Formatting_Para_LineSpacing_Option_Exactly; break;
                case WordParagraphLineSpacingType.Multiple: text = Resources.Formatting_Para_LineSpacing_Option_Multiple; break;
                case WordParagraphLineSpacingType.OneHalfLines: text = Resources.Formatting_Para_LineSpacing_Option_OneHalfLines; break;
                case WordParagraphLineSpacingType.Double: text = Resources.Formatting_Para_LineSpacing_Option_Double; break;
                // Single and any value not listed fall back to the Single label.
                default: text = Resources.Formatting_Para_LineSpacing_Option_Single; break;
            }
            // Multiple adds only value.Value.Value, the bare number such as 1.15. AtLeast and
            // Exactly add value.Value through its own ToString. Single, OneHalfLines and Double
            // add nothing.
            if (value.LineSpacingType == WordParagraphLineSpacingType.Multiple)
                text += " " + string.Format(Resources.Formatting_Para_LineSpacing_Format_Other, value.Value.Value.ToString(CultureInfo.CurrentCulture));
            else if (value.LineSpacingType == WordParagraphLineSpacingType.AtLeast || value.LineSpacingType == WordParagraphLineSpacingType.Exactly)
                text += " " + string.Format(Resources.Formatting_Para_LineSpacing_Format_Other, value.Value.ToString(CultureInfo.CurrentCulture));
            // The built text, e.g. the Exactly label, a space and the formatted amount, becomes
            // the single argument of the simple format.
            return string.Format(Resources.Formatting_Para_LineSpacing_Format_Simple, text);
        }
    }

    internal partial struct WordParagraphSpecialIndentValue
    {
        public static string GetReadableText(WordParagraphSpecialIndentValue value)
        {
            if (value.IndentType == WordParagraphSpecialIndentType.None)
                return Resources.Formatting_Para_SpecialIndent_Format_None;
            // Hanging gets its own label, and FirstLine or any other value gets the FirstLine
            // label.
            string type = value.IndentType == WordParagraphSpecialIndentType.Hanging
                ? Resources.Formatting_Para_SpecialIndent_Option_Hanging
                : Resources.Formatting_Para_SpecialIndent_Option_FirstLine;
            return string.Format(Resources.Formatting_Para_SpecialIndent_Format_Other, type, value.Value.ToString(CultureInfo.CurrentCulture));
        }
    }
}
