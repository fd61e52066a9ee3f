/*
 * Holds what inspecting one Word document found: its path and type, fixed when it is built, plus
 * settable property values, flags about comments, revisions and properties, and any exception
 * caught while inspecting it.
 */
using JaldeNia.Office.Word;

namespace MinoVel
{
    internal class AuthorAnonymizerDocumentAnalysisResult
    {
        /// <summary>
        /// Only the path and type are set here; every other member starts at its default (false or
        /// null) until a caller assigns it.
        /// </summary>
        public AuthorAnonymizerDocumentAnalysisResult(string filePath, WordDocumentType type)
        {
            FilePath = filePath;
            Type = type;
        }


        public string FilePath { get; }

        public WordDocumentType Type { get; }

        public bool RemovePersonalInfoOnSave { get; set; }

        public string Author { get; set; }

        public string LastSavedBy { get; set; }

        public string Company { get; set; }

        public string Manager { get; set; }

        public bool HasMatchingComments { get; set; }

        public bool HasComments { get; set; }

        public bool HasMatchingRevisions { get; set; }

        public bool HasRevisions { get; set; }

        public bool HasMatchingDocumentProperties { get; set; }

        public System.Exception Exception { get; set; }
    }
}
