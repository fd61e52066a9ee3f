/*
 * Estimates how long each active document check will take and turns those estimates into weighted
 * steps of a MultiStepProgress. Process is called once per story range. It records the story's
 * length and, only for the checks that need them, its paragraph, table cell and bookmark counts.
 * ConfigureProgressObject must run after all stories are processed. It sums the same cost formulas
 * through GetTotalProcessingTime and gives each step its cost's share of 95 percent. Steps are
 * added in a fixed order: the TOC step, then the bookmark steps, then the per-story checks. A
 * fixed per-story overhead is spread evenly across that story's active checks so that the step
 * shares match the summed total.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using TenTec.Windows.iGridLib;
using JaldeNia.Progress;
using MinoVel;

namespace JaldeNia.Office.Word
{
	/// <summary>
	/// A range processor to be used as part of <see cref="PfcDocumentFilter"/>'s 
	/// initialization to calculate precise processing-dependent steps to be added to 
	/// a <see cref="Progress.MultiStepProgress"/> object.
	/// </summary>
	internal partial class PfcProgressObjectSetupRangeProcessor : WordRangeProcessorBase
	{
		// ============================================================
		//  Inner members

		#region Inner members

		private struct StoryMetrics
		{
			/// <summary>
			/// Captures one story's measurements for later cost estimation; Process stores zero for
			/// any count whose check is inactive.
			/// </summary>
			public StoryMetrics(
				WdStoryType type,
				int length,
				int paraCount,
				int cellCount,
				int bookmarkCount)
			{
				Length = length;
				ParagraphCount = paraCount;
				TableCellCount = cellCount;
				StoryType = type;
				BookmarkCount = bookmarkCount;
			}	

			public int ParagraphCount { get; }

			public int TableCellCount { get; }

			public int BookmarkCount { get; set; }

			public int Length { get; }

			public WdStoryType StoryType { get; }
		}

		#endregion

		// ============================================================
		//  Private fields


		#region Private fields

		private bool _useTocFinder;
		/// <summary>
		/// These flags mirror which profile checks are active; they decide both what Process
		/// measures and which steps ConfigureProgressObject adds.
		/// </summary>
		private bool _useSpaceFinder;
		private bool _useSymbolFinder;
		private bool _useTabFinder;
		private bool _useHiddenTextFinder;
		private bool _useHighlightedTextFinder;
		private bool _useOptionalHyphenFinder;
		private bool _useTableRowFinder;
		private bool _useVarParaFinder;
		private bool _useFootnoteFinder;
		private bool _useRedundantBookmarkFinder;
		/// <summary>
		/// The constructor overwrites this from the row-height check parameters or their default;
		/// it decides whether tables with at-least row heights are counted.
		/// </summary>
		private PfcDefaultRowHeightScope _rowHeightScope
			= PfcDefaultRowHeightScope.FixedAndMinHeight;

		// Find replace durations.
		private const double _tpuTocFinder = 5.00;
		/// <summary>
		/// Cost weights in arbitrary units; character-based checks multiply them by the story
		/// length, so 1000 characters at 0.01 cost 10. Only their ratios matter, since every step
		/// is divided by the summed total.
		/// </summary>
		private const double _tpuSpaceFinder = 0.01;
		private const double _tpuSymbolFinder = 0.0025;
		private const double _tpuTabFinder = 0.0035;
		private const double _tpuHiddenTextFinder = 0.00008;
		private const double _tpuHighlightedTextFinder = 0.00015;
		private const double _tpuOptionalHyphenFinder = 0.00015;

		// Table.
		private const double _tpuTableRowFinder = 10.00;

		// Paras.
		private const double _tpuVarParaFinder = 0.5000;

		// Fn.
		private const double _tpuFootnoteFinder = 0.0001;

		// Bookmarks
		private const double _tpuRedundantBookmarkFinderPerBookmark = 1.00;
		/// <summary>
		/// The field weight applies per field of each story in the bookmark metrics; the TOC weight
		/// applies per TOC counted there.
		/// </summary>
		private const double _tpuRedundantBookmarkFinderPerField = 2.00;
		private const double _tpuRedundantBookmarkFinderPerToc = 10.00;

		// Options.
		private PfcRedundantBookmarkTypes _redundantBookmarkTypes;
		/// <summary>
		/// Holds one entry per story in the order Process saw them; the entry's position plus one
		/// becomes the step key suffix.
		/// </summary>
		private List<StoryMetrics> _stepMetrics;

		// Range extra processing.
		private const double _extraTimePerStory = 0.5;
		/// <summary>
		/// Fixed overhead added once to the TOC step, so the step has a nonzero cost even with no
		/// processable TOCs.
		/// </summary>
		private const double _extraTimeToRunTocFinder = 0.2;
		private const double _extraTimeToRunRedundantBookmarkTocAnalysis = _extraTimeToRunTocFinder;
		/// <summary>
		/// Fixed overhead per check per story, added on top of the unit cost; it is also the whole
		/// cost of a check on a story of at most one character.
		/// </summary>
		private const double _extraTimeToRunStoryStep = 0.1;

		/// <summary>
		/// Share of the bar that the computed steps split between them; the closing step at the end
		/// of ConfigureProgressObject takes a fixed 5, the value of _tpuTocFinder.
		/// </summary>
		private const double _allStepPercentage = 95.0;
		/// <summary>
		/// Supplied by the caller and multiplied by the TOC weight; it is separate from the
		/// TocCount in the bookmark metrics.
		/// </summary>
		private int _processableTocCount;
		/// <summary>
		/// May be null; the referenced-field and TOC-bookmark steps that read it are then left out,
		/// while the extract steps still run.
		/// </summary>
		private PfcRedundantBookmarkDocumentProcessingMetrics
			_redundantBookmarkFinderMetrics;

		#endregion

		// ============================================================
		//  Construction

		#region Construction

		/// <summary>
		/// Creates a new instance of this class.
		/// </summary>
		public PfcProgressObjectSetupRangeProcessor(
			PfcProfile profile,
			PfcRedundantBookmarkDocumentProcessingMetrics redundantBookmarkFinderMetrics,
			int processableTocCount)
		{
			// Only profile is checked here; null bookmark metrics are accepted.
			if (profile == null)
			{
				throw new ArgumentNullException("profile");
			}

			_stepMetrics = new List<StoryMetrics>();
			_processableTocCount = processableTocCount;
			_redundantBookmarkFinderMetrics = redundantBookmarkFinderMetrics;

			// Mirror the settings in our document filter with the following.
			_useTocFinder = profile.IsCheckActive(
				PfcCheckType.FalseTocs);
			_useSpaceFinder = profile.IsCheckActive(
				PfcCheckType.ExcessiveSpaces);
			// A single symbol step covers both zero-width checks, so either one turns it on.
			_useSymbolFinder = profile.IsCheckActive(
				PfcCheckType.ZeroWidthSpaces)
				|| profile.IsCheckActive(
				PfcCheckType.ZeroWidthNonJoiners);
			_useTabFinder = profile.IsCheckActive(
				PfcCheckType.TabCharacters);
			_useHiddenTextFinder = profile.IsCheckActive(
				PfcCheckType.HiddenText);
			_useHighlightedTextFinder = profile.IsCheckActive(
				PfcCheckType.HighlightedText);
			_useOptionalHyphenFinder = profile.IsCheckActive(
				PfcCheckType.OptionalHyphens);

			_useVarParaFinder = profile.IsCheckActive(
				PfcCheckType.ParagraphFormatVariations);
			// Both footnote shift directions share one footnote step.
			_useFootnoteFinder = profile.IsCheckActive(
				PfcCheckType.FootnoteShiftAfterPunctuation)
				|| profile.IsCheckActive(
				PfcCheckType.FootnoteShiftBeforePunctuation);

			// The bookmark finder runs only when the check is active and its types include at
			// least one of the three kinds handled here. Missing parameters fall back to the
			// helper's default types.
			if (profile.IsCheckActive(
				PfcCheckType.RedundantBookmarks))
			{
				var args = profile.GetCheckSettings(
					PfcCheckType.RedundantBookmarks);

				var rbArgs = args.Parameters
					as PfcCheckParamsRedundantBookmarks;

				if (rbArgs != null)
				{
					_redundantBookmarkTypes = rbArgs.BookmarkTypes;
				}
				else
				{
					_redundantBookmarkTypes =
						PfcHelpers.GetRedundantBookmarkCheckDefaultBookmarkTypes();
				}

				_useRedundantBookmarkFinder =
					_redundantBookmarkTypes.HasFlag(
						PfcRedundantBookmarkTypes.UnreferencedBookmarks)
					|| (_redundantBookmarkTypes.HasFlag(
						PfcRedundantBookmarkTypes.TocBookmarks))
					|| (_redundantBookmarkTypes.HasFlag(
						PfcRedundantBookmarkTypes.StrayBookmarks));
			}
			else
			{
				_useRedundantBookmarkFinder = false;
				_redundantBookmarkTypes = PfcRedundantBookmarkTypes.None;
			}

			// Row-height settings are read whether or not the check is active, so the scope is set
			// either way; IsActive alone enables the table step.
			var tableRowFinderArgs = profile.GetCheckSettings(
				PfcCheckType.RowHeights);

			_useTableRowFinder = tableRowFinderArgs.IsActive;

			var rowHeightArgs = tableRowFinderArgs.Parameters
				as PfcCheckParamsRowHeights;

			if (rowHeightArgs != null)
			{
				// Missing row-height parameters fall back to the helper's default scope.
				_rowHeightScope = rowHeightArgs.RowScope;
			}
			else
			{
				_rowHeightScope = PfcHelpers.GetRowHeightsCheckDefaultRowScope();
			}
		}

		#endregion


		#region WordRangeProcessorBase Members

		/// <summary>
		/// Gathers metrics for the specified range.
		/// </summary>
		/// <param name="range">
		/// The range.
		/// </param>
		/// <param name="selection">
		/// The selection.
		/// </param>
		/// <returns>
		/// Always <c>true</c>.
		/// </returns>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			// Store the metrics.
			int length = range.StoryLength;
			// Counts are only taken for checks that use them; the others stay zero and add nothing
			// to the estimate.
			int paraCount;
			if (_useVarParaFinder)
			{
				paraCount = WordHelpers.GetParagraphCount(range);
			}
			else
			{
				paraCount = 0;
			}

			int cellCount;
			if (_useTableRowFinder)
			{
				cellCount = GetStoryCellCount(range);
			}
			else
			{
				cellCount = 0;
			}

			int bookmarkCount;
			if (_useRedundantBookmarkFinder)
			{
				bookmarkCount = GetStoryBookmarkCount(range, selection);
			}
			else
			{
				bookmarkCount = 0;
			}

			// Entries accumulate across calls, and ConfigureProgressObject reads all of them.
			_stepMetrics.Add(
				new StoryMetrics(
				range.StoryType,
				length,
				paraCount,
				cellCount,
				bookmarkCount));

			return true;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Configures the specified progress object with the metrics.
		/// </summary>
		/// <param name="progressObject">
		/// The progress object.
		/// </param>
		public void ConfigureProgressObject(MultiStepProgress progressObject)
		{
			if (progressObject == null)
			{
				throw new ArgumentNullException("progressObject");
			}

			// With no processed stories no steps are added at all, not even the closing step.
			if (_stepMetrics.Count == 0)
			{
				return;
			}

			int i;
			// paraDivider spreads the per-story overhead over the active per-story checks; with
			// three checks each step gets 0.5 / 3 ≈ 0.167. With none it is infinity, but the story
			// loop below then adds no steps, so the value is never used.
			int numMainSteps = GetStoryStepCount();
			double paraDivider = _extraTimePerStory / numMainSteps;

			List<double> durations = new List<double>();

			// GetTotalProcessingTime sums the same formulas, so each share below is the step's
			// cost divided by that total, times 95.
			double totalDuration = GetTotalProcessingTime();
			if (totalDuration == 0)
			{
				totalDuration = 1; // Avoid division by zero
			}

			// Adds one TOC step for the whole document; for example, 2 TOCs cost 2 * 5 + 0.2 =
			// 10.2 units.
			if (_useTocFinder)
			{
				double dur = _processableTocCount * _tpuTocFinder
					+ _extraTimeToRunTocFinder;

				progressObject.AddStep(
					new ProgressStep()
					{
						Key = "false_tocs",
						PercentOfTotal = dur / totalDuration * _allStepPercentage
					});
			}

			if (_useRedundantBookmarkFinder)
			{
				i = 0;

				// Adds one extract step per story, keyed redundantbookmarks_extract_1, _2 and so
				// on; a story with 3 bookmarks costs 3 * 1 + 0.1 + 0.5 = 3.6.
				foreach (StoryMetrics sm in _stepMetrics)
				{
					i++;

					// extract field references

					double extractDur = sm.BookmarkCount
						* _tpuRedundantBookmarkFinderPerBookmark
						+ _extraTimeToRunStoryStep + _extraTimePerStory;

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "redundantbookmarks_extract_" + i.ToString(),
							PercentOfTotal = extractDur / totalDuration * _allStepPercentage
						});
				}

				if (_redundantBookmarkTypes.HasFlag(
					PfcRedundantBookmarkTypes.UnreferencedBookmarks)
					&& _redundantBookmarkFinderMetrics != null
					&& _redundantBookmarkFinderMetrics.StoryMetrics != null
					&& _redundantBookmarkFinderMetrics.StoryMetrics.Count > 0)
				{
					// Referenced steps are counted from the bookmark metrics' own story list, not
					// from _stepMetrics, so the counter restarts at one.
					i = 0;

					foreach (PfcRedundantBookmarkStoryProcessingMetrics rbsm
						in _redundantBookmarkFinderMetrics.StoryMetrics)
					{
						i++;

						// process field references

						double processDur = rbsm.FieldCount
							* _tpuRedundantBookmarkFinderPerField
							+ _extraTimeToRunStoryStep + _extraTimePerStory;

						progressObject.AddStep(
							new ProgressStep()
							{
								Key = "redundantbookmarks_referenced_" + i.ToString(),
								PercentOfTotal = processDur / totalDuration * _allStepPercentage
							});

					}
				}

				// Adds a single TOC-bookmark step; its TOC count comes from the bookmark metrics,
				// not from _processableTocCount.
				if (_redundantBookmarkTypes.HasFlag(
					PfcRedundantBookmarkTypes.TocBookmarks)
					&& _redundantBookmarkFinderMetrics != null)
				{
					// Process TOCs

					double tocDur = _redundantBookmarkFinderMetrics.TocCount
						* _tpuRedundantBookmarkFinderPerToc
						+ _extraTimeToRunRedundantBookmarkTocAnalysis;

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "redundantbookmarks_toc",
							PercentOfTotal = tocDur / totalDuration * _allStepPercentage
						});
				}

			}

			// Per-step floor for stories of at most one character. GetTotalProcessingTime
			// multiplies the same value by the number of active checks, so both calculations
			// agree.
			double minTimeRequiredToRunRangeProcessor = _extraTimeToRunStoryStep;
			i = 0;

			foreach (StoryMetrics sm in _stepMetrics)
			{
				i++;
				// Lengths of zero or one take the fixed floor instead of a unit cost; the table
				// step also uses this length test, even though its cost depends on cells.
				bool manyCharsAvail = sm.Length > 1;

				if (_useSpaceFinder)
				{
					// Example with only the space check: stories of 1000 and 1 characters cost 10
					// + 0.1 + 0.5 = 10.6 and 0.1 + 0.5 = 0.6, for a total of 11.2. That gives
					// shares of about 89.9 and 5.1, which sum to 95.
					durations.Add(manyCharsAvail
						? sm.Length * _tpuSpaceFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "spaces_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				if (_useSymbolFinder)
				{
					durations.Add(manyCharsAvail
						? sm.Length * _tpuSymbolFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "symbols_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				if (_useTabFinder)
				{
					durations.Add(manyCharsAvail
						? sm.Length * _tpuTabFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "tabs_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				if (_useHiddenTextFinder)
				{
					durations.Add(manyCharsAvail
						? sm.Length * _tpuHiddenTextFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "hidden_text_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				if (_useHighlightedTextFinder)
				{
					durations.Add(manyCharsAvail
						? sm.Length * _tpuHighlightedTextFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "highlighted_text_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				if (_useOptionalHyphenFinder)
				{
					durations.Add(manyCharsAvail
						? sm.Length * _tpuOptionalHyphenFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "hyphens_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				// Cost scales with the cell count from Process; for example, 4 counted cells cost
				// 4 * 10 + 0.1 plus the overhead share.
				if (_useTableRowFinder)
				{
					durations.Add(manyCharsAvail
						? sm.TableCellCount * _tpuTableRowFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "table_rows_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				// Cost scales with ParagraphCount at 0.5 per paragraph, so paragraph-heavy stories
				// dominate this check.
				if (_useVarParaFinder)
				{
					durations.Add(manyCharsAvail
						? sm.ParagraphCount * _tpuVarParaFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "var_paras_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}

				// The footnote cost is driven by the story length, not by a footnote count.
				if (_useFootnoteFinder)
				{
					durations.Add(manyCharsAvail
						? sm.Length * _tpuFootnoteFinder + _extraTimeToRunStoryStep + paraDivider
						: minTimeRequiredToRunRangeProcessor + paraDivider);

					progressObject.AddStep(
						new ProgressStep()
						{
							Key = "footnotes_" + i.ToString(),
							PercentOfTotal =
								durations.Last() / totalDuration * _allStepPercentage
						});
				}
			}

			// Add last step
			progressObject.AddStep(
				new ProgressStep()
				{
					Key = "final_step" ,
					PercentOfTotal = _tpuTocFinder
				});
		}

		#endregion

		#region Private methods

		/// <summary>
		/// Counts the active per-story checks, one for each step ConfigureProgressObject adds per
		/// story; the TOC and bookmark checks are not included.
		/// </summary>
		private int GetStoryStepCount()
		{
			int count = 0;

			if (_useSpaceFinder)
			{
				count++;
			}
			
			if (_useSymbolFinder)
			{
				count++;
			}
			
			if (_useTabFinder)
			{
				count++;
			}
			
			if (_useHiddenTextFinder)
			{
				count++;
			}
			
			if (_useHighlightedTextFinder)
			{
				count++;
			}
			
			if (_useOptionalHyphenFinder)
			{
				count++;
			}
			
			if (_useTableRowFinder)
			{
				count++;
			}
			
			if (_useVarParaFinder)
			{
				count++;
			}
			
			if (_useFootnoteFinder)
			{
				count++;
			}

			return count;
		}

		/// <summary>
		/// Sums the estimated cost of every step ConfigureProgressObject adds, using the same
		/// formulas. The shares there therefore add up to 95 when at least one per-story check is
		/// active.
		/// </summary>
		private double GetTotalProcessingTime()
		{
			double dur = 0;

			if (_useTocFinder)
			{
				dur += _processableTocCount * _tpuTocFinder
					+ _extraTimeToRunTocFinder;
			}

			if (_useRedundantBookmarkFinder)
			{
				foreach (StoryMetrics sm in _stepMetrics)
				{
					// extract field references
					dur += sm.BookmarkCount
						* _tpuRedundantBookmarkFinderPerBookmark
						+ _extraTimeToRunStoryStep + _extraTimePerStory;
				}

				if (_redundantBookmarkTypes.HasFlag(
					PfcRedundantBookmarkTypes.UnreferencedBookmarks)
					&& _redundantBookmarkFinderMetrics != null
					&& _redundantBookmarkFinderMetrics.StoryMetrics != null
					&& _redundantBookmarkFinderMetrics.StoryMetrics.Count > 0)
				{
					foreach (PfcRedundantBookmarkStoryProcessingMetrics rbsm
						in _redundantBookmarkFinderMetrics.StoryMetrics)
					{
						// process field references
						dur += rbsm.FieldCount
							* _tpuRedundantBookmarkFinderPerField
							+ _extraTimeToRunStoryStep + _extraTimePerStory;
					}
				}

				if (_redundantBookmarkTypes.HasFlag(
					PfcRedundantBookmarkTypes.TocBookmarks)
					&& _redundantBookmarkFinderMetrics != null)
				{
					// process TOCs
					dur += _redundantBookmarkFinderMetrics.TocCount
						* _tpuRedundantBookmarkFinderPerToc
						+ _extraTimeToRunRedundantBookmarkTocAnalysis;
				}
			}

			double minTimeRequiredToRunRangeProcessor =
				GetStoryStepCount() * _extraTimeToRunStoryStep;

			foreach (StoryMetrics sm in _stepMetrics)
			{
				// The per-story overhead is added once here; ConfigureProgressObject splits it
				// across the story's steps as paraDivider.
				dur += _extraTimePerStory;

				if (sm.Length > 1)
				{
					if (_useSpaceFinder)
					{
						dur += sm.Length * _tpuSpaceFinder + _extraTimeToRunStoryStep;
					}
					if (_useSymbolFinder)
					{
						dur += sm.Length * _tpuSymbolFinder + _extraTimeToRunStoryStep;
					}
					if (_useTabFinder)
					{
						dur += sm.Length * _tpuTabFinder + _extraTimeToRunStoryStep;
					}
					if (_useHiddenTextFinder)
					{
						dur += sm.Length * _tpuHiddenTextFinder + _extraTimeToRunStoryStep;
					}
					if (_useHighlightedTextFinder)
					{
						dur += sm.Length * _tpuHighlightedTextFinder + _extraTimeToRunStoryStep;
					}
					if (_useOptionalHyphenFinder)
					{
						dur += sm.Length * _tpuOptionalHyphenFinder + _extraTimeToRunStoryStep;
					}
					if (_useTableRowFinder)
					{
						dur += sm.TableCellCount * _tpuTableRowFinder + _extraTimeToRunStoryStep;
					}
					if (_useVarParaFinder)
					{
						dur += sm.ParagraphCount * _tpuVarParaFinder + _extraTimeToRunStoryStep;
					}
					if (_useFootnoteFinder)
					{
						dur += sm.Length * _tpuFootnoteFinder + _extraTimeToRunStoryStep;
					}
				}
				else
				{
					// A story of zero or one characters costs 0.1 per active check, matching the
					// per-step floor in ConfigureProgressObject.
					dur += minTimeRequiredToRunRangeProcessor;
				}
			}

			return dur;
		}

		/// <summary>
		/// Counts cells only in tables whose row heights pass the scope filter; the result becomes
		/// the table step's cost.
		/// </summary>
		private int GetStoryCellCount(Range storyRange)
		{
			int numCells = 0;
			Tables storyTables = null;
			Table storyTable = null;

			try
			{
				storyTables = storyRange.Tables;

				if (storyTables == null)
				{
					return 0;
				}

				int count = storyTables.Count;

				if (count == 0)
				{
					return 0;
				}

				// Word collections are indexed from 1.
				for (int i = 1; i <= count; i++)
				{
					storyTable = storyTables[i];

					if (storyTable != null)
					{
						numCells += TableGetCellCount(storyTable);

						// Each table is released as soon as it is counted and the variable is
						// cleared, so the finally block only releases a table left over by an
						// exception.
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyTable);
						storyTable = null;
					}
				}
			}
			finally
			{
				if (storyTable != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyTable);
				}
				if (storyTables != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyTables);
				}
			}

			return numCells;
		}

		/// <summary>
		/// Reads the height rule of the table's rows and releases the Rows object before returning.
		/// </summary>
		private WdRowHeightRule GetTableRowHeightRule(Table table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}

			Rows tableRows = null;
			try
			{
				tableRows = table.Rows;
				return tableRows.HeightRule;
			}
			finally
			{
				if (tableRows != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRows);
				}
			}
		}

		private int TableGetCellCount(Table table)
		{
			if (table == null)
			{
				throw new ArgumentNullException("table");
			}

			WdRowHeightRule tableRowHeightRule = GetTableRowHeightRule(table);
			// Auto-height tables contribute nothing, and this early return also skips any tables
			// nested inside them.
			if (tableRowHeightRule == WdRowHeightRule.wdRowHeightAuto)
			{
				return 0;
			}
			// At-least tables count only when the scope covers both fixed and minimum heights;
			// with that scope, a fixed-height table of 6 cells adds 6.
			if (_rowHeightScope != PfcDefaultRowHeightScope.FixedAndMinHeight
				&& tableRowHeightRule == WdRowHeightRule.wdRowHeightAtLeast)
			{
				return 0;
			}

			int numCells = 0;
			Cells tableCells = null;
			Range tableRange = null;

			try
			{
				// The cell count is taken from the table's range; both the range and its Cells
				// object are released afterwards.
				tableRange = table.Range;
				tableCells = tableRange.Cells;
				if (tableCells != null)
				{
					numCells += tableCells.Count;
				}
			}
			finally
			{
				if (tableCells != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCells);
				}
				if (tableRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
				}
			}

			// Nested tables are counted recursively, and each applies its own height rule once the
			// enclosing table has passed its filter.
			Tables nestedTables = null;
			Table nestedTable = null;

			try
			{
				nestedTables = table.Tables;

				if (nestedTables != null)
				{
					int count = nestedTables.Count;

					for (int i = 1; i <= count; i++)
					{
						nestedTable = nestedTables[i];

						if (nestedTable != null)
						{
							numCells += TableGetCellCount(nestedTable);

							JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTable);
							nestedTable = null;
						}
					}
				}
			}
			finally
			{
				// Releases a nested table left over when the loop exits by an exception, then
				// releases the collection.
				if (nestedTable != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTable);
				}
				if (nestedTables != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTables);
				}
			}

			return numCells;
		}

		#endregion
    }
}
