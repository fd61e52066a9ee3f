/*
 * Dialog for editing a selection command's name, description and key combination, with the key
 * checked against other commands and against Word's own key bindings. The caller fills
 * ThisCommand, ExistingListCommands and WordApp. Each hotkey edit refreshes a note beside the key
 * box: a clash with another command in the list wins, otherwise the key's binding in Word's Normal
 * template is shown. The Save button validates the name and key before closing with OK. Control
 * positions are computed in code once the form has loaded, and again on every resize or font
 * change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JaldeNia.UI;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Modal editor whose HotKey, Description and Title properties read and write the edit controls
    /// directly, so values set before showing appear in the fields.
    /// </summary>
    internal class DtpToolsBuiltinCommandEditorDlg : Form
    {
        /// <summary>
        /// Command being edited; clash checks skip the list entry that is this same reference, so a
        /// command never clashes with itself.
        /// </summary>
        public DtpToolsSelectionCommandBase ThisCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Other commands to check against; when null, no name or hotkey clash is ever reported.
        /// </summary>
        public List<DtpToolsSelectionCommandBase> ExistingListCommands
        {
            get;
            set;
        }

        /// <summary>
        /// When null, the hotkey note shows only clashes within ExistingListCommands, never Word
        /// bindings.
        /// </summary>
        public Word.Application WordApp
        {
            get;
            set;
        }

        public HotKey HotKey
        {
            set => txtHotKey.HotKey = value;
            get => txtHotKey.HotKey;
        }

        public string Description
        {
            set => txtDescription.Text = value;
            get => txtDescription.Text;
        }

        public string Title
        {
            set => txtName.Text = value;
            get => txtName.Text;
        }

        /// <summary>
        /// Set by the Load handler; until then LayoutControls does nothing, because sizes are not
        /// final.
        /// </summary>
        private bool _isFormLoaded;
        private bool _changing;

        private IContainer components;
        private Label lblCommandName;
        private TextBox txtName;
        private TextBox txtDescription;
        private Label lblCommandDesc;
        private HotkeyEditorTextbox txtHotKey;
        private Label lblCommandHotKey;
        private Button btnCancel;
        private Button btnOK;
        private Label lblHotKeyNote;
        private ImageLabel lblTip;
        private Button btnHelp;

        /// <summary>
        /// InitializeComponent must run first, because every following line touches the controls it
        /// creates; the designer placeholder note text is then blanked and the labels localized.
        /// </summary>
        public DtpToolsBuiltinCommandEditorDlg()
        {
            InitializeComponent();
            _changing = true;
            lblHotKeyNote.Text = "";
            LocalizeUi();
            Load += (sender, args) => {
                _isFormLoaded = true;
                LayoutControls();
                CanSave();
            };
            Resize += (sender, args) => {
                LayoutControls();
            };
            FontChanged += (sender, args) => {
                LayoutControls();
            };
            btnOK.Click += OnOkButtonClick;
            btnCancel.Click += OnCancelButtonClick;
            btnHelp.Click += OnHelpButtonClick;
            txtHotKey.HotkeyChanged += OnHotKeyChanged;
            _changing = false;
        }

        /// <summary>
        /// Stacks the controls top to bottom, with each top taken from the previous control's
        /// bottom plus both margins, then sizes the form height to fit the buttons.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
            {
                return;
            }
            var oldMinWidth = MinimumSize.Width;
            // Clears the size limits so the height below can shrink as well as grow; the old
            // minimum width is kept for restoring at the end.
            MinimumSize = MaximumSize = Size.Empty;
            var ph = 8;
            var pv = 6;
            // Labels sit two pixels left of the text boxes they caption.
            var ofs = -2;

            lblCommandName.Location = new Point(ph + ofs, lblCommandName.Margin.Top + pv);
            lblCommandName.SetMaximumWidthInsideContainer(this);

            txtName.Location = new Point(ph, lblCommandName.Bottom + lblCommandName.Margin.Bottom
                + txtName.Margin.Top);
            // Text boxes span the client width less both paddings, e.g. 570 - 16 = 554.
            txtName.Width = ClientSize.Width - ph * 2;

            lblCommandDesc.Location = new Point(ph + ofs, txtName.Bottom + txtName.Margin.Bottom
                + lblCommandDesc.Margin.Top);
            lblCommandDesc.SetMaximumWidthInsideContainer(this);

            txtDescription.Location = new Point(ph, lblCommandDesc.Bottom + lblCommandDesc.Margin
                .Bottom + txtDescription.Margin.Top);
            txtDescription.Width = ClientSize.Width - ph * 2;

            lblCommandHotKey.Location = new Point(ph + ofs, txtDescription.Bottom + txtDescription
                .Margin.Bottom + lblCommandHotKey.Margin.Top);
            lblCommandHotKey.SetMaximumWidthInsideContainer(this);

            txtHotKey.Location = new Point(ph, lblCommandHotKey.Bottom + lblCommandHotKey.Margin
                .Bottom + txtHotKey.Margin.Top);
            // The note gets whatever width is left to the right of the hotkey box, so longer text
            // wraps rather than overflowing the form.
            lblHotKeyNote.SetMaximumWidth(ClientSize.Width - txtHotKey.Right - txtHotKey.Margin
                .Right - lblHotKeyNote.Margin.Left - ph);
            // Centers a short note against the hotkey box, e.g. box 20, note 13 gives (20 - 13) /
            // 2 = 3 with integer division; a note at least as tall as the box is top-aligned.
            var dtOfs = lblHotKeyNote.Height >= txtHotKey.Height ? 0 : (txtHotKey.Height - lblHotKeyNote
                .Height) / 2;
            lblHotKeyNote.Location = new Point(txtHotKey.Right + txtHotKey.Margin.Right + lblHotKeyNote.Margin
                .Left, txtHotKey.Top + dtOfs);

            // A wrapped note can reach below the hotkey box, so the tip goes under whichever of
            // the two ends lower.
            var bottomMostHotKeyControl = ControlLayoutHelpers.GetBottomMostControl(new List<Control> {
                txtHotKey, lblHotKeyNote }, true);
            lblTip.Location = new Point(ph + ofs, bottomMostHotKeyControl.Bottom + bottomMostHotKeyControl
                .Margin.Bottom + lblTip.Margin.Top);
            lblTip.SetMaximumWidthInsideContainer(this);

            new[] { btnHelp, btnOK, btnCancel }.ResizeAndAlignHorizontalDialogueButtons(this, ph, 100, true);
            btnHelp.Top = btnOK.Top = btnCancel.Top = lblTip.Bottom + lblTip.Margin.Bottom + btnOK.Margin
                .Top;
            // After the button row is sized and aligned, Help is moved to line up with the left
            // edge of the input fields.
            btnHelp.Left = txtHotKey.Left;
            this.ResizeContainerVerticallyToFitControl(btnOK, pv);

            // Locks the minimum height to the computed height while keeping the earlier minimum
            // width.
            MinimumSize = new Size(oldMinWidth, Height);
        }

        private void LocalizeUi()
        {
            Text = Properties.Resources.DtpTools_SelectionTools_CommandDlg_Title;
            lblCommandName.Text = Properties.Resources.DtpTools_SelectionTools_CommandDlg_Label_CommandName;
            lblCommandDesc.Text = Properties.Resources.DtpTools_SelectionTools_CommandDlg_Label_CommandDesc;
            lblCommandHotKey.Text = Properties.Resources.DtpTools_SelectionTools_CommandDlg_Label_HotKey;
            lblTip.Text = Properties.Resources.DtpTools_SelectionTools_CommandDlg_Label_BuiltinCommandWarning;
            btnHelp.Text = Properties.Resources.Button_Help;
            btnOK.Text = Properties.Resources.Button_Save;
            btnCancel.Text = Properties.Resources.Button_Cancel;
        }

        /// <summary>
        /// True only when the name holds at least one non-whitespace character.
        /// </summary>
        private bool CanSave()
        {
            return !string.IsNullOrWhiteSpace(txtName.Text);
        }

        /// <summary>
        /// Reports a clash when another command in the list has a hotkey equal by == to the one
        /// typed; an empty hotkey never clashes. With showMsg, the clashing command's name is shown
        /// in a warning.
        /// </summary>
        private bool CheckHotKeyClash(bool showMsg = true)
        {
            var hotKey = txtHotKey.HotKey;
            if (hotKey.IsEmpty)
            {
                return false;
            }
            if (ExistingListCommands != null)
            {
                var clashing = ExistingListCommands.FirstOrDefault(c => c != ThisCommand && c.HotKey == hotKey);
                if (clashing != null)
                {
                    if (showMsg)
                    {
                        MessageBox.Show(string.Format(Properties.Resources.DtpTools_SelectionTools_Warning_HotKeyBoundToAnotherCmd,
                            clashing.Name), Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Names are compared trimmed and ordinally, so "Foo " clashes with "Foo" but "foo" does
        /// not.
        /// </summary>
        private bool CheckNameClash(bool showMsg = true)
        {
            var name = txtName.Text.Trim();
            if (ExistingListCommands != null && ExistingListCommands.FirstOrDefault(c => c != ThisCommand && string
                .Equals(c.Name.Trim(), name, StringComparison.Ordinal)) != null)
            {
                if (showMsg)
                {
                    MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_Warning_NameClashWithAnotherCmd, Properties
                        .Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the note beside the hotkey box. It clears the note first, so an empty key or an
        /// unbound key leaves it blank.
        /// </summary>
        private void UpdateHotKeyNote()
        {
            lblHotKeyNote.Text = "";
            var hotKey = txtHotKey.HotKey;
            if (hotKey.IsEmpty)
            {
                return;
            }
            if (ExistingListCommands != null)
            {
                var clashing = ExistingListCommands.FirstOrDefault(c => c != ThisCommand && c.HotKey == hotKey);
                if (clashing != null)
                {
                    lblHotKeyNote.Text = string.Format(Properties.Resources.DtpTools_SelectionTools_CommandDlg_HotKeyBoundToAnotherCmd_Tpl,
                        clashing.Name);
                    // The note's size changed, so the layout is rerun to fit and center it.
                    LayoutControls();
                    return;
                }
            }
            if (WordApp == null)
            {
                return;
            }
            object oldContext = null;
            Word.Template template = null;
            Word.KeyBinding binding = null;
            try
            {
                // FindKey works in the current customization context, so the lookup is pointed at
                // the Normal template, and the old context is kept for restoring.
                oldContext = WordApp.CustomizationContext;
                template = WordApp.NormalTemplate;
                WordApp.CustomizationContext = template;
                var keyCode = DtpToolsHelpers.BuildOfficeHotKeyCode(hotKey, WordApp);
                // Zero means no Office key code could be built from this hotkey; the return still
                // passes through the finally block.
                if (keyCode == 0)
                {
                    return;
                }
                binding = WordApp.get_FindKey(keyCode);
                if (binding != null && !string.IsNullOrEmpty(binding.Command))
                {
                    lblHotKeyNote.Text = string.Format(Properties.Resources.DtpTools_SelectionTools_CommandDlg_WordHotKeyBinding_Tpl,
                        binding.Command);
                    LayoutControls();
                }
                return;
            }
            finally
            {
                // Restores the caller's customization context. Errors while restoring are
                // swallowed, so the COM releases below still run.
                try
                {
                    WordApp.CustomizationContext = oldContext;
                }
                catch (Exception)
                {
                }
                if (oldContext != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(oldContext);
                }
                if (template != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(template);
                }
                if (binding != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(binding);
                }
            }
        }

        /// <summary>
        /// Validation runs in this order: empty name, name clash, hotkey clash. The first failure
        /// focuses the offending field and leaves DialogResult unset, so the form stays open.
        /// </summary>
        private void OnOkButtonClickImpl()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                MessageBox.Show(Properties.Resources.DtpTools_SelectionTools_CommandDlg_Prompt_NameEmpty,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtName.Focus();
                return;
            }
            if (CheckNameClash(true))
            {
                txtName.Focus();
                return;
            }
            if (CheckHotKeyClash(true))
            {
                txtHotKey.Focus();
                return;
            }
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void OnCancelButtonClickImpl()
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each button handler routes any exception to AppExceptionHandler instead of letting it
        /// escape the WinForms event.
        /// </summary>
        private void OnOkButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnOkButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnHelpButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                AppHelpers.OpenHelp(new DtpToolsWord(), "");
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnCancelButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnCancelButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Raised by the hotkey box on each change, so the note tracks the key as it is typed.
        /// </summary>
        private void OnHotKeyChanged(object sender, EventArgs eventArgs)
        {
            UpdateHotKeyNote();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer positions and texts are placeholders: LocalizeUi replaces the texts, and
        /// LayoutControls repositions everything after Load.
        /// </summary>
        private void InitializeComponent()
        {
            lblCommandName = new Label();
            txtName = new TextBox();
            txtDescription = new TextBox();
            lblCommandDesc = new Label();
            lblCommandHotKey = new Label();
            btnCancel = new Button();
            btnOK = new Button();
            lblHotKeyNote = new Label();
            txtHotKey = new HotkeyEditorTextbox();
            lblTip = new ImageLabel();
            btnHelp = new Button();
            SuspendLayout();
            //
            // lblCommandName
            //
            lblCommandName.AutoSize = true;
            lblCommandName.Location = new Point(12, 9);
            lblCommandName.Name = "lblCommandName";
            lblCommandName.Size = new Size(86, 13);
            lblCommandName.TabIndex = 0;
            lblCommandName.Text = "Command name:";
            //
            // txtName
            //
            txtName.Location = new Point(12, 25);
            txtName.Name = "txtName";
            txtName.Size = new Size(548, 20);
            txtName.TabIndex = 1;
            //
            // txtDescription
            //
            txtDescription.Location = new Point(12, 64);
            txtDescription.Multiline = true;
            txtDescription.Name = "txtDescription";
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.Size = new Size(548, 47);
            txtDescription.TabIndex = 3;
            //
            // lblCommandDesc
            //
            lblCommandDesc.AutoSize = true;
            lblCommandDesc.Location = new Point(12, 48);
            lblCommandDesc.Name = "lblCommandDesc";
            lblCommandDesc.Size = new Size(111, 13);
            lblCommandDesc.TabIndex = 2;
            lblCommandDesc.Text = "Command description:";
            //
            // lblCommandHotKey
            //
            lblCommandHotKey.AutoSize = true;
            lblCommandHotKey.Location = new Point(12, 114);
            lblCommandHotKey.Name = "lblCommandHotKey";
            lblCommandHotKey.Size = new Size(88, 13);
            lblCommandHotKey.TabIndex = 4;
            lblCommandHotKey.Text = "Key combination:";
            //
            // btnCancel
            //
            btnCancel.Location = new Point(445, 194);
            btnCancel.Margin = new Padding(4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(112, 26);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // btnOK
            //
            btnOK.Location = new Point(325, 194);
            btnOK.Margin = new Padding(4);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(112, 26);
            btnOK.TabIndex = 9;
            btnOK.Text = "Save";
            btnOK.UseVisualStyleBackColor = true;
            //
            // lblHotKeyNote
            //
            lblHotKeyNote.AutoSize = true;
            lblHotKeyNote.Location = new Point(191, 136);
            lblHotKeyNote.Name = "lblHotKeyNote";
            lblHotKeyNote.Size = new Size(68, 13);
            lblHotKeyNote.TabIndex = 6;
            lblHotKeyNote.Text = "Hot key note";
            //
            // txtHotKey
            //
            txtHotKey.Keys = Keys.Control | Keys.Alt;
            txtHotKey.Location = new Point(12, 130);
            txtHotKey.Name = "txtHotKey";
            txtHotKey.ShortcutsEnabled = false;
            txtHotKey.Size = new Size(172, 20);
            txtHotKey.TabIndex = 5;
            txtHotKey.Text = "None";
            txtHotKey.WordWrap = false;
            //
            // lblTip
            //
            lblTip.AutoSize = true;
            lblTip.Image = Properties.Resources.warning;
            lblTip.ImageAlign = ContentAlignment.MiddleLeft;
            lblTip.Location = new Point(12, 157);
            lblTip.Name = "lblTip";
            lblTip.Padding = new Padding(20, 0, 0, 0);
            lblTip.Size = new Size(42, 13);
            lblTip.TabIndex = 7;
            lblTip.Text = "Tip";
            //
            // btnHelp
            //
            btnHelp.Location = new Point(15, 194);
            btnHelp.Margin = new Padding(4);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new Size(112, 26);
            btnHelp.TabIndex = 8;
            btnHelp.Text = "Help";
            btnHelp.UseVisualStyleBackColor = true;
            //
            // DtpToolsBuiltinCommandEditorDlg
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(570, 233);
            Controls.Add(btnHelp);
            Controls.Add(lblTip);
            Controls.Add(lblHotKeyNote);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(lblCommandHotKey);
            Controls.Add(txtHotKey);
            Controls.Add(txtDescription);
            Controls.Add(lblCommandDesc);
            Controls.Add(txtName);
            Controls.Add(lblCommandName);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(450, 39);
            Name = "DtpToolsBuiltinCommandEditorDlg";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "DtpToolsBuiltinCommandEditorDlg";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
