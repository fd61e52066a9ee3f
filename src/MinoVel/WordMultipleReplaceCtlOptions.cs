/*
 * Stores a list of text replacement items and the formatting settings for a multiple-replace
 * operation, handing out defaults instead of null and keeping its own copies of what callers
 * assign. Setting the formatting also resets custom fields that the chosen options do not use.
 */
namespace MinoVel
{
    using JaldeNia.Office.Word;
    using System.Collections.Generic;
    using Microsoft.Office.Interop.Word;

    internal class WordMultipleReplaceCtlOptions
    {
        private List<WordMultipleReplaceTextItem> _textItems;
        private WordMultipleReplaceCustomReplaceSettings _formattingSettings;

        public WordMultipleReplaceCtlOptions()
        {
        }

        public WordMultipleReplaceCustomReplaceSettings FormattingSettings
        {
            get
            {
                if (this._formattingSettings == null)
                {
                    // The default object is built anew on each read and never stored, so changes
                    // made to it are lost until a value is assigned.
                    return new WordMultipleReplaceCustomReplaceSettings { ReplacementFormattingOption = MultipleReplaceFormattingOptions.NoChange, HighlightingOption = MultipleReplaceFormattingOptions.NoChange };
                }
                return this._formattingSettings;
            }
            set
            {
                if (value == null)
                {
                    // Clearing to null makes the getter fall back to the NoChange defaults again.
                    this._formattingSettings = null;
                }
                else
                {
                    // Values are copied into an object this class owns rather than keeping the
                    // caller's reference, so later edits to the caller's object do not leak in.
                    if (this._formattingSettings == null)
                    {
                        this._formattingSettings = new WordMultipleReplaceCustomReplaceSettings();
                    }
                    this._formattingSettings.ReplacementFormattingOption = value.ReplacementFormattingOption;
                    this._formattingSettings.HighlightingOption = value.HighlightingOption;
                    // Custom formatting is kept, as a clone, only when the option is Custom, and
                    // is otherwise dropped.
                    if (value.ReplacementFormattingOption != MultipleReplaceFormattingOptions.Custom)
                    {
                        this._formattingSettings.CustomReplacementFormatting = null;
                    }
                    else
                    {
                        this._formattingSettings.CustomReplacementFormatting = (value.CustomReplacementFormatting == null) ? null : value.CustomReplacementFormatting.Clone();
                    }
                    // For example, a HighlightingOption of NoChange stores wdNoHighlight whatever
                    // colour was passed.
                    this._formattingSettings.CustomHighlightColor = (value.HighlightingOption == MultipleReplaceFormattingOptions.Custom) ? value.CustomHighlightColor : WdColorIndex.wdNoHighlight;
                }
            }
        }

        public List<WordMultipleReplaceTextItem> TextItems
        {
            get
            {
                // An empty list returned here is not stored, so items added to it are discarded.
                return this._textItems ?? new List<WordMultipleReplaceTextItem>();
            }
            set
            {
                if (value == null)
                {
                    this._textItems = null;
                }
                else
                {
                    // Each item is cloned, so every element must be non-null.
                    this._textItems = new List<WordMultipleReplaceTextItem>();
                    foreach (WordMultipleReplaceTextItem item in value)
                    {
                        this._textItems.Add(item.Clone());
                    }
                }
            }
        }
    }
}
