/*
 * Tests for Word measurement values: converting each unit to points and back through the shared
 * converter, leaving a value that is already in the target unit untouched, formatting and parsing
 * "number symbol" text by culture, and equality without conversion.
 */
using System;
using System.Globalization;
using Xunit;

namespace MinoVel.Tests
{
	public class WordMeasurementTests
	{
		[Theory]
		[InlineData((int)WordMeasurementUnit.Inches, 1f, 72f)]
		[InlineData((int)WordMeasurementUnit.Centimeters, 2.54f, 72f)]
		[InlineData((int)WordMeasurementUnit.Millimeters, 25.4f, 72f)]
		[InlineData((int)WordMeasurementUnit.Picas, 2f, 24f)]
		[InlineData((int)WordMeasurementUnit.Characters, 10f, 120f)]
		[InlineData((int)WordMeasurementUnit.Pixels, 96f, 72f)]
		public void UnitsConvertToPointsAndBack(int unitValue, float value, float points)
		{
			var unit = (WordMeasurementUnit)unitValue;
			var convertor = WordMeasurementConvertor.Instance;
			var inPoints = convertor.ConvertToUnit(new WordMeasurementValue(value, unit), WordMeasurementUnit.Points);
			Assert.Equal(WordMeasurementUnit.Points, inPoints.Unit);
			// Floats are compared to 3 decimal places, so rounding in the division is tolerated.
			Assert.Equal(points, inPoints.Value, 3);
			var back = convertor.ConvertFromPointsToUnit(points, unit);
			Assert.Equal(unit, back.Unit);
			Assert.Equal(value, back.Value, 3);
		}

		[Fact]
		public void ConvertingBetweenUnitsGoesThroughPointsAndKeepsSameUnitUntouched()
		{
			var convertor = WordMeasurementConvertor.Instance;
			// Centimetres to inches goes through points: 2.54 cm gives 72 pt, and 72 pt gives 1
			// in.
			Assert.Equal(1f, convertor.ConvertToUnit(new WordMeasurementValue(2.54f, WordMeasurementUnit.Centimeters), WordMeasurementUnit.Inches).Value, 4);
			var odd = new WordMeasurementValue(1.2345678f, WordMeasurementUnit.Millimeters);
			// The target unit matches, so the value comes back equal, with no round trip through
			// points to blur the odd float.
			Assert.Equal(odd, convertor.ConvertToUnit(odd, WordMeasurementUnit.Millimeters));
			// Undefined has no factor to points and throws.
			Assert.Throws<ArgumentOutOfRangeException>(() => convertor.ConvertToUnit(new WordMeasurementValue(1, WordMeasurementUnit.Undefined), WordMeasurementUnit.Points));
		}

		[Fact]
		public void TextIsNumberSpaceSymbolAndParsesBackInAnyCase()
		{
			var value = new WordMeasurementValue(-1.25f, WordMeasurementUnit.Centimeters);
			Assert.Equal("-1.25 cm", value.ToString(CultureInfo.InvariantCulture));
			// The decimal separator follows the culture: a point in invariant culture, a comma in
			// German.
			Assert.Equal("-1,25 cm", value.ToString(new CultureInfo("de-DE")));
			// Surrounding spaces are trimmed, no space is needed before the symbol, and the symbol
			// matches in any case.
			Assert.Equal(value, WordMeasurementValue.Parse(" -1.25CM ", CultureInfo.InvariantCulture));
			Assert.Equal(new WordMeasurementValue(2, WordMeasurementUnit.Picas), WordMeasurementValue.Parse("2 pi", CultureInfo.InvariantCulture));
			// A number with no unit and an unknown symbol both fail.
			Assert.Throws<FormatException>(() => WordMeasurementValue.Parse("2", CultureInfo.InvariantCulture));
			Assert.Throws<FormatException>(() => WordMeasurementValue.Parse("2 km", CultureInfo.InvariantCulture));
		}

		[Fact]
		public void EqualityComparesNumberAndUnitWithoutConverting()
		{
			Assert.True(new WordMeasurementValue(72, WordMeasurementUnit.Points) == new WordMeasurementValue(72f, WordMeasurementUnit.Points));
			// Equality does not convert, so 1 in differs from 72 pt even though they measure the
			// same.
			Assert.True(new WordMeasurementValue(1, WordMeasurementUnit.Inches) != new WordMeasurementValue(72, WordMeasurementUnit.Points));
			// The spacing type is part of equality, so expanded and condensed by the same amount
			// differ.
			Assert.NotEqual(new WordFontSpacingValue(1, WordMeasurementUnit.Points, WordFontSpacingType.Expanded),
				new WordFontSpacingValue(1, WordMeasurementUnit.Points, WordFontSpacingType.Condensed));
		}
	}
}
