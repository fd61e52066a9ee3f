/*
 * Scans the tables of a Word story range, nested tables included, and collects a PfcMatchTableRow
 * for each row whose height rule is exact, or at least when the profile's scope asks for it; in
 * the other mode it collects exact-height rows in which a cell's last line of text does not fit.
 * Search drives SearchForRows, which prefilters each top-level table by its common row height rule
 * and by the selection, then hands it to one of two row walkers. Each walker enumerates the Word
 * cells in order and recurses into nested tables. For tables that are not uniform and whose first
 * row cannot be fetched through COM, the table's WordprocessingML is parsed into a cell grid to
 * learn which vertically merged cells span specified-height rows and how tall they are. A private
 * MultiStepProgress with one step per table feeds the caller's progress object, and
 * ConfigureFromProfile must run first because it sets the activation flag and the min-height
 * switch that the walkers read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

namespace MinoVel
{
    /// <summary>
    /// Finds table rows with fixed or minimum height in document story ranges, optionally
    /// only fixed-height rows whose cell text does not fit into the row height.
    /// </summary>
    sealed class PfcTableRowFinder : PfcStoryRangeAnalyzerBase
    {
        private const int wdCharacterFormatting = 13;

        /// <summary>
        /// Height of one row as read from the table XML. HeightTwips is the raw twips value and
        /// Rule is the Word rule derived from it; a default instance has zero twips, which the
        /// merge-height pass treats as a row with no specified height.
        /// </summary>
        private struct RowHeight
        {
            public RowHeight(int heightTwips, WdRowHeightRule rule)
            {
                Rule = rule;
                HeightTwips = heightTwips;
            }

            public WdRowHeightRule Rule { get; }
            public int HeightTwips { get; }
        }

        /// <summary>
        /// Describes one row that a vertically merged cell spans and whose height is specified.
        /// CellIndex is the 1-based COM index of that row's first originating cell, RowIndex is the
        /// 1-based row number, and HeightRule is the row's rule.
        /// </summary>
        private struct CellIndexAndHeight
        {
            public CellIndexAndHeight(
                int cellCellIndex, int rowIndex, WdRowHeightRule heightRule) {
                HeightRule = heightRule;
                CellIndex = cellCellIndex;
                RowIndex = rowIndex;
            }

            public WdRowHeightRule HeightRule { get; }
            public int CellIndex { get; }
            public int RowIndex { get; }
        }


        /// <summary>
        /// Index of the vertically merged cells of one table, keyed by the COM index of each
        /// merge's origin cell. GetVerticallyMergedCellInfoFromXml builds it and the row walkers
        /// query it; the dictionary is created lazily, so every query treats a null dictionary as
        /// empty.
        /// </summary>
        private sealed class TableVmergeInfo
        {
            private Dictionary<int, VmergedCellInfo> _vmergeCells;

            /// <summary>
            /// A second cell with an already stored COM index is ignored, so the first entry added
            /// for an index wins; a null argument throws instead.
            /// </summary>
            public void AddCell(VmergedCellInfo cellInfo)
            {
                if (cellInfo == null) {
                    throw new ArgumentNullException("cellInfo");
                }
                if (_vmergeCells == null) {
                    _vmergeCells = new Dictionary<int, VmergedCellInfo>();
                } else if (_vmergeCells.ContainsKey(cellInfo.ComIndex)) {
                    return;
                }
                _vmergeCells.Add(cellInfo.ComIndex, cellInfo);
            }

            /// <summary>
            /// Row numbers here are 1-based, matching FirstRowIndex and Word's Cell.RowIndex.
            /// Returns true if any merge starting in the row spans at least one exact-height row,
            /// which lets a row whose own rule is not exact still be reported.
            /// </summary>
            public bool HasFixedHeightRowMergesBeginningInRow(int rowIndex)
            {
                if (_vmergeCells == null) {
                    return false;
                }
                foreach (KeyValuePair<int, VmergedCellInfo> vmergeCell in _vmergeCells) {
                    var vmergeCellInfo = vmergeCell.Value;
                    if (vmergeCellInfo.FirstRowIndex == rowIndex &&
                        vmergeCellInfo.SpansFixedHeightRows()) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Same test as above, but any spanned row with a stored height counts. Rows enter that
            /// list only when their rule is exact, or when it is at least and min-height rows were
            /// included while parsing.
            /// </summary>
            public bool HasFixedOrMinimumHeightRowMergesBeginningInRow(int rowIndex) {
                if (_vmergeCells == null) {
                    return false;
                }
                foreach (KeyValuePair<int, VmergedCellInfo> vmergeCell in _vmergeCells) {
                    var vmergeCellInfo = vmergeCell.Value;
                    if (vmergeCellInfo.FirstRowIndex == rowIndex &&
                        vmergeCellInfo.SpansFixedHeightOrMinimumHeightRows()) {
                        return true;
                    }
                }
                return false;
            }

            public bool HasVmergeCellInFixedHeightRowByIndex(int rowIndex)
            {
                if (_vmergeCells == null) {
                    return false;
                }
                foreach (KeyValuePair<int, VmergedCellInfo> vmergeCell in _vmergeCells) {
                    if (vmergeCell.Value.SpansFixedHeightRowWithIndex(rowIndex)) {
                        return true;
                    }
                }
                return false;
            }

            public bool HasVmergeCellInFixedOrMinimumHeightRowByIndex(int rowIndex)
            {
                if (_vmergeCells == null) {
                    return false;
                }
                foreach (KeyValuePair<int, VmergedCellInfo> vmergeCell in _vmergeCells) {
                    if (vmergeCell.Value.SpansFixedOrMinimumHeightRowWithIndex(rowIndex)) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Returns null both when no merges were recorded and when the COM index is not a merge
            /// origin, so callers read a non-null result as proof that the cell starts a vertical
            /// merge over specified-height rows.
            /// </summary>
            public VmergedCellInfo GetCellInfo(int comIndex)
            {
                if (_vmergeCells == null) {
                    return null;
                }
                VmergedCellInfo result;
                if (_vmergeCells.TryGetValue(comIndex, out result)) {
                    return result;
                }
                return null;
            }

            [Conditional("DEBUG")]
            public void OutputDebugReport()
            {
                if (_vmergeCells == null) {
                    return;
                }
            }
        }


        /// <summary>
        /// Facts about one vertically merged cell: the COM index of its origin cell, the 1-based
        /// row it starts in, its Height in points summed over the spanned rows (0 when any spanned
        /// row has no specified height), UncertainHeight for that zero case, and whether the first
        /// cell of every specified-height row was located.
        /// </summary>
        private sealed class VmergedCellInfo
        {
            private List<CellIndexAndHeight> _fixedHeightRowFirstCellInfos;

            public int ComIndex { get; set; }
            public int FirstRowIndex { get; set; }
            public float Height { get; set; }
            public bool UncertainHeight { get; set; }
            public bool AllFixedHeightRowFirstCellsFound { get; set; }

            /// <summary>
            /// Returns a fresh empty list when nothing was added, so callers can read Count without
            /// a null check; items added to that returned empty list are not kept by this object.
            /// </summary>
            public List<CellIndexAndHeight> FixedHeightRowFirstCellInfos
            {
                get
                {
                    return _fixedHeightRowFirstCellInfos ??
                           new List<CellIndexAndHeight>();
                }
            }

            /// <summary>
            /// Appends to the stored list, creating it on first use; null input throws rather than
            /// counting as empty.
            /// </summary>
            public void AddFixedHeightRowCellComIndexes(
                IEnumerable<CellIndexAndHeight> cellInfos) {
                if (cellInfos == null) {
                    throw new ArgumentNullException("cellInfos");
                }
                if (_fixedHeightRowFirstCellInfos == null) {
                    _fixedHeightRowFirstCellInfos = new List<CellIndexAndHeight>();
                }
                _fixedHeightRowFirstCellInfos.AddRange(cellInfos);
            }

            public bool SpansFixedHeightRowWithIndex(int rowIndex) {
                if (_fixedHeightRowFirstCellInfos == null ||
                    _fixedHeightRowFirstCellInfos.Count == 0) {
                    return false;
                }
                foreach (CellIndexAndHeight cellInfo in _fixedHeightRowFirstCellInfos) {
                    if (cellInfo.HeightRule == WdRowHeightRule.wdRowHeightExactly &&
                        cellInfo.RowIndex == rowIndex) {
                        return true;
                    }
                }
                return false;
            }

            public bool SpansFixedOrMinimumHeightRowWithIndex(int rowIndex) {
                if (_fixedHeightRowFirstCellInfos == null ||
                    _fixedHeightRowFirstCellInfos.Count == 0) {
                    return false;
                }
                foreach (CellIndexAndHeight cellInfo in _fixedHeightRowFirstCellInfos) {
                    if (cellInfo.RowIndex == rowIndex) {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// True when at least one stored spanned row has the exact rule; the scan is done by
            /// SpansRowsOfHeightRule.
            /// </summary>
            public bool SpansFixedHeightRows() {
                return SpansRowsOfHeightRule(WdRowHeightRule.wdRowHeightExactly);
            }

            public bool SpansMinimumHeightRows() {
                return SpansRowsOfHeightRule(WdRowHeightRule.wdRowHeightAtLeast);
            }

            /// <summary>
            /// Any stored entry qualifies, because entries exist only for rows whose height was
            /// stored as exact or, when min-height rows were included, at least.
            /// </summary>
            public bool SpansFixedHeightOrMinimumHeightRows() {
                if (_fixedHeightRowFirstCellInfos != null &&
                    _fixedHeightRowFirstCellInfos.Count > 0) {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Linear scan of the stored rows for the given rule; a missing or empty list yields
            /// false.
            /// </summary>
            private bool SpansRowsOfHeightRule(WdRowHeightRule heightRule) {
                if (_fixedHeightRowFirstCellInfos == null ||
                    _fixedHeightRowFirstCellInfos.Count == 0) {
                    return false;
                }
                foreach (CellIndexAndHeight cellInfo in _fixedHeightRowFirstCellInfos) {
                    if (cellInfo.HeightRule == heightRule) {
                        return true;
                    }
                }
                return false;
            }
        }


        /// <summary>
        /// One slot of the grid built from table XML. A slot that starts a Word cell has
        /// ParentCellIndex -1 and that cell's COM index; slots covered by a horizontal span or a
        /// vertical merge carry ComIndex 0 and the grid index of the slot they belong to.
        /// </summary>
        private class CellInfo
        {
            public CellInfo(int comIndex, int parentCellIndex) {
                ComIndex = comIndex;
                ParentCellIndex = parentCellIndex;
            }

            public int ComIndex { get; }
            public int ParentCellIndex { get; }
        }


        /// <summary>
        /// Result of the visibility test for one cell, carrying the cell's merge info when it is a
        /// vertical merge origin, so the caller can attach the rows that merge spans to the match.
        /// </summary>
        private class CellVisibilityInfo
        {
            public CellVisibilityInfo(CellVisibility visibility, VmergedCellInfo vmergedCell) {
                Visibility = visibility;
                VmergedCell = vmergedCell;
            }

            public CellVisibility Visibility { get; }
            public VmergedCellInfo VmergedCell { get; }
        }


        /// <summary>
        /// FullyVisible means the last line fits or overruns by no more than the tolerance;
        /// Uncertain is returned for merged cells whose height could not be summed; Uncheckable for
        /// cells whose text is not horizontal; PartlyInvisible for a measured overrun.
        /// </summary>
        private enum CellVisibility
        {
            FullyVisible = 1,
            PartlyInvisible = 2,
            Uncertain = 3,
            Uncheckable = 4
        }


        /// <summary>
        /// Tolerance in points: a last line that overruns the usable cell height by at most this
        /// much still counts as visible.
        /// </summary>
        private const float VisibilityCalculationMargin = 1.5f;
        /// <summary>
        /// Vertical-merge status of a cell while parsing XML: not merged, origin of a merge (vmerge
        /// with val "restart"), or continuing the merge from the row above (vmerge with any other
        /// or no val).
        /// </summary>
        private const int CellStatusNotVerticallyMerged = 1;
        private const int CellStatusVMergeParent = 2;
        private const int CellStatusMergedWithUpper = 3;

        /// <summary>
        /// Set from the profile's IsActive flag; IsActivated and Validate both return it.
        /// </summary>
        private bool _checkTableRows;
        /// <summary>
        /// Action handed to each PfcMatchTableRow created; starts from the helper default and is
        /// replaced from the profile's parameters.
        /// </summary>
        private PfcDefaultRowHeightAction _defaultRowHeightAction;
        private PfcDefaultRowHeightScope _rowScope;
        /// <summary>
        /// Derived only in ConfigureFromProfile, so it stays false until a profile is applied;
        /// IsCellRowScopeValid reads it to let at-least rows in.
        /// </summary>
        private bool _findMinHeightRows;
        /// <summary>
        /// Chooses which walker runs; recomputed from _rowScope at the start of every
        /// SearchForRows.
        /// </summary>
        private bool _findFixedHeightWithPartlyInvisibleText;
        /// <summary>
        /// Inner progress with one step per table; its changes reach _progressObject through
        /// TableProcessingProgressOnProgressChanged.
        /// </summary>
        private MultiStepProgress _tableProcessingProgress;
        /// <summary>
        /// Highest whole percent already forwarded to the outer progress, so that progress only
        /// moves forward.
        /// </summary>
        private int _lastTableProcessingProgressValue;
        /// <summary>
        /// Text of the last line, set by GetRangeFullVisibilityInfo when it returns PartlyInvisible
        /// and read right after by the partly-invisible walker to attach to the match.
        /// </summary>
        private string _partlyInvisibleLineText;
        /// <summary>
        /// Namespace for element and attribute lookups in the table XML; it is the same URI
        /// registered under the "w" prefix for the XPath row query.
        /// </summary>
        private XNamespace _wordNamespace =
            "http://schemas.microsoft.com/office/word/2003/wordml";

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="PfcTableRowFinder" /> class.
        /// </summary>
        /// <param name="appObject">Microsoft Word application object.</param>
        /// <param name="appVersion">Microsoft Word application version.</param>
        public PfcTableRowFinder(Application appObject, int appVersion)
            : base(appObject, appVersion)
        {
            // These defaults apply until ConfigureFromProfile replaces them.
            _defaultRowHeightAction = PfcHelpers.GetRowHeightsCheckDefaultAction();
            _rowScope = PfcHelpers.GetRowHeightsCheckDefaultRowScope();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is activated.
        /// </summary>
        public bool IsActivated
        {
            get { return _checkTableRows; }
        }

        /// <summary>
        /// Gets the row scope of this row finder.
        /// </summary>
        public PfcDefaultRowHeightScope RowScope
        {
            get { return _rowScope; }
        }

        /// <summary>
        /// Validates this instance of <see cref="PfcTableRowFinder"/>.
        /// </summary>
        /// <returns><b>true</b> if this instance is valid, otherwise <b>false</b>.</returns>
        public override bool Validate()
        {
            return IsActivated;
        }

        /// <summary>
        /// Gets or sets a progress object where progress information is reported.
        /// </summary>
        public override MultiStepProgress ProgressObject
        {
            get { return _progressObject; }
            set {
                // Clearing the outer progress also unhooks and drops the inner table progress, so
                // its handler no longer forwards into a null object.
                _progressObject = value;
                if (value == null && _tableProcessingProgress != null) {
                    _tableProcessingProgress.ProgressChanged -=
                        TableProcessingProgressOnProgressChanged;
                    _tableProcessingProgress = null;
                }
            }
        }

        /// <summary>
        /// Configures the row height check from a provided profile.
        /// </summary>
        /// <param name="profile">The pre-instatiated and configured profile object.
        /// </param>
        public override void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null) {
                throw new ArgumentNullException("profile");
            }
            PfcCheckSettings rowHeightsCheckSettings =
                profile.GetCheckSettings(PfcCheckType.RowHeights);
            _checkTableRows = rowHeightsCheckSettings.IsActive;
            var sentenceCheckParams =
                rowHeightsCheckSettings.Parameters as PfcCheckParamsRowHeights;
            // When the row-height parameters are missing or of another type, both action and scope
            // fall back to the helper defaults rather than keeping earlier values.
            if (sentenceCheckParams != null) {
                _defaultRowHeightAction = sentenceCheckParams.DefaultAction;
                _rowScope = sentenceCheckParams.RowScope;
            }
            else {
                _defaultRowHeightAction =
                    PfcHelpers.GetRowHeightsCheckDefaultAction();
                _rowScope = PfcHelpers.GetRowHeightsCheckDefaultRowScope();
            }
            // Only the FixedAndMinHeight scope makes at-least rows reportable; every other scope
            // leaves them out.
            _findMinHeightRows = _rowScope == PfcDefaultRowHeightScope.FixedAndMinHeight;
        }

        /// <summary>
        /// Not supported by this finder; use the Search method instead.
        /// </summary>
        /// <param name="range">Word range.</param>
        /// <param name="selection">Word Document selection (can be null).</param>
        /// <returns>Never returns.</returns>
        /// <exception cref="InvalidOperationException">Always thrown.</exception>
        public override bool Process(
            Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
        {
            throw new InvalidOperationException(
                "PfcTableRowFinder should be used by calling Search method.");
        }

        /// <summary>
        /// Searches the specified story range for table rows of specified height rule, with
        /// possible additional specifications.
        /// </summary>
        /// <param name="storyRange">Story range object.</param>
        /// <param name="selection">Word Document selection (can be null) that manages
        /// selected range positions.</param>
        /// <param name="storyIndex">Story index in main document by story types
        /// sequence.</param>
        /// <returns>List with table row IPfcMatch instances if any are found.</returns>
        /// <exception cref="ArgumentNullException">
        /// Story range cannot be null.
        /// </exception>
        public List<IPfcMatch> Search(
                Microsoft.Office.Interop.Word.Range storyRange,
                WordDocumentSelection selection,
                int storyIndex)
        {
            if (storyRange == null) {
                throw new ArgumentNullException("storyRange");
            }
            var foundRows = new List<IPfcMatch>();
            // The outer progress's current step is scaled to 100 so the inner table progress,
            // which spreads 100 percent across tables, can push whole percents into it with
            // IncrementUpTo; afterwards the step is filled and advanced even when no table was
            // found.
            if (IsProgressObjectEnabled()) {
                _progressObject.SetCurrentStepTotal(100);
                _progressObject.SetOptimumStepNotificationSize();
            }
            SearchForRows(storyRange, selection, foundRows, storyIndex);
            if (IsProgressObjectEnabled()) {
                _progressObject.IncrementToEnd();
                _progressObject.NextStep();
            }
            return foundRows;
        }

        private void SearchForRows(
            Microsoft.Office.Interop.Word.Range storyRange, WordDocumentSelection selection,
            List<IPfcMatch> foundRows, int storyIndex)
        {
            bool hasSelection = selection != null;
            bool canContinueLocal = true;
            // The mode is fixed once per search, so both walkers and their recursion see the same
            // scope.
            _findFixedHeightWithPartlyInvisibleText =
                _rowScope == PfcDefaultRowHeightScope.FixedHeightWithInvisibleText;
            Tables tables = null;
            Table nativeTable = null;
            try {
                tables = storyRange.Tables;
                if (tables == null) {
                    return;
                }
                int tableCount = tables.Count;
                if (tableCount == 0) {
                    return;
                }
                // Progress steps are made for all tables including nested ones, because each
                // walker call, nested or not, advances the inner progress by one step when it
                // finishes.
                int totalTableCount = CountTables(tables);
                bool tableProcessingProgressActive =
                    ConfigureTableProcessingProgress(totalTableCount);
                for (int i = 1; i <= tableCount; i++) {
                    nativeTable = tables[i];
                    if (nativeTable == null) {
                        continue;
                    }
                    bool canContinue = true;
                    var inSelectionResult = false;
                    // overlapsSelection starts true so that without a selection every table is
                    // processed; inSelectionResult true means the whole table is selected and the
                    // walkers skip per-cell selection checks.
                    bool overlapsSelection = true;
                    // If there is a selection, check if it overlaps with table range.
                    if (hasSelection) {
                        Microsoft.Office.Interop.Word.Range nativeTableRange = null;
                        try {
                            nativeTableRange = nativeTable.Range;
                            // When the table lies wholly inside the selection the overlap test is
                            // skipped; InSelection's out flag can ask to stop, which ends the
                            // table loop after this table is handled.
                            inSelectionResult = selection.InSelection(nativeTableRange,
                                out canContinue);
                            if (!inSelectionResult) {
                                overlapsSelection = selection.OverlapsSelection(
                                    nativeTableRange);
                            }
                        }
                        finally {
                            if (nativeTableRange != null) {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeTableRange);
                            }
                        }
                    }
                    if (overlapsSelection) {
                        // Word reports an undefined rule when the table's rows differ, so such
                        // tables always go to a walker for per-row checks; tables with nested
                        // tables also go, since a nested table may hold qualifying rows when the
                        // outer rows do not.
                        WdRowHeightRule tableRowHeight =
                            GetTableRowHeightRule(nativeTable);
                        // In the partly-invisible mode only exact-height rows matter, so at-least
                        // and auto tables without nested tables are skipped.
                        if (_findFixedHeightWithPartlyInvisibleText) {
                            if (tableRowHeight == WdRowHeightRule.wdRowHeightExactly ||
                                (int) tableRowHeight == WordConstants.WdUndefined ||
                                CountNestedTables(nativeTable) > 0) {
                                FindRowsInTable_FixedHeightPartlyInvisible(
                                    nativeTable, i.ToString(), storyIndex, foundRows, selection,
                                    ref canContinueLocal, inSelectionResult);
                            }
                        }
                        else {
                            // In the other mode a table passes when its common rule is in scope
                            // per IsCellRowScopeValid, e.g. an at-least table only with the
                            // FixedAndMinHeight scope.
                            if ((int) tableRowHeight == WordConstants.WdUndefined ||
                                IsCellRowScopeValid(tableRowHeight) ||
                                CountNestedTables(nativeTable) > 0) {
                                FindRowsInTable_FixedOrMinHeight(
                                    nativeTable, i.ToString(), storyIndex, foundRows, selection,
                                    ref canContinueLocal, inSelectionResult, tableRowHeight);
                            }
                        }
                    }
                    else if (tableProcessingProgressActive) {
                        // A table outside the selection still consumes its progress step, so the
                        // per-table percentages add up to the whole.
                        _tableProcessingProgress.NextStep();
                    }
                    // The table is released and nulled at once so the finally block cannot release
                    // it a second time.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeTable);
                    nativeTable = null;
                    if (!canContinue) {
                        break;
                    }
                }
            }
            finally {
                if (nativeTable != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeTable);
                }
                if (tables != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
                }
            }
        }

        /// <summary>
        /// Walks one table's cells in Word's order, opening a match for a row when its first
        /// selected cell has an in-scope rule or begins a merge over such rows, and appending later
        /// selected cells of that row. Cells handed to a match are owned by it and not released
        /// here. Afterwards nested tables are searched recursively with index strings such as
        /// "3-1".
        /// </summary>
        private void FindRowsInTable_FixedOrMinHeight(
            Microsoft.Office.Interop.Word.Table table, string tableIndex, int storyIndex,
            List<IPfcMatch> foundRows, WordDocumentSelection selection,
            ref bool canContinue, bool tableRangeInSelection, WdRowHeightRule tableRowHeight) {
            if (table == null) {
                throw new ArgumentNullException("table");
            }
            bool hasSelection = selection != null;
            int comCellCount = 0;
            TableVmergeInfo vMergeCellHeights = null;
            // A table whose common rule is auto has no specified-height rows for merges to span,
            // so the XML parse is skipped for it.
            if (tableRowHeight != WdRowHeightRule.wdRowHeightAuto) {
                vMergeCellHeights = GetVerticallyMergedCellInfo(
                    table, out comCellCount,
                    _rowScope == PfcDefaultRowHeightScope.FixedAndMinHeight);
            }
            Microsoft.Office.Interop.Word.Cell nativeCellCurrent = null;
            Cells comCells = null;
            Microsoft.Office.Interop.Word.Range nativeRange = null;
            bool wasProcessed = true;
            try {
                int currRowIndex = 0;
                PfcMatchTableRow currMatchTableRow = null;
                HashSet<int> tableFixedHeightRowCellCellIndexes = null;
                nativeRange = table.Range;
                comCells = nativeRange.Cells;
                int cellCount = comCells.Count;
                // Grid-derived COM indexes are valid only if the parsed cell count equals Word's
                // cell count; on a mismatch the merge info is dropped and rows are judged by their
                // own rule alone.
                if (vMergeCellHeights != null && comCellCount != cellCount) {
                    vMergeCellHeights = null;
                }
                if (_tableProcessingProgress != null) {
                    _tableProcessingProgress.SetCurrentStepTotal(cellCount);
                    _tableProcessingProgress.SetOptimumStepNotificationSize();
                }

                // i counts cells from 1 in enumeration order, the same numbering used by the merge
                // info's COM indexes and by comCells[] indexing.
                IEnumerator enumerator = comCells.GetEnumerator();
                if (enumerator != null)
                {
                    int i = 0;
                    while (enumerator.MoveNext())
                    {
                        nativeCellCurrent = enumerator.Current as Microsoft.Office.Interop.Word.Cell;
                        i++;
                        if (nativeCellCurrent == null) {
                            break;
                        }
                        // wasProcessed true means this method still owns the cell and must release
                        // it; it becomes false once the cell is handed to a match.
                        wasProcessed = true;
                        int rowIndex = nativeCellCurrent.RowIndex;
                        // A higher RowIndex marks the first cell seen of a new row, so the
                        // previous row's match and its set of already added merge cells are
                        // dropped.
                        if (rowIndex > currRowIndex) {
                            currMatchTableRow = null;
                            tableFixedHeightRowCellCellIndexes = null;
                            var cellInSelection = true;
                            // Per-cell selection checks run only when a selection exists and the
                            // table was not wholly inside it; a stop request from InSelection is
                            // copied into canContinue and ends the cell loop after this cell.
                            if (hasSelection && !tableRangeInSelection) {
                                Microsoft.Office.Interop.Word.Range nativeRangeCurrent = null;
                                try {
                                    nativeRangeCurrent = nativeCellCurrent.Range;
                                    bool canContinueLocal;
                                    cellInSelection = selection.InSelection(nativeRangeCurrent,
                                        out canContinueLocal);
                                    if (!canContinueLocal) {
                                        canContinue = false;
                                    }
                                }
                                finally {
                                    if (nativeRangeCurrent != null) {
                                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRangeCurrent);
                                    }
                                }
                            }
                            if (cellInSelection) {
                                // The rule comes from the merge info when the cell is a merge
                                // origin, counted as exact, otherwise from Word. Example: an
                                // at-least row passes under FixedAndMinHeight; under the
                                // fixed-only scope it passes only if a merge beginning in this row
                                // spans an exact-height row.
                                WdRowHeightRule currentRowHeight = GetCellRowHeightRule(
                                    nativeCellCurrent, i, vMergeCellHeights);
                                cellInSelection = IsCellRowScopeValid(currentRowHeight);
                                if (!cellInSelection && vMergeCellHeights != null) {
                                    if (_rowScope == PfcDefaultRowHeightScope.FixedAndMinHeight) {
                                        cellInSelection = vMergeCellHeights
                                            .HasFixedOrMinimumHeightRowMergesBeginningInRow(
                                                rowIndex);
                                    }
                                    else {
                                        cellInSelection = vMergeCellHeights
                                            .HasFixedHeightRowMergesBeginningInRow(rowIndex);
                                    }
                                }
                                if (cellInSelection) {
                                    // The first selected cell's rule becomes the match's rule, so
                                    // a row that qualified only through a merge carries that
                                    // cell's own rule.
                                    currMatchTableRow = new PfcMatchTableRow(
                                        rowIndex, currentRowHeight, tableIndex, storyIndex,
                                        _defaultRowHeightAction);
                                    currMatchTableRow.AppendCell(nativeCellCurrent);
                                    foundRows.Add(currMatchTableRow);
                                    wasProcessed = false;
                                    // For a merge origin, the first cells of the specified-height
                                    // rows it spans are added to the match so those rows can be
                                    // handled with it. The set stops the same cell being added
                                    // twice within this row, while an index outside 1..cellCount,
                                    // or a merge whose rows were not all located, flags the match
                                    // as incomplete.
                                    if (vMergeCellHeights != null) {
                                        var vMergeCellInfo =
                                            vMergeCellHeights.GetCellInfo(i);
                                        if (vMergeCellInfo != null) {
                                            if (!vMergeCellInfo
                                                .AllFixedHeightRowFirstCellsFound) {
                                                currMatchTableRow
                                                    .SetMissingVmergeFixedHeightRowCells(true);
                                            }
                                            List<CellIndexAndHeight> cellCellIndexes =
                                                vMergeCellInfo
                                                    .FixedHeightRowFirstCellInfos;
                                            if (cellCellIndexes.Count > 0) {
                                                if (tableFixedHeightRowCellCellIndexes ==
                                                    null) {
                                                    tableFixedHeightRowCellCellIndexes =
                                                        new HashSet<int>();
                                                }
                                                foreach (
                                                    CellIndexAndHeight cellInfo in
                                                        cellCellIndexes) {
                                                    int cellCellIndex =
                                                        cellInfo.CellIndex;
                                                    if (!tableFixedHeightRowCellCellIndexes
                                                        .Contains(cellCellIndex)) {
                                                        if (cellCellIndex >= 1 &&
                                                            cellCellIndex <= cellCount) {
                                                            Microsoft.Office.Interop.Word.Cell cell =
                                                                            comCells[cellCellIndex];
                                                            currMatchTableRow
                                                                .AddVmergeFixedHeightRowCell(
                                                                    cell, cellInfo.HeightRule);
                                                        }
                                                        else {
                                                            currMatchTableRow
                                                                .SetMissingVmergeFixedHeightRowCells
                                                                (true);
                                                        }
                                                        tableFixedHeightRowCellCellIndexes
                                                            .Add(cellCellIndex);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // currRowIndex advances only after a selected cell of the row was
                                // seen, so with a partial selection the row is judged at its first
                                // selected cell; a row that fails the test still advances it, and
                                // its later cells are skipped because no match exists.
                                currRowIndex = rowIndex;
                            }
                        }
                        else if (rowIndex == currRowIndex && currMatchTableRow != null) {
                            var cellInSelection = true;
                            if (hasSelection && !tableRangeInSelection) {
                                Microsoft.Office.Interop.Word.Range nativeRangeCurrent = null;
                                try {
                                    nativeRangeCurrent = nativeCellCurrent.Range;
                                    bool canContinueLocal;
                                    cellInSelection = selection.InSelection(nativeRangeCurrent,
                                        out canContinueLocal);
                                    if (!canContinueLocal) {
                                        canContinue = false;
                                    }
                                }
                                finally {
                                    if (nativeRangeCurrent != null) {
                                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRangeCurrent);
                                    }
                                }
                            }
                            if (cellInSelection) {
                                currMatchTableRow.AppendCell(nativeCellCurrent);
                                wasProcessed = false;
                                if (vMergeCellHeights != null) {
                                    var vMergeCellInfo =
                                        vMergeCellHeights.GetCellInfo(i);
                                    if (vMergeCellInfo != null) {
                                        if (!vMergeCellInfo
                                            .AllFixedHeightRowFirstCellsFound) {
                                            currMatchTableRow
                                                .SetMissingVmergeFixedHeightRowCells(true);
                                        }
                                        List<CellIndexAndHeight> cellCellIndexes =
                                            vMergeCellInfo.FixedHeightRowFirstCellInfos;
                                        if (cellCellIndexes.Count > 0) {
                                            if (tableFixedHeightRowCellCellIndexes == null) {
                                                tableFixedHeightRowCellCellIndexes =
                                                    new HashSet<int>();
                                            }
                                            foreach (CellIndexAndHeight cellInfo in
                                                cellCellIndexes) {
                                                int cellCellIndex = cellInfo.CellIndex;
                                                if (!tableFixedHeightRowCellCellIndexes.Contains(
                                                    cellCellIndex)) {
                                                    if (cellCellIndex >= 1 &&
                                                        cellCellIndex <= cellCount) {
                                                        Microsoft.Office.Interop.Word.Cell cell =
                                                                        comCells[cellCellIndex];
                                                        currMatchTableRow
                                                            .AddVmergeFixedHeightRowCell(
                                                                cell, cellInfo.HeightRule);
                                                    }
                                                    else {
                                                        currMatchTableRow
                                                            .SetMissingVmergeFixedHeightRowCells(
                                                            true);
                                                    }
                                                    tableFixedHeightRowCellCellIndexes.Add(
                                                        cellCellIndex);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Cells not handed to a match are released now; the reference is then
                        // nulled so the finally block only handles a cell left over by an
                        // exception.
                        if (wasProcessed) {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeCellCurrent);
                        }
                        nativeCellCurrent = null;

                        // One increment per cell, matching the step total that was set to
                        // cellCount.
                        if (_tableProcessingProgress != null) {
                            _tableProcessingProgress.Increment();
                        }
                        if (!canContinue) {
                            break;
                        }
                    }
                }
                if (_tableProcessingProgress != null) {
                    _tableProcessingProgress.NextStep();
                }
            }
            finally {
                if (wasProcessed) {
                    if (nativeCellCurrent != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeCellCurrent);
                    }
                }
                if (comCells != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(comCells);
                }
                if (nativeRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRange);
                }
            }
            canContinue = true; // Do not stop processing other tables if this table
                                // was interrupted at selection change.
            Microsoft.Office.Interop.Word.Tables tables = null;
            Table subTable = null;
            try {
                // Nested tables pass the same prefilter as top-level tables and inherit
                // tableRangeInSelection, since a nested table lies inside its parent's range;
                // their index strings extend the parent's, e.g. "2" gives "2-1" and "2-2".
                tables = table.Tables;
                if (tables != null) {
                    int tableCount = tables.Count;
                    for (int i = 1; i <= tableCount; i++) {
                        subTable = tables[i];
                        if (subTable != null) {
                            WdRowHeightRule rowHeight =
                                    GetTableRowHeightRule(subTable);
                            if ((int) rowHeight == WordConstants.WdUndefined ||
                                IsCellRowScopeValid(rowHeight) ||
                                CountNestedTables(subTable) > 0) {
                                FindRowsInTable_FixedOrMinHeight(
                                    subTable, tableIndex + "-" + i, storyIndex, foundRows,
                                    selection, ref canContinue, tableRangeInSelection,
                                    rowHeight);
                            }
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(subTable);
                            subTable = null;
                            if (!canContinue) {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                if (subTable != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(subTable);
                }
                if (tables != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
                }
            }
        }

        /// <summary>
        /// Reports exact-height rows in which at least one selected cell's last line does not fit.
        /// Fully visible cells seen before the first failing cell of a row are buffered, moved into
        /// the match when it is created, and released if the row ends without a failing cell;
        /// nested tables are then searched recursively.
        /// </summary>
        private void FindRowsInTable_FixedHeightPartlyInvisible(
            Microsoft.Office.Interop.Word.Table table, string tableIndex, int storyIndex,
            List<IPfcMatch> foundRows, WordDocumentSelection selection,
            ref bool canContinue, bool tableRangeInSelection) {
            if (table == null) {
                throw new ArgumentNullException("table");
            }
            bool hasSelection = selection != null;
            int comCellCount;
            // Merge info is computed here without min-height rows, because only exact-height rows
            // count and a merge's summed height replaces Word's cell height in the visibility
            // test.
            TableVmergeInfo vMergeCellHeights = GetVerticallyMergedCellInfo(
                table, out comCellCount);
            Microsoft.Office.Interop.Word.Cell nativeCellCurrent = null;
            Cells comCells = null;
            Microsoft.Office.Interop.Word.Range nativeRange = null;
            bool wasProcessed = true;
            try {
                int currRowIndex = 0;
                PfcMatchTableRow currMatchTableRow = null;
                // Fully visible cells of the current fixed row seen before any match exists, kept
                // so the match receives the row's cells in order.
                List<Microsoft.Office.Interop.Word.Cell> rowPriorInvisibleFirstLineCells = null;
                bool currRowIsFixedHeight = false;
                HashSet<int> tableFixedHeightRowCellCellIndexes = null;
                nativeRange = table.Range;
                comCells = nativeRange.Cells;
                int cellCount = comCells.Count;
                if (vMergeCellHeights != null && comCellCount != cellCount) {
                    vMergeCellHeights = null;
                }
                if (_tableProcessingProgress != null) {
                    _tableProcessingProgress.SetCurrentStepTotal(cellCount);
                    _tableProcessingProgress.SetOptimumStepNotificationSize();
                }

                IEnumerator enumerator = comCells.GetEnumerator();
                if (enumerator != null)
                {
                    int i = 0;
                    while (enumerator.MoveNext())
                    {
                        nativeCellCurrent = enumerator.Current as Microsoft.Office.Interop.Word.Cell;
                        i++;
                        if (nativeCellCurrent == null) {
                            break;
                        }
                        wasProcessed = true;
                        int rowIndex = nativeCellCurrent.RowIndex;
                        if (rowIndex > currRowIndex) {
                            currMatchTableRow = null;
                            // Buffered cells of the previous row had no failing cell beside them,
                            // so they are released at the row change.
                            if (rowPriorInvisibleFirstLineCells != null) {
                                rowPriorInvisibleFirstLineCells.ForEach(
                                    c => JaldeNia.Office.OfficeHelpers.ReleaseComObject(c));
                                rowPriorInvisibleFirstLineCells = null;
                            }
                            tableFixedHeightRowCellCellIndexes = null;
                            // A row counts as fixed when its first cell's rule is exact, which
                            // includes a merge origin with recorded info, or when a merge
                            // beginning in the row spans an exact-height row.
                            currRowIsFixedHeight = GetCellRowHeightRule(nativeCellCurrent, i, vMergeCellHeights)
                                                == WdRowHeightRule.wdRowHeightExactly;
                            if (!currRowIsFixedHeight && vMergeCellHeights != null) {
                                currRowIsFixedHeight = vMergeCellHeights
                                    .HasFixedHeightRowMergesBeginningInRow(rowIndex);
                            }
                            currRowIndex = rowIndex;
                        }
                        if (currRowIsFixedHeight) {
                            var cellInSelection = true;
                            wasProcessed = false;
                            if (hasSelection && !tableRangeInSelection) {
                                Microsoft.Office.Interop.Word.Range nativeRangeCurrent = null;
                                try {
                                    nativeRangeCurrent = nativeCellCurrent.Range;
                                    bool canContinueLocal;
                                    cellInSelection = selection.InSelection(nativeRangeCurrent,
                                        out canContinueLocal);
                                    if (!canContinueLocal) {
                                        canContinue = false;
                                    }
                                }
                                finally {
                                    if (nativeRangeCurrent != null) {
                                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRangeCurrent);
                                    }
                                }
                            }
                            if (cellInSelection) {
                                CellVisibilityInfo cellVisibilityInfo =
                                    GetCellTextFullVisibilityInfo(nativeCellCurrent, i,
                                        vMergeCellHeights);
                                // Any result other than FullyVisible, including Uncertain and
                                // Uncheckable, makes the row a match.
                                if (cellVisibilityInfo.Visibility !=
                                    CellVisibility.FullyVisible) {
                                    if (currMatchTableRow == null) {
                                        currMatchTableRow = new PfcMatchTableRow(
                                            rowIndex, WdRowHeightRule.wdRowHeightExactly,
                                            tableIndex, storyIndex, _defaultRowHeightAction);
                                        if (rowPriorInvisibleFirstLineCells != null) {
                                            currMatchTableRow.AppendCells(
                                                rowPriorInvisibleFirstLineCells);
                                            rowPriorInvisibleFirstLineCells = null;
                                        }
                                        foundRows.Add(currMatchTableRow);
                                    }
                                    // Uncheckable cells are added without line text and with the
                                    // flag false; ordinary cells carry the stored last-line text
                                    // and true; merge origins also pass whether their summed
                                    // height was certain.
                                    if (cellVisibilityInfo.Visibility ==
                                        CellVisibility.Uncheckable) {
                                        currMatchTableRow.AppendCell(nativeCellCurrent, null,
                                            false);
                                    }
                                    else if (cellVisibilityInfo.VmergedCell == null) {
                                        currMatchTableRow.AppendCell(
                                            nativeCellCurrent, _partlyInvisibleLineText,
                                            true);
                                    }
                                    else {
                                        currMatchTableRow.AppendVmergedCell(
                                            nativeCellCurrent, _partlyInvisibleLineText,
                                            true,
                                            !cellVisibilityInfo.VmergedCell.UncertainHeight
                                            );
                                    }
                                    // Same merge bookkeeping as in the other walker: rows spanned
                                    // by the merge are added once per row, and unlocated or
                                    // out-of-range first cells flag the match as incomplete.
                                    if (cellVisibilityInfo.VmergedCell != null) {
                                        if (!cellVisibilityInfo.VmergedCell
                                            .AllFixedHeightRowFirstCellsFound) {
                                            currMatchTableRow
                                                .SetMissingVmergeFixedHeightRowCells(true);
                                        }
                                        List<CellIndexAndHeight> cellCellIndexes =
                                            cellVisibilityInfo.VmergedCell
                                                .FixedHeightRowFirstCellInfos;
                                        if (cellCellIndexes.Count > 0) {
                                            if (tableFixedHeightRowCellCellIndexes ==
                                                null) {
                                                tableFixedHeightRowCellCellIndexes =
                                                    new HashSet<int>();
                                            }
                                            foreach (
                                                CellIndexAndHeight cellInfo in
                                                    cellCellIndexes) {
                                                int cellCellIndex =
                                                    cellInfo.CellIndex;
                                                if (!tableFixedHeightRowCellCellIndexes
                                                    .Contains(cellCellIndex)) {
                                                    if (cellCellIndex >= 1 &&
                                                        cellCellIndex <= cellCount) {
                                                        Microsoft.Office.Interop.Word.Cell cell =
                                                            comCells[cellCellIndex];
                                                        currMatchTableRow
                                                            .AddVmergeFixedHeightRowCell(
                                                                cell, cellInfo.HeightRule);
                                                    }
                                                    else {
                                                        currMatchTableRow
                                                            .SetMissingVmergeFixedHeightRowCells
                                                            (true);
                                                    }
                                                    tableFixedHeightRowCellCellIndexes
                                                        .Add(cellCellIndex);
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (currMatchTableRow != null) {
                                    currMatchTableRow.AppendCell(nativeCellCurrent);
                                }
                                else {
                                    if (rowPriorInvisibleFirstLineCells == null) {
                                        rowPriorInvisibleFirstLineCells =
                                            new List<Microsoft.Office.Interop.Word.Cell>();
                                    }
                                    rowPriorInvisibleFirstLineCells.Add(nativeCellCurrent);
                                }
                            }
                        }
                        else {
                            // Cells of rows that are not fixed are released at once.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeCellCurrent);
                            nativeCellCurrent = null;
                        }
                        if (_tableProcessingProgress != null) {
                            _tableProcessingProgress.Increment();
                        }
                        if (!canContinue) {
                            break;
                        }
                    }
                }
                // Buffered cells of the last row had no failing cell and are released here.
                if (rowPriorInvisibleFirstLineCells != null) {
                    rowPriorInvisibleFirstLineCells.ForEach(c => JaldeNia.Office.OfficeHelpers.ReleaseComObject(c));
                }
                if (_tableProcessingProgress != null) {
                    _tableProcessingProgress.NextStep();
                }
            }
            finally {
                if (wasProcessed) {
                    if (nativeCellCurrent != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeCellCurrent);
                    }
                }
                if (comCells != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(comCells);
                }
                if (nativeRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRange);
                }
            }
            canContinue = true; // Do not stop processing other tables if this table was interrupted at selection change.
            Microsoft.Office.Interop.Word.Tables tables = null;
            Table subTable = null;
            try {
                tables = table.Tables;
                if (tables != null) {
                    int tableCount = tables.Count;
                    for (int i = 1; i <= tableCount; i++) {
                        subTable = tables[i];
                        if (subTable != null) {
                            WdRowHeightRule rowHeight =
                                GetTableRowHeightRule(subTable);
                            // Nested tables pass when exact, undefined or containing further
                            // tables, the same prefilter as for top-level tables in this mode.
                            if (rowHeight == WdRowHeightRule.wdRowHeightExactly ||
                                (int) rowHeight == WordConstants.WdUndefined ||
                                CountNestedTables(subTable) > 0) { // Fixed height
                                FindRowsInTable_FixedHeightPartlyInvisible(
                                    subTable, tableIndex + "-" + i, storyIndex, foundRows,
                                    selection, ref canContinue, tableRangeInSelection);
                            }
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(subTable);
                            subTable = null;
                            if (!canContinue) {
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                if (subTable != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(subTable);
                }
                if (tables != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
                }
            }
        }

        /// <summary>
        /// Returns merge info only for a table that is not uniform, has more than one row, and
        /// whose first row cannot be fetched through Rows because Word raises its
        /// vertically-merged-cells COM error. Every other case, and any COM error while reading the
        /// XML, yields null, so callers fall back to per-cell rules.
        /// </summary>
        private TableVmergeInfo GetVerticallyMergedCellInfo(
            Table table, out int comCellCount, bool includeMinHeightRows = false)
        {
            comCellCount = 0;
            if (table == null) {
                throw new ArgumentNullException("table");
            }
            // Word's Uniform is true when every row has the same number of columns, so such tables
            // get no merge info.
            if (table.Uniform) {
                return null;
            }
            Rows rows = null;
            Columns columns = null;
            try {
                bool isOldWord = false;
                rows = table.Rows;
                int rowCount = rows.Count;
                if (rowCount == 1) {
                    return null;
                }
                Row firstNativeRow = null;
                try {
                    // Fetching a row fails with a specific COM error when the table has vertically
                    // merged cells; only that error sets isOldWord, while any other COM error is
                    // swallowed and leaves it false.
                    firstNativeRow = rows[1];
                }
                catch (COMException comEx) {
                    if (comEx.ErrorCode == WordConstants.ErrorCodeVerticallyMergedCells) {
                        isOldWord = true;
                    }
                }
                finally {
                    if (firstNativeRow != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstNativeRow);
                    }
                }
                if (!isOldWord) {
                    return null;
                }
                columns = table.Columns;
                int approxColumnCount = rows.Count;
                Microsoft.Office.Interop.Word.Range nativeRange = null;
                try {
                    nativeRange = table.Range;
                    // With false, XML keeps Word's formatting markup, which carries the trHeight,
                    // gridSpan and vmerge elements parsed next.
                    string xml = nativeRange.get_XML(false);
                    return GetVerticallyMergedCellInfoFromXml(
                        xml, rowCount, approxColumnCount, out comCellCount,
                        includeMinHeightRows);
                }
                catch (COMException) {
                    return null;
                }
                finally {
                    if (nativeRange != null) {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRange);
                    }
                }
            }
            finally {
                if (rows != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);
                }
                if (columns != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(columns);
                }
            }
        }

        /// <summary>
        /// Builds a grid of actualColCount slots per row, numbering every cell that is not a
        /// vertical continuation in document order to mirror Word's COM cell indexes, and records
        /// exact and optionally at-least row heights. Then, for each merge origin, it walks down
        /// its column to sum the heights of the rows it spans.
        /// </summary>
        private TableVmergeInfo GetVerticallyMergedCellInfoFromXml(
            string xml, int rowCount, int approxColCount, out int comCellCount,
            bool includeMinHeightRows = false)
        {
            comCellCount = 0;
            if (string.IsNullOrEmpty(xml)) {
                return null;
            }

            // Grid indexes of cells whose vmerge is "restart", the origins processed in the merge
            // pass.
            var rowStartVmergedCellCellIndexes = new HashSet<int>();
            var rowHeights = new RowHeight[rowCount];
            CellInfo[] cells = null;
            // Row 0 is collected in a list because the grid width is unknown until the first row's
            // spans are summed.
            var firstRowCells = new List<CellInfo>(approxColCount);
            int actualColCount = 0;
            using (var reader = new StringReader(xml)) {
                var doc = XDocument.Load(reader, LoadOptions.PreserveWhitespace);
                var nsManager = new XmlNamespaceManager(new NameTable());
                nsManager.AddNamespace("w",
                    "http://schemas.microsoft.com/office/word/2003/wordml");
                nsManager.AddNamespace("wx",
                    "http://schemas.microsoft.com/office/word/2003/auxHint");
                // Only rows of the top-level table in the section are selected; rows of nested
                // tables sit inside cells and do not match this path.
                var rows = doc.XPathSelectElements(
                    "/w:wordDocument/w:body/wx:sect/w:tbl/w:tr", nsManager);
                int cellComIndex = 0;
                int currentRowIndex = 0;
                foreach (XElement row in rows) {
                    // When the XML holds more rows than Word's row count, the grid grows to cover
                    // the current row.
                    if (currentRowIndex > 0 && (currentRowIndex + 1) * actualColCount >= cells.Length) {
                        Array.Resize(ref cells, actualColCount * (currentRowIndex + 1));
                    }
                    // trHeight sits under trPr; rows without it keep a default RowHeight with zero
                    // twips.
                    XElement rowHeightElem = row.Element(_wordNamespace + "trPr")?.Element(_wordNamespace + "trHeight");
                    if (rowHeightElem != null) {
                        var height = GetRowHeightFromXml(rowHeightElem);
                        // Only heights that count for the chosen scope are stored; e.g. an
                        // at-least row of 240 twips is stored only with includeMinHeightRows,
                        // otherwise it looks unspecified to the merge pass.
                        if (height.Rule == WdRowHeightRule.wdRowHeightExactly ||
                            (includeMinHeightRows && height.Rule == WdRowHeightRule.wdRowHeightAtLeast)) {
                            if (currentRowIndex >= rowHeights.Length) {
                                Array.Resize(ref rowHeights, currentRowIndex + 1);
                            }
                            rowHeights[currentRowIndex] = height;
                        }
                    }
                    var cellElems = row.Elements(_wordNamespace + "tc");
                    int currentColIndex = 0;

                    foreach (XElement cellElem in cellElems) {
                        // gridSpan defaults to 1, and an unparsable value also leaves 1.
                        int gridSpan = 1;
                        int cellStatus = CellStatusNotVerticallyMerged;
                        XElement cellPropertiesElem = cellElem.Element(_wordNamespace + "tcPr");
                        if (cellPropertiesElem != null) {
                            XElement gridSpanParent = cellPropertiesElem.Element(_wordNamespace + "gridSpan");
                            if (gridSpanParent != null) {
                                XAttribute gridSpanVal = gridSpanParent.Attribute(_wordNamespace + "val");
                                if (gridSpanVal != null && int.TryParse(gridSpanVal.Value, out int integerValue)) {
                                    gridSpan = integerValue;
                                }
                            }
                            XElement vmergeElem = cellPropertiesElem.Element(_wordNamespace + "vmerge");
                            if (vmergeElem != null) {
                                XAttribute valAttribute = vmergeElem.Attribute(_wordNamespace + "val");
                                if (valAttribute != null &&
                                    string.Equals(valAttribute.Value, "restart",
                                        StringComparison.OrdinalIgnoreCase)) {
                                    cellStatus = CellStatusVMergeParent;
                                }
                                else {
                                    cellStatus = CellStatusMergedWithUpper;
                                }
                            }
                        }
                        // The first row defines the grid width as the sum of its spans, e.g. spans
                        // 1, 2 and 1 give 4 columns; a later row reaching beyond that width makes
                        // the whole parse give up with null.
                        if (currentRowIndex == 0) {
                            actualColCount += gridSpan;
                        }
                        else if (currentColIndex >= actualColCount) {
                            return null;
                        }
                        // Cells that are not vertical continuations get the next COM index, so a
                        // vertical merge counts once, at its origin.
                        if (cellStatus == CellStatusNotVerticallyMerged ||
                            cellStatus == CellStatusVMergeParent) {
                            ++cellComIndex;
                            if (currentRowIndex == 0) {
                                firstRowCells.Add(new CellInfo(cellComIndex, -1));
                                if (cellStatus == CellStatusVMergeParent) {
                                    rowStartVmergedCellCellIndexes.Add(firstRowCells.Count - 1);
                                }
                                // Horizontal spans fill the extra slots with placeholders pointing
                                // at the starting slot; in row 0 the list position equals the grid
                                // index.
                                if (gridSpan > 1) {
                                    int parentIndex = firstRowCells.Count - 1;
                                    for (int i = 1; i < gridSpan; i++) {
                                        firstRowCells.Add(new CellInfo(0, parentIndex));
                                    }
                                }
                            }
                            else {
                                // Grid index is row times width plus column; e.g. row 2, column 1
                                // in a 4-wide grid is slot 9.
                                int cellIndex = currentRowIndex * actualColCount + currentColIndex;
                                cells[cellIndex] = new CellInfo(cellComIndex, -1);
                                if (cellStatus == CellStatusVMergeParent) {
                                    rowStartVmergedCellCellIndexes.Add(cellIndex);
                                }
                                if (gridSpan > 1) {
                                    for (int i = 1; i < gridSpan; i++) {
                                        cells[cellIndex + i] = new CellInfo(0, cellIndex);
                                    }
                                }
                            }
                        }
                        else if (currentRowIndex > 0) {
                            // A continuation cell finds its origin by walking up the same column,
                            // row by row, past slots that point elsewhere, until it meets a slot
                            // that starts a cell; an empty slot or the top of the grid ends the
                            // search and leaves these slots empty.
                            int cellIndex = currentRowIndex * actualColCount + currentColIndex;
                            int parentCellIndex = -1;
                            int parentRowCellIndex = cellIndex - actualColCount;
                            while (parentRowCellIndex >= 0) {
                                CellInfo parentCellInfo = cells[parentRowCellIndex];
                                if (parentCellInfo == null) {
                                    break;
                                }
                                if (parentCellInfo.ParentCellIndex == -1) {
                                    parentCellIndex = parentRowCellIndex;
                                    break;
                                }
                                parentRowCellIndex -= actualColCount;
                            }
                            // Every slot of the continuation's span points at the origin slot,
                            // which the merge pass follows in the origin's column.
                            if (parentCellIndex >= 0) {
                                for (int i = 0; i < gridSpan; i++) {
                                    cells[cellIndex + i] = new CellInfo(0, parentCellIndex);
                                }
                            }
                        }
                        // The column advances by the span so the next cell lands in the right
                        // slot.
                        currentColIndex += gridSpan;
                    }
                    // After row 0 the full grid is allocated for rowCount rows and the first row
                    // is copied into it.
                    if (currentRowIndex == 0) {
                        cells = new CellInfo[actualColCount * rowCount];
                        firstRowCells.CopyTo(cells);
                    }
                    ++currentRowIndex;
                }
                // rowHeights is sized to the rows actually parsed so the merge pass can index
                // every row.
                if (currentRowIndex > rowHeights.Length) {
                    Array.Resize(ref rowHeights, currentRowIndex);
                }
                // comCellCount lets callers compare with Word's Cells.Count before trusting these
                // COM indexes.
                comCellCount = cellComIndex;
            }
            // No merge origins gives null, so callers skip merge handling entirely.
            if (rowStartVmergedCellCellIndexes.Count == 0) {
                return null;
            }
            TableVmergeInfo tableInfo = null;
            foreach (int vmergeStartCellCellIndex in rowStartVmergedCellCellIndexes) {
                int totalEquivalent = 0;
                int specifiedHeightRowCount = 0;
                int rowCellsMergeCount = 0;
                var firstCellsOfFixedHeightRows = new List<CellIndexAndHeight>();
                int cellCellIndex = vmergeStartCellCellIndex;
                // The walk steps one grid row down at a time in the origin's column and stops at
                // the first slot that does not point back to the origin, or at the end of the
                // grid.
                while (cellCellIndex < cells.Length) {
                    int cellRowIndex = cellCellIndex / actualColCount;
                    if (cellCellIndex > vmergeStartCellCellIndex &&
                        (cells[cellCellIndex] == null ||
                         cells[cellCellIndex].ParentCellIndex !=
                         vmergeStartCellCellIndex)) {
                        break;
                    }
                    ++rowCellsMergeCount;
                    RowHeight rowHeight = rowHeights[cellRowIndex];
                    // Rows with a stored height add their twips; for each such row the COM index
                    // of its first originating cell is kept with the 1-based row number.
                    if (rowHeight.HeightTwips > 0) {
                        totalEquivalent += rowHeight.HeightTwips;
                        ++specifiedHeightRowCount;
                        int firstRowCellComIndex = GetRowFirstCellIndex(cells, cellRowIndex,
                            actualColCount);
                        if (firstRowCellComIndex > 0) {
                            firstCellsOfFixedHeightRows.Add(new CellIndexAndHeight(
                                firstRowCellComIndex, cellRowIndex + 1, rowHeight.Rule));
                        }
                    }
                    cellCellIndex += actualColCount;
                }
                // A merge is recorded only when it spans at least one stored-height row. Example:
                // three exact rows of 300, 300 and 400 twips give 1000 / 20 = 50 points; if the
                // third row were auto, Height is 0 and UncertainHeight true, while the two known
                // rows are still listed.
                if (specifiedHeightRowCount > 0) {
                    var vMergeParentCell = cells[vmergeStartCellCellIndex];
                    if (vMergeParentCell != null) {
                        var vMergedCellInfo = new VmergedCellInfo();
                        vMergedCellInfo.ComIndex = vMergeParentCell.ComIndex;
                        vMergedCellInfo.FirstRowIndex = vmergeStartCellCellIndex / actualColCount + 1;
                        vMergedCellInfo.Height = (specifiedHeightRowCount == rowCellsMergeCount) ?
                            totalEquivalent / (float) 20 : 0;
                        vMergedCellInfo.UncertainHeight =
                            rowCellsMergeCount > specifiedHeightRowCount;
                        vMergedCellInfo.AddFixedHeightRowCellComIndexes(
                            firstCellsOfFixedHeightRows);
                        // False when a spanned row had no originating cell to point at, which the
                        // walkers report as missing cells on the match.
                        vMergedCellInfo.AllFixedHeightRowFirstCellsFound =
                            firstCellsOfFixedHeightRows.Count == specifiedHeightRowCount;
                        if (tableInfo == null) {
                            tableInfo = new TableVmergeInfo();
                        }
                        tableInfo.AddCell(vMergedCellInfo);
                    }
                }
            }
            return tableInfo;
        }

        /// <summary>
        /// Maps trHeight to a RowHeight: without h-rule a non-zero val means at least and zero
        /// means auto; "exact" and "atLeast", compared without case, keep val with that rule; any
        /// other h-rule gives auto with zero. E.g. val 400 with no h-rule gives at least 400 twips.
        /// </summary>
        private RowHeight GetRowHeightFromXml(XElement rowHeightElem)
        {
            var heightRuleAtt = rowHeightElem.Attributes(_wordNamespace + "h-rule")
                .FirstOrDefault();
            XAttribute twipsAtt = rowHeightElem.Attribute(_wordNamespace + "val");
            int twips;
            // A missing or non-numeric val counts as 0.
            if (twipsAtt != null) {
                if (!int.TryParse(twipsAtt.Value, out twips)) {
                    twips = 0;
                }
            }
            else {
                twips = 0;
            }
            if (heightRuleAtt == null) {
                return (twips == 0) ?
                    new RowHeight(0, WdRowHeightRule.wdRowHeightAuto) :
                    new RowHeight(twips, WdRowHeightRule.wdRowHeightAtLeast);
            }
            else if (string.Equals(heightRuleAtt.Value, "exact",
                    StringComparison.OrdinalIgnoreCase)) {
                return new RowHeight(twips, WdRowHeightRule.wdRowHeightExactly);
            }
            else if (string.Equals(heightRuleAtt.Value, "atLeast",
                    StringComparison.OrdinalIgnoreCase)) {
                return new RowHeight(twips, WdRowHeightRule.wdRowHeightAtLeast);
            }
            return new RowHeight(0, WdRowHeightRule.wdRowHeightAuto);
        }

        /// <summary>
        /// Returns the COM index of the leftmost slot in the row that starts a cell, or 0 when the
        /// row has none, e.g. when every slot continues a merge or a span; the upper bound is
        /// clamped to the grid length.
        /// </summary>
        private int GetRowFirstCellIndex(CellInfo[] cells, int rowIndex, int actualColCount)
        {
            int lastCellIndex = Math.Min((rowIndex + 1) * actualColCount - 1,
                cells.Length - 1);
            for (int i = rowIndex * actualColCount; i <= lastCellIndex; i++) {
                if (cells[i] != null && cells[i].ParentCellIndex == -1) {
                    return cells[i].ComIndex;
                }
            }
            return 0;
        }

        /// <summary>
        /// Without an enabled outer progress the inner one is discarded. Otherwise it is created or
        /// reset and given one equal step per table, e.g. 4 tables give 25 percent each; the
        /// handler is removed before Reset and added once at the end, so it is never attached
        /// twice. SearchForRows calls this only when at least one table exists.
        /// </summary>
        private bool ConfigureTableProcessingProgress(int tableCount)
        {
            if (!IsProgressObjectEnabled()) {
                if (_tableProcessingProgress != null) {
                    _tableProcessingProgress.ProgressChanged -=
                        TableProcessingProgressOnProgressChanged;
                    _tableProcessingProgress = null;
                }
                return false;
            }
            if (_tableProcessingProgress == null) {
                _tableProcessingProgress = new MultiStepProgress();
                _tableProcessingProgress.NotificationSize = 1;
            }
            else {
                _tableProcessingProgress.ProgressChanged -=
                    TableProcessingProgressOnProgressChanged;
                _tableProcessingProgress.Reset();
            }
            double tablePortion = 100 / (double) tableCount;
            for (int i = 1; i <= tableCount; i++) {
                _tableProcessingProgress.AddStep(new ProgressStep {
                    Key = "table_" + i,
                    PercentOfTotal = tablePortion
                });
            }
            _tableProcessingProgress.ProgressChanged +=
                TableProcessingProgressOnProgressChanged;
            _lastTableProcessingProgressValue = 0;
            return true;
        }

        /// <summary>
        /// Converts inner progress to an overall percent and raises the outer progress only when
        /// that percent grows; exceptions are swallowed so a progress failure cannot interrupt the
        /// search.
        /// </summary>
        private void TableProcessingProgressOnProgressChanged(
            object sender, ProgressEventArgs e)
        {
            try {
                var simpleProgress = sender as ISimpleProgress;
                if (simpleProgress == null) {
                    return;
                }
                int currentProgressValue = simpleProgress.GetTotalPercentInt(e.Value);
                if (currentProgressValue > _lastTableProcessingProgressValue) {
                    _lastTableProcessingProgressValue = currentProgressValue;
                    _progressObject.IncrementUpTo(
                        _lastTableProcessingProgressValue);
                }
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Counts the given tables plus every nested table at any depth; e.g. two tables, the first
        /// holding one table that holds another, give 2 + 1 + 1 = 4.
        /// </summary>
        private int CountTables(Tables tables)
        {
            Table curTable = null;
            try {
                int tableCount = tables.Count;
                if (tableCount == 0) {
                    return 0;
                }
                int totalTableCount = tableCount;
                for (int i = 1; i <= tableCount; i++) {
                    curTable = tables[i];
                    if (curTable != null) {
                        totalTableCount += CountNestedTables(curTable);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(curTable);
                        curTable = null;
                    }
                }
                return totalTableCount;
            }
            finally {
                if (curTable != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curTable);
                }
            }
        }

        /// <summary>
        /// Counts direct child tables and, recursively, their descendants; a null table counts 0.
        /// Each child is released as soon as it has been counted.
        /// </summary>
        private int CountNestedTables(Table table)
        {
            if (table == null) {
                return 0;
            }
            int nestedTableCount = 0;
            Tables tables = null;
            Table subTable = null;
            try {
                tables = table.Tables;
                if (tables != null) {
                    int tableCount = tables.Count;
                    nestedTableCount += tableCount;
                    for (int i = 1; i <= tableCount; i++) {
                        subTable = tables[i];
                        if (subTable != null) {
                            nestedTableCount += CountNestedTables(subTable);
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(subTable);
                            subTable = null;
                        }
                    }
                }
            }
            finally {
                if (subTable != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(subTable);
                }
                if (tables != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
                }
            }
            return nestedTableCount;
        }

        /// <summary>
        /// Auto is never in scope, at least only when _findMinHeightRows is set, and every other
        /// value, exact and undefined included, is in scope.
        /// </summary>
        private bool IsCellRowScopeValid(WdRowHeightRule rowHeightRule)
        {
            if (rowHeightRule == WdRowHeightRule.wdRowHeightAuto) {
                return false;
            }
            return rowHeightRule != WdRowHeightRule.wdRowHeightAtLeast ||
                   _findMinHeightRows;
        }

        /// <summary>
        /// Merge origins with recorded info count as exact without asking Word; otherwise the rule
        /// is read from the Rows of the cell's range, that is, the cell's own row.
        /// </summary>
        private WdRowHeightRule GetCellRowHeightRule(
            Microsoft.Office.Interop.Word.Cell cell, int cellIndex,
            TableVmergeInfo vMergeCellHeights)
        {
            if (vMergeCellHeights != null &&
                vMergeCellHeights.GetCellInfo(cellIndex) != null) { // Fixed height
                return WdRowHeightRule.wdRowHeightExactly;
            }
            Microsoft.Office.Interop.Word.Range nativeRange = null;
            Microsoft.Office.Interop.Word.Rows rows = null;
            try {
                nativeRange = cell.Range;
                rows = nativeRange.Rows;
                return rows.HeightRule;
            }
            finally {
                if (rows != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);
                }
                if (nativeRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(nativeRange);
                }
            }
        }

        /// <summary>
        /// Common rule of all rows; Word gives undefined when rows differ, which callers test for
        /// explicitly.
        /// </summary>
        private WdRowHeightRule GetTableRowHeightRule(Table table)
        {
            if (table == null) {
                throw new ArgumentNullException("table");
            }
            Microsoft.Office.Interop.Word.Rows rows = null;
            try {
                rows = table.Rows;
                return rows.HeightRule;
            }
            finally {
                if (rows != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);
                }
            }
        }

        /// <summary>
        /// Only horizontal text, plain or far-east rotated, can be measured by the
        /// vertical-position test; a null cell range counts as checkable.
        /// </summary>
        private bool IsCellTextVisibilityCheckable(
            Microsoft.Office.Interop.Word.Cell cell)
        {
            if (cell == null) {
                throw new ArgumentNullException("cell");
            }
            Microsoft.Office.Interop.Word.Range cellRange = null;
            try {
                cellRange = cell.Range;
                if (cellRange != null) {
                    WdTextOrientation textOrientation = cellRange.Orientation;
                    return textOrientation == WdTextOrientation.wdTextOrientationHorizontal ||
                           textOrientation == WdTextOrientation.wdTextOrientationHorizontalRotatedFarEast;
                }
            }
            finally {
                if (cellRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
                }
            }
            return true;
        }

        /// <summary>
        /// A cell with no last visible character, or an empty one, is fully visible; otherwise that
        /// character is measured. The returned range is released here, not by the helper.
        /// </summary>
        private CellVisibilityInfo GetCellTextFullVisibilityInfo(
            Microsoft.Office.Interop.Word.Cell cell, int cellIndex, TableVmergeInfo vMergeCellHeights)
        {
            Microsoft.Office.Interop.Word.Range lastVisibleChar = null;
            try {
                lastVisibleChar = GetCellLastVisibleChar(cell);
                if (lastVisibleChar == null || lastVisibleChar.End == lastVisibleChar.Start) {
                    return new CellVisibilityInfo(CellVisibility.FullyVisible, null);
                }
                return GetRangeFullVisibilityInfo(
                    lastVisibleChar, cell, cellIndex, vMergeCellHeights, AppObject);
            }
            finally {
                if (lastVisibleChar != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastVisibleChar);
                }
            }
        }

        /// <summary>
        /// Decides whether the line holding the cell's last visible character ends within the
        /// usable cell height. Its bottom is its top relative to the text boundary, plus the
        /// paragraph's space before when the character is on the paragraph's first line, plus the
        /// line height: the exact line spacing, or else the tallest font size on that line.
        /// </summary>
        private CellVisibilityInfo GetRangeFullVisibilityInfo(
            Microsoft.Office.Interop.Word.Range lastCharRange,
            Microsoft.Office.Interop.Word.Cell cell, int cellIndex, TableVmergeInfo vMergeCellHeights,
            Application wordApp)
        {
            bool textVisibilityCheckable = IsCellTextVisibilityCheckable(cell);
            VmergedCellInfo vmergedCell = null;
            // For merge origins the checks run in order: uncheckable orientation first, then
            // uncertain height, both returned without measuring and with the merge info attached.
            if (vMergeCellHeights != null) {
                vmergedCell = vMergeCellHeights.GetCellInfo(cellIndex);
                if (vmergedCell != null) {
                    if (!textVisibilityCheckable) {
                        return new CellVisibilityInfo(CellVisibility.Uncheckable, vmergedCell);
                    }
                    if (vmergedCell.UncertainHeight) {
                        return new CellVisibilityInfo(CellVisibility.Uncertain, vmergedCell);
                    }
                }
            }
            if (!textVisibilityCheckable) {
                return new CellVisibilityInfo(CellVisibility.Uncheckable, null);
            }
            Microsoft.Office.Interop.Word.Range cellRange = null;
            Microsoft.Office.Interop.Word.Range expandedLastLine = null;
            ParagraphFormat lastCharParaFormat = null;
            try {
                cellRange = cell.Range;
                float lastCharRangeTop = (float) lastCharRange.Information[WdInformation.wdVerticalPositionRelativeToTextBoundary];
                float topPaddingPoints = cell.TopPadding;
                float bottomPaddingPoints = cell.BottomPadding;
                float topBorderWidthPoints = GetCellTopBorderWidthPoints(cell);
                float spaceBeforeIfInFirstLinePoints =
                    GetFirstParagraphSpaceBeforeIfRangeInFirstLine(lastCharRange);
                // Usable height in points: the merge's summed height for a merge origin, otherwise
                // the cell height, minus top and bottom padding and the top border width.
                float cellHeightWithoutMargins = ((vmergedCell != null) ?
                    vmergedCell.Height : cell.Height)
                    - topPaddingPoints - bottomPaddingPoints - topBorderWidthPoints;
                // The line from its start to the last character, kept within the cell, gives the
                // text stored for the match and the range for the font size check.
                expandedLastLine = lastCharRange.GetRangeExpandedToLineStart(
                    cellRange.Start, cellRange.End);
                lastCharParaFormat = lastCharRange.ParagraphFormat;
                float lineHeightInvisibleCheck;
                if (lastCharParaFormat.LineSpacingRule == WdLineSpacing.wdLineSpaceExactly) {
                    lineHeightInvisibleCheck = lastCharParaFormat.LineSpacing;
                }
                else {
                    lineHeightInvisibleCheck = WordHelpers.GetRangeTallestFontSize(
                        wordApp, expandedLastLine);
                }
                float lastCharRangeBottom = lastCharRangeTop +
                    spaceBeforeIfInFirstLinePoints + lineHeightInvisibleCheck;
                if (cellHeightWithoutMargins >= lastCharRangeBottom) {
                    return new CellVisibilityInfo(CellVisibility.FullyVisible, vmergedCell);
                }
                bool changedVisibility = lastCharRangeBottom - cellHeightWithoutMargins <=
                    VisibilityCalculationMargin;
                // The last line's text is stored only for PartlyInvisible, right before the caller
                // reads it.
                if (!changedVisibility) {
                    _partlyInvisibleLineText = expandedLastLine.Text ?? String.Empty;
                }
                return new CellVisibilityInfo(
                    changedVisibility ?
                    CellVisibility.FullyVisible :
                    CellVisibility.PartlyInvisible, vmergedCell);
            }
            finally {
                if (lastCharParaFormat != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastCharParaFormat);
                }
                if (expandedLastLine != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(expandedLastLine);
                }
                if (cellRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
                }
            }
        }

        /// <summary>
        /// Compares the line number of the start of the range's first paragraph with that of the
        /// range; when equal, the range is on that paragraph's first line and its space before adds
        /// to the vertical offset; otherwise 0.
        /// </summary>
        private float GetFirstParagraphSpaceBeforeIfRangeInFirstLine(
            Microsoft.Office.Interop.Word.Range range)
        {
            Paragraphs paragraphs = null;
            Microsoft.Office.Interop.Word.Paragraph paragraph = null;
            Microsoft.Office.Interop.Word.Range paraRange = null;
            try {
                paragraphs = range.Paragraphs;
                if (paragraphs != null) {
                    paragraph = paragraphs[1];
                    if (paragraph != null) {
                        paraRange = paragraph.Range;
                        paraRange.Collapse(WdCollapseDirection.wdCollapseStart);
                        if ((int) paraRange.Information[WdInformation.wdFirstCharacterLineNumber] ==
                            (int) range.Information[WdInformation.wdFirstCharacterLineNumber]) {
                            return paragraph.SpaceBefore;
                        }
                    }
                }
            }
            finally {
                if (paraRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                }
                if (paragraph != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                }
                if (paragraphs != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
                }
            }
            return 0;
        }

        private bool IsRangeInFirstParaLine(
            Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null) {
                throw new ArgumentNullException("range");
            }
            Paragraphs paragraphs = null;
            Microsoft.Office.Interop.Word.Paragraph paragraph = null;
            Microsoft.Office.Interop.Word.Range paraRange = null;
            try {
                paragraphs = range.Paragraphs;
                if (paragraphs != null) {
                    paragraph = paragraphs[1];
                    if (paragraph != null) {
                        paraRange = paragraph.Range;
                        paraRange.Collapse(WdCollapseDirection.wdCollapseStart);
                        return ((int) paraRange.Information[WdInformation.wdFirstCharacterLineNumber] ==
                                (int) range.Information[WdInformation.wdFirstCharacterLineNumber]);
                    }
                }
            }
            finally {
                if (paraRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
                }
                if (paragraph != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                }
                if (paragraphs != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
                }
            }
            return false;
        }

        /// <summary>
        /// Converts the top border's Word line-width value to points; a missing border collection
        /// or border and any width not listed give 0. The 1.5-point case returns
        /// VisibilityCalculationMargin, whose value is 1.5.
        /// </summary>
        private float GetCellTopBorderWidthPoints(
            Microsoft.Office.Interop.Word.Cell cell)
        {
            if (cell == null) {
                throw new ArgumentNullException("cell");
            }
            Borders cellBorders = null;
            Microsoft.Office.Interop.Word.Border topBorder = null;
            try {
                cellBorders = cell.Borders;
                if (cellBorders == null) {
                    return 0;
                }
                topBorder = cellBorders[WdBorderType.wdBorderTop];
                if (topBorder == null) {
                    return 0;
                }
                switch (topBorder.LineWidth) {
                    case WdLineWidth.wdLineWidth025pt:
                        return 0.25f;
                    case WdLineWidth.wdLineWidth050pt:
                        return 0.50f;
                    case WdLineWidth.wdLineWidth075pt:
                        return 0.75f;
                    case WdLineWidth.wdLineWidth100pt:
                        return 1.00f;
                    case WdLineWidth.wdLineWidth150pt:
                        return VisibilityCalculationMargin;
                    case WdLineWidth.wdLineWidth225pt:
                        return 2.25f;
                    case WdLineWidth.wdLineWidth300pt:
                        return 3.00f;
                    case WdLineWidth.wdLineWidth450pt:
                        return 4.50f;
                    case WdLineWidth.wdLineWidth600pt:
                        return 6.00f;
                }
            }
            finally {
                if (topBorder != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(topBorder);
                }
                if (cellBorders != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellBorders);
                }
            }
            return 0;
        }

        /// <summary>
        /// The cell range is released here, while the returned character range belongs to the
        /// caller, which releases it.
        /// </summary>
        private Microsoft.Office.Interop.Word.Range GetCellLastVisibleChar(
            Microsoft.Office.Interop.Word.Cell cell)
        {
            if (cell == null) {
                throw new ArgumentNullException("cell");
            }
            Microsoft.Office.Interop.Word.Range cellRange = null;
            try {
                cellRange = cell.Range;
                return WordHelpers.GetRangeLastVisibleCharRange(cellRange);
            }
            finally {
                if (cellRange != null) {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
                }
            }
        }
    }
}
