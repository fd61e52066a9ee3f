/*
 * A numeric up-down control that shows a unit next to its value and accepts numbers typed with or
 * without a unit. Units is a '|'-separated list whose first entry is the default.
 * UnitReplacementTable maps other typed units to units to show. When the text is validated,
 * ParseEditText strips unit and letter runs, parses and clamps the number, then UpdateEditText
 * rebuilds the text as the value plus the unit found in the old text. Keystrokes are filtered so
 * that letters get through only when units are set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JaldeNia.UI;

namespace MinoVel
{
    class NumericUpDownWithUnit : NumericUpDownEx
    {
        /// <summary>
        /// Native beep that Beep plays when a keystroke is rejected.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "MessageBeep", ExactSpelling = true)]
        static extern bool MessageBeep(uint type);

        /// <summary>
        /// Sound types passed to MessageBeep; this class only ever plays OK.
        /// </summary>
        enum BeepType : uint
        {
            SimpleBeep = 0xFFFFFFFF,
            OK = 0x00000000,
            Question = 0x00000020,
            Exclamation = 0x00000030,
            Asterisk = 0x00000040,
        }

        private string _units;
        /// <summary>
        /// Non-blank Units entries in their given order, with index 0 as the default unit; null
        /// when Units is null.
        /// </summary>
        private List<string> _unitList;
        private string _unitReplacementTable;
        /// <summary>
        /// Case-insensitive map from a typed unit to the unit to display, rebuilt from scratch on
        /// every UnitReplacementTable set.
        /// </summary>
        private Dictionary<string, string> _unitReplacementTableDictionary;
        private bool _unitBeforeNumber;

        public string Units
        {
            get
            {
                return _units;
            }
            set
            {
                if (value != null)
                {
                    _units = value.Trim();
                    // Entries are not trimmed one by one: "mm | cm" yields "mm " and " cm", while
                    // blank entries such as the trailing one in "mm|cm|" are dropped.
                    _unitList = _units.Split('|').Where(u => !string.IsNullOrWhiteSpace(u)).ToList();
                }
                else
                {
                    _units = null;
                    _unitList = null;
                }
                // Re-renders at once so the new default unit or position shows without waiting for
                // an edit.
                UpdateEditText();
            }
        }

        public string UnitReplacementTable 
        {
            get
            {
                return _unitReplacementTable;
            }
            set
            {
                _unitReplacementTable = value;
                // A fresh dictionary is created before the empty check, so setting null or ""
                // clears earlier mappings.
                _unitReplacementTableDictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                if (string.IsNullOrEmpty(_unitReplacementTable))
                {
                    return;
                }
                // Expected shape is "inch|in; foot|ft": pairs split on ',' or ';', key and value
                // on '|', with any third part ignored.
                string[] unitReplacementsArray = _unitReplacementTable.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string unitReplacement in unitReplacementsArray)
                {
                    string[] keyValue = unitReplacement.Split('|');
                    if (keyValue.Length >= 2)
                    {
                        string userUnit = keyValue[0].Trim();
                        string newUnit = keyValue[1].Trim();
                        if (userUnit != string.Empty && newUnit != string.Empty)
                            _unitReplacementTableDictionary.Add(userUnit, newUnit);
                    }
                }
            }
        }

        public bool UnitBeforeNumber
        {
            get
            {
                return _unitBeforeNumber;
            }
            set
            {
                _unitBeforeNumber = value;
                UpdateEditText();
            }
        }

        /// <summary>
        /// Chooses the unit to show by searching the current text for any listed unit or
        /// replacement key. A match is shown in its listed spelling or as its mapped unit;
        /// otherwise the first unit is used.
        /// </summary>
        protected override void UpdateEditText()
        {
            if (HasUnits())
            {
                string unitToUse;
                string editUnit = GetFirstUnit();
                // Put units into a single regex, something like this: "(tdot|TDoT)"
                List<string> searchUnitList = new List<string>(_unitList);
                if (_unitReplacementTableDictionary != null && _unitReplacementTableDictionary.Count > 0)
                {
                    searchUnitList.AddRange(_unitReplacementTableDictionary.Keys);
                }
                // Regex.Escape makes units such as "m/s" or "%" match literally inside the
                // alternation.
                string searchUnits = string.Join("|", searchUnitList.Select(Regex.Escape));
                // The lookarounds require a word boundary or digit on both sides: "5mm" and "5 mm"
                // match "mm", but "mmx" does not. With units "m|mm" and text "5mm", "m" fails the
                // lookahead, so "mm" matches.
                Regex regex = new Regex(string.Format(@"(?<=\b|\d)({0})(?=\b|\d)", searchUnits), RegexOptions.IgnoreCase);
                Match match = regex.Match(Text);
                if (match.Success)
                {
                    unitToUse = match.Value;
                    string unit;
                    // Restores the listed casing, so typing "MM" against the list "mm" shows "mm".
                    unit = _unitList.Find((u) => { return string.Equals(u, unitToUse, StringComparison.OrdinalIgnoreCase); });
                    if (unit != null)
                    {
                        unitToUse = unit; //let's use the good case for our unit
                    }
                    else
                    {
                        //replace if we have some
                        if (_unitReplacementTableDictionary != null && _unitReplacementTableDictionary.Count > 0)
                        {
                            //search the key in a case insensetive mode
                            string newUnit;
                            // For example, with the table "inch|in", typing "12 Inch" shows "12
                            // in".
                            if (_unitReplacementTableDictionary.TryGetValue(unitToUse, out newUnit))
                            {
                                unitToUse = newUnit;
                            }
                            else
                            {
                                unitToUse = editUnit;
                            }
                        }
                        else
                        {
                            unitToUse = editUnit;
                        }
                    }
                }
                else
                {
                    // No unit in the text, as after a bare "12", so the default unit is appended.
                    unitToUse = editUnit;
                }

                if (UnitBeforeNumber)
                {
                    // Value uses decimal's default current-culture format, so 12.5 with "mm" and
                    // this flag set gives "mm 12.5".
                    Text = $"{unitToUse} {Value}";
                }
                else
                {
                    Text = $"{Value} {unitToUse}";
                }
            }
            else
            {
                // Without units the base class formats the text.
                base.UpdateEditText();
            }
        }

        /// <summary>
        /// Parsing must come first; rebuilding the text first would overwrite the user's edit with
        /// the old Value.
        /// </summary>
        protected override void ValidateEditText()
        {
            ParseEditText();
            UpdateEditText();
        }

        protected void ParseEditText()
        {
            try
            {
                string str;
                if (HasUnits())
                {
                    string allUnits = string.Join("|", _unitList.Select(Regex.Escape));
                    // Removes listed units and any other run of letters, so "12.5 mm" and
                    // "12.5xyz" both leave "12.5".
                    Regex regex = new Regex(string.Format(@"(?<=\b|\d)({0}|\p{{L}}+)(?=\b|\d)", allUnits));
                    str = regex.Replace(Text, "").Trim();
                } else {
                    // Without units, takes the first run of characters that are none of '(', '?',
                    // '!' or ')'.
                    Match match = Regex.Match(Text, @"[^(?!)]+");
                    if (match.Success)
                        str = match.Value;
                    else
                        return;
                }
                if (!string.IsNullOrEmpty(str))
                {
                    // A lone "-", as typed at the start of a negative number, is skipped so Value
                    // keeps its previous value.
                    if (str.Length != 1 || str != "-")
                    {
                        if (Hexadecimal)
                        {
                            // Hex text is read as a 32-bit integer, so "1F" becomes 31.
                            Value = Constrain(Convert.ToDecimal(Convert.ToInt32(str, 16)));
                        }
                        else
                        {
                            // Format or overflow errors land in the empty catch, which leaves
                            // Value unchanged.
                            Value = Constrain(decimal.Parse(str, CultureInfo.CurrentCulture));
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Cleared whether or not parsing succeeded.
                UserEdit = false;
            }
        }

        /// <summary>
        /// Clamps into [Minimum, Maximum]; with 0 and 100, 150 becomes 100 and -5 becomes 0.
        /// </summary>
        private decimal Constrain(decimal value)
        {
            if (value < Minimum)
            {
                value = Minimum;
            }
            if (value > Maximum)
            {
                value = Maximum;
            }
            return value;
        }

        protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
        {
            NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;
            string decimalSeparator = nfi.NumberDecimalSeparator;
            string groupSeparator = nfi.NumberGroupSeparator;
            string negativeSign = nfi.NegativeSign;

            string keyInput = e.KeyChar.ToString();

            // Accepted characters are left unhandled so the text box inserts them. Space is
            // allowed so the user can type "5 mm".
            if (Char.IsDigit(e.KeyChar)
                // Digits are OK
                || keyInput.Equals(decimalSeparator) || keyInput.Equals(groupSeparator)
                // Decimal separator is OK
                || keyInput.Equals(negativeSign)
                // Negative sign is OK
                || e.KeyChar == '\b'
                // Backspace key is OK
                || e.KeyChar == ' '
                // Space is OK
                )
            {
            }
            else
            {
                // In hexadecimal mode the letters a to f are accepted in either case.
                if (Hexadecimal && ('a' <= e.KeyChar && e.KeyChar <= 'f'
                    || 'A' <= e.KeyChar && e.KeyChar <= 'F'))
                {
                    return;
                }

                // Block control key combinations (such as Ctrl-V)
                if ((ModifierKeys & (Keys.Control | Keys.Alt)) == 0)
                {
                    // Unit can contain letters
                    if (!(HasUnits() && Char.IsLetter(e.KeyChar)))
                    {
                        // Only reached without Ctrl or Alt held, so shortcuts such as Ctrl-V pass
                        // through. Any other character, except a letter while units are set, is
                        // swallowed with a beep.
                        e.Handled = true;
                        Beep(BeepType.OK);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the default unit, or an empty string when there are no units.
        /// </summary>
        private string GetFirstUnit()
        {
            if (!HasUnits())
            {
                return string.Empty;
            }

            return _unitList[0];
        }

        /// <summary>
        /// Units set to "|" yields an empty list, so this is false and the control behaves as a
        /// plain number box.
        /// </summary>
        private bool HasUnits()
        {
            return _unitList != null && _unitList.Count > 0;
        }

        /// <summary>
        /// Casts the enum to the native flag value expected by MessageBeep.
        /// </summary>
        private void Beep(BeepType type)
        {
            MessageBeep((uint)type);
        }
    }
}
