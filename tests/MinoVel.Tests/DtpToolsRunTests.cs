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
			string persisted = rw.WriteElement(command).ToString();

			doc.Content.Paragraphs[1].Range.Select();
			new DtpToolsSelectionCommandRunner().RunCommand(rw.ReadElement(XElement.Parse(persisted)), app.Selection, app);

			Range heading = doc.Content.Paragraphs[1].Range, body = doc.Content.Paragraphs[2].Range;
			Assert.Equal(new object[] { 16f, -1, 28.35f, 6f }, new object[] { heading.Font.Size, heading.Font.Bold,
				(float)System.Math.Round(heading.ParagraphFormat.LeftIndent, 2), heading.ParagraphFormat.SpaceAfter });
			TabStop tab = heading.ParagraphFormat.TabStops[1];
			Assert.Equal(new object[] { 56.69f, WdTabAlignment.wdAlignTabRight, WdTabLeader.wdTabLeaderDots },
				new object[] { (float)System.Math.Round(tab.Position, 2), tab.Alignment, tab.Leader });
			Assert.Equal(new object[] { 11f, 0, 0f, 0 }, new object[] { body.Font.Size, body.Font.Bold, body.ParagraphFormat.LeftIndent, body.ParagraphFormat.TabStops.Count });
			Assert.Equal(11f, DtpToolsHelpers.GetDefaultFontSizeFromWord(app));
		}
	}
}
