/*
 * Holds a snapshot of a Word selection: a duplicate of its Range plus its type, story information,
 * whether it has shapes and, for row or column selections, the table cell bounds it covers.
 * InitializeFromSelection fills this state, first releasing any range held from an earlier call,
 * and ProcessRowColumnSelection adds the table bounds and marks the selection as complex. The
 * query methods read that state to decide whether another range lies inside, partly inside or
 * outside the stored selection. ProtectSelectionFromChanges widens the stored range by a number of
 * characters and records how far it actually moved, so that UnprotectSelection can shrink it back
 * by the same amounts. The held Range COM object is released by Dispose or by the finalizer.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using System.Windows.Forms;

namespace JaldeNia.Office.Word
{
    using Math = System.Math;
    class WordDocumentSelection : IDisposable
    {
        #region Constructors and dispose
        /// <summary>
        /// Runs only when Dispose was never called, so the stored Range COM object is still
        /// released.
        /// </summary>
        ~WordDocumentSelection()
        {
            Dispose(false);
        }

        //// Implement IDisposable.
        //// Do not make this method virtual.
        //// A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (_disposed)
                return;

            // The stored range is the only resource held, so the disposing and finalizer paths
            // release it the same way.
            ReleaseSelectedRange();

            // Note that this is not thread safe.
            // Another thread could start disposing the object
            // after the managed resources are disposed,
            // but before the disposed flag is set to true.
            // If thread safety is necessary, it must be
            // implemented by the client.
            _disposed = true;
        }

        /// <summary>
        /// Chained by both public constructors; field initializers alone set the starting state.
        /// </summary>
        private WordDocumentSelection()
        { }
        /// <summary>
        /// With a single argument, C# overload resolution picks this constructor over the next one
        /// because it needs no defaulted parameters, so the story index is not looked up.
        /// </summary>
        public WordDocumentSelection(Selection selection) :
            this()
        {
            InitializeFromSelection(selection);
        }
        /// <summary>
        /// The story index is looked up only when storeStoryIndex is true and a document is passed;
        /// otherwise StoryIndex stays 0.
        /// </summary>
        public WordDocumentSelection(Selection selection, bool storeStoryIndex = false, Document document = null) :
            this()
        {
            InitializeFromSelection(selection, storeStoryIndex, document);
        }
        #endregion


        #region Properties
        public WdSelectionType Type
        { get { return this._type; } }
        /// <summary>
        /// Returns the held COM range itself, not a copy; it is null before a successful
        /// initialization and after Dispose.
        /// </summary>
        public Range Range
        { get { return this._range; } }
        public WdStoryType StoryType
        { get { return this._storyType; } }
        public int StoryIndex
        { get { return this._storyIndex; } }
        public WdStoryType ParentStoryType
        { get { return this._parentStoryType; } }
        public int ParentStoryIndex
        { get { return this._parentStoryIndex; } }
        public bool HasShapes
        { get { return this._hasShapes; } }
        /// <summary>
        /// True only for row or column selections whose Cells collection was non-null, which is
        /// when the column and row bounds hold real values.
        /// </summary>
        public bool IsTableSelection
        { get { return this._isComplex; } }
        #endregion


        #region Public methods
        /// <summary>
        /// Widens the stored range by up to startOffset characters before it and endOffset
        /// characters after it, for example so that edits at its edges do not shift its boundaries.
        /// </summary>
        public void ProtectSelectionFromChanges(int startOffset, int endOffset)
        {
            if (null == this._range)
                return;

            // Checks silently, allowing insertion-point selections but rejecting shape selections.
            if (!this.IsSupported(false, true, true))
                return;

            if (WdSelectionType.wdSelectionFrame == this._type)
                return;

            // The sign of each argument is normalized so the start only moves backwards and the
            // end only forwards: the arguments (5, -3) become (-5, 0), so the start moves back up
            // to 5 characters and the end stays put.
            if (startOffset > 0) startOffset = -startOffset;
            if (endOffset < 0) endOffset = 0;

            // A second protection before UnprotectSelection would overwrite the recorded counts,
            // and the range could then not be restored.
            if (0 != this._protectionStartOffset || 0 != this._protectionEndOffset)
                throw new InvalidOperationException("Selected range may be protected only once.");

            if (startOffset < 0)
            {
                // MoveStart returns the number of characters actually moved, which is negative
                // here and can be smaller than requested near the start of the story. For a range
                // starting at character 2 with offset -5, it moves 2 and 2 is stored.
                this._protectionStartOffset = Math.Abs(this._range.MoveStart(WdUnits.wdCharacter, startOffset));
            }
            if (endOffset > 0)
            {
                // Stores the count MoveEnd actually moved, which can be less than endOffset at the
                // end of the story.
                this._protectionEndOffset = this._range.MoveEnd(WdUnits.wdCharacter, endOffset);
            }
        }
        /// <summary>
        /// Reverses ProtectSelectionFromChanges by moving each edge back by the recorded count. It
        /// applies the same guards, so the counts stay recorded when a guard returns early.
        /// </summary>
        public void UnprotectSelection()
        {
            if (0 == this._protectionStartOffset && 0 == this._protectionEndOffset)
                return;

            if (null == this._range)
                return;

            if (!this.IsSupported(false, true, true))
                return;

            if (WdSelectionType.wdSelectionFrame == this._type)
                return;

            if (this._protectionStartOffset > 0)
            {
                // Clearing each count after use lets the range be protected again later.
                this._range.MoveStart(WdUnits.wdCharacter, this._protectionStartOffset);
                this._protectionStartOffset = 0;
            }
            if (this._protectionEndOffset > 0)
            {
                this._range.MoveEnd(WdUnits.wdCharacter, -this._protectionEndOffset);
                this._protectionEndOffset = 0;
            }
        }
        /// <summary>
        /// Tells whether the stored selection can be processed and, unless silent is true, shows a
        /// warning box explaining why it cannot.
        /// </summary>
        public bool IsSupported(bool shapesSupported, bool emptySelectionSupported = false, bool silent = false)
        {
            if (this._isSupported)
            {
                // Shape selections are rejected unless the caller supports shapes.
                if (!shapesSupported && WdSelectionType.wdSelectionShape == this._type)
                {
                    if (!silent)
                        MessageBox.Show(global::MinoVel.Properties.Resources.Warning_ShapeSelectionNotSupported, global::MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                if (!emptySelectionSupported)
                {
                    // should previously check the result of the IsSupported (if it is supported even empty selection)
                    if (WdSelectionType.wdSelectionIP == this._type || (!shapesSupported && WdSelectionType.wdSelectionInlineShape == this._type))
                    {
                        if (!silent)
                            MessageBox.Show(global::MinoVel.Properties.Resources.Warning_EmptyTextSelection, global::MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                }

                return true;
            }
            else
            {
                // Reached for no-selection and block selections, the two types
                // InitializeFromSelection marks unsupported; block selections get their own
                // message.
                if (!silent)
                {
                    if (WdSelectionType.wdSelectionBlock == this._type)
                    {
                        MessageBox.Show(global::MinoVel.Properties.Resources.Warning_BlockSelectionNotSupported, global::MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(global::MinoVel.Properties.Resources.Warning_EmptyTextSelection_NotSupported, global::MinoVel.Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }

                return false;
            }
        }
        /// <summary>
        /// Classifies the given range against the stored selection as Full, Partial or None.
        /// </summary>
        public WordDocumentSelectionOverlapType GetOverlapWithSelection(Range range, out bool canContinue)
        {
            if (null == range)
                throw new ArgumentNullException("range");
            if (null == this._range)
                throw new InvalidOperationException("The stored selection range is invalid.");

            // canContinue becomes true only when the range lies within the stored range as a
            // whole.
            canContinue = false;
            if (!this._isSupported)
                return WordDocumentSelectionOverlapType.None;

            if (this._isComplex)
            {
                // For table selections the range must first lie within the whole stored range.
                // Then the cell at the range's end is tested against the column and row bounds:
                // with columns 2–3 and rows 1–4, a range ending in column 1, row 2 gives Partial.
                if (range.InRange(this._range))
                {
                    int colIndex = (int)range.get_Information(WdInformation.wdEndOfRangeColumnNumber);
                    int rowIndex = (int)range.get_Information(WdInformation.wdEndOfRangeRowNumber);
                    canContinue = true;
                    if (colIndex >= this._colStart && colIndex <= this._colEnd && rowIndex >= this._rowStart && rowIndex <= this._rowEnd)
                        return WordDocumentSelectionOverlapType.Full;
                    else
                        return WordDocumentSelectionOverlapType.Partial;
                }
                else
                    return WordDocumentSelectionOverlapType.None;
            }
            else
            {
                if (range.InRange(this._range))
                {
                    canContinue = true;
                    return WordDocumentSelectionOverlapType.Full;
                }
                else if (range.Start < this._range.End && range.End > this._range.Start)
                {
                    return WordDocumentSelectionOverlapType.Partial;
                }
                else
                    return WordDocumentSelectionOverlapType.None;
            }
        }
        /// <summary>
        /// For table selections only containment in the whole stored range counts; the cell bounds
        /// are not checked here.
        /// </summary>
        public bool OverlapsSelection(Range range)
        {
            if (null == range)
                throw new ArgumentNullException("range");
            if (null == this._range)
                throw new InvalidOperationException("The stored selection range is invalid.");

            if (!this._isSupported)
                return false;

            if (this._isComplex)
            {
                return range.InRange(this._range);
            }
            else
            {
                return range.Start < this._range.End && range.End > this._range.Start;
            }
        }
        /// <summary>
        /// Same tests as GetOverlapWithSelection, but partial overlap of a plain range returns
        /// false.
        /// </summary>
        public bool InSelection(Range range, out bool canContinue)
        {
            if (null == range)
                throw new ArgumentNullException("range");
            if (null == this._range)
                throw new InvalidOperationException("The stored selection range is invalid.");

            canContinue = false;
            if (!this._isSupported)
                return false;

            if (this._isComplex)
            {
                if (range.InRange(this._range))
                {
                    int colIndex = (int)range.get_Information(WdInformation.wdEndOfRangeColumnNumber);
                    int rowIndex = (int)range.get_Information(WdInformation.wdEndOfRangeRowNumber);
                    canContinue = true;
                    return (colIndex >= this._colStart && colIndex <= this._colEnd && rowIndex >= this._rowStart && rowIndex <= this._rowEnd);
                }
                else
                    return false;
            }
            else
            {
                if (range.InRange(this._range))
                {
                    canContinue = true;
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Like InSelection, except that a plain range which partly overlaps the stored range is
        /// clipped in place to it, changing the caller's Range object.
        /// </summary>
        public bool InSelectionShrinkable(Range range, out bool canContinue, out bool isShrunk)
        {
            if (null == range)
                throw new ArgumentNullException("range");
            if (null == this._range)
                throw new InvalidOperationException("The stored selection range is invalid.");

            canContinue = false;
            isShrunk = false;
            if (!this._isSupported)
                return false;

            if (this._isComplex)
            {
                if (range.InRange(this._range))
                {
                    int colIndex = (int)range.get_Information(WdInformation.wdEndOfRangeColumnNumber);
                    int rowIndex = (int)range.get_Information(WdInformation.wdEndOfRangeRowNumber);
                    canContinue = true;
                    return (colIndex >= this._colStart && colIndex <= this._colEnd && rowIndex >= this._rowStart && rowIndex <= this._rowEnd);
                }
                else
                    return false;
            }
            else
            {
                if (range.InRange(this._range))
                {
                    canContinue = true;
                    return true;
                }
                else if (range.Start < this._range.End && range.End > this._range.Start)
                {
                    // True when the stored range continues past the end of the given range.
                    canContinue = this._range.End > range.End;

                    if (range.Start < this._range.Start)
                    {
                        range.Start = this._range.Start;
                        isShrunk = true;
                    }
                    if (range.End > this._range.End)
                    {
                        range.End = this._range.End;
                        isShrunk = true;
                    }

                    // With a stored range of 10–20 and a range of 5–15, the range becomes 10–15,
                    // isShrunk is true, canContinue is true and the method returns true.
                    return range.End > range.Start;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Replaces all stored state with a snapshot of the selection; optionally it also records
        /// the story index within the document.
        /// </summary>
        public void InitializeFromSelection(Selection selection, bool storeStoryIndex = false, Document document = null)
        {
            if (null == selection)
                throw new ArgumentNullException("selection");

            // Releases the previously held range before a new one is stored.
            this.ResetSelectionVariables();

            Range selectedRange = null;
            try
            {
                selectedRange = selection.Range;
                if (null == selectedRange)
                    return;

                // Duplicate gives a separate Range object, so later changes to the selection do
                // not move the stored range; the Range obtained from the selection is released
                // right after.
                this._range = selectedRange.Duplicate;
                this._storyType = this._range.StoryType;
                if (storeStoryIndex)
                {
                    if (null != document)
                    {
                        GetStoryIndex(document);
                    }
                }

                JaldeNia.Office.OfficeHelpers.ReleaseComObject(selectedRange);
                selectedRange = null;

                this._type = selection.Type;
                this._hasShapes = false;
                ShapeRange shapeRange = null;
                try
                {
                    // Reading ShapeRange can throw a COMException, which is treated as the
                    // selection having no shapes.
                    shapeRange = selection.ShapeRange;
                    this._hasShapes = (null != shapeRange && shapeRange.Count > 0);
                }
                catch (COMException) { }
                finally
                {
                    if (null != shapeRange) JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapeRange);
                }

                this._isComplex = false;
                this._isSupported = true;
                this._colStart = this._colEnd = this._rowStart = this._rowEnd = 0;
                this._protectionStartOffset = 0;
                this._protectionEndOffset = 0;

                // No-selection and block selections are unsupported, and row and column selections
                // get table bounds; every other type stays supported and is handled as a plain
                // range.
                switch (this._type)
                {
                    case WdSelectionType.wdNoSelection:
                    case WdSelectionType.wdSelectionBlock:
                        {
                            this._isSupported = false;
                        } break;
                    case WdSelectionType.wdSelectionRow:
                    case WdSelectionType.wdSelectionColumn:
                        {
                            this.ProcessRowColumnSelection(this._range, selection);
                        } break;
                }
            }
            finally
            {
                // selectedRange is non-null here only if an exception occurred before it was
                // released in the try block.
                if (null != selectedRange) JaldeNia.Office.OfficeHelpers.ReleaseComObject(selectedRange);
            }
        }
        public void RestoreTextSelection(Microsoft.Office.Interop.Word.Application app)
        {
            if (null != this._range)
            {
                WordHelpers.ScrollToRangeAndSelect(app, this._range);
            }
        }
        #endregion


        #region Private methods
        /// <summary>
        /// Scans every cell of the selection for the smallest and largest column and row index. A
        /// minimum of 0 means no cell has been seen yet, because Word's indexes start at 1. For
        /// cells at row 2, column 3 and row 4, column 1, the result is columns 1–3 and rows 2–4.
        /// </summary>
        private void ProcessRowColumnSelection(Range range, Selection selection)
        {
            if (null == range)
                throw new ArgumentNullException("range");
            if (null == selection)
                throw new ArgumentNullException("selection");

            Range startRange = null;
            Range endRange = null;
            Cell cell = null;
            Cells cells = null;
            try
            {
                startRange = range.Duplicate;
                endRange = range.Duplicate;
                startRange.Collapse(WdCollapseDirection.wdCollapseStart);
                endRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                endRange.Start -= 1;
                int i, j, maxRow = 0, minRow = 0, maxCol = 0, minCol = 0;
                cells = selection.Cells;
                // When Cells is null, _isComplex stays false and the selection is handled as a
                // plain range.
                if (null != cells)
                {
                    int count = cells.Count;
                    for (i = 1; i <= count; i++)
                    {
                        cell = cells[i];
                        if (null != cell)
                        {
                            j = cell.ColumnIndex;
                            if (maxCol < j)
                                maxCol = j;
                            if (minCol == 0 || minCol > j)
                                minCol = j;
                            j = cell.RowIndex;
                            if (maxRow < j)
                                maxRow = j;
                            if (minRow == 0 || minRow > j)
                                minRow = j;
                            // Each cell is released inside the loop; the finally block releases a
                            // cell only if an exception interrupts an iteration.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
                            cell = null;
                        }
                    }
                    _colStart = minCol;
                    _rowStart = minRow;
                    _colEnd = maxCol;
                    _rowEnd = maxRow;
                    _isComplex = true;
                }
            }
            finally
            {
                if (null != cell)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cell);
                if (null != cells)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cells);
                if (null != startRange)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(startRange);
                if (null != endRange)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endRange);
            }
        }
        /// <summary>
        /// Stores the story and parent story data only when FindStoryIndex returns a positive
        /// index; otherwise those fields keep their reset values.
        /// </summary>
        private void GetStoryIndex(Document document)
        {
            if (null == _range)
                return;

            WdStoryType parentStoryType;
            int parentStoryIndex;
            int storyIndex = WordStoryIndexFinder.FindStoryIndex(this._range, document, out parentStoryType, out parentStoryIndex);
            if (storyIndex > 0)
            {
                this._storyIndex = storyIndex;
                this._parentStoryIndex = parentStoryIndex;
                this._parentStoryType = parentStoryType;
            }
        }

        // This will really release range
        private void ReleaseSelectedRange()
        {
            // This will really release range
            if (null != this._range)
            {
                // Setting the field to null after release prevents a second release when Dispose
                // and a later reset or the finalizer both run.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(this._range);
                this._range = null;
            }
        }
        /// <summary>
        /// Releases the stored range and clears all derived fields, but only when a range is held.
        /// </summary>
        private void ResetSelectionVariables()
        {
            if (null != this._range)
            {
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(this._range);
                this._range = null;

                this._type = WdSelectionType.wdNoSelection;
                this._protectionStartOffset = 0;
                this._protectionEndOffset = 0;
                this._colStart = 0;
                this._colEnd = 0;
                this._rowStart = 0;
                this._rowEnd = 0;
                this._isComplex = false;
                this._isSupported = false;
                this._hasShapes = false;
                this._storyType = default(WdStoryType);
                this._storyIndex = 0;
                this._parentStoryIndex = 0;
                this._parentStoryType = default(WdStoryType);
            }
        }
        #endregion


        #region Private variables
        /// <summary>
        /// Table cell bounds with 1-based indexes; all 0 unless a row or column selection was
        /// processed.
        /// </summary>
        private int _colStart, _colEnd, _rowStart, _rowEnd;
        private WdSelectionType _type;
        private Range _range;
        private bool _isComplex;
        private bool _isSupported;
        private bool _hasShapes;
        // These properties are about the _range, not about the selection
        private WdStoryType _storyType;
        private int _storyIndex;
        private int _parentStoryIndex;
        private WdStoryType _parentStoryType;
        /// <summary>
        /// Number of characters the start was moved back and the end moved forward; both 0 means no
        /// protection is applied.
        /// </summary>
        private int _protectionStartOffset;
        private int _protectionEndOffset;

        /// <summary>
        /// Prevents a second release when Dispose is called more than once or runs before the
        /// finalizer.
        /// </summary>
        private bool _disposed = false;
        #endregion
    }
}
