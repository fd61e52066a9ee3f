/*
 * Three value types hold the font settings that carry more than a flag: kerning (on or off, with a
 * minimum size), character spacing and vertical position (each a direction with a
 * WordMeasurementValue). Each one compares by all its fields and hashes those same fields, so
 * equal values hash alike. Its == and != go through its typed Equals. GetSignature turns a value
 * into a culture-independent tag string built from the same fields, and spacing and position also
 * offer GetReadableText for display.
 */
using System;
using System.Globalization;

namespace MinoVel
{
    /// <summary>
    /// Font kerning: whether it is on and the smallest font size (in points) it applies to.
    /// </summary>
    internal struct WordFontKerningValue : IEquatable<WordFontKerningValue>, JaldeNia.IObjectSignature
    {
        /// <summary>
        /// The smallest font size kerning can start at; the reader turns values below it off.
        /// </summary>
        public const float MinFontSize = 1f;

        /// <summary>
        /// Kerning is off and the minimum is MinFontSize. Equals compares both fields, so a
        /// disabled value with any other minimum, say 8 pt, does not equal None.
        /// </summary>
        public static readonly WordFontKerningValue None = new WordFontKerningValue(false, MinFontSize);

        /// <summary>
        /// Chaining to this() zero-fills the struct first, which C# requires before a struct
        /// constructor may call its auto-property setters.
        /// </summary>
        public WordFontKerningValue(bool enabled, float minimumFontSize) : this()
        {
            Enabled = enabled;
            MinimumFontSize = minimumFontSize;
        }

        public bool Enabled { get; set; }

        public float MinimumFontSize { get; set; }

        public string GetSignature()
        {
            // The invariant culture keeps the decimal point fixed: on with 8.5 gives
            // "<E>True</E><M>8.5</M>" in any locale.
            return string.Format(CultureInfo.InvariantCulture, "<E>{0}</E><M>{1}</M>", Enabled, MinimumFontSize);
        }

        public bool Equals(WordFontKerningValue other)
        {
            return Enabled == other.Enabled && MinimumFontSize.Equals(other.MinimumFontSize);
        }

        public override bool Equals(object obj)
        {
            return obj is WordFontKerningValue && Equals((WordFontKerningValue)obj);
        }

        public override int GetHashCode()
        {
            // Doubling the size hash and adding the flag gives enabled and disabled values of the
            // same size different hashes. Under default unchecked arithmetic the multiplication
            // wraps on overflow instead of throwing.
            return MinimumFontSize.GetHashCode() * 2 + (Enabled ? 1 : 0);
        }

        public static bool operator ==(WordFontKerningValue item1, WordFontKerningValue item2)
        {
            // Both operators defer to the typed Equals, so == and Equals agree.
            return item1.Equals(item2);
        }

        public static bool operator !=(WordFontKerningValue item1, WordFontKerningValue item2)
        {
            return !item1.Equals(item2);
        }
    }

    /// <summary>
    /// Character spacing: its direction and the amount. The amount keeps the sign Word gave it;
    /// DtpToolsWordValueConvertor takes the sign from Type when writing back.
    /// </summary>
    internal partial struct WordFontSpacingValue : IEquatable<WordFontSpacingValue>, JaldeNia.IObjectSignature
    {
        /// <summary>
        /// Zero points with type Normal. A Normal value holding any other amount compares unequal
        /// to it.
        /// </summary>
        public static readonly WordFontSpacingValue Normal = new WordFontSpacingValue(0, WordMeasurementUnit.Points, WordFontSpacingType.Normal);

        public WordFontSpacingValue(WordMeasurementValue value, WordFontSpacingType type) : this()
        {
            Value = value;
            Type = type;
        }

        /// <summary>
        /// Wraps the number and unit in a WordMeasurementValue and chains to the main constructor.
        /// </summary>
        public WordFontSpacingValue(float value, WordMeasurementUnit unit, WordFontSpacingType type)
            : this(new WordMeasurementValue(value, unit), type)
        {
        }

        public WordMeasurementValue Value { get; set; }

        public WordFontSpacingType Type { get; set; }

        public string GetSignature()
        {
            // The measurement part comes from Value.GetSignature, which uses the invariant
            // culture, and the enum part is its member name, e.g. "<T>Expanded</T><V>1.5 pt</V>".
            return string.Format("<T>{0}</T><V>{1}</V>", Type, Value.GetSignature());
        }

        public bool Equals(WordFontSpacingValue other)
        {
            // Value is compared together with its unit, so an amount converted into another unit
            // no longer equals the original.
            return Type == other.Type && Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is WordFontSpacingValue && Equals((WordFontSpacingValue)obj);
        }

        public override int GetHashCode()
        {
            // Mixes the measurement hash with the type number. Both come from fields that Equals
            // compares, so equal values hash alike.
            return Value.GetHashCode() * 23 + (int)Type;
        }

        public static bool operator ==(WordFontSpacingValue item1, WordFontSpacingValue item2)
        {
            return item1.Equals(item2);
        }

        public static bool operator !=(WordFontSpacingValue item1, WordFontSpacingValue item2)
        {
            return !item1.Equals(item2);
        }
    }

    /// <summary>
    /// Raised or lowered text: its direction and the amount, in whole points in Word.
    /// </summary>
    internal partial struct WordFontPositionValue : IEquatable<WordFontPositionValue>, JaldeNia.IObjectSignature
    {
        public static readonly WordFontPositionValue Normal = new WordFontPositionValue(0, WordMeasurementUnit.Points, WordFontPositionType.Normal);

        public WordFontPositionValue(WordMeasurementValue value, WordFontPositionType type) : this()
        {
            Value = value;
            Type = type;
        }

        public WordFontPositionValue(float value, WordMeasurementUnit unit, WordFontPositionType type)
            : this(new WordMeasurementValue(value, unit), type)
        {
        }

        public WordMeasurementValue Value { get; set; }

        public WordFontPositionType Type { get; set; }

        public string GetSignature()
        {
            // Same layout as spacing, e.g. "<T>Raised</T><V>3 pt</V>".
            return string.Format("<T>{0}</T><V>{1}</V>", Type, Value.GetSignature());
        }

        public bool Equals(WordFontPositionValue other)
        {
            return Type == other.Type && Value == other.Value;
        }

        public override bool Equals(object obj)
        {
            return obj is WordFontPositionValue && Equals((WordFontPositionValue)obj);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode() * 23 + (int)Type;
        }

        public static bool operator ==(WordFontPositionValue item1, WordFontPositionValue item2)
        {
            return item1.Equals(item2);
        }

        public static bool operator !=(WordFontPositionValue item1, WordFontPositionValue item2)
        {
            return !item1.Equals(item2);
        }
    }
}
