
/*
 * Pairs a Word range with a settable OriginalText string.
 */
namespace JaldeNia.Office.Word
{
    using Word = Microsoft.Office.Interop.Word;
    internal interface IRangeInfo
    {
        Word.Range Range { get; set; }
        string OriginalText { get; set; }
    }
}
