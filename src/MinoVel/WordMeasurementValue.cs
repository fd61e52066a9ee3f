using System;
using System.Globalization;

namespace MinoVel
{
    /// <summary>
    /// Units of a Word measurement. Undefined is zero, so an unassigned unit never passes for a
    /// real one.
    /// </summary>
    internal enum WordMeasurementUnit
    {
        Undefined = 0,
        Points,
        Centimeters,
        Millimeters,
        Inches,
        Picas,
        /// <summary>Word's character unit for indents; line counts are also labelled with it.</summary>
        Characters,
        Pixels
    }

    /// <summary>
    /// A number with its unit, written as text like "1.25 cm". Equality compares number and unit
    /// as they are, with no conversion: 1 in and 72 pt differ.
    /// </summary>
    internal struct WordMeasurementValue : IEquatable<WordMeasurementValue>, JaldeNia.IObjectSignature
    {
        /// <summary>
        /// Unit symbols by WordMeasurementUnit value; Undefined has none.
        /// </summary>
        private static readonly string[] _unitSymbols = { "", "pt", "cm", "mm", "in", "pi", "ch", "px" };

        public static readonly WordMeasurementValue Zero = new WordMeasurementValue(0, WordMeasurementUnit.Points);

        public WordMeasurementValue(float value, WordMeasurementUnit unit) : this()
        {
            Value = value;
            Unit = unit;
        }

        public float Value { get; set; }

        public WordMeasurementUnit Unit { get; set; }

        public static string GetUnitSymbol(WordMeasurementUnit unit)
        {
            int index = (int)unit;
            return index >= 0 && index < _unitSymbols.Length ? _unitSymbols[index] : string.Empty;
        }

        /// <summary>
        /// Reads a number followed by a unit symbol (pt, cm, mm, in, pi, ch, px, any case), with or
        /// without spaces between: "2 mm", "-0.5cm". The number is read with the provider's
        /// culture (the current culture when null). Anything else throws FormatException.
        /// </summary>
        public static WordMeasurementValue Parse(string text, IFormatProvider provider)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            string trimmed = text.Trim();
            int symbolStart = trimmed.Length;
            while (symbolStart > 0 && char.IsLetter(trimmed[symbolStart - 1]))
                symbolStart--;

            string symbol = trimmed.Substring(symbolStart);
            for (int i = 1; i < _unitSymbols.Length; i++)
            {
                if (!string.Equals(symbol, _unitSymbols[i], StringComparison.OrdinalIgnoreCase))
                    continue;

                float value;
                if (!float.TryParse(trimmed.Substring(0, symbolStart).Trim(), NumberStyles.Float, provider ?? CultureInfo.CurrentCulture, out value))
                    break;
                return new WordMeasurementValue(value, (WordMeasurementUnit)i);
            }

            throw new FormatException(string.Format("'{0}' is not a measurement with a unit.", text));
        }

        public override string ToString()
        {
            return ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// The number in the provider's culture, a space and the unit symbol, e.g. "1.25 cm";
        /// Parse reads it back.
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            string symbol = GetUnitSymbol(Unit);
            string number = Value.ToString(provider);
            return symbol.Length == 0 ? number : number + " " + symbol;
        }

        public string GetSignature()
        {
            return ToString(CultureInfo.InvariantCulture);
        }

        public bool Equals(WordMeasurementValue other)
        {
            return Value.Equals(other.Value) && Unit == other.Unit;
        }

        public override bool Equals(object obj)
        {
            return obj is WordMeasurementValue && Equals((WordMeasurementValue)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode() * 23 + (int)Unit;
        }

        public static bool operator ==(WordMeasurementValue item1, WordMeasurementValue item2)
        {
            return item1.Equals(item2);
        }

        public static bool operator !=(WordMeasurementValue item1, WordMeasurementValue item2)
        {
            return !item1.Equals(item2);
        }
    }
}
