namespace MinoVel {
    partial class DtpCommandCtl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblCommand;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnMore;
        private System.Windows.Forms.ContextMenuStrip mnuCommand;
        private System.Windows.Forms.ToolStripMenuItem mnuEdit;
        private System.Windows.Forms.ToolStripMenuItem mnuDuplicate;
        private System.Windows.Forms.ToolStripMenuItem mnuCopyToList;
        private System.Windows.Forms.ToolStripMenuItem mnuRemove;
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
            this.lblCommand = new System.Windows.Forms.Label();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnMore = new System.Windows.Forms.Button();
            this.mnuCommand = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDuplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCopyToList = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mnuCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCommand
            // 
            this.lblCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCommand.AutoEllipsis = true;
            this.lblCommand.Location = new System.Drawing.Point(3, 3);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(184, 26);
            this.lblCommand.TabIndex = 0;
            this.lblCommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnRun
            // 
            this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRun.AutoSize = true;
            this.btnRun.Location = new System.Drawing.Point(190, 3);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(64, 26);
            this.btnRun.TabIndex = 1;
            this.btnRun.Text = global::MinoVel.Properties.Resources.DtpCommand_Button_Run;
            this.toolTip.SetToolTip(this.btnRun, global::MinoVel.Properties.Resources.DtpCommand_Tooltip_Execute);
            this.btnRun.UseVisualStyleBackColor = true;
            // 
            // btnMore
            // 
            this.btnMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMore.Image = global::MinoVel.Properties.Resources.dropdown_arrow;
            this.btnMore.Location = new System.Drawing.Point(257, 3);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(26, 26);
            this.btnMore.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnMore, global::MinoVel.Properties.Resources.DtpCommand_Tooltip_More);
            this.btnMore.UseVisualStyleBackColor = true;
            // 
            // mnuCommand
            // 
            this.mnuCommand.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEdit,
            this.mnuDuplicate,
            this.mnuCopyToList,
            this.mnuRemove});
            this.mnuCommand.Name = "mnuCommand";
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_MenuItem_Edit;
            // 
            // mnuDuplicate
            // 
            this.mnuDuplicate.Name = "mnuDuplicate";
            this.mnuDuplicate.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_MenuItem_Duplicate;
            // 
            // mnuCopyToList
            // 
            this.mnuCopyToList.Name = "mnuCopyToList";
            this.mnuCopyToList.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_MenuItem_CopyToList;
            // 
            // mnuRemove
            // 
            this.mnuRemove.Name = "mnuRemove";
            this.mnuRemove.Text = global::MinoVel.Properties.Resources.DtpTools_SelectionTools_MenuItem_Remove;
            // 
            // DtpCommandCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCommand);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.btnMore);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "DtpCommandCtl";
            this.Size = new System.Drawing.Size(286, 32);
            this.mnuCommand.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
