using System;
using System.Reflection;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A combo box whose drop-down part is a control of its own (DropDownControl) shown in a
    /// pop-up under the box instead of the list.
    /// </summary>
    internal class PopupComboBox : ComboBox
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// The pop-up that hosts the drop-down control; it closes when it loses the focus.
        /// </summary>
        internal class Popup : ToolStripDropDown
        {
            public Popup(Control content)
            {
                AutoSize = false;
                Padding = Padding.Empty;
                Margin = Padding.Empty;
                var host = new ToolStripControlHost(content) { AutoSize = false, Padding = Padding.Empty, Margin = Padding.Empty };
                Items.Add(host);
                Size = content.Size;
                Resize += (sender, e) => host.Size = content.Size = ClientSize;
            }

            /// <summary>
            /// Mono's Close leaves a closed drop-down as the application's keyboard capture (only
            /// its internal Dismiss lets go), so keys meant for other windows are dropped and, once
            /// the pop-up is disposed with its form, the next click throws from the message loop.
            /// The capture is let go here; .NET has no such property and closes cleanly.
            /// </summary>
            protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
            {
                base.OnClosed(e);
                var capture = typeof(Application).GetProperty("KeyboardCapture", BindingFlags.NonPublic | BindingFlags.Static);
                if (capture != null && capture.GetValue(null) == this)
                    typeof(ToolStrip).GetProperty("KeyboardActive", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, false);
            }
        }

        private Control _dropDownControl;

        public Control DropDownControl
        {
            get { return _dropDownControl; }
            set
            {
                if (DropDownPart != null) DropDownPart.Dispose();
                _dropDownControl = value;
                DropDownPart = value == null ? null : new Popup(value);
            }
        }

        public Popup DropDownPart { get; private set; }

        public void ShowDropDown()
        {
            if (DropDownPart == null || DropDownPart.Visible) return;

            OnDropDown(EventArgs.Empty);
            DropDownPart.Show(this, 0, Height);
            _dropDownControl.Focus();
        }

        public void HideDropDown()
        {
            if (DropDownPart != null) DropDownPart.Close();
        }

        protected override void WndProc(ref Message m)
        {
            // A click opens the pop-up in place of the combo box's own list.
            if ((m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK) && DropDownPart != null)
            {
                Focus();
                ShowDropDown();
                return;
            }
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && DropDownPart != null) DropDownPart.Dispose();
            base.Dispose(disposing);
        }
    }
}
