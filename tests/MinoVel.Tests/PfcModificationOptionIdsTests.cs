/*
 * Checks that the option ids used for matches and checker actions are the same numbers as the Type
 * of the library's standard options.
 */
using Xunit;

namespace MinoVel.Tests
{
	public class PfcModificationOptionIdsTests
	{
		[Fact]
		public void MatchOptionIdsAreTheLibrarysStandardOptionTypes()
		{
			var lib = PfcModificationOptionLibrary.Instance;
			// The match option constants must equal the library types. Code that compares an
			// option's Type with a constant depends on this.
			Assert.Equal(lib.StandardOptionIgnore.Type, PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE);
			Assert.Equal(lib.StandardOptionRemove.Type, PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE);
			Assert.Equal(lib.StandardOptionHighlightInColor.Type, PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR);
			Assert.Equal(lib.StandardOptionReplaceWithSpace.Type, PfcMatchModificationOption.STANDARD_OPT_ID_REPLACE_WITH_SPACE);
			// The do-not-change code shares its value with the ignore option.
			Assert.Equal(lib.StandardOptionIgnore.Type, PfcModificationOptionLibrary.ModificationOptionCodeDoNotChange);

			// Checker actions use the same ids, so an action value can stand for the option type
			// with no mapping. One assertion per standard option covers ignore, highlight and each
			// normalize combination.
			Assert.Equal(lib.StandardOptionIgnore.Type, PfcCheckerMatchAction.Ignore);
			Assert.Equal(lib.StandardOptionHighlightInColor.Type, PfcCheckerMatchAction.Highlight);
			Assert.Equal(lib.StandardOptionNormalizeSize.Type, PfcCheckerMatchAction.NormalizeSize);
			Assert.Equal(lib.StandardOptionNormalizeColor.Type, PfcCheckerMatchAction.NormalizeColor);
			Assert.Equal(lib.StandardOptionNormalizeFont.Type, PfcCheckerMatchAction.NormalizeFont);
			Assert.Equal(lib.StandardOptionNormalizeSizeAndColor.Type, PfcCheckerMatchAction.NormalizeSizeAndColor);
			Assert.Equal(lib.StandardOptionNormalizeSizeAndFont.Type, PfcCheckerMatchAction.NormalizeSizeAndFont);
			Assert.Equal(lib.StandardOptionNormalizeFontAndColor.Type, PfcCheckerMatchAction.NormalizeFontAndColor);
			Assert.Equal(lib.StandardOptionNormalizeSizeFontAndColor.Type, PfcCheckerMatchAction.NormalizeSizeFontAndColor);
		}
	}
}
