/*
 * Runs multiple replace against Word documents, both through the document processor directly and
 * through the control's buttons, menus and results grid. Helpers create documents, run Replace All
 * and locate text, and reflection reaches the control's private buttons, grid and menu items to
 * raise clicks. Dialogs that the actions open are answered or closed by a WinForms timer, which
 * still ticks while a modal dialog runs its message loop. Checks cover the resulting text, the
 * count, and the formatting and highlight of replaced ranges.
 */
using System;
using System.Linq;
using System.Reflection;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// Replace All as WordMultipleReplaceCtlUiManager runs it: the enabled items of the list go to
	// WordMultipleReplaceAllDocumentProcessor, which replaces every match in the document.
	public class WordMultipleReplaceTests
	{
		/// <summary>
		/// xUnit creates a new class instance for each test, so each test gets its own Application.
		/// </summary>
		private readonly Application _app = WordStandIn.CreateApplication();

		/// <summary>
		/// Word ends the content with a paragraph mark, which is why expected texts end in "\r".
		/// </summary>
		private Document NewDocument(string text)
		{
			Document doc = _app.Documents.Add();
			doc.Content.Text = text;
			return doc;
		}

		/// <summary>
		/// Null settings fall back to default settings; the configuration is asserted valid before
		/// the document is processed.
		/// </summary>
		private IDocumentProcessingResult ReplaceAll(Document doc, WordMultipleReplaceCustomReplaceSettings settings, params WordMultipleReplaceTextItem[] items)
		{
			var processor = new WordMultipleReplaceAllDocumentProcessor { AppObject = _app, CustomReplacementOptions = settings ?? new WordMultipleReplaceCustomReplaceSettings() };
			processor.AddTextItems(items);
			Assert.True(processor.IsValidConfiguration);
			return processor.Process(doc, null);
		}

		/// <summary>
		/// Execute narrows the content range to the first case-sensitive match; the assert fails
		/// the test if the text is missing.
		/// </summary>
		private static Range Find(Document doc, string text)
		{
			Range range = doc.Content;
			Assert.True(range.Find.Execute(FindText: text, MatchCase: true));
			return range;
		}

		private static WordMultipleReplaceTextItem Regex(string find, string replacement)
		{
			return new WordMultipleReplaceTextItem { FindText = find, ReplacementText = replacement, Type = SearchableTextItemType.RegularExpression };
		}

		[Fact]
		public void ReplaceAllReplacesEveryMatchOfTheListWithItsFormatting()
		{
			// Two "colour" and two weight matches give 4 affected.
			Document doc = NewDocument("The colour of the sky: 5kg. The colour of the sea: 12 kg.");
			var bold = Regex(@"(\d+) ?kg", "$1\u00A0kg");
			bold.ReplacementFormatting = new WordFindReplaceFontFormatting { Bold = MixedBoolean.True };
			var result = ReplaceAll(doc, null,
				new WordMultipleReplaceTextItem { FindText = "colour", ReplacementText = "color", HighlightColor = WdColorIndex.wdYellow }, bold);

			Assert.Equal("The color of the sky: 5\u00A0kg. The color of the sea: 12\u00A0kg.\r", doc.Content.Text);
			Assert.Equal(4, result.AffectedCount);
			Assert.Equal(DocumentProcessingStatus.Success, result.Status);
			// The highlight goes only on replaced text, so "sky" stays unhighlighted; Word reports
			// a true Bold as -1.
			Assert.Equal(WdColorIndex.wdYellow, Find(doc, "color").HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, Find(doc, "sky").HighlightColorIndex);
			Assert.Equal(-1, Find(doc, "12\u00A0kg").Font.Bold);
			Assert.Equal(0, Find(doc, "sea").Font.Bold);
		}

		[Fact]
		public void PlainTextItemsApplyTheirReplacementFormatting()
		{
			Document doc = NewDocument("The sea and the sky.");
			ReplaceAll(doc, null, new WordMultipleReplaceTextItem { FindText = "sea", ReplacementText = "ocean",
				ReplacementFormatting = new WordFindReplaceFontFormatting { Italic = MixedBoolean.True } });
			Assert.Equal("The ocean and the sky.\r", doc.Content.Text);
			Assert.Equal(-1, Find(doc, "ocean").Font.Italic);
			Assert.Equal(0, Find(doc, "sky").Font.Italic);
		}

		[Fact]
		public void ReplacementFormattingOfAMatchEndingTheDocumentStopsAtTheMatch()
		{
			Document doc = NewDocument("Weight: 5 kg");
			var bold = Regex(@"(\d+) kg", "$1kg");
			bold.ReplacementFormatting = new WordFindReplaceFontFormatting { Bold = MixedBoolean.True };
			// The match runs up to the final paragraph mark; the bold must stop at "5kg" and not
			// reach that mark.
			ReplaceAll(doc, null, bold);
			Assert.Equal("Weight: 5kg\r", doc.Content.Text);
			Assert.Equal(-1, Find(doc, "5kg").Font.Bold);
			Assert.Equal(0, doc.Range(doc.Content.End - 1, doc.Content.End).Font.Bold);
		}

		[Fact]
		public void RegularExpressionsReplaceWithTheirGroupsAndCase()
		{
			// Without case the replacement takes the case of what it replaces.
			Document doc = NewDocument("Smith, SMITH, smith");
			ReplaceAll(doc, null, Regex(@"\bsmith\b", "smyth"));
			Assert.Equal("Smyth, SMYTH, smyth\r", doc.Content.Text);

			Document other = NewDocument("Smith, John; smith, anna");
			// With case on, [A-Z] matches only "Smith, John", whose groups are swapped; "smith,
			// anna" is left alone.
			var upper = Regex(@"([A-Z]\w+), (\w+)", "$2 $1");
			upper.CaseSensitive = true;
			ReplaceAll(other, null, upper);
			Assert.Equal("John Smith; smith, anna\r", other.Content.Text);
		}

		[Fact]
		public void PlainTextKeepsToWholeWordsAndCaseWhenAsked()
		{
			Document doc = NewDocument("A cat, a Cat and a category.");
			// Whole words skips "category" and case skips "Cat", so only the first "cat" changes.
			ReplaceAll(doc, null, new WordMultipleReplaceTextItem { FindText = "cat", ReplacementText = "dog", FindWholeWords = true, CaseSensitive = true });
			Assert.Equal("A dog, a Cat and a category.\r", doc.Content.Text);

			// Without case the replacement takes the case of what it replaces.
			ReplaceAll(doc, null, new WordMultipleReplaceTextItem { FindText = "cat", ReplacementText = "dog", FindWholeWords = true });
			Assert.Equal("A dog, a Dog and a category.\r", doc.Content.Text);
		}

		[Fact]
		public void CustomSettingsOverrideTheItemsFormatting()
		{
			Document doc = NewDocument("Say 10 kg or 3 kg.");
			var item = Regex(@"(\d+) kg", "$1kg");
			item.ReplacementFormatting = new WordFindReplaceFontFormatting { Bold = MixedBoolean.True };
			item.HighlightColor = WdColorIndex.wdGreen;
			// Custom settings replace the item's bold with italic and, with NoChange, leave its
			// green highlight unapplied.
			var settings = new WordMultipleReplaceCustomReplaceSettings
			{
				ReplacementFormattingOption = MultipleReplaceFormattingOptions.Custom,
				CustomReplacementFormatting = new WordFindReplaceFontFormatting { Italic = MixedBoolean.True },
				HighlightingOption = MultipleReplaceFormattingOptions.NoChange
			};
			ReplaceAll(doc, settings, item);

			Range replaced = Find(doc, "10kg");
			Assert.Equal("Say 10kg or 3kg.\r", doc.Content.Text);
			Assert.Equal(-1, replaced.Font.Italic);
			Assert.Equal(0, replaced.Font.Bold);
			Assert.Equal(WdColorIndex.wdNoHighlight, replaced.HighlightColorIndex);
		}

		[Fact]
		public void OfOverlappingMatchesTheLongestFromTheFirstStartIsReplaced()
		{
			Document doc = NewDocument("New York City and York.");
			// At 0 both "New York" and "New York City" start and the longer wins, so "York City"
			// and the first "York" inside it are skipped; the later "York" still matches the
			// regex.
			ReplaceAll(doc, null,
				new WordMultipleReplaceTextItem { FindText = "New York", ReplacementText = "NY" },
				new WordMultipleReplaceTextItem { FindText = "New York City", ReplacementText = "NYC" },
				new WordMultipleReplaceTextItem { FindText = "York City", ReplacementText = "YC" },
				Regex("York", "Yrk"));
			Assert.Equal("NYC and Yrk.\r", doc.Content.Text);
		}

		/// <summary>
		/// Reads the private control field by name and raises its OnClick, so the click handler
		/// runs without showing the control.
		/// </summary>
		private static void Click(WordMultipleReplaceCtl ctl, string button)
		{
			var control = (System.Windows.Forms.Control)typeof(WordMultipleReplaceCtl).GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
			typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		[Fact]
		public void ReplaceAllReportsAnItemThatCannotBeSearchedAndReplacesWithTheOthers()
		{
			Document doc = NewDocument("The colour: 5 kg.");
			// The value is removed before the run; the test reads the report from the
			// DoNotAskMeAgainMessageBox, which has to appear.
			using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(AppProperties.GeneralSettingsRegKeyPath))
				key.DeleteValue(AppProperties.SearchItemListErrorsPostUpdateWarningRegValueName, false);
			string reported = null;
			using (var ctl = new WordMultipleReplaceCtl())
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				// The manager is only constructed here, with no reference kept; the buttons still
				// work through it.
				new WordMultipleReplaceCtlUiManager(ctl) { AppObject = _app };
				ctl.AddTextItems(new[] { new WordMultipleReplaceTextItem { FindText = "colour", ReplacementText = "color" },
					Regex(@"[A-Z{2}-\d{4}(", "code"), Regex(@"(\d+) kg", "$1kg") });
				// Every open form is closed on each tick, after the label text of the report box
				// is captured.
				timer.Tick += (sender, e) =>
				{
					foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
					{
						if (form is DoNotAskMeAgainMessageBox)
							reported = form.Controls.OfType<System.Windows.Forms.Label>().Single().Text;
						form.Close();
					}
				};
				timer.Start();
				Click(ctl, "btnReplaceAll");
			}
			// The invalid item is reported, and the other two are still applied.
			Assert.Equal("The color: 5kg.\r", doc.Content.Text);
			Assert.Contains(@"[A-Z{2}-\d{4}(" + " \u2013 " + Properties.Resources._SearchExpressionList_SearchItemError_RegexInvalid, reported);
			// The report names only the failing item, not the ones that worked.
			Assert.DoesNotContain("colour", reported);
		}

		[Fact]
		public void FindNextSelectsAMatchAndReplaceReplacesItThenSelectsTheNext()
		{
			Document doc = NewDocument("The colour, the Colour.");
			_app.Selection.SetRange(0, 0);
			using (var ctl = new WordMultipleReplaceCtl())
			{
				new WordMultipleReplaceCtlUiManager(ctl) { AppObject = _app };
				ctl.AddTextItems(new[] { new WordMultipleReplaceTextItem { FindText = "colour", ReplacementText = "color" } });

				Click(ctl, "btnFindNext");
				// The match starts after "The ", at 4.
				Assert.Equal(4, _app.Selection.Start);
				Assert.Equal("colour", _app.Selection.Range.Text);
				// Replace changes the selected match and then selects the next, "Colour", which
				// matches without case.
				Click(ctl, "btnReplace");
				Assert.Equal("The color, the Colour.\r", doc.Content.Text);
				Assert.Equal("Colour", _app.Selection.Range.Text);

				// Replace does nothing to text the user selected in place of the match.
				_app.Selection.SetRange(0, 3);
				Click(ctl, "btnReplace");
				Assert.Equal("The color, the Colour.\r", doc.Content.Text);
				Assert.Equal("Colour", _app.Selection.Range.Text);
			}
		}

		[Fact]
		public void FindNextTakesALaterMatchOfARegularExpressionWhenTheFirstLacksItsFindFormatting()
		{
			Document doc = NewDocument("Rooms 12 and 34.");
			// Only "34" is bold, so the item's bold find formatting rules out "12".
			Find(doc, "34").Font.Bold = -1;
			_app.Selection.SetRange(0, 0);
			var item = Regex(@"\d+", "N");
			item.FindFormatting = new WordFindReplaceFontFormatting { Bold = MixedBoolean.True };
			using (var ctl = new WordMultipleReplaceCtl())
			{
				new WordMultipleReplaceCtlUiManager(ctl) { AppObject = _app };
				ctl.AddTextItems(new[] { item });
				Answering(() => Click(ctl, "btnFindNext"));
				Assert.Equal("34", _app.Selection.Range.Text);
			}
		}

		// Runs an action while a timer answers the windows it opens: the replacement editor takes
		// the given text and OK, anything else (the count and report messages) is closed.
		private static void Answering(Action action, string replacement = null)
		{
			using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
			{
				timer.Tick += (s, e) =>
				{
					foreach (var form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
					{
						var editor = form as ReplacementTextEditorDlg;
						if (editor == null)
						{
							form.Close();
							continue;
						}
						// Setting DialogResult on a modal form closes it, so the editor returns
						// with the given text.
						editor.ReplacementText = replacement;
						editor.DialogResult = System.Windows.Forms.DialogResult.OK;
					}
				};
				timer.Start();
				action();
			}
		}

		[Fact]
		public void FindAllThenReplaceSelectedReplacesOnlyTheCheckedMatchesTheEditedOneWithItsText()
		{
			Document doc = NewDocument("The colour, the grey; the colour, the grey.");
			using (var ctl = new WordMultipleReplaceCtl())
			{
				new WordMultipleReplaceCtlUiManager(ctl) { AppObject = _app };
				ctl.AddTextItems(new[] {
					new WordMultipleReplaceTextItem { FindText = "colour", ReplacementText = "color" },
					new WordMultipleReplaceTextItem { FindText = "grey", ReplacementText = "gray" } });

				Answering(() => Click(ctl, "btnFindAll"));
				// Results are listed in document order.
				Assert.Equal(new[] { "colour", "grey", "colour", "grey" }, ctl.Results.Select(r => r.Match.MatchText));

				var grid = (TenTec.Windows.iGridLib.iGrid)typeof(WordMultipleReplaceCtl).GetField("grdResults", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
				// Row 1, the first "grey", is unchecked, and row 2, the second "colour", is
				// selected for editing.
				grid.Rows[1].Cells[0].Value = false;
				grid.Rows[2].Selected = true;
				var edit = (System.Windows.Forms.ToolStripItem)typeof(WordMultipleReplaceCtl).GetField("mnuEditReplacement", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
				Answering(edit.PerformClick, "hue");
				Assert.Equal(new[] { null, null, "hue", null }, ctl.Results.Select(r => r.UserReplacementText));

				Answering(() => Click(ctl, "btnReplaceSelected"));
				// The first "colour" and the second "grey" take their item replacements, the
				// unchecked first "grey" stays, and the edited row takes "hue".
				Assert.Equal("The color, the grey; the hue, the gray.\r", doc.Content.Text);
			}
		}

		[Fact]
		public void UncheckSelectedFromARightClickOnASelectedResultUnchecksEverySelectedResult()
		{
			Document doc = NewDocument("The colour, the colour, the colour.");
			using (var ctl = new WordMultipleReplaceCtl())
			{
				new WordMultipleReplaceCtlUiManager(ctl) { AppObject = _app };
				ctl.AddTextItems(new[] { new WordMultipleReplaceTextItem { FindText = "colour", ReplacementText = "color" } });
				Answering(() => Click(ctl, "btnFindAll"));

				var grid = (TenTec.Windows.iGridLib.iGrid)typeof(WordMultipleReplaceCtl).GetField("grdResults", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
				grid.Rows[0].Selected = grid.Rows[1].Selected = true;
				System.Drawing.Rectangle cell = grid.GetCellDisplayRectangle(1, 1, false);
				// A right mouse-down 5 pixels inside the display rectangle of cell (1, 1) opens
				// the context menu on one of the two selected rows.
				typeof(System.Windows.Forms.Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid,
					new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Right, 1, cell.X + 5, cell.Y + 5, 0) });
				var uncheck = (System.Windows.Forms.ToolStripItem)typeof(WordMultipleReplaceCtl).GetField("mnuUnCheckSelected", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
				uncheck.PerformClick();
				// Both selected rows are unchecked, so only the third result stays checked.
				Assert.Equal(new[] { ctl.Results[2] }, ctl.CheckedResults);
			}
		}
	}
}
