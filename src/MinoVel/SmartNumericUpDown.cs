using System;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// A NumericUpDown derived class which has a Text property which can be Integer (base 10) or Hexadecimal (base 16).
    /// </summary>
    internal class SmartNumericUpDown : JaldeNia.UI.NumericUpDownEx
    {
        /// <summary>
        /// Parses the typed Text into Value; bad input leaves the previous Value in place, and
        /// UserEdit is cleared in every case.
        /// </summary>
        protected void ParseEditText()
        {
            try
            {
                if (!(string.IsNullOrEmpty(Text)))
                {
                    // If the text is empty then leave Value as 0 by default.
                    if (!(Text.Length == 1 && (Text == "-")))
                    {

                        // Try parsing the user's test into either a Hex number or a regular number.

                        if (Hexadecimal)
                        {
                            // Hex text goes through Int32, so text beyond eight hex digits or out
                            // of Int32 range throws and is ignored.
                            this.Value = Constrain(RoundUserValue(Convert.ToDecimal(Convert.ToInt32(Text, 16))));
                        }
                        else
                        {
                            // The current culture is used here so the separators match the ones
                            // GetNumberText writes.
                            this.Value = Constrain(RoundUserValue(decimal.Parse(Text, System.Globalization.CultureInfo.CurrentCulture)));
                        }
                    }
                }
            }
            catch
            {
                // There should always be a valid Value (unlike Windows NumericUpDown control), so ignore bad user input.
            }
            finally
            {
                // Always respond to the Text.
                UserEdit = false;
            }
        }

        protected override void UpdateEditText()
        {
            // Synchronize the Value with the Text.
            if (UserEdit)
            {
                // The typed text must be parsed first, otherwise the reformat below would
                // overwrite it with the old Value.
                ParseEditText();
            }

            if (!(string.IsNullOrEmpty(Text)))
            {
                // A lone minus sign is left as typed so the user can keep entering a negative
                // number.
                if (!(Text.Length == 1 && (Text == "-")))
                {
                    ChangingText = true;

                    // Update Text representation of Value.
                    Text = GetNumberText(Value);
                }
            }
        }


        /// <summary>
        /// We override this function so that we can increment by the specified Increment instead of just 1.
        /// </summary>
        public override void UpButton()
        {
            // Keep track of the previous Value.
            decimal PreviousValue = GetCurrentDisplayValue();

            // Have the base class increment Value by 1.
            base.UpButton();

            // The value the base class just stepped is discarded and recomputed from the value
            // shown before the click.
            decimal NewValue = GetIncrementedValue(PreviousValue);
            if (NewValue != this.Value)
            {
                // Assigning only on a change avoids a second ValueChanged event.
                Value = NewValue;
            }

        }


        /// <summary>
        /// We override this function so that we can decrement by the specified Increment instead of just 1.
        /// </summary>
        public override void DownButton()
        {
            // Keep track of the previous Value.
            decimal PreviousValue = GetCurrentDisplayValue();

            // Have the base class decrement Value by 1.
            base.DownButton();

            decimal NewValue = GetDecrementedValue(PreviousValue);
            if (NewValue != this.Value)
            {
                Value = NewValue;
            }

        }


        private decimal GetIncrementedValue(decimal previousValue)
        {
            try
            {
                // An on-grid value steps a full Increment; an off-grid one snaps to the next
                // multiple, e.g. Increment 5: 7 becomes 10, 10 becomes 15.
                if (previousValue % Increment == 0)
                {
                    return Constrain(previousValue + Increment);
                }
                else
                {
                    // A negative remainder is moved up by Increment, so -7 goes to -10 + 5 = -5.
                    decimal Remainder = previousValue % Increment;
                    return Constrain(((previousValue - (Remainder < 0 ? Remainder + Increment : Remainder)) + Increment));
                }
            }
            catch (OverflowException)
            {
                // Decimal overflow near decimal.MaxValue falls back to Maximum.
                return Maximum;
            }
        }


        private decimal GetDecrementedValue(decimal previousValue)
        {
            try
            {
                // An off-grid value snaps down to a multiple, e.g. Increment 5: 7 becomes 5, 5
                // becomes 0; for -7 this yields -10.
                if (previousValue % Increment == 0)
                {
                    return Constrain(previousValue - Increment);
                }
                else
                {
                    decimal Remainder = previousValue % Increment;
                    return Constrain(previousValue - (Remainder < 0 ? Remainder + Increment : Remainder));
                }
            }
            catch (OverflowException)
            {
                return Minimum;
            }
        }



        /// <summary>
        /// Uses the typed text when the user is mid-edit, so a step starts from what is visible,
        /// not from the last committed Value.
        /// </summary>
        private decimal GetCurrentDisplayValue()
        {
            // Retrieve text of TextBox.
            if (UserEdit)
            {
                try
                {
                    if (!(string.IsNullOrEmpty(Text)))
                    {
                        // If the text is empty then leave Value as 0 by default.
                        if (!(Text.Length == 1 && (Text == "-")))
                        {

                            // Try parsing the user's test into either a Hex number or a regular number.

                            if (Hexadecimal)
                            {
                                return Constrain(RoundUserValue(Convert.ToDecimal(Convert.ToInt32(Text, 16))));
                            }
                            else
                            {
                                return Constrain(RoundUserValue(decimal.Parse(Text, System.Globalization.CultureInfo.CurrentCulture)));
                            }
                        }
                    }
                }
                catch
                {
                    return Value;
                }
            }

            return Value;
        }

        private int GetDecimalPlaces(decimal d)
        {
            // "d.ToString()" returns a number string always using the dot as the decimal separator and remove possible 
            // trailing zeros.
            // We can't use the thread culture decimal separator here because this algorithm is required to be culture-independent.
            string s = d.ToString(System.Globalization.CultureInfo.InvariantCulture).TrimEnd('0');
            // 1.2500 becomes "1.25" after trimming, giving 2 places; 100 has no dot, so it returns
            // 0 before its zeros can matter.
            int DecimalSeparatorIndex = s.IndexOf('.');
            if (DecimalSeparatorIndex < 0)
                return 0;

            return s.Length - DecimalSeparatorIndex - 1;
        }

        private decimal RoundUserValue(decimal value)
        {
            // If the decimal places is too much, we will round the value to make it more user friendly.
            if (GetDecimalPlaces(value) > DecimalPlaces)
                return Math.Round(value, DecimalPlaces);
            return value;
        }

        private decimal Constrain(decimal value)
        {
            if (value < Minimum)
                value = Minimum;

            if (value > Maximum)
                value = Maximum;
            
            return value;
        }


        private string GetNumberText(decimal num)
        {
            string Text;

            if (Hexadecimal)
            {
                // The cast drops any fractional part before formatting as uppercase hex.
                Text = ((long)num).ToString("X", System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                // Shows no more places than the value needs, e.g. 1.5 with DecimalPlaces 3 shows
                // "1.5".
                int DecimalPlacesToUse = Math.Min(GetDecimalPlaces(num), DecimalPlaces);
                Text = num.ToString((ThousandsSeparator ? "N" : "F") + DecimalPlacesToUse.ToString(System.Globalization.CultureInfo.CurrentCulture), System.Globalization.CultureInfo.CurrentCulture);
            }

            return Text;
        }
    }
}
