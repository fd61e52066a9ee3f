/*
 * Supports checks on a run of footnote and endnote reference marks in a Word document.
 * SaveFootnoteEndnoteInfo counts the footnotes and endnotes whose marks fall in a note-sequence
 * range and records which kind comes first. GetCorrectWorkingRange later uses that flag to return
 * the reference range of the first note in the inherited working range.
 * GetFootnoteEndnoteRangePreviewText rebuilds a range's text with each reference mark replaced by
 * the number Word would display, formatted by the per-note helpers according to the number style
 * in the note options. Each COM object fetched here, except the ranges handed back to callers, is
 * passed to OfficeHelpers.ReleaseComObject in a finally block.
 */
using System;
using System.Runtime.InteropServices;
using Word = Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Text;

namespace MinoVel
{
    /// <summary>
    /// Abstract base for top and bottom footnote/endnote shift checks.
    /// </summary>
    internal abstract class PfcMatchFootnoteShiftBase : PfcMatchBase
    {
        /// <summary>
        /// True when the first note reference in the range last given to SaveFootnoteEndnoteInfo is
        /// a footnote; it starts false, so GetCorrectWorkingRange tries only endnotes unless
        /// SaveFootnoteEndnoteInfo has run first.
        /// </summary>
        protected bool _firstNoteIsFootnote;
        /// <summary>
        /// Set by SaveFootnoteEndnoteInfo from the Count of the range's Footnotes collection, or 0
        /// when that collection is null.
        /// </summary>
        protected int _footnoteCount;
        /// <summary>
        /// Set by SaveFootnoteEndnoteInfo from the Count of the range's Endnotes collection, or 0
        /// when that collection is null.
        /// </summary>
        protected int _endnoteCount;
        protected PfcFootnoteShifter _footnoteShifter;

        protected string _punctuationRangeText;
        protected string _noteSequencePreviewText;

        /// <summary>
        /// Gets the combined footnote + endnote text preview.
        /// </summary>
        public virtual string NoteSequencePreviewText
        {
            get { return _noteSequencePreviewText; }
        }

        /// <summary>
        /// Gets the text of the punctuation next to the note sequence.
        /// </summary>
        public virtual string PunctuationRangeText
        {
            get { return _punctuationRangeText; }
        }

        /// <summary>
        /// Determines whether footnote or endnote is first and number of footnote and endnotes in the note range.
        /// </summary>
        /// <param name="noteSequenceRange">Range covering the note sequence.</param>
        protected void SaveFootnoteEndnoteInfo(Word.Range noteSequenceRange)
        {
            // int.MaxValue stands for "no reference start found", so a kind whose first Reference
            // came back null can never compare as the earlier one.
            int firstFootnoteRangeStart = int.MaxValue;
            int firstEndnoteRangeStart = int.MaxValue;

            // footnotes
            Word.Footnotes footnotes = null;
            Word.Footnote footnote = null;
            Word.Range footnotesRange = null;
            try
            {
                footnotes = noteSequenceRange.Footnotes;
                if (footnotes == null)
                {
                    _footnoteCount = 0;
                }
                else
                {
                    _footnoteCount = footnotes.Count;
                    if (_footnoteCount > 0)
                    {
                        // Word collections are 1-based, so index 1 is the first item; only its
                        // reference start is needed for the comparison below.
                        footnote = footnotes[1];
                        footnotesRange = footnote.Reference;
                        if (footnotesRange != null)
                        {
                            firstFootnoteRangeStart = footnotesRange.Start;
                        }
                    }
                }
            }
            finally
            {
                // Objects are released in the reverse order of acquisition, and the finally block
                // also runs when a COM call above throws.
                if (footnotesRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnotesRange);
                }
                if (footnote != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnote);
                }
                if (footnotes != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnotes);
                }
            }

            // endnotes
            Word.Endnotes endnotes = null;
            Word.Endnote endnote = null;
            Word.Range endnotesRange = null;
            try
            {
                endnotes = noteSequenceRange.Endnotes;
                if (endnotes == null)
                {
                    _endnoteCount = 0;
                }
                else
                {
                    _endnoteCount = endnotes.Count;
                    if (_endnoteCount > 0)
                    {
                        endnote = endnotes[1];
                        endnotesRange = endnote.Reference;
                        if (endnotesRange != null)
                        {
                            firstEndnoteRangeStart = endnotesRange.Start;
                        }
                    }
                }
            }
            finally
            {
                if (endnotesRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnotesRange);
                }
                if (endnote != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnote);
                }
                if (endnotes != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnotes);
                }
            }

            // With no footnotes the flag is false even when there are no endnotes either. Example:
            // one footnote mark at 120 and one endnote mark at 115 gives 120 < 115, which is
            // false, so the endnote counts as first.
            if (_footnoteCount == 0)
            {
                _firstNoteIsFootnote = false;
            }
            else if (_endnoteCount == 0)
            {
                _firstNoteIsFootnote = true;
            }
            else
            {
                _firstNoteIsFootnote = firstFootnoteRangeStart < firstEndnoteRangeStart;
            }
        }

        /// <summary>
        /// Returns the note marker range that corresponds to the currently first footnote or endnote.
        /// Falls back to the working range duplicate if notes are not available.
        /// </summary>
        public Word.Range GetCorrectWorkingRange()
        {
            // A working range whose whole text is the single character U+0002 is returned as a
            // copy without looking up any note collections.
            if (_workingRange.Text == "\x0002")
            {
                return _workingRange.Duplicate;
            }

            // If the flag is set but no footnote is found, control falls through to the endnote
            // lookup and then to the plain duplicate.
            if (_firstNoteIsFootnote)
            {
                Word.Footnotes footnotes = null;
                Word.Footnote footnote = null;
                try
                {
                    footnotes = _workingRange.Footnotes;
                    if (footnotes != null && footnotes.Count > 0)
                    {
                        footnote = footnotes[1];
                        if (footnote != null)
                        {
                            // The reference range goes to the caller unreleased, so the caller
                            // owns it; the finally block still releases the footnote and its
                            // collection after this return value has been taken.
                            return footnote.Reference;
                        }
                    }
                }
                finally
                {
                    if (footnote != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnote);
                    }
                    if (footnotes != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnotes);
                    }
                }
            }

            Word.Endnotes endnotes = null;
            Word.Endnote endnote = null;
            try
            {
                endnotes = _workingRange.Endnotes;
                if (endnotes != null && endnotes.Count > 0)
                {
                    endnote = endnotes[1];
                    if (endnote != null)
                    {
                        // As with footnotes, the returned reference range belongs to the caller.
                        return endnote.Reference;
                    }
                }
            }
            finally
            {
                if (endnote != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnote);
                }
                if (endnotes != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnotes);
                }
            }

            // Fallback when neither lookup returned a note; the caller receives a new duplicate
            // and must release it.
            return _workingRange.Duplicate;
        }

        /// <summary>
        /// Finds footnotes and endnotes in the given range and builds text preview in sequential order.
        /// </summary>
        /// <param name="range">Range to inspect for footnotes and endnotes.</param>
        /// <param name="footNoteCount">Number of footnotes contained in the working range</param>
        /// <param name="endNoteCount">Number of endnotes contained in the working range</param>
        /// <returns>String with footnote and endnote characters and the text not inside footnotes or endnotes.</returns>
        protected string GetFootnoteEndnoteRangePreviewText(Word.Range range, int footNoteCount, int endNoteCount)
        {
            // Collect all footnotes and endnotes from range
            var notes = new List<Tuple<int, int, string>>(footNoteCount + endNoteCount);

            // An empty or null range text returns at once, before any note collection is read.
            string rangeText = range.Text;
            if (string.IsNullOrEmpty(rangeText))
            {
                return string.Empty;
            }

            // Collect footnotes
            if (footNoteCount > 0)
            {
                // The count parameters only decide whether a collection is read at all; the loop
                // itself runs over the live Count of the range's collection.
                Word.Footnotes footnotes = null;
                try
                {
                    footnotes = range.Footnotes;
                    if (footnotes != null)
                    {
                        int count = footnotes.Count;
                        for (int i = 1; i <= count; i++)
                        {
                            Word.Footnote footnote = null;
                            Word.Range foonoteRange = null;
                            try
                            {
                                footnote = footnotes[i];
                                if (footnote != null)
                                {
                                    foonoteRange = footnote.Reference;
                                    if (foonoteRange != null)
                                    {
                                        // Each entry keeps the mark's start and end positions with
                                        // its rendered number, so that footnotes and endnotes can
                                        // be merged by position later.
                                        string previewText = GetFootnotePreviewText(footnote);
                                        notes.Add(new Tuple<int, int, string>(foonoteRange.Start, foonoteRange.End, previewText));
                                    }
                                }
                            }
                            finally
                            {
                                if (foonoteRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(foonoteRange);
                                }
                                if (footnote != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnote);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (footnotes != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnotes);
                    }
                }
            }

            // Collect endnotes
            if (endNoteCount > 0)
            {
                Word.Endnotes endnotes = null;
                try
                {
                    endnotes = range.Endnotes;
                    if (endnotes != null)
                    {
                        int count = endnotes.Count;
                        for (int i = 1; i <= count; i++)
                        {
                            Word.Endnote endnote = null;
                            Word.Range endnotesRange = null;
                            try
                            {
                                endnote = endnotes[i];
                                if (endnote != null)
                                {
                                    endnotesRange = endnote.Reference;
                                    if (endnotesRange != null)
                                    {
                                        // Endnotes go into the same list as footnotes; their
                                        // relative order is settled by the sort that follows.
                                        string previewText = GetEndnotePreviewText(endnote);
                                        notes.Add(new Tuple<int, int, string>(endnotesRange.Start, endnotesRange.End, previewText));
                                    }
                                }
                            }
                            finally
                            {
                                if (endnotesRange != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnotesRange);
                                }
                                if (endnote != null)
                                {
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnote);
                                }
                            }
                        }
                    }
                }
                finally
                {
                    if (endnotes != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnotes);
                    }
                }
            }

            // sort by start ascending
            notes.Sort((x, y) => x.Item1.CompareTo(y.Item1));

            // After the list is sorted by start position, text and markers are merged in one pass;
            // the builder is sized from the original text length as a starting capacity.
            var sb = new StringBuilder(rangeText.Length);
            // The cursor holds a document character position, not an index into rangeText, so the
            // text between marks is read back through a range rather than taken as a substring.
            int cursor = range.Start;

            // Append markers in sequential order
            Word.Range tmp = null;
            try
            {
                tmp = range.Duplicate;
                foreach (var n in notes)
                {
                    int noteStart = n.Item1, noteEnd = n.Item2;
                    string marker = n.Item3;
                    // Text between the previous mark, or the range start, and this mark is copied
                    // unchanged. Example: "word", a footnote numbered 3 in arabic style, ",", then
                    // an endnote numbered 2 in lowercase roman style yields "word3,ii".
                    if (noteStart > cursor)
                    {
                        tmp.SetRange(cursor, noteStart);
                        string t = tmp.Text;
                        if (!string.IsNullOrEmpty(t)) sb.Append(t);
                    }
                    sb.Append(marker);
                    // The cursor jumps past the whole reference mark, so the mark's own characters
                    // never reach the output; only its rendered number does.
                    cursor = noteEnd;
                }
                // Text after the last mark is appended, and when there are no notes this copies
                // the whole range.
                if (cursor < range.End)
                {
                    tmp.SetRange(cursor, range.End);
                    string t = tmp.Text;
                    if (!string.IsNullOrEmpty(t)) sb.Append(t);
                }
            }
            finally
            {
                if (tmp != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(tmp);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Compute a preview string for a footnote based on its number style.
        /// </summary>
        /// <param name="footNote">The footnote to preview.</param>
        /// <returns>The formatted preview string according to Word "NumberStyle".
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="footNote"/> is null.</exception>
        protected string GetFootnotePreviewText(Word.Footnote footNote)
        {
            if (footNote == null)
            {
                throw new ArgumentNullException("footNote");
            }

            // Index is read outside the try, so a COMException from it is not caught by the arabic
            // fallback below.
            int index = footNote.Index;

            Word.FootnoteOptions options = null;
            Word.Range fnRange = null;
            try
            {
                fnRange = footNote.Reference;
                // The number style comes from the FootnoteOptions of the note's own reference
                // range.
                options = fnRange.FootnoteOptions;

                // Example: index 4 renders as "4", "IV", "iv", "D", "d", "§", "４" or "④",
                // depending on the style. Any style not listed falls back to the plain arabic
                // index.
                switch (options.NumberStyle)
                {
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleArabic:
                        return index.ToString();
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleUppercaseRoman:
                        return IntToRomanNumeral(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleLowercaseRoman:
                        return IntToRomanNumeral(index).ToLowerInvariant();
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleUppercaseLetter:
                        return ConvertToUppercaseLetterStyle(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleLowercaseLetter:
                        return ConvertToLowercaseLetterStyle(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleSymbol:
                        return GetSymbolStyle(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleArabicFullWidth:
                        return ToFullWidthArabic(index);

                    case Word.WdNoteNumberStyle.wdNoteNumberStyleNumberInCircle:
                        return ToCircledNumber(index);
                    default:
                        return index.ToString();
                }
            }
            catch (COMException)
            {
                // Fall back to numeral style.
                return index.ToString();
            }
            finally
            {
                if (options != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
                }
                if (fnRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fnRange);
                }
            }
        }

        /// <summary>
        /// Compute a preview string for an endnote based on its number style.
        /// </summary>
        /// <param name="endNote">The endnote to preview.</param>
        /// <returns>The formatted preview string according to Word "NumberStyle".</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="endNote"/> is null.</exception>
        protected string GetEndnotePreviewText(Word.Endnote endNote)
        {
            if (endNote == null)
            {
                throw new ArgumentNullException("endNote");
            }

            // Same flow as GetFootnotePreviewText, but the style comes from EndnoteOptions on the
            // endnote's reference range.
            int index = endNote.Index;

            Word.EndnoteOptions options = null;
            Word.Range endnoteRange = null;
            try
            {
                endnoteRange = endNote.Reference;
                options = endnoteRange.EndnoteOptions;

                switch (options.NumberStyle)
                {
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleArabic:
                        return index.ToString();
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleUppercaseRoman:
                        return IntToRomanNumeral(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleLowercaseRoman:
                        return IntToRomanNumeral(index).ToLowerInvariant();
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleUppercaseLetter:
                        return ConvertToUppercaseLetterStyle(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleLowercaseLetter:
                        return ConvertToLowercaseLetterStyle(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleSymbol:
                        return GetSymbolStyle(index);
                    case Word.WdNoteNumberStyle.wdNoteNumberStyleArabicFullWidth:
                        return ToFullWidthArabic(index);

                    case Word.WdNoteNumberStyle.wdNoteNumberStyleNumberInCircle:
                        return ToCircledNumber(index);
                    default:
                        return index.ToString();
                }
            }
            catch (COMException)
            {
                // Fall back to numeral style.
                return index.ToString();
            }
            finally
            {
                if (options != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
                }
                if (endnoteRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnoteRange);
                }
            }
        }

        /// <summary>
        /// Greedy subtraction over descending values, including the subtractive pairs: 14 takes X,
        /// then IV, giving "XIV". Zero or a negative number yields an empty string.
        /// </summary>
        private string IntToRomanNumeral(int n)
        {
            int[] values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
            string[] symbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

            var sb = new StringBuilder();
            for (int i = 0; i < values.Length; i++)
            {
                while (n >= values[i])
                {
                    sb.Append(symbols[i]);
                    n -= values[i];
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Bijective base-26 numbering with no zero digit: 1 is "A", 26 is "Z", 27 is "AA" and 28
        /// becomes 27, then 'B' with 1 left, then 'A', giving "AB".
        /// </summary>
        private string ConvertToUppercaseLetterStyle(int index)
        {
            if (index < 1)
            {
                return string.Empty;
            }

            string result = "";
            while (index > 0)
            {
                index--; // Shift to 0-based
                result = (char)('A' + (index % 26)) + result;
                index /= 26;
            }
            return result;
        }

        /// <summary>
        /// Same scheme as the uppercase version, with letters from 'a': 26 is "z" and 27 is "aa".
        /// </summary>
        private string ConvertToLowercaseLetterStyle(int index)
        {
            if (index < 1)
            {
                return string.Empty;
            }

            string result = "";
            while (index > 0)
            {
                index--; // Shift to 0-based
                result = (char)('a' + (index % 26)) + result;
                index /= 26;
            }
            return result;
        }

        /// <summary>
        /// Indexes 1 to 4 map directly to the four symbols. After that the symbols cycle and
        /// repeat: 5 gives "**", 6 gives "††" and 9 gives (8 % 4 = 0, 8 / 4 + 1 = 3) "***".
        /// </summary>
        private string GetSymbolStyle(int index)
        {
            if (index < 1)
            {
                return string.Empty;
            }

            string[] symbols = { "*", "†", "‡", "§"};
            int length = symbols.Length;

            if (index <= length)
            {
                return symbols[index - 1];
            }

            int symbolIndex = (index - 1) % length;
            int repeatCount = (index - 1) / length + 1;
            // Only the first character of the chosen symbol is repeated, which is enough because
            // each symbol is a single character.
            return new string(symbols[symbolIndex][0], repeatCount);
        }

        /// <summary>
        /// Each decimal digit is shifted into the full-width digit block by its offset from '0': 12
        /// gives "１２". Negative input returns an empty string, so no minus sign ever needs mapping.
        /// </summary>
        private string ToFullWidthArabic(int index)
        {
            if (index < 0)
            {
                return string.Empty;
            }
            if (index == 0)
            {
                return "０";   // U+FF10 FULLWIDTH DIGIT ZERO
            }
            if (index <= 9)
            {
                return ((char)('０' + index)).ToString();
            }
            var sb = new StringBuilder();
            var s = index.ToString();
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                sb.Append((char)('０' + (ch - '0')));
            }
            return sb.ToString();
        }

        /// <summary>
        /// The circled numbers ① to ⑳ are consecutive code points, so index 3 gives ③. Anything
        /// else, including 0 and negative values, is written in parentheses, for example "(21)".
        /// </summary>
        private string ToCircledNumber(int index)
        {   // only 1–20
            return (index >= 1 && index <= 20)
                ? ((char)('①' + index - 1)).ToString()
                : $"({index})";
        }
    }
}
