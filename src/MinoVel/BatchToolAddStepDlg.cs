using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{

#region Class BatchToolAddStepDlg

	/// <summary>
	/// Lets the user pick one batch step for the current host application. OK is enabled only while
	/// the step's MaximumInstances exceeds its recorded count, and the licence is checked when OK
	/// is clicked.
	/// </summary>
	internal class BatchToolAddStepDlg : Form
	{
		// ***************************** Private Member Variables ***********************

		private bool _isFormLoaded;
		private List<StepCounts> _stepCounts;
		private LicensedToolHostApplication _hostApplication;

		private IContainer components;
		private Label lblPrompt;
		private ComboBox cboList;
		private Button btnOK;
		private Button btnCancel;
		private RichTextBox txtSelectedStepInfo;

		// ***************************** Public Methods *********************************

		/// <summary>
		/// Initializes an instance of the <see cref="BatchToolAddStepDlg"/> class.
		/// </summary>
		public BatchToolAddStepDlg()
		{
			InitializeComponent();
			LocalizeUi();

			// The list is filled on Load rather than here, so HostApplication and AddStepCountInfo
			// can still be set between construction and showing the dialogue.
			this.Load += (sender, args) =>
				{
					_isFormLoaded = true;
					InitializeSelectionList();
					EnableDisableControls();
					LayoutControls();
				};

			this.cboList.SelectedIndexChanged += OnStepListSelectedIndexChanged;
			this.btnOK.Click += OnOkButtonClick;
			this.btnCancel.Click += (sender, args) => this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Gets or sets a value that indictaes what host application will be used to execute the
		/// operation.
		/// </summary>
		/// <remarks>This property must be set to a valid value before showing the dialogue.</remarks>
		public LicensedToolHostApplication HostApplication
		{
			get { return _hostApplication; }
			set
			{
				if(!Enum.IsDefined(typeof(LicensedToolHostApplication), value))
					throw new ArgumentOutOfRangeException("value");
				// Unknown is a defined member, so IsDefined alone would accept it.
				if(value == LicensedToolHostApplication.Unknown)
					throw new ArgumentOutOfRangeException("value");
				_hostApplication = value;
			}
		}

		/// <summary>
		/// Gets the selected operation.
		/// </summary>
		public IBatchOperation SelectedOperation
		{
			get
			{
				var item = cboList.SelectedItem as StepListItem;
				if (item == null)
					return null;
				else
					return item.Operation;
			}
		}

		/// <summary>
		/// Sets the amount of steps already existing in the batch tool's step list.
		/// </summary>
		/// <param name="operation">The operation whose existing count is set.</param>
		/// <param name="existingCount">The number of operations already existing in the batch
		/// tool's step list.</param>
		public void AddStepCountInfo(IBatchOperation operation, int existingCount)
		{
			if (operation == null)
				throw new ArgumentNullException("operation");
			if (existingCount < 0)
				throw new ArgumentOutOfRangeException("existingCount");
			if (_stepCounts == null)
				_stepCounts = new List<StepCounts>();

			// Entries are keyed by OperationId. A second call for the same id replaces the count
			// instead of adding a duplicate entry.
			var existingEntry = _stepCounts.FirstOrDefault(c => c.Operation.OperationId == operation.OperationId);

			if (existingEntry != null)
				existingEntry.ExistingCount = existingCount;
			else
				_stepCounts.Add(new StepCounts { Operation = operation, ExistingCount = existingCount });
		}

		// ***************************** Protected Methods ******************************

		/// <summary>
		/// Releases the resources used by the dialogue.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		// ***************************** Private Methods ********************************

		/// <summary>
		/// Adjusts the positions and sizes of controls to fit the current form size.
		/// </summary>
		private void LayoutControls()
		{
			// Layout runs only once Load has set the flag; earlier calls are ignored.
			if (!_isFormLoaded)
				return;

			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblPrompt, this);
			ControlLayoutHelpers.OffsetDownFromControlEdge(this.cboList, this.lblPrompt);
			ControlLayoutHelpers.AdjustWidthToFillContainer(this.cboList, this);

			this.txtSelectedStepInfo.Location = new Point(this.cboList.Left,
				this.cboList.Bottom + this.cboList.Margin.Bottom + this.txtSelectedStepInfo.Margin.Top);
			this.txtSelectedStepInfo.Width = this.cboList.Width;

			// Fix the position of the dialogue buttons.
			ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(
				new Button[] { this.btnOK, this.btnCancel }, this);

			// Resize to fit controls vertically.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, this.btnOK, 4);
		}

		/// <summary>
		/// Initializes the user interface.
		/// </summary>
		private void LocalizeUi()
		{
			this.Text = Properties.Resources.BatchTool_StepSelector_Title;
			this.lblPrompt.Text = Properties.Resources.BatchTool_StepSelector_Prompt;

			this.btnOK.Text = Properties.Resources.Button_OK;
			this.btnCancel.Text = Properties.Resources.Button_Cancel;
		}

		/// <summary>
		/// Initializes the step selection list.
		/// </summary>
		private void InitializeSelectionList()
		{
			var hostApplication = this.HostApplication;

			if(hostApplication == LicensedToolHostApplication.Unknown)
				throw new InvalidOperationException("HostApplication property must be set to correct value before loading dialogue.");

			IEnumerable<IBatchOperation> operations = BatchOperationHelpers.GetAllBatchOperations();

			operations = operations.Where(operation => operation.Tool.HostApplication == hostApplication);

			cboList.Items.Clear();

			foreach (var operation in operations)
			{
				var listItem = new StepListItem { Operation = operation };
				cboList.Items.Add(listItem);
			}

			// Setting the index raises SelectedIndexChanged, which fills the info box. With no
			// items nothing is selected and OK stays disabled.
			if (cboList.Items.Count > 0)
				cboList.SelectedIndex = 0;
		}

		/// <summary>
		/// Enables or disables controls based on the currently selected operation.
		/// </summary>
		private void EnableDisableControls()
		{
			var operation = this.SelectedOperation;
			if (operation == null)
				btnOK.Enabled = false;
			else
				btnOK.Enabled = (operation.MaximumInstances - this.GetStepExistingCount(operation)) > 0;
		}

		/// <summary>
		/// Gets the amount of steps already existing in the batch tool's step list.
		/// </summary>
		private int GetStepExistingCount(IBatchOperation operation)
		{
			if (operation == null)
				return 0;
			// -1 means no count was recorded. Callers subtract it, so with MaximumInstances 1 the
			// result is 1 - (-1) = 2 and the step stays available.
			if (this._stepCounts == null || this._stepCounts.Count == 0)
				return -1;

			var count = this._stepCounts.FirstOrDefault(c => c.Operation.OperationId == operation.OperationId);
			if (count == null)
				return -1;
			else
				return count.ExistingCount;
		}

		/// <summary>
		/// Called when the user clicks the OK button.
		/// </summary>
		private void OnOkButtonClick(object sender, EventArgs eventArgs)
		{
			// Exceptions from the licence check go to the application handler instead of escaping
			// the click event.
			try
			{
				OnOkButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when the user clicks the OK button.
		/// </summary>
		private void OnOkButtonClickImpl()
		{
			// Determine whether the user has a valid license to execute the operation.
			if (BatchOperationHelpers.CanExecuteBatchOperation(this.SelectedOperation))
			{
				// Assigning DialogResult closes the modal dialogue. Without a licence the warning
				// is shown and the dialogue stays open.
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				MessageBox.Show(Properties.Resources.BatchTool_Warning_LicenseRequired, Properties.Resources.AppTitle,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		/// <summary>
		/// Called when the selected item in the step list changes.
		/// </summary>
		private void OnStepListSelectedIndexChanged(object sender, EventArgs eventArgs)
		{
			var item = cboList.SelectedItem as StepListItem;
			var operation = item != null ? item.Operation : null;

			txtSelectedStepInfo.Clear();

			if (operation != null)
			{
				if (operation.MaximumInstances - this.GetStepExistingCount(operation) > 0)
				{
					txtSelectedStepInfo.Text = operation.Description;
				}
				else
				{
					var content1 = operation.Description + Environment.NewLine + Environment.NewLine;
					var content2 = string.Format(Properties.Resources.BatchTool_StepSelector_NoMoreStepsAllowed, this.GetStepExistingCount(operation));
					txtSelectedStepInfo.Text = content1;

					// The offset is taken before appending, so the selection covers only the
					// warning text. That text is then styled bold dark red.
					int index = txtSelectedStepInfo.TextLength;
					txtSelectedStepInfo.AppendText(content2);
					txtSelectedStepInfo.SelectionStart = index;
					txtSelectedStepInfo.SelectionLength = content2.Length;
					txtSelectedStepInfo.SelectionFont = new Font(txtSelectedStepInfo.Font, FontStyle.Bold);
					txtSelectedStepInfo.SelectionColor = Color.DarkRed;
					// Collapsing the selection to the start leaves nothing highlighted.
					txtSelectedStepInfo.SelectionStart = 0;
					txtSelectedStepInfo.SelectionLength = 0;
				}
			}
			

			EnableDisableControls();
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.lblPrompt = new Label();
			this.cboList = new ComboBox();
			this.btnOK = new Button();
			this.btnCancel = new Button();
			this.txtSelectedStepInfo = new RichTextBox();
			this.SuspendLayout();
			// 
			// lblPrompt
			// 
			this.lblPrompt.AutoSize = true;
			this.lblPrompt.Location = new Point(13, 13);
			this.lblPrompt.Name = "lblPrompt";
			this.lblPrompt.Size = new Size(63, 13);
			this.lblPrompt.TabIndex = 0;
			this.lblPrompt.Text = "Select step:";
			// 
			// cboList
			// 
			this.cboList.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboList.FormattingEnabled = true;
			this.cboList.Location = new Point(13, 30);
			this.cboList.Name = "cboList";
			this.cboList.Size = new Size(480, 21);
			this.cboList.TabIndex = 1;
			// 
			// btnOK
			// 
			this.btnOK.Location = new Point(327, 147);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(80, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(413, 147);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(80, 23);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// txtSelectedStepInfo
			// 
			this.txtSelectedStepInfo.Location = new Point(12, 57);
			this.txtSelectedStepInfo.Name = "txtSelectedStepInfo";
			this.txtSelectedStepInfo.ReadOnly = true;
			this.txtSelectedStepInfo.ScrollBars = RichTextBoxScrollBars.Vertical;
			this.txtSelectedStepInfo.Size = new Size(481, 84);
			this.txtSelectedStepInfo.TabIndex = 2;
			this.txtSelectedStepInfo.Text = "";
			// 
			// BatchToolAddStepDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(505, 182);
			this.Controls.Add(this.txtSelectedStepInfo);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.cboList);
			this.Controls.Add(this.lblPrompt);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BatchToolAddStepDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "BatchToolAddStepDlg";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Inner Class StepListItem

		private class StepListItem
		{
			public IBatchOperation Operation { get; set; }

			/// <summary>
			/// The combo box shows this text, and an item without an operation shows as empty.
			/// </summary>
			public override string ToString()
			{
				return this.Operation == null
					? string.Empty
					: this.Operation.Title;
			}
		}

		#endregion 

		#region Inner Class StepCounts

		private class StepCounts
		{
			public IBatchOperation Operation { get; set; }

			public int ExistingCount { get; set; }
		}

		#endregion

	}

#endregion

}
