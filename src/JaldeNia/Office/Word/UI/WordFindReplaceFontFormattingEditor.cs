/*
 * A user control that edits one find or replace font formatting through combo boxes for name and
 * size, two colour selectors, an underline style list and nine three-state check boxes. Every
 * control reports its changes to OnValueChanged, which raises ValueChanged unless the Value setter
 * is filling the controls, so loading a whole formatting raises the event once at the end. The
 * Value getter builds a new formatting from the controls on each read, and the setter maps each
 * part back, turning unset parts into an empty box, "any colour", the null underline item or a
 * grey check box. OnLayout places the controls and sets the control's own height from its content.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Common;
using JaldeNia.UI;
using MinoVel.Properties;

namespace JaldeNia.Office.Word.UI
{
    using Word = Microsoft.Office.Interop.Word;

    /// <summary>
    /// Edits the font formatting that a find looks for or a replacement applies: font name, size,
    /// colour, underline style and colour and the on/off effects. Every part can stay unset (an
    /// empty box, "any colour", a grey check box), which leaves it out of the formatting.
    /// </summary>
    internal class WordFindReplaceFontFormattingEditor : UserControl
    {
        /// <summary>
        /// The sizes offered in the size list; the Value getter also accepts any other positive
        /// number typed into the box.
        /// </summary>
        private static readonly float[] Sizes = { 8, 9, 10, 11, 12, 14, 16, 18, 20, 24, 28, 36, 48, 72 };

        private readonly ComboBox cboName = new ComboBox();
        private readonly ComboBox cboSize = new ComboBox();
        private readonly ColorSelector ctlColor = new ColorSelector();
        private readonly UnderlineStyleComboBox cboUnderlineStyle = new UnderlineStyleComboBox();
        private readonly ColorSelector ctlUnderlineColor = new ColorSelector();
        private readonly CheckBox chkBold, chkItalic, chkStrikeThrough, chkDoubleStrikeThrough, chkSuperscript, chkSubscript,
            chkSmallCaps, chkAllCaps, chkHidden;
        /// <summary>
        /// Kept in the same order as the boxes array in OnLayout, where _labels[i] is placed beside
        /// boxes[i], so both must keep five entries in matching order.
        /// </summary>
        private readonly Label[] _labels;
        private WordFindReplaceFontFormattingEditorMode _mode = WordFindReplaceFontFormattingEditorMode.Find;
        /// <summary>
        /// True only while the Value setter writes to the controls, so their change handlers do not
        /// raise ValueChanged one part at a time.
        /// </summary>
        private bool _changing;

        public event EventHandler<EventArgs> ValueChanged;

        public WordFindReplaceFontFormattingEditor()
        {
            using (var fonts = new System.Drawing.Text.InstalledFontCollection())
            {
                // Only the family names are copied out before the font collection is disposed.
                cboName.Items.AddRange(fonts.Families.Select(f => (object)f.Name).ToArray());
            }
            cboName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            cboName.AutoCompleteSource = AutoCompleteSource.ListItems;
            // Formatted with the current culture, like the getter's TryParse and the setter's
            // ToString, so a size such as 10.5 round-trips with the local decimal separator.
            cboSize.Items.AddRange(Sizes.Select(s => (object)s.ToString(CultureInfo.CurrentCulture)).ToArray());
            foreach (ColorSelector selector in new[] { ctlColor, ctlUnderlineColor })
            {
                selector.Mode = ColorSelectorMode.WordFontColors;
                selector.UseHighlightColorAny = true;
                selector.UseSelectCustomColor = true;
                selector.SelectedColorsChanged += (sender, e) => OnValueChanged();
            }
            // Set before the items are built; the Mode setter later replaces it with the find or
            // replace wording.
            cboUnderlineStyle.NullItemText = Resources.ColorSelector_AnyColor;
            cboUnderlineStyle.InitializeItems();

            _labels = new[]
            {
                NewLabel(Resources.Formatting_Font_FontName_Label), NewLabel(Resources.Formatting_Font_Size_Label),
                NewLabel(Resources.Formatting_Font_Color_Label), NewLabel(Resources.Formatting_Font_UnderlineStyle_Label),
                NewLabel(Resources.Formatting_Font_UnderlineColor_Label)
            };
            chkBold = NewCheckBox(Resources.Formatting_Font_Style_Option_Bold);
            chkItalic = NewCheckBox(Resources.Formatting_Font_Style_Option_Italic);
            chkStrikeThrough = NewCheckBox(Resources.Formatting_Font_Strikethrough);
            chkDoubleStrikeThrough = NewCheckBox(Resources.Formatting_Font_DoubleStrikethrough);
            chkSuperscript = NewCheckBox(Resources.Formatting_Font_Superscript);
            chkSubscript = NewCheckBox(Resources.Formatting_Font_Subscript);
            chkSmallCaps = NewCheckBox(Resources.Formatting_Font_SmallCaps);
            chkAllCaps = NewCheckBox(Resources.Formatting_Font_AllCaps);
            chkHidden = NewCheckBox(Resources.Formatting_Font_Hidden);

            cboName.TextChanged += (sender, e) => OnValueChanged();
            cboSize.TextChanged += (sender, e) => OnValueChanged();
            cboUnderlineStyle.SelectedIndexChanged += (sender, e) => OnValueChanged();
            Controls.AddRange(new Control[] { cboName, cboSize, ctlColor, cboUnderlineStyle, ctlUnderlineColor });
            // Puts every part into its unset state.
            Value = null;
        }

        private Label NewLabel(string text)
        {
            var label = new Label { Text = text, AutoSize = true };
            Controls.Add(label);
            return label;
        }

        private CheckBox NewCheckBox(string text)
        {
            // Three-state boxes start grey, which GetState reads as MixedBoolean.Null, meaning the
            // effect is left out.
            var checkBox = new CheckBox { Text = text, ThreeState = true, CheckState = CheckState.Indeterminate, AutoSize = true };
            checkBox.CheckStateChanged += (sender, e) => OnValueChanged();
            Controls.Add(checkBox);
            return checkBox;
        }

        /// <summary>
        /// Names an unset part "any" when finding and "no change" when replacing.
        /// </summary>
        public WordFindReplaceFontFormattingEditorMode Mode
        {
            get { return _mode; }
            set
            {
                _mode = value;
                string unsetText = value == WordFindReplaceFontFormattingEditorMode.Replace
                    ? Resources.MultipleReplace_ReplaceFormattingOption_NoChange : Resources.ColorSelector_AnyColor;
                // One text for the null underline item and both colour selectors, so the three
                // unset choices read alike.
                cboUnderlineStyle.NullItemText = ctlColor.AnyColorCustomText = ctlUnderlineColor.AnyColorCustomText = unsetText;
            }
        }

        public ColorPalette ColorSelectorPalette
        {
            get { return ctlColor.Palette; }
            // Both selectors get the same palette; the getter reads only the font colour selector.
            set { ctlColor.Palette = ctlUnderlineColor.Palette = value; }
        }

        /// <summary>
        /// The formatting shown; never null when read (all parts unset reads as IsNull).
        /// </summary>
        public WordFindReplaceFontFormatting Value
        {
            get
            {
                float size;
                return new WordFindReplaceFontFormatting
                {
                    Name = string.IsNullOrWhiteSpace(cboName.Text) ? null : cboName.Text.Trim(),
                    Size = float.TryParse(cboSize.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out size) && size > 0 ? size : (float?)null,
                    Color = GetColor(ctlColor),
                    UnderlineStyle = cboUnderlineStyle.SelectedItem == null || cboUnderlineStyle.SelectedItem.IsNullItem
                        ? (Word.WdUnderline?)null : cboUnderlineStyle.SelectedItem.UnderlineStyle,
                    UnderlineColor = GetColor(ctlUnderlineColor),
                    Bold = GetState(chkBold), Italic = GetState(chkItalic), StrikeThrough = GetState(chkStrikeThrough),
                    DoubleStrikeThrough = GetState(chkDoubleStrikeThrough), Superscript = GetState(chkSuperscript),
                    Subscript = GetState(chkSubscript), SmallCaps = GetState(chkSmallCaps), AllCaps = GetState(chkAllCaps),
                    Hidden = GetState(chkHidden)
                };
            }
            set
            {
                // A null value is treated as a formatting with every part unset.
                var formatting = value ?? new WordFindReplaceFontFormatting();
                _changing = true;
                // The finally block clears _changing even if a control throws, so later edits
                // still raise ValueChanged.
                try
                {
                    cboName.Text = formatting.Name ?? string.Empty;
                    cboSize.Text = formatting.Size.HasValue ? formatting.Size.Value.ToString(CultureInfo.CurrentCulture) : string.Empty;
                    SetColor(ctlColor, formatting.Color);
                    // Picks the item with the matching style, or the null item when the style is
                    // unset; with no match FirstOrDefault gives null, which the getter also reads
                    // as unset.
                    cboUnderlineStyle.SelectedItem = cboUnderlineStyle.Items.Cast<UnderlineStyleComboBox.UnderlineStyleComboBoxItem>()
                        .FirstOrDefault(i => formatting.UnderlineStyle.HasValue ? !i.IsNullItem && i.UnderlineStyle == formatting.UnderlineStyle.Value : i.IsNullItem);
                    SetColor(ctlUnderlineColor, formatting.UnderlineColor);
                    SetState(chkBold, formatting.Bold);
                    SetState(chkItalic, formatting.Italic);
                    SetState(chkStrikeThrough, formatting.StrikeThrough);
                    SetState(chkDoubleStrikeThrough, formatting.DoubleStrikeThrough);
                    SetState(chkSuperscript, formatting.Superscript);
                    SetState(chkSubscript, formatting.Subscript);
                    SetState(chkSmallCaps, formatting.SmallCaps);
                    SetState(chkAllCaps, formatting.AllCaps);
                    SetState(chkHidden, formatting.Hidden);
                }
                finally
                {
                    _changing = false;
                }
                // One ValueChanged for the whole load, raised after _changing is cleared.
                OnValueChanged();
            }
        }

        private static int? GetColor(ColorSelector selector)
        {
            // Only the first selected colour counts; with none, or with "any colour" selected, the
            // result is null.
            var color = selector.SelectedColors.FirstOrDefault();
            int value = color == null ? -1 : color.GetVbaColorValue(false);
            return color == null || color.Type == ColorSelectorColorType.AnyColor ? (int?)null : value;
        }

        private static void SetColor(ColorSelector selector, int? value)
        {
            ColorSelector.SelectedColor color;
            // An unset colour becomes "any colour", the automatic value becomes the automatic font
            // colour shown in black, and any other value becomes a normal colour.
            if (!value.HasValue)
                color = new ColorSelector.SelectedColor(ColorSelectorColorType.AnyColor, Color.Transparent);
            else if (value.Value == ColorSelector.AutomaticColorValue)
                color = new ColorSelector.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black);
            else
                color = new ColorSelector.SelectedColor(ColorSelectorColorType.NormalColor, ColorSelector.VbaColorValueToColor(value.Value),
                    (value.Value & 0xFF000000) != 0 ? value.Value : -1);
            selector.SelectedColors = new System.Collections.Generic.List<ColorSelector.SelectedColor> { color };
        }

        private static MixedBoolean GetState(CheckBox checkBox)
        {
            // Grey gives Null, ticked gives True and clear gives False; SetState maps back the
            // same way.
            return checkBox.CheckState == CheckState.Indeterminate ? MixedBoolean.Null
                : checkBox.Checked ? MixedBoolean.True : MixedBoolean.False;
        }

        private static void SetState(CheckBox checkBox, MixedBoolean value)
        {
            checkBox.CheckState = value == MixedBoolean.Null ? CheckState.Indeterminate
                : value == MixedBoolean.True ? CheckState.Checked : CheckState.Unchecked;
        }

        private void OnValueChanged()
        {
            if (!_changing) ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Labels and boxes in two columns, then the check boxes in rows of three; the height
        /// follows the content.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // chkHidden is the last field the constructor sets, so layouts started by Controls.Add
            // during construction stop here before the labels and check boxes all exist.
            if (chkHidden == null) return;

            // The label column is as wide as the widest label plus 6 px.
            int labelWidth = _labels.Max(l => l.PreferredWidth) + 6;
            // Boxes keep at least 60 px even when the control is narrower than the labels.
            int boxWidth = System.Math.Max(60, ClientSize.Width - labelWidth);
            int top = 0;
            Control[] boxes = { cboName, cboSize, ctlColor, cboUnderlineStyle, ctlUnderlineColor };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].SetBounds(labelWidth, top, boxWidth, boxes[i].Height);
                _labels[i].Location = new Point(0, top + (boxes[i].Height - _labels[i].Height) / 2);
                top += boxes[i].Height + 4;
            }
            // The order here, not the field order, sets the rows: Bold, Italic and Hidden make the
            // first of three rows.
            CheckBox[] checkBoxes = { chkBold, chkItalic, chkHidden, chkStrikeThrough, chkDoubleStrikeThrough, chkSuperscript,
                chkSubscript, chkSmallCaps, chkAllCaps };
            // Nine boxes fill three rows of three; at a width of 300 the columns start at 0, 100
            // and 200, and box i sits in column i % 3 and row i / 3.
            int columnWidth = ClientSize.Width / 3;
            for (int i = 0; i < checkBoxes.Length; i++)
            {
                checkBoxes[i].Location = new Point((i % 3) * columnWidth, top + (i / 3) * (checkBoxes[i].Height + 2));
            }
            int height = checkBoxes.Max(c => c.Bottom) + 2;
            // Height is set only when it differs, so the layout that the resize starts finds the
            // same height and stops.
            if (Height != height) Height = height;
        }
    }
}
