namespace MinoVel
{
    partial class AuthorAnonymizerDlg
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlStepOne;
        private System.Windows.Forms.GroupBox pnlFileSelector;
        private JaldeNia.UI.FileSelector ctlFileSelector;
        private AuthorAnonymizerCtl ctlSettings;
        private System.Windows.Forms.GroupBox pnlOptions;
        private ProfilePanel ctlProfiles;
        private System.Windows.Forms.Panel pnlTopBar;
        private System.Windows.Forms.Label lblWizardCaption;
        private System.Windows.Forms.PictureBox picHeaderImage;
        private System.Windows.Forms.TableLayoutPanel pnlButtonStrip;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.FlowLayoutPanel pnlPrevNextButtons;
        private System.Windows.Forms.Button btnPrev;
        private System.Windows.Forms.Button btnNext;
        private JaldeNia.UI.FormProgressIndicator ctlProgressIndicator;
        private System.Windows.Forms.Panel pnlStepTwo;
        private System.Windows.Forms.Label lblRemPersonalInfoFiles;
        private System.Windows.Forms.ListBox lstRemPersonalInfoFiles;
        private System.Windows.Forms.GroupBox pnlRemPersonalInfoFiles;
        private System.Windows.Forms.RadioButton optRemPersonalInfoFilesOptionSkip;
        private System.Windows.Forms.RadioButton optRemPersonalInfoFilesOptionDeactivate;
        private System.Windows.Forms.Panel pnlStepThree;
        private System.Windows.Forms.Panel pnlFinish;
        private System.Windows.Forms.Label lblFinish;
        private System.Windows.Forms.RadioButton optCurrentDocument;
        private System.Windows.Forms.RadioButton optMultipleDocuments;
        private System.Windows.Forms.CheckBox chkBackup;
        private System.Windows.Forms.RichTextBox txtFinishReport;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label lblBackupNote;
        
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AuthorAnonymizerDlg));
            this.pnlStepOne = new System.Windows.Forms.Panel();
            this.pnlOptions = new System.Windows.Forms.GroupBox();
            this.ctlProfiles = new ProfilePanel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.ctlSettings = new AuthorAnonymizerCtl();
            this.pnlFileSelector = new System.Windows.Forms.GroupBox();
            this.optCurrentDocument = new System.Windows.Forms.RadioButton();
            this.optMultipleDocuments = new System.Windows.Forms.RadioButton();
            this.ctlFileSelector = new JaldeNia.UI.FileSelector();
            this.pnlTopBar = new System.Windows.Forms.Panel();
            this.lblWizardCaption = new System.Windows.Forms.Label();
            this.picHeaderImage = new System.Windows.Forms.PictureBox();
            this.pnlButtonStrip = new System.Windows.Forms.TableLayoutPanel();
            this.btnHelp = new System.Windows.Forms.Button();
            this.pnlPrevNextButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnPrev = new System.Windows.Forms.Button();
            this.btnNext = new System.Windows.Forms.Button();
            this.ctlProgressIndicator = new JaldeNia.UI.FormProgressIndicator();
            this.pnlStepTwo = new System.Windows.Forms.Panel();
            this.pnlRemPersonalInfoFiles = new System.Windows.Forms.GroupBox();
            this.optRemPersonalInfoFilesOptionSkip = new System.Windows.Forms.RadioButton();
            this.optRemPersonalInfoFilesOptionDeactivate = new System.Windows.Forms.RadioButton();
            this.lstRemPersonalInfoFiles = new System.Windows.Forms.ListBox();
            this.lblRemPersonalInfoFiles = new System.Windows.Forms.Label();
            this.pnlStepThree = new System.Windows.Forms.Panel();
            this.lblBackupNote = new System.Windows.Forms.Label();
            this.chkBackup = new System.Windows.Forms.CheckBox();
            this.pnlFinish = new System.Windows.Forms.Panel();
            this.txtFinishReport = new System.Windows.Forms.RichTextBox();
            this.lblFinish = new System.Windows.Forms.Label();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.pnlStepOne.SuspendLayout();
            this.pnlOptions.SuspendLayout();
            this.pnlFileSelector.SuspendLayout();
            this.pnlTopBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeaderImage)).BeginInit();
            this.pnlButtonStrip.SuspendLayout();
            this.pnlPrevNextButtons.SuspendLayout();
            this.pnlStepTwo.SuspendLayout();
            this.pnlRemPersonalInfoFiles.SuspendLayout();
            this.pnlStepThree.SuspendLayout();
            this.pnlFinish.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStepOne
            // 
            this.pnlStepOne.AutoScroll = true;
            this.pnlStepOne.Controls.Add(this.pnlOptions);
            this.pnlStepOne.Controls.Add(this.pnlFileSelector);
            this.pnlStepOne.Location = new System.Drawing.Point(20, 100);
            this.pnlStepOne.Name = "pnlStepOne";
            this.pnlStepOne.Padding = new System.Windows.Forms.Padding(6);
            this.pnlStepOne.Size = new System.Drawing.Size(274, 465);
            this.pnlStepOne.TabIndex = 1;
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.ctlProfiles);
            this.pnlOptions.Controls.Add(this.ctlSettings);
            this.pnlOptions.Location = new System.Drawing.Point(3, 291);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new System.Drawing.Size(898, 530);
            this.pnlOptions.TabIndex = 1;
            this.pnlOptions.TabStop = false;
            this.pnlOptions.Text = "Options";
            // 
            // ctlProfiles
            // 
            this.ctlProfiles.BackColor = System.Drawing.SystemColors.Info;
            this.ctlProfiles.CustomDefaultProfileTitle = null;
            this.ctlProfiles.Location = new System.Drawing.Point(6, 25);
            this.ctlProfiles.Name = "ctlProfiles";
            this.ctlProfiles.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.ctlProfiles.Size = new System.Drawing.Size(886, 40);
            this.ctlProfiles.TabIndex = 0;
            this.ctlProfiles.ToolTip = this.toolTip1;
            // 
            // ctlSettings
            // 
            this.ctlSettings.Location = new System.Drawing.Point(6, 67);
            this.ctlSettings.Name = "ctlSettings";
            this.ctlSettings.Scope = AuthorAnonymizerUpdateScope.None;
            this.ctlSettings.Size = new System.Drawing.Size(886, 454);
            this.ctlSettings.TabIndex = 1;
            this.ctlSettings.UpdateAuthorsMatchCase = false;
            // 
            // pnlFileSelector
            // 
            this.pnlFileSelector.Controls.Add(this.optCurrentDocument);
            this.pnlFileSelector.Controls.Add(this.optMultipleDocuments);
            this.pnlFileSelector.Controls.Add(this.ctlFileSelector);
            this.pnlFileSelector.Location = new System.Drawing.Point(4, 5);
            this.pnlFileSelector.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlFileSelector.Name = "pnlFileSelector";
            this.pnlFileSelector.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlFileSelector.Size = new System.Drawing.Size(897, 284);
            this.pnlFileSelector.TabIndex = 0;
            this.pnlFileSelector.TabStop = false;
            this.pnlFileSelector.Text = "Which documents would you like to process?";
            // 
            // optCurrentDocument
            // 
            this.optCurrentDocument.AutoSize = true;
            this.optCurrentDocument.Location = new System.Drawing.Point(10, 252);
            this.optCurrentDocument.Name = "optCurrentDocument";
            this.optCurrentDocument.Size = new System.Drawing.Size(275, 24);
            this.optCurrentDocument.TabIndex = 2;
            this.optCurrentDocument.TabStop = true;
            this.optCurrentDocument.Text = "Process current (active) document";
            this.optCurrentDocument.UseVisualStyleBackColor = true;
            // 
            // optMultipleDocuments
            // 
            this.optMultipleDocuments.AutoSize = true;
            this.optMultipleDocuments.Location = new System.Drawing.Point(10, 27);
            this.optMultipleDocuments.Name = "optMultipleDocuments";
            this.optMultipleDocuments.Size = new System.Drawing.Size(228, 24);
            this.optMultipleDocuments.TabIndex = 0;
            this.optMultipleDocuments.TabStop = true;
            this.optMultipleDocuments.Text = "Process several documents";
            this.optMultipleDocuments.UseVisualStyleBackColor = true;
            // 
            // ctlFileSelector
            // 
            this.ctlFileSelector.Location = new System.Drawing.Point(37, 62);
            this.ctlFileSelector.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ctlFileSelector.MinimumSize = new System.Drawing.Size(375, 154);
            this.ctlFileSelector.Name = "ctlFileSelector";
            this.ctlFileSelector.ShowLocationColumn = true;
            this.ctlFileSelector.Size = new System.Drawing.Size(850, 185);
            this.ctlFileSelector.TabIndex = 1;
            this.ctlFileSelector.ToolTipControl = null;
            // 
            // pnlTopBar
            // 
            this.pnlTopBar.BackColor = System.Drawing.Color.White;
            this.pnlTopBar.Controls.Add(this.lblWizardCaption);
            this.pnlTopBar.Controls.Add(this.picHeaderImage);
            this.pnlTopBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTopBar.Location = new System.Drawing.Point(0, 0);
            this.pnlTopBar.Name = "pnlTopBar";
            this.pnlTopBar.Size = new System.Drawing.Size(931, 84);
            this.pnlTopBar.TabIndex = 0;
            // 
            // lblWizardCaption
            // 
            this.lblWizardCaption.AutoSize = true;
            this.lblWizardCaption.Location = new System.Drawing.Point(84, 25);
            this.lblWizardCaption.Name = "lblWizardCaption";
            this.lblWizardCaption.Size = new System.Drawing.Size(51, 20);
            this.lblWizardCaption.TabIndex = 1;
            this.lblWizardCaption.Text = "label1";
            // 
            // picHeaderImage
            // 
            this.picHeaderImage.Location = new System.Drawing.Point(13, 13);
            this.picHeaderImage.Name = "picHeaderImage";
            this.picHeaderImage.Size = new System.Drawing.Size(48, 48);
            this.picHeaderImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picHeaderImage.TabIndex = 0;
            this.picHeaderImage.TabStop = false;
            // 
            // pnlButtonStrip
            // 
            this.pnlButtonStrip.ColumnCount = 2;
            this.pnlButtonStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlButtonStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.pnlButtonStrip.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.pnlButtonStrip.Controls.Add(this.pnlPrevNextButtons, 1, 0);
            this.pnlButtonStrip.Controls.Add(this.btnHelp, 0, 0);
            this.pnlButtonStrip.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtonStrip.Location = new System.Drawing.Point(0, 631);
            this.pnlButtonStrip.Name = "pnlButtonStrip";
            this.pnlButtonStrip.RowCount = 1;
            this.pnlButtonStrip.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlButtonStrip.Size = new System.Drawing.Size(931, 50);
            this.pnlButtonStrip.TabIndex = 6;
            // 
            // btnHelp
            // 
            this.btnHelp.AutoSize = true;
            this.btnHelp.Location = new System.Drawing.Point(3, 8);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(80, 31);
            this.btnHelp.TabIndex = 0;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // pnlPrevNextButtons
            // 
            this.pnlPrevNextButtons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.pnlPrevNextButtons.AutoSize = true;
            this.pnlPrevNextButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnlPrevNextButtons.Controls.Add(this.btnPrev);
            this.pnlPrevNextButtons.Controls.Add(this.btnNext);
            this.pnlPrevNextButtons.Location = new System.Drawing.Point(769, 0);
            this.pnlPrevNextButtons.Margin = new System.Windows.Forms.Padding(0);
            this.pnlPrevNextButtons.Name = "pnlPrevNextButtons";
            this.pnlPrevNextButtons.Size = new System.Drawing.Size(162, 46);
            this.pnlPrevNextButtons.TabIndex = 1;
            // 
            // btnPrev
            // 
            this.btnPrev.AutoSize = true;
            this.btnPrev.Location = new System.Drawing.Point(3, 8);
            this.btnPrev.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(75, 30);
            this.btnPrev.TabIndex = 0;
            this.btnPrev.Text = "<";
            this.btnPrev.UseVisualStyleBackColor = true;
            // 
            // btnNext
            // 
            this.btnNext.AutoSize = true;
            this.btnNext.Location = new System.Drawing.Point(84, 8);
            this.btnNext.Margin = new System.Windows.Forms.Padding(3, 8, 3, 8);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 30);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // ctlProgressIndicator
            // 
            this.ctlProgressIndicator.BorderColor = System.Drawing.Color.Black;
            this.ctlProgressIndicator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ctlProgressIndicator.Location = new System.Drawing.Point(706, 399);
            this.ctlProgressIndicator.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ctlProgressIndicator.MinimumSize = new System.Drawing.Size(150, 4);
            this.ctlProgressIndicator.Name = "ctlProgressIndicator";
            this.ctlProgressIndicator.ShowCancelButton = true;
            this.ctlProgressIndicator.Size = new System.Drawing.Size(320, 117);
            this.ctlProgressIndicator.TabIndex = 5;
            this.ctlProgressIndicator.Text = "Please wait...";
            // 
            // pnlStepTwo
            // 
            this.pnlStepTwo.AutoScroll = true;
            this.pnlStepTwo.Controls.Add(this.pnlRemPersonalInfoFiles);
            this.pnlStepTwo.Controls.Add(this.lstRemPersonalInfoFiles);
            this.pnlStepTwo.Controls.Add(this.lblRemPersonalInfoFiles);
            this.pnlStepTwo.Location = new System.Drawing.Point(300, 100);
            this.pnlStepTwo.Name = "pnlStepTwo";
            this.pnlStepTwo.Padding = new System.Windows.Forms.Padding(6);
            this.pnlStepTwo.Size = new System.Drawing.Size(280, 465);
            this.pnlStepTwo.TabIndex = 2;
            // 
            // pnlRemPersonalInfoFiles
            // 
            this.pnlRemPersonalInfoFiles.Controls.Add(this.optRemPersonalInfoFilesOptionSkip);
            this.pnlRemPersonalInfoFiles.Controls.Add(this.optRemPersonalInfoFilesOptionDeactivate);
            this.pnlRemPersonalInfoFiles.Location = new System.Drawing.Point(8, 248);
            this.pnlRemPersonalInfoFiles.Name = "pnlRemPersonalInfoFiles";
            this.pnlRemPersonalInfoFiles.Size = new System.Drawing.Size(438, 135);
            this.pnlRemPersonalInfoFiles.TabIndex = 2;
            this.pnlRemPersonalInfoFiles.TabStop = false;
            this.pnlRemPersonalInfoFiles.Text = "How would you like to handle these files?";
            // 
            // optRemPersonalInfoFilesOptionSkip
            // 
            this.optRemPersonalInfoFilesOptionSkip.AutoSize = true;
            this.optRemPersonalInfoFilesOptionSkip.Location = new System.Drawing.Point(7, 56);
            this.optRemPersonalInfoFilesOptionSkip.Name = "optRemPersonalInfoFilesOptionSkip";
            this.optRemPersonalInfoFilesOptionSkip.Size = new System.Drawing.Size(97, 24);
            this.optRemPersonalInfoFilesOptionSkip.TabIndex = 1;
            this.optRemPersonalInfoFilesOptionSkip.Text = "Skip files";
            this.optRemPersonalInfoFilesOptionSkip.UseVisualStyleBackColor = true;
            // 
            // optRemPersonalInfoFilesOptionDeactivate
            // 
            this.optRemPersonalInfoFilesOptionDeactivate.AutoSize = true;
            this.optRemPersonalInfoFilesOptionDeactivate.Checked = true;
            this.optRemPersonalInfoFilesOptionDeactivate.Location = new System.Drawing.Point(7, 26);
            this.optRemPersonalInfoFilesOptionDeactivate.Name = "optRemPersonalInfoFilesOptionDeactivate";
            this.optRemPersonalInfoFilesOptionDeactivate.Size = new System.Drawing.Size(441, 24);
            this.optRemPersonalInfoFilesOptionDeactivate.TabIndex = 0;
            this.optRemPersonalInfoFilesOptionDeactivate.TabStop = true;
            this.optRemPersonalInfoFilesOptionDeactivate.Text = "Deactivate Remove Personal Information On Save setting";
            this.optRemPersonalInfoFilesOptionDeactivate.UseVisualStyleBackColor = true;
            // 
            // lstRemPersonalInfoFiles
            // 
            this.lstRemPersonalInfoFiles.FormattingEnabled = true;
            this.lstRemPersonalInfoFiles.ItemHeight = 20;
            this.lstRemPersonalInfoFiles.Location = new System.Drawing.Point(8, 37);
            this.lstRemPersonalInfoFiles.Name = "lstRemPersonalInfoFiles";
            this.lstRemPersonalInfoFiles.Size = new System.Drawing.Size(438, 204);
            this.lstRemPersonalInfoFiles.TabIndex = 1;
            // 
            // lblRemPersonalInfoFiles
            // 
            this.lblRemPersonalInfoFiles.AutoSize = true;
            this.lblRemPersonalInfoFiles.Location = new System.Drawing.Point(10, 11);
            this.lblRemPersonalInfoFiles.Name = "lblRemPersonalInfoFiles";
            this.lblRemPersonalInfoFiles.Size = new System.Drawing.Size(406, 20);
            this.lblRemPersonalInfoFiles.TabIndex = 0;
            this.lblRemPersonalInfoFiles.Text = "Files with Remove Personal Information on Save setting:";
            // 
            // pnlStepThree
            // 
            this.pnlStepThree.Controls.Add(this.lblBackupNote);
            this.pnlStepThree.Controls.Add(this.chkBackup);
            this.pnlStepThree.Location = new System.Drawing.Point(727, 100);
            this.pnlStepThree.Name = "pnlStepThree";
            this.pnlStepThree.Padding = new System.Windows.Forms.Padding(6);
            this.pnlStepThree.Size = new System.Drawing.Size(299, 281);
            this.pnlStepThree.TabIndex = 3;
            // 
            // lblBackupNote
            // 
            this.lblBackupNote.AutoSize = true;
            this.lblBackupNote.Location = new System.Drawing.Point(9, 53);
            this.lblBackupNote.Name = "lblBackupNote";
            this.lblBackupNote.Size = new System.Drawing.Size(99, 20);
            this.lblBackupNote.TabIndex = 3;
            this.lblBackupNote.Text = "Backup note";
            // 
            // chkBackup
            // 
            this.chkBackup.AutoSize = true;
            this.chkBackup.Location = new System.Drawing.Point(9, 13);
            this.chkBackup.Name = "chkBackup";
            this.chkBackup.Size = new System.Drawing.Size(239, 24);
            this.chkBackup.TabIndex = 2;
            this.chkBackup.Text = "Back up updated documents";
            this.chkBackup.UseVisualStyleBackColor = true;
            // 
            // pnlFinish
            // 
            this.pnlFinish.Controls.Add(this.txtFinishReport);
            this.pnlFinish.Controls.Add(this.lblFinish);
            this.pnlFinish.Location = new System.Drawing.Point(586, 100);
            this.pnlFinish.Name = "pnlFinish";
            this.pnlFinish.Padding = new System.Windows.Forms.Padding(6);
            this.pnlFinish.Size = new System.Drawing.Size(134, 217);
            this.pnlFinish.TabIndex = 4;
            // 
            // txtFinishReport
            // 
            this.txtFinishReport.BackColor = System.Drawing.SystemColors.Control;
            this.txtFinishReport.Location = new System.Drawing.Point(11, 37);
            this.txtFinishReport.Name = "txtFinishReport";
            this.txtFinishReport.ReadOnly = true;
            this.txtFinishReport.Size = new System.Drawing.Size(269, 207);
            this.txtFinishReport.TabIndex = 2;
            this.txtFinishReport.Text = "";
            // 
            // lblFinish
            // 
            this.lblFinish.AutoSize = true;
            this.lblFinish.Location = new System.Drawing.Point(13, 18);
            this.lblFinish.Name = "lblFinish";
            this.lblFinish.Size = new System.Drawing.Size(69, 20);
            this.lblFinish.TabIndex = 0;
            this.lblFinish.Text = "Finished";
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // AuthorAnonymizerDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(931, 681);
            this.Controls.Add(this.pnlFinish);
            this.Controls.Add(this.pnlStepThree);
            this.Controls.Add(this.pnlStepTwo);
            this.Controls.Add(this.ctlProgressIndicator);
            this.Controls.Add(this.pnlStepOne);
            this.Controls.Add(this.pnlTopBar);
            this.Controls.Add(this.pnlButtonStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "AuthorAnonymizerDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "AuthorAnonymizerDlg";
            this.pnlStepOne.ResumeLayout(false);
            this.pnlOptions.ResumeLayout(false);
            this.pnlFileSelector.ResumeLayout(false);
            this.pnlFileSelector.PerformLayout();
            this.pnlTopBar.ResumeLayout(false);
            this.pnlTopBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeaderImage)).EndInit();
            this.pnlButtonStrip.ResumeLayout(false);
            this.pnlButtonStrip.PerformLayout();
            this.pnlPrevNextButtons.ResumeLayout(false);
            this.pnlPrevNextButtons.PerformLayout();
            this.pnlStepTwo.ResumeLayout(false);
            this.pnlStepTwo.PerformLayout();
            this.pnlRemPersonalInfoFiles.ResumeLayout(false);
            this.pnlRemPersonalInfoFiles.PerformLayout();
            this.pnlStepThree.ResumeLayout(false);
            this.pnlStepThree.PerformLayout();
            this.pnlFinish.ResumeLayout(false);
            this.pnlFinish.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
