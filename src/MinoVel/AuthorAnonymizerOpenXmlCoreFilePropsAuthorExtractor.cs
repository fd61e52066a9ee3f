/*
 * Collects names from an Open XML core file properties part. The creator element is split on
 * semicolons into separate names, and lastModifiedBy is taken whole, each only when its flag is
 * set. Names go into one set that keeps growing across every part this instance visits. The part
 * is never modified, so ChangesMade is always false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using JaldeNia.OpenXml;

namespace MinoVel
{
    internal sealed class AuthorAnonymizerOpenXmlCoreFilePropsAuthorExtractor : AuthorAnonymizerOpenXmlPropProcessorBase
    {
        #region Public properties ------------------------------------------------------------------

        public HashSet<string> ExtractedAuthors
        {
            get { return _extractedAuthors; }
        }

        public bool ProcessAuthorProperty { get; set; }

        public bool ProcessLastSavedByProperty { get; set; }

        #endregion Public properties


        #region Public methods ---------------------------------------------------------------------

        public override bool Visit(OpenXmlPart part)
        {
            XNamespace dc = "http://purl.org/dc/elements/1.1/";
            XNamespace cp = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";

            // A part whose XML has no root element is skipped, and Visit still returns true so the
            // walk goes on.
            XElement root = part.GetXDocument().Root;

            if (root == null)
                return true;

            if (ProcessAuthorProperty)
                ExtractAuthors(root.Element(dc + "creator"), _extractedAuthors, true);
            
            if (ProcessLastSavedByProperty)
                ExtractAuthors(root.Element(cp + "lastModifiedBy"), _extractedAuthors, false);

            return true;
        }


        public override bool ChangesMade
        {
            get { return false; }
        }

        #endregion Public methods

        #region Private fields ---------------------------------------------------------------------

        /// <summary>
        /// Uses an ordinal comparer, so names that differ only in case are kept as separate
        /// entries.
        /// </summary>
        private readonly HashSet<string> _extractedAuthors = new HashSet<string>(StringComparer.Ordinal);

        #endregion Private fields
    }
}
