/*
 * Holds extra settings for one batch-edited replace item: nullable switches for find formatting,
 * replacement formatting and highlighting, each paired with the value it governs, where null
 * leaves that switch unset.
 */
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;


namespace MinoVel
{
  internal class WordMultipleReplaceTextItemBatchEditInfo : SimpleFormattableTextItemBatchEditInfo
  {
    public bool? UseFindFormatting { get; set; }

    public WordFindReplaceFontFormatting FindFormatting { get; set; }

    public bool? UseReplacementFormatting { get; set; }

    public WordFindReplaceFontFormatting ReplacementFormatting { get; set; }

    public bool? ApplyHighlightColor { get; set; }

    public WdColorIndex? HighlightColor { get; set; }
  }
}
