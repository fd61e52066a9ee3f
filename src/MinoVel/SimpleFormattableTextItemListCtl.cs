/*
 * Hosts a dropdown of item lists and a multi-select grid in which each row carries a
 * SimpleFormattableTextItem in its first cell's AuxValue; the visible cells only echo that item's
 * description and find text. Buttons and popup-menu commands either raise plain events for the
 * owner to act on, or run a Before/After pair in which the owner may cancel or change the items,
 * after which the control redraws the rows involved. List changes pass through
 * OnListSelectedIndexChanged, which keeps the last accepted index in _listIndex so that a vetoed
 * change can be undone without raising events again. UpdateButtons recomputes which buttons are
 * enabled and is rerun from the property setters, the item methods and the selection handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using JaldeNia.IO;
using MinoVel.Properties;
using TenTec.Windows.iGridLib;

namespace MinoVel
{
    /// <summary>
    /// What the hide/unhide and highlight-apply panels share: the dropdown of item lists with its
    /// buttons, and the grid of text items with its buttons and popup menu. The control keeps the
    /// items and lists it is given; the work (editor dialogues, list files, prompts) is done by a
    /// UI manager through the Before*/After* and button events. The grid's first row is always the
    /// "new list" entry, so there is a list to save unsaved items to.
    /// </summary>
    internal class SimpleFormattableTextItemListCtl : UserControl
    {
        /// <summary>
        /// The permanent first dropdown entry. AddList refuses any other NewList-typed list, and
        /// ClearLists never removes index 0, so this stays the only one.
        /// </summary>
        private readonly ToolItemList _newList = new ToolItemList { Type = ToolItemListType.NewList };
        /// <summary>
        /// While this is true, OnListSelectedIndexChanged returns at once. It is set around
        /// programmatic selection changes that must not reach the owner.
        /// </summary>
        private bool _ignoreListEvents;
        /// <summary>
        /// Index of the last list change the owner accepted. A vetoed change reverts to it, and a
        /// change to this same index is ignored.
        /// </summary>
        private int _listIndex;
        /// <summary>
        /// Feeds only the Save button's enablement. The control never sets it on its own; the owner
        /// does, through IsDirty or SetDirtyReadonlyStatus.
        /// </summary>
        private bool _isDirty;
        private bool _isReadonlyList;
        private bool _showFindNext = true;
        private ToolTip _toolTip;

        public SimpleFormattableTextItemListCtl()
        {
            InitializeComponent();

            lblList.Text = Resources._SearchExpressionListSelector_Label;
            btnListOpen.Text = Resources._SearchExpressionListSelector_Open;
            btnListCreate.Text = Resources._SearchExpressionListSelector_Create;
            btnListSave.Text = Resources.Button_Save;
            btnListRefresh.Text = Resources._SearchExpressionListSelector_Refresh;
            btnManageLists.Text = Resources._SearchExpressionListSelector_Manage;
            btnAdd.Text = Resources.Grid_ButtonText_AddText;
            // The text is markup for a rich-text button: "4", the arrow of the Marlett font, then
            // "more..." in italics. A plain button shows the arrow as a character and drops the tags.
            btnAddMultiple.Text = System.Text.RegularExpressions.Regex.Replace(Resources.Grid_ButtonText_AddMultipleText, "^4|<[^>]*>",
                m => m.Value == "4" ? "\u25B8 " : "");
            btnEdit.Text = Resources.Grid_ButtonText_EditText;
            btnRemove.Text = Resources.Grid_ButtonText_RemoveText;
            btnImport.Text = Resources.Grid_ButtonText_ImportText;
            btnExport.Text = Resources.Grid_ButtonText_ExportText;
            btnFindNext.Text = Resources.Grid_ButtonText_FindText;
            // Column 0 shows the description and column 1 the find text. ShowItem writes them by
            // these positions, and the item object itself lives in column 0's AuxValue.
            grdItems.Cols.Add("description", Resources.HideUnhide_TextGridHeader_Description).Width = 90;
            grdItems.Cols.Add("value", Resources.HideUnhide_TextGridHeader_Value).Width = 150;

            // Added first so it sits at index 0, which matches the initial _listIndex of 0.
            // Selecting it raises SelectedIndexChanged, but the handler sees the same index and
            // returns.
            cboLists.Items.Add(_newList);
            cboLists.SelectedIndex = 0;
            UpdateButtons();
        }

        #region Events

        public event EventHandler AddNewTextItem;
        public event EventHandler AddMultipleTextItems;
        public event EventHandler<EditSimpleTextItemActionEventArgs> EditTextItem;
        public event EventHandler<BatchEditSimpleTextItemActionEventArgs> BatchEditTextItems;
        public event EventHandler<DuplicateSimpleTextItemActionEventArgs> DuplicateTextItem;
        public event EventHandler<RemoveSimpleTextItemActionEventArgs> BeforeRemoveTextItems;
        public event EventHandler<CancelEventArgs> BeforeClearTextItems;
        public event EventHandler<UpdateEnabledStatusSimpleTextItemActionEventArgs> BeforeUpdateEnabledStatus;
        public event EventHandler AfterRemoveTextItems;
        public event EventHandler AfterClearTextItems;
        public event EventHandler AfterUpdateTextItem;
        public event EventHandler AfterBatchUpdateTextItems;
        public event EventHandler AfterUpdateEnabledStatus;
        public event EventHandler ImportTextItems;
        public event EventHandler ExportTextItems;
        public event EventHandler FindNextTextMatchButtonClick;
        public event EventHandler ListOpenButtonClick;
        public event EventHandler ListCreateButtonClick;
        public event EventHandler ListSaveButtonClick;
        public event EventHandler ListRefreshButtonClick;
        public event EventHandler ManageListsButtonClick;
        public event EventHandler<CancelEventArgs> BeforeListSelected;
        public event EventHandler AfterListSelected;

        #endregion

        #region Properties

        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            // Assigning a tooltip registers the texts of seven buttons on it and then calls
            // OnToolTipControlChanged. Assigning null only clears the field.
            set
            {
                _toolTip = value;
                if (_toolTip == null)
                    return;
                _toolTip.SetToolTip(btnAdd, Resources.Grid_ButtonTooltip_Add);
                _toolTip.SetToolTip(btnAddMultiple, Resources.Grid_ButtonTooltip_AddMultiple);
                _toolTip.SetToolTip(btnEdit, Resources.Grid_ButtonTooltip_Edit);
                _toolTip.SetToolTip(btnRemove, Resources.Grid_ButtonTooltip_RemoveSelected);
                _toolTip.SetToolTip(btnFindNext, Resources.Grid_ButtonTooltip_FindNext);
                _toolTip.SetToolTip(btnListSave, Resources.Grid_ButtonTooltip_Save);
                _toolTip.SetToolTip(btnManageLists, Resources.Grid_ButtonTooltip_Manage);
                OnToolTipControlChanged();
            }
        }

        /// <summary>Whether the button that finds the next match of the selected item is shown (the batch tool hides it).</summary>
        public bool ShowFindNextTextMatchButton
        {
            get { return _showFindNext; }
            set { _showFindNext = value; btnFindNext.Visible = value; }
        }

        public List<ToolItemList> Lists
        {
            // A new list on each call, with the new-list entry first; changing it leaves the
            // dropdown untouched.
            get { return cboLists.Items.Cast<ToolItemList>().ToList(); }
        }

        public ToolItemList SelectedList
        {
            get { return cboLists.SelectedItem as ToolItemList; }
        }

        /// <summary>Unsaved changes to the items of the selected list.</summary>
        public bool IsDirty
        {
            get { return _isDirty; }
            set { _isDirty = value; UpdateButtons(); }
        }

        public bool IsReadonlyList
        {
            get { return _isReadonlyList; }
            set { _isReadonlyList = value; UpdateButtons(); }
        }

        /// <summary>The item of the selected row when one row is selected (what the Find button looks for); otherwise null.</summary>
        public SimpleFormattableTextItem SelectedTextItem
        {
            get { return grdItems.SelectedRows.Count == 1 ? GetItem(SelectedRows[0]) : null; }
        }

        /// <summary>All the items, disabled ones included, in grid order.</summary>
        public List<SimpleFormattableTextItem> TextItems
        {
            // The list is new, but the items are the grid's own objects. Changing one therefore
            // changes the grid's item without redrawing its row.
            get { return grdItems.Rows.Cast<iGRow>().Select(GetItem).ToList(); }
        }

        #endregion

        #region Lists

        /// <summary>
        /// The field is set directly so that UpdateButtons runs once, through the IsReadonlyList
        /// setter, with both new values.
        /// </summary>
        public void SetDirtyReadonlyStatus(bool dirty, bool readOnly)
        {
            _isDirty = dirty;
            IsReadonlyList = readOnly;
        }

        /// <summary>
        /// Ignores null, lists already in the dropdown and any NewList-typed list.
        /// </summary>
        public void AddList(ToolItemList list)
        {
            if (list != null && list.Type != ToolItemListType.NewList && !cboLists.Items.Contains(list))
                cboLists.Items.Add(list);
        }

        /// <summary>
        /// Adds to the lists already present without removing any; call ClearLists first to replace
        /// them. A null argument adds nothing.
        /// </summary>
        public void SetLists(IEnumerable<ToolItemList> lists)
        {
            foreach (var list in lists ?? Enumerable.Empty<ToolItemList>())
                AddList(list);
        }

        /// <summary>Removes every list but the "new list" entry, which is selected without the selection events.</summary>
        public void ClearLists()
        {
            // Index 0 is selected before the others are removed, so a removed entry is never the
            // selection. Neither BeforeListSelected nor AfterListSelected fires, and the buttons
            // are not recomputed here.
            try
            {
                _ignoreListEvents = true;
                cboLists.SelectedIndex = 0;
                while (cboLists.Items.Count > 1)
                    cboLists.Items.RemoveAt(1);
                _listIndex = 0;
            }
            finally
            {
                _ignoreListEvents = false;
            }
        }

        /// <summary>Selects a list as the user would: BeforeListSelected and AfterListSelected are raised.</summary>
        public void SelectList(ToolItemList list)
        {
            // A list that is not in the dropdown is ignored. Selecting the list that is already
            // selected does nothing, and a veto in BeforeListSelected reverts the selection.
            int index = cboLists.Items.IndexOf(list);
            if (index >= 0)
                cboLists.SelectedIndex = index;
        }

        #endregion

        #region Items

        public void AddTextItem(SimpleFormattableTextItem item)
        {
            if (item == null)
                return;
            // The item object itself, not a copy, is stored in column 0's AuxValue, where GetItem
            // reads it back. ShowItem then fills the visible cells from it.
            iGRow row = grdItems.Rows.Add();
            row.Cells[0].AuxValue = item;
            ShowItem(row);
            UpdateButtons();
        }

        public void AddTextItems(IEnumerable<SimpleFormattableTextItem> items)
        {
            // BeginUpdate holds back grid redraws until EndUpdate, which the finally block runs
            // even if the enumeration throws. UpdateButtons still runs once for each item.
            grdItems.BeginUpdate();
            try
            {
                foreach (var item in items ?? Enumerable.Empty<SimpleFormattableTextItem>())
                    AddTextItem(item);
            }
            finally
            {
                grdItems.EndUpdate();
            }
        }

        public void ClearTextItems()
        {
            // Raises no events. The popup's Clear command goes through ClearAllItems instead,
            // which asks the owner first.
            grdItems.Rows.Clear();
            UpdateButtons();
        }

        private static SimpleFormattableTextItem GetItem(iGRow row)
        {
            // The cast throws if AuxValue holds anything else; AddTextItem gives every row it
            // creates an item.
            return (SimpleFormattableTextItem)row.Cells[0].AuxValue;
        }

        private List<iGRow> SelectedRows
        {
            // Sorted by ascending row index, so callers get the rows in grid order.
            get { return grdItems.SelectedRows.Cast<iGRow>().OrderBy(r => r.Index).ToList(); }
        }

        /// <summary>Shows an item's texts; a disabled item is greyed.</summary>
        private void ShowItem(iGRow row)
        {
            var item = GetItem(row);
            row.Cells[0].Value = item.Description;
            row.Cells[1].Value = item.FindText;
            // A new style replaces whatever style the row had. Color.Empty leaves the grid's
            // default text colour.
            row.CellStyle = new iGCellStyle(true) { ForeColor = item.Disabled ? SystemColors.GrayText : Color.Empty };
        }

        /// <summary>
        /// Does nothing unless exactly one row is selected and the owner handles EditTextItem. The
        /// row is redrawn from the same object, so the owner must change that item in place and set
        /// IsUpdated; replacing the item would not show in the grid.
        /// </summary>
        private void EditSelectedItem()
        {
            var rows = SelectedRows;
            if (rows.Count != 1 || EditTextItem == null)
                return;
            var args = new EditSimpleTextItemActionEventArgs(GetItem(rows[0]));
            EditTextItem(this, args);
            if (args.IsUpdated)
            {
                ShowItem(rows[0]);
                AfterUpdateTextItem?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Needs at least two selected rows. In UpdateInfo, a null field means "leave as is": for
        /// example, Type set and CaseSensitive null changes every item's type but keeps each one's
        /// case flag. Only type, case, whole words and wildcards are applied, and they go to
        /// args.Items while the selected rows are redrawn.
        /// </summary>
        private void BatchEditSelectedItems()
        {
            var rows = SelectedRows;
            if (rows.Count < 2 || BatchEditTextItems == null)
                return;
            var args = new BatchEditSimpleTextItemActionEventArgs(rows.Select(GetItem).ToList());
            BatchEditTextItems(this, args);
            var info = args.UpdateInfo;
            if (!args.Updated || info == null)
                return;
            foreach (var item in args.Items)
            {
                item.Type = info.Type ?? item.Type;
                item.CaseSensitive = info.CaseSensitive ?? item.CaseSensitive;
                item.FindWholeWords = info.FindWholeWords ?? item.FindWholeWords;
                item.UseWordWildcards = info.UseWordWildcards ?? item.UseWordWildcards;
            }
            rows.ForEach(ShowItem);
            AfterBatchUpdateTextItems?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The owner can cancel the removal in BeforeRemoveTextItems. Rows are then removed from
        /// the bottom up, so the indices of the rows still to go do not shift.
        /// </summary>
        private void RemoveSelectedItems()
        {
            var rows = SelectedRows;
            if (rows.Count == 0)
                return;
            var args = new RemoveSimpleTextItemActionEventArgs(rows.Select(GetItem).ToList());
            BeforeRemoveTextItems?.Invoke(this, args);
            if (args.Cancel)
                return;
            for (int i = rows.Count - 1; i >= 0; i--)
                grdItems.Rows.RemoveAt(rows[i].Index);
            UpdateButtons();
            AfterRemoveTextItems?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The owner can veto the clear in BeforeClearTextItems; AfterClearTextItems fires only
        /// when the clear actually happens.
        /// </summary>
        private void ClearAllItems()
        {
            var args = new CancelEventArgs();
            BeforeClearTextItems?.Invoke(this, args);
            if (args.Cancel)
                return;
            ClearTextItems();
            AfterClearTextItems?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The rows are materialised once, so the event and the change cover the same rows.
        /// Disabled is set to the inverse of enabled, and ShowItem greys or ungreys each row. For
        /// example, DisableAllExceptSelected with 5 rows and 2 of them selected passes the other 3.
        /// </summary>
        private void SetEnabled(bool enabled, IEnumerable<iGRow> rows)
        {
            var list = rows.ToList();
            var args = new UpdateEnabledStatusSimpleTextItemActionEventArgs(enabled, list.Select(GetItem).ToList());
            BeforeUpdateEnabledStatus?.Invoke(this, args);
            if (args.Cancel)
                return;
            foreach (var row in list)
            {
                GetItem(row).Disabled = !enabled;
                ShowItem(row);
            }
            AfterUpdateEnabledStatus?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Runs a command of the popup menu (its tags are AppFindReplaceHelpers' constants).</summary>
        private void RunMenuCommand(string tag)
        {
            // Both row lists are captured before the command runs, and tags that are not listed
            // here are ignored. Duplicate hands the owner a clone, so changing it leaves the
            // original row's item alone.
            var all = grdItems.Rows.Cast<iGRow>().ToList();
            var selected = SelectedRows;
            switch (tag)
            {
                case AppFindReplaceHelpers.AddNew: AddNewTextItem?.Invoke(this, EventArgs.Empty); break;
                case AppFindReplaceHelpers.AddNewMultiple: AddMultipleTextItems?.Invoke(this, EventArgs.Empty); break;
                case AppFindReplaceHelpers.EditSelected: EditSelectedItem(); break;
                case AppFindReplaceHelpers.BatchEditSelected: BatchEditSelectedItems(); break;
                case AppFindReplaceHelpers.RemoveSelected: RemoveSelectedItems(); break;
                case AppFindReplaceHelpers.Clear: ClearAllItems(); break;
                case AppFindReplaceHelpers.DuplicateSelected:
                    if (selected.Count == 1)
                        DuplicateTextItem?.Invoke(this, new DuplicateSimpleTextItemActionEventArgs(GetItem(selected[0]).Clone()));
                    break;
                case AppFindReplaceHelpers.EnableSelected: SetEnabled(true, selected); break;
                case AppFindReplaceHelpers.DisableSelected: SetEnabled(false, selected); break;
                case AppFindReplaceHelpers.EnableAll: SetEnabled(true, all); break;
                case AppFindReplaceHelpers.DisableAll: SetEnabled(false, all); break;
                case AppFindReplaceHelpers.EnableAllExceptSelected: SetEnabled(true, all.Except(selected)); break;
                case AppFindReplaceHelpers.DisableAllExceptSelected: SetEnabled(false, all.Except(selected)); break;
            }
        }

        #endregion

        #region Focus after the manager's dialogues

        public void RefocusOpenListButton() { btnListOpen.Focus(); }
        public void RefocusCreateListButton() { btnListCreate.Focus(); }
        public void RefocusSaveButton() { btnListSave.Focus(); }
        public void RefocusManageListButton() { btnManageLists.Focus(); }
        public void RefocusImportButton() { btnImport.Focus(); }
        public void RefocusExportButton() { btnExport.Focus(); }

        #endregion

        /// <summary>Lets a derived panel set its own tooltips when the tooltip control arrives.</summary>
        protected virtual void OnToolTipControlChanged()
        {
        }

        /// <summary>
        /// Save needs unsaved changes, a writable list and a selected entry that is not a
        /// separator. Edit and Find need exactly one selected row, Remove needs at least one, and
        /// Export needs any row at all. The other buttons are never changed here.
        /// </summary>
        private void UpdateButtons()
        {
            var list = SelectedList;
            btnListSave.Enabled = _isDirty && !_isReadonlyList && list != null && list.Type != ToolItemListType.Separator;
            int selected = grdItems.SelectedRows.Count;
            btnEdit.Enabled = selected == 1;
            btnRemove.Enabled = selected > 0;
            btnFindNext.Enabled = selected == 1;
            btnExport.Enabled = grdItems.Rows.Count > 0;
        }

        private void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            // Returning on an unchanged index also swallows the event that the revert below
            // raises.
            if (_ignoreListEvents || cboLists.SelectedIndex == _listIndex)
                return;
            var args = new CancelEventArgs();
            BeforeListSelected?.Invoke(this, args);
            if (args.Cancel)
            {
                // The previous list stays selected, silently.
                _ignoreListEvents = true;
                cboLists.SelectedIndex = _listIndex;
                _ignoreListEvents = false;
                return;
            }
            // Recorded before AfterListSelected, so a later veto reverts to this list.
            _listIndex = cboLists.SelectedIndex;
            AfterListSelected?.Invoke(this, EventArgs.Empty);
            UpdateButtons();
        }

        /// <summary>
        /// One handler for all twelve buttons. Edit and Remove apply the same selection checks as
        /// the popup menu; the other buttons only pass the click on to the owner.
        /// </summary>
        private void OnButtonClick(object sender, EventArgs e)
        {
            if (sender == btnAdd) AddNewTextItem?.Invoke(this, e);
            else if (sender == btnAddMultiple) AddMultipleTextItems?.Invoke(this, e);
            else if (sender == btnEdit) EditSelectedItem();
            else if (sender == btnRemove) RemoveSelectedItems();
            else if (sender == btnImport) ImportTextItems?.Invoke(this, e);
            else if (sender == btnExport) ExportTextItems?.Invoke(this, e);
            else if (sender == btnFindNext) FindNextTextMatchButtonClick?.Invoke(this, e);
            else if (sender == btnListOpen) ListOpenButtonClick?.Invoke(this, e);
            else if (sender == btnListCreate) ListCreateButtonClick?.Invoke(this, e);
            else if (sender == btnListSave) ListSaveButtonClick?.Invoke(this, e);
            else if (sender == btnListRefresh) ListRefreshButtonClick?.Invoke(this, e);
            else if (sender == btnManageLists) ManageListsButtonClick?.Invoke(this, e);
        }

        #region Designer

        private Label lblList;
        private ComboBox cboLists;
        private FlowLayoutPanel pnlListButtons;
        private Button btnListOpen;
        private Button btnListCreate;
        private Button btnListSave;
        private Button btnListRefresh;
        private Button btnManageLists;
        private iGrid grdItems;
        private ContextMenuStrip mnuItems;
        private FlowLayoutPanel pnlItemButtons;
        private Button btnAdd;
        private Button btnAddMultiple;
        private Button btnEdit;
        private Button btnRemove;
        private Button btnImport;
        private Button btnExport;
        private Button btnFindNext;
        /// <summary>Where a derived panel puts its options, below the items.</summary>
        protected Panel pnlOptions;

        /// <summary>
        /// Docked controls are laid out from the last one added to the first. The label, dropdown
        /// and list buttons therefore stack from the top, the options panel sits at the very bottom
        /// with the item buttons above it, and the grid, added first, fills whatever is left. Menu
        /// clicks are posted with BeginInvoke, so each command runs only after ItemClicked has
        /// returned.
        /// </summary>
        private void InitializeComponent()
        {
            lblList = new Label();
            cboLists = new ComboBox();
            pnlListButtons = new FlowLayoutPanel();
            btnListOpen = new Button();
            btnListCreate = new Button();
            btnListSave = new Button();
            btnListRefresh = new Button();
            btnManageLists = new Button();
            grdItems = new iGrid();
            mnuItems = new ContextMenuStrip();
            pnlItemButtons = new FlowLayoutPanel();
            btnAdd = new Button();
            btnAddMultiple = new Button();
            btnEdit = new Button();
            btnRemove = new Button();
            btnImport = new Button();
            btnExport = new Button();
            btnFindNext = new Button();
            pnlOptions = new Panel();
            SuspendLayout();
            // 
            // lblList
            // 
            lblList.AutoSize = true;
            lblList.Dock = DockStyle.Top;
            lblList.Name = "lblList";
            lblList.Padding = new Padding(0, 4, 0, 2);
            // 
            // cboLists
            // 
            cboLists.Dock = DockStyle.Top;
            cboLists.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLists.Name = "cboLists";
            cboLists.TabIndex = 0;
            cboLists.SelectedIndexChanged += OnListSelectedIndexChanged;
            // 
            // pnlListButtons
            // 
            pnlListButtons.AutoSize = true;
            pnlListButtons.Dock = DockStyle.Top;
            pnlListButtons.Name = "pnlListButtons";
            pnlListButtons.TabIndex = 1;
            pnlListButtons.Controls.AddRange(new Control[] { btnListOpen, btnListCreate, btnListSave, btnListRefresh, btnManageLists });
            foreach (Button button in new[] { btnListOpen, btnListCreate, btnListSave, btnListRefresh, btnManageLists,
                btnAdd, btnAddMultiple, btnEdit, btnRemove, btnImport, btnExport, btnFindNext })
            {
                button.AutoSize = true;
                button.UseVisualStyleBackColor = true;
                button.Click += OnButtonClick;
            }
            btnListOpen.Name = "btnListOpen";
            btnListCreate.Name = "btnListCreate";
            btnListSave.Name = "btnListSave";
            btnListRefresh.Name = "btnListRefresh";
            btnManageLists.Name = "btnManageLists";
            // 
            // grdItems
            // 
            grdItems.ContextMenuStrip = mnuItems;
            grdItems.Dock = DockStyle.Fill;
            grdItems.Name = "grdItems";
            grdItems.RowMode = true;
            grdItems.SelectionMode = iGSelectionMode.MultiExtended;
            grdItems.TabIndex = 2;
            grdItems.DoubleClick += (sender, e) => EditSelectedItem();
            grdItems.SelectionChanged += (sender, e) => UpdateButtons();
            // 
            // mnuItems
            // 
            mnuItems.Name = "mnuItems";
            mnuItems.Opening += (sender, e) => AppFindReplaceHelpers.ConfigureFindGridPopupMenu(mnuItems, grdItems);
            mnuItems.ItemClicked += (sender, e) => BeginInvoke((Action<string>)RunMenuCommand, e.ClickedItem.Tag as string);
            // 
            // pnlItemButtons
            // 
            pnlItemButtons.AutoSize = true;
            pnlItemButtons.Dock = DockStyle.Bottom;
            pnlItemButtons.Name = "pnlItemButtons";
            pnlItemButtons.TabIndex = 3;
            pnlItemButtons.Controls.AddRange(new Control[] { btnAdd, btnAddMultiple, btnEdit, btnRemove, btnImport, btnExport, btnFindNext });
            btnAdd.Name = "btnAdd";
            btnAddMultiple.Name = "btnAddMultiple";
            btnEdit.Name = "btnEdit";
            btnRemove.Name = "btnRemove";
            btnImport.Name = "btnImport";
            btnExport.Name = "btnExport";
            btnFindNext.Name = "btnFindNext";
            // 
            // pnlOptions
            // 
            pnlOptions.AutoSize = true;
            pnlOptions.Dock = DockStyle.Bottom;
            pnlOptions.Name = "pnlOptions";
            pnlOptions.TabIndex = 4;
            // 
            // SimpleFormattableTextItemListCtl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(grdItems);
            Controls.Add(pnlItemButtons);
            Controls.Add(pnlOptions);
            Controls.Add(pnlListButtons);
            Controls.Add(cboLists);
            Controls.Add(lblList);
            Name = "SimpleFormattableTextItemListCtl";
            Size = new Size(260, 480);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
