/*
 * Stacks a word-wrapped label above one editing control, both as wide as the client area. Text is
 * the label's text, and setting it re-runs the layout. GetPreferredHeight uses the same
 * measurement as the layout, so a grid cell can be given exactly the height the layout fills.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// A grid cell editor made of a label (the control's Text, wrapped to the width) above an
    /// editing control that fills the width.
    /// </summary>
    internal abstract class LabelledControlBase : UserControl, IGridCellEditorControl
    {
        private readonly Label _label = new Label();
        private readonly Control _editor;

        protected LabelledControlBase(Control editor)
        {
            _editor = editor;
            _label.AutoSize = false;
            Controls.Add(_label);
            Controls.Add(_editor);
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return _label.Text; }
            set { _label.Text = value; PerformLayout(); }
        }

        public int GetPreferredHeight()
        {
            // The label's bottom margin counts only when there is a label. For example, a 30-pixel
            // label with a margin of 3 above a 21-pixel editor gives 54, and an empty label gives
            // just 21.
            return LabelHeight + (LabelHeight > 0 ? _label.Margin.Bottom : 0) + _editor.Height;
        }

        private int LabelHeight
        {
            get
            {
                if (string.IsNullOrEmpty(_label.Text)) return 0;

                // The width is kept at least 1 so that measuring still works before the control
                // has been sized.
                int width = System.Math.Max(1, ClientSize.Width);
                return TextRenderer.MeasureText(_label.Text, Font, new Size(width, 0), TextFormatFlags.WordBreak).Height;
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // This guards layout calls made before the constructor has stored the editor.
            if (_editor == null) return;

            _label.Bounds = new Rectangle(0, 0, ClientSize.Width, LabelHeight);
            // The editor keeps its own height and only its width and top are set, so the label
            // pushes it down.
            _editor.Bounds = new Rectangle(0, _label.Height > 0 ? _label.Bottom + _label.Margin.Bottom : 0, ClientSize.Width, _editor.Height);
        }

        protected override void OnFontChanged(System.EventArgs e)
        {
            base.OnFontChanged(e);
            PerformLayout();
        }
    }
}
