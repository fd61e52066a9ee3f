/*
 * Runs a pluggable range processor over a Word document or selection, and holds the settings the
 * run uses: whether to process empty ranges, which stories to visit, whether to stop early, and a
 * cancellation token. The two static count helpers each build a throwaway processor with a
 * counting range processor and early exit turned off. They run it and return the count only if the
 * run reports success. The selection-shape path gets the selection's document, finds the story
 * range that contains the selection, and passes that range to the shape handler. For the main text
 * story it takes the range directly; for other stories it walks their linked ranges. The document
 * and story ranges it fetches are released in finally blocks.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Word;

using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
    internal partial class WordDocumentProcessor
    {
        /// <summary>
        /// Reads the token on every access, so a cancellation requested mid-run shows up at the
        /// next check.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return CancellationToken.IsCancellationRequested;
            }
        }
        /// <summary>
        /// Left unset, this is a default token that never reports cancellation, so IsCancelled
        /// stays false.
        /// </summary>
        public CancellationToken CancellationToken { get; set; }

        public bool ProcessEmptyRanges
        {
            get { return _processEmptyRanges; }
            set { _processEmptyRanges = value; }
        }
        public bool ExitOnSuccess
        {
            get { return _exitOnSuccess; }
            set { _exitOnSuccess = value; }
        }
        public WordDocumentStoryTypeFilter StoryFilter
        {
            get { return _storyFilter; }
            set { _storyFilter = value; }
        }

        public IWordRangeProcessor RangeProcessor
        {
            get { return _rangeProcessor; }
            set { _rangeProcessor = value; }
        }

        /// <summary>
        /// Throws on a null document. Returns 0 whenever ProcessDocument reports failure, even if
        /// some ranges were already counted before that point.
        /// </summary>
        public static int GetDocumentProcessableRangeCount(Document document,
                             bool processEmptyRanges,
                             WordDocumentStoryTypeFilter storyFilter = WordDocumentStoryTypeFilter.All)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            WordDocumentProcessor processor = new WordDocumentProcessor
            {
                ProcessEmptyRanges = processEmptyRanges,
                StoryFilter = storyFilter,
                ExitOnSuccess = false // need to process everything * don't change
            };

            WordCountingRangeProcessor countingProcessor = new WordCountingRangeProcessor();

            processor.RangeProcessor = countingProcessor;

            // go through to count the ranges we can process
            int rangeCount = 0;
            // The count is read from the counting processor only after a successful walk; the
            // processor itself keeps the tally across every range it was handed.
            if (processor.ProcessDocument(document))
            {
                rangeCount = countingProcessor.Count;
            }

            return rangeCount;
        }

        /// <summary>
        /// Works like the document count but is scoped to the selection. Only selection is
        /// null-checked; selectionObj is passed through as given.
        /// </summary>
        public static int GetSelectionProcessableRangeCount(Selection selection,
                                                            WordDocumentSelection selectionObj,
                                                            bool processEmptyRanges,
                                                            WordDocumentStoryTypeFilter storyFilter = WordDocumentStoryTypeFilter.All)
        {
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }

            WordDocumentProcessor processor = new WordDocumentProcessor
            {
                ProcessEmptyRanges = processEmptyRanges,
                StoryFilter = storyFilter,
                ExitOnSuccess = false // need to process everything * don't change
            };

            WordCountingRangeProcessor countingProcessor = new WordCountingRangeProcessor();

            processor.RangeProcessor = countingProcessor;

            // go through to count the ranges we can process
            int rangeCount = 0;
            if (processor.ProcessSelection(selection,selectionObj))
            {
                rangeCount = countingProcessor.Count;
            }

            return rangeCount;
        }

        /// <summary>
        /// Returns false when the selection wrapper, its range or its document is missing.
        /// Otherwise it returns whatever the story-specific handler returns.
        /// </summary>
        private bool ProcessSelectionShapes(WordDocumentSelection selectionObj)
        {
            if (selectionObj == null ||
                selectionObj.Range == null)
            {
                // nothing to do
                return false;
            }

            // The story type is read before the try, so the dispatch below depends only on this
            // value and the document.
            WdStoryType storyType = selectionObj.StoryType;

            Document document = null;
            try
            {
                document = selectionObj.Range.Document;
                if (document == null)
                {
                    return false;
                }

                // ok, we can process shapes in the story that contains this selection
                if (storyType == WdStoryType.wdMainTextStory)
                {
                    return ProcessSelectionShapesInMainStory(selectionObj, document);
                }
                else
                {
                    // not in main text story, so we need to work through all others looking 
                    // for the one that the selection is in
                    return ProcessSelectionShapesInOtherStories(selectionObj, storyType, document);
                }
            }
            finally
            {
                // Runs on every return path, including the early false, so the document reference
                // taken from the range is always released.
                if (document != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
                    document = null;
                }
            }
        }


        /// <summary>
        /// document.Content covers the whole main text story, so the handler receives the full
        /// story range rather than just the selected text.
        /// </summary>
        private bool ProcessSelectionShapesInMainStory(WordDocumentSelection selectionObj,
                                                       Document document)
        {
            if (selectionObj == null ||
                selectionObj.Range == null)
            {
                // nothing to do
                return false;
            }

            Range docContent = null;
            try
            {
                docContent = document.Content;
                if (docContent == null)
                {
                    return false;
                }

                // ok, process this
                return ProcessSelectionShapesInStoryRange(selectionObj, docContent);
            }
            finally
            {
                // Released after the handler has returned, so the handler may use the content
                // range freely but must not keep it.
                if (docContent != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(docContent);
                    docContent = null;
                }
            }
        }


        /// <summary>
        /// Returns the handler's result for the first range of this story type that contains the
        /// selection. Returns false if no range matches, or if Word raises a COMException because
        /// the document lacks that story type.
        /// </summary>
        private bool ProcessSelectionShapesInOtherStories(WordDocumentSelection selectionObj,
                                                          WdStoryType storyType,
                                                          Document document)
        {
            if (selectionObj == null ||
                selectionObj.Range == null)
            {
                // nothing to do
                return false;
            }

            // go through all story types looking for matches
            Range storyRange = null;
            try
            {
                // starting from first, go through all related story types and find the first one
                storyRange = document.StoryRanges[storyType];
                if (storyRange != null)
                {
                    // can do this in a while loop because some of these live ranges, not const ranges - can't use for() loop
                    // for a more in depth description that you ever wanted: http://msdn.microsoft.com/en-us/library/aa211923.aspx
                    while(storyRange != null)
                    {
                        // is our selection in here?
                        if (selectionObj.Range.InStory(storyRange))
                        {
                            // process this story range
                            return ProcessSelectionShapesInStoryRange(selectionObj, storyRange);
                        }
                        // go to next sibling
                        Range nextStory = storyRange.NextStoryRange;
                        // The current range is released before moving on, so at most one story
                        // range is held at a time. On a match it is not released here; the finally
                        // block releases it after the handler returns.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                        storyRange = null;
                        storyRange = nextStory;
                    }
                }
            }
            catch (COMException)
            {
                // story type not available in this document
            }
            finally
            {
                if (storyRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                    storyRange = null;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only for the six header and footer story types; a null range or any other
        /// story type gives false.
        /// </summary>
        private bool IsHeaderFooterStory(Range storyRange)
        {
            if (storyRange == null)
            {
                return false;
            }
            switch (storyRange.StoryType)
            {
                case WdStoryType.wdEvenPagesFooterStory:
                case WdStoryType.wdEvenPagesHeaderStory:
                case WdStoryType.wdFirstPageFooterStory:
                case WdStoryType.wdFirstPageHeaderStory:
                case WdStoryType.wdPrimaryFooterStory:
                case WdStoryType.wdPrimaryHeaderStory:
                    return true;
            }
            return false;
        }

        // properties
        private bool                        _processEmptyRanges;
        /// <summary>
        /// Defaults to All, so a processor whose StoryFilter is never set considers every story
        /// type.
        /// </summary>
        private WordDocumentStoryTypeFilter _storyFilter        = WordDocumentStoryTypeFilter.All;
        /// <summary>
        /// Receives each range found during a run; the count helpers install a counting processor
        /// here.
        /// </summary>
        private IWordRangeProcessor         _rangeProcessor;
        private bool                        _exitOnSuccess;
    }
}
