using System;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A NumericUpDown whose mouse wheel steps one Increment per notch (the standard control steps
    /// by the system's scroll lines) and which selects its text when it gets the focus.
    /// </summary>
    internal class NumericUpDownEx : NumericUpDown
    {
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            var handled = e as HandledMouseEventArgs;
            if (handled != null)
            {
                handled.Handled = true;
            }

            if (e.Delta > 0)
            {
                UpButton();
            }
            else if (e.Delta < 0)
            {
                DownButton();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Select(0, Text.Length);
        }
    }
}
