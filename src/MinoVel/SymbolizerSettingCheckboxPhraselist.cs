/*
 * Edits a rule's phrase list below the base control's check box. Setting Phrases, adding or
 * removing rows all rebuild the grid from the list with FillGrid. Its _filling flag keeps the cell
 * events raised during the rebuild from writing back. A user's cell edit writes into the phrase at
 * the same index, so grid row i must show list item i. Changes to the list raise
 * PhraseListChanged. UpdateButtons ties the grid and buttons to Checked and runs after each
 * rebuild and on selection changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Languages;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// A rule's check box with the rule's phrase list below it: a grid of the phrases (text, the
    /// replacement in find/replace mode, language, case) with Add and Remove buttons. The list is
    /// the profile's own object: edits here change it in place and raise PhraseListChanged.
    /// </summary>
    internal class SymbolizerSettingCheckboxPhraselist : SymbolizerSettingCheckbox
    {
        /// <summary>
        /// These indexes must match the order of the Columns.Add calls in the constructor and the
        /// order of the values in FillGrid's Rows.Add.
        /// </summary>
        private const int COL_TEXT = 0;
        private const int COL_REPLACEMENT = 1;
        private const int COL_LANG = 2;
        private const int COL_CASE = 3;

        private readonly DataGridView _grid = new DataGridView();
        private readonly Button _btnAdd = new Button();
        private readonly Button _btnRemove = new Button();
        private readonly LocalizableStrings _strings;
        /// <summary>
        /// When set through Phrases, this is the caller's own list object and is edited in place.
        /// It is never null, because the setter replaces null with an empty list.
        /// </summary>
        private List<SymbolizerRulePhrase> _phrases = new List<SymbolizerRulePhrase>();
        private PhraseListEditorMode _mode;
        /// <summary>
        /// True only while FillGrid rebuilds the rows; OnGridCellValueChanged ignores events while
        /// it is set.
        /// </summary>
        private bool _filling;

        public event EventHandler PhraseListChanged;

        public SymbolizerSettingCheckboxPhraselist()
        {
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.AllowUserToResizeRows = false;
            _grid.RowHeadersVisible = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = Resources.PhraseListEditorCtl_Col_Phrase, FillWeight = 50 });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = Resources.PhraseListEditorCtl_Col_ReplacementPhrase, FillWeight = 50, Visible = false });
            _grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = Resources.PhraseListEditorCtl_Col_Language, FillWeight = 30, ReadOnly = true });
            _grid.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = Resources.PhraseListEditorCtl_Col_CaseSensitive, FillWeight = 20 });
            _grid.CellValueChanged += OnGridCellValueChanged;
            // A check box cell otherwise commits only when the cell is left. Committing at once
            // raises CellValueChanged as soon as the box is ticked, so CaseSensitive is updated
            // immediately.
            _grid.CurrentCellDirtyStateChanged += (sender, e) =>
            {
                if (_grid.IsCurrentCellDirty && _grid.CurrentCell is DataGridViewCheckBoxCell) _grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            _grid.SelectionChanged += (sender, e) => UpdateButtons();

            _btnAdd.Text = Resources.PhraseListEditorCtl_Button_Add_Text;
            _btnRemove.Text = Resources.PhraseListEditorCtl_Button_Remove_Text;
            _btnAdd.Click += OnAddButtonClick;
            _btnRemove.Click += OnRemoveButtonClick;
            // Wraps the two buttons so a host can change their captions without reaching the
            // buttons themselves.
            _strings = new LocalizableStrings(_btnAdd, _btnRemove);

            Controls.Add(_grid);
            Controls.Add(_btnAdd);
            Controls.Add(_btnRemove);
            UpdateButtons();
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SymbolizerRulePhrase> Phrases
        {
            get { return _phrases; }
            // Assigning a list rebuilds the grid at once. Passing null gives an empty list that is
            // no longer shared with the caller.
            set { _phrases = value ?? new List<SymbolizerRulePhrase>(); FillGrid(); }
        }

        [DefaultValue(PhraseListEditorMode.OriginalTextOnly)]
        public PhraseListEditorMode PhraseListMode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                // In find/replace mode the replacement column becomes visible and the first column
                // takes the original-phrase caption. The replacement values are filled in every
                // mode, only hidden.
                bool withReplacement = (_mode == PhraseListEditorMode.OriginalTextAndReplacementText);
                _grid.Columns[COL_REPLACEMENT].Visible = withReplacement;
                _grid.Columns[COL_TEXT].HeaderText = withReplacement ? Resources.PhraseListEditorCtl_Col_OrigPhrase : Resources.PhraseListEditorCtl_Col_Phrase;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public LocalizableStrings PhraseEditorLocalizableStrings
        {
            get { return _strings; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IExtendedLanguageInfoProvider LanguageInfoProvider { get; set; }

        protected override void OnCheckedChanged()
        {
            UpdateButtons();
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            // Places the parts 3 pixels below the check box line. With a control 400 wide and
            // buttons 75 wide, buttonLeft is 325 and the grid starts at x 18; with a left margin
            // of 3 on Add, its width is 304.
            int top = HeaderHeight + 3;
            int buttonWidth = System.Math.Max(75, System.Math.Max(_btnAdd.PreferredSize.Width, _btnRemove.PreferredSize.Width));
            int buttonLeft = ClientSize.Width - buttonWidth;
            _btnAdd.SetBounds(buttonLeft, top, buttonWidth, _btnAdd.PreferredSize.Height);
            _btnRemove.SetBounds(buttonLeft, _btnAdd.Bottom + _btnAdd.Margin.Bottom, buttonWidth, _btnRemove.PreferredSize.Height);
            // The grid width and height each have a floor of 40, so they can run past the control
            // when it is very small.
            _grid.SetBounds(18, top, System.Math.Max(40, buttonLeft - 18 - _btnAdd.Margin.Left), System.Math.Max(40, ClientSize.Height - top));
        }

        private void FillGrid()
        {
            try
            {
                // The flag is set inside try, so finally clears it even if adding a row throws.
                _filling = true;
                _grid.Rows.Clear();
                foreach (var phrase in _phrases)
                {
                    // The values are given in column order; the language is shown by name rather
                    // than code.
                    _grid.Rows.Add(phrase.Text, phrase.ReplacementText, GetLanguageName(phrase.Language), phrase.CaseSensitive);
                }
            }
            finally
            {
                _filling = false;
            }
            UpdateButtons();
        }

        private string GetLanguageName(string code)
        {
            // A phrase with no language shows the resource text for none. A code that the provider
            // does not know, or a missing provider, shows the code itself, so "fr-CA" without a
            // provider shows "fr-CA".
            if (string.IsNullOrEmpty(code)) return Resources.PhraseListEditorCtl_Language_None;
            var info = (LanguageInfoProvider != null) ? LanguageInfoProvider.GetInfo(code) : null;
            return (info != null && !string.IsNullOrEmpty(info.LocalizedName)) ? info.LocalizedName : code;
        }

        private void UpdateButtons()
        {
            // When the box is unchecked the whole editor is disabled. Remove also needs at least
            // one selected row.
            _grid.Enabled = Checked;
            _btnAdd.Enabled = Checked;
            _btnRemove.Enabled = Checked && _grid.SelectedRows.Count > 0;
        }

        private void OnPhraseListChanged()
        {
            PhraseListChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A cell edit goes straight into its phrase; an emptied text keeps the phrase's old text.
        /// </summary>
        private void OnGridCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // The row index check keeps edits aimed at rows beyond the list from indexing past its
            // end.
            if (_filling || e.RowIndex < 0 || e.RowIndex >= _phrases.Count) return;

            var phrase = _phrases[e.RowIndex];
            object value = _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            switch (e.ColumnIndex)
            {
                case COL_TEXT:
                    string text = (value as string ?? string.Empty).Trim();
                    if (text.Length == 0) { _grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = phrase.Text; return; }
                    phrase.Text = text;
                    break;
                case COL_REPLACEMENT:
                    phrase.ReplacementText = (value as string ?? string.Empty).Trim();
                    break;
                case COL_CASE:
                    // Anything other than a bool true counts as not case sensitive, for example a
                    // null cell value.
                    phrase.CaseSensitive = (value is bool) && (bool)value;
                    break;
                default:
                    // The language column is read-only; an edit in it, or in any other column,
                    // changes nothing and raises no event.
                    return;
            }
            OnPhraseListChanged();
        }

        private void OnAddButtonClick(object sender, EventArgs e)
        {
            try
            {
                using (var dlg = new SymbolizerRulePhraseAddDlg())
                {
                    dlg.ShowReplacementText = (_mode == PhraseListEditorMode.OriginalTextAndReplacementText);
                    if (LanguageInfoProvider != null) dlg.LanguageInfoProvider = LanguageInfoProvider;
                    // Cancelling the dialogue leaves the list and the grid untouched.
                    if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;

                    // Contains uses the phrase type's own equality, so which phrases count as
                    // duplicates depends on how SymbolizerRulePhrase compares. If every phrase is
                    // already present, nothing changes and no event is raised.
                    var added = dlg.Phrases.Where(p => !_phrases.Contains(p)).ToList();
                    if (added.Count == 0) return;
                    _phrases.AddRange(added);
                }
                // The grid is rebuilt after the dialogue is disposed, so the new phrases appear as
                // rows in list order.
                FillGrid();
                OnPhraseListChanged();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRemoveButtonClick(object sender, EventArgs e)
        {
            // Rows are removed from the highest index down so earlier removals do not shift later
            // indexes. With rows 1 and 3 selected, 3 goes first; removing 1 first would move the
            // old item 3 to index 2, and RemoveAt(3) would then delete the wrong phrase.
            var rows = _grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderByDescending(i => i).ToList();
            if (rows.Count == 0) return;
            foreach (int index in rows)
            {
                // This guard skips any row index that has no matching phrase in the list.
                if (index < _phrases.Count) _phrases.RemoveAt(index);
            }
            FillGrid();
            OnPhraseListChanged();
        }

        /// <summary>
        /// The editor's button captions, set by the dialogue that hosts the control.
        /// </summary>
        internal class LocalizableStrings
        {
            private readonly Button _add;
            private readonly Button _remove;

            /// <summary>
            /// Holds the control's own buttons, so reading or setting a caption goes straight to
            /// the button text.
            /// </summary>
            public LocalizableStrings(Button add, Button remove)
            {
                _add = add;
                _remove = remove;
            }

            public string AddButtonText
            {
                get { return _add.Text; }
                set { _add.Text = value; }
            }

            public string RemoveButtonText
            {
                get { return _remove.Text; }
                set { _remove.Text = value; }
            }
        }
    }
}
