/*
 * Tests for the translation of Word colour values: the high byte tells whether a value is RGB,
 * automatic, theme or system, RGB values are unpacked, theme values are resolved with their tint
 * or shade, and values with no RGB throw.
 */
using System.Drawing;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	public class WordColorTranslatorTests
	{
		[Theory]
		[InlineData(0x000000FF, (int)ColorType.RGB)]
		[InlineData(unchecked((int)0xFF000000), (int)ColorType.Automatic)]
		[InlineData(9999999, (int)ColorType.Undefined)]
		[InlineData(unchecked((int)0xD400FFFF), (int)ColorType.Theme)]
		[InlineData(unchecked((int)0x80000008), (int)ColorType.System)]
		[InlineData(-1, (int)ColorType.Undefined)]
		public void HighByteTellsTheKindOfColour(int value, int expected)
		{
			Assert.Equal((ColorType)expected, WordColorTranslator.GetColorType((WdColor)value));
		}

		[Fact]
		public void RgbColoursArePackedBlueGreenRed()
		{
			// The low byte is red, then green, then blue: 0x00336699 gives R 0x99, G 0x66, B 0x33.
			Color color = WordColorTranslator.GetRgbColor((WdColor)0x00336699, null);
			Assert.Equal(Color.FromArgb(0x99, 0x66, 0x33).ToArgb(), color.ToArgb());
		}

		[Fact]
		public void ThemeColoursTakeTintAndShadeFromTheLowBytes()
		{
			// Accent 1 as it is, lighter 40% (tint byte 0x99) and accent 2 darker 25% (shade byte 0xBF).
			Assert.Equal(0x5B9BD5, WordColorTranslator.GetRgbColor(unchecked((WdColor)0xD400FFFF), null).ToArgb() & 0xFFFFFF);
			// The result is masked to its low 24 bits so that only the RGB part is compared, not
			// the alpha byte.
			Assert.Equal(0x9DC3E6, WordColorTranslator.GetRgbColor(unchecked((WdColor)0xD400FF99), null).ToArgb() & 0xFFFFFF);
			Assert.Equal(0xC55A11, WordColorTranslator.GetRgbColor(unchecked((WdColor)0xD500BFFF), null).ToArgb() & 0xFFFFFF);
		}

		[Fact]
		public void AutomaticAndMixedColoursHaveNoRgb()
		{
			// An automatic colour and the undefined value have no RGB of their own, so both throw.
			Assert.Throws<OfficeColorTranslationException>(() => WordColorTranslator.GetRgbColor(WdColor.wdColorAutomatic, null));
			Assert.Throws<OfficeColorTranslationException>(() => WordColorTranslator.GetRgbColor((WdColor)9999999, null));
		}
	}
}
