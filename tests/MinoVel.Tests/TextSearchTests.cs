/*
 * Tests for the text-search helpers: Aho-Corasick multi-word search, the longest-first needle
 * finder, regex tokenising into matches and gaps, space compaction and counting, and regex checks
 * of a match seen with its surrounding text.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using JaldeNia.RegularExpressions;
using JaldeNia.Strings;
using Xunit;

namespace MinoVel.Tests
{
	public class TextSearchTests
	{
		[Fact]
		public void AhoCorasickFindsOverlappingAndNestedNeedles()
		{
			var searcher = new AhoCorasick(CharComparer.OrdinalIgnoreCase);
			foreach (string word in new[] { "he", "she", "hers", "his" })
				searcher.Add(word);
			searcher.BuildFail();
			// The comparer ignores case, so "uSHERS" gives "she" at 1 and both "he" and "hers" at
			// 2; "his" never occurs.
			var found = searcher.Search("uSHERS").Select(m => m.Word + "@" + m.Index).ToArray();
			Assert.Equal(new[] { "she@1", "he@2", "hers@2" }, found);
		}

		[Fact]
		public void FindAllNeedlesTakesTheLongestNeedleAndSkipsPastIt()
		{
			// At 1 the longest needle "^0013" wins and the scan resumes at 6, so "^13" inside it
			// is not reported; at 7 "^^" is taken, so "^p" at 8 is skipped.
			var found = StringHelpers.FindAllNeedles("a^0013b^^p", new[] { "^13", "^0013", "^^", "^p" }, StringComparison.Ordinal);
			Assert.Equal(new[] { new NeedleInfo(1, 5), new NeedleInfo(7, 2) }, found);
		}

		[Fact]
		public void TokensAlternateMatchesAndGapsAndRejoinToTheText()
		{
			var tokens = RegexHelpers.GetTokens(new Regex(@"\s+"), "ab  c d").ToList();
			Assert.Equal(new[] { "ab", "  ", "c", " ", "d" }, tokens.Select(t => t.Text));
			Assert.Equal(new[] { false, true, false, true, false }, tokens.Select(t => t.IsMatch));
			// Start 4 is "ab" plus the two spaces before "c".
			Assert.Equal(4, tokens[2].Start);
		}

		[Fact]
		public void SpacesCompactToTheReplacementAndCountAtBothEnds()
		{
			// The run of space, tab and space becomes one NBSP, and the NBSP already in the text
			// is also treated as a space.
			Assert.Equal("a\u00A0b\u00A0c", StringHelpers.CompactSpaces("a \t b\u00A0c", StringHelpers.NBSP));
			" \tab  ".CountInitialAndTrailingSpaces(out int initial, out int trailing);
			Assert.Equal(2, initial);
			Assert.Equal(2, trailing);
		}

		[Fact]
		public void ContextualRegexMatchNeedsAMatchCoveringTheWholeMatchText()
		{
			var checkers = new[] { new Regex(@"\d+ kg") };
			// The match "kg" passes only when a checker match spans it with its context, as in "12
			// kg"; "weighs kg" has no digits.
			Assert.True(StringHelpers.IsContextualRegexMatch("kg", "weighs 12 ", " net", checkers));
			Assert.False(StringHelpers.IsContextualRegexMatch("kg", "weighs ", " net", checkers));
		}
	}
}
