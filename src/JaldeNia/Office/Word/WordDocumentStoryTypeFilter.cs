using System;

namespace JaldeNia.Office.Word
{
    // Note: at the moment this filter masks by .StoryType member of WdStoryRanges beginning from wdMainTextStory = 1.
    // It _might_ be possible to come across a new story type that will be order by a one-bit increment to any of the other ones.
    // This way, the mask might need to be extended up to 1024, but for the time being the mask is limited to 127 items.
    // NOTE: In that case, a better way should be devised in order to mask the elements, because a wdThemedTextStory might be included
    // otherwise in some of these values.
    [Flags]
    internal enum WordDocumentStoryTypeFilter
    {
        /// <summary>
        /// Bits mirror story types; All (127) uses the seven low bits.
        /// </summary>
        None = 0,
        MainBody = 1,
        Headers = 2,
        Footers = 4,
        HeadersAndFooters = 6,
        Footnotes = 8,
        Endnotes = 16,
        Textboxes = 32,
        Comments = 64,

        All = MainBody | HeadersAndFooters | Footnotes | Endnotes | Textboxes | Comments
    }
}
