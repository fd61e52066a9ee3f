/*
 * Collects one or more phrases from the user, each with optional replacement text, a language and
 * a case-sensitivity flag, and returns them as a list. The constructor adds a "none" language
 * entry, and setting LanguageInfoProvider refills the combo box and preselects the language stored
 * in SymbolizerHelpers. Layout is computed in code on Load and again whenever the replacement or
 * multi-phrase mode changes, stacking controls downward from the text field. OK validates the
 * input, records the chosen language and closes with DialogResult.OK, after which the caller reads
 * Phrases, which is rebuilt from the controls on each read.
 */
using System.Collections.Generic;
using System;
using System.Windows.Forms;
using System.Linq;
using JaldeNia.Common;
using JaldeNia.Languages;
using JaldeNia.UI;
using MinoVel.Properties;

namespace MinoVel
{
    internal partial class SymbolizerRulePhaseAddDlg : Form
    {
        /// <summary>
        /// Combo box entry pairing a language code with its display name; ToString supplies the
        /// shown text, and an empty code stands for "no language".
        /// </summary>
        private class LanguageListItem
        {
            public LanguageListItem() { }

            public LanguageListItem(string code, string name)
            {
                LanguageCode = code;
                LanguageName = name;
            }

            public string LanguageCode { get; set; }
            public string LanguageName { get; set; }

            public override string ToString() { return LanguageName; }
        }

        public SymbolizerRulePhaseAddDlg()
        {
            InitializeComponent();
            LocalizeUi();
            // Index 0 is reserved for this "none" entry; GetSelectedLanguageCode and the
            // LanguageInfoProvider setter both rely on that position.
            cboLanguage.Items.Add(new LanguageListItem(string.Empty, Resources.PhraseListEditorCtl_Language_None));

            // LayoutControls does nothing until _isFormLoaded is set, so property setters called
            // before the form is shown only store values and the first real layout happens here.
            Load += (sender, args) =>
                        {
                            _isFormLoaded = true;
                            LayoutControls();
                        };
            // Activated fires each time the form regains focus; the flag limits the initial focus
            // on the text box to the first activation.
            Activated += (sender, args) =>
                         {
                             if (_isActivated) return;
                             txtText.Focus();
                             _isActivated = true;
                         };

            lnkAddMore.LinkClicked += OnAddMoreLinkClicked;
            btnOK.Click += OnOkButtonClick;
        }

        private bool _isFormLoaded;
        private bool _isActivated;
        private EditingMode _editMode;
        private bool _multiplePhraseMode;
        private bool _showReplacementText;
        private IExtendedLanguageInfoProvider _languageInfoProvider;

        /// <summary>
        /// Only undefined enum values are rejected; the setter does not re-layout, so it should be
        /// set before the form loads for the add-more link to reflect it.
        /// </summary>
        public EditingMode EditingMode
        {
            get { return _editMode; }
            set
            {
                if (!Enum.IsDefined(typeof(EditingMode), value))
                    throw new ArgumentOutOfRangeException("value");
                _editMode = value;
            }
        }

        /// <summary>
        /// An unchanged value returns early; otherwise both layout and label texts are refreshed,
        /// because the text label's wording and the replacement controls depend on this mode.
        /// </summary>
        public bool ShowReplacementText
        {
            get { return _showReplacementText; }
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
        /// Multi-phrase mode splits the text into lines, trims them, drops blank ones and removes
        /// duplicates using ordinal, case-sensitive equality, so "cat", " cat " and "Cat" yield
        /// "cat" and "Cat". Otherwise a single trimmed phrase is returned, and blank text gives an
        /// empty list.
        /// </summary>
        public List<SymbolizerRulePhrase> Phrases
        {
            get
            {
                var language = GetSelectedLanguageCode();
                bool caseSensitive = chkCaseSensitive.Checked;
                var result = new List<SymbolizerRulePhrase>();

                if (_multiplePhraseMode && !_showReplacementText)
                {
                    // Only Environment.NewLine separates phrases; any other line-break character
                    // stays inside a phrase.
                    var split = txtText.Text.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                    var lines = split.Select(s => s.Trim()).Where(s => !string.IsNullOrEmpty(s));
                    foreach (var phrase in lines.Distinct())
                    {
                        var phraseMatch = new SymbolizerRulePhrase();
                        phraseMatch.Text = phrase;
                        phraseMatch.Language = language;
                        phraseMatch.CaseSensitive = caseSensitive;
                        result.Add(phraseMatch);
                    }
                }
                else
                {
                    var phrase = txtText.Text.Trim();
                    if (!string.IsNullOrEmpty(phrase))
                    {
                        var phraseMatch = new SymbolizerRulePhrase();
                        phraseMatch.Text = phrase;
                        // Replacement text is assigned only when the replacement field is shown,
                        // and it is trimmed like the phrase.
                        if (_showReplacementText)
                            phraseMatch.ReplacementText = txtReplacementText.Text.Trim();
                        phraseMatch.Language = language;
                        phraseMatch.CaseSensitive = caseSensitive;
                        result.Add(phraseMatch);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// A null value throws. The list is reset to the "none" entry and then each language is
        /// appended; the last entry whose code matches the stored language, compared
        /// case-insensitively, is selected, and index 0 is selected when nothing matches.
        /// </summary>
        public IExtendedLanguageInfoProvider LanguageInfoProvider
        {
            get { return _languageInfoProvider; }
            set
            {
                if (value == null) throw new ArgumentNullException("value");
                _languageInfoProvider = value;

                var setLastLanguage = (SymbolizerHelpers.LastSelectedPhraseLanguage != string.Empty);
                var lastLanguageItemIndex = 0;

                // Clearing happens only when languages were already added; re-adding the "none"
                // entry afterwards keeps it at index 0.
                if (cboLanguage.Items.Count > 1)
                {
                	cboLanguage.Items.Clear();
                	cboLanguage.Items.Add(new LanguageListItem(string.Empty, Resources.PhraseListEditorCtl_Language_None));
                }

                var allLanguages = _languageInfoProvider.GetAll();
                foreach (var info in allLanguages)
                {
                    cboLanguage.Items.Add(new LanguageListItem(info.Code, info.LocalizedName));

                    // For example, with "none", "en" and "de" added and "DE" stored, the index
                    // becomes 2.
                    if (setLastLanguage &&
                        string.Equals(info.Code, SymbolizerHelpers.LastSelectedPhraseLanguage, StringComparison.OrdinalIgnoreCase))
                        lastLanguageItemIndex = cboLanguage.Items.Count - 1;
                }

                cboLanguage.SelectedIndex = lastLanguageItemIndex;
            }
        }

        /// <summary>
        /// Both the "none" entry and the no-selection case, where SelectedItem is null, produce an
        /// empty code.
        /// </summary>
        private string GetSelectedLanguageCode()
        {
            if (cboLanguage.SelectedIndex == 0)
                return string.Empty;

            var item = cboLanguage.SelectedItem as LanguageListItem;
            if (item != null)
                return item.LanguageCode;

            return string.Empty;
        }

        /// <summary>
        /// Whitespace-only input counts as blank; focus moves to the first offending field, and the
        /// replacement field is checked only while it is visible.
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
        /// Each control is placed below prevControl, separated by the two controls' margins, so
        /// hidden rows take no space. The add-more link is shown only in add mode with a single
        /// phrase and no replacement, and the note only in add mode with multiple phrases.
        /// </summary>
        private void LayoutControls()
        {
            if (!_isFormLoaded)
                return;

            bool layoutAddModeLinkSpacing = (!_showReplacementText &&
                                             _editMode == EditingMode.Add &&
                                             !_multiplePhraseMode);
            bool layoutMultipleModeLabelSpacing = (!_showReplacementText &&
                                                   _editMode == EditingMode.Add &&
                                                   _multiplePhraseMode);

            // For example, left margins of 3 give left = 9, and a client width of 344 gives width
            // = 329.
            int left = Math.Max(lblText.Margin.Left, txtText.Margin.Left) + 6;
            int width = ClientSize.Width - left - 6;

            lblText.Location = new System.Drawing.Point(left, lblText.Margin.Top + 8);
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblText, this, 0);
            txtText.Location = new System.Drawing.Point(left, lblText.Bottom + lblText.Margin.Bottom + txtText.Margin.Top);
            txtText.Width = width;

            lnkAddMore.Visible = layoutAddModeLinkSpacing;
            if (layoutAddModeLinkSpacing)
            {
                // AutoSize is switched back on first so the width measured below is the link's
                // natural width even after an earlier truncation.
                lnkAddMore.AutoSize = true;
                // When the label and the link do not fit side by side within the width, the link
                // is shortened with an ellipsis and placed right after the label; otherwise it is
                // right-aligned with the text box.
                if (lblText.Width + lblText.Margin.Right + lnkAddMore.Width + lnkAddMore.Margin.Left > width)
                {
                    lnkAddMore.AutoSize = false;
                    lnkAddMore.AutoEllipsis = true;
                    lnkAddMore.Width = width - (lblText.Width + lblText.Margin.Right + lnkAddMore.Margin.Left);
                    lnkAddMore.Location = new System.Drawing.Point(lblText.Right + lblText.Margin.Right, lblText.Top);
                }
                else
                {
                    lnkAddMore.AutoEllipsis = false;
                    lnkAddMore.Location = new System.Drawing.Point(txtText.Right - lnkAddMore.Width, lblText.Top);
                }
            }

            // txtText must already be positioned here, because both the link alignment above and
            // the rows below use its edges.
            Control prevControl = txtText;

            lblMultipleNote.Visible = layoutMultipleModeLabelSpacing;
            if (layoutMultipleModeLabelSpacing)
            {
                lblMultipleNote.Location = new System.Drawing.Point(left, prevControl.Bottom + prevControl.Margin.Bottom + lblMultipleNote.Margin.Top);
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblMultipleNote, this, 0);

                prevControl = lblMultipleNote;
            }

            if (_showReplacementText)
            {
                lblReplacementText.Location = new System.Drawing.Point(left, prevControl.Bottom + prevControl.Margin.Bottom + lblReplacementText.Margin.Top);
                ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblReplacementText, this, 0);
                txtReplacementText.Location = new System.Drawing.Point(left, lblReplacementText.Bottom + lblReplacementText.Margin.Bottom + txtReplacementText.Margin.Top);
                txtReplacementText.Width = width;

                lblReplacementText.Visible = true;
                txtReplacementText.Visible = true;

                prevControl = txtReplacementText;
            }
            else
            {
                lblReplacementText.Visible = false;
                txtReplacementText.Visible = false;
            }

            lblLanguage.Location = new System.Drawing.Point(left, prevControl.Bottom + prevControl.Margin.Bottom + lblLanguage.Margin.Top);
            ControlLayoutHelpers.SetMaximumWidthInsideContainer(lblLanguage, this, 0);
            cboLanguage.Location = new System.Drawing.Point(left, lblLanguage.Bottom + lblLanguage.Margin.Bottom + cboLanguage.Margin.Top);
            cboLanguage.Width = width;

            chkCaseSensitive.Location = new System.Drawing.Point(left, cboLanguage.Bottom + cboLanguage.Margin.Bottom + chkCaseSensitive.Margin.Top);

            // Cancel copies OK's top after OK is moved below the checkbox, so both buttons stay on
            // one row.
            ControlLayoutHelpers.OffsetDownFromControlEdge(btnOK, chkCaseSensitive, 4);
            btnCancel.Top = btnOK.Top;

            // The gap to the right of txtText is passed as the button margin; the form height is
            // then fitted to OK's position.
            ControlLayoutHelpers.ResizeAndAlignHorizontalDialogueButtons(new Button[] { btnOK, btnCancel }, this, ClientSize.Width - txtText.Right, 100);
            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, btnOK, 8);
        }

        /// <summary>
        /// The label for the text field changes with replacement mode, and the replacement label is
        /// set only when that field is shown.
        /// </summary>
        private void LocalizeUi()
        {
            Text = Resources.Symbolizer_PhraseAdd_Title;
            if (!_showReplacementText)
                lblText.Text = Resources.Symbolizer_PhraseAdd_Label_Text;
            else
            {
                lblText.Text = Resources.Symbolizer_PhraseAdd_Label_FindText;
                lblReplacementText.Text = Resources.Symbolizer_PhraseAdd_Label_ReplacementText;
            }
            lblLanguage.Text = Resources.Symbolizer_PhraseAdd_Label_Language;
            chkCaseSensitive.Text = Resources.Symbolizer_PhraseAdd_Checkbox_CaseSensitive;
            lnkAddMore.Text = Resources.Symbolizer_PhraseAdd_Link_AddMore;
            lblMultipleNote.Text = Resources.Symbolizer_PhraseAdd_Label_NoteMore;
        }

        /// <summary>
        /// btnOK has no DialogResult of its own, so the dialog stays open when validation fails;
        /// setting DialogResult closes it. The language is remembered only after a successful OK.
        /// </summary>
        private void OnOkButtonClickImpl()
        {
            if (!IsPhraseValid())
            {
                MessageBox.Show(Resources._Prompt_FieldMustNotBeBlank, Resources.AppTitle, MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);
                return;
            }

            var language = cboLanguage.SelectedItem as LanguageListItem;
            if (language != null)
                SymbolizerHelpers.LastSelectedPhraseLanguage = language.LanguageCode;

            DialogResult = DialogResult.OK;

        }

        /// <summary>
        /// Ignored unless adding a single phrase without replacement text. The text box becomes
        /// multiline once and its height grows to about double, for example 20 to 39. AcceptButton
        /// is cleared so Enter inserts a new line instead of pressing OK, and nothing here switches
        /// the mode back.
        /// </summary>
        private void OnAddMoreLinkClickedImpl()
        {
            if (_showReplacementText || _multiplePhraseMode || _editMode != EditingMode.Add)
                return;

            if (!txtText.Multiline)
            {
                var originalTextBoxHeight = txtText.Height;
                lblText.Text = Resources.Symbolizer_PhraseAdd_Label_Text_Multiple;
                txtText.Multiline = true;
                txtText.ScrollBars = ScrollBars.Vertical;
                txtText.Height = Convert.ToInt32(originalTextBoxHeight * 1.95);
            }

            _multiplePhraseMode = true;
            AcceptButton = null;

            LayoutControls();
        }

        /// <summary>
        /// The try/catch passes any exception to AppExceptionHandler rather than letting it leave
        /// the click handler.
        /// </summary>
        private void OnOkButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnOkButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// Same exception routing as the OK handler, applied to the add-more link.
        /// </summary>
        private void OnAddMoreLinkClicked(object sender, LinkLabelLinkClickedEventArgs linkLabelLinkClickedEventArgs)
        {
            try
            {
                OnAddMoreLinkClickedImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }
    }
}
