/*
 * Provides a modal dialog for editing one hide/unhide search item, either plain text with
 * whole-word and wildcard options or a regular expression with an optional capturing group.
 * Callers assign TextItem to load the controls, show the dialog, and after an OK result read
 * TextItem back as a new SimpleFormattableTextItem built from the control states. Every edit of
 * the find text or the text/regex choice goes through UpdateRegexUI. It tries to compile the
 * pattern, shows or hides the warnings, and rebuilds the capturing-group combo box, whose first
 * entry is always a "not selected" prompt. The shared _ignoreEvents flag lets code change controls
 * without the change handlers reacting, and LayoutControls does nothing until the Load event has
 * run.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Win32;

using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Closing with OK requires non-blank find text, so the TextItem getter only returns null when
    /// the caller reads it after a cancel or before any text is entered.
    /// </summary>
    internal class HideUnhideTextItemEditor: Form
    {
        /// <summary>
        /// Set only in the Load handler. Until then LayoutControls returns at once, so resize
        /// events raised during construction or by the TextItem setter do no layout work.
        /// </summary>
        private bool _isFormLoaded;
        /// <summary>
        /// While true, the option-change, capturing-group-checkbox and find-box-resize handlers
        /// return early. OnFindWhatTextChanged does not check it, so text set by code still
        /// revalidates the regex.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// The first switch to Regex mode forces Match case on and then clears this flag. The
        /// TextItem setter clears it too, so a loaded item keeps its saved case setting.
        /// </summary>
        private bool _setCaseSensitiveForRegex = true;

        #region Constructor and destructor

        public HideUnhideTextItemEditor()
        {
            InitializeComponent();

            try
            {
                // Handlers that check the flag ignore any events the search box raises while it
                // applies these settings.
                _ignoreEvents = true;
                txtFindWhat.SetRegistrySettings(AppProperties.ItemEditorExpressionFontSizeRegValueName,
                                                AppProperties.GeneralSettingsRegKeyPath, RegistryHive.CurrentUser);
            }
            finally
            {
                _ignoreEvents = false;
            }

            // The flag is set first so LayoutControls actually runs. UpdateRegexUI then validates
            // any text the TextItem setter loaded, and the checkbox handler sets the combo's
            // enabled state to match.
            Load += delegate(object sender, EventArgs args)
                    {
                        try
                        {
                            _isFormLoaded = true;
                            LayoutControls();
                            UpdateRegexUI();
                            OnCapturingGroupCheckboxCheckedImpl();

                            CommonControlHelpers.ConfigureTooltipControl(toolTip1, true);
                        }
                        catch (Exception ex)
                        {
                            AppExceptionHandler.HandleException(ex);
                        }
                    };

            // Focus is set in Shown rather than Load because the control must be visible to accept
            // focus.
            Shown += delegate(object sender, EventArgs args)
            {
                txtFindWhat.Focus();
            };


            // Replaces the designer's placeholder texts with resource strings. This must happen
            // before Load, because LayoutControls sizes the controls from their texts.
            LocalizeUi();

            // Make the OK button bold
            btnOK.Font = new Font(Font, FontStyle.Bold);
        }

        #endregion


        #region Public interface

        public SimpleFormattableTextItem TextItem
        {
            get
            {
                // Blank or whitespace-only text yields null, but non-blank text is stored
                // untrimmed, with leading and trailing spaces kept. The description is trimmed.
                string findWhat = txtFindWhat.Text;
                if (findWhat.Trim() == string.Empty)
                {
                    // Text string is required, so return null if the string is invalid
                    return null;
                }

                var retVal = new SimpleFormattableTextItem();
                retVal.Name = txtDescription.Text.Trim();
                retVal.Text = findWhat;

                // Get search options
                if (optRegex.Checked)
                {
                    // Regex items always clear whole-words and wildcards, whatever state those
                    // hidden checkboxes still hold from Text mode.
                    retVal.Type = SearchableTextItemType.RegularExpression;
                    retVal.FindWholeWords = false;
                    retVal.UseWordWildcards = false;

                    retVal.CapturingGroupIndex = GetSelectedCapturingGroup();

                    // An entry marked invalid still parses to its number. For example, pattern
                    // "(a)(b)" loaded with group 3 shows a "3" entry with the invalid suffix, and
                    // the item is saved with index 0, meaning the whole match.
                    if (retVal.CapturingGroupIndex > 0 && !IsSelectedCapturingGroupValid())
                    {
                        retVal.CapturingGroupIndex = 0;
                    }
                }
                else
                {
                    // CapturingGroupIndex is not assigned here, so it keeps whatever a new
                    // SimpleFormattableTextItem starts with.
                    retVal.Type = SearchableTextItemType.Text;
                    retVal.FindWholeWords = chkWholeWords.Checked;
                    retVal.UseWordWildcards = chkWildcards.Checked;
                }
                // Taken in both modes, even while the checkbox is disabled because wildcards are
                // on.
                retVal.CaseSentitive = chkCaseSensitive.Checked;

                return retVal;
            }

            set
            {
                // A null assignment leaves the dialog unchanged.
                if (value == null)
                {
                    return;
                }

                _setCaseSensitiveForRegex = false;

                try
                {
                    // Suppresses the option-change handler, which would otherwise run layout and
                    // force case sensitivity. For that reason the search box mode is pushed
                    // explicitly in each branch below.
                    _ignoreEvents = true;
                    txtDescription.Text = value.Name;
                    // TextChanged fires UpdateRegexUI here with whatever mode the radios currently
                    // show, before the type below is applied.
                    txtFindWhat.Text = value.Text;
                    chkCaseSensitive.Checked = value.CaseSentitive;

                    if (value.Type == SearchableTextItemType.RegularExpression)
                    {
                        optRegex.Checked = true;
                        txtFindWhat.Mode = SearchExpressionTextBoxMode.Regex;
                        // Only the checkbox is set now. The actual group number is handed to
                        // UpdateRegexUI after the flag is cleared, which rebuilds the combo and
                        // selects it.
                        chkCapturingGroup.Checked = value.CapturingGroupIndex > 0;
                    }
                    else
                    {
                        optText.Checked = true;
                        txtFindWhat.Mode = SearchExpressionTextBoxMode.Text;

                        chkWholeWords.Checked = value.FindWholeWords;
                        chkWildcards.Checked = value.UseWordWildcards;
                    }
                }
                finally
                {
                    _ignoreEvents = false;
                }


                // In Text mode this call only hides the warnings, because the group list is
                // touched only when optRegex is checked.
                UpdateRegexUI(value.CapturingGroupIndex);
            }
        }

        /// <summary>
        /// Read only by the help button; when null, help opens against a new HideUnhideToolWord.
        /// </summary>
        public LicensedToolBase CallingTool { get; set; }

        #endregion


        #region Auxilary functions

        /// <summary>
        /// A positive newCapturingGroupIndex overrides the combo's current selection as the group
        /// to keep selected. With no pattern to check (Text mode, or a blank regex), the list is
        /// reset to the prompt plus that group marked invalid. A pattern that fails to compile
        /// shows both warnings and gets the same default list. A valid pattern rebuilds the list
        /// from its groups when the group option is on or a group was requested, and otherwise
        /// trims the list back to the prompt alone.
        /// </summary>
        private void UpdateRegexUI(int newCapturingGroupIndex = 0)
        {
            try
            {
                string findWhat = txtFindWhat.Text;
                bool validateRegex = optRegex.Checked && !string.IsNullOrWhiteSpace(findWhat);

                if (!validateRegex)
                {
                    // No warning to display, hide everything
                    lblWarning.Visible = false;
                    // The group warning is hidden here even if FillCapturingGroupListDefault adds
                    // an invalid entry below.
                    picCapturingGroupWarning.Visible = false;
                    if (optRegex.Checked)
                    {
                        FillCapturingGroupListDefault(newCapturingGroupIndex);
                    }
                }
                else
                {
                    bool isRegexValid = true;
                    bool isSelectedCapturingGroupValid = true;
                    try
                    {
                        // The Regex constructor throws ArgumentException for a malformed pattern
                        // such as "(a". It is compiled without options, so the case setting does
                        // not affect validation.
                        var regex = new Regex(findWhat);
                        if (chkCapturingGroup.Checked || newCapturingGroupIndex > 0)
                        {
                            FillCapturingGroupList(regex, out isSelectedCapturingGroupValid, newCapturingGroupIndex);
                        }
                        else if (cboCapturingGroup.Items.Count == 0)
                        {
                            AddCapturingGroupSelectPrompt();
                            cboCapturingGroup.SelectedIndex = 0;
                        }
                        else if (cboCapturingGroup.Items.Count > 1)
                        {
                            // Remove all groups from the list
                            cboCapturingGroup.SelectedIndex = 0;
                            // Index 0 is selected before removing so the selection never points at
                            // a removed entry. The loop runs from the end to keep the remaining
                            // indices stable, and the prompt at index 0 stays.
                            for (int i = cboCapturingGroup.Items.Count - 1; i > 0; i--)
                            {
                                cboCapturingGroup.Items.RemoveAt(i);
                            }
                        }
                    }
                    catch(ArgumentException)
                    {
                        isRegexValid = false;
                        isSelectedCapturingGroupValid = false;
                        FillCapturingGroupListDefault(newCapturingGroupIndex);
                    }

                    lblWarning.Visible = !isRegexValid;
                    // The group warning shows both for an invalid pattern and for a selected group
                    // the pattern does not define.
                    picCapturingGroupWarning.Visible = !isSelectedCapturingGroupValid;
                }
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        // filling capturing groups and setting the newly selected element using previously selected element and parameter
        private void FillCapturingGroupList(string regexText, out bool selectedItemValid, int newCapturingGroupIndex = 0)
        {
            // Defaults to false so that a pattern that fails to compile reports an invalid
            // selection.
            selectedItemValid = false;

            try
            {
                var regex = new Regex(regexText);
                FillCapturingGroupList(regex, out selectedItemValid, newCapturingGroupIndex);
            }
            catch (ArgumentException)
            {
                FillCapturingGroupListDefault(newCapturingGroupIndex);
            }
        }

        // filling capturing groups and setting the newly selected element using previously selected element and parameter
        private void FillCapturingGroupList(Regex regex, out bool selectedItemValid, int newCapturingGroupIndex = 0)
        {
            // Starts as valid and turns false only when the wanted group is missing from the
            // pattern.
            selectedItemValid = true;

            // Read before the combo is cleared, because GetSelectedCapturingGroup reads the
            // current combo selection.
            int previouslySelectedCapturingGroup =
                newCapturingGroupIndex > 0 ? newCapturingGroupIndex : GetSelectedCapturingGroup();
            // GetGroupNumbers returns the numbers in ascending order with 0 first. Named groups
            // get numbers after unnamed ones, so "(a)(?<x>b)" gives [0,1,2], and "(?<5>a)" gives
            // [0,5].
            int[] groupNumbers = regex.GetGroupNumbers();
            int newcboCapturingGroupindex = 0;

            cboCapturingGroup.Items.Clear();
            AddCapturingGroupSelectPrompt();

            if (groupNumbers.Length > 0)
            {
                // Add all capturing groups, except "0" which matches all the expression
                for (int i = 1; i < groupNumbers.Length; i++)
                {
                    // Combo index i matches groupNumbers[i] because the prompt occupies index 0
                    // and group 0 is skipped. So for [0,5], "5" sits at combo index 1.
                    int capturingGroupIndex = groupNumbers[i];
                    if (previouslySelectedCapturingGroup == capturingGroupIndex)
                    {
                        newcboCapturingGroupindex = i;
                    }

                    cboCapturingGroup.Items.Add(new ListItem(GetCapturingGroupName(capturingGroupIndex), capturingGroupIndex));
                }
            }

            // If the previously selected group is wrong, add it with a warning
            if (newcboCapturingGroupindex == 0 && previouslySelectedCapturingGroup > 0)
            {
                // The missing group is kept visible, with the invalid suffix, so the user's choice
                // is not silently lost. For example, with pattern "(a)" and group 2 wanted, the
                // list becomes the prompt, "1", and "2" plus the suffix, and that last entry is
                // selected.
                cboCapturingGroup.Items.Add(new ListItem(
                    GetCapturingGroupName(previouslySelectedCapturingGroup) +
                    " " +
                    Resources.FindReplace_ItemEditor_CapturingGroupInvalid,
                    previouslySelectedCapturingGroup));
                selectedItemValid = false;
                cboCapturingGroup.SelectedIndex = cboCapturingGroup.Items.Count - 1;
            }
            else
            {
                cboCapturingGroup.SelectedIndex = newcboCapturingGroupindex;
            }
        }

        // filling default capturing group and setting the newly selected element using previously selected element and parameter
        private void FillCapturingGroupListDefault(int newCapturingGroupIndex = 0)
        {
            // Used when no pattern can be checked. Any wanted group is re-added with the invalid
            // suffix because it cannot be confirmed. For example, with pattern "(a" and group 1
            // selected, the list becomes the prompt and "1" plus the suffix.
            int previouslySelectedCapturingGroup =
                newCapturingGroupIndex > 0 ? newCapturingGroupIndex : GetSelectedCapturingGroup();

            if (cboCapturingGroup.Items.Count == 0)
            {
                AddCapturingGroupSelectPrompt();
            }
            else if (cboCapturingGroup.Items.Count > 1)
            {
                // Remove all groups from the list
                cboCapturingGroup.SelectedIndex = 0;
                for (int i = cboCapturingGroup.Items.Count - 1; i > 0; i--)
                {
                    cboCapturingGroup.Items.RemoveAt(i);
                }
            }

            if (previouslySelectedCapturingGroup > 0)
            {
                cboCapturingGroup.Items.Add(new ListItem(
                GetCapturingGroupName(previouslySelectedCapturingGroup) + " " + Resources.FindReplace_ItemEditor_CapturingGroupInvalid,
                previouslySelectedCapturingGroup));
                cboCapturingGroup.SelectedIndex = cboCapturingGroup.Items.Count - 1;
            }
            else
            {
                cboCapturingGroup.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// The display text is just the number. GetSelectedCapturingGroup parses the leading digits
        /// back out of this text, so both must keep the same format.
        /// </summary>
        private string GetCapturingGroupName(int capturingGroupIndex)
        {
            return capturingGroupIndex.ToString();
        }

        /// <summary>
        /// Returns 0 when the group option is off or the prompt is selected. Otherwise it returns
        /// the leading digits of the entry text, so "12" followed by the invalid suffix gives 12. A
        /// digit run too large for an int fails TryParse and gives 0.
        /// </summary>
        private int GetSelectedCapturingGroup()
        {
            if (!chkCapturingGroup.Checked)
            {
                return 0;
            }

            if (cboCapturingGroup.SelectedIndex == 0)
            {
                // No capturing group was selected
                return 0;
            }

            int retVal = 0;
            var selectedItem = cboCapturingGroup.SelectedItem as ListItem;
            if (selectedItem != null && !string.IsNullOrEmpty(selectedItem.Text))
            {
                Match match = Regex.Match(selectedItem.Text, @"^\d+");
                if (match.Success)
                {
                    string numValue = match.Value;
                    if (int.TryParse(numValue, out retVal))
                    {
                        if (retVal < 0)
                        {
                            // Reset invalid values to zero
                            retVal = 0;
                        }
                    }
                    else
                    {
                        retVal = 0;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// The option being off and the prompt being selected both count as valid. Otherwise the
        /// entry is invalid exactly when its text contains the suffix that the Fill methods append,
        /// matched with ordinal comparison.
        /// </summary>
        private bool IsSelectedCapturingGroupValid()
        {
            if (!chkCapturingGroup.Checked)
            {
                // capturing group option is not checked
                return true;
            }

            if (cboCapturingGroup.SelectedIndex == 0)
            {
                // No capturing group was selected
                return true;
            }

            var selectedItem = cboCapturingGroup.SelectedItem as ListItem;
            return selectedItem != null &&
                   !string.IsNullOrEmpty(selectedItem.Text) &&
                   selectedItem.Text.IndexOf(Resources.FindReplace_ItemEditor_CapturingGroupInvalid, StringComparison.Ordinal) == -1;
        }

        /// <summary>
        /// All selection logic assumes this prompt sits at index 0 with value 0.
        /// </summary>
        private void AddCapturingGroupSelectPrompt()
        {
            cboCapturingGroup.Items.Add(new ListItem(Resources.FindReplace_ItemEditor_CapturingGroupNotSelected, 0));
        }

        #endregion


        #region UI helpers

        /// <summary>
        /// Each OffsetDown call positions a control under the one above it, so the steps must run
        /// top to bottom. The width of txtDescription, set first, drives most of the other widths.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
            {
                return;
            }

            txtDescription.Width = ClientSize.Width - txtDescription.Left - txtDescription.Margin.Right;

            // Main options
            int radioButtonMaxWidth;
            {
                Size pnlTypeSize = pnlType.ClientSize;
                // Each radio button gets half the panel width, less its icon's width and the
                // margins. With the designer's panel width of 431 that is 215 minus 16 and the
                // margins.
                radioButtonMaxWidth = pnlTypeSize.Width/2 -
                                      picText.Width - picText.Margin.Left - picText.Margin.Right -
                                      optText.Margin.Left - optText.Margin.Right;

                pnlType.Width = txtDescription.Width;

                picText.Left = picText.Margin.Left;
                picRegex.Width = picText.Width;
                ControlLayoutHelpers.OffsetRightFromControlEdge(optText, picText, 0);
                ControlLayoutHelpers.AutosizeSinglelineRadiobutton(optText, radioButtonMaxWidth);

                // The regex icon starts at the panel's horizontal midpoint, splitting the row into
                // two halves.
                picRegex.Left = pnlType.ClientSize.Width/2;
                ControlLayoutHelpers.OffsetRightFromControlEdge(optRegex, picRegex, 0);
                ControlLayoutHelpers.AutosizeSinglelineRadiobutton(optRegex, radioButtonMaxWidth);
            }
            // Search expression box
            ControlLayoutHelpers.SetMaximumWidth(lblFindWhat, ClientSize.Width - lblFindWhat.Left*2);
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblFindWhat, pnlType);

            ControlLayoutHelpers.OffsetDownFromControlEdge(txtFindWhat, lblFindWhat);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnInsert, txtDescription.Width/2);
            btnInsert.Height = txtFindWhat.Height;
            // Right-aligns the Insert button with the description box and gives it the same top
            // and height as the find box.
            btnInsert.Location = new Point(txtDescription.Right - btnInsert.Width - btnInsert.Margin.Left, txtFindWhat.Top);

            try
            {
                // Setting this width raises the find box's Resize event, whose handler calls
                // LayoutControls again. The flag stops that recursion.
                _ignoreEvents = true;
                txtFindWhat.Width = txtDescription.Width - btnInsert.Width - btnInsert.Margin.Left - txtFindWhat.Margin.Right;
            }
            finally
            {
                _ignoreEvents = false; 
            }

            // Expression warning, if needed
            ControlLayoutHelpers.SetMaximumWidth(lblWarning, ClientSize.Width - lblWarning.Left * 2);
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblWarning, txtFindWhat);

            // Search options
            ControlLayoutHelpers.OffsetDownFromControlEdge(grpSearchOptions, lblWarning);
            grpSearchOptions.Width = txtDescription.Width;

            // Each mode shows only its own options. The group warning icon is hidden in both
            // branches, and UpdateRegexUI, which always runs after layout, sets its real
            // visibility.
            if (optText.Checked)
            {
                chkWholeWords.Visible = true;
                chkWildcards.Visible = true;
                chkCapturingGroup.Visible = false;
                cboCapturingGroup.Visible = false;
                picCapturingGroupWarning.Visible = false;

                // Whole words shares the Match case row, starting at the group box's midpoint.
                chkWholeWords.Location = new Point(grpSearchOptions.ClientSize.Width / 2, chkCaseSensitive.Top);
                ControlLayoutHelpers.OffsetDownFromControlEdge(chkWildcards, chkCaseSensitive);
                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpSearchOptions, chkWildcards, 8);
            }
            else
            {
                chkCapturingGroup.Visible = true;
                cboCapturingGroup.Visible = true;
                picCapturingGroupWarning.Visible = false;
                chkWholeWords.Visible = false;
                chkWildcards.Visible = false;

                ControlLayoutHelpers.AutosizeMultilineCheckbox(chkCapturingGroup, grpSearchOptions.ClientSize.Width - chkCapturingGroup.Left);
                ControlLayoutHelpers.OffsetDownFromControlEdge(chkCapturingGroup, chkCaseSensitive);
                ControlLayoutHelpers.OffsetDownFromControlEdge(cboCapturingGroup, chkCapturingGroup);
                picCapturingGroupWarning.Top = cboCapturingGroup.Top;
                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpSearchOptions, cboCapturingGroup, 8);
            }

            // Description
            ControlLayoutHelpers.SetMaximumWidth(lblDescription, ClientSize.Width - lblDescription.Left * 2);
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblDescription, grpSearchOptions);
            ControlLayoutHelpers.OffsetDownFromControlEdge(txtDescription, lblDescription);

            // OK and Cancel buttons
            ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnCancel, this, ClientSize.Width - txtDescription.Right);
            ControlLayoutHelpers.OffsetLeftFromControlEdge(btnOK, btnCancel);
            ControlLayoutHelpers.OffsetDownFromControlEdge(btnCancel, txtDescription, 4);
            btnHelp.Top = btnOK.Top = btnCancel.Top;
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnOK, 6);
        }

        private void LocalizeUi()
        {
            try
            {
                Text = Resources.HideUnhide_ItemEditor_Title;
                lblDescription.Text = Resources.FindReplace_ItemEditor_ItemDescription;
                lblFindWhat.Text = Resources.FindReplace_ItemEditor_FindWhat;
                grpSearchOptions.Text = Resources.FindReplace_ItemEditor_SearchOptions;
                optRegex.Text = Resources.FindReplace_ItemEditor_TypeRegex;
                optText.Text = Resources.FindReplace_ItemEditor_TypeText;
                btnInsert.Text = Resources.FindReplace_ItemEditor_Button_Insert;
                lblWarning.Text = Resources.FindReplace_ItemEditor_RegexWarning;
                chkCapturingGroup.Text = Resources.FindReplace_ItemEditor_CapturingGroupLabel;

                chkCaseSensitive.Text = Resources.FindReplace_Option_MatchCase;
                chkWholeWords.Text = Resources.FindReplace_Option_WholeWords;
                chkWildcards.Text = Resources.FindReplace_Option_WordWildcards;

                btnOK.Text = Resources.Button_OK;
                btnCancel.Text = Resources.Button_Cancel;

                toolTip1.SetWrappedTooltip(optRegex, Resources.FindReplace_ItemEditor_TypeRegex_Tooltip);
                toolTip1.SetWrappedTooltip(optText, Resources.FindReplace_ItemEditor_TypeText_Tooltip);
                toolTip1.SetWrappedTooltip(btnHelp, Resources.Button_Help_Tooltip);
                toolTip1.SetWrappedTooltip(chkCapturingGroup, Resources.FindReplace_ItemEditor_CapturingGroup_Tooltip);
                toolTip1.SetWrappedTooltip(btnInsert, Resources.FindReplace_ItemEditor_Tooltip_InsertButton);

                // Configure tooltips manually, because the designer doesn't deal well with several tooltips attached to the same form
                txtFindWhat.LocalizableStrings.IncreaseFontSizeButtonTip = Resources.FindReplace_ItemEditor_Tooltip_IncreaseFontSize;
                txtFindWhat.LocalizableStrings.DecreaseFontSizeButtonTip = Resources.FindReplace_ItemEditor_Tooltip_DecreaseFontSize;
                txtFindWhat.ToolTipControl = toolTip1;
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion


        #region Insert search options symbols

        /// <summary>
        /// The menu tag is mapped by AppFindReplaceHelpers according to the wildcard and text-mode
        /// settings, and the result replaces the find box's current selection.
        /// </summary>
        private void InsertSpecialSymbol(string symbol)
        {
            if (string.IsNullOrEmpty(symbol))
            {
                return;
            }

            string findReplaceSymbol = AppFindReplaceHelpers.GetFindReplaceSymbol(symbol, chkWildcards.Checked,
                                                                                  optText.Checked, false);

            txtFindWhat.SelectedText = findReplaceSymbol;
        }

        #endregion

        #region Event handlers

        private void OnInsertButtonClickImpl()
        {
            // The menu is rebuilt for the current mode before each showing, then placed directly
            // under the Insert button.
            AppFindReplaceHelpers.ConfigureInsertFindReplaceSymbolPopupMenu(mnuInsertSpecialChar,
                                                                            chkWildcards.Checked, optText.Checked,
                                                                            false, false);

            mnuInsertSpecialChar.Show(this, new Point(btnInsert.Left, btnInsert.Bottom));
        }

        private void OnInsertSymbolMenuItemClickedImpl(ToolStripItemClickedEventArgs e)
        {
            ToolStripItem clickedMenuItem = e.ClickedItem;
            if (clickedMenuItem != null)
            {
                // Menu items whose Tag is not a string are ignored.
                var symbol = clickedMenuItem.Tag as string;
                if (symbol != null)
                {
                    InsertSpecialSymbol(symbol);
                }
            }
        }

        /// <summary>
        /// Both radio buttons use this handler, so one switch runs it twice: once for the radio
        /// being unchecked and once for the one being checked.
        /// </summary>
        private void OnTextRegexOptionCheckedChangedImpl()
        {
            if (_ignoreEvents)
            {
                return;
            }

            bool useTextMode = optText.Checked;
            chkWholeWords.Visible = useTextMode;
            chkWildcards.Visible = useTextMode;
            // The warning icon is shown here in Regex mode, but LayoutControls hides it and
            // UpdateRegexUI then decides.
            chkCapturingGroup.Visible = cboCapturingGroup.Visible = picCapturingGroupWarning.Visible = !useTextMode;

            // Forces case sensitivity only on the first switch to Regex, and never after an item
            // has been loaded.
            if (_setCaseSensitiveForRegex && optRegex.Checked)
            {
                chkCaseSensitive.Checked = true;
                _setCaseSensitiveForRegex = false;
            }

            // Recomputes which checkboxes are enabled, since the wildcard rule applies only in
            // Text mode.
            OnUseWildcardsCheckboxCheckedImpl();

            txtFindWhat.Mode = useTextMode ? SearchExpressionTextBoxMode.Text : SearchExpressionTextBoxMode.Regex;

            LayoutControls();
            OnCapturingGroupCheckboxCheckedImpl();
            UpdateRegexUI();
        }

        private void OnSaveButtonClickImpl()
        {
            // Blank find text keeps the dialog open with the focus back in the find box.
            if (txtFindWhat.Text.Trim() == String.Empty)
            {
                // The text is markup naming the field: a plain message box drops the tags and breaks the line at <br/>.
                MessageBox.Show(Regex.Replace(String.Format(Resources.Warning_EmptyTextbox, lblFindWhat.Text.TrimEnd(':')), "<[^>]*>",
                    m => m.Value == "<br/>" ? Environment.NewLine : ""), Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                txtFindWhat.Focus();
				return;
			}

            // A capturing group that the pattern lacks can still be saved if the user answers Yes.
            // The TextItem getter then stores index 0 for it.
            if (optRegex.Checked && chkCapturingGroup.Checked)
            {
                // Validate the selected capturing group
                int selectedCapturingGroupIndex = GetSelectedCapturingGroup();
                if (selectedCapturingGroupIndex > 0 && !IsSelectedCapturingGroupValid())
                {
                    // Could not match the selected capturing group to the regex, prompt about this
                    DialogResult result = MessageBox.Show(Resources.FindReplace_ItemEditor_InvalidCapturingGroupWarning,
                                                          Resources.AppTitle, MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.Warning);
                    if (result == DialogResult.No)
                    {
                        cboCapturingGroup.Focus();
                        // Do not proceed any further
                        return;
                    }
                }

            }
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// In Text mode, wildcards disable whole words and Match case. The checked values stay as
        /// they are and are still saved.
        /// </summary>
        private void OnUseWildcardsCheckboxCheckedImpl()
        {
            if (optRegex.Checked)
            {
                chkWholeWords.Enabled = true;
                chkCaseSensitive.Enabled = true;
                return;
            }

            chkWholeWords.Enabled = !chkWildcards.Checked;
            chkCaseSensitive.Enabled = !chkWildcards.Checked;
        }

        /// <summary>
        /// Runs on every edit, including text set by code, because this handler ignores
        /// _ignoreEvents.
        /// </summary>
        private void OnFindWhatTextChangedImpl()
        {
            UpdateRegexUI();
        }

        /// <summary>
        /// Unchecking only disables the combo. Its entries remain, but GetSelectedCapturingGroup
        /// returns 0 while the box is unchecked. Checking rebuilds the list.
        /// </summary>
        private void OnCapturingGroupCheckboxCheckedImpl()
        {
            if (_ignoreEvents)
            {
                return;
            }

            bool isCheckboxChecked = chkCapturingGroup.Checked;

            cboCapturingGroup.Enabled = isCheckboxChecked;

            if (isCheckboxChecked)
            {
                UpdateRegexUI();
            }
        }

        private void OnCapturingGroupSelectedIndexChangedImpl()
        {
        }

        #endregion


        #region Event handler wrappers

        /// <summary>
        /// The designer also gives btnCancel a Cancel DialogResult.
        /// </summary>
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Each wrapper passes exceptions from its handler to AppExceptionHandler so they do not
        /// escape the event.
        /// </summary>
        private void OnInsertButtonClick(object sender, EventArgs e)
        {
            try
            {
                OnInsertButtonClickImpl();
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnInsertSymbolMenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                OnInsertSymbolMenuItemClickedImpl(e);
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnUseWildcardsCheckboxChecked(object sender, EventArgs e)
        {
            try
            {
                OnUseWildcardsCheckboxCheckedImpl();
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnFindWhatTextChanged(object sender, EventArgs e)
        {
            try
            {
                OnFindWhatTextChangedImpl();
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnTextRegexOptionCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                OnTextRegexOptionCheckedChangedImpl();
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnSaveButtonClick(object sender, EventArgs e)
        {
            try
            {
                OnSaveButtonClickImpl();
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnCapturingGroupCheckboxChecked(object sender, EventArgs e)
        {
            try
            {
                OnCapturingGroupCheckboxCheckedImpl();
            }
            catch(Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnCapturingGroupSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                OnCapturingGroupSelectedIndexChangedImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnHelpButtonClicked(object sender, EventArgs e)
        {
            // Help needs a tool instance, so a new HideUnhideToolWord is used when the caller set
            // none.
            LicensedToolBase tool = CallingTool;
            if (tool == null)
            {
                tool = new HideUnhideToolWord();
            }

            AppHelpers.OpenHelp(tool, "#ItemEditor");
        }

        /// <summary>
        /// A resize from outside LayoutControls triggers a full relayout. Resizes caused by
        /// LayoutControls itself are skipped through the flag.
        /// </summary>
        private void OnFindWhatTextBoxResize(object sender, EventArgs e)
        {
            if (_ignoreEvents)
            {
                return;
            }

            LayoutControls();
        }

        #endregion

        #region Designer-generated code

        /// <summary>
        /// The components container owns the insert-symbol context menu, which was created with it.
        /// </summary>
        protected override void Dispose(bool disposing) 
        {
            if (disposing && (components != null)) 
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private IContainer components;
        private Panel pnlType;
        private RadioButton optRegex;
        private RadioButton optText;
        private PictureBox picText;
        private PictureBox picRegex;
        private TextBox txtDescription;
        private Label lblDescription;
        private Label lblFindWhat;
        private SearchExpressionTextBox txtFindWhat;
        private Button btnInsert;
        private CheckBox chkCaseSensitive;
        private GroupBox grpSearchOptions;
        private CheckBox chkWholeWords;
        private CheckBox chkWildcards;
        private ContextMenuStrip mnuInsertSpecialChar;
        private Button btnCancel;
        private Button btnOK;
        private ImageLabel lblWarning;
        private CheckBox chkCapturingGroup;
        private ComboBox cboCapturingGroup;
        private PictureBox picCapturingGroupWarning;
        private Button btnHelp;
        private WordWrappedTooltip toolTip1;

        /// <summary>
        /// optText starts checked, so a new dialog opens in Text mode. AcceptButton makes Enter run
        /// the save checks. chkCapturingGroup is not AutoSize, so LayoutControls sizes it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            pnlType = new System.Windows.Forms.Panel();
            picRegex = new System.Windows.Forms.PictureBox();
            picText = new System.Windows.Forms.PictureBox();
            optRegex = new System.Windows.Forms.RadioButton();
            optText = new System.Windows.Forms.RadioButton();
            txtDescription = new System.Windows.Forms.TextBox();
            lblDescription = new System.Windows.Forms.Label();
            lblFindWhat = new System.Windows.Forms.Label();
            txtFindWhat = new JaldeNia.UI.SearchExpressionTextBox();
            btnInsert = new System.Windows.Forms.Button();
            chkCaseSensitive = new System.Windows.Forms.CheckBox();
            grpSearchOptions = new System.Windows.Forms.GroupBox();
            picCapturingGroupWarning = new System.Windows.Forms.PictureBox();
            cboCapturingGroup = new System.Windows.Forms.ComboBox();
            chkCapturingGroup = new System.Windows.Forms.CheckBox();
            chkWildcards = new System.Windows.Forms.CheckBox();
            chkWholeWords = new System.Windows.Forms.CheckBox();
            mnuInsertSpecialChar = new System.Windows.Forms.ContextMenuStrip(components);
            btnCancel = new System.Windows.Forms.Button();
            btnOK = new System.Windows.Forms.Button();
            btnHelp = new System.Windows.Forms.Button();
            lblWarning = new JaldeNia.UI.ImageLabel();
            toolTip1 = new JaldeNia.UI.WordWrappedTooltip();
            pnlType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(picRegex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(picText)).BeginInit();
            grpSearchOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(picCapturingGroupWarning)).BeginInit();
            SuspendLayout();
            // 
            // pnlType
            // 
            pnlType.Controls.Add(picRegex);
            pnlType.Controls.Add(picText);
            pnlType.Controls.Add(optRegex);
            pnlType.Controls.Add(optText);
            pnlType.Location = new System.Drawing.Point(15, 12);
            pnlType.Name = "pnlType";
            pnlType.Size = new System.Drawing.Size(431, 25);
            pnlType.TabIndex = 0;
            // 
            // picRegex
            // 
            picRegex.Image = Properties.Resources.regex;
            picRegex.Location = new System.Drawing.Point(258, 5);
            picRegex.Name = "picRegex";
            picRegex.Size = new System.Drawing.Size(16, 16);
            picRegex.TabIndex = 3;
            picRegex.TabStop = false;
            // 
            // picText
            // 
            picText.Image = Properties.Resources.text;
            picText.Location = new System.Drawing.Point(4, 4);
            picText.Name = "picText";
            picText.Size = new System.Drawing.Size(16, 16);
            picText.TabIndex = 2;
            picText.TabStop = false;
            // 
            // optRegex
            // 
            optRegex.AutoSize = true;
            optRegex.ImageKey = "(none)";
            optRegex.Location = new System.Drawing.Point(280, 4);
            optRegex.Name = "optRegex";
            optRegex.Size = new System.Drawing.Size(115, 17);
            optRegex.TabIndex = 1;
            optRegex.Text = "Regular expression";
            optRegex.UseVisualStyleBackColor = true;
            optRegex.CheckedChanged += OnTextRegexOptionCheckedChanged;
            // 
            // optText
            // 
            optText.AutoSize = true;
            optText.Checked = true;
            optText.ImageKey = "(none)";
            optText.Location = new System.Drawing.Point(26, 4);
            optText.Name = "optText";
            optText.Size = new System.Drawing.Size(46, 17);
            optText.TabIndex = 0;
            optText.TabStop = true;
            optText.Text = "Text";
            optText.UseVisualStyleBackColor = true;
            optText.CheckedChanged += OnTextRegexOptionCheckedChanged;
            // 
            // txtDescription
            // 
            txtDescription.Location = new System.Drawing.Point(17, 236);
            txtDescription.Name = "txtDescription";
            txtDescription.Size = new System.Drawing.Size(427, 20);
            txtDescription.TabIndex = 7;
            // 
            // lblDescription
            // 
            lblDescription.AutoSize = true;
            lblDescription.Location = new System.Drawing.Point(14, 220);
            lblDescription.Name = "lblDescription";
            lblDescription.Size = new System.Drawing.Size(63, 13);
            lblDescription.TabIndex = 6;
            lblDescription.Text = "Description:";
            //
            // lblFindWhat
            // 
            lblFindWhat.AutoSize = true;
            lblFindWhat.Location = new System.Drawing.Point(12, 40);
            lblFindWhat.Name = "lblFindWhat";
            lblFindWhat.Size = new System.Drawing.Size(59, 13);
            lblFindWhat.TabIndex = 1;
            lblFindWhat.Text = "Find What:";
            // 
            // txtFindWhat
            // 
            txtFindWhat.Location = new System.Drawing.Point(15, 56);
            txtFindWhat.MinimumSize = new System.Drawing.Size(150, 0);
            txtFindWhat.Mode = JaldeNia.UI.SearchExpressionTextBoxMode.Text;
            txtFindWhat.Name = "txtFindWhat";
            txtFindWhat.SelectedText = "";
            txtFindWhat.SelectionLength = 0;
            txtFindWhat.SelectionStart = 0;
            txtFindWhat.Size = new System.Drawing.Size(352, 23);
            txtFindWhat.TabIndex = 2;
            txtFindWhat.ToolTipControl = null;
            txtFindWhat.TextChanged += OnFindWhatTextChanged;
            txtFindWhat.Resize += OnFindWhatTextBoxResize;
            // 
            // btnInsert
            // 
            btnInsert.AutoSize = true;
            btnInsert.Location = new System.Drawing.Point(373, 56);
            btnInsert.Name = "btnInsert";
            btnInsert.Size = new System.Drawing.Size(69, 23);
            btnInsert.TabIndex = 3;
            btnInsert.Text = "Insert...";
            btnInsert.UseVisualStyleBackColor = true;
            btnInsert.Click += OnInsertButtonClick;
            // 
            // chkCaseSensitive
            // 
            chkCaseSensitive.AutoSize = true;
            chkCaseSensitive.Location = new System.Drawing.Point(6, 19);
            chkCaseSensitive.Name = "chkCaseSensitive";
            chkCaseSensitive.Size = new System.Drawing.Size(82, 17);
            chkCaseSensitive.TabIndex = 0;
            chkCaseSensitive.Text = "Match case";
            chkCaseSensitive.UseVisualStyleBackColor = true;
            // 
            // grpSearchOptions
            // 
            grpSearchOptions.Controls.Add(picCapturingGroupWarning);
            grpSearchOptions.Controls.Add(cboCapturingGroup);
            grpSearchOptions.Controls.Add(chkCapturingGroup);
            grpSearchOptions.Controls.Add(chkWildcards);
            grpSearchOptions.Controls.Add(chkWholeWords);
            grpSearchOptions.Controls.Add(chkCaseSensitive);
            grpSearchOptions.Location = new System.Drawing.Point(17, 103);
            grpSearchOptions.Name = "grpSearchOptions";
            grpSearchOptions.Size = new System.Drawing.Size(427, 114);
            grpSearchOptions.TabIndex = 5;
            grpSearchOptions.TabStop = false;
            grpSearchOptions.Text = "Search options:";
            // 
            // picCapturingGroupWarning
            // 
            picCapturingGroupWarning.Image = Properties.Resources.warning;
            picCapturingGroupWarning.Location = new System.Drawing.Point(340, 90);
            picCapturingGroupWarning.Name = "picCapturingGroupWarning";
            picCapturingGroupWarning.Size = new System.Drawing.Size(38, 21);
            picCapturingGroupWarning.TabIndex = 5;
            picCapturingGroupWarning.TabStop = false;
            // 
            // cboCapturingGroup
            // 
            cboCapturingGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cboCapturingGroup.FormattingEnabled = true;
            cboCapturingGroup.Location = new System.Drawing.Point(24, 90);
            cboCapturingGroup.Name = "cboCapturingGroup";
            cboCapturingGroup.Size = new System.Drawing.Size(309, 21);
            cboCapturingGroup.TabIndex = 3;
            cboCapturingGroup.SelectedIndexChanged += OnCapturingGroupSelectedIndexChanged;
            // 
            // chkCapturingGroup
            // 
            chkCapturingGroup.Location = new System.Drawing.Point(7, 66);
            chkCapturingGroup.Name = "chkCapturingGroup";
            chkCapturingGroup.Size = new System.Drawing.Size(326, 17);
            chkCapturingGroup.TabIndex = 2;
            chkCapturingGroup.Text = "Find capturing group instead of the full regular expression match";
            chkCapturingGroup.UseVisualStyleBackColor = true;
            chkCapturingGroup.CheckedChanged += OnCapturingGroupCheckboxChecked;
            // 
            // chkWildcards
            // 
            chkWildcards.AutoSize = true;
            chkWildcards.Location = new System.Drawing.Point(6, 42);
            chkWildcards.Name = "chkWildcards";
            chkWildcards.Size = new System.Drawing.Size(92, 17);
            chkWildcards.TabIndex = 1;
            chkWildcards.Text = "Use wildcards";
            chkWildcards.UseVisualStyleBackColor = true;
            chkWildcards.CheckedChanged += OnUseWildcardsCheckboxChecked;
            // 
            // chkWholeWords
            // 
            chkWholeWords.AutoSize = true;
            chkWholeWords.Location = new System.Drawing.Point(222, 19);
            chkWholeWords.Name = "chkWholeWords";
            chkWholeWords.Size = new System.Drawing.Size(130, 17);
            chkWholeWords.TabIndex = 4;
            chkWholeWords.Text = "Find whole words only";
            chkWholeWords.UseVisualStyleBackColor = true;
            // 
            // mnuInsertSpecialChar
            // 
            mnuInsertSpecialChar.Name = "mnuInsertSpecialChar";
            mnuInsertSpecialChar.Size = new System.Drawing.Size(61, 4);
            mnuInsertSpecialChar.ItemClicked += OnInsertSymbolMenuItemClicked;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(330, 263);
            btnCancel.Margin = new System.Windows.Forms.Padding(4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(112, 26);
            btnCancel.TabIndex = 10;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += OnCancelButtonClick;
            // 
            // btnOK
            // 
            btnOK.Location = new System.Drawing.Point(210, 263);
            btnOK.Margin = new System.Windows.Forms.Padding(4);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(112, 26);
            btnOK.TabIndex = 9;
            btnOK.Text = "Save";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += OnSaveButtonClick;
            // 
            // btnHelp
            // 
            btnHelp.Image = Properties.Resources.help;
            btnHelp.Location = new System.Drawing.Point(13, 263);
            btnHelp.Margin = new System.Windows.Forms.Padding(4);
            btnHelp.Name = "btnHelp";
            btnHelp.Size = new System.Drawing.Size(40, 26);
            btnHelp.TabIndex = 8;
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += OnHelpButtonClicked;
            // 
            // lblWarning
            // 
            lblWarning.AutoSize = true;
            lblWarning.Image = Properties.Resources.warning;
            lblWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            lblWarning.Location = new System.Drawing.Point(16, 79);
            lblWarning.Name = "lblWarning";
            lblWarning.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            lblWarning.Size = new System.Drawing.Size(180, 13);
            lblWarning.TabIndex = 4;
            lblWarning.Text = "The regular expression is invalid.";
            // 
            // toolTip1
            // 
            toolTip1.MaximumLineLength = 50;
            // 
            // HideUnhideTextItemEditor
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(456, 302);
            Controls.Add(btnHelp);
            Controls.Add(lblWarning);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(grpSearchOptions);
            Controls.Add(btnInsert);
            Controls.Add(lblFindWhat);
            Controls.Add(txtFindWhat);
            Controls.Add(lblDescription);
            Controls.Add(txtDescription);
            Controls.Add(pnlType);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "HideUnhideTextItemEditor";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Item editor";
            pnlType.ResumeLayout(false);
            pnlType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(picRegex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(picText)).EndInit();
            grpSearchOptions.ResumeLayout(false);
            grpSearchOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(picCapturingGroupWarning)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
