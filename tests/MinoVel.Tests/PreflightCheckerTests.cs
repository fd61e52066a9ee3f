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

		static PfcProfile Profile(params PfcCheckType[] active)
		{
			var profile = new PfcProfile();
			foreach (PfcCheckType t in PfcHelpers.GetAvailableChecks())
				profile.SetCheckActiveStatus(t, active.Contains(t));
			return profile;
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
				Assert.Equal(new[] { PfcCheckType.TabCharacters, PfcCheckType.ExcessiveSpaces, PfcCheckType.FootnoteShiftAfterPunctuation },
					ctl.ResultLists.Where(l => l.HasResults).Select(l => l.CheckType).ToArray());
				manager.CorrectDocument();
				Assert.Equal("One two. Three hid high hyphen end X.\u0002\r", doc.Content.Text);
				Assert.Equal(0, R(doc, 15, 18).Font.Hidden);
				Assert.Equal(WdColorIndex.wdNoHighlight, R(doc, 19, 23).HighlightColorIndex);
				Assert.Empty(ctl.ResultLists);
			}
		}

		[Fact]
		public void RedundantBookmarksAreDeletedByNameAndAMissingOneIsCounted()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Text";
			doc.Bookmarks.Add("_Ref1", R(doc, 0, 2));
			doc.Bookmarks.Add("_Ref2", R(doc, 2, 4));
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
			Assert.True(processor.Process(doc, JaldeNia.Office.Word.WordDocumentExtendedScope.EntireDocument, app.Selection, null, null, System.Threading.CancellationToken.None));
			Assert.False(doc.Bookmarks.Exists("_Ref1"));
			Assert.True(doc.Bookmarks.Exists("_Ref2"));
			Assert.Equal(new[] { 1, 1, 1 }, new[] { processor.MatchSuccessCount, processor.MatchSkippedNoChangeCount, processor.BookmarkDoesNotExistErrorCount });
		}
	}
}
