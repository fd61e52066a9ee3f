/*
 * Edits one regular-expression condition made of a description, a pattern and a case-sensitivity
 * flag in a modal dialog. The constructor that takes an item copies it into the controls. The Item
 * getter builds a fresh condition from the controls each time it is read, anchoring the pattern
 * with GetValidRegex. OK closes the dialog only after ValidateInput accepts the pattern. The test
 * link round-trips the pattern through a testing dialog. In read-only mode the editing controls
 * are disabled and validation is skipped.
 */
using System;
using System.Windows.Forms;

using MinoVel.Properties;

using JaldeNia.UI;

namespace MinoVel {
	internal partial class NoDuplicateParagraphConfigurationRegexItemDlg : Form {
		private bool _readOnly;

		public NoDuplicateParagraphConfigurationRegexItemDlg() {
			InitializeComponent();
			LocalizeUi();

			btnCancel.Click += delegate {
				DialogResult = DialogResult.Cancel;
			};
			btnOK.Click += OnOkButtonClick;
			lnkRegexTest.LinkClicked += OnRegexTestLinkClicked;
		}
		/// <summary>
		/// Setting this disables the description, pattern and options controls, but the OK button
		/// and test link stay usable.
		/// </summary>
		public bool IsReadOnly {
			get { return _readOnly; }
			set {
				_readOnly = value;
				txtDescription.Enabled = !_readOnly;
				txtRegex.Enabled = !_readOnly;
				grpOptions.Enabled = !_readOnly;
				chkIgnoreCase.Enabled = !_readOnly;
			}
		}
		/// <summary>
		/// Throws on a null item; the checkbox shows the inverse of IsCaseSensitive.
		/// </summary>
		public NoDuplicateParagraphConfigurationRegexItemDlg(DualLangAssistantRegexCondition item)
			: this() {
			if(item == null) {
				throw new ArgumentNullException(nameof(item));
			}

			txtDescription.Text = item.Description;
			txtRegex.Text = item.RegexPattern;
			chkIgnoreCase.Checked = !item.IsCaseSensitive;
		}
		/// <summary>
		/// Returns a new object on every read, with the anchored pattern rather than the raw text.
		/// </summary>
		public DualLangAssistantRegexCondition Item {
			get {
				return new DualLangAssistantRegexCondition {
					Description = txtDescription.Text,
					RegexPattern = GetValidRegex(),
					IsCaseSensitive = !chkIgnoreCase.Checked,
				};
			}
		}
		/// <summary>
		/// Read-only dialogs always pass. Otherwise an empty pattern, which GetValidRegex turns
		/// into "^$", is rejected first, then the pattern is checked with case sensitivity set to
		/// the inverse of the checkbox.
		/// </summary>
		private bool ValidateInput() {
			if(IsReadOnly) return true;

			string regex = GetValidRegex();

			if(regex == "^$") {
				txtRegex.Focus();
				MessageBox.Show(Resources.DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Message_RegexEmpty, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			bool ignoreCase = chkIgnoreCase.Checked;
			if(!JaldeNia.RegularExpressions.RegexHelpers.IsValidRegexText(regex, !ignoreCase)) {
				txtRegex.Focus();
				MessageBox.Show(Resources.DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Message_RegexInvalid, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			return true;
		}
		/// <summary>
		/// Trims the input and wraps it so it must match the whole text, e.g. "abc" becomes "^abc$"
		/// and "^abc" becomes "^abc$". Blank input yields "^$".
		/// </summary>
		private string GetValidRegex() {
			string text = txtRegex.Text.Trim();

			if(String.IsNullOrEmpty(text)) {
				return "^$";
			}

			if(text[0] != '^') {
				text = "^" + text;
			}
			if(text[text.Length - 1] != '$') {
				text += "$";
			}

			return text;
		}
		private void LocalizeUi() {
			Text = Resources.DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Title;

			lblDescription.Text = Resources.DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Description;
			lblRegex.Text = Resources.DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Regex;
			chkIgnoreCase.Text = Resources.DualLangAssistant_NoDuplicateParasDlg_ExpEditor_IgnoreCase;
			btnOK.Text = Resources.Button_OK;
			btnCancel.Text = Resources.Button_Cancel;
		}
		/// <summary>
		/// Stacks the controls top to bottom with a 4-pixel margin, e.g. a 617-pixel client width
		/// gives an innerWidth of 609. The buttons share one width and are right-aligned, and the
		/// form's height is then fitted to the OK button.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs levent) {
			base.OnLayout(levent);

			int innerMargin = 4;
			int innerWidth = this.ClientSize.Width - innerMargin * 2;
			int top = innerMargin;
			int gap = innerMargin;

			// Description
			lblDescription.Location = new System.Drawing.Point(innerMargin, top);
			lblDescription.SetMaximumWidth(innerWidth);

			txtDescription.Location = new System.Drawing.Point(innerMargin, lblDescription.Bottom + lblDescription.Margin.Bottom + txtDescription.Margin.Top);
			txtDescription.Width = innerWidth;

			// Regex
			lblRegex.Location = new System.Drawing.Point(innerMargin, txtDescription.Bottom + gap);
			lblRegex.SetMaximumWidth(innerWidth);

			txtRegex.Location = new System.Drawing.Point(innerMargin, lblRegex.Bottom + lblRegex.Margin.Bottom + txtRegex.Margin.Top);
			txtRegex.Width = innerWidth;

			// Test
			lnkRegexTest.Location = new System.Drawing.Point(innerMargin, txtRegex.Bottom + gap);
			lnkRegexTest.SetMaximumWidth(innerWidth);

			// Options group
			// -------------
			grpOptions.Location = new System.Drawing.Point(innerMargin, lnkRegexTest.Bottom + lnkRegexTest.Margin.Bottom + gap);
			grpOptions.Width = innerWidth;

			chkIgnoreCase.Location = new System.Drawing.Point(innerMargin, grpOptions.GroupBoxTopPadding() + innerMargin);
			chkIgnoreCase.AutosizeSinglelineCheckbox(grpOptions.ClientSize.Width - innerMargin - innerMargin);
			grpOptions.ResizeContainerVerticallyToFitControl(chkIgnoreCase, gap);
			// -------------

			// Buttons
			ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new Button[] { btnOK, btnCancel }, innerWidth / 3, 100, true, true);

			btnCancel.Location = new System.Drawing.Point(ClientSize.Width - innerMargin - btnOK.Width, grpOptions.Bottom + gap);
			btnOK.Location = new System.Drawing.Point(btnCancel.Left - btnCancel.Margin.Left - btnOK.Margin.Right - btnOK.Width, btnCancel.Top);

			this.ResizeContainerVerticallyToFitControl(btnOK, innerMargin);
		}
		/// <summary>
		/// The dialog stays open when validation fails or an exception is handled.
		/// </summary>
		private void OnOkButtonClick(object sender, EventArgs e) {
			try {
				if(!ValidateInput()) { return; }
				DialogResult = DialogResult.OK;
			}
			catch(Exception ex) {
				AppExceptionHandler.HandleException(ex);
			}
		}
		/// <summary>
		/// Passes the raw, unanchored text to the testing dialog.
		/// </summary>
		private void OnRegexTestLinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			using(var dlg = new RegexTestingGroundDlg(
				txtRegex.Text,
				!chkIgnoreCase.Checked,
				0,
				false,
				"",
				true,
				IsReadOnly
			)) {
				var dlgResult = dlg.ShowDialog(this);

				if(dlgResult != DialogResult.OK) return;
				// A read-only dialog never takes results back.
				if(IsReadOnly) return;

				txtRegex.Text = dlg.FindWhat;

				// The case option is copied back only for this update action; otherwise only the
				// pattern changes.
				bool wasInClipboardMode = dlg.UpdateAction == RegexTestingGroundDlg.UpdateActionType.ReplaceCurrentRegex;
				if(wasInClipboardMode) {
					chkIgnoreCase.Checked = !dlg.MatchCase;
				}
			}
		}
	}
}
