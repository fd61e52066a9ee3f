using System.Drawing;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// Base of the grid cell editors that choose a kind from a list and, for some kinds, an
    /// amount with a unit: the list and the number box sit side by side under the label.
    /// </summary>
    internal abstract class TypeAndAmountSelector : LabelledControlBase
    {
        protected TypeAndAmountSelector(string labelText, string units) : this(new Panel(), labelText, units)
        {
        }

        private TypeAndAmountSelector(Panel panel, string labelText, string units) : base(panel)
        {
            TypeBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            AmountBox = new NumericUpDownWithUnit { Minimum = 0, Maximum = 1584, DecimalPlaces = 2, Increment = 0.5m, Units = units };
            panel.Height = TypeBox.Height;
            panel.Controls.Add(TypeBox);
            panel.Controls.Add(AmountBox);
            panel.Resize += (sender, e) =>
            {
                int typeWidth = panel.ClientSize.Width * 3 / 5;
                TypeBox.Bounds = new Rectangle(0, 0, typeWidth - 2, TypeBox.Height);
                AmountBox.Bounds = new Rectangle(typeWidth, 0, panel.ClientSize.Width - typeWidth, AmountBox.Height);
            };
            TypeBox.SelectedIndexChanged += (sender, e) => AmountBox.Enabled = IsAmountUsed(SelectedType);
            Text = labelText;
        }

        protected ComboBox TypeBox { get; private set; }

        protected NumericUpDownWithUnit AmountBox { get; private set; }

        /// <summary>
        /// The ItemData of the selected kind.
        /// </summary>
        protected int SelectedType
        {
            get { return TypeBox.GetSelectedItemData(); }
            set { TypeBox.SelectItemByItemData(value, true); }
        }

        protected float Amount
        {
            get { return (float)AmountBox.Value; }
            set { AmountBox.Value = System.Math.Max(AmountBox.Minimum, System.Math.Min(AmountBox.Maximum, (decimal)value)); }
        }

        protected void AddType(string text, int type)
        {
            TypeBox.Items.Add(new ListItem(text, type));
        }

        /// <summary>
        /// Whether a kind takes an amount; the number box is disabled for the others.
        /// </summary>
        protected abstract bool IsAmountUsed(int type);
    }
}
