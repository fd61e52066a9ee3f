using System;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
	/// <summary>Our Hot Key selector with an option to assign no Hot Key</summary>
	internal class SetHotKeyExtendedDlg : Form
	{
		#region Construction

		/// <summary>Create instance of dialog box</summary>
		/// <param name="allowEmptyShortcut">If true, user will be able to specify no Hot Key.</param>
		/// <param name="allowNoModifiers">If true, user will be able to choose none of CTRL/Alt/Shift</param>
		public SetHotKeyExtendedDlg(bool allowEmptyShortcut, bool allowNoModifiers)
		{
			InitializeComponent();

			// OnLayout, the HotKey property and the event handlers read these two flags. They are
			// fixed for the dialog's lifetime.
			AllowEmptyShortcut = allowEmptyShortcut;
			AllowNoModifiers = allowNoModifiers;

			// load localized UI strings
			LocalizeUi();

			// initialize variable state(s)
			EnableDisableCustomShortcutControls(optCustomShortcut.Checked);

			// allow cancelling with escape
			btnCancel.Click += OnCancelButtonClick;

            // respond to ok button click
            btnOK.Click += OnOkButtonClick;

			// respond to custom shortcut/no shortcut option change
			optCustomShortcut.CheckedChanged += OptCustomShortcutOnCheckedChanged;

			// load Key code list from resources
			InitKeyCodeList();

			// without the no-shortcut option the custom shortcut controls are always enabled
			if (!allowEmptyShortcut)
			{
				EnableDisableCustomShortcutControls(true);
			}
			// otherwise we just change UI the usual way
			else
			{
				EnableDisableCustomShortcutControls(optCustomShortcut.Checked);
			}
		}

		#endregion Construction

		#region Controls

		private System.ComponentModel.IContainer components;
		private RadioButton optNoShortcut;
		private RadioButton optCustomShortcut;
		private FlowLayoutPanel pnlModifiers;
		private CheckBox chkControl;
		private CheckBox chkAlt;
		private CheckBox chkShift;
		private Button btnOK;
		private Button btnCancel;
		private ComboBox cboKeyCodes;

		#endregion Controls

		#region Public properties

		/// <summary>If true, the dialog will enable a No Hotkey option</summary>
		public bool AllowEmptyShortcut { get; }

		/// <summary>If true, it's allowed to choose zero main options (CTRL/ALT/SHIFT)</summary>
		public bool AllowNoModifiers { get; }
		
		/// <summary>Currently configured keys (or null to indicate no Hot Key assigned)</summary>
		public HotKeyEx? HotKey
		{
			get
			{
				// optNoShortcut is checked by default and stays checked while hidden. Its state
				// therefore counts only when the no-shortcut option is offered.
				if (AllowEmptyShortcut && optNoShortcut.Checked) return null;                // not assigned

				var item = cboKeyCodes.SelectedItem as KeyCodeListItem;
				// Index 0 is the placeholder string, not a KeyCodeListItem, so "no main key
				// chosen" comes back as null.
				if (item == null) return null;

				var hk = new HotKeyEx(item.KeyCode, chkControl.Checked, chkAlt.Checked, chkShift.Checked, false);
				return hk;
			}
			set
			{
				// A null and an empty hot key are treated the same way.
				if (value == null || value.Value.IsEmpty)  // empty
				{
					if (AllowEmptyShortcut)
						optNoShortcut.Checked = true;
					else
					{
						// Without a no-shortcut option, clearing shows a blank combo box, not the
						// placeholder, and no modifiers.
						cboKeyCodes.SelectedIndex = -1;
						chkControl.Checked = chkAlt.Checked = chkShift.Checked = false;
					}
				}
				else
				{
					var hk = value.Value;
					// A key code that is not in the list keeps its modifiers, but no main key is
					// selected.
					if (!hk.IsValidKeyCode)  // doesn't have a recognized combination of keys we can display in the UI
					{
						if (AllowEmptyShortcut)
							optNoShortcut.Checked = true;
						else
						{
							cboKeyCodes.SelectedIndex = -1;
							chkControl.Checked = hk.Control;
							chkAlt.Checked = hk.Alt;
							chkShift.Checked = hk.Shift;
						}
					}
					else
					{
						optCustomShortcut.Checked = true;
						chkControl.Checked = hk.Control;
						chkAlt.Checked = hk.Alt;
						chkShift.Checked = hk.Shift;

						if (cboKeyCodes.Items.Count > 0)
						{
							var keyCode = hk.KeyCode;
							// 0 is the placeholder. It stays selected when the key code is not in
							// the list.
							int index = 0;
							// The loop starts at 1 to skip the placeholder, which is not a
							// KeyCodeListItem.
							for (var i = 1; i < cboKeyCodes.Items.Count; i++)
							{
								var listItem = cboKeyCodes.Items[i] as KeyCodeListItem;
								if (listItem != null && listItem.KeyCode == keyCode)
								{
									index = i;
									break;
								}
							}
							cboKeyCodes.SelectedIndex = index;
						}
					}
				}
			}
		}

		/// <summary>Forces the font size of the dialog to the specified value</summary>
		public float? DisplayFontSize
		{
			get { return _fontSize; }
			set
			{
				_fontSize = value;
				if (_fontSize.HasValue)
				{
					// changing font requires dialog to be completely re-laid out
					var font = new System.Drawing.Font(Font.FontFamily, _fontSize.Value, Font.Style);
                    Font = font;
				}
			}
		}
		private float? _fontSize;
		
		#endregion Public properties

		/// <summary>Populates the UI so the user can choose different Key codes</summary>
		private void InitKeyCodeList()
		{
			// Clearing first means a repeated call does not add the entries twice.
			cboKeyCodes.Items.Clear();

			// add first item which indicates that no key code is selected
			cboKeyCodes.Items.Add(Properties.Resources.HotKeySelector_SelectMainKey);

			// add all other entries
			foreach (var item in HotKeyEx.GetSupportedReadableKeyCodes())
			{
				cboKeyCodes.Items.Add(new KeyCodeListItem(item.Item1, item.Item2));
			}

			// Starting on the placeholder makes HotKey return null until the user picks a main
			// key.
			cboKeyCodes.SelectedIndex = 0;
		}

		#region UI helper methods and implementations of base class methods

		/// <summary>Performs actual layout of the dialog</summary>
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			// show the shortcut options only if no shortcut is allowed
			optNoShortcut.Visible = optCustomShortcut.Visible = AllowEmptyShortcut;

			if (AllowEmptyShortcut)
			{
				// position first option
				optNoShortcut.Location = new System.Drawing.Point(6, 6);
				// The width leaves a 6 px margin on both sides; for example, 450 - 6 - 6 = 438.
				optNoShortcut.AutosizeMultilineRadiobutton(ClientSize.Width - optNoShortcut.Left - 6);

				// position second option
				optCustomShortcut.Location = new System.Drawing.Point(optNoShortcut.Left, optNoShortcut.Bottom + optNoShortcut.Margin.Bottom + optCustomShortcut.Margin.Top);
				optCustomShortcut.AutosizeMultilineRadiobutton(ClientSize.Width - optCustomShortcut.Left - 6);

				// The 25 px indent shows the modifiers and key list as belonging to the custom
				// option.
				pnlModifiers.Location = new System.Drawing.Point(optCustomShortcut.Left + 25, optCustomShortcut.Bottom + optCustomShortcut.Margin.Bottom + pnlModifiers.Margin.Top);
			}
			else
			{
				// position modifiers
				pnlModifiers.Location = new System.Drawing.Point(6, 6);
			}
			// A height of 0 leaves the height unbounded. The width limit makes the modifier check
			// boxes wrap instead of overflowing.
			pnlModifiers.MaximumSize = new System.Drawing.Size(ClientSize.Width - pnlModifiers.Left - 6, 0);

			// This depends on pnlModifiers already being placed and auto-sized above.
			cboKeyCodes.Location = new System.Drawing.Point(pnlModifiers.Left, pnlModifiers.Bottom + pnlModifiers.Margin.Bottom + cboKeyCodes.Margin.Top);
			cboKeyCodes.Width = ClientSize.Width - cboKeyCodes.Left - 6;

			// layout buttons
			new[] { btnOK, btnCancel }.AutosizeSinglelineButtonsSameWidth(maxWidth: ClientSize.Width / 3, minWidth: 100, calculateHeight: true, makeSameWidth: true);

			// Cancel is right-aligned, and OK sits to its left on the same row.
			btnCancel.Location = new System.Drawing.Point(ClientSize.Width - btnCancel.Width - 6, cboKeyCodes.Bottom + cboKeyCodes.Margin.Bottom + btnCancel.Margin.Top);
			btnOK.Location = new System.Drawing.Point(btnCancel.Left - btnCancel.Margin.Left - btnOK.Margin.Right - btnOK.Width, btnCancel.Top);

			// Only the height changes, so the width-based positions above stay valid.
			this.ClientSize = new System.Drawing.Size(ClientSize.Width, btnOK.Bottom + 6);
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>Creates and initializes the dialog controls</summary>
		private void InitializeComponent()
		{
			this.optNoShortcut = new System.Windows.Forms.RadioButton();
			this.optCustomShortcut = new System.Windows.Forms.RadioButton();
			this.pnlModifiers = new System.Windows.Forms.FlowLayoutPanel();
			this.chkControl = new System.Windows.Forms.CheckBox();
			this.chkAlt = new System.Windows.Forms.CheckBox();
			this.chkShift = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.cboKeyCodes = new System.Windows.Forms.ComboBox();
			this.pnlModifiers.SuspendLayout();
			this.SuspendLayout();
			// 
			// optNoShortcut
			// 
			this.optNoShortcut.AutoSize = true;
			this.optNoShortcut.Checked = true;
			this.optNoShortcut.Location = new System.Drawing.Point(12, 12);
			this.optNoShortcut.Name = "optNoShortcut";
			this.optNoShortcut.Size = new System.Drawing.Size(185, 24);
			this.optNoShortcut.TabIndex = 0;
			this.optNoShortcut.TabStop = true;
			this.optNoShortcut.Text = "No keyboard shortcut";
			this.optNoShortcut.UseVisualStyleBackColor = true;
			// 
			// optCustomShortcut
			// 
			this.optCustomShortcut.AutoSize = true;
			this.optCustomShortcut.Location = new System.Drawing.Point(13, 53);
			this.optCustomShortcut.Name = "optCustomShortcut";
			this.optCustomShortcut.Size = new System.Drawing.Size(220, 24);
			this.optCustomShortcut.TabIndex = 1;
			this.optCustomShortcut.Text = "Custom keyboard shortcut";
			this.optCustomShortcut.UseVisualStyleBackColor = true;
			// 
			// pnlModifiers
			// 
			this.pnlModifiers.AutoSize = true;
			this.pnlModifiers.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.pnlModifiers.Controls.Add(this.chkControl);
			this.pnlModifiers.Controls.Add(this.chkAlt);
			this.pnlModifiers.Controls.Add(this.chkShift);
			this.pnlModifiers.Location = new System.Drawing.Point(44, 84);
			this.pnlModifiers.Name = "pnlModifiers";
			this.pnlModifiers.Size = new System.Drawing.Size(240, 30);
			this.pnlModifiers.TabIndex = 2;
			// 
			// chkControl
			// 
			this.chkControl.AutoSize = true;
			this.chkControl.Location = new System.Drawing.Point(3, 3);
			this.chkControl.Name = "chkControl";
			this.chkControl.Size = new System.Drawing.Size(76, 24);
			this.chkControl.TabIndex = 0;
			this.chkControl.Text = "CTRL";
			this.chkControl.UseVisualStyleBackColor = true;
			// 
			// chkAlt
			// 
			this.chkAlt.AutoSize = true;
			this.chkAlt.Location = new System.Drawing.Point(85, 3);
			this.chkAlt.Name = "chkAlt";
			this.chkAlt.Size = new System.Drawing.Size(64, 24);
			this.chkAlt.TabIndex = 1;
			this.chkAlt.Text = "ALT";
			this.chkAlt.UseVisualStyleBackColor = true;
			// 
			// chkShift
			// 
			this.chkShift.AutoSize = true;
			this.chkShift.Location = new System.Drawing.Point(155, 3);
			this.chkShift.Name = "chkShift";
			this.chkShift.Size = new System.Drawing.Size(82, 24);
			this.chkShift.TabIndex = 2;
			this.chkShift.Text = "SHIFT";
			this.chkShift.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(178, 174);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(127, 34);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(311, 174);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(127, 34);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// cboKeyCodes
			// 
			this.cboKeyCodes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboKeyCodes.FormattingEnabled = true;
			this.cboKeyCodes.Location = new System.Drawing.Point(47, 132);
			this.cboKeyCodes.Name = "cboKeyCodes";
			this.cboKeyCodes.Size = new System.Drawing.Size(391, 28);
			this.cboKeyCodes.TabIndex = 3;
			// 
			// SetHotKeyExtendedDlg
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(450, 220);
			this.Controls.Add(this.cboKeyCodes);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.pnlModifiers);
			this.Controls.Add(this.optCustomShortcut);
			this.Controls.Add(this.optNoShortcut);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetHotKeyExtendedDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Update keyboard shortcut";
			this.pnlModifiers.ResumeLayout(false);
			this.pnlModifiers.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        #endregion UI helper methods and implementations of base class methods

        #region Implementation of event handlers

		/// <summary>Delegates UI localization to our Resources class</summary>
		private void LocalizeUi()
		{
			this.Text = Properties.Resources.HotKeySelector_Title;

			// Custom shortcut UI
			optNoShortcut.Text = Properties.Resources.HotKeySelector_Option_NoShortcut;
			optCustomShortcut.Text = Properties.Resources.HotKeySelector_Option_CustomShortcut;

			// OK/Cancel buttons
			btnOK.Text = Properties.Resources.Button_OK;
			btnCancel.Text = Properties.Resources.Button_Cancel;
		}

		/// <summary>Determines if user is enabled to modify the input controls for custom shortcut</summary>
		private void EnableDisableCustomShortcutControls(bool enable)
		{
			// Disabling the panel also disables all three modifier check boxes.
			pnlModifiers.Enabled = cboKeyCodes.Enabled = enable;
		}

		/// <summary>Cancel dialog box</summary>
		private void OnCancelButtonClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>Close dialog box</summary>
		private void OnOkButtonClick(object sender, EventArgs e)
		{
			// validate custom shortcut means that you have to select at least the main key and one other (CTRL/ALT/SHIFT) option
			if (!AllowEmptyShortcut || optCustomShortcut.Checked)
			{
				// A failed validation leaves DialogResult unset, so the dialog stays open.
				if (!AppHelpers.ValidateHotKeyEx(HotKey, true, AllowNoModifiers)) return;
			}

			// btnOK has no DialogResult of its own, so only this line closes the dialog with OK.
			DialogResult = DialogResult.OK;
		}

		/// <summary>Changes UI based on which shortcut option user chooses</summary>
		private void OptCustomShortcutOnCheckedChanged(object sender, EventArgs e)
		{
			// When the no-shortcut option is hidden, the custom controls must stay enabled
			// whatever optNoShortcut holds.
			if (!AllowEmptyShortcut)
			{
				EnableDisableCustomShortcutControls(true);
			}
			else
			{
				EnableDisableCustomShortcutControls(optCustomShortcut.Checked);
			}
		}

		#endregion Implementation of event handlers

		#region Helper list-item-class

		/// <summary>Represents a entry for the Key list UI</summary>
		private class KeyCodeListItem
		{
            /// <summary>Constructor</summary>
			public KeyCodeListItem(Keys keyCode, string text)
			{
				Text = text;
				KeyCode = keyCode;
			}

			/// <summary>Display text for the key UI</summary>
			public string Text { get; internal set; }
			/// <summary>Actual key which was associated with UI item</summary>
			public Keys KeyCode { get; internal set; }

			/// <summary>Resturns the display text of the key UI</summary>
			public override string ToString() { return Text; }
		}

		#endregion Helper list-item-class
	}
}
