/*
 * Provides a box placed over a form during long work: the label shows the control's Text, a
 * marquee bar runs without a value, and the Cancel button forwards its click as CancelButtonClick.
 * The button stays hidden unless ShowCancelButton is set. Layout comes partly from docking and
 * partly from OnLayout, and the host positions the box with CenterInsideParent.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MinoVel.Properties;

namespace JaldeNia.UI
{
    /// <summary>
    /// A box shown over a form during a long operation: a message (the control's Text), a marquee
    /// progress bar and an optional Cancel button.
    /// </summary>
    internal class FormProgressIndicator : UserControl
    {
        private readonly Label _lblMessage = new Label();
        private readonly ProgressBar _progressBar = new ProgressBar();
        private readonly Button _btnCancel = new Button();
        private Color _borderColor = Color.Black;

        public event EventHandler CancelButtonClick;

        public FormProgressIndicator()
        {
            _lblMessage.AutoSize = false;
            _lblMessage.TextAlign = ContentAlignment.MiddleCenter;
            _lblMessage.Dock = DockStyle.Top;
            _lblMessage.Height = 40;
            _progressBar.Style = ProgressBarStyle.Marquee;
            _progressBar.Dock = DockStyle.Top;
            _progressBar.Height = 18;
            _btnCancel.Text = Resources.Button_Cancel;
            _btnCancel.AutoSize = true;
            _btnCancel.Anchor = AnchorStyles.Bottom;
            _btnCancel.Visible = false;
            _btnCancel.Click += (sender, e) => CancelButtonClick?.Invoke(this, e);

            Padding = new Padding(10);
            BackColor = SystemColors.Window;
            // The controls are added in reverse because the last one docks first: the label takes
            // the top and the progress bar sits beneath it. The button is not docked and is placed
            // in OnLayout.
            Controls.Add(_btnCancel);
            Controls.Add(_progressBar);
            Controls.Add(_lblMessage);
        }

        /// <summary>
        /// These attributes show Text in the designer and serialize it, so a message set there is
        /// kept and goes to the label.
        /// </summary>
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _lblMessage.Text; }
            set { _lblMessage.Text = value; }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; Invalidate(); }
        }

        [DefaultValue(false)]
        public bool ShowCancelButton
        {
            get { return _btnCancel.Visible; }
            set { _btnCancel.Visible = value; }
        }

        /// <summary>
        /// Centres the box in its parent's client area.
        /// </summary>
        public void CenterInsideParent()
        {
            if (Parent == null) return;

            // For example, a 300x120 box in an 800x600 client area lands at (250, 240); a box
            // larger than its parent gets a negative offset.
            Location = new Point((Parent.ClientSize.Width - Width) / 2, (Parent.ClientSize.Height - Height) / 2);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Recomputed on every layout, so after a resize the button stays horizontally centred
            // and rests on the bottom padding.
            _btnCancel.Location = new Point((ClientSize.Width - _btnCancel.Width) / 2,
                ClientSize.Height - Padding.Bottom - _btnCancel.Height);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A one-pixel border in BorderColor is drawn only when the control has no system
            // border.
            if (BorderStyle == BorderStyle.None)
            {
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, _borderColor, ButtonBorderStyle.Solid);
            }
        }
    }
}
