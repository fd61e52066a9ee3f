/*
 * A modal dialog for entering one or more rule phrases, or one find phrase with its replacement
 * text, together with a language, a case-sensitivity flag and extra profiles to add them to. The
 * constructor builds and localizes the controls, configures the profile grid and wires events. The
 * Load handler lays the form out and fills the grid from CurrentProfile and OtherProfiles, so the
 * caller sets those, LanguageInfoProvider and the mode properties before showing it. Private flags
 * decide which controls LayoutControls shows and how it stacks them. OK validates the input,
 * remembers the language in SymbolizerHelpers and closes the dialog, after which the caller reads
 * Phrases and SelectedOtherProfiles.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;
using JaldeNia;
using JaldeNia.Common;
using JaldeNia.Languages;
using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
    internal class SymbolizerRulePhraseAddDlg : Form
    {
        #region Private fields
        /// <summary>
        /// Set only by the Load handler; until then LayoutControls returns at once, and
        /// ExpandMoreButton skips relayout.
        /// </summary>
        private bool _isFormLoaded = false;
        /// <summary>
        /// Activated fires whenever the form regains focus; this flag limits the initial focus on
        /// txtText to the first activation.
        /// </summary>
        private bool _isActivated = false;
        private bool _showMoreButton = true;          // Caller may override
        /// <summary>
        /// When true and _showMoreButton is also true, LayoutControls shows the profile label and
        /// grid, and the More button shows its "less" caption.
        /// </summary>
        private bool _expandMoreButton = false;       // Show more or less
        private EditingMode _editMode = EditingMode.Add;
        /// <summary>
        /// Set only by the add-more link, and never cleared; from then on txtText is multiline and
        /// Phrases splits it into one phrase per line.
        /// </summary>
        private bool _multiplePhraseMode = false;
        private bool _showReplacementText = false;
        /// <summary>
        /// Grid row that was current when Space went down outside the check column; KeyUp toggles
        /// its check. Null when the selection was not exactly one row.
        /// </summary>
        private iGRow _keyDownCurrentRow = null;
        /// <summary>
        /// Stays null until the LanguageInfoProvider setter runs, because that setter rejects null.
        /// </summary>
        private IExtendedLanguageInfoProvider _languageInfoProvider = null;
        #endregion

        #region Component designer generated code
        private System.ComponentModel.IContainer components = null;
        private TextBox txtText;
        private Label lblText;
        private Label lblReplacementText;
        private TextBox txtReplacementText;
        private Label lblLanguage;
        private ComboBox cboLanguage;
        private CheckBox chkCaseSensitive;
        private Button btnCancel;
        private Button btnOK;
        private LinkLabel lnkAddMore;
        private Label lblMultipleNote;
        private Button btnMore;
        private iGCellStyle iGrid1DefaultCellStyle;
        private iGColHdrStyle iGrid1DefaultColHdrStyle;
        private iGCellStyle iGrid1RowTextColCellStyle;
        private Label lblProfiles;
        private iGrid ctlProfiles;

        /// <summary>
        /// Disposes the designer component container; base.Dispose then disposes the form and the
        /// child controls it owns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The positions and texts set here are only starting values: LocalizeUi replaces the
        /// texts, and after Load LayoutControls recomputes locations, widths and the form height.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtText = new System.Windows.Forms.TextBox();
            this.lblText = new System.Windows.Forms.Label();
            this.lblReplacementText = new System.Windows.Forms.Label();
            this.txtReplacementText = new System.Windows.Forms.TextBox();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.chkCaseSensitive = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lnkAddMore = new System.Windows.Forms.LinkLabel();
            this.lblMultipleNote = new System.Windows.Forms.Label();
            this.btnMore = new System.Windows.Forms.Button();
            this.lblProfiles = new System.Windows.Forms.Label();
            this.ctlProfiles = new TenTec.Windows.iGridLib.iGrid();
            this.iGrid1DefaultCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
            this.iGrid1DefaultColHdrStyle = new TenTec.Windows.iGridLib.iGColHdrStyle(true);
            this.iGrid1RowTextColCellStyle = new TenTec.Windows.iGridLib.iGCellStyle(true);
            ((System.ComponentModel.ISupportInitialize)(this.ctlProfiles)).BeginInit();
            this.SuspendLayout();
            // 
            // txtText
            // 
            this.txtText.Location = new System.Drawing.Point(12, 24);
            this.txtText.Name = "txtText";
            this.txtText.Size = new System.Drawing.Size(322, 20);
            this.txtText.TabIndex = 2;
            // 
            // lblText
            // 
            this.lblText.AutoSize = true;
            this.lblText.Location = new System.Drawing.Point(9, 8);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(28, 13);
            this.lblText.TabIndex = 0;
            this.lblText.Text = "Text";
            // 
            // lblReplacementText
            // 
            this.lblReplacementText.AutoSize = true;
            this.lblReplacementText.Location = new System.Drawing.Point(9, 71);
            this.lblReplacementText.Name = "lblReplacementText";
            this.lblReplacementText.Size = new System.Drawing.Size(108, 13);
            this.lblReplacementText.TabIndex = 4;
            this.lblReplacementText.Text = "Replace with this text";
            // 
            // txtReplacementText
            // 
            this.txtReplacementText.Location = new System.Drawing.Point(12, 87);
            this.txtReplacementText.Name = "txtReplacementText";
            this.txtReplacementText.Size = new System.Drawing.Size(322, 20);
            this.txtReplacementText.TabIndex = 5;
            // 
            // lblLanguage
            // 
            this.lblLanguage.AutoSize = true;
            this.lblLanguage.Location = new System.Drawing.Point(9, 110);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(55, 13);
            this.lblLanguage.TabIndex = 6;
            this.lblLanguage.Text = "Language";
            // 
            // cboLanguage
            // 
            this.cboLanguage.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboLanguage.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.FormattingEnabled = true;
            this.cboLanguage.Location = new System.Drawing.Point(12, 126);
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.Size = new System.Drawing.Size(322, 21);
            this.cboLanguage.TabIndex = 7;
            // 
            // chkCaseSensitive
            // 
            this.chkCaseSensitive.AutoSize = true;
            this.chkCaseSensitive.Location = new System.Drawing.Point(12, 153);
            this.chkCaseSensitive.Name = "chkCaseSensitive";
            this.chkCaseSensitive.Size = new System.Drawing.Size(94, 17);
            this.chkCaseSensitive.TabIndex = 8;
            this.chkCaseSensitive.Text = "Case-sensitive";
            this.chkCaseSensitive.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(239, 320);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 26);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(139, 320);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(92, 26);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // lnkAddMore
            // 
            this.lnkAddMore.AutoSize = true;
            this.lnkAddMore.Location = new System.Drawing.Point(150, 8);
            this.lnkAddMore.Name = "lnkAddMore";
            this.lnkAddMore.Size = new System.Drawing.Size(184, 13);
            this.lnkAddMore.TabIndex = 1;
            this.lnkAddMore.TabStop = true;
            this.lnkAddMore.Text = "Click to enter more than one phrase...";
            // 
            // lblMultipleNote
            // 
            this.lblMultipleNote.AutoSize = true;
            this.lblMultipleNote.ForeColor = System.Drawing.Color.DarkRed;
            this.lblMultipleNote.Location = new System.Drawing.Point(12, 51);
            this.lblMultipleNote.Name = "lblMultipleNote";
            this.lblMultipleNote.Size = new System.Drawing.Size(129, 13);
            this.lblMultipleNote.TabIndex = 3;
            this.lblMultipleNote.Text = "(to enter more than one...)";
            // 
            // btnMore
            // 
            this.btnMore.Location = new System.Drawing.Point(11, 320);
            this.btnMore.Margin = new System.Windows.Forms.Padding(4);
            this.btnMore.Name = "btnMore";
            this.btnMore.Size = new System.Drawing.Size(95, 26);
            this.btnMore.TabIndex = 11;
            this.btnMore.Text = "More >>";
            this.btnMore.UseVisualStyleBackColor = true;
            // 
            // lblProfiles
            // 
            this.lblProfiles.AutoSize = true;
            this.lblProfiles.Location = new System.Drawing.Point(11, 177);
            this.lblProfiles.Name = "lblProfiles";
            this.lblProfiles.Size = new System.Drawing.Size(139, 13);
            this.lblProfiles.TabIndex = 9;
            this.lblProfiles.Text = "Add to the following profiles:";
            // 
            // ctlProfiles
            // 
            this.ctlProfiles.DefaultCol.CellStyle = this.iGrid1DefaultCellStyle;
            this.ctlProfiles.DefaultCol.ColHdrStyle = this.iGrid1DefaultColHdrStyle;
            this.ctlProfiles.Location = new System.Drawing.Point(13, 194);
            this.ctlProfiles.Name = "ctlProfiles";
            this.ctlProfiles.Size = new System.Drawing.Size(321, 119);
            this.ctlProfiles.TabIndex = 10;
            // 
            // SymbolizerRulePhraseAddDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(344, 359);
            this.Controls.Add(this.ctlProfiles);
            this.Controls.Add(this.lblProfiles);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.lblMultipleNote);
            this.Controls.Add(this.lnkAddMore);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkCaseSensitive);
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.lblReplacementText);
            this.Controls.Add(this.txtReplacementText);
            this.Controls.Add(this.lblText);
            this.Controls.Add(this.txtText);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SymbolizerRulePhraseAddDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add new phrase";
            ((System.ComponentModel.ISupportInitialize)(this.ctlProfiles)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Init code
        public SymbolizerRulePhraseAddDlg()
        {
            // Must run first, because LocalizeUi and InitializeGrid work on the controls it
            // creates.
            InitializeComponent();
            LocalizeUi();
            InitializeGrid(ctlProfiles);
            // LayoutControls does nothing before Load, so the More button's visibility and caption
            // are set here directly.
            btnMore.Visible = _showMoreButton;
            UpdateMoreButtonText();

            // Populate controls
            cboLanguage.Items.Add(new LanguageListItem(string.Empty, Resources.PhraseListEditorCtl_Language_None));

            // Event handlers
            this.Load += (sender, args) =>
            {
                // Must be set before LayoutControls, which otherwise returns without laying
                // anything out.
                _isFormLoaded = true;

                LayoutControls();

                // The grid is filled at Load rather than in the constructor, so CurrentProfile and
                // OtherProfiles assigned after construction are picked up.
                FillGrid(ctlProfiles);
            };
            this.Activated += (sender, args) =>
            {
                if (_isActivated)
                    return;

                txtText.Focus();
                _isActivated = true;
            };
            // Each handler goes through a wrapper that passes exceptions to AppExceptionHandler.
            lnkAddMore.LinkClicked += OnAddMoreLinkClicked;
            btnOK.Click += OnOkButtonClick;
            btnMore.Click += OnMoreButtonClick;
        }
        #endregion

        #region Public properties
        /// <summary>
        /// Shown as the first grid row, checked and protected from editing by OnGridRequestEdit;
        /// SelectedOtherProfiles leaves it out.
        /// </summary>
        public SymbolizerProfile CurrentProfile { get; set; }

        /// <summary>
        /// Read only while the grid is filled at Load; null adds no rows.
        /// </summary>
        public List<SymbolizerProfile> OtherProfiles { get; set; }

        /// <summary>
        /// Changing it updates the button caption and relays the form out once loaded; before Load,
        /// the Load handler's layout picks up the new value.
        /// </summary>
        public bool ExpandMoreButton
        {
            get
            {
                return _expandMoreButton;
            }
            set
            {
                if (_expandMoreButton == value)
                    return;

                _expandMoreButton = value;
                UpdateMoreButtonText();

                if (_isFormLoaded)
                    LayoutControls();
            }
        }

        /// <summary>
        /// Unlike ExpandMoreButton, this does not check for an unchanged value; LayoutControls
        /// applies the new visibility, but only once the form has loaded.
        /// </summary>
        public bool ShowMoreButton
        {
            get
            {
                return _showMoreButton;
            }
            set
            {
                _showMoreButton = value;
                LayoutControls();
            }
        }

        /// <summary>
        /// Reads the check state from the grid, so it is empty before Load or when no rows exist.
        /// For example, with rows current (checked), A (checked) and B (unchecked), the result is
        /// [A].
        /// </summary>
        public List<SymbolizerProfile> SelectedOtherProfiles
        {
            get
            {
                List<SymbolizerProfile> result = new List<SymbolizerProfile>();

                iGRowCollection rows = ctlProfiles.Rows;
                foreach (iGRow row in rows)
                {
                    // Casting to bool? makes a null cell value count as unchecked instead of
                    // failing to unbox.
                    if ((bool?)row.Cells[0].Value == true)
                    {
                        SymbolizerProfile profile = row.Cells[0].AuxValue as SymbolizerProfile;
                        // The current profile is always left out, even though its row is checked.
                        if (profile != null && profile != CurrentProfile)
                            result.Add(profile);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Undefined enum values are rejected. The setter does not relay the form out, so the value
        /// affects the add-more link and the multiple-phrase note only at the next layout.
        /// </summary>
        public EditingMode EditingMode
        {
            get
            {
                return _editMode;
            }
            set
            {
                if (!Enum.IsDefined(typeof(EditingMode), value))
                    throw new ArgumentOutOfRangeException("value");

                _editMode = value;
            }
        }

        /// <summary>
        /// If false (default), dialog works as a simple way to specify a new phrase and associated lang. and case.
        /// If true, mode is enabled to support entering a find text and associated replacement text.
        /// </summary>
        public bool ShowReplacementText
        {
            get
            {
                return _showReplacementText;
            }
            // Switching modes relays the form out and relocalizes, because the first label's text
            // differs between plain-phrase and find/replace mode. In replacement mode, Phrases
            // never splits the text into several phrases.
            set
            {
                if (value == _showReplacementText)
                    return;

                _showReplacementText = value;
                LayoutControls();
                LocalizeUi();
            }
        }

        /// <summary>
        /// Rebuilt from the controls on every read, with one shared language and case setting for
        /// every phrase. In multiple mode, lines "foo", " bar ", "" and "foo" yield the two phrases
        /// "foo" and "bar". Otherwise the list holds at most one phrase, and it is empty when the
        /// trimmed text is empty.
        /// </summary>
        public List<SymbolizerRulePhrase> Phrases
        {
            get
            {
                string langCode = GetSelectedLanguageCode();
                bool caseSensitive = chkCaseSensitive.Checked;

                List<SymbolizerRulePhrase> result = new List<SymbolizerRulePhrase>();
                // Multiple mode is ignored while replacement text is shown, so find/replace always
                // produces a single phrase.
                if (_multiplePhraseMode && !_showReplacementText)
                {
                    // Lines are split on Environment.NewLine, trimmed and stripped of blanks;
                    // Distinct uses the default string comparer, so "Foo" and "foo" both remain.
                    List<string> phrases = txtText.Text
                        .Split(new string[] { Environment.NewLine }, StringSplitOptions.None)
                        .Select(s => s.Trim())
                        .Where(s => !string.IsNullOrEmpty(s))
                        .Distinct()
                        .ToList();

                    foreach (string text in phrases)
                    {
                        SymbolizerRulePhrase phrase = new SymbolizerRulePhrase();
                        phrase.Text = text;
                        phrase.Language = langCode;
                        phrase.CaseSensitive = caseSensitive;
                        result.Add(phrase);
                    }
                }
                else
                {
                    string text = txtText.Text.Trim();
                    if (!string.IsNullOrEmpty(text))
                    {
                        SymbolizerRulePhrase phrase = new SymbolizerRulePhrase();
                        phrase.Text = text;
                        if (_showReplacementText)
                            phrase.ReplacementText = txtReplacementText.Text.Trim();
                        phrase.Language = langCode;
                        phrase.CaseSensitive = caseSensitive;
                        result.Add(phrase);
                    }
                }

                return result;
            }
        }

        public IExtendedLanguageInfoProvider LanguageInfoProvider
        {
            get
            {
                return _languageInfoProvider;
            }
            set
            {
                // The dropdown is rebuilt each time a provider is assigned. The remembered
                // language is preselected with a case-insensitive match; when none is remembered
                // or it is not found, index 0 ("None") stays selected.
                if (value == null)
                    throw new ArgumentNullException("value");
                _languageInfoProvider = value;

                #region Fill languages dropdown
                bool selectFromLastOne = (SymbolizerHelpers.LastSelectedPhraseLanguage != string.Empty);
                int indexToSelect = 0;
                // Clearing only when more than the "None" item exists keeps exactly one "None"
                // entry at index 0.
                if (cboLanguage.Items.Count > 1)
                {
                    cboLanguage.Items.Clear();
                    cboLanguage.Items.Add(new LanguageListItem(string.Empty, Resources.PhraseListEditorCtl_Language_None));
                }
                foreach (IExtendedLanguageInfo languageInfo in _languageInfoProvider.GetAll())
                {
                    cboLanguage.Items.Add(new LanguageListItem(languageInfo.Code, languageInfo.LocalizedName));
                    if (selectFromLastOne)
                    {
                        if (string.Equals(languageInfo.Code, SymbolizerHelpers.LastSelectedPhraseLanguage, StringComparison.OrdinalIgnoreCase))
                            indexToSelect = cboLanguage.Items.Count - 1;
                    }
                }
                cboLanguage.SelectedIndex = indexToSelect;
                #endregion
            }
        }
        #endregion

        #region Private methods
        private void UpdateMoreButtonText()
        {
            btnMore.Text = _expandMoreButton ? Resources.Button_Less : Resources.Button_More;
        }

        /// <summary>
        /// Maps "None" (index 0) to an empty code, and also returns empty when nothing is selected,
        /// because SelectedItem is then null.
        /// </summary>
        private string GetSelectedLanguageCode()
        {
            if (cboLanguage.SelectedIndex == 0)
                return string.Empty;
            LanguageListItem langSel = cboLanguage.SelectedItem as LanguageListItem;
            if (langSel != null)
                return langSel.LanguageCode;
            return string.Empty;
        }

        /// <summary>
        /// Focuses the first blank field so the user lands on it after the warning box closes.
        /// Whitespace-only input counts as blank, matching the trimming done in Phrases.
        /// </summary>
        private bool IsPhraseValid()
        {
            if (string.IsNullOrWhiteSpace(txtText.Text))
            {
                txtText.Focus();
                return false;
            }
            if (_showReplacementText && string.IsNullOrWhiteSpace(txtReplacementText.Text))
            {
                txtReplacementText.Focus();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stacks the visible controls top-down: each control's Y is the previous control's Bottom
        /// plus its bottom margin plus the control's own top margin, and prev tracks the last
        /// visible control. With left margins of 3, x = 3 + 6 = 9, and a client width of 344 gives
        /// w = 344 - 9 - 6 = 329.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
                return;

            // "Note" helper label to enter multiple
            bool showAddMoreLink = (!_showReplacementText && _editMode == EditingMode.Add && !_multiplePhraseMode);
            // These two flags are mutually exclusive, and both are false in replacement mode or
            // outside Add mode, where only one phrase can be entered.
            bool showMultiplePrompt = (!_showReplacementText && _editMode == EditingMode.Add && _multiplePhraseMode);

            // Headers and controls 
            int x = Math.Max(lblText.Margin.Left, txtText.Margin.Left) + 6;
            int w = this.ClientSize.Width - x - 6;
            SuspendLayout();

            lblText.Location = new Point(x, lblText.Margin.Top + 8);
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblText, this);

            txtText.Location = new Point(x, lblText.Bottom + lblText.Margin.Bottom + txtText.Margin.Top);
            txtText.Width = w;

            // More associated controls next to "Text" label (i.e. show an "Add more..." link? + handle DPI/layout issue)
            lnkAddMore.Visible = showAddMoreLink;
            if (showAddMoreLink)
            {
                lnkAddMore.AutoSize = true;
                // When the label and link don't fit side by side in w, the link is placed right
                // after the label with a reduced width and an ellipsis; otherwise it is
                // right-aligned with txtText.
                if (lblText.Width + lblText.Margin.Right + lnkAddMore.Width + lnkAddMore.Margin.Left > w)
                {
                    lnkAddMore.AutoSize = false;
                    lnkAddMore.AutoEllipsis = true;
                    lnkAddMore.Width = w - (lblText.Width + lblText.Margin.Right + lnkAddMore.Margin.Left);
                    lnkAddMore.Location = new Point(lblText.Right + lblText.Margin.Right, lblText.Top);
                }
                else
                {
                    lnkAddMore.AutoEllipsis = false;
                    lnkAddMore.Location = new Point(txtText.Right - lnkAddMore.Width, lblText.Top);
                }
            }

            // Provide additional instructions if allowed (i.e. explain how to enter many by using line breaks)
            Control prev = txtText;
            lblMultipleNote.Visible = showMultiplePrompt;
            if (showMultiplePrompt)
            {
                lblMultipleNote.Location = new Point(x, prev.Bottom + prev.Margin.Bottom + lblMultipleNote.Margin.Top);
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblMultipleNote, this);
                prev = lblMultipleNote;
            }

            // Find/Replace support
            if (_showReplacementText)
            {
                lblReplacementText.Location = new Point(x, prev.Bottom + prev.Margin.Bottom + lblReplacementText.Margin.Top);
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblReplacementText, this);

                txtReplacementText.Location = new Point(x, lblReplacementText.Bottom + lblReplacementText.Margin.Bottom + txtReplacementText.Margin.Top);
                txtReplacementText.Width = w;
                lblReplacementText.Visible = true;
                txtReplacementText.Visible = true;
                
                // prev now points at the replacement box, so the language label is placed below it
                // instead of below the text box.
                prev = txtReplacementText;
            }
            else
            {
                lblReplacementText.Visible = false;
                txtReplacementText.Visible = false;
            }

            // Language dropdown
            lblLanguage.Location = new Point(x, prev.Bottom + prev.Margin.Bottom + lblLanguage.Margin.Top);
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblLanguage, this);

            cboLanguage.Location = new Point(x, lblLanguage.Bottom + lblLanguage.Margin.Bottom + cboLanguage.Margin.Top);
            cboLanguage.Width = w;

            // Case-sensitive
            chkCaseSensitive.Location = new Point(x, cboLanguage.Bottom + cboLanguage.Margin.Bottom + chkCaseSensitive.Margin.Top);

            btnMore.Visible = _showMoreButton;
            // The profile grid appears only when the More button is both shown and expanded;
            // otherwise the buttons follow the checkbox directly.
            if (_expandMoreButton && _showMoreButton)
            {
                // Extra control area
                lblProfiles.Location = new Point(x, chkCaseSensitive.Bottom + chkCaseSensitive.Margin.Bottom + lblProfiles.Margin.Top);
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblProfiles, this);

                ctlProfiles.Location = new Point(x, lblProfiles.Bottom + lblProfiles.Margin.Bottom + ctlProfiles.Margin.Top);
                ctlProfiles.Width = w;

                lblProfiles.Visible = ctlProfiles.Visible = true;
                prev = ctlProfiles;
            }
            else
            {
                lblProfiles.Visible = ctlProfiles.Visible = false;
                prev = chkCaseSensitive;
            }

            // Layout - buttons
            int buttonWidth = (w - btnOK.Margin.Horizontal) / 3;
            ControlLayoutHelpers.AutosizeSinglelineButtonsSameWidth(new Button[] { btnOK, btnCancel }, buttonWidth, 100, true);
            ControlLayoutHelpers.AutosizeSinglelineButton(btnMore, buttonWidth, 0);

            // Four extra pixels separate the buttons from the last visible control.
            int buttonY = prev.Bottom + prev.Margin.Bottom + btnOK.Margin.Top + 4;
            // Cancel's right edge lines up with the text box, OK sits to its left with both
            // buttons' margins between them, and More is aligned with the left column at x.
            btnCancel.Location = new Point(txtText.Right - btnCancel.Width, buttonY);
            btnOK.Location = new Point(btnCancel.Left - btnCancel.Margin.Left - btnOK.Margin.Right - btnOK.Width, buttonY);
            btnMore.Location = new Point(x, buttonY);

            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnOK, 8);

            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Called from the constructor and whenever ShowReplacementText changes; the first label
        /// shows the find-text caption in replacement mode and the plain-text caption otherwise.
        /// </summary>
        private void LocalizeUi()
        {
            Text = Resources.Symbolizer_PhraseAdd_Title;
            if (!_showReplacementText)
            {
                lblText.Text = Resources.Symbolizer_PhraseAdd_Label_Text;
            }
            else
            {
                lblText.Text = Resources.Symbolizer_PhraseAdd_Label_FindText;
                lblReplacementText.Text = Resources.Symbolizer_PhraseAdd_Label_ReplacementText;
            }
            lblLanguage.Text = Resources.Symbolizer_PhraseAdd_Label_Language;
            chkCaseSensitive.Text = Resources.Symbolizer_PhraseAdd_Checkbox_CaseSensitive;
            lnkAddMore.Text = Resources.Symbolizer_PhraseAdd_Link_AddMore;
            lblMultipleNote.Text = Resources.Symbolizer_PhraseAdd_Label_NoteMore;
            lblProfiles.Text = Resources.Symbolizer_PhraseAdd_Label_AddUnderProfiles;

            btnOK.Text = Resources.Button_OK;
            btnCancel.Text = Resources.Button_Cancel;

            UpdateMoreButtonText();
        }
        #endregion

        #region Grid
        /// <summary>
        /// Column 0 holds the check state in Value and the profile in AuxValue; column 1 holds the
        /// display text. The current profile comes first and checked, then the other profiles
        /// unchecked. A default profile is shown by its default title rather than its name.
        /// </summary>
        private void FillGrid(iGrid grid)
        {
            if (grid == null)
                return;

            grid.Rows.Clear();
            iGRow row;

            SymbolizerProfile currentProfile = this.CurrentProfile;
            if (currentProfile != null)
            {
                row = grid.Rows.Add();
                row.Cells[0].AuxValue = currentProfile;
                row.Cells[0].Value = true;
                if (currentProfile.IsDefault)
                    row.Cells[1].Value = string.Format(Resources.Symbolizer_PhraseAdd_CurrentProfileTpl,
                        SymbolizerHelpers.GetDefaultProfileTitle());
                else
                    row.Cells[1].Value = string.Format(Resources.Symbolizer_PhraseAdd_CurrentProfileTpl, currentProfile.Name);
            }
            List<SymbolizerProfile> otherProfiles = this.OtherProfiles;
            if (otherProfiles != null)
            {
                foreach (SymbolizerProfile profile in otherProfiles)
                {
                    row = grid.Rows.Add();
                    row.Cells[0].AuxValue = profile;
                    row.Cells[0].Value = false;
                    if (profile.IsDefault)
                        row.Cells[1].Value = SymbolizerHelpers.GetDefaultProfileTitle();
                    else
                        row.Cells[1].Value = profile.Name;
                }
            }

            // Layout rows and select first one.
            grid.Rows.AutoHeight();
            // Moving to the first cell is done only when a row exists.
            if (grid.Rows.Count > 0)
                grid.PerformAction(iGActions.FirstCell);
        }

        /// <summary>
        /// Sets up a row-mode grid with no headers and two columns: a 40-pixel check column and a
        /// name column that fills the rest. For example, a client width of 317 with a 17-pixel
        /// scroll bar gives a name column width of 317 - 17 - 40 - 8 = 252.
        /// </summary>
        private void InitializeGrid(iGrid grid)
        {
            if (grid == null)
                throw new ArgumentNullException("grid");

            #region Configure display
            // Basic appearance
            grid.RowMode = true;
            grid.RowResizeMode = iGRowResizeMode.None;
            grid.Header.Visible = false;
            grid.RowHeader.Appearance = iGControlPaintAppearance.NoBorder;
            grid.RowHeader.Visible = false;
            grid.SelectionMode = iGSelectionMode.One;
            grid.ProcessTab = false;
            #endregion

            #region Columns
            // The try/finally makes EndUpdate run even if configuring a column throws.
            try
            {
                grid.BeginUpdate();
                #region Styles
                iGCellStyle boldText = new iGCellStyle(true);
                boldText.TextAlign = iGContentAlignment.TopLeft;
                boldText.ReadOnly = iGBool.False;

                iGCellStyle boolCheck = new iGCellStyle(true);
                boolCheck.Type = iGCellType.Check;
                boolCheck.ImageAlign = iGContentAlignment.MiddleCenter;
                boolCheck.ReadOnly = iGBool.False;
                boolCheck.SingleClickEdit = iGBool.False;
                #endregion

                const int checkColWidth = 40;
                int nameColWidth = grid.ClientSize.Width - grid.VScrollBar.Width - checkColWidth - 8;

                iGCol selectedCol = grid.Cols.Add("profileSelected", "Select");
                selectedCol.CellStyle = boolCheck;
                selectedCol.SortType = iGSortType.None;
                selectedCol.AllowMoving = false;
                selectedCol.AllowGrouping = false;
                selectedCol.AllowSizing = false;
                selectedCol.Width = checkColWidth;
                selectedCol.MinWidth = 20;
                selectedCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

                iGCol nameCol = grid.Cols.Add("profileName", "Profile name");
                nameCol.CellStyle = boldText;
                nameCol.SortType = iGSortType.None;
                nameCol.AllowMoving = false;
                nameCol.AllowGrouping = false;
                nameCol.MinWidth = 60;
                nameCol.Width = nameColWidth;
                nameCol.ColHdrStyle.TextAlign = iGContentAlignment.MiddleCenter;

                // Initialize row heigh
                grid.DefaultRow.Height = grid.GetPreferredRowHeight(true, true);
                grid.AutoResizeCols = true;
            }
            finally
            {
                grid.EndUpdate();
            }
            #endregion

            grid.RequestEdit += OnGridRequestEdit;
            // Lets Space toggle a row's check while focus is on the name column. When the current
            // cell is the check column, the grid's own check handling is used and these handlers
            // return early.
            grid.KeyDown += (sender, args) =>
            {
                // Track focused row when space bar pressed
                if (args.KeyCode == Keys.Space)
                {
                    iGCell cell = ctlProfiles.CurCell;
                    // When in edit mode, do the same thing as normal grid, i.e. toggle click
                    if (cell != null && cell.ColIndex == 0)
                        return;

                    // A row is recorded only when exactly one row is selected; otherwise null
                    // makes KeyUp do nothing.
                    _keyDownCurrentRow = (ctlProfiles.SelectedRows.Count == 1 ? ctlProfiles.CurRow : null);
                }
            };
            grid.KeyUp += (sender, args) =>
            {
                // Check now if KeyDown has been handled (in that case, focused row should have been saved), 
                // and if user released the space key
                if (args.KeyCode == Keys.Space)
                {
                    iGCell cell = ctlProfiles.CurCell;
                    // When in edit mode, do the same thing as normal grid, i.e. toggle click
                    if (cell != null && cell.ColIndex == 0)
                        return;

                    if (_keyDownCurrentRow != null)
                    {
                        object colValue = _keyDownCurrentRow.Cells[0].Value;
                        // A null or false value becomes true, and true becomes false.
                        bool newValue = (colValue == null || ((bool)colValue) == false);
                        _keyDownCurrentRow.Cells[0].Value = newValue;
                    }
                }
            };
        }

        /// <summary>
        /// With the More button hidden, this just relays the form out. Otherwise it flips
        /// ExpandMoreButton, whose setter updates the caption and relays the form out.
        /// </summary>
        private void OnMoreButtonClickImpl()
        {
            if (!_showMoreButton)
            {
                LayoutControls();
                return;
            }

            this.ExpandMoreButton = !this.ExpandMoreButton;
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// btnOK has no designer DialogResult, so the dialog closes only when validation passes and
        /// DialogResult is set here; after a failed check the warning is shown and the dialog stays
        /// open.
        /// </summary>
        private void OnOkButtonClickImpl()
        {
            // Validate first
            if (!IsPhraseValid())
            {
                MessageBox.Show(Resources._Prompt_FieldMustNotBeBlank, Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Save last value selected as new default for next time.
            LanguageListItem langSel = cboLanguage.SelectedItem as LanguageListItem;
            // Even "None" is remembered, as an empty code; the next LanguageInfoProvider setter
            // then skips preselection and keeps index 0.
            if (langSel != null)
                SymbolizerHelpers.LastSelectedPhraseLanguage = langSel.LanguageCode;

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// A one-way switch into multiple-phrase entry, allowed only in Add mode without
        /// replacement text.
        /// </summary>
        private void OnAddMoreLinkClickedImpl()
        {
            if (_showReplacementText || _multiplePhraseMode || _editMode != EditingMode.Add)
                return;

            if (!txtText.Multiline)
            {
                int originalHeight = txtText.Height;

                lblText.Text = Resources.Symbolizer_PhraseAdd_Label_Text_Multiple;
                txtText.Multiline = true;
                txtText.ScrollBars = ScrollBars.Vertical;
                // A 20-pixel box becomes Convert.ToInt32(39.0) = 39 pixels.
                txtText.Height = Convert.ToInt32(originalHeight * 1.95);    // Fit 2 lines (not 2 + partial 3rd line)
            }
            _multiplePhraseMode = true;
            // Clearing AcceptButton lets Enter insert a line break in the multiline box instead of
            // pressing OK.
            this.AcceptButton = null;
            LayoutControls();
        }

        /// <summary>
        /// Returns null for indexes outside the row range, so the caller's comparison with
        /// CurrentProfile fails for those rows.
        /// </summary>
        private SymbolizerProfile GetProfileForRow(int rowIndex)
        {
            if (ctlProfiles.Rows.Count <= rowIndex || rowIndex < 0)
                return null;

            // Profile stored in auxiliary value of the 1st column only
            return (ctlProfiles.Cells[rowIndex, 0].AuxValue as SymbolizerProfile);
        }

        /// <summary>
        /// Cancelling the edit on the current profile's check cell keeps it checked; cells in other
        /// rows and columns get the default behaviour, and negative row indexes are ignored.
        /// </summary>
        private void OnGridRequestEdit(object sender, iGRequestEditEventArgs eventArgs)
        {
            if (eventArgs.RowIndex < 0)
                return;

            if (eventArgs.ColIndex == 0 && GetProfileForRow(eventArgs.RowIndex) == this.CurrentProfile)
                eventArgs.DoDefault = false;
        }
        #endregion

        #region UI event handlers
        /// <summary>
        /// Exceptions from the OK logic go to AppExceptionHandler instead of escaping the Click
        /// event.
        /// </summary>
        private void OnOkButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnOkButtonClickImpl();
            }
            catch (System.Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same exception routing as the OK handler, for the More button.
        /// </summary>
        private void OnMoreButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnMoreButtonClickImpl();
            }
            catch (System.Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same exception routing as the OK handler, for the add-more link.
        /// </summary>
        private void OnAddMoreLinkClicked(object sender, LinkLabelLinkClickedEventArgs linkLabelLinkClickedEventArgs)
        {
            try
            {
                OnAddMoreLinkClickedImpl();
            }
            catch (System.Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
        #endregion

        #region Helper classes
        /// <summary>
        /// The combo box displays items through ToString, which returns LanguageName;
        /// GetSelectedLanguageCode and the OK handler read LanguageCode. The parameterless
        /// constructor leaves both properties null.
        /// </summary>
        private class LanguageListItem
        {
            public LanguageListItem()
            {
            }

            public LanguageListItem(string code, string name)
            {
                this.LanguageCode = code;
                this.LanguageName = name;
            }

            public string LanguageCode { get; set; }
            public string LanguageName { get; set; }

            public override string ToString()
            {
                return this.LanguageName;
            }
        }
        #endregion
    }
}
