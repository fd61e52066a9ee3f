/*
 * Lets the user reorder, remove, export and import commands in any of the given lists, working on
 * in-memory command lists that are loaded once per list and cached in _commands. Each edit marks
 * the shown list in _changed, and nothing is written until OK. OK saves every changed list except
 * the pane's own and hands the pane's commands back through SelectedListCommands. Callers set
 * SelectedList, Lists and, when needed, SelectedListCommands before showing the dialogue, because
 * OnLoad reads them once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.IO;

namespace MinoVel
{
    /// <summary>
    /// Manages the commands of the DTP selection tools' lists: order, removal, export of some and
    /// import from a file. The pane's list comes back in SelectedListCommands (null when unchanged);
    /// other lists changed here are saved on OK.
    /// </summary>
    internal partial class DtpToolsCommandManagerDlg : Form
    {
        /// <summary>
        /// The working command list for each list opened so far; edits change these lists in place.
        /// </summary>
        private readonly Dictionary<ToolItemList, List<DtpToolsSelectionCommandBase>> _commands = new Dictionary<ToolItemList, List<DtpToolsSelectionCommandBase>>();
        /// <summary>
        /// Lists edited in this dialogue; only these are saved, or returned, on OK.
        /// </summary>
        private readonly HashSet<ToolItemList> _changed = new HashSet<ToolItemList>();
        private ToolItemList _shownList;

        public DtpToolsCommandManagerDlg()
        {
            InitializeComponent();
            this.cboList.SelectedIndexChanged += (sender, e) => ShowList(this.cboList.SelectedItem as ToolItemList);
            this.lvCommands.SelectedIndexChanged += (sender, e) => UpdateButtons();
            this.btnMoveUp.Click += (sender, e) => MoveSelected(-1);
            this.btnMoveDown.Click += (sender, e) => MoveSelected(1);
            this.btnRemoveSel.Click += OnRemoveSelectedClick;
            this.btnExportSel.Click += OnExportSelectedClick;
            this.btnImport.Click += OnImportClick;
            this.btnOK.Click += OnOkClick;
        }

        /// <summary>The pane's list, shown first.</summary>
        public ToolItemList SelectedList { get; set; }

        public Microsoft.Office.Interop.Word.Application AppObject { get; set; }

        public List<ToolItemList> Lists { get; set; }

        /// <summary>
        /// In: the pane's commands when they are not those stored (a new or changed list). Out: the
        /// pane's commands after OK, or null when they were not changed here.
        /// </summary>
        public List<DtpToolsSelectionCommandBase> SelectedListCommands { get; set; }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (SelectedList != null && SelectedListCommands != null)
            {
                // Seeding the cache with a copy of the pane's commands stops GetCommands from
                // loading the stored version of this list.
                _commands[SelectedList] = new List<DtpToolsSelectionCommandBase>(SelectedListCommands);
            }
            var lists = Lists ?? new List<ToolItemList>();
            this.cboList.Items.AddRange(lists.ToArray());
            if (SelectedList != null && !lists.Contains(SelectedList))
            {
                // The pane's list goes first when Lists does not hold it, such as an unsaved new
                // list.
                this.cboList.Items.Insert(0, SelectedList);
            }
            if (this.cboList.Items.Count > 0)
            {
                // Setting the selection raises SelectedIndexChanged, which shows the list's
                // commands.
                this.cboList.SelectedItem = SelectedList ?? this.cboList.Items[0];
            }
            UpdateButtons();
        }

        private List<DtpToolsSelectionCommandBase> GetCommands(ToolItemList list)
        {
            List<DtpToolsSelectionCommandBase> commands;
            // Each list is loaded at most once; later calls return the same cached list, so edits
            // persist while switching between lists.
            if (_commands.TryGetValue(list, out commands))
            {
                return commands;
            }
            commands = new List<DtpToolsSelectionCommandBase>();
            if (list.Type == ToolItemListType.ConfigurationList)
            {
                DtpToolsSelectionItemListHelpers.LoadListFromConfigFile(list.Name, items => { commands.AddRange(items); return true; }, null);
            }
            else if (list.Type == ToolItemListType.ExternalFile)
            {
                try
                {
                    // The command list is still empty at this point, so a null result adds
                    // nothing.
                    commands.AddRange(DtpToolsSelectionItemListHelpers.CreateManager().LoadFromFile(list.FilePath) ?? commands);
                }
                catch (Exception ex)
                {
                    // A load failure is reported, and the list is cached empty rather than loaded
                    // again.
                    AppExceptionHandler.HandleException(ex);
                }
            }
            // Other list types, such as a new list not seeded in OnLoad, start empty.
            _commands[list] = commands;
            return commands;
        }

        private void ShowList(ToolItemList list)
        {
            _shownList = list;
            this.lvCommands.BeginUpdate();
            this.lvCommands.Items.Clear();
            if (list != null)
            {
                int sequenceNumber = 0;
                foreach (var command in GetCommands(list))
                {
                    // The first column numbers the rows from 1; an empty hot key shows as an empty
                    // cell.
                    var item = new ListViewItem(new[] { (++sequenceNumber).ToString(), command.Name,
                        command.HotKey.IsEmpty ? string.Empty : command.HotKey.ToString(), command.Description });
                    // The Tag holds the command itself, which SelectedCommands reads back.
                    item.Tag = command;
                    this.lvCommands.Items.Add(item);
                }
            }
            this.lvCommands.EndUpdate();
            UpdateButtons();
        }

        private bool CanEditShownList
        {
            get { return _shownList != null && !_shownList.IsReadOnly; }
        }

        private List<DtpToolsSelectionCommandBase> SelectedCommands
        {
            get { return this.lvCommands.SelectedItems.Cast<ListViewItem>().Select(i => (DtpToolsSelectionCommandBase)i.Tag).ToList(); }
        }

        private void UpdateButtons()
        {
            bool selected = this.lvCommands.SelectedItems.Count > 0;
            // Editing needs a writable shown list; Move and Remove also need a selection, while
            // Export works on read-only lists too.
            this.btnMoveUp.Enabled = CanEditShownList && selected;
            this.btnMoveDown.Enabled = CanEditShownList && selected;
            this.btnRemoveSel.Enabled = CanEditShownList && selected;
            this.btnExportSel.Enabled = selected;
            this.btnImport.Enabled = CanEditShownList;
        }

        /// <summary>
        /// Moves the selected commands one place up (-1) or down (1) as a block, keeping them selected.
        /// </summary>
        private void MoveSelected(int step)
        {
            var commands = GetCommands(_shownList);
            var selected = SelectedCommands;
            var indexes = selected.Select(c => commands.IndexOf(c)).OrderBy(i => i).ToList();
            // Nothing moves when there is no selection or when the block already touches the end
            // it would move towards.
            if (indexes.Count == 0 || indexes[0] + step < 0 || indexes[indexes.Count - 1] + step >= commands.Count)
            {
                return;
            }
            // The neighbour just outside the block is moved to the block's other end. For rows 2
            // and 3 with step -1, row 1 is removed, the block shifts to rows 1 and 2, and the
            // neighbour is inserted at 3; with step 1, row 4 is removed and inserted at 2, so the
            // block ends at rows 3 and 4.
            int moved = step < 0 ? indexes[0] - 1 : indexes[indexes.Count - 1] + 1;
            var other = commands[moved];
            commands.RemoveAt(moved);
            commands.Insert(step < 0 ? indexes[indexes.Count - 1] : indexes[0], other);
            _changed.Add(_shownList);
            // Showing the list again rebuilds every row, so the selection is restored afterwards
            // from the command objects.
            ShowList(_shownList);
            foreach (ListViewItem item in this.lvCommands.Items)
            {
                item.Selected = selected.Contains((DtpToolsSelectionCommandBase)item.Tag);
            }
        }

        private void OnRemoveSelectedClick(object sender, EventArgs e)
        {
            if (MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_RemoveItems, Properties.Resources.AppTitle,
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            var commands = GetCommands(_shownList);
            foreach (var command in SelectedCommands)
            {
                // Removing the commands directly from the cached list changes the working copy
                // that OK saves or returns.
                commands.Remove(command);
            }
            _changed.Add(_shownList);
            ShowList(_shownList);
        }

        private void OnExportSelectedClick(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog())
            {
                // The selected commands are exported as clones, named after the shown list.
                DtpToolsSelectionItemListHelpers.ExportListToExternalFile(SelectedCommands.Select(c => c.Clone()).ToList(), dialog, false, _shownList.Name);
            }
        }

        private void OnImportClick(object sender, EventArgs e)
        {
            var commands = GetCommands(_shownList);
            using (var dialog = new OpenFileDialog())
            {
                DtpToolsSelectionItemListHelpers.LoadListFromExternalFile(dialog,
                    items => DtpToolsCommandListMerger.Merge(commands, items).Count > 0, () => _changed.Add(_shownList));
            }
            ShowList(_shownList);
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            bool allSaved = true;
            // The pane's own list is not saved here; it goes back to the caller instead.
            foreach (var list in _changed.Where(l => l != SelectedList))
            {
                if (list.Type == ToolItemListType.ConfigurationList || list.Type == ToolItemListType.ExternalFile)
                {
                    // Only configuration and external-file lists are saved; any failed save makes
                    // allSaved false, and the remaining lists are still tried.
                    allSaved &= DtpToolsSelectionItemListHelpers.SaveExistingList(list, _commands[list], true);
                }
            }
            if (!allSaved)
            {
                MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Prompt_SomeListsNotSaved, Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            // Null tells the caller the pane's list was not changed here, even if other lists
            // were.
            SelectedListCommands = SelectedList != null && _changed.Contains(SelectedList) ? _commands[SelectedList] : null;
            // The OK button has no DialogResult of its own, so it is set here, which closes the
            // modal dialogue.
            DialogResult = DialogResult.OK;
        }
    }
}
