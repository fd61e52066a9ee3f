namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Represents the freeform contents of a Word field code. The freeform
    /// contents is everything after the <see cref="WordFieldElementType.FieldName"/>.
    /// The contents of a field code that consists of only a
    /// <see cref="WordFieldElementType.FieldName"/> is considered a
    /// <see cref="WordFieldElementType.FreeformCodeContents"/> instance.
    /// <example>For example, in the code</example>
    /// <para><c>{ DATE \@"d MMM yyyy" }</c></para>
    /// <para> then <c>\@"d MMM yyyy" </c> represents the freeform code
    /// contents of the field. The white space between the <see cref="WordFieldElementType.FieldName"/>
    /// and the <see cref="WordFieldElementType.FreeformCodeContents"/> is considered
    /// part of the <see cref="WordFieldElementType.FreeformCodeContents"/>.</para>
    /// <para>In the code</para>
    /// <para><c>{ MERGEFIELD CompanyName }</c></para>
    /// <para>we consider to the <c>CompanyName</c> field name to have 
    /// no freeform code contents.</para>
    /// </summary>
    internal sealed class WordFieldElementFreeformCodeContents
        : WordFieldElementBase
    {
        #region Construction

        /// <summary>
        /// Constructs a new WordFieldElementFreeformCodeContents instance; its
        /// <see cref="Start"/>, <see cref="End"/> and <see cref="Text"/>
        /// properties are set to defaults.
        /// </summary>
        public WordFieldElementFreeformCodeContents()
        {
        }

        /// <summary>
        /// Constructs a new WordFieldElementFreeformCodeContents instance and sets
        /// its <see cref="Start"/>, <see cref="End"/> and <see cref="Text"/> properties
        /// to the given values.
        /// </summary>
        public WordFieldElementFreeformCodeContents(int start, int end, string text)
        {
            // No parsing takes place; the text, including any leading whitespace after the field
            // name, is kept as given.
            Start = start;
            End = end;
            Text = text;
        }

        #endregion Construction

        #region Type

        /// <summary>
        /// Gets the <see cref="WordFieldElementType.FreeformCodeContents"/> value for
        /// this instance.
        /// </summary>
        public override WordFieldElementType Type
        {
            // The type is fixed, so one instance can stand for an empty remainder as well as a
            // non-empty one.
            get { return WordFieldElementType.FreeformCodeContents; }
        }

        #endregion Type
    }
}
