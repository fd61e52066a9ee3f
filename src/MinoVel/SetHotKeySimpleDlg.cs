/*
 * Lets the user edit one hot key in a hotkey editor textbox, with Clear, Save and Cancel buttons.
 * When the key changes through the editor's HotkeyChanged event or the Clear button,
 * UpdateHotKeyNote checks it first against the add-in module's own shortcuts and then against
 * Word's key bindings in the Normal template, sets the note text and _displayHotKeyNote, and
 * requests a layout. OnLayout places every control by hand and shows the note only while that flag
 * is set, moving the OK and Cancel buttons down below it. For the Word lookup, the application's
 * CustomizationContext is switched to the Normal template and put back in a finally block.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using JaldeNia.UI;
using Application = Microsoft.Office.Interop.Word.Application;

namespace MinoVel
{
	/// <summary>This dialog allows user to edit a few commands in simple detail view (as opposed to the comma-separated token list option), but displaying the Hot key next to the individual commands</summary>
	internal class SetHotKeySimpleDlg : Form
	{
		/// <summary>
		/// Caps the hotkey textbox width, both in the designer size and in OnLayout.
		/// </summary>
		private const int _maxTextboxWidth = 256;

		#region Construction

        /// <summary>Create dialog box</summary>
		public SetHotKeySimpleDlg(Application appObject, AddinModule addinModule)
		{
			// Both arguments are required, and a null one throws before any control is created.
			if (appObject == null) { throw new ArgumentNullException("appObject"); }
			if (addinModule == null) { throw new ArgumentNullException("addinModule"); }

			InitializeComponent();

			// Both references must be set before any hot key change, because UpdateHotKeyNote uses
			// them.
			_appObject = appObject;
			_addinModule = addinModule;
			LocalizeUi();

			// wire control events
			txtHotKey.HotkeyChanged += OnHotKeyChanged;

			btnOK.Click += (sender, args) => DialogResult = DialogResult.OK;
			btnCancel.Click += (sender, args) => DialogResult = DialogResult.Cancel;
			// Clear calls UpdateHotKeyNote itself, so the note is recomputed and the layout
			// refreshed after the key is emptied.
			btnClear.Click += (sender, args) => { txtHotKey.HotKey = JaldeNia.UI.HotKey.Empty; UpdateHotKeyNote(); };
		}

		#endregion Construction

		#region Public properties

		/// <summary>Hot Key configured for the command</summary>
		public HotKey HotKey
		{
			get { return txtHotKey.HotKey; }
			set { txtHotKey.HotKey = value; }
		}

		/// <summary>Format string to warn user of shortcut clashes with built-in Word commands, if string is not empty or null</summary>
		public string ShortcutClashWithWordCommandWarningTemplate { get; set; }
		
		#endregion Public properties

		#region Members

		/// <summary>Whether the Hot Key note is displayed</summary>
		private bool _displayHotKeyNote;
		private Application _appObject;
		private AddinModule _addinModule;

		private System.ComponentModel.IContainer components;
		private Label lblHotKeyNote;
		private Label lblCommandHotKey;
		private HotkeyEditorTextbox txtHotKey;
		private Button btnCancel;
		private Button btnOK;
		private Button btnClear;

		#endregion Members

		#region MultiLanguage UI initialization

		/// <summary>Initializes the UI from the resources</summary>
		private void LocalizeUi()
		{
			lblCommandHotKey.Text = Properties.Resources._Label_KeyboardShortcut;
			btnClear.Text = Properties.Resources.Button_Clear;
			btnOK.Text = Properties.Resources.Button_Save;
			btnCancel.Text = Properties.Resources.Button_Cancel;
		}

		#endregion MultiLanguage UI initialization

		#region UI Layout

		/// <summary>Updates the Hot Key note if the Hot Key clashes with an existing shortcut</summary>
		private void UpdateHotKeyNote()
		{
			// The note is reset on every check, so a clash from an earlier key never lingers.
			lblHotKeyNote.Text = "";

			var newHotKey = txtHotKey.HotKey;
			_displayHotKeyNote = false;

			// don't check for clashes with our own of Word's build-in shortcuts if not needed
			if (newHotKey.IsEmpty || string.IsNullOrEmpty(ShortcutClashWithWordCommandWarningTemplate) || ShortcutClashWithWordCommandWarningTemplate.IndexOf("{0}", StringComparison.Ordinal) < 0)
			{
				// With an empty key, or a warning template that is empty or lacks a "{0}"
				// placeholder, no clash check runs, but layout still runs so that a note shown
				// earlier is hidden.
				PerformLayout();
				return;
			}

			// see if the key is a shortcut of one of our own commands
			if (_addinModule.IsBuiltInShortcut(newHotKey))
			{
				// A clash with one of the add-in's own shortcuts wins over the Word check and
				// shows a fixed resource message.
				_displayHotKeyNote = true;
				lblHotKeyNote.Text = Properties.Resources._Std_Prompt_IsBuiltInShortcut;
				PerformLayout();
				return;
			}

			// see if the key is a shortcut of some Word build-in command
			object oldCustomizationContext = null;
			Template normalTemplate = null;
			KeyBinding binding = null;
			try
			{
				// The current context is saved so it can be restored; the key lookup below runs
				// with the Normal template as the customization context.
				oldCustomizationContext = _appObject.CustomizationContext;
				normalTemplate = _appObject.NormalTemplate;
				_appObject.CustomizationContext = normalTemplate;

				int keyCodeAndModifiers = DtpToolsHelpers.BuildOfficeHotKeyCode(newHotKey, _appObject);
				// A result of 0 means no Office key code could be built, so the method returns
				// with the note hidden; the finally block still restores the context and releases
				// the objects.
				if (keyCodeAndModifiers == 0) return;

				object optMissing = Type.Missing;
				// The optional second argument of FindKey is passed by reference as Type.Missing.
				binding = _appObject.get_FindKey(keyCodeAndModifiers, ref optMissing);
				if (binding != null && !string.IsNullOrEmpty(binding.Command))
				{
					_displayHotKeyNote = true;
					// The Word command name bound to the key fills the "{0}" placeholder of the
					// warning template.
					lblHotKeyNote.Text = string.Format(ShortcutClashWithWordCommandWarningTemplate, binding.Command);
					PerformLayout();
				}
			}
			finally
			{
				// A failure while restoring the context is swallowed, so that the COM releases
				// below still run.
				try
				{
					_appObject.CustomizationContext = oldCustomizationContext;
				}
				catch (Exception)
				{
					// ignored...
				}

				// Each COM object obtained here is released; the null checks cover a failure
				// before that object was assigned.
				if (oldCustomizationContext != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(oldCustomizationContext);
				if (normalTemplate != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(normalTemplate);
				if (binding != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(binding);
			}
		}

		/// <summary>Display warning note if new Hot Key conflicts with an existing shortcut to a Word command</summary>
		private void OnHotKeyChanged(object sender, EventArgs eventArgs)
		{
			UpdateHotKeyNote();
		}

		/// <summary>Lays out the dialog controls</summary>
		[SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "_maxTextboxWidth+2*8", Justification = "We know the window is way wider than that")]
		[SuppressMessage("Microsoft.Usage", "CA2233:OperationsShouldNotOverflow", MessageId = "ClientSize.Width-52-4", Justification = "We know the window is way wider than that")]
		protected override void OnLayout(LayoutEventArgs levent)
		{
			base.OnLayout(levent);

			// UI margin and width helper variable
			int uiWidth = ClientSize.Width - 8 - 8;

			// do manual layout
			lblCommandHotKey.Location = new System.Drawing.Point(8, 8);
			ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblCommandHotKey, this);

			// layout 'Clear' button
			btnClear.AutosizeSinglelineButton((uiWidth - txtHotKey.Margin.Right - btnClear.Margin.Left) / 2, 150);

			// position the textbox overlapping the lblCommandHotKey label
            var senderControl = (btnClear.Height <= txtHotKey.Height) ? ((Control)txtHotKey) : ((Control)btnClear);
			// The textbox and the Clear button are centred vertically on the taller of the two;
			// for example, with a 30 px button and a 26 px textbox, the textbox is moved down by
			// (30 - 26) / 2 = 2 px.
			txtHotKey.Location = new System.Drawing.Point(8, lblCommandHotKey.Bottom + lblCommandHotKey.Margin.Bottom + senderControl.Margin.Top + (senderControl.Height - txtHotKey.Height) / 2);
			// The width is the smaller of 256 and the room left of the Clear button, with their
			// margins taken out.
			txtHotKey.Width = Math.Min(_maxTextboxWidth, uiWidth - txtHotKey.Margin.Right - btnClear.Margin.Left - btnClear.Width);
			btnClear.Location = new System.Drawing.Point(txtHotKey.Right + txtHotKey.Margin.Right + btnClear.Margin.Left, lblCommandHotKey.Bottom + lblCommandHotKey.Margin.Bottom + senderControl.Margin.Top + (senderControl.Height - btnClear.Height) / 2);
			// From here senderControl means the control the OK and Cancel buttons sit below: the
			// textbox, or the note when it is shown.
			senderControl = txtHotKey;

			// relocate note label if needed
			if (_displayHotKeyNote)
			{
				lblHotKeyNote.Location = new System.Drawing.Point(8, txtHotKey.Bottom + txtHotKey.Margin.Bottom + lblHotKeyNote.Margin.Top);
				ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblHotKeyNote, this);
				senderControl = lblHotKeyNote;
			}

			// update visible state of note
			lblHotKeyNote.Visible = _displayHotKeyNote;

			// OK and Cancel get one shared width, at least 100 and at most a third of the client
			// width.
			new[] { btnOK, btnCancel }.AutosizeSinglelineButtonsSameWidth(maxWidth: ClientSize.Width / 3, minWidth: 100, calculateHeight: true, makeSameWidth: true);

			// Cancel is right-aligned with an 8 px margin, 12 px below senderControl, and OK sits
			// to its left on the same row.
			btnCancel.Location = new System.Drawing.Point(ClientSize.Width - btnCancel.Width - 8, senderControl.Bottom + 12);
			btnOK.Location = new System.Drawing.Point(btnCancel.Left - btnCancel.Margin.Left - btnOK.Margin.Right - btnOK.Width, btnCancel.Top);
			
			// The form's height is fitted so that the OK button ends 8 px above the bottom edge.
			this.ResizeContainerVerticallyToFitControl(btnOK, 8);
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
			this.lblHotKeyNote = new System.Windows.Forms.Label();
			this.lblCommandHotKey = new System.Windows.Forms.Label();
			this.txtHotKey = new JaldeNia.UI.HotkeyEditorTextbox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnClear = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblHotKeyNote
			// 
			this.lblHotKeyNote.AutoSize = true;
			this.lblHotKeyNote.Location = new System.Drawing.Point(13, 65);
			this.lblHotKeyNote.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblHotKeyNote.Name = "lblHotKeyNote";
			this.lblHotKeyNote.Size = new System.Drawing.Size(99, 20);
			this.lblHotKeyNote.TabIndex = 3;
			this.lblHotKeyNote.Text = "Hot key note";
			// 
			// lblCommandHotKey
			// 
			this.lblCommandHotKey.AutoSize = true;
			this.lblCommandHotKey.Location = new System.Drawing.Point(13, 9);
			this.lblCommandHotKey.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblCommandHotKey.Name = "lblCommandHotKey";
			this.lblCommandHotKey.Size = new System.Drawing.Size(129, 20);
			this.lblCommandHotKey.TabIndex = 0;
			this.lblCommandHotKey.Text = "Key combination:";
			// 
			// txtHotKey
			// 
			this.txtHotKey.Keys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt;
			this.txtHotKey.Location = new System.Drawing.Point(13, 34);
			this.txtHotKey.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.txtHotKey.Name = "txtHotKey";
			this.txtHotKey.ShortcutsEnabled = false;
			this.txtHotKey.Size = new System.Drawing.Size(_maxTextboxWidth, 26);
			this.txtHotKey.TabIndex = 1;
			this.txtHotKey.Text = "None";
			this.txtHotKey.WordWrap = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(362, 118);
			this.btnCancel.Margin = new System.Windows.Forms.Padding(6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(168, 40);
			this.btnCancel.TabIndex = 5;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(182, 118);
			this.btnOK.Margin = new System.Windows.Forms.Padding(6);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(168, 40);
			this.btnOK.TabIndex = 4;
			this.btnOK.Text = "Save";
			this.btnOK.UseVisualStyleBackColor = true;
			// 
			// btnClear
			// 
			this.btnClear.AutoSize = true;
			this.btnClear.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnClear.Location = new System.Drawing.Point(277, 34);
			this.btnClear.Name = "btnClear";
			this.btnClear.Size = new System.Drawing.Size(56, 30);
			this.btnClear.TabIndex = 2;
			this.btnClear.Text = "Clear";
			this.btnClear.UseVisualStyleBackColor = true;
			// 
			// SetHotKeySimpleDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(536, 173);
			this.Controls.Add(this.btnClear);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.lblHotKeyNote);
			this.Controls.Add(this.lblCommandHotKey);
			this.Controls.Add(this.txtHotKey);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SetHotKeySimpleDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SetHotKeySimpleDlg";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion UI Layout
	}
}
