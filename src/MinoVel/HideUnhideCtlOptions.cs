/*
 * Holds the settings for a hide or unhide operation: the chosen action, hiding mode, color and
 * content criteria, table options, clearing options and hidden-text formatting. The list and
 * table-option properties store a copy made with Clone when set. When nothing is stored, their
 * getters return a new empty list or default options, so callers never get null.
 */
using System.Collections.Generic;
using JaldeNia;
using static JaldeNia.UI.ColorSelector;

namespace MinoVel
{
    internal class HideUnhideCtlOptions
    {
        private List<SelectedColor> _colorList;
        private List<SimpleFormattableTextItem> _textItems;
        private List<SelectedColor> _foundTextHighlightColors;
        private HideUnhideTableContentOptions _hideByContentTableOptions;
        public HiddenTextFormatting HiddenTextFormatting { get; set; }
        public HideUnhideAction SelectedAction { get; set; }
        public HidingOption HidingOption { get; set; }
        public HideByColorType HideByColorType { get; set; }
        public HideByContentType HideByContentType { get; set; }
        public HideUnhideTableContentOptions HideByContentTableOptions
        {
            // When unset, each read builds a new default instance, so changes made to the returned
            // object are lost unless it is assigned back.
            get { return _hideByContentTableOptions ?? new HideUnhideTableContentOptions(); }
            set
            {
                // Null clears the stored options; otherwise a Clone is kept, so the caller's
                // object stays separate.
                if (value == null) { _hideByContentTableOptions = null; }
                else { _hideByContentTableOptions = value.Clone(); }
            }
        }
        public HiddenTextClearingOptions HiddenTextClearingOptions { get; set; }

        public List<SelectedColor> SelectedColors
        {
            get { return _colorList ?? new List<SelectedColor>(); }
            set
            {
                if (value == null) { _colorList = null; }
                else
                {
                    // Builds a new list instead of keeping value, so adding to or removing from
                    // the caller's list later leaves the selection unchanged; a null item throws
                    // here.
                    _colorList = new List<SelectedColor>();
                    foreach (var item in value) { _colorList.Add(item.Clone()); }
                }
            }
        }

        public List<SimpleFormattableTextItem> TextItems
        {
            // Once set, this returns the stored list itself, so edits to it persist; only the
            // empty fallback is discarded.
            get { return _textItems ?? new List<SimpleFormattableTextItem>(); }
            set
            {
                if (value == null) { _textItems = null; }
                else
                {
                    _textItems = new List<SimpleFormattableTextItem>();
                    foreach (var item in value) { _textItems.Add(item.Clone()); }
                }
            }
        }

        public List<SelectedColor> FoundTextHighlightColors
        {
            get { return _foundTextHighlightColors ?? new List<SelectedColor>(); }
            set
            {
                if (value == null) { _foundTextHighlightColors = null; }
                else
                {
                    _foundTextHighlightColors = new List<SelectedColor>();
                    // Follows the same copy-on-assign rule as SelectedColors and TextItems.
                    foreach (var item in value) { _foundTextHighlightColors.Add(item.Clone()); }
                }
            }
        }
    }
}
