/*
 * Dialog asking how hidden formatting already in a document should be treated, with three radio
 * options plus Continue and Cancel. The constructor builds the controls, bolds Continue, fills the
 * texts from resources and wires the buttons. The layout is recomputed once the form loads, so
 * controls fit the localized text. The caller reads Response after the dialog closes.
 */
namespace MinoVel
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	using JaldeNia.UI;


	internal class HideUnhideWarning : Form
	{
		public HideUnhideWarning()
		{
			InitializeComponent();

			// Builds a bold copy of the form's font for the Continue button.
			this.btnContinue.Font = new Font(this.Font, FontStyle.Bold);

			// Layout is applied in the form's Load event.
			Load += (sender, args) =>
				{
					try
					{
						// The flag is set first because LayoutControls returns at once without it.
						// Errors go to AppExceptionHandler instead of leaving the Load handler.
						this._isFormLoaded = true;
						this.LayoutControls();
					}
					catch (Exception e)
					{
						AppExceptionHandler.HandleException(e);
					}
				};

			// Runs in the constructor, before Load, so the layout pass measures the localized
			// texts.
			LocalizeUi();

			this.btnContinue.Click += OnContinueButtonClick;
			this.btnCancel.Click += OnCancelButtonClick;
		}

		/// <summary>
		/// optRetain maps to Preserve and optConfirm to Review. Anything else, including the
		/// default checked optDoNotRetain, maps to Ignore.
		/// </summary>
		public HiddenFormattingWarningResponse Response
		{
			get
			{
				if (this.optRetain.Checked)
				{
					return HiddenFormattingWarningResponse.Preserve;
				}

				if (this.optConfirm.Checked)
				{
					return HiddenFormattingWarningResponse.Review;
				}

				return HiddenFormattingWarningResponse.Ignore;
			}
		}

		private void LocalizeUi()
		{
			// If a lookup throws, the remaining controls keep their designer texts.
			try
			{
				this.Text =
					Properties.Resources.HideUnhide_Prompt_ExistingHiddenFormatting_Title;

				this.lblMessage.Text =
					Properties.Resources.HideUnhide_Prompt_ExistingHiddenFormatting_Message;

				this.optDoNotRetain.Text =
					Properties.Resources.HideUnhide_Prompt_ExistingHiddenFormatting_OptionIgnore;

				this.optRetain.Text =
					Properties.Resources.HideUnhide_Prompt_ExistingHiddenFormatting_OptionRetain;

				this.optConfirm.Text =
					Properties.Resources.HideUnhide_Prompt_ExistingHiddenFormatting_OptionReview;

				this.btnContinue.Text =
					Properties.Resources.Button_Continue;

				this.btnCancel.Text =
					Properties.Resources.Button_Cancel;
			}
			catch (Exception e)
			{
				AppExceptionHandler.HandleException(e);
			}
		}
		private void LayoutControls()
		{
			if (!this._isFormLoaded)
			{
				return;
			}

			int verticalGap = 12;

			// Limits the label to the client width minus its left inset on both sides, for example
			// 425 - 2×13 = 399.
			ControlLayoutHelpers.SetMaximumWidth(this.lblMessage, this.ClientSize.Width - (this.lblMessage.Left * 2));
			this.pnlOptions.Location = new Point(this.lblMessage.Left, this.lblMessage.Bottom + this.lblMessage.Margin.Bottom);
			this.pnlOptions.Width = this.ClientSize.Width - (this.pnlOptions.Left * 2);

			// Each option is sized before the next is placed below it, so this order has to be
			// kept.
			ControlLayoutHelpers.AutosizeMultilineRadiobutton(this.optDoNotRetain, this.pnlOptions.ClientSize.Width - (this.optDoNotRetain.Left * 2));
			ControlLayoutHelpers.OffsetDownFromControlEdge(this.optRetain, this.optDoNotRetain, 0);
			ControlLayoutHelpers.AutosizeMultilineRadiobutton(this.optRetain, this.pnlOptions.ClientSize.Width - (this.optRetain.Left * 2));
			ControlLayoutHelpers.OffsetDownFromControlEdge(this.optConfirm, this.optRetain, 0);
			ControlLayoutHelpers.AutosizeMultilineRadiobutton(this.optConfirm, this.pnlOptions.ClientSize.Width - (this.optConfirm.Left * 2));

			// The panel grows or shrinks to end at the last option.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this.pnlOptions, this.optConfirm, 0);

			ControlLayoutHelpers.OffsetDownFromControlEdge(this.btnContinue, this.pnlOptions, verticalGap);
			// Each button may take at most half the client width.
			ControlLayoutHelpers.AutosizeSinglelineButton(this.btnContinue, this.ClientSize.Width / 2);

			this.btnCancel.Top = this.btnContinue.Top;
			ControlLayoutHelpers.AutosizeSinglelineButton(this.btnCancel, this.ClientSize.Width / 2);

			ControlLayoutHelpers.OffsetLeftFromContainerEdge(this.btnCancel, this, this.lblMessage.Left);
			// Continue is placed relative to Cancel, so Cancel must be positioned first.
			ControlLayoutHelpers.OffsetLeftFromControlEdge(this.btnContinue, this.btnCancel, 0);

			// The form height is fitted to the buttons plus 6 pixels.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, this.btnContinue, 6);
		}

		private void OnContinueButtonClick(Object sender, EventArgs e)
		{
			// Setting DialogResult closes a form shown with ShowDialog and reports OK to the
			// caller.
			this.DialogResult = DialogResult.OK;
		}
		private void OnCancelButtonClick(Object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}
		/// <summary>
		/// Designer-style setup. Its English texts are replaced by LocalizeUi, and optDoNotRetain
		/// starts checked, so Response defaults to Ignore.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblMessage = new Label();
			this.pnlOptions = new Panel();
			this.optConfirm = new RadioButton();
			this.optRetain = new RadioButton();
			this.optDoNotRetain = new RadioButton();
			this.btnCancel = new Button();
			this.btnContinue = new Button();
			this.pnlOptions.SuspendLayout();
			this.SuspendLayout();

			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new Point(13, 13);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new Size(232, 13);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "The document already contains the formatting...";

			this.pnlOptions.Controls.Add(this.optConfirm);
			this.pnlOptions.Controls.Add(this.optRetain);
			this.pnlOptions.Controls.Add(this.optDoNotRetain);
			this.pnlOptions.Location = new Point(13, 30);
			this.pnlOptions.Name = "pnlOptions";
			this.pnlOptions.Size = new Size(407, 210);
			this.pnlOptions.TabIndex = 1;

			this.optConfirm.AutoSize = true;
			this.optConfirm.Location = new Point(3, 50);
			this.optConfirm.Name = "optConfirm";
			this.optConfirm.Size = new Size(366, 17);
			this.optConfirm.TabIndex = 2;
			this.optConfirm.Text = "Let me confirm whether this formatting was used in the original document";
			this.optConfirm.UseVisualStyleBackColor = true;

			this.optRetain.AutoSize = true;
			this.optRetain.Location = new Point(3, 27);
			this.optRetain.Name = "optRetain";
			this.optRetain.Size = new Size(238, 17);
			this.optRetain.TabIndex = 1;
			this.optRetain.Text = "Retain this formatting at the end of translation";
			this.optRetain.UseVisualStyleBackColor = true;

			this.optDoNotRetain.AutoSize = true;
			this.optDoNotRetain.Checked = true;
			this.optDoNotRetain.Location = new Point(4, 4);
			this.optDoNotRetain.Name = "optDoNotRetain";
			this.optDoNotRetain.Size = new Size(242, 17);
			this.optDoNotRetain.TabIndex = 0;
			this.optDoNotRetain.TabStop = true;
			this.optDoNotRetain.Text = "This formatting does not need to be preserved";
			this.optDoNotRetain.UseVisualStyleBackColor = true;

			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(308, 247);
			this.btnCancel.Margin = new Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(112, 26);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;

			this.btnContinue.Location = new Point(188, 247);
			this.btnContinue.Margin = new Padding(4);
			this.btnContinue.Name = "btnContinue";
			this.btnContinue.Size = new Size(112, 26);
			this.btnContinue.TabIndex = 2;
			this.btnContinue.Text = "Continue";
			this.btnContinue.UseVisualStyleBackColor = true;

			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(425, 283);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnContinue);
			this.Controls.Add(this.pnlOptions);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "HideUnhideWarning";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "HideUnhideWarning";
			this.pnlOptions.ResumeLayout(false);
			this.pnlOptions.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Set only in the Load handler, and it keeps LayoutControls from running before then.
		/// </summary>
		private bool _isFormLoaded;
		private System.ComponentModel.IContainer components;
		private Label lblMessage;
		private Panel pnlOptions;
		private RadioButton optConfirm;
		private RadioButton optRetain;
		private RadioButton optDoNotRetain;
		private Button btnCancel;
		private Button btnContinue;
	}
}
