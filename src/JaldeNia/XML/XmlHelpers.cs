using System.Globalization;
using JaldeNia.Strings;

namespace JaldeNia.XML
{
    /// <summary>
    /// Culture-independent conversions between values and the text of XML elements and
    /// attributes. Readers take missing or malformed text as the given default.
    /// </summary>
    internal static class XmlHelpers
    {
        public static string BoolToString(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>
        /// See <see cref="StringHelpers.StringToBool"/>; null is false.
        /// </summary>
        public static bool StringToBool(string text)
        {
            return StringHelpers.StringToBool(text);
        }

        public static string FloatToString(float value)
        {
            return value.ToString("R", CultureInfo.InvariantCulture);
        }

        public static float StringToFloat(string text, float defaultValue)
        {
            float value;
            return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public static int StringToInt(string text, int defaultValue)
        {
            int value;
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }
    }
}
