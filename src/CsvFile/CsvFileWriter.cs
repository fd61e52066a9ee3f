using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace CsvFile
{
    /// <summary>
    /// Writes rows of fields to a CSV file, one line per row. A field that holds the delimiter,
    /// the quote character, a line break or leading/trailing spaces is written between quotes,
    /// with its quotes doubled.
    /// </summary>
    internal class CsvFileWriter : IDisposable
    {
        private readonly TextWriter _writer;

        public CsvFileWriter(string path, Encoding encoding)
        {
            _writer = new StreamWriter(path, false, encoding);
        }

        public CsvFileWriter(TextWriter writer)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            _writer = writer;
        }

        public char Delimiter { get; set; } = ',';

        public char Quote { get; set; } = '"';

        public void WriteRow(IEnumerable<string> fields)
        {
            if (fields == null)
            {
                throw new ArgumentNullException("fields");
            }
            _writer.WriteLine(string.Join(Delimiter.ToString(), fields.Select(Encode)));
        }

        public void Dispose()
        {
            _writer.Dispose();
        }

        private string Encode(string field)
        {
            if (string.IsNullOrEmpty(field))
            {
                return string.Empty;
            }
            bool quote = field.IndexOf(Delimiter) >= 0 || field.IndexOf(Quote) >= 0 || field.IndexOfAny(new[] { '\r', '\n' }) >= 0
                || char.IsWhiteSpace(field[0]) || char.IsWhiteSpace(field[field.Length - 1]);
            if (!quote)
            {
                return field;
            }
            string q = Quote.ToString();
            return q + field.Replace(q, q + q) + q;
        }
    }
}
