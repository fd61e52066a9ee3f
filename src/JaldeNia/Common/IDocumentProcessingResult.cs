/*
 * Read-only result of processing a document: status, detail text and affected count.
 */
namespace JaldeNia.Common
{
    internal interface IDocumentProcessingResult
    {
        DocumentProcessingStatus Status { get; }
        string DetailedInformation { get; }
        int AffectedCount { get; }
    }
}
