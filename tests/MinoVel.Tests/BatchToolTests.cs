using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using JaldeNia.Common;
using JaldeNia.UI;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// The batch dialogue as DialogueOpener opens it: steps added to it, files chosen, and the loop
	// that Start runs once the licences and settings have passed (opens, processes, saves, closes).
	public class BatchToolTests : IDisposable
	{
		private readonly string _dir = Path.Combine(Path.GetTempPath(), "batch-" + Guid.NewGuid().ToString("N"));
		private readonly Application _app = WordStandIn.CreateApplication();

		public BatchToolTests() { Directory.CreateDirectory(_dir); }

		public void Dispose() { Directory.Delete(_dir, true); }

		/// <summary>
		/// The document is created through Word, saved under the given name in the test folder and
		/// closed again, so the loop must open it itself.
		/// </summary>
		private string Docx(string name, string text)
		{
			string path = Path.Combine(_dir, name);
			Document doc = _app.Documents.Add();
			doc.Content.Text = text;
			doc.SaveAs(FileName: path);
			doc.Close();
			return path;
		}

		private static BatchToolDlg Dialogue(Application app, params string[] files)
		{
			// Steps run in the order they are added: hide first, then replace. They report keys
			// "0001" and "0002" in that order.
			var dlg = new BatchToolDlg { HostApplication = LicensedToolHostApplication.Word, AppObject = app };
			var hide = new BatchOperationHideUnhideText();
			var replace = new BatchOperationWordReplaceAll();
			dlg.AddStep(hide);
			dlg.AddStep(replace);
			((HideUnhideCtl)hide.GetManager().UserControl).AddTextItems(new[] { new SimpleFormattableTextItem { FindText = "secret" } });
			((WordMultipleReplaceCtl)replace.GetManager().UserControl).AddTextItems(new[] { new WordMultipleReplaceTextItem { FindText = "colour", ReplacementText = "color" } });
			// The field is looked up on BatchTool, so this works only because the BatchToolDlg
			// instance passed in is a BatchTool.
			Field<JaldeNia.UI.FileSelector>(dlg, "ctlFileSelector").AddFiles(files);
			return dlg;
		}

		private static T Field<T>(object o, string name)
		{
			return (T)typeof(BatchTool).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// Runs one of the dialogue's loops and closes the window that shows its results.
		private static T Run<T>(BatchToolDlg dlg, string loop = "ProcessMultipleDocuments") where T : System.Windows.Forms.Form
		{
			// The loop shows a results window, and the Windows Forms timer ticks on the message
			// loop that window runs. Every 50 ms it takes the first open form of type T, keeps it
			// and closes it, letting the reflected call return. It returns null if no such form
			// was seen.
			T shown = null;
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					shown = System.Windows.Forms.Application.OpenForms.OfType<T>().FirstOrDefault();
					shown?.Close();
				};
				timer.Start();
				typeof(BatchTool).GetMethod(loop, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dlg, null);
			}
			return shown;
		}

		private static List<BatchDocumentProcessingResults> Run(BatchToolDlg dlg)
		{
			return Run<BatchToolResults>(dlg).Results;
		}

		/// <summary>
		/// Turning on hidden text makes hidden characters count in Characters. Word reports a true
		/// Font.Hidden as -1, which the callers' predicates test for.
		/// </summary>
		private string Reopened(string path, Func<Range, bool> which)
		{
			Document doc = _app.Documents.Open(FileName: path);
			doc.ActiveWindow.View.ShowHiddenText = true;
			string text = string.Concat(doc.Content.Characters.Cast<Range>().Where(which).Select(c => c.Text));
			doc.Close();
			return text;
		}

		[Fact]
		public void HidesThenReplacesInEachChosenDocumentAndSavesIt()
		{
			string one = Docx("one.docx", "The secret colour."), two = Docx("two.docx", "A colour, no secret.");
			using (BatchToolDlg dlg = Dialogue(_app, one, two))
			{
				List<BatchDocumentProcessingResults> results = Run(dlg);
				Assert.Equal(new[] { one, two }, results.Select(r => r.DocumentPath));
				// Both files are reported in the order they were chosen, each with Success.
				Assert.All(results, r => Assert.Equal(DocumentProcessingStatus.Success, r.OverallStatus));
			}
			// Closed again (Word keeps a blank document in place of the last one).
			Assert.DoesNotContain(_app.Documents.Cast<Document>(), d => d.Path == _dir);
			// Only the word "secret" is hidden in each file. The next two checks show "colour" was
			// replaced before saving; Word ends the content with a paragraph mark.
			Assert.Equal(new[] { "secret", "secret" }, new[] { Reopened(one, c => c.Font.Hidden == -1), Reopened(two, c => c.Font.Hidden == -1) });
			Assert.Equal("The secret color.\r", Reopened(one, c => true));
			Assert.Equal("A color, no secret.\r", Reopened(two, c => true));
		}

		[Fact]
		public void ADocumentThatFailsToOpenIsReportedAndTheRestGoOn()
		{
			string bad = Path.Combine(_dir, "bad.docx"), good = Docx("good.docx", "A secret.");
			// Plain text under a .docx name cannot be opened as a package.
			File.WriteAllText(bad, "not a package");
			using (BatchToolDlg dlg = Dialogue(_app, bad, good))
			{
				List<BatchDocumentProcessingResults> results = Run(dlg);
				Assert.Equal(DocumentProcessingStatus.Failed, results[0].OverallStatus);
				Assert.NotNull(results[0].Exception);
				// StepResults stays null because no step ran on a document that never opened.
				Assert.Null(results[0].StepResults);
				Assert.Equal(DocumentProcessingStatus.Success, results[1].OverallStatus);
			}
			// The file after the failed one was still hidden and saved.
			Assert.Equal("secret", Reopened(good, c => c.Font.Hidden == -1));
		}

		[Fact]
		public void EachStepReportsItsOwnResultAndAFileWhereNothingIsFoundIsNotSaved()
		{
			string path = Docx("plain.docx", "Nothing to do.");
			var written = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			// The write time is pinned to a known past value. The check after the loop shows the
			// file was never saved, because no step found anything.
			File.SetLastWriteTimeUtc(path, written);
			using (BatchToolDlg dlg = Dialogue(_app, path))
			{
				BatchDocumentProcessingResults result = Assert.Single(Run(dlg));
				// Keys follow the order of AddStep.
				Assert.Equal(new[] { "0001", "0002" }, result.StepResults.Select(r => r.StepKey));
				Assert.Equal(new[] { new BatchOperationHideUnhideText().Title, new BatchOperationWordReplaceAll().Title }, result.StepResults.Select(r => r.StepTitle));
				Assert.All(result.StepResults, r => Assert.Equal(DocumentProcessingStatus.SuccessNothingFound, r.Result.Status));
				Assert.Equal(DocumentProcessingStatus.SuccessNothingFound, result.OverallStatus);
			}
			Assert.Equal(written, File.GetLastWriteTimeUtc(path));
		}

		[Fact]
		public void TheCurrentDocumentIsProcessedInPlaceAndLeftOpenUnsaved()
		{
			Document doc = _app.Documents.Add();
			doc.Content.Text = "A secret colour.";
			using (BatchToolDlg dlg = Dialogue(_app))
			{
				// With no files chosen, ProcessCurrentDocument works on the open document. It
				// shows a DetailedInfoDlg whose RTF names the replace step, not the
				// BatchToolResults window.
				DetailedInfoDlg shown = Run<DetailedInfoDlg>(dlg, "ProcessCurrentDocument");
				Assert.Contains(new BatchOperationWordReplaceAll().Title, shown.DetailedInformationRtf);
			}
			// Hidden text is shown, so Content.Text includes the hidden "secret".
			doc.ActiveWindow.View.ShowHiddenText = true;
			Assert.Equal("A secret color.\r", doc.Content.Text);
			// The edited document stays open and unsaved.
			Assert.False(doc.Saved);
		}
	}
}
