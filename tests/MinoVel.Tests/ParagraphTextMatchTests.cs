/*
 * Checks how matches in a paragraph's text are mapped back to document positions, and how matches
 * are ordered.
 */
using System;
using System.Collections.Generic;
using JaldeNia.Office.Word;
using Xunit;
using Range = Microsoft.Office.Interop.Word.Range;

namespace MinoVel.Tests
{
	public class ParagraphTextMatchTests
	{
		[Fact]
		public void TextOffsetsMapToTheBoundsOfTheirCharacters()
		{
			// "ab", a field at 12..20 shown as "xy", a hidden character with no text, then "c".
			var characters = new[]
			{
				Tuple.Create(10, 11, "a"), Tuple.Create(11, 12, "b"), Tuple.Create(12, 20, "xy"),
				Tuple.Create(20, 21, ""), Tuple.Create(21, 22, "c")
			};
			int[] starts, ends;
			// Each text offset gets the start and end of the character that produced it. Both
			// offsets of "xy" get the field's 12..20, and the empty character adds no offset, so
			// five offsets come from five entries.
			ParagraphTextMatchToRangeTranslator.GetOffsetPositions(characters, out starts, out ends);
			Assert.Equal(new[] { 10, 11, 12, 12, 21 }, starts);
			Assert.Equal(new[] { 11, 12, 20, 20, 22 }, ends);

			int start, end;
			// Offsets 1 to 4 cover "b", "xy" and "c". The range runs from b's start 11 to c's end
			// 22, taking in the hidden character.
			Assert.True(ParagraphTextMatchToRangeTranslator.TryGetMatchPositions(starts, ends, 1, 4, out start, out end));
			Assert.Equal(11, start);
			Assert.Equal(22, end);
			// The pair 3, 5 is refused. Failure comes back as false, not as an exception.
			Assert.False(ParagraphTextMatchToRangeTranslator.TryGetMatchPositions(starts, ends, 3, 5, out start, out end));
		}

		[Fact]
		public void MatchesSortByStartThenEnd()
		{
			var matches = new List<Match> { new Match(5, 9), new Match(2, 8), new Match(5, 6) };
			// Matches are ordered by start, and equal starts by end, so 5-6 comes before 5-9.
			matches.Sort(MatchedTextRangeInfoHelpers.CompareMatches);
			Assert.Equal(new[] { "2-8", "5-6", "5-9" }, matches.ConvertAll(m => m.MatchStart + "-" + m.MatchEnd));
		}

		/// <summary>
		/// A minimal IMatchedTextRangeInfo. The sort reads only MatchStart and MatchEnd.
		/// </summary>
		private class Match : IMatchedTextRangeInfo
		{
			public Match(int start, int end) { MatchStart = start; MatchEnd = end; }
			public Range Range { get; set; }
			public int MatchStart { get; set; }
			public int MatchEnd { get; set; }
			public string MatchText { get; set; }
			public bool IsValid { get; set; }
			public void SetFromRange(Range range) { }
		}
	}
}
