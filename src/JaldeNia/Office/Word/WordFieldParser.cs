/*
 * Turns a live Word field into the parsed element tree and offers a debug-only walk over such a
 * tree. Parse reads the field's code range from Word, adjusts how that range reports its text,
 * hands the text to WordFieldElementField.ParseFieldCode and releases the range afterwards.
 * DebugFieldElement switches on an element's Type and casts it to the matching element class to
 * reach child elements or arguments.
 */
using System;
using System.Diagnostics;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Provides a method to parse Word fields and construct a hierarchy of objects
    /// that allow programmatic access to the field code, switches and other properties.
    /// </summary>
    internal static class WordFieldParser
    {
        #region Public methods

        /// <summary>
        /// Parses the given Word field and constructs a field object hierarchy.
        /// </summary>
        public static WordFieldElementField Parse(Microsoft.Office.Interop.Word.Field field)
        {
            if (field == null)
                throw new ArgumentNullException("field");
            // Declared outside the try so the finally can see it; if reading field.Code throws, it
            // stays null and nothing is released.
            Microsoft.Office.Interop.Word.Range rangeField = null;
            try
            {
                rangeField = field.Code;
                // The retrieval options are applied to the range before its Text is read, so the
                // text passed to the parser reflects them.
                WordHelpers.ChangeRangeTextRetrievalOptions(rangeField, true, true);
                // The finally still runs after this return, or if parsing throws, so the code
                // range is released either way.
                return WordFieldElementField.ParseFieldCode(rangeField.Text);
            }
            finally
            {
                if (rangeField != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeField);
            }
        }

        #endregion Public methods

        #region Debug and Diagnostic Support

        /// <summary>
        /// Because of the Conditional attribute, calls to this method only take effect in builds
        /// that define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        public static void DebugFieldElement(IWordFieldCodeElement element, int depth = 0)
        {
            if (element == null) return;
            string indent = string.Empty;
            // Depth sets the indent width, so depth 3 gives three spaces; zero or a negative depth
            // leaves it empty.
            if (depth > 0) indent = new string(' ', depth);
            // Each case casts with as and checks for null before reading Elements or Argument, so
            // an element whose Type does not match its class is skipped.
            switch (element.Type)
            {
                case WordFieldElementType.Field:
                    WordFieldElementField f = element as WordFieldElementField;
                    if (f != null && f.Elements != null)
                    {
                        foreach (IWordFieldCodeElement innerElement in f.Elements)
                        {

                        }
                    }
                    break;
                case WordFieldElementType.ComplexArgument:
                    WordFieldElementComplexArgument c = element as WordFieldElementComplexArgument;
                    if (c != null && c.Elements != null)
                    {
                        foreach (IWordFieldCodeElement innerElement in c.Elements)
                        {
                        }
                    }
                    break;
                case WordFieldElementType.SimpleArgument:
                    WordFieldElementSimpleArgument simpleArgument
                        = element as WordFieldElementSimpleArgument;
                    break;
                case WordFieldElementType.ParameterizedSwitch:
                    WordFieldElementParameterizedSwitch ps = element as WordFieldElementParameterizedSwitch;
                    if (ps != null && ps.Argument != null)
                    {
                    }
                    break;
                case WordFieldElementType.FormattingSwitch:
                    WordFieldElementFormattingSwitch fs = element as WordFieldElementFormattingSwitch;
                    if (fs != null && fs.Argument != null)
                    {
                    }
                    break;
                case WordFieldElementType.ParameterlessSwitch:
                    WordFieldElementParameterlessSwitch pls = element as WordFieldElementParameterlessSwitch;
                    break;
                case WordFieldElementType.FreeformCodeContents:
                    break;
            }
        }

        #endregion Debug and Diagnostic Support
    }
}
