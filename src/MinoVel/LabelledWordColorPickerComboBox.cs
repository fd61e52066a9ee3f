/*
 * Labels a WordColorPickerComboBox and passes each of its settings and its selected colours
 * straight through to the wrapped box, so callers configure the picker only through this wrapper.
 */
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// A labelled WordColorPickerComboBox.
    /// </summary>
    internal class LabelledWordColorPickerComboBox : LabelledControlBase
    {
        private readonly WordColorPickerComboBox _comboBox;

        public LabelledWordColorPickerComboBox() : this(new WordColorPickerComboBox())
        {
        }

        /// <summary>
        /// The same box is handed to the base control, which shows it under the label, and kept
        /// here so the pass-through properties reach that instance. The public constructor creates
        /// it.
        /// </summary>
        private LabelledWordColorPickerComboBox(WordColorPickerComboBox comboBox) : base(comboBox)
        {
            _comboBox = comboBox;
        }

        public ColorSelectorMode Mode
        {
            get { return _comboBox.Mode; }
            set { _comboBox.Mode = value; }
        }

        public bool UseSelectCustomColor
        {
            get { return _comboBox.UseSelectCustomColor; }
            set { _comboBox.UseSelectCustomColor = value; }
        }

        public bool UseDoNotHighlight
        {
            get { return _comboBox.UseDoNotHighlight; }
            set { _comboBox.UseDoNotHighlight = value; }
        }

        public bool UseHighlightColorAny
        {
            get { return _comboBox.UseHighlightColorAny; }
            set { _comboBox.UseHighlightColorAny = value; }
        }

        public string AnyColorCustomText
        {
            get { return _comboBox.AnyColorCustomText; }
            set { _comboBox.AnyColorCustomText = value; }
        }

        /// <summary>
        /// Value maps to SelectedColors, which has a different name on the wrapped box.
        /// </summary>
        public WordColorPickerComboBox.SelectedColor Value
        {
            get { return _comboBox.SelectedColors; }
            set { _comboBox.SelectedColors = value; }
        }
    }
}
