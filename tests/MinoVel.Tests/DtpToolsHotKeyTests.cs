/*
 * Opens the DTP pane in a started AddinModule, adds a command bound to Ctrl+Alt+H to its list and
 * presses that key. The press reaches LicenseCheckerDlg for a DtpToolsWord tool, and since that
 * dialog is closed, the heading keeps its 11 pt size.
 */
using System.Linq;
using System.Windows.Forms;
using AddinExpress.MSO;
using AddinExpress.WD;
using JaldeNia.UI;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel.Tests
{
	// A command put into the open DTP pane's list runs from its hot key, up to the licence gate.
	public class DtpToolsHotKeyTests
	{
		[Fact]
		public void HotKeyOfACommandAddedToTheOpenPaneRunsItUpToTheLicenceGate()
		{
			Word.Application app = Word.WordStandIn.CreateApplication();
			Word.Document doc = app.Documents.Add();
			doc.Content.Text = "Heading\rBody text\r";
			var module = new AddinModule();
			module.Startup(app);
			try
			{
				module.GetComponents<ADXRibbonButton>().First(b => b.Caption == Properties.Resources.Tool_DtpTools_Title).PerformClick();
				var pane = (DtpToolsTaskPane)module.GetComponents<ADXWordTaskPanesCollectionItem>()
					.First(i => i.TaskPaneClassName == typeof(DtpToolsTaskPane).FullName).CurrentTaskPaneInstance;
				var command = new DtpToolsSelectionCommandCustom("Big", "", new HotKey("Ctrl+Alt+H"));
				command.FormattingActions.Add(new DtpToolsSelectionCommandFormattingAction { FormattingType = WordFormattingType.FontSize, Settings = 20f, Active = true });
				pane.SelectionToolsControl.AddCommands(new[] { command });
				doc.Content.Paragraphs[1].Range.Select();

				LicensedToolBase gatedTool = null;
				// Pressing the shortcut shows the licence dialog modally; the timer records which
				// tool it gates and closes it so the press can return.
				using (var timer = new Timer { Interval = 50 })
				{
					timer.Tick += (sender, e) =>
					{
						foreach (var dlg in Application.OpenForms.OfType<LicenseCheckerDlg>().ToList())
						{
							gatedTool = dlg.Tool;
							dlg.Close();
						}
					};
					timer.Start();
					Assert.True(module.PressShortcut("Ctrl+Alt+H"));
				}
				Assert.IsType<DtpToolsWord>(gatedTool);
				// 11 pt is the unchanged size: the command's 20 pt is not applied once the gate
				// dialog is closed.
				Assert.Equal(11f, doc.Content.Paragraphs[1].Range.Font.Size);
			}
			finally
			{
				module.Shutdown();
			}
		}
	}
}
