/*
 * Lets the user rename or delete a tool's saved lists, writing each change through ListManager at
 * once. ListManager and SelectedList must be set before the form loads, since Load fills the list
 * box from LoadConfigurationLists, leaving out internal lists and sorting by name regardless of
 * case. The list given as SelectedList is matched by name, ignoring case. After a rename,
 * SelectedList points at the renamed object; after a delete it is null, which
 * SelectedListAfterRename reports. IsDirty becomes true after each successful rename or delete.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.IO;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Manages a tool's configuration lists: renames and deletes them through the tool's
    /// IToolItemListManager. Each change is written at once; IsDirty tells the caller to reload.
    /// </summary>
    internal class ToolItemListManagerDlg : Form
    {
        private readonly ListBox lstLists = new ListBox();
        private readonly Button btnRename = new Button();
        private readonly Button btnDelete = new Button();
        private readonly Button btnClose = new Button();
        private IToolItemListManager _listManager;
        private ToolItemList _selectedList;

        public ToolItemListManagerDlg()
        {
            Font = SystemFonts.MessageBoxFont;
            Text = Resources.Grid_ButtonText_ManageLists;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 300);
            MinimumSize = new Size(300, 220);

            lstLists.SetBounds(12, 12, 280, 276);
            lstLists.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lstLists.IntegralHeight = false;
            // Rename and Remove are enabled only while an item is selected.
            lstLists.SelectedIndexChanged += (sender, e) => btnRename.Enabled = btnDelete.Enabled = lstLists.SelectedItem != null;
            lstLists.DoubleClick += (sender, e) => RenameSelectedList();

            SetButton(btnRename, Resources.FindReplace_ListEditor_Button_Rename_Caption, 12, (sender, e) => RenameSelectedList());
            SetButton(btnDelete, Resources.Button_Remove, 44, (sender, e) => DeleteSelectedList());
            // Close starts at top 263 and is anchored bottom-right, so it stays at the foot of the
            // 300-high client area as the form grows. Its Cancel result and CancelButton let Esc
            // close the dialog.
            SetButton(btnClose, Resources.Button_Close, 263, (sender, e) => Close());
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            CancelButton = btnClose;

            Controls.Add(lstLists);
            Load += (sender, e) => LoadLists();
        }

        /// <summary>
        /// Places a button in the right-hand column at x 300, 88 by 25, at the given top, anchored
        /// top-right so it follows the right edge when the form widens.
        /// </summary>
        private void SetButton(Button button, string text, int top, EventHandler onClick)
        {
            button.Text = text;
            button.SetBounds(300, top, 88, 25);
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.Click += onClick;
            Controls.Add(button);
        }

        public IToolItemListManager ListManager
        {
            get { return _listManager; }
            set { _listManager = value; }
        }

        /// <summary>
        /// The list to preselect (matched by name).
        /// </summary>
        public ToolItemList SelectedList
        {
            get { return _selectedList; }
            set { _selectedList = value; }
        }

        /// <summary>
        /// The preselected list with its new name if it was renamed; null if it was deleted.
        /// </summary>
        public ToolItemList SelectedListAfterRename
        {
            get { return _selectedList; }
        }

        /// <summary>
        /// Whether any list was renamed or deleted.
        /// </summary>
        public bool IsDirty { get; private set; }

        private ToolItemList CurrentList
        {
            get { return lstLists.SelectedItem as ToolItemList; }
        }

        private void LoadLists()
        {
            lstLists.Items.Clear();
            if (_listManager == null) return;

            // A null result from LoadConfigurationLists is treated as no lists.
            var lists = _listManager.LoadConfigurationLists() ?? new System.Collections.Generic.List<ToolItemList>();
            lstLists.Items.AddRange(lists.Where(l => !l.IsInternal).OrderBy(l => l.Name, StringComparer.CurrentCultureIgnoreCase).ToArray());
            // The preselected list is found by name, ignoring case, not by reference. Without a
            // match the first item is selected, and with no items nothing is.
            ToolItemList preselected = _selectedList == null ? null
                : lstLists.Items.Cast<ToolItemList>().FirstOrDefault(l => string.Equals(l.Name, _selectedList.Name, StringComparison.OrdinalIgnoreCase));
            if (preselected != null) lstLists.SelectedItem = preselected;
            else if (lstLists.Items.Count > 0) lstLists.SelectedIndex = 0;
            btnRename.Enabled = btnDelete.Enabled = lstLists.SelectedItem != null;
        }

        private bool IsPreselected(ToolItemList list)
        {
            // False when no list was preselected.
            return _selectedList != null && string.Equals(list.Name, _selectedList.Name, StringComparison.OrdinalIgnoreCase);
        }

        private void RenameSelectedList()
        {
            ToolItemList list = CurrentList;
            if (list == null) return;

            // Recorded before the rename, so the match uses the name the list had when it was
            // chosen.
            bool wasPreselected = IsPreselected(list);
            using (var dlg = new InputBox(false, false, false))
            {
                dlg.Title = Resources._Std_Prompt_ListRename_Title;
                dlg.Prompt = Resources._Std_Prompt_ListRename_PromptText;
                dlg.Answer = list.Name;
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                // Characters not allowed in file names are dropped, then surrounding spaces and
                // trailing dots. For example, " Old:List. " becomes "OldList". An empty result or
                // an unchanged name ends without any change.
                string newName = new string(dlg.Answer.Where(c => !System.IO.Path.GetInvalidFileNameChars().Contains(c)).ToArray()).Trim().TrimEnd('.');
                if (string.IsNullOrEmpty(newName) || newName == list.Name) return;

                // On failure a warning is shown and nothing else changes; IsDirty and SelectedList
                // keep their values.
                if (!_listManager.RenameList(list, newName))
                {
                    MessageBox.Show(this, Resources.ListManager_Prompt_ListRenameFailure, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            IsDirty = true;
            // SelectedList is set to the renamed object, so SelectedListAfterRename returns it
            // rather than the object the caller passed in.
            if (wasPreselected) _selectedList = list;
            // Assigning the item to its own slot makes the list box take it again and redraw its
            // text.
            lstLists.Items[lstLists.SelectedIndex] = list;
        }

        private void DeleteSelectedList()
        {
            ToolItemList list = CurrentList;
            if (list == null) return;

            // Nothing is deleted unless the user answers Yes.
            if (MessageBox.Show(this, Resources.ListManager_Prompt_ConfirmListDelete, Resources.AppTitle,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            if (!_listManager.DeleteList(list))
            {
                MessageBox.Show(this, Resources.ListManager_Prompt_ListDeleteFailure, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            IsDirty = true;
            // Compared by name, so deleting the list that matches SelectedList clears it to null.
            if (IsPreselected(list)) _selectedList = null;
            lstLists.Items.Remove(list);
            // After the removal no item may be selected, so the buttons are set again from the
            // current selection.
            btnRename.Enabled = btnDelete.Enabled = lstLists.SelectedItem != null;
        }
    }
}
