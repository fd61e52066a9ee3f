using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A text box that records the key combination pressed in it and shows it as text, e.g.
    /// "Ctrl+Alt+K". Backspace or Delete without modifiers clears it.
    /// </summary>
    internal class HotkeyEditorTextbox : TextBox
    {
        private const string NoneText = "None";

        private Keys _keys;

        public event EventHandler HotkeyChanged;

        public HotkeyEditorTextbox()
        {
            ShortcutsEnabled = false;
            WordWrap = false;
            Text = NoneText;
        }

        /// <summary>
        /// The key code with its modifiers.
        /// </summary>
        [DefaultValue(Keys.None)]
        public Keys Keys
        {
            get { return _keys; }
            set
            {
                _keys = value;
                Text = GetKeysText(value);
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HotKey HotKey
        {
            get
            {
                Keys keyCode = _keys & Keys.KeyCode;
                if (keyCode == Keys.None) return HotKey.Empty;

                return new HotKey { KeyCode = keyCode, Control = (_keys & Keys.Control) != 0, Alt = (_keys & Keys.Alt) != 0, Shift = (_keys & Keys.Shift) != 0 };
            }
            set
            {
                if (value.IsEmpty)
                {
                    Keys = Keys.None;
                }
                else
                {
                    Keys = value.KeyCode | (value.Control ? Keys.Control : 0) | (value.Alt ? Keys.Alt : 0) | (value.Shift ? Keys.Shift : 0);
                }
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            e.Handled = true;
            e.SuppressKeyPress = true;

            switch (e.KeyCode)
            {
                case Keys.ShiftKey:
                case Keys.ControlKey:
                case Keys.Menu:
                    // Only modifiers so far: they are shown until a key completes the combination.
                    Text = GetKeysText(e.Modifiers);
                    return;

                case Keys.Back:
                case Keys.Delete:
                    if (e.Modifiers == Keys.None)
                    {
                        SetKeys(Keys.None);
                        return;
                    }
                    break;
            }
            SetKeys(e.KeyData);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Modifiers released without a key: the recorded combination is shown again.
            if ((e.KeyData & Keys.KeyCode) == Keys.None || e.Modifiers == Keys.None)
            {
                Text = GetKeysText(_keys);
            }
            base.OnKeyUp(e);
        }

        private void SetKeys(Keys keys)
        {
            bool changed = keys != _keys;
            Keys = keys;
            SelectionStart = Text.Length;
            if (changed) HotkeyChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The text of a key combination: "Ctrl+", "Shift+" and "Alt+" before the key; digits show
        /// as themselves. A combination with no key code ends with "+"; no keys at all is "None".
        /// </summary>
        internal static string GetKeysText(Keys keys)
        {
            if (keys == Keys.None) return NoneText;

            var text = new StringBuilder();
            if ((keys & Keys.Control) != 0) text.Append("Ctrl+");
            if ((keys & Keys.Shift) != 0) text.Append("Shift+");
            if ((keys & Keys.Alt) != 0) text.Append("Alt+");

            Keys keyCode = keys & Keys.KeyCode;
            if (keyCode >= Keys.D0 && keyCode <= Keys.D9)
            {
                text.Append((char)('0' + (keyCode - Keys.D0)));
            }
            else if (keyCode != Keys.None)
            {
                text.Append(keyCode);
            }
            return text.ToString();
        }
    }
}
