/*
 * Covers DTP selection commands from start to storage: a command built from selected text through
 * the DTP pane and its editor dialog, and XML round trips through
 * DtpToolsSelectionCommandReaderWriter. It also covers how bare numbers and clashing effects are
 * read, how DtpToolsCommandListMerger adds commands and drops taken hot keys, and the tab and
 * command editor dialogs. The Word application from WordStandIn.CreateApplication is bound to
 * WordMeasurementConvertor before reading, which decides the unit bare numbers are taken in.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using AddinExpress.MSO;
using AddinExpress.WD;
using JaldeNia.UI;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// DTP selection commands made from the selection in the pane, in their persisted form
	// (DtpToolsSelectionCommandReaderWriter) and the rules by which commands join a list.
	public class DtpToolsCommandTests
	{
		static readonly HotKey CtrlAltH = new HotKey { Control = true, Alt = true, KeyCode = Keys.H };

		/// <summary>
		/// Binds the shared measurement convertor to a new Word application before building the
		/// reader/writer, since reading measurements depends on that binding; tests that only need
		/// the binding call this and ignore the result.
		/// </summary>
		static DtpToolsSelectionCommandReaderWriter CreateReaderWriter()
		{
			var app = WordStandIn.CreateApplication();
			WordMeasurementConvertor.Instance.SetApplicationObject(app);
			return new DtpToolsSelectionCommandReaderWriter(app);
		}

		static DtpToolsSelectionCommandFormattingAction Action(WordFormattingType type, object settings, bool active = true)
		{
			return new DtpToolsSelectionCommandFormattingAction { FormattingType = type, Settings = settings, Active = active };
		}

		/// <summary>
		/// Minimal persisted command: a fixed name, the hot key text and the given action elements.
		/// </summary>
		static XElement Command(string hotKey, params XElement[] actions)
		{
			return new XElement("command", new XElement("name", "n"), new XElement("hotkey", hotKey), new XElement("actions", actions));
		}

		/// <summary>
		/// Action element with a type attribute and enabled set to true; the content becomes its
		/// child elements.
		/// </summary>
		static XElement ActionElement(string type, params object[] content)
		{
			return new XElement("action", new XAttribute("type", type), new XAttribute("enabled", "true"), content);
		}

		[Fact]
		public void CommandAddedFromTheSelectionInThePaneHoldsItsFormattingWithTheLateBoundLigatures()
		{
			var app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Heading\rBody text\r";
			Range heading = doc.Content.Paragraphs[1].Range;
			heading.Font.Size = 16;
			// Word uses -1 for true in its font properties.
			heading.Font.Bold = -1;
			heading.ParagraphFormat.LeftIndent = 36;
			heading.Select();
			// Ligatures are applied by running a command first, so the heading carries them when
			// the new command is made from it.
			var ligatures = new DtpToolsSelectionCommandCustom("Ligatures", "", new HotKey());
			ligatures.FormattingActions.Add(Action(WordFormattingType.FontLigatures, WordFontLigatures.All));
			new DtpToolsSelectionCommandRunner().RunCommand(ligatures, app.Selection, app);
			var module = new AddinModule();
			module.Startup(app);
			try
			{
				module.GetComponents<ADXRibbonButton>().First(b => b.Caption == Properties.Resources.Tool_DtpTools_Title).PerformClick();
				var pane = (DtpToolsTaskPane)module.GetComponents<ADXWordTaskPanesCollectionItem>()
					.First(i => i.TaskPaneClassName == typeof(DtpToolsTaskPane).FullName).CurrentTaskPaneInstance;
				var ticked = new[] { WordFormattingType.FontSize, WordFormattingType.FontStyle, WordFormattingType.ParagraphLeftIndent, WordFormattingType.FontLigatures };
				// The add button opens the editor modally, so the dialog is filled and confirmed
				// from this timer, whose ticks still arrive through the modal message loop.
				using (var timer = new Timer { Interval = 50 })
				{
					timer.Tick += (sender, e) =>
					{
						foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
						{
							var dlg = form as DtpToolsCustomCommandEditorDlg;
							if (dlg == null)
							{
								form.Close(); // an error message: no command is made
								continue;
							}
							// Names the command, ticks the four formatting types to keep and
							// presses OK, which returns control to the click below.
							dlg.Title = "Heading";
							foreach (var type in ticked)
							{
								dlg.SetPropertyCheckedStatus(type, CheckState.Checked);
							}
							((Button)dlg.Controls.Find("btnOK", true)[0]).PerformClick();
						}
					};
					timer.Start();
					((Button)pane.SelectionToolsControl.Controls.Find("btnAdd", true)[0]).PerformClick();
				}

				var command = Assert.IsType<DtpToolsSelectionCommandCustom>(Assert.Single(pane.SelectionToolsControl.Commands));
				Assert.Equal("Heading", command.Name);
				// The 36 pt indent comes back as 1.27 cm (36 / 72 × 2.54) in the convertor's unit;
				// size and bold come back as 16 and WordFontStyle.Bold.
				Assert.Equal(new object[] { 16f, WordFontStyle.Bold, new WordMeasurementValue(1.27f, WordMeasurementUnit.Centimeters), WordFontLigatures.All },
					ticked.Select(t => command.FormattingActions.Single(a => a.FormattingType == t && a.Active).Settings));
			}
			finally
			{
				// Shuts the module down even when an assertion fails, so the module does not
				// outlive the test.
				module.Shutdown();
			}
		}

		[Fact]
		public void CustomCommandRoundTripsWithItsFormattingActions()
		{
			var rw = CreateReaderWriter();
			var tabs = new WordTabEditingSettings { ClearAllTabStops = true };
			tabs.AddTab(new WordMeasurementValue(2.5f, WordMeasurementUnit.Centimeters), WordTabAlignment.Decimal, WordTabLeader.Dots);
			var command = new DtpToolsSelectionCommandCustom("Tight heading", "Smaller, centred", CtrlAltH);
			command.FormattingActions.Add(Action(WordFormattingType.FontSize, 14f));
			// The inactive action must round-trip as well, since every original action has to be
			// found in what is read back.
			command.FormattingActions.Add(Action(WordFormattingType.FontName, "Arial", false));
			command.FormattingActions.Add(Action(WordFormattingType.ParagraphAlignment, WordParagraphAlignment.Centered));
			command.FormattingActions.Add(Action(WordFormattingType.ParagraphSpacingBefore, new WordMeasurementValue(6, WordMeasurementUnit.Points)));
			command.FormattingActions.Add(Action(WordFormattingType.ParagraphTabs, tabs));

			XElement element = rw.WriteElement(command);
			// Custom commands are written without an internal-id; built-in ones are identified by
			// it, as the next test shows.
			Assert.Null(element.Attribute("internal-id"));
			var read = Assert.IsType<DtpToolsSelectionCommandCustom>(rw.ReadElement(element));

			Assert.Equal(DtpToolsSelectionCommandType.Custom, read.Type);
			Assert.Equal("Tight heading", read.Name);
			Assert.Equal("Smaller, centred", read.Description);
			Assert.Equal(CtrlAltH, read.HotKey);
			Assert.Equal(command.FormattingActions.Count, read.FormattingActions.Count);
			foreach (var action in command.FormattingActions)
			{
				Assert.Contains(action, read.FormattingActions);
			}
		}

		[Fact]
		public void BuiltInCommandIsStoredByItsIdAndKeepsNameAndHotKey()
		{
			var rw = CreateReaderWriter();
			var command = new DtpToolsSelectionCommandBuiltin("toc-convert-to-text") { Name = "TOC to text", HotKey = CtrlAltH };

			XElement element = rw.WriteElement(command);
			Assert.Equal("toc-convert-to-text", (string)element.Attribute("internal-id"));
			var read = Assert.IsType<DtpToolsSelectionCommandBuiltin>(rw.ReadElement(element));

			Assert.Equal(DtpToolsSelectionCommandType.BuiltIn, read.Type);
			// The read command equals the written one, while a custom command with the same name
			// and hot key does not, so the command's kind takes part in equality.
			Assert.Equal(command, read);
			Assert.Equal("TOC to text", read.Name);
			Assert.Equal(CtrlAltH, read.HotKey);
			Assert.NotEqual<DtpToolsSelectionCommandBase>(command, new DtpToolsSelectionCommandCustom("TOC to text", null, CtrlAltH));
		}

		[Fact]
		public void ReadHotKeyNeedsAltOrShift()
		{
			var rw = CreateReaderWriter();
			var ctrlOnly = new HotKey { Control = true, KeyCode = Keys.D1 };
			var ctrlShift = new HotKey { Control = true, Shift = true, KeyCode = Keys.D1 };

			// A Ctrl-only hot key is dropped on reading and comes back empty; adding Shift keeps
			// it.
			Assert.True(rw.ReadElement(Command(ctrlOnly.ToPersistableString())).HotKey.IsEmpty);
			Assert.Equal(ctrlShift, rw.ReadElement(Command(ctrlShift.ToPersistableString())).HotKey);
		}

		[Fact]
		public void BareNumbersAreReadInEachValuesOwnUnit()
		{
			var rw = CreateReaderWriter();
			// Bare numbers are read in each value's unit: 1.5 for an indent becomes 1.5 cm, 6 for
			// spacing becomes 6 pt, and 1.27 for the default tab stop becomes 36 pt (1.27 / 2.54 ×
			// 72).
			var command = rw.ReadElement(Command("",
				ActionElement("para_leftindent", new XElement("value", "1.5")),
				ActionElement("para_spacingbefore", new XElement("value", "6")),
				ActionElement("para_tabs",
					new XElement("option", new XAttribute("name", "set-default"), new XAttribute("enabled", "true"), new XElement("value", "1.27")),
					new XElement("custom-tabs",
						new XElement("custom-tab", new XElement("position", new XElement("value", "2"))),
						new XElement("custom-tab", new XElement("position", new XElement("value", "two"))),
						new XElement("custom-tab", new XElement("position", new XElement("value", "10 mm")))))));
			var settings = command.FormattingActions.ToDictionary(a => a.FormattingType, a => a.Settings);

			Assert.Equal(new WordMeasurementValue(1.5f, WordMeasurementUnit.Centimeters), settings[WordFormattingType.ParagraphLeftIndent]);
			Assert.Equal(new WordMeasurementValue(6, WordMeasurementUnit.Points), settings[WordFormattingType.ParagraphSpacingBefore]);
			var tabs = (WordTabEditingSettings)settings[WordFormattingType.ParagraphTabs];
			Assert.True(tabs.SetDefaultTabStops);
			Assert.Equal(36f, tabs.DefaultTabStop, 2);
			// The unparsable position "two" is dropped, and a number with its own unit keeps it
			// (10 mm), leaving two tabs.
			Assert.Equal(new[] { new WordMeasurementValue(2, WordMeasurementUnit.Centimeters), new WordMeasurementValue(10, WordMeasurementUnit.Millimeters) },
				tabs.CustomTabs.Select(t => t.Position));
		}

		[Fact]
		public void OfTwoExclusiveFontEffectsReadOnlyTheFirstStaysOn()
		{
			var rw = CreateReaderWriter();
			// Both effects arrive switched on; the read keeps strikethrough and turns double
			// strikethrough off, as the asserts below require.
			var command = rw.ReadElement(Command("",
				ActionElement("font_doublestrikethrough", new XElement("value", "true")),
				ActionElement("font_strikethrough", new XElement("value", "true"))));
			var settings = command.FormattingActions.ToDictionary(a => a.FormattingType, a => a.Settings);

			Assert.Equal(true, settings[WordFormattingType.FontStrikethrough]);
			Assert.Equal(false, settings[WordFormattingType.FontDoubleStrikethrough]);
		}

		[Fact]
		public void CommandsJoinAListOnceAndAHotKeyTakenLosesIt()
		{
			var ctrlAltJ = new HotKey { Control = true, Alt = true, KeyCode = Keys.J };
			var first = new DtpToolsSelectionCommandCustom("A", "", CtrlAltH);
			var list = new List<DtpToolsSelectionCommandBase> { first };
			var sameAsFirst = first.Clone();
			var clashing = new DtpToolsSelectionCommandCustom("B", "", CtrlAltH);
			var free = new DtpToolsSelectionCommandCustom("C", "", ctrlAltJ);
			var clashingInSamePass = new DtpToolsSelectionCommandBuiltin("toc-convert-to-text") { HotKey = ctrlAltJ };

			// Trace: sameAsFirst equals first and is skipped. Clashing is added but loses
			// Ctrl+Alt+H, held by first, and free is added with Ctrl+Alt+J. ClashingInSamePass
			// then loses Ctrl+Alt+J to free, added earlier in the same call. Merge returns only
			// the added commands, and the list grows to four.
			var added = DtpToolsCommandListMerger.Merge(list, new[] { sameAsFirst, clashing, free, clashingInSamePass });

			Assert.Equal(new DtpToolsSelectionCommandBase[] { clashing, free, clashingInSamePass }, added);
			Assert.Equal(4, list.Count);
			Assert.Equal(CtrlAltH, first.HotKey);
			Assert.True(clashing.HotKey.IsEmpty);
			Assert.Equal(ctrlAltJ, free.HotKey);
			Assert.True(clashingInSamePass.HotKey.IsEmpty);
			// Merging a copy of a command already present adds nothing.
			Assert.Empty(DtpToolsCommandListMerger.Merge(list, new[] { first.Clone() }));
		}

		[Fact]
		public void TabEditorGivesBackTheTabsItShowsAndReadsBareNumbersInWordsUnit()
		{
			CreateReaderWriter(); // binds the measurement convertor to a Word whose unit is the centimetre
			// 36 pt default tab stop and one 2.5 cm decimal tab, which the dialog should give back
			// unchanged.
			var settings = new WordTabEditingSettings { SetDefaultTabStops = true, DefaultTabStop = 36f };
			settings.AddTab(new WordMeasurementValue(2.5f, WordMeasurementUnit.Centimeters), WordTabAlignment.Decimal, WordTabLeader.Dots);
			using (var dlg = new WordTabEditorDlg { TabEditingSettings = settings })
			{
				dlg.Show();
				((Button)dlg.AcceptButton).PerformClick();
				var result = dlg.TabEditingSettings;
				// The dialog returns new settings rather than the instance it was given.
				Assert.NotSame(settings, result);
				Assert.Equal(36f, result.DefaultTabStop, 3);
				Assert.Equal(settings.CustomTabs, result.CustomTabs);

				// A bare 2 is read in Word's unit, centimetres: 2 × 72 / 2.54 ≈ 56.69 pt.
				dlg.Controls.Find("txtDefaultTabStop", true)[0].Text = "2";
				((Button)dlg.AcceptButton).PerformClick();
				Assert.Equal(2 * 72 / 2.54f, dlg.TabEditingSettings.DefaultTabStop, 3);
			}
		}

		[Fact]
		public void CommandEditorGivesWordsValueForAMultipleLineSpacingEnteredInIt()
		{
			var app = WordStandIn.CreateApplication();
			using (var dlg = new DtpToolsCustomCommandEditorDlg(new AddinModule()) { WordApp = app })
			{
				// 1.5 lines of multiple spacing; Word's value for it is 1.5 × 12 = 18 pt, kept
				// beside the converted 1.5.
				dlg.SetPropertyParameters(WordFormattingType.ParagraphLineSpacing,
					new WordParagraphLineSpacingValue(1.5f, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Multiple), CheckState.Checked);

				var lineSpacing = dlg.GetRealValues().Single(v => v.FormattingType == WordFormattingType.ParagraphLineSpacing);
				Assert.Equal(new object[] { 1.5f, 18f }, new object[] { lineSpacing.ConvertedValue, lineSpacing.WordValue });
			}
		}
	}
}
