/*
 * Runs the revision counter and the formatting-to-revision converter over documents built through
 * a WordStandIn application. In both cases a WordDocumentProcessor walks the document and hands
 * its ranges to the processor. The counter's results then feed a grid and a semicolon CSV file,
 * and the converter's results are checked as the document's revisions.
 */
using System.IO;
using System.Linq;
using CsvFile;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using TenTec.Windows.iGridLib;
using Xunit;

namespace MinoVel.Tests
{
	/// <summary>
	/// The revision assistant's jobs on documents in the Word stand-in, as its pane's control runs
	/// them: counting tracked changes into the grid and a CSV file, and turning formatting into
	/// tracked changes.
	/// </summary>
	public class RevisionAssistantDocumentTests
	{
		/// <summary>
		/// The All filter makes text outside the main body get processed too.
		/// </summary>
		private static void ProcessDocument(Document doc, IWordRangeProcessor processor)
		{
			new WordDocumentProcessor { RangeProcessor = processor, StoryFilter = WordDocumentStoryTypeFilter.All }.ProcessDocument(doc);
		}

		[Fact]
		public void TrackedChangesOfTwoAuthorsAreCountedIntoTheGridAndCsv()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "The old house stood by the river.";
			doc.TrackRevisions = true;
			app.UserName = "Ann";
			// Inserting "very " at 4 gives "The very old house…", which moves the period to 37,
			// where " and the sea" goes in before it.
			doc.Range(4, 4).InsertAfter("very ");
			doc.Range(37, 37).InsertAfter(" and the sea");
			app.UserName = "Bob";
			// With tracking on, Bob's deletion of "old " at 9–13 stays in the text as a tracked
			// deletion, which is why the expected text still reads "old".
			doc.Range(9, 13).Delete();

			var counter = new WordRevisionCounter { AppObject = app };
			ProcessDocument(doc, counter);
			counter.AnalyzeDocumentInsertions(null);
			counter.AnalyzeDocumentDeletions(null);
			counter.AnalyzeDocumentMoves(null);
			counter.FinalizeAnalysis();
			var output = new WordRevCountOutputManager();
			var grid = new iGrid();
			output.ManageGrid(grid);
			output.SetAnalysisResults(new WordRevisionAnalysisResults
			{
				ExtractedStatsItems = counter.ExtractedStatsItems,
				DistinctInsertions = counter.DistinctInsertions,
				DistinctDeletions = counter.DistinctDeletions,
				DistinctMoves = counter.DistinctMoves
			});
			string path = Path.GetTempFileName();
			Assert.True(output.ExportToCsv(path, CsvSeparator.Semicolon));
			Assert.Equal("The very old house stood by the river and the sea.\r", doc.Content.Text);
			Assert.Equal(2, counter.DistinctInsertions);
			Assert.Equal(1, counter.DistinctDeletions);
			Assert.Equal(24, grid.Rows.Count);
			string csv = File.ReadAllText(path).Replace("\r\n", "\n");
			// " and the sea" counts as 3 words, 9 characters and 11 with spaces, and "very " as 4
			// and 5; the percentages are of 16, so 11/16 = 68.75 rounds to 69% and 5/16 = 31.25 to
			// 31%.
			Assert.Contains("Insertions;;;;;\nDistinct insertions;2;;;;\nParagraphs;0;0;0;0;0%\nSentences;0;0;0;0;0%\nMultiple words;1;3;9;11;69%\nSingle words;1;1;4;5;31%", csv);
			Assert.Contains("Deletions;;;;;\nDistinct deletions;1;;;;", csv);
			// The only deletion, "old ", is one word of 3 characters, 4 with spaces, so it takes
			// 100% of its block.
			Assert.Contains("Single words;1;1;3;4;100%", csv);
			File.Delete(path);
		}

		[Fact]
		public void StruckThroughAndColouredTextBecomeTrackedChanges()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Keep this old word and add new words here.";
			// Positions 10–18 cover "old word"; -1 is Word's true value for StrikeThrough.
			doc.Range(10, 18).Font.StrikeThrough = -1;
			// 27–36 covers "new words", which gets both underline and colour because the insertion
			// setting below names colour 255.
			Range added = doc.Range(27, 36);
			added.Font.Underline = WdUnderline.wdUnderlineSingle;
			added.Font.Color = (WdColor)255; // red

			var converter = new WordRevisionFromFormattingConverter(app, doc);
			converter.AddFormattingSettings(WordRevisionFormattingType.CrossedOutSingle, WordRevisionFromFormattingConvertionType.Deletion);
			converter.AddFormattingSettings(WordRevisionFormattingType.UnderlineSingle, WordRevisionFromFormattingConvertionType.Insertion, 255);
			string message;
			Assert.True(converter.IsValidConfiguration(out message));
			ProcessDocument(doc, converter);

			var revisions = doc.Revisions.Cast<Revision>().ToList();
			// The revisions come back in document order, the deletion first.
			Assert.Equal(new[] { WdRevisionType.wdRevisionDelete, WdRevisionType.wdRevisionInsert }, revisions.Select(r => r.Type).ToArray());
			Assert.Equal(new[] { "old word", "new words" }, revisions.Select(r => r.Range.Text).ToArray());
			// the formatting that marked them is taken off
			Assert.Equal(0, revisions[0].Range.Font.StrikeThrough);
			Assert.Equal(WdUnderline.wdUnderlineNone, revisions[1].Range.Font.Underline);
			Assert.Equal(WdColor.wdColorAutomatic, revisions[1].Range.Font.Color);
		}

		[Fact]
		public void ConversionNeedsSettingsAndOneRevisionTypePerFormatting()
		{
			Application app = WordStandIn.CreateApplication();
			var converter = new WordRevisionFromFormattingConverter(app, app.Documents.Add());
			string message;
			Assert.False(converter.IsValidConfiguration(out message));

			// Two UnderlineSingle settings that both map to Insertion are accepted, with and
			// without a colour; one more that maps the same formatting to Deletion makes the
			// configuration invalid, and the message names the formatting type.
			converter.AddFormattingSettings(WordRevisionFormattingType.UnderlineSingle, WordRevisionFromFormattingConvertionType.Insertion, 255);
			converter.AddFormattingSettings(WordRevisionFormattingType.UnderlineSingle, WordRevisionFromFormattingConvertionType.Insertion);
			Assert.True(converter.IsValidConfiguration(out message));
			converter.AddFormattingSettings(WordRevisionFormattingType.UnderlineSingle, WordRevisionFromFormattingConvertionType.Deletion, 0);
			Assert.False(converter.IsValidConfiguration(out message));
			Assert.Contains("UnderlineSingle", message);
		}
	}
}
