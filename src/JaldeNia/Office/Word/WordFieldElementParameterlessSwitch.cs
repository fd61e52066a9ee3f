namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Represents a parameterless switch in a field code; any string in the field code
    /// of the form <c>\c</c> where <c>c</c> is some arbitrary character (the same not
    /// including whitespace and backslashes). For example, if we have the field code
    /// <c>{ NUMPAGES \f * upper }</c>, then <c>\f</c> might be considered a
    /// parameterless switch.
    /// </summary>
    internal sealed class WordFieldElementParameterlessSwitch
        : WordFieldElementBase
    {
        #region Private data members

        private string _name;

        #endregion Private data members

        #region Construction

        /// <summary>
        /// Constructs a new WordFieldElementParameterlessSwitch instance with
        /// no name, a 0 <see cref="Start"/>, a 0
        /// <see cref="End"/> and null <see cref="Text"/>.
        /// </summary>
        public WordFieldElementParameterlessSwitch()
        {
        }

        /// <summary>
        /// Constructs a new WordFieldElementParameterlessSwitch instance and
        /// initializes its name, start, end and text property with the given
        /// information.
        /// </summary>
        public WordFieldElementParameterlessSwitch(string name, int start, int end, string text)
        {
            // The name is not derived from text here, so Name and Text can disagree if the caller
            // passes values that do not match.
            Start = start;
            End = end;
            Text = text;
            Name = name;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the <see cref="WordFieldElementType.ParameterlessSwitch"/> for
        /// this instance.
        /// </summary>
        public override WordFieldElementType Type
        {
            get { return WordFieldElementType.ParameterlessSwitch; }
        }

        /// <summary>
        /// Gets and sets the name of the parameterless switch; no validation
        /// is performed on the name to determine if it is legal, and multiple
        /// parameterless switches with the same name need not be unique in a
        /// field code.
        /// </summary>
        public string Name
        {
            // A null value is normalised to empty, so callers can compare Name without a null
            // check.
            get { return _name ?? string.Empty; }
            set { _name = value == null ? string.Empty : value; }
        }

        #endregion Properties
    }
}
