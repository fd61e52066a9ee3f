using System.Linq;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	// The preflight checker: the pane's manager runs a profile's checks over a document made in the
	// Word stand-in, lists the matches and corrects them.
	public class PreflightCheckerTests
	{
		static Range R(Document d, int s, int e) => WordStandIn.Wrap(WordStandIn.ModelOf(d).Range(s, e));

		/// <summary>
		/// Every available check is set explicitly, so any check not passed in is switched off
		/// whatever the new profile's defaults are; Profile(PfcCheckType.TabCharacters) leaves only
		/// the tab check active.
		/// </summary>
		static PfcProfile Profile(params PfcCheckType[] active)
		{
			var profile = new PfcProfile();
			foreach (PfcCheckType t in PfcHelpers.GetAvailableChecks())
				profile.SetCheckActiveStatus(t, active.Contains(t));
			return profile;
		}

		static Document NewDoc(out Application app, string text)
		{
			app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = text;
			return doc;
		}

		/// <summary>
		/// Tests set fields on the returned object and then call Check, so they expect these
		/// changes to reach the analyzer through the profile.
		/// </summary>
		static T Params<T>(PfcProfile profile, PfcCheckType t) => (T)profile.GetCheckSettings(t).Parameters;

		// The pane's own path: analyze with the profile, then fix every match with its default option.
		static System.Collections.Generic.List<PfcMatchRecord> Check(Application app, Document doc, PfcProfile profile)
		{
			var analyzer = new PfcDocumentAnalyzer(app, 16);
			analyzer.ConfigureFromProfile(profile);
			analyzer.Analyze(doc, app.Selection, null);
			return analyzer.FoundIssues;
		}

		static string Fix(Application app, Document doc, PfcProfile profile, System.Collections.Generic.List<PfcMatchRecord> found)
		{
			// One scope per check type, each carrying that check's own parameters; every record is
			// given its match's default option type, so the result is what the pane would apply if
			// the user changed nothing in the lists.
			var scopes = found.GroupBy(r => r.Match.CheckType).Select(g => new PfcMatchProcessorScope(g.Key,
				g.Select(r => new PfcMatchRecordProcessingInfo { MatchRecord = r, ModificationOption = r.Match.DefaultModificationOption.Type }).ToList(),
				profile.GetCheckSettings(g.Key).Parameters)).ToList();
			// The whole document is processed with a token that is never cancelled; the full
			// content text is returned so asserts can compare it, trailing paragraph mark
			// included.
			new PfcMatchProcessor(app, 16) { ProcessingScopes = scopes }.Process(doc, JaldeNia.Office.Word.WordDocumentExtendedScope.EntireDocument, app.Selection, null, null, System.Threading.CancellationToken.None);
			return doc.Content.Text;
		}

		/// <summary>
		/// The text under each match's working range, in the order the analyzer reported the
		/// matches.
		/// </summary>
		static string[] Texts(System.Collections.Generic.List<PfcMatchRecord> found) => found.Select(r => r.Match.WorkingRange.Text).ToArray();

		[Fact]
		public void ExcessiveSpacesAtEdgesAndBesidePunctuationAreRemovedAndLongRunsShortened()
		{
			// Offsets: a leading space at 0, a space before "," at 4, three spaces at 9–11, a
			// space after ";" at 19 and a space before the paragraph break at 24, which gives the
			// five matches asserted next.
			Document doc = NewDoc(out Application app, " One ,two   three.; four \rFive");
			var profile = Profile(PfcCheckType.ExcessiveSpaces);
			var p = Params<PfcCheckParamsExcessiveSpaces>(profile, PfcCheckType.ExcessiveSpaces);
			p.RemoveAtStartEnd = p.RemoveBeforePunctuation = p.RemoveAfterPunctuation = true;
			p.RemoveBeforePunctuationChars = ",";
			p.RemoveAfterPunctuationChars = ";";
			var found = Check(app, doc, profile);
			Assert.Equal(new[] { " ", " ", "   ", " ", " " }, Texts(found));
			// The three-space run gets a different default option from the four single spaces: the
			// expected text shows the singles removed and the run shortened to one space.
			Assert.Equal(new[] { 32, 32, 1, 32, 32 }, found.Select(r => r.Match.DefaultModificationOption.Type).ToArray());
			Assert.Equal("One,two three.;four\rFive\r", Fix(app, doc, profile, found));
		}

		[Fact]
		public void TabsAtLineStartAndBeforeABreakAreRemovedWithTheirSpaces()
		{
			// The first tab starts the line; the second comes after a space and before "\r", and
			// that space is reported and removed together with it as the single match " \t".
			Document doc = NewDoc(out Application app, "\tOne two \t\rThree");
			var profile = Profile(PfcCheckType.TabCharacters);
			var found = Check(app, doc, profile);
			Assert.Equal(new[] { "\t", " \t" }, Texts(found));
			Assert.Equal("One two\rThree\r", Fix(app, doc, profile, found));
		}

		[Theory]
		[InlineData(0, 0, "abcde\r")]
		[InlineData(1, 2, "a bc\u200Cde\r")]
		public void ZeroWidthSpacesAndNonJoinersAreFoundAndFixedByTheirDefaultAction(int zwsp, int zwnj, string expected)
		{
			// With actions 0 and 0 both characters are removed. With 1 and 2 the zero-width space
			// becomes an ordinary space and the non-joiner stays, as the inline data expects.
			Document doc = NewDoc(out Application app, "a\u200Bbc\u200Cde");
			var profile = Profile(PfcCheckType.ZeroWidthSpaces, PfcCheckType.ZeroWidthNonJoiners);
			Params<PfcCheckParamsZwsp>(profile, PfcCheckType.ZeroWidthSpaces).DefaultAction = (PfcDefaultZwspAction)zwsp;
			Params<PfcCheckParamsZwnj>(profile, PfcCheckType.ZeroWidthNonJoiners).DefaultAction = (PfcDefaultZwnjAction)zwnj;
			var found = Check(app, doc, profile);
			Assert.Equal(new[] { PfcCheckType.ZeroWidthSpaces, PfcCheckType.ZeroWidthNonJoiners }, found.Select(r => r.Match.CheckType).ToArray());
			Assert.Equal(expected, Fix(app, doc, profile, found));
		}

		[Fact]
		public void FootnotesAfterListedPunctuationMoveBeforeIt()
		{
			Document doc = NewDoc(out Application app, "One, two.");
			// The mark inserted at 4 follows "," (offset 3). It shifts "." to 9, so the second
			// mark at 10 follows ".". Only "," is listed as punctuation, so only the first mark is
			// found and moved in front of its comma.
			WordStandIn.ModelOf(doc).AddNote(WordStandIn.ModelOf(R(doc, 4, 4)), 2, "a");
			WordStandIn.ModelOf(doc).AddNote(WordStandIn.ModelOf(R(doc, 10, 10)), 2, "b");
			var profile = Profile(PfcCheckType.FootnoteShiftBeforePunctuation);
			Params<PfcCheckParamsFootnoteShiftBefore>(profile, PfcCheckType.FootnoteShiftBeforePunctuation).PunctuationMarks = ",";
			var found = Check(app, doc, profile);
			Assert.Single(found);
			Assert.Equal("One\u0002, two.\u0002\r", Fix(app, doc, profile, found));
		}

		[Theory]
		[InlineData("TOC \\o \\h", true)]
		[InlineData("TOC \\o", true)]
		[InlineData("TOC \\o \\n", false)]
		public void TablesOfContentsLackingTheFieldsTheirSwitchesAskForAreConvertedToText(string code, bool isFalse)
		{
			Document doc = NewDoc(out Application app, "\u0013" + code + "\u0014Intro\t1\r\u0015Body");
			var profile = Profile(PfcCheckType.FalseTocs);
			var found = Check(app, doc, profile);
			Assert.Equal(isFalse ? 1 : 0, found.Count);
			if (isFalse)
				Assert.Equal("Intro\t1\rBody\r", Fix(app, doc, profile, found));
		}

		[Fact]
		public void ARunOfThreeFootnoteMarksMovesAfterThePunctuationAsOne()
		{
			Document doc = NewDoc(out Application app, "One.");
			// Each insertion lands right after the previous mark: at 3 before ".", then at 4 and 5
			// behind the first and second marks, giving three adjacent marks.
			foreach (int at in new[] { 3, 4, 5 })
				WordStandIn.ModelOf(doc).AddNote(WordStandIn.ModelOf(R(doc, at, at)), 2, "n");
			// After the first comma goes in at 4, the third mark moves from 5 to 6, hence the
			// second insertion at 6; the asserted text confirms the layout.
			R(doc, 4, 4).InsertAfter(",");
			R(doc, 6, 6).InsertAfter(",");
			Assert.Equal("One\u0002,\u0002,\u0002.\r", doc.Content.Text);
			var profile = Profile(PfcCheckType.FootnoteShiftAfterPunctuation);
			Params<PfcCheckParamsFootnoteShiftAfter>(profile, PfcCheckType.FootnoteShiftAfterPunctuation).PunctuationMarks = ".";
			var found = Check(app, doc, profile);
			// The whole run of marks and commas is treated as one unit and ends up after ".", with
			// the commas still between the marks.
			Assert.Equal("One.\u0002,\u0002,\u0002\r", Fix(app, doc, profile, found));
		}

		[Fact]
		public void ATableOfContentsWithPageReferencesThatOmitsSomeLevelsPageNumbersIsNotFalse()
		{
			// Here the \n switch with levels 2-3 and a PAGEREF field inside the entry give the
			// page numbers the switches ask for, so no match is reported.
			Document doc = NewDoc(out Application app, "\u0013TOC \\o \\n 2-3\u0014Intro\t\u0013PAGEREF _Toc1\u00141\u0015\r\u0015Body");
			Assert.Empty(Check(app, doc, Profile(PfcCheckType.FalseTocs)));
		}

		[Fact]
		public void AHiddenZeroWidthSpaceIsSkippedAndALaterVisibleOneFound()
		{
			Document doc = NewDoc(out Application app, "a\u200Bb\u200Bc");
			// -1 is Word's true value; only the zero-width space at offset 1 is hidden, so the one
			// at 3 is the only match.
			R(doc, 1, 2).Font.Hidden = -1;
			var found = Check(app, doc, Profile(PfcCheckType.ZeroWidthSpaces));
			Assert.Equal(new[] { 3 }, found.Select(r => r.Match.WorkingRange.Start).ToArray());
		}

		[Fact]
		public void ARunWhoseFontDiffersFromItsParagraphIsNormalizedToTheMajority()
		{
			// The majority font is read from the first word before the second word (offsets 5–9)
			// is given another font name and a size one point larger.
			Document doc = NewDoc(out Application app, "Aaaa bbbb cccc dddd.\rNext");
			string majority = R(doc, 0, 4).Font.Name;
			R(doc, 5, 9).Font.Name = "Odd Sans";
			R(doc, 5, 9).Font.Size = R(doc, 0, 4).Font.Size + 1;
			var profile = Profile(PfcCheckType.ParagraphFormatVariations);
			var p = Params<PfcCheckParamsVarParas>(profile, PfcCheckType.ParagraphFormatVariations);
			p.DefaultAction = PfcDefaultVarParasAction.NormalizeAll;
			p.FontSizeNormalization = PfcFontSizeNormalization.NormalizeOnePointDiff;
			var found = Check(app, doc, profile);
			Assert.Single(found);
			Fix(app, doc, profile, found);
			// With NormalizeAll and one-point size normalization, both the odd name and the
			// one-point size difference are brought back to the first word's values.
			Assert.Equal(new object[] { majority, R(doc, 0, 4).Font.Size }, new object[] { R(doc, 5, 9).Font.Name, R(doc, 5, 9).Font.Size });
		}

		[Fact]
		public void ADefaultToNormalizeFontAndColourNormalizesBothWhereTheSizeDiffersToo()
		{
			Document doc = NewDoc(out Application app, "Aaaa bbbb cccc dddd.\rNext");
			string majority = R(doc, 0, 4).Font.Name;
			R(doc, 5, 9).Font.Name = "Odd Sans";
			R(doc, 5, 9).Font.Size = R(doc, 0, 4).Font.Size + 1;
			// The same run as above, now also with a different colour; the size is still one point
			// larger.
			R(doc, 5, 9).Font.Color = (WdColor)255;
			var profile = Profile(PfcCheckType.ParagraphFormatVariations);
			var p = Params<PfcCheckParamsVarParas>(profile, PfcCheckType.ParagraphFormatVariations);
			p.DefaultAction = PfcDefaultVarParasAction.NormalizeFontAndColor;
			p.FontSizeNormalization = PfcFontSizeNormalization.NormalizeOnePointDiff;
			Fix(app, doc, profile, Check(app, doc, profile));
			// NormalizeFontAndColor restores name and colour but leaves the size one point above
			// the first word's, even with one-point size normalization set.
			Assert.Equal(new object[] { majority, R(doc, 0, 4).Font.Color, R(doc, 0, 4).Font.Size + 1 }, new object[] { R(doc, 5, 9).Font.Name, R(doc, 5, 9).Font.Color, R(doc, 5, 9).Font.Size });
		}

		[Fact]
		public void FixedHeightRowsAreFoundAndMadeMinimumHeight()
		{
			Document doc = NewDoc(out Application app, "x");
			// A table of two rows and one column at the start of the document; RowOf reaches a row
			// through the range of its only cell.
			Table table = doc.Tables.Add(R(doc, 0, 0), 2, 1);
			Rows RowOf(int i) => table.Rows[i].Cells[1].Range.Rows;
			RowOf(1).HeightRule = WdRowHeightRule.wdRowHeightExactly;
			var profile = Profile(PfcCheckType.RowHeights);
			Params<PfcCheckParamsRowHeights>(profile, PfcCheckType.RowHeights).DefaultAction = PfcDefaultRowHeightAction.FixedHeightToMinHeight;
			var found = Check(app, doc, profile);
			Assert.Single(found);
			Fix(app, doc, profile, found);
			// Only the exact-height row is found and changed to at-least; the untouched second row
			// keeps the auto rule.
			Assert.Equal(new[] { WdRowHeightRule.wdRowHeightAtLeast, WdRowHeightRule.wdRowHeightAuto }, new[] { RowOf(1).HeightRule, RowOf(2).HeightRule });
		}

		[Fact]
		public void TheRowHeightEditorShowingTheFixedAndMinimumScopeReadsAndWritesBackAFixedScopeWithItsFixedToMinimumAction()
		{
			// Each call builds a fresh profile, so the settings read into the editor and the
			// settings written to never share a parameter object.
			PfcCheckSettings Settings(PfcDefaultRowHeightScope scope, PfcDefaultRowHeightAction action)
			{
				PfcCheckSettings s = Profile(PfcCheckType.RowHeights).GetCheckSettings(PfcCheckType.RowHeights);
				((PfcCheckParamsRowHeights)s.Parameters).RowScope = scope;
				((PfcCheckParamsRowHeights)s.Parameters).DefaultAction = action;
				return s;
			}
			using (var editor = new PfcOptionEditorRowHeight())
			{
				editor.ReadFrom(Settings(PfcDefaultRowHeightScope.FixedAndMinHeight, PfcDefaultRowHeightAction.Highlight));
				// The second ReadFrom must replace what the first one showed, so the editor then
				// holds the fixed scope and the fixed-to-minimum action.
				editor.ReadFrom(Settings(PfcDefaultRowHeightScope.FixedHeight, PfcDefaultRowHeightAction.FixedHeightToMinHeight));
				PfcCheckSettings written = Settings(PfcDefaultRowHeightScope.FixedAndMinHeight, PfcDefaultRowHeightAction.Ignore);
				// The target starts with another scope and action, so the assert proves that
				// WriteTo overwrote both with the values from the last read.
				editor.WriteTo(written);
				var p = (PfcCheckParamsRowHeights)written.Parameters;
				Assert.Equal(new object[] { PfcDefaultRowHeightScope.FixedHeight, PfcDefaultRowHeightAction.FixedHeightToMinHeight }, new object[] { p.RowScope, p.DefaultAction });
			}
		}

		[Fact]
		public void HiddenTextSetToHighlightIsHighlightedDocumentWideAndStaysHidden()
		{
			Document doc = NewDoc(out Application app, "One two three");
			R(doc, 4, 7).Font.Hidden = -1;
			doc.ActiveWindow.View.ShowHiddenText = true;
			// The parameters are built directly, not taken from a profile, and turquoise is chosen
			// as the highlight colour.
			var p = new PfcCheckParamsHiddenText();
			p.DefaultAction = PfcDefaultHiddenTextAction.Highlight;
			p.HighlightColor = (int)WdColorIndex.wdTurquoise;
			// Hidden text is fixed document-wide: the processor gets the check's scope with no matches.
			var scope = new PfcMatchProcessorScope(PfcCheckType.HiddenText, new System.Collections.Generic.List<PfcMatchRecordProcessingInfo>(), p);
			new PfcMatchProcessor(app, 16) { ProcessingScopes = new System.Collections.Generic.List<PfcMatchProcessorScope> { scope } }.Process(doc, JaldeNia.Office.Word.WordDocumentExtendedScope.EntireDocument, app.Selection, null, null, System.Threading.CancellationToken.None);
			// The hidden run at 4–7 stays hidden and is highlighted turquoise, while the visible
			// "One" at 0–3 gets no highlight.
			Assert.Equal(new object[] { -1, WdColorIndex.wdTurquoise, WdColorIndex.wdNoHighlight }, new object[] { R(doc, 4, 7).Font.Hidden, R(doc, 4, 7).HighlightColorIndex, R(doc, 0, 3).HighlightColorIndex });
		}

		[Fact]
		public void PaneChecksTheDocumentAndCorrectsWhatItFound()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "One  two.\tThree hid high hy\u001Fphen end X.";
			R(doc, 16, 19).Font.Hidden = -1;
			R(doc, 20, 24).HighlightColorIndex = WdColorIndex.wdYellow;
			WordStandIn.ModelOf(doc).AddNote(WordStandIn.ModelOf(R(doc, 38, 38)), 2, "note");
			doc.ActiveWindow.View.ShowHiddenText = true;

			using (var ctl = new WordPreflightCheckerCtl())
			{
				var manager = new WordPreflightCheckerCtlUiManager(ctl) { AppObject = app };
				var profile = Profile(PfcCheckType.ExcessiveSpaces, PfcCheckType.TabCharacters,
					PfcCheckType.HiddenText, PfcCheckType.HighlightedText, PfcCheckType.OptionalHyphens, PfcCheckType.FootnoteShiftAfterPunctuation);
				((PfcCheckParamsHiddenText)profile.GetCheckSettings(PfcCheckType.HiddenText).Parameters).DefaultAction = PfcDefaultHiddenTextAction.Unhide;
				((PfcCheckParamsHighlightedText)profile.GetCheckSettings(PfcCheckType.HighlightedText).Parameters).DefaultAction = PfcDefaultHighlightedTextAction.ClearHighlight;
				ctl.Profiles = new System.Collections.Generic.List<PfcProfile> { profile };
				manager.CheckDocument();
				// Only these three lists hold rows. Hidden text, highlighting and optional hyphens
				// are still corrected by CorrectDocument, as the asserts after it show.
				Assert.Equal(new[] { PfcCheckType.TabCharacters, PfcCheckType.ExcessiveSpaces, PfcCheckType.FootnoteShiftAfterPunctuation },
					ctl.ResultLists.Where(l => l.HasResults).Select(l => l.CheckType).ToArray());
				manager.CorrectDocument();
				// Tabs are listed unticked by default (their check's DefaultUncheckAll).
				Assert.Equal("One two.\tThree hid high hyphen end X.\u0002\r", doc.Content.Text);
				// Offsets are one lower than when the text was set up, because one of the two
				// spaces after "One" was removed.
				Assert.Equal(0, R(doc, 15, 18).Font.Hidden);
				Assert.Equal(WdColorIndex.wdNoHighlight, R(doc, 19, 23).HighlightColorIndex);
				Assert.Empty(ctl.ResultLists);
			}
		}

		[Fact]
		public void ShowListFillsTheHiddenTextListWithTheDocumentsHiddenRuns()
		{
			Document doc = NewDoc(out Application app, "One two three four five");
			R(doc, 4, 7).Font.Hidden = -1;
			R(doc, 14, 18).Font.Hidden = -1;
			doc.ActiveWindow.View.ShowHiddenText = true;
			using (var form = new System.Windows.Forms.Form())
			{
				var ctl = new WordPreflightCheckerCtl { Dock = System.Windows.Forms.DockStyle.Fill };
				form.Controls.Add(ctl);
				form.Show();
				var manager = new WordPreflightCheckerCtlUiManager(ctl) { AppObject = app };
				ctl.Profiles = new System.Collections.Generic.List<PfcProfile> { Profile(PfcCheckType.HiddenText) };
				manager.CheckDocument();
				// Only the hidden-text check is active, so there is exactly one result list.
				PfcResultsListCtl list = ctl.ResultLists.Single();
				// The check counts the hidden passages; by default it lists none of them.
				Assert.Equal(new object[] { 2, false }, new object[] { list.GetFoundIssueCount(), list.HasResults });
				// The single button in the list's flow panels is the one that shows the hidden
				// passages.
				System.Windows.Forms.Button showList = list.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<System.Windows.Forms.Button>()).Single();
				Assert.Equal(Properties.Resources.PreflightChecker_Settings_HiddenText_ShowList, showList.Text);
				showList.PerformClick();
				TenTec.Windows.iGridLib.iGrid grid = list.Controls.OfType<TenTec.Windows.iGridLib.iGrid>().Single();
				// Each grid row keeps its match record in the first cell's AuxValue; the two rows
				// hold the hidden runs at 4–7 and 14–18, in document order.
				Assert.Equal(new[] { "two", "four" }, grid.Rows.Cast<TenTec.Windows.iGridLib.iGRow>().Select(r => ((PfcMatchRecord)r.Cells[0].AuxValue).Match.WorkingRange.Text).ToArray());
				// The list reports what the check's action does to the whole document; Ignore does nothing.
				Assert.Null(list.GetProcessingScope());
			}
		}

		[Fact]
		public void AListOfAnUncheckAllCheckStartsUntickedAndCorrectsATickedRowWithTheActionAndColourChosenInIt()
		{
			Document doc = NewDoc(out Application app, "\tOne two\tthree");
			using (var ctl = new WordPreflightCheckerCtl())
			{
				var manager = new WordPreflightCheckerCtlUiManager(ctl) { AppObject = app };
				var profile = Profile(PfcCheckType.TabCharacters);
				// DefaultUncheckAll is set on the check's parameters before the check runs, so
				// both tab rows come up unticked.
				Params<PfcCheckParamsTabs>(profile, PfcCheckType.TabCharacters).DefaultUncheckAll = true;
				ctl.Profiles = new System.Collections.Generic.List<PfcProfile> { profile };
				manager.CheckDocument();
				PfcResultsListCtl list = ctl.ResultLists.Single();
				TenTec.Windows.iGridLib.iGrid grid = list.Controls.OfType<TenTec.Windows.iGridLib.iGrid>().Single();
				Assert.Equal(new object[] { false, false }, grid.Rows.Cast<TenTec.Windows.iGridLib.iGRow>().Select(r => r.Cells[0].Value).ToArray());
				// The second tab would be replaced with a space: the list's Action box makes it highlighted, in the colour of its colour box.
				var boxes = list.Controls.OfType<System.Windows.Forms.FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<System.Windows.Forms.ComboBox>()).ToList();
				System.Windows.Forms.ComboBox action = boxes.Single(b => !(b is JaldeNia.UI.WordColorPickerComboBox));
				action.SelectedItem = PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
				boxes.OfType<JaldeNia.UI.WordColorPickerComboBox>().Single().SelectedColors = new JaldeNia.UI.WordColorPickerComboBox.SelectedColor(JaldeNia.UI.ColorSelectorColorType.NormalColor, JaldeNia.UI.ColorSelector.WordColorIndexToColor((int)WdColorIndex.wdTurquoise));
				// Ticking only the second row leaves the first tab untouched by CorrectDocument.
				grid.Rows[1].Cells[0].Value = true;
				manager.CorrectDocument();
				Assert.Equal("\tOne two\tthree\r", doc.Content.Text);
				// The text is unchanged because the chosen action highlights instead of replacing;
				// the range 7–10 spans the second tab at 8, and the first tab's range at 0–2 stays
				// unhighlighted.
				Assert.Equal(new[] { WdColorIndex.wdNoHighlight, WdColorIndex.wdTurquoise }, new[] { R(doc, 0, 2).HighlightColorIndex, R(doc, 7, 10).HighlightColorIndex });
			}
		}

		[Fact]
		public void CheckDocumentListsUnreferencedAndStrayBookmarksButNotOneAFieldRefersTo()
		{
			// Offsets: field begin at 0, code "REF Used \h" at 1–11, separator at 12, result "x"
			// at 13, field end at 14, and " Text" from 15.
			Document doc = NewDoc(out Application app, "\u0013REF Used \\h\u0014x\u0015 Text");
			doc.Bookmarks.Add("Used", R(doc, 15, 17));
			doc.Bookmarks.Add("Spare", R(doc, 17, 19));
			doc.Bookmarks.Add("OLE_LINK1", R(doc, 19, 20));
			var found = Check(app, doc, Profile(PfcCheckType.RedundantBookmarks));
			// "Used" is named by the REF field's code, so of the three bookmarks only the other
			// two are reported.
			Assert.Equal(new[] { "OLE_LINK1", "Spare" }, found.Select(r => ((PfcMatchRedundantBookmark)r.Match).BookmarkName).ToArray());
		}

		[Fact]
		public void RedundantBookmarksAreDeletedByNameAndAMissingOneIsCounted()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Text";
			doc.Bookmarks.Add("_Ref1", R(doc, 0, 2));
			doc.Bookmarks.Add("_Ref2", R(doc, 2, 4));
			// Records are built directly, without the analyzer; each match carries only a bookmark
			// name, so the processor has to find the bookmark by that name.
			PfcMatchRecordProcessingInfo Info(string name, int option) => new PfcMatchRecordProcessingInfo
			{
				MatchRecord = new PfcMatchRecord { Match = new PfcMatchRedundantBookmark(name, PfcDefaultRedundantBookmarkAction.Remove) },
				ModificationOption = option
			};
			var scope = new PfcMatchProcessorScope(PfcCheckType.RedundantBookmarks, new System.Collections.Generic.List<PfcMatchRecordProcessingInfo>
			{
				Info("_Ref1", PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE),
				Info("_Ref2", PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE),
				Info("_Gone", PfcMatchModificationOption.STANDARD_OPT_ID_REMOVE)
			}, new PfcCheckParamsRedundantBookmarks());
			var processor = new PfcMatchProcessor(app, 16) { ProcessingScopes = new System.Collections.Generic.List<PfcMatchProcessorScope> { scope } };
			// Process still returns true although "_Gone" does not exist; the missing bookmark is
			// only counted.
			Assert.True(processor.Process(doc, JaldeNia.Office.Word.WordDocumentExtendedScope.EntireDocument, app.Selection, null, null, System.Threading.CancellationToken.None));
			Assert.False(doc.Bookmarks.Exists("_Ref1"));
			Assert.True(doc.Bookmarks.Exists("_Ref2"));
			// One removal ("_Ref1"), one record skipped by its ignore option ("_Ref2") and one
			// missing-bookmark error ("_Gone").
			Assert.Equal(new[] { 1, 1, 1 }, new[] { processor.MatchSuccessCount, processor.MatchSkippedNoChangeCount, processor.BookmarkDoesNotExistErrorCount });
		}
	}
}
