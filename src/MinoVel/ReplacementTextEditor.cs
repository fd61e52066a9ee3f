/*
 * A modal dialog for editing a replacement string. It shows the original replacement text, with a
 * button to restore it, only while the two texts differ under ordinal comparison.
 * _showOrigReplaceWith holds the last visibility decision. Edits to txtReplaceWith and sets of
 * OrigReplacementText recompute it, and the form is re-laid out only when it flips. Layout waits
 * for Load. The special-character popup is rebuilt on each click from UseWildcards and ItemType,
 * and a chosen item is inserted at the caret. OK runs the optional validation delegate before
 * closing.
 */
using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Windows.Forms;
using MinoVel.Properties;
using JaldeNia;
using JaldeNia.UI;

namespace MinoVel
{
	internal partial class ReplacementTextEditor : Form
	{
		private bool _isFormLoaded;
		private bool _ignoreEvents = false;
		private SearchableTextItemType _itemType;
		/// <summary>
		/// Starts false. The Load-time layout applies this flag to the original-text row even if it
		/// has never flipped, which hides that row when both texts are equal.
		/// </summary>
		private bool _showOrigReplaceWith;

		public ReplacementTextEditor() : base()
		{
			InitializeComponent();

			LocalizeUi();

			this.Load += delegate(object sender, EventArgs args)
			{
				_isFormLoaded = true;
				LayoutControls();
			};

			this.mnuInsertSpecialChar.ItemClicked += new ToolStripItemClickedEventHandler(OnInsertSpecialCharMenuItemClicked);
			this.btnInsertSpecialChar.Click += new EventHandler(OnInsertSpecialCharButtonClick);
			txtReplaceWith.TextChanged += delegate(object sender, EventArgs args)
			{
				UpdateOrigReplacementTextVisibility();
			};

			btnUseOrig.Click += new EventHandler(OnUseOriginalReplacementTextButtonClick);
			btnContinue.Click += new EventHandler(OnOkButtonClick);
			btnCancel.Click += delegate(object sender, EventArgs args)
				{
					this.DialogResult = DialogResult.Cancel;
				};
		}

		/// <summary>
		/// Gets or sets the type of items being edited by this form.
		/// </summary>
		[Pure]
		public SearchableTextItemType ItemType
		{
			get { return this._itemType; }
			set
			{
				// Enum.IsDefined rejects integers cast to the enum that match no named member.
				if (!Enum.IsDefined(typeof(SearchableTextItemType), value))
					throw new ArgumentOutOfRangeException("value");

				this._itemType = value;
			}
		}

		/// <summary>
		/// Read each time the special-character menu is built and each time a chosen item is turned
		/// into a symbol, so it must be set before the user opens that menu.
		/// </summary>
		public bool UseWildcards
		{
			get;
			set;
		}

		[Pure]
		public string ReplacementText
		{
			get { return this.txtReplaceWith.Text; }
			set { this.txtReplaceWith.Text = value; }
		}

		[Pure]
		public string OrigReplacementText
		{
			get { return this.txtOrigReplaceWith.Text; }
			set
			{
				this.txtOrigReplaceWith.Text = value;
				// Setting ReplacementText needs no explicit call here, because its TextChanged
				// handler performs the same update.
				UpdateOrigReplacementTextVisibility();
			}
		}

		[Pure]
		public Func<string, bool> ValidateNewTextDelegate
		{
			get;
			set;
		}

		[Pure]
		private bool ShouldShowOrigReplacementText()
		{
			// Ordinal comparison is case-sensitive: "abc" against "ABC" counts as different and
			// shows the original-text row.
			return (!string.Equals(this.txtOrigReplaceWith.Text, this.txtReplaceWith.Text, StringComparison.Ordinal));
		}

		private void UpdateOrigReplacementTextVisibility()
		{
			var newShowValue = ShouldShowOrigReplacementText();
			// Relayout happens only when the flag changes, not on every keystroke that keeps the
			// texts different.
			if (newShowValue != _showOrigReplaceWith)
			{
				_showOrigReplaceWith = newShowValue;
				LayoutControls();
			}
		}

		private void LayoutControls()
		{
			if (!_isFormLoaded)
				return;

			// A width shared by the autosizing calls for every button; a client width of 472 gives
			// 157.
			int buttonWidth = ClientSize.Width / 3;

			// 1. "New replacement text" label.
			lblNewReplacementText.SetMaximumWidthInsideContainer(this);

			// 2. "Insert special character" button.
			// 2.1. Fit the button to its text.
			// 2.2. Move to the right edge of the container form.
			btnInsertSpecialChar.AutosizeSinglelineButton(buttonWidth);
			btnInsertSpecialChar.OffsetLeftFromContainerEdge(this);

			// 3. "Replacement text" editking box.
			txtReplaceWith.ResizeControlUpToControlLeftEdge(btnInsertSpecialChar);
			// The row's top baseline sits below the label plus the larger of the two controls' top
			// margins.
			txtReplaceWith.AlignVerticalCenters(btnInsertSpecialChar,
				lblNewReplacementText.Bottom + lblNewReplacementText.Margin.Bottom +
					Math.Max(txtReplaceWith.Margin.Top,
					btnInsertSpecialChar.Margin.Top));


			// 4. "Original replacement text" label.
			// 4.1. Set width value so that it's not so wide.
			// 4.2. Move under "Replacement text" or "Insert special character" button (depending in which one is lower).
			if (_showOrigReplaceWith)
			{
				lblOrigReplacementText.SetMaximumWidthInsideContainer(this);
				// The label goes under whichever of the text box or the insert button reaches
				// lower, so tall buttons do not overlap it.
				lblOrigReplacementText.Top = Math.Max(txtReplaceWith.Bottom + txtReplaceWith.Margin.Bottom,
						btnInsertSpecialChar.Bottom + btnInsertSpecialChar.Margin.Bottom) + lblOrigReplacementText.Margin.Top;

				// "Use it" botton.
				btnUseOrig.AutosizeSinglelineButton(buttonWidth);
				btnUseOrig.OffsetLeftFromContainerEdge(this);

				// "Orig. replacement text" editing box.
				txtOrigReplaceWith.ResizeControlUpToControlLeftEdge(btnUseOrig);
				txtOrigReplaceWith.AlignVerticalCenters(btnUseOrig,
					lblOrigReplacementText.Bottom + lblOrigReplacementText.Margin.Bottom +
					Math.Max(txtOrigReplaceWith.Margin.Top,
					btnUseOrig.Margin.Top));
			}

			// 6. Show or hide the original replacement text row.
			btnUseOrig.Visible = txtOrigReplaceWith.Visible = lblOrigReplacementText.Visible = _showOrigReplaceWith;

			// The bottom of the lowest visible row including its margin; OK and Cancel are placed
			// just below it.
			int lastVisibleControlY;
			if (_showOrigReplaceWith)
			{
				lastVisibleControlY = Math.Max(txtOrigReplaceWith.Bottom + txtOrigReplaceWith.Margin.Bottom,
					btnUseOrig.Bottom + btnUseOrig.Margin.Bottom);
			}
			else
			{
				lastVisibleControlY = Math.Max(txtReplaceWith.Bottom + txtReplaceWith.Margin.Bottom,
					btnInsertSpecialChar.Bottom + btnInsertSpecialChar.Margin.Bottom);
			}

			// 7. "OK" and "Cancel" buttons.
			ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new[] { btnContinue, btnCancel }, buttonWidth);
			// 7.1 Move "OK" and "Cancel" buttons to the right edge
			//     and below the last visible controls.
			btnCancel.OffsetLeftFromContainerEdge(this);
			// OK is positioned relative to Cancel, so Cancel must already be at the right edge.
			btnContinue.OffsetLeftFromControlEdge(btnCancel);
			btnContinue.Top = lastVisibleControlY + btnContinue.Margin.Top;
			btnCancel.Top = btnContinue.Top;
			// 7.3 Set the window height so that the buttons make it visible.
			this.ResizeContainerVerticallyToFitControl(btnContinue);

		}

		private void LocalizeUi()
		{
			this.Text = Resources.MultipleReplace_ReplacementEdit_Title;
			lblNewReplacementText.Text = Resources.MultipleReplace_ReplacementEdit_ReplaceWith;
			btnInsertSpecialChar.Text = Resources.MultipleReplace_ReplacementEdit_ButtonInsertChar;
			lblOrigReplacementText.Text = Resources.MultipleReplace_ReplacementEdit_OrigReplacement;
			btnUseOrig.Text = Resources.MultipleReplace_ReplacementEdit_ButtonUse;
		}

		private void OnOkButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				OnOkButtonClickImpl();
			}
			catch (Exception exception)
			{
				AppExceptionHandler.HandleException(exception);
			}
		}

		private void OnOkButtonClickImpl()
		{
			// With no delegate, any text, including an empty string, is accepted. A false result
			// keeps the dialog open and returns focus to the text box.
			var validateNewText = this.ValidateNewTextDelegate;
			if (validateNewText != null)
			{
				bool validateResult = validateNewText(txtReplaceWith.Text);
				if (!validateResult)
				{
					txtReplaceWith.Focus();
					return;
				}
			}

            this.DialogResult = DialogResult.OK;
		}

		private void OnUseOriginalReplacementTextButtonClick(object sender, EventArgs e)
		{
			try
			{
				// Copying makes the two texts equal, so TextChanged hides the original-text row
				// and re-lays out the form.
				txtReplaceWith.Text = txtOrigReplaceWith.Text;
			}
			catch (Exception exception)
			{
				AppExceptionHandler.HandleException(exception);
			}
		}

		private void OnInsertSpecialCharButtonClick(object sender, EventArgs e)
		{
			try
			{
				OnInsertSpecialCharButtonClickImpl();
			}
			catch (Exception exception)
			{
				AppExceptionHandler.HandleException(exception);
			}
		}

		private void OnInsertSpecialCharButtonClickImpl()
		{
			bool includeWaitForShape = (this._itemType == SearchableTextItemType.Text);
			// The menu is reconfigured on every click, so changes to UseWildcards or ItemType
			// after construction are reflected.
			AppFindReplaceHelpers.ConfigureInsertFindReplaceSymbolPopupMenu(mnuInsertSpecialChar, UseWildcards, includeWaitForShape, true, true);

			// Show the invisible popup menu at the left-bottom corner of the button.
			this.mnuInsertSpecialChar.Show(this, new System.Drawing.Point(this.btnInsertSpecialChar.Left, this.btnInsertSpecialChar.Bottom));
		}


		private void OnInsertSpecialCharMenuItemClicked(object sender, ToolStripItemClickedEventArgs toolStripItemClickedEventArgs)
		{
			try
			{
				OnInsertSpecialCharMenuItemClickedImpl(toolStripItemClickedEventArgs);
			}
			catch (Exception exception)
			{
				AppExceptionHandler.HandleException(exception);
			}
		}

		private void OnInsertSpecialCharMenuItemClickedImpl(ToolStripItemClickedEventArgs toolStripItemClickedEventArgs)
		{
			var clickedMenuItem = toolStripItemClickedEventArgs.ClickedItem;
			if (clickedMenuItem == null)
				return;

			// Items without a string Tag, such as separators or headers, are ignored.
			var wildcardName = clickedMenuItem.Tag as string;
			if (wildcardName == null)
				return;

            // The flags match those used to build the menu, so the symbol agrees with the item
            // that was shown.
            bool includeWaitForShape = (this._itemType == SearchableTextItemType.Text);
			// SelectedText replaces the current selection or inserts at the caret. HideSelection
			// is false in the designer, so the selection stays visible while the popup has focus.
			string findReplaceSymbol = AppFindReplaceHelpers.GetFindReplaceSymbol(wildcardName, UseWildcards, includeWaitForShape, true);

			// Paste the selected wildcard.
			this.txtReplaceWith.SelectedText = findReplaceSymbol;
		}
	}
}
