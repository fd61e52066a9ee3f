/*
 * Where an XML check runs: document (1), selection (2) or story range (3).
 */
namespace JaldeNia.Office.Word
{
    internal enum WordDocumentCheckerXmlCheckingContext
    {
        Document = 1,
        Selection = 2,
        StoryRange = 3
    }
}
