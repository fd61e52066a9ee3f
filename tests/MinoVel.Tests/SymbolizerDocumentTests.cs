using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;
using Xunit;

namespace MinoVel.Tests
{
	/// <summary>
	/// The symbolizer's job on a document in the Word stand-in: the default profile's rule matches
	/// found over the document and corrected, as the pane's control does it.
	/// </summary>
	public class SymbolizerDocumentTests
	{
		private static List<SymbolizerRuleMatchRecord> FindMatches(Application app, Document doc)
		{
			SymbolizerProfile profile = new SymbolizerDefaultProfileFactory().Create();
			var finder = new SymbolizerRangeProcessor(string.Empty, 16) { AppObject = app };
			finder.ConfigureFromProfile(profile, profile.GetLanguageSpecificRuleLanguageCodes());
			new WordDocumentProcessor { RangeProcessor = finder, StoryFilter = WordDocumentStoryTypeFilter.All }.ProcessDocument(doc);
			return finder.Matches.Where(m => m.IsVisible).ToList();
		}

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
			Assert.Equal(new[] { 10, 12, 26, 37, 40, 53, 56 }, matches.Select(m => m.Start).ToArray());

			var corrector = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Correct };
			Assert.True(corrector.Process(ByDefaultOptions(matches), null, CancellationToken.None));
			Assert.Equal(7, corrector.MatchSuccessCount);
			Assert.Equal("Made by us \u00A9 2020, wait\u2026 Size 10\u00D720\u00A0m. It was 25\u00A0\u00B0C. The end\r", doc.Content.Text);
		}

		[Fact]
		public void HighlightingSkipsUncertainMatchesWithoutAColourAndAMatchChangedSinceItWasFoundIsNotCorrected()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "A 10x10 box and a 4X5 box";
			var matches = FindMatches(app, doc);
			Assert.Equal(new byte[] { 100, 75 }, matches.Select(m => m.Match.Certainty).ToArray());

			var processor = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Highlight,
				ConfidentColor = WdColorIndex.wdYellow, UncertainColor = WdColorIndex.wdNoHighlight };
			Assert.True(processor.Process(ByDefaultOptions(matches), null, CancellationToken.None));
			Assert.Equal(1, processor.MatchSuccessCount);
			Assert.Equal(1, processor.MatchSkippedNoChangeCount);
			Assert.Equal(WdColorIndex.wdYellow, doc.Range(4, 5).HighlightColorIndex);
			Assert.Equal(WdColorIndex.wdNoHighlight, doc.Range(19, 20).HighlightColorIndex);

			doc.Range(4, 5).Text = "by";
			processor.Action = WordSymbolizerMatchProcessorAction.Correct;
			processor.Process(ByDefaultOptions(matches), null, CancellationToken.None);
			Assert.Equal(1, processor.MatchSuccessCount);
			Assert.Equal(1, processor.RangeMismatchErrorCount);
			Assert.Equal("A 10by10 box and a 4\u00D75 box\r", doc.Content.Text);
		}
	}
}
