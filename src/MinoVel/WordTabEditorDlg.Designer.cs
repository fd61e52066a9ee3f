namespace MinoVel {
    partial class WordTabEditorDlg {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox chkClearAll;
        private System.Windows.Forms.CheckBox chkSetTabDefaults;
        private System.Windows.Forms.TextBox txtDefaultTabStop;
        private System.Windows.Forms.CheckBox chkModify;
        private System.Windows.Forms.DataGridView gridTabs;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPosition;
        private System.Windows.Forms.DataGridViewComboBoxColumn colAlignment;
        private System.Windows.Forms.DataGridViewComboBoxColumn colLeader;
        private System.Windows.Forms.Button btnOK;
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
            this.chkClearAll = new System.Windows.Forms.CheckBox();
            this.chkSetTabDefaults = new System.Windows.Forms.CheckBox();
            this.txtDefaultTabStop = new System.Windows.Forms.TextBox();
            this.chkModify = new System.Windows.Forms.CheckBox();
            this.gridTabs = new System.Windows.Forms.DataGridView();
            this.colPosition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAlignment = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colLeader = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridTabs)).BeginInit();
            this.SuspendLayout();
            // 
            // chkClearAll
            // 
            this.chkClearAll.AutoSize = true;
            this.chkClearAll.Location = new System.Drawing.Point(12, 12);
            this.chkClearAll.Name = "chkClearAll";
            this.chkClearAll.TabIndex = 0;
            this.chkClearAll.Text = global::MinoVel.Properties.Resources.TabEditor_Option_ClearAll;
            this.chkClearAll.UseVisualStyleBackColor = true;
            // 
            // chkSetTabDefaults
            // 
            this.chkSetTabDefaults.AutoSize = true;
            this.chkSetTabDefaults.Location = new System.Drawing.Point(12, 44);
            this.chkSetTabDefaults.Name = "chkSetTabDefaults";
            this.chkSetTabDefaults.TabIndex = 1;
            this.chkSetTabDefaults.Text = global::MinoVel.Properties.Resources.TabEditor_Option_SetTabDefaults;
            this.chkSetTabDefaults.UseVisualStyleBackColor = true;
            // 
            // txtDefaultTabStop
            // 
            this.txtDefaultTabStop.Location = new System.Drawing.Point(240, 42);
            this.txtDefaultTabStop.Name = "txtDefaultTabStop";
            this.txtDefaultTabStop.Size = new System.Drawing.Size(120, 26);
            this.txtDefaultTabStop.TabIndex = 2;
            // 
            // chkModify
            // 
            this.chkModify.AutoSize = true;
            this.chkModify.Location = new System.Drawing.Point(12, 76);
            this.chkModify.Name = "chkModify";
            this.chkModify.TabIndex = 3;
            this.chkModify.Text = global::MinoVel.Properties.Resources.TabEditor_Option_Modify;
            this.chkModify.UseVisualStyleBackColor = true;
            // 
            // gridTabs
            // 
            this.gridTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gridTabs.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.gridTabs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTabs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colPosition,
            this.colAlignment,
            this.colLeader});
            this.gridTabs.Location = new System.Drawing.Point(12, 106);
            this.gridTabs.Name = "gridTabs";
            this.gridTabs.RowHeadersWidth = 24;
            this.gridTabs.Size = new System.Drawing.Size(456, 200);
            this.gridTabs.TabIndex = 4;
            // 
            // colPosition
            // 
            this.colPosition.HeaderText = global::MinoVel.Properties.Resources.TabEditor_ColumnHeader_TabPosition;
            this.colPosition.Name = "colPosition";
            // 
            // colAlignment
            // 
            this.colAlignment.HeaderText = global::MinoVel.Properties.Resources.TabEditor_ColumnHeader_TabAlignment;
            this.colAlignment.Name = "colAlignment";
            // 
            // colLeader
            // 
            this.colLeader.HeaderText = global::MinoVel.Properties.Resources.TabEditor_ColumnHeader_TabLeader;
            this.colLeader.Name = "colLeader";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(262, 318);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 32);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = global::MinoVel.Properties.Resources.Button_OK;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(368, 318);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 32);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = global::MinoVel.Properties.Resources.Button_Cancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // WordTabEditorDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(480, 362);
            this.Controls.Add(this.chkClearAll);
            this.Controls.Add(this.chkSetTabDefaults);
            this.Controls.Add(this.txtDefaultTabStop);
            this.Controls.Add(this.chkModify);
            this.Controls.Add(this.gridTabs);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WordTabEditorDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = global::MinoVel.Properties.Resources.TabEditor_Title;
            ((System.ComponentModel.ISupportInitialize)(this.gridTabs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
