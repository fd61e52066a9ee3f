/*
 * Holds a color selection and a list of text items, storing the results of Clone() rather than the
 * objects callers assign. Getters return what is stored, except that an unset item list reads as a
 * fresh empty list.
 */
using System.Collections.Generic;

using static JaldeNia.UI.ColorSelector;

namespace MinoVel
{
    class HighlightApplyCtlOptions
    {
        SelectedColor _selectedColors = null;
        List<SimpleFormattableTextItem> _textItems = null;


        public HighlightApplyCtlOptions()
        {

        }

        public SelectedColor SelectedColors
        {
            get
            {
                return this._selectedColors;
            }
            set
            {
                if (value == null)
                {
                    this._selectedColors = null;
                    return;
                }

                this._selectedColors = value.Clone();
            }
        }

        public List<SimpleFormattableTextItem> TextItems
        {
            get
            {
                // While no list is stored, each read returns a new empty list, so items added to
                // it are not kept.
                return this._textItems ?? new List<SimpleFormattableTextItem>();
            }
            set
            {
                if (value == null)
                {
                    this._textItems = null;
                    return;
                }

                // A new list is built, so the caller's list object itself is never stored.
                this._textItems = new List<SimpleFormattableTextItem>();

                foreach (SimpleFormattableTextItem textItem in value)
                {
                    this._textItems.Add(textItem.Clone());
                }
            }
        }
    }
}
