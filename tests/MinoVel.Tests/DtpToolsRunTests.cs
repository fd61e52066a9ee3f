/*
 * Runs DTP selection commands with DtpToolsSelectionCommandRunner on a document from
 * WordStandIn.CreateApplication, then checks Word's formatting. The first two tests pass each
 * command through WriteElement, its string form and ReadElement before running it, so what runs is
 * the persisted form. The last test runs a command directly to see which of two exclusive font
 * effects is applied.
 */
using System.Xml.Linq;
using JaldeNia.UI;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// DTP selection commands run on the selection of a document made in the Word stand-in.
	public class DtpToolsRunTests
	{
		static DtpToolsSelectionCommandFormattingAction Action(WordFormattingType type, object settings)
		{
			return new DtpToolsSelectionCommandFormattingAction { FormattingType = type, Settings = settings, Active = true };
		}

		[Fact]
		public void CustomCommandReadFromItsPersistedFormFormatsOnlyTheSelectedParagraph()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Heading\rBody text\r";
			// Binds the measurement convertor to this application before any measurements are read
			// or written.
			WordMeasurementConvertor.Instance.SetApplicationObject(app);
			var rw = new DtpToolsSelectionCommandReaderWriter(app);
			var tabs = new WordTabEditingSettings();
			tabs.AddTab(new WordMeasurementValue(2, WordMeasurementUnit.Centimeters), WordTabAlignment.Right, WordTabLeader.Dots);
			var command = new DtpToolsSelectionCommandCustom("Heading", "", new HotKey());
			command.FormattingActions.Add(Action(WordFormattingType.FontSize, 16f));
			command.FormattingActions.Add(Action(WordFormattingType.FontStyle, WordFontStyle.Bold));
			command.FormattingActions.Add(Action(WordFormattingType.ParagraphLeftIndent, new WordMeasurementValue(1, WordMeasurementUnit.Centimeters)));
			command.FormattingActions.Add(Action(WordFormattingType.ParagraphSpacingAfter, new WordMeasurementValue(6, WordMeasurementUnit.Points)));
			command.FormattingActions.Add(Action(WordFormattingType.ParagraphTabs, tabs));
			// The command is serialised to text and parsed again below, so the runner gets the
			// reader's result, not the object built here.
			string persisted = rw.WriteElement(command).ToString();

			doc.Content.Paragraphs[1].Range.Select();
			new DtpToolsSelectionCommandRunner().RunCommand(rw.ReadElement(XElement.Parse(persisted)), app.Selection, app);

			Range heading = doc.Content.Paragraphs[1].Range, body = doc.Content.Paragraphs[2].Range;
			// Expected values in points: a 1 cm indent is 72 / 2.54 ≈ 28.35; bold reads -1, Word's
			// true.
			Assert.Equal(new object[] { 16f, -1, 28.35f, 6f }, new object[] { heading.Font.Size, heading.Font.Bold,
				(float)System.Math.Round(heading.ParagraphFormat.LeftIndent, 2), heading.ParagraphFormat.SpaceAfter });
			TabStop tab = heading.ParagraphFormat.TabStops[1];
			// The 2 cm tab lands at 2 × 72 / 2.54 ≈ 56.69 pt, with right alignment and a dot
			// leader.
			Assert.Equal(new object[] { 56.69f, WdTabAlignment.wdAlignTabRight, WdTabLeader.wdTabLeaderDots },
				new object[] { (float)System.Math.Round(tab.Position, 2), tab.Alignment, tab.Leader });
			// Only the selected paragraph changed: the body keeps size 11, no bold, no indent and
			// no tab stops.
			Assert.Equal(new object[] { 11f, 0, 0f, 0 }, new object[] { body.Font.Size, body.Font.Bold, body.ParagraphFormat.LeftIndent, body.ParagraphFormat.TabStops.Count });
			// 11 pt is also what the helper reports as Word's default size, matching the body
			// text.
			Assert.Equal(11f, DtpToolsHelpers.GetDefaultFontSizeFromWord(app));
		}

		[Fact]
		public void MultipleLineSpacingIsSavedReadAndRunWithTheWordValueKeptForIt()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "One\rTwo\r";
			WordMeasurementConvertor.Instance.SetApplicationObject(app);
			var rw = new DtpToolsSelectionCommandReaderWriter(app);
			var oneAndHalf = new DtpToolsSelectionCommandCustom("1.5 lines", "", new HotKey());
			// 1.5 lines of multiple spacing, with no Word value stored, should run as 1.5 × 12 =
			// 18 pt.
			oneAndHalf.FormattingActions.Add(Action(WordFormattingType.ParagraphLineSpacing,
				new WordParagraphLineSpacingValue(1.5f, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Multiple)));
			// as made from a paragraph that Word spaces at 14 pt: the lines shown and Word's own value
			float lines = app.PointsToLines(14);
			var fromWord = new DtpToolsSelectionCommandCustom("14 pt", "", new HotKey());
			fromWord.FormattingActions.Add(Action(WordFormattingType.ParagraphLineSpacing,
				new WordParagraphLineSpacingValue(lines, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Multiple)));
			// This command also stores the 14 pt Word value beside the lines figure; the paragraph
			// must end up at exactly 14 pt after the round trip.
			fromWord.RealValues.Add(new DtpToolsSelectionCommandRealValue { FormattingType = WordFormattingType.ParagraphLineSpacing, ConvertedValue = lines, WordValue = 14f });

			doc.Content.Paragraphs[1].Range.Select();
			// Each command runs on its own paragraph, after a write-and-read round trip.
			new DtpToolsSelectionCommandRunner().RunCommand(rw.ReadElement(XElement.Parse(rw.WriteElement(oneAndHalf).ToString())), app.Selection, app);
			doc.Content.Paragraphs[2].Range.Select();
			new DtpToolsSelectionCommandRunner().RunCommand(rw.ReadElement(XElement.Parse(rw.WriteElement(fromWord).ToString())), app.Selection, app);

			ParagraphFormat one = doc.Content.Paragraphs[1].Range.ParagraphFormat, two = doc.Content.Paragraphs[2].Range.ParagraphFormat;
			Assert.Equal(new object[] { WdLineSpacing.wdLineSpaceMultiple, 18f, WdLineSpacing.wdLineSpaceMultiple, 14f },
				new object[] { one.LineSpacingRule, one.LineSpacing, two.LineSpacingRule, two.LineSpacing });
		}

		[Fact]
		public void OfTwoExclusiveFontEffectsTheOneSwitchedOnIsApplied()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Text\r";
			var command = new DtpToolsSelectionCommandCustom("Effects", "", new HotKey());
			command.FormattingActions.Add(Action(WordFormattingType.FontSubscript, true));
			// Subscript and superscript exclude each other, as do the two strikethroughs; each
			// pair has one switched on and one off.
			command.FormattingActions.Add(Action(WordFormattingType.FontSuperscript, false));
			command.FormattingActions.Add(Action(WordFormattingType.FontStrikethrough, false));
			command.FormattingActions.Add(Action(WordFormattingType.FontDoubleStrikethrough, true));

			doc.Content.Paragraphs[1].Range.Select();
			new DtpToolsSelectionCommandRunner().RunCommand(command, app.Selection, app);

			Font font = doc.Content.Paragraphs[1].Range.Font;
			// -1 is Word's true: subscript and double strikethrough are on, superscript and single
			// strikethrough are off.
			Assert.Equal(new object[] { -1, 0, 0, -1 }, new object[] { font.Subscript, font.Superscript, font.StrikeThrough, font.DoubleStrikeThrough });
		}
	}
}
