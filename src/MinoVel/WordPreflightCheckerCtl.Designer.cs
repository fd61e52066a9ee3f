namespace MinoVel {
    partial class WordPreflightCheckerCtl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.ComboBox cboProfile;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Button btnCorrect;
        private System.Windows.Forms.Button btnOptions;
        private WordPreflightResultsCtl pnlResults;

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
            this.lblProfile = new System.Windows.Forms.Label();
            this.cboProfile = new System.Windows.Forms.ComboBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnCorrect = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.pnlResults = new WordPreflightResultsCtl();
            this.SuspendLayout();
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(3, 6);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(97, 20);
            this.lblProfile.TabIndex = 0;
            this.lblProfile.Text = global::MinoVel.Properties.Resources.PreflightChecker_Label_SelectProfile;
            // 
            // cboProfile
            // 
            this.cboProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProfile.Location = new System.Drawing.Point(3, 30);
            this.cboProfile.Name = "cboProfile";
            this.cboProfile.Size = new System.Drawing.Size(250, 28);
            this.cboProfile.TabIndex = 1;
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRefresh.Image = global::MinoVel.Properties.Resources.refresh;
            this.btnRefresh.Location = new System.Drawing.Point(259, 29);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(30, 30);
            this.btnRefresh.TabIndex = 2;
            this.toolTip.SetToolTip(this.btnRefresh, global::MinoVel.Properties.Resources.PreflightChecker_Tooltip_Refresh);
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // btnCheck
            // 
            this.btnCheck.AutoSize = true;
            this.btnCheck.Location = new System.Drawing.Point(3, 64);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(140, 30);
            this.btnCheck.TabIndex = 3;
            this.btnCheck.Text = global::MinoVel.Properties.Resources.PreflightChecker_Button_CheckDocument;
            this.toolTip.SetToolTip(this.btnCheck, global::MinoVel.Properties.Resources.PreflightChecker_Button_CheckDocument_Tooltip);
            this.btnCheck.UseVisualStyleBackColor = true;
            // 
            // btnCorrect
            // 
            this.btnCorrect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCorrect.AutoSize = true;
            this.btnCorrect.Location = new System.Drawing.Point(149, 64);
            this.btnCorrect.Name = "btnCorrect";
            this.btnCorrect.Size = new System.Drawing.Size(140, 30);
            this.btnCorrect.TabIndex = 4;
            this.btnCorrect.Text = global::MinoVel.Properties.Resources.PreflightChecker_Button_CorrectSelected;
            this.toolTip.SetToolTip(this.btnCorrect, global::MinoVel.Properties.Resources.PreflightChecker_Button_CorrectSelResults_Tooltip);
            this.btnCorrect.UseVisualStyleBackColor = true;
            // 
            // btnOptions
            // 
            this.btnOptions.AutoSize = true;
            this.btnOptions.Location = new System.Drawing.Point(3, 100);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(140, 30);
            this.btnOptions.TabIndex = 5;
            this.btnOptions.Text = global::MinoVel.Properties.Resources.PreflightChecker_Button_EditProfileOptions;
            this.btnOptions.UseVisualStyleBackColor = true;
            // 
            // pnlResults
            // 
            this.pnlResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlResults.Location = new System.Drawing.Point(3, 136);
            this.pnlResults.Name = "pnlResults";
            this.pnlResults.Size = new System.Drawing.Size(286, 264);
            this.pnlResults.TabIndex = 6;
            // 
            // WordPreflightCheckerCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.cboProfile);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnCheck);
            this.Controls.Add(this.btnCorrect);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.pnlResults);
            this.Name = "WordPreflightCheckerCtl";
            this.Size = new System.Drawing.Size(292, 403);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
