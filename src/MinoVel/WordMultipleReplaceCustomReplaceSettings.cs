using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// The pane's choice of formatting and highlight for replaced text: each item's own, none,
    /// or one custom formatting and colour for every item.
    /// </summary>
    internal class WordMultipleReplaceCustomReplaceSettings
    {
        public MultipleReplaceFormattingOptions ReplacementFormattingOption { get; set; }

        public MultipleReplaceFormattingOptions HighlightingOption { get; set; }

        /// <summary>Used when ReplacementFormattingOption is Custom.</summary>
        public WordFindReplaceFontFormatting CustomReplacementFormatting { get; set; }

        /// <summary>Used when HighlightingOption is Custom; wdNoHighlight removes the highlight.</summary>
        public WdColorIndex CustomHighlightColor { get; set; } = WdColorIndex.wdNoHighlight;
    }
}
