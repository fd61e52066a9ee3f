/*
 * Edits the options for which paragraphs the text tool leaves without a copy. The constructor
 * fills a combo box, whose positions match the Types array, and a checkable list whose items carry
 * their conditions in Tag. The Add, Edit and Remove buttons change only that list.
 * UpdateEnabledStates keeps the list and buttons usable only while Custom is chosen. After OK,
 * Options builds a new options object from the combo choice and the ticked state of each item, so
 * a caller reads the result from Options after ShowDialog returns OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Chooses which paragraphs the text tool leaves without a copy: one of the library types, or Custom with a list
    /// of regex conditions (each ticked to apply) added and edited through <see cref="NoDuplicateParagraphConfigurationRegexItemDlg"/>.
    /// </summary>
    internal class DualLangAssistantNoDuplicateParagraphsDlg : Form
    {
        // In the order of the combo box's items.
        private static readonly DualLangAssistantNoDuplicateParagraphType[] Types =
        {
            DualLangAssistantNoDuplicateParagraphType.SpecialUnicodeCategories, DualLangAssistantNoDuplicateParagraphType.NoLetters,
            DualLangAssistantNoDuplicateParagraphType.SingleNumber, DualLangAssistantNoDuplicateParagraphType.SingleNumberWithoutCurrency,
            DualLangAssistantNoDuplicateParagraphType.Custom
        };

        private readonly ComboBox _cboType = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        /// <summary>
        /// Single selection keeps the Edit and Remove handlers to one item, SelectedItems[0].
        /// HideSelection false keeps the chosen row visible while a button has focus. The check
        /// boxes sit in the first column, which has no text.
        /// </summary>
        private readonly ListView _list = new ListView() { View = View.Details, CheckBoxes = true, FullRowSelect = true, MultiSelect = false, Dock = DockStyle.Fill, HideSelection = false };
        private readonly Button _btnAdd = new Button() { Text = Resources.Button_Add, AutoSize = true };
        private readonly Button _btnEdit = new Button() { Text = Resources.Button_Edit, AutoSize = true };
        private readonly Button _btnRemove = new Button() { Text = Resources.Button_Remove, AutoSize = true };

        public DualLangAssistantNoDuplicateParagraphsDlg(DualLangAssistantNoDuplicateParagraphOptions options)
        {
            Text = Resources.DualLangAssistant_NoDuplicateParasDlg_Title;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            Width = 520;
            Height = 360;

            // These texts must stay in the same order as Types, because SelectedType reads Types
            // at the combo box's index.
            _cboType.Items.AddRange(new object[]
            {
                Resources.DualLangAssistant_NoDuplicateParasDlg_Option_SpecialUnicodeCategories, Resources.DualLangAssistant_NoDuplicateParasDlg_Option_NoLetters,
                Resources.DualLangAssistant_NoDuplicateParasDlg_Option_SingleNumber, Resources.DualLangAssistant_NoDuplicateParasDlg_Option_SingleNumberWithoutCurrency,
                Resources.DualLangAssistant_NoDuplicateParasDlg_Option_Custom
            });
            _list.Columns.Add(Resources.DualLangAssistant_NoDuplicateParasDlg_Column_Apply, 50);
            _list.Columns.Add(Resources.DualLangAssistant_NoDuplicateParasDlg_Column_Description, 160);
            _list.Columns.Add(Resources.DualLangAssistant_NoDuplicateParasDlg_Column_Pattern, 160);
            _list.Columns.Add(Resources.DualLangAssistant_NoDuplicateParasDlg_Column_CaseSensitive, 90);

            // OK has no DialogResult, so its click handler can refuse to close. Cancel closes with
            // DialogResult.Cancel.
            var btnOK = new Button() { Text = Resources.Button_OK, AutoSize = true };
            var btnCancel = new Button() { Text = Resources.Button_Cancel, AutoSize = true, DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { _btnAdd, _btnEdit, _btnRemove, btnOK, btnCancel });
            // Docking lays out the last added control first. From top to bottom the form shows the
            // type label, the combo box, the custom label and the list, with the buttons at the
            // bottom. The Fill list is added first so it takes only the space left over.
            Controls.Add(_list);
            Controls.Add(new Label() { Text = Resources.DualLangAssistant_NoDuplicateParasDlg_Label_Custom, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(_cboType);
            Controls.Add(new Label() { Text = Resources.DualLangAssistant_NoDuplicateParasDlg_Label_SelectType, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(buttons);
            CancelButton = btnCancel;

            options = options ?? new DualLangAssistantNoDuplicateParagraphOptions();
            // Items keep what Clone returns, not the caller's objects. Null entries are skipped,
            // so later code can cast every Tag without a null check.
            if (options.CustomConditions != null)
                foreach (DualLangAssistantRegexCondition condition in options.CustomConditions)
                    if (condition != null)
                        _list.Items.Add(CreateItem(condition.Clone()));
            // Types does not contain None, so for None or an unknown type IndexOf gives -1 and the
            // combo box falls back to index 0. For example, SingleNumber gives index 2.
            int index = Array.IndexOf(Types, options.Type);
            _cboType.SelectedIndex = index < 0 ? 0 : index;
            // The handlers are attached only after this point, so setting SelectedIndex did not
            // run UpdateEnabledStates, and it is called here directly.
            UpdateEnabledStates();

            _cboType.SelectedIndexChanged += (sender, e) => UpdateEnabledStates();
            _list.SelectedIndexChanged += (sender, e) => UpdateEnabledStates();
            _list.DoubleClick += (sender, e) => EditSelected();
            _btnAdd.Click += (sender, e) =>
            {
                using (var dlg = new NoDuplicateParagraphConfigurationRegexItemDlg())
                {
                    if (dlg.ShowDialog(this) != DialogResult.OK)
                        return;
                    // A new condition starts ticked. Selecting it raises SelectedIndexChanged,
                    // which enables Edit and Remove.
                    DualLangAssistantRegexCondition condition = dlg.Item;
                    condition.IsActive = true;
                    _list.Items.Add(CreateItem(condition)).Selected = true;
                }
            };
            _btnEdit.Click += (sender, e) => EditSelected();
            _btnRemove.Click += (sender, e) =>
            {
                // Remove is disabled without a selection, but the check still guards the
                // SelectedItems[0] access below.
                if (_list.SelectedItems.Count == 0)
                    return;
                if (MessageBox.Show(this, Resources.DualLangAssistant_NoDuplicateParasDlg_Message_ConfirmDelete, Resources.AppTitle,
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _list.Items.Remove(_list.SelectedItems[0]);
            };
            btnOK.Click += (sender, e) =>
            {
                // Options is rebuilt from the item check boxes, so at least one ticked row is
                // required. Types other than Custom close without this check.
                if (SelectedType == DualLangAssistantNoDuplicateParagraphType.Custom && !Options.CustomConditions.Exists(c => c.IsActive))
                {
                    MessageBox.Show(this, Resources.DualLangAssistant_NoDuplicateParasDlg_Message_NoActiveConditions, Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Setting DialogResult on a modal form closes it.
                DialogResult = DialogResult.OK;
            };
        }

        /// <summary>The chosen type with the listed conditions (kept also when the type is not Custom), ticked ones active.</summary>
        public DualLangAssistantNoDuplicateParagraphOptions Options
        {
            get
            {
                // Every read clones each Tag again and takes IsActive from the check box. The
                // Tag's own IsActive is not updated when a box is ticked.
                var conditions = new List<DualLangAssistantRegexCondition>();
                foreach (ListViewItem item in _list.Items)
                {
                    var condition = ((DualLangAssistantRegexCondition)item.Tag).Clone();
                    condition.IsActive = item.Checked;
                    conditions.Add(condition);
                }
                return new DualLangAssistantNoDuplicateParagraphOptions(SelectedType, conditions);
            }
        }

        private DualLangAssistantNoDuplicateParagraphType SelectedType
        {
            // Math.Max turns a SelectedIndex of -1 (nothing chosen) into the first type.
            get { return Types[Math.Max(0, _cboType.SelectedIndex)]; }
        }

        private static ListViewItem CreateItem(DualLangAssistantRegexCondition condition)
        {
            // The first cell is left empty because its check box shows IsActive. Case sensitivity
            // shows as a mark character, or as nothing.
            var item = new ListViewItem(string.Empty) { Checked = condition.IsActive };
            item.SubItems.Add(condition.Description ?? string.Empty);
            item.SubItems.Add(condition.RegexPattern ?? string.Empty);
            item.SubItems.Add(condition.IsCaseSensitive ? "\u2713" : string.Empty);
            // Options and EditSelected read the condition back from Tag.
            item.Tag = condition;
            return item;
        }

        // A library condition is shown read-only: its pattern comes from the regex library by its id.
        private void EditSelected()
        {
            if (_list.SelectedItems.Count == 0)
            {
                // The list is single-select and the Edit button needs a selection, but a message
                // still covers a call with none.
                MessageBox.Show(this, Resources.DualLangAssistant_NoDuplicateParasDlg_Message_SelectRow, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            ListViewItem item = _list.SelectedItems[0];
            var condition = (DualLangAssistantRegexCondition)item.Tag;
            using (var dlg = new NoDuplicateParagraphConfigurationRegexItemDlg(condition) { IsReadOnly = condition.IsLibraryRegex })
            {
                // A library condition returns here even after OK, so its row stays as it was.
                if (dlg.ShowDialog(this) != DialogResult.OK || condition.IsLibraryRegex)
                    return;
                DualLangAssistantRegexCondition edited = dlg.Item;
                // The tick comes from the row, not from the dialog. Editing never changes whether
                // a condition applies.
                edited.IsActive = item.Checked;
                int index = item.Index;
                // Replacing the item drops its selection, so the row is selected again, which
                // keeps Edit and Remove enabled.
                _list.Items[index] = CreateItem(edited);
                _list.Items[index].Selected = true;
            }
        }

        private void UpdateEnabledStates()
        {
            bool custom = SelectedType == DualLangAssistantNoDuplicateParagraphType.Custom;
            // Add and the list need Custom. Edit and Remove also need a selected row.
            _list.Enabled = _btnAdd.Enabled = custom;
            _btnEdit.Enabled = _btnRemove.Enabled = custom && _list.SelectedItems.Count > 0;
        }
    }
}
