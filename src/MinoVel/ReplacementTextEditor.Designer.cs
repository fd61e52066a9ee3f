namespace MinoVel
{
	partial class ReplacementTextEditor
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnInsertSpecialChar;
		private System.Windows.Forms.Label lblNewReplacementText;
		private System.Windows.Forms.Label lblOrigReplacementText;
		private System.Windows.Forms.Button btnUseOrig;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnContinue;
		private System.Windows.Forms.TextBox txtOrigReplaceWith;
		private System.Windows.Forms.TextBox txtReplaceWith;
		private System.Windows.Forms.ContextMenuStrip mnuInsertSpecialChar;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnInsertSpecialChar = new System.Windows.Forms.Button();
			this.lblNewReplacementText = new System.Windows.Forms.Label();
			this.lblOrigReplacementText = new System.Windows.Forms.Label();
			this.btnUseOrig = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnContinue = new System.Windows.Forms.Button();
			this.txtOrigReplaceWith = new System.Windows.Forms.TextBox();
			this.txtReplaceWith = new System.Windows.Forms.TextBox();
			this.mnuInsertSpecialChar = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.SuspendLayout();
			// 
			// btnInsertSpecialChar
			// 
			this.btnInsertSpecialChar.Location = new System.Drawing.Point(312, 27);
			this.btnInsertSpecialChar.Name = "btnInsertSpecialChar";
			this.btnInsertSpecialChar.Size = new System.Drawing.Size(148, 23);
			this.btnInsertSpecialChar.TabIndex = 2;
			this.btnInsertSpecialChar.Text = "Insert special character...";
			this.btnInsertSpecialChar.UseVisualStyleBackColor = true;
			// 
			// lblNewReplacementText
			// 
			this.lblNewReplacementText.AutoSize = true;
			this.lblNewReplacementText.Location = new System.Drawing.Point(13, 13);
			this.lblNewReplacementText.Name = "lblNewReplacementText";
			this.lblNewReplacementText.Size = new System.Drawing.Size(92, 13);
			this.lblNewReplacementText.TabIndex = 0;
			this.lblNewReplacementText.Text = "Replace text with:";
			// 
			// lblOrigReplacementText
			// 
			this.lblOrigReplacementText.AutoSize = true;
			this.lblOrigReplacementText.Location = new System.Drawing.Point(13, 64);
			this.lblOrigReplacementText.Name = "lblOrigReplacementText";
			this.lblOrigReplacementText.Size = new System.Drawing.Size(126, 13);
			this.lblOrigReplacementText.TabIndex = 3;
			this.lblOrigReplacementText.Text = "Original replacement text:";
			// 
			// btnUseOrig
			// 
			this.btnUseOrig.Location = new System.Drawing.Point(385, 78);
			this.btnUseOrig.Name = "btnUseOrig";
			this.btnUseOrig.Size = new System.Drawing.Size(75, 23);
			this.btnUseOrig.TabIndex = 5;
			this.btnUseOrig.Text = "Use it";
			this.btnUseOrig.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(348, 127);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 26);
			this.btnCancel.TabIndex = 7;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(228, 127);
			this.btnContinue.Margin = new System.Windows.Forms.Padding(4);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(112, 26);
			this.btnContinue.TabIndex = 6;
			this.btnContinue.Text = "OK";
			this.btnContinue.UseVisualStyleBackColor = true;
			// 
			// txtOrigReplaceWith
			// 
			this.txtOrigReplaceWith.Enabled = false;
			this.txtOrigReplaceWith.Location = new System.Drawing.Point(13, 80);
			this.txtOrigReplaceWith.Name = "txtOrigReplaceWith";
			this.txtOrigReplaceWith.Size = new System.Drawing.Size(366, 20);
			this.txtOrigReplaceWith.TabIndex = 4;
			// 
			// txtReplaceWith
			// 
			this.txtReplaceWith.HideSelection = false;
			this.txtReplaceWith.Location = new System.Drawing.Point(13, 30);
			this.txtReplaceWith.Name = "txtReplaceWith";
			this.txtReplaceWith.Size = new System.Drawing.Size(293, 20);
			this.txtReplaceWith.TabIndex = 1;
			// 
			// mnuInsertSpecialChar
			// 
			this.mnuInsertSpecialChar.Name = "mnuInsertSpecialChar";
			this.mnuInsertSpecialChar.Size = new System.Drawing.Size(61, 4);
			// 
			// ReplacementTextEditor
			// 
			this.AcceptButton = this.btnContinue;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(472, 159);
			this.Controls.Add(this.txtReplaceWith);
			this.Controls.Add(this.txtOrigReplaceWith);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.btnUseOrig);
			this.Controls.Add(this.lblOrigReplacementText);
			this.Controls.Add(this.lblNewReplacementText);
			this.Controls.Add(this.btnInsertSpecialChar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReplacementTextEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ReplacementTextEditor";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
