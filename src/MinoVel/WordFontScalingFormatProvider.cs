using System;
using System.Globalization;

namespace MinoVel
{
    /// <summary>
    /// Formats a font scaling percentage (a boxed int, 100 for unscaled text) into a template with
    /// one placeholder, e.g. "Scaling: {0}" and 150 give "Scaling: 150%".
    /// </summary>
    class WordFontScalingFormatProvider : IFormatProvider, ICustomFormatter
    {
        private string _format;

        public WordFontScalingFormatProvider(string format)
        {
            if (string.IsNullOrEmpty(format))
                throw new ArgumentNullException("format");
            _format = format;
        }

        public object GetFormat(Type formatType)
        {
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (!Equals(formatProvider))
                return null;
            return string.Format(_format, ((int)arg).ToString(CultureInfo.CurrentCulture) + "%");
        }
    }
}
