/*
 * Collects names from an Open XML extended file properties part. Company is taken as one value and
 * Manager is split on semicolons, each only when its flag is set. Names go into one set that keeps
 * growing across every visited part. The part is never modified, so ChangesMade is always false.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using JaldeNia.OpenXml;

namespace MinoVel
{
    internal sealed class AuthorAnonymizerOpenXmlExtendedFilePropsAuthorExtractor : AuthorAnonymizerOpenXmlPropProcessorBase
    {
        #region Public properties ------------------------------------------------------------------

        public HashSet<string> ExtractedAuthors
        {
            get { return _extractedAuthors; }
        }

        public bool ProcessCompanyProperty { get; set; }

        public bool ProcessManagerProperty { get; set; }

        #endregion Public properties


        #region Public methods ---------------------------------------------------------------------

        public override bool Visit(OpenXmlPart part)
        {
            XNamespace extendedProps = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

            // A part with no root element is skipped, but Visit still returns true so the walk
            // continues.
            XElement root = part.GetXDocument().Root;

            if (root == null)
                return true;

            if (ProcessCompanyProperty)
                ExtractAuthors(root.Element(extendedProps + "Company"), _extractedAuthors, false);

            if (ProcessManagerProperty)
                ExtractAuthors(root.Element(extendedProps + "Manager"), _extractedAuthors, true);

            return true;
        }


        public override bool ChangesMade
        {
            get { return false; }
        }

        #endregion Public methods

        #region Private fields ---------------------------------------------------------------------

        /// <summary>
        /// The ordinal comparer keeps case-only variants of a name as separate entries.
        /// </summary>
        private readonly HashSet<string> _extractedAuthors = new HashSet<string>(StringComparer.Ordinal);

        #endregion Private fields
    }
}
