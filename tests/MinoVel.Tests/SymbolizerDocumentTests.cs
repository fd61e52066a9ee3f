using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using Xunit;
using Application = Microsoft.Office.Interop.Word.Application;

namespace MinoVel.Tests
{
	/// <summary>
	/// The symbolizer's job on a document in the Word stand-in: the default profile's rule matches
	/// found over the document and corrected, as the pane's control does it; a profile edited or
	/// removed in the profile manager opened from the pane.
	/// </summary>
	public class SymbolizerDocumentTests
	{
		private static List<SymbolizerRuleMatchRecord> FindMatches(Application app, Document doc, SymbolizerProfile profile = null)
		{
			profile = profile ?? new SymbolizerDefaultProfileFactory().Create();
			var finder = new SymbolizerRangeProcessor(string.Empty, 16) { AppObject = app };
			// The profile's language codes are passed alongside it, so language-specific rules
			// such as the English day-and-month rule are configured too.
			finder.ConfigureFromProfile(profile, profile.GetLanguageSpecificRuleLanguageCodes());
			new WordDocumentProcessor { RangeProcessor = finder, StoryFilter = WordDocumentStoryTypeFilter.All }.ProcessDocument(doc);
			// Matches that are not visible are dropped, so every test sees only the visible ones.
			return finder.Matches.Where(m => m.IsVisible).ToList();
		}

		/// <summary>
		/// Every match is paired with its own default option type, which is what correcting with no
		/// user choices applies.
		/// </summary>
		private static List<SymbolizerRuleMatchRecordProcessingInfo> ByDefaultOptions(List<SymbolizerRuleMatchRecord> matches) =>
			matches.Select(m => new SymbolizerRuleMatchRecordProcessingInfo { MatchRecord = m, ModificationOption = m.Match.DefaultModificationOption.Type }).ToList();

		[Fact]
		public void DefaultProfileMatchesAreFoundAndCorrected()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Made by us  (c) 2020, wait... Size 10x20 m. It was 25 oC.The end";

			var matches = FindMatches(app, doc);
			Assert.Equal(new[] { SymbolizerRuleType.GlobalReplaceExcessiveSpaces, SymbolizerRuleType.GlobalSymbolsCopyrightSign,
				SymbolizerRuleType.GlobalSymbolsEllipsis, SymbolizerRuleType.GlobalSymbolsMultiplicationSign, SymbolizerRuleType.NbspsBeforeUom,
				SymbolizerRuleType.GlobalSymbolsDegreeSign, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct }, matches.Select(m => m.Match.Rule).ToArray());
			// Offsets in the text: the double space at 10, "(c)" at 12, "..." at 26, "x" at 37,
			// the space before "m" at 40, " oC" at 53 and the "." with no space after it at 56.
			Assert.Equal(new[] { 10, 12, 26, 37, 40, 53, 56 }, matches.Select(m => m.Start).ToArray());

			var corrector = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Correct };
			Assert.True(corrector.Process(ByDefaultOptions(matches), null, CancellationToken.None));
			Assert.Equal(7, corrector.MatchSuccessCount);
			// The space before "m" becomes a no-break space, and " oC" becomes a no-break space
			// followed by the degree sign and "C".
			Assert.Equal("Made by us \u00A9 2020, wait\u2026 Size 10\u00D720\u00A0m. It was 25\u00A0\u00B0C. The end\r", doc.Content.Text);
		}

		[Fact]
		public void LeadingSpacesReplacedByAnIndentWidenTheFirstLineIndentByTheirWidth()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "   Indented";
			SymbolizerProfile profile = new SymbolizerDefaultProfileFactory().Create();
			// Only this rule's settings are replaced, so the rest of the default profile stays as
			// the factory made it.
			profile.SetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesIndentLine, new SymbolizerRuleSettings { IsActive = true });
			var match = Assert.Single(FindMatches(app, doc, profile));

			var corrector = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Correct };
			Assert.True(corrector.Process(new List<SymbolizerRuleMatchRecordProcessingInfo> { new SymbolizerRuleMatchRecordProcessingInfo {
				// The match is given the single-indent option explicitly instead of its default
				// option.
				MatchRecord = match, ModificationOption = SymbolizerModificationOptionLibrary.OPTION_TYPE_REPLACE_WITH_SINGLE_INDENT } }, null, CancellationToken.None));
			Assert.Equal("Indented\r", doc.Content.Text);
			// Removing the three leading spaces is expected to leave a first-line indent of 18
			// points.
			Assert.Equal(18f, doc.Content.ParagraphFormat.FirstLineIndent);
		}

		[Fact]
		public void ACancelledRunNeitherHighlightsNorCorrects()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Wait... It was 25 oC.";
			var matches = FindMatches(app, doc);
			var processor = new WordSymbolizerMatchProcessor { AppObject = app, ConfidentColor = WdColorIndex.wdYellow, UncertainColor = WdColorIndex.wdYellow };
			foreach (var action in new[] { WordSymbolizerMatchProcessorAction.Highlight, WordSymbolizerMatchProcessorAction.Correct })
			{
				processor.Action = action;
				// The token is created already cancelled, so for both actions Process returns
				// false and counts no success.
				Assert.False(processor.Process(ByDefaultOptions(matches), null, new CancellationToken(true)));
				Assert.Equal(0, processor.MatchSuccessCount);
			}
			Assert.Equal("Wait... It was 25 oC.\r", doc.Content.Text);
			Assert.Equal(WdColorIndex.wdNoHighlight, doc.Content.HighlightColorIndex);
		}

		[Fact]
		public void HighlightingSkipsUncertainMatchesWithoutAColourAndAMatchChangedSinceItWasFoundIsNotCorrected()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "A 10x10 box and a 4X5 box";
			var matches = FindMatches(app, doc);
			// "10x10" (x at offset 4) is matched with certainty 100, and "4X5" (X at 19) with
			// certainty 75.
			Assert.Equal(new byte[] { 100, 75 }, matches.Select(m => m.Match.Certainty).ToArray());

			var processor = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Highlight,
				ConfidentColor = WdColorIndex.wdYellow, UncertainColor = WdColorIndex.wdNoHighlight };
			Assert.True(processor.Process(ByDefaultOptions(matches), null, CancellationToken.None));
			Assert.Equal(1, processor.MatchSuccessCount);
			// With no highlight colour for uncertain matches, the 75 match is counted as skipped
			// and its "X" stays unhighlighted.
			Assert.Equal(1, processor.MatchSkippedNoChangeCount);
			Assert.Equal(WdColorIndex.wdYellow, doc.Range(4, 5).HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, doc.Range(19, 20).HighlightColorIndex);

			// The found "x" is replaced with "by", so the first match's range no longer holds the
			// text that was found.
			doc.Range(4, 5).Text = "by";
			processor.Action = WordSymbolizerMatchProcessorAction.Correct;
			processor.Process(ByDefaultOptions(matches), null, CancellationToken.None);
			// The counts are one and one after the second run too, so the changed match counts as
			// a range mismatch while the other match becomes "×".
			Assert.Equal(1, processor.MatchSuccessCount);
			Assert.Equal(1, processor.RangeMismatchErrorCount);
			Assert.Equal("A 10by10 box and a 4\u00D75 box\r", doc.Content.Text);
		}

		[Fact]
		public void AnEnglishDayIsGluedToTheMonthWhetherItFollowsOrPrecedesIt()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "It was June 18 and 18th June.";
			var matches = FindMatches(app, doc);
			Assert.Equal(new[] { SymbolizerRuleType.EngNbspGlueDayMonth, SymbolizerRuleType.EngNbspGlueDayMonth }, matches.Select(m => m.Match.Rule).ToArray());

			var corrector = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Correct };
			Assert.True(corrector.Process(ByDefaultOptions(matches), null, CancellationToken.None));
			Assert.Equal("It was June\u00A018 and 18th\u00A0June.\r", doc.Content.Text);
		}

		[Fact]
		public void AProfileEditedAndSavedFromThePaneIsWhatThePaneLoadsAfterwards()
		{
			// A unique name keeps the test's profile file from clashing with existing profiles in
			// the shared profile folder.
			string name = "test-" + Guid.NewGuid().ToString("N");
			SymbolizerProfile saved = new SymbolizerDefaultProfileFactory { UseFile = false }.Create();
			saved.Name = name;
			string path = Path.Combine(SymbolizerHelpers.GetProfileFolderPath(), name + "." + SymbolizerHelpers.GetProfileFileExtension());
			new SymbolizerProfileReaderWriter { FilePath = path }.Write(saved);
			try
			{
				var ctl = new WordSymbolizerCtl();
				// The manager is created only for its effect on ctl; no reference to it is kept.
				new WordSymbolizerCtlUiManager(ctl);
				ctl.SelectedProfileName = name;
				Assert.True(ctl.Profiles.Single(p => p.Name == name).IsRuleActive(SymbolizerRuleType.GlobalSymbolsEllipsis));

				using (var form = new Form())
				using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
				{
					form.Controls.Add(ctl);
					form.Show();
					// Each tick unchecks the ellipsis box in every open profile dialog and presses
					// Save. The asserts after the click rely on this having happened before the
					// click returned.
					timer.Tick += (sender, e) =>
					{
						foreach (var dlg in System.Windows.Forms.Application.OpenForms.OfType<SymbolizerRuleProfileDlg>().ToList())
						{
							((CheckBox)dlg.Controls.Find("chkEllipsis", true)[0]).Checked = false;
							((Button)dlg.Controls.Find("btnSave", true)[0]).PerformClick();
						}
					};
					timer.Start();
					((Button)ctl.Controls["btnEditProfile"]).PerformClick();

					Assert.Equal(name, ctl.SelectedProfileName);
					Assert.False(ctl.Profiles.Single(p => p.Name == name).IsRuleActive(SymbolizerRuleType.GlobalSymbolsEllipsis));
				}
			}
			finally
			{
				// File.Delete throws no error when the file is already gone, so this cleanup also
				// holds when the test fails early.
				File.Delete(path);
			}
		}

		[Fact]
		public void AProfileRemovedInTheManagerOpenedFromThePaneIsNoLongerListedByThePane()
		{
			string name = "test-" + Guid.NewGuid().ToString("N");
			SymbolizerProfile saved = new SymbolizerDefaultProfileFactory { UseFile = false }.Create();
			saved.Name = name;
			string path = Path.Combine(SymbolizerHelpers.GetProfileFolderPath(), name + "." + SymbolizerHelpers.GetProfileFileExtension());
			new SymbolizerProfileReaderWriter { FilePath = path }.Write(saved);
			try
			{
				var ctl = new WordSymbolizerCtl();
				new WordSymbolizerCtlUiManager(ctl);
				Assert.Contains(ctl.Profiles, p => p.Name == name);

				using (var form = new Form())
				using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
				{
					form.Controls.Add(ctl);
					form.Show();
					// This flag makes the remove button get pressed only once; ticks after it
					// close the dialog instead.
					bool removed = false;
					timer.Tick += (sender, e) =>
					{
						var forms = System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList();
						// Any modal form other than the profile dialog is the removal question,
						// and the tick answers it with Yes.
						Form question = forms.FirstOrDefault(f => f.Modal && !(f is SymbolizerRuleProfileDlg));
						SymbolizerRuleProfileDlg dlg = forms.OfType<SymbolizerRuleProfileDlg>().FirstOrDefault();
						if (question != null)
							question.DialogResult = DialogResult.Yes;
						else if (dlg != null && !removed)
						{
							removed = true;
							dlg.SetSelectedProfile(name);
							// Clicked outside the tick: Mono fires no tick of a timer while its handler runs.
							dlg.BeginInvoke((Action)((Button)dlg.Controls.Find("btnRemoveProfile", true)[0]).PerformClick);
						}
						else if (dlg != null)
							((Button)dlg.Controls.Find("btnClose", true)[0]).PerformClick();
					};
					timer.Start();
					((Button)ctl.Controls["btnManageProfiles"]).PerformClick();

					// Removing the profile in the manager deleted its file as well as taking it
					// off the pane's list.
					Assert.False(File.Exists(path));
					Assert.DoesNotContain(ctl.Profiles, p => p.Name == name);
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
