/*
 * Finds symbolizer phrase matches in every paragraph of the active Word document and collects each
 * match together with the paragraph text around it. The constructor configures and commits a
 * phrase finder from a profile. TestActiveDocument then resets the match list and hands the
 * document's content range to ProcessParagraphs. ProcessParagraphs clips the first and last
 * paragraph to that range, skips empty ones and passes each remaining paragraph to
 * ProcessParagraph. ProcessParagraph searches the paragraph text, appends a Match per hit and
 * bumps the running count, which is shown in a message box when the walk completes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;
using JaldeNia.Debugging;
using Microsoft.Office.Interop.Word;
using ATApplication = Microsoft.Office.Interop.Word.Application;
using ATWord = Microsoft.Office.Interop.Word;
using MinoVel.Properties;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MinoVel
{
    class SymbolizerPhraseFinderTests
    {
        /// <summary>
        /// Pairs a finder match with the slice of the paragraph text between its context start and
        /// end, both inclusive.
        /// </summary>
        public class Match
        {
            public SymbolizerRuleTextMatch RealMatch { get; set; }
            public string FullContext { get; set; }
        }

        /// <summary>
        /// Defaults to false, so empty paragraphs are skipped unless it is set to true.
        /// </summary>
        private bool _processEmptyParagraphs;
        private SymbolizerPhraseFinder _searcher;
        private List<Match> _matches;
        /// <summary>
        /// Unlike _matches, which each TestActiveDocument call recreates, this is never reset, so
        /// the total shown includes matches from earlier runs on the same instance.
        /// </summary>
        private Int32 _totalCount;

        /// <summary>
        /// Being private, it leaves the profile constructor as the only way to create an instance.
        /// </summary>
        private SymbolizerPhraseFinderTests()
        {
        }

        public SymbolizerPhraseFinderTests(SymbolizerProfile profile)
        {
            _searcher = new SymbolizerPhraseFinder("");
            // Configuration must come before CommitPhrases, and both must finish before Search is
            // called in ProcessParagraph.
            _searcher.ConfigureFromProfile(profile, null);
            _searcher.CommitPhrases();
        }

        //==============================================================================

        public void TestText(String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                throw new ArgumentNullException("text");
            }
        }

        //==============================================================================

        public List<Match> Matches { get { return _matches; } }

        public void TestActiveDocument(ATApplication app)
        {
            _matches = new List<Match>();
            ATWord.Document doc = null;
            ATWord.Range docRange = null;
            try
            {
                doc = app.ActiveDocument;
                docRange = doc.Content;
                using (new SimpleTiming("Processing all paragraphs in active document", true))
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
                            // The first paragraph is cut to begin at the range start when it
                            // overlaps it, e.g. 0..40 with the range starting at 12 becomes
                            // 12..40; otherwise it is skipped as malformed.
                            if (counter == 1)
                            {
                                if (paragraphRange.End > range.Start && paragraphRange.Start <= range.Start) paragraphRange.Start = range.Start;
                                else malformed = true;
                            } else if (counter == count)
                            {
                                // The last paragraph likewise has its end pulled back to the range
                                // end when it reaches past it.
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

                            // Each range and paragraph is released and nulled once used, so the
                            // finally block releases only what an exception left behind.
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

            // Shown only when the walk finishes without throwing, since an exception leaves
            // through the finally block first.
            MessageBox.Show(String.Format("Total match count: {0}", _totalCount), Resources.AppTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Information);

            return result;
        }

        /// <summary>
        /// Processes a single paragraph
        /// </summary>
        private bool ProcessParagraph(ATWord.Range paragraphRange)
        {
            String paragraph = paragraphRange.Text;            
            var matchResults = _searcher.Search(paragraph).ToList();
            if(matchResults.Count > 0)
            {
                for (int i = 0; i < matchResults.Count; ++i)
                {
                    _totalCount++;
                    var match = matchResults[i];

                    // ContextEnd is inclusive, hence the +1: ContextStart 4 and ContextEnd 9 give
                    // a substring of length 6 covering indexes 4 through 9.
                    _matches.Add(new Match
                    {
                        RealMatch = match,
                        FullContext = paragraph.Substring(match.ContextStart, match.ContextEnd - match.ContextStart + 1)
                    });
                }
            }

            // Always true, so ProcessParagraphs returns true once any paragraph has been
            // processed.
            return true;
        }
    }
}
