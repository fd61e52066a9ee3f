namespace MinoVel
{
    partial class DialogLicenseException
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.picError = new System.Windows.Forms.PictureBox();
            this.lblExceptionDetails = new System.Windows.Forms.Label();
            this.lblExceptionMessage = new System.Windows.Forms.Label();
            this.txtExceptionMessage = new System.Windows.Forms.TextBox();
            this.lblExceptionTitle = new System.Windows.Forms.Label();
            this.lnkInstructions = new System.Windows.Forms.LinkLabel();
            this.btnClose = new System.Windows.Forms.Button();
            this.lnkCopy = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.picError)).BeginInit();
            this.SuspendLayout();
            // 
            // picError
            // 
            this.picError.Image = global::MinoVel.Properties.Resources.error;
            this.picError.Location = new System.Drawing.Point(364, 4);
            this.picError.Name = "picError";
            this.picError.Size = new System.Drawing.Size(29, 29);
            this.picError.TabIndex = 7;
            this.picError.TabStop = false;
            // 
            // lblExceptionDetails
            // 
            this.lblExceptionDetails.AutoSize = true;
            this.lblExceptionDetails.Location = new System.Drawing.Point(7, 56);
            this.lblExceptionDetails.Name = "lblExceptionDetails";
            this.lblExceptionDetails.Size = new System.Drawing.Size(155, 20);
            this.lblExceptionDetails.TabIndex = 2;
            this.lblExceptionDetails.Text = "Detailed information:";
            // 
            // lblExceptionMessage
            // 
            this.lblExceptionMessage.AutoSize = true;
            this.lblExceptionMessage.Location = new System.Drawing.Point(12, 24);
            this.lblExceptionMessage.Name = "lblExceptionMessage";
            this.lblExceptionMessage.Size = new System.Drawing.Size(51, 20);
            this.lblExceptionMessage.TabIndex = 1;
            this.lblExceptionMessage.Text = "label1";
            // 
            // txtExceptionMessage
            // 
            this.txtExceptionMessage.BackColor = System.Drawing.SystemColors.Control;
            this.txtExceptionMessage.Location = new System.Drawing.Point(11, 79);
            this.txtExceptionMessage.Multiline = true;
            this.txtExceptionMessage.Name = "txtExceptionMessage";
            this.txtExceptionMessage.ReadOnly = true;
            this.txtExceptionMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtExceptionMessage.Size = new System.Drawing.Size(383, 117);
            this.txtExceptionMessage.TabIndex = 3;
            this.txtExceptionMessage.Enter += new System.EventHandler(this.OnTextboxEnter);
            // 
            // lblExceptionTitle
            // 
            this.lblExceptionTitle.AutoSize = true;
            this.lblExceptionTitle.Location = new System.Drawing.Point(7, 4);
            this.lblExceptionTitle.Name = "lblExceptionTitle";
            this.lblExceptionTitle.Size = new System.Drawing.Size(166, 20);
            this.lblExceptionTitle.TabIndex = 0;
            this.lblExceptionTitle.Text = "An error has occurred:";
            // 
            // lnkInstructions
            // 
            this.lnkInstructions.AutoSize = true;
            this.lnkInstructions.Location = new System.Drawing.Point(10, 202);
            this.lnkInstructions.Name = "lnkInstructions";
            this.lnkInstructions.Size = new System.Drawing.Size(92, 20);
            this.lnkInstructions.TabIndex = 5;
            this.lnkInstructions.TabStop = true;
            this.lnkInstructions.Text = "Instructions";
            this.lnkInstructions.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnInstructionsLinkClicked);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(274, 226);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(120, 40);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // lnkCopy
            // 
            this.lnkCopy.AutoSize = true;
            this.lnkCopy.Location = new System.Drawing.Point(262, 56);
            this.lnkCopy.Name = "lnkCopy";
            this.lnkCopy.Size = new System.Drawing.Size(131, 20);
            this.lnkCopy.TabIndex = 4;
            this.lnkCopy.TabStop = true;
            this.lnkCopy.Text = "Copy to clipboard";
            this.lnkCopy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnCopyClipboardClicked);
            // 
            // DialogLicenseException
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(400, 273);
            this.Controls.Add(this.lnkCopy);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lnkInstructions);
            this.Controls.Add(this.lblExceptionDetails);
            this.Controls.Add(this.lblExceptionMessage);
            this.Controls.Add(this.txtExceptionMessage);
            this.Controls.Add(this.lblExceptionTitle);
            this.Controls.Add(this.picError);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogLicenseException";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DialogLicenseException";
            ((System.ComponentModel.ISupportInitialize)(this.picError)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox picError;
        private System.Windows.Forms.Label lblExceptionDetails;
        private System.Windows.Forms.Label lblExceptionMessage;
        private System.Windows.Forms.TextBox txtExceptionMessage;
        private System.Windows.Forms.Label lblExceptionTitle;
        private System.Windows.Forms.LinkLabel lnkInstructions;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.LinkLabel lnkCopy;
    }
}
