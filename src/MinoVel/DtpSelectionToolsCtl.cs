/*
 * Shows the DTP selection commands of one chosen list as a column of DtpCommandCtl controls, and
 * turns clicks on its buttons, its list combo and each command control into events for a separate
 * manager to answer. Most actions follow one pattern: a Before event whose Cancel flag can stop
 * the change, then the control updates its own display and raises After events. Selection, dirty
 * and read-only state live in private fields, and UpdateStatus maps them onto the status label and
 * the button states. CommandsChanged is raised after the shown commands or their hot keys change,
 * so the host can register the hot keys again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.IO;

namespace MinoVel
{
    /// <summary>
    /// The DTP selection tools pane's control: the command lists (a new, unsaved list first) with
    /// their buttons, the command buttons and one DtpCommandCtl per command of the selected list.
    /// DtpSelectionToolsCtlUiManager answers its events.
    /// </summary>
    internal partial class DtpSelectionToolsCtl : UserControl
    {
        /// <summary>
        /// The single "new list" entry, created once and kept first in the combo; FillLists falls
        /// back to it whenever the selected list disappears.
        /// </summary>
        private readonly ToolItemList _newList;
        /// <summary>
        /// Lags behind the combo: it is updated only after BeforeListSelected has let a change
        /// through, so the combo can be reverted to it.
        /// </summary>
        private ToolItemList _selectedList;
        private bool _isDirty;
        private bool _isReadonlyList;
        /// <summary>
        /// While true, OnListSelectedIndexChanged ignores selection changes, so setting the combo
        /// from code raises no Before/After list events.
        /// </summary>
        private bool _updatingLists;

        public event EventHandler AddNewCommand;
        public event EventHandler<RemoveSingleDtpToolsSelCommandActionEventArgs> BeforeRemoveSingleCommand;
        public event CancelEventHandler BeforeClearCommands;
        public event EventHandler<EditDtpToolsSelCommandActionEventArgs> EditCommand;
        public event EventHandler<ExecuteDtpToolsSelCommandActionEventArgs> ExecuteCommand;
        public event EventHandler<CopiedDtpToolsSelCommandActionEventArgs> CopyCommand;
        public event EventHandler<DuplicateDtpToolsSelCommandActionEventArgs> DuplicateCommand;
        public event EventHandler ImportCommands;
        public event EventHandler ExportCommands;
        public event EventHandler ManageCommands;
        public event EventHandler AfterClearCommands;
        public event EventHandler AfterRemoveCommands;
        public event EventHandler AfterUpdateCommand;
        /// <summary>The commands shown, or a hot key of one, changed (the pane registers their hot keys again).</summary>
        public event EventHandler CommandsChanged;

        public event EventHandler ListSaveButtonClick;
        public event EventHandler ListRefreshButtonClick;
        public event EventHandler ListCreateButtonClick;
        public event EventHandler ListOpenButtonClick;
        public event EventHandler ManageListsButtonClick;
        public event CancelEventHandler BeforeListSelected;
        public event EventHandler AfterListSelected;

        public DtpSelectionToolsCtl()
        {
            InitializeComponent();
            _newList = new ToolItemList { Type = ToolItemListType.NewList, Name = Properties.Resources.DtpTools_SelectionTools_NewList };
            // Runs before the SelectedIndexChanged handler is wired, so filling the combo here
            // raises no list events.
            SetLists(null);

            this.btnAdd.Click += (sender, e) => this.AddNewCommand?.Invoke(this, e);
            this.btnImport.Click += (sender, e) => this.ImportCommands?.Invoke(this, e);
            this.btnExport.Click += (sender, e) => this.ExportCommands?.Invoke(this, e);
            this.btnManageCommands.Click += (sender, e) => this.ManageCommands?.Invoke(this, e);
            this.btnClear.Click += OnClearClick;
            this.btnListSave.Click += (sender, e) => this.ListSaveButtonClick?.Invoke(this, e);
            this.btnListRefresh.Click += (sender, e) => this.ListRefreshButtonClick?.Invoke(this, e);
            this.btnListCreate.Click += (sender, e) => this.ListCreateButtonClick?.Invoke(this, e);
            this.btnListOpen.Click += (sender, e) => this.ListOpenButtonClick?.Invoke(this, e);
            this.btnManageLists.Click += (sender, e) => this.ManageListsButtonClick?.Invoke(this, e);
            this.cboLists.SelectedIndexChanged += OnListSelectedIndexChanged;
            this.flpCommands.ClientSizeChanged += (sender, e) => FitCommandControls();
            // Sets the initial label and button states from the default flags: not dirty and not
            // read-only, so Save starts disabled.
            UpdateStatus();
        }

        /// <summary>
        /// The add-in, whose shortcut handling the command editors suspend while open.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public AddinModule AddinModule { get; set; }

        /// <summary>
        /// The lists offered, the new list first.
        /// </summary>
        [Browsable(false)]
        public List<ToolItemList> Lists
        {
            // Returns a new list built from the combo items, so changing the result does not
            // change what the combo offers.
            get { return this.cboLists.Items.Cast<ToolItemList>().ToList(); }
        }

        /// <summary>
        /// The list whose commands are shown; while BeforeListSelected runs, still the previous one.
        /// </summary>
        [Browsable(false)]
        public ToolItemList SelectedList
        {
            get { return _selectedList; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDirty
        {
            get { return _isDirty; }
            set
            {
                _isDirty = value;
                // Refreshes the status label and the Save button's enabled state.
                UpdateStatus();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsReadonlyList
        {
            get { return _isReadonlyList; }
            set
            {
                _isReadonlyList = value;
                // Only controls that already exist are updated here; controls added later take the
                // flag from _isReadonlyList in AddCommandControls.
                foreach (var ctl in CommandControls)
                {
                    ctl.ReadOnly = value;
                }
                UpdateStatus();
            }
        }

        /// <summary>
        /// The commands shown, in order; setting them replaces all.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DtpToolsSelectionCommandBase> Commands
        {
            // Built from the controls in display order, so the result is a new list and editing it
            // does not add or remove controls.
            get { return CommandControls.Select(c => c.CommandInfo.Command).ToList(); }
            set
            {
                // ClearCommands and AddCommandControls each raise CommandsChanged, so setting a
                // non-null value raises it twice; a null value just clears.
                ClearCommands();
                if (value != null)
                {
                    AddCommandControls(value);
                }
            }
        }

        private IEnumerable<DtpCommandCtl> CommandControls
        {
            // OfType skips any control in the panel that is not a command control.
            get { return this.flpCommands.Controls.OfType<DtpCommandCtl>(); }
        }

        public void SetDirtyReadonlyStatus(bool isDirty, bool isReadonly)
        {
            // The field is set directly so that the IsReadonlyList setter refreshes the status
            // only once, for both values.
            _isDirty = isDirty;
            IsReadonlyList = isReadonly;
        }

        #region Lists

        /// <summary>
        /// Offers the new list and the lists given; the selected list stays selected if it is among
        /// them, else the new list is selected.
        /// </summary>
        public void SetLists(List<ToolItemList> lists)
        {
            var items = new List<ToolItemList> { _newList };
            if (lists != null)
            {
                // Null entries and any other NewList-type list are dropped, so _newList stays the
                // only new-list entry.
                items.AddRange(lists.Where(l => l != null && l.Type != ToolItemListType.NewList));
            }
            FillLists(items);
        }

        public void ClearLists()
        {
            // Leaves only the new list; if another list was selected, FillLists selects the new
            // list without raising list events or changing the shown commands.
            FillLists(new List<ToolItemList> { _newList });
        }

        public void AddList(ToolItemList list)
        {
            if (list == null) throw new ArgumentNullException("list");
            // A list already offered is not added again, and adding one does not select it.
            if (!this.cboLists.Items.Contains(list))
            {
                this.cboLists.Items.Add(list);
            }
        }

        /// <summary>
        /// Selects a list as the user would: BeforeListSelected may keep the current one.
        /// </summary>
        public void SelectList(ToolItemList list)
        {
            if (list == null) throw new ArgumentNullException("list");
            // Setting SelectedItem raises SelectedIndexChanged, so this goes through
            // OnListSelectedIndexChanged; choosing the current list does nothing.
            this.cboLists.SelectedItem = list;
        }

        private void FillLists(List<ToolItemList> items)
        {
            // Clearing and refilling the items changes the selection several times; the guard
            // keeps these changes from raising BeforeListSelected.
            _updatingLists = true;
            try
            {
                this.cboLists.BeginUpdate();
                this.cboLists.Items.Clear();
                this.cboLists.Items.AddRange(items.ToArray());
                // A selected list missing from the new items is replaced silently by _newList; no
                // Before or After event is raised, and the commands shown stay as they were.
                if (_selectedList == null || !items.Contains(_selectedList))
                {
                    _selectedList = _newList;
                }
                this.cboLists.SelectedItem = _selectedList;
                this.cboLists.EndUpdate();
            }
            finally
            {
                // Reset in finally, so an exception while filling cannot leave every later user
                // selection ignored.
                _updatingLists = false;
            }
        }

        private void OnListSelectedIndexChanged(object sender, EventArgs e)
        {
            var list = this.cboLists.SelectedItem as ToolItemList;
            // Skips changes made from code, an empty selection and a reselection of the list
            // already shown.
            if (_updatingLists || list == null || list == _selectedList)
            {
                return;
            }
            var args = new CancelEventArgs();
            // A handler can cancel, for example to keep unsaved commands of the current list; it
            // still sees the old list in SelectedList.
            this.BeforeListSelected?.Invoke(this, args);
            if (args.Cancel)
            {
                _updatingLists = true;
                // Puts the combo back on the previous list under the guard, so the revert does not
                // raise the events again.
                this.cboLists.SelectedItem = _selectedList;
                _updatingLists = false;
                return;
            }
            // Saving a new list first adds and selects it; the list chosen is shown again.
            _updatingLists = true;
            this.cboLists.SelectedItem = list;
            _updatingLists = false;
            // Updated only now, so AfterListSelected handlers see the new list in SelectedList
            // while BeforeListSelected handlers saw the old one.
            _selectedList = list;
            this.AfterListSelected?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Commands

        public void ClearCommands()
        {
            this.flpCommands.SuspendLayout();
            // ToList takes a snapshot first, because removing controls while enumerating the live
            // Controls query would change the collection under it.
            foreach (var ctl in CommandControls.ToList())
            {
                this.flpCommands.Controls.Remove(ctl);
                ctl.Dispose();
            }
            this.flpCommands.ResumeLayout();
            // Raised even when no commands were shown.
            this.CommandsChanged?.Invoke(this, EventArgs.Empty);
        }

        public void AddCommand(DtpToolsSelectionCommandBase command)
        {
            if (command == null) throw new ArgumentNullException("command");
            AddCommandControls(new[] { command });
        }

        /// <summary>
        /// Adds the commands not yet in the list, as DtpToolsCommandListMerger.Merge does; true when any was added.
        /// </summary>
        public bool AddCommands(IEnumerable<DtpToolsSelectionCommandBase> commands)
        {
            // Merge appends to the fresh list the Commands getter returns, not to the panel, so
            // only the returned commands become controls. Commands whose signature is already
            // shown are skipped, and a clashing hot key is reset on the command object itself.
            var added = DtpToolsCommandListMerger.Merge(Commands, commands);
            AddCommandControls(added);
            return added.Count > 0;
        }

        private void AddCommandControls(IEnumerable<DtpToolsSelectionCommandBase> commands)
        {
            // Numbers are 1-based and continue from the panel's current control count: with three
            // shown, the first new command gets 4.
            int sequenceNumber = this.flpCommands.Controls.Count;
            this.flpCommands.SuspendLayout();
            foreach (var command in commands)
            {
                var info = new DtpCommandControlInfo { Command = command, SequenceNumber = ++sequenceNumber };
                // Each new control starts with the list's current read-only state and forwards its
                // clicks to the handlers below.
                var ctl = new DtpCommandCtl(info) { ReadOnly = _isReadonlyList };
                ctl.ExecuteClick += OnCommandExecuteClick;
                ctl.EditClick += OnCommandEditClick;
                ctl.DuplicateClick += OnCommandDuplicateClick;
                ctl.CopyToListClick += OnCommandCopyToListClick;
                ctl.RemoveClick += OnCommandRemoveClick;
                this.flpCommands.Controls.Add(ctl);
            }
            this.flpCommands.ResumeLayout();
            // Sizing runs after ResumeLayout so the new controls get the panel's current width;
            // CommandsChanged is raised even for an empty sequence.
            FitCommandControls();
            this.CommandsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void FitCommandControls()
        {
            // Each control fills the panel's inner width but never shrinks below its minimum
            // width: a client width of 400 with padding 5 and 5 gives 390, yet a control with
            // minimum width 420 stays at 420.
            int width = this.flpCommands.ClientSize.Width - this.flpCommands.Padding.Horizontal;
            foreach (var ctl in CommandControls)
            {
                ctl.Width = Math.Max(width, ctl.MinimumSize.Width);
            }
        }

        private void OnClearClick(object sender, EventArgs e)
        {
            var args = new CancelEventArgs();
            this.BeforeClearCommands?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }
            // ClearCommands raises CommandsChanged before AfterClearCommands is raised here.
            ClearCommands();
            this.AfterClearCommands?.Invoke(this, EventArgs.Empty);
        }

        private void OnCommandExecuteClick(object sender, DtpCommandCtlEventArgs e)
        {
            // Only the command is passed on; running it is left to the ExecuteCommand handler.
            this.ExecuteCommand?.Invoke(this, new ExecuteDtpToolsSelCommandActionEventArgs(e.CommandControl.CommandInfo.Command));
        }

        private void OnCommandEditClick(object sender, DtpCommandCtlEventArgs e)
        {
            var args = new EditDtpToolsSelCommandActionEventArgs(e.CommandControl.CommandInfo.Command);
            this.EditCommand?.Invoke(this, args);
            // The handler sets IsUpdated after changing the command; only then is the control's
            // display refreshed and the hot keys registered again, before AfterUpdateCommand.
            if (args.IsUpdated)
            {
                e.CommandControl.UpdateCommandInfo();
                this.CommandsChanged?.Invoke(this, EventArgs.Empty);
                this.AfterUpdateCommand?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The copy starts without the original's hot key and joins the list unless the handler cancels.
        /// </summary>
        private void OnCommandDuplicateClick(object sender, DtpCommandCtlEventArgs e)
        {
            var copy = e.CommandControl.CommandInfo.Command.Clone();
            // Clearing the hot key keeps two commands from sharing one. The copy is added through
            // AddCommand, not through the merger, so it joins even though its signature matches
            // the original.
            copy.ResetHotKey();
            var args = new DuplicateDtpToolsSelCommandActionEventArgs(copy);
            this.DuplicateCommand?.Invoke(this, args);
            if (!args.Cancel)
            {
                AddCommand(copy);
                this.AfterUpdateCommand?.Invoke(this, EventArgs.Empty);
            }
        }

        private void OnCommandCopyToListClick(object sender, DtpCommandCtlEventArgs e)
        {
            // The command stays in this list; the copy is left to the CopyCommand handler.
            this.CopyCommand?.Invoke(this, new CopiedDtpToolsSelCommandActionEventArgs(e.CommandControl.CommandInfo.Command));
        }

        private void OnCommandRemoveClick(object sender, CancellableDtpCommandCtlEventArgs e)
        {
            var args = new RemoveSingleDtpToolsSelCommandActionEventArgs(e.CommandControl.CommandInfo.Command);
            this.BeforeRemoveSingleCommand?.Invoke(this, args);
            if (args.Cancel)
            {
                // Passing the cancel back lets the command control know the removal did not
                // happen.
                e.Cancel = true;
                return;
            }
            this.flpCommands.Controls.Remove(e.CommandControl);
            // disposed once its menu, whose click this is, has finished with it
            if (IsHandleCreated)
            {
                BeginInvoke(new Action(e.CommandControl.Dispose));
            }
            else
            {
                e.CommandControl.Dispose();
            }
            // The remaining commands are numbered again from 1 in display order: removing the
            // second of three leaves 1 and 2.
            int sequenceNumber = 0;
            foreach (var ctl in CommandControls)
            {
                ctl.CommandInfo.SequenceNumber = ++sequenceNumber;
            }
            // CommandsChanged comes before AfterRemoveCommands, so hot keys are registered again
            // before the After handlers run.
            this.CommandsChanged?.Invoke(this, EventArgs.Empty);
            this.AfterRemoveCommands?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        #region Focus after the manager's dialogues

        /// <summary>
        /// Each method puts focus back on the button whose dialogue the manager showed.
        /// </summary>
        public void RefocusSaveButton() { this.btnListSave.Focus(); }
        public void RefocusCreateListButton() { this.btnListCreate.Focus(); }
        public void RefocusOpenListButton() { this.btnListOpen.Focus(); }
        public void RefocusManageListButton() { this.btnManageLists.Focus(); }
        public void RefocusImportButton() { this.btnImport.Focus(); }
        public void RefocusExportButton() { this.btnExport.Focus(); }

        #endregion

        private void UpdateStatus()
        {
            // Read-only takes priority over unsaved changes in the label; with neither, the label
            // is empty.
            this.lblStatus.Text = _isReadonlyList ? Properties.Resources._ToolItemList_Readonly
                : _isDirty ? Properties.Resources._ToolItemList_UnsavedChanges : string.Empty;
            // Save is possible only with unsaved changes in a writable list. Add, Import and Clear
            // are off for read-only lists, while Export and the list buttons stay enabled.
            this.btnListSave.Enabled = _isDirty && !_isReadonlyList;
            this.btnAdd.Enabled = !_isReadonlyList;
            this.btnImport.Enabled = !_isReadonlyList;
            this.btnClear.Enabled = !_isReadonlyList;
        }
    }
}
