/*
 * A modal Windows Forms dialog where the user picks which parts of a Word document to process,
 * using six checkboxes that together form one WordDocumentExtendedScope flags value. The Scope
 * property converts between the checkboxes and that value in both directions. When Tool is set,
 * the dialog can read the value from and write it to a per-user registry key built from
 * Tool.SettingsRegKeyPath. A separate "save as default" checkbox controls whether the choice is
 * written on OK. All control positions are computed in code when the form loads, and the designer
 * coordinates serve only as starting values.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;

using JaldeNia.Office.Word;
using JaldeNia.Registry;
using JaldeNia.UI;

namespace MinoVel
{
	internal class ExtendedDocScopeSelectorCustomizer : Form
	{
		/// <summary>
		/// Blocks LayoutControls until the Load event, which is the only place this field becomes
		/// true.
		/// </summary>
		private bool _isFormLoaded = false;

		private System.ComponentModel.IContainer components = null;
		private Panel pnlContentTypes;
		private CheckBox chkContentTypeHeaderFooter;
		private CheckBox chkContentTypeBody;
		private CheckBox chkContentTypeEndnotes;
		private CheckBox chkContentTypeFootnotes;
		private CheckBox chkContentTypeTextboxes;
		private CheckBox chkContentTypeComments;
		private Button btnCancel;
		private Button btnContinue;
		private Label lblDescription;
		private CheckBox chkSetDefault;
		private HorizontalSeparator horizontalSeparator1;

		public ExtendedDocScopeSelectorCustomizer()
		{
			InitializeComponent();
			// Layout waits for Load so it measures the controls as the form has them at load time,
			// not the designer sizes set in InitializeComponent.
			Load += delegate { _isFormLoaded = true; LayoutControls(); };

			LocalizeUi();
			// This runs before the CheckedChanged handlers are attached below, so the Scope setter
			// must set btnContinue.Enabled itself.
			RestoreRegistrySettings();

			btnContinue.Click += delegate
			{
				try
				{
					// An empty selection is refused and the dialog stays open. This repeats the
					// disabled-button rule because AcceptButton routes Enter to this handler.
					if (this.Scope == WordDocumentExtendedScope.None)
					{
						MessageBox.Show(Properties.Resources.ScopeSelector_Customizer_NothingSelected, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
						return;
					}

					if (chkSetDefault.Checked)
					{
						SaveRegistrySettings();
					}

					// Assigning DialogResult closes the modal form. If an exception was caught, no
					// result is set and the dialog stays open.
					DialogResult = DialogResult.OK;
				}
				catch (Exception ex)
				{
					AppExceptionHandler.HandleException(ex);
				}
			};

			btnCancel.Click += delegate { DialogResult = DialogResult.Cancel; };

			var checkboxList = new CheckBox[] { chkContentTypeBody, chkContentTypeHeaderFooter, chkContentTypeTextboxes, chkContentTypeComments, chkContentTypeFootnotes, chkContentTypeEndnotes };

			// Rebuilds the whole Scope value after each toggle, so Continue is disabled exactly
			// when no box is checked.
			EventHandler checkboxCheckedChangedHandler = (sender, args) =>
			{
				btnContinue.Enabled = (this.Scope != WordDocumentExtendedScope.None);
			};

			foreach (var chk in checkboxList)
			{
				chk.CheckedChanged += checkboxCheckedChangedHandler;
			}
		}

		public LicensedToolBase Tool { get; set; }

		/// <summary>
		/// Getter ORs one flag per checked box; for example, Body and Footnotes checked give
		/// MainBody | Footnotes. Setter checks a box only when every bit of its flag is present in
		/// the value.
		/// </summary>
		public WordDocumentExtendedScope Scope
		{
			get
			{
				WordDocumentExtendedScope result = WordDocumentExtendedScope.None;

				if (chkContentTypeBody.Checked) result |= WordDocumentExtendedScope.MainBody;
				if (chkContentTypeHeaderFooter.Checked) result |= WordDocumentExtendedScope.HeadersAndFooters;
				if (chkContentTypeTextboxes.Checked) result |= WordDocumentExtendedScope.Textboxes;
				if (chkContentTypeComments.Checked) result |= WordDocumentExtendedScope.Comments;
				if (chkContentTypeFootnotes.Checked) result |= WordDocumentExtendedScope.Footnotes;
				if (chkContentTypeEndnotes.Checked) result |= WordDocumentExtendedScope.Endnotes;

				return result;
			}

			set
			{
				chkContentTypeBody.Checked = (value & WordDocumentExtendedScope.MainBody) == WordDocumentExtendedScope.MainBody;
				chkContentTypeHeaderFooter.Checked = (value & WordDocumentExtendedScope.HeadersAndFooters) == WordDocumentExtendedScope.HeadersAndFooters;
				chkContentTypeTextboxes.Checked = (value & WordDocumentExtendedScope.Textboxes) == WordDocumentExtendedScope.Textboxes;
				chkContentTypeComments.Checked = (value & WordDocumentExtendedScope.Comments) == WordDocumentExtendedScope.Comments;
				chkContentTypeFootnotes.Checked = (value & WordDocumentExtendedScope.Footnotes) == WordDocumentExtendedScope.Footnotes;
				chkContentTypeEndnotes.Checked = (value & WordDocumentExtendedScope.Endnotes) == WordDocumentExtendedScope.Endnotes;

				// Setting Checked above also raises CheckedChanged once the handlers exist, but
				// during construction they do not, hence this explicit update.
				btnContinue.Enabled = (value != WordDocumentExtendedScope.None);
			}
		}

		private void RestoreRegistrySettings()
		{
			// Without a Tool there is no key path, so nothing is restored and the checkboxes keep
			// their current states.
			if (Tool == null)
				return;

			string regKeyPath = string.Format(@"Software\JaldeNia+\{0}", Tool.SettingsRegKeyPath);
			int regValue = RegistryHelpers.GetIntegerValue(RegistryHive.CurrentUser, regKeyPath, AppProperties.WordDefaultProcessingScope, (int)WordDocumentExtendedScope.None);

			// None is both the default for a missing value and a stored empty selection, and
			// either case leaves the checkboxes unchanged.
			if (regValue == (int)WordDocumentExtendedScope.None)
				return;

			this.Scope = (WordDocumentExtendedScope)regValue;
		}

		private void SaveRegistrySettings()
		{
			// Mirrors RestoreRegistrySettings: it writes the same HKCU key and value name that
			// restore reads.
			if (Tool == null)
				return;

			string regKeyPath = string.Format(@"Software\JaldeNia+\{0}", Tool.SettingsRegKeyPath);
			int regValue = (int)this.Scope;

			RegistryHelpers.SaveIntegerValue(RegistryHive.CurrentUser, regKeyPath, AppProperties.WordDefaultProcessingScope, regValue);
		}

		private void LayoutControls()
		{
			if (_isFormLoaded == false)
				return;

			lblDescription.Location = new Point(lblDescription.Margin.Left, lblDescription.Margin.Top + 4);
			ControlLayoutHelpers.SetMaximumWidth(lblDescription, this.ClientSize.Width - lblDescription.Left * 2);

			pnlContentTypes.Location = new Point(pnlContentTypes.Margin.Left, lblDescription.Bottom + lblDescription.Margin.Bottom + pnlContentTypes.Margin.Top);
			pnlContentTypes.Width = ClientSize.Width - pnlContentTypes.Left * 2;

			// Splits the panel into two columns. For example, with default margins of 3 and a
			// 333-wide client area, the panel is 327 wide and each column is (327 - 6) / 2 - 3 =
			// 157.
			int chkControlWidth = (pnlContentTypes.ClientSize.Width - chkContentTypeBody.Left * 2) / 2 - chkContentTypeBody.Margin.Right;
			ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkContentTypeBody, chkControlWidth);
			chkContentTypeBody.Location = new Point(chkContentTypeBody.Margin.Left, chkContentTypeBody.Margin.Top);
			ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkContentTypeHeaderFooter, chkControlWidth);
			// Each row puts its right-hand box one column width plus a margin to the right of its
			// left-hand box and on the same Top.
			chkContentTypeHeaderFooter.Location = new Point(chkContentTypeBody.Left + chkControlWidth + chkContentTypeBody.Margin.Right, chkContentTypeBody.Top);
			ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkContentTypeTextboxes, chkControlWidth);
			chkContentTypeTextboxes.Location = new Point(chkContentTypeBody.Left, chkContentTypeBody.Bottom + chkContentTypeBody.Margin.Bottom + chkContentTypeTextboxes.Margin.Top);
			ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkContentTypeComments, chkControlWidth);
			chkContentTypeComments.Location = new Point(chkContentTypeTextboxes.Left + chkControlWidth + chkContentTypeTextboxes.Margin.Right, chkContentTypeTextboxes.Top);
			ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkContentTypeFootnotes, chkControlWidth);
			chkContentTypeFootnotes.Location = new Point(chkContentTypeTextboxes.Left, chkContentTypeTextboxes.Bottom + chkContentTypeTextboxes.Margin.Bottom + chkContentTypeFootnotes.Margin.Top);
			ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkContentTypeEndnotes, chkControlWidth);
			chkContentTypeEndnotes.Location = new Point(chkContentTypeFootnotes.Left + chkControlWidth + chkContentTypeFootnotes.Margin.Right, chkContentTypeFootnotes.Top);
			// The panel height is fitted to the bottom-left checkbox, which both bottom-row boxes
			// share as their Top.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlContentTypes, chkContentTypeFootnotes, 2);

			Control lastControl = pnlContentTypes;

			// The save-default option and its separator appear only when a Tool exists, because
			// saving needs Tool.SettingsRegKeyPath.
			if (this.Tool != null)
			{
				chkSetDefault.Visible = horizontalSeparator1.Visible = true;

				int margin = 4;
				horizontalSeparator1.Location = new Point(pnlContentTypes.Left + margin, pnlContentTypes.Bottom + pnlContentTypes.Margin.Bottom + horizontalSeparator1.Margin.Top);
				horizontalSeparator1.Width = pnlContentTypes.Width - margin;
				chkSetDefault.Location = new Point(pnlContentTypes.Left + margin, horizontalSeparator1.Bottom + horizontalSeparator1.Margin.Bottom + chkSetDefault.Margin.Top);
				ControlLayoutHelpers.AutosizeSinglelineCheckbox(chkSetDefault, pnlContentTypes.Width - margin);
				lastControl = chkSetDefault;
			}
			else
			{
				chkSetDefault.Visible = horizontalSeparator1.Visible = false;
			}

			// The buttons go below whichever control is last visible, Cancel is set back from the
			// right edge by the same gap as the panel, and Continue sits directly left of Cancel.
			ControlLayoutHelpers.OffsetDownFromControlEdge(btnContinue, lastControl, 4);
			btnCancel.Top = btnContinue.Top;
			ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnCancel, this, this.ClientSize.Width - pnlContentTypes.Right);
			ControlLayoutHelpers.OffsetLeftFromControlEdge(btnContinue, btnCancel, 0);

			// The form height is fitted last so it includes the buttons at their final position.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnContinue, 2);
		}

		/// <summary>
		/// Replaces the designer's English strings with resource strings before layout measures the
		/// checkbox widths.
		/// </summary>
		private void LocalizeUi()
		{
			this.Text = Properties.Resources.ScopeSelector_Customizer_Title;
			lblDescription.Text = Properties.Resources.ScopeSelector_Customizer_Prompt;
			chkContentTypeBody.Text = Properties.Resources.ScopeSelector_Option_Body;
			chkContentTypeHeaderFooter.Text = Properties.Resources.ScopeSelector_Option_HeadersFooters;
			chkContentTypeComments.Text = Properties.Resources.ScopeSelector_Option_Comments;
			chkContentTypeTextboxes.Text = Properties.Resources.ScopeSelector_Option_Textboxes;
			chkContentTypeFootnotes.Text = Properties.Resources.ScopeSelector_Option_Footnotes;
			chkContentTypeEndnotes.Text = Properties.Resources.ScopeSelector_Option_Endnotes;
			chkSetDefault.Text = Properties.Resources.ScopeSelector_Option_SaveAsDefault;
			btnContinue.Text = Properties.Resources.Button_OK;
			btnCancel.Text = Properties.Resources.Button_Cancel;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer setup that creates and names the controls and sets tab order and dialog
		/// behavior. AcceptButton and CancelButton bind Enter and Esc to the two buttons.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlContentTypes = new Panel();
			this.chkContentTypeHeaderFooter = new CheckBox();
			this.chkContentTypeBody = new CheckBox();
			this.chkContentTypeEndnotes = new CheckBox();
			this.chkContentTypeFootnotes = new CheckBox();
			this.chkContentTypeTextboxes = new CheckBox();
			this.chkContentTypeComments = new CheckBox();
			this.btnCancel = new Button();
			this.btnContinue = new Button();
			this.lblDescription = new Label();
			this.chkSetDefault = new CheckBox();
			this.horizontalSeparator1 = new HorizontalSeparator();
			this.pnlContentTypes.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlContentTypes
			// 
			this.pnlContentTypes.Controls.Add(this.chkContentTypeHeaderFooter);
			this.pnlContentTypes.Controls.Add(this.chkContentTypeBody);
			this.pnlContentTypes.Controls.Add(this.chkContentTypeEndnotes);
			this.pnlContentTypes.Controls.Add(this.chkContentTypeFootnotes);
			this.pnlContentTypes.Controls.Add(this.chkContentTypeTextboxes);
			this.pnlContentTypes.Controls.Add(this.chkContentTypeComments);
			this.pnlContentTypes.Location = new Point(12, 27);
			this.pnlContentTypes.Name = "pnlContentTypes";
			this.pnlContentTypes.Size = new Size(309, 93);
			this.pnlContentTypes.TabIndex = 1;
			// 
			// chkContentTypeHeaderFooter
			// 
			this.chkContentTypeHeaderFooter.AutoSize = true;
			this.chkContentTypeHeaderFooter.Location = new Point(134, 3);
			this.chkContentTypeHeaderFooter.Name = "chkContentTypeHeaderFooter";
			this.chkContentTypeHeaderFooter.Size = new Size(122, 17);
			this.chkContentTypeHeaderFooter.TabIndex = 1;
			this.chkContentTypeHeaderFooter.Text = "Headers and footers";
			this.chkContentTypeHeaderFooter.UseVisualStyleBackColor = true;
			// 
			// chkContentTypeBody
			// 
			this.chkContentTypeBody.AutoSize = true;
			this.chkContentTypeBody.Location = new Point(3, 3);
			this.chkContentTypeBody.Name = "chkContentTypeBody";
			this.chkContentTypeBody.Size = new Size(101, 17);
			this.chkContentTypeBody.TabIndex = 0;
			this.chkContentTypeBody.Text = "Document body";
			this.chkContentTypeBody.UseVisualStyleBackColor = true;
			// 
			// chkContentTypeEndnotes
			// 
			this.chkContentTypeEndnotes.AutoSize = true;
			this.chkContentTypeEndnotes.Location = new Point(134, 49);
			this.chkContentTypeEndnotes.Name = "chkContentTypeEndnotes";
			this.chkContentTypeEndnotes.Size = new Size(71, 17);
			this.chkContentTypeEndnotes.TabIndex = 5;
			this.chkContentTypeEndnotes.Text = "Endnotes";
			this.chkContentTypeEndnotes.UseVisualStyleBackColor = true;
			// 
			// chkContentTypeFootnotes
			// 
			this.chkContentTypeFootnotes.AutoSize = true;
			this.chkContentTypeFootnotes.Location = new Point(3, 49);
			this.chkContentTypeFootnotes.Name = "chkContentTypeFootnotes";
			this.chkContentTypeFootnotes.Size = new Size(73, 17);
			this.chkContentTypeFootnotes.TabIndex = 4;
			this.chkContentTypeFootnotes.Text = "Footnotes";
			this.chkContentTypeFootnotes.UseVisualStyleBackColor = true;
			// 
			// chkContentTypeTextboxes
			// 
			this.chkContentTypeTextboxes.AutoSize = true;
			this.chkContentTypeTextboxes.Location = new Point(3, 26);
			this.chkContentTypeTextboxes.Name = "chkContentTypeTextboxes";
			this.chkContentTypeTextboxes.Size = new Size(75, 17);
			this.chkContentTypeTextboxes.TabIndex = 2;
			this.chkContentTypeTextboxes.Text = "Textboxes";
			this.chkContentTypeTextboxes.UseVisualStyleBackColor = true;
			// 
			// chkContentTypeComments
			// 
			this.chkContentTypeComments.AutoSize = true;
			this.chkContentTypeComments.Location = new Point(134, 26);
			this.chkContentTypeComments.Name = "chkContentTypeComments";
			this.chkContentTypeComments.Size = new Size(75, 17);
			this.chkContentTypeComments.TabIndex = 3;
			this.chkContentTypeComments.Text = "Comments";
			this.chkContentTypeComments.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(213, 164);
			this.btnCancel.Margin = new Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(112, 26);
			this.btnCancel.TabIndex = 4;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnContinue
			// 
			this.btnContinue.Location = new Point(93, 164);
			this.btnContinue.Margin = new Padding(4);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new Size(112, 26);
			this.btnContinue.TabIndex = 3;
			this.btnContinue.Text = "OK";
			this.btnContinue.UseVisualStyleBackColor = true;
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new Point(12, 8);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new Size(119, 13);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Select types of content:";
			// 
			// chkSetDefault
			// 
			this.chkSetDefault.AutoSize = true;
			this.chkSetDefault.Location = new Point(12, 136);
			this.chkSetDefault.Name = "chkSetDefault";
			this.chkSetDefault.Size = new Size(178, 17);
			this.chkSetDefault.TabIndex = 2;
			this.chkSetDefault.Text = "Save current options as defaults";
			this.chkSetDefault.UseVisualStyleBackColor = true;
			// 
			// horizontalSeparator1
			// 
			this.horizontalSeparator1.BorderStyle = BorderStyle.Fixed3D;
			this.horizontalSeparator1.Location = new Point(12, 127);
			this.horizontalSeparator1.MaximumSize = new Size(32767, 2);
			this.horizontalSeparator1.MinimumSize = new Size(10, 2);
			this.horizontalSeparator1.Name = "horizontalSeparator1";
			this.horizontalSeparator1.Size = new Size(309, 2);
			this.horizontalSeparator1.TabIndex = 1;
			// 
			// ExtendedDocScopeSelectorCustomizer
			// 
			this.AcceptButton = this.btnContinue;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(333, 195);
			this.Controls.Add(this.horizontalSeparator1);
			this.Controls.Add(this.chkSetDefault);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.pnlContentTypes);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExtendedDocScopeSelectorCustomizer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "ExtendedDocScopeSelectorCustomizer";
			this.pnlContentTypes.ResumeLayout(false);
			this.pnlContentTypes.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
