namespace MinoVel
{
    internal partial class HideUnhideTableColConditionIndexesDlg
    {
        /// <summary>
        /// The dialogue for a new condition: column 1 as the exact index, columns 1 to the table
        /// options' default column count as the range; the range option can be turned off.
        /// </summary>
        public HideUnhideTableColConditionIndexesDlg(int defaultTableColumnCount, bool canSelectColumnRange)
            : this(1, defaultTableColumnCount, true)
        {
            optColumnIndexRange.Enabled = canSelectColumnRange;
        }
    }
}
