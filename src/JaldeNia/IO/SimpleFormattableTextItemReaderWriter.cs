using System;
using MinoVel;

namespace JaldeNia.IO
{
    /// <summary>
    /// Implements the basic <see cref="ITabulatedLineReaderWriter{T}"/> interface for the <see cref="SimpleFormattableTextItem"/> class.
    /// </summary>
    class SimpleFormattableTextItemReaderWriter : ITabulatedLineReaderWriter<SimpleFormattableTextItem>
    {
        #region Instance fields

        private char _separator = '\t';

        #endregion

        #region Instance properties

        /// <summary>
        /// Gets or sets the separator character that delimits the fields in line.
        /// </summary>
        /// <value>The separator character that delimits the fields in line.</value>
        public char Separator { get => _separator; set => _separator = value; }

        #endregion

        #region Implementation of ITabulatedLineReaderWriter<SimpleFormattableTextItem>

        /// <summary>
        /// Reads the line to the corresponding object.
        /// </summary>
        /// <param name="line">A line of text without a line delimiter character at the end.</param>
        /// <returns>The line data parsed and stored in an object.</returns>
        public SimpleFormattableTextItem ReadLine(string line)
        {
            // Blank or whitespace-only lines give no item, and callers skip a null result.
            if (string.IsNullOrWhiteSpace(line))
                return null;

            // Only the first two separators split fields, so the options field keeps any further
            // separators. For example, "a\tb\tc\td" gives find "a", description "b" and options
            // "c\td".
            int ind1 = line.IndexOf(this.Separator);
            string findText;
            string description = string.Empty;
            string options = string.Empty;

            if (ind1 >= 0)
            {
                // The search starts after the first separator. For "a\t\tx" that gives ind2 = 2,
                // so the description is empty and the options are "x".
                int ind2 = line.IndexOf(this.Separator, ind1 + 1);
                findText = line.Substring(0, ind1);
                if (ind2 >= 0)
                {
                    // Length ind2 - ind1 - 1 takes only the text between the two separators. For
                    // "ab\tcd\tef", ind1 = 2 and ind2 = 5, so the description is "cd".
                    description = line.Substring(ind1 + 1, ind2 - ind1 - 1);
                    options = line.Substring(ind2 + 1);
                }
                else
                {
                    description = line.Substring(ind1 + 1);
                }
            }
            else
            {
                findText = line;
            }

            SimpleFormattableTextItem item = new SimpleFormattableTextItem
            {
                FindText = findText,
                Description = description
            };
            // Options are always applied, even when empty, so an item read from a line without
            // options still goes through SetOptions.
            item.SetOptions(options);

            return item;
        }

        /// <summary>
        /// Writes data of the given object as a string representing a single line.
        /// </summary>
        /// <param name="obj">The object whose data is stored in the returned line.</param>
        /// <returns>String representing a single line with data of the specified object.</returns>
        public string WriteLine(SimpleFormattableTextItem obj)
        {
            // Three fields with two separators are always written, even when the description or
            // options are empty. ReadLine splits that layout back into the same three fields.
            string sep = this._separator.ToString();
            return (obj.FindText ?? string.Empty) + sep + 
                (obj.Description ?? string.Empty) + sep + 
                obj.GetOptions();
        }

        #endregion
    }
}
