/*
 * Word file formats by type; Unsupported is 0, so an unset value means unsupported.
 */
namespace JaldeNia.Office.Word
{
    internal enum WordDocumentType
    {
        Unsupported = 0,
        DocX = 1,
        DocM = 2,
        DotX = 3,
        DotM = 4,
        Doc = 5,
        Dot = 6,
        Rtf = 7,
        Text = 8,
        Html = 9,
        Xml = 10,
        Pdf = 11,
        Xps = 12
    }
}
