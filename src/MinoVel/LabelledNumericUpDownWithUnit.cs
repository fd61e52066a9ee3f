namespace MinoVel
{
    /// <summary>
    /// A labelled number box with a unit (NumericUpDownWithUnit) that edits a
    /// WordMeasurementValue through its text.
    /// </summary>
    internal class LabelledNumericUpDownWithUnit : LabelledControlBase
    {
        private readonly NumericUpDownWithUnit _editor;

        public LabelledNumericUpDownWithUnit() : this(new NumericUpDownWithUnit())
        {
        }

        private LabelledNumericUpDownWithUnit(NumericUpDownWithUnit editor) : base(editor)
        {
            _editor = editor;
            _editor.Minimum = -1000000;
            _editor.Maximum = 1000000;
            _editor.DecimalPlaces = 2;
        }

        public string Units
        {
            get { return _editor.Units; }
            set { _editor.Units = value; }
        }

        public string UnitReplacementTable
        {
            get { return _editor.UnitReplacementTable; }
            set { _editor.UnitReplacementTable = value; }
        }

        public WordMeasurementValue Value
        {
            get { return ParseMeasurement(_editor, Units); }
            set { _editor.Text = value.ToString(); }
        }

        /// <summary>
        /// The measurement a number box shows; a number without a unit takes the first of the
        /// units ("pt" without any), and text that is no number gives zero.
        /// </summary>
        internal static WordMeasurementValue ParseMeasurement(NumericUpDownWithUnit editor, string units)
        {
            string firstUnit = string.IsNullOrEmpty(units) ? "pt" : units.Split('|')[0].Trim();
            foreach (string text in new[] { editor.Text, editor.Text.Trim() + " " + firstUnit, editor.Value + " " + firstUnit })
            {
                try
                {
                    return WordMeasurementValue.Parse(text, null);
                }
                catch (System.FormatException)
                {
                }
            }
            return WordMeasurementValue.Zero;
        }
    }
}
