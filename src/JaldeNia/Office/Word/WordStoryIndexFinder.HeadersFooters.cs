using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Range = Microsoft.Office.Interop.Word.Range;
using Document = Microsoft.Office.Interop.Word.Document;

namespace JaldeNia.Office.Word
{
    internal static partial class WordStoryIndexFinder
    {
        private static readonly WdStoryType[] HeaderFooterStoryTypes =
        {
            WdStoryType.wdEvenPagesHeaderStory, WdStoryType.wdPrimaryHeaderStory,
            WdStoryType.wdEvenPagesFooterStory, WdStoryType.wdPrimaryFooterStory,
            WdStoryType.wdFirstPageHeaderStory, WdStoryType.wdFirstPageFooterStory
        };

        /// <summary>
        /// Text boxes anchored in headers and footers are not linked into the text frame story
        /// chain, so they are looked for among the shapes of each header and footer story.
        /// </summary>
        /// <returns>One-based index of the text box among the shapes of its header or footer
        /// story, whose type and one-based index in its chain go to the out values; 0 when not
        /// found.</returns>
        private static int FindTextFrameStoryInHeadersFooters(Range rangeToFind, Document document,
            out WdStoryType parentStoryType, out int parentStoryIndex)
        {
            parentStoryType = 0;
            parentStoryIndex = 0;
            WordHelpers.FixBlankHeaderFooterProblem(document);
            foreach (var story_type in HeaderFooterStoryTypes)
            {
                Range story_range = null;
                try
                {
                    story_range = document.StoryRanges[story_type];
                    var story_index = 0;
                    while (story_range != null)
                    {
                        story_index++;
                        var index = FindTextFrameInShapes(rangeToFind, story_range);
                        if (index > 0)
                        {
                            parentStoryType = story_type;
                            parentStoryIndex = story_index;
                            return index;
                        }
                        var next = story_range.NextStoryRange;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(story_range);
                        story_range = null; // avoid double-release in finally
                        story_range = next;
                    }
                }
                catch (COMException)
                {
                    // This header or footer type is not in the document.
                }
                finally
                {
                    if (story_range != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(story_range);
                }
            }
            return 0;
        }

        private static int FindTextFrameInShapes(Range rangeToFind, Range storyRange)
        {
            ShapeRange shapes = null;
            try
            {
                shapes = storyRange.ShapeRange;
                if (shapes == null)
                    return 0;
                var index = 0;
                foreach (Shape shape in shapes)
                {
                    index++;
                    TextFrame text_frame = null;
                    Range text_range = null;
                    try
                    {
                        text_frame = shape.TextFrame;
                        text_range = text_frame == null ? null : text_frame.TextRange;
                        if (text_range != null && rangeToFind.InStory(text_range))
                            return index;
                    }
                    catch (COMException)
                    {
                        // A shape that cannot hold text has no text frame.
                    }
                    finally
                    {
                        if (text_range != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(text_range);
                        if (text_frame != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(text_frame);
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(shape);
                    }
                }
            }
            catch (COMException)
            {
                // Some stories just can't be queried.
            }
            finally
            {
                if (shapes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
            return 0;
        }
    }
}
