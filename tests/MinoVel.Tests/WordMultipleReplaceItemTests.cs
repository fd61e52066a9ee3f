/*
 * Tests for multiple-replace list items: writing an item to one text line and reading it back,
 * which search options each item type applies, comparing searches apart from replacements, and how
 * custom replace settings choose the formatting and highlight for replaced text.
 */
using JaldeNia.Common;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	public class WordMultipleReplaceItemTests
	{
		[Fact]
		public void ListLineKeepsEveryPartOfTheItem()
		{
			// The font name holds a comma and the replacement an NBSP, so the line format must
			// keep both intact.
			var item = new WordMultipleReplaceTextItem
			{
				FindText = @"(\d+) ?kg", ReplacementText = "$1\u00A0kg", Description = "units",
				Type = SearchableTextItemType.RegularExpression, CaseSensitive = true, RegexCapturingGroupIndex = 1,
				Disabled = true, HighlightColor = WdColorIndex.wdYellow,
				ReplacementFormatting = new WordFindReplaceFontFormatting { Bold = MixedBoolean.True, Italic = MixedBoolean.False, Size = 10.5f, Name = "Times, Roman" }
			};
			var io = new WordMultipleReplaceTextItemReaderWriter();
			string line = io.WriteLine(item);
			var back = io.ReadLine(line);

			// CompareTo returning 0 means every compared part survived the round trip.
			Assert.Equal(0, back.CompareTo(item));
			// Writing the read item again gives the same line.
			Assert.Equal(line, io.WriteLine(back));
			Assert.Equal("Times, Roman", back.ReplacementFormatting.Name);
			Assert.Equal(MixedBoolean.False, back.ReplacementFormatting.Italic);
			Assert.Equal(10.5f, back.ReplacementFormatting.Size);
			// No find formatting was set, so none is made up on reading.
			Assert.False(back.HasFindFormatting);

			// A line of find text alone gives a plain-text item with an empty replacement and no
			// highlight.
			var plain = io.ReadLine("colour");
			Assert.Equal(SearchableTextItemType.Text, plain.Type);
			Assert.Equal("", plain.ReplacementText);
			Assert.Equal(WdColorIndex.wdNoHighlight, plain.HighlightColor);
			// A line of only spaces yields no item.
			Assert.Null(io.ReadLine("  "));
		}

		[Fact]
		public void SearchOptionsApplyOnlyWhereTheItemTypeKnowsThem()
		{
			// For a text item, Word wildcards switch off case and whole-word matching even when
			// they are set.
			var wildcards = new WordMultipleReplaceTextItem { FindText = "a*b", CaseSensitive = true, FindWholeWords = true, UseWordWildcards = true };
			Assert.True(wildcards.UseWordWildcardsSearchEnabled);
			Assert.False(wildcards.CaseSensitiveSearchEnabled);
			Assert.False(wildcards.FindWholeWordsSearchEnabled);

			// For a regular expression only the case option applies; whole words and wildcards are
			// ignored.
			var regex = new WordMultipleReplaceTextItem { FindText = "a*b", CaseSensitive = true, FindWholeWords = true, UseWordWildcards = true, Type = SearchableTextItemType.RegularExpression };
			Assert.True(regex.CaseSensitiveSearchEnabled);
			Assert.False(regex.FindWholeWordsSearchEnabled);
			Assert.False(regex.UseWordWildcardsSearchEnabled);

			// Same search, other replacement: the finders keep only one of them.
			var other = regex.Clone();
			other.ReplacementText = "x";
			// SearchSortIsEqualTo ignores the replacement, while the signature includes it.
			Assert.True(regex.SearchSortIsEqualTo(other));
			Assert.NotEqual(regex.GetSignature(), other.GetSignature());
			Assert.False(regex.SearchSortIsEqualTo(wildcards));
		}

		[Fact]
		public void CustomSettingsChooseTheFormattingAndHighlightOfReplacedText()
		{
			var own = new WordFindReplaceFontFormatting { Bold = MixedBoolean.True };
			var custom = new WordFindReplaceFontFormatting { Italic = MixedBoolean.True };
			var item = new WordMultipleReplaceTextItem { ReplacementFormatting = own, HighlightColor = WdColorIndex.wdGreen };
			WordFindReplaceFontFormatting formatting;
			WdColorIndex? highlight;

			var settings = new WordMultipleReplaceCustomReplaceSettings();
			// Default settings take the item's own formatting object and highlight.
			WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(settings, item, out formatting, out highlight);
			Assert.Same(own, formatting);
			Assert.Equal(WdColorIndex.wdGreen, highlight);

			settings.ReplacementFormattingOption = MultipleReplaceFormattingOptions.Custom;
			settings.CustomReplacementFormatting = custom;
			settings.HighlightingOption = MultipleReplaceFormattingOptions.NoChange;
			// Custom formatting returns the settings' own object; NoChange for highlighting gives
			// null, meaning leave the highlight alone.
			WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(settings, item, out formatting, out highlight);
			Assert.Same(custom, formatting);
			Assert.Null(highlight);

			settings.ReplacementFormattingOption = MultipleReplaceFormattingOptions.NoChange;
			settings.HighlightingOption = MultipleReplaceFormattingOptions.Custom;
			// NoChange for formatting gives null; Custom highlighting with no colour chosen here
			// gives wdNoHighlight.
			WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(settings, item, out formatting, out highlight);
			Assert.Null(formatting);
			Assert.Equal(WdColorIndex.wdNoHighlight, highlight);
		}
	}
}
