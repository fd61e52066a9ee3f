namespace MinoVel {
    partial class HideUnhideTableColConditionIndexesDlg {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.RadioButton optExactColumnIndex;
        private System.Windows.Forms.RadioButton optColumnIndexRange;
        private System.Windows.Forms.FlowLayoutPanel pnlColIndex;
        private System.Windows.Forms.Label lblColIndex;
        private JaldeNia.UI.NumericUpDownEx ctlColIndex;
        private System.Windows.Forms.FlowLayoutPanel pnlColRange;
        private System.Windows.Forms.Label lblColStart;
        private JaldeNia.UI.NumericUpDownEx ctlColStart;
        private System.Windows.Forms.Label lblColEnd;
        private JaldeNia.UI.NumericUpDownEx ctlColEnd;
        private System.Windows.Forms.FlowLayoutPanel pnlButtonsContainer;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnCancel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.optExactColumnIndex = new System.Windows.Forms.RadioButton();
            this.optColumnIndexRange = new System.Windows.Forms.RadioButton();
            this.pnlColIndex = new System.Windows.Forms.FlowLayoutPanel();
            this.lblColIndex = new System.Windows.Forms.Label();
            this.ctlColIndex = new JaldeNia.UI.NumericUpDownEx();
            this.pnlColRange = new System.Windows.Forms.FlowLayoutPanel();
            this.lblColStart = new System.Windows.Forms.Label();
            this.ctlColStart = new JaldeNia.UI.NumericUpDownEx();
            this.lblColEnd = new System.Windows.Forms.Label();
            this.ctlColEnd = new JaldeNia.UI.NumericUpDownEx();
            this.pnlButtonsContainer = new System.Windows.Forms.FlowLayoutPanel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlColIndex.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlColIndex)).BeginInit();
            this.pnlColRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlColStart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlColEnd)).BeginInit();
            this.pnlButtonsContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // optExactColumnIndex
            // 
            this.optExactColumnIndex.AutoSize = true;
            this.optExactColumnIndex.Checked = true;
            this.optExactColumnIndex.Location = new System.Drawing.Point(13, 13);
            this.optExactColumnIndex.Name = "optExactColumnIndex";
            this.optExactColumnIndex.Size = new System.Drawing.Size(392, 24);
            this.optExactColumnIndex.TabIndex = 0;
            this.optExactColumnIndex.TabStop = true;
            this.optExactColumnIndex.Text = "Column which has a specific ordinal number (index)";
            this.optExactColumnIndex.UseVisualStyleBackColor = true;
            // 
            // optColumnIndexRange
            // 
            this.optColumnIndexRange.AutoSize = true;
            this.optColumnIndexRange.Location = new System.Drawing.Point(12, 78);
            this.optColumnIndexRange.Name = "optColumnIndexRange";
            this.optColumnIndexRange.Size = new System.Drawing.Size(163, 24);
            this.optColumnIndexRange.TabIndex = 2;
            this.optColumnIndexRange.Text = "Range of columns";
            this.optColumnIndexRange.UseVisualStyleBackColor = true;
            // 
            // pnlColIndex
            // 
            this.pnlColIndex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlColIndex.AutoSize = true;
            this.pnlColIndex.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlColIndex.Controls.Add(this.lblColIndex);
            this.pnlColIndex.Controls.Add(this.ctlColIndex);
            this.pnlColIndex.Location = new System.Drawing.Point(121, 43);
            this.pnlColIndex.Name = "pnlColIndex";
            this.pnlColIndex.Size = new System.Drawing.Size(199, 32);
            this.pnlColIndex.TabIndex = 1;
            // 
            // lblColIndex
            // 
            this.lblColIndex.AutoSize = true;
            this.lblColIndex.Location = new System.Drawing.Point(3, 3);
            this.lblColIndex.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblColIndex.Name = "lblColIndex";
            this.lblColIndex.Size = new System.Drawing.Size(67, 20);
            this.lblColIndex.TabIndex = 0;
            this.lblColIndex.Text = "Column:";
            // 
            // ctlColIndex
            // 
            this.ctlColIndex.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlColIndex.Location = new System.Drawing.Point(76, 3);
            this.ctlColIndex.Name = "ctlColIndex";
            this.ctlColIndex.Size = new System.Drawing.Size(120, 26);
            this.ctlColIndex.TabIndex = 1;
            // 
            // pnlColRange
            // 
            this.pnlColRange.AutoSize = true;
            this.pnlColRange.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlColRange.Controls.Add(this.lblColStart);
            this.pnlColRange.Controls.Add(this.ctlColStart);
            this.pnlColRange.Controls.Add(this.lblColEnd);
            this.pnlColRange.Controls.Add(this.ctlColEnd);
            this.pnlColRange.Location = new System.Drawing.Point(38, 108);
            this.pnlColRange.Name = "pnlColRange";
            this.pnlColRange.Size = new System.Drawing.Size(464, 32);
            this.pnlColRange.TabIndex = 3;
            // 
            // lblColStart
            // 
            this.lblColStart.AutoSize = true;
            this.lblColStart.Location = new System.Drawing.Point(3, 3);
            this.lblColStart.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblColStart.Name = "lblColStart";
            this.lblColStart.Size = new System.Drawing.Size(103, 20);
            this.lblColStart.TabIndex = 0;
            this.lblColStart.Text = "Start column:";
            // 
            // ctlColStart
            // 
            this.ctlColStart.Location = new System.Drawing.Point(112, 3);
            this.ctlColStart.Name = "ctlColStart";
            this.ctlColStart.Size = new System.Drawing.Size(120, 26);
            this.ctlColStart.TabIndex = 1;
            // 
            // lblColEnd
            // 
            this.lblColEnd.AutoSize = true;
            this.lblColEnd.Location = new System.Drawing.Point(238, 3);
            this.lblColEnd.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.lblColEnd.Name = "lblColEnd";
            this.lblColEnd.Size = new System.Drawing.Size(97, 20);
            this.lblColEnd.TabIndex = 2;
            this.lblColEnd.Text = "End column:";
            // 
            // ctlColEnd
            // 
            this.ctlColEnd.Location = new System.Drawing.Point(341, 3);
            this.ctlColEnd.Name = "ctlColEnd";
            this.ctlColEnd.Size = new System.Drawing.Size(120, 26);
            this.ctlColEnd.TabIndex = 3;
            // 
            // pnlButtonsContainer
            // 
            this.pnlButtonsContainer.AutoSize = true;
            this.pnlButtonsContainer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlButtonsContainer.Controls.Add(this.btnSave);
            this.pnlButtonsContainer.Controls.Add(this.btnCancel);
            this.pnlButtonsContainer.Location = new System.Drawing.Point(306, 161);
            this.pnlButtonsContainer.Name = "pnlButtonsContainer";
            this.pnlButtonsContainer.Size = new System.Drawing.Size(348, 46);
            this.pnlButtonsContainer.TabIndex = 4;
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
            // HideUnhideTableColConditionIndexesDlg
            // 
            this.AcceptButton = this.btnSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(678, 223);
            this.Controls.Add(this.pnlButtonsContainer);
            this.Controls.Add(this.pnlColRange);
            this.Controls.Add(this.pnlColIndex);
            this.Controls.Add(this.optColumnIndexRange);
            this.Controls.Add(this.optExactColumnIndex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HideUnhideTableColConditionIndexesDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HideUnhideTableColConditionIndexes";
            this.pnlColIndex.ResumeLayout(false);
            this.pnlColIndex.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlColIndex)).EndInit();
            this.pnlColRange.ResumeLayout(false);
            this.pnlColRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctlColStart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlColEnd)).EndInit();
            this.pnlButtonsContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
