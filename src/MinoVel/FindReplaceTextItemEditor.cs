/*
 * Dialog that edits one find-and-replace item for Word. The TextItem setter loads an item into the
 * controls while events are suppressed, and the user edits it. After OK passes the checks in
 * OnSaveButtonClickImpl, the TextItem getter builds a new item from the current control state. The
 * handlers share the _ignoreEvents flag, which is raised around programmatic changes so that
 * guarded CheckedChanged, TextChanged, resize and size handlers return at once. The find text is
 * compiled as a regex on each edit to fill the capturing-group combo and to drive the
 * invalid-regex warning. LayoutControls stacks the visible controls top to bottom and only runs
 * once Load has set _isFormLoaded.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;

using Microsoft.Office.Interop.Word;
using Office = Microsoft.Office.Core;

using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Office.Word.UI;
using JaldeNia.UI;


namespace MinoVel
{
    // This form is used to edit a single find/replace text item, including the
    // formatting to find and to replace with.
    internal class FindReplaceTextItemEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set in the Load handler. LayoutControls returns at once until then, so the constructor
        /// and the TextItem setter can run before the form is shown without laying anything out,
        /// and the first real layout happens in Load.
        /// </summary>
        private bool _isFormLoaded;

        // When making a bunch of changes to UI via a subroutine, or setting up initial
        // values, then it is possible to temporarily shut off event handlers until
        // changes are done
        private bool _ignoreEvents;

        // This flag is used for an obscure purpose: sometimes it's convenient to
        // automatically set case sensitivity to true when Regular expressions are
        // selected (so that it's easier to type in regular expression commands which
        // are case sensitive), but since FindReplaceTextItemEditor is used in multiple
        // editors this default setting should be done only for one of them. Once set
        // to true, it stays true.
        private bool _setCaseSensitiveForRegex;

        // helps to track changes in show / hide for the "regex invalid" label
        private bool _previousShowFindWhatWarning;

        /// <summary>
        /// Whether lblReplacementNote takes a row. UpdateReplacementTextWarning computes it from
        /// the replacement text, the replacement formatting and the highlight choice, and
        /// LayoutControls reads it, so a change only appears after the next layout.
        /// </summary>
        private bool _showReplacementTextWarning;


        // true if inserted find/replace symbol should go into "replace
        // with" box or the "find what" box
        private bool _insertInReplaceWithBox;


        #region Initialization

        /// <summary>
        /// Builds the controls, restores the saved font sizes, wires the handlers and localizes the
        /// text. Layout and regex state wait for the Load event, because LayoutControls does
        /// nothing before it.
        /// </summary>
        public FindReplaceTextItemEditor()
        {
            // Arms the one-time automatic Match case for the first switch to regular expression.
            // The TextItem setter clears it, so an item loaded for editing keeps its own case
            // setting.
            _setCaseSensitiveForRegex = true; 
            
            InitializeComponent();

            // Set font size inside to be persistent across form instances
            // The expression text boxes have no collection of persistent props,
            // hence manual setting of persistency must be performed.
            try
            {
                // The flag is raised while the font-size settings are read and cleared in finally,
                // so a throwing call cannot leave every guarded handler disabled.
                _ignoreEvents = true;    
                txtFindWhat.SetRegistrySettings(AppProperties.ItemEditorExpressionFontSizeRegValueName, AppProperties.GeneralSettingsRegKeyPath);
                txtReplaceWith.SetRegistrySettings(AppProperties.ItemEditorExpressionFontSizeRegValueName, AppProperties.GeneralSettingsRegKeyPath);
            }
            finally
            {
                _ignoreEvents = false;
            }

            // LayoutControls runs before UpdateRegexUI because layout hides the capturing-group
            // warning icon in regex mode, and UpdateRegexUI then sets its real visibility.
            // OnCapturingGroupCheckboxCheckedImpl syncs the combo's enabled state with the
            // checkbox, which the setter may have changed while events were off.
            this.Load += delegate(object sender, EventArgs args)
            {
                try
                {
                    _isFormLoaded = true;
                    LayoutControls();
                    UpdateRegexUI();

                    OnCapturingGroupCheckboxCheckedImpl();

                    CommonControlHelpers.ConfigureTooltipControl(toolTip1); 
                }
                catch (Exception e)
                {
                    AppExceptionHandler.HandleException(e);
                }
            };

            // Focus is set on Shown rather than Load because the form has to be visible before a
            // control in it can take focus.
            this.Shown += delegate(object sender, EventArgs args)
            {
                txtFindWhat.Focus();
            };

            // Handlers are attached after InitializeComponent, so designer defaults such as
            // optText being checked don't trigger them.
            this.chkFindWhatFormatting.CheckedChanged += new System.EventHandler(this.OnFindFormattingCheckedChanged);
            this.ctlFindWhatFormatting.ExpandedStateChanged += new EventHandler<EventArgs>(this.OnFindFormattingExpandedStateChanged);
            this.ctlFindWhatFormatting.LostFocus += new EventHandler(this.OnFindWhatFormattingControlLostFocus);

            this.chkReplaceWithFormatting.CheckedChanged += new System.EventHandler(OnReplaceWithFormattingCheckedChanged);
            this.ctlReplaceWithFormatting.ExpandedStateChanged += new EventHandler<EventArgs>(this.OnReplacementFormattingExpandedStateChanged);
            this.ctlReplaceWithFormatting.OptionsChanged += new EventHandler<EventArgs>(this.OnReplaceWithFormattingControlOptionsChanged);

            this.chkCapturingGroup.CheckedChanged += new EventHandler(this.OnCapturingGroupCheckboxChecked);
            this.chkWildcards.CheckedChanged += new EventHandler(this.OnUseWildcardsCheckboxChecked);
            this.txtFindWhat.TextChanged += new EventHandler<EventArgs>(this.OnFindWhatTextChanged);

            this.txtFindWhat.Resize += new EventHandler(OnFindWhatTextBoxResize);
            this.txtFindWhat.TextSizeChanged += new EventHandler<EventArgs>(this.OnFindWhatTextSizeChanged);
            this.txtReplaceWith.Resize += new EventHandler(OnReplaceWithTextBoxResize);
            this.txtReplaceWith.TextSizeChanged += new EventHandler<EventArgs>(this.OnReplaceWithTextSizeChanged);

            this.txtReplaceWith.TextChanged += new EventHandler<EventArgs>(OnReplaceWithTextChanged);

            this.chkApplyHighlightColor.CheckedChanged += new EventHandler(OnApplyHighlightColorCheckedChanged);

            // Both radio buttons share one handler, and it runs for each of the two state changes
            // a switch causes. OnTextRegexOptionCheckedChangedImpl therefore has to give the same
            // result when it is called twice.
            this.optText.CheckedChanged += new System.EventHandler(OnTextRegexOptionCheckedChanged);
            this.optRegex.CheckedChanged += new System.EventHandler(OnTextRegexOptionCheckedChanged);

            // One context menu serves both Insert buttons. _insertInReplaceWithBox, set by
            // whichever button opened it, decides which box a clicked item goes into.
            this.mnuInsertSpecialChar.ItemClicked += new ToolStripItemClickedEventHandler(OnInsertSymbolMenuItemClicked);
            this.btnFindWhatInsert.Click += new System.EventHandler(OnFindWhatInsertButtonClick);
            this.btnReplaceWithInsert.Click += new System.EventHandler(OnReplaceWithInsertButtonClick);

            this.btnCancel.Click += new System.EventHandler(OnCancelButtonClick);
            this.btnHelp.Click += new System.EventHandler(OnHelpButtonClicked);
            this.btnOK.Click += new System.EventHandler(OnSaveButtonClick);

            LocalizeUi();

            // The replacement box is still empty here, so this flags the note for display and
            // picks its text from whether highlight or replacement formatting is on. The note is
            // not laid out until Load.
            UpdateReplacementTextWarning();

            // Each bold font is derived from the form's own font, so it keeps the form's family
            // and size.
            btnOK.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);

            lblFindWhat.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            lblReplaceWith.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
            lblDescription.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
        }

        /// <summary>
        /// The getter reads only the find panel because the setter always writes the same value to
        /// both panels. Enum.IsDefined rejects cast values outside the enum, such as
        /// (ColorPalette)999, with ArgumentOutOfRangeException before either panel is touched.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(ColorPalette.Word2007)]
        [Description("Set of colors shown in the find and replacement formatting controls")]
        public ColorPalette ColorSelectorPalette
        {
            get
            {
                return ctlFindWhatFormatting.ColorSelectorPalette;
            }

            set
            {
                if (!Enum.IsDefined(typeof(ColorPalette), value))
                    throw new ArgumentOutOfRangeException("value");
                    
                ctlFindWhatFormatting.ColorSelectorPalette = value;
                ctlReplaceWithFormatting.ColorSelectorPalette = value;
            }
        }


        #endregion

        // preparing a reference for contacting a tool which called this form
        public LicensedToolBase CallingTool { get; set; }

        /// <summary>
        /// Reading builds a fresh item from the controls each time, and writing copies an item into
        /// them. The getter keeps only the options that apply to the chosen type: regex forces
        /// whole words and wildcards off, and text mode does not set CapturingGroupIndex. Setting
        /// null is ignored.
        /// </summary>
        public WordMultipleReplaceTextItem TextItem
        {
            get
            {
                WordMultipleReplaceTextItem item = new WordMultipleReplaceTextItem();

                // Only the description is trimmed. The find and replacement text are kept exactly,
                // so leading or trailing spaces stay part of the search and of the replacement.
                item.Description = txtDescription.Text.Trim();

                item.FindText = txtFindWhat.Text;
                item.ReplacementText = txtReplaceWith.Text;

                if (optRegex.Checked)
                {
                    item.Type = SearchableTextItemType.RegularExpression;

                    // Word wildcards and whole words don't apply to regular expression,
                    // so we set them as false
                    item.FindWholeWords = false;
                    item.UseWordWildcards = false;

                    // Selected capturing group 
                    item.CapturingGroupIndex = GetSelectedCapturingGroup();
                    // A group marked invalid in the combo is stored as 0, the complete match. For
                    // example, a saved group 3 is stored as 0 when the pattern now has only two
                    // groups; OnSaveButtonClickImpl asks the user before this happens.
                    if (item.CapturingGroupIndex > 0)
                    {
                        if (!IsSelectedCapturingGroupValid())
                        {
                            // Do not allow saving invalid group item - use "complete match"
                            // instead.
                            item.CapturingGroupIndex = 0;
                        }
                    }
                }
                else
                {
                    // Text mode reads whole words as checked even when wildcards has disabled that
                    // checkbox, since a disabled checkbox still reports its Checked value.
                    item.Type = SearchableTextItemType.Text;
                    item.FindWholeWords = chkWholeWords.Checked;
                    item.UseWordWildcards = chkWildcards.Checked;
                }

                item.CaseSentitive = chkCaseSensitive.Checked;

                // An unchecked highlight box is stored as wdNoHighlight, which the setter reads
                // back as unchecked.
                if (chkApplyHighlightColor.Checked)
                    item.HighlightColor = ColorSelectorHelpers.GetSelectedHighlightColor(ctlHighlightColor);
                else
                    item.HighlightColor = WdColorIndex.wdNoHighlight;

                // Formatting is stored only when its checkbox is on and the panel value is not
                // IsNull. An item can therefore carry find formatting, replacement formatting,
                // both or neither.
                WordFindReplaceFontFormatting formatting = null;

                if (chkFindWhatFormatting.Checked)
                {
                    formatting = ctlFindWhatFormatting.Value;
                    if (!formatting.IsNull)
                        item.FindFormatting = formatting;
                }

                if (chkReplaceWithFormatting.Checked)
                {
                    formatting = ctlReplaceWithFormatting.Value;
                    if (!formatting.IsNull)
                        item.ReplacementFormatting = formatting;
                }

                return item;
            }

            set
            {
                // A null value leaves every control as it was.
                if (value == null)
                    return;

                // Temporarily shut off events for better performance
                _setCaseSensitiveForRegex = false;
                // Every control assignment below happens with _ignoreEvents set, so the Text,
                // Checked and formatting changes skip their handlers. The dependent UI is rebuilt
                // once after the finally block.
                try
                {
                    _ignoreEvents = true;

                    this.txtDescription.Text = value.Description;

                    this.txtFindWhat.Text = value.FindText;
                    this.txtReplaceWith.Text = value.ReplacementText;
                    // Case sensitivity is applied for both types. The automatic regex Match case
                    // was disarmed above, so choosing the regex radio here cannot override the
                    // stored value.
                    this.chkCaseSensitive.Checked = value.CaseSentitive;               

                    // The radio and the text box Mode are set directly because the type-change
                    // handler that normally keeps them in step is suppressed. A regex item leaves
                    // whole words and wildcards untouched, and a text item leaves the
                    // capturing-group checkbox untouched.
                    if (value.Type == SearchableTextItemType.RegularExpression)
                    {
                        this.optRegex.Checked = true;
                        this.txtFindWhat.Mode = SearchExpressionTextBoxMode.Regex; 
                        // Only the checkbox is set here. The group number itself goes to
                        // UpdateRegexUI after the block, so the combo can be filled and that group
                        // selected.
                        this.chkCapturingGroup.Checked = (value.CapturingGroupIndex > 0);
                    }
                    else
                    {
                        this.optText.Checked = true;
                        this.txtFindWhat.Mode = SearchExpressionTextBoxMode.Text; 
                        this.chkWholeWords.Checked = value.FindWholeWords;
                        this.chkWildcards.Checked = value.UseWordWildcards;
                    }

                    // Any color other than wdNoHighlight checks the box and selects that color in
                    // the selector.
                    if (value.HighlightColor != WdColorIndex.wdNoHighlight)
                    {
                        chkApplyHighlightColor.Checked = true;
                        ColorSelectorHelpers.SelectHighlightColor(ctlHighlightColor, value.HighlightColor );
                    }
                    else
                    {
                        chkApplyHighlightColor.Checked = false;
                    }

                    // When the item has no find formatting, the panel value is written as null
                    // rather than left holding what was there before.
                    if (value.HasFindFormatting)
                    {
                        this.chkFindWhatFormatting.Checked = true;
                        this.ctlFindWhatFormatting.Value = value.FindFormatting;
                    }
                    else
                    {
                        this.chkFindWhatFormatting.Checked = false;
                        this.ctlFindWhatFormatting.Value = null;
                    }

                    if (value.HasReplacementFormatting)
                    {
                        this.chkReplaceWithFormatting.Checked = true;
                        this.ctlReplaceWithFormatting.Value = value.ReplacementFormatting;
                    }
                    else
                    {
                        this.chkReplaceWithFormatting.Checked = false;
                        this.ctlReplaceWithFormatting.Value = null;
                    }                    
                }
                finally
                {
                    _ignoreEvents = false;
                }

                // These calls come after finally because UpdateReplacementTextWarning returns at
                // once while _ignoreEvents is set. UpdateRegexUI receives the stored group number,
                // for example 2 for the pattern (a)(b), so FillCapturingGroupList selects it
                // before the user touches the combo. LayoutControls does nothing until Load.
                UpdateReplacementTextWarning();
                UpdateRegexUI(value.CapturingGroupIndex);
                LayoutControls();
            }
        }

        /// <summary>
        /// Lays out again only when the invalid-regex warning actually toggles, because
        /// LayoutControls reads _previousShowFindWhatWarning to decide whether the label takes a
        /// row. Repeated calls with the same value, such as one per keystroke of a valid pattern,
        /// skip the layout.
        /// </summary>
        private void OnWarningLabelVisibilityChange(bool show)
        {
            if (show != _previousShowFindWhatWarning)
            {
                _previousShowFindWhatWarning = show;
                LayoutControls();
            }
        }

        /// <summary>
        /// Recomputes the regex warning and the capturing-group list from the current find text.
        /// When newCapturingGroupIndex is above 0, that group is selected in place of the combo's
        /// current choice; the TextItem setter uses this for a loaded item. Any exception goes to
        /// AppExceptionHandler instead of propagating.
        /// </summary>
        private void UpdateRegexUI(int newCapturingGroupIndex = 0)
        {
            try
            {
                // Regular expression UI should be visible only when it's enabled and not empty
                string search = txtFindWhat.Text;
                // Whitespace-only text counts as empty, so no warning shows for a blank pattern.
                // In regex mode the list is still reset, and a wanted group stays visible marked
                // as invalid.
                bool useRegex = optRegex.Checked && !String.IsNullOrWhiteSpace(search);

                if (!useRegex)
                {
                    // Regex isn't used:
                    OnWarningLabelVisibilityChange(false);
                    picCapturingGroupWarning.Visible = false;

                    // Only regex mode needs the combo reset. In text mode it is left as is,
                    // because LayoutControls hides it.
                    if (optRegex.Checked)
                        FillCapturingGroupListDefault(newCapturingGroupIndex);
                }
                else
                {
                    // Regex is used -- need to check its validity and fill capturing group
                    // UI
                    bool showInvalidRegex = true;
                    // showInvalidRegex stays true while the pattern compiles and becomes false
                    // when it throws, and the warning is shown for its negation. selectedItemValid
                    // turns false when the wanted group is missing or the pattern is bad.
                    bool selectedItemValid = true;
                    try
                    {
                        // Constructing the Regex is the validity test. For a malformed pattern
                        // such as "(a" the constructor throws ArgumentException, which is caught
                        // below.
                        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(search);
                        // Groups are listed when the checkbox is on or a stored group has to be
                        // restored. Otherwise the list is cut back to the prompt at index 0 and
                        // that prompt is selected. Checking the box later refills it through
                        // OnCapturingGroupCheckboxCheckedImpl.
                        if (chkCapturingGroup.Checked || newCapturingGroupIndex > 0)
                            // Able to get the capturing groups without throwing an exception - the
                            // RegEx must be valid
                            FillCapturingGroupList(regex, out selectedItemValid, newCapturingGroupIndex);
                        else
                        {
                            // Capturing group isn't enabled, but still fill the list
                            // so that if user enables capturing group, the selected
                            // item is kept            
                            if (cboCapturingGroup.Items.Count == 0)
                            {
                                AddCapturingGroupSelectPrompt();
                                cboCapturingGroup.SelectedIndex = 0;
                            }
                            else if (cboCapturingGroup.Items.Count > 1)
                            {
                                // The prompt is selected before the other items go, so
                                // SelectedIndex stays valid. Removal runs from the last item down,
                                // so the positions of items still to remove don't shift.
                                cboCapturingGroup.SelectedIndex = 0;

                                // Remove all captruing group elements but the 1st one
                                for (int i = (cboCapturingGroup.Items.Count-1); i > 0; i--)
                                    cboCapturingGroup.Items.RemoveAt(i);
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        // RegEx must be invalid -- throws ArgumentException            
                        showInvalidRegex = false;
                        selectedItemValid = false;

                        // With a bad pattern no groups can be listed. The combo is reduced to the
                        // prompt, plus the wanted group marked invalid if one was chosen or passed
                        // in.
                        FillCapturingGroupListDefault(newCapturingGroupIndex);
                    }

                    // The warning label appears only when the pattern failed to compile. The group
                    // warning icon appears when the chosen group is missing or the pattern is bad.
                    OnWarningLabelVisibilityChange(!showInvalidRegex);
                    picCapturingGroupWarning.Visible = !selectedItemValid;
                }
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// String overload that compiles regexText and fills the list from it. If the pattern
        /// doesn't compile, it falls back to FillCapturingGroupListDefault and selectedItemValid
        /// stays false.
        /// </summary>
        private void FillCapturingGroupList(string regexText, out bool selectedItemValid,
            int newCapturingGroupIndex = 0)
        {
            selectedItemValid = false;
            try
            {
                var regex = new System.Text.RegularExpressions.Regex(regexText);
                FillCapturingGroupList(regex, out selectedItemValid, newCapturingGroupIndex);                
            }
            catch (ArgumentException)
            {
                // Bad RegEx
                FillCapturingGroupListDefault(newCapturingGroupIndex);
            }
        }

        /// <summary>
        /// Rebuilds the combo so that item i lines up with GetGroupNumbers()[i]. Index 0 is the
        /// prompt for the complete match (value 0), and each later index holds one group number.
        /// For (a)(b) the numbers are [0, 1, 2] and the items are the prompt, "1" and "2", so
        /// wanting group 2 selects index 2.
        /// </summary>
        private void FillCapturingGroupList(System.Text.RegularExpressions.Regex regex,
            out bool selectedItemValid, int newCapturingGroupIndex = 0)
        {
            selectedItemValid = true;
            // Read before Items.Clear below, because clearing the items loses the current
            // selection.
            int selectedCapturingGroup = (newCapturingGroupIndex > 0) ? newCapturingGroupIndex :
                GetSelectedCapturingGroup();
            int selectedItemIndex = 0;

            // Need to add an item to select the "Complete match" (index 0)
            int[] allCapturingGroupIndexes = regex.GetGroupNumbers();

            cboCapturingGroup.Items.Clear();
            AddCapturingGroupSelectPrompt();

            if (allCapturingGroupIndexes.Length > 0)
            {
                // Ignore the item at index 0 -- it is always the complete match regardless of
                // whether we're using capturing groups or not
                for (int i = 1; i < allCapturingGroupIndexes.Length; i++)
                {
                    int groupIndex = allCapturingGroupIndexes[i];
                    // Combo item i matches array index i, so the array position of the wanted
                    // group is also the combo index to select.
                    if (selectedCapturingGroup == groupIndex)
                        selectedItemIndex = i;

                    // Each label is just the group number, which GetSelectedCapturingGroup parses
                    // back. The item also carries the group number as its second argument.
                    cboCapturingGroup.Items.Add(new ListItem(GetCapturingGroupName(groupIndex), groupIndex));
                }
            }

            // A wanted group that the pattern lacks, for example 3 for (a)(b), is appended after
            // the real groups with the invalid text and selected. The user sees it, the warning
            // icon shows, and saving asks before dropping it.
            if (selectedItemIndex == 0 && selectedCapturingGroup > 0)
            {
                // Group index is something but we could NOT find it: need to show it,
                // but alert user to the fact that it's no longer valid
                cboCapturingGroup.Items.Add(new ListItem(GetCapturingGroupName(selectedCapturingGroup) +
                                 " " + Properties.Resources.FindReplace_ItemEditor_CapturingGroupInvalid,
                                 selectedCapturingGroup));

                selectedItemValid = false;
                cboCapturingGroup.SelectedIndex = cboCapturingGroup.Items.Count - 1;
            }
            else
                cboCapturingGroup.SelectedIndex = selectedItemIndex;
        }

        private void SetReplaceWithEnabledState(bool enabled)
        {
            txtReplaceWith.Enabled = enabled;
            btnReplaceWithInsert.Enabled = enabled;
        }

        /// <summary>
        /// Used when the pattern is empty or doesn't compile. The combo keeps only the prompt, and
        /// a wanted group above 0 is appended with the invalid text and selected. For example,
        /// group 2 gives the prompt and "2" plus the invalid text, with index 1 selected.
        /// </summary>
        private void FillCapturingGroupListDefault(int newCapturingGroupIndex = 0)
        {
            // Read before the removals below, which reset the selection to the prompt.
            int selectedCapturingGroup = (newCapturingGroupIndex > 0) ? newCapturingGroupIndex :
                GetSelectedCapturingGroup();

            if (cboCapturingGroup.Items.Count == 0)
            {
                // At the first one add the prompt to the user 
                AddCapturingGroupSelectPrompt();
            }
            else if (cboCapturingGroup.Items.Count > 1)
            {
                // Remove all captruing group elements but the 1st one
                cboCapturingGroup.SelectedIndex = 0;

                for (int i = (cboCapturingGroup.Items.Count - 1); i > 0; i--)
                    cboCapturingGroup.Items.RemoveAt(i);
            }

            if (selectedCapturingGroup > 0)
            {
                // Group index is something but we could NOT find it: need to show it,
                // but alert user to the fact that it's no longer valid
                cboCapturingGroup.Items.Add(new ListItem(GetCapturingGroupName(selectedCapturingGroup) +
                                 " " + Properties.Resources.FindReplace_ItemEditor_CapturingGroupInvalid,
                                 selectedCapturingGroup));

                cboCapturingGroup.SelectedIndex = cboCapturingGroup.Items.Count - 1;
            }
            else
                cboCapturingGroup.SelectedIndex = 0;
        }

        /// <summary>
        /// Labels are the bare number. GetSelectedCapturingGroup and the invalid-marker check both
        /// depend on a label starting with its digits, so any new label format must keep that.
        /// </summary>
        private string GetCapturingGroupName(int capturingGroupIndex)
        {
            return capturingGroupIndex.ToString();
        }

        /// <summary>
        /// Returns 0 (complete match) when groups are off or the prompt is selected. Otherwise it
        /// parses the leading digits of the selected label, so "3" and an invalid-marked "3 ..."
        /// both give 3. A label with no leading digits, or digits too large for Int32, gives 0.
        /// </summary>
        private int GetSelectedCapturingGroup()
        {
            if (!chkCapturingGroup.Checked)
                return 0;

            if (cboCapturingGroup.SelectedIndex == 0)
                // "Complete match is always index 0"
                return 0;

            // Need to extract the group name (index number) from the
            // labels:
            int capturingGroupIndex = 0;

            var selectedItem = cboCapturingGroup.SelectedItem as ListItem;
            if (selectedItem != null)
            {
                string selectedString = selectedItem.Text;
                if (!String.IsNullOrEmpty(selectedString))
                {
                    // Use regular expressions:
                    var nameMatch = System.Text.RegularExpressions.Regex.Match(selectedString, @"^\d+");
                    if (nameMatch.Success)
                    {
                        string indexString = nameMatch.Value;
                        if (Int32.TryParse(indexString, out capturingGroupIndex))
                        {
                            if (capturingGroupIndex < 0)
                                capturingGroupIndex = 0;
                        }
                        else
                            // Invalid (should never happen)
                            capturingGroupIndex = 0;
                    }
                }
            }

            return capturingGroupIndex;
        }

        /// <summary>
        /// A group counts as valid unless its label contains the invalid-group resource text,
        /// compared ordinally. Only the two fill methods append that text. Groups turned off, or
        /// the complete match, always count as valid.
        /// </summary>
        private bool IsSelectedCapturingGroupValid()
        {
            if (!chkCapturingGroup.Checked)
                return true;

            if (cboCapturingGroup.SelectedIndex == 0)
                // "Complete match is always index 0"
                return true;

            var selectedItem = cboCapturingGroup.SelectedItem as ListItem;

            return (selectedItem != null) &&
                   (!String.IsNullOrEmpty(selectedItem.Text)) &&
                   (selectedItem.Text.IndexOf(Properties.Resources.FindReplace_ItemEditor_CapturingGroupInvalid,
                                               StringComparison.Ordinal) == -1);
        }

        /// <summary>
        /// The prompt is placed at index 0 with value 0. The other group methods treat index 0 as
        /// the complete match and assume a single remaining item is this prompt.
        /// </summary>
        private void AddCapturingGroupSelectPrompt()
        {
            cboCapturingGroup.Items.Add(new ListItem(Properties.Resources.FindReplace_ItemEditor_CapturingGroupNotSelected, 0));
        }


        #region Layout Operations

        /// <summary>
        /// Stacks the controls top to bottom. Each optional section (warning label, formatting
        /// panels, highlight color, replacement note) is placed under lastControl only when shown,
        /// and lastControl then moves past it, so hidden sections take no space. Widths follow
        /// txtDescription, which is sized to the form first. At the end the form is resized to end
        /// 6 pixels below OK.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
                return;

            // Every width below derives from this one. With the designer's client width of 450,
            // left edge of 12 and the default 3-pixel margin, it gives 450 − 12 − 3 = 435, and its
            // right edge at 447 is the edge all rows line up with.
            txtDescription.Width = (this.ClientSize.Width - txtDescription.Left - txtDescription.Margin.Right);

            // lastControl is the control whose bottom edge the next row is placed under. It moves
            // down as optional controls are shown.
            Control lastControl = null;

            // For split buttons, use half the width of all controls (where the controls are)
            // minus the margins
            int buttonWidth = (pnlType.ClientSize.Width / 2) - picText.Width - picText.Margin.Left -
                             picText.Margin.Right - optText.Margin.Left - optText.Margin.Right;

            pnlType.Top = pnlType.Margin.Top;
            pnlType.Width = txtDescription.Right - pnlType.Left;

            picText.Left = picText.Margin.Left;
            // The regex picture copies the text picture's width, so both radio buttons start at
            // the same offset from their icons.
            picRegex.Width = picText.Width;

            // "Text" radio button: to the right of "text" picture box
            ControlLayoutHelpers.OffsetRightFromControlEdge(optText, picText, 0);
            ControlLayoutHelpers.AutosizeSinglelineRadiobutton(optText, buttonWidth);

            // "Regular expression" radio button: to the right of "regular expression" picture
            // box, which is at the middle
            picRegex.Left = pnlType.ClientSize.Width / 2;
            ControlLayoutHelpers.OffsetRightFromControlEdge(optRegex, picRegex, 0);
            ControlLayoutHelpers.AutosizeSinglelineRadiobutton(optRegex, buttonWidth);

            // "Find what" label:
            ControlLayoutHelpers.SetMaximumWidth(lblFindWhat, this.ClientSize.Width - (lblFindWhat.Left * 2));
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblFindWhat, pnlType, 4);

            // "Find what" textbox:
            ControlLayoutHelpers.OffsetDownFromControlEdge(txtFindWhat, lblFindWhat, 0);

            // "Insert" button:
            ControlLayoutHelpers.AutosizeSinglelineButton(btnFindWhatInsert, (txtDescription.Width / 2));
            // The Insert button takes the text box height and top and is right-aligned to 447
            // minus its width and margin. The text box gets the rest: with the designer's 69-pixel
            // button that is 435 − 69 − 3 − 3 = 360.
            btnFindWhatInsert.Height = txtFindWhat.Height;
            btnFindWhatInsert.Location = new System.Drawing.Point(txtDescription.Right - btnFindWhatInsert.Width - 
                                                                    btnFindWhatInsert.Margin.Left, txtFindWhat.Top);

            // "Find what" textbox part 2:
            txtFindWhat.Width = txtDescription.Width - btnFindWhatInsert.Width - btnFindWhatInsert.Margin.Left -
                                 txtFindWhat.Margin.Right;

            // "Find What" warning label:
            lblFindWhatWarning.Visible = _previousShowFindWhatWarning;
            // The label's visibility comes from the flag cached by OnWarningLabelVisibilityChange,
            // so it changes only when a layout runs.
            if (_previousShowFindWhatWarning)
            {
                ControlLayoutHelpers.SetMaximumWidth(lblFindWhatWarning, this.ClientSize.Width - (lblFindWhatWarning.Left * 2));
                ControlLayoutHelpers.OffsetDownFromControlEdge(lblFindWhatWarning, txtFindWhat, 0);

                lastControl = lblFindWhatWarning;
            }
            else
                lastControl = txtFindWhat;

            // "Find what" text with formatting checkbox (under the lastControl):
            ControlLayoutHelpers.OffsetDownFromControlEdge(chkFindWhatFormatting, lastControl, 0);

            // "Find what" text formatting UI:
            ctlFindWhatFormatting.Visible = chkFindWhatFormatting.Checked;
            if (chkFindWhatFormatting.Checked)
            {
                ctlFindWhatFormatting.Width = txtDescription.Right - ctlFindWhatFormatting.Left;
                ControlLayoutHelpers.OffsetDownFromControlEdge(ctlFindWhatFormatting, chkFindWhatFormatting, 0);
                lastControl = ctlFindWhatFormatting;
            }
            else
                lastControl = chkFindWhatFormatting;

            // "Search options" group:
            ControlLayoutHelpers.OffsetDownFromControlEdge(grpSearchOptions, lastControl, 0);
            grpSearchOptions.Width = txtDescription.Width;

            // Text mode shows whole words beside Match case on the same row, with wildcards
            // underneath. Regex mode swaps in the capturing-group checkbox and combo. Both
            // branches hide the group warning icon, so UpdateRegexUI has to run after any layout
            // to show it again.
            if (optText.Checked)
            {
                // Using text instead of regular expression: toggle visibility of regex specific
                // controls
                chkWholeWords.Visible = true;
                chkWildcards.Visible = true;

                chkCapturingGroup.Visible = false;
                cboCapturingGroup.Visible = false;
                picCapturingGroupWarning.Visible = false;

                // Layout "search options" group
                // NOTE: Whole words and case sensitive are on same row
                chkWholeWords.Location = new System.Drawing.Point(grpSearchOptions.ClientSize.Width / 2, chkCaseSensitive.Top);

                ControlLayoutHelpers.OffsetDownFromControlEdge(chkWildcards, chkCaseSensitive, 0);

                // The group box is resized to end 8 pixels below its last visible row, and the
                // rows after it are placed from its new bottom.
                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpSearchOptions, chkWildcards, 8);
            }
            else
            {
                chkCapturingGroup.Visible = true;
                cboCapturingGroup.Visible = true;
                picCapturingGroupWarning.Visible = false;

                chkWholeWords.Visible = false;
                chkWildcards.Visible = false;

                // The capturing-group checkbox wraps to the group box's inner width, so its
                // height, and the position of the combo under it, depend on the length of the
                // localized text.
                ControlLayoutHelpers.AutosizeMultilineCheckbox(chkCapturingGroup, (grpSearchOptions.ClientSize.Width - chkCapturingGroup.Left));
                ControlLayoutHelpers.OffsetDownFromControlEdge(chkCapturingGroup, chkCaseSensitive, 0);
                ControlLayoutHelpers.OffsetDownFromControlEdge(cboCapturingGroup, chkCapturingGroup, 0);
                picCapturingGroupWarning.Top = cboCapturingGroup.Top;

                ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(grpSearchOptions, cboCapturingGroup, 8);
            }

            // "Replace with" label (flagged below "Search options" group
            ControlLayoutHelpers.SetMaximumWidth(lblReplaceWith, this.ClientSize.Width - (lblReplaceWith.Left * 2));
            // The 4-pixel gap separates the Replace With section from the options group, the same
            // gap the Find What label has under the type panel.
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblReplaceWith, grpSearchOptions, 4);

            // "Replace with" text box:
            ControlLayoutHelpers.OffsetDownFromControlEdge(txtReplaceWith, lblReplaceWith, 0);

            // "Insert" button:
            ControlLayoutHelpers.AutosizeSinglelineButton(btnReplaceWithInsert, (txtDescription.Width / 2));
            btnReplaceWithInsert.Height = txtReplaceWith.Height;
            btnReplaceWithInsert.Location = new System.Drawing.Point(txtDescription.Right - btnReplaceWithInsert.Width - btnReplaceWithInsert.Margin.Left, 
                                                                     txtReplaceWith.Top);

            // "Replace with" text box part 2:
            txtReplaceWith.Width = txtDescription.Width - btnReplaceWithInsert.Width - btnReplaceWithInsert.Margin.Left - txtReplaceWith.Margin.Right;            

            // "Replace with text" with formatting checkbox (under the above)
            ControlLayoutHelpers.OffsetDownFromControlEdge(chkReplaceWithFormatting, txtReplaceWith, 0);

            // "Replace with text" formatting UI:
            ctlReplaceWithFormatting.Visible = chkReplaceWithFormatting.Checked;
            if (chkReplaceWithFormatting.Checked)
            {
                ctlReplaceWithFormatting.Width = (txtDescription.Right - ctlReplaceWithFormatting.Left);
                ControlLayoutHelpers.OffsetDownFromControlEdge(ctlReplaceWithFormatting, chkReplaceWithFormatting, 0);

                lastControl = ctlReplaceWithFormatting;
            }
            else
                lastControl = chkReplaceWithFormatting;

            // "Apply highlight color" checkbox (under the last control)
            ControlLayoutHelpers.OffsetDownFromControlEdge(chkApplyHighlightColor, lastControl, 0);

            // "Apply highlight color" help button:
            picHighlightColorHelp.Location = new System.Drawing.Point(chkApplyHighlightColor.Right + 
                                                 chkApplyHighlightColor.Margin.Right, chkApplyHighlightColor.Top);

            // "Highlight color" combo:
            ctlHighlightColor.Visible = chkApplyHighlightColor.Checked;
            // The color selector is indented 16 pixels under its checkbox and stretched to the
            // common right edge.
            if (chkApplyHighlightColor.Checked)
            {
                ControlLayoutHelpers.OffsetDownFromControlEdge(ctlHighlightColor, chkApplyHighlightColor, 0);
                ctlHighlightColor.Left = chkApplyHighlightColor.Left + 16;
                ctlHighlightColor.Width = (txtDescription.Right - ctlHighlightColor.Left);

                lastControl = ctlHighlightColor;
            }
            else
                lastControl = chkApplyHighlightColor;
            
            // "Note" label (flagged below the last control)
            if (_showReplacementTextWarning)
            {
                ControlLayoutHelpers.SetMaximumWidth(lblReplacementNote, this.ClientSize.Width - (lblReplacementNote.Left * 2));
                ControlLayoutHelpers.OffsetDownFromControlEdge(lblReplacementNote, lastControl, 4);
                lblReplacementNote.Visible = true;
                lastControl = lblReplacementNote;
            }
            
            // Visibility is set again outside the if, so the note is also hidden when the flag is
            // off.
            lblReplacementNote.Visible = _showReplacementTextWarning;

            // "Description" label (flagged below the last control)
            ControlLayoutHelpers.SetMaximumWidth(lblDescription, this.ClientSize.Width - (lblDescription.Left * 2));
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblDescription, lastControl, 4);

            // "Description" text box:
            ControlLayoutHelpers.OffsetDownFromControlEdge(txtDescription, lblDescription, 0);

            // "Cancel" button:
            ControlLayoutHelpers.OffsetLeftFromContainerEdge(btnCancel, this, (this.ClientSize.Width - txtDescription.Right));

            // "OK" button:
            ControlLayoutHelpers.OffsetLeftFromControlEdge(btnOK, btnCancel, 0);          
            
            // "Cancel" button
            ControlLayoutHelpers.OffsetDownFromControlEdge(btnCancel, txtDescription, 4);           

            // By this point Cancel is right-aligned with the gap the description leaves, 450 − 447
            // = 3 in the designer layout, OK is placed to its left, and Cancel sits 4 pixels under
            // the description. Help and OK copy Cancel's top, and the form is then fitted to 6
            // pixels below OK.
            btnHelp.Top = btnOK.Top = btnCancel.Top;
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnOK, 6);         
        }

        #endregion
        
        #region Applying Localization

        /// <summary>
        /// Replaces the designer's literal texts with resource strings and sets the tooltips,
        /// including the font-size button tips of both expression boxes. If one assignment throws,
        /// it is reported and the strings after it keep their designer values.
        /// </summary>
        private void LocalizeUi()
        {
           
            try
            {
                this.Text = Properties.Resources.MultipleReplace_ItemEditor_Title;

                optRegex.Text = Properties.Resources.FindReplace_ItemEditor_TypeRegex;
                optText.Text = Properties.Resources.FindReplace_ItemEditor_TypeText;

                lblDescription.Text = Properties.Resources.FindReplace_ItemEditor_ItemDescription;
                lblFindWhat.Text = Properties.Resources.FindReplace_ItemEditor_FindWhat;
                btnFindWhatInsert.Text = Properties.Resources.FindReplace_ItemEditor_Button_Insert;
                lblFindWhatWarning.Text = Properties.Resources.FindReplace_ItemEditor_RegexWarning;

                chkFindWhatFormatting.Text = Properties.Resources.MultipleReplace_ItemEditor_FindFormatting;

                lblReplaceWith.Text = Properties.Resources.MultipleReplace_ItemEditor_ReplaceWith;
                btnReplaceWithInsert.Text = Properties.Resources.FindReplace_ItemEditor_Button_Insert;
                chkReplaceWithFormatting.Text = Properties.Resources.MultipleReplace_ItemEditor_ReplaceFormatting;

                chkApplyHighlightColor.Text = Properties.Resources.MultipleReplace_ItemEditor_ApplyHighlightColor;

                grpSearchOptions.Text = Properties.Resources.FindReplace_ItemEditor_SearchOptions;
                chkCaseSensitive.Text = Properties.Resources.FindReplace_Option_MatchCase;
                chkWholeWords.Text = Properties.Resources.FindReplace_Option_WholeWords;
                chkWildcards.Text = Properties.Resources.FindReplace_Option_WordWildcards;
                chkCapturingGroup.Text = Properties.Resources.FindReplace_ItemEditor_CapturingGroupLabel;

                btnOK.Text = Properties.Resources.Button_OK;
                btnCancel.Text = Properties.Resources.Button_Cancel;

                // set tooltips
                toolTip1.SetWrappedTooltip(optRegex, Properties.Resources.FindReplace_ItemEditor_TypeRegex_Tooltip);
                toolTip1.SetWrappedTooltip(optText, Properties.Resources.FindReplace_ItemEditor_TypeText_Tooltip);
                toolTip1.SetWrappedTooltip(btnHelp, Properties.Resources.Button_Help_Tooltip);
                toolTip1.SetWrappedTooltip(chkCapturingGroup, Properties.Resources.FindReplace_ItemEditor_CapturingGroup_Tooltip);

                toolTip1.SetWrappedTooltip(btnFindWhatInsert, Properties.Resources.FindReplace_ItemEditor_Tooltip_InsertButton);
                toolTip1.SetWrappedTooltip(btnReplaceWithInsert, Properties.Resources.FindReplace_ItemEditor_Tooltip_InsertButton);
                toolTip1.SetWrappedTooltip(picHighlightColorHelp, Properties.Resources.MultipleReplace_ItemEditor_HighlightColorTip);                

                txtFindWhat.LocalizableStrings.IncreaseFontSizeButtonTip = Properties.Resources.FindReplace_ItemEditor_Tooltip_IncreaseFontSize;
                txtFindWhat.LocalizableStrings.DecreaseFontSizeButtonTip = Properties.Resources.FindReplace_ItemEditor_Tooltip_DecreaseFontSize;
                txtFindWhat.ToolTipControl = toolTip1;

                txtReplaceWith.LocalizableStrings.IncreaseFontSizeButtonTip = Properties.Resources.FindReplace_ItemEditor_Tooltip_IncreaseFontSize;
                txtReplaceWith.LocalizableStrings.DecreaseFontSizeButtonTip = Properties.Resources.FindReplace_ItemEditor_Tooltip_DecreaseFontSize;
                txtReplaceWith.ToolTipControl = toolTip1;
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        #endregion

        // Take symbol (which usually corresponds to menu element tag) and insert it into
        // find or replace with box
        private void InsertSpecialSymbol(string symbol)
        {
            // A null or empty tag inserts nothing.
            if (String.IsNullOrEmpty(symbol))
                return;

            // AppFindReplaceHelpers chooses the text from the tag plus the wildcard, text-mode and
            // target-box flags. These are the same flags used to configure the menu when it
            // opened.
            string insertText = AppFindReplaceHelpers.GetFindReplaceSymbol(symbol,
                                                chkWildcards.Checked, optText.Checked,
                                                _insertInReplaceWithBox);

            if (_insertInReplaceWithBox)
                txtReplaceWith.SelectedText = insertText;
            else
                txtFindWhat.SelectedText = insertText;
        }

        #region Event handling

        #region Private "impl" methods

        /// <summary>
        /// The target flag is set before the menu opens, so a later item click goes into the find
        /// box.
        /// </summary>
        private void OnFindWhatInsertButtonClickImpl()
        {
            _insertInReplaceWithBox = false;
            AppFindReplaceHelpers.ConfigureInsertFindReplaceSymbolPopupMenu(mnuInsertSpecialChar,
                            chkWildcards.Checked, optText.Checked); ;

            // The menu opens at the button's bottom-left corner, in form coordinates.
            mnuInsertSpecialChar.Show(this, new System.Drawing.Point(btnFindWhatInsert.Left, btnFindWhatInsert.Bottom));
        }

        private void OnReplaceWithInsertButtonClickImpl()
        {
            _insertInReplaceWithBox = true;
            // The trailing true configures the menu for the replacement box.
            AppFindReplaceHelpers.ConfigureInsertFindReplaceSymbolPopupMenu(mnuInsertSpecialChar,
                            chkWildcards.Checked, optText.Checked, true);

            mnuInsertSpecialChar.Show(this, new System.Drawing.Point(btnReplaceWithInsert.Left, btnReplaceWithInsert.Bottom));
        }

        /// <summary>
        /// Only items whose Tag is a string insert anything. Clicks on other items are ignored.
        /// </summary>
        private void OnInsertSymbolMenuItemClickedImpl(ToolStripItemClickedEventArgs e)
        {
            System.Windows.Forms.ToolStripItem item = e.ClickedItem;
            if (item != null)
            {
                string symbol = item.Tag as string;
                if (symbol != null)
                    InsertSpecialSymbol(symbol);
            }
        }

        /// <summary>
        /// Switches all UI that depends on the search type, and the order matters. Wildcard
        /// enabling is updated first, then the text box Mode, then LayoutControls (which hides the
        /// group warning icon), then the combo's enabled state. UpdateRegexUI runs last, so the
        /// warning and the group list reflect the new mode.
        /// </summary>
        private void OnTextRegexOptionCheckedChangedImpl()
        {
            if (_ignoreEvents)
                return;

            bool isTextOption = optText.Checked;

            chkWholeWords.Visible = isTextOption;
            chkWildcards.Visible = isTextOption;

            chkCapturingGroup.Visible = !isTextOption;
            cboCapturingGroup.Visible = !isTextOption;
            picCapturingGroupWarning.Visible = !isTextOption;

            // The first switch to regex turns Match case on and disarms the flag, so later
            // switches leave the user's choice alone.
            if (_setCaseSensitiveForRegex && optRegex.Checked)
            {
                chkCaseSensitive.Checked = true;
                _setCaseSensitiveForRegex = false;
            }

            // In regex mode this re-enables whole words and Match case, which wildcards may have
            // disabled in text mode.
            OnUseWildcardsCheckboxCheckedImpl();

            txtFindWhat.Mode = (isTextOption) ? SearchExpressionTextBoxMode.Text :
                                SearchExpressionTextBoxMode.Regex;

            LayoutControls();

            OnCapturingGroupCheckboxCheckedImpl();

            UpdateRegexUI();
        }

        /// <summary>
        /// True only when find formatting is turned on and the panel holds a non-empty value. Save
        /// uses it to accept an empty find box in text mode.
        /// </summary>
        private bool HasFindFormatting()
        {
            if (!chkFindWhatFormatting.Checked)
                return false;

            WordFindReplaceFontFormatting formatting = ctlFindWhatFormatting.Value;
            return ((formatting != null) && (!formatting.IsNull));
        }

        /// <summary>
        /// Sets the note when the replacement box is empty or whitespace. One text is used when
        /// highlight or replacement formatting is set, another when neither is. It only updates the
        /// flag and the label text, so callers lay out afterwards, and it changes nothing while
        /// _ignoreEvents is set.
        /// </summary>
        private void UpdateReplacementTextWarning()
        {
            if (_ignoreEvents)
                return;

            // Any non-blank replacement text hides the note, whatever the formatting.
            if (!String.IsNullOrWhiteSpace(txtReplaceWith.Text))
            {
                _showReplacementTextWarning = false;
                return;
            }

            bool hasReplacementFormatting = false;
            if (chkReplaceWithFormatting.Checked)
            {
                WordFindReplaceFontFormatting formatting = ctlReplaceWithFormatting.Value;
                if (!formatting.IsNull)
                    hasReplacementFormatting = true;
            }

            // A highlight color counts as replacement formatting here, even when the replacement
            // formatting box is off.
            if (chkApplyHighlightColor.Checked)
                hasReplacementFormatting = true;

            if (hasReplacementFormatting)
                lblReplacementNote.Text = Properties.Resources.MultipleReplace_ItemEditor_NoteReplacementFormatOnly;
            else
                lblReplacementNote.Text = Properties.Resources.MultipleReplace_ItemEditor_NoteReplacementBlank;

            _showReplacementTextWarning = true;
        }

        /// <summary>
        /// Checks the item before closing. A regex needs find text, a plain-text item needs find
        /// text or find formatting, and an invalid capturing group needs the user's Yes. Each
        /// failure returns without setting DialogResult, so the dialog stays open; setting it to OK
        /// closes a modal dialog.
        /// </summary>
        private void OnSaveButtonClickImpl()
        {
            // Only an exactly empty box is rejected, so a pattern made of spaces passes.
            if (txtFindWhat.Text == String.Empty)
            {
                if (optRegex.Checked)
                {
                    MessageBox.Show(Properties.Resources.MultipleReplace_ItemEditor_Warning_NothingToFindRegex,
                                    Properties.Resources.AppTitle, MessageBoxButtons.OK,
                                    MessageBoxIcon.Warning);
                    txtFindWhat.Focus();
                    return;
                }
                else
                {
                    if (!HasFindFormatting())
                    {
                        MessageBox.Show(Properties.Resources.MultipleReplace_ItemEditor_Warning_NothingToFindText,
                                        Properties.Resources.AppTitle, MessageBoxButtons.OK,
                                        MessageBoxIcon.Warning);
                        txtFindWhat.Focus();
                        return;
                    }
                }
            }

            // Regular expressions: make sure capturing group is valid (and if it's not, warn
            // the user)
            if (optRegex.Checked && chkCapturingGroup.Checked)
            {
                int selectedCapturingGroup = GetSelectedCapturingGroup();
                if (selectedCapturingGroup > 0)
                {
                    if (!IsSelectedCapturingGroupValid())
                    {
                        DialogResult answer = System.Windows.Forms.MessageBox.Show(
                            Properties.Resources.FindReplace_ItemEditor_InvalidCapturingGroupWarning,
                            Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                        // Yes saves anyway, and the TextItem getter then stores group 0 in place
                        // of the missing group.
                        if (answer == System.Windows.Forms.DialogResult.No)
                        {
                            cboCapturingGroup.Focus();
                            return;
                        }
                    }
                }
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// In text mode the enabled state of whole words and Match case is the inverse of the
        /// wildcard box. Regex mode enables both regardless of it.
        /// </summary>
        private void OnUseWildcardsCheckboxCheckedImpl()
        {
            if (_ignoreEvents)
                return;

            // Can't use regular expressions with wildcards, so disable other
            // controls if it's on
            if (optRegex.Checked)
            {
                chkWholeWords.Enabled = true;
                chkCaseSensitive.Enabled = true;
            }
            else
            {
                chkWholeWords.Enabled = !(chkWildcards.Checked);
                chkCaseSensitive.Enabled = !(chkWildcards.Checked);
            }
        }

        private void OnFindWhatTextChangedImpl()
        {
            UpdateRegexUI();
        }

        /// <summary>
        /// The combo is usable only while the checkbox is on. Checking it refills the group list;
        /// unchecking leaves the list as it is until the next UpdateRegexUI.
        /// </summary>
        private void OnCapturingGroupCheckboxCheckedImpl()
        {
            if (_ignoreEvents)
                return;

            cboCapturingGroup.Enabled = chkCapturingGroup.Checked;
            if (chkCapturingGroup.Checked)
                UpdateRegexUI();
        }

        #endregion

        #region Private Control Event Handlers

        /// <summary>
        /// Collapses the find formatting panel whenever it loses focus while expanded.
        /// </summary>
        private void OnFindWhatFormattingControlLostFocus(object sender, EventArgs args)
        {
            try
            {
                if (ctlFindWhatFormatting.Expanded)
                    ctlFindWhatFormatting.Expanded = false;
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// The replacement text, the replacement formatting and the highlight choice all feed the
        /// note. Each of their handlers recomputes the note and then lays out, because the note may
        /// gain or lose its row.
        /// </summary>
        private void OnReplaceWithTextChanged(object sender, EventArgs args)
        {
            if (_ignoreEvents)
                return;

            try
            {
                UpdateReplacementTextWarning();
                LayoutControls();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        private void OnReplaceWithFormattingControlOptionsChanged(object sender, EventArgs args)
        {
            if (_ignoreEvents)
                return;

            try
            {
                UpdateReplacementTextWarning();
                LayoutControls();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        private void OnReplaceWithFormattingCheckedChanged(object sender, EventArgs args)
        {
            if (_ignoreEvents)
                return;

            try
            {
                UpdateReplacementTextWarning();
                LayoutControls();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        private void OnApplyHighlightColorCheckedChanged(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
                return;

            try
            {
                UpdateReplacementTextWarning();
                LayoutControls();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Keeps both expression boxes at the same font-size offset. _ignoreEvents is raised while
        /// copying, so the other box's TextSizeChanged, which would copy the value back, returns at
        /// once. finally lowers the flag even if the copy fails.
        /// </summary>
        private void OnFindWhatTextSizeChanged(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
                return;

            try
            {
                _ignoreEvents = true;
                txtReplaceWith.FontSizeDifference = txtFindWhat.FontSizeDifference;
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
            finally
            {
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// Mirror of the find-box handler, copying in the other direction under the same flag.
        /// </summary>
        private void OnReplaceWithTextSizeChanged(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
                return;

            try
            {
                _ignoreEvents = true;
                txtFindWhat.FontSizeDifference = txtReplaceWith.FontSizeDifference;
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
            finally
            {
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// A text box resize, for example after a font-size change, moves every row below it, so
        /// the whole form is laid out again.
        /// </summary>
        private void OnFindWhatTextBoxResize(object sender, EventArgs e)
        {
            if (_ignoreEvents) return;
            try
            {
                this.LayoutControls();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnReplaceWithTextBoxResize(object sender, EventArgs e)
        {
            if (_ignoreEvents) return;
            try
            {
                this.LayoutControls();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnFindFormattingExpandedStateChanged(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
                // Certainly shouldn't be doing this when ignoring events!!
                return;

            try
            {
                OnFindFormattingExpandedStateChangedImpl();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// If expanding the find panel leaves both panels expanded, the replacement panel is
        /// collapsed with events off. Its own ExpandedStateChanged handler then returns without
        /// collapsing the find panel in turn, and the layout refits the changed heights.
        /// </summary>
        private void OnFindFormattingExpandedStateChangedImpl()
        {
            if (chkReplaceWithFormatting.Checked &&
                ctlReplaceWithFormatting.Expanded && ctlFindWhatFormatting.Expanded)
            {
                // Both are checked when one is expanded:
                // COLLAPSE the one which is NOT the one who changed expanded state (and
                // also turn off EVENTS so that we don't get in a recursive loop
                try
                {
                    _ignoreEvents = true;
                    ctlReplaceWithFormatting.Expanded = false;
                }
                finally
                {
                    _ignoreEvents = false;
                }
            }

            LayoutControls();
        }

        private void OnReplacementFormattingExpandedStateChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                OnReplacementFormattingExpandedStateChangedImpl();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        /// <summary>
        /// Mirror of OnFindFormattingExpandedStateChangedImpl: when both panels end up expanded,
        /// the find panel is the one collapsed.
        /// </summary>
        private void OnReplacementFormattingExpandedStateChangedImpl()
        {
            if (_ignoreEvents)
                // Not necessary when ignoring events!!!
                return;

            if (((ctlReplaceWithFormatting.Expanded) &&
                    (chkFindWhatFormatting.Checked) && (ctlFindWhatFormatting.Expanded)))
            {
                // Both are checked when one is expanded:
                // COLLAPSE the one which is NOT the one who changed expanded state (and
                // also turn off EVENTS so that we don't get in a recursive loop
                try
                {
                    _ignoreEvents = true;
                    ctlFindWhatFormatting.Expanded = false;
                }
                finally
                {
                    _ignoreEvents = false;
                }
            }

            LayoutControls();
        }

        /// <summary>
        /// Find formatting only changes which rows are shown, and the note never reads it, so a
        /// layout is all that is needed.
        /// </summary>
        private void OnFindFormattingCheckedChanged(object sender, EventArgs eventArgs)
        {
            if (_ignoreEvents)
                return;

            try
            {
                LayoutControls();
            }
            catch (Exception e)
            {
                AppExceptionHandler.HandleException(e);
            }
        }

        // Event handlers:
        private void OnCancelButtonClick(object sender, EventArgs e)
        {
            // The designer also gives btnCancel the Cancel DialogResult, so this assignment has
            // the same effect.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void OnFindWhatInsertButtonClick(object sender, EventArgs e)
        {            
            try
            {
                OnFindWhatInsertButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }            
        }

        private void OnReplaceWithInsertButtonClick(object sender, EventArgs e)
        {            
            try
            {
                OnReplaceWithInsertButtonClickImpl();
            }
            catch (Exception ex)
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
            catch (Exception ex)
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
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnFindWhatTextChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;

            try
            {
                OnFindWhatTextChangedImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnTextRegexOptionCheckedChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;

            try
            {
                OnTextRegexOptionCheckedChangedImpl();
            }
            catch (Exception ex)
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
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnCapturingGroupCheckboxChecked(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;

            try
            {
                OnCapturingGroupCheckboxCheckedImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnHelpButtonClicked(object sender, EventArgs e)
        {
            try
            {
                // Without a CallingTool, a HideUnhideToolWord instance is created only to give
                // OpenHelp a target. The help opens at the "#ItemEditor" anchor.
                LicensedToolBase help = this.CallingTool;     
                if (help == null)
                    // In case we forgot to provide and add-in.
                    help = new HideUnhideToolWord();                
                AppHelpers.OpenHelp(help, "#ItemEditor");
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #endregion
    

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer components created with it, including the insert
            // context menu, so disposing it releases them along with the form.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {            
            this.components = new System.ComponentModel.Container();
            this.pnlType = new System.Windows.Forms.Panel();
            this.picRegex = new System.Windows.Forms.PictureBox();
            this.picText = new System.Windows.Forms.PictureBox();
            this.optRegex = new System.Windows.Forms.RadioButton();
            this.optText = new System.Windows.Forms.RadioButton();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.grpSearchOptions = new System.Windows.Forms.GroupBox();
            this.picCapturingGroupWarning = new System.Windows.Forms.PictureBox();
            this.cboCapturingGroup = new System.Windows.Forms.ComboBox();
            this.chkCapturingGroup = new System.Windows.Forms.CheckBox();
            this.chkWildcards = new System.Windows.Forms.CheckBox();
            this.chkWholeWords = new System.Windows.Forms.CheckBox();
            this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
            this.btnFindWhatInsert = new System.Windows.Forms.Button();
            this.lblFindWhat = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.chkFindWhatFormatting = new System.Windows.Forms.CheckBox();
            this.btnReplaceWithInsert = new System.Windows.Forms.Button();
            this.lblReplaceWith = new System.Windows.Forms.Label();
            this.chkReplaceWithFormatting = new System.Windows.Forms.CheckBox();
            this.mnuInsertSpecialChar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chkApplyHighlightColor = new System.Windows.Forms.CheckBox();
            this.picHighlightColorHelp = new System.Windows.Forms.PictureBox();
            this.lblReplacementNote = new JaldeNia.UI.ImageLabel();
            this.ctlHighlightColor = new JaldeNia.UI.ColorSelector();
            this.ctlReplaceWithFormatting = new JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditorCollapsiblePanel();
            this.ctlFindWhatFormatting = new JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditorCollapsiblePanel();
            this.txtReplaceWith = new JaldeNia.UI.SearchExpressionTextBox();
            this.lblFindWhatWarning = new JaldeNia.UI.ImageLabel();
            this.txtFindWhat = new JaldeNia.UI.SearchExpressionTextBox();
            this.toolTip1 = new JaldeNia.UI.WordWrappedTooltip();
            this.pnlType.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRegex)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picText)).BeginInit();
            this.grpSearchOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCapturingGroupWarning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHighlightColorHelp)).BeginInit();
            this.SuspendLayout();            
            
            this.pnlType.Controls.Add(this.picRegex);
            this.pnlType.Controls.Add(this.picText);
            this.pnlType.Controls.Add(this.optRegex);
            this.pnlType.Controls.Add(this.optText);
            this.pnlType.Location = new System.Drawing.Point(12, 27);
            this.pnlType.Name = "pnlType";
            this.pnlType.Size = new System.Drawing.Size(431, 25);
            this.pnlType.TabIndex = 0;
            this.picRegex.Image = global::MinoVel.Properties.Resources.regex;
            this.picRegex.Location = new System.Drawing.Point(258, 5);
            this.picRegex.Name = "picRegex";
            this.picRegex.Size = new System.Drawing.Size(16, 16);
            this.picRegex.TabIndex = 3;
            this.picRegex.TabStop = false;
            this.picText.Image = global::MinoVel.Properties.Resources.text;
            this.picText.Location = new System.Drawing.Point(4, 4);
            this.picText.Name = "picText";
            this.picText.Size = new System.Drawing.Size(16, 16);
            this.picText.TabIndex = 2;
            this.picText.TabStop = false;            
            this.optRegex.AutoSize = true;
            this.optRegex.ImageKey = "(none)";
            this.optRegex.Location = new System.Drawing.Point(280, 4);
            this.optRegex.Name = "optRegex";
            this.optRegex.Size = new System.Drawing.Size(115, 17);
            this.optRegex.TabIndex = 1;
            this.optRegex.Text = "Regular expression";
            this.optRegex.UseVisualStyleBackColor = true;            
            this.optText.AutoSize = true;
            this.optText.Checked = true;
            this.optText.ImageKey = "(none)";
            this.optText.Location = new System.Drawing.Point(26, 4);
            this.optText.Name = "optText";
            this.optText.Size = new System.Drawing.Size(46, 17);
            this.optText.TabIndex = 0;
            this.optText.TabStop = true;
            this.optText.Text = "Text";
            this.optText.UseVisualStyleBackColor = true;            
            this.btnHelp.Image = global::MinoVel.Properties.Resources.help;
            this.btnHelp.Location = new System.Drawing.Point(8, 549);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(4);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(40, 26);
            this.btnHelp.TabIndex = 18;
            this.btnHelp.UseVisualStyleBackColor = true;            
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(325, 549);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 26);
            this.btnCancel.TabIndex = 20;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;            
            this.btnOK.Location = new System.Drawing.Point(205, 549);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 26);
            this.btnOK.TabIndex = 19;
            this.btnOK.Text = "Save";
            this.btnOK.UseVisualStyleBackColor = true;            
            this.grpSearchOptions.Controls.Add(this.picCapturingGroupWarning);
            this.grpSearchOptions.Controls.Add(this.cboCapturingGroup);
            this.grpSearchOptions.Controls.Add(this.chkCapturingGroup);
            this.grpSearchOptions.Controls.Add(this.chkWildcards);
            this.grpSearchOptions.Controls.Add(this.chkWholeWords);
            this.grpSearchOptions.Controls.Add(this.chkCaseSensitive);
            this.grpSearchOptions.Location = new System.Drawing.Point(16, 200);
            this.grpSearchOptions.Name = "grpSearchOptions";
            this.grpSearchOptions.Size = new System.Drawing.Size(427, 114);
            this.grpSearchOptions.TabIndex = 7;
            this.grpSearchOptions.TabStop = false;
            this.grpSearchOptions.Text = "Search options:";
            this.picCapturingGroupWarning.Image = global::MinoVel.Properties.Resources.warning;
            this.picCapturingGroupWarning.Location = new System.Drawing.Point(340, 90);
            this.picCapturingGroupWarning.Name = "picCapturingGroupWarning";
            this.picCapturingGroupWarning.Size = new System.Drawing.Size(38, 21);
            this.picCapturingGroupWarning.TabIndex = 5;
            this.picCapturingGroupWarning.TabStop = false;            
            this.cboCapturingGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCapturingGroup.FormattingEnabled = true;
            this.cboCapturingGroup.Location = new System.Drawing.Point(24, 90);
            this.cboCapturingGroup.Name = "cboCapturingGroup";
            this.cboCapturingGroup.Size = new System.Drawing.Size(309, 21);
            this.cboCapturingGroup.TabIndex = 3;            
            this.chkCapturingGroup.Location = new System.Drawing.Point(7, 66);
            this.chkCapturingGroup.Name = "chkCapturingGroup";
            this.chkCapturingGroup.Size = new System.Drawing.Size(326, 17);
            this.chkCapturingGroup.TabIndex = 2;
            this.chkCapturingGroup.Text = "Find capturing group instead of the full regular expression match";
            this.chkCapturingGroup.UseVisualStyleBackColor = true;            
            this.chkWildcards.AutoSize = true;
            this.chkWildcards.Location = new System.Drawing.Point(6, 42);
            this.chkWildcards.Name = "chkWildcards";
            this.chkWildcards.Size = new System.Drawing.Size(92, 17);
            this.chkWildcards.TabIndex = 1;
            this.chkWildcards.Text = "Use wildcards";
            this.chkWildcards.UseVisualStyleBackColor = true;            
            this.chkWholeWords.AutoSize = true;
            this.chkWholeWords.Location = new System.Drawing.Point(222, 19);
            this.chkWholeWords.Name = "chkWholeWords";
            this.chkWholeWords.Size = new System.Drawing.Size(130, 17);
            this.chkWholeWords.TabIndex = 4;
            this.chkWholeWords.Text = "Find whole words only";
            this.chkWholeWords.UseVisualStyleBackColor = true;            
            this.chkCaseSensitive.AutoSize = true;
            this.chkCaseSensitive.Location = new System.Drawing.Point(6, 19);
            this.chkCaseSensitive.Name = "chkCaseSensitive";
            this.chkCaseSensitive.Size = new System.Drawing.Size(82, 17);
            this.chkCaseSensitive.TabIndex = 0;
            this.chkCaseSensitive.Text = "Match case";
            this.chkCaseSensitive.UseVisualStyleBackColor = true;            
            // 
            // btnFindWhatInsert
            // 
            this.btnFindWhatInsert.AutoSize = true;
            this.btnFindWhatInsert.Location = new System.Drawing.Point(374, 71);
            this.btnFindWhatInsert.Name = "btnFindWhatInsert";
            this.btnFindWhatInsert.Size = new System.Drawing.Size(69, 23);
            this.btnFindWhatInsert.TabIndex = 3;
            this.btnFindWhatInsert.Text = "Insert...";
            this.btnFindWhatInsert.UseVisualStyleBackColor = true;            
            // 
            // lblFindWhat
            // 
            this.lblFindWhat.AutoSize = true;
            this.lblFindWhat.Location = new System.Drawing.Point(9, 55);
            this.lblFindWhat.Name = "lblFindWhat";
            this.lblFindWhat.Size = new System.Drawing.Size(59, 13);
            this.lblFindWhat.TabIndex = 1;
            this.lblFindWhat.Text = "Find What:";            
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(9, 506);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(63, 13);
            this.lblDescription.TabIndex = 16;
            this.lblDescription.Text = "Description:";
            this.txtDescription.Location = new System.Drawing.Point(12, 522);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(427, 20);
            this.txtDescription.TabIndex = 17;            
            this.chkFindWhatFormatting.AutoSize = true;
            this.chkFindWhatFormatting.Location = new System.Drawing.Point(12, 119);
            this.chkFindWhatFormatting.Name = "chkFindWhatFormatting";
            this.chkFindWhatFormatting.Size = new System.Drawing.Size(176, 17);
            this.chkFindWhatFormatting.TabIndex = 5;
            this.chkFindWhatFormatting.Text = "Find text with specific formatting";
            this.chkFindWhatFormatting.UseVisualStyleBackColor = true;            
            this.btnReplaceWithInsert.AutoSize = true;
            this.btnReplaceWithInsert.Location = new System.Drawing.Point(374, 316);
            this.btnReplaceWithInsert.Name = "btnReplaceWithInsert";
            this.btnReplaceWithInsert.Size = new System.Drawing.Size(69, 23);
            this.btnReplaceWithInsert.TabIndex = 10;
            this.btnReplaceWithInsert.Text = "Insert...";
            this.btnReplaceWithInsert.UseVisualStyleBackColor = true;            
            this.lblReplaceWith.AutoSize = true;
            this.lblReplaceWith.Location = new System.Drawing.Point(9, 302);
            this.lblReplaceWith.Name = "lblReplaceWith";
            this.lblReplaceWith.Size = new System.Drawing.Size(75, 13);
            this.lblReplaceWith.TabIndex = 8;
            this.lblReplaceWith.Text = "Replace With:";            
            this.chkReplaceWithFormatting.AutoSize = true;
            this.chkReplaceWithFormatting.Location = new System.Drawing.Point(12, 344);
            this.chkReplaceWithFormatting.Name = "chkReplaceWithFormatting";
            this.chkReplaceWithFormatting.Size = new System.Drawing.Size(228, 17);
            this.chkReplaceWithFormatting.TabIndex = 11;
            this.chkReplaceWithFormatting.Text = "Apply specific formatting upon replacement";
            this.chkReplaceWithFormatting.UseVisualStyleBackColor = true;            
            this.mnuInsertSpecialChar.Name = "mnuInsertSpecialChar";
            this.mnuInsertSpecialChar.Size = new System.Drawing.Size(61, 4);            
            this.chkApplyHighlightColor.AutoSize = true;
            this.chkApplyHighlightColor.Location = new System.Drawing.Point(12, 422);
            this.chkApplyHighlightColor.Name = "chkApplyHighlightColor";
            this.chkApplyHighlightColor.Size = new System.Drawing.Size(157, 17);
            this.chkApplyHighlightColor.TabIndex = 14;
            this.chkApplyHighlightColor.Text = "Apply custom highlight color";
            this.chkApplyHighlightColor.UseVisualStyleBackColor = true;            
            this.picHighlightColorHelp.Image = global::MinoVel.Properties.Resources.help;
            this.picHighlightColorHelp.Location = new System.Drawing.Point(279, 418);
            this.picHighlightColorHelp.Name = "picHighlightColorHelp";
            this.picHighlightColorHelp.Size = new System.Drawing.Size(38, 21);
            this.picHighlightColorHelp.TabIndex = 23;
            this.picHighlightColorHelp.TabStop = false;            
            this.lblReplacementNote.AutoSize = true;
            this.lblReplacementNote.Image = global::MinoVel.Properties.Resources.warning;
            this.lblReplacementNote.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblReplacementNote.Location = new System.Drawing.Point(13, 472);
            this.lblReplacementNote.Name = "lblReplacementNote";
            this.lblReplacementNote.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblReplacementNote.Size = new System.Drawing.Size(50, 13);
            this.lblReplacementNote.TabIndex = 24;
            this.lblReplacementNote.Text = "Note";            
            this.ctlHighlightColor.AnyColorCustomText = null;
            this.ctlHighlightColor.Location = new System.Drawing.Point(33, 445);
            this.ctlHighlightColor.MinimumSize = new System.Drawing.Size(100, 0);
            this.ctlHighlightColor.Name = "ctlHighlightColor";
            this.ctlHighlightColor.Size = new System.Drawing.Size(284, 24);
            this.ctlHighlightColor.TabIndex = 15;            
            this.ctlReplaceWithFormatting.CollapseOnLostFocus = true;
            this.ctlReplaceWithFormatting.Location = new System.Drawing.Point(16, 367);
            this.ctlReplaceWithFormatting.MinimumSize = new System.Drawing.Size(250, 0);
            this.ctlReplaceWithFormatting.Mode = JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditorMode.Replace;
            this.ctlReplaceWithFormatting.Name = "ctlReplaceWithFormatting";
            this.ctlReplaceWithFormatting.Size = new System.Drawing.Size(427, 52);
            this.ctlReplaceWithFormatting.TabIndex = 12;            
            this.ctlFindWhatFormatting.CollapseOnLostFocus = true;
            this.ctlFindWhatFormatting.Location = new System.Drawing.Point(16, 142);
            this.ctlFindWhatFormatting.MinimumSize = new System.Drawing.Size(250, 0);
            this.ctlFindWhatFormatting.Mode = JaldeNia.Office.Word.UI.WordFindReplaceFontFormattingEditorMode.Find;
            this.ctlFindWhatFormatting.Name = "ctlFindWhatFormatting";
            this.ctlFindWhatFormatting.Size = new System.Drawing.Size(427, 52);
            this.ctlFindWhatFormatting.TabIndex = 6;            
            this.txtReplaceWith.Location = new System.Drawing.Point(12, 318);
            this.txtReplaceWith.MinimumSize = new System.Drawing.Size(150, 4);
            this.txtReplaceWith.Mode = JaldeNia.UI.SearchExpressionTextBoxMode.Text;
            this.txtReplaceWith.Name = "txtReplaceWith";
            this.txtReplaceWith.Size = new System.Drawing.Size(356, 23);
            this.txtReplaceWith.TabIndex = 9;
            this.txtReplaceWith.ToolTipControl = null;            
            this.lblFindWhatWarning.AutoSize = true;
            this.lblFindWhatWarning.Image = global::MinoVel.Properties.Resources.warning;
            this.lblFindWhatWarning.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFindWhatWarning.Location = new System.Drawing.Point(13, 94);
            this.lblFindWhatWarning.Name = "lblFindWhatWarning";
            this.lblFindWhatWarning.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblFindWhatWarning.Size = new System.Drawing.Size(180, 13);
            this.lblFindWhatWarning.TabIndex = 4;
            this.lblFindWhatWarning.Text = "The regular expression is invalid.";            
            this.txtFindWhat.Location = new System.Drawing.Point(12, 71);
            this.txtFindWhat.MinimumSize = new System.Drawing.Size(150, 4);
            this.txtFindWhat.Mode = JaldeNia.UI.SearchExpressionTextBoxMode.Text;
            this.txtFindWhat.Name = "txtFindWhat";
            this.txtFindWhat.Size = new System.Drawing.Size(356, 23);
            this.txtFindWhat.TabIndex = 2;
            this.txtFindWhat.ToolTipControl = null;
            this.toolTip1.MaximumLineLength = 50;            
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(450, 592);
            this.Controls.Add(this.lblReplacementNote);
            this.Controls.Add(this.picHighlightColorHelp);
            this.Controls.Add(this.chkApplyHighlightColor);
            this.Controls.Add(this.ctlHighlightColor);
            this.Controls.Add(this.ctlReplaceWithFormatting);
            this.Controls.Add(this.ctlFindWhatFormatting);
            this.Controls.Add(this.chkReplaceWithFormatting);
            this.Controls.Add(this.btnReplaceWithInsert);
            this.Controls.Add(this.lblReplaceWith);
            this.Controls.Add(this.txtReplaceWith);
            this.Controls.Add(this.chkFindWhatFormatting);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblFindWhatWarning);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpSearchOptions);
            this.Controls.Add(this.btnFindWhatInsert);
            this.Controls.Add(this.lblFindWhat);
            this.Controls.Add(this.txtFindWhat);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.pnlType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FindReplaceTextItemEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FindReplaceTextItemEditor";
            this.pnlType.ResumeLayout(false);
            this.pnlType.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRegex)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picText)).EndInit();
            this.grpSearchOptions.ResumeLayout(false);
            this.grpSearchOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCapturingGroupWarning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHighlightColorHelp)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private IContainer components;
        private Panel pnlType;
        private PictureBox picRegex;
        private PictureBox picText;
        private RadioButton optRegex;
        /// <summary>
        /// Checked in the designer, so a form whose TextItem is never set starts in plain-text
        /// mode.
        /// </summary>
        private RadioButton optText;
        private Button btnHelp;
        /// <summary>
        /// Visible only while _previousShowFindWhatWarning is true, that is, while the regex find
        /// text fails to compile.
        /// </summary>
        private ImageLabel lblFindWhatWarning;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox grpSearchOptions;
        private PictureBox picCapturingGroupWarning;
        /// <summary>
        /// A drop-down list whose items are ListItem entries: the prompt at index 0, then the
        /// pattern's group numbers, then at most one group marked invalid.
        /// </summary>
        private ComboBox cboCapturingGroup;
        private System.Windows.Forms.CheckBox chkCapturingGroup;
        private System.Windows.Forms.CheckBox chkWildcards;
        private System.Windows.Forms.CheckBox chkWholeWords;
        private System.Windows.Forms.CheckBox chkCaseSensitive;
        private Button btnFindWhatInsert;
        private Label lblFindWhat;        
        private SearchExpressionTextBox txtFindWhat;
        private Label lblDescription;
        private TextBox txtDescription;
        private System.Windows.Forms.CheckBox chkFindWhatFormatting;
        private Button btnReplaceWithInsert;
        private Label lblReplaceWith;
        private SearchExpressionTextBox txtReplaceWith;        
        private System.Windows.Forms.CheckBox chkReplaceWithFormatting;
        /// <summary>
        /// The designer sets both panels to collapse on lost focus, and the expanded-state handlers
        /// keep at most one of them expanded.
        /// </summary>
        private WordFindReplaceFontFormattingEditorCollapsiblePanel ctlFindWhatFormatting;
        private WordFindReplaceFontFormattingEditorCollapsiblePanel ctlReplaceWithFormatting;
        private WordWrappedTooltip toolTip1;
        /// <summary>
        /// Shared by both Insert buttons and configured again by AppFindReplaceHelpers each time
        /// either button opens it.
        /// </summary>
        private ContextMenuStrip mnuInsertSpecialChar;
        private ColorSelector ctlHighlightColor;
        private System.Windows.Forms.CheckBox chkApplyHighlightColor;
        private PictureBox picHighlightColorHelp;
        /// <summary>
        /// Its text comes from UpdateReplacementTextWarning, and its visibility comes from
        /// _showReplacementTextWarning during layout.
        /// </summary>
        private ImageLabel lblReplacementNote;
        #endregion

    }
}
