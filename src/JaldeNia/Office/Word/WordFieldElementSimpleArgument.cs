using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Specifies a simple argument in a Word field's code and is a subtype
    /// of <see cref="IWordFieldCodeElement"/> and <see cref="WordFieldElementBase"/>.
    /// Simple arguments in a Word field code must be an argument
    /// that is not complex, and can ultimately be quoted or unquoted. For 
    /// example the code <c>{ TOC \o "1-3" \h \z \t "myCustomStyle,1,myOtherCustomStyle,2" \b myBookMarkName }</c>
    /// has several simple arguments on the <c>\o</c> (<c>"1-3"</c>), <c>\t</c>
    /// (<c>"myCustomStyle,1,myOtherCustomStyle,2"</c>) and <c>\b</c>
    /// (<c>myBookMarkName</c>) field switches.
    /// </summary>
    /// Quoted simple arguments can have escape sequences of backslash characters
    /// (<c>\</c>) followed by a quotation mark (<c>"</c>); escape sequences of a
    /// backslash and another backslash are overridden by the escaped escape
    /// character. For
    /// example, the field code <c>{ REF "\"Quoted Text\""}</c> (retaining the outer,
    /// or optional outer, quotes), is the parameterized <c>\ref</c> switch is followed by a
    /// simple argument on <c>"\"Quoted Text\""</c>, which contains an escape sequences
    /// at the beginning and the end of the text. The result of the field is the text
    /// in quotes, that is, <c>"Quoted Text"</c> (again, including the quotes).
    internal sealed class WordFieldElementSimpleArgument
        : WordFieldElementBase
    {
        #region Construction

        /// <summary>
        /// Constructs a new WordFieldElementSimpleArgument instance with default
        /// <see cref="WordFieldElementBase.Start"/> (0) and
        /// <see cref="WordFieldElementBase.End"/> (0) properties and null
        /// <see cref="WordFieldElementBase.Text"/>.
        /// </summary>
        /// <remarks>The <see cref="IsQuoted"/> is set to <c>false</c>.</remarks>
        public WordFieldElementSimpleArgument()
        {
        }

        /// <summary>
        /// Constructs a new WordFieldElementSimpleArgument instance with the given
        /// <see cref="WordFieldElementBase.Start"/>,
        /// <see cref="WordFieldElementBase.End"/> and
        /// <see cref="WordFieldElementBase.Text"/> properties.
        /// </summary>
        /// <remarks>The <see cref="IsQuoted"/> is specified as a
        /// constructor parameter.</remarks>
        public WordFieldElementSimpleArgument(int start, int end, string text, bool isQuoted)
        {
            Start = start;
            End = end;
            Text = text;
            // IsQuoted is taken from the caller and not inferred from Text, because escaped quotes
            // inside the text make a plain check unreliable.
            IsQuoted = isQuoted;
        }

        #endregion Construction

        #region Properties

        /// <summary>
        /// Gets the <see cref="WordFieldElementType.SimpleArgument"/> for
        /// this instance.
        /// </summary>
        public override WordFieldElementType Type
        {
            get { return WordFieldElementType.SimpleArgument; }
        }

        /// <summary>
        /// Gets and sets whether this instance is surrounded by quotes. This is
        /// different from a simple check of the current <see cref="WordFieldElementBase.Text"/>,
        /// because the current text may contain quotes with an escape sequence
        /// of backslashes, which are not considered to form additional quotes for
        /// the purpose of this instance.
        /// </summary>
        public bool IsQuoted { get; set; }

        /// <summary>
        /// Remove surrounding quotes for the <see cref="WordFieldElementBase.Text"/>
        /// of this instance if <see cref="IsQuoted"/> is <c>true</c>; otherwise,
        /// does nothing. Returns an empty string if the <see cref="WordFieldElementBase.Text"/>
        /// is null.
        /// </summary>
        public string GetUnquotedText()
        {
            // For an unquoted argument the text is returned untrimmed, with null mapped to empty.
            if (!IsQuoted)
                return Text ?? string.Empty;
            if (string.IsNullOrEmpty(Text))
                return string.Empty;

            // Ignore whitespace before and after text and remove surrounding quotes

            string s = Text.Trim();
            // Both outer quotes must be present after trimming; at least two characters are
            // required, so a lone quote is not stripped.
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
                return s.Substring(1, s.Length - 2);
            // When the quotes don't match, the original untrimmed Text is returned and not the
            // trimmed copy.
            return Text;
        }

        /// <summary>
        /// Creates a copy of the <see cref="WordFieldElementBase.Text"/> with surrounding
        /// quotes removed and with sequences of backslashes escaping unseen
        /// characters removed; for example, a literal quote surrounded by quote
        /// marks would be two backslashes followed a quote, as shown in the example
        /// field code below.
        /// </summary>
        /// <example><c>{ DATE \@"d MMM yyyy \"Custom Prefix\" \\" }"</c></example>
        /// <para>If the current text was <c>\\"Custom Prefix\\"</c>, then the unescaped version
        /// of the text would be the string <c>"Custom Prefix\"</c> (without
        /// the outer quotes).</para>
        /// <para>See also <see cref="GetUnquotedText"/>. Also see
        /// <a href="http://msdn.microsoft.com/en-us/library/79f9t5h2.aspx">Field Codes:
        /// Date (Field)</a> and <a href="http://blogs.technet.com/b/fieldcoding/archive/2009/04/28/new-concepts-of-field-coding-for-field-switches.aspx">New Concepts 
        /// of Field Coding: For Field Switches</a>.</para>
        public string GetUnescapedText()
        {
            string s = GetUnquotedText();
            if (string.IsNullOrEmpty(s))
                return s;

            int totalChars = s.Length;
            int charIndex = 0;
            List<int> charsToRemove = new List<int>();

            // The scan walks through escape pairs. After each backslash it skips two characters,
            // so in "\\\\" (four backslashes) the pairs are 0-1 and 2-3, and only the indexes 0
            // and 2 are marked.
            while (charIndex < totalChars)
            {
                int escapeIndex = s.IndexOf('\\', charIndex);
                // A backslash in the last position has no following character and is kept as it
                // stands.
                if (escapeIndex < 0 || escapeIndex >= totalChars - 1)
                    break;
                // A backslash followed by a quote counts as an escape only in quoted text; in
                // unquoted text both characters stay.
                if (s[escapeIndex + 1] == '\\'
                    || (IsQuoted && s[escapeIndex + 1] == '"'))
                {
                    charsToRemove.Add(escapeIndex);
                }
                // Jumping past the escaped character means it cannot start a new escape, so "\\\""
                // becomes "\"".
                charIndex = escapeIndex + 2;
            }

            if (charsToRemove.Count == 0)
                return s;

            // We've only handled escape sequences of one backslash followed by
            // another backslash or a quote;
            // if the number of backslashes is greater than two (that is, is odd),
            // we need to change the string and replace seqences of backslashes
            // in that manner

            int currentPosition = 0;
            string unescapedText = string.Empty;

            // charsToRemove is filled in ascending order, which this copy loop relies on; each
            // marked backslash is dropped and the text between the marks is kept.
            foreach (int indexToRemove in charsToRemove)
            {
                if (currentPosition < indexToRemove)
                {
                    unescapedText += s.Substring(currentPosition, indexToRemove - currentPosition);
                }
                currentPosition = indexToRemove + 1;
            }
            // This copies the tail after the last removed backslash. For "a\\b", index 1 is
            // removed, giving "a" plus "\b".
            if (currentPosition < totalChars)
                unescapedText += s.Substring(currentPosition);
            return unescapedText;
        }

        #endregion Properties
    }
}
