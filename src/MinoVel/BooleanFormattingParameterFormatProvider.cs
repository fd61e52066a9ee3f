/*
 * Supplies three custom formatters that turn one argument into a labelled display string: a
 * boolean shown after a label, an integer passed through a caller-supplied converter into a
 * template, and a WordMeasurementValue rendered in the current culture into a template. Each class
 * returns itself from GetFormat when asked for ICustomFormatter. Passing an instance to
 * string.Format therefore routes each placeholder to its Format method. Format answers only when
 * the provider argument is that same instance. Templates are checked for a literal {0} in the
 * constructor, so a bad template fails at construction rather than at format time.
 */
using System;

namespace MinoVel
{
    class BooleanFormattingParameterFormatProvider : IFormatProvider, ICustomFormatter
    {
        private string _parameterLabel;
        public BooleanFormattingParameterFormatProvider(string parameterLabel)
        {
            // Empty labels are rejected with the same ArgumentNullException as null ones.
            if (string.IsNullOrEmpty(parameterLabel))
            {
                throw new ArgumentNullException("parameterLabel");
            }

            _parameterLabel = parameterLabel;
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Object.Equals is not overridden here, so this is a reference check. For any other
            // provider the method returns null, which string.Format treats as a request for its
            // default formatting.
            if (!Equals(formatProvider))
            {
                return null;
            }

            // A null argument is shown as false, and a non-null argument that is not a bool throws
            // InvalidCastException. For example, label " Bold " with true gives "Bold: " followed
            // by the English text for true.
            var toFormat = (bool) (arg ?? false);
            return _parameterLabel.Trim() + ": " + JaldeNia.Strings.StringHelpers.BoolToString_English(toFormat);
        }
    }

    class LabelledNumericValueFormatProvider : IFormatProvider, ICustomFormatter
    {
        private string _format;
        private Func<int, string> _valueToStringConverter;
        public LabelledNumericValueFormatProvider(string format, Func<int, string> valueToStringConverter)
        {
            if (valueToStringConverter == null)
            {
                throw new ArgumentNullException("valueToStringConverter");
            }
            if (string.IsNullOrEmpty(format))
            {
                throw new ArgumentNullException("format");
            }
            // Only the exact text {0} passes, so a template such as "Size {0:N2}" is rejected even
            // though string.Format would accept it.
            if (format.IndexOf("{0}", StringComparison.Ordinal) == -1)
            {
                throw new ArgumentOutOfRangeException("The passed template does not contain {0}.");
            }

            _format = format;
            _valueToStringConverter = valueToStringConverter;
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (!Equals(formatProvider))
            {
                return null;
            }

            // Unboxing requires an int, so a null, long or other boxed type throws here.
            var toFormat = (int) arg;
            return string.Format(_format, _valueToStringConverter(toFormat));
        }
    }

    class LabelledWordMeasurementValueFormatProvider : IFormatProvider, ICustomFormatter
    {
        private string _format;
        public LabelledWordMeasurementValueFormatProvider(string format)
        {
            if (string.IsNullOrEmpty(format))
            {
                throw new ArgumentNullException("format");
            }
            if (format.IndexOf("{0}", StringComparison.Ordinal) == -1)
            {
                throw new ArgumentOutOfRangeException("The passed template does not contain {0}.");
            }

            _format = format;
        }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }
            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (!Equals(formatProvider))
            {
                return null;
            }

            // The argument must be a WordMeasurementValue, and its own culture-aware ToString
            // supplies the text placed into the template.
            var toFormat = (WordMeasurementValue) arg;
            return string.Format(_format, toFormat.ToString(System.Globalization.CultureInfo.CurrentCulture));
        }
    }
}
