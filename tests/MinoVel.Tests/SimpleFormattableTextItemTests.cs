/*
 * Tests the line format of searchable text items, how wildcard search overrides other options, and
 * how the options header of a list file in the list folder is read.
 */
using System;
using System.IO;
using System.Linq;
using JaldeNia.IO;
using Xunit;

namespace MinoVel.Tests
{
	public class SimpleFormattableTextItemTests
	{
		[Fact]
		public void ListLineKeepsEveryFieldAndOldOptionsFallBackToDefaults()
		{
			var rw = new SimpleFormattableTextItemReaderWriter();
			var item = new SimpleFormattableTextItem { FindText = @"(\d+) kg", Description = "weights", Type = SearchableTextItemType.RegularExpression,
				CaseSensitive = true, RegexCapturingGroupIndex = 1, Disabled = true };
			string line = rw.WriteLine(item);
			// A written line reads back to an item that compares equal to the one written.
			Assert.Equal(0, rw.ReadLine(line).CompareTo(item));
			// Fields are tab-separated, with "key=value" options after them; the unknown colour
			// key is ignored and the non-numeric group falls back to 0.
			var old = rw.ReadLine("plain\tdesc\tcase=1;colour=red;group=x");
			Assert.Equal(SearchableTextItemType.Text, old.Type);
			Assert.True(old.CaseSensitive);
			Assert.Equal(0, old.RegexCapturingGroupIndex);
			Assert.Null(rw.ReadLine("  "));
		}

		[Fact]
		public void WildcardsSwitchOffWholeWordsAndCaseForSearching()
		{
			var a = new SimpleFormattableTextItem { FindText = "a?c", UseWordWildcards = true, FindWholeWords = true, CaseSensitive = true };
			var b = new SimpleFormattableTextItem { FindText = "a?c", UseWordWildcards = true, Description = "other" };
			// Wildcards turn off whole-word and case-sensitive searching even when both are set.
			Assert.False(a.FindWholeWordsSearchEnabled || a.CaseSensitiveSearchEnabled);
			// Search equality ignores the description and the switched-off options, while
			// CompareTo still sees the difference.
			Assert.True(a.SearchSortIsEqualTo(b));
			Assert.NotEqual(0, a.CompareTo(b));
			b.UseWordWildcards = false;
			Assert.False(a.SearchSortIsEqualTo(b));
		}

		[Fact]
		public void ListOptionsWithAColonInTheDescriptionStillMakeTheListReadOnly()
		{
			string name = "units-" + Guid.NewGuid().ToString("N");
			string path = Path.Combine(SimpleFormattableTextItemHelpers.GetListFolderPath(), name + ".txt");
			// The description holds a colon of its own, which must not end the Options header
			// early.
			File.WriteAllLines(path, new[] { "[Options: readonly=yes; internal=yes; description=Units: metric]", "kg\tweights\t" });
			try
			{
				ToolItemList list = SimpleFormattableTextItemHelpers.GetConfigLists().Single(l => l.Name == name);
				Assert.Equal(new object[] { true, true, "Units: metric" }, new object[] { list.IsReadOnly, list.IsInternal, list.Description });
				Assert.False(SimpleFormattableTextItemHelpers.CanOverwriteStandardList(name));
				var section = SimpleFormattableTextItemHelpers.CreateManager().LoadSectionFromConfigurationFolder(SimpleFormattableTextItemHelpers.GetListFolderPath(), name);
				Assert.Equal(new object[] { true, "Units: metric", 1 }, new object[] { section.IsReadOnly, section.Description, section.Items.Count });
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
