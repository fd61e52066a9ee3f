/*
 * A modal Windows Forms dialog that edits two settings: how results appear (sorted normally or
 * grouped by type) and a list of default document languages. The constructor builds the controls,
 * replaces their texts with resource strings, fills the appearance combo and wires Load and Resize
 * to LayoutControls, which places every control by hand only once Load has fired. The public
 * properties read and write the controls directly, so values set before showing appear in the
 * dialog and can be read back after Save sets DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JaldeNia;
using JaldeNia.Common;
using JaldeNia.Languages;
using JaldeNia.UI;

namespace MinoVel
{
	internal class WordSymbolizerCtlOptionDlg : Form
	{
		/// <summary>
		/// Set only by the Load handler; until then LayoutControls returns at once, so the designer
		/// positions stand.
		/// </summary>
		private bool _isFormLoaded;
		/// <summary>
		/// Raised only while the appearance combo is repopulated and reset in the finally block
		/// even if filling throws.
		/// </summary>
		private bool _ignoreEvents;

		private IContainer components;
		private Button btnCancel;
		private Button btnSave;
		private Label lblDescription;
		private WordWrappedTooltip ctlTooltips;
		private ComboBox cboResultsAppearance;
		private Label lblResultsAppearance;
		private MultipleLanguageSelectionCombobox ctlLanguages;
		private Label lblDocLanguages;

		public WordSymbolizerCtlOptionDlg()
		{
			this.InitializeComponent();
			LocalizeUi();

			FillResultsAppearanceSelectorOptions();
			Load += (s, args) =>
				{
					this._isFormLoaded = true;
					this.LayoutControls();
				};
			Resize += (s, args) =>
				{
					this.LayoutControls();
				};

			this.btnSave.Click += this.OnOkButtonClick;
			this.btnCancel.Click += (s, args) =>
				{
					this.DialogResult = DialogResult.Cancel;
				};
		}

		public List<string> DefaultDocumentLanguages
		{
			// Null from the control is returned as an empty list, and a null value is stored as an
			// empty list, so callers and the control never see null.
			get { return this.ctlLanguages.SelectedLanguages ?? new List<string>(); }
			set { this.ctlLanguages.SelectedLanguages = value ?? new List<string>(); }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IExtendedLanguageInfoProvider LanguageInfoProvider
		{
			get { return this.ctlLanguages.LanguageInfoProvider; }
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}

				this.ctlLanguages.LanguageInfoProvider = value;
			}
		}

		public ResultAppearanceMode DefaultResultAppearanceMode
		{
			get
			{
				// Any selection other than an item whose data is GroupByType, including no
				// selection or a non-ListItem, yields SortNormal.
				ResultAppearanceMode mode = ResultAppearanceMode.SortNormal;
				var item = this.cboResultsAppearance.SelectedItem as ListItem;
				if (item != null && (int)item.ItemData == (int)ResultAppearanceMode.GroupByType)
				{
					mode = ResultAppearanceMode.GroupByType;
				}

				return mode;
			}
			set
			{
				ListHelpers.SelectItemByItemData(this.cboResultsAppearance, (int)value, true);
			}
		}

		private void FillResultsAppearanceSelectorOptions()
		{
			try
			{
				this._ignoreEvents = true;

				this.cboResultsAppearance.Items.Clear();
				this.cboResultsAppearance.Items.Add(new ListItem(Properties.Resources.Symbolizer_MatchAppearance_Normal, (int)ResultAppearanceMode.SortNormal));
				this.cboResultsAppearance.Items.Add(new ListItem(Properties.Resources.Symbolizer_MatchAppearance_GroupByType, (int)ResultAppearanceMode.GroupByType));

				// Index 0 is the SortNormal item, so that mode is shown until the
				// DefaultResultAppearanceMode setter picks another.
				this.cboResultsAppearance.SelectedIndex = 0;
			}
			finally
			{
				this._ignoreEvents = false;
			}
		}

		private void LayoutControls()
		{
			if (!this._isFormLoaded)
			{
				return;
			}

			// Buttons may grow to a third of the client width, e.g. 416 wide gives at most 138
			// pixels.
			int maxButtonWidth = this.ClientSize.Width / 3;
			int controlVerticalMargin = 4;

			this.SuspendLayout();

			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblDescription, this);

			// Controls stack downward from the description label: each Top is the previous Bottom
			// plus both margins, with 4 extra pixels before each label.
			this.lblResultsAppearance.Location = new Point(
				this.lblDescription.Left,
				this.lblDescription.Bottom + this.lblDescription.Margin.Bottom + this.lblResultsAppearance.Margin.Top + controlVerticalMargin);
			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblResultsAppearance, this);

			this.cboResultsAppearance.Location = new Point(this.lblDescription.Left, this.lblResultsAppearance.Bottom + this.lblResultsAppearance.Margin.Bottom + this.cboResultsAppearance.Margin.Top);
			// Width mirrors the left offset on the right side, e.g. left 16 in a 416 wide client
			// gives 384.
			this.cboResultsAppearance.Width = this.ClientSize.Width - (this.cboResultsAppearance.Left * 2);

			this.lblDocLanguages.Location = new Point(
				this.lblDescription.Left,
				this.cboResultsAppearance.Bottom + this.cboResultsAppearance.Margin.Bottom + this.lblDocLanguages.Margin.Top + controlVerticalMargin);
			ControlLayoutHelpers.SetMaximumWidthInsideContainer(this.lblDocLanguages, this);

			this.ctlLanguages.Location = new Point(
				this.lblDescription.Left,
				this.lblDocLanguages.Bottom + this.lblDocLanguages.Margin.Bottom + this.ctlLanguages.Margin.Top);
			this.ctlLanguages.Width = this.ClientSize.Width - (this.ctlLanguages.Left * 2);

			// The form only grows to fit the stack plus the button row; a taller client is left as
			// it is.
			int expectedClientHeight = this.ctlLanguages.Bottom + this.ctlLanguages.Margin.Bottom + controlVerticalMargin
									   + this.btnSave.Margin.Top + this.btnSave.Height + 4 + this.Padding.Bottom;
			if (this.ClientSize.Height < expectedClientHeight)
			{
				this.ClientSize = new Size(this.ClientSize.Width, expectedClientHeight);
			}

			// Buttons are sized before being placed because their locations below depend on their
			// widths.
			ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new[] { this.btnSave, this.btnCancel }, maxButtonWidth, 100, true, true);

			// Cancel sits at the bottom right inside padding and margin; Save is placed to its
			// left on the same Top.
			this.btnCancel.Location = new Point(
				this.ClientSize.Width - this.Padding.Right - this.btnCancel.Margin.Right - this.btnCancel.Width,
				this.ClientSize.Height - this.Padding.Bottom - this.btnCancel.Margin.Bottom - this.btnCancel.Height - 4);
			this.btnSave.Location = new Point(
				this.btnCancel.Left - this.btnCancel.Margin.Left - this.btnSave.Margin.Right - this.btnSave.Width,
				this.btnCancel.Top);

			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private void LocalizeUi()
		{
			this.Text = Properties.Resources.Symbolizer_OptionsDlg_Title;
			this.lblDescription.Text = Properties.Resources.Symbolizer_OptionsDlg_Description;
			this.lblResultsAppearance.Text = Properties.Resources.Symbolizer_OptionsDlg_ResultAppearance;
			this.lblDocLanguages.Text = Properties.Resources.Symbolizer_OptionsDlg_DefaultDocLanguages;

			this.btnSave.Text = Properties.Resources.Button_Save;
			this.btnCancel.Text = Properties.Resources.Button_Cancel;

			// Label and control share a tooltip so hovering either shows the same text.
			this.ctlTooltips.SetWrappedTooltip(this.lblResultsAppearance, Properties.Resources.Symbolizer_OptionsDlg_ResultAppearance_Tooltip);
			this.ctlTooltips.SetWrappedTooltip(this.cboResultsAppearance, Properties.Resources.Symbolizer_OptionsDlg_ResultAppearance_Tooltip);
			this.ctlTooltips.SetWrappedTooltip(this.lblDocLanguages, Properties.Resources.Symbolizer_OptionsDlg_DefaultDocLanguages_Tooltip);
			this.ctlTooltips.SetWrappedTooltip(this.ctlLanguages, Properties.Resources.Symbolizer_OptionsDlg_DefaultDocLanguages_Tooltip);
		}

		/// <summary>
		/// Any exception goes to AppExceptionHandler instead of escaping the click event;
		/// DialogResult is then left unchanged, so the dialog stays open.
		/// </summary>
		private void OnOkButtonClick(object sender, EventArgs eventArgs)
		{
			try
			{
				this.OnOkButtonClickImpl();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		private void OnOkButtonClickImpl()
		{
			// No validation required. All settings are optional.
			this.DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer defaults: texts are replaced by LocalizeUi and positions by LayoutControls
		/// after Load. CancelButton makes Esc close the dialog with Cancel.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(WordSymbolizerCtlOptionDlg));
			this.btnCancel = new Button();
			this.btnSave = new Button();
			this.lblDescription = new Label();
			this.ctlTooltips = new WordWrappedTooltip();
			this.cboResultsAppearance = new ComboBox();
			this.lblResultsAppearance = new Label();
			this.ctlLanguages = new MultipleLanguageSelectionCombobox();
			this.lblDocLanguages = new Label();
			this.SuspendLayout();
			//
			// btnCancel
			//
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Location = new Point(301, 133);
			this.btnCancel.Margin = new Padding(4);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new Size(112, 26);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			//
			// btnSave
			//
			this.btnSave.Location = new Point(181, 133);
			this.btnSave.Margin = new Padding(4);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new Size(112, 26);
			this.btnSave.TabIndex = 5;
			this.btnSave.Text = "Save";
			this.btnSave.UseVisualStyleBackColor = true;
			//
			// lblDescription
			//
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new Point(13, 13);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new Size(60, 13);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Text = "Description";
			//
			// ctlTooltips
			//
			this.ctlTooltips.MaximumLineLength = 50;
			//
			// cboResultsAppearance
			//
			this.cboResultsAppearance.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboResultsAppearance.FormattingEnabled = true;
			this.cboResultsAppearance.Location = new Point(16, 52);
			this.cboResultsAppearance.Name = "cboResultsAppearance";
			this.cboResultsAppearance.Size = new Size(397, 21);
			this.cboResultsAppearance.TabIndex = 2;
			//
			// lblResultsAppearance
			//
			this.lblResultsAppearance.AutoSize = true;
			this.lblResultsAppearance.Location = new Point(13, 36);
			this.lblResultsAppearance.Name = "lblResultsAppearance";
			this.lblResultsAppearance.Size = new Size(100, 13);
			this.lblResultsAppearance.TabIndex = 1;
			this.lblResultsAppearance.Text = "Match appearance:";
			//
			// ctlLanguages
			//
			this.ctlLanguages.FormattingEnabled = true;
			this.ctlLanguages.Location = new Point(16, 94);
			this.ctlLanguages.Name = "ctlLanguages";
			this.ctlLanguages.SelectedLanguages = (List<string>)resources.GetObject("ctlLanguages.SelectedLanguages");
			this.ctlLanguages.Size = new Size(397, 21);
			this.ctlLanguages.TabIndex = 4;
			//
			// lblDocLanguages
			//
			this.lblDocLanguages.AutoSize = true;
			this.lblDocLanguages.Location = new Point(13, 77);
			this.lblDocLanguages.Name = "lblDocLanguages";
			this.lblDocLanguages.Size = new Size(148, 13);
			this.lblDocLanguages.TabIndex = 3;
			this.lblDocLanguages.Text = "Select document language(s):";
			//
			// WordSymbolizerCtlOptionDlg
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new Size(416, 163);
			this.Controls.Add(this.ctlLanguages);
			this.Controls.Add(this.lblDocLanguages);
			this.Controls.Add(this.cboResultsAppearance);
			this.Controls.Add(this.lblResultsAppearance);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new Size(200, 150);
			this.Name = "WordSymbolizerCtlOptionDlg";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "WordSymbolizerCtlOptionDlg";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
