using System.Globalization;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of the horizontal font scaling in percent: Word's usual scalings, or any
    /// from 1 to 600 typed in.
    /// </summary>
    internal class FontScalingSelector : LabelledControlBase
    {
        private readonly ComboBox _comboBox;

        public FontScalingSelector() : this(new ComboBox())
        {
        }

        private FontScalingSelector(ComboBox comboBox) : base(comboBox)
        {
            _comboBox = comboBox;
            foreach (int scaling in new[] { 200, 150, 100, 90, 80, 66, 50, 33 })
            {
                _comboBox.Items.Add(scaling + "%");
            }
            Value = 100;
        }

        /// <summary>
        /// The typed percentage (a "%" sign is optional) within 1-600; text that is not a number
        /// gives 100.
        /// </summary>
        public int Value
        {
            get
            {
                int scaling;
                if (!int.TryParse(_comboBox.Text.Replace("%", string.Empty).Trim(), NumberStyles.Integer, CultureInfo.CurrentCulture, out scaling)) return 100;

                return System.Math.Max(1, System.Math.Min(600, scaling));
            }
            set { _comboBox.Text = value + "%"; }
        }
    }
}
