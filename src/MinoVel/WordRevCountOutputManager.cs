using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CsvFile;
using Microsoft.Office.Interop.Excel;
using TenTec.Windows.iGridLib;
using JaldeNia;
using JaldeNia.Math;
using JaldeNia.Office.Excel;
using JaldeNia.UI;

namespace MinoVel
{
	/// <summary>
	/// Manages iGrid and exported data
	/// display of revision count data.
	/// </summary>
	internal class WordRevCountOutputManager
	{
		/// <summary>
		/// The grid to be managed.
		/// </summary>
		private iGrid _managedGrid = null;

		/// <summary>
		/// Holds the figures of the last call to SetAnalysisResults; every export and grid fill
		/// reads from here, and null means there is nothing to show or export.
		/// </summary>
		private AllRevisionStats _lastStats = null;

		/// <summary>
		/// The default number of columns for exported data.
		/// </summary>
		private const int ExportColumnCount = 6;

		/// <summary>
		/// The default number of element rows.
		/// </summary>
		private const int ElementRowCount = 7;

		/// <summary>
		/// Value for VAlign_Center.
		/// </summary>
		private const int xlCenter = -4108;
		/// <summary>
		/// Value for HAlign_Left.
		/// </summary>
		private const int xlLeft = -4131;
		/// <summary>
		/// Value for HAlign_Right.
		/// </summary>
		private const int xlRight = -4152;
		/// <summary>
		/// Value for VAlign_Bottom.
		/// </summary>
		private const int xlBottom = -4107;
		/// <summary>
		/// Value for VAlign_Top.
		/// </summary>
		private const int xlTop = -4160;

		/// <summary>
		/// Row index in Excel document; one-based.
		/// </summary>
		/// <remarks>
		/// This is mainly for formatting purposes.
		/// </remarks>
		private int _currentExcelRowIndex = 1;

		/// <summary>
		/// Row offset list for the revision type rows (calculated for the document).
		/// </summary>
		/// <remarks>
		/// This is mainly for formatting purposes.
		/// </remarks>
		private List<Tuple<int, int>> _revisionTypeRowExcelOffsets = null;

		/// <summary>
		/// For storing grouping row to be expanded/collapsed.
		/// </summary>
		private iGRow _keyDownCurrentRow = null;
		#region Styles
		private iGCellStyle _defaultCellStyle = null;
		private iGCellStyle _groupingRowCellStyle = null;
		private iGCellStyle _colHeaderRowCellStyle = null;
		private iGCellStyle _revCountRowCellStyle = null;
		private iGCellStyle _totalsRowCellStyle = null;
		private iGCellStyle _percentageCellStyle = null;
		#endregion

		#region Inner classes
		/// <summary>
		/// Element types - sorted according to pre-calculation percentage.
		/// </summary>
		private enum ElementType
		{
			/// <summary>
			/// Punctuation.
			/// </summary>
			Punctuation = 1,
			/// <summary>
			/// Spaces and breaks.
			/// </summary>
			SpacesAndBreaks = 2,
			/// <summary>
			/// Inner chars
			/// </summary>
			InnerChars = 3,
			/// <summary>
			/// Single words
			/// </summary>
			SingleWords = 4,
			/// <summary>
			/// Multi words
			/// </summary>
			MultiWords = 5,
			/// <summary>
			/// Sentences
			/// </summary>
			Sentences = 6,
			/// <summary>
			/// Paragraphs
			/// </summary>
			Paragraphs = 7,
			/// <summary>
			/// Totals
			/// </summary>
			Total = 20
		}

		/// <summary>
		/// Extended information obtained from the full word revision count results (for one revision type) for one element.
		/// </summary>
		private class ElementExtendedInfo
		{
			public ElementType Type { get; set; }

			public ElementInfo BasicInfo { get; set; }

			public double Percentage { get; set; }
		}

		/// <summary>
		/// Revision statistics for one revision type.
		/// </summary>
		private class RevisionStats
		{
			/// <summary>
			/// Dictionary storing element information for the given element type.
			/// </summary>
			private Dictionary<ElementType, ElementExtendedInfo> _elementInformation = null;
			/// <summary>
			/// Gets or sets revision type.
			/// </summary>
			public CountableWordRevisionType RevisionType { get; set; }
			/// <summary>
			/// Gets or sets distinct revision count.
			/// </summary>
			public int DistinctRevisionCount { get; set; }
			/// <summary>
			/// Gets information for the given element; can return null if information doesn't exist.
			/// </summary>
			/// <param name="type"><see cref="ElementType"/> whose information is to be retrieved.</param>
			/// <returns>
			/// <see cref="ElementExtendedInfo"/> for the given type; null if such information doesn't exist.
			/// </returns>
			public ElementExtendedInfo GetElementInformation(ElementType type)
			{
				// Total (20) is a defined value, so it passes this check like the seven element
				// types.
				if (!Enum.IsDefined(typeof(ElementType), type))
				{
					throw new ArgumentOutOfRangeException("type");
				}
				ElementExtendedInfo elemInfo = null;
				// The dictionary is created on the first AddElementInformation call;
				// GetElementInformation assumes at least one element has been added.
				if (_elementInformation.TryGetValue(type, out elemInfo))
				{
					return elemInfo;
				}
				return null;
			}
			/// <summary>
			/// Adds element information to a dictionary whose key is <see cref="T:ElementType"/>, and
			/// whose <see cref="ElementExtendedInfo"/>.
			/// </summary>
			/// <param name="elemInfo"><see cref="ElementExtendedInfo"/> to be added to the dictionary; cannot be null.</param>
			/// <exception cref="ArgumentNullException">If <paramref name="elemInfo"/> is null.</exception>
			public void AddElementInformation(ElementExtendedInfo elemInfo)
			{
				if (elemInfo == null)
				{
					throw new ArgumentNullException("elemInfo");
				}
				if (_elementInformation == null)
				{
					_elementInformation = new Dictionary<ElementType, ElementExtendedInfo>();
				}
				// Adding the same type again replaces the earlier entry instead of throwing.
				if (_elementInformation.ContainsKey(elemInfo.Type))
				{
					_elementInformation[elemInfo.Type] = elemInfo;
				}
				else
				{
					_elementInformation.Add(elemInfo.Type, elemInfo);
				}
			}
		}

		/// <summary>
		/// All stats (for all revision types).
		/// </summary>
		private class AllRevisionStats
		{
			public RevisionStats InsertionStats { get; set; }
			public RevisionStats DeletionStats { get; set; }
			public RevisionStats MoveStats { get; set; }
		}

		/// <summary>
		/// Internal structure for information about an element type.
		/// </summary>
		private class ElementInfo
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="T:ElementInfo"/> class.
			/// </summary>
			public ElementInfo()
			{
				ElementStats = new WordRevisionCountStatistics(0, 0, 0);
				ElementCount = 0;
			}

			/// <summary>
			/// Initializes a new instance of the <see cref="T:ElementInfo"/> class.
			/// </summary>
			/// <param name="elementStats"><see cref="WordRevisionCountStatistics"/> structure; cannot be null.</param>
			/// <param name="elementCount">Count of elements.</param>
			/// <exception cref="ArgumentNullException">If <paramref name="elementStats"/> is null.</exception>
			public ElementInfo(WordRevisionCountStatistics elementStats, int elementCount)
			{
				if (elementStats == null)
				{
					throw new ArgumentNullException("elementStats");
				}
				ElementStats = elementStats;
				ElementCount = elementCount;
			}

			/// <summary>
			/// Gets or sets <see cref="WordRevisionCountStatistics"/> of this element type.
			/// </summary>
			public WordRevisionCountStatistics ElementStats { get; set; }

			/// <summary>
			/// Gets or sets element count for this element type.
			/// </summary>
			public int ElementCount { get; set; }
		}
		#endregion

		#region Column indexes
		/// <summary>
		/// Column index lookup: item name column.
		/// </summary>
		private const int COL_INDEX_ITEMNAME = 0;
		/// <summary>
		/// Column index lookup: element count column.
		/// </summary>
		private const int COL_INDEX_ELEMENTS = 1;
		/// <summary>
		/// Column index lookup: word count column.
		/// </summary>
		private const int COL_INDEX_WORDS = 2;
		/// <summary>
		/// Column index lookup: characters column.
		/// </summary>
		private const int COL_INDEX_CHARS = 3;
		/// <summary>
		/// Column index lookup: characters with spaces column.
		/// </summary>
		private const int COL_INDEX_CHARSSPACES = 4;
		/// <summary>
		/// Column index lookup: percent column.
		/// </summary>
		private const int COL_INDEX_PERCENT = 5;
		#endregion

		#region Revision type element arrays
		/// <summary>
		/// Array index lookup: paragraphs.
		/// </summary>
		private const int PARA_ARRAY_INDEX = 0;
		/// <summary>
		/// Array index lookup: sentences.
		/// </summary>
		private const int SENTENCE_ARRAY_INDEX = 1;
		/// <summary>
		/// Array index lookup: single words.
		/// </summary>
		private const int SINGLE_WORD_ARRAY_INDEX = 2;
		/// <summary>
		/// Array index lookup: multi-word elements.
		/// </summary>
		private const int MULTI_WORD_ARRAY_INDEX = 3;
		/// <summary>
		/// Array index lookup: punctuation.
		/// </summary>
		private const int PUNCT_ARRAY_INDEX = 4;
		/// <summary>
		/// Array index lookup: spacing.
		/// </summary>
		private const int SPACING_ARRAY_INDEX = 5;
		/// <summary>
		/// Array index lookup: inner chars.
		/// </summary>
		private const int INNER_CHARS_ARRAY_INDEX = 6;
		#endregion

		/// <summary>
		/// Manages specified grid for displaying counted revisions.
		/// </summary>
		/// <param name="grid"></param>
		public void ManageGrid(iGrid grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			
			// Handlers are detached from the previous grid first, so it no longer reacts to keys
			// or row state changes through this manager.
			if (_managedGrid != null)
			{
				DetachEventHandlers(_managedGrid);
				_managedGrid = null;
			}

			_managedGrid = grid;
			// Replaces the columns and styles of the new grid and attaches the handlers; existing
			// rows are not filled until SetAnalysisResults is called.
			InitializeManagedGrid();
		}

		/// <summary>
		/// Sets analysis results. Results can be null. In that case, grid will be cleared and analysis results will be null.
		/// </summary>
		/// <param name="analysisResults"><see cref="WordRevisionAnalysisResults"/> to be set; can be null.</param>
		public void SetAnalysisResults(WordRevisionAnalysisResults analysisResults)
		{
			// Percentages are always computed against characters with spaces; the other base units
			// are never chosen here.
			WordRevisionCountingBaseUnit baseUnit = WordRevisionCountingBaseUnit.CharactersWithSpaces;
			if (analysisResults != null)
			{
				_lastStats = new AllRevisionStats();

				_lastStats.InsertionStats = GetRevisionStats(CountableWordRevisionType.Insertion, analysisResults.DistinctInsertions, 
					analysisResults.ExtractedStatsItems, baseUnit);

				_lastStats.DeletionStats = GetRevisionStats(CountableWordRevisionType.Deletion, analysisResults.DistinctDeletions,
					analysisResults.ExtractedStatsItems, baseUnit);

				_lastStats.MoveStats = GetRevisionStats(CountableWordRevisionType.Move, analysisResults.DistinctMoves,
					analysisResults.ExtractedStatsItems, baseUnit);
			}
			else
			{
				_lastStats = null;
			}

			// The figures are kept even without a grid, so the exports still work.
			if (_managedGrid == null)
			{
				return;
			}
			
			// Rows are cleared even when the results are null, which leaves an empty grid.
			_managedGrid.Rows.Clear();

			if (_lastStats != null)
			{
				FillManagedGrid();
			}
		}

		/// <summary>
		/// Exports data from the grid to a csv file.
		/// </summary>
		/// <param name="filePath">Full path to the resulting file; cannot be null or empty.</param>
		/// <param name="separator">Separator to be used.</param>
		/// <returns>
		/// True if operation was successful; false otherwise.
		/// </returns>
		public bool ExportToCsv(string filePath, CsvSeparator separator)
		{
			// A tab separator writes UTF-16 and any other separator writes UTF-8.
			System.Text.Encoding encoding = (separator == CsvSeparator.Tab) ? new UnicodeEncoding() : (System.Text.Encoding)(new UTF8Encoding());
			using (CsvFileWriter csvWriter = new CsvFileWriter(filePath, encoding))
			{
				// Any separator other than semicolon is written as a tab.
				csvWriter.Delimiter = (separator == CsvSeparator.Semicolon) ? ';' : '\t';
				if (_lastStats != null)
				{
					WriteDataToCsv(csvWriter);
				}
			}
			// Always returns true; failures surface as exceptions from the writer.
			return true;
		}

		/// <summary>
		/// Exports data from the grid to an Excel document.
		/// </summary>
		/// <param name="filePath">Full path to the resulting file; cannot be null or empty.</param>
		/// <returns>
		/// True if operation was successful; false otherwise.
		/// </returns>
		public bool ExportToExcel(string filePath)
		{
			if (_lastStats == null)
			{
				return false;
			}

			// Init stuff.
			_currentExcelRowIndex = 1;
			// Reset on each export because FormatExcelDataRange reads these offsets and
			// _currentExcelRowIndex after the rows are written, so a second export must not reuse
			// the row positions from the first.
			_revisionTypeRowExcelOffsets = new List<Tuple<int, int>>();

			ExcelData repData = new ExcelData();
			
			int colIndex = 0;
			// Declare the grid columns.
			int colCount = 6;
			int startRow = 1;
			int endRow = startRow + colCount - 1;
			foreach (int rowIndex in Enumerable.Range(startRow, endRow - startRow + 1))
			{
				repData.AddColumn(rowIndex, colIndex++);
			}

			CopyDataToExcelDataObject(repData);
			return repData.SaveToFile(filePath, String.Empty, false, FormatExcelDataRange);
		}

		#region Grid-related private methods
		/// <summary>
		/// Detaches event handlers from a given grid.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> from whose event handlers are to be detached; cannot be null.</param>
		private void DetachEventHandlers(iGrid grid)
		{
			grid.KeyUp -= new KeyEventHandler(OnResultsGridKeyUp);
			grid.KeyDown -= new KeyEventHandler(OnResultsGridKeyDown);
			grid.BeforeRowStateChanged -= new iGBeforeRowStateChangedEventHandler(OnResultsGridBeforeRowStateChanged);
		}

		/// <summary>
		/// Attaches event handlers meant for the search results grid to the specified grid.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> to which to attach event handlers; cannot be null.</param>
		private void AttachEventHandlers(iGrid grid)
		{
			if (grid == null)
			{
				return;
			}

			grid.KeyUp += new KeyEventHandler(OnResultsGridKeyUp);
			grid.KeyDown += new KeyEventHandler(OnResultsGridKeyDown);
			grid.BeforeRowStateChanged += new iGBeforeRowStateChangedEventHandler(OnResultsGridBeforeRowStateChanged);
		}

		/// <summary>
		/// Initializes <see cref="T:_managedGrid"/>; it's assumed that <see cref="T:_managedGrid"/> is not null.
		/// </summary>
		private void InitializeManagedGrid()
		{
			iGrid grid = _managedGrid;
			GridHelpers.SetModernSelectionHighlightColor(grid);
			grid.RowMode = true;
			grid.RowResizeMode = iGRowResizeMode.None;
			grid.RowHeader.Appearance = iGControlPaintAppearance.StandardDarker;
			grid.RowHeader.Visible = false;
			grid.SelectionMode = iGSelectionMode.MultiExtended;
			grid.ProcessTab = false;

			CreateGridStyles(grid);

			try
			{
				grid.BeginUpdate();

				if (grid.Cols.Count > 0)
				{
					grid.Cols.Clear();
				}

				// The 8 pixels leave room for borders. The column widths below add up to 0.3 + 4 ×
				// 0.15 + 0.1 = 1.0 of this width.
				int gridClientWidth = grid.ClientSize.Width - grid.VScrollBar.Width - 8;

				iGCol itemNameCol = grid.Cols.Add("itemname", "");
				itemNameCol.CellStyle = _defaultCellStyle;
				itemNameCol.SortType = iGSortType.None;
				itemNameCol.AllowMoving = false;
				itemNameCol.AllowGrouping = false;
				itemNameCol.AllowSizing = true;
				itemNameCol.MinWidth = 50;
				itemNameCol.Width = Convert.ToInt32(gridClientWidth * 0.3);
				itemNameCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

				iGCol elementCountCol = grid.Cols.Add("elementcount", "");
				elementCountCol.CellStyle = _defaultCellStyle;
				elementCountCol.SortType = iGSortType.None;
				elementCountCol.AllowMoving = false;
				elementCountCol.AllowGrouping = false;
				elementCountCol.AllowSizing = true;
				elementCountCol.MinWidth = 15;
				elementCountCol.Width = Convert.ToInt32(gridClientWidth * 0.15);
				elementCountCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

				iGCol wordCountCol = grid.Cols.Add("wordcount", "");
				wordCountCol.CellStyle = _defaultCellStyle;
				wordCountCol.SortType = iGSortType.None;
				wordCountCol.AllowMoving = false;
				wordCountCol.AllowGrouping = false;
				wordCountCol.AllowSizing = true;
				wordCountCol.MinWidth = 15;
				wordCountCol.Width = Convert.ToInt32(gridClientWidth * 0.15);
				wordCountCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

				iGCol charCountCol = grid.Cols.Add("charcount", "");
				charCountCol.CellStyle = _defaultCellStyle;
				charCountCol.SortType = iGSortType.None;
				charCountCol.AllowMoving = false;
				charCountCol.AllowGrouping = false;
				charCountCol.AllowSizing = true;
				charCountCol.MinWidth = 15;
				charCountCol.Width = Convert.ToInt32(gridClientWidth * 0.15);
				charCountCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

				iGCol charWithSpacesCountCol = grid.Cols.Add("charwithspacescount", "");
				charWithSpacesCountCol.CellStyle = _defaultCellStyle;
				charWithSpacesCountCol.SortType = iGSortType.None;
				charWithSpacesCountCol.AllowMoving = false;
				charWithSpacesCountCol.AllowGrouping = false;
				charWithSpacesCountCol.AllowSizing = true;
				charWithSpacesCountCol.MinWidth = 15;
				charWithSpacesCountCol.Width = Convert.ToInt32(gridClientWidth * 0.15);
				charWithSpacesCountCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

				iGCol percentCol = grid.Cols.Add("percent", "");
				percentCol.CellStyle = _defaultCellStyle;
				percentCol.SortType = iGSortType.None;
				percentCol.AllowMoving = false;
				percentCol.AllowGrouping = false;
				percentCol.AllowSizing = true;
				percentCol.MinWidth = 15;
				percentCol.Width = Convert.ToInt32(gridClientWidth * 0.10);
				percentCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

				// Set after the styles exist, so the row height fits the fonts in use.
				grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, true);
				grid.AutoResizeCols = true;
			}
			finally
			{
				grid.EndUpdate();
			}

			AttachEventHandlers(grid);
		}

		/// <summary>
		/// Creates styles for a given grid.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> for whose styles are to be created.</param>
		private void CreateGridStyles(iGrid grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			_defaultCellStyle = new iGCellStyle(true);
			_defaultCellStyle.TextAlign = iGContentAlignment.TopLeft;
			_defaultCellStyle.ReadOnly = iGBool.True;

			_groupingRowCellStyle = _defaultCellStyle.Clone();
			// The grouping font is 1.3 times the grid font size, and AddGroupingRowToGrid sizes
			// the row height from it.
			_groupingRowCellStyle.Font = new System.Drawing.Font(grid.Font.FontFamily, grid.Font.Size * 1.3f, System.Drawing.FontStyle.Bold);
			_groupingRowCellStyle.BackColor = System.Drawing.SystemColors.Info;

			_colHeaderRowCellStyle = _defaultCellStyle.Clone();
			_colHeaderRowCellStyle.Font = new System.Drawing.Font(grid.Font, System.Drawing.FontStyle.Underline);

			_revCountRowCellStyle = _defaultCellStyle.Clone();
			_revCountRowCellStyle.Font = new System.Drawing.Font(grid.Font, System.Drawing.FontStyle.Bold);

			_totalsRowCellStyle = _defaultCellStyle.Clone();
			_totalsRowCellStyle.Font = new System.Drawing.Font(grid.Font, System.Drawing.FontStyle.Italic);

			_percentageCellStyle = _defaultCellStyle.Clone();
			// Grid percentage cells hold numbers and show them as "N%" through this format.
			_percentageCellStyle.FormatString = "{0}%";
		}
		#endregion

		#region Revision stats calculation
		/// <summary>
		/// Gets revision stats for specified stats items.
		/// </summary>
		/// <param name="revType"><see cref="CountableWordRevisionType"/> for which to get stats; cannot be null.</param>
		/// <param name="distinctRevisionCount">Count of distinct/unique revisions.</param>
		/// <param name="statsItems">Revision stats items.</param>
		/// <param name="baseUnit">Unit that was used for calculating stats.</param>
		/// <returns>
		/// <see cref="RevisionStats"/>.
		/// </returns>
		private RevisionStats GetRevisionStats(CountableWordRevisionType revType, int distinctRevisionCount, List<WordRevisionStatsItem> statsItems,
			WordRevisionCountingBaseUnit baseUnit)
		{
			// Builds the figures for one revision type. Each element row gets a percentage of the
			// chosen base unit, rounded so that the rows add up to roughly 100.
			RevisionStats results = new RevisionStats() { RevisionType = revType, DistinctRevisionCount = distinctRevisionCount };
			
			int allWordsCount = 0;
			int allCharsNoSpaces = 0;
			int allChars = 0;

			// Item stats
			ElementInfo paragraphs = new ElementInfo();
			ElementInfo sentences = new ElementInfo();
			ElementInfo singleWords = new ElementInfo();
			ElementInfo multiWords = new ElementInfo();
			ElementInfo innerChars = new ElementInfo();
			ElementInfo punct = new ElementInfo();
			ElementInfo spacingBreaks = new ElementInfo();

			// Now harvest stat items for the types; root is always the highest element; things won't work if this is changed.
			foreach (WordRevisionStatsItem statItem in statsItems.Where(s => s.RevisionType == revType))
			{
				allWordsCount += statItem.Statistics.WordCount;
				allCharsNoSpaces += statItem.Statistics.CharacterCountNoSpaces;
				allChars += statItem.Statistics.CharacterCount;

				switch (statItem.Type)
				{
					case WordRevisionStatsItemType.Paragraph:
						AccumulateStats(paragraphs, statItem);
						break;
					case WordRevisionStatsItemType.Sentence:
						AccumulateStats(sentences, statItem);
						break;
					case WordRevisionStatsItemType.Word:
						AccumulateStats(singleWords, statItem);
						break;
					case WordRevisionStatsItemType.WordRange:
						AccumulateStats(multiWords, statItem);
						break;
					case WordRevisionStatsItemType.PunctuationOnlyRevision:
					case WordRevisionStatsItemType.PunctuationAndSpacingOnlyRevision:
					case WordRevisionStatsItemType.PunctuationWhitespaces:
						AccumulateStats(punct, statItem);
						break;
					case WordRevisionStatsItemType.WhitespaceOnlyRevision:
					case WordRevisionStatsItemType.Whitespaces:
						AccumulateStats(spacingBreaks, statItem);
						break;
					case WordRevisionStatsItemType.Characters:
						AccumulateStats(innerChars, statItem);
						break;
					default:
						break;
				}
			}

			// The divisor for every percentage. When it is zero, GetPercentage divides by zero and
			// gives NaN (zero over zero) or infinity, and the display code checks for NaN.
			int total;
			switch (baseUnit)
			{
				case WordRevisionCountingBaseUnit.Characters:
					total = allCharsNoSpaces;
					break;
				case WordRevisionCountingBaseUnit.CharactersWithSpaces:
					total = allChars;
					break;
				default:
					total = allWordsCount;
					break;
			}

			List<Tuple<double, int>> percentages = new List<Tuple<double, int>>();
			
			// Fetch the percentages
			percentages.Add(new Tuple<double, int>(GetPercentage(paragraphs, total, baseUnit), PARA_ARRAY_INDEX));
			percentages.Add(new Tuple<double, int>(GetPercentage(sentences, total, baseUnit), SENTENCE_ARRAY_INDEX));
			percentages.Add(new Tuple<double, int>(GetPercentage(singleWords, total, baseUnit), SINGLE_WORD_ARRAY_INDEX));
			percentages.Add(new Tuple<double, int>(GetPercentage(multiWords, total, baseUnit), MULTI_WORD_ARRAY_INDEX));
			percentages.Add(new Tuple<double, int>(GetPercentage(punct, total, baseUnit), PUNCT_ARRAY_INDEX));
			percentages.Add(new Tuple<double, int>(GetPercentage(spacingBreaks, total, baseUnit), SPACING_ARRAY_INDEX));
			percentages.Add(new Tuple<double, int>(GetPercentage(innerChars, total, baseUnit), INNER_CHARS_ARRAY_INDEX));
			
			// Sort
			percentages.Sort(delegate(Tuple<double, int> t1, Tuple<double, int> t2)
			{
				return t1.Item1.CompareTo(t2.Item1);
			});
			double totalRemainder = 0.0;
			double roundedSum = 0.0;
			for (int i = 0; i < percentages.Count; i++)
			{
				Tuple<double, int> t = percentages[i];
				double roundedValue = GetRoundedValue(t.Item1, ref totalRemainder);
				// The last (largest) entry is set to 100 minus the sum of the others rather than
				// rounded on its own. For example, if the others round to 0, 0, 0.4, 3, 11 and 20
				// (sum 34.4), the last becomes Math.Round(65.6) = 66.
				if(i == (percentages.Count - 1))
				{
					percentages[i] = new Tuple<double, int>(Math.Round(100.0 - roundedSum), t.Item2);
				}
				else
				{
					percentages[i] = new Tuple<double, int>(roundedValue, t.Item2);
					roundedSum += roundedValue;
				}
			}
			// and then sort them back to their original order
			percentages.Sort(delegate(Tuple<double, int> t1, Tuple<double, int> t2)
			{
				return t1.Item2.CompareTo(t2.Item2);
			});
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = paragraphs, Percentage = percentages[PARA_ARRAY_INDEX].Item1, Type = ElementType.Paragraphs });
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = sentences, Percentage = percentages[SENTENCE_ARRAY_INDEX].Item1, Type = ElementType.Sentences });
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = multiWords, Percentage = percentages[MULTI_WORD_ARRAY_INDEX].Item1, Type = ElementType.MultiWords });
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = singleWords, Percentage = percentages[SINGLE_WORD_ARRAY_INDEX].Item1, Type = ElementType.SingleWords });
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = innerChars, Percentage = percentages[INNER_CHARS_ARRAY_INDEX].Item1, Type = ElementType.InnerChars });
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = punct, Percentage = percentages[PUNCT_ARRAY_INDEX].Item1, Type = ElementType.Punctuation });
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = spacingBreaks, Percentage = percentages[SPACING_ARRAY_INDEX].Item1, Type = ElementType.SpacesAndBreaks });
			// The totals entry always shows 100 percent and an element count of 0. Its counts come
			// from the all-item sums rather than from the element rows.
			results.AddElementInformation(new ElementExtendedInfo() { BasicInfo = new ElementInfo(new WordRevisionCountStatistics(allWordsCount, allChars, allCharsNoSpaces), 0), 
				Percentage = 100, Type = ElementType.Total});
			
			return results;
		}
		#endregion

		#region CSV writing
		/// <summary>
		/// Writes data to a csv file.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> for data writing.</param>
		private void WriteDataToCsv(CsvFileWriter csvWriter)
		{
			if (_lastStats == null)
			{
				return;
			}

			AddColumnHeaderRowToCsv(csvWriter);
			WriteBlankRowToCsv(csvWriter);

			AddRevisionTypeRowsToCsv(csvWriter, _lastStats.InsertionStats);
			WriteBlankRowToCsv(csvWriter);
			AddRevisionTypeRowsToCsv(csvWriter, _lastStats.DeletionStats);
			WriteBlankRowToCsv(csvWriter);
			AddRevisionTypeRowsToCsv(csvWriter, _lastStats.MoveStats);
		}
		#endregion

		#region Excel data copying
		/// <summary>
		/// Copies results data to an <see cref="ExcelData"/> object for Excel export.
		/// </summary>
		/// <param name="data"><see cref="ExcelData"/> object to which data is to be copied; cannot be null.</param>
		private void CopyDataToExcelDataObject(ExcelData data)
		{
			if (_lastStats == null)
			{
				return;
			}

			AddColumnHeaderRowToExcel(data);
			WriteBlankRowToExcel(data);

			// _currentExcelRowIndex is one-based and starts at 1. The header takes row 1 and the
			// blank row takes row 2, so the insertion block starts at row 3.
			int startInsOffset = _currentExcelRowIndex;
			int insCount = AddRevisionTypeRowsToExcel(data, _lastStats.InsertionStats);
			_revisionTypeRowExcelOffsets.Add(new Tuple<int, int>(startInsOffset, insCount));
			
			WriteBlankRowToExcel(data);
			
			int startDelOffset = _currentExcelRowIndex;
			int delCount = AddRevisionTypeRowsToExcel(data, _lastStats.DeletionStats);
			_revisionTypeRowExcelOffsets.Add(new Tuple<int, int>(startDelOffset, delCount));
			
			WriteBlankRowToExcel(data);
			
			int startMovOffset = _currentExcelRowIndex;
			int movCount = AddRevisionTypeRowsToExcel(data, _lastStats.MoveStats);
			_revisionTypeRowExcelOffsets.Add(new Tuple<int, int>(startMovOffset, movCount));
		}
		#endregion

		#region CSV rows
		/// <summary>
		/// Adds all rows available for given stats to CSV.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> for data writing.</param>
		/// <param name="revStats"><see cref="RevisionStats"/> object containing data to be output.</param>
		private void AddRevisionTypeRowsToCsv(CsvFileWriter csvWriter, RevisionStats revStats)
		{
			if (revStats == null)
			{
				return;
			}

			if (csvWriter == null)
			{
				return;
			}

			string revType;
			string revTypeRevCount;

			switch (revStats.RevisionType)
			{
				case CountableWordRevisionType.Insertion:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Additions;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctAdditions;
					break;
				case CountableWordRevisionType.Deletion:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Deletions;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctDeletions;
					break;
				case CountableWordRevisionType.Move:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Moves;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctMoves;
					break;
				default:
					return;
			}

			// Write the type
			AddGroupingRowToCsv(csvWriter, revType);
			// Write the revcount
			AddRevCountRowToCsv(csvWriter, revTypeRevCount, revStats.DistinctRevisionCount);
			if (revStats.DistinctRevisionCount > 0)
			{
				// Write stats breakdown
				AddStatsBreakdownRowsToCsv(csvWriter, revStats);
			}
		}
		#endregion

		#region Excel rows
		/// <summary>
		/// Adds all rows available for given stats to Excel.
		/// </summary>
		/// <param name="data"><see cref="ExcelData"/> object containing data for export.</param>
		/// <param name="revStats"><see cref="RevisionStats"/> object containing data to be output; cannot be null.</param>
		/// <returns>
		/// Total number of rows added.
		/// </returns>
		private int AddRevisionTypeRowsToExcel(ExcelData data, RevisionStats revStats)
		{
			if (revStats == null)
			{
				return 0;
			}

			if (data == null)
			{
				return 0;
			}

			string revType;
			string revTypeRevCount;

			switch (revStats.RevisionType)
			{
				case CountableWordRevisionType.Insertion:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Additions;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctAdditions;
					break;
				case CountableWordRevisionType.Deletion:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Deletions;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctDeletions;
					break;
				case CountableWordRevisionType.Move:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Moves;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctMoves;
					break;
				default:
					return 0;
			}

			// Write the type
			AddGroupingRowToExcel(data, revType);
			// Write the revcount
			AddRevCountRowToExcel(data, revTypeRevCount, revStats.DistinctRevisionCount);

			// Two rows, grouping and revision count, are always written. With a breakdown the
			// block grows by seven element rows plus one totals row, giving 10.
			int total = 2;
			if (revStats.DistinctRevisionCount > 0)
			{
				// Write stats breakdown
				total += AddStatsBreakdownRowsToExcel(data, revStats);
			}

			return total;
		}
		#endregion

		#region Grid manipulation methods
		/// <summary>
		/// Fills the managed grid.
		/// </summary>
		private void FillManagedGrid()
		{
			if (_lastStats == null)
			{
				return;
			}

			AddRevisionTypeRowsToGrid(_lastStats.InsertionStats);
			AddRevisionTypeRowsToGrid(_lastStats.DeletionStats);
			AddRevisionTypeRowsToGrid(_lastStats.MoveStats);
		}

		/// <summary>
		/// Adds all rows available for given stats.
		/// </summary>
		/// <param name="revStats"><see cref="RevisionStats"/> object containing data to be output; cannot be null.</param>
		private void AddRevisionTypeRowsToGrid(RevisionStats revStats)
		{
			if (revStats == null)
			{
				return;
			}

			string revType;
			string revTypeRevCount;

			switch (revStats.RevisionType)
			{
				case CountableWordRevisionType.Insertion:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Additions;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctAdditions;
					break;
				case CountableWordRevisionType.Deletion:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Deletions;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctDeletions;
					break;
				case CountableWordRevisionType.Move:
					revType = Properties.Resources.RevCount_ReportDlg_Stats_Moves;
					revTypeRevCount = Properties.Resources.RevCount_ReportDlg_Stats_DistinctMoves;
					break;
				default:
					return;
			}

			// Write the type
			AddGroupingRowToGrid(_managedGrid, revType, (int)revStats.RevisionType);
			// Write the revcount
			AddRevCountRowToGrid(_managedGrid, revTypeRevCount, revStats.DistinctRevisionCount);
			// The header and breakdown rows are added only when the type has revisions; otherwise
			// the group shows just its count.
			if (revStats.DistinctRevisionCount > 0)
			{
				// Write header
				AddColumnHeaderRowToGrid(_managedGrid);
				// Write stats breakdown
				AddStatsBreakdownRowsToGrid(revStats);
			}
		}

		/// <summary>
		/// Adds rows to grid for stats breakdowns.
		/// </summary>
		/// <param name="revStats"><see cref="RevisionStats"/> object containing data to be output.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="revStats"/> is null.</exception>
		private void AddStatsBreakdownRowsToGrid(RevisionStats revStats)
		{
			if (revStats == null)
			{
				throw new ArgumentNullException("revStats");
			}

			// First 7 are for regular items
			ElementType[] statsIdentifiers = new ElementType[7] { ElementType.Paragraphs, ElementType.Sentences, ElementType.MultiWords, 
				ElementType.SingleWords, ElementType.InnerChars, ElementType.Punctuation, ElementType.SpacesAndBreaks };

			foreach (ElementType statsType in statsIdentifiers)
			{
				ElementExtendedInfo elemInfo = revStats.GetElementInformation(statsType);
				if (elemInfo == null)
				{
					continue;
				}

				string itemName = String.Empty;
				switch (statsType)
				{
					case ElementType.Paragraphs:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Paragraphs;
						break;
					case ElementType.Sentences:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Sentences;
						break;
					case ElementType.MultiWords:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_MultiWords;
						break;
					case ElementType.SingleWords:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_SingleWords;
						break;
					case ElementType.InnerChars:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_InnerChars;
						break;
					case ElementType.Punctuation:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Punct;
						break;
					case ElementType.SpacesAndBreaks:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_SpacesBreaks;
						break;
					default:
						break;
				}

				int iPercent = 0;
				// An element with no occurrences shows 0 percent. A NaN from a zero base total is
				// also shown as 0, because Convert.ToInt32 throws on NaN.
				if (elemInfo.BasicInfo.ElementCount > 0 && !Double.IsNaN(elemInfo.Percentage))
				{
					// Percentage rounded.
					iPercent = Convert.ToInt32(elemInfo.Percentage);
				}
				AddNormalItemRowToGrid(_managedGrid, itemName, elemInfo.BasicInfo, iPercent);
			}

			// Finally write totals for this type.
			ElementExtendedInfo elemInfoTotal = revStats.GetElementInformation(ElementType.Total);
			if (elemInfoTotal != null)
			{
				AddTotalsRowToGrid(_managedGrid, elemInfoTotal.BasicInfo.ElementStats);
			}
		}
		#endregion

		#region CSV data methods
		/// <summary>
		/// Adds stats breakdowns for an element type.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		/// <param name="revStats"><see cref="RevisionStats"/> object containing data to be output; cannot be null.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="csvWriter"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="revStats"/> is null.</exception>
		private void AddStatsBreakdownRowsToCsv(CsvFileWriter csvWriter, RevisionStats revStats)
		{
			if (csvWriter == null)
			{
				throw new ArgumentNullException("csvWriter");
			}

			if (revStats == null)
			{
				throw new ArgumentNullException("revStats");
			}

			// First 7 are for regular items
			ElementType[] statsIdentifiers = new ElementType[7] { ElementType.Paragraphs, ElementType.Sentences, ElementType.MultiWords,
				ElementType.SingleWords, ElementType.InnerChars, ElementType.Punctuation, ElementType.SpacesAndBreaks };

			foreach (ElementType statsType in statsIdentifiers)
			{
				ElementExtendedInfo elemInfo = revStats.GetElementInformation(statsType);
				if (elemInfo == null)
				{
					continue;
				}

				string itemName = String.Empty;
				switch (statsType)
				{
					case ElementType.Paragraphs:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Paragraphs;
						break;
					case ElementType.Sentences:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Sentences;
						break;
					case ElementType.MultiWords:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_MultiWords;
						break;
					case ElementType.SingleWords:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_SingleWords;
						break;
					case ElementType.InnerChars:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_InnerChars;
						break;
					case ElementType.Punctuation:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Punct;
						break;
					case ElementType.SpacesAndBreaks:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_SpacesBreaks;
						break;
					default:
						break;
				}

				int iPercent = 0;
				// An element with no occurrences shows 0 percent. A NaN from a zero base total is
				// also shown as 0, because Convert.ToInt32 throws on NaN.
				if (elemInfo.BasicInfo.ElementCount > 0 && !Double.IsNaN(elemInfo.Percentage))
				{
					// Percentage rounded.
					iPercent = Convert.ToInt32(elemInfo.Percentage);
				}
				AddNormalItemRowToCsv(csvWriter, itemName, elemInfo.BasicInfo, iPercent);
			}

			// Finally write totals for this type.
			ElementExtendedInfo elemInfoTotal = revStats.GetElementInformation(ElementType.Total);
			if (elemInfoTotal != null)
			{
				AddTotalsRowToCsv(csvWriter, elemInfoTotal.BasicInfo.ElementStats);
			}
		}
		#endregion

		#region Excel data methods
		/// <summary>
		/// Adds stats breakdowns for an element type.
		/// </summary>
		/// <param name="data"><see cref="ExcelData"/> object containing data for export.</param>
		/// <param name="revStats"><see cref="RevisionStats"/> object containing data to be output; cannot be null.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="revStats"/> is null.</exception>
		/// <returns>
		/// Total number of rows added.
		/// </returns>
		private int AddStatsBreakdownRowsToExcel(ExcelData data, RevisionStats revStats)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (revStats == null)
			{
				throw new ArgumentNullException("revStats");
			}

			int total = 0;
			// First 7 are for regular items
			ElementType[] statsIdentifiers = new ElementType[7] { ElementType.Paragraphs, ElementType.Sentences, ElementType.MultiWords,
				ElementType.SingleWords, ElementType.InnerChars, ElementType.Punctuation, ElementType.SpacesAndBreaks };

			foreach (ElementType statsType in statsIdentifiers)
			{
				ElementExtendedInfo elemInfo = revStats.GetElementInformation(statsType);
				if (elemInfo == null)
				{
					continue;
				}

				string itemName = String.Empty;
				switch (statsType)
				{
					case ElementType.Paragraphs:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Paragraphs;
						break;
					case ElementType.Sentences:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Sentences;
						break;
					case ElementType.MultiWords:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_MultiWords;
						break;
					case ElementType.SingleWords:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_SingleWords;
						break;
					case ElementType.InnerChars:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_InnerChars;
						break;
					case ElementType.Punctuation:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_Punct;
						break;
					case ElementType.SpacesAndBreaks:
						itemName = Properties.Resources.RevCount_ReportDlg_Stats_SpacesBreaks;
						break;
					default:
						break;
				}

				int iPercent = 0;
				// An element with no occurrences shows 0 percent. A NaN from a zero base total is
				// also shown as 0, because Convert.ToInt32 throws on NaN.
				if (elemInfo.BasicInfo.ElementCount > 0 && !Double.IsNaN(elemInfo.Percentage))
				{
					// Percentage rounded.
					iPercent = Convert.ToInt32(elemInfo.Percentage);
				}
				AddNormalItemRowToExcel(data, itemName, elemInfo.BasicInfo, iPercent);
				// The count returned from here feeds the row offsets used for formatting, so every
				// row written must also be counted.
				total++;
			}

			// Finally write totals for this type.
			ElementExtendedInfo elemInfoTotal = revStats.GetElementInformation(ElementType.Total);
			if (elemInfoTotal != null)
			{
				AddTotalsRowToExcel(data, elemInfoTotal.BasicInfo.ElementStats);
				total++;
			}

			return total;
		}
		#endregion

		#region Utility methods
		/// <summary>
		/// Gets rounded element value and adds remainder to <paramref name="totalRemainder"/>.
		/// </summary>
		/// <param name="value">Element value to be rounded.</param>
		/// <param name="totalRemainder">Remainder that's preserved for later calculations.</param>
		/// <returns>
		/// Rounded value.
		/// </returns>
		/// <remarks>
		/// Anything under 0.75 is rounded to the nearest 0.1 with the remainder added to totalRemainder.
		/// Anything above 0.75 is rounded to the nearest 1 with the remainder added to totalRemainder.
		/// </remarks>
		private double GetRoundedValue(double value, ref double totalRemainder)
		{
			if (MathHelpers.DoubleEqual(value, 0.0))
			{
				return 0.0;
			}

			double rounded = 0.0;
			// Values below 0.75 keep one decimal, so a small share such as 0.4 is not rounded down
			// to 0. Example: 0.42 gives 0.4 and adds 0.02 to the remainder; 10.6 gives 11 and adds
			// -0.4.
			if (value < 0.75)
			{
				rounded = Math.Round(value, 1);
				totalRemainder = totalRemainder + (value - rounded);
			}
			else
			{
				rounded = Math.Round(value);
				totalRemainder = totalRemainder + (value - rounded);
			}
			// Finally.
			return rounded;
		}

		/// <summary>
		/// Gets percentage based on supplied parameters.
		/// </summary>
		/// <param name="stats">Element stats.</param>
		/// <param name="total">Base unit.</param>
		/// <param name="baseUnit">Unit that was used for calculating stats.</param>
		/// <returns>
		/// Percentage.
		/// </returns>
		private double GetPercentage(ElementInfo stats, int total, WordRevisionCountingBaseUnit baseUnit)
		{
			switch (baseUnit)
			{
				case WordRevisionCountingBaseUnit.Characters:
					// Multiplies before dividing, so the percentage is on a 0 to 100 scale.
					// Example: 150 characters out of 600 gives 25.0.
					return ((double)(stats.ElementStats.CharacterCountNoSpaces * 100)) / ((double)total);
				case WordRevisionCountingBaseUnit.CharactersWithSpaces:
					return ((double)(stats.ElementStats.CharacterCount * 100)) / ((double)total);
				default:
					return ((double)(stats.ElementStats.WordCount * 100)) / ((double)total);
			}
		}

		/// <summary>
		/// Accumulates stats for a single element into a grand total.
		/// </summary>
		/// <param name="totalStats"><see cref="ElementInfo"/> holding stats for an element type.</param>
		/// <param name="statsItem"><see cref="WordRevisionStatsItem"/> holding revision
		/// statistics for an element.</param>
		private void AccumulateStats(ElementInfo totalStats, WordRevisionStatsItem statsItem)
		{
			// Counts one element per stats item and adds its word and character counts to the
			// running sums.
			totalStats.ElementCount++;
			totalStats.ElementStats.WordCount += statsItem.Statistics.WordCount;
			totalStats.ElementStats.CharacterCount += statsItem.Statistics.CharacterCount;
			totalStats.ElementStats.CharacterCountNoSpaces += statsItem.Statistics.CharacterCountNoSpaces;
		}

		/// <summary>
		/// Adds a grouping row to grid to be used as a header.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> for which to add header row; cannot be null or empty.</param>
		/// <param name="text">Header text.</param>
		/// <param name="id">Group row ID.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="grid"/> or <paramref name="text"/> is null or empty.</exception>
		private void AddGroupingRowToGrid(iGrid grid, string text, int id)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}

			if(String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			iGRow row = grid.Rows.Add();
			row.Type = iGRowType.GroupRow;

			// AuxValue holds the revision type as an int, so the group row can be traced back to
			// its type.
			row.RowTextCell.AuxValue = id;
			row.RowTextCell.Value = text;
			row.RowTextCell.Style = _groupingRowCellStyle;
			row.CellStyle = _groupingRowCellStyle;
			row.Height = (int)(_groupingRowCellStyle.Font.Height * 1.3f);
			row.TreeButton = iGTreeButtonState.Visible;
		}

		/// <summary>
		/// Adds a grouping row to csv to be used as a header.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		/// <param name="text">Header text.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="csvWriter"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddGroupingRowToCsv(CsvFileWriter csvWriter, string text)
		{
			if (csvWriter == null)
			{
				throw new ArgumentNullException("csvWriter");
			}
			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			// Padded to six fields so the header cell lines up with full-width rows in the file.
			List<string> row = new List<string>(ExportColumnCount);
			row.Add(text);
			PadCsvColumnData(row);
			csvWriter.WriteRow(row);
		}

		/// <summary>
		/// Adds a grouping row to Excel document to be used as a header.
		/// </summary>
		/// <param name="data"><see cref="T:ExcelData"/> object bound to worksheet rows; cannot be null.</param>
		/// <param name="text">Header text.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddGroupingRowToExcel(ExcelData data, string text)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			object[] colData = new object[ExportColumnCount];
			colData[0] = text.GetValidCellValue();
			data.AddRow(_currentExcelRowIndex++, colData);
		}


		/// <summary>
		/// Adds a normal item row to grid.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> to which to add rows; cannot be null.</param>
		/// <param name="text">Item text.</param>
		/// <param name="elementInfo"><see cref="ElementInfo"/> data for item.</param>
		/// <param name="percent">Percentage.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="grid"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddNormalItemRowToGrid(iGrid grid, string text, ElementInfo elementInfo, float percent)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}

			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			iGRow row = grid.Rows.Add();
			row.Cells[COL_INDEX_ITEMNAME].Value = text;
			row.Cells[COL_INDEX_ELEMENTS].Value = elementInfo.ElementCount;
			row.Cells[COL_INDEX_WORDS].Value = elementInfo.ElementStats.WordCount;
			row.Cells[COL_INDEX_CHARS].Value = elementInfo.ElementStats.CharacterCountNoSpaces;
			row.Cells[COL_INDEX_CHARSSPACES].Value = elementInfo.ElementStats.CharacterCount;
			row.Cells[COL_INDEX_PERCENT].Style = _percentageCellStyle;
			row.Cells[COL_INDEX_PERCENT].Value = percent;
		}

		/// <summary>
		/// Adds a normal item row to csv.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		/// <param name="text">Item text.</param>
		/// <param name="elementInfo"><see cref="ElementInfo"/> data for item.</param>
		/// <param name="percent">Percentage.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="csvWriter"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddNormalItemRowToCsv(CsvFileWriter csvWriter, string text, ElementInfo elementInfo, float percent)
		{
			if (csvWriter == null)
			{
				throw new ArgumentNullException("csvWriter");
			}

			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			List<string> row = new List<string>(ExportColumnCount);
			row.Add(text);
			row.Add(elementInfo.ElementCount.ToString());
			row.Add(elementInfo.ElementStats.WordCount.ToString());
			row.Add(elementInfo.ElementStats.CharacterCountNoSpaces.ToString());
			row.Add(elementInfo.ElementStats.CharacterCount.ToString());
			row.Add(percent.ToString(CultureInfo.InvariantCulture) + "%");
			csvWriter.WriteRow(row);
		}

		/// <summary>
		/// Adds a normal item row to Excel.
		/// </summary>
		/// <param name="data"><see cref="T:ExcelData"/> object containing data for export.</param>
		/// <param name="text">Item text.</param>
		/// <param name="elementInfo"><see cref="ElementInfo"/> data for item.</param>
		/// <param name="percent">Percentage.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddNormalItemRowToExcel(ExcelData data, string text, ElementInfo elementInfo, float percent)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			object[] colData = new object[ExportColumnCount];
			colData[COL_INDEX_ITEMNAME] = text.GetValidCellValue();
			colData[COL_INDEX_ELEMENTS] = elementInfo.ElementCount;
			colData[COL_INDEX_WORDS] = elementInfo.ElementStats.WordCount;
			colData[COL_INDEX_CHARS] = elementInfo.ElementStats.CharacterCountNoSpaces;
			colData[COL_INDEX_CHARSSPACES] = elementInfo.ElementStats.CharacterCount;
			// The leading apostrophe makes Excel store the value as text, so "12%" is not turned
			// into the number 0.12.
			colData[COL_INDEX_PERCENT] = "'" + percent.ToString(CultureInfo.InvariantCulture) + "%";

			data.AddRow(_currentExcelRowIndex++, colData);
		}

		/// <summary>
		/// Adds a row to grid containing revision counts for a given type.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> to which to add rows; cannot be null.</param>
		/// <param name="text">Item text (message indicating count type).</param>
		/// <param name="count">Revision type count.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="grid"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddRevCountRowToGrid(iGrid grid, string text, int count)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}

			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			iGRow row = grid.Rows.Add();
			row.CellStyle = _revCountRowCellStyle;
			row.Cells[COL_INDEX_ITEMNAME].Value = text;
			row.Cells[COL_INDEX_ELEMENTS].Value = count;
		}

		/// <summary>
		/// Adds a row to csv containing revision counts for a type.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		/// <param name="text">Item text (message indicating count type).</param>
		/// <param name="count">Revision type count.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="csvWriter"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddRevCountRowToCsv(CsvFileWriter csvWriter, string text, int count)
		{
			if (csvWriter == null)
			{
				throw new ArgumentNullException("csvWriter");
			}

			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			List<string> row = new List<string>(ExportColumnCount);
			row.Add(text);
			row.Add(count.ToString());
			PadCsvColumnData(row);
			csvWriter.WriteRow(row);
		}

		/// <summary>
		/// Adds a row to Excel containing revision count for a type.
		/// </summary>
		/// <param name="data"><see cref="T:ExcelData"/> object containing data for export.</param>
		/// <param name="text">Item text (message indicating count type).</param>
		/// <param name="count">Revision type count.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="text"/> is null or empty.</exception>
		private void AddRevCountRowToExcel(ExcelData data, string text, int count)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			if (String.IsNullOrEmpty(text))
			{
				throw new ArgumentNullException("text");
			}

			object[] colData = new object[ExportColumnCount];
			colData[COL_INDEX_ITEMNAME] = text.GetValidCellValue();
			colData[COL_INDEX_ELEMENTS] = count;

			data.AddRow(_currentExcelRowIndex++, colData);
		}

		/// <summary>
		/// Adds a totals row to grid.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> to which to add rows; cannot be null.</param>
		/// <param name="stats"><see cref="WordRevisionCountStatistics"/> for total.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="grid"/> is null.</exception>
		private void AddTotalsRowToGrid(iGrid grid, WordRevisionCountStatistics stats)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			iGRow row = grid.Rows.Add();
			row.CellStyle = _totalsRowCellStyle;
			row.Cells[COL_INDEX_ITEMNAME].Value = Properties.Resources.RevCount_ReportDlg_Stats_Totals;
			row.Cells[COL_INDEX_WORDS].Value = stats.WordCount;
			row.Cells[COL_INDEX_CHARS].Value = stats.CharacterCountNoSpaces;
			row.Cells[COL_INDEX_CHARSSPACES].Value = stats.CharacterCount;
			row.Cells[COL_INDEX_PERCENT].Style = _percentageCellStyle;
			row.Cells[COL_INDEX_PERCENT].Value = 100;
		}

		/// <summary>
		/// Adds a totals row to csv.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		/// <param name="stats"><see cref="WordRevisionCountStatistics"/> for total.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="csvWriter"/> is null.</exception>
		private void AddTotalsRowToCsv(CsvFileWriter csvWriter, WordRevisionCountStatistics stats)
		{
			if (csvWriter == null)
			{
				throw new ArgumentNullException("csvWriter");
			}
			List<string> row = new List<string>(ExportColumnCount);
			row.Add(Properties.Resources.RevCount_ReportDlg_Stats_Totals);
			row.Add(String.Empty);
			row.Add(stats.WordCount.ToString());
			row.Add(stats.CharacterCountNoSpaces.ToString());
			row.Add(stats.CharacterCount.ToString());
			row.Add("100%");
			csvWriter.WriteRow(row);
		}

		/// <summary>
		/// Adds a totals row to Excel.
		/// </summary>
		/// <param name="data"><see cref="T:ExcelData"/> object containing data for export.</param>
		/// <param name="stats"><see cref="WordRevisionCountStatistics"/> for total.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		private void AddTotalsRowToExcel(ExcelData data, WordRevisionCountStatistics stats)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			object[] colData = new object[ExportColumnCount];
			colData[COL_INDEX_ITEMNAME] = Properties.Resources.RevCount_ReportDlg_Stats_Totals.GetValidCellValue();
			colData[COL_INDEX_WORDS] = stats.WordCount;
			colData[COL_INDEX_CHARS] = stats.CharacterCountNoSpaces;
			colData[COL_INDEX_CHARSSPACES] = stats.CharacterCount;
			// The leading apostrophe makes Excel store the value as text rather than a number.
			colData[COL_INDEX_PERCENT] = @"'100%";

			data.AddRow(_currentExcelRowIndex++, colData);
		}

		/// <summary>
		/// Adds a column header row to grid.
		/// </summary>
		/// <param name="grid"><see cref="iGrid"/> to which to add rows; cannot be null.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="grid"/> is null.</exception>
		private void AddColumnHeaderRowToGrid(iGrid grid)
		{
			if (grid == null)
			{
				throw new ArgumentNullException("grid");
			}
			iGRow row = grid.Rows.Add();
			row.CellStyle = _colHeaderRowCellStyle;
			row.Cells[COL_INDEX_ELEMENTS].Value = Properties.Resources.RevCount_ReportDlg_ColHeader_ElementCount;
			row.Cells[COL_INDEX_WORDS].Value = Properties.Resources.RevCount_ReportDlg_ColHeader_WordCount;
			row.Cells[COL_INDEX_CHARS].Value = Properties.Resources.RevCount_ReportDlg_ColHeader_Chars;
			row.Cells[COL_INDEX_CHARSSPACES].Value = Properties.Resources.RevCount_ReportDlg_ColHeader_CharsWithSpaces;
			row.Cells[COL_INDEX_PERCENT].Value = Properties.Resources.RevCount_ReportDlg_ColHeader_Percentage;
		}

		/// <summary>
		/// Adds a column header row to csv.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="csvWriter"/> is null.</exception>
		private void AddColumnHeaderRowToCsv(CsvFileWriter csvWriter)
		{
			if (csvWriter == null)
			{
				throw new ArgumentNullException("csvWriter");
			}
			List<string> row = new List<string>(ExportColumnCount);
			row.Add(String.Empty);
			row.Add(Properties.Resources.RevCount_ReportDlg_ColHeader_ElementCount);
			row.Add(Properties.Resources.RevCount_ReportDlg_ColHeader_WordCount);
			row.Add(Properties.Resources.RevCount_ReportDlg_ColHeader_Chars);
			row.Add(Properties.Resources.RevCount_ReportDlg_ColHeader_CharsWithSpaces);
			row.Add(Properties.Resources.RevCount_ReportDlg_ColHeader_Percentage);
			csvWriter.WriteRow(row);
		}

		/// <summary>
		/// Adds a column header row to Excel.
		/// </summary>
		/// <param name="data"><see cref="T:ExcelData"/> object containing data for export.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		private void AddColumnHeaderRowToExcel(ExcelData data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}
			object[] colData = new object[ExportColumnCount];
			colData[COL_INDEX_ELEMENTS] = Properties.Resources.RevCount_ReportDlg_ColHeader_ElementCount.GetValidCellValue();
			colData[COL_INDEX_WORDS] = Properties.Resources.RevCount_ReportDlg_ColHeader_WordCount.GetValidCellValue();
			colData[COL_INDEX_CHARS] = Properties.Resources.RevCount_ReportDlg_ColHeader_Chars.GetValidCellValue();
			colData[COL_INDEX_CHARSSPACES] = Properties.Resources.RevCount_ReportDlg_ColHeader_CharsWithSpaces.GetValidCellValue();
			colData[COL_INDEX_PERCENT] = Properties.Resources.RevCount_ReportDlg_ColHeader_Percentage.GetValidCellValue();

			data.AddRow(_currentExcelRowIndex++, colData);
		}

		/// <summary>
		/// Writing a blank row to csv writer.
		/// </summary>
		/// <param name="csvWriter"><see cref="CsvFileWriter"/> object bound to grid rows; cannot be null.</param>
		private void WriteBlankRowToCsv(CsvFileWriter csvWriter)
		{
			List<string> row = new List<string>(ExportColumnCount);
			PadCsvColumnData(row);
			csvWriter.WriteRow(row);
		}

		/// <summary>
		/// Writing a blank row to Excel data object.
		/// </summary>
		/// <param name="data"><see cref="T:ExcelData"/> object containing data for export.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="data"/> is null.</exception>
		private void WriteBlankRowToExcel(ExcelData data)
		{
			if (data == null)
			{
				throw new ArgumentNullException("data");
			}

			object[] colData = new object[ExportColumnCount];
			data.AddRow(_currentExcelRowIndex++, colData);
		}

		/// <summary>
		/// Pads CSV column data to match necessary column count by adding empty strings at the end of the list.
		/// </summary>
		/// <param name="columnData">Column data, containing strings stored in a <see cref="T:List`string"/>; cannot be null.</param>
		/// <remarks>
		/// Missing columns will be filled with blank strings; no action is taken if column count >= 6.
		/// </remarks>
		private void PadCsvColumnData(List<string> columnData)
		{
			if (columnData == null)
			{
				return;
			}

			if (columnData.Count < ExportColumnCount)
			{
				// Adds ExportColumnCount minus Count empty strings, so a row holding 2 values gets
				// 4 more and every CSV row has 6 fields.
				for (int i = columnData.Count + 1; i <= ExportColumnCount; i++)
				{
					columnData.Add(String.Empty);
				}
			}
		}

		/// <summary>
		/// Formats Excel data range in exported Excel document.
		/// </summary>
		/// <param name="dataRange"><see cref="Microsoft.Office.Interop.Excel.Range"/> containing data to be exported.</param>
		/// <param name="worksheet">Worksheet containing the range.</param>
		/// <param name="workbook">Workbook containing the worksheet.</param>
		/// <param name="app">Excel application object.</param>
		/// <returns>
		/// True if operation was successful; false otherwise.
		/// </returns>
		private bool FormatExcelDataRange(Microsoft.Office.Interop.Excel.Range dataRange,
			Microsoft.Office.Interop.Excel.Worksheet worksheet, Microsoft.Office.Interop.Excel.Workbook workbook,
			Microsoft.Office.Interop.Excel.Application app)
		{
			SetAllExcelBorders(dataRange, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);

			Microsoft.Office.Interop.Excel.Range r = null;
			try
			{
				// The first row of the data range is the column header row; its six cells are
				// centred, enlarged and wrapped.
				r = dataRange.Resize[1, 6];
				if (r != null)
				{
					AlignExcelCells(r, xlCenter, xlCenter);
					FormatExcelCells(r, true, false, 3);
					r.WrapText = true;
				}
			}
			finally
			{
				if (r != null)
				{
					// Each COM object taken from Excel is released in finally so no reference
					// stays held if a format call throws.
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(r);
				}
			}

			foreach(Tuple<int, int> t in _revisionTypeRowExcelOffsets)
			{
				Microsoft.Office.Interop.Excel.Range typeRow = null;
				Microsoft.Office.Interop.Excel.Range cells = null;
				try
				{
					cells = worksheet.Cells;
					if (cells != null)
					{
						// Formats column A of the block's first row, the grouping row, in bold and
						// 3 points larger.
						typeRow = cells[t.Item1, 1];
						if (typeRow != null)
						{
							FormatExcelCells(typeRow, true, false, 3);
						}
					}
				}
				finally
				{
					if (typeRow != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(typeRow);
					}
					if (cells != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
					}
				}
			}

			foreach (Tuple<int, int> t in _revisionTypeRowExcelOffsets)
			{
				Microsoft.Office.Interop.Excel.Range revTypeOffset = null;
				Microsoft.Office.Interop.Excel.Range revTypeRange = null;
				try
				{
					revTypeOffset = dataRange.Offset[t.Item1, 0];
					if (revTypeOffset != null)
					{
						// Covers the block's rows except one and indents them by one level under
						// the grouping row.
						revTypeRange = revTypeOffset.Resize[t.Item2-1, 1];
						if (revTypeRange != null)
						{
							WrapAndIndentExcelCells(revTypeRange, true, 1);
						}
					}
				}
				finally
				{
					if (revTypeRange != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(revTypeRange);
					}
					if (revTypeOffset != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(revTypeOffset);
					}
				}
			}

			foreach (Tuple<int, int> t in _revisionTypeRowExcelOffsets)
			{
				// Only blocks with a breakdown have a totals row. A block of exactly 2 rows has
				// only the grouping and count rows.
				if (t.Item2 > 2)
				{
					Microsoft.Office.Interop.Excel.Range revTypeFooterOffset = null;
					Microsoft.Office.Interop.Excel.Range revTypeFooter = null;
					try
					{
						// Points at the last row of the block, which is the totals row. With
						// dataRange starting at row 1, a block starting at row 3 with 10 rows
						// gives row 3 + 10 - 1 = 12.
						revTypeFooterOffset = dataRange.Offset[t.Item1 - 1 + t.Item2 - 1, 0];
						if (revTypeFooterOffset != null)
						{
							revTypeFooter = revTypeFooterOffset.Resize[1, 6];
							if (revTypeFooter != null)
							{
								FormatExcelCells(revTypeFooter, true, true, 0);
							}
						}
					}
					finally
					{
						if (revTypeFooter != null)
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(revTypeFooter);
						}
						if (revTypeFooterOffset != null)
						{
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(revTypeFooterOffset);
						}
					}
				}
			}

			Microsoft.Office.Interop.Excel.Range percentOffset = null;
			Microsoft.Office.Interop.Excel.Range percentRange = null;
			try
			{
				// Starts at row 2, column F, below the header row. Rows 1 to _currentExcelRowIndex
				// - 1 have been written, so the range has _currentExcelRowIndex - 2 rows.
				percentOffset = dataRange.Offset[1, 5];
				if (percentOffset != null)
				{
					percentRange = percentOffset.Resize[_currentExcelRowIndex-2, 1];
					if (percentRange != null)
					{
						percentRange.HorizontalAlignment = xlRight;
					}
				}
			}
			finally
			{
				if (percentRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(percentRange);
				}
				if (percentOffset != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(percentOffset);
				}
			}

			// Set column widths
			SetExcelColumnWidth(worksheet, "A", 30.0);
			SetExcelColumnWidth(worksheet, "B", 13.0);
			SetExcelColumnWidth(worksheet, "C", 13.0);
			SetExcelColumnWidth(worksheet, "D", 13.0);
			SetExcelColumnWidth(worksheet, "E", 13.0);
			SetExcelColumnWidth(worksheet, "F", 13.0);

			AutofitRows(dataRange);
			return true;
		}

		/// <summary>
		/// Autofits rows in given range.
		/// </summary>
		/// <param name="range"><see cref="Microsoft.Office.Interop.Excel.Range"/> to be edited.</param>
		private void AutofitRows(Microsoft.Office.Interop.Excel.Range range)
		{
			Microsoft.Office.Interop.Excel.Range rows = null;
			try
			{
				rows = range.EntireRow;
				if (rows != null)
				{
					rows.AutoFit();
				}
			}
			finally
			{
				if (rows != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);
				}
			}
		}

		/// <summary>
		/// Sets Excel range border to style and border weight specified.
		/// </summary>
		/// <param name="range"><see cref="Microsoft.Office.Interop.Excel.Range"/> to be edited.</param>
		/// <param name="borderStyle">New border style.</param>
		/// <param name="borderWeight">New border weight.</param>
		private void SetAllExcelBorders(Microsoft.Office.Interop.Excel.Range range, XlLineStyle borderStyle, XlBorderWeight borderWeight)
		{
			if (range == null)
			{
				return;
			}
			SetExcelBorder(range, XlBordersIndex.xlDiagonalDown, XlLineStyle.xlLineStyleNone, XlBorderWeight.xlThin);
			SetExcelBorder(range, XlBordersIndex.xlDiagonalUp, XlLineStyle.xlLineStyleNone, XlBorderWeight.xlThin);
			SetExcelBorder(range, XlBordersIndex.xlEdgeLeft, borderStyle, borderWeight);
			SetExcelBorder(range, XlBordersIndex.xlEdgeTop, borderStyle, borderWeight);
			SetExcelBorder(range, XlBordersIndex.xlEdgeBottom, borderStyle, borderWeight);
			SetExcelBorder(range, XlBordersIndex.xlEdgeRight, borderStyle, borderWeight);
			SetExcelBorder(range, XlBordersIndex.xlInsideVertical, borderStyle, borderWeight);
			SetExcelBorder(range, XlBordersIndex.xlInsideHorizontal, borderStyle, borderWeight);
		}

		/// <summary>
		/// Sets Excel range border based on border type specified to specified style and border weight.
		/// </summary>
		/// <param name="range"><see cref="Microsoft.Office.Interop.Excel.Range"/> to be edited.</param>
		/// <param name="borderType">Border type.</param>
		/// <param name="borderStyle">New border style.</param>
		/// <param name="borderWeight">New border weight.</param>
		private void SetExcelBorder(Microsoft.Office.Interop.Excel.Range range, XlBordersIndex borderType, XlLineStyle borderStyle,
			XlBorderWeight borderWeight)
		{
			if (range == null)
			{
				return;
			}

			Microsoft.Office.Interop.Excel.Borders borders = null;
			Microsoft.Office.Interop.Excel.Border b = null;
			try
			{
				borders = range.Borders;
				if (borders == null)
				{
					return;
				}

				b = borders[borderType];
				b.LineStyle = borderStyle;
				// Colour and weight are set only on visible borders; the diagonals are always set
				// to no line.
				if (borderStyle != XlLineStyle.xlLineStyleNone)
				{
					b.ColorIndex = 0;
					b.Weight = borderWeight;
				}
			}
			finally
			{
				if (b != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(b);
				}

				if (borders != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(borders);
				}
			}
		}

		/// <summary>
		/// Sets Wrap and Indent properties for a given range.
		/// </summary>
		/// <param name="range"><see cref="Microsoft.Office.Interop.Excel.Range"/> to be edited.</param>
		/// <param name="wrap">Wrap text?</param>
		/// <param name="indentLevel">Indent level.</param>
		private void WrapAndIndentExcelCells(Microsoft.Office.Interop.Excel.Range range, bool wrap, int indentLevel)
		{
			if (range == null)
			{
				return;
			}

			if (indentLevel < 0)
			{
				throw new ArgumentOutOfRangeException("indentLevel");
			}

			range.WrapText = wrap;
			// AddIndent is turned off so that IndentLevel alone sets the indent.
			range.AddIndent = false;
			range.IndentLevel = indentLevel;
		}

		/// <summary>
		/// Do alignment for a range of cells.
		/// </summary>
		/// <param name="range"><see cref="Microsoft.Office.Interop.Excel.Range"/> to be edited.</param>
		/// <param name="horizontalAlignment">New horizontal alignment value.</param>
		/// <param name="verticalAlignment">New vertical alignment value.</param>
		private void AlignExcelCells(Microsoft.Office.Interop.Excel.Range range, int horizontalAlignment, int verticalAlignment)
		{
			if (range == null)
			{
				return;
			}

			// Only the named alignment constants are accepted, to keep values Excel would reject
			// out of the range properties.
			if (horizontalAlignment != xlCenter && horizontalAlignment != xlLeft && horizontalAlignment != xlRight)
			{
				throw new ArgumentOutOfRangeException("horizontalAlignment");
			}
			if (verticalAlignment != xlCenter && verticalAlignment != xlTop && verticalAlignment != xlBottom)
			{
				throw new ArgumentOutOfRangeException("verticalAlignment");
			}

			range.HorizontalAlignment = horizontalAlignment;
			range.VerticalAlignment = verticalAlignment;
		}

		/// <summary>
		/// Sets horizontal width for specified column.
		/// </summary>
		/// <param name="worksheet">Worksheet to be edited.</param>
		/// <param name="colIndex">Column index.</param>
		/// <param name="width">Width to use.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="colIndex"/> is null or empty.</exception>
		/// <exception cref="ArgumentNullException">If <paramref name="width"/> is less than 0.</exception>
		private void SetExcelColumnWidth(Microsoft.Office.Interop.Excel.Worksheet worksheet, string colIndex, double width)
		{
			if (String.IsNullOrWhiteSpace(colIndex))
			{
				throw new ArgumentNullException("colIndex");
			}

			if (width < 0.0)
			{
				throw new ArgumentNullException("width");
			}

			colIndex = colIndex.Trim();
			Microsoft.Office.Interop.Excel.Range cols = null;
			Microsoft.Office.Interop.Excel.Range colRng = null;
			try
			{
				cols = worksheet.Columns;
				if (cols == null)
				{
					return;
				}

				// Builds a column reference such as "B:B" from the letter.
				colRng = cols[String.Format(@"{0}:{0}", colIndex), Type.Missing];
				if (colRng != null)
				{
					colRng.ColumnWidth = width;
				}
			}
			finally
			{
				if (colRng != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(colRng);
				}
				if (cols != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cols);
				}
			}
		}

		/// <summary>
		/// Formats cells in an Excel range.
		/// </summary>
		/// <param name="range"><see cref="Microsoft.Office.Interop.Excel.Range"/> to be formatted.</param>
		/// <param name="bold">Bold?</param>
		/// <param name="italic">Italic?</param>
		/// <param name="fontSizeIncrease">Font size increase (can be 0).</param>
		private void FormatExcelCells(Microsoft.Office.Interop.Excel.Range range, bool bold, bool italic,
			int fontSizeIncrease)
		{
			if (range == null)
			{
				return;
			}

			Microsoft.Office.Interop.Excel.Font font = null;
			try
			{
				font = range.Font;
				font.Bold = bold;
				font.Italic = italic;
				if (fontSizeIncrease != 0)
				{
					double newSize = ((double)font.Size) + fontSizeIncrease;
					// The new size is applied only if it stays at or above 1 point.
					if (newSize >= 1.0)
					{
						font.Size = newSize;
					}
				}
			}
			finally
			{
				if (font != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
				}
			}
		}
		#endregion

		#region Grid event handlers
		/// <summary>
		/// Handles <see cref="E:iGrid.BeforeRowStateChanged"/> event for results grid.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="gBeforeRowStateChangedEventArgs">Event arguments.</param>
		private void OnResultsGridBeforeRowStateChanged(object sender,
			iGBeforeRowStateChangedEventArgs gBeforeRowStateChangedEventArgs)
		{
			try
			{
				// The grid's own state change is cancelled and the row is toggled by hand, so
				// expanding and collapsing always goes through GroupingRowExpandCollapse.
				gBeforeRowStateChangedEventArgs.DoDefault = false;
				iGRow row = _managedGrid.Rows[gBeforeRowStateChangedEventArgs.RowIndex];
				row.Expanded = !row.Expanded;
				_managedGrid.GroupingRowExpandCollapse(row, row.Expanded);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Handles <see cref="E:KeyDown"/> event for results grid.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="keyEventArgs">Event arguments.</param>
		private void OnResultsGridKeyDown(object sender, KeyEventArgs keyEventArgs)
		{
			try
			{
				OnResultsGridKeyDownImpl(keyEventArgs);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Handles <see cref="E:iGrid.KeyUp"/> event for results grid.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="keyEventArgs">Event arguments.</param>
		private void OnResultsGridKeyUp(object sender, KeyEventArgs keyEventArgs)
		{
			try
			{
				OnResultsGridKeyUpImpl(keyEventArgs);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Implementation of key down event for results grid.
		/// </summary>
		/// <param name="keyEventArgs"><see cref="T:KeyEventArgs"/> instance for the event.</param>
		private void OnResultsGridKeyDownImpl(KeyEventArgs keyEventArgs)
		{
			if (keyEventArgs.KeyCode != Keys.Space)
			{
				return;
			}

			// Space on the item name column is handled by the grid itself, so no row is recorded
			// here; otherwise the row would be toggled twice.
			if (_managedGrid.CurCell != null && _managedGrid.CurCell.ColIndex == COL_INDEX_ITEMNAME)
			{
				// Bug in the grid; it automatically expands/collapses rows if space is pressed on the first col -> do nothing.
				_keyDownCurrentRow = null;
				return;
			}
			// The row is recorded only when exactly one row is selected; OnResultsGridKeyUpImpl
			// toggles it on key release if it is a group row.
			_keyDownCurrentRow = _managedGrid.SelectedRows.Count == 1 ? _managedGrid.CurRow : null;
		}

		/// <summary>
		/// Implementation of key up event for results grid.
		/// </summary>
		/// <param name="keyEventArgs"><see cref="T:KeyEventArgs"/> instance for the event.</param>
		private void OnResultsGridKeyUpImpl(KeyEventArgs keyEventArgs)
		{
			// Acts only on a row recorded by the matching key down, so a key release without a
			// matching key press does nothing.
			if (keyEventArgs.KeyCode == Keys.Space && _keyDownCurrentRow != null && _keyDownCurrentRow.Type == iGRowType.GroupRow)
			{
				// Expand/collapse.
				_keyDownCurrentRow.Expanded = !_keyDownCurrentRow.Expanded;
				_managedGrid.GroupingRowExpandCollapse(_keyDownCurrentRow, _keyDownCurrentRow.Expanded);
			}
		}
		#endregion
	}
}
