namespace MinoVel {
    partial class DtpSelectionToolsCtl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel pnlListBar;
        private System.Windows.Forms.ComboBox cboLists;
        private System.Windows.Forms.Button btnListSave;
        private System.Windows.Forms.Button btnListRefresh;
        private System.Windows.Forms.Button btnListCreate;
        private System.Windows.Forms.Button btnListOpen;
        private System.Windows.Forms.Button btnManageLists;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.FlowLayoutPanel flpCommandButtons;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnManageCommands;
        private System.Windows.Forms.FlowLayoutPanel flpCommands;
        private System.Windows.Forms.ToolTip toolTip;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.pnlListBar = new System.Windows.Forms.Panel();
            this.cboLists = new System.Windows.Forms.ComboBox();
            this.btnListSave = new System.Windows.Forms.Button();
            this.btnListRefresh = new System.Windows.Forms.Button();
            this.btnListCreate = new System.Windows.Forms.Button();
            this.btnListOpen = new System.Windows.Forms.Button();
            this.btnManageLists = new System.Windows.Forms.Button();
            this.lblStatus = new System.Windows.Forms.Label();
            this.flpCommandButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnImport = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnManageCommands = new System.Windows.Forms.Button();
            this.flpCommands = new System.Windows.Forms.FlowLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnlListBar.SuspendLayout();
            this.flpCommandButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlListBar
            // 
            this.pnlListBar.Controls.Add(this.cboLists);
            this.pnlListBar.Controls.Add(this.btnListSave);
            this.pnlListBar.Controls.Add(this.btnListRefresh);
            this.pnlListBar.Controls.Add(this.btnListCreate);
            this.pnlListBar.Controls.Add(this.btnListOpen);
            this.pnlListBar.Controls.Add(this.btnManageLists);
            this.pnlListBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlListBar.Location = new System.Drawing.Point(0, 0);
            this.pnlListBar.Name = "pnlListBar";
            this.pnlListBar.Size = new System.Drawing.Size(300, 34);
            this.pnlListBar.TabIndex = 0;
            // 
            // cboLists
            // 
            this.cboLists.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboLists.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLists.Location = new System.Drawing.Point(3, 4);
            this.cboLists.Name = "cboLists";
            this.cboLists.Size = new System.Drawing.Size(87, 28);
            this.cboLists.TabIndex = 0;
            // 
            // btnListSave
            // 
            this.btnListSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnListSave.AutoSize = true;
            this.btnListSave.Location = new System.Drawing.Point(93, 3);
            this.btnListSave.Name = "btnListSave";
            this.btnListSave.Size = new System.Drawing.Size(60, 30);
            this.btnListSave.TabIndex = 1;
            this.btnListSave.Text = global::MinoVel.Properties.Resources._ToolItemList_Save;
            this.toolTip.SetToolTip(this.btnListSave, global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Save);
            this.btnListSave.UseVisualStyleBackColor = true;
            // 
            // btnListRefresh
            // 
            this.btnListRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnListRefresh.Image = global::MinoVel.Properties.Resources.refresh;
            this.btnListRefresh.Location = new System.Drawing.Point(155, 3);
            this.btnListRefresh.Name = "btnListRefresh";
            this.btnListRefresh.Size = new System.Drawing.Size(34, 30);
            this.btnListRefresh.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnListRefresh, global::MinoVel.Properties.Resources._SearchExpressionListSelector_Refresh);
            this.btnListRefresh.UseVisualStyleBackColor = true;
            // 
            // btnListCreate
            // 
            this.btnListCreate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnListCreate.Image = global::MinoVel.Properties.Resources.create;
            this.btnListCreate.Location = new System.Drawing.Point(191, 3);
            this.btnListCreate.Name = "btnListCreate";
            this.btnListCreate.Size = new System.Drawing.Size(34, 30);
            this.btnListCreate.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnListCreate, global::MinoVel.Properties.Resources._ToolItemList_New);
            this.btnListCreate.UseVisualStyleBackColor = true;
            // 
            // btnListOpen
            // 
            this.btnListOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnListOpen.Image = global::MinoVel.Properties.Resources.open;
            this.btnListOpen.Location = new System.Drawing.Point(227, 3);
            this.btnListOpen.Name = "btnListOpen";
            this.btnListOpen.Size = new System.Drawing.Size(34, 30);
            this.btnListOpen.TabIndex = 4;
            this.toolTip.SetToolTip(this.btnListOpen, global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Load);
            this.btnListOpen.UseVisualStyleBackColor = true;
            // 
            // btnManageLists
            // 
            this.btnManageLists.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManageLists.Image = global::MinoVel.Properties.Resources.list_manage_16x16;
            this.btnManageLists.Location = new System.Drawing.Point(263, 3);
            this.btnManageLists.Name = "btnManageLists";
            this.btnManageLists.Size = new System.Drawing.Size(34, 30);
            this.btnManageLists.TabIndex = 5;
            this.toolTip.SetToolTip(this.btnManageLists, global::MinoVel.Properties.Resources.Grid_ButtonTooltip_Manage);
            this.btnManageLists.UseVisualStyleBackColor = true;
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblStatus.Location = new System.Drawing.Point(0, 34);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.lblStatus.Size = new System.Drawing.Size(300, 22);
            this.lblStatus.TabIndex = 1;
            // 
            // flpCommandButtons
            // 
            this.flpCommandButtons.Controls.Add(this.btnAdd);
            this.flpCommandButtons.Controls.Add(this.btnImport);
            this.flpCommandButtons.Controls.Add(this.btnExport);
            this.flpCommandButtons.Controls.Add(this.btnClear);
            this.flpCommandButtons.Controls.Add(this.btnManageCommands);
            this.flpCommandButtons.AutoSize = true;
            this.flpCommandButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpCommandButtons.Location = new System.Drawing.Point(0, 56);
            this.flpCommandButtons.Name = "flpCommandButtons";
            this.flpCommandButtons.Size = new System.Drawing.Size(300, 72);
            this.flpCommandButtons.TabIndex = 2;
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(75, 30);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonText_Add;
            this.toolTip.SetToolTip(this.btnAdd, global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonTooltip_Add);
            this.btnAdd.UseVisualStyleBackColor = true;
            // 
            // btnImport
            // 
            this.btnImport.AutoSize = true;
            this.btnImport.Name = "btnImport";
            this.btnImport.Size = new System.Drawing.Size(75, 30);
            this.btnImport.TabIndex = 1;
            this.btnImport.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonText_Import;
            this.toolTip.SetToolTip(this.btnImport, global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonTooltip_Import);
            this.btnImport.UseVisualStyleBackColor = true;
            // 
            // btnExport
            // 
            this.btnExport.AutoSize = true;
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 30);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonText_Export;
            this.toolTip.SetToolTip(this.btnExport, global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonTooltip_Export);
            this.btnExport.UseVisualStyleBackColor = true;
            // 
            // btnClear
            // 
            this.btnClear.AutoSize = true;
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 30);
            this.btnClear.TabIndex = 3;
            this.btnClear.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonText_Clear;
            this.toolTip.SetToolTip(this.btnClear, global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonTooltip_Clear);
            this.btnClear.UseVisualStyleBackColor = true;
            // 
            // btnManageCommands
            // 
            this.btnManageCommands.AutoSize = true;
            this.btnManageCommands.Name = "btnManageCommands";
            this.btnManageCommands.Size = new System.Drawing.Size(75, 30);
            this.btnManageCommands.TabIndex = 4;
            this.btnManageCommands.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonText_ManageCommands;
            this.toolTip.SetToolTip(this.btnManageCommands, global::MinoVel.Properties.Resources.DtpTools_SelectionTools_ButtonTooltip_ManageCommands);
            this.btnManageCommands.UseVisualStyleBackColor = true;
            // 
            // flpCommands
            // 
            this.flpCommands.AutoScroll = true;
            this.flpCommands.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flpCommands.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flpCommands.Location = new System.Drawing.Point(0, 128);
            this.flpCommands.Name = "flpCommands";
            this.flpCommands.Size = new System.Drawing.Size(300, 272);
            this.flpCommands.TabIndex = 3;
            this.flpCommands.WrapContents = false;
            // 
            // DtpSelectionToolsCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flpCommands);
            this.Controls.Add(this.flpCommandButtons);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.pnlListBar);
            this.Name = "DtpSelectionToolsCtl";
            this.Size = new System.Drawing.Size(300, 400);
            this.pnlListBar.ResumeLayout(false);
            this.flpCommandButtons.ResumeLayout(false);
            this.flpCommandButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
