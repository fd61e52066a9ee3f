using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// The document stand-in at work for the library: a word found through Find is replaced by
	// WordRangeReplacer, which keeps the formatting of the letters the two words share.
	public class WordStandInJobTests
	{
		[Fact]
		public void FoundWordIsReplacedKeepingItsFormatting()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "The colour of the sky. Colour!";

			Range found = doc.Content;
			Assert.True(found.Find.Execute(FindText: "colour", MatchCase: true));
			Assert.Equal(4, found.Start);
			found.Font.Italic = -1;

			Assert.True(found.ReplaceRangeWithFormatting("color"));
			Assert.Equal("The color of the sky. Colour!\r", doc.Content.Text);

			Range again = doc.Content;
			Assert.True(again.Find.Execute(FindText: "color", MatchWholeWord: true));
			Assert.Equal(-1, again.Font.Italic);
			Assert.Equal(9999999, doc.Content.Paragraphs[1].Range.Font.Italic); // mixed: only the word is italic
		}
	}
}
