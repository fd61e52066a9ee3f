/*
 * Drives the table options dialog: the Options setter fills the controls from a
 * HideUnhideTableContentOptions object, and the getter builds a fresh one from them. A caller
 * therefore sets Options, shows the dialog and reads Options back after OK. Column include
 * conditions exist only as ColumnMatchingConditionListItem entries in lstColumnConditions. Add,
 * edit and remove open small sub-dialogs and change that list in place, skipping duplicates and
 * switching between single-index and range conditions as the chosen indexes require. Option
 * button, checkbox and combo box changes only call PerformLayout, so OnLayout shows and hides the
 * dependent controls, and Save refuses to close while specific columns are chosen but none are
 * listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JaldeNia;
using JaldeNia.UI;

namespace MinoVel
{
    internal partial class HideUnhideTableOptionsDlg : Form
    {
        public HideUnhideTableOptionsDlg()
        {
            InitializeComponent();
            // A left margin of 26 matches the 26-pixel indent OnLayout gives the color selector
            // under the checkbox; the other sides keep their designer values.
            ctlHighlightColor.Margin = new Padding(26, ctlHighlightColor.Margin.Top, ctlHighlightColor.Margin.Right, ctlHighlightColor.Margin.Bottom);

            // Must run before HideShowTableKindOptions, which reads the combo box's selected item
            // data; the combo box starts on its first entry, the all-tables scope.
            InitTableKindOptions();

            HideShowHighlightColorControls();
            HideShowTableKindOptions();

            LocalizeUi();

            // The column count allows 1 to 100 and starts at 5; both row boxes are capped at
            // RowEndIndexMax (1,000,000).
            SetUpDownControlOptions(ctlTableColCount, TableColCountDefault, 1, 100);
            SetUpDownControlOptions(ctlRowStart,      RowStartIndexDefault, 1, RowEndIndexMax);
            SetUpDownControlOptions(ctlRowEnd,        RowEndIndexDefault,   1, RowEndIndexMax);
            // The condition list is still empty and nothing is selected, so this starts Edit and
            // Remove disabled.
            EnableDisableButtons();

            // A width floor of 400; OnLayout keeps this width and recomputes only the height on
            // each pass.
            MinimumSize = new System.Drawing.Size(400, 0);

            #region Events

            // Only one option button per group box is hooked: checking its sibling unchecks it,
            // which raises CheckedChanged here as well, so both directions trigger a relayout.
            optColumnsAll.CheckedChanged += (sender, args) => PerformLayout();
            optRowsAll.CheckedChanged +=    (sender, args) => PerformLayout();
            chkHighlight.CheckedChanged += (sender, args) => PerformLayout();
            cboTables.SelectedIndexChanged += (sender, args) => PerformLayout();

            mnuColumnConditionIndexes.Click +=  OnAddColumnConditionContextMenuClick;
            mnuColumnConditionHeaderText.Click +=  OnAddColumnConditionContextMenuClick;

            // Keeps start and end ordered: raising start above end drags end up, e.g. start 1500
            // with end 1000 makes end 1500. The nested ValueChanged this raises finds start equal
            // to end and does nothing, so the pair cannot loop.
            ctlRowStart.ValueChanged +=  (sender, args) =>
                                             {
                                                 if (ctlRowStart.Value > ctlRowEnd.Value)
                                                     ctlRowEnd.Value = ctlRowStart.Value;
                                             };

            // Mirrors the start rule: lowering end below start pulls start down to the new end.
            ctlRowEnd.ValueChanged +=  (sender, args) =>
                                           {
                                               if (ctlRowStart.Value > ctlRowEnd.Value)
                                                   ctlRowStart.Value = ctlRowEnd.Value;
                                           };

            // Opens the menu just under the button's bottom-left corner; both menu entries share
            // OnAddColumnConditionContextMenuClick.
            btnAddColumnCondition.Click +=  (sender, args) => contextMenuStrip1.Show(btnAddColumnCondition, new System.Drawing.Point(0, btnAddColumnCondition.Height));
            btnEditColumnCondition.Click +=  OnButtonEditColumnConditionClick;
            btnRemoveColumnCondition.Click +=  OnButtonRemoveColumnConditionClick;
            // Double-click edits the selected condition; a double-click with no selected item does
            // nothing.
            lstColumnConditions.DoubleClick +=  (sender, args) =>
                                                    {
                                                        var selItem = lstColumnConditions.SelectedItem as ColumnMatchingConditionListItem;
                                                        if (selItem == null)
                                                            return;

                                                        OnButtonEditColumnConditionClickImpl();
                                                    };
            // The Delete key removes the selected condition the same way the Remove button does.
            lstColumnConditions.KeyUp +=  (sender, args) =>
                                              {
                                                  if (args.KeyCode == Keys.Delete)
                                                      OnButtonRemoveColumnConditionClickImpl();
                                              };
            lstColumnConditions.SelectedIndexChanged +=  (sender, args) => EnableDisableButtons();

            // Setting DialogResult on a modal form closes it; Save sets OK only after the check in
            // OnSaveButtonClick passes.
            btnCancel.Click +=  (sender, args) => DialogResult = DialogResult.Cancel;
            btnSave.Click +=    OnSaveButtonClick;

            #endregion
        }

        /// <summary>
        /// The getter builds a new options object from the current controls on every read; the
        /// setter replaces null with default options and pushes them into the controls.
        /// </summary>
        public HideUnhideTableContentOptions Options
        {
            get { return GetOptionsFromUi(); }
            set
            {
                var vv = value ?? new HideUnhideTableContentOptions();
                UpdateUiFromOptions(vv);
            }
        }

        /// <summary>
        /// Edit and Remove are usable only while a condition is selected; called on selection
        /// change and after adds and removals.
        /// </summary>
        private void EnableDisableButtons()
        {
            var somethingSelected = lstColumnConditions.SelectedItem != null;
            btnEditColumnCondition.Enabled = btnRemoveColumnCondition.Enabled = somethingSelected;
        }

        /// <summary>
        /// The sender tells which menu entry was clicked. A header-text condition comes from the
        /// header match dialog. An index condition comes from the indexes dialog, which gets the
        /// default column count of 5 and may return a range. Cancel in either dialog adds nothing.
        /// </summary>
        private void OnAddColumnConditionContextMenuClick(object sender, EventArgs e)
        {
            if (sender == mnuColumnConditionHeaderText)
            {
                using (var dlg = new HideUnhideTableColConditionHeaderMatchDlg())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                        AddColumnConditionHeaderMatch(dlg.HeaderText, dlg.CaseSensitive);
                }
            }
            else if (sender == mnuColumnConditionIndexes)
            {
                using (var dlg = new HideUnhideTableColConditionIndexesDlg(defaultTableColumnCount: TableColCountDefault, canSelectColumnRange: true))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                        AddColumnConditionIndex(dlg.StartColumnIndex, dlg.EndColumnIndex);
                }
            }
        }

        /// <summary>
        /// Routes any exception raised while editing to AppExceptionHandler so it does not escape
        /// the click event.
        /// </summary>
        private void OnButtonEditColumnConditionClick(object sender, EventArgs e)
        {
            try
            {
                OnButtonEditColumnConditionClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnButtonRemoveColumnConditionClick(object sender, EventArgs e)
        {
            try
            {
                OnButtonRemoveColumnConditionClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Edits the selected condition through the matching sub-dialog and writes the result back
        /// into the list. Header-text conditions are changed in place. Index conditions may change
        /// kind, a single index becoming a range or a range becoming a single index; a new
        /// condition object then replaces the old list item.
        /// </summary>
        private void OnButtonEditColumnConditionClickImpl()
        {
            var lvItem = lstColumnConditions.SelectedItem as ColumnMatchingConditionListItem;
            if (lvItem == null)
                return;

            var cond = lvItem.ConditionObject;

            // column having specific header text
            var colCondHeaderText = cond as HideUnhideTableColumnWithHeaderTextExact;
            if (colCondHeaderText != null)
            {
                var success = ModifyColumnConditionHeaderText(colCondHeaderText);
                // Putting the same item back in its slot makes the list box redraw its text from
                // the changed condition's ToString.
                if (success)
                    lstColumnConditions.Items[lstColumnConditions.SelectedIndex] = lvItem;
            }
            else
            {
                // column having specific index
                var colCondIndex = cond as HideUnhideTableColumnWithIndex;
                if (colCondIndex != null)
                {
                    // Opens the indexes dialog with the stored index as start,
                    // TableColCountDefault (5) as the second argument and true as the third; null
                    // means the dialog was cancelled.
                    var indexes = GetModifiedColumnConditionIndexes(colCondIndex.Index, TableColCountDefault, true);

                    if (indexes != null)
                    {
                        // A different start and end turn the single index into a range, e.g. index
                        // 3 edited to 3 through 6 replaces the item with a range condition from 3
                        // to 6.
                        if (indexes.Item1 != indexes.Item2)
                        {
                            // index has changed to a range
                            var newColCondition = new HideUnhideTableColumnWithIndexRange
                                                      {
                                                          StartIndex = indexes.Item1,
                                                          EndIndex = indexes.Item2,
                                                      };
                            var newItemListItem = new ColumnMatchingConditionListItem(newColCondition);
                            lstColumnConditions.Items[lstColumnConditions.SelectedIndex] = newItemListItem;
                        }
                        else
                        {
                            if (indexes.Item1 == colCondIndex.Index) // no change
                                return;

                            colCondIndex.Index = indexes.Item1;
                            lstColumnConditions.Items[lstColumnConditions.SelectedIndex] = lvItem;
                        }
                    }
                }
                else
                {
                    // include a specific range of column indexes
                    var colCondRange = cond as HideUnhideTableColumnWithIndexRange;
                    if (colCondRange != null)
                    {
                        // A range opens the dialog with its own start and end and false as the
                        // third argument.
                        var indexes = GetModifiedColumnConditionIndexes(colCondRange.StartIndex, colCondRange.EndIndex, false);

                        if (indexes != null)
                        {
                            // A range edited to equal ends, e.g. 4 through 4, is replaced by a
                            // single-index condition for column 4.
                            if (indexes.Item1 == indexes.Item2)
                            {
                                // start- and end index are now the same
                                var newColCondition = new HideUnhideTableColumnWithIndex
                                                          {
                                                              Index = indexes.Item1,
                                                          };
                                var newItemListItem = new ColumnMatchingConditionListItem(newColCondition);
                                lstColumnConditions.Items[lstColumnConditions.SelectedIndex] = newItemListItem;

                            }
                            else
                            {
                                // start- and end index are not the same, test wheter they are same as the old ones
                                if (indexes.Item1 == colCondRange.StartIndex && indexes.Item2 == colCondRange.EndIndex)
                                    // no change
                                    return;


                                // An unchanged range has already returned above, so at least one
                                // end differs here and the existing range object is updated in
                                // place.
                                colCondRange.StartIndex = indexes.Item1;
                                colCondRange.EndIndex = indexes.Item2;
                                lstColumnConditions.Items[lstColumnConditions.SelectedIndex] = lvItem;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when the user pressed OK and changed something; the condition is then
        /// updated in place. Cancel, or OK with the same text (compared ordinally) and the same
        /// case flag, returns false and leaves the condition untouched.
        /// </summary>
        private bool ModifyColumnConditionHeaderText(HideUnhideTableColumnWithHeaderTextExact colHeaderCondition)
        {
            string headerText = string.Empty;
            var headerTextCaseSensitive = false;

            using (var dlg = new HideUnhideTableColConditionHeaderMatchDlg())
            {
                dlg.HeaderText = colHeaderCondition.HeaderText;
                dlg.CaseSensitive = colHeaderCondition.CaseSensitive;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    headerText = dlg.HeaderText;
                    headerTextCaseSensitive = dlg.CaseSensitive;
                }
                else
                    return false;
            }

            if (string.Equals(colHeaderCondition.HeaderText, headerText, StringComparison.Ordinal) &&
                colHeaderCondition.CaseSensitive == headerTextCaseSensitive)
                // no change
                return false;

            colHeaderCondition.HeaderText = headerText;
            colHeaderCondition.CaseSensitive = headerTextCaseSensitive;

            return true;
        }

        /// <summary>
        /// Shows the indexes dialog seeded with the given values and returns its start and end as
        /// Item1 and Item2, or null when the dialog closes with anything other than OK.
        /// </summary>
        private Tuple<int, int> GetModifiedColumnConditionIndexes(int startIndexOld, int endIndexOld, bool useExactOption)
        {
            int startIndex, endIndex;

            using (var dlg = new HideUnhideTableColConditionIndexesDlg(startIndexOld, endIndexOld, useExactOption))
            {
                var dialogResult = dlg.ShowDialog();
                if (dialogResult == DialogResult.OK)
                {
                    startIndex = dlg.StartColumnIndex;
                    endIndex = dlg.EndColumnIndex;
                }
                else
                    return null;
            }

            return new Tuple<int, int>(startIndex, endIndex);
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, so this guard makes the Delete key
        /// harmless on an empty or unselected list.
        /// </summary>
        private void OnButtonRemoveColumnConditionClickImpl()
        {
            if (lstColumnConditions.SelectedIndex >= 0)
            {
                lstColumnConditions.Items.RemoveAt(lstColumnConditions.SelectedIndex);
                EnableDisableButtons();
            }
        }

        /// <summary>
        /// Adds a header-text condition unless one with the same text and the same case flag is
        /// already listed. Text is compared ordinally, so letter case counts, and "Name"
        /// case-sensitive and "Name" case-insensitive may both be present.
        /// </summary>
        private void AddColumnConditionHeaderMatch(string headerText, bool matchCase)
        {
            // add only when not yet present
            var alreadyHasHeader = false;
            foreach (ColumnMatchingConditionListItem existingItem in lstColumnConditions.Items.Cast<ColumnMatchingConditionListItem>())
            {
                var existingCondCol = existingItem.ConditionObject as HideUnhideTableColumnWithHeaderTextExact;
                if (existingCondCol != null && string.Equals(existingCondCol.HeaderText, headerText, StringComparison.Ordinal) &&
                                            existingCondCol.CaseSensitive == matchCase)
                {
                    alreadyHasHeader = true;
                    break;
                }
            }

            if (alreadyHasHeader)
                return;

            var newColCondition = new HideUnhideTableColumnWithHeaderTextExact
                                      {
                                          HeaderText = headerText,
                                          CaseSensitive = matchCase,
                                      };
            var newItemListItem = new ColumnMatchingConditionListItem(newColCondition);
            lstColumnConditions.Items.Add(newItemListItem);
            EnableDisableButtons();
        }

        /// <summary>
        /// Adds a single-index condition when start equals end, otherwise a range. Duplicates are
        /// only sought among conditions of the same kind: single against single, and range against
        /// the exact same start and end. A single index lying inside a listed range is therefore
        /// still added.
        /// </summary>
        private void AddColumnConditionIndex(int startColIndex, int endColIndex)
        {
            // add only when not yet present
            var alreadyHasIndex = false;
            foreach (ColumnMatchingConditionListItem existingItem in lstColumnConditions.Items.Cast<ColumnMatchingConditionListItem>())
            {
                if (startColIndex == endColIndex)
                {
                    // try to find single column index (virtual table column, not the physical one, these could be merged cells!)
                    var colConditionIndex = existingItem.ConditionObject as HideUnhideTableColumnWithIndex;
                    if (colConditionIndex != null && colConditionIndex.Index == startColIndex)
                    {
                        alreadyHasIndex = true;
                        break;
                    }
                }

                if (startColIndex != endColIndex)
                {
                    // try to find range of columns
                    var colConditionIndexRange = existingItem.ConditionObject as HideUnhideTableColumnWithIndexRange;
                    if (colConditionIndexRange != null && colConditionIndexRange.StartIndex == startColIndex &&
                                                          colConditionIndexRange.EndIndex == endColIndex)
                    {
                        alreadyHasIndex = true;
                        break;
                    }
                }
            }

            if (alreadyHasIndex)
                return;

            IHideUnhideTableColumnConditions newColCondition;
            // Range ends are stored lowest first: start 7 and end 3 become StartIndex 3 and
            // EndIndex 7.
            if (startColIndex == endColIndex)
            {
                // virtual table single column index
                newColCondition = new HideUnhideTableColumnWithIndex
                                      {
                                          Index = startColIndex,
                                      };
            }
            else
            {
                // virtual table column index range
                newColCondition = new HideUnhideTableColumnWithIndexRange
                                      {
                                          StartIndex = Math.Min(startColIndex, endColIndex),
                                          EndIndex =   Math.Max(endColIndex,   startColIndex),
                                      };
            }

            var newItemListItem = new ColumnMatchingConditionListItem(newColCondition);
            lstColumnConditions.Items.Add(newItemListItem);
            EnableDisableButtons();
        }

        /// <summary>
        /// The only check is that, with specific columns chosen, at least one condition is listed.
        /// On failure a warning is shown, focus moves to Add, and DialogResult stays unset so the
        /// dialog remains open.
        /// </summary>
        private void OnSaveButtonClick(object sender, EventArgs e)
        {
            // ----------------------------------------------------------
            // Validate.

            if (optColumnsSpecific.Checked)
            {
                if (lstColumnConditions.Items.Count == 0)
                {
                    MessageBox.Show(Properties.Resources.HideUnhide_TableOptions_MinOneColumnRequired,
                                    Properties.Resources.AppTitle,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    btnAddColumnCondition.Focus();
                    return;
                }
            }

            // ----------------------------------------------------------

            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Fills every control from the options; null is rejected here, because the Options setter
        /// substitutes defaults before calling.
        /// </summary>
        private void UpdateUiFromOptions(HideUnhideTableContentOptions options)
        {
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            // select table
            var tableScope = options.TableScope;
            // An Invalid scope is shown as all tables.
            if (tableScope == HideUnhideTableScope.Invalid)
                tableScope = HideUnhideTableScope.AllTables;

            JaldeNia.UI.ListHelpers.SelectItemByItemData(cboTables, (int)tableScope, true);

            // The column count is only loaded for the scopes that show it; for all tables the box
            // keeps its current value.
            if (tableScope != HideUnhideTableScope.AllTables)
                ctlTableColCount.Value = options.TableScopeColumnCount;


            // column conditions
            lstColumnConditions.Items.Clear();
            // A null or empty list means all columns; otherwise the list is filled and the
            // specific-columns option is checked.
            if (options.ColumnIncludeConditions != null && options.ColumnIncludeConditions.Count > 0)
            {
                try
                {
                    // BeginUpdate and EndUpdate in try/finally pause repainting while items are
                    // added and resume it even when adding throws, e.g. when a null entry makes
                    // the list item constructor throw.
                    lstColumnConditions.BeginUpdate();

                    foreach (var ruleCondition in options.ColumnIncludeConditions)
                        lstColumnConditions.Items.Add(new ColumnMatchingConditionListItem(ruleCondition));
                }
                finally
                {
                    lstColumnConditions.EndUpdate();
                }

                optColumnsSpecific.Checked = true;
            }
            else
                optColumnsAll.Checked = true;


            // Row scope
            if (options.RowScope == HideUnhideTableRowScope.AllRows)
                optRowsAll.Checked = true;
            else
            {
                // Any row scope other than AllRows is shown as a range.
                optRowRange.Checked = true;

                var rowFrom = options.RowScopeRangeFrom;
                // Non-positive bounds are replaced: a start of 0 becomes 1 and a missing end takes
                // the start, so 0 and 0 show as rows 1 to 1.
                if (rowFrom <= 0)
                    rowFrom = 1;

                var rowTo = options.RowScopeRangeTo;
                // copy rowFrom if there's no user input
                if (rowTo <= 0)
                    rowTo = rowFrom;

                // Start is set before end, and the ValueChanged handlers keep the two ordered, so
                // an inverted pair collapses. From 50 to 20 with the default end of 1000 first
                // gives 50 to 1000; then setting end to 20 pulls start down to 20.
                ctlRowStart.Value = rowFrom;
                ctlRowEnd.Value = rowTo;
            }

            // highlight color
            if (options.FoundTextHighlightColor == null)
            {
                // With no stored color, the checkbox is cleared but the selector is preset to
                // yellow, so ticking the box later already offers a color.
                chkHighlight.Checked = false;

                ctlHighlightColor.SelectedColors = new List<ColorSelector.SelectedColor>
                                                       {
                                                           new ColorSelector.SelectedColor(ColorSelectorColorType.NormalColor, System.Drawing.Color.Yellow)
                                                       };
            }
            else
            {
                chkHighlight.Checked = true;
                ctlHighlightColor.SelectedColors = new List<ColorSelector.SelectedColor>
                                                       {
                                                           options.FoundTextHighlightColor
                                                       };
            }


        }

        /// <summary>
        /// Builds a new options object on each call. Fields for choices that are not active keep
        /// the object's defaults, e.g. the column count when all tables are chosen and the
        /// condition list when all columns are chosen.
        /// </summary>
        private HideUnhideTableContentOptions GetOptionsFromUi()
        {
            var options = new HideUnhideTableContentOptions();

            var tableScope = (HideUnhideTableScope)JaldeNia.UI.ListHelpers.GetSelectedItemData(cboTables, (int)HideUnhideTableScope.AllTables);
            options.TableScope = tableScope;

            if (tableScope != HideUnhideTableScope.AllTables)
            {
                options.TableScopeColumnCount = Convert.ToInt32(ctlTableColCount.Value);
            }


            if (optColumnsSpecific.Checked)
                options.ColumnIncludeConditions = lstColumnConditions.Items.Cast<ColumnMatchingConditionListItem>().Select(li => li.ConditionObject).ToList();

            // Row range values come straight from the two boxes, which the ValueChanged handlers
            // keep ordered.
            if (optRowsAll.Checked)
            {
                options.RowScope = HideUnhideTableRowScope.AllRows;
            }
            else
            {
                options.RowScope = HideUnhideTableRowScope.RowRange;
                options.RowScopeRangeFrom = Convert.ToInt32(ctlRowStart.Value);
                options.RowScopeRangeTo = Convert.ToInt32(ctlRowEnd.Value);
            }

            if (chkHighlight.Checked)
            {
                // Only the first selected color is kept; a null SelectedColors list leaves the
                // highlight color null even with the box ticked.
                options.FoundTextHighlightColor = this.ctlHighlightColor.SelectedColors?[0];
            }

            return options;
        }
    }
}
