/*
 * Replaces names in an Open XML extended file properties part. When its flag is set, Company is
 * checked as one value and Manager as a semicolon-separated list. Either is replaced by
 * NewAuthorName when it matches UpdatableAuthors, or whenever it is non-blank if the set is null
 * or empty. The part is rewritten only when something changed, and ChangesMade then stays true.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using JaldeNia.OpenXml;

namespace MinoVel
{
    internal sealed class AuthorAnonymizerOpenXmlExtendedFilePropsUpdater : AuthorAnonymizerOpenXmlPropProcessorBase
    {
        #region Public properties ------------------------------------------------------------------

        public HashSet<string> UpdatableAuthors
        {
            // Visit reads the field, not this getter, so an unassigned set reaches
            // UpdatePropertyValue as null, which means every non-blank value is replaced.
            get { return _updatableAuthors ?? new HashSet<string>(); }
            set { _updatableAuthors = value; }
        }

        public string NewAuthorName { get; set; }

        public bool ProcessCompanyProperty { get; set; }

        public bool ProcessManagerProperty { get; set; }

        public bool CompanyPropertyUpdated { get; private set; }

        public bool ManagerPropertyUpdated { get; private set; }

        #endregion Public properties


        #region Public methods ---------------------------------------------------------------------

        public override bool Visit(OpenXmlPart part)
        {
            XNamespace extendedProps = "http://schemas.openxmlformats.org/officeDocument/2006/extended-properties";

            XDocument partDocument = part.GetXDocument();
            XElement root = partDocument.Root;

            if (root == null)
                return true;

            bool updated = false;

            if (ProcessCompanyProperty)
            {
                // Company is matched as one whole trimmed value, so "A;B" matches only an entry
                // that is exactly "A;B".
                updated |= UpdatePropertyValue(root.Element(extendedProps + "Company"), _updatableAuthors, NewAuthorName, false);
            }

            if (ProcessManagerProperty)
            {
                // Manager may hold several names separated by semicolons, and each one is matched
                // on its own.
                updated |= UpdatePropertyValue(root.Element(extendedProps + "Manager"), _updatableAuthors, NewAuthorName, true);
            }

            if (updated)
            {
                _changesMade = true;

                // FileMode.Create truncates the part before the edited XDocument is written, so no
                // old XML remains after it.
                using (Stream stream = part.GetStream(FileMode.Create, FileAccess.Write))
                using (XmlWriter writer = XmlWriter.Create(stream))
                {
                    partDocument.Save(writer);
                }
            }

            return true;
        }


        public override bool ChangesMade
        {
            get { return _changesMade; }
        }

        #endregion Public methods

        #region Private fields ---------------------------------------------------------------------

        /// <summary>
        /// Set by the first Visit that rewrites a part and never cleared afterwards.
        /// </summary>
        private          bool          _changesMade;
        private          HashSet<string> _updatableAuthors;

        #endregion Private fields
    }
}
