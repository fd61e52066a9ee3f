/*
 * Exercises the dual-language assistant on documents from WordStandIn.CreateApplication. The
 * pane's table tool is run through its command list, a saved hot key and a partial selection,
 * alongside the hide tool, DualLangAssistantProcessor's one-row table and text layouts, and the
 * rules that leave some paragraphs without a copy. NewApp selects the whole document, so each tool
 * works on all of it unless a test narrows the selection. Tests that run the pane set
 * AppHelpers.WordApp and reset it to null in a finally block.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using AddinExpress.MSO;
using AddinExpress.WD;
using JaldeNia.UI;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// The dual-language assistant on documents made in the Word stand-in: the pane's table tool, the text
	// tool's layouts and the rules for paragraphs that get no copy.
	public class DualLangAssistantTests
	{
		/// <summary>
		/// Creates a document with the given text and selects all of it; \r separates paragraphs.
		/// </summary>
		private static Application NewApp(string text)
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = text;
			doc.Content.Select();
			return app;
		}

		/// <summary>
		/// Runs the text tool with the given options on the whole document and returns the result;
		/// the processor is made with null as its constructor argument.
		/// </summary>
		private static Document ToText(string text, DualLangAssistantTextOptions options)
		{
			Application app = NewApp(text);
			new DualLangAssistantProcessor(null).SelectionToDualLanguageText(app, options, CancellationToken.None);
			return app.ActiveDocument;
		}

		/// <summary>
		/// Range over character positions start to end, end exclusive; only this returned range is
		/// moved, not the text.
		/// </summary>
		private static Range Part(Document doc, int start, int end)
		{
			Range range = doc.Content;
			range.SetRange(start, end);
			return range;
		}

		private static DualLangAssistantNoDuplicateParagraphOptions NoDuplicate(DualLangAssistantNoDuplicateParagraphType type,
			params DualLangAssistantRegexCondition[] conditions)
		{
			return new DualLangAssistantNoDuplicateParagraphOptions(type, conditions.ToList());
		}

		[Fact]
		public void PaneShortcutTurnsTheActiveDocumentIntoATwoColumnTable()
		{
			Application app = NewApp("One.\rTwo.\rThree.");
			// The pane is made without an application, so the shared property is set first and
			// cleared afterwards.
			AppHelpers.WordApp = app;
			try
			{
				using (var pane = new WordDualLanguageAssistantTaskPane())
				{
					var profile = new DualLangAssistantProfile("Table") { TableToolOptions = new DualLangAssistantTableOptions() };
					DualLangAssistantHelpers.ApplyProfileToSettingsControl(pane.SettingsControl, profile);
					pane.RunCommand(pane.GetCommands().Cast<DualLangAssistantShortcutCommand>()
						.Single(c => c.CommandType == DualLangAssistantShortcutCommandType.ConvertToTable));
				}
			}
			finally
			{
				AppHelpers.WordApp = null;
			}

			// Three paragraphs give three rows, and each cell ends with Word's \r\a end-of-cell
			// mark. The right column is the highlighted copy in yellow; the left keeps no
			// highlight.
			Table table = app.ActiveDocument.Tables[1];
			Assert.Equal(3, table.Rows.Count);
			Assert.Equal("Two.\r\a", table.Rows[2].Cells[1].Range.Text);
			Assert.Equal("Two.\r\a", table.Rows[2].Cells[2].Range.Text);
			Assert.Equal(WdColorIndex.wdYellow, table.Rows[2].Cells[2].Range.HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdYellow, table.Rows[1].Cells[2].Range.HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, table.Rows[2].Cells[1].Range.HighlightColorIndex);
		}

		[Fact]
		public void HotKeySavedInThePaneRunsItsToolAtOnce()
		{
			Application app = NewApp("One.\rTwo.");
			var module = new AddinModule();
			module.Startup(app);
			WordDualLanguageAssistantTaskPane pane = null;
			try
			{
				module.GetComponents<ADXRibbonButton>().First(b => b.Caption == Properties.Resources.Tool_DualLanguageAssistant_Title_Short).PerformClick();
				pane = (WordDualLanguageAssistantTaskPane)module.GetComponents<ADXWordTaskPanesCollectionItem>()
					.First(i => i.TaskPaneClassName == typeof(WordDualLanguageAssistantTaskPane).FullName).CurrentTaskPaneInstance;
				// Modify Hot Key opens SetHotKeySimpleDlg modally; the timer gives it Ctrl+Alt+T
				// and sets DialogResult to OK, which closes it.
				using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
				{
					timer.Tick += (sender, e) =>
					{
						foreach (var dlg in System.Windows.Forms.Application.OpenForms.OfType<SetHotKeySimpleDlg>().ToList())
						{
							dlg.HotKey = new HotKey("Ctrl+Alt+T");
							dlg.DialogResult = System.Windows.Forms.DialogResult.OK;
						}
					};
					timer.Start();
					// The table tool's Modify Hot Key button, the first of the two.
					ConfigurationDlgTests.Descendants(pane).OfType<System.Windows.Forms.Button>()
						.First(b => b.Text == Properties.Resources.DualLangAssistant_Button_ModifyHotKey).PerformClick();
				}

				// The key works at once, without reopening the pane: two paragraphs give a two-row
				// table.
				Assert.True(module.PressShortcut("Ctrl+Alt+T"));
				Assert.Equal(2, app.ActiveDocument.Tables[1].Rows.Count);
			}
			finally
			{
				// The key is saved in the user's Default profile: cleared again for the next pane.
				if (pane != null)
				{
					pane.SettingsControl.TableToolHotKey = HotKey.Empty;
					pane.SaveDefaultProfile();
				}
				module.Shutdown();
			}
		}

		[Fact]
		public void SelectionEndingAtAParagraphStartMakesARowForEachSelectedParagraphOnly()
		{
			Application app = NewApp("First.\rSecond.\rThird.\r12\rFifth.");
			// Paragraphs 1-3, the selection ending right after the third paragraph mark.
			app.Selection.SetRange(0, 22);
			AppHelpers.WordApp = app;
			try
			{
				using (var pane = new WordDualLanguageAssistantTaskPane())
					pane.Run(DualLangAssistantShortcutCommandType.ConvertToTable);
			}
			finally
			{
				AppHelpers.WordApp = null;
			}

			Table table = app.ActiveDocument.Tables[1];
			// The paragraph starting at the selection end gets no row: there are three rows, and
			// 12 and Fifth. stay as plain text after the table.
			Assert.Equal(3, table.Rows.Count);
			Assert.Equal("Third.\r\a", table.Rows[3].Cells[2].Range.Text);
			Assert.EndsWith("12\rFifth.\r", app.ActiveDocument.Content.Text);
		}

		[Fact]
		public void PaneHideToolHidesTheHighlightedTextAndUnhidesIt()
		{
			Application app = NewApp("Original. Translation.");
			// Positions 10 to 22 cover Translation., the 12 characters after "Original." and its
			// space.
			Range translation = Part(app.ActiveDocument, 10, 22);
			translation.HighlightColorIndex = WdColorIndex.wdBrightGreen;
			using (var pane = new WordDualLanguageAssistantTaskPane())
			{
				pane.SettingsControl.HideToolOptions = new DualLangAssistantHideOptions { Operation = HideUnhideAction.HideText, HighlightColor = WdColorIndex.wdBrightGreen };
				// The second argument selects unhide: false hides the text, and true reveals it
				// again, leaving no hidden text.
				pane.RunHideTool(app, false);
				Assert.Equal("Translation.", Hidden(app));

				pane.RunHideTool(app, true);
				Assert.Equal("", Hidden(app));
			}
		}

		private static string Hidden(Application app)
		{
			// Hidden text is shown while characters with Font.Hidden == -1 are collected, then
			// hidden again.
			View view = app.ActiveDocument.ActiveWindow.View;
			view.ShowHiddenText = true;
			string hidden = HideUnhideToolTests.Chars(app, c => c.Font.Hidden == -1);
			view.ShowHiddenText = false;
			return hidden;
		}

		[Fact]
		public void OneRowTableHoldsTheWholeSelectionInEachColumn()
		{
			Application app = NewApp("One.\rTwo.");
			new DualLangAssistantProcessor(null).SelectionToDualLanguageTable(app,
				new DualLangAssistantTableOptions { Format = DualLangAssistantTableFormat.TableOneRow }, CancellationToken.None);

			Table table = app.ActiveDocument.Tables[1];
			Assert.Equal(1, table.Rows.Count);
			// The whole selection, first characters included, moves into the cell and is copied beside it.
			Assert.StartsWith("One.\rTwo.", table.Rows[1].Cells[1].Range.Text);
			Assert.StartsWith("One.\rTwo.", table.Rows[1].Cells[2].Range.Text);
			// The document ends with the cell's \r\a and the paragraph mark Word keeps after a
			// table.
			Assert.EndsWith("\r\a\r", app.ActiveDocument.Content.Text);
			Assert.Equal(WdColorIndex.wdYellow, table.Rows[1].Cells[2].Range.HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, table.Rows[1].Cells[1].Range.HighlightColorIndex);
		}

		[Fact]
		public void TextAfterEachParagraphUsesTheSeparatorAndHighlightsTheTranslationSide()
		{
			Document right = ToText("One.\rTwo.", new DualLangAssistantTextOptions());
			// With default options, the copy follows on the same line after " / ", and positions 7
			// to 11 are that copy, highlighted as the translation.
			Assert.Equal("One. / One.\rTwo. / Two.\r", right.Content.Text);
			Assert.Equal(WdColorIndex.wdYellow, Part(right, 7, 11).HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, Part(right, 0, 4).HighlightColorIndex);

			Document left = ToText("One.\rTwo.", new DualLangAssistantTextOptions
				{ Separator = DualLangAssistantSeparator.Paragraph, TranslationSide = DualLangAssistantTranslationSide.Left });
			// Separator Paragraph puts the copy in its own paragraph; with the translation on the
			// left, the first of each pair (0 to 4) is highlighted.
			Assert.Equal("One.\rOne.\rTwo.\rTwo.\r", left.Content.Text);
			Assert.Equal(WdColorIndex.wdYellow, Part(left, 0, 4).HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, Part(left, 5, 9).HighlightColorIndex);

			Document after = ToText("One.\rTwo.", new DualLangAssistantTextOptions
				{ Format = DualLangAssistantTextFormat.TextAfterSelParas, Separator = DualLangAssistantSeparator.Paragraph });
			// TextAfterSelParas puts all copies after the whole selection instead of after each
			// paragraph.
			Assert.Equal("One.\rTwo.\rOne.\rTwo.\r", after.Content.Text);
		}

		[Fact]
		public void HideOriginalHidesTheCopyThatIsNotOnTheTranslationSide()
		{
			Document right = ToText("One.", new DualLangAssistantTextOptions
				{ Separator = DualLangAssistantSeparator.Paragraph, HideOriginalText = true });
			// HideOriginalText hides the copy that is not the translation: 0 to 4 when the
			// translation is on the right, 5 to 9 when it is on the left; -1 means hidden.
			Assert.Equal(new[] { -1, 0 }, new[] { Part(right, 0, 4).Font.Hidden, Part(right, 5, 9).Font.Hidden });

			Document left = ToText("One.", new DualLangAssistantTextOptions
				{ Separator = DualLangAssistantSeparator.Paragraph, TranslationSide = DualLangAssistantTranslationSide.Left, HideOriginalText = true });
			Assert.Equal(new[] { 0, -1 }, new[] { Part(left, 0, 4).Font.Hidden, Part(left, 5, 9).Font.Hidden });
		}

		[Fact]
		public void ParagraphsOfTheChosenTypeGetNoCopy()
		{
			// The defaults skip 12 and •, and NoLetters also skips -- 3 --.
			// SingleNumberWithoutCurrency skips 12 but copies $5, while SingleNumber skips both.
			// DuplicateSimpleParagraphs copies •, but 12 still gets no copy.
			Assert.Equal("One. / One.\r12\r•\rTwo. / Two.\r", ToText("One.\r12\r•\rTwo.", new DualLangAssistantTextOptions()).Content.Text);
			Assert.Equal("One. / One.\r12\r-- 3 --\r", ToText("One.\r12\r-- 3 --", new DualLangAssistantTextOptions
				{ NoDuplicateSimpleParagraphOptions = NoDuplicate(DualLangAssistantNoDuplicateParagraphType.NoLetters) }).Content.Text);
			Assert.Equal("12\r$5 / $5\r12 x / 12 x\r", ToText("12\r$5\r12 x", new DualLangAssistantTextOptions
				{ NoDuplicateSimpleParagraphOptions = NoDuplicate(DualLangAssistantNoDuplicateParagraphType.SingleNumberWithoutCurrency) }).Content.Text);
			Assert.Equal("12\r$5\r12 x / 12 x\r", ToText("12\r$5\r12 x", new DualLangAssistantTextOptions
				{ NoDuplicateSimpleParagraphOptions = NoDuplicate(DualLangAssistantNoDuplicateParagraphType.SingleNumber) }).Content.Text);
			Assert.Equal("• / •\r12\r", ToText("•\r12", new DualLangAssistantTextOptions { DuplicateSimpleParagraphs = true }).Content.Text);
		}

		[Fact]
		public void CustomPatternsSkipOnlyWhileActiveAndKeepTheirCase()
		{
			// Only active conditions apply: the case-sensitive ^note skips "note y" but not "Note:
			// x", and the inactive One pattern skips nothing. With the library condition active, 7
			// is also left without a copy.
			var options = new DualLangAssistantTextOptions
			{
				NoDuplicateSimpleParagraphOptions = NoDuplicate(DualLangAssistantNoDuplicateParagraphType.Custom,
					new DualLangAssistantRegexCondition { RegexPattern = "^note", IsCaseSensitive = true, IsActive = true },
					new DualLangAssistantRegexCondition { RegexPattern = "One", IsActive = false },
					new DualLangAssistantRegexCondition { RegexLibraryId = "4e56ac21-a0e3-4c9d-b330-98d2306b5ee2", IsActive = true })
			};
			Assert.Equal("One. / One.\rNote: x / Note: x\rnote y\r7\r", ToText("One.\rNote: x\rnote y\r7", options).Content.Text);
		}
	}
}
