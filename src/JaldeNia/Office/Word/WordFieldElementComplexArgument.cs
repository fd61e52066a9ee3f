using System.Collections.Generic;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Specifies a complex argument in a Word field's code: an argument made of several parts,
    /// free-form text and nested fields, such as <c>"{ REF a }-{ REF b }"</c>. Start and End of
    /// the parts count from the start of this argument's text until the argument is placed in
    /// its field (see <see cref="WordFieldElementBase"/>).
    /// </summary>
    internal sealed class WordFieldElementComplexArgument
        : WordFieldElementBase
    {
        private readonly List<IWordFieldCodeElement> _elements;

        public WordFieldElementComplexArgument(int start, int end, string text, bool isQuoted, List<IWordFieldCodeElement> elements)
        {
            Start = start;
            End = end;
            Text = text;
            IsQuoted = isQuoted;
            _elements = elements ?? new List<IWordFieldCodeElement>();
        }

        public override WordFieldElementType Type
        {
            get { return WordFieldElementType.ComplexArgument; }
        }

        /// <summary>
        /// Gets and sets whether the whole argument is surrounded by quotes.
        /// </summary>
        public bool IsQuoted
        {
            get { return _isQuoted; }
            set { _isQuoted = value; }
        }

        /// <summary>
        /// The parts in their order in the text.
        /// </summary>
        public List<IWordFieldCodeElement> Elements
        {
            get { return _elements; }
        }
    }
}
