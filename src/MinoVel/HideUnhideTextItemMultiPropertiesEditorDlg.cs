/*
 * Shows a fixed dialogue whose properties map each control to a nullable value. Index 0 of the
 * type list and an indeterminate check box both stand for null. Properties are set and read
 * straight through the controls, with no separate stored state. OK and Cancel close the form
 * through their DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Batch editor of the search options of several text items. Each property is null when the
    /// items differ and the user leaves it so (the type list's "different values" entry, a check
    /// box in its indeterminate state); null means "leave each item as it is".
    /// </summary>
    internal class HideUnhideTextItemMultiPropertiesEditorDlg : Form
    {
        public HideUnhideTextItemMultiPropertiesEditorDlg()
        {
            InitializeComponent();

            Text = Resources.MultipleReplace_ItemEditor_Multiple_Title;
            lblType.Text = Resources.FindReplace_ItemEditor_Type;
            cboType.Items.AddRange(new object[] { Resources.FindReplace_ItemEditor_Mixed_DifferentValues,
                Resources.FindReplace_ItemEditor_TypeText, Resources.FindReplace_ItemEditor_TypeRegex });
            // Starts on "different values", so TextItemType reads null until a type is set or
            // chosen.
            cboType.SelectedIndex = 0;
            grpSearchOptions.Text = Resources.FindReplace_ItemEditor_SearchOptions;
            chkCaseSensitive.Text = Resources.FindReplace_Option_MatchCase;
            chkWholeWords.Text = Resources.FindReplace_Option_WholeWords;
            chkWildcards.Text = Resources.FindReplace_Option_WordWildcards;
            btnOK.Text = Resources.Button_OK;
            btnCancel.Text = Resources.Button_Cancel;
            // The bold font is derived from the form's font as it stands at this point.
            btnOK.Font = new Font(Font, FontStyle.Bold);
        }

        public LicensedToolBase CallingTool { get; set; }

        public SearchableTextItemType? TextItemType
        {
            // Index 0 (different values) and -1 (no selection) give null; otherwise the index
            // minus one is the enum value, so index 2 gives value 1.
            get { return cboType.SelectedIndex <= 0 ? (SearchableTextItemType?)null : (SearchableTextItemType)(cboType.SelectedIndex - 1); }
            // Adds one to step over the "different values" entry at index 0.
            set { cboType.SelectedIndex = value == null ? 0 : (int)value.Value + 1; }
        }

        public bool? TextItemCaseSensitive
        {
            get { return GetValue(chkCaseSensitive); }
            set { SetValue(chkCaseSensitive, value); }
        }

        public bool? TextItemFindWholeWords
        {
            get { return GetValue(chkWholeWords); }
            set { SetValue(chkWholeWords, value); }
        }

        public bool? TextItemUseWordWildcards
        {
            get { return GetValue(chkWildcards); }
            set { SetValue(chkWildcards, value); }
        }

        private static bool? GetValue(CheckBox checkBox)
        {
            // Only the indeterminate state gives null; checked and unchecked map to true and
            // false.
            return checkBox.CheckState == CheckState.Indeterminate ? (bool?)null : checkBox.Checked;
        }

        /// <summary>A null value lets the box show (and keep) the indeterminate state; a set value allows only on and off.</summary>
        private static void SetValue(CheckBox checkBox, bool? value)
        {
            checkBox.ThreeState = value == null;
            checkBox.CheckState = value == null ? CheckState.Indeterminate : value.Value ? CheckState.Checked : CheckState.Unchecked;
        }

        #region Designer

        private Label lblType;
        private ComboBox cboType;
        private GroupBox grpSearchOptions;
        private CheckBox chkCaseSensitive;
        private CheckBox chkWholeWords;
        private CheckBox chkWildcards;
        private Button btnOK;
        private Button btnCancel;

        /// <summary>
        /// Lays the dialogue out by fixed positions. AcceptButton and CancelButton tie Enter and
        /// Esc to OK and Cancel, and the fixed border with no maximise or minimise box keeps the
        /// size fixed.
        /// </summary>
        private void InitializeComponent()
        {
            lblType = new Label();
            cboType = new ComboBox();
            grpSearchOptions = new GroupBox();
            chkCaseSensitive = new CheckBox();
            chkWholeWords = new CheckBox();
            chkWildcards = new CheckBox();
            btnOK = new Button();
            btnCancel = new Button();
            grpSearchOptions.SuspendLayout();
            SuspendLayout();
            // 
            // lblType
            // 
            lblType.AutoSize = true;
            lblType.Location = new Point(12, 15);
            lblType.Name = "lblType";
            lblType.TabIndex = 0;
            // 
            // cboType
            // 
            cboType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboType.Location = new Point(110, 12);
            cboType.Name = "cboType";
            cboType.Size = new Size(200, 21);
            cboType.TabIndex = 1;
            // 
            // grpSearchOptions
            // 
            grpSearchOptions.Controls.Add(chkCaseSensitive);
            grpSearchOptions.Controls.Add(chkWholeWords);
            grpSearchOptions.Controls.Add(chkWildcards);
            grpSearchOptions.Location = new Point(12, 44);
            grpSearchOptions.Name = "grpSearchOptions";
            grpSearchOptions.Size = new Size(298, 96);
            grpSearchOptions.TabIndex = 2;
            grpSearchOptions.TabStop = false;
            // 
            // chkCaseSensitive
            // 
            chkCaseSensitive.AutoSize = true;
            chkCaseSensitive.Location = new Point(12, 20);
            chkCaseSensitive.Name = "chkCaseSensitive";
            chkCaseSensitive.TabIndex = 0;
            // 
            // chkWholeWords
            // 
            chkWholeWords.AutoSize = true;
            chkWholeWords.Location = new Point(12, 44);
            chkWholeWords.Name = "chkWholeWords";
            chkWholeWords.TabIndex = 1;
            // 
            // chkWildcards
            // 
            chkWildcards.AutoSize = true;
            chkWildcards.Location = new Point(12, 68);
            chkWildcards.Name = "chkWildcards";
            chkWildcards.TabIndex = 2;
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(154, 152);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 26);
            btnOK.TabIndex = 3;
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(235, 152);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 26);
            btnCancel.TabIndex = 4;
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // HideUnhideTextItemMultiPropertiesEditorDlg
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(322, 190);
            Controls.Add(lblType);
            Controls.Add(cboType);
            Controls.Add(grpSearchOptions);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HideUnhideTextItemMultiPropertiesEditorDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            grpSearchOptions.ResumeLayout(false);
            grpSearchOptions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
