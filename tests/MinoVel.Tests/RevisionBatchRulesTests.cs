/*
 * Tests the revision statistics that count words and characters, the CSV built from them, the XML
 * profile and options control that hold formatting-to-revision settings, and the step list
 * control's ordering, selection and removal events. Each test builds its objects directly, without
 * a Word document.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvFile;
using JaldeNia.UI;
using Xunit;

namespace MinoVel.Tests
{
	public class RevisionBatchRulesTests
	{
		[Fact]
		public void RevisionStatisticsCountWordsAndTextElements()
		{
			// The string is 18 UTF-16 chars but counts as 17 characters, because the combining
			// acute accent joins "e" as one text element; removing two spaces and the tab leaves
			// 14.
			var stats = WordRevisionCountStatistics.GetStatistics("Two words, he\u0301re.\t", WordRevisionCountStatisticsOptions.Default);
			Assert.Equal(new[] { 3, 17, 14 }, new[] { stats.WordCount, stats.CharacterCount, stats.CharacterCountNoSpaces });

			// CharCount fills only the character count and leaves the others at 0; None asks for
			// nothing and throws.
			stats = WordRevisionCountStatistics.GetStatistics("one two", WordRevisionCountStatisticsOptions.CharCount);
			Assert.Equal(new[] { 0, 7, 0 }, new[] { stats.WordCount, stats.CharacterCount, stats.CharacterCountNoSpaces });
			Assert.Throws<ArgumentOutOfRangeException>(() => WordRevisionCountStatistics.GetStatistics("x", WordRevisionCountStatisticsOptions.None));

			// A whitespace-only item has characters but no words, and nothing is left once spaces
			// are removed.
			var spaces = new WordRevisionStatsItem(WordRevisionStatsItemType.Whitespaces, "  \t", CountableWordRevisionType.Deletion, 0, 3);
			Assert.Equal(new[] { 0, 3, 0 }, new[] { spaces.Statistics.WordCount, spaces.Statistics.CharacterCount, spaces.Statistics.CharacterCountNoSpaces });
		}

		[Fact]
		public void RevisionCountCsvHasAHeaderAndABlockPerRevisionType()
		{
			var manager = new WordRevCountOutputManager();
			manager.SetAnalysisResults(new WordRevisionAnalysisResults()
			{
				DistinctInsertions = 2,
				DistinctDeletions = 1,
				ExtractedStatsItems = new List<WordRevisionStatsItem>
				{
					new WordRevisionStatsItem(WordRevisionStatsItemType.Word, "alpha", CountableWordRevisionType.Insertion, 0, 5),
					new WordRevisionStatsItem(WordRevisionStatsItemType.Sentence, "Beta gamma.", CountableWordRevisionType.Insertion, 6, 17),
					new WordRevisionStatsItem(WordRevisionStatsItemType.Word, "old", CountableWordRevisionType.Deletion, 20, 23),
				}
			});
			string path = Path.GetTempFileName();
			try
			{
				Assert.True(manager.ExportToCsv(path, CsvSeparator.Semicolon));
				string[] lines = File.ReadAllLines(path);
				Assert.Equal(";Elements;Words;Characters;Characters (with spaces);Percentage", lines[0]);
				// The insertion block is found by its heading; the line after the distinct count
				// is skipped, so the next three are the sentence, multi-word and single-word rows.
				int insertions = Array.IndexOf(lines, "Insertions;;;;;");
				Assert.True(insertions > 0, string.Join("|", lines));
				Assert.Equal("Distinct insertions;2;;;;", lines[insertions + 1]);
				// Percentages of the characters with spaces (16), rounded so that the rows make 100.
				Assert.Equal(new[] { "Sentences;1;2;10;11;69%", "Multiple words;0;0;0;0;0%", "Single words;1;1;5;5;31%" },
					lines.Skip(insertions + 3).Take(3));
				// Totals add up the rows: 2 + 1 words, 10 + 5 characters and 11 + 5 with spaces.
				Assert.Contains("Totals;;3;15;16;100%", lines);
				Assert.Contains("Distinct deletions;1;;;;", lines);
				// Moves were never set, so their distinct count prints as 0.
				Assert.Contains("Distinct moves;0;;;;", lines);
			}
			finally
			{
				File.Delete(path);
			}
		}

		[Fact]
		public void ConversionProfileAndOptionsControlKeepTheSettings()
		{
			var settings = new List<WordRevisionFromFormattingConversionSetting>
			{
				new WordRevisionFromFormattingConversionSetting(WordRevisionFormattingType.UnderlineDouble, WordRevisionFromFormattingConvertionType.Insertion),
				new WordRevisionFromFormattingConversionSetting(WordRevisionFormattingType.CrossedOutSingle, WordRevisionFromFormattingConvertionType.Deletion, 0x0000FF),
				new WordRevisionFromFormattingConversionSetting(WordRevisionFormattingType.CrossedOutSingle, WordRevisionFromFormattingConvertionType.Deletion, -16777216),
			};
			// Turns settings into sorted "formatting/revision/colour" strings, so that two lists
			// compare regardless of order.
			Func<IEnumerable<WordRevisionFromFormattingConversionSetting>, string> text = list =>
				string.Join(" ", list.Select(s => s.FormattingType + "/" + s.RevisionType + "/" + s.FontColor).OrderBy(s => s));

			string path = Path.GetTempFileName();
			try
			{
				var rw = new WordRevisionFromFormattingConvProfileReaderWriter() { FilePath = path };
				Assert.True(rw.Write(new WordRevisionFromFormattingConvProfile("Mine") { ConversionSettings = settings }));
				// The profile is written as XML, with UnderlineDouble stored as
				// "double-underline".
				Assert.Contains("<formatting>double-underline</formatting>", File.ReadAllText(path));
				var read = (WordRevisionFromFormattingConvProfile)rw.Read();
				Assert.Equal("Mine", read.Name);
				Assert.Equal(text(settings), text(read.ConversionSettings));
			}
			finally
			{
				File.Delete(path);
			}

			using (var ctl = new WordRevisionFromFormattingOptionsCtl())
			{
				// A new options control starts with struck-through text as deletions and single
				// underline as insertions; the 0x0000FF colour used above also prints as 255.
				Assert.Equal("CrossedOutSingle/Deletion/255 UnderlineSingle/Insertion/16711680", text(ctl.ConversionSettings));
				ctl.ConversionSettings = settings;
				Assert.Equal(text(settings), text(ctl.ConversionSettings));
			}
		}

		[Fact]
		public void StepListKeepsOrderAndReportsSelectionMovesAndRemovals()
		{
			using (var list = new ProcessingStepListCtl())
			{
				var events = new List<string>();
				list.AfterStepSelected += (s, e) => events.Add("select " + e.Key);
				list.AfterStepMove += (s, e) => events.Add("move " + e.Key);
				list.AfterRemoveStep += (s, e) => events.Add("remove " + e.Key);
				bool refuse = true;
				list.BeforeRemoveStep += (s, e) => e.Cancel = refuse;
				foreach (string key in new[] { "0001", "0002", "0003" })
				{
					list.AddStep("Step " + key, key);
				}
				Assert.Null(list.SelectedStep);

				// Only the call with true raises AfterStepSelected, as the single "select 0003" in
				// the event list shows.
				list.SelectStep("0002", false);
				list.SelectStep("0003", true);
				// Moving up by one puts 0003 before 0002, and it stays selected at its new index
				// 1.
				list.MoveSelectedStep(-1);
				Assert.Equal("0001 0003 0002", string.Join(" ", list.Steps.Select(s => s.Key)));
				Assert.True(list.Steps.ElementAt(1).IsSelected);

				// BeforeRemoveStep cancels this first removal, so no remove event fires; the
				// second call, with refuse cleared, removes 0003 and leaves nothing selected.
				list.RemoveSelectedStep();
				refuse = false;
				list.RemoveSelectedStep();
				Assert.Equal("0001 0002", string.Join(" ", list.Steps.Select(s => s.Key)));
				Assert.Null(list.SelectedStep);
				Assert.Equal("select 0003|move 0003|remove 0003", string.Join("|", events));
			}
		}
	}
}
