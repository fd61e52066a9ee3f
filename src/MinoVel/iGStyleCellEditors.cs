/*
 * Grid cell editors that host WinForms controls inside iGrid cells. Each subclass of
 * iGCellEditorBase exposes its control through EditControl and places it on the cell's text bounds
 * in SetBounds. It also converts between cell values and the control in the Value property. The
 * checkbox editor uses a nested CheckBox that works out a preferred height for wrapped captions.
 * The dropdown editor fills a ComboBox with ListItems keyed by ItemData and also acts as its own
 * ICustomFormatter, so integer cell values display as item text. The kerning and position editors
 * wrap selector controls, and the position editor truncates its value to a whole number.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using TenTec.Windows.iGridLib;
using JaldeNia;
using JaldeNia.Math;
using JaldeNia.UI;

namespace MinoVel
{
    class iGCheckboxCellEditor : iGCellEditorBase
    {
        #region GridHostableCheckBox (nested class)

        /// <summary>
        /// A check box that can be hosted in a grid cell, implementing
        /// <see cref="IGridCellEditorControl.GetPreferredHeight"/>.
        /// </summary>
        private class GridHostableCheckBox : CheckBox, IGridCellEditorControl
        {
            // Width of the two portions of glyph + its gap to the text left edge
            private const int CheckboxGlyphWidth = 22;
            /// <summary>
            /// These two constants are taken off the available width before wrapping and added back
            /// to the measured single-line width.
            /// </summary>
            private const int CheckboxLeftPaddingPlusGlyph = 25;
            private const int CheckboxRightPadding = 11;

            // Reworked TenTec sample
            public int GetPreferredHeight()
            {
                // Trace: text measuring 200 px on one line needs 200 + 25 + 11 = 236 px. In a 150
                // px client that is too wide, so the text is measured again, wrapped to 150 - 25 -
                // 11 = 114 px.
                Size optimalSize = GetCheckboxPreferredSizeSingleLine(this);

                if (optimalSize.Width > this.ClientSize.Width)
                    optimalSize = GetCheckboxPreferredSizeMaxWidth(this, this.ClientSize.Width);

                // Never returns less than 16 px, so an empty or tiny caption still gets a usable
                // row.
                return Math.Max(optimalSize.Height, 16);
            }

            private Size GetCheckboxPreferredSizeMaxWidth(CheckBox checkBox, int maxWidth)
            {
                if (checkBox == null)
                    throw new ArgumentNullException("checkBox");

                if (maxWidth <= 0)
                    throw new ArgumentOutOfRangeException("maxWidth");

                // Only the width is constrained here; WordBreak wraps the text to it and the
                // returned height covers all wrapped lines.
                Size optimizedSize = TextRenderer.MeasureText(checkBox.Text,
                    checkBox.Font, new Size(maxWidth - CheckboxLeftPaddingPlusGlyph - CheckboxRightPadding, 0),
                    TextFormatFlags.WordBreak);

                // Padding adds to both dimensions of the measured text.
                if (checkBox.Padding.Size != Size.Empty)
                    optimizedSize += checkBox.Padding.Size;

                // Non-client part of the control height
                int regwinHeight = 
                    (checkBox.Height - checkBox.ClientSize.Height) +
                    // Plus some our spacing
                    5;

                // The width is returned as maxWidth unchanged; only the height depends on the
                // text.
                return new Size(maxWidth, optimizedSize.Height + regwinHeight);
            }

            private Size GetCheckboxPreferredSizeSingleLine(CheckBox checkBox)
            {
                if (checkBox == null)
                    throw new ArgumentNullException("checkBox");

                // A zero proposed size with SingleLine measures the text at its natural width on
                // one line.
                Size optimizedSize = TextRenderer.MeasureText(checkBox.Text,
                    checkBox.Font, new Size(0, 0), TextFormatFlags.SingleLine);

                if (checkBox.Padding.Size != Size.Empty)
                    optimizedSize += checkBox.Padding.Size;

                // The height is clamped to at least 16 px, the same floor as GetPreferredHeight.
                return new Size(optimizedSize.Width +
                    CheckboxLeftPaddingPlusGlyph + CheckboxRightPadding, Math.Max(16, optimizedSize.Height));
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="iGCheckboxCellEditor"/> class.
        /// </summary>
        /// <param name="text">The text to display on the checkbox.</param>
        public iGCheckboxCellEditor(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            // AutoSize is off so that SetBounds, driven by the grid, alone decides the control's
            // size.
            _checkBox = new GridHostableCheckBox {
                Text = text,
                Appearance = System.Windows.Forms.Appearance.Normal,
                AutoEllipsis = false,
                AutoSize = false,
                UseVisualStyleBackColor = true,
            };
        }

        private GridHostableCheckBox _checkBox;

        public override Control EditControl
        {
            get { return _checkBox; }
        }

        public override void SetBounds(Rectangle textBounds, Rectangle suggestedBounds)
        {
            // The suggested bounds are ignored; the control fills the cell's text area.
            _checkBox.Bounds = textBounds;
        }

        /// <summary>
        /// This property is not used by the editor.
        /// </summary>
        public override bool PassValueAsText
        {
            get { return false; }
        }

        public override object Value
        {
            get
            {
                return _checkBox.Checked;
            }
            set
            {
                // Null gives an unchecked box; any value that is not a bool makes the cast throw
                // InvalidCastException.
                _checkBox.Checked = (bool)(value == null ? false : value);                
            }
        }
    }

    /// <summary>
    /// Edits an int cell through a DropDownList of ListItems and can also serve as the format
    /// provider that turns those ints into item text.
    /// </summary>
    class iGDropdownListCellEditor : iGCellEditorBase, IFormatProvider, ICustomFormatter
    {
        #region GridHostableDropdownList (nested class)

        private class GridHostableDropdownList : ComboBox, IGridCellEditorControl
        {
            public int GetPreferredHeight()
            {
                // Returns the combo's current Height without measuring anything.
                return this.Height;
            }
        }

        #endregion

        public iGDropdownListCellEditor(IEnumerable<ListItem> items, int defaultItemData)
        {
            if (items == null)
                throw new ArgumentNullException("items");

            _defaultItemData = defaultItemData;

            _dropDownList = new GridHostableDropdownList {
                DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList,
                FormattingEnabled = true,
            };

            // -1 means no match. When several items share the default ItemData, the last one wins
            // because the index is overwritten on each match.
            int defaultIndex = -1;

            try
            {
                // Redraw is suspended while items are added, and EndUpdate in finally runs even if
                // enumerating items throws.
                _dropDownList.BeginUpdate();

                int i = 0;
                foreach(ListItem item in items)
                {
                    if (_defaultItemData == item.ItemData)
                        defaultIndex = i;

                    _dropDownList.Items.Add(item);

                    i++;
                }
            }
            finally
            {
                _dropDownList.EndUpdate();
            }

            // With no matching item the combo is left with nothing selected.
            if (defaultIndex != -1 && _dropDownList.Items.Count > 0)
                _dropDownList.SelectedIndex = defaultIndex;
        }

        private int _defaultItemData;
        private GridHostableDropdownList _dropDownList;

        public override Control EditControl
        {
            get { return _dropDownList; }
        }

        public override void SetBounds(Rectangle textBounds, Rectangle suggestedBounds)
        {
            _dropDownList.Bounds = textBounds;
        }

        /// <summary>
        /// This property forces the internal edit-on-first-char editor to not pass any text
        /// automatically, because of the custom format conversion problem.
        /// </summary>
        public override bool PassValueAsText
        {
            get { return false; }
        }

        public override object Value
        {
            get
            {
                // _defaultItemData is passed along with the combo to GetSelectedItemData.
                return ListHelpers.GetSelectedItemData(_dropDownList, _defaultItemData);
            }
            set
            {
                // A null or non-int value, such as a string, falls back to _defaultItemData.
                int? val = value as int?;
                ListHelpers.SelectItemByItemData(_dropDownList, val ?? _defaultItemData, false);
            }
        }

        public object GetFormat(Type formatType)
        {
            // Returns itself only for ICustomFormatter, which routes formatting with this provider
            // to Format below.
            if (formatType == typeof(ICustomFormatter))
                return this;

            return null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            // Calls with any other provider get null.
            if (!this.Equals(formatProvider))
                return null;

            // Trace: with items (1, "Left") and (2, "Right"), arg 2 yields "Right", while arg 5,
            // null or a string yields an empty string.
            int? val = arg as int?;
            if (val != null)
            {
                for (int i = 0; i < _dropDownList.Items.Count; i++)
                {
                    ListItem li = _dropDownList.Items[i] as ListItem;
                    if (li != null && li.ItemData == val.Value)
                        return li.Text;
                }
            }

            return String.Empty;
        }
    }

    /// <summary>
    /// Wraps a FontKerningSelector and passes WordFontKerningValue values straight through.
    /// </summary>
    class iGFontKerningSelectorCellEditor : iGCellEditorBase
    {
        public override Control EditControl
        {
            get { return _editor; }
        }

        public override void SetBounds(Rectangle textBounds, Rectangle suggestedBounds)
        {
            _editor.Bounds = textBounds;
        }

        /// <summary>
        /// This property is not used by the editor.
        /// </summary>
        public override bool PassValueAsText
        {
            get { return false; }
        }

        public override object Value
        {
            get
            {
                return _editor.Value;
            }
            set
            {
                WordFontKerningValue? val = value as WordFontKerningValue?;
                // A null or non-kerning value resets the selector to None.
                _editor.Value = val ?? WordFontKerningValue.None;
            }
        }

        /// <summary>
        /// Created with the editor instance; EditControl returns this one control for the editor's
        /// whole lifetime.
        /// </summary>
        private FontKerningSelector _editor = new FontKerningSelector();
    }

    // Model for cell value editing
    class iGFontPositionSelectorCellEditor : iGCellEditorBase
    {
        public override Control EditControl
        {
            get { return _editor; }
        }

        public override void SetBounds(Rectangle textBounds, Rectangle suggestedBounds)
        {
            _editor.Bounds = textBounds;
        }

        /// <summary>
        /// This property is not used by the editor.
        /// </summary>
        public override bool PassValueAsText
        {
            get { return false; }
        }

        public override object Value
        {
            get
            {
                // Always returning integer points value

                WordFontPositionValue value = _editor.Value;

                // Trace: 2.5 truncates to 2 and keeps its type. 0.4 truncates to 0 and its type
                // becomes Normal. -1.7 truncates toward zero to -1. Whole numbers are returned
                // unchanged, and the unit is always kept.
                float floatValue = value.Value.Value;

                float intValue = (float)Math.Truncate(floatValue);

                if (!MathHelpers.FloatEqual(floatValue, intValue))
                {
                    // Round non integer values because the editor passes them
                    // from config, but we want integer values only.

                    value = new WordFontPositionValue(
                        new WordMeasurementValue(intValue, value.Value.Unit),
                        // Assume zero == Normal
                        MathHelpers.FloatEqual(intValue, 0) ? WordFontPositionType.Normal : value.Type);
                }

                return value;
            }
            set
            {
                WordFontPositionValue? val = value as WordFontPositionValue?;
                // A null or non-position value resets the selector to Normal.
                _editor.Value = val ?? WordFontPositionValue.Normal;
            }
        }

        private FontPositionSelector _editor = new FontPositionSelector();
    }
}
