/*
 * Replaces author names in an Open XML core file properties part. When its flag is set, creator is
 * checked as a semicolon-separated list and lastModifiedBy as a single value. Either is replaced
 * by NewAuthorName when it matches UpdatableAuthors, or whenever it is non-blank if that set is
 * null or empty. The part is rewritten only when one of them changed, and ChangesMade then stays
 * true for this instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using JaldeNia.OpenXml;

namespace MinoVel
{
    internal sealed class AuthorAnonymizerOpenXmlCoreFilePropsUpdater : AuthorAnonymizerOpenXmlPropProcessorBase
    {
        #region Public properties ------------------------------------------------------------------

        public HashSet<string> UpdatableAuthors
        {
            // The getter hands out a new empty set when none was assigned, but Visit reads the
            // field directly. A null field and an empty set both mean that every non-blank value
            // is replaced.
            get { return _updatableAuthors ?? new HashSet<string>(); }
            set { _updatableAuthors = value; }
        }

        public string NewAuthorName { get; set; }

        public bool ProcessAuthorProperty { get; set; }

        public bool ProcessLastSavedByProperty { get; set; }

        public bool AuthorPropertyUpdated { get; private set; }

        public bool LastSavedByPropertyUpdated { get; private set; }

        #endregion Public properties


        #region Public methods ---------------------------------------------------------------------

        public override bool Visit(OpenXmlPart part)
        {
            XNamespace dc = "http://purl.org/dc/elements/1.1/";
            XNamespace cp = "http://schemas.openxmlformats.org/package/2006/metadata/core-properties";

            XDocument partDocument = part.GetXDocument();
            XElement root = partDocument.Root;

            if (root == null)
                return true;

            bool updated = false;

            // The "|=" runs both updates even when the first one already changed something.
            if (ProcessAuthorProperty)
                updated |= UpdatePropertyValue(root.Element(dc + "creator"), _updatableAuthors, NewAuthorName, true);

            if (ProcessLastSavedByProperty)
                updated |= UpdatePropertyValue(root.Element(cp + "lastModifiedBy"), _updatableAuthors, NewAuthorName, false);
            
            if (updated)
            {
                _changesMade = true;

                // FileMode.Create truncates the part's stream, so the part ends up holding only
                // the edited XML in memory.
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
        /// Never reset by Visit, so one instance reports a change if any part it visited was
        /// rewritten.
        /// </summary>
        private          bool          _changesMade;
        private          HashSet<string> _updatableAuthors;

        #endregion Private fields
    }
}
