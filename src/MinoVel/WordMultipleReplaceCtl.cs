/*
 * Hosts a find/replace item list and a Find All results list, and turns each button, menu and grid
 * action into an event for an outside handler that does the dialogues, file work and document
 * changes. Each grid row keeps its data object in the AuxValue of cell 0 (the item in the item
 * grid, the match record in the results grid), and the visible cells are redrawn from that object.
 * Selection changes on the list combo go through a cancelable Before/After pair. The fields
 * _selectedList and _ignoreListSelection let code set the combo itself without re-entering that
 * pair. Item commands from the toolbar, the double-click and the popup menu all pass through one
 * string-keyed dispatcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using JaldeNia.UI;
using Microsoft.Office.Interop.Word;
using TenTec.Windows.iGridLib;

namespace MinoVel
{
    /// <summary>
    /// The multiple find/replace pane's control: the named list of find/replace items with its
    /// list and item commands, the formatting and highlight of replaced text, the Find Next,
    /// Find All, Replace and Replace All buttons, and the Results tab listing the matches Find All
    /// found (checked ones are replaced or formatted). It raises events for whatever needs a
    /// dialogue, a file or the document; WordMultipleReplaceCtlUiManager answers them.
    /// </summary>
    internal partial class WordMultipleReplaceCtl : UserControl
    {
        /// <summary>
        /// Placeholder entry for a list not yet saved. The constructor adds it first, ClearLists
        /// keeps it, and Lists leaves it out by reference.
        /// </summary>
        private readonly ToolItemList _newList = new ToolItemList { Type = ToolItemListType.NewList };
        /// <summary>
        /// The list last accepted as selected. It can differ from the combo's SelectedItem while
        /// OnListSelectionChanged runs, and it is the value restored when a switch is cancelled.
        /// </summary>
        private ToolItemList _selectedList;
        /// <summary>
        /// Dirty and read-only flags drive only the status label and the Save button, through
        /// UpdateListStatus.
        /// </summary>
        private bool _isDirty;
        private bool _isReadonlyList;
        /// <summary>
        /// True while RunWithoutListEvents runs, so combo changes made by this code don't raise the
        /// list selection events.
        /// </summary>
        private bool _ignoreListSelection;
        private ToolTip _toolTip;
        /// <summary>
        /// Custom replacement formatting, null until set through the property or the editor dialog.
        /// The Change button that edits it is enabled only while the formatting combo is on Custom.
        /// </summary>
        private WordFindReplaceFontFormatting _customFormatting;
        /// <summary>
        /// One grey-text style shared by disabled item rows and by result rows whose match changed.
        /// </summary>
        private readonly iGCellStyle _disabledStyle = new iGCellStyle(true) { ForeColor = System.Drawing.SystemColors.GrayText };

        public event EventHandler ListCreateButtonClick;
        public event EventHandler ListOpenButtonClick;
        public event EventHandler ListSaveButtonClick;
        public event EventHandler ListRefreshButtonClick;
        public event EventHandler ManageListsButtonClick;
        /// <summary>
        /// Handlers can set Cancel to keep the current list. SelectedList still returns the old
        /// list while this event runs.
        /// </summary>
        public event CancelEventHandler BeforeListSelected;
        public event EventHandler AfterListSelected;

        public event EventHandler AddNewTextItem;
        public event EventHandler AddMultipleTextItems;
        public event EventHandler ImportTextItems;
        public event EventHandler ExportTextItems;
        /// <summary>
        /// The handler sets IsUpdated on the args and supplies the edited Item, which then replaces
        /// the row's stored item.
        /// </summary>
        public event EventHandler<EditWordMultipleReplaceTextItemActionEventArgs> EditTextItem;
        public event EventHandler AfterUpdateTextItem;
        public event EventHandler<DuplicateWordMultipleReplaceTextItemActionEventArgs> DuplicateTextItem;
        public event EventHandler<BatchEditWordMultipleReplaceTextItemActionEventArgs> BatchEditTextItems;
        public event EventHandler AfterBatchUpdateTextItems;
        /// <summary>
        /// The handler can set Cancel to keep the rows.
        /// </summary>
        public event EventHandler<RemoveWordMultipleReplaceTextItemActionEventArgs> BeforeRemoveTextItems;
        public event EventHandler AfterRemoveTextItems;
        public event CancelEventHandler BeforeClearTextItems;
        public event EventHandler AfterClearTextItems;
        /// <summary>
        /// Raised before the Disabled flags change; setting Cancel leaves the items untouched.
        /// </summary>
        public event EventHandler<UpdateEnabledStatusWordMultipleReplaceTextItemActionEventArgs> BeforeUpdateEnabledStatus;
        public event EventHandler AfterUpdateEnabledStatus;

        public event EventHandler FindNextButtonClick;
        public event EventHandler ReplaceButtonClick;
        public event EventHandler ReplaceAllButtonClick;

        public event EventHandler FindAllButtonClick;
        public event EventHandler ReplaceSelectedButtonClick;
        public event EventHandler FormatSelectedButtonClick;
        public event EventHandler FormatAllButtonClick;
        public event EventHandler EditResultReplacementClick;
        public event EventHandler ResultSelectionChanged;

        public WordMultipleReplaceCtl()
        {
            // The grids get their columns before any row is added, because UpdateRow and
            // UpdateResultRow write cells by index.
            InitializeComponent();
            SetUpGrid();
            SetUpResultsGrid();

            // The new-list entry is selected before SelectedIndexChanged is hooked further down,
            // so this first selection raises no list events.
            _selectedList = _newList;
            this.cboLists.Items.Add(_newList);
            this.cboLists.SelectedIndex = 0;
            // The combo indices are cast to and from MultipleReplaceFormattingOptions here and in
            // FormattingSettings, so the order of the combo items must match the enum values.
            this.cboFormatting.SelectedIndex = (int)MultipleReplaceFormattingOptions.ItemFormatting;
            this.cboHighlight.SelectedIndex = (int)MultipleReplaceFormattingOptions.ItemFormatting;
            ColorSelectorHelpers.SelectHighlightColor(this.ctlHighlightColor, WdColorIndex.wdYellow);
            // Status and formatting controls are set once here, because their change handlers are
            // hooked only afterwards.
            UpdateListStatus();
            UpdateFormattingControls();

            this.tsbCreateList.Click += (s, e) => ListCreateButtonClick?.Invoke(this, e);
            this.tsbOpenList.Click += (s, e) => ListOpenButtonClick?.Invoke(this, e);
            this.tsbSaveList.Click += (s, e) => ListSaveButtonClick?.Invoke(this, e);
            this.tsbRefreshLists.Click += (s, e) => ListRefreshButtonClick?.Invoke(this, e);
            this.tsbManageLists.Click += (s, e) => ManageListsButtonClick?.Invoke(this, e);
            this.cboLists.SelectedIndexChanged += (s, e) => OnListSelectionChanged();

            // The toolbar buttons pass the same string tags as the popup menu, so each entry point
            // runs the one RunItemCommand path.
            this.tsbAdd.Click += (s, e) => RunItemCommand(AppFindReplaceHelpers.AddNew);
            this.tsbAddMultiple.Click += (s, e) => RunItemCommand(AppFindReplaceHelpers.AddNewMultiple);
            this.tsbEdit.Click += (s, e) => RunItemCommand(AppFindReplaceHelpers.EditSelected);
            this.tsbRemove.Click += (s, e) => RunItemCommand(AppFindReplaceHelpers.RemoveSelected);
            this.tsbClear.Click += (s, e) => RunItemCommand(AppFindReplaceHelpers.Clear);
            this.tsbImport.Click += (s, e) => ImportTextItems?.Invoke(this, e);
            this.tsbExport.Click += (s, e) => ExportTextItems?.Invoke(this, e);
            this.grdItems.DoubleClick += (s, e) => RunItemCommand(AppFindReplaceHelpers.EditSelected);
            this.grdItems.SelectionChanged += (s, e) => UpdateItemButtons();
            // The popup menu is configured again on each opening, from the grid's current rows and
            // selection.
            this.mnuItems.Opening += (s, e) => AppFindReplaceHelpers.ConfigureFindGridPopupMenu(this.mnuItems, this.grdItems);
            // A clicked menu item without a string tag gives null, which matches no case in
            // RunItemCommand and does nothing.
            this.mnuItems.ItemClicked += (s, e) => RunItemCommand(e.ClickedItem.Tag as string);

            this.cboFormatting.SelectedIndexChanged += (s, e) => UpdateFormattingControls();
            this.cboHighlight.SelectedIndexChanged += (s, e) => UpdateFormattingControls();
            this.btnChangeFormatting.Click += (s, e) => EditCustomFormatting();
            this.btnFindNext.Click += (s, e) => FindNextButtonClick?.Invoke(this, e);
            this.btnReplace.Click += (s, e) => ReplaceButtonClick?.Invoke(this, e);
            this.btnReplaceAll.Click += (s, e) => ReplaceAllButtonClick?.Invoke(this, e);
            // Opens the options menu just below the Options button.
            this.btnOptions.Click += (s, e) => this.mnuOptions.Show(this.btnOptions, 0, this.btnOptions.Height);

            this.btnFindAll.Click += (s, e) => FindAllButtonClick?.Invoke(this, e);
            this.btnReplaceSelected.Click += (s, e) => ReplaceSelectedButtonClick?.Invoke(this, e);
            this.btnFormatSelected.Click += (s, e) => FormatSelectedButtonClick?.Invoke(this, e);
            this.btnFormatAll.Click += (s, e) => FormatAllButtonClick?.Invoke(this, e);
            this.grdResults.SelectionChanged += (s, e) => ResultSelectionChanged?.Invoke(this, e);
            // The tooltip text comes from ResultChangeNote for the hovered row's record. With no
            // delegate set the text is null, and no tooltip shows.
            this.grdResults.RequestCellToolTipText += (s, e) => e.Text = ResultChangeNote?.Invoke(GetResult(this.grdResults.Rows[e.RowIndex]));
            // These four menu entries only set the check cells. They raise no event, and
            // CheckedResults reads the new state later.
            this.mnuCheckAll.Click += (s, e) => CheckResults(this.grdResults.Rows.Cast<iGRow>(), true);
            this.mnuUnCheckAll.Click += (s, e) => CheckResults(this.grdResults.Rows.Cast<iGRow>(), false);
            this.mnuCheckSelected.Click += (s, e) => CheckResults(this.grdResults.SelectedRows.Cast<iGRow>(), true);
            this.mnuUnCheckSelected.Click += (s, e) => CheckResults(this.grdResults.SelectedRows.Cast<iGRow>(), false);
            this.mnuEditReplacement.Click += (s, e) => EditResultReplacementClick?.Invoke(this, e);
        }

        #region Properties

        /// <summary>
        /// Setting a ToolTip assigns its texts to the buttons. Setting null stops further
        /// assignment but leaves any texts already given to a previous ToolTip.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            set
            {
                _toolTip = value;
                if (_toolTip == null) return;
                _toolTip.SetToolTip(this.btnFindNext, Properties.Resources.MultipleReplace_Button_FindNext_Tooltip);
                _toolTip.SetToolTip(this.btnReplace, Properties.Resources.MultipleReplace_Button_Replace_Tooltip);
                _toolTip.SetToolTip(this.btnReplaceAll, Properties.Resources.MultipleReplace_Button_ReplaceAll_Tooltip);
                _toolTip.SetToolTip(this.btnFindAll, Properties.Resources.MultipleReplace_Button_FindAll_Tooltip);
                _toolTip.SetToolTip(this.btnReplaceSelected, Properties.Resources.MultipleReplace_Button_ReplaceSelected_Tooltip);
                _toolTip.SetToolTip(this.btnFormatSelected, Properties.Resources.MultipleReplace_Button_FormatSelected_Tooltip);
                _toolTip.SetToolTip(this.btnFormatAll, Properties.Resources.MultipleReplace_Button_FormatAll_Tooltip);
                _toolTip.SetToolTip(this.btnOptions, Properties.Resources.Button_Configure_Tooltip);
                _toolTip.SetToolTip(this.btnChangeFormatting, Properties.Resources.MultipleReplace_FormattingSettings_Button_ChangeFormatting_Tooltip);
            }
        }

        /// <summary>Shows the Options button (smart quotes, minimal replacements).</summary>
        [DefaultValue(true)]
        public bool ShowConfigurationButton
        {
            // The WinForms Visible getter reports effective visibility, so it returns false while
            // the control itself is hidden, even after true was set.
            get { return this.btnOptions.Visible; }
            set { this.btnOptions.Visible = value; }
        }

        public ColorPalette ColorSelectorPalette
        {
            get { return this.ctlHighlightColor.Palette; }
            set { this.ctlHighlightColor.Palette = value; }
        }

        /// <summary>Word's smart quotes are switched off while replacing.</summary>
        public bool DisableSmartQuotes
        {
            get { return this.mnuDisableSmartQuotes.Checked; }
            set { this.mnuDisableSmartQuotes.Checked = value; }
        }

        public bool MinimizeReplacedTextLength
        {
            get { return this.mnuMinimizeReplacements.Checked; }
            set { this.mnuMinimizeReplacements.Checked = value; }
        }

        /// <summary>The formatting and highlight of replaced text, as chosen below the list.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WordMultipleReplaceCustomReplaceSettings FormattingSettings
        {
            get
            {
                // Builds a new settings object on each call from the two combo indices, the custom
                // formatting passed through Clone (null stays null) and the picker's colour.
                return new WordMultipleReplaceCustomReplaceSettings
                {
                    ReplacementFormattingOption = (MultipleReplaceFormattingOptions)this.cboFormatting.SelectedIndex,
                    HighlightingOption = (MultipleReplaceFormattingOptions)this.cboHighlight.SelectedIndex,
                    CustomReplacementFormatting = _customFormatting == null ? null : _customFormatting.Clone(),
                    CustomHighlightColor = ColorSelectorHelpers.GetSelectedHighlightColor(this.ctlHighlightColor)
                };
            }
            set
            {
                // A null value changes nothing. The custom colour is applied even when
                // highlighting isn't Custom; in that case the picker is only disabled.
                if (value == null) return;
                this.cboFormatting.SelectedIndex = (int)value.ReplacementFormattingOption;
                this.cboHighlight.SelectedIndex = (int)value.HighlightingOption;
                _customFormatting = value.CustomReplacementFormatting == null ? null : value.CustomReplacementFormatting.Clone();
                ColorSelectorHelpers.SelectHighlightColor(this.ctlHighlightColor, value.CustomHighlightColor);
                UpdateFormattingControls();
            }
        }

        /// <summary>Every item of the list, disabled ones included, in the list's order.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<WordMultipleReplaceTextItem> TextItems
        {
            // Returns the item objects stored in the rows. Changing one changes what the grid
            // holds, but its cells show the change only after UpdateRow.
            get { return this.grdItems.Rows.Cast<iGRow>().Select(GetItem).ToList(); }
        }

        /// <summary>The lists offered in the selector, without the new-list entry.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<ToolItemList> Lists
        {
            get { return this.cboLists.Items.Cast<ToolItemList>().Where(l => l != _newList).ToList(); }
        }

        /// <summary>The list whose items are shown (the new-list entry when none).</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ToolItemList SelectedList
        {
            get { return _selectedList; }
        }

        /// <summary>Every match listed on the Results tab, in the list's order.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<WordMultipleReplaceMatchListRecord> Results
        {
            get { return this.grdResults.Rows.Cast<iGRow>().Select(GetResult).ToList(); }
        }

        /// <summary>The listed matches whose Process box is checked, in the list's order.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<WordMultipleReplaceMatchListRecord> CheckedResults
        {
            // Relies on cell 0 holding a bool, as SetResults and CheckResults store it; the check
            // cell style keeps the user's edits to that cell.
            get { return this.grdResults.Rows.Cast<iGRow>().Where(r => (bool)r.Cells[0].Value).Select(GetResult).ToList(); }
        }

        /// <summary>The match of the first selected row of the results grid; null when none.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public WordMultipleReplaceMatchListRecord SelectedResult
        {
            // Ordered by row index, so the topmost selected row is returned whatever order the
            // SelectedRows collection has.
            get { return this.grdResults.SelectedRows.Cast<iGRow>().OrderBy(r => r.Index).Select(GetResult).FirstOrDefault(); }
        }

        /// <summary>
        /// Gives the tooltip of a listed match whose range changed or was deleted since it was
        /// found (null while it is as found); such rows are shown greyed.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Func<WordMultipleReplaceMatchListRecord, string> ResultChangeNote { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDirty
        {
            get { return _isDirty; }
            // Each setter refreshes the label and the Save button at once.
            set { _isDirty = value; UpdateListStatus(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadonlyList
        {
            get { return _isReadonlyList; }
            set { _isReadonlyList = value; UpdateListStatus(); }
        }

        #endregion

        #region Lists

        public void SetDirtyReadonlyStatus(bool isDirty, bool isReadonly)
        {
            // Sets both flags and refreshes the status once, instead of twice through the two
            // properties.
            _isDirty = isDirty;
            _isReadonlyList = isReadonly;
            UpdateListStatus();
        }

        public void SetLists(IEnumerable<ToolItemList> lists)
        {
            // Adds to the lists already present; it removes none and leaves the selection as it
            // is. Null and already-listed entries are skipped by AddList.
            if (lists == null) return;
            foreach (ToolItemList list in lists)
            {
                AddList(list);
            }
        }

        public void AddList(ToolItemList list)
        {
            if (list != null && !this.cboLists.Items.Contains(list))
            {
                this.cboLists.Items.Add(list);
            }
        }

        /// <summary>
        /// Removes every list but the new-list entry, which becomes the selected one if the
        /// selected list went. Items are kept.
        /// </summary>
        public void ClearLists()
        {
            RunWithoutListEvents(() =>
            {
                // Removes from the end backwards, so RemoveAt(i) doesn't shift the indices still
                // to be visited. The selection change made here raises no list events.
                for (int i = this.cboLists.Items.Count - 1; i >= 0; i--)
                {
                    if (this.cboLists.Items[i] != _newList) this.cboLists.Items.RemoveAt(i);
                }
                this.cboLists.SelectedItem = _newList;
            });
            // Set after the combo change, because the event guard keeps OnListSelectionChanged
            // from updating it.
            _selectedList = _newList;
        }

        /// <summary>Selects a list without raising the list selection events.</summary>
        public void SelectList(ToolItemList list)
        {
            // Null is ignored. A list not yet in the combo is added, then selected with no
            // Before/After events, and the item grid isn't touched.
            if (list == null) return;
            AddList(list);
            RunWithoutListEvents(() => this.cboLists.SelectedItem = list);
            _selectedList = list;
            UpdateListStatus();
        }

        private void OnListSelectionChanged()
        {
            var target = this.cboLists.SelectedItem as ToolItemList;
            // Returns early while the guard is set, for a combo entry that isn't a ToolItemList,
            // and for reselecting the current list.
            if (_ignoreListSelection || target == null || target == _selectedList) return;

            var args = new CancelEventArgs();
            BeforeListSelected?.Invoke(this, args);
            if (args.Cancel)
            {
                // On cancel the combo goes back to the previous list without raising this handler
                // again.
                RunWithoutListEvents(() => this.cboLists.SelectedItem = _selectedList);
                return;
            }

            // Saving the old list may have added and selected another entry meanwhile.
            RunWithoutListEvents(() => this.cboLists.SelectedItem = target);
            // _selectedList is committed only after the Before handlers ran, so AfterListSelected
            // handlers see the new list.
            _selectedList = target;
            AfterListSelected?.Invoke(this, EventArgs.Empty);
        }

        private void RunWithoutListEvents(Action action)
        {
            // Restores the earlier flag value rather than false, so a nested call doesn't turn the
            // events back on early. The finally block restores it even when the action throws.
            bool ignore = _ignoreListSelection;
            _ignoreListSelection = true;
            try { action(); }
            finally { _ignoreListSelection = ignore; }
        }

        private void UpdateListStatus()
        {
            // Read-only wins over dirty. Example: dirty and read-only shows the read-only text and
            // disables Save; dirty alone shows the unsaved text and enables Save; neither leaves
            // the label empty.
            this.lblListStatus.Text = _isReadonlyList ? Properties.Resources._ToolItemList_Readonly
                : _isDirty ? Properties.Resources._ToolItemList_UnsavedChanges : string.Empty;
            this.tsbSaveList.Enabled = _isDirty && !_isReadonlyList;
        }

        public void RefocusCreateListButton() { RefocusToolStripButton(this.tsbCreateList); }
        public void RefocusOpenListButton() { RefocusToolStripButton(this.tsbOpenList); }
        public void RefocusSaveButton() { RefocusToolStripButton(this.tsbSaveList); }
        public void RefocusManageListButton() { RefocusToolStripButton(this.tsbManageLists); }
        public void RefocusImportButton() { RefocusToolStripButton(this.tsbImport); }
        public void RefocusExportButton() { RefocusToolStripButton(this.tsbExport); }

        private static void RefocusToolStripButton(ToolStripItem button)
        {
            // The owning ToolStrip gets keyboard focus first, so selecting the item inside it
            // takes effect.
            button.Owner.Focus();
            button.Select();
        }

        #endregion

        #region Items

        public void AddTextItem(WordMultipleReplaceTextItem item)
        {
            // A null item is ignored. The new row is appended at the end, and no item event is
            // raised.
            if (item == null) return;
            UpdateRow(this.grdItems.Rows.Add(), item);
            UpdateItemButtons();
        }

        public void AddTextItems(IEnumerable<WordMultipleReplaceTextItem> items)
        {
            if (items == null) return;
            // BeginUpdate and EndUpdate batch the redraw. The finally block ends the update even
            // if a row fails, and null items are skipped.
            this.grdItems.BeginUpdate();
            try
            {
                foreach (WordMultipleReplaceTextItem item in items)
                {
                    if (item != null) UpdateRow(this.grdItems.Rows.Add(), item);
                }
            }
            finally
            {
                this.grdItems.EndUpdate();
            }
            UpdateItemButtons();
        }

        /// <summary>Removes every item; raises no event (callers set the list state).</summary>
        public void ClearTextItems()
        {
            // Called by the Clear command after BeforeClearTextItems, and callable directly with
            // no events.
            this.grdItems.Rows.Clear();
            UpdateItemButtons();
        }

        private void SetUpGrid()
        {
            // Row mode with extended multi-select lets one command act on several items; the grid
            // itself is read-only.
            this.grdItems.RowMode = true;
            this.grdItems.SelectionMode = iGSelectionMode.MultiExtended;
            this.grdItems.RowHeader.Visible = false;
            this.grdItems.ReadOnly = true;
            var readOnly = new iGCellStyle(true) { ReadOnly = iGBool.True };
            // Columns 0, 1 and 2 are find text, replacement and options, in the order UpdateRow
            // writes them. All three share one read-only style.
            foreach (var col in new[] {
                Tuple.Create("find", Properties.Resources.MultipleReplace_ItemGridHeader_FindWhat),
                Tuple.Create("replace", Properties.Resources.MultipleReplace_ItemGridHeader_ReplaceWith),
                Tuple.Create("options", Properties.Resources.MultipleReplace_ItemGridHeader_Options) })
            {
                iGCol gridCol = this.grdItems.Cols.Add(col.Item1, col.Item2);
                gridCol.CellStyle = readOnly;
                gridCol.Width = 90;
            }
            this.grdItems.AutoResizeCols = true;
        }

        private static WordMultipleReplaceTextItem GetItem(iGRow row)
        {
            // The item lives in cell 0's AuxValue; a row filled by other means than UpdateRow
            // would fail this cast.
            return (WordMultipleReplaceTextItem)row.Cells[0].AuxValue;
        }

        private void UpdateRow(iGRow row, WordMultipleReplaceTextItem item)
        {
            // The item is stored first, so GetItem on this row returns it. The cells below are
            // derived from it.
            row.Cells[0].AuxValue = item;
            row.Cells[0].Value = item.FindText;
            // An empty replacement for an item that replaces text shows a placeholder text rather
            // than a blank cell. An empty replacement on an item that doesn't replace text stays
            // blank.
            row.Cells[1].Value = string.IsNullOrEmpty(item.ReplacementText) && WordMultipleReplaceTextItemHelpers.IsTextReplaced(item)
                ? Properties.Resources.MultipleReplace_GridText_NoReplaceText : item.ReplacementText;
            row.Cells[2].Value = WordMultipleReplaceTextItemHelpers.GetReadableSearchOptions(item);
            // Disabled items are greyed. Null drops the row style, so the column styles apply
            // again.
            row.CellStyle = item.Disabled ? _disabledStyle : null;
        }

        private List<iGRow> SelectedRows()
        {
            // Sorted by row index, so the first entry is the topmost selected row (used by Edit
            // and Duplicate).
            return this.grdItems.SelectedRows.Cast<iGRow>().OrderBy(r => r.Index).ToList();
        }

        private void UpdateItemButtons()
        {
            // Edit and Remove need a selected row; Clear and Export need at least one row. Add and
            // Import aren't changed here.
            int selected = this.grdItems.SelectedRows.Count;
            this.tsbEdit.Enabled = selected > 0;
            this.tsbRemove.Enabled = selected > 0;
            this.tsbClear.Enabled = this.grdItems.Rows.Count > 0;
            this.tsbExport.Enabled = this.grdItems.Rows.Count > 0;
        }

        /// <summary>Runs a grid command named by AppFindReplaceHelpers' menu tags.</summary>
        private void RunItemCommand(string command)
        {
            // Both snapshots are taken before any handler runs. The Except-based commands compare
            // these row objects.
            List<iGRow> selected = SelectedRows();
            List<iGRow> all = this.grdItems.Rows.Cast<iGRow>().ToList();
            switch (command)
            {
                case AppFindReplaceHelpers.AddNew:
                    AddNewTextItem?.Invoke(this, EventArgs.Empty);
                    break;
                case AppFindReplaceHelpers.AddNewMultiple:
                    AddMultipleTextItems?.Invoke(this, EventArgs.Empty);
                    break;
                case AppFindReplaceHelpers.EditSelected:
                    // One selected row opens the single-item edit. Several rows run the batch edit
                    // instead. Example: a double-click with 3 rows selected raises
                    // BatchEditTextItems. With none selected, nothing happens.
                    if (selected.Count == 1)
                    {
                        var args = new EditWordMultipleReplaceTextItemActionEventArgs(GetItem(selected[0]));
                        EditTextItem?.Invoke(this, args);
                        if (args.IsUpdated)
                        {
                            UpdateRow(selected[0], args.Item);
                            AfterUpdateTextItem?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    else if (selected.Count > 1)
                    {
                        RunItemCommand(AppFindReplaceHelpers.BatchEditSelected);
                    }
                    break;
                case AppFindReplaceHelpers.BatchEditSelected:
                    if (selected.Count > 1)
                    {
                        var args = new BatchEditWordMultipleReplaceTextItemActionEventArgs(selected.Select(GetItem).ToList());
                        BatchEditTextItems?.Invoke(this, args);
                        // Each selected item is changed in place by ApplyBatchEdit and then
                        // redrawn. Nothing changes unless the handler marks it updated and
                        // supplies UpdateInfo.
                        if (args.Updated && args.UpdateInfo != null)
                        {
                            selected.ForEach(row => { ApplyBatchEdit(GetItem(row), args.UpdateInfo); UpdateRow(row, GetItem(row)); });
                            AfterBatchUpdateTextItems?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    break;
                case AppFindReplaceHelpers.DuplicateSelected:
                    if (selected.Count > 0)
                    {
                        // Only the topmost selected item is duplicated, as a Clone. The control
                        // adds no row itself.
                        DuplicateTextItem?.Invoke(this, new DuplicateWordMultipleReplaceTextItemActionEventArgs(GetItem(selected[0]).Clone()));
                    }
                    break;
                case AppFindReplaceHelpers.RemoveSelected:
                    if (selected.Count > 0)
                    {
                        var args = new RemoveWordMultipleReplaceTextItemActionEventArgs(selected.Select(GetItem).ToList());
                        BeforeRemoveTextItems?.Invoke(this, args);
                        if (!args.Cancel)
                        {
                            // Rows go in descending index order, so each removal leaves the
                            // indices of the rows still to go unchanged. Example: rows 2 and 5 are
                            // removed as 5, then 2.
                            selected.OrderByDescending(r => r.Index).ToList().ForEach(r => this.grdItems.Rows.RemoveAt(r.Index));
                            UpdateItemButtons();
                            AfterRemoveTextItems?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    break;
                case AppFindReplaceHelpers.Clear:
                    // An empty grid raises no events. Otherwise a cancelled BeforeClearTextItems
                    // keeps every row.
                    if (all.Count > 0)
                    {
                        var args = new CancelEventArgs();
                        BeforeClearTextItems?.Invoke(this, args);
                        if (!args.Cancel)
                        {
                            ClearTextItems();
                            AfterClearTextItems?.Invoke(this, EventArgs.Empty);
                        }
                    }
                    break;
                case AppFindReplaceHelpers.EnableSelected: SetEnabled(selected, true); break;
                case AppFindReplaceHelpers.DisableSelected: SetEnabled(selected, false); break;
                case AppFindReplaceHelpers.EnableAll: SetEnabled(all, true); break;
                case AppFindReplaceHelpers.DisableAll: SetEnabled(all, false); break;
                // Acts on every row not in the selection.
                case AppFindReplaceHelpers.EnableAllExceptSelected: SetEnabled(all.Except(selected).ToList(), true); break;
                case AppFindReplaceHelpers.DisableAllExceptSelected: SetEnabled(all.Except(selected).ToList(), false); break;
            }
        }

        private void SetEnabled(List<iGRow> rows, bool enabled)
        {
            // An empty row set raises no events. After a cancel nothing changes; otherwise each
            // item's Disabled flag is set to the opposite of enabled and its row is redrawn to
            // match.
            if (rows.Count == 0) return;
            var args = new UpdateEnabledStatusWordMultipleReplaceTextItemActionEventArgs(enabled, rows.Select(GetItem).ToList());
            BeforeUpdateEnabledStatus?.Invoke(this, args);
            if (args.Cancel) return;
            foreach (iGRow row in rows)
            {
                GetItem(row).Disabled = !enabled;
                UpdateRow(row, GetItem(row));
            }
            AfterUpdateEnabledStatus?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Sets on the item each property the batch edit gives a value for.</summary>
        private static void ApplyBatchEdit(WordMultipleReplaceTextItem item, SimpleFormattableTextItemBatchEditInfo info)
        {
            // A null nullable field means leave that property as it is; only the fields with a
            // value are written.
            if (info.Type.HasValue) item.Type = info.Type.Value;
            if (info.CaseSensitive.HasValue) item.CaseSensitive = info.CaseSensitive.Value;
            if (info.FindWholeWords.HasValue) item.FindWholeWords = info.FindWholeWords.Value;
            if (info.UseWordWildcards.HasValue) item.UseWordWildcards = info.UseWordWildcards.Value;

            // Formatting and highlight fields exist only on the replace-specific info type; for a
            // plain info the method stops here.
            var replaceInfo = info as WordMultipleReplaceTextItemBatchEditInfo;
            if (replaceInfo == null) return;
            if (replaceInfo.UseFindFormatting.HasValue)
                item.FindFormatting = replaceInfo.UseFindFormatting.Value && replaceInfo.FindFormatting != null ? replaceInfo.FindFormatting.Clone() : null;
            if (replaceInfo.UseReplacementFormatting.HasValue)
                item.ReplacementFormatting = replaceInfo.UseReplacementFormatting.Value && replaceInfo.ReplacementFormatting != null ? replaceInfo.ReplacementFormatting.Clone() : null;
            if (replaceInfo.ApplyHighlightColor.HasValue)
                item.HighlightColor = replaceInfo.ApplyHighlightColor.Value ? replaceInfo.HighlightColor ?? WdColorIndex.wdNoHighlight : WdColorIndex.wdNoHighlight;
        }

        #endregion

        #region Results

        /// <summary>Lists the matches on the Results tab, all checked, and shows the tab.</summary>
        public void SetResults(IEnumerable<WordMultipleReplaceMatchListRecord> results)
        {
            // Replaces every earlier result. Each new row starts checked, and the record sits in
            // cell 0's AuxValue next to the check value.
            this.grdResults.BeginUpdate();
            try
            {
                this.grdResults.Rows.Clear();
                foreach (WordMultipleReplaceMatchListRecord result in results)
                {
                    iGRow row = this.grdResults.Rows.Add();
                    row.Cells[0].Value = true;
                    row.Cells[0].AuxValue = result;
                    UpdateResultRow(row);
                }
            }
            finally
            {
                this.grdResults.EndUpdate();
            }
            // Switches to the Results tab after filling the grid.
            this.tabs.SelectedTab = this.tabResults;
        }

        /// <summary>Shows again each listed match's replacement and whether it changed since found.</summary>
        public void RefreshResults()
        {
            // Redraws the text and grey state of each row from its record and ResultChangeNote.
            // The check states stay as they are.
            this.grdResults.Rows.Cast<iGRow>().ToList().ForEach(UpdateResultRow);
        }

        private void SetUpResultsGrid()
        {
            this.grdResults.RowMode = true;
            this.grdResults.SelectionMode = iGSelectionMode.MultiExtended;
            this.grdResults.RowHeader.Visible = false;
            iGCol process = this.grdResults.Cols.Add("process", Properties.Resources.MultipleReplace_ResultsGridHeader_Process);
            // Column 0 is the only editable one: a check box toggled with a single click that
            // CheckedResults reads.
            process.CellStyle = new iGCellStyle(true) { Type = iGCellType.Check, ImageAlign = iGContentAlignment.MiddleCenter, ReadOnly = iGBool.False, SingleClickEdit = iGBool.True };
            process.Width = 60;
            var readOnly = new iGCellStyle(true) { ReadOnly = iGBool.True };
            // Columns 1 to 4 are found text, replacement, options and description, matching the
            // indices UpdateResultRow writes.
            foreach (var col in new[] {
                Tuple.Create("found", Properties.Resources.MultipleReplace_ResultsGridHeader_FoundText),
                Tuple.Create("replacement", Properties.Resources.MultipleReplace_ResultsGridHeader_Replacement),
                Tuple.Create("options", Properties.Resources.MultipleReplace_ResultsGridHeader_Options),
                Tuple.Create("description", Properties.Resources.MultipleReplace_ResultsGridHeader_Description) })
            {
                iGCol gridCol = this.grdResults.Cols.Add(col.Item1, col.Item2);
                gridCol.CellStyle = readOnly;
                gridCol.Width = 90;
            }
            this.grdResults.AutoResizeCols = true;
        }

        private static WordMultipleReplaceMatchListRecord GetResult(iGRow row)
        {
            return (WordMultipleReplaceMatchListRecord)row.Cells[0].AuxValue;
        }

        private void UpdateResultRow(iGRow row)
        {
            WordMultipleReplaceMatchListRecord result = GetResult(row);
            // The match's search item is cast to the replace item type to read its replacement,
            // options and description.
            var item = (WordMultipleReplaceTextItem)result.Match.SearchItem;
            // The replacement shown follows a precedence: the user's edited text, then the match's
            // regex replacement, then the item's own text. Example: no user text and a regex
            // result of "X1" shows "X1".
            string replacement = result.UserReplacementText ?? result.Match.RegexReplacement ?? item.ReplacementText;
            row.Cells[1].Value = result.Match.MatchText;
            row.Cells[2].Value = string.IsNullOrEmpty(replacement) && WordMultipleReplaceTextItemHelpers.IsTextReplaced(item)
                ? Properties.Resources.MultipleReplace_GridText_NoReplaceText : replacement;
            row.Cells[3].Value = WordMultipleReplaceTextItemHelpers.GetReadableSearchOptions(item);
            row.Cells[4].Value = item.Description;
            // A non-null ResultChangeNote result greys the row. With no delegate set every row
            // keeps the normal style.
            row.CellStyle = ResultChangeNote?.Invoke(result) != null ? _disabledStyle : null;
        }

        private static void CheckResults(IEnumerable<iGRow> rows, bool check)
        {
            foreach (iGRow row in rows)
            {
                // Only the cell value changes; no event is raised for this.
                row.Cells[0].Value = check;
            }
        }

        #endregion

        #region Formatting of replaced text

        private void UpdateFormattingControls()
        {
            // The Change button and the colour picker are enabled only when their combo is on
            // Custom; other options disable them.
            this.btnChangeFormatting.Enabled = this.cboFormatting.SelectedIndex == (int)MultipleReplaceFormattingOptions.Custom;
            this.ctlHighlightColor.Enabled = this.cboHighlight.SelectedIndex == (int)MultipleReplaceFormattingOptions.Custom;
        }

        private void EditCustomFormatting()
        {
            try
            {
                // The dialog opens with the current custom formatting. Only OK replaces it, so
                // Cancel keeps the old value.
                using (var dlg = new ReplacementFormattingEditor())
                {
                    dlg.Text = Properties.Resources.MultipleReplace_CustomFormattingEditor_Title;
                    dlg.Prompt = Properties.Resources.MultipleReplace_CustomFormattingEditor_Prompt;
                    dlg.Formatting = _customFormatting;
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                    {
                        _customFormatting = dlg.Formatting;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the dialog go to AppExceptionHandler instead of out of the click
                // handler.
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion
    }
}
