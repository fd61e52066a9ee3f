/*
 * Declares the dialog's controls and builds them with starting sizes and positions, most of which
 * OnLayout later overrides. Escape triggers the Cancel button through CancelButton, and that
 * button's DialogResult of Cancel closes the dialog. The context menu is created with the
 * components container, so Dispose releases it together with the form.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace MinoVel
{
    internal partial class HideUnhideTableOptionsDlg : Form
    {
        /// <summary>
        /// Holds the non-control components created with it, here the context menu strip.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ComboBox cboTables;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.FlowLayoutPanel pnlTableColCount;
        private JaldeNia.UI.NumericUpDownEx ctlTableColCount;
        private System.Windows.Forms.Label lblTableColCount;
        private System.Windows.Forms.Button btnAddColumnCondition;
        private System.Windows.Forms.ListBox lstColumnConditions;
        private System.Windows.Forms.RadioButton optColumnsSpecific;
        private System.Windows.Forms.RadioButton optColumnsAll;
        private System.Windows.Forms.FlowLayoutPanel pnlRowRange;
        private System.Windows.Forms.Label lblRowStart;
        private JaldeNia.UI.NumericUpDownEx ctlRowStart;
        private System.Windows.Forms.Label lblRowEnd;
        private JaldeNia.UI.NumericUpDownEx ctlRowEnd;
        private System.Windows.Forms.RadioButton optRowRange;
        private System.Windows.Forms.RadioButton optRowsAll;
        private System.Windows.Forms.CheckBox chkHighlight;
        private JaldeNia.UI.ColorSelector ctlHighlightColor;
        private System.Windows.Forms.FlowLayoutPanel pnlButtonsContainer;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem mnuColumnConditionHeaderText;
        private ToolStripMenuItem mnuColumnConditionIndexes;
        private Button btnEditColumnCondition;
        private Button btnRemoveColumnCondition;
        private GroupBox grpTables;
        private GroupBox grpColumns;
        private GroupBox grpRows;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is null when nothing was added to it; the base Dispose then releases the
            // child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlButtonsContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cboTables = new System.Windows.Forms.ComboBox();
            this.pnlTableColCount = new System.Windows.Forms.FlowLayoutPanel();
            this.lblTableColCount = new System.Windows.Forms.Label();
            this.btnRemoveColumnCondition = new System.Windows.Forms.Button();
            this.btnEditColumnCondition = new System.Windows.Forms.Button();
            this.btnAddColumnCondition = new System.Windows.Forms.Button();
            this.lstColumnConditions = new System.Windows.Forms.ListBox();
            this.optColumnsSpecific = new System.Windows.Forms.RadioButton();
            this.optColumnsAll = new System.Windows.Forms.RadioButton();
            this.pnlRowRange = new System.Windows.Forms.FlowLayoutPanel();
            this.lblRowStart = new System.Windows.Forms.Label();
            this.lblRowEnd = new System.Windows.Forms.Label();
            this.optRowRange = new System.Windows.Forms.RadioButton();
            this.optRowsAll = new System.Windows.Forms.RadioButton();
            this.chkHighlight = new System.Windows.Forms.CheckBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuColumnConditionHeaderText = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuColumnConditionIndexes = new System.Windows.Forms.ToolStripMenuItem();
            this.grpTables = new System.Windows.Forms.GroupBox();
            this.grpColumns = new System.Windows.Forms.GroupBox();
            this.grpRows = new System.Windows.Forms.GroupBox();
            this.ctlRowStart = new JaldeNia.UI.NumericUpDownEx();
            this.ctlRowEnd = new JaldeNia.UI.NumericUpDownEx();
            this.ctlTableColCount = new JaldeNia.UI.NumericUpDownEx();
            this.ctlHighlightColor = new JaldeNia.UI.ColorSelector();
            this.pnlButtonsContainer.SuspendLayout();
            this.pnlTableColCount.SuspendLayout();
            this.pnlRowRange.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.grpTables.SuspendLayout();
            this.grpColumns.SuspendLayout();
            this.grpRows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlRowStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlRowEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlTableColCount)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlButtonsContainer
            // 
            this.pnlButtonsContainer.AutoSize = true;
            this.pnlButtonsContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlButtonsContainer.Controls.Add(this.btnSave);
            this.pnlButtonsContainer.Controls.Add(this.btnCancel);
            this.pnlButtonsContainer.Location = new System.Drawing.Point(447, 590);
            this.pnlButtonsContainer.Name = "pnlButtonsContainer";
            this.pnlButtonsContainer.Size = new System.Drawing.Size(348, 46);
            this.pnlButtonsContainer.TabIndex = 5;
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(3, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(168, 40);
            this.btnSave.TabIndex = 0;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(177, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(168, 40);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // cboTables
            // 
            this.cboTables.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTables.FormattingEnabled = true;
            this.cboTables.Location = new System.Drawing.Point(12, 28);
            this.cboTables.Name = "cboTables";
            this.cboTables.Size = new System.Drawing.Size(773, 28);
            this.cboTables.TabIndex = 0;
            // 
            // pnlTableColCount
            // 
            this.pnlTableColCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlTableColCount.AutoSize = true;
            this.pnlTableColCount.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlTableColCount.Controls.Add(this.lblTableColCount);
            this.pnlTableColCount.Controls.Add(this.ctlTableColCount);
            this.pnlTableColCount.Location = new System.Drawing.Point(502, 66);
            this.pnlTableColCount.Name = "pnlTableColCount";
            this.pnlTableColCount.Size = new System.Drawing.Size(282, 32);
            this.pnlTableColCount.TabIndex = 1;
            // 
            // lblTableColCount
            // 
            this.lblTableColCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTableColCount.AutoSize = true;
            this.lblTableColCount.Location = new System.Drawing.Point(3, 3);
            this.lblTableColCount.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblTableColCount.Name = "lblTableColCount";
            this.lblTableColCount.Size = new System.Drawing.Size(150, 20);
            this.lblTableColCount.TabIndex = 0;
            this.lblTableColCount.Text = "Number of columns:";
            // 
            // btnRemoveColumnCondition
            // 
            this.btnRemoveColumnCondition.Location = new System.Drawing.Point(684, 168);
            this.btnRemoveColumnCondition.Name = "btnRemoveColumnCondition";
            this.btnRemoveColumnCondition.Size = new System.Drawing.Size(101, 34);
            this.btnRemoveColumnCondition.TabIndex = 5;
            this.btnRemoveColumnCondition.Text = "Remove";
            this.btnRemoveColumnCondition.UseVisualStyleBackColor = true;
            // 
            // btnEditColumnCondition
            // 
            this.btnEditColumnCondition.Location = new System.Drawing.Point(684, 128);
            this.btnEditColumnCondition.Name = "btnEditColumnCondition";
            this.btnEditColumnCondition.Size = new System.Drawing.Size(101, 34);
            this.btnEditColumnCondition.TabIndex = 4;
            this.btnEditColumnCondition.Text = "Modify";
            this.btnEditColumnCondition.UseVisualStyleBackColor = true;
            // 
            // btnAddColumnCondition
            // 
            this.btnAddColumnCondition.Location = new System.Drawing.Point(684, 88);
            this.btnAddColumnCondition.Name = "btnAddColumnCondition";
            this.btnAddColumnCondition.Size = new System.Drawing.Size(101, 34);
            this.btnAddColumnCondition.TabIndex = 3;
            this.btnAddColumnCondition.Text = "Add";
            this.btnAddColumnCondition.UseVisualStyleBackColor = true;
            // 
            // lstColumnConditions
            // 
            this.lstColumnConditions.FormattingEnabled = true;
            this.lstColumnConditions.ItemHeight = 20;
            this.lstColumnConditions.Location = new System.Drawing.Point(33, 88);
            this.lstColumnConditions.Name = "lstColumnConditions";
            this.lstColumnConditions.Size = new System.Drawing.Size(645, 124);
            this.lstColumnConditions.TabIndex = 2;
            // 
            // optColumnsSpecific
            // 
            this.optColumnsSpecific.AutoSize = true;
            this.optColumnsSpecific.Location = new System.Drawing.Point(12, 57);
            this.optColumnsSpecific.Name = "optColumnsSpecific";
            this.optColumnsSpecific.Size = new System.Drawing.Size(153, 24);
            this.optColumnsSpecific.TabIndex = 1;
            this.optColumnsSpecific.Text = "Specific columns";
            this.optColumnsSpecific.UseVisualStyleBackColor = true;
            // 
            // optColumnsAll
            // 
            this.optColumnsAll.AutoSize = true;
            this.optColumnsAll.Checked = true;
            this.optColumnsAll.Location = new System.Drawing.Point(12, 26);
            this.optColumnsAll.Name = "optColumnsAll";
            this.optColumnsAll.Size = new System.Drawing.Size(114, 24);
            this.optColumnsAll.TabIndex = 0;
            this.optColumnsAll.TabStop = true;
            this.optColumnsAll.Text = "All columns";
            this.optColumnsAll.UseVisualStyleBackColor = true;
            // 
            // pnlRowRange
            // 
            this.pnlRowRange.AutoSize = true;
            this.pnlRowRange.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlRowRange.Controls.Add(this.lblRowStart);
            this.pnlRowRange.Controls.Add(this.ctlRowStart);
            this.pnlRowRange.Controls.Add(this.lblRowEnd);
            this.pnlRowRange.Controls.Add(this.ctlRowEnd);
            this.pnlRowRange.Location = new System.Drawing.Point(39, 91);
            this.pnlRowRange.Name = "pnlRowRange";
            this.pnlRowRange.Size = new System.Drawing.Size(412, 32);
            this.pnlRowRange.TabIndex = 2;
            // 
            // lblRowStart
            // 
            this.lblRowStart.AutoSize = true;
            this.lblRowStart.Location = new System.Drawing.Point(3, 3);
            this.lblRowStart.Margin = new System.Windows.Forms.Padding(3);
            this.lblRowStart.Name = "lblRowStart";
            this.lblRowStart.Size = new System.Drawing.Size(77, 20);
            this.lblRowStart.TabIndex = 0;
            this.lblRowStart.Text = "Start row:";
            // 
            // lblRowEnd
            // 
            this.lblRowEnd.AutoSize = true;
            this.lblRowEnd.Location = new System.Drawing.Point(212, 3);
            this.lblRowEnd.Margin = new System.Windows.Forms.Padding(3);
            this.lblRowEnd.Name = "lblRowEnd";
            this.lblRowEnd.Size = new System.Drawing.Size(71, 20);
            this.lblRowEnd.TabIndex = 2;
            this.lblRowEnd.Text = "End row:";
            // 
            // optRowRange
            // 
            this.optRowRange.AutoSize = true;
            this.optRowRange.Location = new System.Drawing.Point(8, 60);
            this.optRowRange.Name = "optRowRange";
            this.optRowRange.Size = new System.Drawing.Size(127, 24);
            this.optRowRange.TabIndex = 1;
            this.optRowRange.Text = "Specific rows";
            this.optRowRange.UseVisualStyleBackColor = true;
            // 
            // optRowsAll
            // 
            this.optRowsAll.AutoSize = true;
            this.optRowsAll.Checked = true;
            this.optRowsAll.Location = new System.Drawing.Point(8, 30);
            this.optRowsAll.Name = "optRowsAll";
            this.optRowsAll.Size = new System.Drawing.Size(88, 24);
            this.optRowsAll.TabIndex = 0;
            this.optRowsAll.TabStop = true;
            this.optRowsAll.Text = "All rows";
            this.optRowsAll.UseVisualStyleBackColor = true;
            // 
            // chkHighlight
            // 
            this.chkHighlight.AutoSize = true;
            this.chkHighlight.Location = new System.Drawing.Point(12, 510);
            this.chkHighlight.Name = "chkHighlight";
            this.chkHighlight.Size = new System.Drawing.Size(379, 24);
            this.chkHighlight.TabIndex = 3;
            this.chkHighlight.Text = "Also highlight text found according to my settings";
            this.chkHighlight.UseVisualStyleBackColor = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuColumnConditionHeaderText,
            this.mnuColumnConditionIndexes});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(352, 68);
            // 
            // mnuColumnConditionHeaderText
            // 
            this.mnuColumnConditionHeaderText.Name = "mnuColumnConditionHeaderText";
            this.mnuColumnConditionHeaderText.Size = new System.Drawing.Size(351, 32);
            this.mnuColumnConditionHeaderText.Text = "Columns having specific text...";
            // 
            // mnuColumnConditionIndexes
            // 
            this.mnuColumnConditionIndexes.Name = "mnuColumnConditionIndexes";
            this.mnuColumnConditionIndexes.Size = new System.Drawing.Size(351, 32);
            this.mnuColumnConditionIndexes.Text = "Columns having specific indexes...";
            // 
            // grpTables
            // 
            this.grpTables.Controls.Add(this.pnlTableColCount);
            this.grpTables.Controls.Add(this.cboTables);
            this.grpTables.Location = new System.Drawing.Point(12, 12);
            this.grpTables.Name = "grpTables";
            this.grpTables.Size = new System.Drawing.Size(795, 100);
            this.grpTables.TabIndex = 0;
            this.grpTables.TabStop = false;
            this.grpTables.Text = "What kind of tables to process:";
            // 
            // grpColumns
            // 
            this.grpColumns.Controls.Add(this.btnRemoveColumnCondition);
            this.grpColumns.Controls.Add(this.optColumnsSpecific);
            this.grpColumns.Controls.Add(this.btnEditColumnCondition);
            this.grpColumns.Controls.Add(this.optColumnsAll);
            this.grpColumns.Controls.Add(this.btnAddColumnCondition);
            this.grpColumns.Controls.Add(this.lstColumnConditions);
            this.grpColumns.Location = new System.Drawing.Point(12, 118);
            this.grpColumns.Name = "grpColumns";
            this.grpColumns.Size = new System.Drawing.Size(795, 225);
            this.grpColumns.TabIndex = 1;
            this.grpColumns.TabStop = false;
            this.grpColumns.Text = "Columns to include:";
            // 
            // grpRows
            // 
            this.grpRows.Controls.Add(this.pnlRowRange);
            this.grpRows.Controls.Add(this.optRowRange);
            this.grpRows.Controls.Add(this.optRowsAll);
            this.grpRows.Location = new System.Drawing.Point(12, 349);
            this.grpRows.Name = "grpRows";
            this.grpRows.Size = new System.Drawing.Size(795, 144);
            this.grpRows.TabIndex = 2;
            this.grpRows.TabStop = false;
            this.grpRows.Text = "Rows to include:";
            // 
            // ctlRowStart
            // 
            this.ctlRowStart.Location = new System.Drawing.Point(86, 3);
            this.ctlRowStart.Name = "ctlRowStart";
            this.ctlRowStart.Size = new System.Drawing.Size(120, 26);
            this.ctlRowStart.TabIndex = 1;
            // 
            // ctlRowEnd
            // 
            this.ctlRowEnd.Location = new System.Drawing.Point(289, 3);
            this.ctlRowEnd.Name = "ctlRowEnd";
            this.ctlRowEnd.Size = new System.Drawing.Size(120, 26);
            this.ctlRowEnd.TabIndex = 3;
            // 
            // ctlTableColCount
            // 
            this.ctlTableColCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlTableColCount.Location = new System.Drawing.Point(159, 3);
            this.ctlTableColCount.Name = "ctlTableColCount";
            this.ctlTableColCount.Size = new System.Drawing.Size(120, 26);
            this.ctlTableColCount.TabIndex = 1;
            // 
            // ctlHighlightColor
            // 
            this.ctlHighlightColor.AnyColorCustomText = null;
            this.ctlHighlightColor.Location = new System.Drawing.Point(35, 542);
            this.ctlHighlightColor.MinimumSize = new System.Drawing.Size(100, 0);
            this.ctlHighlightColor.Name = "ctlHighlightColor";
            this.ctlHighlightColor.Size = new System.Drawing.Size(772, 27);
            this.ctlHighlightColor.TabIndex = 4;
            // 
            // HideUnhideTableOptionsDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(818, 654);
            this.Controls.Add(this.grpRows);
            this.Controls.Add(this.grpColumns);
            this.Controls.Add(this.grpTables);
            this.Controls.Add(this.pnlButtonsContainer);
            this.Controls.Add(this.ctlHighlightColor);
            this.Controls.Add(this.chkHighlight);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HideUnhideTableOptionsDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HideUnhideTableOptionsDlg";
            this.pnlButtonsContainer.ResumeLayout(false);
            this.pnlTableColCount.ResumeLayout(false);
            this.pnlTableColCount.PerformLayout();
            this.pnlRowRange.ResumeLayout(false);
            this.pnlRowRange.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.grpTables.ResumeLayout(false);
            this.grpTables.PerformLayout();
            this.grpColumns.ResumeLayout(false);
            this.grpColumns.PerformLayout();
            this.grpRows.ResumeLayout(false);
            this.grpRows.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlRowStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlRowEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlTableColCount)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
