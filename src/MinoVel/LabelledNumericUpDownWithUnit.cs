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
            get { return WordMeasurementValue.Parse(_editor.Text, null); }
            set { _editor.Text = value.ToString(); }
        }
    }
}
