/*
 * Groups a check box, a text box and an icon in one user control and positions them by hand in
 * OnLayout. It re-raises the inner controls' change events with the user control as sender.
 * Setters that change the checkbox text, the icon image or the icon's visibility call
 * PerformLayout so the text box width is recomputed. The icon's tooltip text is kept in a field
 * and applied to the icon once a ToolTip component is assigned, in either order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A check box followed by a text box on the same line (the text box is usable only while the
    /// box is checked), with an optional icon that shows a tooltip.
    /// </summary>
    internal class CheckboxTextbox : UserControl
    {
        private readonly CheckBox _checkBox = new CheckBox();
        private readonly TextBox _textBox = new TextBox();
        private readonly PictureBox _icon = new PictureBox();
        private ToolTip _toolTip;
        private string _iconTooltip;

        public event EventHandler CheckboxCheckedChanged;
        public event EventHandler TextboxTextChanged;

        public CheckboxTextbox()
        {
            _checkBox.AutoSize = true;
            // The text box follows the check state, and the outer event fires after that change,
            // so handlers already see the new Enabled value.
            _checkBox.CheckedChanged += (sender, e) =>
            {
                _textBox.Enabled = _checkBox.Checked;
                CheckboxCheckedChanged?.Invoke(this, e);
            };
            // Starts disabled to match the check box, which starts unchecked.
            _textBox.Enabled = false;
            // Re-raised with this control as sender, so handlers never see the inner TextBox.
            _textBox.TextChanged += (sender, e) => TextboxTextChanged?.Invoke(this, e);
            _icon.SizeMode = PictureBoxSizeMode.AutoSize;
            _icon.Visible = false;

            Controls.Add(_checkBox);
            Controls.Add(_textBox);
            Controls.Add(_icon);
        }

        public string CheckboxText
        {
            get { return _checkBox.Text; }
            set { _checkBox.Text = value; PerformLayout(); }
        }

        [DefaultValue(false)]
        public bool Checked
        {
            get { return _checkBox.Checked; }
            set { _checkBox.Checked = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string TextboxText
        {
            get { return _textBox.Text; }
            set { _textBox.Text = value; }
        }

        public Image IconImage
        {
            get { return _icon.Image; }
            set { _icon.Image = value; PerformLayout(); }
        }

        [DefaultValue(false)]
        public bool ShowIcon
        {
            get { return _icon.Visible; }
            set { _icon.Visible = value; PerformLayout(); }
        }

        public string IconTooltip
        {
            get { return _iconTooltip; }
            set { _iconTooltip = value; UpdateTooltip(); }
        }

        [DefaultValue(null)]
        public ToolTip ToolTipControl
        {
            get { return _toolTip; }
            set { _toolTip = value; UpdateTooltip(); }
        }

        private void UpdateTooltip()
        {
            // Without a ToolTip component the text is only stored; assigning ToolTipControl later
            // applies it.
            if (_toolTip != null) _toolTip.SetToolTip(_icon, _iconTooltip);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            int right = ClientSize.Width;
            // A visible icon with no image takes no space, so the text box keeps the full width.
            if (_icon.Visible && _icon.Image != null)
            {
                right -= _icon.Width;
                _icon.Location = new Point(right, 0);
                right -= _icon.Margin.Left;
            }
            // Centres the check box vertically against the text box, one pixel lower.
            _checkBox.Location = new Point(0, (_textBox.Height - _checkBox.Height) / 2 + 1);
            _textBox.Location = new Point(_checkBox.Right + _checkBox.Margin.Right, 0);
            // Example: width 300, a 16-pixel icon with a left margin of 3 and a check box ending
            // at 80 with a right margin of 3 give an icon at 284, a text box at 83 and a width of
            // 281 - 83 = 198. The minimum of 40 lets a narrow control's text box run under the
            // icon.
            _textBox.Width = System.Math.Max(40, right - _textBox.Left);
        }
    }
}
