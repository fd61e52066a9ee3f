/*
 * Shows the outcome of a batch run as a grid with one row per document result, each row carrying a
 * status icon, a status description and a button that opens a detailed report. The constructor
 * builds the grid columns once, and each assignment to Results clears and refills the rows. The
 * first cell of each row keeps its result object in AuxValue, so the button handler can fetch it
 * and turn it into RTF for a DetailedInfoDlg. Layout waits for the Load event, and every event
 * handler passes exceptions to AppExceptionHandler instead of letting them escape.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using PushButtonCells;
using TenTec.Windows.iGridLib;
using JaldeNia.Common;
using JaldeNia.RTF;
using JaldeNia.UI;

namespace MinoVel
{

#region Class BatchToolResultsDlg

	/// <summary>
	/// A dialogue that presents the user with the results of running a batch of steps on a set of
	/// documents.
	/// </summary>
	internal class BatchToolResultsDlg : Form
	{
		#region Private Member Variables

		/// <summary>
		/// Set by the Load handler; until then LayoutControls returns without doing anything.
		/// </summary>
		private bool _isFormLoaded;
		/// <summary>
		/// Makes InitializeGrid add its columns and event handlers only once. It is set in the
		/// finally block, so even a failed setup is not retried.
		/// </summary>
		private bool _isGridInitialized;
		/// <summary>
		/// Fixed width of the button column: the measured width of the "more info" text plus 14
		/// pixels.
		/// </summary>
		private int _buttonColumnWidth;

		/// <summary>
		/// Backing list for Results; when it is null, UpdateGrid leaves the grid empty.
		/// </summary>
		private List<BatchDocumentProcessingResults> _results;

		private IContainer components;
		private Button btnOK;
		private Label lblTitle;
		private iGrid ctlResults;
		private ImageList imageList1;

		/// <summary>
		/// Draws push buttons in the grid's cells and raises CellButtonClicked with the row and
		/// column of the button pressed.
		/// </summary>
		private iGButtonCellManager _gridButtonCellManager = new iGButtonCellManager();

		#endregion 

		#region Public Member Functions

		/// <summary>
		/// Initializes an instance of the <see cref="BatchToolResultsDlg"/> class.
		/// </summary>
		public BatchToolResultsDlg()
		{
			InitializeComponent();
			LocalizeUi();
			// Must come after InitializeComponent, which creates ctlResults and imageList1, the
			// image list the status column uses.
			InitializeGrid(this.ctlResults);

			// Layout is deferred to Load, when the form and its fonts have their final sizes.
			this.Load += (sender, args) =>
				{
					_isFormLoaded = true;
					LayoutControls();
				};

			this.btnOK.Click += OnOkButtonClick;
		}

		/// <summary>
		/// Gets or sets the results of the document processing.
		/// </summary>
		public List<BatchDocumentProcessingResults> Results
		{
			get { return _results; }
			// The setter refills the grid at once, so it can be assigned before or after the
			// dialogue is shown.
			set
			{
				_results = value;
				UpdateGrid(this.ctlResults);
			}
		}

		#endregion

		#region Protected Member Functions

		/// <summary>
		/// Releases the resources used by the dialogue.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#endregion

		#region Private Member Functions

		/// <summary>
		/// Adjust's the dialogue's controls.
		/// </summary>
		private void LayoutControls()
		{
			if (!_isFormLoaded)
				return;

			// Layout the dialogue's controls.
			ControlLayoutHelpers.SetMaximumWidth(this.lblTitle, this.ClientSize.Width - this.lblTitle.Left * 2);

			// Places the grid just below the title label.
			ControlLayoutHelpers.OffsetDownFromControlEdge(ctlResults, lblTitle);
			// Gives the grid a right margin equal to its left one.
			this.ctlResults.Width = this.ClientSize.Width - this.ctlResults.Left * 2;

			// The space to the right of the grid is passed along so the OK button lines up with
			// the grid's right edge.
			ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(new Button[] { this.btnOK },
				this, 
				this.ClientSize.Width - this.ctlResults.Right, 100, true);

			// Puts the button 4 pixels below the grid, on top of both controls' margins.
			this.btnOK.Top = ctlResults.Bottom + ctlResults.Margin.Bottom + this.btnOK.Margin.Top + 4;
			
			// Changes the form's height so that the OK button fits.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, this.btnOK, 8);
		}

		/// <summary>
		/// Initializes the user interface.
		/// </summary>
		private void LocalizeUi()
		{
			// Localize the text.
			this.Text = Properties.Resources.BatchTool_ResultsDialogue_Title;
			this.lblTitle.Text = Properties.Resources.BatchTool_ResultsDialogue_Message;
			this.btnOK.Text = Properties.Resources.Button_OK;
		}

		/// <summary>
		/// Initializes the document processing results grid.
		/// </summary>
		/// <param name="grid">The grid.</param>
		private void InitializeGrid(iGrid grid)
		{
			if (_isGridInitialized)
				return;
			try
			{
				grid.BeginUpdate();

				// Basics.
				grid.RowMode = false;
				grid.RowResizeMode = iGRowResizeMode.None;
				grid.RowHeader.Visible = false;
				// MultiSimple selection lets several cells be selected independently.
				grid.SelectionMode = iGSelectionMode.MultiSimple;
				// The grid receives the Tab key itself; OnGridKeyDown then moves focus out of it.
				grid.ProcessTab = true;
				// Header
				grid.Header.Visible = true;

				// Columns collection.
				var statusCellStyle = new iGCellStyle(true);
				statusCellStyle.TextAlign = iGContentAlignment.MiddleLeft;
				statusCellStyle.ReadOnly = iGBool.False;
				statusCellStyle.CustomDrawFlags = iGCustomDrawFlags.None;
				// The image list lets a cell's ImageIndex, set in UpdateGrid, pick an icon from
				// imageList1.
				statusCellStyle.ImageList = this.imageList1;
				

				string moreInfoText = Properties.Resources.BatchTool_ResultsDialogue_MoreInfoColumn;
				Size textSize = TextRenderer.MeasureText(moreInfoText, statusCellStyle.Font);
				// For example, a caption measured at 86 pixels gives a 100-pixel button column.
				_buttonColumnWidth = textSize.Width + 14;

				// Width left for the two text columns after the scroll bar, the button column and
				// 8 pixels. With a 705-pixel client width, a 17-pixel scroll bar and a 100-pixel
				// button column this gives 580, so each column starts at 232.
				var gridWidth = grid.ClientRectangle.Width - grid.VScrollBar.Width - _buttonColumnWidth - 8;
				// When no minimum size is set, 100 is used, so each text column has a minimum
				// width of 40.
				int minGridWidth = grid.MinimumSize.Width == 0 ? 100 : grid.MinimumSize.Width;
				iGCol col;
				col = grid.Cols.Add("docname", "");
				col.CellStyle = statusCellStyle;
				col.AllowMoving = false;
				col.AllowGrouping = false;
				col.AllowSizing = true;
				col.Width = Convert.ToInt32(gridWidth * 0.4);
				col.MinWidth = Convert.ToInt32(minGridWidth * 0.4);
				col.Text = Properties.Resources.BatchTool_ResultsDialogue_DocNameColumn;

				col = grid.Cols.Add("status", "");
				col.CellStyle = statusCellStyle;
				col.AllowMoving = false;
				col.AllowGrouping = false;
				col.AllowSizing = true;
				col.Width = Convert.ToInt32(gridWidth * 0.4);
				col.MinWidth = Convert.ToInt32(minGridWidth * 0.4);
				col.Text = Properties.Resources.BatchTool_ResultsDialogue_StatusColumn;

				// An unnamed column tagged "button". Its default value becomes the caption on each
				// row's button.
				col = grid.Cols.Add();
				col.Tag = "button";
				col.DefaultCellValue = moreInfoText;
				col.AllowMoving = false;
				col.AllowGrouping = false;
				col.AllowSizing = false;
				col.Width = _buttonColumnWidth;
				col.MinWidth = _buttonColumnWidth;
				this._gridButtonCellManager.Attach(grid);


				// Set the default row height.
				grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, false);

				// The handler receives the clicked row and column indexes.
				this._gridButtonCellManager.CellButtonClicked += OnDetailsButtonClicked;

				grid.AutoResizeCols = true;
			}
			finally
			{
				grid.EndUpdate();
				_isGridInitialized = true;
			}

			// These subscriptions sit after the finally block, but the early return above still
			// keeps them from being added twice.
			this.ctlResults.KeyDown += OnGridKeyDown;
			this.ctlResults.RequestCellToolTipText += OnGridRequestCellTooltip;
		}

		/// <summary>
		/// Updates the document processing results grid.
		/// </summary>
		/// <param name="grid">The grid.</param>
		private void UpdateGrid(iGrid grid)
		{
			if (grid == null)
				throw new ArgumentNullException("grid");

			try
			{
				grid.BeginUpdate();
				// Rows are cleared before the null check, so a null Results leaves an empty grid;
				// the return still reaches EndUpdate in finally.
				grid.Rows.Clear();

				var resultsList = this.Results;
				if (resultsList == null)
					return;

				foreach (var result in resultsList)
				{
					var row = grid.Rows.Add();
					// The result object is stored here for OnDetailsButtonClickedImpl to read
					// back.
					row.Cells[0].AuxValue = result;
					// A result without a path gets an empty name cell but still gets an icon and a
					// status.
					if (!string.IsNullOrEmpty(result.DocumentPath))
						row.Cells[0].Value = Path.GetFileName(result.DocumentPath);
					row.Cells[0].ImageIndex = this.GetDocumentProcessingStatusIcon(result.OverallStatus);
					row.Cells[1].Value = BatchOperationHelpers.GetDocumentProcessingStatusDescription(result.OverallStatus);
				}
			}
			catch (Exception ex)
			{
				// Errors are reported rather than rethrown, so the setter of Results never throws
				// from here.
				AppExceptionHandler.HandleException(ex);
			}
			finally
			{
				grid.EndUpdate();
			}
		}

		/// <summary>
		/// Gets the document processing results rtf.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		private string GetSingleDocumentProcessingResultsRtf(BatchDocumentProcessingResults result, Font font)
		{
			// An empty string comes back when either the result or the font is null.
			if (result == null)
				return string.Empty;

			if (font == null)
				return string.Empty;


			var rtfGenerator = new SimpleRtfGenerator();
			rtfGenerator.FontName = this.Font.Name;
			rtfGenerator.FontSize = this.Font.Size;
			rtfGenerator.DefaultForeColor = SystemColors.WindowText;

			rtfGenerator.AddColor(Color.Red);

			var titleText = Properties.Resources.BatchTool_Result_StatusDetails_Title_Heading;
			var statusText = BatchOperationHelpers.GetDocumentProcessingStatusDescription(result.OverallStatus);
			rtfGenerator.AddRun(titleText, true, false, false);
			rtfGenerator.AddLineBreak();
			rtfGenerator.AddRun(statusText, false, false, false);
			rtfGenerator.AddLineBreak();

			if (result.Exception != null)
			{
				string message = result.Exception.Message;
				string stackTrace = result.Exception.ToString();

				// A readable explanation, when one exists, replaces the raw exception message in
				// the title.
				AppExceptionExplanation explanation = AppExceptionHandler.GetReadableExceptionExplanation(result.Exception);

				string errorTitle;
				string errorText;
				if (explanation != null)
				{
					errorTitle = string.Format(Properties.Resources._Exception_Message_Template, explanation.Title);
					// Without an explanation message, the full exception text from ToString is
					// shown on its own. Otherwise the message, a line of 80 dashes and the
					// formatted details are joined together.
					if (string.IsNullOrEmpty(explanation.Message))
						errorText = stackTrace;
					else
						errorText = explanation.Message + Environment.NewLine + new string('-', 80)
							+ Environment.NewLine + string.Format(Properties.Resources._Exception_Details_Template, stackTrace);
				}
				else
				{
					errorTitle = string.Format(Properties.Resources._Exception_Message_Template, message);
					errorText = string.Format(Properties.Resources._Exception_Details_Template, stackTrace);
				}

				rtfGenerator.AddMultiLineRun(errorTitle, false, false, false, 1);
				rtfGenerator.AddLineBreak();
				rtfGenerator.AddMultiLineRun(errorText, false, false, false);
				rtfGenerator.AddLineBreak();
			}

			rtfGenerator.AddLineBreak();

			// Numbers the steps in the report starting from 1.
			int resultsCount = 0;
			List<BatchStepProcessingResult> stepResults = result.StepResults;
			if (stepResults != null && stepResults.Count > 0)
			{
				titleText = Properties.Resources.BatchTool_Result_StepDetails_Title;
				rtfGenerator.AddRun(titleText, true, false, false);
				rtfGenerator.AddLineBreak();

				foreach (var stepResult in stepResults)
				{
					resultsCount++;
					string resultText;
					// Cancelled and Failed steps get fixed wording; any other status shows the
					// step's DetailedInformation as it is.
					switch(stepResult.Result.Status)
					{
						case DocumentProcessingStatus.Cancelled:
							resultText = Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationCancelled;
							break;
						case DocumentProcessingStatus.Failed:
							// A failed step with details uses the template that embeds them;
							// otherwise the plain failure text is used.
							if (!string.IsNullOrEmpty(stepResult.Result.DetailedInformation))
								resultText = string.Format(
									Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationFailed_Tpl,
									stepResult.Result.DetailedInformation);
							else
								resultText = Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationFailed;
							break;
						default:
							resultText = stepResult.Result.DetailedInformation;
							break;
					}

					// The template receives the step number, the step title and the result text,
					// in that order.
					var fullStepResultText = string.Format(
						Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_StepTemplate,
						resultsCount, stepResult.StepTitle, resultText);
					rtfGenerator.AddMultiLineRun(fullStepResultText, false, false, false);
					rtfGenerator.AddLineBreak();
				}
			}

			return rtfGenerator.GetRtf();
		}

		/// <summary>
		/// Gets the icon to use for a particular row based on its document processing status.
		/// </summary>
		/// <param name="status">The status.</param>
		/// <returns>A image index for the supplied status value.</returns>
		private int GetDocumentProcessingStatusIcon(DocumentProcessingStatus status)
		{
			// These indexes follow the image keys set in InitializeComponent: 0 is the green
			// checkbox, 1 warning, 2 error, 3 notices and 4 cancel. Any other status gets -1.
			switch (status)
			{
				case DocumentProcessingStatus.Success:
				case DocumentProcessingStatus.SuccessNothingFound:
					return 0;

				case DocumentProcessingStatus.SuccessWithErrors:
					return 1;

				case DocumentProcessingStatus.SuccessWithNotices:
					return 3;

				case DocumentProcessingStatus.Cancelled:
					return 4;

				case DocumentProcessingStatus.Failed:
					return 2;

				default:
					return -1;
			}
		}

		/// <summary>
		/// Called when the button in a details cell is clicked.
		/// </summary>
		private void OnDetailsButtonClickedImpl(int rowIndex, int colIndex)
		{
			// A negative row index is ignored.
			if (rowIndex >= 0)
			{
				// The result is always read from column 0, whichever column's button was clicked.
				var processingResult = this.ctlResults.Cells[rowIndex, 0].AuxValue as BatchDocumentProcessingResults;
				if(processingResult != null)
				{
					var dlg = new DetailedInfoDlg();
					dlg.Text = Properties.Resources.BatchTool_DetailedProcessingResultsDlg_Title;
					dlg.DetailedInformationRtf = GetSingleDocumentProcessingResultsRtf(processingResult, dlg.Font);
					dlg.ShowDialog();
					// The detail dialogue is disposed once its modal display ends.
					dlg.Dispose();
				}
			}
		}

		/// <summary>
		/// Occurs when the grid control has keyboard focus and a key is pressed down.
		/// </summary>
		private void OnUserGridKeyDownImpl(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Tab)
			{
				// Shift+Tab moves focus backwards. Setting Handled stops the grid from handling
				// the key itself.
				GridHelpers.HandleGridTabKey(this.ctlResults, ProcessTabKey, e.Shift);
				e.Handled = true;
			}
		}


		/// <summary>
		/// Occurs when the grid control has keyboard focus and a key is pressed down.
		/// </summary>
		private void OnGridKeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				OnUserGridKeyDownImpl(e);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when the grid control is processing tooltips.
		/// </summary>
		private void OnGridRequestCellTooltip(object sender, iGRequestCellToolTipTextEventArgs e)
		{
			try
			{
				// Only the name column shows a tooltip, and it gives the full document path.
				if (e.ColIndex == 0)
				{
					var resultsList = this.Results;
					// Row indexes map straight onto Results because UpdateGrid adds the rows in
					// list order.
					if (e.RowIndex < 0 || resultsList == null || (resultsList.Count <= e.RowIndex))
						return;

					var result = resultsList[e.RowIndex];
					e.Text = result.DocumentPath;
				}
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Called when the user clicks the OK button.
		/// </summary>
		private void OnOkButtonClick(object sender, EventArgs e)
		{
			// Overrides the Cancel DialogResult the designer gives btnOK, which is also the form's
			// CancelButton, so Esc closes the dialogue through this button.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Called when the button in a details cell is clicked.
		/// </summary>
		private void OnDetailsButtonClicked(int rowIndex, int colIndex)
		{
			try
			{
				OnDetailsButtonClickedImpl(rowIndex, colIndex);
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		#endregion 

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new Container();
			var resources = new ComponentResourceManager(typeof(BatchToolResultsDlg));
			this.btnOK = new Button();
			this.lblTitle = new Label();
			this.ctlResults = new iGrid();
			this.imageList1 = new ImageList(this.components);
			((ISupportInitialize)this.ctlResults).BeginInit();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.BackColor = SystemColors.ButtonFace;
			this.btnOK.DialogResult = DialogResult.Cancel;
			this.btnOK.Location = new Point(558, 295);
			this.btnOK.Margin = new Padding(4, 5, 4, 5);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new Size(165, 37);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Location = new Point(14, 9);
			this.lblTitle.Margin = new Padding(4, 0, 4, 0);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new Size(219, 20);
			this.lblTitle.TabIndex = 0;
			this.lblTitle.Text = "Document processing results:";
			// 
			// ctlResults
			// 
			this.ctlResults.DefaultAutoGroupRow.Height = 24;
			this.ctlResults.DefaultRow.Height = 24;
			this.ctlResults.DefaultRow.NormalCellHeight = 24;
			this.ctlResults.Header.Height = 25;
			this.ctlResults.Location = new Point(18, 34);
			this.ctlResults.Margin = new Padding(4, 5, 4, 5);
			this.ctlResults.Name = "ctlResults";
			this.ctlResults.Size = new Size(705, 252);
			this.ctlResults.TabIndex = 1;
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "green_checkbox_16.png");
			this.imageList1.Images.SetKeyName(1, "warning.png");
			this.imageList1.Images.SetKeyName(2, "error_16.png");
			this.imageList1.Images.SetKeyName(3, "success_with_notices_16.png");
			this.imageList1.Images.SetKeyName(4, "cancel_16.png");
			// 
			// BatchToolResultsDlg
			// 
			this.AutoScaleDimensions = new SizeF(9F, 20F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnOK;
			this.ClientSize = new Size(736, 349);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.ctlResults);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Margin = new Padding(4, 5, 4, 5);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BatchToolResultsDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "BatchToolResultsDlg";
			((ISupportInitialize)this.ctlResults).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

#endregion
}
