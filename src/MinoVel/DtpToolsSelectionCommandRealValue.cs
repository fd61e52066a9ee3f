using System;
using Microsoft.Office.Interop.Word;
using JaldeNia;

namespace MinoVel
{
	/// <summary>
	/// Holds a value for a Word Format Type
	/// This value can have the converted value (e.g. for <see cref="WordFormattingType.ParagraphLeftIndent"/> it would be the actual pt value rather than the Word internal integer representation)
	/// It can also have the raw Word value.
	/// An additional object for extra key can be stored, too (e.g. for tab setup)
	/// In this way, instances of the type can be compared and identified when the actual converted value is used as the value, or e.g. the raw Word one, if present.
	/// </summary>
	class DtpToolsSelectionCommandRealValue : IObjectSignature, IEquatable<DtpToolsSelectionCommandRealValue>, ICloneable<DtpToolsSelectionCommandRealValue>, ICloneable
	{
		public WordFormattingType FormattingType { get; set; }
		public object WordValue { get; set; }
		public object ConvertedValue { get; set; }
		/// <summary>
		/// 	An extra key.
		/// Used for custom tab stops setup, for instance
		/// </summary>
		public object ExtraKey { get; set; }

		public string GetSignature()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendFormat ("<T>{0}</T>", FormattingType);
			// Formatting types without a case produce only the T element, so two such values
			// always share a signature whatever they hold.
			switch(FormattingType)
			{
				case WordFormattingType.ParagraphLeftIndent:
				case WordFormattingType.ParagraphRightIndent:
					// Casts assume ConvertedValue is a WordMeasurementValue and WordValue a boxed
					// float for this type; any other runtime type throws InvalidCastException.
					sb.AppendFormat("<CV>{0}</CV><RV>{1}</RV>", ConvertedValue == null ? "null": ((WordMeasurementValue)ConvertedValue).GetSignature(), WordValue == null ? "null": ((float)WordValue).ToString(System.Globalization.CultureInfo.InvariantCulture));
					break;
				case WordFormattingType.ParagraphSpecialIndent:
					sb.AppendFormat("<CV>{0}</CV><RV>{1}</RV>", ConvertedValue == null ? "null": ((WordParagraphSpecialIndentValue)ConvertedValue).GetSignature(), WordValue == null ? "null": ((float)WordValue).ToString(System.Globalization.CultureInfo.InvariantCulture));
					break;
				case WordFormattingType.ParagraphLineSpacing:
					// Invariant culture keeps the number text the same on every machine, so 1.5 is
					// always written "1.5" and never "1,5".
					sb.AppendFormat("<CV>{0}</CV><RV>{1}</RV>", ConvertedValue == null ? "null": ((float)ConvertedValue).ToString(System.Globalization.CultureInfo.InvariantCulture), WordValue == null ? "null": ((float)WordValue).ToString(System.Globalization.CultureInfo.InvariantCulture));
					break;
				case WordFormattingType.ParagraphTabs:
					// ExtraKey goes in through its own ToString, so a null key leaves the K
					// element empty rather than writing "null".
					sb.AppendFormat("<CV>{0}</CV><RV>{1}</RV><K>{2}</K>", ConvertedValue == null ? "null": ((WordMeasurementValue)ConvertedValue).GetSignature(), WordValue == null ? "null": ((float)WordValue).ToString(System.Globalization.CultureInfo.InvariantCulture), ExtraKey);
					break;
			}
			return sb.ToString();
		}
		
		public bool Equals(DtpToolsSelectionCommandRealValue other)
		{
			if (other == null)
				return false;
			
			if (Object.ReferenceEquals (this, other))
				return true;

			//Compare the values
			bool valuesMatch = this.FormattingType == other.FormattingType;
			if (valuesMatch == false)
				return false;
			
			// Each member pairs null with null only; a null on one side alone fails the match
			// before Equals is ever called.
			if (this.ConvertedValue == null)
				valuesMatch = other.ConvertedValue == null;
			else
				if (other.ConvertedValue == null)
					valuesMatch = false;
					else
						valuesMatch = this.ConvertedValue.Equals(other.ConvertedValue);		
			if (valuesMatch == false)
				return false;

			if (this.WordValue == null)
				valuesMatch = other.WordValue == null;
			else
				if (other.WordValue == null)
					valuesMatch = false;
					else
						valuesMatch = this.WordValue.Equals(other.WordValue);		
			if (valuesMatch == false)
				return false;

			if (this.ExtraKey == null)
				valuesMatch = other.ExtraKey == null;
			else
				if (other.ExtraKey == null)
					valuesMatch = false;
					else
						valuesMatch = this.ExtraKey.Equals(other.ExtraKey);		

			return valuesMatch;
		}
		
		public override bool Equals (object obj)
		{
			var other = obj as DtpToolsSelectionCommandRealValue;

			if (other == null)
				return false;

			return this.Equals (other);
		}
		
		public static bool operator== (DtpToolsSelectionCommandRealValue item1, DtpToolsSelectionCommandRealValue item2)
		{
			// The object casts stop these checks from calling this operator again and recursing.
			if ((object) item1 == null || ((object) item2) == null)
				return Object.Equals (item1, item2);

			return item1.Equals (item2);
		}

		public static bool operator!= (DtpToolsSelectionCommandRealValue item1, DtpToolsSelectionCommandRealValue item2)
		{
			if ((object) item1 == null || ((object) item2) == null)
				return ! Object.Equals (item1, item2);
			
			return ! (item1.Equals (item2));
		}
		
		public override int GetHashCode ()
		{
			// The hash combines the same four members that Equals compares, so equal values always
			// hash alike; unchecked lets the multiplications wrap instead of throwing on overflow.
			unchecked {
				return (((((17 * 23) + this.FormattingType.GetHashCode()) * 23) + (this.ConvertedValue == null ? 0 : this.ConvertedValue.GetHashCode())) * 23 + (this.WordValue == null ? 0 : this.WordValue.GetHashCode())) * 23 + (this.ExtraKey == null ? 0 : this.ExtraKey.GetHashCode());
			}
		}
		
		
		public DtpToolsSelectionCommandRealValue Clone()
		{
			// Shallow copy: the clone holds the same ConvertedValue, WordValue and ExtraKey
			// references as the original.
			return (DtpToolsSelectionCommandRealValue) this.MemberwiseClone ();
		}
		
		object ICloneable.Clone ()
		{
			return this.Clone ();
		}

	}
}
