namespace MinoVel
{
	partial class ReplacementFormattingEditor
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblDescription;
		private JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditor ctlFormattingEditor;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnContinue;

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
			this.lblDescription = new System.Windows.Forms.Label();
			this.ctlFormattingEditor = new JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditor();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnContinue = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(13, 13);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(56, 13);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Formatting";
			// 
			// ctlFormattingEditor
			// 
			this.ctlFormattingEditor.Location = new System.Drawing.Point(12, 38);
			this.ctlFormattingEditor.MinimumSize = new System.Drawing.Size(250, 0);
			this.ctlFormattingEditor.Mode = JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditorMode.Replace;
			this.ctlFormattingEditor.Name = "ctlFormattingEditor";
			this.ctlFormattingEditor.Size = new System.Drawing.Size(436, 175);
			this.ctlFormattingEditor.TabIndex = 1;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(335, 220);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(112, 26);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new System.Drawing.Point(215, 220);
			this.btnContinue.Margin = new System.Windows.Forms.Padding(4);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new System.Drawing.Size(112, 26);
			this.btnContinue.TabIndex = 2;
			this.btnContinue.Text = "OK";
			this.btnContinue.UseVisualStyleBackColor = true;
			// 
			// ReplacementFormattingEditor
			// 
			this.AcceptButton = this.btnContinue;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(460, 252);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.ctlFormattingEditor);
			this.Controls.Add(this.lblDescription);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ReplacementFormattingEditor";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ReplacementFormattingEditor";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
