using System;
using System.Drawing;
using System.Windows.Forms;

using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel {
    /// <summary>
    /// A dialog that allows the user to specify the conditions to include or exclude a column
    /// in a table when doing hide/unhide operations. The condition is either a specific
    /// column ordinal number (index) or a range of column indexes.
    /// </summary>
    internal partial class HideUnhideTableColConditionIndexesDlg : Form {
        //Some extra places ('cause the Padding property doesn't work on labels)
        private const int ExtraLeftPadding = 4;
        private const int ExtraTopPadding = 4;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="startColIndex">The initial index value</param>
        /// <param name="endColIndex">The initial end index value (if valid).</param>
        /// <param name="useExactOption">True to select the first option (for an exact index), false 
        /// to select the second option (for a range)</param>
        public HideUnhideTableColConditionIndexesDlg(int startColIndex, int endColIndex, bool useExactOption) {
            InitializeComponent();
            // Clamps the end so the initial range never starts after it, e.g. start 5 and end 2
            // become 5 and 5.
            if (endColIndex < startColIndex)
                endColIndex = startColIndex;
            // All three controls allow 1 to 100; an initial value outside that range leaves the
            // control at 1.
            SetUpDownControlOptions(ctlColIndex, startColIndex, 1, 100);
            SetUpDownControlOptions(ctlColStart, startColIndex, 1, 100);
            SetUpDownControlOptions(ctlColEnd, endColIndex, 1, 100);
            // Both radio buttons sit directly on the form, so checking one unchecks the other.
            if (useExactOption) {
                this.optExactColumnIndex.Checked = true;
            }
            else {
                this.optColumnIndexRange.Checked = true;
            }
            LocalizeUi();
            this.btnCancel.Click += delegate(object sender, EventArgs args) {
                this.DialogResult = DialogResult.Cancel;
            };
            this.btnSave.Click += delegate(object sender, EventArgs args) {
                this.DialogResult = DialogResult.OK;
            };
            // Switching options reruns the layout to show or hide the matching panel and refit the
            // form height. A switch fires both handlers, so the layout runs twice.
            this.optColumnIndexRange.CheckedChanged += delegate(object sender, EventArgs args) {
                PerformLayout();
            };
            this.optExactColumnIndex.CheckedChanged += delegate(object sender, EventArgs args) {
                PerformLayout();
            };
            // These handlers are attached after the initial values are set, so setup does not
            // trigger them. They keep start <= end by moving the other control, and after one
            // adjustment the other handler's condition is false, so they do not loop.
            this.ctlColStart.ValueChanged += delegate(object sender, EventArgs evt) {
                if (this.ctlColStart.Value > this.ctlColEnd.Value) {
                    this.ctlColEnd.Value = this.ctlColStart.Value;
                }
            };
            this.ctlColEnd.ValueChanged += delegate(object sender, EventArgs evt) {
                if (this.ctlColStart.Value > this.ctlColEnd.Value) {
                    this.ctlColStart.Value = this.ctlColEnd.Value;
                }
            };
        }

        /// <summary>
        /// Gets the start column index (the exact index when that option is selected).
        /// </summary>
        public int StartColumnIndex {
            // In exact mode, start and end are both the single index.
            get {
                if (this.optExactColumnIndex.Checked) {
                    return Convert.ToInt32(this.ctlColIndex.Value);
                }
                else {
                    return Convert.ToInt32(this.ctlColStart.Value);
                }
            }
        }

        /// <summary>
        /// Gets the end column index (the exact index when that option is selected).
        /// </summary>
        public int EndColumnIndex {
            get {
                if (this.optExactColumnIndex.Checked) {
                    return Convert.ToInt32(this.ctlColIndex.Value);
                }
                else {
                    int startColForRange = Convert.ToInt32(this.ctlColStart.Value);
                    int endColForRange = Convert.ToInt32(this.ctlColEnd.Value);
                    //We don't expect this situation, but just in case...
                    if (endColForRange < startColForRange) {
                        // Clamps so callers always get start <= end.
                        endColForRange = startColForRange;
                    }
                    return endColForRange;
                }
            }
        }

        private void LocalizeUi() {
            this.Text = Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Title;
            this.optExactColumnIndex.Text = Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Option_SpecificIndex;
            this.optColumnIndexRange.Text = Resources.HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Option_IndexRange;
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
            base.OnLayout(levent);
            //We do the layout manually, since the designer can't provide
            //enough flexibility to ensure a reasonable layout in all cultures.
            //1. Radio buttons for selecting a specific index vs a range
            this.optExactColumnIndex.Location = new Point(this.optExactColumnIndex.Margin.Left + ExtraLeftPadding, this.optExactColumnIndex.Margin.Top + ExtraTopPadding);
            ControlLayoutHelpers.AutosizeMultilineRadiobutton(this.optExactColumnIndex, this.ClientSize.Width - this.optExactColumnIndex.Left - this.optExactColumnIndex.Margin.Right);
            //2. Controls for choosing a specific column when that option is selected
            Control NextCtl;
            if (this.optExactColumnIndex.Checked) {
                // Indents the panel 26 pixels so it sits under the radio button's text.
                this.pnlColIndex.Location = new Point(this.optExactColumnIndex.Left + 26, this.optExactColumnIndex.Bottom + this.optExactColumnIndex.Margin.Bottom + this.pnlColIndex.Margin.Top);
                this.pnlColIndex.Visible = true;
                NextCtl = this.pnlColIndex;
            }
            else {
                this.pnlColIndex.Visible = false;
                NextCtl = this.optExactColumnIndex;
            }
            //3. Radio buttons for selecting a range of columns vs a specific column
            this.optColumnIndexRange.Location = new Point(this.optExactColumnIndex.Left, NextCtl.Bottom + NextCtl.Margin.Bottom + this.optColumnIndexRange.Margin.Top);
            ControlLayoutHelpers.AutosizeMultilineRadiobutton(this.optColumnIndexRange, this.ClientSize.Width - this.optColumnIndexRange.Left - this.optColumnIndexRange.Margin.Right);
            //4. Controls for choosing a range of columns when that option is selected
            if (this.optColumnIndexRange.Checked) {
                this.pnlColRange.Location = new Point(this.optColumnIndexRange.Left + 26, this.optColumnIndexRange.Bottom + this.optColumnIndexRange.Margin.Bottom + this.pnlColRange.Margin.Top);
                this.pnlColRange.Visible = true;
                NextCtl = this.pnlColRange;
            }
            else {
                this.pnlColRange.Visible = false;
                NextCtl = this.optColumnIndexRange;
            }
            //5. Buttons
            ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new Button[] { this.btnSave, this.btnCancel },
                                                                    this.ClientSize.Width / 3, 100, true, true);
            // Placed after the button sizing because the panel width feeds the right alignment.
            this.pnlButtonsContainer.Location = new Point(this.ClientSize.Width - this.pnlButtonsContainer.Margin.Right - this.pnlButtonsContainer.Width,
                                                          NextCtl.Bottom + NextCtl.Margin.Bottom + this.pnlButtonsContainer.Margin.Top);
            //6. Vertically resize the form
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, this.pnlButtonsContainer, 0);
        }

        /// <summary>
        /// Set control options for an up/down control.
        /// </summary>
        private void SetUpDownControlOptions(NumericUpDown ctlUpDown, int value, int min, int max) {
            //We never allow thousands separator in these controls,
            //for better cross-cultural compatibility.
            ctlUpDown.ThousandsSeparator = false;
            ctlUpDown.DecimalPlaces = 0;
            ctlUpDown.Minimum = min;
            ctlUpDown.Maximum = max;
            try {
                // The Value setter throws when the value is outside Minimum..Maximum. Raising
                // Minimum to 1 has already moved the default value 0 up to 1, so a failed set
                // leaves 1.
                ctlUpDown.Value = value;
            }
            catch (Exception) {
                //If the source value is out of the range, then just keep the default.
            }
        }
    }
}
