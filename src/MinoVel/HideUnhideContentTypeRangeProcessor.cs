using DTL = JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office;
using JaldeNia.Office.Word;
using System;
using System.Collections;
using System.Collections.Generic;


namespace MinoVel
{
	/// <summary>
	/// Provides functionality to hide/unhide document contents based on their type.
	/// </summary>
	internal class HideUnhideContentTypeRangeProcessor : HideUnhideRangeProcessorBase
	{
		private HideByContentType _hideByContentType;
		private HiddenTextClearingOptions _hiddenTextClearingOptions;
		private HideUnhideAction _hideUnhideAction = HideUnhideAction.HideExceptText;

		// Table options.
		private HideUnhideTableContentOptions _hideByContentTableOptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="HideUnhideContentTypeRangeProcessor"/> class.
		/// </summary>
		/// <param name="document">Active document.</param>
		/// <exception cref="ArgumentNullException"><paramref name="document"/> is <see langword="null"/>.</exception>
		public HideUnhideContentTypeRangeProcessor(Microsoft.Office.Interop.Word.Document document)
		{
			if (document == null)
			{
				throw new ArgumentNullException("document");
			}

			IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
		}

		/// <summary>
		/// Gets a value indicating whether the object can be executed and is properly configured for execution.
		/// </summary>
		public override bool Validate()
		{
			// Only the two hide actions can run, and Unhide is rejected by the setter.
			if (_hideUnhideAction != HideUnhideAction.HideExceptText && _hideUnhideAction != HideUnhideAction.HideText)
			{
				return false;
			}

			// With formatting set to None, HideUnhideRange would change nothing, so the run is
			// refused.
			if (_hiddenTextFormatting == HiddenTextFormatting.None)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Gets or sets hidden text clearing options.
		/// </summary>
		/// <value>One of the <see cref="HiddenTextClearingOptions"/> constants.</value>
		/// <exception cref="ArgumentOutOfRangeException">The property is being set to an invalid value.</exception>
		public HiddenTextClearingOptions HiddenTextClearingOptions
		{
			get
			{
				return _hiddenTextClearingOptions;
			}
			set
			{
				if (!Enum.IsDefined(typeof(HiddenTextClearingOptions), value))
				{
					throw new ArgumentOutOfRangeException("value");
				}

				_hiddenTextClearingOptions = value;
				// Changing any option clears the cache, so the next Process call reads the options
				// again.
				_execOptionsCached = false;
			}
		}

		/// <summary>
		/// Gets or sets the action flag.
		/// </summary>
		/// <value>One of the <see cref="HideUnhideAction"/> values.</value>
		/// <exception cref="ArgumentOutOfRangeException">The property is being set to an invalid value.</exception>
		/// <exception cref="NotSupportedException"><paramref name="value"/> is <see cref="HideUnhideAction.Unhide"/>.</exception>
		public HideUnhideAction HideUnhideAction
		{
			get
			{
				return _hideUnhideAction;
			}
			set
			{
				if (!Enum.IsDefined(typeof(HideUnhideAction), value))
				{
					throw new ArgumentOutOfRangeException("value");
				}

				// None is defined in the enum but is still rejected as an action.
				if (value == HideUnhideAction.None)
				{
					throw new ArgumentOutOfRangeException("value");
				}

				if (value == HideUnhideAction.Unhide)
				{
					throw new NotSupportedException("Unhide operation is not supported by this class.");
				}

				_hideUnhideAction = value;
				_execOptionsCached = false;
			}
		}

		/// <summary>
		/// Gets or sets the content types that will be hidden.
		/// </summary>
		/// <value>One of the <see cref="HideByContentType"/> values.</value>
		public HideByContentType HideByContentType
		{
			get
			{
				return _hideByContentType;
			}
			set
			{
				_hideByContentType = value;
				_execOptionsCached = false;
			}
		}

		/// <summary>
		/// Gets or sets table content processing options.
		/// </summary>
		/// <value>An instance of the <see cref="HideUnhideTableContentOptions"/> class that contains table content processing options, or <see langword="null"/>.</value>
		public HideUnhideTableContentOptions HideByContentTableOptions
		{
			get
			{
				return _hideByContentTableOptions;
			}
			set
			{
				_hideByContentTableOptions = value;
				_execOptionsCached = false;
			}
		}

		/// <summary>
		/// Indicates whether textboxes are processed.
		/// </summary>
		public bool AreTextboxesProcessed { get; set; }

		/// <summary>
		/// Gets the total number of processed items (such as text ranges or table cells).
		/// </summary>
		public int ProcessedCount
		{
			get
			{
				return _processedCount;
			}
		}

		/// <summary>
		/// Gets or sets the processed document Word version number.
		/// </summary>
		public int WordVersion { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to unlock all content controls.
		/// </summary>
		/// <value><see langword="true"/> to unlick all content controls; otherwise, <see langword="false"/>.</value>
		public bool UnlockContentControls { get; set; }

		/// <summary>
		/// Hides or unhides Word document contents in the specified range.
		/// </summary>
		/// <param name="range">Document range to hide or unhide.</param>
		/// <param name="selection">A selection that overlaps with <paramref name="range"/>, or <see langword="null"/>.</param>
		/// <returns><see langword="true"/> if the very method has hidden or unhidden at least one range section, otherwise <see langword="false"/>.</returns>
		public override bool Process(Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
		{
			// Options are cached once and reused until a property setter clears the flag.
			CacheExecVars();

			Microsoft.Office.Interop.Word.WdStoryType storyType = range.StoryType;
			if (storyType == Microsoft.Office.Interop.Word.WdStoryType.wdTextFrameStory)
			{
				// This becomes true once any text-frame story is seen, and it is never reset here.
				AreTextboxesProcessed = true;
			}

			WordHelpers.EnableHiddenTextInRange(range);

			// Version 12 or higher means Word 2007 or later.
			if (UnlockContentControls && WordVersion >= WordConstants.Word2007)
			{
				// Content controls are supported starting with Word 2007.
				InternalUnlockContentControls(range, selection);
			}

			bool isHidden = false;

			if (_checkForTables)
			{
				// User has set the scope to table. We need to process the table as a table.
				if (StoryHasPotentialTables(storyType))
				{
					ProcessTableStoryRange(range, selection);
					isHidden = true;
				}
				else
				{
					// Il we are about to clear (delete) text, give it a chance and DO NOT hide (to avoid pointless code execution).
					if (_hideUnhideAction != HideUnhideAction.HideText || _hiddenTextClearingOptions == HiddenTextClearingOptions.None)
					{
						// Stories that cannot hold tables are formatted whole, as non-table text.
						HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideExceptText);
						isHidden = true;
					}
				}
			}
			else
			{
				HideByContentType contentType = GetContentTypeForStoryType(storyType);
				// Checks that every flag of the story's content type is set. A story that maps to
				// None always passes, because None AND anything equals None.
				if ((_hideByContentType & contentType) == contentType)
				{
					// The hide flag here is the reverse of the unselected branch below. With
					// HideText the chosen content type is hidden. With HideExceptText the chosen
					// type is shown, and the other branch hides everything else.
					HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideText);
					isHidden = true;
				}
				else if (_hideUnhideAction != HideUnhideAction.HideText || _hiddenTextClearingOptions == HiddenTextClearingOptions.None)
				{
					HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideExceptText);
					isHidden = true;
				}
			}

			// A cancelled run returns false even if some ranges were already formatted.
			if (IsCancelled)
			{
				return false;
			}

			if (IsProgressObjectEnabled())
			{
				_progressObject.NextStep();
			}

			return isHidden;
		}

#region Custom Members

		// Tells whether caching object properties for improved performance is complete.
		private bool _execOptionsCached;
		// Flag indicating whether to check for tables.
		private bool _checkForTables;
		// Flag indicating whether to process table columns with specific index.
		private bool _checkColIndex;
		// Flag indicating whether to check the table col count.
		private bool _checkColCount;
		// First row to process. Inclusive.
		private int _startRowIndex;
		// Last row to process. Inclusive.
		private int _endRowIndex;
		// Cached option.
		private Microsoft.Office.Interop.Word.WdColorIndex _highlightColor;

		// This counter is used to report the user the number of processed items, such as text ranges or table cells.
		private int _processedCount;

		/// <summary>
		/// Promotes all performance crictical object properties into the local cache.
		/// </summary>
		private void CacheExecVars()
		{
			if (_execOptionsCached)
			{
				return;
			}

			// Table mode needs Tables to be the only content type, with options supplied. Any
			// combination of flags uses the story-type path instead.
			_checkForTables = _hideByContentType == HideByContentType.Tables && _hideByContentTableOptions != null;
			if (_checkForTables)
			{
				// A row range is used only if it is valid: From is at least 1 and To is not below
				// From. Any other range falls back to all rows, from 1 to int.MaxValue.
				if (_hideByContentTableOptions != null && _hideByContentTableOptions.RowScope == HideUnhideTableRowScope.RowRange && _hideByContentTableOptions.RowScopeRangeFrom >= 1 && _hideByContentTableOptions.RowScopeRangeTo >= _hideByContentTableOptions.RowScopeRangeFrom)
				{
					_startRowIndex = _hideByContentTableOptions.RowScopeRangeFrom;
					_endRowIndex = _hideByContentTableOptions.RowScopeRangeTo;
				}
				else
				{
					_startRowIndex = 1;
					_endRowIndex = int.MaxValue;
				}

				_checkColIndex =
							_hideByContentTableOptions != null
							&& _hideByContentTableOptions.ColumnIncludeConditions != null
							&& _hideByContentTableOptions.ColumnIncludeConditions.Count > 0;

				// Column-count filtering is on only for the two count scopes and a positive count,
				// so a count of 0 turns the filter off.
				_checkColCount =
							_hideByContentTableOptions != null
							&&
							(
								_hideByContentTableOptions.TableScope == HideUnhideTableScope.TablesWithExactColumnCount
								|| _hideByContentTableOptions.TableScope == HideUnhideTableScope.TablesWithMinColumnCount
							)
							&& _hideByContentTableOptions.TableScopeColumnCount > 0;

				_highlightColor = Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight;
				if (_hideByContentTableOptions != null && _hideByContentTableOptions.FoundTextHighlightColor != null)
				{
					int highlightColor = _hideByContentTableOptions.FoundTextHighlightColor.GetVbaColorValue(true);
					// The values -1 and 0 both mean automatic or no color, so highlighting stays
					// off.
					if (highlightColor != -1 && highlightColor != 0)
					{
						// Not automatic, set the highlight color.
						_highlightColor = (Microsoft.Office.Interop.Word.WdColorIndex)highlightColor;
					}
				}
			}

			_execOptionsCached = true;
		}

		/// <summary>
		/// This method performs the actual table processing according to the specifications. Assumes that this instance was configured to hide/unhide tables.
		/// </summary>
		/// <param name="range">Story type range to process. Guaranteed to represent the following types of story types only: <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdMainTextStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdTextFrameStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesHeaderStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesFooterStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdPrimaryHeaderStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdPrimaryFooterStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdFirstPageHeaderStory"/>, <see cref="Microsoft.Office.Interop.Word.WdStoryType.wdFirstPageFooterStory"/>.</param>
		/// <param name="selection">A selection that overlaps with the <paramref name="range"/>, or <see langword="null"/> to disable selection tests.</param>		
		/// <remarks>
		/// Please keep the following in mind while reviewing the code or making changes to it:
		/// <list type="bullet">
		/// <item> Position of a cell in the cell collection has no relationship whatsoever to the cell column index, especially for non-uniform tables with larger than 2x2 size.
		/// <para/>For example, third cell in a table may have definition and position of a second cell. To avoid odering issues related to uniform and non-uniform tables, they are not used for traversing table cells. However, odering is required for improved performance, so that already found table cell ranges can be skipped for further processing (solves the problem where the same table cell is processed more than once).
		/// </item>
		/// <item> Table cells index is start with 1, not 0 (consistently with operating system GUI).</item>
		/// <item> Column count is not metioned in each table row. In order to check if a column should be processed according the exact column index, the total column count must be checked against the expected column position in a row.
		/// </item>
		/// <item> Most properties used in the code are costly, so temp variables must be used when possible.</item>
		/// <item> The whole table may be formatted as overlapping selection(s). If Word application discovers an overlapping selection, it returns the whole table, for example, see <see cref="Microsoft.Office.Interop.Word.Selection.Cells"/>. Therefore, we must verify that each row and cell overlaps the selection (if the selection overlaps at all).
		/// </item>
		/// </list></remarks>
		private void ProcessTableStoryRange(Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
		{
			// The text around the tables is formatted first, and the chosen cells are then
			// formatted with the opposite flag. Reversing this order would overwrite the cell
			// formatting.
			if (_hideUnhideAction != HideUnhideAction.HideText || _hiddenTextClearingOptions == HiddenTextClearingOptions.None)
			{
				// Hide table preceding/following text.
				HideUnhideRange(range, _hideUnhideAction == HideUnhideAction.HideExceptText);
			}

			bool hasSelection = selection != null;

			Microsoft.Office.Interop.Word.Table table = null;
			Microsoft.Office.Interop.Word.Tables tables = null;
			try
			{
				tables = range.Tables;
				int tableCount = tables.Count;
				for (int i = 1; i <= tableCount; i++)
				{
					table = tables[i];
					if (table != null)
					{
						// We're about to check whether the table overlaps with the selection (if any), and if the table does so partially. This is essential when checking if a cell is a part of an overlap.
						bool selOverlaps = true;
						bool processTable = true;
						WordDocumentSelectionOverlapType selOverlapType = WordDocumentSelectionOverlapType.Full;

						if (hasSelection)
						{
							Microsoft.Office.Interop.Word.Range tableRange = null;
							try
							{
								tableRange = table.Range;
								selOverlapType = selection.GetOverlapWithSelection(tableRange, out processTable);
								selOverlaps = (selOverlapType != WordDocumentSelectionOverlapType.None);
							}
							finally
							{
								if (tableRange != null)
								{
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
								}
							}
						}

						if (selOverlaps)
						{
							// Tables are processed only when they overlap the selection. With no
							// selection the overlap defaults to Full.
							ProcessTable(table, selection, selOverlapType, null);
						}

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(table);
						table = null;
						// When the selection overlap reports that processing should stop, the loop
						// exits after this table, and any later tables in the story are skipped.
						if (!processTable)
						{
							return;
						}
					}
				}
			}
			finally
			{
				if (table != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(table);
				}
				if (tables != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
				}
			}
		}

		/// <summary>
		/// Processes the specified table and all its nested tables.
		/// </summary>
		/// <param name="table">Table to process.</param>
		/// <param name="selection">A selection that overlaps with any part of the table, or <see langword="null"/> to disable selection tests.</param>
		/// <param name="selOverlapType">The overlap type between the <paramref name="table"/> and the <paramref name="selection"/>.</param>
		/// <param name="processableCellBounds">Table cell bounds that are allowed to be processed by the current table. Parent tables are required to exclude processable nested tables to avoid processing a cell of a parent table that is the excact same as in the nested table.</param>
		private void ProcessTable(Microsoft.Office.Interop.Word.Table table, WordDocumentSelection selection, WordDocumentSelectionOverlapType selOverlapType, DTL.RangeTree<int, TableCellBounds> processableCellBounds)
		{
			// We're working with a table. Need to fetch the table col count.
			bool isUniform = table.Uniform;

			// The table may not overlap the text to be processed due because of its nested tables. Let's examine the text around the table.
			Microsoft.Office.Interop.Word.Range tableRange = null;
			if (processableCellBounds != null)
			{
				try
				{
					tableRange = table.Range;
					// A nested table is processed only if it intersects a cell that its parent
					// table accepted. This keeps nested tables inside rejected parent cells
					// untouched.
					if (!processableCellBounds.HasQueryResults(new DTL.RangeBounds<int>(tableRange.Start, tableRange.End)))
					{
						// This table has no processable ranges. Do not process the table.
						return;
					}

					// Hide the whole nested table range before its cells are processed.
					if (_hideUnhideAction == HideUnhideAction.HideExceptText || _hiddenTextClearingOptions == HiddenTextClearingOptions.None)
					{
						HideUnhideRange(tableRange, _hideUnhideAction == HideUnhideAction.HideExceptText);

						// Cancel (not apply) shading, if any.
						if (_highlightColor != Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight)
						{
							// Removes the highlight inherited from the parent cell, so only
							// matching nested cells stay highlighted.
							tableRange.HighlightColorIndex = Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight;
						}
					}
				}
				finally
				{
					if (tableRange != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
						tableRange = null;
					}
				}
			}


			int colCount;
			if (isUniform)
			{
				colCount = GetUniformTableColCount(table);
			}
			else
			{
				colCount = GetNonUniformTableColCount(table);
			}

			// A column-count mismatch skips this table's cells and its nested tables together.
			if (_checkColCount)
			{
				if (!TableHasRequiredColCount(colCount))
				{
					return;
				}
			}

			bool hasSelection = selection != null;

			// If a cell overlaps a nested table, we must check if the nested table overlaps too. If it does, checking cell is considered incorrect, and nested table must be checked using the offset position (to increase performance).
			DTL.RangeTree<int, TableCellBounds> processableChildTables;
			bool hasTables = TableHasNestedTables(table);
			if (hasTables)
			{
				processableChildTables = new DTL.RangeTree<int, TableCellBounds>(new TableCellBoundsComparer());
			}
			else
			{
				processableChildTables = null;
			}

			// Get allowable column indexes if user has supplied constraints.
			HashSet<int> processableColumnIndexes;
			if (_checkColIndex)
			{
				processableColumnIndexes = GetProcessableColumnIndexes(table, colCount);
			}
			else
			{
				processableColumnIndexes = null;
			}

			// Iterate through all cells of the selected row or table..
			try
			{
				tableRange = table.Range;

				// A cell-by-cell selection test is needed only when the table partly overlaps the
				// selection. With Full overlap every cell counts as selected.
				bool partialSelection = (selOverlapType == WordDocumentSelectionOverlapType.Partial);
				bool continueTableCheck = true;
				Microsoft.Office.Interop.Word.Cell cell = null;
				Microsoft.Office.Interop.Word.Range cellRange = null;
				Microsoft.Office.Interop.Word.Cells cells = null;
				try
				{
					cells = tableRange.Cells;
					int cellsCount = cells.Count;
					System.Collections.IEnumerator enumerator = cells.GetEnumerator();
					if (enumerator != null)
					{
						int cellIndex = 0;
						while (enumerator.MoveNext())
						{
							cell = enumerator.Current as Microsoft.Office.Interop.Word.Cell;
							cellIndex++;
							if (cell == null)
							{
								// Should never happen.
								break;
							}

							// Get column index this way, through the traditional For loop this was dead slow.
							int colIndex;
							int rowIndex;

							if (isUniform)
							{
								// For the uniform table we can use the col cell count that's returned by cells.
								colIndex = (cellIndex % colCount);
								// A remainder of zero means the last column of a row, so the
								// column becomes colCount and the row is not advanced.
								if (colIndex == 0)
								{
									colIndex = colCount; // reset it to end of row
								}

								// Uniform table: cells come row by row, so the 1-based position
								// maps to row and column. With colCount 3, cell 7 gives colIndex 1
								// and row 3, and cell 6 gives colIndex 0, which becomes 3, with
								// row 2.
								rowIndex = (colIndex == colCount)
											? (cellIndex / colCount)    // last column in row
											: (cellIndex / colCount) + 1;
							}
							else
							{
								// For the non-uniform table the prior code doesn't work reliably because cells are not always defined consecutively meaning that merged cells in the same row may be defined in separate behind another (e.g. second column cell thay is defined as third cell). We need to access properties directly, however.
								colIndex = cell.ColumnIndex;
								rowIndex = cell.RowIndex;
							}

							// This is the last check before the actual processing. If the column index specified and the cell does not have it, skip the cell.
							bool processCell =
											(rowIndex >= _startRowIndex && rowIndex <= _endRowIndex)
											&& (processableColumnIndexes == null || processableColumnIndexes.Contains(colIndex));

							if (processCell)
							{
								cellRange = cell.Range;

								if (hasSelection && partialSelection)
								{
									bool sameAsSel;
									processCell = selection.InSelection(cellRange, out sameAsSel);
									// Once a cell falls outside the exact selection, the rest of
									// the table is not scanned, because cells come in document
									// order.
									if (!sameAsSel)
									{
										continueTableCheck = false;
									}
								}

								if (processCell)
								{
									if (hasTables)
									{
										// Records the accepted cell bounds, so nested tables can
										// be limited to the inside of accepted cells.
										processableChildTables.Add(new TableCellBounds(cellRange.Start, cellRange.End));
									}

									// Table cells use the same mapping as a selected content type:
									// HideText hides them, and HideExceptText reveals them.
									HideUnhideRange(cellRange, _hideUnhideAction == HideUnhideAction.HideText);

									// Apply shading if any specified.
									if (_highlightColor != Microsoft.Office.Interop.Word.WdColorIndex.wdNoHighlight)
									{
										cellRange.HighlightColorIndex = _highlightColor;
									}
								}

								// Each COM object is released inside the loop, so references do
								// not pile up on large tables. It is then set to null so the
								// finally block does not release it a second time.
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
								cellRange = null;
							}   // End: if (processCell)

							JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
							cell = null;
							if (!continueTableCheck)
							{
								break;
							}
						}
					}
				}
				finally
				{
					if (cellRange != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
					}

					if (cell != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
					}

					if (cells != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
					}
				}
			}
			finally
			{
				if (tableRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
				}
			}

			// Check if the current table has nested tables. If it has one or more, they must be processed.
			if (hasTables)
			{
				Microsoft.Office.Interop.Word.Tables nestedTables = null;
				Microsoft.Office.Interop.Word.Table nestedTable = null;
				try
				{
					nestedTables = table.Tables;
					if (nestedTables != null)
					{
						int nestedTableCount = nestedTables.Count;
						for (int i = 1; i <= nestedTableCount; i++)
						{
							nestedTable = nestedTables[i];
							if (nestedTable != null)
							{
								// We're about to check whether the nested table overlaps with the selection (if any), and if the table does so partially. This is essential when checking if a cell is a part of an overlap.
								WordDocumentSelectionOverlapType nestedTableSelOverlapType = WordDocumentSelectionOverlapType.Full;
								bool processTable = true;

								if (hasSelection)
								{
									Microsoft.Office.Interop.Word.Range nestedTableRange = null;
									try
									{
										nestedTableRange = nestedTable.Range;
										bool sameAsSel;
										nestedTableSelOverlapType = selection.GetOverlapWithSelection(nestedTableRange, out sameAsSel);
										// The test uses the parent's overlap type, not the nested
										// table's own overlap type.
										processTable = (selOverlapType != WordDocumentSelectionOverlapType.None);
									}
									finally
									{
										if (nestedTableRange != null)
										{
											JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTableRange);
										}
									}

								}

								if (processTable)
								{
									// Recursion passes the bounds of accepted cells, so each
									// nested level is limited by its parent.
									ProcessTable(nestedTable, selection, nestedTableSelOverlapType, processableChildTables);
								}

								JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTable);
								nestedTable = null;
							}
						}
					}
				}
				finally
				{
					if (nestedTable != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTable);
					}

					if (nestedTables != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(nestedTables);
					}
				}

			}		// if (hasTables)
		}

		private class TableCellBounds : DTL.IRangeProvider<int>
		{
			private int _start;
			private int _end;

			public TableCellBounds(int start, int end)
			{
				_start = start;
				_end = end;
			}

			/// <summary>
			/// Gets range bounds.
			/// </summary>
			/// <value>An instance of <see cref="DTL.RangeBounds{T}"/>.</value>
			public DTL.RangeBounds<int> RangeBounds
			{
				get
				{
					return new DTL.RangeBounds<int>(_start, _end);
				}
			}
		}

		private class TableCellBoundsComparer : IComparer<TableCellBounds>
		{
			public int Compare(TableCellBounds x, TableCellBounds y)
			{
				// Reference equality catches two nulls or the same instance. Nulls sort first.
				if (x == y)
				{
					return 0;
				}
				if (x == null)
				{
					return -1;
				}
				if (y == null)
				{
					return 1;
				}

				// Ordering follows the range bounds' own comparison, which the range tree uses to
				// keep cells sorted.
				return x.RangeBounds.CompareTo(y.RangeBounds);
			}
		}

		/// <summary>
		/// Gets a value indicating whether a table with a specified column count has required column count.
		/// </summary>
		/// <remarks>
		/// Column count configuration is disregarded if there is no table options.
		/// </remarks>		
		private bool TableHasRequiredColCount(int columnCount)
		{
			if (_hideByContentTableOptions == null)
			{
				return true;
			}

			// Without a count scope, every table passes.
			if (_hideByContentTableOptions.TableScope == HideUnhideTableScope.TablesWithExactColumnCount)
			{
				return (columnCount == _hideByContentTableOptions.TableScopeColumnCount);
			}

			if (_hideByContentTableOptions.TableScope == HideUnhideTableScope.TablesWithMinColumnCount)
			{
				return (columnCount >= _hideByContentTableOptions.TableScopeColumnCount);
			}

			return true;
		}

		/// <summary>
		/// Gets a list of table column indexes of type <see cref="int"/> that are to processed according to the user preferences.
		/// </summary>
		/// <param name="table">Table to inspect.</param>
		/// <param name="columnCount">Column count in the <paramref name="table"/>. This value is required to validate the user provided columns.</param>
		/// <returns>A hashtable containing valid positive column indexes.</returns>
		/// <remarks>
		/// The column header text search is performed only for headers that are located in the first row.
		/// </remarks>
		private HashSet<int> GetProcessableColumnIndexes(Microsoft.Office.Interop.Word.Table table, int columnCount)
		{
			if (!_checkColIndex || _hideByContentTableOptions == null)
			{
				return null;
			}

			// Process only the specified columns.
			HashSet<int> processableColumnIndexes = new HashSet<int>();

			// Store the column header texts in the match list.
			List<Tuple<string, bool>> columnTexts = new List<Tuple<string, bool>>(_hideByContentTableOptions.ColumnIncludeConditions.Count);
			foreach (IHideUnhideTableColumnConditions condition in _hideByContentTableOptions.ColumnIncludeConditions)
			{
				HideUnhideTableColumnWithIndexRange edgeCond = condition as HideUnhideTableColumnWithIndexRange;
				if (edgeCond != null)
				{
					// Index ranges are capped at columnCount, like single indexes, because indexes
					// beyond the table never match any cell.
					if (edgeCond.StartIndex > 0 && edgeCond.EndIndex >= edgeCond.StartIndex)
					{
						int endIndex = Math.Min(edgeCond.EndIndex, columnCount);
						for (int i = edgeCond.StartIndex; i <= endIndex; i++)
						{
							processableColumnIndexes.Add(i);
						}
					}
				}
				else
				{
					HideUnhideTableColumnWithIndex colCond = condition as HideUnhideTableColumnWithIndex;
					if (colCond != null)
					{
						// Single indexes outside 1..columnCount are dropped.
						if (colCond.Index > 0 && colCond.Index <= columnCount)
						{
							processableColumnIndexes.Add(colCond.Index);
						}
					}
					else
					{
						HideUnhideTableColumnWithHeaderTextExact headerCond = condition as HideUnhideTableColumnWithHeaderTextExact;
						if (headerCond != null)
						{
							// A null header text is matched as an empty string, so it matches
							// blank header cells.
							columnTexts.Add(new Tuple<string, bool>(headerCond.HeaderText == null ? string.Empty : headerCond.HeaderText.Trim(), headerCond.CaseSensitive));
						}
					}
				}
			}

			// Column values are specified as text in cells located in the first row. Locate the first row, find the cells and check for text matches.
			if (columnTexts.Count > 0)
			{
				// Iterate the cells until a row other than the first one is reached.
				Microsoft.Office.Interop.Word.Range tableRange = null;
				Microsoft.Office.Interop.Word.Cells cells = null;
				Microsoft.Office.Interop.Word.Cell cell = null;
				try
				{
					tableRange = table.Range;
					cells = tableRange.Cells;
					System.Collections.IEnumerator enumerator = cells.GetEnumerator();
					if (enumerator != null)
					{
						while (enumerator.MoveNext())
						{
							cell = enumerator.Current as Microsoft.Office.Interop.Word.Cell;
							if (cell == null)
							{
								// Should never happen.
								break;
							}

							// This also includes merged cells.
							if (cell.RowIndex > 1)
							{
								break;
							}

							string cellText = GetCellTextTrimmed(cell);
							foreach (Tuple<string, bool> t in columnTexts)
							{
								// Case sensitivity is set per condition. Every matching condition
								// adds the same column index, and the set removes duplicates.
								if (string.Equals(t.Item1, cellText, t.Item2 ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
								{
									// Add column index to processable list.
									processableColumnIndexes.Add(cell.ColumnIndex);
								}
							}

							JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
							cell = null;
						}
					}
				}
				finally
				{
					if (cell != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
					}

					if (cells != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
					}

					if (tableRange != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
					}
				}
			}

			return processableColumnIndexes;
		}

		/// <summary>
		/// Gets the cell text and trims it.
		/// </summary>
		/// <param name="cell">Cell to get the text from.</param>
		/// <returns>String containing cell text in the specified range, if any non-whitespace text exists; <see cref="string.Empty"/>, otherwise.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="cell"/> is <see langword="null"/>.</exception>
		private string GetCellTextTrimmed(Microsoft.Office.Interop.Word.Cell cell)
		{
			if (cell == null)
			{
				throw new ArgumentNullException("cell");
			}

			Microsoft.Office.Interop.Word.Range cellRange = null;
			try
			{
				cellRange = cell.Range;
				// The last character of a cell range is the end-of-cell mark, so it is cut off
				// before the text is read.
				cellRange.End = cellRange.End - 1; // remove the cell mark
				string text = cellRange.Text;
				if (string.IsNullOrWhiteSpace(text))
				{
					return string.Empty;
				}

				return text.Trim();
			}
			finally
			{
				if (cellRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the specified table as any nested tables.
		/// </summary>
		/// <param name="table">Table to inspect.</param>
		/// <returns><see langword="true"/> if at least one nested table has been found inside the specified table; otherwise, <see langword="false"/>.</returns>
		private bool TableHasNestedTables(Microsoft.Office.Interop.Word.Table table)
		{
			Microsoft.Office.Interop.Word.Tables tables = null;
			try
			{
				tables = table.Tables;
				return (tables.Count > 0);
			}
			finally
			{
				if (tables != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
				}
			}
		}

		/// <summary>
		/// Gets the total number of columns for the specified uniform table range.
		/// </summary>
		/// <param name="table">Table to count columns in.</param>
		/// <returns>The total number of columns for the specified uniform table range.</returns>
		private int GetUniformTableColCount(Microsoft.Office.Interop.Word.Table table)
		{
			Microsoft.Office.Interop.Word.Columns cols = null;
			try
			{
				cols = table.Columns;
				return cols.Count;
			}
			finally
			{
				if (cols != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cols);
				}
			}
		}

		/// <summary>
		/// Gets the total number of columns for a non-uniform table or row range, based on the cells of the first row.
		/// </summary>
		/// <param name="table">Table to get column count for.</param>
		/// <returns>The highest column index found in the first row of this table.</returns>
		/// <remarks>Does not return 0 in case no row or cell is found, values starts with 1.</remarks>		
		private int GetNonUniformTableColCount(Microsoft.Office.Interop.Word.Table table)
		{
			Microsoft.Office.Interop.Word.Range tableRange = null;
			Microsoft.Office.Interop.Word.Cells cells = null;
			Microsoft.Office.Interop.Word.Cell cell = null;
			// Starts at 1, so an empty or unreadable first row still gives a usable divisor and
			// column count.
			int colCount = 1;
			try
			{
				tableRange = table.Range;
				cells = tableRange.Cells;
				System.Collections.IEnumerator enumerator = cells.GetEnumerator();
				if (enumerator != null)
				{
					while (enumerator.MoveNext())
					{
						cell = enumerator.Current as Microsoft.Office.Interop.Word.Cell;
						if (cell == null)
						{
							// Should never happen.
							break;
						}

						// Only the first row decides the width. Wider rows further down are not
						// counted.
						if (cell.RowIndex > 1)
						{
							// First row only.
							break;
						}

						int index = cell.ColumnIndex;
						if (index > colCount)
						{
							colCount = index;
						}

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
						cell = null;
					}
				}
			}
			finally
			{
				if (cell != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
				}

				if (cells != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
				}

				if (tableRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
				}
			}

			return colCount;
		}

		/// <summary>
		/// Gets a value indicating whether a story type row may contain tables.
		/// </summary>
		/// <param name="storyType">Story type to inspect.</param>
		/// <returns><see langword="true"/> if the specified story type may contain tables; <see langword="false"/>, otherwise.</returns>
		private bool StoryHasPotentialTables(Microsoft.Office.Interop.Word.WdStoryType storyType)
		{
			if (storyType == Microsoft.Office.Interop.Word.WdStoryType.wdMainTextStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdTextFrameStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesHeaderStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesFooterStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdPrimaryHeaderStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdPrimaryFooterStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdFirstPageHeaderStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdFirstPageFooterStory
				|| storyType == Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesHeaderStory)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Gets document content type for the given story type.
		/// </summary>
		/// <param name="storyType">The story type.</param>
		/// <returns>Content type for the given story type.</returns>
		private HideByContentType GetContentTypeForStoryType(Microsoft.Office.Interop.Word.WdStoryType storyType)
		{
			switch (storyType)
			{
				case (Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesFooterStory):
				case (Microsoft.Office.Interop.Word.WdStoryType.wdEvenPagesHeaderStory):
				case (Microsoft.Office.Interop.Word.WdStoryType.wdFirstPageFooterStory):
				case (Microsoft.Office.Interop.Word.WdStoryType.wdFirstPageHeaderStory):
				case (Microsoft.Office.Interop.Word.WdStoryType.wdPrimaryFooterStory):
				case (Microsoft.Office.Interop.Word.WdStoryType.wdPrimaryHeaderStory):
					return HideByContentType.HeadersFooters;
				case (Microsoft.Office.Interop.Word.WdStoryType.wdCommentsStory):
					return HideByContentType.Comments;
				case (Microsoft.Office.Interop.Word.WdStoryType.wdEndnotesStory):
					return HideByContentType.Endnotes;
				case (Microsoft.Office.Interop.Word.WdStoryType.wdFootnotesStory):
					return HideByContentType.Footnotes;
				case (Microsoft.Office.Interop.Word.WdStoryType.wdMainTextStory):
					return HideByContentType.Body;
				case (Microsoft.Office.Interop.Word.WdStoryType.wdTextFrameStory):
					return HideByContentType.Textboxes;
				default:
					return HideByContentType.None;
				}
		}

		/// <summary>
		/// Gets document content type for the given range.
		/// </summary>
		/// <param name="range">The range.</param>
		/// <returns>Content type for the given range.</returns>
		private HideByContentType GetStoryType(Microsoft.Office.Interop.Word.Range range)
		{
			if (range == null)
			{
				return HideByContentType.None;
			}

			return GetContentTypeForStoryType(range.StoryType);
		}

		/// <summary>
		/// Hides or unhides the specified range according to the specified action and options.
		/// </summary>
		/// <param name="range">Range to hide or unhide.</param>
		/// <param name="hide">
		///		Specify <see langword="true"/> to hide the range; <see langword="false"/> to unhide it.
		/// </param>
		private void HideUnhideRange(Microsoft.Office.Interop.Word.Range range, bool hide)
		{
			Microsoft.Office.Interop.Word.Font rangeFont = null;
			try
			{
				rangeFont = range.Font;
				if (hide)
				{
					if (_hiddenTextFormatting == HiddenTextFormatting.HiddenFormatting)
					{
						// Word uses -1 for true and 0 for false in these font properties.
						rangeFont.Hidden = -1;
					}
					else if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
					{
						rangeFont.DoubleStrikeThrough = -1;
					}
					else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
					{
						rangeFont.Animation = Microsoft.Office.Interop.Word.WdAnimation.wdAnimationMarchingRedAnts;
					}
				}
				else
				{
					if (_hiddenTextFormatting == HiddenTextFormatting.HiddenFormatting)
					{
						rangeFont.Hidden = 0;
					}
					else if (_hiddenTextFormatting == HiddenTextFormatting.DoubleStrikethroughFormatting)
					{
						rangeFont.DoubleStrikeThrough = 0;
					}
					else if (_hiddenTextFormatting == HiddenTextFormatting.MarchingRedAntsFormatting)
					{
						rangeFont.Animation = Microsoft.Office.Interop.Word.WdAnimation.wdAnimationNone;
					}
				}
			}
			finally
			{
				if (rangeFont != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeFont);
				}
			}

			// Counts every call, including calls where no formatting enum matched.
			_processedCount++;
		}

#endregion

	}
}
