using System;
using System.Drawing;
using System.Windows.Forms;

using JaldeNia.UI;

using MinoVel.Properties;

namespace MinoVel {
    /// <summary>
    /// A dialog that allows the user to specify the conditions to include or exclude a column
    /// in a table when doing hide/unhide operations. The condition is a string in the column header.
    /// </summary>
    internal partial class HideUnhideTableColConditionHeaderMatchDlg : Form {
        //Some extra places ('cause the Padding property doesn't work on labels)
        private const int ExtraLeftPadding = 4;
        private const int ExtraTopPadding = 4;

        /// <summary>The constructor</summary>
        public HideUnhideTableColConditionHeaderMatchDlg() {
            // Runs after InitializeComponent so the resource strings replace the designer's
            // placeholder texts.
            InitializeComponent();
            LocalizeUi();
            this.btnCancel.Click += delegate(object sender, EventArgs args) {
                this.DialogResult = DialogResult.Cancel;
            };
            // The designer gives btnSave no DialogResult, so the dialog stays open until
            // OnSaveButtonClick sets OK.
            this.btnSave.Click += OnSaveButtonClick;
        }

        /// <summary>
        /// Gets/sets the text for this condition.
        /// </summary>
        public string HeaderText {
            get { return this.txtHeaderText.Text; }
            set {
                this.txtHeaderText.Text = value;
                // Puts the caret at the start with nothing selected, so a long value shows from
                // its beginning.
                this.txtHeaderText.SelectionStart = 0;
                this.txtHeaderText.SelectionLength = 0;
            }
        }

        /// <summary>
        /// Whether string comparisons for this condition are to be case-sensitive.
        /// </summary>
        public bool CaseSensitive {
            get { return this.chkCaseSensitive.Checked; }
            set { this.chkCaseSensitive.Checked = value; }
        }

        /// <summary>
        /// Validates and persists the search condition
        /// </summary>
        private void OnSaveButtonClick(object sender, EventArgs e) {
            try {
                // Empty or whitespace-only text is rejected; returning without setting
                // DialogResult keeps the dialog open.
                if (this.txtHeaderText.Text.Trim().Length < 1) {
                    MessageBox.Show(Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_InvalidTextMessage,
                                    Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    this.txtHeaderText.Focus();
                    return;
                }
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exc) {
                // DialogResult is left unchanged here, so a failure keeps the dialog open.
                AppExceptionHandler.HandleException(exc);
            }
        }

        private void LocalizeUi() {
            this.Text = Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_Title;
            this.lblMessage.Text = Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_HeaderText;
            this.chkCaseSensitive.Text = Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_MatchCase;
            this.btnSave.Text = Resources.Button_Save;
            this.btnCancel.Text = Resources.Button_Cancel;
        }

        /// <summary>
        /// Lays out controls dynamically. 
        /// </summary>
        /// <remarks>
        /// We need to do this since we can't be assured that the label controls, whose text will
        /// be localized, won't be too long to fit within the default space allocated for them in
        /// the designer. In fact they are bound to be in most languages other than English.
        /// </remarks>
        protected override void OnLayout(LayoutEventArgs levent) {
            // The base layout runs first, and the positions set below override it.
            base.OnLayout(levent);
            //We do the layout manually, since the designer can't provide
            //enough flexibility to ensure a reasonable layout in all cultures.
            //1. Label for entering a header text match.
            this.lblMessage.Location = new Point(this.lblMessage.Margin.Left + ExtraLeftPadding, this.lblMessage.Margin.Top + ExtraTopPadding);
            // The label is sized before the text box because the text box's top is taken from the
            // label's bottom.
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblMessage, this, 0);
            //2. Header match text box
            this.txtHeaderText.Location = new Point(this.lblMessage.Left,
                                                    this.lblMessage.Bottom + this.lblMessage.Margin.Bottom + this.txtHeaderText.Margin.Top);
            // Stretches the text box to the right edge, less its right margin. For example, with a
            // client width of 640, a left of 7 and a right margin of 3, the width is 630.
            this.txtHeaderText.Width = this.ClientSize.Width - this.txtHeaderText.Left - this.txtHeaderText.Margin.Right;
            //3. Case sensitive checkbox
            this.chkCaseSensitive.Location = new Point(this.lblMessage.Left,
                                                       this.txtHeaderText.Bottom + this.txtHeaderText.Margin.Bottom + this.chkCaseSensitive.Margin.Top);
            //4. Buttons
            ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new Button[] { this.btnSave, this.btnCancel },
                                                                    this.ClientSize.Width / 3, 100, true, true);
            // Must follow the button sizing because the panel's width, and so its right-aligned
            // left edge, depends on the button widths.
            this.pnlButtonsContainer.Location = new Point(this.ClientSize.Width - this.pnlButtonsContainer.Margin.Right - this.pnlButtonsContainer.Width,
                                                          this.chkCaseSensitive.Bottom + this.chkCaseSensitive.Margin.Bottom + this.pnlButtonsContainer.Margin.Top);
            //5. Vertically resize the form
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, this.pnlButtonsContainer, 0);
        }
    }
}
