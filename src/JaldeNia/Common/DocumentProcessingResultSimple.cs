/*
 * Holds one result fixed at construction: the constructor accepts only a named member of
 * DocumentProcessingStatus and a count of zero or more, and the private setters are used nowhere
 * else, so the values never change afterwards.
 */
using System;

namespace JaldeNia.Common
{
    /// <summary>
    /// A processing result given directly: status, affected count and text.
    /// </summary>
    internal class DocumentProcessingResultSimple : IDocumentProcessingResult
    {
        public DocumentProcessingResultSimple(DocumentProcessingStatus status, int affectedCount, string detailedInformation)
        {
            if (!Enum.IsDefined(typeof(DocumentProcessingStatus), status))
                throw new ArgumentOutOfRangeException("status");
            if (affectedCount < 0)
                throw new ArgumentOutOfRangeException("affectedCount");

            Status = status;
            AffectedCount = affectedCount;
            // A null text is stored as empty, so DetailedInformation is never null.
            DetailedInformation = detailedInformation ?? string.Empty;
        }

        public DocumentProcessingStatus Status { get; private set; }

        public string DetailedInformation { get; private set; }

        public int AffectedCount { get; private set; }
    }
}
