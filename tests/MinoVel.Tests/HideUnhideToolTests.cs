/*
 * Runs the hide/unhide pane on documents created by WordStandIn.CreateApplication. Tests either
 * call pane.Apply with the application or click the control's private buttons through reflection.
 * Hidden text is read back by turning ShowHiddenText on and collecting characters whose
 * Font.Hidden is -1, Word's true; visible text is the characters where it is 0. When a click opens
 * the hidden-formatting warning, a 50 ms timer picks a radio option and continues, and
 * AppHelpers.WordApp holds the application only for that click. Cases cover plain and
 * regular-expression items, disabled items, hiding everything except the listed text, highlight
 * colours, table columns and text boxes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using JaldeNia.Common;
using JaldeNia.UI;
using Microsoft.Office.Interop.Word;
using Xunit;
using Button = System.Windows.Forms.Button;
using Form = System.Windows.Forms.Form;
using RadioButton = System.Windows.Forms.RadioButton;
using Timer = System.Windows.Forms.Timer;
using static JaldeNia.UI.ColorSelector;

namespace MinoVel.Tests
{
	// The hide/unhide tool as its pane runs it on the active document of the Word stand-in.
	public class HideUnhideToolTests
	{
		internal static Application NewApp(string text)
		{
			Application app = WordStandIn.CreateApplication();
			// Several checks trim a trailing '\r', which allows for a closing paragraph mark after
			// the assigned text.
			app.Documents.Add().Content.Text = text;
			return app;
		}

		internal static string Chars(Application app, System.Func<Range, bool> which)
		{
			var sb = new StringBuilder();
			// Characters yields one-character ranges, so the predicate sees each character's own
			// font and highlight.
			foreach (Range c in app.ActiveDocument.Content.Characters)
				if (which(c))
					sb.Append(c.Text);
			return sb.ToString();
		}

		static string Hidden(Application app)
		{
			View view = app.ActiveDocument.ActiveWindow.View;
			view.ShowHiddenText = true;
			string hidden = Chars(app, c => c.Font.Hidden == -1);
			// The view is left with hidden text turned off, whatever its setting was before the
			// call.
			view.ShowHiddenText = false;
			return hidden;
		}

		static SimpleFormattableTextItem Item(string text, bool regex = false, bool disabled = false)
		{
			// A disabled item stays in the list; only the flag marks it.
			return new SimpleFormattableTextItem { FindText = text, Disabled = disabled, Type = regex ? SearchableTextItemType.RegularExpression : SearchableTextItemType.Text };
		}

		[Fact]
		public void PaneHidesTheListedTextAndUnhidesItAgain()
		{
			Application app = NewApp("Alpha beta gamma beta.");
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.AddTextItems(new[] { Item("beta"), Item("gamma", disabled: true) });
				// "beta" occurs twice and the disabled "gamma" item adds nothing, so the count is
				// 2 and "betabeta" is hidden.
				Assert.Equal(2, pane.Apply(app).AffectedCount);
				Assert.Equal("betabeta", Hidden(app));

				pane.ToolControl.SelectedAction = HideUnhideAction.Unhide;
				pane.Apply(app);
				Assert.Equal("", Hidden(app));
			}
		}

		[Fact]
		public void HidingAllButTheListedTextLeavesTheListedTextVisible()
		{
			Application app = NewApp("The quick fox, AB-1234 and CD-5678.");
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.AddTextItems(new[] { Item("fox"), Item(@"[A-Z]{2}-\d{4}", regex: true) });
				pane.ToolControl.SelectedAction = HideUnhideAction.HideExceptText;
				Assert.Equal(DocumentProcessingStatus.Success, pane.Apply(app).Status);
				// The visible characters are fox, AB-1234 and CD-5678, in document order.
				Assert.Equal("foxAB-1234CD-5678", Chars(app, c => c.Font.Hidden == 0).TrimEnd('\r'));
				Assert.Equal("The quick ,  and .", Hidden(app).TrimEnd('\r'));
			}
		}

		// Clicks a button of a control (or of one of its bases) as the user would.
		internal static void Click(System.Windows.Forms.Control ctl, System.Type type, string button)
		{
			// The field is looked up on the given type because GetField with NonPublic does not
			// return private fields declared on base classes.
			var control = (System.Windows.Forms.Control)type.GetField(button, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ctl);
			// OnClick raises Click directly. PerformClick would do nothing unless the button can
			// be selected, for example when it is not shown.
			typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { System.EventArgs.Empty });
		}

		// Clicks a button of the pane's control on the given application's active document while a
		// timer answers each window it opens: the hidden-formatting warning with the given option,
		// any other window by closing it.
		static void Answering(Application app, System.Windows.Forms.Control ctl, System.Type type, string button, string option = null)
		{
			AppHelpers.WordApp = app;
			using (var timer = new Timer { Interval = 50 })
			{
				timer.Tick += (sender, e) =>
				{
					foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
					{
						if (form is HideUnhideWarning)
						{
							((RadioButton)form.Controls.Find(option, true).Single()).Checked = true;
							((Button)form.Controls.Find("btnContinue", true).Single()).PerformClick();
						}
						else
							form.Close();
					}
				};
				timer.Start();
				try
				{
					Click(ctl, type, button);
				}
				finally
				{
					// The reset runs even when the click throws, so later tests start without an
					// application set.
					AppHelpers.WordApp = null;
				}
			}
		}

		[Fact]
		public void TextHiddenBeforeAHideIsKeptOnPreserveAndSelectedOnReview()
		{
			Application app = NewApp("A secret note and a fox.");
			Range secret = app.ActiveDocument.Content;
			// The range runs from 2 to 8, end exclusive: in "A secret note", 's' is at index 2 and
			// 't' at index 7, so exactly "secret" is hidden.
			secret.SetRange(2, 8);
			secret.Font.Hidden = -1;
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.AddTextItems(new[] { Item("fox") });
				// With optConfirm only the earlier "secret" is hidden, fox stays shown, and
				// "secret" is selected from 2 to 8.
				Answering(app, pane.ToolControl, typeof(HideUnhideCtl), "btnApply", "optConfirm");
				Assert.Equal("secret", Hidden(app));
				Assert.Equal(2, app.Selection.Start);
				Assert.Equal(8, app.Selection.End);

				Answering(app, pane.ToolControl, typeof(HideUnhideCtl), "btnApply", "optRetain");
				// optRetain keeps the earlier hidden text and also hides fox.
				Assert.Equal("secretfox", Hidden(app));
			}
		}

		[Fact]
		public void FindButtonSelectsTheNextMatchOfTheSelectedItem()
		{
			Application app = NewApp("Codes AB-1234, fox, CD-5678.");
			AppHelpers.WordApp = app; // the pane takes Word's application when it is created
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.AddTextItems(new[] { Item("fox"), Item(@"[A-Z]{2}-\d{4}", regex: true) });
				var grid = (TenTec.Windows.iGridLib.iGrid)typeof(SimpleFormattableTextItemListCtl).GetField("grdItems", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(pane.ToolControl);
				grid.Rows[1].Selected = true;
				// In "Codes AB-1234" the caret at 7 falls after the 'A' at 6. The search therefore
				// cannot match AB-1234, and the next match is CD-5678.
				app.Selection.SetRange(7, 7);
				Answering(app, pane.ToolControl, typeof(SimpleFormattableTextItemListCtl), "btnFindNext");
				Assert.Equal("CD-5678", app.Selection.Range.Text);
			}
		}

		[Fact]
		public void RegularExpressionItemsHideTheirMatchesOrAllButThem()
		{
			Application app = NewApp("Room 12 and room 345.");
			using (var pane = new HideUnhideWizardTaskPane())
			{
				// "(" is not a valid .NET pattern. The asserted texts show that it matches nothing
				// while \d+ still works.
				pane.ToolControl.AddTextItems(new[] { Item(@"\d+", regex: true), Item("(", regex: true) });
				pane.ToolControl.SelectedAction = HideUnhideAction.HideExceptText;
				pane.Apply(app);
				Assert.Equal("Room  and room .", Hidden(app).TrimEnd('\r'));

				pane.ToolControl.SelectedAction = HideUnhideAction.Unhide;
				pane.Apply(app);
				pane.ToolControl.SelectedAction = HideUnhideAction.HideText;
				pane.Apply(app);
				// After unhiding, hiding the matches of \d+ hides "12" and "345".
				Assert.Equal("12345", Hidden(app));
			}
		}

		[Fact]
		public void ColourConditionsHideOnlyTextOfTheChosenHighlight()
		{
			Application app = NewApp("red green plain");
			Range content = app.ActiveDocument.Content;
			// Characters 0 to 3 are "red" and 4 to 9 are "green". Only yellow is chosen, so green
			// stays shown.
			content.SetRange(0, 3);
			content.HighlightColorIndex = WdColorIndex.wdYellow;
			content.SetRange(4, 9);
			content.HighlightColorIndex = WdColorIndex.wdBrightGreen;
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.HidingOption = HidingOption.HideByColor;
				pane.ToolControl.SelectedColors = new List<SelectedColor> { new SelectedColor(ColorSelectorColorType.NormalColor, WordColorIndexToColor((int)WdColorIndex.wdYellow)) };
				pane.Apply(app);
				Assert.Equal("red", Hidden(app));

			}
		}

		[Fact]
		public void TableColumnConditionsHideOnlyTheChosenColumns()
		{
			Application app = NewApp("before\r");
			Document doc = app.ActiveDocument;
			// A 2 × 3 table is added at the first paragraph.
			Table table = doc.Tables.Add(doc.Content.Paragraphs[1].Range, 2, 3);
			string[] texts = { "Name", "Qty", "Note", "pen", "2", "blue" };
			// Row i/3+1 and column i%3+1: for example, i = 4 fills row 2, column 2 with "2".
			for (int i = 0; i < 6; i++)
				table.Rows[i / 3 + 1].Cells[i % 3 + 1].Range.Text = texts[i];
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.HidingOption = HidingOption.HideByContent;
				pane.ToolControl.HideByContentType = HideByContentType.Tables;
				pane.ToolControl.HideByContentTableOptions = new HideUnhideTableContentOptions
				{
					ColumnIncludeConditions = new List<IHideUnhideTableColumnConditions> { new HideUnhideTableColumnWithHeaderTextExact { HeaderText = "Note" }, new HideUnhideTableColumnWithIndex { Index = 1 } },
				};
				// The result hides column 1 (Name, pen) and column 3 (Note, blue). This shows
				// Index = 1 selects the first column, while Qty and 2 stay shown.
				pane.Apply(app);
				// Cell-end '\a' and paragraph marks are removed before comparing.
				Assert.Equal("NameNotepenblue", Hidden(app).Replace("\a", "").Replace("\r", ""));
			}
		}

		[Fact]
		public void HidingAllButTextBoxesLeavesTheAnchorOfATextBoxShown()
		{
			string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName() + ".docx");
			// The paragraph holds a VML text box containing "box" and then a run "body".
			using (var docx = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
				docx.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:v=\"urn:schemas-microsoft-com:vml\"><w:body><w:p>"
					+ "<w:r><w:pict><v:shape><v:textbox><w:txbxContent><w:p><w:r><w:t>box</w:t></w:r></w:p></w:txbxContent></v:textbox></v:shape></w:pict></w:r><w:r><w:t>body</w:t></w:r></w:p></w:body></w:document>");
			Application app = WordStandIn.CreateApplication();
			app.Documents.Open(path);
			using (var pane = new HideUnhideWizardTaskPane())
			{
				pane.ToolControl.HidingOption = HidingOption.HideByContent;
				pane.ToolControl.HideByContentType = HideByContentType.Textboxes;
				pane.ToolControl.SelectedAction = HideUnhideAction.HideExceptText;
				pane.Apply(app);
				Assert.Equal("body", Hidden(app).TrimEnd('\r'));
				// The text box's anchor range must stay unhidden even though the body text around
				// it is hidden.
				Assert.Equal(0, app.ActiveDocument.Content.ShapeRange.Cast<Shape>().Single().Anchor.Font.Hidden);
			}
		}
	}
}
