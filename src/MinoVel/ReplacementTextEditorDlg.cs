/*
 * A modal WinForms dialog for editing one replacement string: the caller sets ReplacementText and
 * OrigReplacementText, shows the dialog, and reads ReplacementText back after DialogResult.OK. The
 * original-text row (label, read-only box and "use" button) is shown only while the two texts
 * differ, and each edit of the new text rechecks this and lays the form out again when the answer
 * flips. Layout is held back until Load, so setters called before showing only record state. The
 * insert button builds a popup of find/replace symbols from ItemType and UseWildcards, and a
 * chosen item's symbol replaces the current selection. OK runs an optional validation delegate
 * before closing.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using JaldeNia.Common;
using JaldeNia.UI;

namespace MinoVel
{
	internal class ReplacementTextEditorDlg : Form
	{
		private IContainer components;

		private Button btnInsertSpecialChar;
		private Label lblNewReplacementText;
		private Label lblOrigReplacementText;
		private Button btnUseOrig;
		private Button btnCancel;
		private Button btnContinue;
		private TextBox txtOrigReplaceWith;
		private TextBox txtReplaceWith;
		private ContextMenuStrip mnuInsertSpecialChar;

		/// <summary>
		/// Set only in the Load handler; LayoutControls does nothing while this is false.
		/// </summary>
		private bool _isFormLoaded;
		private bool _ignoreEvents;
		private SearchableTextItemType _itemType;

		/// <summary>
		/// Cached result of ShouldShowOrigReplacementText; it starts false, and the layout is
		/// redone only when a recheck gives a different value.
		/// </summary>
		private bool _showOrigReplaceWith;

		public ReplacementTextEditorDlg()
		{
			InitializeComponent();
			LocalizeUi();

			// The flag must be set before LayoutControls is called, or that call would return
			// early; this first layout applies whatever visibility was computed from properties
			// set before loading.
			Load += delegate (object sender, EventArgs args)
			{
				_isFormLoaded = true;
				LayoutControls();
			};

			mnuInsertSpecialChar.ItemClicked += OnInsertSpecialCharMenuItemClicked;
			btnInsertSpecialChar.Click += OnInsertSpecialCharButtonClick;

			txtReplaceWith.TextChanged += delegate (object sender, EventArgs args)
			{
				UpdateOrigReplacementTextVisibility();
			};

			btnUseOrig.Click += OnUseOriginalReplacementTextButtonClick;

			btnContinue.Click += OnOkButtonClick;

			btnCancel.Click += delegate (object sender, EventArgs args)
			{
				DialogResult = DialogResult.Cancel;
			};
		}


		/// <summary>
		/// Item type of editable input. Determines what find/replace characters are inserted by 
		/// the context menu.
		/// </summary>
		public SearchableTextItemType ItemType
		{
			get { return _itemType; }
			set
			{
				// IsDefined rejects integers cast to the enum that match no named member.
				if(!Enum.IsDefined(typeof(SearchableTextItemType), value))
					throw new ArgumentOutOfRangeException("value");
				_itemType = value;
			}
		}

		/// <summary>
		/// Whether to show wildcard pop-up menu items/inserted symbols.
		/// </summary>
		public bool UseWildcards { get; set; }


		public string ReplacementText
		{
			get { return txtReplaceWith.Text; }
			set { txtReplaceWith.Text = value; }
		}

		public string OrigReplacementText
		{
			get { return txtOrigReplaceWith.Text; }
			set
			{
				// Needed here because TextChanged is hooked only on the new-text box, so changing
				// the original text alone would not update visibility.
				txtOrigReplaceWith.Text = value;
				UpdateOrigReplacementTextVisibility();
			}
		}

		/// <summary>
		/// New replacement text validation delegate. Returns true if OK.
		/// </summary>
		public Func<string, bool> ValidateNewTextDelegate
		{
			get;
			set;
		}


		private bool ShouldShowOrigReplacementText()
		{
			// Ordinal, so "Abc" and "abc" count as different and the row is shown; two empty
			// strings count as equal and hide it.
			return !string.Equals(txtOrigReplaceWith.Text, txtReplaceWith.Text, StringComparison.Ordinal);
		}

		private void UpdateOrigReplacementTextVisibility()
		{
			bool newValue = ShouldShowOrigReplacementText();

			if(newValue != _showOrigReplaceWith)
			{
				_showOrigReplaceWith = newValue;
				LayoutControls();
			}
		}

		private void LayoutControls()
		{
			if(!_isFormLoaded)
				return;

			SuspendLayout();

			// With the designer client width of 472 this passes 157 as the button width.
			int buttonWidth = ClientSize.Width / 3;

			ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblNewReplacementText, this);
			ControlLayoutHelpers.AutosizeSinglelineButton(btnInsertSpecialChar, buttonWidth);
			ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnInsertSpecialChar, this);
			ControlLayoutHelpers.ResizeControlUpToControlLeftEdge(txtReplaceWith, btnInsertSpecialChar);
			// Places the new-text row below the label's bottom margin plus the larger top margin
			// of the text box and button.
			ControlLayoutHelpers.AlignVerticalCenters(txtReplaceWith, btnInsertSpecialChar, lblNewReplacementText.Bottom + lblNewReplacementText.Margin.Bottom + Math.Max(txtReplaceWith.Margin.Top, btnInsertSpecialChar.Margin.Top));

			int bottomHeight;
			if(_showOrigReplaceWith)
			{
				ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblOrigReplacementText, this);
				// Starts the original-text label below whichever of the text box and button
				// reaches lower.
				lblOrigReplacementText.Top = Math.Max(txtReplaceWith.Bottom + txtReplaceWith.Margin.Bottom, btnInsertSpecialChar.Bottom + btnInsertSpecialChar.Margin.Bottom) + lblOrigReplacementText.Margin.Top;
				ControlLayoutHelpers.AutosizeSinglelineButton(btnUseOrig, buttonWidth);
				ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnUseOrig, this);
				ControlLayoutHelpers.ResizeControlUpToControlLeftEdge(txtOrigReplaceWith, btnUseOrig);
				ControlLayoutHelpers.AlignVerticalCenters(txtOrigReplaceWith, btnUseOrig, lblOrigReplacementText.Bottom + lblOrigReplacementText.Margin.Bottom + Math.Max(txtOrigReplaceWith.Margin.Top, btnUseOrig.Margin.Top));

				// Bottom edge, margin included, of the last visible row; the OK and Cancel buttons
				// are placed below it.
				bottomHeight = Math.Max(txtOrigReplaceWith.Bottom + txtOrigReplaceWith.Margin.Bottom, btnUseOrig.Bottom + btnUseOrig.Margin.Bottom);
			}
			else
			{
				bottomHeight = Math.Max(txtReplaceWith.Bottom + txtReplaceWith.Margin.Bottom, btnInsertSpecialChar.Bottom + btnInsertSpecialChar.Margin.Bottom);
			}

			btnUseOrig.Visible = txtOrigReplaceWith.Visible = lblOrigReplacementText.Visible = _showOrigReplaceWith;

			// OK and Cancel get one shared width.
			ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new[] { btnContinue, btnCancel }, buttonWidth, 0, true, true);
			// Cancel is placed first because OK is positioned relative to Cancel's edge.
			ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnCancel, this);
			ControlLayoutHelpers.OffsetLeftFromControlEdge(btnContinue, btnCancel);
			btnContinue.Top = bottomHeight + btnContinue.Margin.Top;
			btnCancel.Top = btnContinue.Top;

			// Resizes the form's height to fit the OK and Cancel row, so hiding the original-text
			// row shrinks the dialog.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnContinue, 4);

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void LocalizeUi()
		{
			Text = Properties.Resources.MultipleReplace_ReplacementEdit_Title;
			lblNewReplacementText.Text = Properties.Resources.MultipleReplace_ReplacementEdit_ReplaceWith;
			btnInsertSpecialChar.Text = Properties.Resources.MultipleReplace_ReplacementEdit_ButtonInsertChar;
			lblOrigReplacementText.Text = Properties.Resources.MultipleReplace_ReplacementEdit_OrigReplacement;
			btnUseOrig.Text = Properties.Resources.MultipleReplace_ReplacementEdit_ButtonUse;
		}

		/// <summary>
		/// Passes exceptions to the application handler so they do not escape the click event.
		/// </summary>
		private void OnOkButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnOkButtonClickImpl();
			}
			catch(Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		private void OnOkButtonClickImpl()
		{
			var validateNewTextDelegate = ValidateNewTextDelegate;
			// A null delegate accepts any text; a false result keeps the dialog open.
			if(validateNewTextDelegate != null && !validateNewTextDelegate(txtReplaceWith.Text))
			{
				// restore focus to replacement input
				txtReplaceWith.Focus();
				return;
			}

			DialogResult = DialogResult.OK;
		}

		private void OnUseOriginalReplacementTextButtonClick(object sender, EventArgs e)
		{
			try
			{
				txtReplaceWith.Text = txtOrigReplaceWith.Text;
			}
			catch(Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		private void OnInsertSpecialCharButtonClick(object sender, EventArgs e)
		{
			try
			{
				OnInsertSpecialCharButtonClickImpl();
			}
			catch(Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		private void OnInsertSpecialCharButtonClickImpl()
		{
			// The menu is rebuilt on each click so it reflects the current ItemType and
			// UseWildcards; the text-mode flag is true only when ItemType is Text.
			AppFindReplaceHelpers.ConfigureInsertFindReplaceSymbolPopupMenu(
				mnuInsertSpecialChar, UseWildcards, _itemType == SearchableTextItemType.Text, replacement: true, forReplacementTextEditDialog: true);
			// Opens the menu under the button's bottom-left corner, in form coordinates.
			mnuInsertSpecialChar.Show(this, new Point(btnInsertSpecialChar.Left, btnInsertSpecialChar.Bottom));
		}

		private void OnInsertSpecialCharMenuItemClicked(object sender, ToolStripItemClickedEventArgs toolStripItemClickedEventArgs)
		{
			try
			{
				OnInsertSpecialCharMenuItemClickedImpl(toolStripItemClickedEventArgs);
			}
			catch(Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		private void OnInsertSpecialCharMenuItemClickedImpl(ToolStripItemClickedEventArgs toolStripItemClickedEventArgs)
		{
			ToolStripItem item = toolStripItemClickedEventArgs.ClickedItem;
			if(item != null)
			{
				// Items without a string Tag insert nothing.
				string menuItemType = item.Tag as string;
				if(menuItemType != null)
				{
					string findReplaceSymbol = AppFindReplaceHelpers.GetFindReplaceSymbol(
						menuItemType, UseWildcards, _itemType == SearchableTextItemType.Text, replacement: true);
					// Replaces the selection, or inserts at the caret if nothing is selected; this
					// raises TextChanged, which rechecks the original-text row.
					txtReplaceWith.SelectedText = findReplaceSymbol;
				}
			}
		}


		/// <summary>
		/// The components container owns the context menu, so disposing it frees the menu too.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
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
			// ReplacementTextEditorDlg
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
			this.Name = "ReplacementTextEditorDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "ReplacementTextEditor";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
