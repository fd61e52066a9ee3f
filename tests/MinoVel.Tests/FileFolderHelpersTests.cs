/*
 * Checks that a semicolon-separated list of wildcard patterns becomes regex matchers for file
 * names, matched without regard to case, and that blank input gives null.
 */
using System.Linq;
using JaldeNia.IO;
using Xunit;

namespace MinoVel.Tests
{
	public class FileFolderHelpersTests
	{
		[Fact]
		public void ExtensionFilterMatchesNamesByWildcardsIgnoringCase()
		{
			// The four entries give two matchers, yet both spellings of docx and the rep?.txt
			// pattern still match, as the assertions below show.
			var matchers = FileFolderHelpers.GetDocumentExtensionRegexMatchers("*.docx; *.DOCX ;rep?.txt;noext");
			Assert.Equal(2, matchers.Count);
			bool Matches(string name) => matchers.Any(m => m.IsMatch(name));
			Assert.True(Matches("Report.DocX"));
			Assert.False(Matches("Report.doc"));
			Assert.True(Matches("rep1.txt"));
			// The match is anchored at the start, so a name with an extra leading character is
			// refused.
			Assert.False(Matches("xrep1.txt"));
			Assert.Null(FileFolderHelpers.GetDocumentExtensionRegexMatchers("  "));
		}
	}
}
