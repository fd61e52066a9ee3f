using System;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// A labelled drop-down list of the values of an enum type (ValueType), each shown with the
    /// text ValueToStringConverter gives for its integer value.
    /// </summary>
    internal class LabelledDropdownList : LabelledControlBase
    {
        private readonly ComboBox _comboBox;
        private Type _valueType;
        private Func<int, string> _valueToStringConverter;

        public LabelledDropdownList() : this(new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList })
        {
        }

        private LabelledDropdownList(ComboBox comboBox) : base(comboBox)
        {
            _comboBox = comboBox;
        }

        public Type ValueType
        {
            get { return _valueType; }
            set { _valueType = value; FillItems(); }
        }

        public Func<int, string> ValueToStringConverter
        {
            get { return _valueToStringConverter; }
            set { _valueToStringConverter = value; FillItems(); }
        }

        /// <summary>
        /// The integer value of the selected item; setting a value that is not listed selects
        /// nothing.
        /// </summary>
        public int Value
        {
            get
            {
                var item = _comboBox.SelectedItem as ListItem;
                return item == null ? 0 : item.ItemData;
            }
            set { ListHelpers.SelectItemByItemData(_comboBox, value); }
        }

        private void FillItems()
        {
            if (_valueType == null || _valueToStringConverter == null) return;

            int value = Value;
            _comboBox.Items.Clear();
            foreach (int i in Enum.GetValues(_valueType).Cast<object>().Select(v => Convert.ToInt32(v)))
            {
                _comboBox.Items.Add(new ListItem(_valueToStringConverter(i), i));
            }
            Value = value;
        }
    }
}
