using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using JaldeNia;
using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
	/// <summary>
	/// Provides an user interface for editing preflight check parameters for
	/// the <see cref="PfcCheckTableRowHeight"/> check.
	/// </summary>
	internal class PfcOptionEditorRowHeight : UserControl, IPfcCheckSettingsReaderWriter
	{
		#region Public constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PfcOptionEditorRowHeight"/> class.
		/// </summary>
		public PfcOptionEditorRowHeight()
		{
			this.InitializeComponent();

			// Designer probably does the same, but at least during first Render,
			// we already need correctly initialized control positions
			this.SuspendLayout();

			this.LocalizeUi();

			// The note stays hidden until LayoutControls shows it for
			// FixedHeightWithInvisibleText.
			this.lblRowTypeNote.Visible = false;

			// Default font is too small for appropriate visibility
			this.chkActive.Font = new Font(this.Font, FontStyle.Bold);

			// Move the controls to the right positions
			this.Padding = new Padding(OverallMarginLeft, 0, 0, 0);
			this.IncreaseControlMargins(this.chkActive, 0, 0);
			// Labels gain ExtraMarginLeft - 2 = 24 on top of the designer margin of 2, giving a
			// left margin of 26. The drop-downs below gain 26, giving 28. Labels also move down by
			// 2.
			this.IncreaseControlMargins(this.lblRowType, 2, ExtraMarginLeft - 2);
			this.IncreaseControlMargins(this.cboRowType, 0, ExtraMarginLeft);
			this.IncreaseControlMargins(this.lblRowTypeNote, 0, ExtraMarginLeft - 2);
			this.IncreaseControlMargins(this.lblAction, 2, ExtraMarginLeft - 2);
			this.IncreaseControlMargins(this.cboAction, 0, ExtraMarginLeft);
			this.IncreaseControlMargins(this.lblHighlightColor, 2, ExtraMarginLeft - 2);
			this.IncreaseControlMargins(this.cboHighlightColor, 0, ExtraMarginLeft);
			this.IncreaseControlMargins(this.chkDefaultUncheckAll, 2, ExtraMarginLeft);

			// The row types are filled before the handler below is attached, so selecting the
			// first scope here does not rebuild the actions or raise ParamValueChanged. The action
			// list is therefore built explicitly for FixedHeight, giving four entries.
			this.InitRowTypeList();
			this.InitActionList(this.RowScope);

			this.cboRowType.SelectedIndexChanged += (sender, args) =>
			{
				// The action list depends on the scope. The rebuild must happen before
				// ParamValueChanged so that listeners read the updated DefaultAction.
				this.InitActionList(this.RowScope);
				this.OnParamValueChanged();
				this.LayoutControls();
			};

			this.cboAction.SelectedIndexChanged += (sender, args) => this.OnParamValueChanged();

			this.chkActive.CheckedChanged += (sender, args) =>
			{
				this.OnParamValueChanged();
				// The dependent controls follow the checkbox only on change. The designer starts
				// chkActive checked, so they begin enabled.
				this.lblAction.Enabled = this.cboAction.Enabled = this.chkActive.Checked;
				this.lblHighlightColor.Enabled = this.cboHighlightColor.Enabled = this.chkActive.Checked;
				this.lblRowType.Enabled = this.cboRowType.Enabled = this.lblRowTypeNote.Enabled = this.chkActive.Checked;
				this.chkDefaultUncheckAll.Enabled = this.chkActive.Checked;
			};

			this.chkDefaultUncheckAll.CheckedChanged += (sender, args) => this.OnParamValueChanged();
			this.cboHighlightColor.SelectedIndexChanged += (sender, args) => this.OnParamValueChanged();

			this.Load += (sender, args) =>
			{
				this._isControlLoaded = true;
				this.LayoutControls();
			};

			this.Resize += (sender, args) => this.LayoutControls();

			// These are held in a field for the lifetime of the control. Only the action and
			// row-type drop-downs get one; the colour picker does not.
			this._mouseWheelPreventers = new List<ControlMousewheelEventPreventer>
			{
				new ControlMousewheelEventPreventer(this.cboAction),
				new ControlMousewheelEventPreventer(this.cboRowType)
			};

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region Public events

		/// <summary>
		/// Occurs when one of the preflight check parameter setting controls has changed.
		/// </summary>
		public event EventHandler<EventArgs> ParamValueChanged;

		#endregion

		#region Protected and private methods

		/// <summary>
		/// Raises the <see cref="ParamValueChanged"/> event.
		/// </summary>
		/// <remarks>
		/// This event will not be fired if <see cref="_changing"/> is set to <c>true</c>.
		/// </remarks>
		protected virtual void OnParamValueChanged()
		{
			// The property setters set _changing, so values pushed in by ReadFrom do not report
			// themselves as user edits.
			if (this._changing)
			{
				return;
			}

			// The delegate is copied to a local so that a handler removed between the null test
			// and the call cannot cause a null invocation.
			EventHandler<EventArgs> tempEvent = this.ParamValueChanged;
			if (tempEvent != null)
			{
				tempEvent(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Moves the control to the right and bottom by the specified number of pixels.
		/// </summary>
		/// <param name="control">The control to move.</param>
		/// <param name="addToTop">The number of pixels to add to the top.</param>
		/// <param name="addToLeft">The number of pixels to add to the left.</param>
		private void IncreaseControlMargins(Control control, int addToTop, int addToLeft)
		{
			// Padding takes left, top, right, bottom, while this method takes the top amount
			// before the left amount.
			control.Margin = new Padding(
				control.Margin.Left + addToLeft,
				control.Margin.Top + addToTop,
				control.Margin.Right,
				control.Margin.Bottom);
		}

		/// <summary>
		/// Updates the single row types work scope drop-down list.
		/// </summary>
		private void InitRowTypeList()
		{
			this.cboRowType.Items.Add(new ListItem(
				PfcHelpers.GetRowHeightScopeDescription(PfcDefaultRowHeightScope.FixedHeight),
				(int)PfcDefaultRowHeightScope.FixedHeight));
			this.cboRowType.Items.Add(new ListItem(
				PfcHelpers.GetRowHeightScopeDescription(PfcDefaultRowHeightScope.FixedAndMinHeight),
				(int)PfcDefaultRowHeightScope.FixedAndMinHeight));
			this.cboRowType.Items.Add(new ListItem(
				PfcHelpers.GetRowHeightScopeDescription(PfcDefaultRowHeightScope.FixedHeightWithInvisibleText),
				(int)PfcDefaultRowHeightScope.FixedHeightWithInvisibleText));
			this.cboRowType.SelectedIndex = 0;
		}

		/// <summary>
		/// Updates the actions work scope drop-down list.
		/// </summary>
		/// <param name="rowScope">Row height check scope.</param>
		private void InitActionList(PfcDefaultRowHeightScope rowScope)
		{
			List<ListItem> actions = new List<ListItem>();
			int i = 0;

			// The prefix numbers shift with the scope. Highlight is "3 - " in the four-item list
			// and "2 - " in the three-item list.
			actions.Add(new ListItem((++i) + " - " + PfcHelpers.GetRowHeightCheckActionDescription(PfcDefaultRowHeightAction.AutoHeight), (int)PfcDefaultRowHeightAction.AutoHeight));
			if (rowScope == PfcDefaultRowHeightScope.FixedHeight || rowScope == PfcDefaultRowHeightScope.FixedHeightWithInvisibleText)
			{
				actions.Add(new ListItem((++i) + " - " + PfcHelpers.GetRowHeightCheckActionDescription(PfcDefaultRowHeightAction.FixedHeightToMinHeight), (int)PfcDefaultRowHeightAction.FixedHeightToMinHeight));
			}

			actions.Add(new ListItem((++i) + " - " + PfcHelpers.GetRowHeightCheckActionDescription(PfcDefaultRowHeightAction.Highlight), (int)PfcDefaultRowHeightAction.Highlight));
			actions.Add(new ListItem((++i) + " - " + PfcHelpers.GetRowHeightCheckActionDescription(PfcDefaultRowHeightAction.Ignore), (int)PfcDefaultRowHeightAction.Ignore));
			// The only two possible lists differ in length: four entries for FixedHeight and
			// FixedHeightWithInvisibleText, three for FixedAndMinHeight. An equal count therefore
			// means equal content. The first call always rebuilds, because cboAction starts empty.
			if (actions.Count == this.cboAction.Items.Count)
			{
				// Do not re-create drop-down with the same list content, because it unexpectedly selects
				// the first item and may mess up validity check in the parent form.
				return;
			}

			// The current action has to be read before Items.Clear, since DefaultAction reads the
			// selected item of cboAction. The value is -1 when nothing is selected yet, as on the
			// first build.
			int selectedItem = this.cboAction.SelectedIndex >= 0 ? (int)this.DefaultAction : -1;

			try
			{
				// This keeps the SelectedIndexChanged events raised by the rebuild from firing
				// ParamValueChanged. The cboRowType handler raises it once itself after this
				// method returns.
				this._changing = true;
				this.cboAction.Items.Clear();
				foreach (ListItem actionListItem in actions)
				{
					this.cboAction.Items.Add(actionListItem);
				}
				// Index 0 (auto height) is selected first as the fallback. A previously chosen
				// FixedHeightToMinHeight is not offered in the three-item list.
				this.cboAction.SelectedIndex = 0;
				if (selectedItem != (-1))
				{
					ListHelpers.SelectItemByItemData(this.cboAction, selectedItem, true);
				}
			}
			finally
			{
				this._changing = false;
			}
		}

		/// <summary>
		/// Localizes all the resources.
		/// </summary>
		private void LocalizeUi()
		{
			this.chkActive.Text = Resources.PreflightChecker_Settings_RowHeight_Check;
			this.lblAction.Text = Resources.PreflightChecker_Settings_RowHeight_DefaultActionLabel;
			this.lblHighlightColor.Text = Resources.PreflightChecker_Settings_RowHeight_HighlightColorLabel;
			this.lblRowType.Text = Resources.PreflightChecker_Settings_RowHeight_ScopeLabel;
			this.lblRowTypeNote.Text = Resources.PreflightChecker_Settings_RowHeight_Note_FixedHeightWithInvisibleText;
			this.chkDefaultUncheckAll.Text = Resources.PreflightChecker_Settings_Common_UncheckAllDefault;
		}

		/// <summary>
		/// Updates the color selector control with the specified color value.
		/// </summary>
		/// <param name="comboBox">Combo box to update.</param>
		/// <param name="value">Color to set.</param>
		private void SetHighlightColorSelectorValue(WordColorPickerComboBox comboBox, int value)
		{
			// A value of 0 means no colour. It maps to the "do not highlight" or "any colour"
			// entry when the combo offers one. Otherwise the selection is cleared, and reading
			// HighlightColor back then gives -1 rather than 0.
			if (value == 0)
			{
				if (comboBox.UseDoNotHighlight)
				{
					comboBox.SelectedColors = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.DoNotHighlight, Color.Transparent, -1);
				}
				else if (comboBox.UseHighlightColorAny)
				{
					comboBox.SelectedColors = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AnyColor, Color.Transparent, -1);
				}
				else
				{
					comboBox.SelectedColors = null;
				}
			}
			else
			{
				comboBox.SelectedColors = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor,
					ColorSelector.WordColorIndexToColor(value), -1);
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Value indicating that this preflight check needs to be performed.
		/// </summary>
		/// <value><c>true</c> if the check needs to be performed, <c>false</c> otherwise.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsActivated
		{
			get
			{
				return this.chkActive.Checked;
			}
			set
			{
				try
				{
					this._changing = true;
					// The CheckedChanged handler still runs and enables or disables the dependent
					// controls. Only the ParamValueChanged event is suppressed.
					this.chkActive.Checked = value;
				}
				finally
				{
					this._changing = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the configured highlight color value.
		/// </summary>
		/// <value>The configured highlight color value.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int HighlightColor
		{
			get
			{
				WordColorPickerComboBox.SelectedColor newColor = this.cboHighlightColor.SelectedColors;
				if (newColor == null)
				{
					return -1;
				}

				return newColor.GetVbaColorValue(true);
			}

			set
			{
				try
				{
					this._changing = true;
					this.SetHighlightColorSelectorValue(this.cboHighlightColor, value);
				}
				finally
				{
					this._changing = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the action for occurrences that do not meet the min row height requirements.
		/// </summary>
		/// <value>The action for occurrences that do not meet the min row height requirements.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PfcDefaultRowHeightAction DefaultAction
		{
			get
			{
				return (PfcDefaultRowHeightAction)ListHelpers.GetSelectedItemData(this.cboAction, 0);
			}
			set
			{
				try
				{
					this._changing = true;
					ListHelpers.SelectItemByItemData(this.cboAction, (int)value, true);
				}
				finally
				{
					this._changing = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the preflight control scope.
		/// </summary>
		/// <value>The preflight control scope.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PfcDefaultRowHeightScope RowScope
		{
			get
			{
				return (PfcDefaultRowHeightScope)ListHelpers.GetSelectedItemData(this.cboRowType, 0);
			}
			set
			{
				try
				{
					this._changing = true;
					ListHelpers.SelectItemByItemData(this.cboRowType, (int)value, true);
				}
				finally
				{
					this._changing = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all occurrences are unchecked by default.
		/// </summary>
		/// <value><c>true</c> if all occurrences are unchecked by default, <c>false</c> otherwise.</value>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool DefaultUncheckAll
		{
			get
			{
				return this.chkDefaultUncheckAll.Checked;
			}

			set
			{
				// Unlike the other setters, this one does not set _changing, so a change made here
				// raises ParamValueChanged.
				this.chkDefaultUncheckAll.Checked = value;
			}
		}

		#endregion

		#region Private and protected methods

		/// <summary>
		/// Performs internal UI updates to fit the control work scope.
		/// </summary>
		private void LayoutControls()
		{
			// Resize already fires while InitializeComponent sets Size. Positions are only
			// computed once Load has set _isControlLoaded.
			if (!this._isControlLoaded)
			{
				return;
			}

			this.SuspendLayout();

			PfcDefaultRowHeightScope rowScope = this.RowScope;
			bool showNote = rowScope == PfcDefaultRowHeightScope.FixedHeightWithInvisibleText;

			this.chkActive.Location = new Point(
				this.Padding.Left + this.chkActive.Margin.Left,
				this.Padding.Top + this.chkActive.Margin.Top);
			// The checkbox text wraps to the width left between its left edge and its right
			// margin.
			ControlLayoutHelpers.AutosizeMultilineCheckbox(this.chkActive, this.ClientSize.Width - this.chkActive.Left - this.chkActive.Margin.Right);

			// Each control is stacked below the previous one at Bottom + Margin.Bottom + its own
			// Margin.Top. For lblRowType that is chkActive.Bottom + 2 + 2.
			this.lblRowType.Location = new Point(
				this.Padding.Left + this.lblRowType.Margin.Left,
				this.chkActive.Bottom + this.chkActive.Margin.Bottom + this.lblRowType.Margin.Top);
			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblRowType, this, 0);

			this.cboRowType.Location = new Point(
				this.Padding.Left + this.cboRowType.Margin.Left,
				this.lblRowType.Bottom + this.lblRowType.Margin.Bottom + this.cboRowType.Margin.Top);
			this.cboRowType.Width = this.ClientSize.Width - this.cboRowType.Left - this.cboRowType.Margin.Right;

			// When the note is hidden, lblAction anchors to cboRowType, so no empty gap remains.
			this.lblRowTypeNote.Visible = showNote;
			Control leftBottomAnchor;
			if (showNote)
			{
				leftBottomAnchor = this.lblRowTypeNote;
				this.lblRowTypeNote.Location = new Point(
					this.Padding.Left + this.lblRowTypeNote.Margin.Left,
					this.cboRowType.Bottom + this.cboRowType.Margin.Bottom + this.lblRowTypeNote.Margin.Top);
				ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblRowTypeNote, this, 0);
			}
			else
			{
				leftBottomAnchor = this.cboRowType;
			}

			this.lblAction.Location = new Point(
				this.Padding.Left + this.lblAction.Margin.Left,
				leftBottomAnchor.Bottom + leftBottomAnchor.Margin.Bottom + this.lblAction.Margin.Top);
			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblAction, this, 0);

			this.cboAction.Location = new Point(
				this.Padding.Left + this.cboAction.Margin.Left,
				this.lblAction.Bottom + this.lblAction.Margin.Bottom + this.cboAction.Margin.Top);
			this.cboAction.Width = this.ClientSize.Width - this.cboAction.Left - this.cboAction.Margin.Right;

			this.lblHighlightColor.Location = new Point(
				this.Padding.Left + this.lblHighlightColor.Margin.Left,
				this.cboAction.Bottom + this.cboAction.Margin.Bottom + this.lblHighlightColor.Margin.Top);
			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblHighlightColor, this, 0);

			this.cboHighlightColor.Location = new Point(
				this.Padding.Left + this.cboHighlightColor.Margin.Left,
				this.lblHighlightColor.Bottom + this.lblHighlightColor.Margin.Bottom + this.cboHighlightColor.Margin.Top);
			this.cboHighlightColor.Width = this.ClientSize.Width - this.cboHighlightColor.Left - this.cboHighlightColor.Margin.Right;

			this.chkDefaultUncheckAll.Location = new Point(
				this.Padding.Left + this.chkDefaultUncheckAll.Margin.Left,
				this.cboHighlightColor.Bottom + this.cboHighlightColor.Margin.Bottom + this.chkDefaultUncheckAll.Margin.Top);
			// The container height follows the last control, so showing or hiding the note changes
			// the panel height.
			ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, this.chkDefaultUncheckAll, 0);

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Takes values from the preflight check settings and updates the control state based on those values.
		/// </summary>
		/// <param name="checkSettings">Current check settings.</param>
		public void ReadFrom(PfcCheckSettings checkSettings)
		{
			// A null settings object, or parameters of another type, leaves the controls
			// unchanged.
			if (checkSettings == null)
			{
				return;
			}

			PfcCheckParamsRowHeights parameters = checkSettings.Parameters as PfcCheckParamsRowHeights;
			if (parameters == null)
			{
				return;
			}

			this.IsActivated = checkSettings.IsActive;
			// The row scope is set before the action. The cboRowType handler may then rebuild the
			// action list for that scope, so the action is selected in the list that offers it.
			this.RowScope = parameters.RowScope;
			this.DefaultAction = parameters.DefaultAction;
			this.HighlightColor = parameters.HighlightColor;
			this.DefaultUncheckAll = parameters.DefaultUncheckAll;
		}

		/// <summary>
		/// Updates preflight check settings from the control values.
		/// </summary>
		/// <param name="checkSettings">Current check settings.</param>
		public void WriteTo(PfcCheckSettings checkSettings)
		{
			if (checkSettings == null)
			{
				return;
			}

			PfcCheckParamsRowHeights parameters = checkSettings.Parameters as PfcCheckParamsRowHeights;
			if (parameters == null)
			{
				// Abort if there is no check object to take the default settings from
				if (checkSettings.CheckObject == null)
				{
					// Without existing parameters or a check object there is no source for
					// defaults.
					throw new InvalidOperationException(string.Format("Invalid settings for check '{0}'.", PfcCheckType.RowHeights));
				}

				// Use the default settings
				checkSettings.Parameters = parameters = (PfcCheckParamsRowHeights)checkSettings.CheckObject.DefaultParameters;
			}

			checkSettings.IsActive = this.IsActivated;
			parameters.DefaultAction = this.DefaultAction;
			parameters.HighlightColor = this.HighlightColor;
			parameters.RowScope = this.RowScope;
			parameters.DefaultUncheckAll = this.DefaultUncheckAll;
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initializes the components.
		/// </summary>
		private void InitializeComponent()
		{
			this.chkActive = new System.Windows.Forms.CheckBox();
			this.lblRowType = new System.Windows.Forms.Label();
			this.cboRowType = new System.Windows.Forms.ComboBox();
			this.lblRowTypeNote = new JaldeNia.UI.ImageLabel();
			this.lblAction = new System.Windows.Forms.Label();
			this.cboAction = new System.Windows.Forms.ComboBox();
			this.lblHighlightColor = new System.Windows.Forms.Label();
			this.cboHighlightColor = new JaldeNia.UI.WordColorPickerComboBox();
			this.chkDefaultUncheckAll = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// chkActive
			// 
			this.chkActive.AutoSize = true;
			this.chkActive.Checked = true;
			this.chkActive.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkActive.Location = new System.Drawing.Point(3, 3);
			this.chkActive.Margin = new System.Windows.Forms.Padding(2);
			this.chkActive.Name = "chkActive";
			this.chkActive.Size = new System.Drawing.Size(140, 17);
			this.chkActive.TabIndex = 0;
			this.chkActive.Text = "Check table row heights";
			this.chkActive.UseVisualStyleBackColor = true;
			// 
			// lblRowType
			// 
			this.lblRowType.AutoSize = true;
			this.lblRowType.Location = new System.Drawing.Point(23, 23);
			this.lblRowType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblRowType.Name = "lblRowType";
			this.lblRowType.Size = new System.Drawing.Size(191, 13);
			this.lblRowType.TabIndex = 1;
			this.lblRowType.Text = "Which rows would you like to process?";
			// 
			// cboRowType
			// 
			this.cboRowType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRowType.FormattingEnabled = true;
			this.cboRowType.Location = new System.Drawing.Point(26, 38);
			this.cboRowType.Margin = new System.Windows.Forms.Padding(2);
			this.cboRowType.Name = "cboRowType";
			this.cboRowType.Size = new System.Drawing.Size(374, 21);
			this.cboRowType.TabIndex = 2;
			// 
			// lblRowTypeNote
			// 
			this.lblRowTypeNote.AutoSize = true;
			this.lblRowTypeNote.Image = global::MinoVel.Properties.Resources.help;
			this.lblRowTypeNote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblRowTypeNote.Location = new System.Drawing.Point(26, 61);
			this.lblRowTypeNote.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblRowTypeNote.Name = "lblRowTypeNote";
			this.lblRowTypeNote.Size = new System.Drawing.Size(67, 13);
			this.lblRowTypeNote.TabIndex = 3;
			this.lblRowTypeNote.Text = "imageLabel1";
			// 
			// lblAction
			// 
			this.lblAction.AutoSize = true;
			this.lblAction.Location = new System.Drawing.Point(26, 81);
			this.lblAction.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblAction.Name = "lblAction";
			this.lblAction.Size = new System.Drawing.Size(218, 13);
			this.lblAction.TabIndex = 4;
			this.lblAction.Text = "Default action to apply to all found table cells";
			// 
			// cboAction
			// 
			this.cboAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboAction.FormattingEnabled = true;
			this.cboAction.Location = new System.Drawing.Point(26, 96);
			this.cboAction.Margin = new System.Windows.Forms.Padding(2);
			this.cboAction.Name = "cboAction";
			this.cboAction.Size = new System.Drawing.Size(374, 21);
			this.cboAction.TabIndex = 5;
			// 
			// lblHighlightColor
			// 
			this.lblHighlightColor.AutoSize = true;
			this.lblHighlightColor.Location = new System.Drawing.Point(26, 123);
			this.lblHighlightColor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.lblHighlightColor.Name = "lblHighlightColor";
			this.lblHighlightColor.Size = new System.Drawing.Size(400, 13);
			this.lblHighlightColor.TabIndex = 6;
			this.lblHighlightColor.Text = "Default highlight color to apply if “Highlight in color” action is selected for a" +
	" table cell";
			// 
			// cboHighlightColor
			// 
			this.cboHighlightColor.AnyColorCustomText = null;
			this.cboHighlightColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.cboHighlightColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboHighlightColor.FormattingEnabled = true;
			this.cboHighlightColor.Location = new System.Drawing.Point(29, 138);
			this.cboHighlightColor.Margin = new System.Windows.Forms.Padding(2);
			this.cboHighlightColor.Name = "cboHighlightColor";
			this.cboHighlightColor.Size = new System.Drawing.Size(371, 21);
			this.cboHighlightColor.TabIndex = 7;
			// 
			// chkDefaultUncheckAll
			// 
			this.chkDefaultUncheckAll.AutoSize = true;
			this.chkDefaultUncheckAll.Location = new System.Drawing.Point(29, 167);
			this.chkDefaultUncheckAll.Margin = new System.Windows.Forms.Padding(2);
			this.chkDefaultUncheckAll.Name = "chkDefaultUncheckAll";
			this.chkDefaultUncheckAll.Size = new System.Drawing.Size(194, 17);
			this.chkDefaultUncheckAll.TabIndex = 8;
			this.chkDefaultUncheckAll.Text = "Uncheck all occurrences by default";
			this.chkDefaultUncheckAll.UseVisualStyleBackColor = true;
			// 
			// PfcOptionEditorRowHeight
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.chkDefaultUncheckAll);
			this.Controls.Add(this.cboHighlightColor);
			this.Controls.Add(this.lblHighlightColor);
			this.Controls.Add(this.cboAction);
			this.Controls.Add(this.lblAction);
			this.Controls.Add(this.lblRowTypeNote);
			this.Controls.Add(this.cboRowType);
			this.Controls.Add(this.lblRowType);
			this.Controls.Add(this.chkActive);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.Name = "PfcOptionEditorRowHeight";
			this.Size = new System.Drawing.Size(401, 196);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		/// <summary>
		/// Overall left UserControl margin.
		/// </summary>
		protected const int OverallMarginLeft = 0;

		/// <summary>
		/// Extra margin for controls that are not checkboxes or text labels. It keeps all normal
		/// controls fit under other labels.
		/// </summary>
		protected const int ExtraMarginLeft = 26;

		/// <summary>
		/// Top alignment correction to fit labels with the associated controls.
		/// </summary>
		protected const int LabelOffset = -2;

		/// <summary>
		/// Top Y-coordinate of the first control in this UserControl.
		/// </summary>
		protected const int FirstControlTop = 0;

		/// <summary>
		/// Flag indicating that some settings are being changed. If it is set to <c>true</c>,
		/// then some event handlers should not react to setting changes.
		/// </summary>
		private bool _changing;

		/// <summary>
		/// Indicates whether this control has been completely loaded.
		/// </summary>
		private bool _isControlLoaded;

		/// <summary>
		/// Prevents unexpected changes in comboboxes during a scroll event.
		/// </summary>
		private List<ControlMousewheelEventPreventer> _mouseWheelPreventers;

		#region Designer's controls

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// User option related to this check activation.
		/// </summary>
		private System.Windows.Forms.CheckBox chkActive;

		/// <summary>
		/// "Scope" input label.
		/// </summary>
		private System.Windows.Forms.Label lblRowType;

		/// <summary>
		/// User option related to operation scope.
		/// </summary>
		private System.Windows.Forms.ComboBox cboRowType;

		/// <summary>
		/// Note to operation scope selection.
		/// </summary>
		private JaldeNia.UI.ImageLabel lblRowTypeNote;

		/// <summary>
		/// "Action" input label.
		/// </summary>
		private System.Windows.Forms.Label lblAction;

		/// <summary>
		/// User option to select an action to do with a table if it does not meet min row height requirements.
		/// </summary>
		private System.Windows.Forms.ComboBox cboAction;

		/// <summary>
		/// "Highlight color" input label.
		/// </summary>
		private System.Windows.Forms.Label lblHighlightColor;

		/// <summary>
		/// User option related to highlight color.
		/// </summary>
		private JaldeNia.UI.WordColorPickerComboBox cboHighlightColor;

		/// <summary>
		/// User option related to <c>Default results</c>.
		/// </summary>
		private System.Windows.Forms.CheckBox chkDefaultUncheckAll;

		#endregion
	}
}
