/*
 * Two small value structs each pair a WordMeasurementValue with an enum giving the kind of spacing
 * or indent. Each struct decides equality, hashing and the == and != operators on both parts
 * together, and its signature writes both parts in tagged form. The static instances are preset
 * values to compare against.
 */
using System;

namespace MinoVel
{
    /// <summary>
    /// Line spacing: the rule and its amount. AtLeast and Exactly hold a length (points in Word);
    /// Multiple holds a line count labelled with the Characters unit, and the fixed rules hold
    /// their line count the same way (Single is 1, OneHalfLines 1.5, Double 2).
    /// </summary>
    internal partial struct WordParagraphLineSpacingValue : IEquatable<WordParagraphLineSpacingValue>, JaldeNia.IObjectSignature
    {
        /// <summary>
        /// These presets hold their line count in the Characters unit, so they compare equal only
        /// to values built the same way.
        /// </summary>
        public static readonly WordParagraphLineSpacingValue Single = new WordParagraphLineSpacingValue(1f, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Single);
        public static readonly WordParagraphLineSpacingValue OneHalfLines = new WordParagraphLineSpacingValue(1.5f, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.OneHalfLines);
        public static readonly WordParagraphLineSpacingValue Double = new WordParagraphLineSpacingValue(2f, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Double);

        /// <summary>
        /// Calling this() assigns every field first; a struct constructor must do that before it
        /// can use the auto-property setters.
        /// </summary>
        public WordParagraphLineSpacingValue(float value, WordMeasurementUnit unit, WordParagraphLineSpacingType lineSpacingType) : this()
        {
            Value = new WordMeasurementValue(value, unit);
            LineSpacingType = lineSpacingType;
        }

        public WordMeasurementValue Value { get; set; }

        public WordParagraphLineSpacingType LineSpacingType { get; set; }

        public string GetSignature()
        {
            // Example: Single gives "<T>Single</T><V>" followed by the value's own signature and
            // "</V>". The enum is written by name.
            return string.Format("<T>{0}</T><V>{1}</V>", LineSpacingType, Value.GetSignature());
        }

        public bool Equals(WordParagraphLineSpacingValue other)
        {
            // The two values must have the same rule and the same measurement, compared with
            // WordMeasurementValue's == operator.
            return LineSpacingType == other.LineSpacingType && Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is WordParagraphLineSpacingValue && Equals((WordParagraphLineSpacingValue)obj);
        }

        public override int GetHashCode()
        {
            // The hash combines the same two parts that Equals compares, so equal values give
            // equal hashes.
            return Value.GetHashCode() * 23 + (int)LineSpacingType;
        }

        /// <summary>
        /// Both operators use Equals, so == and != always agree with it.
        /// </summary>
        public static bool operator ==(WordParagraphLineSpacingValue item1, WordParagraphLineSpacingValue item2)
        {
            return item1.Equals(item2);
        }

        public static bool operator !=(WordParagraphLineSpacingValue item1, WordParagraphLineSpacingValue item2)
        {
            return !item1.Equals(item2);
        }
    }

    /// <summary>
    /// First-line indent: its kind and its size. The size is kept positive; the kind gives the
    /// sign Word uses (hanging indents are negative there).
    /// </summary>
    internal partial struct WordParagraphSpecialIndentValue : IEquatable<WordParagraphSpecialIndentValue>, JaldeNia.IObjectSignature
    {
        /// <summary>
        /// No indent, stored as zero centimetres.
        /// </summary>
        public static readonly WordParagraphSpecialIndentValue None = new WordParagraphSpecialIndentValue(new WordMeasurementValue(0, WordMeasurementUnit.Centimeters), WordParagraphSpecialIndentType.None);

        public WordParagraphSpecialIndentValue(WordMeasurementValue value, WordParagraphSpecialIndentType indentType) : this()
        {
            Value = value;
            IndentType = indentType;
        }

        public WordMeasurementValue Value { get; set; }

        public WordParagraphSpecialIndentType IndentType { get; set; }

        public string GetSignature()
        {
            return string.Format("<T>{0}</T><V>{1}</V>", IndentType, Value.GetSignature());
        }

        public bool Equals(WordParagraphSpecialIndentValue other)
        {
            // The indent kind and the measurement must both match, just as for line spacing.
            return IndentType == other.IndentType && Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is WordParagraphSpecialIndentValue && Equals((WordParagraphSpecialIndentValue)obj);
        }

        public override int GetHashCode()
        {
            // The hash uses the same parts as Equals.
            return Value.GetHashCode() * 23 + (int)IndentType;
        }

        public static bool operator ==(WordParagraphSpecialIndentValue item1, WordParagraphSpecialIndentValue item2)
        {
            return item1.Equals(item2);
        }

        public static bool operator !=(WordParagraphSpecialIndentValue item1, WordParagraphSpecialIndentValue item2)
        {
            return !item1.Equals(item2);
        }
    }
}
