using System;
using System.Linq;
using JaldeNia.Strings;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// <para>Represents a parameterized switch in a Word field's code: any sequence of
    /// characters that begins with a backslash and is not a formatting switch.</para>
    /// </summary>
    /// <remarks><para>Examples of parameterized switches:</para>
    /// <para><c>{ REF \p \h }</c>.</para>
    /// <para><c>{ INCLUDEPICTURE "http://www.contoso.com/" \l "v4.1:name=TW00624716Site!Sitecat:^graphics/PowerPointLogo.png" \* MERGEFORMAT \d \l \m }</c></para></remarks>
    internal sealed class WordFieldElementParameterizedSwitch
        : WordFieldElementBase
    {
        #region Private data members

        private IWordFieldCodeElement _argument;
        private string _name;

        #endregion Private data members

        #region Construction

        /// <summary>
        /// Constructs a new WordFieldElementParameterizedSwitch instance with
        /// no name, a 0 <see cref="Start"/>, a 0
        /// <see cref="End"/> and null <see cref="Text"/>.
        /// </summary>
        public WordFieldElementParameterizedSwitch()
        {
        }

        /// <summary>
        /// Constructs a new WordFieldElementParameterizedSwitch instance and parses
        /// start, end and text properties from the given information.
        /// </summary>
        public WordFieldElementParameterizedSwitch(int start, int end, string text)
        {
            // Start must be set before GetArgument, because the offset below uses the same start
            // to move the argument into field-code positions.
            Start = start;
            End = end;
            Text = text;
            // Only the first two characters of the trimmed text are used, so a longer switch such
            // as "\ab" yields the name "a".
            Name = GetName(text);
            Argument = GetArgument(text);
            if (Argument != null)
            {
                // The argument's positions are relative to this switch's text; adding start makes
                // them absolute. For example, 4 becomes 24 when start is 20.
                OffsetStartEndPositions(Argument, start);
            }
        }

        /// <summary>
        /// Constructs a new WordFieldElementParameterizedSwitch instance with the given
        /// name, start, end, text and argument properties.
        /// </summary>
        public WordFieldElementParameterizedSwitch(string name, int start, int end, string text, IWordFieldCodeElement argument)
        {
            // This overload does not offset the argument, so the caller must pass absolute
            // positions.
            Start = start;
            End = end;
            Text = text;
            Name = name;
            Argument = argument;
        }

        #endregion Construction

        #region Type

        /// <summary>
        /// Gets the <see cref="WordFieldElementType.ParameterizedSwitch"/> value for
        /// this instance.
        /// </summary>
        public override WordFieldElementType Type
        {
            get { return WordFieldElementType.ParameterizedSwitch; }
        }

        /// <summary>
        /// Gets and sets the name of the parameterized switch. No validation on the
        /// name is performed. Names begin with the backslash character and need not
        /// be unique in the field code.
        /// </summary>
        public string Name
        {
            // The getter never returns null; a null name reads back as empty.
            get { return _name ?? string.Empty; }
            set { _name = (value == null) ? string.Empty : value; }
        }

        #endregion Type

        #region Arguments and Parameters

        /// <summary>
        /// Gets and sets the argument to the switch. The argument, if specified, must
        /// be of type <see cref="WordFieldElementType.SimpleArgument"/> or
        /// <see cref="WordFieldElementType.ComplexArgument"/>.
        /// Retrieves or sets the value null to indicate no argument was supplied.
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">Thrown if attempting to set
        /// the argument to an instance that is neither null nor of type
        /// <see cref="WordFieldElementType.SimpleArgument"/> nor
        /// <see cref="WordFieldElementType.ComplexArgument"/>.</exception>
        public IWordFieldCodeElement Argument
        {
            get { return _argument; }
            set
            {
                // Null is allowed and means no argument; any element other than a simple or
                // complex argument throws.
                if (value != null
                    && value.Type != WordFieldElementType.SimpleArgument
                    && value.Type != WordFieldElementType.ComplexArgument)
                    throw new ArgumentOutOfRangeException("value", "An argument to a parameterized switch must of type SimpleArgument or ComplexArgument");
                _argument = value;
            }
        }

        #endregion Arguments and Parameters

        #region Parsing

        /// <summary>
        /// Pulls the name out of the given text
        /// </summary>
        private string GetName(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            // Trimming lets text that begins with whitespace still yield the character after the
            // backslash.
            text = text.Trim();

            string name = StringHelpers.SubstringOrRemainder(text, 0, 2);
            // The backslash is stripped, so for "\h" the stored name is "h" and not "\h".
            if (name.StartsWith(@"\"))
                name = name.Remove(0, 1);
            return name;
        }

        #endregion Parsing
    }
}
