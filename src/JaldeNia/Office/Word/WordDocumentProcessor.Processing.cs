using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

using Range = Microsoft.Office.Interop.Word.Range;

namespace JaldeNia.Office.Word
{
    internal partial class WordDocumentProcessor
    {
        /// <summary>
        /// Hands every story range of the document that passes the story filter to the range
        /// processor, with no selection: each story type and the stories linked to it through
        /// NextStoryRange, and the text of the text boxes anchored in headers and footers (which
        /// that chain does not reach). Returns true when the range processor reported success for
        /// any range; a cancelled walk returns false.
        /// </summary>
        public bool ProcessDocument(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }
            if (!CanProcess())
            {
                return false;
            }

            bool result = false;
            bool stop = false;
            StoryRanges storyRanges = null;
            try
            {
                storyRanges = document.StoryRanges;
                foreach (Range firstStoryRange in storyRanges)
                {
                    Range storyRange = firstStoryRange;
                    try
                    {
                        while (storyRange != null && !stop)
                        {
                            stop = ProcessRange(storyRange, null, WordHelpers.IsEmptyStoryRange(storyRange), ref result);
                            if (!stop && IsHeaderFooterStory(storyRange))
                            {
                                stop = ProcessShapeTexts(storyRange, null, ref result);
                            }
                            // The next story is read before the current one is released.
                            Range nextStory = storyRange.NextStoryRange;
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                            storyRange = nextStory;
                        }
                    }
                    finally
                    {
                        if (storyRange != null)
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRange);
                        }
                    }
                    if (stop)
                    {
                        break;
                    }
                }
            }
            finally
            {
                if (storyRanges != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(storyRanges);
                }
            }
            return result && !IsWalkCancelled();
        }

        /// <summary>
        /// Hands a copy of the selected range to the range processor together with the selection
        /// object, which the processor uses to keep to the selection (a table row or column
        /// selection spans cells that are not selected). A shape selection hands no text of its
        /// own; the text of the text boxes anchored in the selection follows, with no selection
        /// object, since a text box lies in a story of its own. Without a selection object one is
        /// made here from the selection. Returns as ProcessDocument does.
        /// </summary>
        public bool ProcessSelection(Selection selection, WordDocumentSelection selectionObj)
        {
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }
            if (!CanProcess())
            {
                return false;
            }

            WordDocumentSelection ownSelectionObj = null;
            if (selectionObj == null)
            {
                ownSelectionObj = new WordDocumentSelection(selection);
                selectionObj = ownSelectionObj;
            }
            Range range = null;
            try
            {
                if (selectionObj.Range == null || !selectionObj.IsSupported(true, true, true))
                {
                    return false;
                }

                bool result = false;
                bool stop = false;
                if (selectionObj.Type != WdSelectionType.wdSelectionShape)
                {
                    range = selectionObj.Range.Duplicate;
                    stop = ProcessRange(range, selectionObj, range.End <= range.Start, ref result);
                }
                if (!stop && selectionObj.HasShapes && ProcessSelectionShapes(selectionObj))
                {
                    result = true;
                }
                return result && !IsWalkCancelled();
            }
            finally
            {
                if (range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                }
                if (ownSelectionObj != null)
                {
                    ownSelectionObj.Dispose();
                }
            }
        }

        /// <summary>
        /// Hands the text of the text boxes anchored in the selection within this story range.
        /// Internal so that WordDocumentChecker can walk a selection's shapes the same way.
        /// </summary>
        internal bool ProcessSelectionShapesInStoryRange(WordDocumentSelection selectionObj, Range storyRange)
        {
            bool result = false;
            ProcessShapeTexts(storyRange, selectionObj, ref result);
            return result;
        }

        /// <summary>
        /// Hands the text of each text box anchored in the story range, or with a selection object
        /// only of those whose anchor starts within the selected span (a selected shape's range
        /// may be collapsed at its anchor). Returns true when the walk must stop.
        /// </summary>
        private bool ProcessShapeTexts(Range storyRange, WordDocumentSelection selectionObj, ref bool result)
        {
            if ((_storyFilter & WordDocumentStoryTypeFilter.Textboxes) == 0)
            {
                return false;
            }

            ShapeRange shapes = null;
            try
            {
                shapes = storyRange.ShapeRange;
                if (shapes == null || shapes.Count == 0)
                {
                    return false;
                }
                foreach (Shape shape in shapes)
                {
                    Range anchor = null;
                    TextFrame textFrame = null;
                    Range textRange = null;
                    try
                    {
                        if (selectionObj != null)
                        {
                            anchor = shape.Anchor;
                            if (anchor == null ||
                                anchor.Start < selectionObj.Range.Start || anchor.Start > selectionObj.Range.End)
                            {
                                continue;
                            }
                        }
                        textFrame = shape.TextFrame;
                        if (textFrame == null || textFrame.HasText != Microsoft.Office.Core.MsoTriState.msoTrue)
                        {
                            continue;
                        }
                        textRange = textFrame.TextRange;
                        if (textRange != null &&
                            ProcessRange(textRange, null, WordHelpers.IsEmptyStoryRange(textRange), ref result))
                        {
                            return true;
                        }
                    }
                    catch (COMException)
                    {
                        // a shape that cannot hold text (a picture, a line) has no text frame
                    }
                    finally
                    {
                        if (textRange != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(textRange);
                        if (textFrame != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(textFrame);
                        if (anchor != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(anchor);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
                    }
                }
            }
            catch (COMException)
            {
                // Text frames are converted to shapes, but are not identified by shape type. COMException: 'Document must contain one selection.'
            }
            finally
            {
                if (shapes != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
                }
            }
            return false;
        }

        /// <summary>
        /// Hands one range to the range processor unless the story filter leaves its story out or
        /// it is empty and empty ranges are skipped. Returns true when the walk must stop: on
        /// cancellation, or on success when ExitOnSuccess is set.
        /// </summary>
        private bool ProcessRange(Range range, WordDocumentSelection selectionObj, bool isEmpty, ref bool result)
        {
            if (IsWalkCancelled())
            {
                return true;
            }
            if ((WordHelpers.GetStoryRangeFilteredType(range) & _storyFilter) == 0 ||
                (isEmpty && !_processEmptyRanges))
            {
                return false;
            }
            if (_rangeProcessor.Process(range, selectionObj))
            {
                result = true;
            }
            return IsWalkCancelled() || (result && _exitOnSuccess);
        }

        private bool CanProcess()
        {
            if (_rangeProcessor == null)
            {
                throw new InvalidOperationException("No range processor is set.");
            }
            return _storyFilter != WordDocumentStoryTypeFilter.None && !IsWalkCancelled() && _rangeProcessor.Validate();
        }

        private bool IsWalkCancelled()
        {
            return IsCancelled || _rangeProcessor.IsCancelled;
        }
    }
}
