/*
 * Stops a control from handling mouse wheel messages itself by attaching a NativeWindow to its
 * window handle and intercepting WM_MOUSEWHEEL. The constructor attaches now if the handle already
 * exists, or waits for HandleCreated, and it releases the window on HandleDestroyed. An
 * intercepted wheel message goes to the original window procedure with its target handle replaced
 * by the nearest ScrollableControl ancestor. If there is no such ancestor, the message is dropped.
 * A ColorSelector is hooked through its ColorComboBox, and a NumericUpDown also gets its inner
 * TextBox hooked.
 */
using System;
using System.Linq;
using System.Windows.Forms;


namespace MinoVel
{
    using JaldeNia.UI;

    /// <summary>
    /// Prevent mouse wheel events from bubbling up to parent controls.
    /// </summary>
    internal class ControlMousewheelEventPreventer : NativeWindow
    {
        private const int WM_MOUSEWHEEL = 0x020A;

        private ControlMousewheelEventPreventer()
            : base()
        {}

        private Control _control;

        public ControlMousewheelEventPreventer(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // For a ColorSelector, the hook goes on its ColorComboBox when that is non-null, and
            // otherwise on the selector itself.
            var colorSelector = control as ColorSelector;
            if (colorSelector != null)
            {
                ComboBox comboBox = colorSelector.ColorComboBox;
                if (comboBox != null)
                {
                    control = comboBox;
                }
            }

            if (control.IsHandleCreated)
            {
                this.AssignHandle(control.Handle);
            }
            else
            {
                control.HandleCreated += OnHandleCreated;
            }
            control.HandleDestroyed += OnHandleDestroyed;

            _control = control;


            // For the UpDown controls, hook up the TextBox embedded in it.
            if (control is NumericUpDown && control.Controls.Count > 0)
            {
                var textBox = control.Controls.OfType<TextBox>().FirstOrDefault();
                if (textBox != null)
                {
                    // No reference is kept here; the event handlers subscribed on the TextBox hold
                    // this instance.
                    new ControlMousewheelEventPreventer(textBox);
                }
            }
        }

        private void OnHandleCreated(object sender, EventArgs e)
        {
            this.AssignHandle(((Control)sender).Handle);
        }

        private void OnHandleDestroyed(object sender, EventArgs e)
        {
            this.ReleaseHandle();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_MOUSEWHEEL)
            {
                Control parent = _control;
                // The search starts at the control's parent, so the control itself never matches,
                // and it skips ancestors that are not ScrollableControls; for example, a control
                // inside a Panel redirects to that Panel.
                do
                {
                    parent = parent.Parent;
                }
                while (parent != null && !(parent is ScrollableControl));

                // With no scrollable ancestor, base.WndProc is not called, so the wheel message is
                // swallowed.
                if (parent != null)
                {
                    m.HWnd = parent.Handle;
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }
    }
}
