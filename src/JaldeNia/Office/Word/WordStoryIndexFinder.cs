using System;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using Range = Microsoft.Office.Interop.Word.Range;
using Document = Microsoft.Office.Interop.Word.Document;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Class used for detecting story index.
    /// </summary>
    internal static partial class WordStoryIndexFinder
    {
        /// <summary>
        /// Finds which story (range) contains current range.
        /// </summary>
        /// <param name="rangeToFind">Range current story (range) index should be found for.</param>
        /// <param name="document">Parent <see cref="Document"/> object.</param>
        /// <param name="parentStoryType">Return: story type of nested story range (only for nested ranges in headers/footers).</param>
        /// <param name="parentStoryIndex">Return: story index of nested story range (only for nested ranges in headers/footers).</param>
        /// <returns>One-based story index containing current range.
        /// May return two values in case of nested stories (use two-step detection)!</returns>
        public static int FindStoryIndex(Range rangeToFind, Document document,
            out WdStoryType parentStoryType, out int parentStoryIndex)
        {
            if (rangeToFind == null)
                throw new ArgumentNullException("rangeToFind");
            if (document == null)
                throw new ArgumentNullException("document");
            // The out values stay zero unless a text frame is found inside a header or footer.
            parentStoryType = 0;
            parentStoryIndex = 0;
            var story_type = rangeToFind.StoryType;
            // The main text story always exists once, so its index is always 1 with no search.
            if (story_type == WdStoryType.wdMainTextStory)
                return 1;
            if (story_type == WdStoryType.wdTextFrameStory)
            {
                var index = FindStoryIndexHelper(rangeToFind, story_type, document);
                // A zero index means the frame was not found in the text frame story chain, so
                // headers and footers are searched next.
                if (index == 0)
                    index = FindTextFrameStoryInHeadersFooters(rangeToFind, document,
                        out parentStoryType, out parentStoryIndex);
                return index;
            }
            return FindStoryIndexHelper(rangeToFind, story_type, document);
        }

        private static int FindStoryIndexHelper(Range rangeToFind, WdStoryType storyType, Document document)
        {
            if (rangeToFind == null)
                throw new ArgumentNullException("rangeToFind");
            if (document == null)
                throw new ArgumentNullException("document");
            // Header and footer stories are fixed up first so their StoryRanges entry can be
            // reached.
            if (WordHelpers.IsHeaderFooterStory(storyType))
                WordHelpers.FixBlankHeaderFooterProblem(document);

            Range story_range = null;
            try
            {
                story_range = document.StoryRanges[storyType];
                if (story_range != null)
                {
                    var index = 0;
                    do
                    {
                        // The index is one-based: the first range in the chain is 1.
                        index++;
                        if (rangeToFind.InStory(story_range))
                            return index;
                        var next = story_range.NextStoryRange;
                        // Each story range in the chain is released once it has been checked, so
                        // only the current one is held.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(story_range);
                        story_range = null; // avoid double-release in finally
                        story_range = next;
                    } while (story_range != null);
                }
            }
            catch (COMException)
            {
                // Some stories just can't be queried.
            }
            finally
            {
                if (story_range != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(story_range);
            }

            // Zero means not found, including when the story cannot be queried.
            return 0;
        }
    }
}
