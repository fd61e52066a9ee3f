/*
 * Degree of overlap: None 0, Partial 1, Full 2.
 */
namespace JaldeNia.Office.Word
{
    internal enum WordDocumentSelectionOverlapType
    {
        None = 0,
        Partial = 1,
        Full = 2
    }
}
