/*
 * Whether the font formatting editor works in find or replace mode.
 */
using Word = Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word.UI
{
    internal enum WordFindReplaceFontFormattingEditorMode
    {
        Find,
        Replace
    }
}
