using System;
using System.Drawing;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// Attached (AssignHandle) to a scrolling panel: a mouse-wheel message over a child control
    /// goes to that child only when the predicate allows it for the child, otherwise the panel
    /// scrolls itself.
    /// </summary>
    internal class PanelMouseWheelScrollPreventer : NativeWindow
    {
        private const int WM_MOUSEWHEEL = 0x020A;

        private readonly Control _container;
        private readonly Func<Control, bool> _isChildScrollAllowed;

        public PanelMouseWheelScrollPreventer(Control container, Func<Control, bool> isChildScrollAllowed)
        {
            if (container == null) throw new ArgumentNullException("container");
            if (isChildScrollAllowed == null) throw new ArgumentNullException("isChildScrollAllowed");

            _container = container;
            _isChildScrollAllowed = isChildScrollAllowed;
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_MOUSEWHEEL)
            {
                Control child = FindChildUnderCursor();
                if (child != null && child.IsHandleCreated && _isChildScrollAllowed(child))
                {
                    ForwardWheel(child, m);
                    return;
                }
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Raises the child's wheel handling (its protected OnMouseWheel) with the message's delta,
        /// the high word of WParam.
        /// </summary>
        private static void ForwardWheel(Control child, Message m)
        {
            int delta = (short)((long)m.WParam >> 16);
            Point location = child.PointToClient(Cursor.Position);
            var args = new HandledMouseEventArgs(MouseButtons.None, 0, location.X, location.Y, delta);
            typeof(Control).GetMethod("OnMouseWheel", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(child, new object[] { args });
        }

        private Control FindChildUnderCursor()
        {
            Control parent = Control.FromHandle(Handle) ?? _container;
            Control found = null;
            while (parent != null)
            {
                Control child = parent.GetChildAtPoint(parent.PointToClient(Cursor.Position), GetChildAtPointSkip.Invisible);
                if (child == null) break;
                found = child;
                parent = child;
            }
            return found;
        }
    }
}
