/*
 * Two document scopes: a flag set of story kinds plus a selection bit, and a simple three-way
 * choice.
 */
using System;

namespace JaldeNia.Office.Word
{
    [Flags]
    internal enum WordDocumentExtendedScope
    {
        None = 0,
        MainBody = 1,
        Headers = 2,
        Footers = 4,
        HeadersAndFooters = 6,
        Footnotes = 8,
        Endnotes = 16,
        Textboxes = 32,
        Comments = 64,
        /// <summary>
        /// EntireDocument is 1|6|8|16|32|64 = 127, every story bit; Selection at 65536 lies outside
        /// it, so both can be combined.
        /// </summary>
        EntireDocument = MainBody | HeadersAndFooters | Footnotes | Endnotes | Textboxes | Comments,
        Selection = 65536,
    }

    internal enum WordDocumentSimpleScope
    {
        None = 0,
        EntireDocument,
        Selection
    }
}
