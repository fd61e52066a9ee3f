/*
 * A modal dialog that asks the user for replacement font formatting and will not close with OK
 * while that formatting is empty. The constructor builds the controls, swaps in localized texts
 * and wires the buttons. Layout is deferred until the Load event, because LayoutControls returns
 * early until _isFormLoaded is set. Callers set Prompt and Formatting, show the form, and read
 * Formatting back after an OK result.
 */
using System;
using System.Windows.Forms;
using MinoVel.Properties;
using JaldeNia;

using JaldeNia.Office.Word;
using JaldeNia.Office.Word.UI;
using JaldeNia.UI;

namespace MinoVel
{
	internal partial class ReplacementFormattingEditor : Form
	{
		/// <summary>
		/// Set only by the Load handler and never cleared, so LayoutControls does nothing before
		/// the form first loads.
		/// </summary>
		private bool _isFormLoaded;
		public ReplacementFormattingEditor() : base()
		{
			InitializeComponent();

			this.Load += delegate(object sender, EventArgs args)
			{
				_isFormLoaded = true;
				LayoutControls();
			};

			LocalizeUi();

			this.btnContinue.Click += new EventHandler(OnContinueButtonClick);
			this.btnCancel.Click += delegate(object sender, EventArgs args)
			{
				this.DialogResult = DialogResult.Cancel;
			};
		}

		public string Prompt
		{
			get { return this.lblDescription.Text; }
			set	{
				// Null is turned into an empty string, so the getter never returns null.
				this.lblDescription.Text = (value ?? string.Empty);
			}
		}

		public WordFindReplaceFontFormatting Formatting
		{
			get { return this.ctlFormattingEditor.Value; }
			set { this.ctlFormattingEditor.Value = value; }
		}

		private void LayoutControls()
		{
			if (!_isFormLoaded)
				return;

			// Label.
			lblDescription.Location = new System.Drawing.Point(lblDescription.Margin.Left, lblDescription.Margin.Top + 4);
			lblDescription.SetMaximumWidth(ClientSize.Width - lblDescription.Left * 2);

			// Formatting editor.
			ctlFormattingEditor.Location = new System.Drawing.Point(ctlFormattingEditor.Margin.Left, lblDescription.Bottom + lblDescription.Margin.Bottom + ctlFormattingEditor.Margin.Top);
			ctlFormattingEditor.Width  = ClientSize.Width - ctlFormattingEditor.Left * 2;

			// Buttons.
			btnContinue.OffsetDownFromControlEdge(ctlFormattingEditor);
			btnCancel.Top = btnContinue.Top;
			ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new Button[] { btnCancel, btnContinue }, ClientSize.Width - btnCancel.Margin.Right - btnContinue.Margin.Left);
			// The gap passed here equals the editor's left offset, because the editor was just
			// widened symmetrically; for example, with a client width of 460 and a left offset of
			// 3, the editor is 454 wide, its right edge is 457, and the gap is 3.
			btnCancel.OffsetLeftFromContainerEdge(this, ClientSize.Width - ctlFormattingEditor.Right);
			btnContinue.OffsetLeftFromControlEdge(btnCancel);
			// This runs last because the form height depends on the final position of the OK
			// button.
			this.ResizeContainerVerticallyToFitControl(btnContinue);

		}

		private void LocalizeUi()
		{
			this.Text = Resources.ReplacementFormattingEditor_Title;
			this.lblDescription.Text = Resources.ReplacementFormattingEditor_Prompt;
			this.btnContinue.Text = Resources.Button_OK;
			this.btnCancel.Text = Resources.Button_Cancel;
		}

		private void OnContinueButtonClick(object sender, EventArgs args)
		{
			try
			{
				OnContinueButtonClickImpl();
			}
			catch (Exception exception)
			{
				AppExceptionHandler.HandleException(exception);
			}
		}

		private void OnContinueButtonClickImpl()
		{
			// A null value and a value whose IsNull is true both count as empty. In that case
			// DialogResult is left unset, so the dialog stays open with focus back on the editor.
			if (this.ctlFormattingEditor.Value == null || this.ctlFormattingEditor.Value.IsNull)
			{
				MessageBox.Show(Resources.ReplacementFormattingEditor_EmptyFormatting, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				ctlFormattingEditor.Focus();
				return;
			}

			this.DialogResult = DialogResult.OK;
		}
	}
}
