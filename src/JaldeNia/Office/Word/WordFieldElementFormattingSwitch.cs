using System;
using JaldeNia.Strings;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// <para>Represents a formatting switch in a Word field's code: any sequence of
    /// characters that begins with a backslash and is not a parameterized switch.</para>
    /// </summary>
    /// <remarks><para>Examples of formatting switches:</para>
    /// <para><c>{ MERGEFIELD LastName \*Upper \* MERGEFORMAT }</c>.</para>
    /// <para><c>{ DATE \@"d MMM yyyy" }</c></para>
    /// <para>An argument to a formatting switch is optional; the above examples
    /// show <c>Upper</c> on <c>\* Upper</c> not being an argument to the switch.
    /// The value <c>"d MMM yyyy"</c> on <c>\@"d MMM yyyy"</c> could be considered
    /// an argument, but as a string it can contain escape characters, being part of
    /// a unit by itself that is simple and not complex; one could also make the
    /// argument to the <c>\@</c> switch (<c>"d MMM yyyy"</c> including the quotes) the
    /// argument to the <c>\@</c> switch, making <c>\@"d MMM yyyy"</c> a parameterized switch
    /// with name <c>\@</c>.</para></remarks>
    internal sealed class WordFieldElementFormattingSwitch
        : WordFieldElementBase
    {
        #region Private data members

        private IWordFieldCodeElement _argument;
        private FormattingSwitchType _type;

        #endregion Private data members

        #region Construction

        /// <summary>
        /// Constructs a new WordFieldElementFormattingSwitch instance with
        /// a 0 <see cref="IWordFieldCodeElement.Start"/>, a 0
        /// <see cref="IWordFieldCodeElement.End"/> and null <see cref="IWordFieldCodeElement.Text"/>.
        /// </summary>
        public WordFieldElementFormattingSwitch()
        {
        }

        /// <summary>
        /// Constructs a new WordFieldElementFormattingSwitch instance and parses
        /// start, end and text properties from the given information.
        /// </summary>
        public WordFieldElementFormattingSwitch(int start, int end, string text)
        {
            // Start and End must be set before the argument is parsed, because the argument's
            // positions are shifted by the same start value passed here.
            Start = start;
            End = end;
            Text = text;
            // A null or empty text yields the General type, so this never throws on missing text.
            FormattingSwitchType = GetType(text);
            // The Argument setter rejects any element that is not a simple or complex argument, so
            // a mismatched parse result throws here.
            Argument = GetArgument(text);
            if (Argument != null)
            {
                // GetArgument works on the switch's own text, so its positions are relative to
                // that text; adding start moves them into field-code coordinates. For example, an
                // argument at 3 in a switch starting at 10 ends up at 13.
                OffsetStartEndPositions(Argument, start);
            }
        }

        /// <summary>
        /// Constructs a new WordFieldElementFormattingSwitch instance with the given
        /// type, start, end, text and argument properties.
        /// </summary>
        public WordFieldElementFormattingSwitch(FormattingSwitchType type, int start, int end, string text, IWordFieldCodeElement argument)
        {
            // This overload trusts the caller's positions and does not offset the argument; pass
            // an argument whose Start and End are already absolute.
            FormattingSwitchType = type;
            Start = start;
            End = end;
            Text = text;
            Argument = argument;
        }

        #endregion Construction

        #region Type

        /// <summary>
        /// Gets the <see cref="WordFieldElementType.FormattingSwitch"/> for this instance.
        /// </summary>
        public override WordFieldElementType Type
        {
            get { return WordFieldElementType.FormattingSwitch; }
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
                // Only a simple or complex argument is accepted; null stays allowed and means the
                // switch has no argument.
                if (value != null
                    && value.Type != WordFieldElementType.SimpleArgument
                    && value.Type != WordFieldElementType.ComplexArgument)
                    throw new ArgumentOutOfRangeException("value", "An argument to a general formatting switch must of type SimpleArgument or ComplexArgument");
                _argument = value;
            }
        }

        #endregion Arguments and Parameters

        #region Type

        /// <summary>
        /// Gets the type of formatting element this instance represents.
        /// </summary>
        public FormattingSwitchType FormattingSwitchType
        {
            get { return _type; }
            private set { _type = value; }
        }

        /// <summary>
        /// Parses the given text to determine the instance's type.
        /// </summary>
        private FormattingSwitchType GetType(string text)
        {
            if (string.IsNullOrEmpty(text))
                return FormattingSwitchType.General;
            // Leading whitespace is trimmed so that text such as " \# 0" is still read from its
            // backslash.
            text = text.Trim();
            // Text shorter than two characters yields the whole string, which then falls through
            // to General.
            string prefix = StringHelpers.SubstringOrRemainder(text, 0, 2);    // Get the first two characters, or the entire string
            switch (prefix)
            {
                // The match is on the exact two characters, so a numeric or date switch written
                // with a space after the backslash is classed as General.
                case "\\#":
                    return FormattingSwitchType.Numeric;
                case "\\@":
                    return FormattingSwitchType.Date;
                default:
                    return FormattingSwitchType.General;
            }
        }

        #endregion Type
    }
}
