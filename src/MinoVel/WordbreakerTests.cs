/*
 * Runs the word breaker over a string or over each paragraph of the active Word document. The
 * constructor fixes the breaking options once. TestText processes a single string and walks its
 * words, its character word boundaries and the word at every character index. TestActiveDocument
 * times a pass that clips the first and last paragraph to the document's content range. That pass
 * skips empty paragraphs and adds each processed paragraph's word count to a running total.
 */
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Debugging;
using JaldeNia.Common;
using JaldeNia.Globalization.WordBreaker;
using ATWord = Microsoft.Office.Interop.Word;
using ATApplication = Microsoft.Office.Interop.Word.Application;
using System.Runtime.InteropServices;

namespace MinoVel
{
    class WordbreakerTests
    {
        /// <summary>
        /// False by default, so empty paragraphs are skipped.
        /// </summary>
        private bool _processEmptyParagraphs;

        private WordBreaker _wordBreaker;
        /// <summary>
        /// Accumulates across every TestActiveDocument call on the same instance; nothing resets
        /// it.
        /// </summary>
        private int _totalWordCount;

        //==============================================================================

        public WordbreakerTests()
        {
            // Colon, apostrophe and hyphen-minus are passed as IWB options, and
            // SpaceIsThousandSeparator is set, for every text this instance processes.
            _wordBreaker = new WordBreaker(WordBreakOptions.ColonIsIWB | WordBreakOptions.ApostropheIsIWB | WordBreakOptions.HyphenMinusIsIWB | WordBreakOptions.SpaceIsThousandSeparator);
        }

        public void TestText(String text)
        {
            // An empty string is rejected as well as null, both with ArgumentNullException.
            if (String.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }

            WordBreakingResult result = _wordBreaker.Process(text);
            foreach (var word in result)
            {
            }

            foreach(var block in result.CharacterWordBoundaries)
            {
            }

            // Asks for the word at each index from 0 to Length - 1 of the result's text.
            for(int i = 0; i < result.Text.Length; ++i)
            {
                Word wordAtIndex = result.GetWordAtIndex(i);
            }
        }

        //==============================================================================

        public void TestActiveDocument(ATApplication app)
        {
            ATWord.Document doc = null;
            ATWord.Range docRange = null;
            try
            {
                doc = app.ActiveDocument;
                docRange = doc.Content;
                using (new SimpleTiming("Processing all paragraphs in active document", false))
                {
                    ProcessParagraphs(docRange);
                }
            }
            finally
            {
                // Released in reverse order of acquisition; the null checks cover a failure while
                // reading ActiveDocument or Content.
                if (docRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(docRange);
                if (doc != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
            }
        }

        private bool ProcessParagraphs(ATWord.Range range)
        {
            bool result = false;
            ATWord.Paragraph paragraph = null;
            ATWord.Range paragraphRange = null;
            ATWord.Paragraphs paragraphs = null;
            try
            {
                paragraphs = range.Paragraphs;
                int count = paragraphs.Count;
                System.Collections.IEnumerator paragraphEnumerator = paragraphs.GetEnumerator();
                if (paragraphEnumerator != null)
                {
                    int counter = 0;
                    while (paragraphEnumerator.MoveNext())
                    {
                        counter++;
                        paragraph = paragraphEnumerator.Current as ATWord.Paragraph;
                        if (paragraph != null)
                        {
                            paragraphRange = paragraph.Range;
                            bool malformed = false;
                            // Clips the first paragraph to start at the range start when it
                            // overlaps it, e.g. 0..40 with the range at 12 becomes 12..40. A first
                            // or last paragraph that does not overlap the range is skipped as
                            // malformed.
                            if (counter == 1)
                            {
                                if (paragraphRange.End > range.Start && paragraphRange.Start <= range.Start) paragraphRange.Start = range.Start;
                                else malformed = true;
                            }
                            else if (counter == count)
                            {
                                if (paragraphRange.Start < range.End && paragraphRange.End >= range.End) paragraphRange.End = range.End;
                                else malformed = true;
                            }

                            if (!malformed && (_processEmptyParagraphs || !paragraphRange.IsEmptyParagraphRange()))
                            {
                                if (ProcessParagraph(paragraphRange))
                                {
                                    result = true;
                                }
                            }

                            // Releasing and nulling each object per pass leaves the finally block
                            // only what an exception interrupted.
                            if (paragraphRange != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
                                paragraphRange = null;
                            }
                        }
                        else break;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                        paragraph = null;
                    }
                }
            }
            finally
            {
                if (paragraphRange != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphRange);
                if (paragraph != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraph);
                if (paragraphs != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(paragraphs);
            }

            return result;
        }

        /// <summary>
        /// Processes a single paragraph
        /// </summary>
        private bool ProcessParagraph(ATWord.Range paragraphRange)
        {
            // Always returns true, so ProcessParagraphs reports true once any paragraph is broken
            // into words.
            WordBreakingResult result = _wordBreaker.Process(paragraphRange.Text);
            _totalWordCount += result.WordCount;
            return true;
        }
    }
}
