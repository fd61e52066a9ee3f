/*
 * Shows the outcome of a batch run as a grid with one row per document: file name with a status
 * icon, status text, and a button that opens a detailed report. The constructor sets up the grid
 * columns once; assigning Results afterwards fills the rows, and each row's first cell keeps its
 * result object in AuxValue. A details button click reads that object back, builds RTF describing
 * the overall status, any exception and each step's outcome, and shows it in a DetailedInfoDlg.
 * Row tooltips show the full document path, and the Tab key is passed on so that focus can leave
 * the grid. Event handlers route exceptions to AppExceptionHandler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// Dialogue to show user the results of a batch processing operation.
    /// </summary>
    internal class BatchToolResults : Form
    {
        private bool _isFormLoaded;
        private bool _isGridInitialized;
        /// <summary>
        /// Computed in InitializeGrid from the measured width of the button caption.
        /// </summary>
        private int _buttonColumnWidth;
        /// <summary>
        /// Row order in the grid follows this list, and the tooltip handler depends on that to look
        /// up rows by index.
        /// </summary>
        private List<BatchDocumentProcessingResults> _results;
        /// <summary>
        /// Created at declaration so it already exists when the constructor calls InitializeGrid,
        /// which attaches it to the grid.
        /// </summary>
        private PushButtonCells.iGButtonCellManager _gridButtonCellManager = new PushButtonCells.iGButtonCellManager();

        /// <summary>
        /// Constructs a BatchToolResults instance with default settings.
        /// </summary>
        public BatchToolResults()
        {
            InitializeComponent();
            LocalizeUi();//have to do this before InitializeGrid

            //this (and no more!) must be done before populating the dialogue
            //with data, otherwise there may be errors caused by 
            //inconsistent column numbers:
            InitializeGrid(ctlResults);

            //do NOT attempt to load/display the content at this early stage -
            //set the "Results" property early on instead.

            //post-localization hook-up for control event-handlers:
            this.Load += (sender, args) =>
            {
                _isFormLoaded = true;
                LayoutControls();
            };
            btnOK.Click += OnOkButtonClick;
        }

        /// <summary>
        /// Gets/sets the list of results to present to the user.
        /// </summary>
        public List<BatchDocumentProcessingResults> Results
        {
            get
            {
                return _results;
            }
            set
            {
                // Assigning fills the grid at once, so the columns must already exist; assigning
                // null leaves the grid with no rows.
                _results = value;
                //everything's ready now, so load the data into the dialogue:
                UpdateGrid(ctlResults);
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
            // Uses the label's left offset on both sides so it stays horizontally centred within
            // the client area.
            ControlLayoutHelpers.SetMaximumWidth(lblTitle, ClientSize.Width - lblTitle.Left * 2);
            ControlLayoutHelpers.OffsetDownFromControlEdge(ctlResults, lblTitle, 0);
            // The grid gets equal left and right gaps, matching the label.
            ctlResults.Width = ClientSize.Width - ctlResults.Left * 2;
            ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(
                new[] { btnOK }, this, distance: ClientSize.Width - ctlResults.Right);
            // The 4 extra pixels leave room between the grid and the button row.
            btnOK.Top = ctlResults.Bottom + ctlResults.Margin.Bottom + btnOK.Margin.Top + 4;
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this,
                btnOK, extraMargin: 8);
        }

        /// <summary>
        /// Localizes UI.
        /// </summary>
        private void LocalizeUi()
        {
            Text = Properties.Resources.BatchTool_ResultsDialogue_Title;
            lblTitle.Text = Properties.Resources.BatchTool_ResultsDialogue_Message;
            btnOK.Text = Properties.Resources.Button_OK;
        }

        /// <summary>
        /// Prepares grid.
        /// </summary>
        private void InitializeGrid(iGrid grid)
        {
            // Returns early on later calls, so columns are never added twice.
            if (_isGridInitialized)
            {
                return;
            }
            try
            {
                // BeginUpdate is paired with EndUpdate in the finally block, and the grid is
                // marked initialized even if setup throws.
                grid.BeginUpdate();
                grid.RowMode = false;
                grid.RowResizeMode = iGRowResizeMode.None;
                grid.RowHeader.Visible = false;
                grid.SelectionMode = iGSelectionMode.One;
                grid.ProcessTab = true;
                grid.Header.Visible = true;
                iGCellStyle normalCell;
                normalCell = new iGCellStyle(true);
                normalCell.TextAlign = iGContentAlignment.MiddleLeft;
                normalCell.ReadOnly = iGBool.NotSet;
                normalCell.CustomDrawFlags = iGCustomDrawFlags.None;
                normalCell.ImageList = imageList1;
                // This caption is both the button text in every row and the string measured for
                // the button column width.
                string detailsColName = Properties.Resources.BatchTool_ResultsDialogue_MoreInfoColumn;
                // Calculate width of button column based on width of a string
                //in the preferred column header font:
                Size detailsWidth = System.Windows.Forms.TextRenderer.MeasureText(
                    detailsColName, normalCell.Font ?? grid.Font);
                // The 14 extra pixels leave room for the button border around the measured text.
                _buttonColumnWidth = detailsWidth.Width + 14; //adjust for button border sizes
                // Space left for the two text columns: for example a 700-pixel client width, a
                // 17-pixel scrollbar and an 80-pixel button column give 700 - 17 - 80 - 8 = 595.
                int colWidthRemaining = grid.ClientRectangle.Width
                    - grid.VScrollBar.Width - _buttonColumnWidth - 8;
                // With no minimum size set on the grid, 100 is used, so each text column's minimum
                // width becomes 40.
                int minWidth = grid.MinimumSize.Width == 0 ? 100 : grid.MinimumSize.Width;
                // Column order matters: UpdateGrid writes the document name to cell 0 and the
                // status to cell 1, and the details lookup and tooltips read column 0.
                iGCol statusCol = grid.Cols.Add("docname", "");//keep unlocalized
                statusCol.CellStyle = normalCell;
                statusCol.AllowMoving = false;
                statusCol.AllowGrouping = false;
                statusCol.AllowSizing = true;
                // Each text column takes 40% of the remaining space, which is 238 in the 595-pixel
                // example.
                statusCol.Width = Convert.ToInt32(colWidthRemaining * 0.4);
                statusCol.MinWidth = Convert.ToInt32(minWidth * 0.4);
                statusCol.Text = Properties.Resources.BatchTool_ResultsDialogue_DocNameColumn;
                iGCol messageCol = grid.Cols.Add("status", "");//keep unlocalized
                messageCol.CellStyle = normalCell;
                messageCol.AllowMoving = false;
                messageCol.AllowGrouping = false;
                messageCol.AllowSizing = true;
                messageCol.Width = Convert.ToInt32(colWidthRemaining * 0.4);
                messageCol.MinWidth = Convert.ToInt32(minWidth * 0.4);
                messageCol.Text = Properties.Resources.BatchTool_ResultsDialogue_StatusColumn;
                // The third column holds the per-row details buttons and cannot be resized, so its
                // width stays equal to the measured button width.
                iGCol detailedInfoButtonCol = grid.Cols.Add();
                detailedInfoButtonCol.Tag = "button";
                detailedInfoButtonCol.DefaultCellValue = detailsColName;
                detailedInfoButtonCol.AllowMoving = false;
                detailedInfoButtonCol.AllowGrouping = false;
                detailedInfoButtonCol.AllowSizing = false;
                detailedInfoButtonCol.Width = _buttonColumnWidth;
                detailedInfoButtonCol.MinWidth = _buttonColumnWidth;
                _gridButtonCellManager.Attach(grid);
                // The row height is computed after the columns and cell style exist, so it
                // reflects their content.
                grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, false);
                // Button clicks in the grid are routed through OnDetailsButtonClicked.
                _gridButtonCellManager.CellButtonClicked += OnDetailsButtonClicked;
                grid.AutoResizeCols = true;
            }
            finally
            {
                grid.EndUpdate();
                _isGridInitialized = true;
            }
            // These handlers are attached after the guard, so each is attached only once.
            grid.KeyDown += OnGridKeyDown;
            grid.RequestCellToolTipText += OnGridRequestCellTooltip;
        }

        /// <summary>
        /// Fills grid with data.
        /// </summary>
        private void UpdateGrid(iGrid grid)
        {
            if (grid == null)
            {
                throw new ArgumentNullException("grid");
            }
            try
            {
                grid.BeginUpdate();
                // Rows are cleared before the null check, so a null Results empties the grid; the
                // early return still runs EndUpdate in finally.
                grid.Rows.Clear();
                var itemList = this.Results;
                if (itemList == null)
                {
                    return;
                }
                foreach (var status in itemList)
                {
                    iGRow row = grid.Rows.Add();
                    // Stores the whole result object on the row so the details button can find it
                    // without a separate index.
                    row.Cells[0].AuxValue = status;
                    if (!string.IsNullOrEmpty(status.DocumentPath))
                    {
                        // Only the file name is shown, and the cell stays empty when the path is
                        // null or empty; the full path is available as a tooltip.
                        row.Cells[0].Value = System.IO.Path.GetFileName(status.DocumentPath);
                    }
                    row.Cells[0].ImageIndex = GetDocumentProcessingStatusIcon(status.OverallStatus);
                    row.Cells[1].Value = BatchOperationHelpers
                        .GetDocumentProcessingStatusDescription(status.OverallStatus, "");
                }
            }
            catch (Exception ex)
            {
                // Errors are reported here, so setting Results does not throw back to the caller.
                AppExceptionHandler.HandleException(ex);
            }
            finally
            {
                grid.EndUpdate();
            }
        }

        /// <summary>
        /// Constructs RTF to explain processing results of one document.
        /// </summary>
        private string GetSingleDocumentProcessingResultsRtf(BatchDocumentProcessingResults result,
            Font font)
        {
            // Returns an empty string for a null result or null font, so the details dialogue
            // shows no content.
            if (result == null)
            {
                return string.Empty;
            }
            if (font == null)
            {
                return string.Empty;
            }
            JaldeNia.RTF.SimpleRtfGenerator rtfGen = new JaldeNia.RTF.SimpleRtfGenerator();
            // The RTF uses the dialogue's own font name and size, so the report matches the
            // surrounding text.
            rtfGen.FontName = font.Name;
            rtfGen.FontSize = font.Size;
            rtfGen.DefaultForeColor = SystemColors.WindowText;
            rtfGen.AddColor(Color.Red);
            rtfGen.AddRun(Properties.Resources.BatchTool_Result_StatusDetails_Title_Heading, true, false, false);
            rtfGen.AddLineBreak();
            rtfGen.AddRun(BatchOperationHelpers.GetDocumentProcessingStatusDescription(result.OverallStatus, ""), false, false, false);
            rtfGen.AddLineBreak();
            // The exception section is added only when the document failed with an exception;
            // otherwise the report moves straight to the step list.
            if (result.Exception != null)
            {
                //Note that the exception message may be extremely obfusctaing, while 
                //the detailed information may not be helpful to the user. Hence we first attempt
                //to get a more meaningful and readable exception explanation from the app:
                string exMsg1 = result.Exception.Message;
                string exMsg2 = result.Exception.ToString();
                string exceptionMessage;
                string exceptionDetails;
                AppExceptionExplanation explan = AppExceptionHandler
                    .GetReadableExceptionExplanation(result.Exception);
                // When the application supplies a readable explanation, its title becomes the
                // message; the details are the full exception text alone, or the explanation
                // followed by an 80-dash separator and the full exception text.
                if (explan != null)
                {
                    exceptionMessage = string.Format(
                            MinoVel.Properties.Resources._Exception_Message_Template,
                            explan.Title);
                    if (string.IsNullOrEmpty(explan.Message))
                    {
                        exceptionDetails = exMsg2;
                    }
                    else
                    {
                        string nextLine = explan.Message
                            + Environment.NewLine
                            + new string('-', 80)
                            + Environment.NewLine
                            + string.Format(MinoVel.Properties.Resources._Exception_Details_Template,
                                exMsg2);
                        exceptionDetails = nextLine;
                    }
                }
                else
                {
                    // Without an explanation, the raw exception message and its full ToString
                    // output are used.
                    exceptionMessage = string.Format(
                                MinoVel.Properties.Resources._Exception_Message_Template,
                                exMsg1);
                    exceptionDetails = string.Format(
                                MinoVel.Properties.Resources._Exception_Details_Template,
                                exMsg2);
                }
                rtfGen.AddMultiLineRun(exceptionMessage, false, false, false, 1, 0);
                rtfGen.AddLineBreak();
                rtfGen.AddMultiLineRun(exceptionDetails, false, false, false);
                rtfGen.AddLineBreak();
            }
            rtfGen.AddLineBreak();
            // Incremented before use, so the first step is numbered 1.
            int stepNum = 0;
            List<BatchStepProcessingResult> results = result.StepResults;
            if (results != null && results.Count > 0)
            {
                rtfGen.AddRun(Properties.Resources.BatchTool_Result_StepDetails_Title, true, false, false);
                rtfGen.AddLineBreak();
                foreach (var subResult in results)
                {
                    stepNum++;
                    string resultDescription, text;
                    // Failed steps show the detail text through a template, or a fixed message
                    // when there is none; cancelled steps show a fixed message; any other status
                    // shows the step's own detail text as it is.
                    switch (subResult.Result.Status)
                    {
                        case JaldeNia.Common.DocumentProcessingStatus.Failed:
                            if (!string.IsNullOrEmpty(subResult.Result.DetailedInformation))
                            {
                                resultDescription = string.Format(
                                    Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationFailed_Tpl,
                                    subResult.Result.DetailedInformation);
                            }
                            else
                            {
                                resultDescription = Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationFailed;
                            }
                            break;
                        case JaldeNia.Common.DocumentProcessingStatus.Cancelled:
                            resultDescription = Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_OperationCancelled;
                            break;
                        default:
                            resultDescription = subResult.Result.DetailedInformation;
                            break;
                    }
                    text = string.Format(
                        Properties.Resources.BatchTool_Message_SingleDocumentProcessingResults_StepTemplate,
                        stepNum, subResult.StepTitle, resultDescription);
                    rtfGen.AddMultiLineRun(text, false, false, false);
                    rtfGen.AddLineBreak();
                }
            }
            return rtfGen.GetRtf();
        }

        /// <summary>
        /// The returned numbers are positions in imageList1, whose images are keyed in the
        /// designer: 0 green checkbox, 1 warning, 2 error, 3 success with notices, 4 cancel. Any
        /// other status returns -1, which matches no image in the list.
        /// </summary>
        private int GetDocumentProcessingStatusIcon(JaldeNia.Common.DocumentProcessingStatus status)
        {
            switch (status)
            {
                case JaldeNia.Common.DocumentProcessingStatus.Success:
                case JaldeNia.Common.DocumentProcessingStatus.SuccessNothingFound:
                    return 0;
                case JaldeNia.Common.DocumentProcessingStatus.SuccessWithErrors:
                    return 1;
                case JaldeNia.Common.DocumentProcessingStatus.SuccessWithNotices:
                    return 3;
                case JaldeNia.Common.DocumentProcessingStatus.Cancelled:
                    return 4;
                case JaldeNia.Common.DocumentProcessingStatus.Failed:
                    return 2;
                default:
                    return -1;
            }
        }

        /// <summary>
        /// Shows details for processing results for one document.
        /// </summary>
        private void OnDetailsButtonClickedImpl(int rowIndex, int colIndex)
        {
            // A negative row index is ignored.
            if (rowIndex >= 0)
            {
                // The result is read from column 0's AuxValue, set in UpdateGrid, whatever column
                // was clicked.
                var status = ctlResults.Cells[rowIndex, 0].AuxValue as BatchDocumentProcessingResults;
                if (status != null)
                {
                    // The using block disposes the dialogue once it closes.
                    using (DetailedInfoDlg dlg = new DetailedInfoDlg())
                    {
                        dlg.Text = MinoVel.Properties.Resources.BatchTool_DetailedProcessingResultsDlg_Title;
                        dlg.DetailedInformationRtf = GetSingleDocumentProcessingResultsRtf(status, dlg.Font);
                        dlg.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Handles non-exception-safe portion of OnGridKeyDown method.
        /// </summary>
        private void OnUserGridKeyDownImpl(KeyEventArgs e)
        {
            // Tab is handed to GridHelpers together with the form's ProcessTabKey so that focus
            // can move to the next or previous control, with Shift reversing the direction;
            // marking it handled stops the grid from also acting on the key.
            if (e.KeyCode == Keys.Tab)
            {
                GridHelpers.HandleGridTabKey(ctlResults,
                    new Func<bool, bool>(this.ProcessTabKey), e.Shift);
                e.Handled = true;
            }
        }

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

        private void OnGridRequestCellTooltip(object sender, iGRequestCellToolTipTextEventArgs e)
        {
            try
            {
                // Tooltips are given only for the document name column.
                if (e.ColIndex == 0)
                {
                    var status = Results;
                    // Guards the index into Results, so header rows and rows without a matching
                    // list entry get no tooltip.
                    if (e.RowIndex < 0 || status == null || status.Count <= e.RowIndex)
                    {
                        return;
                    }
                    var result = status[e.RowIndex];
                    e.Text = result.DocumentPath;
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// btnOK is also the form's CancelButton, so it is the only button that closes the
        /// dialogue.
        /// </summary>
        private void OnOkButtonClick(object sender, EventArgs e)
        {
            //close the dialogue:
            this.DialogResult = DialogResult.OK;
        }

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

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Button btnOK;
        private Label lblTitle;
        private iGrid ctlResults;
        private ImageList imageList1;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchToolResults));
            this.btnOK = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.ctlResults = new TenTec.Windows.iGridLib.iGrid();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.ctlResults)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOK.Location = new System.Drawing.Point(558, 295);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(165, 37);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(14, 9);
            this.lblTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(219, 20);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "Document processing results:";
            // 
            // ctlResults
            // 
            this.ctlResults.DefaultAutoGroupRow.Height = 24;
            this.ctlResults.DefaultRow.Height = 24;
            this.ctlResults.DefaultRow.NormalCellHeight = 24;
            this.ctlResults.Header.Height = 25;
            this.ctlResults.Location = new System.Drawing.Point(18, 34);
            this.ctlResults.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ctlResults.Name = "ctlResults";
            this.ctlResults.Size = new System.Drawing.Size(705, 252);
            this.ctlResults.TabIndex = 1;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "green_checkbox_16.png");
            this.imageList1.Images.SetKeyName(1, "warning.png");
            this.imageList1.Images.SetKeyName(2, "error_16.png");
            this.imageList1.Images.SetKeyName(3, "success_with_notices_16.png");
            this.imageList1.Images.SetKeyName(4, "cancel_16.png");
            // 
            // BatchToolResults
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(736, 349);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.ctlResults);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BatchToolResults";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BatchToolResults";
            ((System.ComponentModel.ISupportInitialize)(this.ctlResults)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
