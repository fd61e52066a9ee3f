/*
 * Lets the user pick one batch step, from those whose tool belongs to the configured host
 * application, and checks that the step may be added. The caller sets HostApplication and may
 * record existing step counts through AddStepCountInfo before the form loads. The Load handler
 * then fills the combo box, whose selection change shows the step description and enables OK only
 * while MaximumInstances exceeds the recorded count. OK closes the dialogue only when
 * BatchOperationHelpers allows the chosen operation to run; otherwise a licence warning is shown
 * and the dialogue stays open. The caller then reads the choice from SelectedOperation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// Dialogue to allow the user to add a step to the list of steps
    /// to be applied to batches of documents.
    /// </summary>
    internal class BatchToolAddStep : Form
    {
        #region Inner Classes

        /// <summary>
        /// List item used for batch operation steps.
        /// </summary>
        private class StepListItem
        {
            /// <summary>
            /// The operation shown by this combo box entry; it may be null.
            /// </summary>
            public IBatchOperation Operation { get; set; }
            /// <summary>
            /// The combo box displays each item through ToString, so the list shows operation
            /// titles, and an item without an operation shows as an empty line.
            /// </summary>
            public override string ToString()
            {
                if (Operation != null)
                {
                    return Operation.Title;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Pairs an operation with the number of times it already appears in the caller's step
        /// list; entries are matched by OperationId.
        /// </summary>
        private class StepCounts
        {
            public IBatchOperation Operation { get; set; }
            public int ExistingCount { get; set; }
        }
        #endregion 

        /// <summary>
        /// Set only in the Load handler; until then LayoutControls does nothing.
        /// </summary>
        private bool _isFormLoaded;
        /// <summary>
        /// Stays null until the first AddStepCountInfo call; GetStepExistingCount treats null and
        /// empty alike.
        /// </summary>
        private List<StepCounts> _stepCounts;
        private LicensedToolHostApplication _hostApplication;

        /// <summary>
        /// Constructs a BatchToolAddStep instance with default settings.
        /// </summary>
        public BatchToolAddStep()
        {
            InitializeComponent();
            LocalizeUi();

            //post-localization hook-up for control event-handlers:
            this.Load += (sender, args) =>
            {
                // The flag must be set before LayoutControls runs, or that method returns without
                // laying anything out.
                _isFormLoaded = true;
                // Setting SelectedIndex to 0 here raises the selection handler wired below, which
                // fills the description box; the handler is already attached because the
                // constructor runs before Load.
                InitializeSelectionList();
                // Called again so OK is disabled even when the list is empty and no selection
                // event fired.
                EnableDisableControls();
                LayoutControls();
            };
            cboList.SelectedIndexChanged += OnStepListSelectedIndexChanged;
            btnOK.Click += OnOkButtonClick;
            btnCancel.Click += (sender, args) =>
            {
                // Setting DialogResult on a modally shown form closes it.
                this.DialogResult = DialogResult.Cancel;
            };
        }

        /// <summary>
        /// Gets/sets the host application for tool whose steps are
        /// shown in the dialogue. Must be set to a valid value
        /// before trying to show the dialogue.
        /// </summary>
        public LicensedToolHostApplication HostApplication
        {
            get
            {
                return _hostApplication;
            }
            set
            {
                // Rejects integers cast to the enum that match no declared member.
                if (!Enum.IsDefined(typeof(LicensedToolHostApplication), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                // NotApplicable is a declared member but is refused, because
                // InitializeSelectionList cannot filter tools by it.
                if (value == LicensedToolHostApplication.NotApplicable)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hostApplication = value;
            }
        }

        /// <summary>
        /// Gets the operation selected by the user, or null if no
        /// operation is available.
        /// </summary>
        public IBatchOperation SelectedOperation
        {
            get
            {
                StepListItem listItem = cboList.SelectedItem as StepListItem;
                if (listItem == null)
                {
                    return null;
                }
                return listItem.Operation;
            }
        }

        /// <summary>
        /// Adds a count of the number of steps of the specified
        /// type already added to step list. This must be called after 
        /// setting the value of the HostApplication property.
        /// </summary>
        public void AddStepCountInfo(IBatchOperation operation,
            int existingCount)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }
            if (existingCount < 0)
            {
                throw new ArgumentOutOfRangeException("existingCount");
            }
            if (_stepCounts == null)
            {
                _stepCounts = new List<StepCounts>();
            }

            // An operation already recorded has its count replaced, not added to: calling with the
            // same OperationId and counts 1 then 3 leaves one entry holding 3.
            var stepCount = _stepCounts.FirstOrDefault(
                c => c.Operation.OperationId == operation.OperationId);
            if (stepCount != null)
            {
                stepCount.ExistingCount = existingCount;
            }
            else
            {
                _stepCounts.Add(
                    new StepCounts()
                    {
                        Operation = operation,
                        ExistingCount = existingCount
                    });
            }
        }

        /// <summary>
        /// Resizes and positions controls after localization, initially
        /// or after dialogue resize, as required.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
            {
                return;
            }
            // Each step is placed relative to the one before, so the order matters: prompt width,
            // combo box below the prompt, combo width, description box below the combo, then
            // buttons and form height.
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblPrompt,
                this, 0);
            ControlLayoutHelpers.OffsetDownFromControlEdge(cboList,
                lblPrompt, 0);
            ControlLayoutHelpers.AdjustWidthToFillContainer(cboList, this, 0);

            // The description box sits under the combo box, separated by both controls' margins,
            // and takes the combo box's width.
            txtSelectedStepInfo.Location = new Point(cboList.Left, 
                cboList.Bottom + cboList.Margin.Bottom 
                + txtSelectedStepInfo.Margin.Top);
            txtSelectedStepInfo.Width = cboList.Width;
            ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(
                new[] { btnOK, btnCancel }, this, distance: 0);
            // Buttons are aligned first so the form height can be fitted to the OK button's final
            // position.
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this,
                btnOK, extraMargin: 4);
        }

        /// <summary>
        /// Localizes UI.
        /// </summary>
        private void LocalizeUi()
        {
            Text = Properties.Resources.BatchTool_StepSelector_Title;
            lblPrompt.Text = Properties.Resources.BatchTool_StepSelector_Prompt;
            btnOK.Text = Properties.Resources.Button_OK;
            btnCancel.Text = Properties.Resources.Button_Cancel;
        }

        /// <summary>
        /// Initializes list of steps to be selected from.
        /// </summary>
        private void InitializeSelectionList()
        {
            LicensedToolHostApplication targetApplication = HostApplication;
            // Guards against loading with HostApplication still equal to NotApplicable, which the
            // property setter never accepts.
            if (targetApplication == LicensedToolHostApplication.NotApplicable)
            {
                throw new InvalidOperationException("HostApplication property must be "
                    + "set to correct value before loading dialogue.");
            }
            // Filters the full operation list to tools of the chosen host application; the combo
            // box keeps the order that GetAllBatchOperations returns.
            var selectedOperations = BatchOperationHelpers
                .GetAllBatchOperations().Where(operation =>
                    operation.Tool.HostApplication == targetApplication);
            cboList.Items.Clear();
            foreach (IBatchOperation operation in selectedOperations)
            {
                StepListItem listItem = new StepListItem()
                {
                    Operation = operation
                };
                cboList.Items.Add(listItem);
            }
            if (cboList.Items.Count > 0)
            {
                cboList.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Enables/disables controls depending on current state.
        /// </summary>
        private void EnableDisableControls()
        {
            IBatchOperation operation = SelectedOperation;
            bool hasAvailable;
            if (operation == null)
            {
                hasAvailable = false;
            }
            else
            {
                // With no recorded count, GetStepExistingCount returns -1, so an operation with
                // MaximumInstances 1 gives 1 - (-1) = 2 and stays available; with a recorded count
                // of 1 it gives 0 and OK is disabled.
                hasAvailable = (operation.MaximumInstances
                    - GetStepExistingCount(operation)) > 0;
            }
            btnOK.Enabled = hasAvailable;
        }

        /// <summary>
        /// Gets the currently-known count for the specified operation,
        /// or else -1 if unknown.
        /// </summary>
        private int GetStepExistingCount(IBatchOperation operation)
        {
            // Returns 0 for a null operation, but -1 when counts were never supplied or the
            // operation has no entry.
            if (operation == null)
            {
                return 0;
            }
            if (_stepCounts == null || _stepCounts.Count==0)
            {
                return -1;
            }
            var stepCount = _stepCounts.FirstOrDefault(
                c => c.Operation.OperationId == operation.OperationId);
            return stepCount == null ? -1 : stepCount.ExistingCount;
        }

        private void OnOkButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Exceptions from the click logic go to AppExceptionHandler and are not passed
                // back to the WinForms event loop.
                OnOkButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnOkButtonClickImpl()
        {
            IBatchOperation operation = SelectedOperation;
            // Only an operation that BatchOperationHelpers permits to run closes the dialogue with
            // OK; otherwise the dialogue stays open after the warning.
            if (BatchOperationHelpers.CanExecuteBatchOperation(operation))
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                MessageBox.Show(Properties.Resources.BatchTool_Warning_LicenseRequired,
                    Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void OnStepListSelectedIndexChanged(object sender, EventArgs eventArgs)
        {
            StepListItem listItem = cboList.SelectedItem as StepListItem;
            IBatchOperation selectedOperation = listItem == null ? null : listItem.Operation;
            // Cleared first so a null selection leaves the box empty.
            txtSelectedStepInfo.Clear();
            if (selectedOperation != null)
            {
                // Uses the same availability rule as EnableDisableControls, so the red notice
                // appears exactly when OK is disabled.
                if ((selectedOperation.MaximumInstances - GetStepExistingCount(selectedOperation)) > 0)
                {
                    //display the step description
                    txtSelectedStepInfo.Text = selectedOperation.Description;
                }
                else
                {
                    //display the step description, with extra info about step usage
                    string descriptionText = selectedOperation.Description + Environment.NewLine + Environment.NewLine;
                    // The format string receives the existing count, which can be -1 when counts
                    // are unknown.
                    string extraText = string.Format(MinoVel.Properties.Resources.BatchTool_StepSelector_NoMoreStepsAllowed, GetStepExistingCount(selectedOperation));
                    txtSelectedStepInfo.Text = descriptionText;
                    // Recorded after the description is set and before the notice is appended, so
                    // it marks where the notice text begins.
                    int start = txtSelectedStepInfo.TextLength;
                    txtSelectedStepInfo.AppendText(extraText);
                    // Selects only the appended notice so that the bold font and dark red colour
                    // apply to it alone.
                    txtSelectedStepInfo.SelectionStart = start;
                    txtSelectedStepInfo.SelectionLength = extraText.Length;
                    txtSelectedStepInfo.SelectionFont = new Font(txtSelectedStepInfo.Font, FontStyle.Bold);
                    txtSelectedStepInfo.SelectionColor = Color.DarkRed;
                    // Collapsing the selection to the start removes the visible highlight and
                    // leaves the text scrolled to the top.
                    txtSelectedStepInfo.SelectionStart = 0;
                    txtSelectedStepInfo.SelectionLength = 0;
                }
            }
            EnableDisableControls();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Label lblPrompt;
        private ComboBox cboList;
        private Button btnOK;
        private Button btnCancel;
        private RichTextBox txtSelectedStepInfo;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblPrompt = new System.Windows.Forms.Label();
            this.cboList = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtSelectedStepInfo = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // lblPrompt
            // 
            this.lblPrompt.AutoSize = true;
            this.lblPrompt.Location = new System.Drawing.Point(13, 13);
            this.lblPrompt.Name = "lblPrompt";
            this.lblPrompt.Size = new System.Drawing.Size(63, 13);
            this.lblPrompt.TabIndex = 0;
            this.lblPrompt.Text = "Select step:";
            // 
            // cboList
            // 
            this.cboList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboList.FormattingEnabled = true;
            this.cboList.Location = new System.Drawing.Point(13, 30);
            this.cboList.Name = "cboList";
            this.cboList.Size = new System.Drawing.Size(480, 21);
            this.cboList.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(327, 147);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(80, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(413, 147);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // txtSelectedStepInfo
            // 
            this.txtSelectedStepInfo.Location = new System.Drawing.Point(12, 57);
            this.txtSelectedStepInfo.Name = "txtSelectedStepInfo";
            this.txtSelectedStepInfo.ReadOnly = true;
            this.txtSelectedStepInfo.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtSelectedStepInfo.Size = new System.Drawing.Size(481, 84);
            this.txtSelectedStepInfo.TabIndex = 2;
            this.txtSelectedStepInfo.Text = "";
            // 
            // BatchToolAddStep
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(505, 182);
            this.Controls.Add(this.txtSelectedStepInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cboList);
            this.Controls.Add(this.lblPrompt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchToolAddStep";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BatchToolAddStep";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
