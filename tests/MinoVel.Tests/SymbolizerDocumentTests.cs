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
		[Fact]
		public void DefaultProfileMatchesAreFoundAndCorrected()
		{
			Application app = WordStandIn.CreateApplication();
			Document doc = app.Documents.Add();
			doc.Content.Text = "Made by us  (c) 2020, wait... Size 10x20 m. It was 25 oC.The end";
			SymbolizerProfile profile = new SymbolizerDefaultProfileFactory().Create();
			var finder = new SymbolizerRangeProcessor(string.Empty, 16) { AppObject = app };
			finder.ConfigureFromProfile(profile, profile.GetLanguageSpecificRuleLanguageCodes());
			new WordDocumentProcessor { RangeProcessor = finder, StoryFilter = WordDocumentStoryTypeFilter.All }.ProcessDocument(doc);

			var matches = finder.Matches.Where(m => m.IsVisible).ToList();
			Assert.Equal(new[] { SymbolizerRuleType.GlobalReplaceExcessiveSpaces, SymbolizerRuleType.GlobalSymbolsCopyrightSign,
				SymbolizerRuleType.GlobalSymbolsEllipsis, SymbolizerRuleType.GlobalSymbolsMultiplicationSign, SymbolizerRuleType.NbspsBeforeUom,
				SymbolizerRuleType.GlobalSymbolsDegreeSign, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct }, matches.Select(m => m.Match.Rule).ToArray());
			Assert.Equal(new[] { 10, 12, 26, 37, 40, 53, 56 }, matches.Select(m => m.Start).ToArray());

			var corrector = new WordSymbolizerMatchProcessor { AppObject = app, Action = WordSymbolizerMatchProcessorAction.Correct };
			Assert.True(corrector.Process(matches.Select(m => new SymbolizerRuleMatchRecordProcessingInfo
				{ MatchRecord = m, ModificationOption = m.Match.DefaultModificationOption.Type }).ToList(), null, CancellationToken.None));
			Assert.Equal(7, corrector.MatchSuccessCount);
			Assert.Equal("Made by us \u00A9 2020, wait\u2026 Size 10\u00D720\u00A0m. It was 25\u00A0\u00B0C. The end\r", doc.Content.Text);
		}
	}
}
