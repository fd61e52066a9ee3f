using System;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal static class WordMultipleReplaceCustomReplaceSettingsHelpers
    {
        /// <summary>
        /// The formatting and highlight that replacing a match of the item applies under these
        /// settings: null where nothing is applied. Item formatting takes the item's own (none when
        /// it has none), NoChange gives none, Custom the custom formatting (none when empty) and the
        /// custom colour. Without settings the item's own are used.
        /// </summary>
        public static void GetNewFormatting(WordMultipleReplaceCustomReplaceSettings settings, WordMultipleReplaceTextItem item,
            out WordFindReplaceFontFormatting newFormatting, out WdColorIndex? newHighlightColor)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            newFormatting = null;
            newHighlightColor = null;

            var formattingOption = settings == null ? MultipleReplaceFormattingOptions.ItemFormatting : settings.ReplacementFormattingOption;
            if (formattingOption == MultipleReplaceFormattingOptions.ItemFormatting)
            {
                if (item.HasReplacementFormatting)
                {
                    newFormatting = item.ReplacementFormatting;
                }
            }
            else if (formattingOption == MultipleReplaceFormattingOptions.Custom)
            {
                if (settings.CustomReplacementFormatting != null && !settings.CustomReplacementFormatting.IsNull)
                {
                    newFormatting = settings.CustomReplacementFormatting;
                }
            }

            var highlightingOption = settings == null ? MultipleReplaceFormattingOptions.ItemFormatting : settings.HighlightingOption;
            if (highlightingOption == MultipleReplaceFormattingOptions.ItemFormatting)
            {
                if (item.HighlightColor != WdColorIndex.wdNoHighlight)
                {
                    newHighlightColor = item.HighlightColor;
                }
            }
            else if (highlightingOption == MultipleReplaceFormattingOptions.Custom)
            {
                newHighlightColor = settings.CustomHighlightColor;
            }
        }
    }
}
