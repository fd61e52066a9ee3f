/*
 * Shows kerning as a check box with a point-size box beside it. Value turns the two controls into
 * a WordFontKerningValue and back, and the size box is enabled only while kerning is on.
 */
using System.Drawing;
using System.Windows.Forms;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Grid cell editor of kerning: a check box that turns kerning on and the smallest font size
    /// in points that is kerned.
    /// </summary>
    internal class FontKerningSelector : LabelledControlBase
    {
        private readonly CheckBox _checkBox;
        private readonly NumericUpDownWithUnit _minimumSize;

        /// <summary>
        /// The same new panel goes to the base and to the private constructor, which fills it.
        /// </summary>
        public FontKerningSelector() : this(new Panel())
        {
        }

        private FontKerningSelector(Panel panel) : base(panel)
        {
            _checkBox = new CheckBox { Text = Resources.FontKerningSelector_Label_Secondary, AutoSize = true };
            // The size runs from 1 to 1638 pt in half-point steps.
            _minimumSize = new NumericUpDownWithUnit { Minimum = 1, Maximum = 1638, DecimalPlaces = 1, Increment = 0.5m, Units = "pt" };
            panel.Height = _minimumSize.Height;
            panel.Controls.Add(_checkBox);
            panel.Controls.Add(_minimumSize);
            panel.Resize += (sender, e) =>
            {
                _checkBox.Location = new Point(0, (panel.Height - _checkBox.Height) / 2);
                // The size box starts 4 pixels right of the check box and is never narrower than
                // 40. For example, a width of 200 with the check box ending at 80 gives 116.
                _minimumSize.Bounds = new Rectangle(_checkBox.Right + 4, 0, System.Math.Max(40, panel.ClientSize.Width - _checkBox.Right - 4), _minimumSize.Height);
            };
            _checkBox.CheckedChanged += (sender, e) => _minimumSize.Enabled = _checkBox.Checked;
            Text = Resources.FontKerningSelector_Label_Main;
            Value = WordFontKerningValue.None;
        }

        public WordFontKerningValue Value
        {
            // The size box's number is returned even while kerning is off.
            get { return new WordFontKerningValue(_checkBox.Checked, (float)_minimumSize.Value); }
            set
            {
                _checkBox.Checked = value.Enabled;
                // The size box is enabled here directly, because CheckedChanged does not fire when
                // the tick does not change.
                _minimumSize.Enabled = value.Enabled;
                // NumericUpDown rejects values outside Minimum..Maximum, so the size is clamped:
                // 2000 becomes 1638 and 0 becomes 1.
                _minimumSize.Value = System.Math.Max(_minimumSize.Minimum, System.Math.Min(_minimumSize.Maximum, (decimal)value.MinimumFontSize));
            }
        }
    }
}
