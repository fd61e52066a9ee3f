/*
 * Builds the hide/unhide options panel on top of SimpleFormattableTextItemListCtl by adding its
 * own controls into the base's pnlOptions. Every choice is exposed as a typed property that
 * outside code can read when ApplyButtonClick fires. The action radios and the hide-by radios sit
 * in separate flow panels, so each set forms its own radio group. UpdateOptionPanels runs when the
 * radios and the Tables box change; it shows only the chosen way's options and relabels the apply
 * button. Table options are held as a private copy, cloned on every read and write, and edited in
 * a modal dialogue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using JaldeNia.UI;
using MinoVel.Properties;
using static JaldeNia.UI.ColorSelector;

namespace MinoVel
{
    /// <summary>
    /// The hide/unhide tool's panel: the text item lists (from the base control), then what to do
    /// (hide, hide all but, unhide), how to find the text (by the listed text, by colour, by
    /// content type), the options of each way, the hidden formatting to use and the button that
    /// runs it. HideUnhideCtlUiManager handles the lists; the task pane and the batch tool read
    /// the settings.
    /// </summary>
    internal class HideUnhideCtl : SimpleFormattableTextItemListCtl
    {
        /// <summary>
        /// Null until a value is set. The getter then hands out fresh default options; stored and
        /// returned options are always copies.
        /// </summary>
        private HideUnhideTableContentOptions _tableOptions;

        public HideUnhideCtl()
        {
            // Must run first: every text, item and default below is assigned to controls that
            // InitializeOptions creates.
            InitializeOptions();

            lblAction.Text = Resources.HideUnhide_ActionLabel;
            optHideText.Text = Resources.HideUnhide_Option_HideText;
            optHideExceptText.Text = Resources.HideUnhide_Option_HideExceptText;
            optUnhide.Text = Resources.HideUnhide_Option_Unhide;
            optByText.Text = Resources.HideUnhide_Option_HideByTextOrRegex;
            optByColor.Text = Resources.HideUnhide_Option_HideByColor;
            optByContent.Text = Resources.HideUnhide_Option_HideByContentType_v1;
            // Item order matters: HideByColorType and OnColorTypeChanged both treat index 1 as
            // font colour and any other index as highlight colour.
            cboColorType.Items.AddRange(new object[] { Resources.HideUnhide_ColorOption_HighlightColor, Resources.HideUnhide_ColorOption_FontColor });
            chkBody.Text = Resources.HideUnhide_ContentType_Body;
            chkFootnotes.Text = Resources.HideUnhide_ContentType_Footnotes;
            chkEndnotes.Text = Resources.HideUnhide_ContentType_Endnotes;
            chkComments.Text = Resources.HideUnhide_ContentType_Comments;
            chkHeadersFooters.Text = Resources.HideUnhide_ContentType_HeadersFooters;
            chkTextboxes.Text = Resources.HideUnhide_ContentType_Textboxes;
            chkTables.Text = Resources.HideUnhide_ContentType_Tables;
            btnTableOptions.Text = Resources.Button_Edit;
            chkHighlightFound.Text = Resources.HideUnhide_Option_HighlightFoundText;
            lblFormatting.Text = Resources.HideUnhide_AttributeLabel;
            // Items follow the enum shifted by one: index 0 is HiddenTextFormatting value 1, index
            // 2 is value 3, as the property's getter and setter compute.
            cboFormatting.Items.AddRange(new object[] { Resources.HideUnhide_HiddenFormatting_Hidden,
                Resources.HideUnhide_HiddenFormatting_DoubleStrikethru, Resources.HideUnhide_HiddenFormatting_MRA });

            // Defaults are hide, by listed text, highlight colours, the first formatting and body
            // only; both colour selectors start on yellow.
            optHideText.Checked = true;
            optByText.Checked = true;
            cboColorType.SelectedIndex = 0;
            cboFormatting.SelectedIndex = 0;
            chkBody.Checked = true;
            ColorSelectorHelpers.SelectHighlightColor(foundColorSelector, Microsoft.Office.Interop.Word.WdColorIndex.wdYellow);
            // The colour list gets a colour built from Word's yellow index through
            // WordColorIndexToColor, while the found-text selector takes the index directly.
            colorSelector.SelectedColors = new List<SelectedColor> { new SelectedColor(ColorSelectorColorType.NormalColor,
                WordColorIndexToColor((int)Microsoft.Office.Interop.Word.WdColorIndex.wdYellow)) };
            // Brings panels and button text in line with the defaults even where setting them
            // raised no handler, as optHideText has none.
            UpdateOptionPanels();
        }

        /// <summary>Raised by the Hide/Unhide button; the settings are read from the properties.</summary>
        public event EventHandler ApplyButtonClick;

        public HideUnhideAction SelectedAction
        {
            // Unhide wins over HideExceptText; with neither checked, and also with no radio
            // checked at all, the result is HideText.
            get { return optUnhide.Checked ? HideUnhideAction.Unhide : optHideExceptText.Checked ? HideUnhideAction.HideExceptText : HideUnhideAction.HideText; }
            set
            {
                // All three are assigned, so a value matching none of them leaves every radio
                // unchecked, which the getter then reads as HideText.
                optUnhide.Checked = value == HideUnhideAction.Unhide;
                optHideExceptText.Checked = value == HideUnhideAction.HideExceptText;
                optHideText.Checked = value == HideUnhideAction.HideText;
            }
        }

        public HidingOption HidingOption
        {
            // Checked in the order colour, then content; anything else, including no radio
            // checked, reads as hide by text or regex.
            get { return optByColor.Checked ? HidingOption.HideByColor : optByContent.Checked ? HidingOption.HideByContent : HidingOption.HideByTextRegex; }
            set
            {
                optByColor.Checked = value == HidingOption.HideByColor;
                optByContent.Checked = value == HidingOption.HideByContent;
                optByText.Checked = value == HidingOption.HideByTextRegex;
            }
        }

        public HideByColorType HideByColorType
        {
            // Any index but 1, including -1 when nothing is selected, reads as highlight colour.
            get { return cboColorType.SelectedIndex == 1 ? HideByColorType.FontColor : HideByColorType.HighlightColor; }
            set { cboColorType.SelectedIndex = value == HideByColorType.FontColor ? 1 : 0; }
        }

        /// <summary>The colours whose text is hidden (or kept) when hiding by colour.</summary>
        public List<SelectedColor> SelectedColors
        {
            get { return colorSelector.SelectedColors; }
            set { colorSelector.SelectedColors = value; }
        }

        public ColorPalette ColorSelectorPalette
        {
            get { return colorSelector.Palette; }
            set { colorSelector.Palette = value; }
        }

        /// <summary>Whether the colour list offers "the selection's colour".</summary>
        public bool ShowSelectionColorOption
        {
            get { return colorSelector.UseSelectionColor; }
            set { colorSelector.UseSelectionColor = value; }
        }

        public HideByContentType HideByContentType
        {
            get
            {
                // ORs together the flag of each checked box; with none checked the result stays
                // None. With Body and Tables checked, it gives Body | Tables.
                var type = HideByContentType.None;
                foreach (var pair in ContentTypeBoxes)
                    if (pair.Key.Checked)
                        type |= pair.Value;
                return type;
            }
            set
            {
                // Each box is checked exactly when its flag is set, so bits outside the seven
                // listed flags are ignored.
                foreach (var pair in ContentTypeBoxes)
                    pair.Key.Checked = (value & pair.Value) != 0;
            }
        }

        /// <summary>Which tables, columns and rows the Tables content type takes (edited through the table options dialogue).</summary>
        public HideUnhideTableContentOptions HideByContentTableOptions
        {
            // Always returns a copy, or a default one when nothing has been set. Changes to it
            // reach the panel only when written back, as OnTableOptionsClick does.
            get { return (_tableOptions ?? new HideUnhideTableContentOptions()).Clone(); }
            set { _tableOptions = value == null ? null : value.Clone(); }
        }

        public HiddenTextFormatting HiddenTextFormatting
        {
            // Index 0 gives enum value 1; with no selection (index -1) the cast yields enum value
            // 0.
            get { return (HiddenTextFormatting)(cboFormatting.SelectedIndex + 1); }
            // None selects the first entry rather than clearing the selection; any other value
            // goes to index value minus one, so value 3 selects index 2.
            set { cboFormatting.SelectedIndex = value == HiddenTextFormatting.None ? 0 : (int)value - 1; }
        }

        /// <summary>
        /// Not bound to any control; the panel only carries this value for whoever sets and reads
        /// it.
        /// </summary>
        public HiddenTextClearingOptions HiddenTextClearingOptions { get; set; }

        /// <summary>The Word highlight colour index given to text found by the listed items; 0 when found text is not highlighted.</summary>
        public int FoundTextHighlightColor
        {
            // When the box is unchecked, the result is 0 whatever colour the selector shows.
            get { return chkHighlightFound.Checked ? (int)ColorSelectorHelpers.GetSelectedHighlightColor(foundColorSelector) : 0; }
        }

        /// <summary>
        /// Pairs each content box with its flag in a new array on every read. Both the getter and
        /// the setter of HideByContentType walk it, so a new content type box needs an entry here.
        /// </summary>
        private KeyValuePair<CheckBox, HideByContentType>[] ContentTypeBoxes
        {
            get
            {
                return new[]
                {
                    new KeyValuePair<CheckBox, HideByContentType>(chkBody, HideByContentType.Body),
                    new KeyValuePair<CheckBox, HideByContentType>(chkFootnotes, HideByContentType.Footnotes),
                    new KeyValuePair<CheckBox, HideByContentType>(chkEndnotes, HideByContentType.Endnotes),
                    new KeyValuePair<CheckBox, HideByContentType>(chkComments, HideByContentType.Comments),
                    new KeyValuePair<CheckBox, HideByContentType>(chkHeadersFooters, HideByContentType.HeadersFooters),
                    new KeyValuePair<CheckBox, HideByContentType>(chkTextboxes, HideByContentType.Textboxes),
                    new KeyValuePair<CheckBox, HideByContentType>(chkTables, HideByContentType.Tables)
                };
            }
        }

        /// <summary>
        /// Sets the tooltips of the content type boxes and the table options button on the base's
        /// current ToolTipControl.
        /// </summary>
        protected override void OnToolTipControlChanged()
        {
            ToolTipControl.SetToolTip(chkBody, Resources.HideUnhide_ContentType_Body_Tooltip);
            ToolTipControl.SetToolTip(chkFootnotes, Resources.HideUnhide_ContentType_Footnotes_Tooltip);
            ToolTipControl.SetToolTip(chkEndnotes, Resources.HideUnhide_ContentType_Endnotes_Tooltip);
            ToolTipControl.SetToolTip(chkComments, Resources.HideUnhide_ContentType_Comments_Tooltip);
            ToolTipControl.SetToolTip(chkHeadersFooters, Resources.HideUnhide_ContentType_HeadersFooters_Tooltip);
            ToolTipControl.SetToolTip(chkTextboxes, Resources.HideUnhide_ContentType_Textboxes_Tooltip);
            ToolTipControl.SetToolTip(chkTables, Resources.HideUnhide_ContentType_Tables_Tooltip);
            ToolTipControl.SetToolTip(btnTableOptions, Resources.HideUnhide_ContentType_Tables_EditButton_Tooltip);
        }

        /// <summary>Shows the options of the chosen way of finding text; unhiding needs none of them.</summary>
        private void UpdateOptionPanels()
        {
            // Disabling pnlHideBy greys its radios and the option panels inside it. The panels are
            // also hidden so that at most one of them shows.
            bool hide = !optUnhide.Checked;
            pnlHideBy.Enabled = hide;
            pnlColor.Visible = hide && optByColor.Checked;
            pnlContent.Visible = hide && optByContent.Checked;
            pnlFoundText.Visible = hide && optByText.Checked;
            // Follows the Tables box alone, independent of the chosen action and way.
            btnTableOptions.Enabled = chkTables.Checked;
            // The texts mark their access key with '_'; a WinForms button marks it with '&'.
            btnApply.Text = (hide ? Resources.HideUnhide_Button_Hide : Resources.HideUnhide_Button_Unhide).Replace('_', '&');
        }

        private void OnColorTypeChanged(object sender, EventArgs e)
        {
            // Index 1 (font colour) switches the list to Word's font colours; every other index
            // switches it to highlight colours.
            colorSelector.Mode = cboColorType.SelectedIndex == 1 ? ColorSelectorMode.WordFontColors : ColorSelectorMode.WordHighlightColors;
        }

        private void OnTableOptionsClick(object sender, EventArgs e)
        {
            // The dialogue edits a copy, and only OK writes it back; the using block disposes the
            // dialogue in either case.
            using (var dlg = new HideUnhideTableOptionsDlg())
            {
                // The getter returns a clone, so cancelling the dialogue leaves _tableOptions
                // untouched.
                dlg.Options = HideByContentTableOptions;
                if (dlg.ShowDialog(this) == DialogResult.OK)
                    HideByContentTableOptions = dlg.Options;
            }
        }

        #region Designer

        private FlowLayoutPanel pnlAll;
        private Label lblAction;
        private RadioButton optHideText;
        private RadioButton optHideExceptText;
        private RadioButton optUnhide;
        private FlowLayoutPanel pnlHideBy;
        private RadioButton optByText;
        private RadioButton optByColor;
        private RadioButton optByContent;
        private FlowLayoutPanel pnlColor;
        private ComboBox cboColorType;
        private ColorSelector colorSelector;
        private FlowLayoutPanel pnlContent;
        private CheckBox chkBody;
        private CheckBox chkFootnotes;
        private CheckBox chkEndnotes;
        private CheckBox chkComments;
        private CheckBox chkHeadersFooters;
        private CheckBox chkTextboxes;
        private CheckBox chkTables;
        private Button btnTableOptions;
        private FlowLayoutPanel pnlFoundText;
        private CheckBox chkHighlightFound;
        private ColorSelector foundColorSelector;
        private Label lblFormatting;
        private ComboBox cboFormatting;
        private Button btnApply;

        /// <summary>
        /// Creates every control, then nests them in top-down flow panels inside the base's
        /// pnlOptions, with layout suspended until all are added.
        /// </summary>
        private void InitializeOptions()
        {
            pnlAll = new FlowLayoutPanel();
            lblAction = new Label();
            optHideText = new RadioButton();
            optHideExceptText = new RadioButton();
            optUnhide = new RadioButton();
            pnlHideBy = new FlowLayoutPanel();
            optByText = new RadioButton();
            optByColor = new RadioButton();
            optByContent = new RadioButton();
            pnlColor = new FlowLayoutPanel();
            cboColorType = new ComboBox();
            colorSelector = new ColorSelector();
            pnlContent = new FlowLayoutPanel();
            chkBody = new CheckBox();
            chkFootnotes = new CheckBox();
            chkEndnotes = new CheckBox();
            chkComments = new CheckBox();
            chkHeadersFooters = new CheckBox();
            chkTextboxes = new CheckBox();
            chkTables = new CheckBox();
            btnTableOptions = new Button();
            pnlFoundText = new FlowLayoutPanel();
            chkHighlightFound = new CheckBox();
            foundColorSelector = new ColorSelector();
            lblFormatting = new Label();
            cboFormatting = new ComboBox();
            btnApply = new Button();
            pnlOptions.SuspendLayout();
            SuspendLayout();
            // All five flow panels stack their children top to bottom without wrapping and size to
            // their content.
            foreach (FlowLayoutPanel panel in new[] { pnlAll, pnlHideBy, pnlColor, pnlContent, pnlFoundText })
            {
                panel.AutoSize = true;
                panel.FlowDirection = FlowDirection.TopDown;
                panel.WrapContents = false;
            }
            // Every radio, check box and button sizes itself to its localised text.
            foreach (ButtonBase box in new ButtonBase[] { optHideText, optHideExceptText, optUnhide, optByText, optByColor, optByContent,
                chkBody, chkFootnotes, chkEndnotes, chkComments, chkHeadersFooters, chkTextboxes, chkTables, chkHighlightFound, btnTableOptions, btnApply })
            {
                box.AutoSize = true;
            }
            // 
            // pnlAll: the action radios (one group), then the hide-by panel, formatting and the button
            // 
            pnlAll.Dock = DockStyle.Top;
            pnlAll.Name = "pnlAll";
            // The action radios share pnlAll as parent and so form one group. pnlHideBy, as a
            // child container, gives the hide-by radios a separate group.
            pnlAll.Controls.AddRange(new Control[] { lblAction, optHideText, optHideExceptText, optUnhide, pnlHideBy, lblFormatting, cboFormatting, btnApply });
            lblAction.AutoSize = true;
            lblAction.Name = "lblAction";
            optHideText.Name = "optHideText";
            optHideExceptText.Name = "optHideExceptText";
            optUnhide.Name = "optUnhide";
            // Only optUnhide among the action radios needs a handler: a change to it is the one
            // change that flips between hiding and unhiding, and it also fires when another action
            // radio takes over from it.
            optUnhide.CheckedChanged += (sender, e) => UpdateOptionPanels();
            // 
            // pnlHideBy: its own radio group, with the options of each way below the radios
            // 
            pnlHideBy.Name = "pnlHideBy";
            // The option panels come after the three radios, so whichever one is visible appears
            // beneath them.
            pnlHideBy.Controls.AddRange(new Control[] { optByText, optByColor, optByContent, pnlFoundText, pnlColor, pnlContent });
            optByText.Name = "optByText";
            optByColor.Name = "optByColor";
            optByContent.Name = "optByContent";
            // optByContent has no handler of its own. Checking it unchecks optByText or
            // optByColor, whose handler then runs.
            optByText.CheckedChanged += (sender, e) => UpdateOptionPanels();
            optByColor.CheckedChanged += (sender, e) => UpdateOptionPanels();
            // 
            // pnlFoundText
            // 
            pnlFoundText.Name = "pnlFoundText";
            pnlFoundText.Controls.AddRange(new Control[] { chkHighlightFound, foundColorSelector });
            chkHighlightFound.Name = "chkHighlightFound";
            foundColorSelector.Name = "foundColorSelector";
            // Lists only highlight colours, since FoundTextHighlightColor reads its pick as a Word
            // highlight index.
            foundColorSelector.Mode = ColorSelectorMode.WordHighlightColors;
            foundColorSelector.Width = 180;
            // 
            // pnlColor
            // 
            pnlColor.Name = "pnlColor";
            pnlColor.Controls.AddRange(new Control[] { cboColorType, colorSelector });
            cboColorType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboColorType.Name = "cboColorType";
            cboColorType.Width = 180;
            // Wired before the constructor sets SelectedIndex to 0, so that assignment already
            // puts colorSelector into highlight colour mode.
            cboColorType.SelectedIndexChanged += OnColorTypeChanged;
            // Lets several colours be picked at once; SelectedColors returns them as a list.
            colorSelector.MultipleColors = true;
            colorSelector.Name = "colorSelector";
            colorSelector.Width = 180;
            // 
            // pnlContent
            // 
            pnlContent.Name = "pnlContent";
            pnlContent.Controls.AddRange(new Control[] { chkBody, chkFootnotes, chkEndnotes, chkComments, chkHeadersFooters, chkTextboxes, chkTables, btnTableOptions });
            chkBody.Name = "chkBody";
            chkFootnotes.Name = "chkFootnotes";
            chkEndnotes.Name = "chkEndnotes";
            chkComments.Name = "chkComments";
            chkHeadersFooters.Name = "chkHeadersFooters";
            chkTextboxes.Name = "chkTextboxes";
            chkTables.Name = "chkTables";
            // Re-runs UpdateOptionPanels so the table options button is enabled only while Tables
            // is checked.
            chkTables.CheckedChanged += (sender, e) => UpdateOptionPanels();
            btnTableOptions.Name = "btnTableOptions";
            btnTableOptions.UseVisualStyleBackColor = true;
            btnTableOptions.Click += OnTableOptionsClick;
            // 
            // lblFormatting, cboFormatting
            // 
            lblFormatting.AutoSize = true;
            lblFormatting.Name = "lblFormatting";
            // Only the listed entries can be picked, which keeps the index mapping in
            // HiddenTextFormatting valid.
            cboFormatting.DropDownStyle = ComboBoxStyle.DropDownList;
            cboFormatting.Name = "cboFormatting";
            cboFormatting.Width = 180;
            // 
            // btnApply
            // 
            btnApply.Font = new Font(Font, FontStyle.Bold);
            btnApply.Name = "btnApply";
            btnApply.UseVisualStyleBackColor = true;
            // Raises ApplyButtonClick with this control as sender rather than the button; with no
            // subscriber, nothing happens.
            btnApply.Click += (sender, e) => ApplyButtonClick?.Invoke(this, e);
            // 
            // pnlOptions
            // 
            pnlOptions.Controls.Add(pnlAll);
            Name = "HideUnhideCtl";
            // Layout is resumed without an immediate pass, then run once explicitly for each
            // container, after every control is in place.
            pnlOptions.ResumeLayout(false);
            pnlOptions.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
