/*
 * Lays out a check box with an optional icon and an optional one-line, read-only rich text box to
 * its right, all on the control's top line. The text, icon and visibility setters call
 * PerformLayout, so OnLayout recomputes positions from the current sizes. Derived controls place
 * further parts below HeaderHeight.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// One rule's setting in the profile editor: a check box, an optional example shown after it
    /// (a read-only rich text box the caller fills) and an optional help icon with a tooltip.
    /// </summary>
    internal class SymbolizerSettingCheckbox : UserControl
    {
        private readonly CheckBox _checkBox = new CheckBox();
        private readonly RichTextBox _richTextbox = new RichTextBox();
        private readonly PictureBox _icon = new PictureBox();
        /// <summary>
        /// Supplied from outside. Until it is set, the icon text is only stored, and UpdateTooltip
        /// applies the text whenever either value is set, in any order.
        /// </summary>
        private ToolTip _toolTip;
        private string _iconTooltip;

        public event EventHandler CheckboxCheckedChanged;

        public SymbolizerSettingCheckbox()
        {
            _checkBox.AutoSize = true;
            // The virtual OnCheckedChanged runs before CheckboxCheckedChanged, so a derived
            // control updates its own state before outside listeners are told.
            _checkBox.CheckedChanged += (sender, e) =>
            {
                OnCheckedChanged();
                CheckboxCheckedChanged?.Invoke(this, e);
            };
            _richTextbox.ReadOnly = true;
            _richTextbox.BorderStyle = BorderStyle.None;
            _richTextbox.ScrollBars = RichTextBoxScrollBars.None;
            _richTextbox.Multiline = false;
            _richTextbox.TabStop = false;
            // The box has no border and uses the control's background colour, so the example reads
            // like plain text next to the check box.
            _richTextbox.BackColor = SystemColors.Control;
            _richTextbox.Visible = false;
            _icon.SizeMode = PictureBoxSizeMode.AutoSize;
            _icon.Visible = false;

            Controls.Add(_checkBox);
            Controls.Add(_richTextbox);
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
        public RichTextBox RichTextbox
        {
            get { return _richTextbox; }
        }

        [DefaultValue(false)]
        public bool ShowRichTextbox
        {
            get { return _richTextbox.Visible; }
            set { _richTextbox.Visible = value; PerformLayout(); }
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

        /// <summary>
        /// Height of the check box line; derived controls place their own parts below it.
        /// </summary>
        protected int HeaderHeight
        {
            // The icon counts only while it is visible: a check box 17 high with a visible 20-high
            // icon gives 20.
            get { return System.Math.Max(_checkBox.Height, _icon.Visible ? _icon.Height : 0); }
        }

        protected virtual void OnCheckedChanged()
        {
        }

        private void UpdateTooltip()
        {
            if (_toolTip != null) _toolTip.SetToolTip(_icon, _iconTooltip);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);

            _checkBox.Location = new Point(0, 0);
            // Placement starts after the check box's right margin. An icon moves it further only
            // when it is both visible and has an image.
            int left = _checkBox.Right + _checkBox.Margin.Right;
            if (_icon.Visible && _icon.Image != null)
            {
                // Centres the icon on the check box line with integer division: a check box 17
                // high and an icon 16 high give a top of 0.
                _icon.Location = new Point(left, (_checkBox.Height - _icon.Height) / 2);
                left = _icon.Right + _icon.Margin.Right;
            }
            // Centres one line of text on the check box and moves it down 1 pixel: a check box 17
            // high with a font 13 high gives y = 2 + 1 = 3.
            _richTextbox.Location = new Point(left, (_checkBox.Height - _richTextbox.Font.Height) / 2 + 1);
            // The width fills the rest of the control but is at least 40; the height is one font
            // line plus 2.
            _richTextbox.Size = new Size(System.Math.Max(40, ClientSize.Width - left), _richTextbox.Font.Height + 2);
        }
    }
}
