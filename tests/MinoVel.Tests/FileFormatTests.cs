/*
 * Tests file-format helpers on small inputs with known outputs: CSV quoting, RTF escaping and
 * colour runs, the managed MD5 against the framework's digest, the element path kept by
 * BreadCrumbs, language filter matching, and collection equality that ignores order.
 */
using System.IO;
using System.Linq;
using System.Text;
using CsvFile;
using JaldeNia.Collections;
using JaldeNia.Languages;
using JaldeNia.RTF;
using JaldeNia.Security;
using JaldeNia.XML;
using Xunit;

namespace MinoVel.Tests
{
	public class FileFormatTests
	{
		[Fact]
		public void CsvFieldsWithDelimiterQuoteBreakOrEdgeSpacesAreQuoted()
		{
			var text = new StringWriter();
			using (var writer = new CsvFileWriter(text) { Delimiter = ';' })
				writer.WriteRow(new[] { "plain", "a;b", "say \"hi\"", "two\nlines", " pad", "", "a,b" });
			// Fields holding the delimiter, a quote, a line break or an edge space are quoted, and
			// inner quotes are doubled. The empty field is written as nothing. "a,b" stays bare
			// because the delimiter here is ';'. The row ends with the writer's NewLine.
			Assert.Equal("plain;\"a;b\";\"say \"\"hi\"\"\";\"two\nlines\";\" pad\";;a,b" + text.NewLine, text.ToString());
		}

		[Fact]
		public void RtfEscapesSpecialCharactersAndNonAscii()
		{
			Assert.Equal(@"a\\b\{c\}\tab d\u8364?\u-10179?", SimpleRtfGenerator.Escape("a\\b{c}\td\u20AC\uD83D\r\n"));
		}

		[Fact]
		public void RtfRunsUseTheColourTableAndTheDefaultColourForIndexZero()
		{
			var generator = new SimpleRtfGenerator { FontName = "Arial", FontSize = 10, DefaultForeColor = System.Drawing.Color.Blue };
			int red = generator.AddColor(255, 0, 0);
			generator.AddRun("x", true, false, false, red, 0);
			generator.AddMultiLineRun("y\r\nz", false, false, false);
			string rtf = generator.GetRtf();
			// Slot 0 of the table is empty. The red added first is index 1, and the default blue
			// is appended as index 2.
			Assert.Contains(@"{\colortbl ;\red255\green0\blue0;\red0\green0\blue255;}", rtf);
			// Colour index 0 falls back to the default colour (cf2). The multi-line run is split
			// on CRLF into separate runs joined by \line.
			Assert.Contains(@"{\b\cf1 x}{\cf2 y}\line {\cf2 z}", rtf);
		}

		[Fact]
		public void ManagedMd5MatchesTheFrameworkDigest()
		{
			// 119 bytes plus at least 9 bytes of padding fill exactly 128 bytes, so the digest
			// needs two 64-byte blocks.
			byte[] data = Encoding.UTF8.GetBytes(new string('q', 119));
			byte[] expected = System.Security.Cryptography.MD5.Create().ComputeHash(data);
			Assert.Equal(expected, new JaldeNia.Security.MD5 { ValueAsByte = data }.FingerPrintAsByte);
			// A fixed digest for a short input, compared as lowercase hex.
			Assert.Equal("900150983cd24fb0d6963f7d28e17f72",
				string.Concat(new JaldeNia.Security.MD5 { ValueAsByte = Encoding.ASCII.GetBytes("abc") }.FingerPrintAsByte.Select(b => b.ToString("x2"))));
		}

		[Fact]
		public void BreadCrumbsFollowTheElementPath()
		{
			var path = new BreadCrumbs(4);
			path.GoForward("profile");
			path.GoForward("rules");
			// GoBack drops the last element, so "rules" is gone before "authors" is added.
			path.GoBack();
			path.GoForward("authors");
			Assert.Equal("profile/authors", path.ToString());
		}

		[Fact]
		public void LanguageFilterMatchesNeutralAgainstRegionalButNotTwoRegions()
		{
			// A neutral language matches any of its regions in either direction, ignoring case.
			// Two different regions of one language do not match.
			Assert.True(LanguageHelpers.IsLanguageFilterMatch("EN", "en-GB"));
			Assert.True(LanguageHelpers.IsLanguageFilterMatch("fr-CA", "fr"));
			Assert.False(LanguageHelpers.IsLanguageFilterMatch("en-US", "en-GB"));
		}

		[Fact]
		public void ScrambledEqualsComparesItemCountsInAnyOrder()
		{
			// Equal only when every item occurs the same number of times. Two "a" against one "a"
			// fails.
			Assert.True(CollectionHelpers.ScrambledEquals(new[] { "a", "b", "a" }, new[] { "b", "a", "a" }));
			Assert.False(CollectionHelpers.ScrambledEquals(new[] { "a", "b", "a" }, new[] { "b", "b", "a" }));
		}
	}
}
