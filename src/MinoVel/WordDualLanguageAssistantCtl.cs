/*
 * Builds the dual-language assistant's settings pane: a two-column grid with sections for the
 * table tool, the text tool with three presets, the hide tool and the unhide tool, plus hot-key
 * editors. All values live in one options object; the Fill methods copy it into the controls, and
 * the Read methods copy the controls back into it. The table and text getters read the controls
 * before returning, so callers get what the user sees. Hide settings flow the other way: each
 * change is written at once and raises SettingsChanged. The run buttons and hot-key edits only
 * raise events for the owner to act on.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// The dual-language assistant's pane content: the table tool's and the three text presets' settings
    /// (filled from and read into a profile by DualLangAssistantHelpers) and the buttons that run the tools.
    /// </summary>
    internal class WordDualLanguageAssistantCtl : UserControl
    {
        /// <summary>
        /// Holds the table options, the three text presets, the selected preset index, the hide
        /// options and both hot keys; the controls only mirror it.
        /// </summary>
        private readonly WordDualLanguageAssistantCtlOptions _options = new WordDualLanguageAssistantCtlOptions();
        private readonly TableLayoutPanel _table = new TableLayoutPanel();
        private readonly ComboBox _cboTableFormat = new ComboBox();
        private readonly ComboBox _cboTableTarget = new ComboBox();
        private readonly CheckBox _chkTableHideOriginal = new CheckBox();
        private readonly Button _btnTableRun = new Button();
        private readonly ComboBox _cboTextPreset = new ComboBox();
        private readonly ComboBox _cboTextFormat = new ComboBox();
        private readonly ComboBox _cboTextSeparator = new ComboBox();
        private readonly ComboBox _cboTextSide = new ComboBox();
        private readonly CheckBox _chkTextNoDuplicate = new CheckBox();
        private readonly Button _btnTextNoDuplicateOptions = new Button();
        private readonly Button _btnTextRun = new Button();
        private readonly ComboBox _cboHideOperation = new ComboBox();
        /// <summary>
        /// Limited to Word's highlight colours, which matches the WdColorIndex value that
        /// OnHideControlChanged stores.
        /// </summary>
        private readonly WordColorPickerComboBox _cboHideColor = new WordColorPickerComboBox() { Mode = ColorSelectorMode.WordHighlightColors };
        private readonly Button _btnHideRun = new Button();
        private readonly Button _btnUnhideRun = new Button();
        private readonly Label _lblTableHotKey = new Label();
        private readonly Button _btnTableHotKey = new Button();
        private readonly Label _lblTextHotKey = new Label();
        private readonly Button _btnTextHotKey = new Button();
        /// <summary>
        /// Set while FillHideControls assigns the hide combos, so their SelectedIndexChanged
        /// handlers do not write half-filled values back or raise SettingsChanged.
        /// </summary>
        private bool _filling;

        public WordDualLanguageAssistantCtl()
        {
            // Items in the order of the enums' values (the translation column from 1).
            _cboTableFormat.Items.AddRange(new object[] { Resources.DualLangAssistant_Option_TableFormatAllInOneRow, Resources.DualLangAssistant_Option_TableFormatParaPerRow });
            // Index 0 is column 1 and index 1 is column 2; FillTableControls subtracts 1 and
            // ReadTableControls adds 1 to convert.
            _cboTableTarget.Items.AddRange(new object[] { Resources.DualLangAssistant_Option_TableTranslationTarget_Col1, Resources.DualLangAssistant_Option_TableTranslationTarget_Col2 });
            // Item indexes 0 to 2 match the values of SelectedTextPreset that GetTextPreset
            // accepts.
            for (int i = 1; i <= 3; i++)
                _cboTextPreset.Items.Add(string.Format(Resources.DualLangAssistant_Group_PresetTpl, i));
            _cboTextFormat.Items.AddRange(new object[] { Resources.DualLangAssistant_Option_TextFormatAfterEachPara, Resources.DualLangAssistant_Option_TextFormatAfterSelParas });
            // Six items, so DualLangAssistantSeparator values 0 to 5 are the only ones
            // FillTextControls can select.
            _cboTextSeparator.Items.AddRange(new object[]
            {
                Resources.DualLangAssistant_Option_SeparatorSlash, Resources.DualLangAssistant_Option_SeparatorBackSlash,
                Resources.DualLangAssistant_Option_SeparatorSlashPlusLineBreak, Resources.DualLangAssistant_Option_SeparatorSlashPlusParaBreak,
                Resources.DualLangAssistant_Option_SeparatorLineBreak, Resources.DualLangAssistant_Option_SeparatorParaBreak
            });
            _cboTextSide.Items.AddRange(new object[] { Resources.DualLangAssistant_Option_TranslationSideRight, Resources.DualLangAssistant_Option_TranslationSideLeft });
            _chkTableHideOriginal.Text = Resources.DualLangAssistant_Checkbox_HideOriginal;
            _chkTextNoDuplicate.Text = Resources.DualLangAssistant_Checkbox_TextNoDuplicateNumOnlyParas;
            _btnTableRun.Text = Resources.DualLangAssistant_Button_TableToolRun;
            _btnTextNoDuplicateOptions.Text = Resources.DualLangAssistant_Button_ConfigNumOnlyParaOption;
            _btnTextRun.Text = Resources.DualLangAssistant_Button_TextToolRun;
            _btnHideRun.Text = Resources.DualLangAssistant_Button_HideToolRun;
            _btnUnhideRun.Text = Resources.DualLangAssistant_Button_UnhideToolRun;
            _btnTableHotKey.Text = _btnTextHotKey.Text = Resources.DualLangAssistant_Button_ModifyHotKey;
            // Items in the order of HideOperations.
            _cboHideOperation.Items.AddRange(new object[] { Resources.DualLangAssistant_Label_Hide_Operation_HideHighlighted, Resources.DualLangAssistant_Label_Hide_Operation_HideEverythingExceptHighlighted });

            _table.Dock = DockStyle.Fill;
            _table.AutoScroll = true;
            // Column 0 auto-sizes to the widest label, and column 1 takes all the remaining width
            // for the editors.
            _table.ColumnCount = 2;
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            // A row with no control becomes a section heading that spans both columns.
            AddRow(Resources.DualLangAssistant_Label_TableToolTitle, null);
            AddRow(Resources.DualLangAssistant_Label_TableFormat, _cboTableFormat);
            AddRow(Resources.DualLangAssistant_Label_TableTranslationTarget, _cboTableTarget);
            AddRow(null, _chkTableHideOriginal);
            AddRow(Resources.DualLangAssistant_Label_ToolHotKey, _lblTableHotKey);
            AddRow(null, _btnTableHotKey);
            AddRow(null, _btnTableRun);
            AddRow(Resources.DualLangAssistant_Label_TextToolTitle, null);
            AddRow(Resources.DualLangAssistant_Group_Presets, _cboTextPreset);
            AddRow(Resources.DualLangAssistant_Label_TextToolFormat, _cboTextFormat);
            AddRow(Resources.DualLangAssistant_Label_TextSeparator, _cboTextSeparator);
            AddRow(Resources.DualLangAssistant_Label_TextTranslationTarget, _cboTextSide);
            AddRow(null, _chkTextNoDuplicate);
            AddRow(null, _btnTextNoDuplicateOptions);
            AddRow(Resources.DualLangAssistant_Label_ToolHotKey, _lblTextHotKey);
            AddRow(null, _btnTextHotKey);
            AddRow(null, _btnTextRun);
            AddRow(Resources.DualLangAssistant_Label_HideToolTitle, null);
            AddRow(Resources.DualLangAssistant_Label_Hide_Operation, _cboHideOperation);
            AddRow(Resources.DualLangAssistant_Label_Hide_HighlightColor, _cboHideColor);
            AddRow(null, _btnHideRun);
            AddRow(Resources.DualLangAssistant_Label_UnhideToolTitle, null);
            AddRow(null, _btnUnhideRun);
            // An empty last row takes the pane's spare height (the table stretches its last row), so the rows above keep theirs.
            AddRow(null, null);
            Controls.Add(_table);

            // The order matters. ReadTextControls runs while SelectedTextPreset still points at
            // the old preset, so the user's edits are stored there. Only then does the index
            // change and the new preset get loaded. Reversing the steps would copy the old
            // preset's control values into the new one.
            _cboTextPreset.SelectedIndexChanged += (sender, e) =>
            {
                ReadTextControls();
                _options.SelectedTextPreset = _cboTextPreset.SelectedIndex;
                FillTextControls();
            };
            // The run buttons do no work themselves; the owner handles the event and reads the
            // matching options property.
            _btnTableRun.Click += (sender, e) => TableToolRun?.Invoke(this, EventArgs.Empty);
            _btnTextRun.Click += (sender, e) => TextToolRun?.Invoke(this, EventArgs.Empty);
            _btnHideRun.Click += (sender, e) => HideToolRun?.Invoke(this, EventArgs.Empty);
            _btnUnhideRun.Click += (sender, e) => UnhideToolRun?.Invoke(this, EventArgs.Empty);
            _btnTableHotKey.Click += (sender, e) => ModifyHotKey(DualLangAssistantShortcutCommandType.ConvertToTable);
            _btnTextHotKey.Click += (sender, e) => ModifyHotKey(DualLangAssistantShortcutCommandType.ConvertToText);
            // The options button is usable only while duplicates of simple paragraphs are
            // suppressed.
            _chkTextNoDuplicate.CheckedChanged += (sender, e) => _btnTextNoDuplicateOptions.Enabled = _chkTextNoDuplicate.Checked;
            _btnTextNoDuplicateOptions.Click += (sender, e) => EditNoDuplicateParagraphOptions();
            _cboHideOperation.SelectedIndexChanged += (sender, e) => OnHideControlChanged();
            _cboHideColor.SelectedIndexChanged += (sender, e) => OnHideControlChanged();

            // Gives every combo a valid selection straight away, so the Read methods have indexes
            // to convert even if no other profile is ever applied.
            DualLangAssistantHelpers.ApplyProfileToSettingsControl(this, DualLangAssistantHelpers.GetFactoryDefaultProfile());
        }

        /// <summary>The user asks to run the table tool with <see cref="TableToolOptions"/>.</summary>
        public event EventHandler TableToolRun;

        /// <summary>The user asks to run the text tool with <see cref="SelectedTextToolOptions"/>.</summary>
        public event EventHandler TextToolRun;

        /// <summary>The user asks to hide text by <see cref="HideToolOptions"/>.</summary>
        public event EventHandler HideToolRun;

        /// <summary>The user asks to show the hidden text again.</summary>
        public event EventHandler UnhideToolRun;

        /// <summary>The user has given the table or the text tool another hot key.</summary>
        public event EventHandler<DualLangAssistantShortcutUpdatedEventArgs> ShortcutUpdated;

        /// <summary>The user has changed the no-duplicate paragraph options (through their dialogue) or the hide options.</summary>
        public event EventHandler SettingsChanged;

        // The setters keep copies, so that editing the settings changes no profile (the factory default is shared).
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DualLangAssistantTableOptions TableToolOptions
        {
            // Returns the stored object itself, after refreshing it from the controls. A null
            // passed to the setter becomes fresh default options.
            get { ReadTableControls(); return _options.TableToolOptions; }
            set { _options.TableToolOptions = (value ?? new DualLangAssistantTableOptions()).Clone(); FillTableControls(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DualLangAssistantTextOptions TextToolOptionsPreset1
        {
            // ReadTextControls writes only into the currently selected preset. Reading preset 1
            // while preset 2 is selected therefore returns preset 1's stored values unchanged.
            get { ReadTextControls(); return _options.TextToolOptionsPreset1; }
            // FillTextControls shows the selected preset, so setting a preset that is not selected
            // leaves the controls as they are.
            set { _options.TextToolOptionsPreset1 = (value ?? new DualLangAssistantTextOptions()).Clone(); FillTextControls(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DualLangAssistantTextOptions TextToolOptionsPreset2
        {
            get { ReadTextControls(); return _options.TextToolOptionsPreset2; }
            set { _options.TextToolOptionsPreset2 = (value ?? new DualLangAssistantTextOptions()).Clone(); FillTextControls(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DualLangAssistantTextOptions TextToolOptionsPreset3
        {
            get { ReadTextControls(); return _options.TextToolOptionsPreset3; }
            set { _options.TextToolOptionsPreset3 = (value ?? new DualLangAssistantTextOptions()).Clone(); FillTextControls(); }
        }

        /// <summary>The text preset chosen in the pane.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DualLangAssistantTextOptions SelectedTextToolOptions
        {
            // Same object as the numbered preset property for the current selection, refreshed
            // from the controls first.
            get { ReadTextControls(); return GetTextPreset(_options.SelectedTextPreset); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DualLangAssistantHideOptions HideToolOptions
        {
            get { return _options.HideToolOptions; }
            set { _options.HideToolOptions = (value ?? new DualLangAssistantHideOptions()).Clone(); FillHideControls(); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HotKey TableToolHotKey
        {
            get { return _options.TableToolHotKey; }
            // The label shows the resource text for "no shortcut" when the key is empty.
            set { _options.TableToolHotKey = value; _lblTableHotKey.Text = HotKeyText(value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HotKey TextToolHotKey
        {
            get { return _options.TextToolHotKey; }
            set { _options.TextToolHotKey = value; _lblTextHotKey.Text = HotKeyText(value); }
        }

        /// <summary>
        /// TableLayoutPanel places controls in the order they are added, filling columns left to
        /// right. Each call adds a label and then a control, so they pair up as one row. A null
        /// text still adds an empty label, which keeps the control in column 1.
        /// </summary>
        private void AddRow(string text, Control control)
        {
            var label = new Label() { AutoSize = true, Text = text ?? string.Empty, Anchor = AnchorStyles.Left };
            _table.Controls.Add(label);
            if (control == null)
            {
                // A lone label spans both columns, so the next call's label starts a new row in
                // column 0.
                _table.SetColumnSpan(label, 2);
                return;
            }
            var comboBox = control as ComboBox;
            // DropDownList stops typed text, so SelectedIndex is always a listed item or -1, which
            // the Read methods cast directly.
            if (comboBox != null)
                comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            control.AutoSize = true;
            control.Dock = DockStyle.Fill;
            _table.Controls.Add(control);
        }

        private static string HotKeyText(HotKey hotKey)
        {
            return hotKey.IsEmpty ? Resources.HotKeySelector_Option_NoShortcut : hotKey.ToString();
        }

        // The tool's hot key, edited in its dialogue; the other tool's key is refused.
        private void ModifyHotKey(DualLangAssistantShortcutCommandType commandType)
        {
            bool table = commandType == DualLangAssistantShortcutCommandType.ConvertToTable;
            using (var dlg = new SetHotKeySimpleDlg(AppHelpers.WordApp, AddinModule.CurrentInstance)
            {
                Text = table ? Resources.DualLangAssistant_Label_TableToolTitle : Resources.DualLangAssistant_Label_TextToolTitle,
                HotKey = table ? TableToolHotKey : TextToolHotKey,
                ShortcutClashWithWordCommandWarningTemplate = Resources.DualLangAssistant_KeyboardShortcut_ClashWarning_Tpl
            })
            {
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                // An empty key never counts as a clash, so both tools may have no key. A key equal
                // to the other tool's key shows a warning and changes nothing, and ShortcutUpdated
                // is not raised.
                if (!dlg.HotKey.IsEmpty && dlg.HotKey == (table ? TextToolHotKey : TableToolHotKey))
                {
                    MessageBox.Show(table ? Resources.DualLangAssistant_Prompt_DuplicateTextToolShortcut : Resources.DualLangAssistant_Prompt_DuplicateTableToolShortcut,
                        Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (table)
                    TableToolHotKey = dlg.HotKey;
                else
                    TextToolHotKey = dlg.HotKey;
            }
            // Raised after every accepted OK, including when the key did not change.
            ShortcutUpdated?.Invoke(this, new DualLangAssistantShortcutUpdatedEventArgs(commandType));
        }

        // SelectedTextPreset 0, 1 and 2 stand for the presets 1, 2 and 3.
        private DualLangAssistantTextOptions GetTextPreset(int index)
        {
            // Any other index, including -1, falls back to preset 1.
            switch (index)
            {
                case 1:
                    return _options.TextToolOptionsPreset2;
                case 2:
                    return _options.TextToolOptionsPreset3;
                default:
                    return _options.TextToolOptionsPreset1;
            }
        }

        private void FillTableControls()
        {
            DualLangAssistantTableOptions options = _options.TableToolOptions;
            // The enum value is used directly as the item index, so the enum must follow the item
            // order.
            _cboTableFormat.SelectedIndex = (int)options.Format;
            // For example, TranslationColumn 2 selects index 1, the second column's item.
            _cboTableTarget.SelectedIndex = options.TranslationColumn - 1;
            _chkTableHideOriginal.Checked = options.HideOriginalText;
        }

        private void ReadTableControls()
        {
            DualLangAssistantTableOptions options = _options.TableToolOptions;
            options.Format = (DualLangAssistantTableFormat)_cboTableFormat.SelectedIndex;
            // Index 0 gives column 1 and index 1 gives column 2.
            options.TranslationColumn = (byte)(_cboTableTarget.SelectedIndex + 1);
            options.HideOriginalText = _chkTableHideOriginal.Checked;
        }

        /// <summary>
        /// Maps the operation combo's index to an action. Its order must match the items added in
        /// the constructor.
        /// </summary>
        private static readonly HideUnhideAction[] HideOperations = { HideUnhideAction.HideText, HideUnhideAction.HideExceptText };

        private void FillHideControls()
        {
            DualLangAssistantHideOptions options = _options.HideToolOptions;
            _filling = true;
            try
            {
                // An operation missing from the array, such as Unhide, gives -1 from IndexOf;
                // Math.Max turns that into 0, which selects HideText.
                _cboHideOperation.SelectedIndex = Math.Max(0, Array.IndexOf(HideOperations, options.Operation));
                // The stored Word colour index is converted to a Color for the picker.
                _cboHideColor.SelectedColors = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor,
                    ColorSelector.WordColorIndexToColor((int)options.HighlightColor));
            }
            finally
            {
                // The flag is cleared in finally, so a failed assignment cannot leave the change
                // handlers muted for good.
                _filling = false;
            }
        }

        // The hide options are kept up to date as they change (the property's getter reads no controls).
        private void OnHideControlChanged()
        {
            // Skips the write while filling, before hide options exist, or when no operation is
            // selected, since -1 would index outside HideOperations.
            if (_filling || _options.HideToolOptions == null || _cboHideOperation.SelectedIndex < 0)
                return;
            _options.HideToolOptions.Operation = HideOperations[_cboHideOperation.SelectedIndex];
            WordColorPickerComboBox.SelectedColor color = _cboHideColor.SelectedColors;
            // A null colour or a VBA value of zero or less leaves the stored highlight colour
            // unchanged, while the operation is still updated.
            if (color != null && color.GetVbaColorValue(true) > 0)
                _options.HideToolOptions.HighlightColor = (Microsoft.Office.Interop.Word.WdColorIndex)color.GetVbaColorValue(true);
            // Raised for every user change of the operation or colour, not only when a value
            // actually differs.
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        // The chosen preset's no-duplicate options, edited in their dialogue.
        private void EditNoDuplicateParagraphOptions()
        {
            // Reading first copies the checkbox into the preset and, when it is checked, creates
            // missing no-duplicate options, so the dialogue receives an object to edit.
            ReadTextControls();
            DualLangAssistantTextOptions options = GetTextPreset(_options.SelectedTextPreset);
            if (options == null)
                return;
            using (var dlg = new DualLangAssistantNoDuplicateParagraphsDlg(options.NoDuplicateSimpleParagraphOptions))
            {
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK)
                    return;
                // Only OK replaces the options; Cancel leaves them and raises nothing.
                options.NoDuplicateSimpleParagraphOptions = dlg.Options;
            }
            SettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        private void FillTextControls()
        {
            DualLangAssistantTextOptions options = GetTextPreset(_options.SelectedTextPreset);
            if (options == null)
                return;

            // Keeps the preset combo in step with SelectedTextPreset when the options are set from
            // outside.
            _cboTextPreset.SelectedIndex = _options.SelectedTextPreset;
            _cboTextFormat.SelectedIndex = (int)options.Format;
            _cboTextSeparator.SelectedIndex = (int)options.Separator;
            _cboTextSide.SelectedIndex = (int)options.TranslationSide;
            // The checkbox means the inverse of DuplicateSimpleParagraphs.
            _chkTextNoDuplicate.Checked = !options.DuplicateSimpleParagraphs;
            // Set directly because CheckedChanged does not fire when Checked keeps its value,
            // which could leave the button in the wrong state.
            _btnTextNoDuplicateOptions.Enabled = _chkTextNoDuplicate.Checked;
        }

        private void ReadTextControls()
        {
            DualLangAssistantTextOptions options = GetTextPreset(_options.SelectedTextPreset);
            // A format index of -1 means the controls were never filled. Returning then keeps -1
            // from being cast into the preset.
            if (options == null || _cboTextFormat.SelectedIndex < 0)
                return;

            options.Format = (DualLangAssistantTextFormat)_cboTextFormat.SelectedIndex;
            options.Separator = (DualLangAssistantSeparator)_cboTextSeparator.SelectedIndex;
            options.TranslationSide = (DualLangAssistantTranslationSide)_cboTextSide.SelectedIndex;
            options.DuplicateSimpleParagraphs = !_chkTextNoDuplicate.Checked;
            // Ensures a preset that suppresses duplicates always has options for the dialogue and
            // for the text tool.
            if (!options.DuplicateSimpleParagraphs && options.NoDuplicateSimpleParagraphOptions == null)
                options.NoDuplicateSimpleParagraphOptions = new DualLangAssistantNoDuplicateParagraphOptions();
        }
    }
}
