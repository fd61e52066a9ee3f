using System.ComponentModel;
using System.Windows.Forms;

namespace MinoVel {
	partial class NoDuplicateParagraphConfigurationRegexItemDlg {
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.TextBox txtDescription;
		private System.Windows.Forms.TextBox txtRegex;
		private System.Windows.Forms.Label lblRegex;
		private System.Windows.Forms.CheckBox chkIgnoreCase;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.LinkLabel lnkRegexTest;
		private System.Windows.Forms.GroupBox grpOptions;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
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
			this.lblDescription = new Label();
			this.txtDescription = new TextBox();
			this.txtRegex = new TextBox();
			this.lblRegex = new Label();
			this.chkIgnoreCase = new CheckBox();
			this.btnCancel = new Button();
			this.btnOK = new Button();
			this.lnkRegexTest = new LinkLabel();
			this.grpOptions = new GroupBox();
			this.grpOptions.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(13, 13);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(93, 20);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Description:";
			// 
			// txtDescription
			// 
			this.txtDescription.Location = new System.Drawing.Point(17, 37);
			this.txtDescription.Name = "txtDescription";
			this.txtDescription.Size = new System.Drawing.Size(588, 26);
			this.txtDescription.TabIndex = 1;
			// 
			// txtRegex
			// 
			this.txtRegex.Location = new System.Drawing.Point(17, 90);
			this.txtRegex.Name = "txtRegex";
			this.txtRegex.Size = new System.Drawing.Size(588, 26);
			this.txtRegex.TabIndex = 3;
			// 
			// lblRegex
			// 
			this.lblRegex.AutoSize = true;
			this.lblRegex.Location = new System.Drawing.Point(13, 66);
			this.lblRegex.Name = "lblRegex";
			this.lblRegex.Size = new System.Drawing.Size(149, 20);
			this.lblRegex.TabIndex = 2;
			this.lblRegex.Text = "Regular expression:";
			// 
			// chkIgnoreCase
			// 
			this.chkIgnoreCase.AutoSize = true;
			this.chkIgnoreCase.Location = new System.Drawing.Point(6, 25);
			this.chkIgnoreCase.Name = "chkIgnoreCase";
			this.chkIgnoreCase.Size = new System.Drawing.Size(119, 24);
			this.chkIgnoreCase.TabIndex = 0;
			this.chkIgnoreCase.Text = "Ignore case";
			this.chkIgnoreCase.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(484, 221);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(120, 35);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(354, 221);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(120, 35);
			this.btnOK.TabIndex = 6;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// lnkRegexTest
			// 
			this.lnkRegexTest.AutoSize = true;
			this.lnkRegexTest.Location = new System.Drawing.Point(13, 119);
			this.lnkRegexTest.Name = "lnkRegexTest";
			this.lnkRegexTest.Size = new System.Drawing.Size(173, 20);
			this.lnkRegexTest.TabIndex = 4;
			this.lnkRegexTest.TabStop = true;
			this.lnkRegexTest.Text = "Test regular expression";
			// 
			// grpOptions
			// 
			this.grpOptions.Controls.Add(this.chkIgnoreCase);
			this.grpOptions.Location = new System.Drawing.Point(17, 151);
			this.grpOptions.Name = "grpOptions";
			this.grpOptions.Size = new System.Drawing.Size(587, 64);
			this.grpOptions.TabIndex = 5;
			this.grpOptions.TabStop = false;
			this.grpOptions.Text = "Options:";
			// 
			// NoDuplicateParagraphConfigurationRegexItemDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(617, 269);
			this.Controls.Add(this.grpOptions);
			this.Controls.Add(this.lnkRegexTest);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtRegex);
			this.Controls.Add(this.lblRegex);
			this.Controls.Add(this.txtDescription);
			this.Controls.Add(this.lblDescription);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoDuplicateParagraphConfigurationRegexItemDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Regular expression";
			this.grpOptions.ResumeLayout(false);
			this.grpOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
