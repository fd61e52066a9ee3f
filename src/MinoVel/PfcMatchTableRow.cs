/*
 * Describes one table row flagged by the row-height check. The match is built with the row's
 * height rule, then cells are added through the Append methods. For vertically merged cells, the
 * first cells of fixed-height rows are added through AddVmergeFixedHeightRowCell, and
 * SetMissingVmergeFixedHeightRowCells records that some are missing. Once any such merged-row data
 * is recorded, several members switch to merged mode: RowHeightRule returns the combined rules,
 * VerifyMatchRange and UpdateRowHeight work on the recorded first cells, and
 * FixedHeightToMinHeight depends on the combined rules. The description, info and tooltip texts
 * are built from the per-cell flags, and ReleaseComObjects releases the cells of both lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using JaldeNia;
using JaldeNia.Office.Word;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Represents table rows with fixed-height rule that hide a part of its contents. For instance, a row with fixed height of 1 pt when the row has all of the text inside this row formatted at 14pt
    /// </summary>
    internal class PfcMatchTableRow : PfcMatchBase
    {
        
        /// <summary>
        /// Height rule of the matched row as passed in. It is replaced after a successful
        /// row-height update.
        /// </summary>
        private Word.WdRowHeightRule _rowHeightRule;
        
        
        /// <summary>
        /// Row and table positions are used only in the description text.
        /// </summary>
        private int _rowIndex;
        
        
        /// <summary>
        /// Cells appended for this row. VerifyMatchRange, UpdateRowHeightFirstCell and
        /// ScrollToRangeAndSelect read entry 0 as the row's first cell, so at least one cell must
        /// be appended before they are called.
        /// </summary>
        private List<CellInfo> _cellsInfo = new List<CellInfo>();
        
        
        /// <summary>
        /// Set by either partly-invisible Append overload. It switches Description,
        /// InvisibleTextInfo and ToolTip to their per-cell texts.
        /// </summary>
        private bool _isPartiallyInvisibleFixedHeightRow = false;
        
        
        private string _tableIndex;
        
        
        /// <summary>
        /// This flag, the next one and the missing-cells flag each lower Certainty from 100 to 70.
        /// </summary>
        private bool _hasCellsWithUncheckableVisibility = false;
        
        
        private bool _hasVmergedCellsWithUncertainVisibility = false;
        
        
        /// <summary>
        /// Stays null until the first merged-row cell is added, and a non-null value puts the match
        /// in merged mode.
        /// </summary>
        private List<FixedHeightRowFirstCellInfo> _vmergeFixedHeightRowFirstCells = null;
        
        
        /// <summary>
        /// When this is true, OutputDebugReport still walks the merged-row list. If no merged
        /// cell was ever added, that list is null and that loop throws.
        /// </summary>
        private bool _hasMissingVmergeFixedHeightRowCells = false;
        
        
        /// <summary>
        /// Bitwise union of every height rule added through AddVmergeFixedHeightRowCell. It is
        /// never reduced after an update.
        /// </summary>
        private PfcMatchTableRowHeightRule _vmergeFixedHeightRowRules;
        
        
        private PfcDefaultRowHeightAction _defaultRowHeightAction;
        

        /// <summary>
        /// Initializes a new instance of the <see cref="PfcMatchTableRow"/> class.
        /// </summary>
        /// <param name="rowIndex">Index of the row where the match has occured.</param>
        /// <param name="rowHeightRule">Type of row height rule that is applied to the selected table row.</param>
        /// <param name="tableIndex">Index of the table where the match has occured.</param>
        /// <param name="storyIndex">Integer that represents the story type of the match (see <see cref="M:MinoVel.JaldeNiaUtilsWord.CorrectStoryIndex(Microsoft.Office.Interop.Word.Application,Microsoft.Office.Interop.Word.Range)"/> for details)</param>
        /// <param name="defaultRowHeightAction">What default action to use with this row height match.</param>
        public PfcMatchTableRow(int rowIndex, Word.WdRowHeightRule rowHeightRule, string tableIndex, int storyIndex, PfcDefaultRowHeightAction defaultRowHeightAction)
        {
            this._rowHeightRule = rowHeightRule;
            this._rowIndex = rowIndex;
            this._tableIndex = tableIndex;
            this.StoryIndex = storyIndex;
            _defaultRowHeightAction = defaultRowHeightAction;
        }
        
        
        public PfcMatchTableRowHeightRule RowHeightRule
        {
            get
            {
                // In merged mode the combined flags are returned. For example, merged rows with
                // Exactly and AtLeast rules report both flags together.
                if (this._vmergeFixedHeightRowFirstCells != null)
                {
                    return this._vmergeFixedHeightRowRules;
                }
                
                if (this._rowHeightRule == Word.WdRowHeightRule.wdRowHeightExactly)
                {
                    return PfcMatchTableRowHeightRule.Exactly;
                }
                
                if (this._rowHeightRule == Word.WdRowHeightRule.wdRowHeightAtLeast)
                {
                    return PfcMatchTableRowHeightRule.AtLeast;
                }
                
                // Any rule other than Exactly and AtLeast is reported as Auto.
                return PfcMatchTableRowHeightRule.Auto;
            }
        }
        
        
        public void AppendCell(Word.Cell cell)
        {
            // A plain cell has no text and no flags. It is never listed as flagged, but it is
            // highlighted and can serve as the first cell.
            this._cellsInfo.Add(new CellInfo(cell.ColumnIndex, cell));
        }
        
        public void AppendCell(Word.Cell cell, string partlyInvisibleText, bool visibilityCheckable)
        {
            // The stored flag is the inverse of visibilityCheckable: uncheckable cells are stored
            // with VisibilityUncheckable set to true.
            this._cellsInfo.Add(new CellInfo(cell.ColumnIndex, cell, partlyInvisibleText, !visibilityCheckable, false));
            // The row is treated as partly invisible as soon as one such cell is added, even if
            // partlyInvisibleText is null.
            this._isPartiallyInvisibleFixedHeightRow = true;
            if (!visibilityCheckable)
            {
                _hasCellsWithUncheckableVisibility = true;
            }
        }
        
        
        public void AppendVmergedCell(Word.Cell cell, string partlyInvisibleText, bool visibilityCheckable, bool allRowsFixedHeight)
        {
            this._isPartiallyInvisibleFixedHeightRow = true;
            // A merged cell whose rows are not all fixed height is stored with
            // VmergedVisibilityUncertain set to true.
            this._cellsInfo.Add(new CellInfo(cell.ColumnIndex, cell, partlyInvisibleText, !visibilityCheckable, !allRowsFixedHeight));
            
            if (!visibilityCheckable)
            {
                this._hasCellsWithUncheckableVisibility = true;
            }
            
            if (!allRowsFixedHeight)
            {
                this._hasVmergedCellsWithUncertainVisibility = true;
            }
        }
        
        
        public void AppendCells(IEnumerable<Word.Cell> cells)
        {
            foreach (var cell in cells)
            {
                // Null cells are skipped here. The single-cell overloads read ColumnIndex
                // directly, so they need a non-null cell.
                if (cell != null)
                {
                    this._cellsInfo.Add(new CellInfo(cell.ColumnIndex, cell));
                }
            }
        }
        
        
        public void AddVmergeFixedHeightRowCell(Word.Cell vMergeFixedHeightRowCell, Word.WdRowHeightRule rowHeightRule)
        {
            if (vMergeFixedHeightRowCell == null)
            {
                // A null cell is ignored and does not switch the match into merged mode.
                return;
            }
            
            
            if (this._vmergeFixedHeightRowFirstCells == null)
            {
                this._vmergeFixedHeightRowFirstCells = new List<FixedHeightRowFirstCellInfo>();
            }
            
            this._vmergeFixedHeightRowFirstCells.Add(new FixedHeightRowFirstCellInfo(vMergeFixedHeightRowCell, rowHeightRule));
            // Each rule adds its flag, so adding two Exactly cells leaves only Exactly set. A rule
            // outside these three adds no flag, but the cell is still recorded.
            switch (rowHeightRule)
            {
                case Word.WdRowHeightRule.wdRowHeightExactly:
                    this._vmergeFixedHeightRowRules |= PfcMatchTableRowHeightRule.Exactly;
                    break;
                case Word.WdRowHeightRule.wdRowHeightAtLeast:
                    this._vmergeFixedHeightRowRules |= PfcMatchTableRowHeightRule.AtLeast;
                    break;
                case Word.WdRowHeightRule.wdRowHeightAuto:
                    this._vmergeFixedHeightRowRules |= PfcMatchTableRowHeightRule.Auto;
                    break;
            }
        }
        
        
        public void SetMissingVmergeFixedHeightRowCells(bool hasMissingVmergeFixedHeightRowCells)
        {
            // Setting this to true puts the match into merged mode even when no merged-row cell
            // was added, and lowers Certainty.
            this._hasMissingVmergeFixedHeightRowCells = hasMissingVmergeFixedHeightRowCells;
        }
        
        public override RangeOffsets SortingRangeOffsets
        {
            get
            {
                return new RangeOffsets(0, 0);
            }
        }
        
        
        public override PfcCheckType CheckType
        {
            get
            {
                return PfcCheckType.RowHeights;
            }
        }
        
        public override string Description
        {
            get
            {
                if (this._isPartiallyInvisibleFixedHeightRow)
                {
                    if (this._cellsInfo == null)
                    {
                        return string.Empty;
                    }
                    
                    
                    // Each flagged column appears only once. Example: flagged cells in columns 3,
                    // 3 and 5 give "3 / 5".
                    string columnNumbers = string.Join<int>(" / ", (from c in _cellsInfo
                                                                    where c.VisibilityUncheckable || c.VmergedVisibilityUncertain || c.PartlyInvisibleText != null
                                                                    select c.ColIndex).Distinct());
                    // The template receives the table index, the row index and the column list, in
                    // that order.
                    return string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_Description_PartiallyInvisible_Tpl, this._tableIndex, this._rowIndex, columnNumbers);
                    
                }
                else
                {
                    // Rows flagged only for their height rule use the standard template, with the
                    // table and row only.
                    return string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_Description_Standard_Tpl, this._tableIndex, this._rowIndex);
                }
            }
        }
        
        
        /// <summary>
        /// Gets a specific information part about partially invisible row heights.
        /// </summary>
        /// <value>A text that cointains information about invisible text.</value>
        /// <returns>String containing invisible text information if this is a match for a partially invisible rows, or an empty string otherwise</returns>
        public string InvisibleTextInfo
        {
            get
            {
                if (_isPartiallyInvisibleFixedHeightRow)
                {
                    // Each cell is counted at most once. Uncheckable or uncertain cells take
                    // precedence over identified invisible text, and unflagged cells are not
                    // counted.
                    int numCellsWithInvisibleIdentifiedText = 0;
                    int numCellsWithUncheckableInvisibleText = 0;
                    if (_cellsInfo != null)
                    {
                        foreach (CellInfo c in _cellsInfo)
                        {
                            if (c.VisibilityUncheckable || c.VmergedVisibilityUncertain)
                            {
                                ++numCellsWithUncheckableInvisibleText;
                            }
                            else if (c.PartlyInvisibleText != null)
                            {
                                ++numCellsWithInvisibleIdentifiedText;
                            }
                        }
                    }
                    
                    // When any cell is uncheckable or uncertain, the template gets the total of
                    // both counts. Example: one uncertain cell and two cells with identified text
                    // give 3. Otherwise only the identified count is shown.
                    if (numCellsWithUncheckableInvisibleText > 0)
                    {
                        return string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_PartiallyInvisibleUncheckables_Description_Tpl, numCellsWithInvisibleIdentifiedText + numCellsWithUncheckableInvisibleText);
                    }
                    
                    return string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_PartiallyInvisible_Description_Tpl, numCellsWithInvisibleIdentifiedText);
                }
                
                return string.Empty;
            }
        }
        
        
        /// <summary>
        /// Gets a specific tooltip used to display identified cells with partially hidden text.
        /// </summary>
        /// <value>A text that cointains a tooltip information.</value>
        /// <returns>String containing a tooltip if this is a match for a partially invisible rows, or an empty string otherwise</returns>
        public string ToolTip
        {
            get
            {
                if (!_isPartiallyInvisibleFixedHeightRow)
                {
                    return string.Empty;
                }
                
                if (this._cellsInfo == null)
                {
                    return string.Empty;
                }
                
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // One line per flagged cell, with the same precedence as InvisibleTextInfo:
                // uncheckable, then uncertain, then identified text, which also quotes the hidden
                // text. AppendLine is only called between entries, so there is no trailing
                // newline.
                foreach (CellInfo c in this._cellsInfo)
                {
                    if (c.VisibilityUncheckable)
                    {
                        if (sb.Length > 0)
                        {
                            sb.AppendLine();
                        }
                        sb.Append(string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncheckableTpl, c.ColIndex));
                        
                    }
                    else if (c.VmergedVisibilityUncertain)
                    {
                        if (sb.Length > 0)
                        {
                            sb.AppendLine();
                        }
                        sb.Append(string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncertainTpl, c.ColIndex));
                        
                    }
                    else if (c.PartlyInvisibleText != null)
                    {
                        if (sb.Length > 0)
                        {
                            sb.AppendLine();
                        }
                        sb.Append(string.Format(Properties.Resources.PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_LineTpl, c.ColIndex, c.PartlyInvisibleText));
                    }
                }
                
                // The merged-row warning is appended after the cell lines, whether or not any cell
                // line was written.
                if (this._hasMissingVmergeFixedHeightRowCells)
                {
                    if (sb.Length > 0)
                    {
                        sb.AppendLine();
                    }
                    sb.Append(Properties.Resources.PreFlightChecker_Results_RowHeights_VmergedCellAutofitWarning);
                }
                
                // The header is added only above a non-empty body. When there is nothing to show,
                // an empty string is returned.
                if (sb.Length > 0)
                {
                    return Properties.Resources.PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_Header + Environment.NewLine + sb.ToString();
                }
                
                return sb.ToString();
            }
        }
        
        
        public override List<PfcMatchModificationOption> ModificationOptions
        {
            get
            {
                
                // First option - set row height rule to Auto Height
                List<PfcMatchModificationOption> options = new List<PfcMatchModificationOption>();
                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionAutoheight);
                // FixedHeightToMinHeight is listed second only when the Exactly rule applies. The
                // position of the highlight option in the list therefore varies between two and
                // three.
                if (IsFixedHeightToMinHeightOptionSupported())
                {
                    options.Add(PfcModificationOptionLibrary.Instance.StandardOptionFixedHeightToMinHeight);
                }
                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor);
                options.Add(PfcModificationOptionLibrary.Instance.StandardOptionIgnore);
                return options;
            }
        }
        
        
        public override PfcMatchModificationOption DefaultModificationOption
        {
            get
            {
                if (_defaultRowHeightAction == PfcDefaultRowHeightAction.Ignore)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionIgnore;
                }
                
                if (_defaultRowHeightAction == PfcDefaultRowHeightAction.Highlight)
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor;
                }
                
                // A FixedHeightToMinHeight default that this row can't use falls back to auto
                // height. So does any action not matched above.
                if (_defaultRowHeightAction == PfcDefaultRowHeightAction.FixedHeightToMinHeight && IsFixedHeightToMinHeightOptionSupported())
                {
                    return PfcModificationOptionLibrary.Instance.StandardOptionFixedHeightToMinHeight;
                }
                
                return PfcModificationOptionLibrary.Instance.StandardOptionAutoheight;
            }
        }
        
        public override PfcMatchVerificationResult VerifyMatchRange(Word.Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }
            
            bool validRange = false;
            
            // Highlight any cells in any matched vertically merged row.
            // It will highlight from the merged cell in a certain row above to the end of the row where the match occured.
            if (_hasMissingVmergeFixedHeightRowCells || _vmergeFixedHeightRowFirstCells != null)
            {
                // The empty fallback covers merged mode entered only through the missing-cells
                // flag, where the list is null. One valid merged-row cell is enough for OK.
                foreach (FixedHeightRowFirstCellInfo c in this._vmergeFixedHeightRowFirstCells ?? Enumerable.Empty<FixedHeightRowFirstCellInfo>())
                {
                    if (c.Cell != null && app.IsObjectValid[c.Cell])
                    {
                        validRange = true;
                        break;
                    }
                }
                // If no merged-row cell is still valid, the row's own first cell decides.
                if (!validRange)
                {
                    Word.Cell firstCell = _cellsInfo[0].Cell;
                    validRange = firstCell != null && app.IsObjectValid[firstCell];
                }
            }
            else
            {
                // Outside merged mode, only the first appended cell is checked. Released cells are
                // null and count as invalid.
                Word.Cell firstCell = _cellsInfo[0].Cell;
                validRange = firstCell != null && app.IsObjectValid[firstCell];
            }
            
            if (!validRange)
            {
                return PfcMatchVerificationResult.RangeInvalid;
            }
            
            
            return PfcMatchVerificationResult.OK;
        }
        
        
        public override byte Certainty
        {
            get
            {
                // Any of the three uncertainty flags lowers the certainty to 70.
                if (this._hasCellsWithUncheckableVisibility || this._hasVmergedCellsWithUncertainVisibility || this._hasMissingVmergeFixedHeightRowCells)
                {
                    return 70;
                }
                return 100;
            }
        }
        
        
        public override PfcMatchUpdateResponse Update(Word.Application app, PfcMatchUpdateOptions options)
        {
            if (app == null)
            {
                throw new ArgumentNullException("app");
            }
            
            // We check for no modification early, because we know that we don't have to verify cells
            if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_IGNORE)
            {
                return PfcMatchUpdateResponse.NoChange;
            }
            
            // Any failed verification is reported as RangeInvalid here, since VerifyMatchRange
            // returns only OK or RangeInvalid.
            if (VerifyMatchRange(app) != PfcMatchVerificationResult.OK)
            {
                return PfcMatchUpdateResponse.RangeInvalid;
            }
            
            // Option id 1051 applies the AtLeast rule and 1052 the Auto rule. If UpdateRowHeight
            // returns false, the method ends with Fail.
            if (options.UpdateOption == 1051)
            {
                if (UpdateRowHeight(Word.WdRowHeightRule.wdRowHeightAtLeast))
                {
                    return PfcMatchUpdateResponse.OK;
                }
            }
            else if (options.UpdateOption == 1052)
            {
                if (UpdateRowHeight(Word.WdRowHeightRule.wdRowHeightAuto))
                {
                    return PfcMatchUpdateResponse.OK;
                }
            }
            else if (options.UpdateOption == PfcMatchModificationOption.STANDARD_OPT_ID_HIGHLIGHT_COLOR && _cellsInfo != null)
            {
                // Every appended cell is highlighted. When the parameters are missing or the color
                // is wdNoHighlight, nothing changes, yet OK is still returned.
                PfcCheckParamsRowHeights extraParams = options.ExtraOptions as PfcCheckParamsRowHeights;
                if (extraParams != null)
                {
                    Word.WdColorIndex highlightColor = (Word.WdColorIndex)extraParams.HighlightColor;
                    if (highlightColor != Word.WdColorIndex.wdNoHighlight)
                    {
                        foreach (CellInfo cellInfo in _cellsInfo)
                        {
                            HighlightCellRange(cellInfo.Cell, highlightColor);
                        }
                    }
                }
                
                return PfcMatchUpdateResponse.OK;
            }
            
            return PfcMatchUpdateResponse.Fail;
        }
        
        public override RangeCorrectionInfo GetUpdateInfo(Word.Application app, int option)
        {
            // Row matches never produce range correction info.
            return null;
        }
        
        
        /// <summary>
        /// Scrolls to range and selects the region of the match
        /// This function can be called only from main therad
        /// </summary>
        /// <param name="app">Word application</param>
        public override void ScrollToRangeAndSelect(Word.Application app)
        {
            // Needs at least one appended cell. If the first cell has been released, the call does
            // nothing.
            Word.Cell cell = this._cellsInfo[0].Cell;
            if (cell == null)
            {
                return;
            }
            
            Word.Range cellRange = null;
            Word.Rows rows = null;
            try
            {
                cellRange = cell.Range;
                rows = cellRange.Rows;
                if (rows != null)
                {
                    // Selects every row the first cell's range covers, then scrolls to that cell.
                    // Only the Rows and Range wrappers made here are released, and the cell stays
                    // owned by its CellInfo.
                    rows.Select();
                    WordHelpers.ScrollToObject(app, cell, false);
                }
            }
            finally
            {
                if (rows != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);
                }
                if (cellRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
                }
            }
        }
        
        
        public override void ReleaseComObjects()
        {
            if (this._cellsInfo != null)
            {
                foreach (CellInfo cellInfo in this._cellsInfo)
                {
                    // Each release is wrapped separately, so one exception does not stop the
                    // remaining cells from being released.
                    try
                    {
                        cellInfo.ReleaseCell();
                    }
                    catch (System.ArgumentException)
                    {
                        // It seems some COM wrappers can be released multiple times from different threads, so release exceptions can be ignored...
                    }
                }
            }
            if (this._vmergeFixedHeightRowFirstCells != null)
            {
                foreach (FixedHeightRowFirstCellInfo cellInfo in this._vmergeFixedHeightRowFirstCells)
                {
                    try
                    {
                        cellInfo.ReleaseCell();
                    }
                    catch (System.ArgumentException)
                    {
                        // It seems some COM wrappers can be released multiple times from different threads, so release exceptions can be ignored...
                    }
                }
            }
        }
        
        public override bool IsRangeProtectable()
        {
            return false;
        }
        
        
        private bool UpdateRowHeight(Word.WdRowHeightRule newRowHeightRule)
        {
            // Merged mode is chosen by the same test as in VerifyMatchRange and
            // IsFixedHeightToMinHeightOptionSupported.
            if (_hasMissingVmergeFixedHeightRowCells || _vmergeFixedHeightRowFirstCells != null)
            {
                return UpdateRowHeightVmerge(newRowHeightRule);
            }
            return UpdateRowHeightFirstCell(newRowHeightRule);
        }
        
        
        private bool UpdateRowHeightVmerge(Word.WdRowHeightRule newRowHeightRule)
        {
            if (this._vmergeFixedHeightRowFirstCells == null)
            {
                // With only the missing-cells flag set there are no merged-row cells, so nothing
                // is changed and the update fails.
                return false;
            }
            
            bool isModified = false;
            foreach (FixedHeightRowFirstCellInfo cellInfo in this._vmergeFixedHeightRowFirstCells)
            {
                // Rows whose recorded rule already equals the target are skipped. The recorded
                // rule is the one captured when the cell was added and is not changed afterwards.
                if (cellInfo.Cell != null && cellInfo.HeightRule != newRowHeightRule && UpdateRowHeightRule(cellInfo.Cell, newRowHeightRule))
                {
                    isModified = true;
                }
            }
            
            // If no merged row was changed, for example because all were already AtLeast, the
            // row's own first cell is updated instead.
            if (!isModified)
            {
                return UpdateRowHeightFirstCell(newRowHeightRule);
            }
            
            // _rowHeightRule now holds the new rule, but the combined merged-row flags are left as
            // they were. RowHeightRule and the FixedHeightToMinHeight option therefore still
            // reflect the rules found by the check.
            this._rowHeightRule = newRowHeightRule;
            return true;
        }
        
        private bool UpdateRowHeightFirstCell(Word.WdRowHeightRule newRowHeightRule)
        {
            // Nothing is sent to Word when the stored rule already matches. Example: an Auto
            // request on a row stored as Auto returns true directly.
            if (this._rowHeightRule == newRowHeightRule)
            {
                return true;
            }
            
            Word.Cell firstCell = this._cellsInfo[0].Cell;
            if (firstCell == null)
            {
                return false;
            }
            
            if (UpdateRowHeightRule(firstCell, newRowHeightRule))
            {
                this._rowHeightRule = newRowHeightRule;
                return true;
            }
            
            return false;
        }
        
        private bool UpdateRowHeightRule(Word.Cell cell, Word.WdRowHeightRule newRowHeightRule)
        {
            Word.Range cellRange = null;
            Word.Rows rows = null;
            try
            {
                cellRange = cell.Range;
                rows = cellRange.Rows;
                if (rows != null)
                {
                    // Setting HeightRule on Rows applies the rule to every row the cell's range
                    // covers. False is returned only when Rows is null, and both wrappers are
                    // released either way.
                    rows.HeightRule = newRowHeightRule;
                    return true;
                }
            }
            finally
            {
                if (rows != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rows);
                }
                if (cellRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
                }
            }
            
            return false;
        }
        
        private void HighlightCellRange(Word.Cell cell, Word.WdColorIndex highlightColor)
        {
            // Cells that were already released are null and are skipped.
            if (cell == null)
            {
                return;
            }
            
            Word.Range cellRange = null;
            try
            {
                cellRange = cell.Range;
                HighlightRange(cellRange, highlightColor);
            }
            finally
            {
                if (cellRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(cellRange);
                }
            }
        }
        
        private bool IsFixedHeightToMinHeightOptionSupported()
        {
            // In merged mode, the Exactly flag in the combined rules decides. Otherwise the row's
            // current rule decides, so once the row has been switched to AtLeast or Auto the
            // option is no longer offered.
            if (_hasMissingVmergeFixedHeightRowCells || _vmergeFixedHeightRowFirstCells != null)
            {
                if ((_vmergeFixedHeightRowRules & PfcMatchTableRowHeightRule.Exactly) == PfcMatchTableRowHeightRule.Exactly)
                {
                    return true;
                }
            }
            else if (_rowHeightRule == Word.WdRowHeightRule.wdRowHeightExactly)
            {
                return true;
            }
            
            return false;
        }
        
        /// <summary>
        /// Because of the Conditional attribute, calls to this method are kept only when the DEBUG
        /// symbol is defined.
        /// </summary>
        [Conditional("DEBUG")]
        private void OutputDebugReport()
        {
            foreach (CellInfo cellInfo in this._cellsInfo)
            {
                
            }
            
            if (_hasMissingVmergeFixedHeightRowCells || _vmergeFixedHeightRowFirstCells != null)
            {
                foreach (FixedHeightRowFirstCellInfo cellInfo in this._vmergeFixedHeightRowFirstCells)
                {
                    
                }
            }
            
        }
        
        
        /// <summary>
        /// Per-cell record of the column index, the COM cell and the visibility flags that drive
        /// the description, info and tooltip texts.
        /// </summary>
        private class CellInfo
        {
            
            
            public CellInfo(int colIndex, Word.Cell cell, string partlyInvisibleText, bool uncheckableVisibility, bool vmergedUncertainVisibility)
            {
                this.ColIndex = colIndex;
                this.PartlyInvisibleText = partlyInvisibleText;
                this.VisibilityUncheckable = uncheckableVisibility;
                this.VmergedVisibilityUncertain = vmergedUncertainVisibility;
                this.Cell = cell;
            }
            
            /// <summary>
            /// Leaves PartlyInvisibleText null and both flags false, so the cell is never counted
            /// as flagged.
            /// </summary>
            public CellInfo(int colIndex, Word.Cell cell)
            {
                this.ColIndex = colIndex;
                this.Cell = cell;
            }
            
            
            public int ColIndex
            {
                get;
                private set;
            }
            
            
            public string PartlyInvisibleText
            {
                get;
                private set;
            }
            
            
            public Word.Cell Cell
            {
                get;
                private set;
            }
            
            
            /// <summary>
            /// Getter-only, so this flag and the next one are fixed when the object is constructed.
            /// </summary>
            public bool VisibilityUncheckable
            {
                get;
            }
            
            public bool VmergedVisibilityUncertain
            {
                get;
            }
            
            public void ReleaseCell()
            {
                if (this.Cell == null)
                {
                    return;
                }
                // Cell is cleared after the release, so a second call does nothing and later
                // readers see null.
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(this.Cell);
                
                this.Cell = null;
            }
            
        }
        
        /// <summary>
        /// Holds the first cell of a fixed-height row reached by a merged cell, together with that
        /// row's rule at the time it was recorded.
        /// </summary>
        private class FixedHeightRowFirstCellInfo
        {
            public FixedHeightRowFirstCellInfo(Word.Cell cell, Word.WdRowHeightRule heightRule)
            {
                this.Cell = cell;
                this.HeightRule = heightRule;
            }
            
            public Word.Cell Cell
            {
                get;
                private set;
            }
            
            
            /// <summary>
            /// Not updated when UpdateRowHeightVmerge changes the row's rule.
            /// </summary>
            public Word.WdRowHeightRule HeightRule
            {
                get;
            }
            
            public void ReleaseCell()
            {
                if (this.Cell == null)
                {
                    return;
                }
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(this.Cell);
                
                this.Cell = null;
            }
        }
        
    }
}
