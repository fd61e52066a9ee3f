using Word = Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Members after the Show items are window-level settings, not document marks.
    /// </summary>
    internal enum WordViewSetting
    {
        None = 0,
        ShowAllMarks,
        ShowBookmarks,
        ShowHiddenText,
        ShowHyphens,
        ShowParagraphs,
        ShowSpaces, 
        ShowTableGridlines,
        ShowTabs,

        // Note: many more elements exist, like
        // ViewLevel (outlines),
        // ViewSeekView (headers, footers, footnotes)
        // etc.

        DisplayRulers, 
        ShowDocumentMap, 
        DisplayStatusBar
    }
}
