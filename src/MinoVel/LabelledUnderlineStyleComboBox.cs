/*
 * Wraps an UnderlineStyleComboBox in a labelled control and exposes its selection as a Word
 * underline value. The list is filled once, in the private constructor, before Value can be used.
 */
using System.Linq;
using JaldeNia.UI;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// A labelled list of Word's underline styles.
    /// </summary>
    internal class LabelledUnderlineStyleComboBox : LabelledControlBase
    {
        private readonly UnderlineStyleComboBox _comboBox;

        public LabelledUnderlineStyleComboBox() : this(new UnderlineStyleComboBox())
        {
        }

        private LabelledUnderlineStyleComboBox(UnderlineStyleComboBox comboBox) : base(comboBox)
        {
            _comboBox = comboBox;
            _comboBox.InitializeItems();
            Text = Properties.Resources.Formatting_Font_UnderlineStyle_Label;
        }

        public Word.WdUnderline Value
        {
            get
            {
                var item = _comboBox.SelectedItem;
                // No selection and the list's null item both read as wdUnderlineNone.
                return item == null || item.IsNullItem ? Word.WdUnderline.wdUnderlineNone : item.UnderlineStyle;
            }
            set
            {
                // The null item is skipped when matching. If no real item has the style,
                // FirstOrDefault gives null and the selection is cleared, which the getter then
                // reads as none.
                _comboBox.SelectedItem = _comboBox.Items.Cast<UnderlineStyleComboBox.UnderlineStyleComboBoxItem>()
                    .FirstOrDefault(i => !i.IsNullItem && i.UnderlineStyle == value);
            }
        }
    }
}
