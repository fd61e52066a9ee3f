using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of a font size in points: Word's usual sizes, or any size from 1 to 1638
    /// in half points typed in.
    /// </summary>
    internal class FontSizeSelector : LabelledControlBase
    {
        private static readonly float[] Sizes = { 8, 9, 10, 10.5f, 11, 12, 14, 16, 18, 20, 22, 24, 26, 28, 36, 48, 72 };

        private readonly ComboBox _comboBox;

        public FontSizeSelector() : this(new ComboBox())
        {
        }

        private FontSizeSelector(ComboBox comboBox) : base(comboBox)
        {
            _comboBox = comboBox;
            _comboBox.Items.AddRange(Sizes.Select(s => (object)s.ToString(CultureInfo.CurrentCulture)).ToArray());
            Value = 8;
        }

        /// <summary>
        /// The typed size rounded to half points and kept within 1-1638; text that is not a
        /// number gives 8.
        /// </summary>
        public float Value
        {
            get
            {
                float size;
                if (!float.TryParse(_comboBox.Text.Trim(), NumberStyles.Float, CultureInfo.CurrentCulture, out size)) return 8;

                return System.Math.Max(1, System.Math.Min(1638, (float)System.Math.Round(size * 2) / 2));
            }
            set { _comboBox.Text = value.ToString(CultureInfo.CurrentCulture); }
        }
    }
}
