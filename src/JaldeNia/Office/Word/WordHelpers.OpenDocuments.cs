using System;
using System.Collections.Generic;

namespace JaldeNia.Office.Word
{
    internal static partial class WordHelpers
    {
        /// <summary>
        /// Gets the documents open in Word, by full path (see <see cref="GetFullDocumentPath"/>,
        /// compared ignoring case): those with changes not yet saved and those without. These are
        /// the dictionaries <see cref="OpenDocument"/> and
        /// <see cref="CloseDocumentWithoutClosingApplication"/> take; the caller releases the
        /// documents in them.
        /// </summary>
        /// <param name="application">Word Application. Cannot be null.</param>
        /// <param name="unsavedOpenDocuments">Open documents with unsaved changes.</param>
        /// <param name="savedOpenDocuments">Open documents without unsaved changes.</param>
        public static void GetOpenDocuments(Microsoft.Office.Interop.Word.Application application,
            out Dictionary<string, Microsoft.Office.Interop.Word.Document> unsavedOpenDocuments,
            out Dictionary<string, Microsoft.Office.Interop.Word.Document> savedOpenDocuments)
        {
            if (application == null)
                throw new ArgumentNullException("application");

            unsavedOpenDocuments = new Dictionary<string, Microsoft.Office.Interop.Word.Document>(StringComparer.OrdinalIgnoreCase);
            savedOpenDocuments = new Dictionary<string, Microsoft.Office.Interop.Word.Document>(StringComparer.OrdinalIgnoreCase);
            Microsoft.Office.Interop.Word.Documents documents = null;
            try
            {
                documents = application.Documents;
                foreach (object item in documents)
                {
                    var document = item as Microsoft.Office.Interop.Word.Document;
                    if (document == null)
                        continue;
                    string path = GetFullDocumentPath(document);
                    var target = document.Saved ? savedOpenDocuments : unsavedOpenDocuments;
                    // The same path twice (two windows of one document) keeps the first reference.
                    if (target.ContainsKey(path))
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
                    else
                        target.Add(path, document);
                }
            }
            finally
            {
                if (documents != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
            }
        }// GetOpenDocuments().
    }
}
