using System.Text;

namespace JaldeNia.Globalization
{
    internal static class WidthConversionHelpers
    {
        /// <summary>
        /// Turns full-width forms (U+FF01 to U+FF5E, the ideographic space and the full-width
        /// currency signs) into their ASCII or ordinary counterparts; other characters stay.
        /// </summary>
        public static string ConvertFullWidthToHalfWidth(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var result = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (c >= '\uFF01' && c <= '\uFF5E') { result.Append((char)(c - 0xFEE0)); }
                else if (c == '\u3000') { result.Append(' '); }
                else if (c == '\uFFE0') { result.Append('\u00A2'); }
                else if (c == '\uFFE1') { result.Append('\u00A3'); }
                else if (c == '\uFFE5') { result.Append('\u00A5'); }
                else if (c == '\uFFE6') { result.Append('\u20A9'); }
                else { result.Append(c); }
            }
            return result.ToString();
        }
    }
}
