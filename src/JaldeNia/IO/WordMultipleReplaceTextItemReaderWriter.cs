using MinoVel;

namespace JaldeNia.IO
{
    /// <summary>
    /// Implements the <see cref="ITabulatedLineReaderWriter{T}"/> interface for the
    /// <see cref="WordMultipleReplaceTextItem"/> class: one item a line, as find text, replacement
    /// text, description and options, separated by the separator.
    /// </summary>
    class WordMultipleReplaceTextItemReaderWriter : ITabulatedLineReaderWriter<WordMultipleReplaceTextItem>
    {
        private char _separator = '\t';

        public char Separator { get => _separator; set => _separator = value; }

        /// <summary>
        /// Reads a line; null for a blank one. Missing trailing fields are empty, and the options
        /// field keeps any further separators.
        /// </summary>
        public WordMultipleReplaceTextItem ReadLine(string line)
        {
            if (string.IsNullOrWhiteSpace(line))
                return null;

            string[] fields = line.Split(new[] { this.Separator }, 4);
            var item = new WordMultipleReplaceTextItem
            {
                FindText = fields[0],
                ReplacementText = fields.Length > 1 ? fields[1] : string.Empty,
                Description = fields.Length > 2 ? fields[2] : string.Empty
            };
            item.SetOptions(fields.Length > 3 ? fields[3] : string.Empty);

            return item;
        }

        public string WriteLine(WordMultipleReplaceTextItem obj)
        {
            string sep = this._separator.ToString();
            return (obj.FindText ?? string.Empty) + sep +
                (obj.ReplacementText ?? string.Empty) + sep +
                (obj.Description ?? string.Empty) + sep +
                obj.GetOptions();
        }
    }
}
