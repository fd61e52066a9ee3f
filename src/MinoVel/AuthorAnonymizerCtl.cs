/*
 * Builds a two-column form in code, one labelled row per setting, and exposes the settings as
 * properties that read and write the controls directly, with no separate stored state except
 * BackupSuffix. Every check box, radio button and text box reports its changes through
 * RaiseOptionsChanged, which first refreshes which controls are enabled and then raises
 * OptionsChanged, and the list-editing commands end the same way. Adding and renaming authors both
 * go through AskAuthorName, which keeps the names in the list distinct. The scope check boxes map
 * to AuthorAnonymizerUpdateScope flags through ScopeBoxes, which both directions of the Scope
 * property use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// The author anonymizer's settings: the action, the authors to change (with buttons to add,
    /// edit and remove them, or to add those found in documents), the scope and the new name and
    /// initials. The host reads and fills the settings through the properties and does the
    /// reading of documents in its handlers of AddFromSelectedDocuments and AddFromCustomDocuments.
    /// </summary>
    internal class AuthorAnonymizerCtl : UserControl
    {
        /// <summary>
        /// Column 0 holds the labels and column 1 the content; AddRow uses RowCount as the index of
        /// the next free row.
        /// </summary>
        private readonly TableLayoutPanel tblLayout = new TableLayoutPanel();
        /// <summary>
        /// The two action buttons sit in the same flow panel, which WinForms treats as one radio
        /// group, so checking one clears the other.
        /// </summary>
        private readonly RadioButton optUpdate = new RadioButton();
        private readonly RadioButton optRemoveAll = new RadioButton();
        private readonly Label lblRemoveAllNote = new Label();
        private readonly ListBox lstAuthors = new ListBox();
        private readonly Button btnAddAuthor = new Button();
        private readonly Button btnEditAuthor = new Button();
        private readonly Button btnRemoveSelAuthor = new Button();
        private readonly Button btnAddAuthorFrom = new Button();
        private readonly ContextMenuStrip mnuAddAuthorFrom = new ContextMenuStrip();
        private readonly CheckBox chkMatchCase = new CheckBox();
        private readonly CheckBox chkRevisions = new CheckBox();
        private readonly CheckBox chkComments = new CheckBox();
        private readonly CheckBox chkAuthor = new CheckBox();
        private readonly CheckBox chkLastSavedBy = new CheckBox();
        private readonly CheckBox chkCompany = new CheckBox();
        private readonly CheckBox chkManager = new CheckBox();
        private readonly TextBox txtNewAuthor = new TextBox();
        private readonly TextBox txtNewInitials = new TextBox();
        private readonly ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Raised after any setting changes, often several times for one user action, since each
        /// affected control reports on its own.
        /// </summary>
        public event EventHandler OptionsChanged;
        /// <summary>
        /// The control only raises these two events; finding the authors in documents and filling
        /// AuthorList is left to the handler.
        /// </summary>
        public event EventHandler AddFromSelectedDocuments;
        public event EventHandler AddFromCustomDocuments;

        public AuthorAnonymizerCtl()
        {
            tblLayout.Dock = DockStyle.Fill;
            tblLayout.ColumnCount = 2;
            tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            tblLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));

            // Set before Init wires CheckedChanged, so building the control raises no
            // OptionsChanged.
            optUpdate.Checked = true;
            AddRow(Resources.AuthorAnonymizerCtl_Label_Action, Flow(Init(optUpdate, Resources.AuthorAnonymizerCtl_Action_Update, null),
                Init(optRemoveAll, Resources.AuthorAnonymizerCtl_Action_RemoveAll, null), lblRemoveAllNote));
            // The note is added without Init, so it raises nothing; EnableControls shows it only
            // while RemoveAll is checked.
            lblRemoveAllNote.Text = Resources.AuthorAnonymizerCtl_Note_RemoveAllAuthorInfo;
            lblRemoveAllNote.AutoSize = true;
            lblRemoveAllNote.Visible = false;

            lstAuthors.SelectionMode = SelectionMode.MultiExtended;
            // With Sorted set, Items.Add returns the position where the name lands, which
            // EditSelectedAuthor uses to reselect a renamed author.
            lstAuthors.Sorted = true;
            lstAuthors.IntegralHeight = false;
            lstAuthors.Height = 140;
            lstAuthors.Dock = DockStyle.Fill;
            lstAuthors.SelectedIndexChanged += (sender, e) => EnableControls();
            // Double-clicking with several authors selected does nothing, as EditSelectedAuthor
            // needs exactly one.
            lstAuthors.DoubleClick += (sender, e) => EditSelectedAuthor();
            mnuAddAuthorFrom.Items.Add(Resources.AuthorAnonymizerCtl_Button_AddAuthorFrom_SelectedDocuments, null,
                (sender, e) => AddFromSelectedDocuments?.Invoke(this, EventArgs.Empty));
            mnuAddAuthorFrom.Items.Add(Resources.AuthorAnonymizerCtl_Button_AddAuthorFrom_CustomDocuments, null,
                (sender, e) => AddFromCustomDocuments?.Invoke(this, EventArgs.Empty));
            // Match case sits in the button row but goes through Init, so it raises OptionsChanged
            // like the scope boxes.
            var buttons = Flow(
                InitButton(btnAddAuthor, Resources.AuthorAnonymizerCtl_Button_AddAuthor, Resources.AuthorAnonymizerCtl_Button_AddAuthor_Tooltip, (sender, e) => AddAuthor()),
                InitButton(btnEditAuthor, Resources.AuthorAnonymizerCtl_Button_EditAuthor, Resources.AuthorAnonymizerCtl_Button_EditAuthor_Tooltip, (sender, e) => EditSelectedAuthor()),
                InitButton(btnRemoveSelAuthor, Resources.AuthorAnonymizerCtl_Button_RemoveSelAuthor, Resources.AuthorAnonymizerCtl_Button_RemoveSelAuthor_Tooltip, (sender, e) => RemoveSelectedAuthors()),
                InitButton(btnAddAuthorFrom, Resources.AuthorAnonymizerCtl_Button_AddAuthorFrom, Resources.AuthorAnonymizerCtl_Button_AddAuthorFrom_Tooltip,
                    (sender, e) => mnuAddAuthorFrom.Show(btnAddAuthorFrom, 0, btnAddAuthorFrom.Height)),
                Init(chkMatchCase, Resources.AuthorAnonymizerCtl_Checkbox_MatchCase, Resources.AuthorAnonymizerCtl_Checkbox_MatchCase_Tooltip));
            // A one-column table stacks the author list above its buttons inside the second
            // column.
            var authors = new TableLayoutPanel { ColumnCount = 1, AutoSize = true, Dock = DockStyle.Fill };
            authors.Controls.Add(lstAuthors);
            authors.Controls.Add(buttons);
            AddRow(Resources.AuthorAnonymizerCtl_Label_ChangeWhat, authors);

            AddRow(Resources.AuthorAnonymizerCtl_GroupLabel_Scope, Flow(
                Init(chkRevisions, Resources.AuthorAnonymizerCtl_Checkbox_Revisions, Resources.AuthorAnonymizerCtl_Checkbox_Revisions_Tooltip),
                Init(chkComments, Resources.AuthorAnonymizerCtl_Checkbox_Comments, Resources.AuthorAnonymizerCtl_Checkbox_Comments_Tooltip)));
            AddRow(Resources.AuthorAnonymizerCtl_Label_DocProps, Flow(
                Init(chkAuthor, Resources.AuthorAnonymizerCtl_Checkbox_Author, Resources.AuthorAnonymizerCtl_Checkbox_Author_Tooltip),
                Init(chkLastSavedBy, Resources.AuthorAnonymizerCtl_Checkbox_LastSavedBy, Resources.AuthorAnonymizerCtl_Checkbox_LastSavedBy_Tooltip),
                Init(chkCompany, Resources.AuthorAnonymizerCtl_Checkbox_Company, Resources.AuthorAnonymizerCtl_Checkbox_Company_Tooltip),
                Init(chkManager, Resources.AuthorAnonymizerCtl_Checkbox_Manager, Resources.AuthorAnonymizerCtl_Checkbox_Manager_Tooltip)));

            // With no content the label spans both columns and acts as a heading for the next two
            // rows.
            AddRow(Resources.AuthorAnonymizerCtl_GroupLabel_ChangeTo, null);
            AddRow(Resources.AuthorAnonymizerCtl_Label_NewAuthor, Init(txtNewAuthor, Resources.AuthorAnonymizerCtl_NewAuthor_Tooltip));
            // The comment updater refuses initials of more than 9 characters.
            txtNewInitials.MaxLength = 9;
            AddRow(Resources.AuthorAnonymizerCtl_Label_NewInitials, Init(txtNewInitials, Resources.AuthorAnonymizerCtl_NewInitials_Tooltip));

            Controls.Add(tblLayout);
            // Sets the starting state: Update checked and nothing selected, so the note is hidden
            // and Edit and Remove are disabled.
            EnableControls();
        }

        /// <summary>
        /// Example: the first call places its label at row 0 and raises RowCount to 1, so the next
        /// call uses row 1.
        /// </summary>
        private void AddRow(string label, Control content)
        {
            var lbl = new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top };
            tblLayout.Controls.Add(lbl, 0, tblLayout.RowCount);
            if (content != null) tblLayout.Controls.Add(content, 1, tblLayout.RowCount);
            else tblLayout.SetColumnSpan(lbl, 2);
            tblLayout.RowCount++;
        }

        private static FlowLayoutPanel Flow(params Control[] controls)
        {
            var panel = new FlowLayoutPanel { AutoSize = true, WrapContents = true, Dock = DockStyle.Fill };
            panel.Controls.AddRange(controls);
            return panel;
        }

        /// <summary>
        /// Plain buttons only get text and tooltip; check boxes and radio buttons also report
        /// changes. Switching the action fires CheckedChanged on both radio buttons, so
        /// OptionsChanged is raised twice.
        /// </summary>
        private Control Init(ButtonBase button, string text, string toolTipText)
        {
            button.Text = text;
            button.AutoSize = true;
            if (toolTipText != null) toolTip.SetToolTip(button, toolTipText);
            var check = button as CheckBox;
            if (check != null) check.CheckedChanged += (sender, e) => RaiseOptionsChanged();
            var option = button as RadioButton;
            if (option != null) option.CheckedChanged += (sender, e) => RaiseOptionsChanged();
            return button;
        }

        private Control InitButton(Button button, string text, string toolTipText, EventHandler onClick)
        {
            // Click is wired here, before Init, and a Button is neither check box nor radio
            // button, so it never raises OptionsChanged itself.
            button.Click += onClick;
            return Init(button, text, toolTipText);
        }

        private Control Init(TextBox textBox, string toolTipText)
        {
            textBox.Width = 250;
            toolTip.SetToolTip(textBox, toolTipText);
            // Fires on every keystroke, so a host listening to OptionsChanged sees each edit of
            // the new name or initials.
            textBox.TextChanged += (sender, e) => RaiseOptionsChanged();
            return textBox;
        }

        [DefaultValue(AuthorAnonymizerAction.Update)]
        public AuthorAnonymizerAction Action
        {
            // Any state other than RemoveAll checked reads as Update.
            get { return optRemoveAll.Checked ? AuthorAnonymizerAction.RemoveAll : AuthorAnonymizerAction.Update; }
            set
            {
                // Setting both buttons explicitly leaves exactly one checked for any value; values
                // other than RemoveAll select Update.
                optRemoveAll.Checked = value == AuthorAnonymizerAction.RemoveAll;
                optUpdate.Checked = !optRemoveAll.Checked;
            }
        }

        /// <summary>
        /// A copy of the authors in the list; setting it replaces the list.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<string> AuthorList
        {
            // Items holds only strings, as every path that adds to the list adds a string.
            get { return lstAuthors.Items.Cast<string>().ToList(); }
            set
            {
                lstAuthors.Items.Clear();
                // Distinct drops exact duplicates only, with case kept, so "Ann" and "ann" both
                // stay; null leaves the list empty. The sorted list orders the names whatever
                // order they arrive in.
                if (value != null) lstAuthors.Items.AddRange(value.Distinct().Cast<object>().ToArray());
                EnableControls();
                // Raised even when the new list equals the old one.
                RaiseOptionsChanged();
            }
        }

        [DefaultValue(false)]
        public bool UpdateAuthorsMatchCase
        {
            get { return chkMatchCase.Checked; }
            set { chkMatchCase.Checked = value; }
        }

        [DefaultValue("")]
        public string NewAuthor
        {
            get { return txtNewAuthor.Text; }
            // Null becomes an empty string, so the getter never returns null.
            set { txtNewAuthor.Text = value ?? string.Empty; }
        }

        [DefaultValue("")]
        public string NewAuthorInitials
        {
            get { return txtNewInitials.Text; }
            set { txtNewInitials.Text = value ?? string.Empty; }
        }

        /// <summary>
        /// The suffix of backup file names; when empty the host uses its default.
        /// </summary>
        [DefaultValue(null)]
        public string BackupSuffix { get; set; }

        public AuthorAnonymizerUpdateScope Scope
        {
            get
            {
                // Example: Revisions and DocAuthor checked give 1 | 4 = 5; nothing checked gives
                // None.
                var scope = AuthorAnonymizerUpdateScope.None;
                foreach (var pair in ScopeBoxes())
                {
                    if (pair.Value.Checked) scope |= pair.Key;
                }
                return scope;
            }
            set
            {
                foreach (var pair in ScopeBoxes())
                {
                    // A box is checked only when its bit is set; None clears all six boxes and
                    // bits outside them are ignored. Each box that changes raises OptionsChanged.
                    pair.Value.Checked = (value & pair.Key) == pair.Key;
                }
            }
        }

        /// <summary>
        /// The one place pairing flags with boxes; a new dictionary is built per call, and a scope
        /// flag has a box only once it is listed here.
        /// </summary>
        private Dictionary<AuthorAnonymizerUpdateScope, CheckBox> ScopeBoxes()
        {
            return new Dictionary<AuthorAnonymizerUpdateScope, CheckBox>
            {
                { AuthorAnonymizerUpdateScope.Revisions, chkRevisions },
                { AuthorAnonymizerUpdateScope.Comments, chkComments },
                { AuthorAnonymizerUpdateScope.DocAuthor, chkAuthor },
                { AuthorAnonymizerUpdateScope.DocLastSavedBy, chkLastSavedBy },
                { AuthorAnonymizerUpdateScope.DocCompany, chkCompany },
                { AuthorAnonymizerUpdateScope.DocManager, chkManager },
            };
        }

        private void RaiseOptionsChanged()
        {
            // The enabled state is refreshed before the event so handlers already see it updated.
            EnableControls();
            OptionsChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The author list takes part only in the Update action.
        /// </summary>
        private void EnableControls()
        {
            // The scope boxes and the new name and initials stay enabled for both actions.
            bool update = !optRemoveAll.Checked;
            lblRemoveAllNote.Visible = !update;
            lstAuthors.Enabled = btnAddAuthor.Enabled = btnAddAuthorFrom.Enabled = chkMatchCase.Enabled = update;
            // Editing needs exactly one selected author, removing at least one.
            btnEditAuthor.Enabled = update && lstAuthors.SelectedItems.Count == 1;
            btnRemoveSelAuthor.Enabled = update && lstAuthors.SelectedItems.Count > 0;
        }

        private void AddAuthor()
        {
            string name = AskAuthorName(string.Empty);
            // Null means the dialog was cancelled.
            if (name == null) return;

            lstAuthors.Items.Add(name);
            RaiseOptionsChanged();
        }

        private void EditSelectedAuthor()
        {
            // Guards the double-click path, which can fire with no or several selected authors.
            if (lstAuthors.SelectedItems.Count != 1) return;

            string oldName = (string)lstAuthors.SelectedItem;
            string name = AskAuthorName(oldName);
            if (name == null) return;

            // Removing and re-adding lets the sorted list place the new name; Add returns its
            // index, so the selection follows the renamed author.
            lstAuthors.Items.Remove(oldName);
            lstAuthors.SelectedIndex = lstAuthors.Items.Add(name);
            RaiseOptionsChanged();
        }

        private void RemoveSelectedAuthors()
        {
            // With nothing selected no question is asked; the removal needs an explicit Yes.
            if (lstAuthors.SelectedItems.Count == 0 || MessageBox.Show(this, Resources.AuthorAnonymizerCtl_Prompt_RemoveSelectedAuthors,
                Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes) return;

            // The selection is copied first because removing items changes SelectedItems during
            // the loop.
            foreach (string name in lstAuthors.SelectedItems.Cast<string>().ToList())
            {
                lstAuthors.Items.Remove(name);
            }
            RaiseOptionsChanged();
        }

        /// <summary>
        /// Asks for an author name until the answer is one not yet in the list (or the old name);
        /// returns null when cancelled.
        /// </summary>
        private string AskAuthorName(string oldName)
        {
            using (var dlg = new InputBox(false, false, false))
            {
                dlg.Title = Resources.AuthorAnonymizerCtl_Prompt_EditAuthor_Title;
                dlg.Prompt = Resources.AuthorAnonymizerCtl_Prompt_EditAuthor_PromptText;
                dlg.Answer = oldName;
                while (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Trimming makes "Ann " equal to an existing "Ann", which is then refused with
                    // the warning.
                    string name = dlg.Answer.Trim();
                    // When adding, oldName is empty, so an empty answer returns null here and acts
                    // as cancel; the length check below matters only when renaming. An unchanged
                    // name likewise returns null, so nothing is edited.
                    if (name == oldName) return null;
                    // Contains compares strings exactly, so a name differing only in case is
                    // accepted.
                    if (name.Length > 0 && !lstAuthors.Items.Contains(name)) return name;

                    // After the warning the loop shows the dialog again, until a usable name or a
                    // cancel.
                    MessageBox.Show(this, Resources.AuthorAnonymizerCtl_Warning_AuthorExists, Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            // Reached when the dialog closes with anything other than OK.
            return null;
        }
    }
}
