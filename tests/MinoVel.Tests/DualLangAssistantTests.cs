using System.Threading;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	public class DualLangAssistantTests
	{
		private static Application NewApp(string text)
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = text;
			doc.Content.Select();
			return app;
		}

		[Fact]
		public void TableToolPutsEachParagraphBesideItsCopy()
		{
			Application app = NewApp("One.\rTwo.\rThree.");
			var options = new DualLangAssistantTableOptions();
			new DualLangAssistantProcessor(null).SelectionToDualLanguageTable(app, options, CancellationToken.None);

			Table table = app.ActiveDocument.Tables[1];
			Assert.Equal(3, table.Rows.Count);
			Assert.Equal("Two.\r\a", table.Rows[2].Cells[1].Range.Text);
			Assert.Equal("Two.\r\a", table.Rows[2].Cells[2].Range.Text);
		}
	}
}
