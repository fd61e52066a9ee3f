using System.Windows.Forms;

namespace MinoVel
{
    partial class SymbolizerRulePhaseAddDlg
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
            this.txtText = new System.Windows.Forms.TextBox();
            this.lblText = new System.Windows.Forms.Label();
            this.lblReplacementText = new System.Windows.Forms.Label();
            this.txtReplacementText = new System.Windows.Forms.TextBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lnkAddMore = new System.Windows.Forms.LinkLabel();
            this.lblMultipleNote = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(12, 24);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(322, 20);
            this.txtText.TabIndex = 2;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(9, 8);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(28, 13);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Text";
            // 
            // lblReplacementText
            // 
            this.lblReplacementText.AutoSize = true;
            this.lblReplacementText.Location = new System.Drawing.Point(9, 71);
            this.lblReplacementText.Name = "lblReplacementText";
            this.lblReplacementText.Size = new System.Drawing.Size(108, 13);
            this.lblReplacementText.TabIndex = 4;
            this.lblReplacementText.Text = "Replace with this text";
            // 
            // txtReplacementText
            // 
            this.txtReplacementText.Location = new System.Drawing.Point(12, 87);
            this.txtReplacementText.Name = "txtReplacementText";
            this.txtReplacementText.Size = new System.Drawing.Size(322, 20);
            this.txtReplacementText.TabIndex = 5;
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(9, 110);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(55, 13);
            this.lblLanguage.TabIndex = 6;
            this.lblLanguage.Text = "Language";
            // 
            // cboLanguage
            // 
            this.cboLanguage.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboLanguage.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Location = new System.Drawing.Point(12, 126);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(322, 21);
            this.cboLanguage.TabIndex = 7;
            // 
            // chkCaseSensitive
            // 
            this.chkCaseSensitive.AutoSize = true;
            this.chkCaseSensitive.Location = new System.Drawing.Point(12, 153);
            this.chkCaseSensitive.Name = "chkCaseSensitive";
            this.chkCaseSensitive.Size = new System.Drawing.Size(94, 17);
            this.chkCaseSensitive.TabIndex = 8;
            this.chkCaseSensitive.Text = "Case-sensitive";
            this.chkCaseSensitive.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(222, 178);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 26);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(102, 178);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 26);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lnkAddMore
            // 
            this.lnkAddMore.AutoSize = true;
            this.lnkAddMore.Location = new System.Drawing.Point(150, 8);
            this.lnkAddMore.Name = "lnkAddMore";
            this.lnkAddMore.Size = new System.Drawing.Size(184, 13);
            this.lnkAddMore.TabIndex = 1;
            this.lnkAddMore.TabStop = true;
            this.lnkAddMore.Text = "Click to enter more than one phrase...";
            // 
            // lblMultipleNote
            // 
            this.lblMultipleNote.AutoSize = true;
            this.lblMultipleNote.ForeColor = System.Drawing.Color.DarkRed;
            this.lblMultipleNote.Location = new System.Drawing.Point(12, 51);
            this.lblMultipleNote.Name = "lblMultipleNote";
            this.lblMultipleNote.Size = new System.Drawing.Size(129, 13);
            this.lblMultipleNote.TabIndex = 3;
            this.lblMultipleNote.Text = "(to enter more than one...)";
            // 
            // SymbolizerRulePhaseAddDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 211);
            this.Controls.Add(this.lblMultipleNote);
            this.Controls.Add(this.lnkAddMore);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkCaseSensitive);
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.lblReplacementText);
            this.Controls.Add(this.txtReplacementText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolizerRulePhaseAddDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add new phrase";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private TextBox txtText;
        private Label lblText;
        private Label lblReplacementText;
        private TextBox txtReplacementText;
        private Label lblLanguage;
        private ComboBox cboLanguage;
        private CheckBox chkCaseSensitive;
        private Button btnCancel;
        private Button btnOK;
        private LinkLabel lnkAddMore;
        private Label lblMultipleNote;

    }
}
