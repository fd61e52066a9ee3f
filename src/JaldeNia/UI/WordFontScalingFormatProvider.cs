using System;
using System.Globalization;

namespace JaldeNia.UI
{
    /// <summary>
    /// Formats a font scaling percentage (an int) for a grid cell, e.g. "Scaling: 90%".
    /// </summary>
    internal class WordFontScalingFormatProvider : IFormatProvider, ICustomFormatter
    {
        private readonly string _format;

        public WordFontScalingFormatProvider(string format)
        {
            _format = format ?? "{0}";
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null) return string.Empty;

            return string.Format(_format, Convert.ToInt32(arg, CultureInfo.InvariantCulture).ToString(CultureInfo.CurrentCulture) + "%");
        }
    }
}
