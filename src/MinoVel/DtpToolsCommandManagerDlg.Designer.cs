namespace MinoVel {
    partial class DtpToolsCommandManagerDlg {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblList;
        private System.Windows.Forms.ComboBox cboList;
        private System.Windows.Forms.Label lblCommands;
        private System.Windows.Forms.ListView lvCommands;
        private System.Windows.Forms.ColumnHeader colSeqno;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colHotkey;
        private System.Windows.Forms.ColumnHeader colDesc;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnRemoveSel;
        private System.Windows.Forms.Button btnExportSel;
        private System.Windows.Forms.Button btnImport;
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
            this.lblList = new System.Windows.Forms.Label();
            this.cboList = new System.Windows.Forms.ComboBox();
            this.lblCommands = new System.Windows.Forms.Label();
            this.lvCommands = new System.Windows.Forms.ListView();
            this.colSeqno = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colHotkey = new System.Windows.Forms.ColumnHeader();
            this.colDesc = new System.Windows.Forms.ColumnHeader();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnRemoveSel = new System.Windows.Forms.Button();
            this.btnExportSel = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblList
            // 
            this.lblList.AutoSize = true;
            this.lblList.Location = new System.Drawing.Point(12, 15);
            this.lblList.Name = "lblList";
            this.lblList.TabIndex = 0;
            this.lblList.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Label_List;
            // 
            // cboList
            // 
            this.cboList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboList.Location = new System.Drawing.Point(120, 12);
            this.cboList.Name = "cboList";
            this.cboList.Size = new System.Drawing.Size(438, 28);
            this.cboList.TabIndex = 1;
            // 
            // lblCommands
            // 
            this.lblCommands.AutoSize = true;
            this.lblCommands.Location = new System.Drawing.Point(12, 50);
            this.lblCommands.Name = "lblCommands";
            this.lblCommands.TabIndex = 2;
            this.lblCommands.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Label_Commands;
            // 
            // lvCommands
            // 
            this.lvCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvCommands.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colSeqno,
            this.colName,
            this.colHotkey,
            this.colDesc});
            this.lvCommands.FullRowSelect = true;
            this.lvCommands.HideSelection = false;
            this.lvCommands.Location = new System.Drawing.Point(12, 76);
            this.lvCommands.Name = "lvCommands";
            this.lvCommands.Size = new System.Drawing.Size(546, 330);
            this.lvCommands.TabIndex = 3;
            this.lvCommands.UseCompatibleStateImageBehavior = false;
            this.lvCommands.View = System.Windows.Forms.View.Details;
            // 
            // colSeqno
            // 
            this.colSeqno.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Col_Seqno;
            this.colSeqno.Width = 70;
            // 
            // colName
            // 
            this.colName.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Col_Name;
            this.colName.Width = 180;
            // 
            // colHotkey
            // 
            this.colHotkey.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Col_Hotkey;
            this.colHotkey.Width = 100;
            // 
            // colDesc
            // 
            this.colDesc.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Col_Desc;
            this.colDesc.Width = 200;
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveUp.Image = global::MinoVel.Properties.Resources.move_up;
            this.btnMoveUp.Location = new System.Drawing.Point(566, 76);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(160, 34);
            this.btnMoveUp.TabIndex = 4;
            this.btnMoveUp.UseVisualStyleBackColor = true;
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoveDown.Image = global::MinoVel.Properties.Resources.move_down;
            this.btnMoveDown.Location = new System.Drawing.Point(566, 116);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(160, 34);
            this.btnMoveDown.TabIndex = 5;
            this.btnMoveDown.UseVisualStyleBackColor = true;
            // 
            // btnRemoveSel
            // 
            this.btnRemoveSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemoveSel.Location = new System.Drawing.Point(566, 172);
            this.btnRemoveSel.Name = "btnRemoveSel";
            this.btnRemoveSel.Size = new System.Drawing.Size(160, 34);
            this.btnRemoveSel.TabIndex = 6;
            this.btnRemoveSel.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Button_RemoveSel;
            this.btnRemoveSel.UseVisualStyleBackColor = true;
            // 
            // btnExportSel
            // 
            this.btnExportSel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExportSel.Location = new System.Drawing.Point(566, 212);
            this.btnExportSel.Name = "btnExportSel";
            this.btnExportSel.Size = new System.Drawing.Size(160, 34);
            this.btnExportSel.TabIndex = 7;
            this.btnExportSel.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Button_ExportSel;
            this.btnExportSel.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImport.Location = new System.Drawing.Point(566, 252);
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(160, 34);
            this.btnImport.TabIndex = 8;
            this.btnImport.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Button_Import;
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(400, 418);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(158, 34);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = global::MinoVel.Properties.Resources.Button_OK;
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(566, 418);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(160, 34);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = global::MinoVel.Properties.Resources.Button_Cancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DtpToolsCommandManagerDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(738, 464);
            this.Controls.Add(this.lblList);
            this.Controls.Add(this.cboList);
            this.Controls.Add(this.lblCommands);
            this.Controls.Add(this.lvCommands);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnRemoveSel);
            this.Controls.Add(this.btnExportSel);
            this.Controls.Add(this.btnImport);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "DtpToolsCommandManagerDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_CommandMgr_Title;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
