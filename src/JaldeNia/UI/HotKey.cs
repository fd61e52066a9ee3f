/*
 * Represents a key plus Ctrl, Alt and Shift flags as a value type with two text forms. One is the
 * persisted form, which ToPersistableString writes and TryLoadFromPersistableString reads back;
 * the other is the SendKeys form from GetSendKeysCode. The string constructor and ToString go
 * through the persistence methods, and equality and hashing compare all four fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JaldeNia.UI
{
    /// <summary>
    /// A key with its Ctrl, Alt and Shift modifiers. Its persisted text is the shortcut text of
    /// the keyboard shortcuts ("Ctrl+Shift+K", digits as "0".."9", other keys by their
    /// <see cref="Keys"/> name); a hot key without a key is empty and persists as "".
    /// </summary>
    internal struct HotKey : IEquatable<HotKey>
    {
        /// <summary>
        /// The default value, with no key and no modifiers; failed reads and Reset also produce it.
        /// </summary>
        public static readonly HotKey Empty = new HotKey();

        private const string CtrlText = "Ctrl";
        private const string AltText = "Alt";
        private const string ShiftText = "Shift";

        /// <summary>
        /// SendKeys names for keys outside the letter, digit and function-key ranges; keys that
        /// have a meaning in SendKeys syntax are wrapped in braces.
        /// </summary>
        private static readonly Dictionary<Keys, string> _sendKeysNames = new Dictionary<Keys, string>
        {
            { Keys.Return, "{ENTER}" }, { Keys.Tab, "{TAB}" }, { Keys.Escape, "{ESC}" }, { Keys.Back, "{BACKSPACE}" },
            { Keys.Delete, "{DEL}" }, { Keys.Insert, "{INS}" }, { Keys.Home, "{HOME}" }, { Keys.End, "{END}" },
            { Keys.Prior, "{PGUP}" }, { Keys.Next, "{PGDN}" }, { Keys.Up, "{UP}" }, { Keys.Down, "{DOWN}" },
            { Keys.Left, "{LEFT}" }, { Keys.Right, "{RIGHT}" }, { Keys.Space, " " }, { Keys.Pause, "{BREAK}" },
            { Keys.Scroll, "{SCROLLLOCK}" }, { Keys.Add, "{ADD}" }, { Keys.Subtract, "{SUBTRACT}" },
            { Keys.Multiply, "{MULTIPLY}" }, { Keys.Divide, "{DIVIDE}" }, { Keys.Decimal, "." },
            { Keys.Oemcomma, "," }, { Keys.OemPeriod, "." }, { Keys.OemMinus, "-" }, { Keys.Oemplus, "=" },
            { Keys.OemQuestion, "/" }, { Keys.OemSemicolon, ";" }, { Keys.OemQuotes, "'" }, { Keys.OemPipe, "\\" },
            { Keys.OemOpenBrackets, "{[}" }, { Keys.OemCloseBrackets, "{]}" }, { Keys.Oemtilde, "`" }
        };

        /// <summary>
        /// Reads a persisted hot key; text that cannot be read gives an empty hot key.
        /// </summary>
        public HotKey(string persistedText) : this()
        {
            // The : this() call gives every auto-property its default first, so a failed read
            // leaves the value equal to Empty.
            HotKey hotKey;
            if (TryLoadFromPersistableString(persistedText, out hotKey))
            {
                this = hotKey;
            }
        }

        public Keys KeyCode { get; set; }

        public bool Control { get; set; }

        public bool Alt { get; set; }

        public bool Shift { get; set; }

        public bool IsEmpty
        {
            // Only the key counts here, so a value with modifiers but no key is still empty and
            // persists as "".
            get { return KeyCode == Keys.None; }
        }

        public void Reset()
        {
            this = Empty;
        }

        public string ToPersistableString()
        {
            if (IsEmpty)
            {
                return string.Empty;
            }
            var parts = new List<string>(4);
            if (Control) parts.Add(CtrlText);
            if (Alt) parts.Add(AltText);
            if (Shift) parts.Add(ShiftText);
            // Top-row digits are written as the digit itself because their Keys names are D0..D9.
            // For example, Ctrl+Shift with Keys.D5 gives "Ctrl+Shift+5".
            parts.Add(KeyCode >= Keys.D0 && KeyCode <= Keys.D9 ? ((char)('0' + (KeyCode - Keys.D0))).ToString() : KeyCode.ToString());
            return string.Join("+", parts);
        }

        /// <summary>
        /// Reads text written by ToPersistableString (modifier names in any case and order); empty
        /// text gives an empty hot key. False for text that names no known key.
        /// </summary>
        public static bool TryLoadFromPersistableString(string text, out HotKey hotKey)
        {
            // hotKey is set first so that the out value is Empty on every false return.
            hotKey = Empty;
            if (text == null)
            {
                return false;
            }
            text = text.Trim();
            if (text.Length == 0)
            {
                return true;
            }
            string[] parts = text.Split('+');
            var result = new HotKey();
            // Every part except the last must be a modifier name. Repeats such as "Ctrl+Ctrl+K"
            // are accepted, and any other word fails the read.
            for (int i = 0; i < parts.Length - 1; i++)
            {
                string part = parts[i].Trim();
                if (string.Equals(part, CtrlText, StringComparison.OrdinalIgnoreCase)) result.Control = true;
                else if (string.Equals(part, AltText, StringComparison.OrdinalIgnoreCase)) result.Alt = true;
                else if (string.Equals(part, ShiftText, StringComparison.OrdinalIgnoreCase)) result.Shift = true;
                else return false;
            }
            string keyText = parts[parts.Length - 1].Trim();
            Keys key;
            if (keyText.Length == 1 && keyText[0] >= '0' && keyText[0] <= '9')
            {
                // A single digit maps back to D0..D9, mirroring ToPersistableString.
                key = Keys.D0 + (keyText[0] - '0');
            }
            else if (keyText.Length == 0 || char.IsDigit(keyText[0]) || !Enum.TryParse(keyText, true, out key)
                || (key & Keys.Modifiers) != 0 || key == Keys.None)
            {
                // Reached for an empty last part (as in "Ctrl+"), for an unknown name, for a
                // modifier flag such as "Control" used as the key, and for None. It is also
                // reached for text starting with a digit, which keeps Enum.TryParse from reading
                // numbers as key values.
                return false;
            }
            result.KeyCode = key;
            hotKey = result;
            return true;
        }

        /// <summary>
        /// The key sequence for SendKeys ("^+k" for Ctrl+Shift+K); empty for an empty hot key or
        /// a key that SendKeys cannot name.
        /// </summary>
        public string GetSendKeysCode()
        {
            string key;
            if (KeyCode >= Keys.A && KeyCode <= Keys.Z)
            {
                key = ((char)('a' + (KeyCode - Keys.A))).ToString();
            }
            else if (KeyCode >= Keys.D0 && KeyCode <= Keys.D9)
            {
                key = ((char)('0' + (KeyCode - Keys.D0))).ToString();
            }
            else if (KeyCode >= Keys.NumPad0 && KeyCode <= Keys.NumPad9)
            {
                // Number-pad digits send the same character as top-row digits.
                key = ((char)('0' + (KeyCode - Keys.NumPad0))).ToString();
            }
            else if (KeyCode >= Keys.F1 && KeyCode <= Keys.F16)
            {
                // Function keys are consecutive, so F5 gives 5 and "{F5}".
                key = "{F" + (KeyCode - Keys.F1 + 1) + "}";
            }
            else if (!_sendKeysNames.TryGetValue(KeyCode, out key))
            {
                return string.Empty;
            }
            // The modifier prefixes always come in the order ^ % +; for example, Ctrl+Alt+Delete
            // gives "^%{DEL}".
            return (Control ? "^" : "") + (Alt ? "%" : "") + (Shift ? "+" : "") + key;
        }

        public bool Equals(HotKey other)
        {
            return KeyCode == other.KeyCode && Control == other.Control && Alt == other.Alt && Shift == other.Shift;
        }

        public override bool Equals(object obj)
        {
            return obj is HotKey && Equals((HotKey)obj);
        }

        public override int GetHashCode()
        {
            // The key fills the bits above the three modifier flags; for example, Ctrl+Shift+K is
            // (75 << 3) | 4 | 1 = 605.
            return ((int)KeyCode << 3) | (Control ? 4 : 0) | (Alt ? 2 : 0) | (Shift ? 1 : 0);
        }

        public static bool operator ==(HotKey left, HotKey right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(HotKey left, HotKey right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            return ToPersistableString();
        }
    }
}
