/*
 * Rebuilds its items from ColorSelector.CreateEntries whenever a property that shapes the list
 * changes, and adds the custom-colour prompt for font colours when asked. The chosen colour is
 * kept in _selected, apart from SelectedItem, so that each rebuild can find it in the new list and
 * select it again. Select keeps the two in step, with _changing set so that the change it causes
 * is not taken as the user's. Colours set from code or the dialogue that the palette lacks are
 * kept in _customColors and listed from then on.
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
    /// A drop-down list of Word's highlight or font colours that selects one colour, shown with a
    /// swatch. The font colours end with an entry that picks a custom colour in a dialogue.
    /// </summary>
    internal class WordColorPickerComboBox : ComboBox
    {
        /// <summary>
        /// The chosen colour; see ColorSelector.SelectedColor.
        /// </summary>
        internal class SelectedColor : ColorSelector.SelectedColor
        {
            public SelectedColor(ColorSelectorColorType type, Color color, int nonStandardColorValue = -1)
                : base(type, color, nonStandardColorValue)
            {
            }

            /// <summary>
            /// Hides the base Clone so callers get this derived type back.
            /// </summary>
            public new SelectedColor Clone()
            {
                return (SelectedColor)base.Clone();
            }
        }

        /// <summary>
        /// Custom colours added through SelectedColors; they are never removed and are passed to
        /// CreateEntries at every rebuild.
        /// </summary>
        private readonly List<ColorSelector.ColorEntry> _customColors = new List<ColorSelector.ColorEntry>();
        private ColorSelectorMode _mode = ColorSelectorMode.WordHighlightColors;
        private bool _useDoNotHighlight, _useHighlightColorAny, _useSelectCustomColor;
        private string _anyColorCustomText;
        /// <summary>
        /// The last chosen colour, kept apart from SelectedItem so it survives the Items.Clear in
        /// RebuildItems.
        /// </summary>
        private SelectedColor _selected;
        /// <summary>
        /// True while Select sets SelectedItem, so OnSelectedIndexChanged does not treat that
        /// change as the user's choice.
        /// </summary>
        private bool _changing;

        public WordColorPickerComboBox()
        {
            // A drop-down list lets only listed entries be chosen, and owner drawing shows each
            // one with its swatch.
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
            // Fills the list for the default mode right away.
            RebuildItems();
        }

        [DefaultValue(ColorSelectorMode.WordHighlightColors)]
        public ColorSelectorMode Mode
        {
            get { return _mode; }
            set { _mode = value; RebuildItems(); }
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
        public bool UseSelectCustomColor
        {
            get { return _useSelectCustomColor; }
            set { _useSelectCustomColor = value; RebuildItems(); }
        }

        /// <summary>
        /// The text of the "any colour" entry. For font colours, a text here also adds that entry
        /// (e.g. "None" for an underline colour).
        /// </summary>
        [DefaultValue(null)]
        public string AnyColorCustomText
        {
            get { return _anyColorCustomText; }
            set { _anyColorCustomText = value; RebuildItems(); }
        }

        /// <summary>
        /// The chosen colour, or null for none. A colour that is not listed is added as a custom
        /// colour.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public SelectedColor SelectedColors
        {
            // Returns a copy, so changing the returned object does not change the selection.
            get { return _selected == null ? null : _selected.Clone(); }
            set
            {
                ColorSelector.ColorEntry entry = value == null ? null : FindEntry(value);
                // Only a normal colour with nonzero alpha is added as custom; any other unlisted
                // value finds no entry and clears the selection.
                if (value != null && entry == null && value.Type == ColorSelectorColorType.NormalColor && value.Color.A != 0)
                {
                    // The entry text is the custom-colour label followed by the RGB values, e.g.
                    // "(RGB 12, 34, 56)".
                    _customColors.Add(new ColorSelector.ColorEntry(value.Type, value.Color,
                        string.Format("{0} (RGB {1}, {2}, {3})", Resources.ColorSelector_CustomColor_Format, value.Color.R, value.Color.G, value.Color.B),
                        value.NonStandardColorValue));
                    // The list is rebuilt to include the new entry and then searched again, so the
                    // new item is the one selected.
                    RebuildItems();
                    entry = FindEntry(value);
                }
                Select(entry);
            }
        }

        private ColorSelector.ColorEntry FindEntry(ColorSelector.SelectedColor color)
        {
            var entries = Items.Cast<ColorSelector.ColorEntry>().ToList();
            // Exact equality is tried first. Failing that, any entry of the same type matches, and
            // for a normal colour only one with the same RGB, taken as opaque: alpha 128 with RGB
            // 255, 255, 0 matches an opaque 255, 255, 0 entry.
            return entries.FirstOrDefault(e => e.Value.Equals(color))
                ?? entries.FirstOrDefault(e => e.Value.Type == color.Type && (color.Type != ColorSelectorColorType.NormalColor
                    || e.Value.Color.ToArgb() == Color.FromArgb(255, color.Color).ToArgb()));
        }

        private void Select(ColorSelector.ColorEntry entry)
        {
            _changing = true;
            // A new SelectedColor is made from the entry, so _selected never shares an object with
            // the list.
            _selected = entry == null ? null : new SelectedColor(entry.Value.Type, entry.Value.Color, entry.Value.NonStandardColorValue);
            SelectedItem = entry;
            _changing = false;
        }

        private void RebuildItems()
        {
            // For font colours, a custom any-colour text turns the any-colour entry on even while
            // UseHighlightColorAny is off.
            bool useAny = _useHighlightColorAny || (_mode == ColorSelectorMode.WordFontColors && !string.IsNullOrEmpty(_anyColorCustomText));
            // BeginUpdate and EndUpdate stop the list repainting for each item during the rebuild.
            BeginUpdate();
            Items.Clear();
            Items.AddRange(ColorSelector.CreateEntries(_mode, ColorPalette.Word2007, useAny, _anyColorCustomText, _useDoNotHighlight, _customColors).ToArray());
            if (_useSelectCustomColor && _mode == ColorSelectorMode.WordFontColors)
            {
                Items.Add(new ColorSelector.ColorEntry(ColorSelectorColorType.SelectCustomColorPrompt, Color.Transparent, Resources.ColorSelector_SelectCustomColorPrompt));
            }
            EndUpdate();
            // The previous choice is looked up in the new list; when it is no longer there, the
            // selection becomes null.
            Select(_selected == null ? null : FindEntry(_selected));
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            var entry = SelectedItem as ColorSelector.ColorEntry;
            // Skips changes made by Select and selections that are not an entry.
            if (!_changing && entry != null)
            {
                if (entry.Value.Type == ColorSelectorColorType.SelectCustomColorPrompt)
                {
                    // The dialogue's colour becomes the selection; cancelling keeps the old one.
                    using (var dlg = new ColorDialog { FullOpen = true })
                    {
                        if (dlg.ShowDialog(this) == DialogResult.OK)
                        {
                            // Goes through SelectedColors, which adds the colour as a custom entry
                            // if the palette lacks it and selects it; the nested index change
                            // comes with _changing set and is skipped.
                            SelectedColors = new SelectedColor(ColorSelectorColorType.NormalColor, dlg.Color);
                        }
                        else
                        {
                            // SelectedItem has already moved to the prompt, so the previous entry
                            // is selected again.
                            Select(_selected == null ? null : FindEntry(_selected));
                        }
                    }
                }
                else
                {
                    // A plain choice is copied into _selected.
                    _selected = new SelectedColor(entry.Value.Type, entry.Value.Color, entry.Value.NonStandardColorValue);
                }
            }
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            // An index of -1 comes when there is nothing to draw; then only the background is
            // painted.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                var entry = (ColorSelector.ColorEntry)Items[e.Index];
                ColorSelector.DrawEntry(e, entry, entry.Name, true, Enabled);
            }
            base.OnDrawItem(e);
        }
    }
}
