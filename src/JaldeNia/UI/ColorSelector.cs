/*
 * Shows an owner-drawn drop-down list of colour entries built from Word's colour tables, optional
 * special entries and a list of custom colours. It keeps the chosen colours as SelectedColor
 * values in a separate list. RebuildItems runs after every setting change; it drops chosen colours
 * that lost their entry and falls back to the first colour entry. OnEntryPicked turns a user pick,
 * an answer to RequestSelectionColor or a colour dialogue result into a chosen colour, and adds
 * unknown colours as custom entries. The _changing flag blocks pick handling while the list or the
 * shown item is being changed in code. Static helpers convert between RGB, WdColorIndex and
 * WdColor values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// A drop-down list of colours: Word's highlight colours, Word's font colours or a custom set,
    /// with optional entries for "any colour", "do not highlight", the colour of the document's
    /// selection (asked through RequestSelectionColor) and a custom colour chosen in a dialogue.
    /// With MultipleColors, picking an entry adds it to or removes it from the selection.
    /// </summary>
    internal class ColorSelector : UserControl
    {
        #region Colour tables and conversions

        /// <summary>
        /// Word's highlight colours in WdColorIndex order (wdBlack = 1 ... wdGray25 = 16).
        /// </summary>
        internal static readonly Color[] HighlightColors =
        {
            Color.FromArgb(0, 0, 0), Color.FromArgb(0, 0, 0xFF), Color.FromArgb(0, 0xFF, 0xFF), Color.FromArgb(0, 0xFF, 0),
            Color.FromArgb(0xFF, 0, 0xFF), Color.FromArgb(0xFF, 0, 0), Color.FromArgb(0xFF, 0xFF, 0), Color.FromArgb(0xFF, 0xFF, 0xFF),
            Color.FromArgb(0, 0, 0x80), Color.FromArgb(0, 0x80, 0x80), Color.FromArgb(0, 0x80, 0), Color.FromArgb(0x80, 0, 0x80),
            Color.FromArgb(0x80, 0, 0), Color.FromArgb(0x80, 0x80, 0), Color.FromArgb(0x80, 0x80, 0x80), Color.FromArgb(0xC0, 0xC0, 0xC0)
        };

        /// <summary>
        /// Parallel to HighlightColors by index, so both arrays must keep the same length and
        /// order; each access builds a new array from the resources.
        /// </summary>
        private static string[] HighlightColorNames
        {
            get
            {
                return new[]
                {
                    Resources.ColorSelector_Black, Resources.ColorSelector_Blue, Resources.ColorSelector_Turquoise,
                    Resources.ColorSelector_BrightGreen, Resources.ColorSelector_Pink, Resources.ColorSelector_Red,
                    Resources.ColorSelector_Yellow, Resources.ColorSelector_White, Resources.ColorSelector_DarkBlue,
                    Resources.ColorSelector_Teal, Resources.ColorSelector_Green, Resources.ColorSelector_Violet,
                    Resources.ColorSelector_DarkRed, Resources.ColorSelector_DarkYellow, Resources.ColorSelector_Gray50,
                    Resources.ColorSelector_Gray25
                };
            }
        }

        /// <summary>
        /// Word's font colours of a palette: the standard colours of Word 2007 and later, or the
        /// classic palette of Word 2003.
        /// </summary>
        internal static List<KeyValuePair<string, Color>> GetFontColors(ColorPalette palette)
        {
            var colors = new List<KeyValuePair<string, Color>>();
            // The integers are 0xRRGGBB, and Color.FromArgb(int) would read their zero top byte as
            // alpha 0, fully transparent; OR-ing in 0xFF000000 makes them opaque, e.g. 0xC00000
            // becomes 0xFFC00000.
            Action<string, int> add = (name, rgb) => colors.Add(new KeyValuePair<string, Color>(name, Color.FromArgb(rgb | unchecked((int)0xFF000000))));
            if (palette == ColorPalette.Word2003)
            {
                // The Word2003 palette yields 18 entries: the 16 highlight colours, then brown and
                // orange; the other palette yields 12.
                string[] names = HighlightColorNames;
                for (int i = 0; i < HighlightColors.Length; i++)
                {
                    colors.Add(new KeyValuePair<string, Color>(names[i], HighlightColors[i]));
                }
                add(Resources.ColorSelector_Brown, 0x993300);
                add(Resources.ColorSelector_Orange, 0xFF6600);
            }
            else
            {
                add(Resources.ColorSelector_Black, 0x000000);
                add(Resources.ColorSelector_White, 0xFFFFFF);
                add(Resources.ColorSelector_DarkRed, 0xC00000);
                add(Resources.ColorSelector_Red, 0xFF0000);
                add(Resources.ColorSelector_Orange, 0xFFC000);
                add(Resources.ColorSelector_Yellow, 0xFFFF00);
                add(Resources.ColorSelector_LightGreen, 0x92D050);
                add(Resources.ColorSelector_Green, 0x00B050);
                add(Resources.ColorSelector_LightBlue, 0x00B0F0);
                add(Resources.ColorSelector_Blue, 0x0070C0);
                add(Resources.ColorSelector_DarkBlue, 0x002060);
                add(Resources.ColorSelector_Purple, 0x7030A0);
            }
            return colors;
        }

        /// <summary>
        /// The RGB colour of a WdColorIndex highlight value; Transparent for values outside 1-16.
        /// </summary>
        public static Color WordColorIndexToColor(int colorIndex)
        {
            // Example: 6 gives HighlightColors[5], red; 0 or 17 give Transparent.
            return (colorIndex >= 1 && colorIndex <= HighlightColors.Length) ? HighlightColors[colorIndex - 1] : Color.Transparent;
        }

        /// <summary>
        /// The WdColorIndex of a highlight colour, or -1 when the colour is not one of them.
        /// </summary>
        public static int ColorToWordColorIndex(Color color)
        {
            for (int i = 0; i < HighlightColors.Length; i++)
            {
                // Compares ARGB integers with alpha forced to 255, so alpha is ignored and a named
                // colour such as Color.Red matches its unnamed table entry, which Color's own
                // equality would not do.
                if (HighlightColors[i].ToArgb() == Color.FromArgb(255, color).ToArgb()) return i + 1;
            }
            return -1;
        }

        /// <summary>
        /// The colour of a VBA (WdColor) value, whose bytes are 0x00BBGGRR; automatic
        /// (-16777216) is black.
        /// </summary>
        public static Color VbaColorValueToColor(int vbaColor)
        {
            // Automatic is tested before decoding because its low three bytes are zero and would
            // otherwise only decode as plain black.
            if (vbaColor == AutomaticColorValue) return Color.Black;

            // Only the low 24 bits are read, so a value with a high byte set loses it here;
            // example: 0x0000FF gives R = 255, G = 0, B = 0, red.
            return Color.FromArgb(vbaColor & 0xFF, (vbaColor >> 8) & 0xFF, (vbaColor >> 16) & 0xFF);
        }

        public static int ColorToVbaColorValue(Color color)
        {
            // Inverse of the decoding above: red (255, 0, 0) gives 0x0000FF = 255; alpha is
            // dropped and the result is never the automatic value.
            return color.R | (color.G << 8) | (color.B << 16);
        }

        /// <summary>
        /// WdColor.wdColorAutomatic.
        /// </summary>
        internal const int AutomaticColorValue = -16777216;

        #endregion

        #region SelectedColor

        /// <summary>
        /// One chosen entry: its kind, its RGB colour and, for a Word colour that RGB cannot carry
        /// (a theme colour, automatic), the Word value itself, otherwise -1.
        /// </summary>
        internal class SelectedColor
        {
            /// <summary>
            /// -1 means the colour is fully described by its RGB value.
            /// </summary>
            public SelectedColor(ColorSelectorColorType type, Color color, int nonStandardColorValue = -1)
            {
                Type = type;
                Color = color;
                NonStandardColorValue = nonStandardColorValue;
            }

            public ColorSelectorColorType Type { get; private set; }

            public Color Color { get; private set; }

            public int NonStandardColorValue { get; private set; }

            /// <summary>
            /// The Word value: a WdColorIndex for highlighting (0 for "do not highlight" and for
            /// "any colour", as the highlight processors read it), a WdColor otherwise; -1 when
            /// there is none (any font colour, or an RGB colour that is not a highlight colour).
            /// </summary>
            public int GetVbaColorValue(bool highlightColor)
            {
                // Example: a NormalColor yellow gives 7 for highlighting and 0x00FFFF = 65535 as a
                // font colour; SelectionColor and SelectCustomColorPrompt reach the default and
                // give -1.
                switch (Type)
                {
                    case ColorSelectorColorType.DoNotHighlight:
                    case ColorSelectorColorType.AnyColor:
                        return highlightColor ? 0 : -1;
                    case ColorSelectorColorType.AutomaticFontColor:
                        return highlightColor ? -1 : AutomaticColorValue;
                    case ColorSelectorColorType.NormalColor:
                        if (highlightColor) return ColorToWordColorIndex(Color);
                        // A stored Word value wins over the RGB value, so a colour read from Word
                        // is written back unchanged.
                        return NonStandardColorValue != -1 ? NonStandardColorValue : ColorToVbaColorValue(Color);
                    default:
                        return -1;
                }
            }

            /// <summary>
            /// A text that is equal for equal colours, e.g. "0:FF0000:-1".
            /// </summary>
            public string IdentificationKey
            {
                // Alpha is masked out, so colours differing only in alpha give the same key;
                // Equals and GetHashCode both use this key, which is what lets List.Contains and
                // List.Remove find an equal colour that is a different instance.
                get { return string.Format("{0}:{1:X6}:{2}", (int)Type, Color.ToArgb() & 0xFFFFFF, NonStandardColorValue); }
            }

            public SelectedColor Clone()
            {
                // Every member is a value type, so the shallow copy shares nothing with the
                // original.
                return (SelectedColor)MemberwiseClone();
            }

            public override bool Equals(object obj)
            {
                var other = obj as SelectedColor;
                return other != null && other.IdentificationKey == IdentificationKey;
            }

            public override int GetHashCode()
            {
                return IdentificationKey.GetHashCode();
            }
        }

        #endregion

        /// <summary>
        /// An entry of the list.
        /// </summary>
        internal class ColorEntry
        {
            public ColorEntry(ColorSelectorColorType type, Color color, string name, int nonStandardColorValue = -1)
            {
                // Each entry owns one SelectedColor; the selection stores these same instances
                // when a chosen colour matches an entry.
                Value = new SelectedColor(type, color, nonStandardColorValue);
                Name = name;
            }

            public SelectedColor Value { get; private set; }

            public string Name { get; private set; }

            /// <summary>
            /// The combo box uses ToString for item text wherever it does not owner-draw.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        private readonly ComboBox _comboBox = new ComboBox();
        /// <summary>
        /// Custom colours are kept apart from the combo box items so that every RebuildItems can
        /// add them again.
        /// </summary>
        private readonly List<ColorEntry> _customColors = new List<ColorEntry>();
        /// <summary>
        /// Chosen colours in the order picked; the combo box shows the last of them.
        /// </summary>
        private readonly List<SelectedColor> _selected = new List<SelectedColor>();
        private ColorSelectorMode _mode = ColorSelectorMode.WordHighlightColors;
        private ColorPalette _palette = ColorPalette.Word2007;
        private bool _multipleColors, _useDoNotHighlight, _useHighlightColorAny, _useSelectionColor, _useSelectCustomColor;
        private string _anyColorCustomText;
        /// <summary>
        /// True while code changes the items or the shown item.
        /// </summary>
        private bool _changing;

        /// <summary>
        /// Raised synchronously when the selection-colour entry is picked; the handler answers by
        /// filling in the event arguments.
        /// </summary>
        public event EventHandler<RequestSelectionColorEventArgs> RequestSelectionColor;

        public event EventHandler SelectedColorsChanged;

        public ColorSelector()
        {
            _comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            _comboBox.Dock = DockStyle.Top;
            _comboBox.DrawItem += OnDrawItem;
            // SelectionChangeCommitted is raised for user picks only, not when SelectedItem is set
            // in code.
            _comboBox.SelectionChangeCommitted += (sender, e) => OnEntryPicked(_comboBox.SelectedItem as ColorEntry);
            Controls.Add(_comboBox);
            Height = _comboBox.Height;
            // Builds the default highlight list and selects its first entry.
            RebuildItems();
        }

        [Browsable(false)]
        public ComboBox ColorComboBox
        {
            get { return _comboBox; }
        }

        [DefaultValue(ColorSelectorMode.WordHighlightColors)]
        public ColorSelectorMode Mode
        {
            get { return _mode; }
            set { _mode = value; RebuildItems(); }
        }

        [DefaultValue(ColorPalette.Word2007)]
        public ColorPalette Palette
        {
            get { return _palette; }
            set { _palette = value; RebuildItems(); }
        }

        [DefaultValue(false)]
        public bool MultipleColors
        {
            get { return _multipleColors; }
            set
            {
                _multipleColors = value;
                // Turning MultipleColors off keeps only the first chosen colour.
                if (!value && _selected.Count > 1) _selected.RemoveRange(1, _selected.Count - 1);
                _comboBox.Invalidate();
            }
        }

        [DefaultValue(false)]
        public bool UseDoNotHighlight
        {
            get { return _useDoNotHighlight; }
            set { _useDoNotHighlight = value; RebuildItems(); }
        }

        [DefaultValue(false)]
        public bool UseHighlightColorAny
        {
            get { return _useHighlightColorAny; }
            set { _useHighlightColorAny = value; RebuildItems(); }
        }

        [DefaultValue(false)]
        public bool UseSelectionColor
        {
            get { return _useSelectionColor; }
            set { _useSelectionColor = value; RebuildItems(); }
        }

        [DefaultValue(false)]
        public bool UseSelectCustomColor
        {
            get { return _useSelectCustomColor; }
            set { _useSelectCustomColor = value; RebuildItems(); }
        }

        /// <summary>
        /// The text of the "any colour" entry; null or empty keeps the standard text.
        /// </summary>
        [DefaultValue(null)]
        public string AnyColorCustomText
        {
            get { return _anyColorCustomText; }
            set { _anyColorCustomText = value; RebuildItems(); }
        }

        public void AddCustomColor(Color color, string name, int nonStandardColorValue)
        {
            // The automatic Word value makes an automatic entry and Color.Transparent an "any
            // colour" entry. Color equality also compares names, so an unnamed colour with
            // Transparent's ARGB value stays a normal colour.
            ColorSelectorColorType type = nonStandardColorValue == AutomaticColorValue ? ColorSelectorColorType.AutomaticFontColor
                : color == Color.Transparent ? ColorSelectorColorType.AnyColor : ColorSelectorColorType.NormalColor;
            // The Word value is kept only for normal colours.
            _customColors.Add(new ColorEntry(type, color, name, type == ColorSelectorColorType.NormalColor ? nonStandardColorValue : -1));
            RebuildItems();
        }

        public void ClearCustomColors()
        {
            _customColors.Clear();
            RebuildItems();
        }

        /// <summary>
        /// The chosen colours: one at most unless MultipleColors. Setting selects the matching
        /// entries; a colour not in the list is added to it as a custom colour.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<SelectedColor> SelectedColors
        {
            // Returns a new list of copies, so changing it does not change the selection; assign
            // it back to apply it.
            get { return _selected.Select(c => c.Clone()).ToList(); }
            set
            {
                _selected.Clear();
                foreach (SelectedColor color in value ?? new List<SelectedColor>())
                {
                    // Without MultipleColors only the first colour that finds or gets an entry is
                    // kept.
                    if (!_multipleColors && _selected.Count > 0) break;

                    ColorEntry entry = FindEntry(color);
                    // An opaque normal colour that has no entry becomes a custom entry. Other
                    // kinds and colours with alpha 0 that have no entry are dropped.
                    if (entry == null && color.Type == ColorSelectorColorType.NormalColor && color.Color.A != 0)
                    {
                        entry = new ColorEntry(color.Type, color.Color, GetColorName(color.Color), color.NonStandardColorValue);
                        _customColors.Add(entry);
                        RebuildItems();
                    }
                    // The entry's own value is stored rather than the caller's instance, and equal
                    // colours are stored once.
                    if (entry != null && !_selected.Contains(entry.Value)) _selected.Add(entry.Value);
                }
                ShowSelection();
                // Raised after every assignment, even when the selection ends up unchanged.
                SelectedColorsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        private IEnumerable<ColorEntry> Entries
        {
            // Every item added to the combo box is a ColorEntry, so the cast holds.
            get { return _comboBox.Items.Cast<ColorEntry>(); }
        }

        private ColorEntry FindEntry(SelectedColor color)
        {
            // An entry with an equal key wins. Otherwise the first entry of the same kind matches,
            // and normal colours must also share RGB. Example: red with Word value 255 from the
            // document has no equal key, but matches the listed red that has -1.
            return Entries.FirstOrDefault(e => e.Value.Equals(color))
                ?? Entries.FirstOrDefault(e => e.Value.Type == color.Type && (color.Type != ColorSelectorColorType.NormalColor
                    || e.Value.Color.ToArgb() == Color.FromArgb(255, color.Color).ToArgb()));
        }

        private static string GetColorName(Color color)
        {
            // Example: RGB 255, 128, 0 gives the resource text followed by "(RGB 255, 128, 0)".
            return string.Format("{0} (RGB {1}, {2}, {3})", Resources.ColorSelector_CustomColor_Format, color.R, color.G, color.B);
        }

        /// <summary>
        /// The colour entries of a mode: the custom colours alone in CustomColors mode, otherwise
        /// the optional "any colour" and "do not highlight" entries, Word's colours ("automatic"
        /// first for font colours) and then the custom colours not among them.
        /// </summary>
        internal static List<ColorEntry> CreateEntries(ColorSelectorMode mode, ColorPalette palette, bool useAny, string anyText,
            bool useDoNotHighlight, IEnumerable<ColorEntry> customColors)
        {
            var entries = new List<ColorEntry>();
            // CustomColors mode lists only the custom colours.
            if (mode != ColorSelectorMode.CustomColors)
            {
                if (useAny)
                {
                    entries.Add(new ColorEntry(ColorSelectorColorType.AnyColor, Color.Transparent,
                        string.IsNullOrEmpty(anyText) ? Resources.ColorSelector_AnyColor : anyText));
                }
                if (mode == ColorSelectorMode.WordHighlightColors)
                {
                    if (useDoNotHighlight) entries.Add(new ColorEntry(ColorSelectorColorType.DoNotHighlight, Color.Transparent, Resources.ColorSelector_DoNotHighlight));
                    string[] names = HighlightColorNames;
                    for (int i = 0; i < HighlightColors.Length; i++)
                    {
                        entries.Add(new ColorEntry(ColorSelectorColorType.NormalColor, HighlightColors[i], names[i]));
                    }
                }
                else if (mode == ColorSelectorMode.WordFontColors)
                {
                    // The automatic entry carries black so that its swatch has a colour to draw.
                    entries.Add(new ColorEntry(ColorSelectorColorType.AutomaticFontColor, Color.Black, Resources.ColorSelector_Automatic));
                    entries.AddRange(GetFontColors(palette).Select(c => new ColorEntry(ColorSelectorColorType.NormalColor, c.Value, c.Key)));
                }
            }
            // A custom colour whose key equals a listed colour is not shown twice, but it stays in
            // _customColors.
            entries.AddRange(customColors.Where(c => !entries.Any(e => e.Value.Equals(c.Value))));
            return entries;
        }

        private void RebuildItems()
        {
            // Keeps OnEntryPicked from reacting while the items are replaced.
            _changing = true;
            _comboBox.BeginUpdate();
            _comboBox.Items.Clear();

            _comboBox.Items.AddRange(CreateEntries(_mode, _palette, _useHighlightColorAny, _anyColorCustomText, _useDoNotHighlight, _customColors).ToArray());
            // The selection and custom-colour entries are commands, placed after all colours.
            if (_useSelectionColor) _comboBox.Items.Add(new ColorEntry(ColorSelectorColorType.SelectionColor, Color.Transparent, Resources.ColorSelector_SelectionColor));
            // The colour dialogue is not offered for highlighting, whose colours are limited to
            // the 16 table entries.
            if (_useSelectCustomColor && _mode != ColorSelectorMode.WordHighlightColors)
            {
                _comboBox.Items.Add(new ColorEntry(ColorSelectorColorType.SelectCustomColorPrompt, Color.Transparent, Resources.ColorSelector_SelectCustomColorPrompt));
            }
            _comboBox.EndUpdate();

            // Colours no longer listed leave the selection; an empty selection takes the first
            // entry.
            _selected.RemoveAll(c => FindEntry(c) == null);
            // The fallback applies only when the first item is a real colour. Example:
            // CustomColors mode with no custom colours and only the selection entry leaves the
            // selection empty.
            if (_selected.Count == 0 && _comboBox.Items.Count > 0 && IsColorEntry((ColorEntry)_comboBox.Items[0]))
            {
                _selected.Add(((ColorEntry)_comboBox.Items[0]).Value);
            }
            ShowSelection();
            _changing = false;
        }

        private static bool IsColorEntry(ColorEntry entry)
        {
            return entry.Value.Type != ColorSelectorColorType.SelectionColor && entry.Value.Type != ColorSelectorColorType.SelectCustomColorPrompt;
        }

        private void ShowSelection()
        {
            // The previous flag is restored rather than cleared, so a call from within
            // RebuildItems does not end its guard early.
            bool changing = _changing;
            _changing = true;
            // Shows the last chosen colour; nothing is shown when none is chosen.
            _comboBox.SelectedItem = _selected.Count == 0 ? null : FindEntry(_selected[_selected.Count - 1]);
            _comboBox.Invalidate();
            _changing = changing;
        }

        private void OnEntryPicked(ColorEntry entry)
        {
            // Ignores picks raised while code changes the list, and picks with no item.
            if (_changing || entry == null) return;

            SelectedColor color = entry.Value;
            if (color.Type == ColorSelectorColorType.SelectionColor)
            {
                // Null when no handler reported a chosen colour.
                color = AskSelectionColor();
            }
            else if (color.Type == ColorSelectorColorType.SelectCustomColorPrompt)
            {
                color = AskCustomColor();
            }
            // A cancelled command puts the box back on the previously chosen colour instead of
            // leaving the command entry shown.
            if (color == null)
            {
                ShowSelection();
                return;
            }

            // A colour from the document or the dialogue that matches a listed colour selects that
            // entry rather than adding a copy.
            ColorEntry picked = FindEntry(color);
            if (picked == null)
            {
                picked = new ColorEntry(color.Type, color.Color, GetColorName(color.Color), color.NonStandardColorValue);
                _customColors.Add(picked);
                RebuildItems();
            }

            // Single mode replaces the selection with the picked colour.
            if (!_multipleColors)
            {
                _selected.Clear();
                _selected.Add(picked.Value);
            }
            else if (!_selected.Remove(picked.Value))
            {
                _selected.Add(picked.Value);
            }
            ShowSelection();
            SelectedColorsChanged?.Invoke(this, EventArgs.Empty);
        }

        private SelectedColor AskSelectionColor()
        {
            var args = new RequestSelectionColorEventArgs();
            RequestSelectionColor?.Invoke(this, args);
            if (!args.IsColorSelected) return null;

            if (args.NoHighlightColorSelected) return new SelectedColor(ColorSelectorColorType.DoNotHighlight, Color.Transparent);
            if (args.AutomaticFontColorSelected) return new SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black);
            return new SelectedColor(ColorSelectorColorType.NormalColor, args.SelectedColor, args.NonStandardColorValue);
        }

        private SelectedColor AskCustomColor()
        {
            using (var dlg = new ColorDialog())
            {
                dlg.FullOpen = true;
                if (dlg.ShowDialog(this) != DialogResult.OK) return null;

                // A dialogue colour has no Word value, so it is stored as RGB only.
                return new SelectedColor(ColorSelectorColorType.NormalColor, dlg.Color);
            }
        }

        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            bool isEdit = (e.State & DrawItemState.ComboBoxEdit) != 0;
            // The index is -1 when nothing is shown; the background is already drawn, so the box
            // is left blank.
            if (e.Index < 0 || e.Index >= _comboBox.Items.Count) return;

            var entry = (ColorEntry)_comboBox.Items[e.Index];
            string text = entry.Name;
            if (_multipleColors && isEdit)
            {
                // In multiple mode the edit area lists the names of all chosen colours, in the
                // order picked.
                text = string.Join(", ", _selected.Select(c => FindEntry(c)).Where(c => c != null).Select(c => c.Name));
            }
            else if (_multipleColors && _selected.Contains(entry.Value))
            {
                // In the open list, chosen entries are marked with a check sign.
                text = "\u2713 " + text;
            }

            // In multiple mode the edit area draws a swatch only when exactly one colour is
            // chosen; with none or several, a single swatch could not stand for the whole
            // selection.
            DrawEntry(e, entry, text, !(_multipleColors && isEdit) || _selected.Count == 1, Enabled);
        }

        /// <summary>
        /// Draws an entry: a swatch of its colour (for colours and "automatic") and its text.
        /// </summary>
        internal static void DrawEntry(DrawItemEventArgs e, ColorEntry entry, string text, bool allowSwatch, bool enabled)
        {
            // A 24-pixel swatch inset 2 pixels; an item 15 pixels high gets a swatch 10 pixels
            // high.
            Rectangle swatch = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, 24, e.Bounds.Height - 5);
            ColorSelectorColorType type = entry.Value.Type;
            if (allowSwatch && (type == ColorSelectorColorType.NormalColor || type == ColorSelectorColorType.AutomaticFontColor))
            {
                using (var brush = new SolidBrush(entry.Value.Color))
                {
                    e.Graphics.FillRectangle(brush, swatch);
                }
                e.Graphics.DrawRectangle(SystemPens.WindowText, swatch);
            }
            // The text starts after the swatch's area even when no swatch is drawn, so names stay
            // aligned.
            Rectangle textBounds = Rectangle.FromLTRB(swatch.Right + 4, e.Bounds.Top, e.Bounds.Right, e.Bounds.Bottom);
            TextRenderer.DrawText(e.Graphics, text, e.Font, textBounds, enabled ? e.ForeColor : SystemColors.GrayText,
                TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Holds the control at the combo box's height, so layout or the designer cannot
            // stretch it.
            if (Height != _comboBox.Height) Height = _comboBox.Height;
        }
    }
}
