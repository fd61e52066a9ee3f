using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using JaldeNia.Math;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using JaldeNia.RegularExpressions;
using JaldeNia.Strings;

namespace MinoVel
{
    /// <summary>
    /// Contains methods used for generating dual language assistant output.
    /// </summary>
    internal partial class DualLangAssistantProcessor
    {

		#region Members

		/// <summary>
		/// Prefix for list paragraph bookmarks.
		/// </summary>
		private const string LIST_PARA_BKM_PREFIX = "_TT_DUALLANG_";

		/// <summary>
		/// Name of bookmark created to keep track of the currently processed selection.
		/// </summary>
		private const string PROCESSED_SEL_BKM_NAME = "TT_BKM";

		/// <summary>
		/// Name of a bookmark that gets created and deleted as the selection is processed.
		/// </summary>
		private const string SELECTION_BKM_NAME = "TT_SELBKM";

        /// <summary>
        /// For expanding ranges, selections etc.
        /// </summary>
        private const int wdMove = 0;

        /// <summary>
        /// For expanding ranges, selections etc.
        /// </summary>
        private const int wdExtend = 1;

        /// <summary>
        /// Regex to match paragraph numbering (like 1.2.3 or (123., 12)2.3).
        /// </summary>
        private System.Text.RegularExpressions.Regex _paragraphNumberingRegex =
            new System.Text.RegularExpressions.Regex(@"^[0-9\uFF10-\uFF19]+(?:\.[0-9\uFF10-\uFF19]+)*([\.\)])\s+", System.Text.RegularExpressions.RegexOptions.Compiled);

        /// <summary>
        /// Regex to match simple numeric paragraphs.
        /// </summary>
        private System.Text.RegularExpressions.Regex _simpleNumericParagraphRegex =
            new System.Text.RegularExpressions.Regex(@"^[0-9\uFF10-\uFF19]+\s*$", System.Text.RegularExpressions.RegexOptions.Compiled);

		/// <summary>
		/// Instance of <see cref="MultiStepProgress"/> used for tracking progress.
		/// </summary>
        private MultiStepProgress _progress;

        #endregion

        /// <summary>
        /// Create a new instance of <see cref="DualLangAssistantProcessor"/>.
        /// </summary>
        /// <param name="progress">Instance of <see cref="MultiStepProgress"/> used for tracking progress.</param>
        public DualLangAssistantProcessor(MultiStepProgress progress)
        {
            _progress = progress;
        }

        /// <summary>
        /// Convert the Word document style selection in <paramref name="wordApp"/> into dual-language text. The
        /// conversion is governed by the parameter <paramref name="options"/>.
        /// </summary>
        /// <param name="wordApp">Relevant instance of <see cref="Application"/>.</param>
        /// <param name="options">The options governing the dual-language conversion.</param>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
		/// <exception cref="ArgumentNullException">Thrown if parameter <paramref name="options"/> is <c>null</c>.
		/// </exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.
        /// </exception>
        /// <remarks>
        /// If the selection type is paragraphs or a range that comprises entire paragraphs, the conversion will be performed
        /// based on the options in <paramref name="options"/>. If the selection is a column or row selection in a table,
        /// the conversion is performed cell by cell. If the selection type is anything else, method will not perform
        /// any operation.
        /// <para>The current implementation does not support the following features:</para>
        /// <para>1) The selection range may contain inlined pictures with a layout setting other than 'Inline with text'
        ///    (for example, Left, Right etc). Inserting text after or before these types of pictures will affect the
        ///    alignment of the entire text (for example, if the selected text is left aligned, the inserted dual-
        ///    language text will also be slightly misaligned due to the image being left aligned).</para>
        /// <para>2) The selection range may contain footnotes.</para>
        /// <para>3) The selection may contain autocorrect entries that you don't want to be duplicated. In detail, the
        ///    dual-language conversion is performed on a paragraph-by-paragraph basis. First a copy of the first
        ///    paragraph is created that is used as the text in the original paragraph after inserting the
        ///    translation separators. Then the paragraph range is prepared for the inserted text by removing initial or final
        ///    spaces, the translation text is inserted, and again the paragraph range is prepared for the original paragraph,
        ///    in particular by restoring any spaces that were removed in the second step. However this may cause
        ///    autocorrect entries to be erroneously applied in some cases. For example, if the original paragraph contains
        ///    the word (TM), then this word may be replaced by the TM symbol during the expanding of the paragraph range
        ///    in the third step. For the inserted text, the useful rule applies that given autocorrect entries are not
        ///    replaced if the whole word is in replace mode. I.e. if the selected paragraphs contain (TM) this will not be
        ///    replaced with the symbol in the inserted paragraph, but only in the original paragraph.</para>
        /// <para>4) Numbered lists get broken into several lists when new paragraphs are inserted according to the translation
        ///    options. Effort is taken to restore the numbering levels of such lists, but the restoration process has its
        ///    limitations.</para>
        /// </remarks>
        public void SelectionToDualLanguageText(Microsoft.Office.Interop.Word.Application wordApp, DualLangAssistantTextOptions options, CancellationToken cancellationToken)
        {
            Selection selection = null;

            try
            {
                selection = wordApp.Selection;

                if (selection == null)
                    return;

                // Get the document.
                Document activeDocument = null;

                Range selRange = null;

                try
                {
                    activeDocument = wordApp.ActiveDocument;
                    selRange = selection.Range;

                    // Enable hidden text in the range
					WordHelpers.EnableHiddenTextInRange(selRange);

                    if (_progress != null)
                        _progress.FirstStep();

                    WdSelectionType selType = selection.Type;

                    if (selType == WdSelectionType.wdSelectionNormal || selType == WdSelectionType.wdSelectionIP)
                    {
                        // The current selection is not empty. Process the selection.
                        WordHelpers.ExpandRangeToStartOfParagraph(selRange);
                        // The range is extended to whole paragraphs at both ends, so each
                        // paragraph is duplicated in full.
                        selRange.EndOf(WdUnits.wdParagraph, 1);

						WordHelpers.RemoveBreaksFromRangeEnd(selRange, true);

						// If only breaks were selected, nothing is left to convert.
						if (selRange.End == selRange.Start)
							return;

						if (_progress != null)
						{
							_progress.NextStep();
							_progress.SetCurrentStepTotal(WordHelpers.GetParagraphCount(selRange));
						}

						NoDuplicateParagraphMatcher noDuplicateParagraphMatcher = null;

						// No matcher means every paragraph is duplicated.
						if (!options.DuplicateSimpleParagraphs && options.NoDuplicateSimpleParagraphOptions != null)
							noDuplicateParagraphMatcher = new NoDuplicateParagraphMatcher(options.NoDuplicateSimpleParagraphOptions);

                        if (options.Format == DualLangAssistantTextFormat.TextAfterSelParas)
                        {
							bool textDuplicated;

							Range newRange = ParagraphToText(selRange, options, noDuplicateParagraphMatcher, activeDocument, wordApp,
								out textDuplicated, true);

							// The caller only needs the side effects here, so the returned range
							// is released at once.
							if (newRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(newRange);
						}
                        else if (options.Format == DualLangAssistantTextFormat.TextAfterEachPara)
                        {
							// Page and section breaks are moved into their own paragraphs first.
							// This keeps them out of the text that gets duplicated.
							InsertParaBreaksBeforePageSectionBreaks(selRange);

							ParagraphsToDualLanguageText(selRange, activeDocument, wordApp, options, noDuplicateParagraphMatcher, cancellationToken);
						}
                    }
                    else if (selType == WdSelectionType.wdSelectionColumn || selType == WdSelectionType.wdSelectionRow)
                    {
                        if (_progress != null)
                        {
                            _progress.NextStep();

                            Paragraphs paras = null;

                            try
                            {
                                paras = selection.Paragraphs;

                                if (paras != null)
                                    _progress.SetCurrentStepTotal(paras.Count);
                            }
                            finally
                            {
                                if (paras != null)
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
                            }
                        }

                        NoDuplicateParagraphMatcher noDuplicateParagraphMatcher = null;

                        if (!options.DuplicateSimpleParagraphs && options.NoDuplicateSimpleParagraphOptions != null)
                            noDuplicateParagraphMatcher = new NoDuplicateParagraphMatcher(options.NoDuplicateSimpleParagraphOptions);

                        Cells cells = null;

                        try
                        {
                            cells = selection.Cells;

                            Cell currentCell = null;

                            try
                            {
                                foreach (Cell cell in cells)
                                {
                                    if (cancellationToken.IsCancellationRequested)
                                        return;

                                    currentCell = cell;

                                    if (currentCell == null) // Just in case
                                        return;

                                    CellToDualLanguageText(currentCell, wordApp, options, noDuplicateParagraphMatcher, cancellationToken);
                                }
                            }
                            finally
                            {
                                if (currentCell != null)
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentCell);
                            }
                        }
                        finally
                        {
                            if (cells != null)
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
                        }
                    }

                    return;
                }
                finally
                {
                    if (selRange != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);

                    if (activeDocument != null)
                    {
                        try
                        {
                            // Temporary list bookmarks are removed on every exit, including
                            // cancellation and COM errors. Failure to remove them is ignored so
                            // that the COM objects are still released.
                            DeleteListParaBookmarks(activeDocument);
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // Checked - Catching COMException OK in this case
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeDocument);
                    }
                }
            }
            finally
            {
                if (selection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Test method.
        /// </summary>
        /// <param name="wordApp">Active instance of <see cref="Application"/>.</param>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
        /// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
        public void Test(Microsoft.Office.Interop.Word.Application wordApp, CancellationToken cancellationToken)
        {
            Selection selection = null;

            try
            {
                selection = wordApp.Selection;

                if (selection == null)
                    return;

                Range selRange = null;

                try
                {
                    selRange = selection.Range;

                    // Enable hidden text in the range
					WordHelpers.EnableHiddenTextInRange(selRange);

					InsertParaBreaksBeforePageSectionBreaks(selRange);

					HighlightRange(selRange, WdColorIndex.wdDarkYellow);
				}
                finally
                {
                    if (selRange != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);
                }
            }
            finally
            {
                if (selection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
            }
        }

        /// <summary>
        /// Convert the Word document style selection in <paramref name="wordApp"/> into dual-language text in a table format.
		/// The conversion is governed by the parameter <paramref name="options"/>.
        /// </summary>
        /// <param name="wordApp">Active instance of <see cref="Application"/>.</param>
        /// <param name="options">The options governing the dual-language / table conversion.</param>
        /// <param name="cancellationToken">Used to cancel the operation.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="options"/> is <c>null</c>.
        /// </exception>
        /// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.
        /// </exception>
        public void SelectionToDualLanguageTable(Microsoft.Office.Interop.Word.Application wordApp, DualLangAssistantTableOptions options, CancellationToken cancellationToken)
        {
            Selection selection = null;

            try
            {
                selection = wordApp.Selection;

                if (selection == null)
                    return;

                if (selection.Type != WdSelectionType.wdSelectionNormal && selection.Type != WdSelectionType.wdSelectionIP)
                    return;

                // Get the document.
                Document activeDocument = null;

                Range selRange = null;
                Table table = null;

                try
                {
                    activeDocument = wordApp.ActiveDocument;

                    if (_progress != null)
                    {
                        _progress.FirstStep();
                        // The total is a fixed estimate, not a count of the actual work.
                        _progress.SetCurrentStepTotal(5); // The number of tasks to complete, just a guess
                    }

                    selRange = selection.Range;

                    // Enable hidden text in the range
                    WordHelpers.EnableHiddenTextInRange(selRange);

					bool selRangeEndsWithListFollowedByTable;
					bool addedFinalParaBreakBeforeTable;

					// This may add a paragraph break after the selection. The flag lets the caller
					// remove it again once the table exists.
					ExpandSelectionRangeForTableTool(selRange, options, out selRangeEndsWithListFollowedByTable, out addedFinalParaBreakBeforeTable);

					// If one or both of translation color or hide original text is enabled, make a note whether the original
					// text has any shapes to decide if anything needs to be done
					bool? originalSelectionHasShapes = null;

					// Checking for shapes can be costly, so it is done only when a later step
					// would use the answer.
					if (options.TranslationColor != WdColorIndex.wdAuto || options.HideOriginalText)
					{
						originalSelectionHasShapes = selRange.RangeHasShapes();
					}

					#region Convert selection to table

					if (cancellationToken.IsCancellationRequested)
						return;

					if (_progress != null)
					{
						_progress.NextStep();
						_progress.SetCurrentStepTotal(1);
					}

					// Use the entire range or to prepare the range for the second column in the table (the first one remains
					// unchanged)
					if (options.Format == DualLangAssistantTableFormat.TableRowPerPara)
					{
						// Each paragraph becomes one row of a one-column table. The second column
						// is added in PreformatTable.
						table = selRange.ConvertToTable(WdTableFieldSeparator.wdSeparateByParagraphs, Type.Missing, Type.Missing,
							Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing,
							Type.Missing, Type.Missing, Type.Missing, WdAutoFitBehavior.wdAutoFitFixed,
							WdDefaultTableBehavior.wdWord9TableBehavior);

						if (options.RespectParagraphStyles)
							AdjustTableRespectParagraphStyles(table);
					}
					else
					{
						Range translationRange = null;
						Tables tables = null;
						Bookmarks bookmarks = null;
						Range textToInsertRange = null;

						try
						{
							translationRange = selRange.Duplicate;
							// The one-cell table is created at the start of the selection, in
							// front of the original text.
							translationRange.Collapse(WdCollapseDirection.wdCollapseStart);

							tables = activeDocument.Tables;

							table = tables.Add(translationRange, 1, 1, WdDefaultTableBehavior.wdWord9TableBehavior,
								WdAutoFitBehavior.wdAutoFitFixed);

							// We may have been creating a list from the selected paragraph, which means we need to remove the
							// list number now that the paragraph is catered for as a table cell
							RemoveListNumberingFromOneRowTableRange(table);

							// Prepare the range we'll be duplicating for inserting into the table 
							selRange.MoveStart(WdUnits.wdCharacter, 2);

							bookmarks = activeDocument.Bookmarks;
							// The bookmark follows the original text after the copy is put into
							// the cell, so it can still be found and deleted.
							bookmarks.Add(SELECTION_BKM_NAME, selRange);

							textToInsertRange = selRange.Duplicate;

							// Now get the first cell, insert the text and delete the original selection

							Range tableRange = null;
							Cells tableCells = null;
							Cell tableCell = null;
							Range tableCellRange = null;

							try
							{
								tableRange = table.Range;
								tableCells = tableRange.Cells;

								tableCell = tableCells[1];
								tableCellRange = tableCell.Range;

								tableCellRange.Collapse(WdCollapseDirection.wdCollapseStart);
								// The whole selection, with its formatting, becomes the content of
								// the single cell.
								tableCellRange.FormattedText = textToInsertRange.FormattedText;

								DeleteBookmarkedRangeAndBookmark(activeDocument, SELECTION_BKM_NAME);
							}
							finally
							{
								if (tableCellRange != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCellRange);

								if (tableCell != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCell);

								if (tableCells != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCells);

								if (tableRange != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
							}
						}
						finally
						{
							if (textToInsertRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(textToInsertRange);

							if (bookmarks != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);

							if (tables != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);

							if (translationRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(translationRange);
						}
					}

					#endregion

					// The paragraph break added by ExpandSelectionRangeForTableTool now sits right
					// after the new table and is deleted here.
					if (addedFinalParaBreakBeforeTable)
					{
						// Remove the extra paragraph break that was added after the selection
						Range tableRange = null;

						try
						{
							tableRange = table.Range;
							tableRange.Collapse(WdCollapseDirection.wdCollapseEnd);
							tableRange.Delete(WdUnits.wdCharacter, 1);
						}
						finally
						{
							if (tableRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
						}
					}

					if (cancellationToken.IsCancellationRequested)
						return;

					// Regular formatting
					PreformatTable(wordApp, table, options);

					if (cancellationToken.IsCancellationRequested)
						return;

					// For two-column we have to duplicate the main text into the second column
					DuplicateCellsInTwoColumnTable(wordApp, activeDocument, table, options, cancellationToken);

					if (cancellationToken.IsCancellationRequested)
						return;

					if (_progress != null)
					{
						_progress.NextStep();

						// Six increments follow, one more when the original text is hidden.
						int numSteps = 6;
						if (options.HideOriginalText)
							numSteps++;

						_progress.SetCurrentStepTotal(numSteps);
					}

					// For two-column we have to remove generated third column
					RemoveThirdColumnIfApplicable(table);

					if (_progress != null)
						_progress.Increment();

					if (cancellationToken.IsCancellationRequested)
						return;

					ApplyHighlightColorToTable(table, wordApp, options, originalSelectionHasShapes);

					if (_progress != null)
						_progress.Increment();

					if (cancellationToken.IsCancellationRequested)
						return;

					if (options.HideOriginalText)
					{
						HideOriginalColumn(table, wordApp, options, originalSelectionHasShapes);

						if (_progress != null)
							_progress.Increment();

						if (cancellationToken.IsCancellationRequested)
							return;
					}

					// Apply border settings
					ApplyBorderWidthToTable(table, wordApp, options);

					if (_progress != null)
						_progress.Increment();

					if (cancellationToken.IsCancellationRequested)
						return;

					SetTableWidth(table, wordApp, options);

					if (_progress != null)
						_progress.Increment();

					SetTableColumnWidths(table, options);

					if (cancellationToken.IsCancellationRequested)
						return;

					PostFormatTable(table, wordApp, options, selRangeEndsWithListFollowedByTable);

					return;
				}
                finally
                {
                    if (table != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(table);

                    if (selRange != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(selRange);

                    if (activeDocument != null)
                    {
                        try
                        {
                            DeleteListParaBookmarks(activeDocument);
                        }
                        catch (System.Runtime.InteropServices.COMException)
                        {
                            // Checked - Catching COMException OK in this case
                        }

                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeDocument);
                    }
                }
            }
            finally
            {
                if (selection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
            }
        }

		#region Table methods

		private void GetNoDuplicateParagraphMatcher()
		{
			RegexLibrary regexLibrary = new RegexLibrary(DualLangAssistantHelpers.ModifyLibraryRegexForNoDuplicateParagraphOption);
		}

		/// <summary>
		/// Insert paragraph breaks before page/section breaks in the range <paramref name="selRange"/>.
		/// </summary>
		/// <param name="selRange">The range.</param>
		/// <exception cref="ArgumentNullException">Thrown if selRange is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void InsertParaBreaksBeforePageSectionBreaks(Range selRange)
		{
			Range tempRange = null;
			Range modifyRange = null;

			try
			{
				tempRange = selRange.Duplicate;
				modifyRange = selRange.Duplicate;

				tempRange.Collapse(WdCollapseDirection.wdCollapseStart);

				// Character 12 marks both page and section breaks in Word text.
				string breakString = ('\x0c').ToString(); // \x0c = 12 (page/section break char code)

				while (tempRange.MoveStartUntil(breakString, Microsoft.Office.Interop.Word.WdConstants.wdForward) > 0)
				{
					// Make sure we are not at the end of the selection
					if (tempRange.End + 1 >= selRange.End)
						return;

					bool moveForward = true;

					modifyRange.SetRange(tempRange.Start, tempRange.Start);

					// This looks at the character before the break. It must exist and lie inside
					// the selection.
					if (modifyRange.MoveStart(WdUnits.wdCharacter, -1) < 0 && modifyRange.Start >= selRange.Start)
					{
						string text = modifyRange.Text;

						// Only do anything if there is other text in the current paragraph apart from the section break
						if (!string.IsNullOrEmpty(text) && text[0] != '\r')
						{
							modifyRange.SetRange(tempRange.Start, tempRange.Start);

							if (modifyRange.Move(WdUnits.wdCharacter, 1) == 1)
							{
								// The character after the break must also be text inside the
								// selection. Only then does the break share its paragraph with
								// text on both sides.
								if (modifyRange.MoveEnd(WdUnits.wdCharacter, 1) == 1 && modifyRange.End <= selRange.End)
								{
									text = modifyRange.Text;

									// Only do anything if there is other text in the current paragraph apart from
									// the section break
									if (!string.IsNullOrEmpty(text) && text[0] != '\r')
									{
										// Paragraph marks are inserted before and after the break,
										// so the break ends up alone in its own paragraph.
										tempRange.InsertParagraphBefore();

										if (tempRange.MoveEnd(WdUnits.wdCharacter, 1) == 1)
										{
											// Don't do any moving in the next iteration
											moveForward = false;

											tempRange.InsertParagraphAfter();
											tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);
										}
									}
								}
							}
						}
					}

					if (moveForward)
					{
						// Move tempRange forward
						if (tempRange.Move(WdUnits.wdCharacter, 1) == 0)
							break; // Exit loop if no more text remains in the document
					}
				}
			}
			finally
			{
				if (modifyRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(modifyRange);

				if (tempRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}
		}

		/// <summary>
		/// Hide the column in <paramref name="table"/> that is not the translation column.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/> with the column that is to be hidden.</param>
		/// <param name="wordApp">The active instance of <see cref="Application"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <param name="originalSelectionHasShapes">Indicates whether there are shapes in the selection that the
		/// dual-language table tool was run on. <c>null</c> means unknown.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void HideOriginalColumn(Table table, Application wordApp, DualLangAssistantTableOptions options,
			bool? originalSelectionHasShapes)
		{
			if (!options.HideOriginalText)
				return;

			Columns columns = null;
			Column cellColumn = null;
			Selection selection = null;
			Range selectionRange = null;
			Cells shapeCells = null;

			try
			{
				// Store column that is to be hidden
				columns = table.Columns;

				// The column to hide is the one that does not hold the translation. A
				// TranslationColumn of 1 hides column 2, and any other value hides column 1.
				int customColIndex = (options.TranslationColumn == 1) ? 2 : 1;
				cellColumn = columns[customColIndex];
				cellColumn.Select();

				selection = wordApp.Selection;
				selectionRange = selection.Range;

				// Hiding uses the Selection, which means the column must be selected first.
				HideSelection(selection);

				// An unknown shape state (null) is treated as no shapes.
				if (originalSelectionHasShapes.GetValueOrDefault())
				{
					shapeCells = selectionRange.Cells;

					if (shapeCells == null)
						return;

					foreach (Cell cell in shapeCells)
					{
						Range range = null;

						try
						{
							if (cell == null)
								return;

							// Selecting a column can pull in cells from other columns, so only
							// cells with the matching ColumnIndex are handled.
							if (cell.ColumnIndex == customColIndex)
							{
								range = cell.Range;
								HideShapesInRange(range);
							}
						}
						finally
						{
							if (range != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);

							if (cell != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
						}
					}
				}
			}
			finally
			{
				if (shapeCells != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapeCells);

				if (selectionRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(selectionRange);

				if (cellColumn != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellColumn);

				if (columns != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(columns);

				if (selection != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
			}
		}

		/// <summary>
		/// Set the column widths in the table <paramref name="table"/> according to the options in
		/// <paramref name="options"/>.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/> whose width is to be set.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void SetTableColumnWidths(Table table, DualLangAssistantTableOptions options)
		{
			Columns columns = null;
			Column column1 = null, column2 = null;

			try
			{
				columns = table.Columns;
				column1 = columns[1];
				column2 = columns[2];

				// 50% is handled by spreading the width evenly instead of setting percentages.
				if (options.Column1Width.FloatEqual(50.0f))
				{
					// Column widths are 50% of their normal width so distribute the width to make it correct
					columns.DistributeWidth();
				}
				else
				{
					column1.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPercent;
					column2.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPercent;
					column1.PreferredWidth = options.Column1Width;
					column2.PreferredWidth = options.Column2Width;
				}
			}
			finally
			{
				if (column2 != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(column2);

				if (column1 != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(column1);

				if (columns != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(columns);
			}
		}

		/// <summary>
		/// Set the width of the table <paramref name="table"/> according to the options in
		/// <paramref name="options"/>.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/> whose width is to be set.</param>
		/// <param name="wordApp">The active instance of <see cref="Application"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void SetTableWidth(Table table, Application wordApp, DualLangAssistantTableOptions options)
		{
			switch (options.WidthUnit)
			{
				case DualLangAssistantMeasurementUnit.Centimeters:
					table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
					table.PreferredWidth = wordApp.CentimetersToPoints(options.Width);
					break;
				case DualLangAssistantMeasurementUnit.Inches:
					table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
					table.PreferredWidth = wordApp.InchesToPoints(options.Width);
					break;
				case DualLangAssistantMeasurementUnit.Millimeters:
					table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
					table.PreferredWidth = wordApp.MillimetersToPoints(options.Width);
					break;
				case DualLangAssistantMeasurementUnit.Percent:
					table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPercent;
					table.PreferredWidth = options.Width;
					break;
				case DualLangAssistantMeasurementUnit.Picas:
					table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
					table.PreferredWidth = wordApp.PicasToPoints(options.Width);
					break;
				case DualLangAssistantMeasurementUnit.Points:
					table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
					table.PreferredWidth = options.Width;
					break;
			}
		}

		/// <summary>
		/// Set the border formatting of <paramref name="table"/> based on the options in <paramref name="options"/>.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/>.</param>
		/// <param name="wordApp">The active instance of <see cref="Microsoft.Office.Interop.Word.Application"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void ApplyBorderWidthToTable(Table table, Application wordApp, DualLangAssistantTableOptions options)
		{
			WdLineStyle borderLineStyle;
			WdLineWidth borderLineWidth;
			WdColor? borderColor;

			Options wordAppOptions = null;

			try
			{
				// Without a border width, Word's default border style, width and colour are used.
				if (options.BorderWidth == null)
				{
					wordAppOptions = wordApp.Options;
					borderLineStyle = wordAppOptions.DefaultBorderLineStyle;
					borderLineWidth = wordAppOptions.DefaultBorderLineWidth;
					borderColor = wordAppOptions.DefaultBorderColor;
				}
				else if (options.BorderWidth == default(WdLineWidth))
				{
					borderLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleNone;
					borderLineWidth = default(WdLineWidth);
					borderColor = null;
				}
				else
				{
					wordAppOptions = wordApp.Options;
					borderLineStyle = Microsoft.Office.Interop.Word.WdLineStyle.wdLineStyleSingle;

					switch (options.BorderWidth)
					{
						case WdLineWidth.wdLineWidth025pt:
						case WdLineWidth.wdLineWidth050pt:
						case WdLineWidth.wdLineWidth075pt:
						case WdLineWidth.wdLineWidth100pt:
						case WdLineWidth.wdLineWidth150pt:
						case WdLineWidth.wdLineWidth225pt:
						case WdLineWidth.wdLineWidth300pt:
						case WdLineWidth.wdLineWidth450pt:
						case WdLineWidth.wdLineWidth600pt:
							borderLineWidth = options.BorderWidth.Value;
							break;
						default:
							// Shouldn't get to this but just in case
							return;
					}

					borderColor = wordAppOptions.DefaultBorderColor;
				}
			}
			finally
			{
				if (wordAppOptions != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordAppOptions);
			}

			WordHelpers.ApplyTableBordersAll(table, borderLineStyle, borderLineWidth, borderColor);
		}

		/// <summary>
		/// Set the highlight color of <paramref name="table"/> based on the options in <paramref name="options"/>.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/>.</param>
		/// <param name="wordApp">The active instance of <see cref="Microsoft.Office.Interop.Word.Application"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <param name="originalSelectionHasShapes">Indicates whether there are shapes in the selection that the
		/// dual-language table tool was run on. <c>null</c> means unknown.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void ApplyHighlightColorToTable(Table table, Application wordApp, DualLangAssistantTableOptions options,
			bool? originalSelectionHasShapes)
		{
			// Only columns 1 and 2 exist in the finished table. Any other value, or automatic
			// colour, skips highlighting.
			if (options.TranslationColor == WdColorIndex.wdAuto || options.TranslationColumn < 1 || options.TranslationColumn > 2)
				return;

			Columns columns = null;
			Column cellColumn = null;
			Selection selection = null;
			Range selectionRange = null;
			Cells shapeCells = null;

			try
			{
				// Store column where translation will be displayed
				columns = table.Columns;

				cellColumn = columns[options.TranslationColumn];
				cellColumn.Select();

				selection = wordApp.Selection;
				selectionRange = selection.Range;

				// The highlight is applied to the whole selected column.
				selectionRange.HighlightColorIndex = options.TranslationColor;

				if (originalSelectionHasShapes.GetValueOrDefault())
				{
					shapeCells = selectionRange.Cells;

					if (shapeCells == null)
						return;

					foreach (Cell cell in shapeCells)
					{
						Range range = null;

						try
						{
							if (cell == null)
								return;

							if (cell.ColumnIndex == options.TranslationColumn)
							{
								range = cell.Range;
								HighlightShapesInRange(range, options.TranslationColor);
							}
						}
						finally
						{
							if (range != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);

							if (cell != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
						}
					}
				}
			}
			finally
			{
				if (shapeCells != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapeCells);

				if (selectionRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(selectionRange);

				if (cellColumn != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellColumn);

				if (columns != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(columns);

				if (selection != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
			}
		}

		/// <summary>
		/// Remove the third table column from <paramref name="table"/> if present.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/> from which potentially to remove the third column.</param>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void RemoveThirdColumnIfApplicable(Table table)
		{
			// A third column may be generated in two-column mode, check and delete

			if (table == null)
				return;

			Columns columns = null;
			Column thirdColumn = null;

			try
			{
				columns = table.Columns;

				// Adding a column in two-column mode can produce a third column. Only that exact
				// count triggers the delete.
				if (columns != null && columns.Count == 3)
				{
					thirdColumn = columns[3];
					thirdColumn.Delete();
				}
			}
			finally
			{
				if (thirdColumn != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(thirdColumn);

				if (columns != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(columns);
			}
		}


		/// <summary>
		/// Apply the formatting options in <paramref name="options"/> to <paramref name="table"/> that require the table to
		/// be fully constructed first.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/>.</param>
		/// <param name="wordApp">The active instance of <see cref="Application"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <param name="selRangeEndsWithListFollowedByTable">Whether the converted selection ended with a list
		/// paragraph followed by a table.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void PostFormatTable(Table table, Application wordApp, DualLangAssistantTableOptions options,
			bool selRangeEndsWithListFollowedByTable)
		{
			table.Select();

			if (_progress != null)
				_progress.Increment();

			if (selRangeEndsWithListFollowedByTable)
			{
				// Table text was a list, so convert as necessary
				Selection tableSelection = null;
				Range tableRange = null;

				try
				{
					tableSelection = wordApp.Selection;
					tableRange = tableSelection.Range;

					if (tableRange == null)
						return;

					// The end of the table is checked, where a list paragraph can be left next to
					// the following table.
					tableRange.Collapse(WdCollapseDirection.wdCollapseEnd);

					if (WordHelpers.RangeHasListParagraphs(tableRange))
					{
						ListFormat lstFmt = null;

						try
						{
							lstFmt = tableRange.ListFormat;
							if (lstFmt != null)
								lstFmt.RemoveNumbers(WdNumberType.wdNumberParagraph);
						}
						finally
						{
							if (lstFmt != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(lstFmt);
						}
					}

					if (options.Format == DualLangAssistantTableFormat.TableOneRow)
					{
						Rows tableRows = null;
						Row tableRow = null;
						Cells tableCells = null;
						Cell tableCell1 = null, tableCell2 = null;

						try
						{
							tableRows = table.Rows;
							tableRow = tableRows[1];
							tableCells = tableRow.Cells;
							tableCell1 = tableCells[1];
							DeleteEmptyParagraphAtEndOfCell(tableCell1);
							tableCell2 = tableCells[2];
							DeleteEmptyParagraphAtEndOfCell(tableCell2);
						}
						finally
						{
							if (tableCell2 != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCell2);

							if (tableCell1 != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCell1);

							if (tableCells != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableCells);

							if (tableRow != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRow);

							if (tableRows != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRows);
						}
					}
				}
				finally
				{
					if (tableRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);

					if (tableSelection != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableSelection);
				}
			}

			if (_progress != null)
				_progress.Increment();
		}

		/// <summary>
		/// Delete a paragraph at the end of <paramref name="cell"/> if present.
		/// </summary>
		/// <param name="cell">The instance of <see cref="Cell"/>.</param>
		/// <returns><c>true</c> if a paragraph was deleted, otherwise <c>false</c>.</returns>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="cell"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private bool DeleteEmptyParagraphAtEndOfCell(Cell cell)
		{
			Range cellTextRange = null;

			try
			{
				cellTextRange = cell.Range;

				// A cell with fewer than two characters cannot end in an empty paragraph.
				if (cellTextRange.End - cellTextRange.Start < 2)
					return false;

				cellTextRange.Collapse(WdCollapseDirection.wdCollapseEnd);
				// Only the last characters before the end of the cell are checked. A text of two
				// paragraph marks and the cell marker means the cell ends in an empty paragraph.
				cellTextRange.Start = cellTextRange.Start - 2;

				if (cellTextRange.Text == "\r\r\x07")
				{
					cellTextRange.Collapse(WdCollapseDirection.wdCollapseStart);
					// Only the first of the two paragraph marks is deleted. The cell marker stays.
					cellTextRange.Delete(WdUnits.wdCharacter, 1);
					return true;
				}
			}
			finally
			{
				if (cellTextRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellTextRange);
			}

			return false;
		}

		/// <summary>
		/// Duplicate the required text in <paramref name="table"/> into the second column of the table.
		/// </summary>
		/// <param name="wordApp">The active instance of <see cref="Application"/>.</param>
		/// <param name="activeDocument">The active instance of <see cref="Document"/>.</param>
		/// <param name="table">The instance of <see cref="Table"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <param name="cancellationToken">Used to cancel the operation.</param>
		/// <exception cref="ArgumentNullException">Thrown if any of the paramters are <c>null</c> except
		/// <paramref name="cancellationToken"/>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void DuplicateCellsInTwoColumnTable(Application wordApp, Document activeDocument, Table table,
			DualLangAssistantTableOptions options, CancellationToken cancellationToken)
		{
			Rows tableRows = null;
			bool removeListParaBookmarks = false;

			try
			{
				tableRows = table.Rows;

				if (_progress != null)
				{
					_progress.NextStep();
					_progress.SetCurrentStepTotal(tableRows.Count);
				}

				foreach (Row row in tableRows)
				{
					if (cancellationToken.IsCancellationRequested)
						return;

					if (row == null)
						return;

					Cells cells = null;
					Cell col11 = null;
					Cell col12 = null;
					Range col11Range = null;
					Range col12Range = null;

					try
					{
						cells = row.Cells;
						col11 = cells[1];
						col12 = cells[2];
						
						col11Range = col11.Range;
						col12Range = col12.Range;

						// Exclude end-of-cell markers
						col11Range.End = col11Range.End - 1;
						col12Range.End = col12Range.End - 1;

						col12Range.FormattedText = col11Range.FormattedText;

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(col12Range);

						// Get a new instance of col12Range covering the inserted text
						col12Range = col12.Range;

						// The earlier range no longer covers the replaced text, so a new range is
						// taken from the cell.
						col12Range.End = col12Range.End - 1;

						// A one-row table has all paragraphs in one cell, so every list number is
						// mapped. Otherwise each row holds one paragraph and only its first list
						// number is copied.
						if (options.Format == DualLangAssistantTableFormat.TableOneRow)
						{
							// Make sure any list numbering is copied from the original text
							Dictionary<int, string> listStrings = GetListStrings(col11Range, WordRangeBounds.Invalid,
								out _);

							if (listStrings.Count > 0)
							{
								// Mark paragraphs temporarily with bookmarks
								Range tableParaRange;
								if (options.TranslationColumn == 1)
									tableParaRange = col12Range;
								else
									tableParaRange = col11Range;

								// Bookmarks from the previous row are cleared first, because names
								// repeat for each row.
								DeleteListParaBookmarks(activeDocument);
								removeListParaBookmarks = true;

								CreateListParaBookmarks(activeDocument, tableParaRange,
									WordRangeBounds.Invalid, listStrings);

								SetManualListNumbering(listStrings, activeDocument, wordApp);
							}
						}
						else if (WordHelpers.RangeHasListParagraphs(col11Range) && WordHelpers.RangeHasListParagraphs(col12Range))
						{
							string listString = GetNumberedParagraphListString(col11Range);

							if (listString != string.Empty)
							{
								Range tableParaRange;
								if (options.TranslationColumn == 1)
									tableParaRange = col12Range;
								else
									tableParaRange = col11Range;

								ListParagraphs paras = null;
								Paragraph para = null;
								Range paraRange = null;

								try
								{
									paras = tableParaRange.ListParagraphs;
									if (paras != null && paras.Count > 0)
									{
										para = paras[1];
										paraRange = para.Range;

										SetManualNumber(paraRange, listString);
									}
								}
								finally
								{
									if (paraRange != null)
										JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);

									if (para != null)
										JaldeNia.Office.OfficeHelpers.ReleaseComObject(para);

									if (paras != null)
										JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
								}
							}
						}
					}
					finally
					{
						if (col12Range != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(col12Range);

						if (col11Range != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(col11Range);

						if (col12 != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(col12);

						if (col11 != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(col11);

						if (cells != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(row);
					}

					if (_progress != null)
						_progress.Increment();
				}
			}
			finally
			{
				if (tableRows != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRows);

				// The temporary bookmarks are cleared even on cancellation or error. A COM failure
				// during cleanup is ignored.
				if (removeListParaBookmarks)
				{
					try
					{
						DeleteListParaBookmarks(activeDocument);
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						// Checked - Catching COMException OK in this case
					}
				}
			}
		}

		/// <summary>
		/// Apply preliminary table formatting changes based on the options specified in
		/// <paramref name="options"/>.
		/// </summary>
		/// <param name="wordApp">Active instance of <see cref="Application"/>.</param>
		/// <param name="table">The instance of <see cref="Table"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		private void PreformatTable(Application wordApp, Table table,
			DualLangAssistantTableOptions options)
		{
			if (table == null)
				throw new System.ArgumentNullException("table");

			if (_progress != null)
			{
				_progress.NextStep();
				_progress.SetCurrentStepTotal(6);
			}

			Columns columns = null;
			Rows rows = null;
			Microsoft.Office.Interop.Word.Column col1 = null, col2 = null;

			try
			{
				// Store the table's columns
				columns = table.Columns;
				col1 = columns[1];

				// The new column needs to be half the width over the two columns to match the
				// first column normal width
				col1.Width = col1.Width / 2;

				if (_progress != null)
					_progress.Increment();

				// Apply indentation
				rows = table.Rows;
				rows.Alignment = options.Alignment;

				// Indentation only applies to left-aligned rows.
				if (options.Alignment == Microsoft.Office.Interop.Word.WdRowAlignment.wdAlignRowLeft)
					rows.LeftIndent = options.Indentation;

				if (_progress != null)
					_progress.Increment();

				// Add new second column and its preferred width
				col2 = columns.Add();

				if (_progress != null)
					_progress.Increment();

				switch (options.WidthUnit)
				{
					case DualLangAssistantMeasurementUnit.Centimeters:
						table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
						table.PreferredWidth = wordApp.CentimetersToPoints(options.Width);
						break;
					case DualLangAssistantMeasurementUnit.Inches:
						table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
						table.PreferredWidth = wordApp.InchesToPoints(options.Width);
						break;
					case DualLangAssistantMeasurementUnit.Millimeters:
						table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
						table.PreferredWidth = wordApp.MillimetersToPoints(options.Width);
						break;
					case DualLangAssistantMeasurementUnit.Percent:
						table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPercent;
						table.PreferredWidth = options.Width;
						break;
					case DualLangAssistantMeasurementUnit.Picas:
						table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
						table.PreferredWidth = wordApp.PicasToPoints(options.Width);
						break;
					case DualLangAssistantMeasurementUnit.Points:
						table.PreferredWidthType = Microsoft.Office.Interop.Word.WdPreferredWidthType.wdPreferredWidthPoints;
						table.PreferredWidth = options.Width;
						break;
				}

				if (_progress != null)
					_progress.Increment();

				// Set columns to percentage:
				if (options.Column1Width.FloatEqual(50.0f))
				{
					// Column widths are 50% of their normal width so distribute the width to make it correct
					columns.DistributeWidth();
				}
				else
				{
					col1.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPercent;
					col2.PreferredWidthType = WdPreferredWidthType.wdPreferredWidthPercent;
					col1.PreferredWidth = options.Column1Width;
					col2.PreferredWidth = options.Column2Width;
				}

				if (_progress != null)
					_progress.Increment();

				// For one-row table, take off the list number inside the first cell of the new column
				if (options.Format == DualLangAssistantTableFormat.TableOneRow)
				{
					Microsoft.Office.Interop.Word.Cells cells = null;
					Microsoft.Office.Interop.Word.Cell col1Cell = null;
					Microsoft.Office.Interop.Word.Range textRange = null;
					Microsoft.Office.Interop.Word.ListFormat lstFmt1 = null;

					try
					{
						cells = col2.Cells;
						col1Cell = cells[1];
						// Column range
						textRange = col1Cell.Range;

						if (WordHelpers.RangeHasListParagraphs(textRange))
						{
							// Column list format
							lstFmt1 = textRange.ListFormat;

							if (lstFmt1 != null)
								lstFmt1.RemoveNumbers(WdNumberType.wdNumberParagraph);
						}
					}
					finally
					{
						if (lstFmt1 != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(lstFmt1);

						if (textRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);

						if (col1Cell != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(col1Cell);

						if (cells != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
					}
				}

				// Final steps
				if (_progress != null)
					_progress.Increment();
			}
			finally
			{
				if (rows != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);

				if (col1 != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(col1);

				if (col2 != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(col2);

				if (columns != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(columns);
			}
		}

		/// <summary>
		/// Remove the list numbering for the range in <paramref name="table"/>.
		/// </summary>
		/// <param name="table">The instance of <see cref="Table"/> to remove any list numbering from.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="table"/> is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		/// <remarks>
		/// This method was created to address the issue where if a one-row table is created in an asian font environment
		/// from a list punctuated in an asian way, adding a table row later on results in the value in the first cell
		/// being doubled in the first cell. This method should resolve the issue. See also the method
		/// <see cref="DeleteEmptyParagraphAtEndOfCell"/>.
		/// </remarks>
		private void RemoveListNumberingFromOneRowTableRange(Table table)
		{
			if (table == null)
				throw new System.ArgumentNullException("table");

			Range tableRange = null;
			Cells cells = null;
			Cell cell = null;
			Range cellRange = null;

			try
			{
				tableRange = table.Range;

				if (tableRange == null)
					return;

				cells = tableRange.Cells;

				// Assumes there will always be one cell
				// Get first cell
				if (cells != null && cells.Count > 0)
				{
					cell = cells[1];

					if (cell == null)
						return;

					cellRange = cell.Range;

					// Check if this is a list number
					if (WordHelpers.RangeHasListParagraphs(cellRange))
					{
						// Remove its listnumber
						ListFormat lstFmt = null;

						try
						{
							lstFmt = cellRange.ListFormat;

							if (lstFmt != null)
								lstFmt.RemoveNumbers(WdNumberType.wdNumberParagraph);

							return;
						}
						finally
						{
							if (lstFmt != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(lstFmt);
						}
					}
				}
			}
			finally
			{
				if (cellRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);

				if (cell != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);

				if (cells != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);

				if (tableRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tableRange);
			}
		}

		#endregion

		/// <summary>
		/// Expand <paramref name="selRange"/> if necessary to include full paragraphs and prepare it for conversion
		/// into a table.
		/// </summary>
		/// <param name="selRange">The initial selection range.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTableOptions"/> containing the options
		/// for the conversion.</param>
		/// <param name="selRangeEndsWithListFollowedByTable">Set to <c>true</c> if the range ends with a list paragraph
		/// that is followed by a table.</param>
		/// <param name="addedFinalParaBreakBeforeTable">Set to <c>true</c> if a paragraph break was added after the
		/// range because it is followed by a table.</param>
		private void ExpandSelectionRangeForTableTool(Range selRange, DualLangAssistantTableOptions options,
			out bool selRangeEndsWithListFollowedByTable, out bool addedFinalParaBreakBeforeTable)
		{
			selRangeEndsWithListFollowedByTable = false;
			addedFinalParaBreakBeforeTable = false;

			WordHelpers.ExpandRangeToStartOfParagraph(selRange);

			Range tempRange = null;
			Paragraph tempPara = null;
			Paragraphs tempParas = null;

			try
			{
				// Cater for starting new rows with tables
				tempRange = selRange.Duplicate;
				tempRange.Collapse(WdCollapseDirection.wdCollapseStart);

				var isRangeInNewTableRow = (bool)tempRange.get_Information(WdInformation.wdWithInTable);

				// The selection starts just after a table but is not itself in a table. An empty
				// paragraph is inserted so the new table does not join the table above.
				if (tempRange.MoveStart(WdUnits.wdCharacter, -1) != 0 && tempRange.RangeHasTables() && !isRangeInNewTableRow)
				{
					tempRange.SetRange(selRange.Start, selRange.End);
					tempRange.InsertParagraphBefore();

					tempParas = tempRange.Paragraphs;

					if (tempParas != null && tempParas.Count > 0)
					{
						tempPara = tempParas[1];
						// The inserted separating paragraph gets no pagination or spacing, so it
						// takes up as little room as possible.
						tempPara.KeepTogether = 0;
						tempPara.KeepWithNext = 0;
						tempPara.PageBreakBefore = 0;
						tempPara.SpaceAfter = 0;
						tempPara.SpaceBefore = 0;
					}

					// If the inserted paragraph sits at the range start, the start moves past it
					// so it stays outside the new table.
					if (selRange.Start == tempRange.Start)
					{
						selRange.Start = selRange.Start + 1;
					}
				}
			}
			finally
			{
				if (tempPara != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempPara);

				if (tempParas != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempParas);

				if (tempRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
					tempRange = null;
				}
			}

			bool doExpandSelRange = true;

			// Work out if it is possible to avoid expanding the selection range to full paragraphs.
			if (selRange.End > selRange.Start)
			{
				try
				{
					tempRange = selRange.Duplicate;
					tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					tempRange.MoveStart(WdUnits.wdCharacter, -1);

					if (!string.IsNullOrEmpty(tempRange.Text))
					{
						char testChar = tempRange.Text[0];

						// \r is break - if the end of the range is a break character, the range is already full
						// paragraphs
						if (testChar == '\r')
						{
							doExpandSelRange = false;
						}
						else if (testChar == 12 /* Page/section break */
								|| testChar == 14 /* Column break */)
						{
							// Adjust selRange end by one character
							selRange.MoveEnd(WdUnits.wdCharacter, -1);
							doExpandSelRange = false;
						}
					}
					else
					{
						// Text that cannot be read is left as it is.
						doExpandSelRange = false;
					}
				}
				finally
				{
					if (tempRange != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
						tempRange = null;
					}
				}
			}

			if (doExpandSelRange)
			{
				// The end is extended up to the next page break, paragraph mark or column break.
				selRange.MoveEndUntil("\x0c\r\x0e");

				try
				{
					// Include the paragraph break following the range
					tempRange = selRange.Duplicate;
					tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					tempRange.MoveEnd(WdUnits.wdCharacter, 1);

					// The paragraph mark itself is included, so the last paragraph becomes a
					// complete row.
					if (!string.IsNullOrEmpty(tempRange.Text) && tempRange.Text[0] == '\r')
						selRange.MoveEnd(WdUnits.wdCharacter, 1);
				}
				finally
				{
					if (tempRange != null)
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
						tempRange = null;
					}
				}
			}

			try
			{
				bool selRangeEndIsList = false;

				tempRange = selRange.Duplicate;
				tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);
				// This checks the last character inside the range for list formatting.
				tempRange.Move(WdUnits.wdCharacter, -1);

				if (WordHelpers.RangeHasListParagraphs(tempRange))
				{
					selRangeEndIsList = true;
				}

				// End of selection
				tempRange.SetRange(selRange.End, selRange.End + 1);

				// The character right after the range is inside a table, so the selection ends
				// just before a table.
				if ((bool)tempRange.get_Information(WdInformation.wdWithInTable))
				{
					// Selection just before table

					// Exclude final break from the selection when generating a row per paragraph
					if (options.Format == DualLangAssistantTableFormat.TableRowPerPara)
						selRange.End = selRange.End - 1;

					selRangeEndsWithListFollowedByTable = selRangeEndIsList;
				}
			}
			finally
			{
				if (tempRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
					tempRange = null;
				}
			}

			try
			{
				// Selection just before table
				tempRange = selRange.Duplicate;
				tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);

				if (tempRange.MoveEnd(WdUnits.wdCharacter, 2) >= 2)
				{
					string text = tempRange.Text;

					// This matches a paragraph mark followed by character 7, the cell marker of
					// the table after it. An extra paragraph break keeps the new table apart from
					// that table.
					if (!string.IsNullOrEmpty(text) && text.Length >= 2 && text[0] == '\r' && (int)text[1] == 7)
					{
						selRange.InsertAfter("\r");
						// The range is pulled back so the added break stays outside the converted
						// text.
						selRange.MoveEnd(WdUnits.wdCharacter, -1);

						// Flag final break added after insertion point
						addedFinalParaBreakBeforeTable = true;
					}
				}
			}
			finally
			{
				if (tempRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}
		}

		#region Formatting methods

		private void CellToDualLanguageText(Cell cell, Application wordApp, DualLangAssistantTextOptions options,
			NoDuplicateParagraphMatcher noDuplicateMatcher, CancellationToken cancellationToken)
		{
			if (cell == null)
				throw new System.ArgumentNullException("cell");

			Range cellRange = null;
			Range tempRange = null;

			try
			{
				cellRange = cell.Range;

				if (cellRange == null)
					return;

				tempRange = cellRange.Duplicate;

				// Go to first paragraph in cell
				tempRange.AdjustRangeToFirstParagraph();

				tempRange.RemoveBreaksFromRangeEnd(true);

				while (true)
				{
					if (cancellationToken.IsCancellationRequested)
						return;

					var newTempRange = ParagraphToText(tempRange, options, noDuplicateMatcher, null, wordApp, out _);

					_progress?.Increment();

					if (tempRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);

					tempRange = newTempRange;

					// With a paragraph separator the copy is a new paragraph. Moving to the last
					// paragraph makes Next reach the next original paragraph instead of the copy.
					if (options.Separator == DualLangAssistantSeparator.Paragraph ||
						options.Separator == DualLangAssistantSeparator.SlashPlusParagraph)
					{
						tempRange.AdjustRangeToLastParagraph();
					}

					var newCell = tempRange.Next(WdUnits.wdParagraph, 1);

					if (newCell == null)
						break;

					// Processing stops at the edge of the cell, because Next can reach the
					// following cell.
					if (!newCell.InRange(cellRange))
					{
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(newCell);
						break;
					}

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);

					tempRange = newCell;

					// Remove cell break chars
					tempRange.RemoveBreaksFromRangeEnd(true);
				}
			}
			finally
			{
				if (tempRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);

				if (cellRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
			}
		}

		/// <summary>
		/// Modify the paragraphs in <paramref name="range"/> by inserting text as per the options in
		/// <paramref name="options"/>.
		/// </summary>
		/// <param name="range">The range to modify.</param>
		/// <param name="document">The instance of <see cref="Document"/> that contains the range <paramref name="range"/>.</param>
		/// <param name="wordApp">The active instance of <see cref="Application"/>.</param>
		/// <param name="options">The instance of <see cref="DualLangAssistantTextOptions"/> containing the options
		/// for the conversion.</param>
		/// <param name="noDuplicateMatcher">The <see cref="NoDuplicateParagraphMatcher"/> instance, if any, that
		/// controls which paragraphs get duplicated.</param>
		/// <param name="cancellationToken">Used to cancel the operation.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="range"/> or <paramref name="document"/>
		/// is <c>null</c>.</exception>
		/// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
		/// <exception cref="System.InvalidOperationException">Thrown if <paramref name="options"/> is not valid for this
		/// method (that is, it does not specify paragraph as the format).</exception>
		private void ParagraphsToDualLanguageText(Range range, Document document, Application wordApp,
			DualLangAssistantTextOptions options, NoDuplicateParagraphMatcher noDuplicateMatcher,
			CancellationToken cancellationToken)
		{
			if (range == null)
				throw new System.ArgumentNullException("range");

			if (document == null)
				throw new System.ArgumentNullException("document");

			// This method handles only the one-copy-per-paragraph format. The other text format
			// goes through ParagraphToText directly.
			if (options.Format != DualLangAssistantTextFormat.TextAfterEachPara)
				throw new System.InvalidOperationException("The specified format is not supported for this method.");

				Bookmarks bookmarks = null;
				Bookmark selBookmark = null;
				Range selBookmarkRange = null, tempRange = null;

				try
				{
					bookmarks = document.Bookmarks;

					bool errorCheckingBookmarkBounds = false;

					try
					{
						// The bookmark grows with the inserted text. It marks where the original
						// selection ends as paragraphs are added.
						selBookmark = bookmarks.Add(PROCESSED_SEL_BKM_NAME, range);

						if (selBookmark == null)
						{
							errorCheckingBookmarkBounds = true;
							throw new System.InvalidOperationException("Failed to create a bookmark for the selection.");
						}

						selBookmarkRange = selBookmark.Range;
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						// Checked - OK - Occasionally text frames can't have bookmarks.
						if (errorCheckingBookmarkBounds)
							throw;
					}

					tempRange = range.Duplicate;

					// Go to first paragraph in range
					tempRange.AdjustRangeToFirstParagraph();

					tempRange.RemoveBreaksFromRangeEnd(true);

					bool inRangeUnusualCharacterFound = false;

					do
					{
						if (cancellationToken.IsCancellationRequested)
							return;

						var newTempRange = ParagraphToText(tempRange, options, noDuplicateMatcher, null, wordApp,
							out _);

						if (tempRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);

						tempRange = newTempRange;

						if (options.Separator == DualLangAssistantSeparator.Paragraph ||
							options.Separator == DualLangAssistantSeparator.SlashPlusParagraph)
						{
							tempRange.AdjustRangeToLastParagraph();
						}

						// A null result means the end of the document, which ends the loop.
						var newParagraph = tempRange.Next(WdUnits.wdParagraph, 1);

						if (newParagraph == null)
							break;

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);

						tempRange = newParagraph;

						// Remove paragraph break chars
						tempRange.RemoveBreaksFromRangeEnd(true);

						try
						{
							// The loop goes on only while the next paragraph lies inside the
							// bookmarked selection.
							inRangeUnusualCharacterFound = tempRange.InRange(selBookmarkRange);
						}
						catch (System.Runtime.InteropServices.COMException)
						{
							// Checked - OK - InRange can eventually cause a COM exception, presumably if tempRange ends
							// up being left without any text (no characters at all) or something similar.
							inRangeUnusualCharacterFound = false;
						}

						_progress?.Increment();
					} while (inRangeUnusualCharacterFound);
				}
				finally
				{
					if (tempRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);

					if (selBookmarkRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(selBookmarkRange);

					if (selBookmark != null)
					{
						try
						{
							selBookmark.Delete();
						}
						catch (System.Runtime.InteropServices.COMException)
						{
							// Checked - Catching COMException OK in this case
							//  - This can cause a COMException for some reason when the selection is changed during the processing above.
						}

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(selBookmark);
					}

					if (bookmarks != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
				}
        }

        private Range ParagraphToText(Range selRange, DualLangAssistantTextOptions options,
			NoDuplicateParagraphMatcher noDuplicateMatcher, Document activeDocument, Application wordApp,
			out bool textDuplicated, bool fixListParagraphNumbering = false)
        {
            if (selRange == null)
                throw new System.ArgumentNullException("selRange");

            if (options == null)
                throw new System.ArgumentNullException("options");

				textDuplicated = false;

				// Every early return hands back a new Duplicate, so the caller can always release
				// the returned range and its own range separately.
				if (selRange.IsEmptyParagraphRange())
				{
					return selRange.Duplicate;
				}

				// Prepare the range by taking off all the breaks - that way we can freely edit the range without affecting
				// the surrounding breaks
				selRange.RemoveBreaksFromRangeEnd(true);

				if (selRange.End - selRange.Start == 0)
				{
					return selRange.Duplicate;
				}

				// Exclude ranges that only contain invisible or insignificant whitespace chars
				if (!RangeIsVisibleOrHasSignificantWhitespaceChars(selRange))
				{
					return selRange.Duplicate;
				}

				if (options.SkipHiddenParagraphs)
				{
					if (selRange.RangeIsHidden() == true)
					{
						return selRange.Duplicate;
					}
				}

				string paraText = selRange.Text;

				if (string.IsNullOrEmpty(paraText))
				{
					// There should be at least some text at this point (probably irrelevant since empty paragraphs
					// are removed earlier than this).
					throw new System.InvalidOperationException("Range is empty, exiting.");
				}

				// Matching uses the trimmed text. Paragraphs that match any skip pattern are left
				// alone.
				if (noDuplicateMatcher != null && !noDuplicateMatcher.ShouldDuplicate(paraText.Trim()))
				{
					// Skip this paragraph since it doesn't meet the matching criteria for duplicating
					return selRange.Duplicate;
				}

				// The counts come from the raw text, including any fields. Each step below checks
				// the matching range for fields before it trims.
				paraText.CountInitialAndTrailingSpaces(out int initialSpaceCount, out int trailingSpaceCount);

				if (paraText.Length == initialSpaceCount + trailingSpaceCount)
				{
					// Paragraph just contains whitespace simply return the range as is
					return selRange.Duplicate;
				}

				if (initialSpaceCount > 0)
				{
					// Make sure initial spaces are not duplicated
					Range tempWhiteSpaceQualifyingRange = null;

					try
					{
						tempWhiteSpaceQualifyingRange = selRange.Duplicate;
						tempWhiteSpaceQualifyingRange.Collapse(WdCollapseDirection.wdCollapseStart);

						// Initial spaces are skipped only if all of them can be stepped over and
						// none is part of a field. Otherwise they stay in the copied text.
						if (tempWhiteSpaceQualifyingRange.MoveEnd(WdUnits.wdCharacter, initialSpaceCount) == initialSpaceCount &&
							!WordHelpers.RangeHasFields(tempWhiteSpaceQualifyingRange))
						{
							// Exclude the initial spaces from the range so that they are not included in the inserted text
							selRange.MoveStart(WdUnits.wdCharacter, initialSpaceCount);
						}
					}
					finally
					{
						if (tempWhiteSpaceQualifyingRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempWhiteSpaceQualifyingRange);
					}
				}

				if (!options.DuplicateInitialNumbering)
				{
					string rangeText;

					rangeText = selRange.Text;

					string numberingString = GetParagraphNumberingString(rangeText);

					// For example, with "1.2. Text" the numbering string is "1.2. ", so the start
					// moves 5 characters and only "Text" is duplicated.
					if (numberingString != string.Empty)
					{
						// Change selection range to not include the numbers
						selRange.MoveStart(WdUnits.wdCharacter, numberingString.Length);

						// Exit this method and return the range if there is no more text
						if (selRange.End - selRange.Start == 0)
						{
							return selRange.Duplicate;
						}
					}
				}

				if (trailingSpaceCount > 0)
				{
					int trailingSpaceCount2 = trailingSpaceCount;

					Range tempWhiteSpaceQualifyingRange = null;

					try
					{
						tempWhiteSpaceQualifyingRange = selRange.Duplicate;
						tempWhiteSpaceQualifyingRange.Collapse(WdCollapseDirection.wdCollapseEnd);

						// The trailing spaces are removed from the document, not just left out of
						// the range. The separator is then inserted straight after the last
						// visible character.
						if (tempWhiteSpaceQualifyingRange.MoveStart(WdUnits.wdCharacter, -trailingSpaceCount2) == -trailingSpaceCount2 &&
							!WordHelpers.RangeHasFields(tempWhiteSpaceQualifyingRange))
						{
							// Exclude the trailing spaces from the range and delete them
							selRange.End = tempWhiteSpaceQualifyingRange.Start;
							// This deletes the trailing spaces from the original paragraph.
							tempWhiteSpaceQualifyingRange.Text = "";
						}
					}
					finally
					{
						if (tempWhiteSpaceQualifyingRange != null)
							JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempWhiteSpaceQualifyingRange);
					}
				}

				// Don't support pictures on own lines
				int characterCount = selRange.GetRangeCharacterCount();

				// A paragraph holding only one inline picture is not duplicated.
				if (characterCount == 1 && selRange.GetRangeInlineImageCount() == 1)
				{
					return selRange.Duplicate;
				}

				if (options.Separator == DualLangAssistantSeparator.Linebreak ||
					options.Separator == DualLangAssistantSeparator.SlashPlusLineBreak)
				{
					// Exclude the final line break characters if present
					selRange.MoveEndWhileBackwardAlternative(((char)11).ToString(), -characterCount); // char 11 = line break
				}

				string separator = GetSeparatorString(options.Separator, selRange);
				Range tempRange = null;

				try
				{
					// The separator goes straight after the original text. The copy is then placed
					// after the separator.
					selRange.InsertAfter(separator);

					// Duplicate the paragraph text after the separator
					tempRange = selRange.Duplicate;
					tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					// selRange is shrunk back to the original text only. With "Hello" and " / "
					// the result is "Hello / Hello".
					selRange.MoveEnd(WdUnits.wdCharacter, -separator.Length);
					// tempRange is collapsed after the separator, so the formatted copy lands
					// after it.
					tempRange.FormattedText = selRange.FormattedText;

					if (fixListParagraphNumbering && activeDocument != null)
					{
						WordRangeBounds firstListParaBounds;

						Range tempRange2 = null;

						try
						{
							// The first list paragraph at the start of the copy is found. Its
							// numbering is kept, so it is left out of the manual renumbering.
							tempRange2 = tempRange.Duplicate;
							tempRange2.Collapse(WdCollapseDirection.wdCollapseStart);
							firstListParaBounds = tempRange2.GetFirstListParagraphBounds();
						}
						finally
						{
							if (tempRange2 != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange2);
						}

						// Sets up the dictionary <list paragraph number> , <target text for list number>
						Dictionary<int, string> listStrings = GetListStrings(selRange, firstListParaBounds,
							out _);

						if (listStrings.Count > 0)
						{
							// Mark paragraphs temporarily with bookmarks
							Range tableParaRange;

							// Whichever side holds the translation gets the manual list numbers
							// copied from the original.
							if (options.TranslationSide == DualLangAssistantTranslationSide.Left)
								tableParaRange = tempRange;
							else
								tableParaRange = selRange;

							// Bookmark names are built from paragraph indexes, so bookmarks left
							// from an earlier paragraph must go before new ones are added.
							DeleteListParaBookmarks(activeDocument);

							CreateListParaBookmarks(activeDocument, tableParaRange,
								firstListParaBounds, listStrings);

							SetManualListNumbering(listStrings, activeDocument, wordApp);
						}
					}

					if (options.TranslationColor != WdColorIndex.wdAuto)
					{
						if (options.TranslationSide == DualLangAssistantTranslationSide.Left)
						{
							try
							{
								// With the translation on the left, the original text stays in
								// front and is highlighted. COM errors from highlighting are
								// ignored so that duplication can go on.
								HighlightRange(selRange, options.TranslationColor);
								HighlightShapesInRange(selRange, options.TranslationColor);
							}
							catch (System.Runtime.InteropServices.COMException)
							{
								// No exception handling necessary
							}

							Range tempUnderlineRange = null;

							try
							{
								tempUnderlineRange = selRange.Duplicate;
								tempUnderlineRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								// This range covers only the separator. It must not keep a
								// highlight or a sub- or superscript that it took from the text
								// around it.
								tempUnderlineRange.MoveEnd(WdUnits.wdCharacter, separator.Length);

								if (tempUnderlineRange.HighlightColorIndex != WdColorIndex.wdNoHighlight)
									tempUnderlineRange.HighlightColorIndex = WdColorIndex.wdNoHighlight;

								RemoveSubscriptSuperscript(tempUnderlineRange);
							}
							finally
							{
								if (tempUnderlineRange != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempUnderlineRange);
							}
						}
						else if (options.TranslationSide == DualLangAssistantTranslationSide.Right)
						{
							try
							{
								HighlightRange(tempRange, options.TranslationColor);
								HighlightShapesInRange(tempRange, options.TranslationColor);
							}
							catch (System.Runtime.InteropServices.COMException)
							{
								// No exception handling necessary
							}

							Range tempUnderlineRange = null;

							try
							{
								tempUnderlineRange = selRange.Duplicate;
								tempUnderlineRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								tempUnderlineRange.MoveEnd(WdUnits.wdCharacter, separator.Length);

								if (tempUnderlineRange.HighlightColorIndex != WdColorIndex.wdNoHighlight)
									tempUnderlineRange.HighlightColorIndex = WdColorIndex.wdNoHighlight;

								RemoveSubscriptSuperscript(tempUnderlineRange);
							}
							finally
							{
								if (tempUnderlineRange != null)
									JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempUnderlineRange);
							}
						}
					}
					else
					{
						Range tempUnderlineRange = null;

						try
						{
							tempUnderlineRange = selRange.Duplicate;
							tempUnderlineRange.Collapse(WdCollapseDirection.wdCollapseEnd);
							tempUnderlineRange.MoveEnd(WdUnits.wdCharacter, separator.Length);

							RemoveSubscriptSuperscript(tempUnderlineRange);
						}
						finally
						{
							if (tempUnderlineRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempUnderlineRange);
						}
					}

					if (options.HideOriginalText)
						HideRange(options.TranslationSide == DualLangAssistantTranslationSide.Left ? tempRange : selRange);

					// Spacing is set only when the separator started a new paragraph. It is
					// applied to the paragraph on the translation side.
					if (separator.IndexOf('\r') >= 0)
					{
						Range paraFormatRange;

						if (options.TranslationSide == DualLangAssistantTranslationSide.Left)
							paraFormatRange = selRange;
						else
							paraFormatRange = tempRange; // Right

						if (options.NewParagraphSpacingBefore != null)
						{
							// A negative value means the spacing is left as it is.
							if (options.NewParagraphSpacingBefore.Value >= 0)
								SetParagraphSpaceBefore(paraFormatRange, options.NewParagraphSpacingBefore.Value);
						}

						if (options.NewParagraphSpacingAfter != null)
						{
							if (options.NewParagraphSpacingAfter.Value >= 0)
								SetParagraphSpaceAfter(paraFormatRange, options.NewParagraphSpacingAfter.Value);
						}
					}

					Range returnRange = selRange.Duplicate;

					// Set the returned range to end where the duplicated text does now
					returnRange.End = tempRange.End;

					textDuplicated = true;

					return returnRange;
				}
				finally
				{
					if (tempRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
				}
		}

		private bool HideRange(Range range)
        {
			Microsoft.Office.Interop.Word.Font font = null;

			try
			{
				font = range.Font;
				// Word expects -1 (true) here, not 1.
				font.Hidden = -1; // Recommended by another user here: http://social.msdn.microsoft.com/Forums/en-US/worddev/thread/18579902-91b2-45c0-b2e6-d75ded7b4ef0/

				return true;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}

		private bool HideSelection(Selection selection)
        {
			Microsoft.Office.Interop.Word.Font font = null;

			try
			{
				font = selection.Font;
				// Word expects -1 (true) here, not 1.
				font.Hidden = -1; // Recommended by another user here: http://social.msdn.microsoft.com/Forums/en-US/worddev/thread/18579902-91b2-45c0-b2e6-d75ded7b4ef0/

				return true;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}

		private string GetNumberedParagraphListString(Paragraph paragraph)
        {
			if (paragraph == null)
				return string.Empty;

			Range paragraphRange = null;

			try
			{
				paragraphRange = paragraph.Range;

				if (paragraphRange == null)
					return string.Empty;

				return GetNumberedParagraphListString(paragraphRange);
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// Checked - Catching COMException OK in this case
			}
			finally
			{
				if (paragraphRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
			}

			return string.Empty;
        }

		private string GetNumberedParagraphListString(Range range)
        {
			if (range == null)
				return string.Empty;

			ListFormat fmt = null;

			try
			{
				fmt = range.ListFormat;

				if (fmt == null)
					return string.Empty;

				WdListType listType = fmt.ListType;

				// Simple numbering is always taken as a valid list string.
				if (listType == WdListType.wdListSimpleNumbering)
				{
					// Return a valid list string without checking	
					return fmt.ListString;
				}

				if (listType == WdListType.wdListMixedNumbering || listType == WdListType.wdListOutlineNumbering)
				{
					// Check for a list string that starts with a number - if so, it is valid
					string listString = fmt.ListString;

					if (string.IsNullOrWhiteSpace(listString))
						return string.Empty;

					bool validListString = false;

					string listStringTrimmed = listString.Trim();

					// Length 0 shouldn't happen
					if (listStringTrimmed == string.Empty)
						return string.Empty;
					else if (listStringTrimmed.Length == 1)
					{
						char listChar = listStringTrimmed[0];

						// Exclude special symbol list string characters (a few will get through...)
						if (listChar < '\uF020' || listChar > '\uF0FF')
						{
							var listCharCategory = char.GetUnicodeCategory(listChar);

							validListString =
								listCharCategory == System.Globalization.UnicodeCategory.DecimalDigitNumber ||
								listCharCategory == System.Globalization.UnicodeCategory.LowercaseLetter ||
								listCharCategory == System.Globalization.UnicodeCategory.OtherLetter ||
								listCharCategory == System.Globalization.UnicodeCategory.TitlecaseLetter ||
								listCharCategory == System.Globalization.UnicodeCategory.UppercaseLetter;
						}
					}
					else
						validListString = true;

					if (validListString)
						return listString;
				}
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// Checked - Catching COMException OK in this case
			}
			finally
			{
				if (fmt != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(fmt);
			}

			return string.Empty;
		}

        private Dictionary<int, string> GetListStrings(Range range, WordRangeBounds excludeListParagraphRangeBounds,
			out bool foundListParagraphOverlap)
        {
			foundListParagraphOverlap = false;

			Dictionary<int, string> output = new Dictionary<int, string>(); // <List paragraph number, List string>

			ListParagraphs listParas = null;
			Paragraph listParagraph = null;

			try
			{
				listParas = range.ListParagraphs;

				if (listParas == null)
					return output;

				int numListParagraphs = listParas.Count;

				for (int i = 1; i <= numListParagraphs; ++i)
				{
					listParagraph = listParas[i];

					if (listParagraph == null)
						continue;

					bool excludeListParagraph = false;

					if (excludeListParagraphRangeBounds.IsValid)
					{
						Range listParagraphRange = null;

						try
						{
							listParagraphRange = listParagraph.Range;

							// Only an exact match of start and end excludes a paragraph. Partial
							// overlaps still count.
							if (excludeListParagraphRangeBounds.Start == listParagraphRange.Start &&
								excludeListParagraphRangeBounds.End == listParagraphRange.End)
							{
								foundListParagraphOverlap = true;
								excludeListParagraph = true;
							}

						}
						finally
						{
							if (listParagraphRange != null)
								JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParagraphRange);
						}
					}

					if (!excludeListParagraph)
					{
						string listString = GetNumberedParagraphListString(listParagraph);

						if (listString != string.Empty)
							output[i] = listString;
					}

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParagraph);
					listParagraph = null;
				}
			}
			finally
			{
				if (listParagraph != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParagraph);

                if (listParas != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParas);
			}

			return output;
		}


		private void SetParagraphSpaceBefore(Range range, float spacingInPoints)
		{
			if (range == null)
				throw new System.ArgumentNullException("range");

			Microsoft.Office.Interop.Word.ParagraphFormat paraFormat = null;

			try
			{
				paraFormat = range.ParagraphFormat;

				if (paraFormat != null)
					paraFormat.SpaceBefore = spacingInPoints;
			}
			finally
			{
				if (paraFormat != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraFormat);
			}
		}

		private void SetParagraphSpaceAfter(Range range, float spacingInPoints)
		{
			if (range == null)
				throw new System.ArgumentNullException("range");

			Microsoft.Office.Interop.Word.ParagraphFormat paraFormat = null;

			try
			{
				paraFormat = range.ParagraphFormat;

				if (paraFormat != null)
					paraFormat.SpaceAfter = spacingInPoints;
			}
			finally
			{
				if (paraFormat != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraFormat);
			}
		}

		private void RemoveSubscriptSuperscript(Range range)
		{
			if (range == null)
				throw new System.ArgumentNullException("range");

			Microsoft.Office.Interop.Word.Font font = null;

			try
			{
				font = range.Font;

				if (font == null)
					return;

				if (font.Subscript != 0)
					font.Subscript = 0;

				if (font.Superscript != 0)
					font.Superscript = 0;
			}
			finally
			{
				if (font != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
			}
		}

		private string GetSeparatorString(DualLangAssistantSeparator separator, Range selRange)
        {
			switch (separator)
			{
				case DualLangAssistantSeparator.Slash:

					return " / ";

				case DualLangAssistantSeparator.Linebreak:

					return '\x0b'.ToString(); // \x0b == 11

				case DualLangAssistantSeparator.SlashPlusLineBreak:

					return " /\x0b"; // \x0b == 11

				case DualLangAssistantSeparator.BackSlash:

					return " \\ ";
			}

			bool isList = false;

			Range tempRange = null;
			ListParagraphs listParas = null;
			Paragraph listPara = null;
			Range listParaRange = null;
			ListFormat listFmt = null;

			try
			{
				tempRange = selRange.Duplicate;
				tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);

				// The range is collapsed to its end, so the list test uses the paragraph where the
				// separator is inserted.
				listParas = tempRange.ListParagraphs;

				if (listParas != null && listParas.Count > 0)
				{
					listPara = listParas[1];

					if (listPara != null)
					{
						listParaRange = listPara.Range;

						listFmt = listParaRange.ListFormat;
						var listType = listFmt.ListType;
						string listString = listFmt.ListString;

						switch (listType)
						{
							case WdListType.wdListListNumOnly:
							case WdListType.wdListMixedNumbering:
							case WdListType.wdListNoNumbering:
							case WdListType.wdListSimpleNumbering:
								// Only consider there to be a list if a list string is available
								isList = listString != string.Empty;
								break;
						}

						// Consider an outline list with a numeric list string to be a list
						if (listType == WdListType.wdListOutlineNumbering && IsListStringNumeric(listString))
							isList = true;
					}
				}
			}
			finally
			{
				if (listFmt != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listFmt);

				if (listParaRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParaRange);

				if (listPara != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listPara);

				if (listParas != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParas);

				if (tempRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}

			switch (separator)
			{
				case DualLangAssistantSeparator.Paragraph:

					// In a list paragraph a line break is used instead of a paragraph mark. A new
					// paragraph there would become a new list item and change the numbering.
					if (isList)
						return '\x0b'.ToString(); // \x0b == 11

					return '\r'.ToString();

				case DualLangAssistantSeparator.SlashPlusParagraph:

					if (isList)
						return " /\x0b"; // \x0b == 11

					return " /\r";

				default:

					return " / ";
			}
		}

        /// <summary>
        /// Determine whether the text in <paramref name="range"/> can be considered visible by Word, or has a
        /// significant whitespace character.
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="range"/> is <c>null</c>.</exception>
        /// <exception cref="System.Runtime.InteropServices.COMException">Thrown if a Word COM error occurred.</exception>
        private bool RangeIsVisibleOrHasSignificantWhitespaceChars(Range range)
        {
            if (range == null)
                throw new System.ArgumentNullException("range");

				if (range.End > range.Start)
				{
					string text = range.Text;

					if (string.IsNullOrEmpty(text))
						return false;

					foreach (char c in text)
					{
						if (!IsInvisibleOrInsignificantWhitespaceChar(c))
							return true;
					}
				}

				return false;
		}

		private List<string> CreateListParaBookmarks(Document document, Range range)
        {
			if (document == null)
				throw new System.ArgumentNullException("document");

			if (range == null)
				throw new System.ArgumentNullException("range");

			List<string> result = new List<string>();

			ListParagraphs listParas = null;
			Paragraph listPara = null;
			Range listParaRange = null;
			Bookmarks bookmarks = null;

			try
			{
				listParas = range.ListParagraphs;

				if (listParas == null)
					return result;

				int numListParagraphs = listParas.Count;

				if (numListParagraphs == 0)
					return result;

				bookmarks = document.Bookmarks;

				for (int i = 1; i <= numListParagraphs; ++i)
				{
					listPara = listParas[i];

					if (listPara == null)
						continue;

					listParaRange = listPara.Range;

					if (listParaRange != null)
					{
						// Names look like "_TT_DUALLANG_001". Three digits are padded, and larger
						// indexes simply have more digits and still parse.
						string bookmarkName = string.Format("{0}{1:000}", LIST_PARA_BKM_PREFIX, i);

						object tempRange = listParaRange;
						bookmarks.Add(bookmarkName, ref tempRange);
						result.Add(bookmarkName);

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParaRange);
						listParaRange = null;
					}

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listPara);
					listPara = null;
				}
			}
			finally
			{
				if (listParaRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParaRange);

				if (listPara != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listPara);

				if (listParas != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParas);

				if (bookmarks != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
			}

			// Sorting is by the number in the name, not by the string, so index 1000 comes after
			// 999.
			result.Sort(CompareListParaBookmarks);
			return result;
		}

		private void CreateListParaBookmarks(Document document, Range range, WordRangeBounds excludeListParagraphRangeBounds,
			Dictionary<int, string> listStringInfo)
        {
			if (document == null)
				throw new System.ArgumentNullException("document");

			if (range == null)
				throw new System.ArgumentNullException("range");

			Range tempRange = null;
			ListParagraphs listParas = null;
			Paragraph listPara = null;
			Range listParaRange = null;
			Bookmarks bookmarks = null;

			try
			{
				// Exclude the excluded list paragraph from the range since we need to preserve existing list numbering
				tempRange = range.Duplicate;

				if (excludeListParagraphRangeBounds.IsValid)
				{
					// When the excluded paragraph lies after the range start, the range ends
					// before it. When it lies before the start, the range begins after it.
					if (tempRange.Start < excludeListParagraphRangeBounds.Start)
					{
						tempRange.End = excludeListParagraphRangeBounds.Start;
					}
					else if (excludeListParagraphRangeBounds.Start < tempRange.Start)
					{
						tempRange.Start = excludeListParagraphRangeBounds.End;
					}
				}

				listParas = tempRange.ListParagraphs;

				if (listParas == null)
					return;

				int numListParagraphs = listParas.Count;

				if (numListParagraphs == 0)
					return;

				bookmarks = document.Bookmarks;

				for (int i = 1; i <= numListParagraphs; ++i)
				{
					listPara = listParas[i];

					if (listPara == null)
						continue;

					listParaRange = listPara.Range;

					if (listParaRange != null)
					{
						// Don't add a bookmark for list paragraphs without special list numbering
						if (listStringInfo.ContainsKey(i))
						{
							string bookmarkName = string.Format("{0}{1:000}", LIST_PARA_BKM_PREFIX, i);

							object tempBookmarkRange = listParaRange;
							bookmarks.Add(bookmarkName, ref tempBookmarkRange);
						}

						JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParaRange);
						listParaRange = null;
					}

					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listPara);
					listPara = null;
				}
			}
			finally
			{
				if (listParaRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParaRange);

				if (listPara != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listPara);

				if (listParas != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParas);

				if (bookmarks != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);

				if (tempRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
			}
		}

		/// <summary>
		/// Determine whether the list string returned by the method <see cref="GetNumberedParagraphListString(Range)"/> is
		/// numeric.
		/// </summary>
		/// <param name="listString">The string to evaluate.</param>
		/// <returns><c>true</c> if <paramref name="listString"/> is numeric, otherwise <c>false</c>.</returns>
		private bool IsListStringNumeric(string listString)
		{
			if (string.IsNullOrWhiteSpace(listString))
				return false;

			string listStringTrimmed = listString.Trim();

			for (int i = 0; i < listStringTrimmed.Length; ++i)
			{
				char c = listStringTrimmed[i];

				// Only digits and dots count. For example, "1.2." is numeric and "a." is not.
				if (!char.IsDigit(c) && c != '.')
					return false;
			}

			return true;
		}

		private bool HighlightRange(Range range, Microsoft.Office.Interop.Word.WdColorIndex colorIndex)
        {
			if (range == null)
				return false;

			range.HighlightColorIndex = colorIndex;
			return true; 
        }

		/// <summary>
		/// Compares the index in two list para bookmark names (IndexA and IndexB) and returns an indication of their
		/// relative order. See remark for more information.
		/// </summary>
		/// <param name="bookmark1">First bookmark.</param>
		/// <param name="bookmark2">Second bookmark.</param>
		/// <returns>Number that indicates the order of IndexA and IndexB</returns>
		/// <remarks>The index in a list paragraph bookmark is the a three digit number after the prefix '_TT_DUALLANG_'.
		/// For example the index in list paragraph bookmark '_TT_DUALLANG_001' is 1. This method can be used to sort
		/// a list of list paragraph bookmarks by index.</remarks>
		private int CompareListParaBookmarks(string bookmark1, string bookmark2)
		{
			// A null name sorts before any other name.
			if (bookmark1 == null)
			{
				if (bookmark2 == null)
					return 0; // equal
				else
					return -1; // IndexA is before IndexB (IndexA is null)

			}

			if (bookmark2 == null)
				return 1; // IndexA comes after IndexB (IndexB is null)

			int index1 = GetIndexForListParaBookmarkName(bookmark1);
			int index2 = GetIndexForListParaBookmarkName(bookmark2);

			return index1.CompareTo(index2);
		}

		/// <summary>
		/// Extract the index number from the list paragraph bookmark name <paramref name="bookmarkName"/>.
		/// </summary>
		/// <param name="bookmarkName">The bookmark name, which should contain a three-digit segment after the prefix '_TT_DUALLANG_'.</param>
		/// <returns>The index number in <paramref name="bookmarkName"/>.</returns>
		/// <remarks>For example, if the bookmark name is '_TT_DUALLANG_001' the method will return a value of 1.</remarks>
		private int GetIndexForListParaBookmarkName(string bookmarkName)
		{
			if (string.IsNullOrEmpty(bookmarkName))
				return 0;

			int num;

			// A name that is no longer than the prefix, or has no number after it, sorts as index
			// 0.
			if (bookmarkName.Length > LIST_PARA_BKM_PREFIX.Length &&
				int.TryParse(bookmarkName.Substring(LIST_PARA_BKM_PREFIX.Length), out num))
			{
				return num;
			}

			return 0;
		}

		/// <summary>
		/// Replace the list numbering of the list paragraph <paramref name="listParaRange"/> with the text
		/// <paramref name="newListString"/>.
		/// </summary>
		/// <param name="listParaRange">The range for a list paragraph.</param>
		/// <param name="newListString">The new list string to apply.</param>
		/// <exception cref="ArgumentNullException">Thrown if <paramref name="listParaRange"/> or
		/// <paramref name="newListString"/> is <c>null</c>.</exception>
		private void SetManualNumber(Microsoft.Office.Interop.Word.Range listParaRange, string newListString)
		{
			if (listParaRange == null)
				throw new System.ArgumentNullException("listParaRange");

			if (newListString == null)
				throw new System.ArgumentNullException("newListString");

			Microsoft.Office.Interop.Word.ListFormat lstFormat = null;

			try
			{
				// Check that this is a list paragraph and get its list format
				lstFormat = listParaRange.ListFormat;

				if (lstFormat == null)
					return;

				// Bullets and lists without numbers are left unchanged.
				switch (lstFormat.ListType)
				{
					case Microsoft.Office.Interop.Word.WdListType.wdListBullet:
					case Microsoft.Office.Interop.Word.WdListType.wdListPictureBullet:
					case Microsoft.Office.Interop.Word.WdListType.wdListNoNumbering:
						return;
				}

				// At this point we now we have a list number
				string listString = lstFormat.ListString;

				if (string.IsNullOrWhiteSpace(listString))
					return;

				bool hasNormalNumbering = false;

				// Determine whether this is a normal number or letter
				string listStringTrimmed = listString.Trim();

				if (listStringTrimmed.Length == 1)
				{
					char listChar = listStringTrimmed[0];

					// Exclude special symbol list string characters (a few will get through...)
					if (listChar < '\uF020' || listChar > '\uF0FF')
					{
						var listCharCategory = char.GetUnicodeCategory(listChar);

						hasNormalNumbering =
							listCharCategory == System.Globalization.UnicodeCategory.DecimalDigitNumber ||
							listCharCategory == System.Globalization.UnicodeCategory.LowercaseLetter ||
							listCharCategory == System.Globalization.UnicodeCategory.OtherLetter ||
							listCharCategory == System.Globalization.UnicodeCategory.TitlecaseLetter ||
							listCharCategory == System.Globalization.UnicodeCategory.UppercaseLetter;
					}
				}
				else
					hasNormalNumbering = true;

				if (hasNormalNumbering)
				{
					// Convert number to text to remove the list formatting
					object oMissing = Type.Missing;
					// The number becomes plain text at the start of the paragraph. That text is
					// then selected and overwritten.
					lstFormat.ConvertNumbersToText(ref oMissing);

					// An empty new string keeps the converted number as plain text.
					if (newListString != string.Empty)
					{
						// Assuming the range passed in contains a single paragraph
						listParaRange.Collapse(WdCollapseDirection.wdCollapseStart);

						// Select the converted list string and replace it
						object lengthOfListStringObj = listString.Length;
						// The selection covers exactly the converted number. This assumes the text
						// matches the earlier ListString.
						listParaRange.MoveEnd(WdUnits.wdCharacter, ref lengthOfListStringObj);

						listParaRange.Text = newListString;
					} // if (newListString != string.Empty)
				} // if (hasNormalNumbering)
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				// The list paragraph may no longer be present
			}
			finally
			{
				if (lstFormat != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(lstFormat);
			}
		}

		/// <summary>
		/// Reads the paragraph text <paramref name="text"/> starting at the beginning and uses a regular expression
		/// to determine whether the paragraph has numbering, returning the numbering and following whitespace if the
		/// text matches.
		/// </summary>
		/// <param name="text">The text to evaluate.</param>
		/// <returns>The string matching the regular expression.</returns>
		private string GetParagraphNumberingString(string text)
        {
            if (string.IsNullOrEmpty(text))
				return string.Empty;

			// A paragraph made only of digits (ASCII or full-width), such as "12", counts entirely
			// as numbering. The caller then moves past the whole text and leaves the paragraph
			// alone.
			bool isSimpleNumericParagraph = _simpleNumericParagraphRegex.IsMatch(text);

			// The whole text is returned so that its length moves the range start to the end of
			// the paragraph.
			if (isSimpleNumericParagraph)
				return text;

			System.Text.RegularExpressions.Match match = _paragraphNumberingRegex.Match(text);

            if (match.Success)
			{
				// If the numbering ends with '.' and is followed by a digit or lowercase letter, assume this is
				// not paragraph numbering
				if (match.Groups[1].Value == ".")
				{
					int indexAfterText = match.Index + match.Length;

					// Only look at the following character if the match did not run to the end of
					// the text. A paragraph that is nothing but "1. " is treated as numbering.
					if (indexAfterText < text.Length)
					{
						char charAfterText = text[indexAfterText];

						if (char.IsDigit(charAfterText) || char.IsLower(charAfterText))
							return string.Empty;
					}
				}

                return match.Value;
            }

			return string.Empty;
        }

		private bool IsInvisibleOrInsignificantWhitespaceChar(char c)
		{
			switch (c)
			{
				// All of these are layout or whitespace characters. A range made only of them is
				// not duplicated.
				case '\a': // end-of-cell mark
				case '\n': // LINE FEED (LF)
				case '\v': // VERTICAL TAB (VT) / line break
				case '\f': // FORM FEED (FF) / page break
				case '\r':	// CARRIAGE RETURN (CR) / paragraph mark
				case ' ':
				case '\xa0': // NBSP / No-Break Space
				case '\x2000':
				case '\x2001':
				case '\x2002':
				case '\x2003':
				case '\x2004':
				case '\x2005':
				case '\x2006':
				case '\x2007':
				case '\x2008':
				case '\x2009':
				case '\x200a':
				case '\u200B':
				case '\u3000': // Ideographic space
				case '\uFEFF': // Zero-Width No-Break Space
					return true;
				default:
					return false;
			}
        }

		#endregion

		#region Nested classes

		/// <summary>
		/// Class used to help determine whether to duplicate paragraphs during a dual-language conversion.
		/// </summary>
		private class NoDuplicateParagraphMatcher
		{
			private List<LibraryRegexPattern> _regexConditions = new List<LibraryRegexPattern>();

			/// <summary>
			/// Create a new instance of <see cref="NoDuplicateParagraphMatcher"/>.
			/// </summary>
			/// <param name="options">The <see cref="DualLangAssistantNoDuplicateParagraphOptions"/> instance to
			/// use with this object.</param>
			/// <exception cref="ArgumentNullException">Thrown if <paramref name="options"/> is <c>null</c>.</exception>
			public NoDuplicateParagraphMatcher(DualLangAssistantNoDuplicateParagraphOptions options)
			{
				if (options == null)
					throw new System.ArgumentNullException("options");

				RegexLibrary regexLibrary = new RegexLibrary(DualLangAssistantHelpers.ModifyLibraryRegexForNoDuplicateParagraphOption);

				// Custom mode uses only the active user conditions. Any other type maps to one
				// library entry.
				if (options.Type == DualLangAssistantNoDuplicateParagraphType.Custom)
				{
					if (options.CustomConditions != null)
					{
						// Process and save custom conditions

						foreach (DualLangAssistantRegexCondition condition in options.CustomConditions)
						{
							if (condition.IsActive)
							{
								if (condition.IsLibraryRegex)
								{
									AddRegexConditionsForGuid(condition.RegexLibraryId, regexLibrary);
								}
								else if (!string.IsNullOrEmpty(condition.RegexPattern))
								{
									// Process custom regex condition
									_regexConditions.Add(GetCustomRegex(condition.RegexPattern, condition.IsCaseSensitive));
								}
							}
						}
					}
				}
				else
				{
					// Not custom so use process and save regular conditions
					string regexId = DualLangAssistantHelpers.GetRegexLibraryGuidForNoDuplicateParagraphType(options.Type);

					if (regexId != null)
						AddRegexConditionsForGuid(regexId, regexLibrary);
				}
			}

			/// <summary>
			/// Determine whether paragraph should be duplicated.
			/// </summary>
			/// <param name="paragraphText">The text of the paragraph to evaluate.</param>
			public bool ShouldDuplicate(string paragraphText)
			{
				// Empty or whitespace-only paragraphs are never duplicated.
				if (string.IsNullOrWhiteSpace(paragraphText))
					return false;

				foreach (var regexPattern in _regexConditions)
				{
					// Any single matching pattern is enough to skip the paragraph.
					if (regexPattern.IsMatch(paragraphText))
						return false;
				}

				return true;
			}

			private void AddRegexConditionsForGuid(string regexLibraryId, RegexLibrary regexLibrary)
			{
				if (regexLibrary == null)
					return;

				ILibraryRegex regex = regexLibrary.GetRegex(regexLibraryId);

				if (regex == null)
					return;

				LibraryRegexPattern patternRegex = regex as LibraryRegexPattern;

				if (patternRegex != null)
				{
					_regexConditions.Add(patternRegex);
					return;
				}

				LibraryRegexGroup groupRegex = regex as LibraryRegexGroup;

				if (groupRegex != null)
				{
					// A group adds each of its member patterns. Members that are not plain
					// patterns are skipped.
					foreach (string groupRegexId in groupRegex.RegexIds)
					{
						LibraryRegexPattern innerPatternRegex = regexLibrary.GetRegex(groupRegexId) as LibraryRegexPattern;

						if (innerPatternRegex != null)
							_regexConditions.Add(innerPatternRegex);
					}
				}
			}

			private LibraryRegexPattern GetCustomRegex(string pattern, bool isCaseSensitive)
			{
				return new LibraryRegexPattern(null, null, isCaseSensitive, pattern);
			}
		}
		#endregion
	}
}
