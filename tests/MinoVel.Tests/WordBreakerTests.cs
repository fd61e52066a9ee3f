/*
 * Tests for the word breaker: which characters join into words or split them, how options let
 * hyphens, colons and thousand-separating spaces join words, and the boundary kinds recorded
 * before and after each character.
 */
using System.Linq;
using JaldeNia.Globalization.WordBreaker;
using Xunit;

namespace MinoVel.Tests
{
	public class WordBreakerTests
	{
		/// <summary>
		/// Runs a new breaker over the text and returns only the word texts.
		/// </summary>
		private static string[] Words(WordBreakOptions options, string text) =>
			new WordBreaker(options).Process(text).Select(w => w.Text).ToArray();

		[Fact]
		public void LettersDigitsAndMidLetterPunctuationFormWordsWhileSpacesAndPunctuationSplitThem()
		{
			// The apostrophe, the decimal point and the inner period of "e.g" join their
			// neighbours, as the underscore does; the final period, the comma, the brackets and
			// "!" split words and are dropped.
			Assert.Equal(new[] { "It's", "3.5", "km", "e.g", "x_1" }, Words(WordBreakOptions.None, "It's 3.5 km, e.g. (x_1)!"));
		}

		[Fact]
		public void InterwordOptionsJoinHyphenAndColonWordsAndMarkInterwordBoundaries()
		{
			Assert.Equal(new[] { "well", "known", "EU", "s" }, Words(WordBreakOptions.None, "well-known EU:s"));
			var result = new WordBreaker(WordBreakOptions.HyphenMinusIsIWB | WordBreakOptions.ColonIsIWB).Process("well-known EU:s");
			Assert.Equal(new[] { "well-known", "EU:s" }, result.Select(w => w.Text).ToArray());
			// Index 4 is the hyphen in "well-known": the boundary before it ends "well" as an
			// interword final and the one after starts "known" as an interword initial.
			Assert.Equal(WordBoundary.InterwordFinal, result.CharacterWordBoundaries[4].WordBoundaryBefore);
			Assert.Equal(WordBoundary.InterwordInitial, result.CharacterWordBoundaries[4].WordBoundaryAfter);
			// Indexes 0 and 9 fall in the same joined word, so both lookups return the same
			// object.
			Assert.Same(result.GetWordAtIndex(0), result.GetWordAtIndex(9));
		}

		[Fact]
		public void MainBoundariesTellWordStartsFromWordEnds()
		{
			var result = new WordBreaker(WordBreakOptions.None).Process("ab, c");
			// In "ab, c" the 'a' opens a word, the 'b' closes it, the comma ends as other, and 'c'
			// opens the next word; the space at 3 belongs to no word.
			Assert.Equal(WordBoundary.MainInitial, result.CharacterWordBoundaries[0].WordBoundaryBefore);
			Assert.Equal(WordBoundary.None, result.CharacterWordBoundaries[0].WordBoundaryAfter);
			Assert.Equal(WordBoundary.MainFinal, result.CharacterWordBoundaries[1].WordBoundaryAfter);
			Assert.Equal(WordBoundary.MainOther, result.CharacterWordBoundaries[2].WordBoundaryAfter);
			Assert.Equal(WordBoundary.MainInitial, result.CharacterWordBoundaries[4].WordBoundaryBefore);
			Assert.Null(result.GetWordAtIndex(3));
		}

		[Fact]
		public void SpaceJoinsThousandsOnlyWithTheOption()
		{
			Assert.Equal(2, new WordBreaker(WordBreakOptions.None).Process("10 000").WordCount);
			// "10 000" joins, but "12 34" stays as two words: only a group of three digits after
			// the space joins.
			Assert.Equal(new[] { "10 000", "12", "34" }, Words(WordBreakOptions.SpaceIsThousandSeparator, "10 000 12 34"));
		}
	}
}
