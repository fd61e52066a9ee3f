/*
 * Shows a modal prompt that asks where a list should be loaded from or saved to: an existing
 * configuration list picked in a combo box, an external file, or the clipboard. For saves it also
 * offers an Append/Overwrite choice. A caller sets Operation and the Show* flags, adds lists with
 * AddConfigurationList, may fill LocalizationStrings and call ApplyToUi, then shows the dialog and
 * reads SelectedOption, SelectedListId and ExportTargetCopyingMode. The Load handler inserts the
 * 'New list' entry, picks the starting option and runs LayoutControls, which repositions the
 * controls from the current state; the option events and the property setters re-run it once the
 * form has loaded. Strings applied through UiStrings must come after the Operation setter, because
 * that setter rewrites the texts from resources.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Properties = MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Returns DialogResult.OK from Continue, or Cancel from the Cancel button or Esc; the caller
    /// reads the chosen target from the public properties afterwards.
    /// </summary>
    internal class ListImportExportPromptDlg : Form
    {
#region Data members

        /// <summary>
        /// Set once the Load handler has run; until then LayoutControls returns at once and the
        /// setters only store their flags, leaving the layout to Load.
        /// </summary>
        private bool _isFormLoaded;
        /// <summary>
        /// Set by LocalizeUi; lets the Load handler skip the default Load texts when the Operation
        /// setter has already localized the dialog, possibly for Save.
        /// </summary>
        private bool _isLocalizeExecuted;
        /// <summary>
        /// The single 'New list' entry shown at index 0 of the combo for saves; IsNewListItemExists
        /// and IsNewListItemSelected recognize it by reference, not by its text.
        /// </summary>
        private JaldeNia.UI.ListItem _newListItem;
        private UiStrings _uiStrings;
        private bool _showClipboardOption = true;
        /// <summary>
        /// Load by default; Save turns on the 'New list' entry and the export mode group.
        /// </summary>
        private ListCopyOperation _operation = ListCopyOperation.Load;
        private bool _showNewConfigurationListOption = true;
        private bool _showConfigurationListOption = true;

        private System.ComponentModel.IContainer components;
        private Label lblMessage;
        private Panel pnlOptions;
        private Button btnCancel;
        private Button btnContinue;
        private RadioButton optClipboard;
        private RadioButton optExternalFile;
        private RadioButton optExistingList;
        private ComboBox cboExistingList;
        private GroupBox grpExportMode;
        private RadioButton optOverwrite;
        private RadioButton optAppend;

#endregion
#region Constructors

        public ListImportExportPromptDlg()
        {
            InitializeComponent();

            _uiStrings = new UiStrings(this);

            // hide the export mode controls by default because 'Load' is the
            // initial operation
            grpExportMode.Visible = false;

            btnContinue.Font = new Font(Font, FontStyle.Bold);

            // Built with an empty string in the place where AddConfigurationList passes a list id.
            _newListItem = new JaldeNia.UI.ListItem(
                Properties.Resources.ListImportExportPrompt_NewList, 0, string.Empty);

            // Load runs when the form is first shown, after the caller has configured it, so the
            // starting choices below see the final Operation, flags and list items.
            Load += (sender, args) =>
            {
                try
                {
                    // Falls back to the Load texts only when the Operation setter never ran;
                    // otherwise texts from the setter, and any applied through UiStrings after it,
                    // are kept.
                    if (!_isLocalizeExecuted)
                        LocalizeUi(ListCopyOperation.Load);

                    // Must be set before LayoutControls, which returns immediately while this flag
                    // is false.
                    _isFormLoaded = true;

                    // Runs before the option choice below. For Save with no lists added, this
                    // leaves the combo holding only the 'New list' item, so Items.Count is 1 and
                    // the 'Existing list' option is still offered.
                    AddNewListItem();

                    // Picks the first entry, which for Save is the 'New list' item when it was
                    // inserted.
                    if (cboExistingList.Items.Count > 0)
                        cboExistingList.SelectedIndex = 0;

                    // Pre-checks 'Existing list' only if it is offered and there is something to
                    // pick; otherwise 'External file' starts checked. Checking a radio raises
                    // CheckedChanged, which also runs OnOptionChanged.
                    if (_showConfigurationListOption && cboExistingList.Items.Count > 0)
                    {
                        optExistingList.Checked = true;
                        cboExistingList.Enabled = true;
                    }
                    else
                    {
                        optExternalFile.Checked = true;
                    }

                    LayoutControls();
                }
                catch (Exception exc)
                {
                    // Exceptions during setup go to the application handler instead of escaping
                    // the Load event.
                    AppExceptionHandler.HandleException(exc);
                }
            };

            // A different entry can show or hide the export mode group, which is hidden while 'New
            // list' is selected.
            cboExistingList.SelectedIndexChanged += (sender, args) =>
            {
                LayoutControls();
            };

            // Each target radio also has OnOptionChanged wired in InitializeComponent; both
            // handlers run on every check change, including for the radio that becomes unchecked.
            optExistingList.CheckedChanged += (sender, args) =>
            {
                LayoutControls();
            };

            optExternalFile.CheckedChanged += (sender, args) =>
            {
                LayoutControls();
            };

            optClipboard.CheckedChanged += (sender, args) =>
            {
                LayoutControls();
            };
        }

#endregion
#region Properties

        /// <summary>
        /// Texts that override the resource strings; they take effect only when ApplyToUi is
        /// called.
        /// </summary>
        public UiStrings LocalizationStrings
        {
            get { return _uiStrings; }
        }

        /// <summary>
        /// gets or sets whether the dilaog shows the option to use the clipboard contents. The
        /// default is <c>true</c>.
        /// </summary>
        public bool ShowClipboardOption
        {
            get { return _showClipboardOption; }
            set
            {
                if (value == _showClipboardOption)
                    return;
                
                _showClipboardOption = value;
                // Before loading, the stored flag is picked up by the layout the Load handler
                // runs.
                if (_isFormLoaded)
                    LayoutControls();
            }
        }

        /// <summary>
        /// Derived from the current radio states: for Save to an existing list or external file,
        /// Append if optAppend is checked (the designer default), else Overwrite; for Load or a
        /// clipboard target, None. Example: Save with 'External file' and 'Overwrite' checked
        /// returns Overwrite.
        /// </summary>
        public ListExportTargetCopyingMode ExportTargetCopyingMode
        {
            get
            {
                if (_operation == ListCopyOperation.Save &&
                    SelectedOption != ListCopySourceTarget.Clipboard)
                {
                    return optAppend.Checked ?
                        ListExportTargetCopyingMode.Append : ListExportTargetCopyingMode.Overwrite;
                }

                return ListExportTargetCopyingMode.None;
            }
        }

        /// <summary>
        /// gets or sets an operation (load or save) the dialog is being shown for. The default
        /// is loading a list.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">
        /// (set) The value is not a defined value.
        /// </exception>
        public ListCopyOperation Operation
        {
            get { return _operation; }
            set
            {
                // Enum.IsDefined rejects numeric values outside ListCopyOperation, such as a cast
                // integer.
                if (!Enum.IsDefined(typeof(ListCopyOperation), value))
                    throw new ArgumentOutOfRangeException("value");
              
                _operation = value;
                // Texts are swapped immediately, even before the form loads, and localization is
                // marked done so the Load handler keeps them.
                LocalizeUi(value);
                
                // Relayout because the texts change length and the export group may appear or
                // vanish.
                if (_isFormLoaded)
                    LayoutControls();
            }
        }

        /// <summary>
        /// gets an id of a selected configuration list, or an empty string if no such
        /// configuration list is selected.
        /// </summary>
        public string SelectedListId
        {
            get
            {
                // Only when the 'Existing list' target is in effect; a file, clipboard or no
                // choice yields an empty string.
                if (SelectedOption == ListCopySourceTarget.ExistingList)
                {
                    // Returns the id stored as ExtraData1; SelectedItem is null when nothing is
                    // selected, which falls through to the empty string.
                    JaldeNia.UI.ListItem item = cboExistingList.SelectedItem as JaldeNia.UI.ListItem;
                    if (item != null)
                        return item.ExtraData1;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// gets a selected option
        /// </summary>
        public ListCopySourceTarget SelectedOption
        {
            get
            {
                // The checks run in this order, so a checked but hidden 'Existing list' radio is
                // ignored and the next checked radio wins; None means no target radio is checked.
                if (_showConfigurationListOption && optExistingList.Checked)
                    return ListCopySourceTarget.ExistingList;
                else if (optExternalFile.Checked)
                    return ListCopySourceTarget.ExternalFile;
                else if (optClipboard.Checked)
                    return ListCopySourceTarget.Clipboard;
                else
                    return ListCopySourceTarget.None;
            }
        }

        /// <summary>
        /// gets or sets whether the dialog shows an optional 'New list' item (applies to the Save
        /// operation only)
        /// </summary>
        public bool ShowNewConfigurationListOption
        {
            get { return _showNewConfigurationListOption; }
            set
            {
                if (_showNewConfigurationListOption == value)
                    return;

                _showNewConfigurationListOption = value;
                // With an empty combo nothing is edited here; AddNewListItem reads the flag later,
                // when lists are added or the form loads.
                if (cboExistingList.Items.Count > 0)
                {
                    if (IsNewListItemExists())
                    {
                        if (!value)
                        {
                            // IsNewListItemExists only reports the entry at index 0, so this
                            // removes it; if that leaves no selection, the next entry is selected
                            // instead.
                            cboExistingList.Items.RemoveAt(0);
                            if (cboExistingList.SelectedIndex == -1 && cboExistingList.Items.Count > 0)
                                cboExistingList.SelectedIndex = 0;
                        }
                    }
                    else if (value)
                    {
                        // Put back at the top, reusing the same instance so the reference checks
                        // still recognize it.
                        cboExistingList.Items.Insert(0, _newListItem);
                    }
                }
            }
        }

        /// <summary>
        /// gets or sets whether the dialog shows an 'Existing list' option
        /// </summary>
        public bool ShowConfigurationListsOption
        {
            get { return _showConfigurationListOption; }
            set
            {
                if (_showConfigurationListOption == value)
                    return;

                _showConfigurationListOption = value;
                // Before loading only the flag changes; the Load handler then picks the starting
                // radio from it.
                if (_isFormLoaded)
                {
                    // Hiding the option moves the check to 'External file' so the checked target
                    // stays visible; showing it again enables the combo only if 'Existing list' is
                    // still checked.
                    if (!_showConfigurationListOption && optExistingList.Checked)
                        optExternalFile.Checked = true;
                    else if (_showConfigurationListOption)
                        cboExistingList.Enabled = optExistingList.Checked;

                    LayoutControls();
                }
            }
        }

#endregion
#region Public methods

        /// <exception cref="ArgumentNullException">
        /// 1) <paramref name="text"/> is <c>null</c> or an empty string;
        /// 2) <paramref name="id"/> is <c>null</c> or an empty string
        /// </exception>
        public void AddConfigurationList(string text, string id)
        {
            // Empty strings are rejected too, and are reported as ArgumentNullException.
            if (string.IsNullOrEmpty(text))
                throw new ArgumentNullException("text");
            if (string.IsNullOrEmpty(id))
                throw new ArgumentNullException("id");

            // For Save, this puts 'New list' at index 0 before the first real list goes in, so
            // real lists follow it.
            AddNewListItem();
            cboExistingList.Items.Add(new JaldeNia.UI.ListItem(text, 0, id));
            // Auto-selects only when this is the first entry in the combo. Example: Load mode,
            // first call, count 1, so it is selected; Save mode with 'New list' inserted, count
            // becomes 2 and selection is left to the Load handler.
            if (cboExistingList.Items.Count == 1)
                cboExistingList.SelectedIndex = 0;
        }

#endregion
#region Utility methods

        /// <summary>
        /// Looks only at index 0, where AddNewListItem and the ShowNewConfigurationListOption
        /// setter place the entry, and compares by reference, so a list with the same text doesn't
        /// count.
        /// </summary>
        private bool IsNewListItemExists()
        {
            if (cboExistingList.Items.Count == 0)
                return false;

            JaldeNia.UI.ListItem item =
                cboExistingList.Items[0] as JaldeNia.UI.ListItem;

            if (item == null)
                return false;

            return item == _newListItem;
        }

        /// <summary>
        /// False when nothing is selected, so an empty selection is treated as a real list for
        /// layout.
        /// </summary>
        private bool IsNewListItemSelected()
        {
            JaldeNia.UI.ListItem item = cboExistingList.SelectedItem as JaldeNia.UI.ListItem;
            if (item == null)
                return false;

            return item == _newListItem;
        }

        /// <summary>
        /// Inserts at most one 'New list' entry, only for Save with both the existing-list and
        /// new-list options shown; called from AddConfigurationList and the Load handler, so the
        /// entry still lands at the top if Operation becomes Save after lists were added.
        /// </summary>
        private void AddNewListItem()
        {
            if (_operation == ListCopyOperation.Save &&
                _showConfigurationListOption &&
                _showNewConfigurationListOption &&
                !IsNewListItemExists())
            {
                cboExistingList.Items.Insert(0, _newListItem);
            }
        }

        /// <summary>
        /// Recomputes positions and sizes from the flags, operation, checked radios and combo
        /// contents, stacking controls top to bottom inside pnlOptions, then fits the panel, the
        /// buttons and the form height.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
                return;

            // Tracks the lowest control so far; the next control is stacked under it and the panel
            // is sized to fit it.
            Control lastBottomControl = null;
            
            // make the message label as wide as the form, and the options panel
            // immediately below it   
            JaldeNia.UI.ControlLayoutHelpers.SetMaximumWidth(lblMessage, ClientSize.Width - lblMessage.Left * 2);
            JaldeNia.UI.ControlLayoutHelpers.OffsetDownFromControlEdge(pnlOptions, lblMessage, 4);
            
            // figure out the size of things
            if (_showConfigurationListOption && cboExistingList.Items.Count > 0)
            {
                // The existing-list block is shown only when the option is enabled and the combo
                // has at least one entry; the radio wraps its text to the panel width minus equal
                // left and right insets.
                JaldeNia.UI.ControlLayoutHelpers.AutosizeMultilineRadiobutton(optExistingList, pnlOptions.ClientSize.Width - optExistingList.Left * 2);

                optExistingList.Visible = true;
                cboExistingList.Visible = true;

                JaldeNia.UI.ControlLayoutHelpers.OffsetDownFromControlEdge(cboExistingList, optExistingList, 0);
                // Indents the combo 25 pixels under its radio and stretches it to the panel's
                // right edge less its right margin. Example: radio at Left 4 in a 355-wide panel
                // gives Left 29 and Width 326 minus that margin.
                cboExistingList.Left = optExistingList.Left + 25;
                cboExistingList.Width = pnlOptions.ClientSize.Width - cboExistingList.Left -
                    cboExistingList.Margin.Right;

                // show export mode controls in an alcove below it if 'Save operation is chosen
                // and an existing configuration list is selected (excluding the 'New list'
                // item)
                if (_operation == ListCopyOperation.Save && optExistingList.Checked &&
                    !IsNewListItemSelected())
                {
                    // The export group sits under the combo with the same indent and width,
                    // separated by the combo's bottom margin plus the group's top margin.
                    grpExportMode.Location = new Point(
                        cboExistingList.Left, cboExistingList.Bottom + cboExistingList.Margin.Bottom +
                        grpExportMode.Margin.Top);

                    grpExportMode.Width = cboExistingList.Width;
                    // The group width is set first because the radios inside wrap to the group's
                    // client width.
                    LayoutExportModeControls();

                    grpExportMode.Visible = true;
                    lastBottomControl = grpExportMode;
                }
                else
                {
                    grpExportMode.Visible = false;
                    lastBottomControl = cboExistingList;
                }

                // 'External file' follows whichever of the combo or the export group ends lowest.
                JaldeNia.UI.ControlLayoutHelpers.OffsetDownFromControlEdge(optExternalFile, lastBottomControl, 0);
            }
            else
            {
                optExistingList.Visible = false;
                cboExistingList.Visible = false;

                // With no existing-list block, 'External file' takes over the top slot.
                optExternalFile.Location = optExistingList.Location;

                grpExportMode.Visible = false;
            }

            // show the export operation controls if 'Save' operation is active and an 'External file'
            // option is checked
            if (_operation == ListCopyOperation.Save && optExternalFile.Checked)
            {
                // 'Existing list' and 'External file' are radio buttons in the same panel, so at
                // most one is checked and the single export group is placed under only one of
                // them; when this branch is skipped, the group keeps the state set above.
                int extX = optExternalFile.Left + 25;
                grpExportMode.Location = new Point(
                    extX, optExternalFile.Bottom + optExternalFile.Margin.Bottom +
                    grpExportMode.Margin.Top);

                grpExportMode.Width = pnlOptions.ClientSize.Width - extX - grpExportMode.Margin.Right;

                LayoutExportModeControls();
                grpExportMode.Visible = true;
                lastBottomControl = grpExportMode;
            }
            else
            {
                // With no export group under it, the next control stacks directly under 'External
                // file'.
                lastBottomControl = optExternalFile;
            }

            JaldeNia.UI.ControlLayoutHelpers.AutosizeMultilineRadiobutton(optExternalFile, pnlOptions.ClientSize.Width - optExternalFile.Left * 2);

            // The clipboard radio, when shown, is the last control, so the panel ends at it;
            // otherwise the panel ends at the lowest control above.
            optClipboard.Visible = _showClipboardOption;
            if (_showClipboardOption)
            {
                JaldeNia.UI.ControlLayoutHelpers.OffsetDownFromControlEdge(optClipboard, lastBottomControl, 0);
                JaldeNia.UI.ControlLayoutHelpers.AutosizeMultilineRadiobutton(optClipboard, pnlOptions.ClientSize.Width - optClipboard.Left * 2);

                JaldeNia.UI.ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlOptions, optClipboard, 0);
            }
            else
            {
                JaldeNia.UI.ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(pnlOptions, lastBottomControl, 0);
            }

            // alight the dialog buttons and fit the dialog size to the options panel size
            JaldeNia.UI.ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnCancel, this, ClientSize.Width - pnlOptions.Right);
            // Cancel keeps the same right-hand gap as the panel, Continue sits to its left, both 4
            // pixels under the panel; the form height then fits the buttons plus 6 pixels.
            JaldeNia.UI.ControlLayoutHelpers.OffsetLeftFromControlEdge(btnContinue, btnCancel, 0);
            JaldeNia.UI.ControlLayoutHelpers.OffsetDownFromControlEdge(btnCancel, pnlOptions, 4);
            btnContinue.Top = btnCancel.Top;

            JaldeNia.UI.ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnContinue, 6);
        }

        /// <summary>
        /// arrange export mode controls
        /// </summary>
        private void LayoutExportModeControls()
        {
            // Overwrite is stacked under Append after Append's text wraps, and the group grows to
            // the lower radio plus 4 pixels.
            JaldeNia.UI.ControlLayoutHelpers.AutosizeMultilineRadiobutton(optAppend, grpExportMode.ClientSize.Width - optAppend.Left * 2);
            JaldeNia.UI.ControlLayoutHelpers.OffsetDownFromControlEdge(optOverwrite, optAppend, 0);
            JaldeNia.UI.ControlLayoutHelpers.AutosizeMultilineRadiobutton(optOverwrite, grpExportMode.ClientSize.Width - optOverwrite.Left * 2);

            JaldeNia.UI.ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpExportMode, optOverwrite, 4);
        }

        /// <summary>
        /// Writes the resource texts for the given operation; for Load the export group texts are
        /// left as they are, since that group is only shown for Save. It marks localization as done
        /// so the Load handler won't run it again.
        /// </summary>
        private void LocalizeUi(ListCopyOperation operation)
        {
            if (operation == ListCopyOperation.Load)
            {
                Text = Properties.Resources.ListImportExportPrompt_Import_Title;
                lblMessage.Text = Properties.Resources.ListImportExportPrompt_Import_Message;

                optExistingList.Text = Properties.Resources.ListImportExportPrompt_Import_Option_ExistingList;
                optExternalFile.Text = Properties.Resources.ListImportExportPrompt_Import_Option_File;
                optClipboard.Text = Properties.Resources.ListImportExportPrompt_Import_Option_Clipboard;
            }
            else if (operation == ListCopyOperation.Save)
            {
                Text = Properties.Resources.ListImportExportPrompt_Export_Title;
                lblMessage.Text = Properties.Resources.ListImportExportPrompt_Export_Message;

                optExistingList.Text = Properties.Resources.ListImportExportPrompt_Export_Option_ExistingList;
                optExternalFile.Text = Properties.Resources.ListImportExportPrompt_Export_Option_File;
                optClipboard.Text = Properties.Resources.ListImportExportPrompt_Export_Option_Clipboard;

                grpExportMode.Text = Properties.Resources.ListImportExportPrompt_Export_Label_Mode;
                optAppend.Text = Properties.Resources.ListImportExportPrompt_Export_Option_Append;
                optOverwrite.Text = Properties.Resources.ListImportExportPrompt_Export_Option_Overwrite;
            }

            btnCancel.Text = Properties.Resources.Button_Cancel;
            btnContinue.Text = Properties.Resources.Button_Continue;          

            _isLocalizeExecuted = true;
        }

#endregion
#region Event handling

        /// <summary>
        /// The combo is only usable while 'Existing list' is checked; wired to all three target
        /// radios in InitializeComponent.
        /// </summary>
        private void OnOptionChanged(object sender, EventArgs e)
        {
            cboExistingList.Enabled = optExistingList.Checked;
        }

        private void OnContinueButtonClicked(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it; the caller then reads the selection
            // properties.
            DialogResult = DialogResult.OK;
        }

        private void OnCancelButtonClicked(object sender, EventArgs e)
        {
            // btnCancel also carries DialogResult.Cancel and is the form's CancelButton, so Esc
            // ends the dialog the same way.
            DialogResult = DialogResult.Cancel;
        }

#endregion
#region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built controls with placeholder texts and positions that LocalizeUi and
        /// LayoutControls replace at run time; optAppend starts checked, which makes Append the
        /// default export mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.pnlOptions = new Panel();
            this.grpExportMode = new GroupBox();
            this.optOverwrite = new RadioButton();
            this.optAppend = new RadioButton();
            this.cboExistingList = new ComboBox();
            this.optClipboard = new RadioButton();
            this.optExternalFile = new RadioButton();
            this.optExistingList = new RadioButton();
            this.btnCancel = new Button();
            this.btnContinue = new Button();
            this.pnlOptions.SuspendLayout();
            this.grpExportMode.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new Point(13, 13);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(50, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Message";
            // 
            // pnlOptions
            // 
            this.pnlOptions.Controls.Add(this.grpExportMode);
            this.pnlOptions.Controls.Add(this.cboExistingList);
            this.pnlOptions.Controls.Add(this.optClipboard);
            this.pnlOptions.Controls.Add(this.optExternalFile);
            this.pnlOptions.Controls.Add(this.optExistingList);
            this.pnlOptions.Location = new Point(13, 30);
            this.pnlOptions.Name = "pnlOptions";
            this.pnlOptions.Size = new Size(355, 130);
            this.pnlOptions.TabIndex = 1;
            // 
            // grpExportMode
            // 
            this.grpExportMode.Controls.Add(this.optOverwrite);
            this.grpExportMode.Controls.Add(this.optAppend);
            this.grpExportMode.Location = new Point(141, 22);
            this.grpExportMode.Name = "grpExportMode";
            this.grpExportMode.Size = new Size(200, 100);
            this.grpExportMode.TabIndex = 2;
            this.grpExportMode.TabStop = false;
            this.grpExportMode.Text = "How to export?";
            // 
            // optOverwrite
            // 
            this.optOverwrite.AutoSize = true;
            this.optOverwrite.Location = new Point(7, 43);
            this.optOverwrite.Name = "optOverwrite";
            this.optOverwrite.Size = new Size(70, 17);
            this.optOverwrite.TabIndex = 1;
            this.optOverwrite.Text = "Overwrite";
            this.optOverwrite.UseVisualStyleBackColor = true;
            // 
            // optAppend
            // 
            this.optAppend.AutoSize = true;
            this.optAppend.Checked = true;
            this.optAppend.Location = new Point(7, 20);
            this.optAppend.Name = "optAppend";
            this.optAppend.Size = new Size(62, 17);
            this.optAppend.TabIndex = 0;
            this.optAppend.TabStop = true;
            this.optAppend.Text = "Append";
            this.optAppend.UseVisualStyleBackColor = true;
            // 
            // cboExistingList
            // 
            this.cboExistingList.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cboExistingList.FormattingEnabled = true;
            this.cboExistingList.Location = new Point(23, 22);
            this.cboExistingList.Name = "cboExistingList";
            this.cboExistingList.Size = new Size(318, 21);
            this.cboExistingList.TabIndex = 1;
            // 
            // optClipboard
            // 
            this.optClipboard.AutoSize = true;
            this.optClipboard.Location = new Point(3, 72);
            this.optClipboard.Name = "optClipboard";
            this.optClipboard.Size = new Size(69, 17);
            this.optClipboard.TabIndex = 4;
            this.optClipboard.TabStop = true;
            this.optClipboard.Text = "Clipboard";
            this.optClipboard.UseVisualStyleBackColor = true;
            this.optClipboard.CheckedChanged += new EventHandler(this.OnOptionChanged);
            // 
            // optExternalFile
            // 
            this.optExternalFile.AutoSize = true;
            this.optExternalFile.Location = new Point(4, 49);
            this.optExternalFile.Name = "optExternalFile";
            this.optExternalFile.Size = new Size(79, 17);
            this.optExternalFile.TabIndex = 3;
            this.optExternalFile.TabStop = true;
            this.optExternalFile.Text = "External file";
            this.optExternalFile.UseVisualStyleBackColor = true;
            this.optExternalFile.CheckedChanged += new EventHandler(this.OnOptionChanged);
            // 
            // optExistingList
            // 
            this.optExistingList.AutoSize = true;
            this.optExistingList.Location = new Point(4, 4);
            this.optExistingList.Name = "optExistingList";
            this.optExistingList.Size = new Size(76, 17);
            this.optExistingList.TabIndex = 0;
            this.optExistingList.TabStop = true;
            this.optExistingList.Text = "Existing list";
            this.optExistingList.UseVisualStyleBackColor = true;
            this.optExistingList.CheckedChanged += new EventHandler(this.OnOptionChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(256, 168);
            this.btnCancel.Margin = new Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(112, 26);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.OnCancelButtonClicked);
            // 
            // btnContinue
            // 
            this.btnContinue.Location = new Point(136, 168);
            this.btnContinue.Margin = new Padding(4);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new Size(112, 26);
            this.btnContinue.TabIndex = 1;
            this.btnContinue.Text = "Continue";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new EventHandler(this.OnContinueButtonClicked);
            // 
            // ListImportExportPromptDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(380, 201);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.pnlOptions);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListImportExportPromptDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Load / save list";
            this.pnlOptions.ResumeLayout(false);
            this.pnlOptions.PerformLayout();
            this.grpExportMode.ResumeLayout(false);
            this.grpExportMode.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

#endregion
#region Nested types

        /// <summary>
        /// Caller-supplied text overrides for the dialog's controls; unset properties read as empty
        /// strings, and ApplyToUi copies only non-empty ones, so those leave the resource text in
        /// place.
        /// </summary>
        public class UiStrings
        {
            /// <summary>
            /// The owning dialog; as a nested class this can write the dialog's private controls
            /// directly.
            /// </summary>
            ListImportExportPromptDlg _form;
            string _message;
            string _existingListOption;
            string _externalFileOption;
            string _clipboardOption;
            string _exportModePrompt;
            string _exportAppendOption;
            string _exportOverwriteOption;

            public UiStrings(ListImportExportPromptDlg parent)
            {
                _form = parent;
            }

            public string Message
            {
                get
                {
                    return _message ?? string.Empty;
                }
                set
                {
                    _message = value;
                }
            }

            public string ExistingListOption
            {
                get
                {
                    return _existingListOption ?? string.Empty;
                }
                set
                {
                    _existingListOption = value;
                }
            }
            
            public string ExternalFileOption
            {
                get
                {
                    return _externalFileOption ?? string.Empty;
                }
                set
                {
                    _externalFileOption = value;
                }
            }
            
            public string ClipboardOption
            {
                get
                {
                    return _clipboardOption ?? string.Empty;
                }
                set
                {
                    _clipboardOption = value;
                }
            }

            public string ExportModePrompt
            {
                get
                {
                    return _exportModePrompt ?? string.Empty;
                }
                set
                {
                    _exportModePrompt = value;
                }
            }

            public string ExportAppendOption
            {
                get
                {
                    return _exportAppendOption ?? string.Empty;
                }
                set
                {
                    _exportAppendOption = value;
                }
            }

            public string ExportOverwriteOption
            {
                get
                {
                    return _exportOverwriteOption ?? string.Empty;
                }
                set
                {
                    _exportOverwriteOption = value;
                }
            }

            /// <summary>
            /// Call after setting Operation, since that setter's LocalizeUi would overwrite these
            /// texts; calling it before the dialog is shown lets the Load handler's layout wrap the
            /// radios to the new texts. The title and button texts are not overridden here.
            /// </summary>
            public void ApplyToUi()
            {
                if (!string.IsNullOrEmpty(Message))
                    _form.lblMessage.Text = Message;
                
                if (!string.IsNullOrEmpty(ExistingListOption))
                    _form.optExistingList.Text = ExistingListOption;

                if (!string.IsNullOrEmpty(ExternalFileOption))
                    _form.optExternalFile.Text = ExternalFileOption;
                
                if (!string.IsNullOrEmpty(ClipboardOption))
                    _form.optClipboard.Text = ClipboardOption;
                
                if (!string.IsNullOrEmpty(ExportModePrompt))
                    _form.grpExportMode.Text = ExportModePrompt;
                
                if (!string.IsNullOrEmpty(ExportAppendOption))
                    _form.optAppend.Text = ExportAppendOption;
                
                if (!string.IsNullOrEmpty(ExportOverwriteOption))
                    _form.optOverwrite.Text = ExportOverwriteOption;
            }
        }
#endregion
    }
}
