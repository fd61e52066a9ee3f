/*
 * Fills a RichTextBox with a short sample text for a given rule example type and raises or lowers
 * chosen character ranges of that text. CreateRuleExample builds the text and its ranges.
 * ConfigureRichTextBox writes the text, selects each range and formats it through the rich-text
 * helpers, then clears the selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MinoVel
{
    static class SymbolizerRuleExampleConfigurator
    {
        /// <summary>
        /// A character range of Example to raise or lower, where Start is a zero-based index. When
        /// both flags are set, only superscript is applied.
        /// </summary>
        private class RuleExampleRangeFormatting
        {
            public int Start { get; set; }

            public int Length { get; set; }

            public bool Superscript { get; set; }

            public bool Subscript { get; set; }

            public RuleExampleRangeFormatting(int start, int length, bool superscript, bool subscript)
            {
                this.Start = start;
                this.Length = length;
                this.Subscript = subscript;
                this.Superscript = superscript;
            }
        }

        /// <summary>
        /// Sample text plus its formatting ranges. Formattings is created on first read, so callers
        /// can add to it directly.
        /// </summary>
        private class RuleExample
        {
            public string Example { get; set; }

            private List<RuleExampleRangeFormatting> _formattings;

            public List<RuleExampleRangeFormatting> Formattings
            {
                get
                {
                    if (_formattings == null)
                    {
                        _formattings = new List<RuleExampleRangeFormatting>();
                    }

                    return _formattings;
                }
            }
        }

        /// <summary>
        /// The text is assigned before any selection because the ranges index into it. If no
        /// example is produced, the box is left as it was, and ranges with zero or negative length
        /// are skipped.
        /// </summary>
        public static void ConfigureRichTextBox(RichTextBox rtfBox, SymbolizerRuleExampleType type)
        {
            if (rtfBox == null)
            {
                throw new ArgumentNullException("rtfBox");
            }

            RuleExample ruleExample = CreateRuleExample(type);
            if (ruleExample == null || string.IsNullOrEmpty(ruleExample.Example))
            {
                return;
            }

            rtfBox.Text = ruleExample.Example;

            if (ruleExample.Formattings.Count > 0)
            {
                foreach (RuleExampleRangeFormatting r in ruleExample.Formattings)
                {
                    if (r.Length > 0)
                    {
                        rtfBox.Select(r.Start, r.Length);
                        if (r.Superscript)
                        {
                            JaldeNia.RTF.RichTextHelpers.SuperscriptSelection(rtfBox);
                        }
                        else if (r.Subscript)
                        {
                            JaldeNia.RTF.RichTextHelpers.SubscriptSelection(rtfBox);

                        }
                    }
                }

                // The length is cleared before the start is moved, which leaves a bare caret at
                // the beginning once the last range is formatted.
                rtfBox.SelectionLength = 0;
                rtfBox.SelectionStart = 0;
            }
        }

        /// <summary>
        /// Undefined enum values throw ArgumentOutOfRangeException and None throws
        /// ArgumentException. A defined type with no case here returns null.
        /// </summary>
        private static RuleExample CreateRuleExample(SymbolizerRuleExampleType type)
        {
            if (!Enum.IsDefined(typeof(SymbolizerRuleExampleType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }

            if (type == SymbolizerRuleExampleType.None)
            {
                throw new ArgumentException("Type cannot be None", "type");
            }

            RuleExample result = new RuleExample();

            switch (type)
            {
                case SymbolizerRuleExampleType.NbspsBeforeUom:
                    result.Example = "e.g. 10 m2";
                    // In "e.g. 10 m2" the first '2' is at index 9, so that one character is
                    // superscripted to show a squared unit.
                    result.Formattings.Add(new RuleExampleRangeFormatting(result.Example.IndexOf('2'), 1, true, false));
                    break;

                case SymbolizerRuleExampleType.NbspsAfterNumberedNoun:
                    result.Example = "e.g. Fig. 2, Table 5.1";
                    break;
             
                case SymbolizerRuleExampleType.NbspsAfterPreposition:
                    result.Example = "e.g. \"in 1714\"";
                    break;

                case SymbolizerRuleExampleType.NbspsBeforeTitle:
                    result.Example = "e.g. \"Dr. House\"";
                    break;

                case SymbolizerRuleExampleType.NbspsInsidePhrase:
                    result.Example = "e.g. \"Windows XP\"";
                    break;

                case SymbolizerRuleExampleType.SymbolsDegreeSign:
                    result.Example = "100С –> 10˚С";
                    // IndexOf finds "00" at index 1 in "100С"; adding one gives index 2, so the
                    // second zero is raised to look like a degree sign.
                    result.Formattings.Add(new RuleExampleRangeFormatting(result.Example.IndexOf("00", StringComparison.OrdinalIgnoreCase) + 1, 1, true, false));
                    break;

                case SymbolizerRuleExampleType.SymbolsMultiplicationSign:
                    result.Example = "10x10 -> 10×10";
                    break;

                default:
                    return null; // should never happen
            }

            return result;
        }
    }
}
