using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// A keyboard shortcut of the add-in's own (built-in shortcuts, the extended hot key dialogue):
    /// a main key from a fixed list with Ctrl, Alt, Shift and Windows modifiers. Its persisted form,
    /// such as "Ctrl+Shift+F5", is also the ShortcutText an ADXKeyboardShortcut is given, written
    /// as HotKey writes it (digits as "0".."9", other keys by their Keys name).
    /// </summary>
    internal struct HotKeyEx
    {
        private const char Separator = '+';
        private const string CtrlText = "Ctrl", AltText = "Alt", ShiftText = "Shift", WinText = "Win";

        private static List<Tuple<Keys, string>> _readableKeyCodes;

        public HotKeyEx(Keys keyCode, bool control, bool alt, bool shift, bool win)
        {
            KeyCode = keyCode & Keys.KeyCode;
            Control = control;
            Alt = alt;
            Shift = shift;
            Win = win;
        }

        public Keys KeyCode { get; }
        public bool Control { get; }
        public bool Alt { get; }
        public bool Shift { get; }
        public bool Win { get; }

        /// <summary>True without a main key, whatever the modifiers.</summary>
        public bool IsEmpty
        {
            get { return KeyCode == Keys.None; }
        }

        /// <summary>True when the main key is one of GetSupportedReadableKeyCodes.</summary>
        public bool IsValidKeyCode
        {
            get
            {
                var keyCode = KeyCode;
                return GetReadableKeyCodes().Any(k => k.Item1 == keyCode);
            }
        }

        public bool HasModifiers
        {
            get { return Control || Alt || Shift || Win; }
        }

        /// <summary>
        /// True for a main key that types a character (letters, digits, space): without Ctrl it
        /// would reach the document as text or, with Alt alone, open the ribbon's key tips.
        /// </summary>
        public bool IsCharacterKey
        {
            get
            {
                return (KeyCode >= Keys.A && KeyCode <= Keys.Z) || (KeyCode >= Keys.D0 && KeyCode <= Keys.D9)
                    || (KeyCode >= Keys.NumPad0 && KeyCode <= Keys.NumPad9) || KeyCode == Keys.Space;
            }
        }

        /// <summary>
        /// The main keys a shortcut can use, each with the text shown for it.
        /// </summary>
        public static IEnumerable<Tuple<Keys, string>> GetSupportedReadableKeyCodes()
        {
            return GetReadableKeyCodes().AsReadOnly();
        }

        private static List<Tuple<Keys, string>> GetReadableKeyCodes()
        {
            if (_readableKeyCodes == null)
            {
                var list = new List<Tuple<Keys, string>>();
                for (var k = Keys.A; k <= Keys.Z; k++) list.Add(Tuple.Create(k, k.ToString()));
                for (var k = Keys.D0; k <= Keys.D9; k++) list.Add(Tuple.Create(k, ((int)(k - Keys.D0)).ToString()));
                for (var k = Keys.F1; k <= Keys.F12; k++) list.Add(Tuple.Create(k, k.ToString()));
                for (var k = Keys.NumPad0; k <= Keys.NumPad9; k++) list.Add(Tuple.Create(k, "Num " + (int)(k - Keys.NumPad0)));
                list.Add(Tuple.Create(Keys.Space, "Space"));
                list.Add(Tuple.Create(Keys.Insert, "Insert"));
                list.Add(Tuple.Create(Keys.Delete, "Delete"));
                list.Add(Tuple.Create(Keys.Home, "Home"));
                list.Add(Tuple.Create(Keys.End, "End"));
                list.Add(Tuple.Create(Keys.PageUp, "Page Up"));
                list.Add(Tuple.Create(Keys.PageDown, "Page Down"));
                list.Add(Tuple.Create(Keys.Left, "Left"));
                list.Add(Tuple.Create(Keys.Right, "Right"));
                list.Add(Tuple.Create(Keys.Up, "Up"));
                list.Add(Tuple.Create(Keys.Down, "Down"));
                _readableKeyCodes = list;
            }
            return _readableKeyCodes;
        }

        /// <summary>
        /// The modifiers in the order Ctrl, Alt, Shift, Win, then the main key's text, joined by
        /// '+'; an empty hot key gives "".
        /// </summary>
        public string ToPersistableString()
        {
            if (IsEmpty) return string.Empty;

            var parts = new List<string>(5);
            if (Control) parts.Add(CtrlText);
            if (Alt) parts.Add(AltText);
            if (Shift) parts.Add(ShiftText);
            if (Win) parts.Add(WinText);
            parts.Add(KeyCode >= Keys.D0 && KeyCode <= Keys.D9 ? ((int)(KeyCode - Keys.D0)).ToString() : KeyCode.ToString());
            return string.Join(Separator.ToString(), parts);
        }

        /// <summary>
        /// Reads a persisted hot key (modifiers in any order, case ignored); "" gives an empty hot
        /// key. False for text whose last part is no key or whose other parts are no modifiers.
        /// </summary>
        public static bool TryParse(string text, out HotKeyEx hotKey)
        {
            hotKey = default(HotKeyEx);
            if (text == null) return false;
            if (text.Trim().Length == 0) return true;

            var parts = text.Split(Separator).Select(p => p.Trim()).ToArray();
            bool control = false, alt = false, shift = false, win = false;
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (string.Equals(parts[i], CtrlText, StringComparison.OrdinalIgnoreCase)) control = true;
                else if (string.Equals(parts[i], AltText, StringComparison.OrdinalIgnoreCase)) alt = true;
                else if (string.Equals(parts[i], ShiftText, StringComparison.OrdinalIgnoreCase)) shift = true;
                else if (string.Equals(parts[i], WinText, StringComparison.OrdinalIgnoreCase)) win = true;
                else return false;
            }

            var keyText = parts[parts.Length - 1];
            Keys keyCode;
            if (keyText.Length == 1 && char.IsDigit(keyText[0]))
                keyCode = Keys.D0 + (keyText[0] - '0');
            else if (!Enum.TryParse(keyText, true, out keyCode) || keyCode == Keys.None || (keyCode & ~Keys.KeyCode) != 0)
                return false;

            hotKey = new HotKeyEx(keyCode, control, alt, shift, win);
            return true;
        }

        public override string ToString()
        {
            return ToPersistableString();
        }
    }
}
