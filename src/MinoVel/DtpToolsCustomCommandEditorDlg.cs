/*
 * Provides a modal editor for one custom formatting command: a paragraph-formatting grid, a
 * font-formatting grid, a name, a description and a key combination. The caller fills it through
 * the public property helpers and SetRealValue, shows it, and then reads the edited values back
 * with GetPropertyParameters, GetRealValues and the plain properties. Each property helper asks
 * DtpToolsHelpers which grid owns a formatting type and forwards the call there. LayoutControls
 * places every control by hand, top to bottom, once the form has loaded and again on each resize,
 * font change or hot key note change. Saving is refused until a name is entered, that name and the
 * key combination are not used by another command in ExistingListCommands, and at least one
 * formatting row is checked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing;
using JaldeNia.UI;
using JaldeNia.Registry;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Word = Microsoft.Office.Interop.Word;
using MinoVel.Properties;

namespace MinoVel
{
    internal class DtpToolsCustomCommandEditorDlg : Form
    {
        /// <summary>
        /// Stays false until the Load event, so LayoutControls ignores the Resize and FontChanged
        /// events raised while the form is still being built.
        /// </summary>
        private bool _isFormLoaded = false;
        private bool _showAdvancedSettings = true;
        private bool _changing;

        /// <summary>
        /// Rebuilt on every GetRealValues call and then used by GetUpdatedRealValue, so real values
        /// can only be computed during that call.
        /// </summary>
        private DtpToolsWordValueConvertor _valueConvertor;
        private AddinModule _addinModule;

        /// <summary>
        /// Keyed by formatting type; paragraph tabs map to a List of
        /// DtpToolsSelectionCommandRealValue, and every other type maps to a single
        /// DtpToolsSelectionCommandRealValue. Created lazily by SetRealValue and may still be null
        /// when GetUpdatedRealValue reads it.
        /// </summary>
        private Dictionary<WordFormattingType, object> _realValueStorage;

        /// <summary>
        /// Needs the add-in module only so UpdateHotKeyNote can ask whether a key combination is a
        /// built-in shortcut; a null argument is rejected at once.
        /// </summary>
        public DtpToolsCustomCommandEditorDlg(AddinModule addinModule)
        {
            if (addinModule == null)
                throw new ArgumentNullException("addinModule");

            InitializeComponent();

            _changing = true;
            
            _addinModule = addinModule;

            lblHotKeyNote.Text = "";

            // One bold copy of the form font is shared by both section labels so they stand out
            // from the grid captions.
            var font = new System.Drawing.Font(Font, FontStyle.Bold);
            lblFontEditor.Font = font;
            lblParaEditor.Font = font;

            // ui init
            ctlParaEditor.Init();
            // Both editors are the same grid control; only the ViewType set here decides whether
            // it lists paragraph or font properties, so Init and ViewType must be set before any
            // property helper routes values to them.
            ctlParaEditor.ViewType = DtpCommandFormattingEditorView.ParagraphFormatting;

            ctlFontEditor.Init();
            ctlFontEditor.ViewType = DtpCommandFormattingEditorView.FontFormatting;

            // initial state - hide advanced setings
            ctlParaEditor.ShowAdvancedSettings = ctlFontEditor.ShowAdvancedSettings = false;
            // The designer turns advanced settings on in both grids; they are turned off here, and
            // the checkbox mirrors that state so the CheckedChanged handler below starts in step
            // with the grids.
            chkAdvanced.Checked = ctlParaEditor.ShowAdvancedSettings;

            // Changing the checkbox, whether by the user or by the Load handler, is the only path
            // shown here that keeps both grids showing or hiding advanced rows together.
            chkAdvanced.CheckedChanged += (sender, args) =>
            {
                ctlFontEditor.ShowAdvancedSettings = ctlParaEditor.ShowAdvancedSettings = chkAdvanced.Checked;
            };

            // buttons
            btnParaCheckAll.Click += (sender, args) =>
            {
                ctlParaEditor.CheckUncheckAllVisibleRows(true);
            };

            btnParaUncheckAll.Click += (sender, args) =>
            {
                ctlParaEditor.CheckUncheckAllVisibleRows(false);
            };

            btnFontCheckAll.Click += (sender, args) =>
            {
                ctlFontEditor.CheckUncheckAllVisibleRows(true);
            };

            btnFontUncheckAll.Click += (sender, args) =>
            {
                ctlFontEditor.CheckUncheckAllVisibleRows(false);
            };

            LocalizeUi();

            // events
            Load += (sender, args) =>
            {
                _isFormLoaded = true;
                // The first real layout happens here, after the designer positions and the
                // caller's values are in place, because the guard in LayoutControls skipped every
                // earlier call.
                LayoutControls();

                CanSave();

                // settings
                if (ShowAdvancedParametersByDefault())
                {
                    chkAdvanced.Checked = true;
                }
                else
                {
                    CheckAdvancedBoxIfAnyAdvancedSettingsEnabled();
                }

                CommonControlHelpers.ConfigureTooltipControl(ctlTooltip, true, 10000, 80);
            };

            // Every size or font change re-runs the full manual layout, since no anchoring or
            // docking is used to move the controls.
            Resize += (sender, args) => LayoutControls();
            FontChanged += (sender, args) => LayoutControls();

            btnOK.Click += OnOkButtonClick;
            btnCancel.Click += OnCancelButtonClick;
            btnHelp.Click += OnHelpButtonClick;

            // hotkey
            txtHotKey.HotkeyChanged += OnHotKeyChanged;

            // grids
            // no repeated first/last row selection
            ctlFontEditor.KeyDown += (sender, args) =>
            {
                // Tab is taken over inside the grids: GridHelpers receives the form's
                // ProcessTabKey so focus can leave the grid, and marking the key handled stops the
                // grid's own tab handling.
                if (args.KeyCode == Keys.Tab)
                {
                    GridHelpers.HandleGridTabKey(ctlFontEditor, ProcessTabKey, args.Shift);
                    args.Handled = true;
                }
            };

            ctlParaEditor.KeyDown += (sender, args) =>
            {
                if (args.KeyCode == Keys.Tab)
                {
                    GridHelpers.HandleGridTabKey(ctlParaEditor, ProcessTabKey, args.Shift);
                    args.Handled = true;
                }
            };

            _changing = false;
        }

        #region Public methods

        /// <summary>
        /// The full list of commands the edited one is checked against for duplicate names and key
        /// combinations; null turns those checks off.
        /// </summary>
        public List<DtpToolsSelectionCommandBase> ExistingListCommands { get; set; }

        /// <summary>
        /// The command being edited, matched by reference, so it is left out when its own name or
        /// key combination is compared against ExistingListCommands.
        /// </summary>
        public DtpToolsSelectionCommandBase ThisCommand { get; set; }

        /// <summary>
        /// Writing this pushes the value into both grids but leaves chkAdvanced as it is; an equal
        /// value returns early without touching the grids.
        /// </summary>
        public bool ShowAdvancedSettings
        {
            get { return _showAdvancedSettings; }
            set
            {
                if (_showAdvancedSettings == value)
                    return;

                try
                {
                    _changing = true;

                    _showAdvancedSettings = value;
                    ctlFontEditor.ShowAdvancedSettings = ctlParaEditor.ShowAdvancedSettings = _showAdvancedSettings;
                }
                finally
                {
                    _changing = false;
                }
            }
        }

        public Word.Application WordApp { get; set; }

        /// <summary>
        /// The setter writes both grids, while the getter reads only the font grid, which stays
        /// correct as long as the default font settings are changed only through these properties.
        /// </summary>
        public float DefaultFontSize
        {
            get { return ctlFontEditor.DefaultFontSize; }
            set { ctlFontEditor.DefaultFontSize = ctlParaEditor.DefaultFontSize = value; }
        }

        public string DefaultFontName
        {
            get { return ctlFontEditor.DefaultFontName; }
            set { ctlFontEditor.DefaultFontName = ctlParaEditor.DefaultFontName = value; }
        }

        public string DefaultAsianFontName
        {
            get { return ctlFontEditor.DefaultAsianFontName; }
            set { ctlFontEditor.DefaultAsianFontName = ctlParaEditor.DefaultAsianFontName = value; }
        }

        public HotKey HotKey
        {
            get { return txtHotKey.HotKey; }
            set { txtHotKey.HotKey = value; }
        }

        public string Description
        {
            get { return txtDescription.Text; }
            set { txtDescription.Text = value; }
        }

        public string Title
        {
            get { return txtName.Text; }
            set { txtName.Text = value; }
        }

        /// <summary>
        /// Lets both grids recompute their row heights, for example after the caller has loaded
        /// values into them.
        /// </summary>
        public void AutoheightRows()
        {
            ctlParaEditor.AutoheightRows();
            ctlFontEditor.AutoheightRows();
        }

        /// <summary>
        /// Builds the Word-side values for the paragraph measurements that depend on the Word
        /// application: left, right and special indents, multiple line spacing and each custom tab
        /// stop. Each one is either reused from storage filled by SetRealValue or converted fresh
        /// by GetUpdatedRealValue. WordApp must be set first, because both the shared measurement
        /// convertor and the new value convertor are pointed at it.
        /// </summary>
        public List<DtpToolsSelectionCommandRealValue> GetRealValues()
        {
            var values = new List<DtpToolsSelectionCommandRealValue>();
            
            WordMeasurementConvertor.Instance.SetApplicationObject(WordApp);
            _valueConvertor = new DtpToolsWordValueConvertor();
            _valueConvertor.WordApp = WordApp;

            var formattingTypes = new[] { WordFormattingType.ParagraphLeftIndent, 
                    WordFormattingType.ParagraphRightIndent, 
                    WordFormattingType.ParagraphSpecialIndent,
                    WordFormattingType.ParagraphLineSpacing,
                    WordFormattingType.ParagraphTabs};

            foreach (var formattingType in formattingTypes)
            {
                // Item1 of the returned tuple holds the value the user entered in the grid for
                // this type.
                var userValues = GetPropertyParameters(formattingType);
                switch (formattingType)
                {
                    case WordFormattingType.ParagraphTabs:
                        WordTabEditingSettings tabEditingSettings = userValues.Item1 as WordTabEditingSettings;
                        if (tabEditingSettings != null)
                        {
                            // Each custom tab passes its 1-based index as the extra key, so the
                            // first tab (i = 0) is stored and looked up with key 1 and the third
                            // with key 3.
                            for (int i = 0; i < tabEditingSettings.CustomTabs.Count; i++)
                            {
                                var customTabItem = tabEditingSettings.CustomTabs[i];
                                var realValue = GetUpdatedRealValue(formattingType, customTabItem.Position, i + 1);
                                if (realValue != null)
                                {
                                    values.Add(realValue);
                                }
                            }
                        }

                        break;

                    case WordFormattingType.ParagraphLeftIndent:
                    case WordFormattingType.ParagraphRightIndent:
                        var realValueIndent = GetUpdatedRealValue(formattingType, userValues.Item1);
                        if (realValueIndent != null)
                            values.Add(realValueIndent);
                        break;

                    case WordFormattingType.ParagraphSpecialIndent:
                        var realValueSpecialIndent = GetUpdatedRealValue(formattingType, userValues.Item1);
                        if (realValueSpecialIndent != null)
                            values.Add(realValueSpecialIndent);
                        break;

                    case WordFormattingType.ParagraphLineSpacing:
                        var lineSpacingValue = (WordParagraphLineSpacingValue) userValues.Item1;
                        // Only multiple spacing produces a real value; exact, at-least and the
                        // other spacing types add nothing to the list.
                        if (lineSpacingValue.LineSpacingType == WordParagraphLineSpacingType.Multiple)
                        {
                            // The inner Value is passed as the float multiplier, which is the form
                            // GetUpdatedRealValue compares with for line spacing.
                            var realValueLineSpacing = GetUpdatedRealValue(formattingType, lineSpacingValue.Value.Value);
                            if (realValueLineSpacing != null)
                                values.Add(realValueLineSpacing);
                        }
                        break;
                }
            }
                
            return values;
        }

        /// <summary>
        /// Seeds storage with a value pair already known from Word so GetUpdatedRealValue can hand
        /// it back unchanged while the user leaves that setting alone. Tab entries accumulate, so
        /// calling this twice with the same extra key adds a second tab entry, and the lookup in
        /// GetUpdatedRealValue finds only the first. Every other type keeps one entry, and a
        /// repeated call overwrites its fields in place.
        /// </summary>
        public void SetRealValue(WordFormattingType formattingType, object wordValue, object convertedValue, object extraKey)
        {
            if (_realValueStorage == null)
                _realValueStorage = new Dictionary<WordFormattingType, object>();

            object value;

            if (formattingType == WordFormattingType.ParagraphTabs)
            {
                List<DtpToolsSelectionCommandRealValue> realValues;
                if (_realValueStorage.TryGetValue(formattingType, out value))
                {
                    realValues = (List<DtpToolsSelectionCommandRealValue>) value;
                }
                else
                {
                    realValues = new List<DtpToolsSelectionCommandRealValue>();
                    _realValueStorage.Add(formattingType, realValues);
                }

                realValues.Add(new DtpToolsSelectionCommandRealValue()
                {
                    WordValue = wordValue,
                    ConvertedValue = convertedValue,
                    FormattingType = formattingType,
                    ExtraKey = extraKey,
                });
            }
            else
            {
                if (_realValueStorage.TryGetValue(formattingType, out value))
                {
                    var rv = (DtpToolsSelectionCommandRealValue)value;
                    rv.WordValue = wordValue;
                    rv.ConvertedValue = convertedValue;
                    rv.ExtraKey = extraKey;
                }
                else
                {
                    var rv = new DtpToolsSelectionCommandRealValue()
                    {
                        WordValue = wordValue,
                        ConvertedValue = convertedValue,
                        FormattingType = formattingType,
                        ExtraKey = extraKey,
                    };

                    _realValueStorage.Add(formattingType, rv);
                }
            }
        }

        #region Property helpers

        /// <summary>
        /// Routes the request to whichever grid owns the formatting type and returns that grid's
        /// value and checked flag; a type that belongs to neither view returns null instead of a
        /// tuple.
        /// </summary>
        public Tuple<object, bool> GetPropertyParameters(WordFormattingType property)
        {
            // Enum.IsDefined rejects any number cast to WordFormattingType that is not a declared
            // member before it reaches the routing helper.
            if (!Enum.IsDefined(typeof(WordFormattingType), property))
                throw new ArgumentOutOfRangeException("property");

            var view = DtpToolsHelpers.GetFormattingTypeView(property);
            if (view == DtpCommandFormattingEditorView.ParagraphFormatting)
            {
               return ctlParaEditor.GetPropertyParameters(property);
            } 
            else if (view == DtpCommandFormattingEditorView.FontFormatting)
            {
                return ctlFontEditor.GetPropertyParameters(property);
            }

            return null;
        }

        /// <summary>
        /// Same routing as GetPropertyParameters; a type that belongs to neither view is silently
        /// ignored.
        /// </summary>
        public void SetPropertyValue(WordFormattingType property, object value)
        {
            if (!Enum.IsDefined(typeof(WordFormattingType), property))
                throw new ArgumentOutOfRangeException("property");

            var view = DtpToolsHelpers.GetFormattingTypeView(property);
            if (view == DtpCommandFormattingEditorView.ParagraphFormatting)
            {
                ctlParaEditor.SetPropertyValue(property, value);
            }
            else if (view == DtpCommandFormattingEditorView.FontFormatting)
            {
                ctlFontEditor.SetPropertyValue(property, value);
            }
        }

        /// <summary>
        /// Sets only the checkbox state of the property row, leaving its value as it is; types
        /// outside both views are ignored.
        /// </summary>
        public void SetPropertyCheckedStatus(WordFormattingType property, CheckState checkState)
        {
            if (!Enum.IsDefined(typeof(WordFormattingType), property))
                throw new ArgumentOutOfRangeException("property");

            var view = DtpToolsHelpers.GetFormattingTypeView(property);
            if (view == DtpCommandFormattingEditorView.ParagraphFormatting)
            {
                ctlParaEditor.SetPropertyCheckedStatus(property, checkState);
            }
            else if (view == DtpCommandFormattingEditorView.FontFormatting)
            {
                ctlFontEditor.SetPropertyCheckedStatus(property, checkState);
            }
        }

        /// <summary>
        /// Sets value and checkbox state together in the owning grid; types outside both views are
        /// ignored.
        /// </summary>
        public void SetPropertyParameters(WordFormattingType property, object value, CheckState checkState)
        {
            if (!Enum.IsDefined(typeof(WordFormattingType), property))
                throw new ArgumentOutOfRangeException("property");

            var view = DtpToolsHelpers.GetFormattingTypeView(property);
            if (view == DtpCommandFormattingEditorView.ParagraphFormatting)
            {
                ctlParaEditor.SetPropertyParameters(property, value, checkState);
            }
            else if (view == DtpCommandFormattingEditorView.FontFormatting)
            {
                ctlFontEditor.SetPropertyParameters(property, value, checkState);
            }
        }

        #endregion // Property helpers

        #endregion // Public methods

        #region Private methods

        /// <summary>
        /// Only ever turns the box on, never off, so a user or registry choice to show advanced
        /// settings is not undone.
        /// </summary>
        private void CheckAdvancedBoxIfAnyAdvancedSettingsEnabled()
        {
            if (ctlParaEditor.AreAdvancedSettingsEnabled() || ctlFontEditor.AreAdvancedSettingsEnabled())
            {
                chkAdvanced.Checked = true;
            }
        }

        /// <summary>
        /// Stacks the controls from the top: checkbox, paragraph header and grid, font header and
        /// grid, name, description, hot key with its note, then the dialog buttons, each placed
        /// below the previous control plus both margins. The form is finally resized to fit the
        /// buttons.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
                return;

            // Read before MinimumSize is cleared so the width limit can be put back at the end;
            // after the first pass it holds the restored value, which keeps the same width.
            int origFormWidth = MinimumSize.Width;

            // Size limits are cleared so the helper that resizes the form to fit the buttons is
            // not blocked by an old minimum or maximum height.
            MinimumSize = Size.Empty;
            MaximumSize = Size.Empty;

            int left = chkAdvanced.Left;

            const int extraParaPad = 6;
            const int extraFontPad = -2;

            chkAdvanced.Location = new Point(left, chkAdvanced.Margin.Top + extraParaPad);

            const int buttonPadding = 0; // want to set own
            int centerButtonFix;

            lblParaEditor.Left = lblFontEditor.Left = left + extraFontPad;
            // Each section label gets at most 40% of the usable width; with a client width of 570
            // and left 12 that is (570 - 24) * 0.40 = 218.4, rounded to 218.
            ControlLayoutHelpers.SetMaximumWidth(lblParaEditor, Convert.ToInt32((ClientSize.Width - left * 2) * 0.40));
            ControlLayoutHelpers.SetMaximumWidth(lblFontEditor, Convert.ToInt32((ClientSize.Width - left * 2) * 0.40));

            // paragraph editor buttons
            ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(
                new[]
                {
                    btnParaCheckAll, btnParaUncheckAll,
                    btnFontCheckAll, btnFontUncheckAll
                },
                (((ClientSize.Width - left * 2) / 4) - btnParaCheckAll.Margin.Horizontal), buttonPadding, true, true);

            // Only a label taller than the button pushes the buttons down, by half the difference;
            // with the designer's 13-pixel label and 26-pixel button the offset is 0.
            centerButtonFix = (lblParaEditor.Height > btnParaCheckAll.Height ? (lblParaEditor.Height - btnParaCheckAll.Height) / 2 : 0);

            // The uncheck button is pinned to the right edge first, and the check button is then
            // placed to its left, so the pair always ends at the right margin.
            btnParaUncheckAll.Location = new Point(ClientSize.Width - left - btnParaUncheckAll.Width,
                chkAdvanced.Bottom + chkAdvanced.Margin.Bottom + btnParaUncheckAll.Margin.Top + centerButtonFix);

            btnParaCheckAll.Location = new Point(
                btnParaUncheckAll.Left - btnParaUncheckAll.Margin.Left - btnParaCheckAll.Margin.Right - btnParaCheckAll.Width, btnParaUncheckAll.Top);

            // Centres the label on the buttons; with a 26-pixel button and a 13-pixel label the
            // label sits (26 - 13) / 2 = 6 pixels below the button top.
            lblParaEditor.Top = btnParaCheckAll.Top + (btnParaUncheckAll.Height - lblParaEditor.Height) / 2;

            // Whichever of label or buttons reaches lower decides where the grid starts, so a
            // label wrapped onto several lines cannot overlap the grid.
            var lastControl = ControlLayoutHelpers.GetBottomMostControl(
                new List<Control>()
                {
                    lblParaEditor,
                    btnParaCheckAll
                }, true);

            ctlParaEditor.Location = new Point(left, lastControl.Bottom + lastControl.Margin.Bottom + ctlParaEditor.Margin.Top);
            ctlParaEditor.Width = ClientSize.Width - left * 2;

            // font editor buttons
            centerButtonFix = (lblFontEditor.Height > btnFontCheckAll.Height ? (lblFontEditor.Height - btnFontCheckAll.Height) / 2 : 0);

            btnFontUncheckAll.Location = new Point(ClientSize.Width - left - btnFontUncheckAll.Width,
                ctlParaEditor.Bottom + ctlParaEditor.Margin.Bottom + btnFontUncheckAll.Margin.Top + centerButtonFix);

            btnFontCheckAll.Location = new Point(
                btnFontUncheckAll.Left - btnFontUncheckAll.Margin.Left - btnFontCheckAll.Margin.Right - btnFontCheckAll.Width, btnFontUncheckAll.Top);

            lblFontEditor.Top = btnFontCheckAll.Top + (btnFontUncheckAll.Height - lblFontEditor.Height) / 2;

            lastControl = ControlLayoutHelpers.GetBottomMostControl(
                new List<Control>()
                {
                    lblFontEditor,
                    btnFontCheckAll
                }, true);

            ctlFontEditor.Location = new Point(left, lastControl.Bottom + lastControl.Margin.Bottom + ctlFontEditor.Margin.Top);
            ctlFontEditor.Width = ClientSize.Width - left * 2;

            lblCommandName.Left = left + extraFontPad;
            lblCommandName.Top = ctlFontEditor.Bottom + ctlFontEditor.Margin.Bottom + lblCommandName.Margin.Top;
            // Labels keep their own height but may not grow wider than the form.
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblCommandName, this);

            txtName.Left = left;
            txtName.Top = lblCommandName.Bottom + lblCommandName.Margin.Bottom + txtName.Margin.Top;
            txtName.Width = ClientSize.Width - left * 2;

            lblCommandDesc.Left = left + extraFontPad;
            lblCommandDesc.Top = txtName.Bottom + txtName.Margin.Bottom + lblCommandDesc.Margin.Top;
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblCommandDesc, this);

            txtDescription.Left = left;
            txtDescription.Top = lblCommandDesc.Bottom + lblCommandDesc.Margin.Bottom + txtDescription.Margin.Top;
            txtDescription.Width = ClientSize.Width - left * 2;

            lblCommandHotKey.Left = left + extraFontPad;
            lblCommandHotKey.Top = txtDescription.Bottom + txtDescription.Margin.Bottom + lblCommandHotKey.Margin.Top;
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblCommandHotKey, this);

            txtHotKey.Left = left;
            txtHotKey.Top = lblCommandHotKey.Bottom + lblCommandHotKey.Margin.Bottom + txtHotKey.Margin.Top;

            // The note to the right of the hot key box may only use the width left between the box
            // and the right margin.
            ControlLayoutHelpers.SetMaximumWidth(lblHotKeyNote,
                ClientSize.Width - txtHotKey.Right - txtHotKey.Margin.Right - lblHotKeyNote.Margin.Left - left);

            // Here the box is the taller control, so the note is moved down instead; a 13-pixel
            // note beside a 20-pixel box is lowered by 3.
            centerButtonFix = lblHotKeyNote.Height < txtHotKey.Height ? (txtHotKey.Height - lblHotKeyNote.Height) / 2 : 0;

            lblHotKeyNote.Location = new Point(txtHotKey.Right + txtHotKey.Margin.Right + lblHotKeyNote.Margin.Left, txtHotKey.Top + centerButtonFix);

            lastControl = ControlLayoutHelpers.GetBottomMostControl(
                new List<Control>()
                {
                    txtHotKey,
                    lblHotKeyNote
                }, true);

            // Sizes and spaces Help, Save and Cancel as a row before their common top is set below
            // the lowest of the hot key box and its note.
            ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(new[] { btnHelp, btnOK, btnCancel }, this, left, 100, true);

            btnHelp.Top = btnOK.Top = btnCancel.Top = lastControl.Bottom + lastControl.Margin.Bottom + btnOK.Margin.Top;
            btnHelp.Left = txtHotKey.Left;

            // resize dlg
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnOK, extraParaPad);

            // add back min width, but allow up / down resize
            MinimumSize = new Size(origFormWidth, Height);
        }

        /// <summary>
        /// Both check-all tooltips append the shared notes text on a new line, while the
        /// uncheck-all tooltips use a single resource string.
        /// </summary>
        private void SetTooltips()
        {
            ctlTooltip.SetToolTip(chkAdvanced, Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_UseAdvancedSettings);

            ctlTooltip.SetToolTip(btnParaCheckAll, Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAllParaFormat 
                + Environment.NewLine + Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAll_Notes);
            ctlTooltip.SetToolTip(btnFontCheckAll, Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAllFontFormat 
                + Environment.NewLine + Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAll_Notes);

            ctlTooltip.SetToolTip(btnParaUncheckAll, Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_UnCheckAllParaFormat);
            ctlTooltip.SetToolTip(btnFontUncheckAll, Resources.DtpTools_SelectionTools_CommandDlg_Tooltip_UnCheckAllFontFormat);
        }

        /// <summary>
        /// Replaces every designer caption with its resource string, including the dialog title and
        /// the Save text on the OK button.
        /// </summary>
        private void LocalizeUi()
        {
            Text = Resources.DtpTools_SelectionTools_CommandDlg_Title;

            chkAdvanced.Text = Resources.DtpTools_SelectionTools_CommandDlg_Checkbox_AdvancedSettings;

            btnFontCheckAll.Text = btnParaCheckAll.Text = Resources.DtpTools_SelectionTools_CommandDlg_Button_CheckAll;
            btnFontUncheckAll.Text = btnParaUncheckAll.Text = Resources.DtpTools_SelectionTools_CommandDlg_Button_UncheckAll;

            lblParaEditor.Text = Resources.DtpTools_SelectionTools_CommandDlg_Label_ParaFormatting;
            lblFontEditor.Text = Resources.DtpTools_SelectionTools_CommandDlg_Label_FontFormatting;
            
            lblCommandName.Text = Resources.DtpTools_SelectionTools_CommandDlg_Label_CommandName;
            lblCommandDesc.Text = Resources.DtpTools_SelectionTools_CommandDlg_Label_CommandDesc;
            lblCommandHotKey.Text = Resources.DtpTools_SelectionTools_CommandDlg_Label_HotKey;
            
            btnHelp.Text = Resources.Button_Help;
            btnOK.Text = Resources.Button_Save;
            btnCancel.Text = Resources.Button_Cancel;

            SetTooltips();
        }

        /// <summary>
        /// The same conditions OnOkButtonClickImpl enforces for a blank name and for no checked
        /// row, without the duplicate checks or any message.
        /// </summary>
        private bool CanSave()
        {
            return !string.IsNullOrWhiteSpace(txtName.Text) && (ctlParaEditor.HasCheckedParameters || ctlFontEditor.HasCheckedParameters);
        }

        private bool ShowAdvancedParametersByDefault()
        {
            return RegistryHelpers.GetBooleanValue(RegistryHive.CurrentUser, "Software\\JaldeNia+\\Word\\DtpTools", "DefaultShowAdvancedFormatting", false);
        }

        /// <summary>
        /// Returns the stored real value when the user's current value still equals the one it was
        /// stored for, so a setting the user did not touch keeps its original Word value. Otherwise
        /// it converts the current value through _valueConvertor, which GetRealValues must have
        /// created. The new result is returned but never written back to storage.
        /// </summary>
        private DtpToolsSelectionCommandRealValue GetUpdatedRealValue(WordFormattingType formattingType, object currentUserValue, object extraKey = null)
        {
            object userTemplateValue = null;
            if (_realValueStorage != null && _realValueStorage.TryGetValue(formattingType, out userTemplateValue))
            {
                if (formattingType == WordFormattingType.ParagraphTabs)
                {
                    // Tab entries are matched by the 1-based index passed from GetRealValues; both
                    // keys are cast to int, so each stored tab needs an integer ExtraKey.
                    var tabValue = ((List<DtpToolsSelectionCommandRealValue>)userTemplateValue).FirstOrDefault(r => (int)r.ExtraKey == (int)extraKey);
                    if (tabValue != null)
                    {
                        var convertedValue = (WordMeasurementValue)currentUserValue;
                        // The stored tab is reused only if its position is unchanged; a moved tab
                        // falls through and is converted again.
                        if (convertedValue == (WordMeasurementValue)tabValue.ConvertedValue)
                            return tabValue;
                    }
                }
                else
                {
                    var rv = (DtpToolsSelectionCommandRealValue) userTemplateValue;
                    bool isSame = false;

                    if (formattingType == WordFormattingType.ParagraphLeftIndent
                        || formattingType == WordFormattingType.ParagraphRightIndent)
                    {
                        // Indents compare whole measurement values with ==, so the same number in
                        // a different unit counts as a change.
                        isSame = (WordMeasurementValue)currentUserValue == (WordMeasurementValue)rv.ConvertedValue;
                    }
                    else if (formattingType == WordFormattingType.ParagraphSpecialIndent)
                    {
                        isSame = (WordParagraphSpecialIndentValue)currentUserValue == (WordParagraphSpecialIndentValue)rv.ConvertedValue;
                    }
                    else if (formattingType == WordFormattingType.ParagraphLineSpacing)
                    {
                        // Line spacing compares the bare multiplier that GetRealValues passed in,
                        // for example 1.5 against a stored 1.5.
                        isSame = (float)currentUserValue == (float)rv.ConvertedValue;
                    }

                    if (isSame)
                        return rv;
                }
            }

            // calc new real value
            switch (formattingType)
            {
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                    float value;
                    WordMeasurementValue indentValue = (WordMeasurementValue)currentUserValue;
                    // Character-unit indents go to Word as the raw number, for example 2
                    // characters stays 2; every other unit is converted by the value convertor.
                    if (indentValue.Unit == WordMeasurementUnit.Characters)
                    {
                        value = indentValue.Value;
                    }
                    else
                    {
                        value = _valueConvertor.ConvertParagraphIndentToWord(indentValue);
                    }

                    var rv = new DtpToolsSelectionCommandRealValue()
                    {
                        FormattingType = formattingType,
                        ConvertedValue = currentUserValue,
                        WordValue = value,
                    };

                    return rv;

                case WordFormattingType.ParagraphSpecialIndent:
                    WordParagraphSpecialIndentValue specialIndentValue = (WordParagraphSpecialIndentValue)currentUserValue;
                    float value2;
                    // Character-unit first-line or hanging indents need their own conversion,
                    // separate from the one for measured units.
                    if (specialIndentValue.Value.Unit == WordMeasurementUnit.Characters)
                    {
                        value2 = _valueConvertor.ConvertParagraphCharacterUnitFirstLineIndentToWord(specialIndentValue);
                    }
                    else
                    {
                        value2 = _valueConvertor.ConvertParagraphFirstLineIndentToWord(specialIndentValue);
                    }

                    var rv2 = new DtpToolsSelectionCommandRealValue()
                    {
                        FormattingType = formattingType,
                        ConvertedValue = currentUserValue,
                        WordValue = value2,
                    };

                    return rv2;

                case WordFormattingType.ParagraphLineSpacing:
                    // currentUserValue holds only the multiple-spacing float, so the full line
                    // spacing value is read from the editor for the conversion.
                    var og = _valueConvertor.ConvertParagraphLineSpacingToWord((WordParagraphLineSpacingValue)GetPropertyParameters(formattingType).Item1);
                    // Only a conversion that comes back as Word's multiple spacing yields a value;
                    // any other spacing rule falls through to null.
                    if (og.Item1 == WdLineSpacing.wdLineSpaceMultiple)
                    {
                        var orv = new DtpToolsSelectionCommandRealValue()
                        {
                            FormattingType = formattingType,
                            ConvertedValue = currentUserValue,
                            WordValue = og.Item2,
                        };

                        return orv;
                    }
                    break;

                case WordFormattingType.ParagraphTabs:
                    var og2 = _valueConvertor.ConvertTabStopPositionToWord((WordMeasurementValue)currentUserValue);

                    // The extra key is kept so a later call can match this tab by its index.
                    var orv2 = new DtpToolsSelectionCommandRealValue()
                    {
                        FormattingType = formattingType,
                        ConvertedValue = currentUserValue,
                        WordValue = og2,
                        ExtraKey = extraKey,
                    };

                    return orv2;
            }

            return null;
        }

        #region Private event helpers

        /// <summary>
        /// An empty key combination never clashes; otherwise the first other command in
        /// ExistingListCommands with an equal hot key counts as a clash, and its name goes into the
        /// warning.
        /// </summary>
        private bool CheckHotKeyClash(bool showMsg = true)
        {
            var hotKey = txtHotKey.HotKey;
            if (hotKey.IsEmpty)
                return false;

            if (ExistingListCommands != null)
            {
                // The reference check against ThisCommand lets a command keep its own key
                // combination while it is being edited.
                var clash = ExistingListCommands.FirstOrDefault(c => c != ThisCommand && c.HotKey == hotKey);
                if (clash != null)
                {
                    if (showMsg)
                    {
                        MessageBox.Show(string.Format(Resources.DtpTools_SelectionTools_Warning_HotKeyBoundToAnotherCmd, clash.Name),
                            Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }

                    return true;
                }
            }

            return false;
        }

        private bool CheckNameClash(bool showMsg = true)
        {
            // The name is trimmed on both sides and compared ordinally, so " Heading " matches
            // "Heading" but "heading" does not.
            var name = txtName.Text.Trim();

            if (ExistingListCommands != null)
            {
                var clash = ExistingListCommands.FirstOrDefault(c => c != ThisCommand && string.Equals(c.Name.Trim(), name, StringComparison.Ordinal));
                if (clash != null)
                {
                    if (showMsg)
                    {
                        MessageBox.Show(Resources.DtpTools_SelectionTools_Warning_NameClashWithAnotherCmd, Resources.AppTitle, MessageBoxButtons.OK,
                            MessageBoxIcon.Exclamation);
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Clears the note and then shows at most one warning, checked in order: a built-in
        /// shortcut, a key combination used by another command, and finally a binding in Word's
        /// Normal template. Layout runs again only when a note is set, since the note's width and
        /// height affect the controls below it.
        /// </summary>
        private void UpdateHotKeyNote()
        {
            lblHotKeyNote.Text = "";

            var hotKey = txtHotKey.HotKey;

            if (hotKey.IsEmpty)
                return;

            if (_addinModule.IsBuiltInShortcut(hotKey))
            {
                lblHotKeyNote.Text = Resources._Std_Prompt_IsBuiltInShortcut;

                LayoutControls();
                return;
            }

            if (ExistingListCommands != null)
            {
                var cmd = ExistingListCommands.FirstOrDefault(c => c != ThisCommand && c.HotKey == hotKey);
                if (cmd != null)
                {
                    lblHotKeyNote.Text = string.Format(Resources.DtpTools_SelectionTools_CommandDlg_HotKeyBoundToAnotherCmd_Tpl, cmd.Name);

                    LayoutControls();
                    return;
                }
            }

            // else check if shadowed by quick access command in Word
            if (WordApp == null)
                return;

            object prevContext = null;
            Template normal = null;
            KeyBinding foundKeyBinding = null;

            // always do context clean up
            try
            {
                prevContext = WordApp.CustomizationContext;
                normal = WordApp.NormalTemplate;

                // FindKey searches the current customization context, so it is pointed at the
                // Normal template for the lookup and switched back in the finally block.
                WordApp.CustomizationContext = normal;

                int code = DtpToolsHelpers.BuildOfficeHotKeyCode(hotKey, WordApp);
                // A code of 0 means the key combination could not be expressed as a Word key code;
                // returning here still runs the finally block.
                if (code == 0)
                    return;

                foundKeyBinding = WordApp.get_FindKey(code);
                if (foundKeyBinding != null && !string.IsNullOrEmpty(foundKeyBinding.Command))
                {
                    lblHotKeyNote.Text = string.Format(Resources.DtpTools_SelectionTools_CommandDlg_WordHotKeyBinding_Tpl, foundKeyBinding.Command);

                    LayoutControls();
                }
            }
            finally
            {
                // Restoring the context is attempted even if it fails, so the COM objects below
                // are still released.
                try { WordApp.CustomizationContext = prevContext; }
                catch (Exception)
                { }

                // Each COM object taken from Word here is released explicitly once the context has
                // been put back.
                if (prevContext != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(prevContext);
                if (normal != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(normal);
                if (foundKeyBinding != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(foundKeyBinding);
            }
        }

        #endregion // Private event helpers

        #region Private event handlers

        /// <summary>
        /// Checks run in a fixed order and stop at the first problem: a blank name, a name already
        /// in use, no checked row in either grid, then a key combination already in use. Focus goes
        /// to the field to fix where one exists; setting DialogResult only after every check passes
        /// lets a form shown with ShowDialog close with OK.
        /// </summary>
        private void OnOkButtonClickImpl()
        {
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                MessageBox.Show(Resources.DtpTools_SelectionTools_CommandDlg_Prompt_NameEmpty, Resources.AppTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);

                txtName.Focus();

                return;
            }

            if (CheckNameClash())
            {
                txtName.Focus();
                return;
            }

            if (!ctlParaEditor.HasCheckedParameters && !ctlFontEditor.HasCheckedParameters)
            {
                MessageBox.Show(Resources.DtpTools_SelectionTools_CommandDlg_Prompt_FormattingEmpty, Resources.AppTitle, MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation);
                return;
            }

            if (CheckHotKeyClash())
            {
                txtHotKey.Focus();

                return;
            }

            DialogResult = DialogResult.OK;
        }

        private void OnCancelButtonClickImpl()
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The button handlers pass any exception to the application handler so a failure does not
        /// escape the click event.
        /// </summary>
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

        private void OnCancelButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnCancelButtonClickImpl();
            }
            catch (Exception exception)
            {
                AppExceptionHandler.HandleException(exception);
            }
        }

        private void OnHelpButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                // Opens help with an empty topic string.
                AppHelpers.OpenHelp(new DtpToolsWord(), "");
            }
            catch (Exception exception)
            {
                AppExceptionHandler.HandleException(exception);
            }
        }

        /// <summary>
        /// Runs on every change of the hot key box so the note stays current while the user types a
        /// combination.
        /// </summary>
        private void OnHotKeyChanged(object sender, EventArgs eventArgs)
        {
            UpdateHotKeyNote();
        }

        #endregion // Private event handlers

        #endregion // Private methods

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Two instances of the same grid control; which properties each lists is decided by the
        /// ViewType set in the constructor, not by these designer values.
        /// </summary>
        private DtpCommandFormattingEditor ctlParaEditor;
        private DtpCommandFormattingEditor ctlFontEditor;
        private JaldeNia.UI.ImageLabel lblParaEditor;
        private JaldeNia.UI.ImageLabel lblFontEditor;
        private System.Windows.Forms.CheckBox chkAdvanced;
        private System.Windows.Forms.Button btnParaCheckAll;
        private System.Windows.Forms.Button btnParaUncheckAll;
        private System.Windows.Forms.Button btnFontUncheckAll;
        private System.Windows.Forms.Button btnFontCheckAll;
        private System.Windows.Forms.Label lblCommandName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.Label lblCommandDesc;
        private JaldeNia.UI.HotkeyEditorTextbox txtHotKey;
        private System.Windows.Forms.Label lblCommandHotKey;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label lblHotKeyNote;
        private JaldeNia.UI.WordWrappedTooltip ctlTooltip;
        private System.Windows.Forms.Button btnHelp;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer sizes and positions are only starting values; LayoutControls moves and resizes
        /// almost every control after the form loads, and the constructor replaces the captions
        /// with resource strings.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAdvanced = new System.Windows.Forms.CheckBox();
            this.btnParaCheckAll = new System.Windows.Forms.Button();
            this.btnParaUncheckAll = new System.Windows.Forms.Button();
            this.btnFontUncheckAll = new System.Windows.Forms.Button();
            this.btnFontCheckAll = new System.Windows.Forms.Button();
            this.lblCommandName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.lblCommandDesc = new System.Windows.Forms.Label();
            this.lblCommandHotKey = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblHotKeyNote = new System.Windows.Forms.Label();
            this.txtHotKey = new JaldeNia.UI.HotkeyEditorTextbox();
            this.lblFontEditor = new JaldeNia.UI.ImageLabel();
            this.lblParaEditor = new JaldeNia.UI.ImageLabel();
            this.ctlFontEditor = new DtpCommandFormattingEditor();
            this.ctlParaEditor = new DtpCommandFormattingEditor();
            this.ctlTooltip = new JaldeNia.UI.WordWrappedTooltip();
            this.btnHelp = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.ctlFontEditor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlParaEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // chkAdvanced
            // 
            this.chkAdvanced.AutoSize = true;
            this.chkAdvanced.Location = new System.Drawing.Point(12, 43);
            this.chkAdvanced.Name = "chkAdvanced";
            this.chkAdvanced.Size = new System.Drawing.Size(135, 17);
            this.chkAdvanced.TabIndex = 0;
            this.chkAdvanced.Text = "Use advanced settings";
            this.chkAdvanced.UseVisualStyleBackColor = true;
            // 
            // btnParaCheckAll
            // 
            this.btnParaCheckAll.Image = Resources.check_all;
            this.btnParaCheckAll.Location = new System.Drawing.Point(368, 72);
            this.btnParaCheckAll.Name = "btnParaCheckAll";
            this.btnParaCheckAll.Size = new System.Drawing.Size(93, 26);
            this.btnParaCheckAll.TabIndex = 2;
            this.btnParaCheckAll.Text = "Check all";
            this.btnParaCheckAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnParaCheckAll.UseVisualStyleBackColor = true;
            // 
            // btnParaUncheckAll
            // 
            this.btnParaUncheckAll.Image = Resources.uncheck_all;
            this.btnParaUncheckAll.Location = new System.Drawing.Point(467, 72);
            this.btnParaUncheckAll.Name = "btnParaUncheckAll";
            this.btnParaUncheckAll.Size = new System.Drawing.Size(93, 26);
            this.btnParaUncheckAll.TabIndex = 3;
            this.btnParaUncheckAll.Text = "Uncheck all";
            this.btnParaUncheckAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnParaUncheckAll.UseVisualStyleBackColor = true;
            // 
            // btnFontUncheckAll
            // 
            this.btnFontUncheckAll.Image = Resources.uncheck_all;
            this.btnFontUncheckAll.Location = new System.Drawing.Point(467, 264);
            this.btnFontUncheckAll.Name = "btnFontUncheckAll";
            this.btnFontUncheckAll.Size = new System.Drawing.Size(93, 26);
            this.btnFontUncheckAll.TabIndex = 7;
            this.btnFontUncheckAll.Text = "Uncheck all";
            this.btnFontUncheckAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFontUncheckAll.UseVisualStyleBackColor = true;
            // 
            // btnFontCheckAll
            // 
            this.btnFontCheckAll.Image = Resources.check_all;
            this.btnFontCheckAll.Location = new System.Drawing.Point(368, 264);
            this.btnFontCheckAll.Name = "btnFontCheckAll";
            this.btnFontCheckAll.Size = new System.Drawing.Size(93, 26);
            this.btnFontCheckAll.TabIndex = 6;
            this.btnFontCheckAll.Text = "Check all";
            this.btnFontCheckAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnFontCheckAll.UseVisualStyleBackColor = true;
            // 
            // lblCommandName
            // 
            this.lblCommandName.AutoSize = true;
            this.lblCommandName.Location = new System.Drawing.Point(12, 453);
            this.lblCommandName.Name = "lblCommandName";
            this.lblCommandName.Size = new System.Drawing.Size(86, 13);
            this.lblCommandName.TabIndex = 9;
            this.lblCommandName.Text = "Command name:";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(12, 469);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(548, 20);
            this.txtName.TabIndex = 10;
            // 
            // txtDescription
            // 
            this.txtDescription.Location = new System.Drawing.Point(12, 508);
            this.txtDescription.Multiline = true;
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescription.Size = new System.Drawing.Size(548, 47);
            this.txtDescription.TabIndex = 12;
            // 
            // lblCommandDesc
            // 
            this.lblCommandDesc.AutoSize = true;
            this.lblCommandDesc.Location = new System.Drawing.Point(12, 492);
            this.lblCommandDesc.Name = "lblCommandDesc";
            this.lblCommandDesc.Size = new System.Drawing.Size(111, 13);
            this.lblCommandDesc.TabIndex = 11;
            this.lblCommandDesc.Text = "Command description:";
            // 
            // lblCommandHotKey
            // 
            this.lblCommandHotKey.AutoSize = true;
            this.lblCommandHotKey.Location = new System.Drawing.Point(12, 558);
            this.lblCommandHotKey.Name = "lblCommandHotKey";
            this.lblCommandHotKey.Size = new System.Drawing.Size(88, 13);
            this.lblCommandHotKey.TabIndex = 13;
            this.lblCommandHotKey.Text = "Key combination:";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(448, 601);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 26);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(328, 601);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 26);
            this.btnOK.TabIndex = 17;
            this.btnOK.Text = "Save";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lblHotKeyNote
            // 
            this.lblHotKeyNote.AutoSize = true;
            this.lblHotKeyNote.Location = new System.Drawing.Point(191, 580);
            this.lblHotKeyNote.Name = "lblHotKeyNote";
            this.lblHotKeyNote.Size = new System.Drawing.Size(68, 13);
            this.lblHotKeyNote.TabIndex = 15;
            this.lblHotKeyNote.Text = "Hot key note";
            // 
            // txtHotKey
            // 
            this.txtHotKey.Keys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Alt;
            this.txtHotKey.Location = new System.Drawing.Point(12, 574);
            this.txtHotKey.Name = "txtHotKey";
            this.txtHotKey.ShortcutsEnabled = false;
            this.txtHotKey.Size = new System.Drawing.Size(172, 20);
            this.txtHotKey.TabIndex = 14;
            this.txtHotKey.Text = "None";
            this.txtHotKey.WordWrap = false;
            // 
            // lblFontEditor
            // 
            this.lblFontEditor.AutoSize = true;
            this.lblFontEditor.Image = Resources.font_format;
            this.lblFontEditor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblFontEditor.Location = new System.Drawing.Point(12, 271);
            this.lblFontEditor.Name = "lblFontEditor";
            this.lblFontEditor.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblFontEditor.Size = new System.Drawing.Size(100, 13);
            this.lblFontEditor.TabIndex = 5;
            this.lblFontEditor.Text = "Font formatting:";
            // 
            // lblParaEditor
            // 
            this.lblParaEditor.AutoSize = true;
            this.lblParaEditor.Image = Resources.paragraph_format;
            this.lblParaEditor.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblParaEditor.Location = new System.Drawing.Point(12, 79);
            this.lblParaEditor.Name = "lblParaEditor";
            this.lblParaEditor.Padding = new System.Windows.Forms.Padding(20, 0, 0, 0);
            this.lblParaEditor.Size = new System.Drawing.Size(128, 13);
            this.lblParaEditor.TabIndex = 1;
            this.lblParaEditor.Text = "Paragraph formatting:";
            // 
            // ctlFontEditor
            // 
            this.ctlFontEditor.DefaultAsianFontName = "+Body Asian";
            this.ctlFontEditor.DefaultFontName = "+Body";
            this.ctlFontEditor.DefaultFontSize = 8F;
            this.ctlFontEditor.FocusRect = false;
            this.ctlFontEditor.Location = new System.Drawing.Point(12, 296);
            this.ctlFontEditor.Name = "ctlFontEditor";
            this.ctlFontEditor.RowResizeMode = TenTec.Windows.iGridLib.iGRowResizeMode.None;
            this.ctlFontEditor.ShowAdvancedSettings = true;
            this.ctlFontEditor.Size = new System.Drawing.Size(548, 150);
            this.ctlFontEditor.TabIndex = 8;
            this.ctlFontEditor.ViewType = DtpCommandFormattingEditorView.None;
            // 
            // ctlParaEditor
            // 
            this.ctlParaEditor.DefaultAsianFontName = "+Body Asian";
            this.ctlParaEditor.DefaultFontName = "+Body";
            this.ctlParaEditor.DefaultFontSize = 8F;
            this.ctlParaEditor.FocusRect = false;
            this.ctlParaEditor.Location = new System.Drawing.Point(12, 104);
            this.ctlParaEditor.Name = "ctlParaEditor";
            this.ctlParaEditor.RowResizeMode = TenTec.Windows.iGridLib.iGRowResizeMode.None;
            this.ctlParaEditor.ShowAdvancedSettings = true;
            this.ctlParaEditor.Size = new System.Drawing.Size(548, 150);
            this.ctlParaEditor.TabIndex = 4;
            this.ctlParaEditor.ViewType = DtpCommandFormattingEditorView.None;
            // 
            // ctlTooltip
            // 
            this.ctlTooltip.MaximumLineLength = 50;
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(11, 601);
            this.btnHelp.Margin = new System.Windows.Forms.Padding(4);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(112, 26);
            this.btnHelp.TabIndex = 16;
            this.btnHelp.Text = "Help";
            this.btnHelp.UseVisualStyleBackColor = true;
            // 
            // DtpToolsCustomCommandEditorDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 634);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.lblHotKeyNote);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblCommandHotKey);
            this.Controls.Add(this.txtHotKey);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.lblCommandDesc);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblCommandName);
            this.Controls.Add(this.btnFontUncheckAll);
            this.Controls.Add(this.btnFontCheckAll);
            this.Controls.Add(this.btnParaUncheckAll);
            this.Controls.Add(this.btnParaCheckAll);
            this.Controls.Add(this.chkAdvanced);
            this.Controls.Add(this.lblFontEditor);
            this.Controls.Add(this.lblParaEditor);
            this.Controls.Add(this.ctlFontEditor);
            this.Controls.Add(this.ctlParaEditor);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(450, 39);
            this.Name = "DtpToolsCustomCommandEditorDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DtpToolsCustomCommandEditorDlg";
            ((System.ComponentModel.ISupportInitialize)(this.ctlFontEditor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ctlParaEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
