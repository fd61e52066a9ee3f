/*
 * Runs the symbolizer finders over plain strings and checks the match text, position, context and
 * rule type of each hit. SymbolizerSymbolFinder is switched on rule by rule through its
 * properties, while the regex and phrase finders are set up from a profile with active rules plus
 * the document languages. Hit details come from ContextInfo, cast to HitInfo for symbol finder
 * hits.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeNia.Globalization;
using Xunit;

namespace MinoVel.Tests
{
	/// <summary>
	/// The symbolizer's rule patterns over plain text, grouped by rule family.
	/// </summary>
	public class SymbolizerRuleTests
	{
		private static List<SymbolizerRuleTextMatch> Symbols(SymbolizerSymbolFinder finder, string text) => finder.Search(text);

		/// <summary>
		/// The cast throws if a match carries another ContextInfo type, so it is used only on
		/// symbol finder hits.
		/// </summary>
		private static SymbolizerSymbolFinder.HitInfo Info(SymbolizerRuleTextMatch match) => (SymbolizerSymbolFinder.HitInfo)match.ContextInfo;

		private static SymbolizerProfile Profile(SymbolizerRuleType rule, object parameters)
		{
			var profile = new SymbolizerProfile();
			profile.SetRuleSettings(rule, new SymbolizerRuleSettings { IsActive = true, Parameters = parameters });
			return profile;
		}

		[Fact]
		public void SymbolRulesFindWrongDegreeSignsMultiplicationLettersAndTheRussianNumberSign()
		{
			var finder = new SymbolizerSymbolFinder { DegreeSign = true };
			// Flags "ºC", "°F" after an ordinary space and "oC"; "30°C" and the one after a
			// no-break space give no hits.
			var degrees = Symbols(finder, "It was 25 ºC, 30°C, 31\u00A0°C, 20 °F and 10oC.");
			Assert.Equal(new[] { "ºC", "°F", "oC" }, degrees.Select(m => m.MatchText).ToArray());
			Assert.Equal("5 ºC", degrees[0].ContextText);
			// The letter o gets 75 instead of 100, and SpaceCount records the single space before
			// "°F".
			Assert.Equal(new byte[] { 100, 100, 75 }, degrees.Select(m => Info(m).Certainty).ToArray());
			Assert.Equal(1, Info(degrees[1]).SpaceCount);

			finder = new SymbolizerSymbolFinder { MultiplicationSign = true };
			// Only the x and X forms are hits; "6×6" already uses the sign, and the capital X gets
			// 75.
			var signs = Symbols(finder, "10x10, 0x1F, 2 x 3, 4X5, 6×6");
			Assert.Equal(new[] { "x", "x", "X" }, signs.Select(m => m.MatchText).ToArray());
			Assert.Equal(new byte[] { 100, 100, 75 }, signs.Select(m => Info(m).Certainty).ToArray());
			Assert.Equal("0x1", signs[0].ContextText);

			finder = new SymbolizerSymbolFinder { RusNumberSign = true };
			// Only "# " before a number is a hit; "№6" and "C#7" give none.
			var numbers = Symbols(finder, "# 5, №6, C#7");
			Assert.Equal(SymbolizerRuleType.RusSymbolNumber, Assert.Single(numbers).RuleType);
			Assert.Equal("# ", numbers[0].ContextText);
		}

		[Fact]
		public void SpacingRulesFindMissingSpacesAfterPunctuationAndAroundBracketsButNotInMarkersOrLinks()
		{
			var finder = new SymbolizerSymbolFinder { SpacesAfterEndPunct = true };
			var punct = Symbols(finder, "The end.Next one,two e.g.this www.site.com 3.5kg");
			// Hits are at 7 ("end."), 16 (the comma), and 22 and 24 (both dots of "e.g."), the
			// last two flagged; the web address and "3.5" give none.
			Assert.Equal(new[] { 7, 16, 22, 24 }, punct.Select(m => m.MatchStart).ToArray());
			Assert.Equal(new[] { false, false, true, true }, punct.Select(m => Info(m).Flag).ToArray());

			finder = new SymbolizerSymbolFinder { SpacesBeforeBracket = true, SpacesAfterBracket = true };
			var brackets = Symbols(finder, "word(note) item(s) text[1] (re)write end)next");
			Assert.Equal(new[] { SymbolizerRuleType.GlobalInsertSpacesBeforeBracket, SymbolizerRuleType.GlobalInsertSpacesAfterBracket },
				brackets.Select(m => m.RuleType).ToArray());
			// "word(" gives a before-bracket hit at 4 and "end)next" an after-bracket hit at 40;
			// "item(s)", "text[1]" and "(re)write" give none.
			Assert.Equal(new[] { 4, 40 }, brackets.Select(m => m.MatchStart).ToArray());
		}

		[Fact]
		public void SlashRuleReportsSpacingThatDiffersFromTheProfilesSetting()
		{
			var finder = new SymbolizerSymbolFinder { Slash = true, SlashSpacing = SymbolizerSlashSpacing.SpacesBothSides };
			// With both-sides spacing, only "and/or" at 3 lacks spaces, with nothing before the
			// slash; the slashes in the URL are skipped.
			var slashes = Symbols(finder, "and/or, 1 / 2, see http://x.org/a");
			var slash = Assert.Single(slashes);
			Assert.Equal(3, slash.MatchStart);
			Assert.Equal(string.Empty, Info(slash).CharsBefore);

			finder.SlashSpacing = SymbolizerSlashSpacing.NoSpaces;
			slash = Assert.Single(Symbols(finder, "and/or, 1 / 2"));
			// Under no-spaces, the spaced slash in "1 / 2" is the hit, with " / " as its context.
			Assert.Equal("1 / 2".Substring(1, 3), slash.ContextText);
			Assert.True(Info(slash).Flag);

			finder.SlashSpacing = SymbolizerSlashSpacing.NoSpacesZeroWidthSpaceAfter;
			// A slash already followed by a zero-width space passes, so only "and/or" at 3 is
			// reported.
			Assert.Equal(new[] { 3 }, Symbols(finder, "and/or, a/\u200Bb").Select(m => m.MatchStart).ToArray());
		}

		[Fact]
		public void FrenchRulesAskForNonBreakingSpacesAroundHighPunctuationAndGuillemets()
		{
			var finder = new SymbolizerSymbolFinder { FrePunct = true };
			var hits = Symbols(finder, "Quoi ? Oui! Il dit : « mot » à 10:30 ; ok\u00A0?");
			// The colon in "10:30" and the "?" already after a no-break space give no hits.
			Assert.Equal(new[] { "?", "!", ":", "«", "»", ";" }, hits.OrderBy(m => m.MatchStart).Select(m => m.MatchText).ToArray());
			Assert.All(hits, m => Assert.Equal(SymbolizerRuleType.FreNbspPunctAndGuillemets, m.RuleType));
			Assert.Equal("i ?", hits[0].ContextText);
			Assert.Equal("« m", hits.Single(m => m.MatchText == "«").ContextText);

			// With the colon-only switch, the same kind of text yields just the colon, under a
			// separate rule type.
			finder.FreColonOnly = true;
			var colon = Assert.Single(Symbols(finder, "Quoi ? Il dit : oui"));
			Assert.Equal(SymbolizerRuleType.FreNbspColon, colon.RuleType);
			Assert.True(Info(colon).Flag);
		}

		[Fact]
		public void RegexLanguageRulesGlueInitialsAndThousandsAndFindFullWidthCharacters()
		{
			var finder = new SymbolizerRegexFinder();
			finder.ConfigureFromProfile(Profile(SymbolizerRuleType.RusNbspGlueInitials, null), new List<string> { "ru" });
			// Initials are matched only when joined by ordinary spaces; the no-break version gives
			// no hit.
			Assert.Equal(new[] { "А. С. Пушкин" }, finder.Search("Поэт А. С. Пушкин и А.\u00A0С.\u00A0Пушкин").Select(m => m.MatchText).ToArray());

			finder = new SymbolizerRegexFinder();
			finder.ConfigureFromProfile(Profile(SymbolizerRuleType.GlobalNbspAsThousandSeparator, "FR,RU"), new List<string> { "fr" });
			var separators = finder.Search("1 000 000 et 12 345, 2020 12").ToList();
			// The spaces at 1, 5 and 15 split three-digit groups; the one in "2020 12" follows
			// four digits and is left alone.
			Assert.Equal(new[] { 1, 5, 15 }, separators.Select(m => m.MatchStart).ToArray());
			Assert.Equal("2 3", separators[2].ContextText);

			finder = new SymbolizerRegexFinder();
			finder.ConfigureFromProfile(Profile(SymbolizerRuleType.JpFwToHf, "digits"), new List<string> { "ja" });
			// The "digits" parameter limits hits to the full-width digits, while the conversion
			// helper turns the letters half-width too.
			Assert.Equal(new[] { "１２" }, finder.Search("ＡＢ１２").Select(m => m.MatchText).ToArray());
			Assert.Equal("AB12", "ＡＢ１２".ConvertFullWidthToHalfWidth());
		}

		[Fact]
		public void PhraseRulesFindNbspPlacesBeforeUnitsAfterPrepositionsAndInsidePhrases()
		{
			var profile = Profile(SymbolizerRuleType.GlobalNbspsBeforeUom, new List<SymbolizerRulePhrase> { new SymbolizerRulePhrase("kg", "", false) });
			profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsAfterPreposition, new SymbolizerRuleSettings { IsActive = true, Parameters = new List<SymbolizerRulePhrase> { new SymbolizerRulePhrase("in", "", false) } });
			profile.SetRuleSettings(SymbolizerRuleType.GlobalNbspsInsidePhrase, new SymbolizerRuleSettings { IsActive = true, Parameters = new List<SymbolizerRulePhrase> { new SymbolizerRulePhrase("Windows XP", "", true) } });
			var finder = new SymbolizerPhraseFinder("");
			finder.ConfigureFromProfile(profile, null);
			finder.CommitPhrases();
			var hits = finder.Search("It weighs 5 kg in Windows XP, 7kg.").OrderBy(m => m.MatchStart).ToList();
			Assert.Equal(new[] { SymbolizerRuleType.GlobalNbspsBeforeUom, SymbolizerRuleType.GlobalNbspsAfterPreposition, SymbolizerRuleType.GlobalNbspsInsidePhrase, SymbolizerRuleType.GlobalNbspsBeforeUom },
				hits.Select(m => m.RuleType).ToArray());
			Assert.Equal(new[] { "5 kg", "in W", "Windows XP", "7kg" }, hits.Select(m => m.ContextText).ToArray());
			// ContextInfo holds 1 for the hits with one space and 0 for "7kg", and the
			// inside-phrase hit carries null.
			Assert.Equal(new object[] { 1, 1, null, 0 }, hits.Select(m => m.ContextInfo).ToArray());
		}
	}
}
