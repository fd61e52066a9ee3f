namespace MinoVel {
    partial class WordSymbolizerCtl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblProfile;
        private System.Windows.Forms.ComboBox cboProfile;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.Button btnEditProfile;
        private System.Windows.Forms.Button btnManageProfiles;
        private System.Windows.Forms.Button btnOptions;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button btnFind;
        private System.Windows.Forms.CheckedListBox lstMatches;
        private System.Windows.Forms.ContextMenuStrip mnuMatches;
        private System.Windows.Forms.Button btnCorrect;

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
            this.btnEditProfile = new System.Windows.Forms.Button();
            this.btnManageProfiles = new System.Windows.Forms.Button();
            this.btnOptions = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnFind = new System.Windows.Forms.Button();
            this.lstMatches = new System.Windows.Forms.CheckedListBox();
            this.mnuMatches = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.btnCorrect = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblProfile
            // 
            this.lblProfile.AutoSize = true;
            this.lblProfile.Location = new System.Drawing.Point(3, 6);
            this.lblProfile.Name = "lblProfile";
            this.lblProfile.Size = new System.Drawing.Size(97, 20);
            this.lblProfile.TabIndex = 0;
            this.lblProfile.Text = global::MinoVel.Properties.Resources._Std_ComboItem_SelectProfile;
            // 
            // cboProfile
            // 
            this.cboProfile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cboProfile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboProfile.Location = new System.Drawing.Point(3, 30);
            this.cboProfile.Name = "cboProfile";
            this.cboProfile.Size = new System.Drawing.Size(178, 28);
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
            this.toolTip.SetToolTip(this.btnRefresh, global::MinoVel.Properties.Resources.Symbolizer_Tooltip_Refresh);
            this.btnRefresh.UseVisualStyleBackColor = true;
            // 
            // btnEditProfile
            // 
            this.btnEditProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEditProfile.Image = global::MinoVel.Properties.Resources.edit__small_pencil_;
            this.btnEditProfile.Location = new System.Drawing.Point(187, 29);
            this.btnEditProfile.Name = "btnEditProfile";
            this.btnEditProfile.Size = new System.Drawing.Size(30, 30);
            this.btnEditProfile.TabIndex = 6;
            this.toolTip.SetToolTip(this.btnEditProfile, global::MinoVel.Properties.Resources.Symbolizer_Tooltip_EditSelProfile);
            this.btnEditProfile.UseVisualStyleBackColor = true;
            // 
            // btnManageProfiles
            // 
            this.btnManageProfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnManageProfiles.Image = global::MinoVel.Properties.Resources.profile_icon;
            this.btnManageProfiles.Location = new System.Drawing.Point(223, 29);
            this.btnManageProfiles.Name = "btnManageProfiles";
            this.btnManageProfiles.Size = new System.Drawing.Size(30, 30);
            this.btnManageProfiles.TabIndex = 7;
            this.toolTip.SetToolTip(this.btnManageProfiles, global::MinoVel.Properties.Resources.Symbolizer_Tooltip_ManageProfiles);
            this.btnManageProfiles.UseVisualStyleBackColor = true;
            // 
            // btnOptions
            // 
            this.btnOptions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOptions.AutoSize = true;
            this.btnOptions.Location = new System.Drawing.Point(196, 64);
            this.btnOptions.Name = "btnOptions";
            this.btnOptions.Size = new System.Drawing.Size(93, 30);
            this.btnOptions.TabIndex = 8;
            this.btnOptions.Text = global::MinoVel.Properties.Resources.Tool_Button_Configure;
            this.toolTip.SetToolTip(this.btnOptions, global::MinoVel.Properties.Resources.Button_Configure_Tooltip);
            this.btnOptions.UseVisualStyleBackColor = true;
            // 
            // btnFind
            // 
            this.btnFind.AutoSize = true;
            this.btnFind.Location = new System.Drawing.Point(3, 64);
            this.btnFind.Name = "btnFind";
            this.btnFind.TabIndex = 3;
            this.btnFind.Text = global::MinoVel.Properties.Resources.MultipleReplace_Button_FindAll;
            this.btnFind.UseVisualStyleBackColor = true;
            // 
            // lstMatches
            // 
            this.lstMatches.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstMatches.CheckOnClick = true;
            this.lstMatches.ContextMenuStrip = this.mnuMatches;
            this.lstMatches.HorizontalScrollbar = true;
            this.lstMatches.IntegralHeight = false;
            this.lstMatches.Location = new System.Drawing.Point(3, 100);
            this.lstMatches.Name = "lstMatches";
            this.lstMatches.Size = new System.Drawing.Size(286, 200);
            this.lstMatches.TabIndex = 4;
            // 
            // mnuMatches
            // 
            this.mnuMatches.Items.Add(global::MinoVel.Properties.Resources.Symbolizer_Results_PopupMenu_CheckAll).Tag = true;
            this.mnuMatches.Items.Add(global::MinoVel.Properties.Resources.Symbolizer_Results_PopupMenu_UncheckAll).Tag = false;
            this.mnuMatches.Name = "mnuMatches";
            // 
            // btnCorrect
            // 
            this.btnCorrect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCorrect.AutoSize = true;
            this.btnCorrect.Enabled = false;
            this.btnCorrect.Location = new System.Drawing.Point(3, 306);
            this.btnCorrect.Name = "btnCorrect";
            this.btnCorrect.TabIndex = 5;
            this.btnCorrect.Text = global::MinoVel.Properties.Resources.PreflightChecker_Button_CorrectSelected;
            this.btnCorrect.UseVisualStyleBackColor = true;
            // 
            // WordSymbolizerCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblProfile);
            this.Controls.Add(this.cboProfile);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnEditProfile);
            this.Controls.Add(this.btnManageProfiles);
            this.Controls.Add(this.btnOptions);
            this.Controls.Add(this.btnFind);
            this.Controls.Add(this.lstMatches);
            this.Controls.Add(this.btnCorrect);
            this.Name = "WordSymbolizerCtl";
            this.Size = new System.Drawing.Size(292, 340);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
