/*
 * Saves an AuthorAnonymizerProfile as a small XML document and rebuilds one from it, with FilePath
 * naming the file in both directions, so it must be set before Read or Write is called. Write
 * emits a Profile root with Action first, then Authors, UpdateAuthorsMatchCase, NewAuthor and
 * NewAuthorInitials only for the Update action, then Scope. Read starts from the factory default
 * profile and makes one forward-only pass over the XML, tracking the lowercase element path and
 * overwriting each field whose path it meets. The private helpers translate the action and scope
 * enums to and from the text in those elements, with scope held as a comma-separated list of flag
 * names.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;

using JaldeNia.XML;
using JaldeNia.Strings;

namespace MinoVel
{
    /// <summary>
    /// Class responsible for reading/writing <see cref="AuthorAnonymizerProfile"/> instances to/from Xml.
    /// </summary>
    internal class AuthorAnonymizerProfileReaderWriter : IProfileReaderWriter
    {
        //======================================================
        #region Fields

        private const string DefaultProfileName = "Default.xml";

        /// <summary>
        /// Separators used for list values in the profile.
        /// </summary>
        static private char[] _listChars = new char[] { ',' };
        #endregion Fields

        //======================================================
        #region Public Methods

        /// <summary>
        /// Reads a profile from <see cref="FilePath"/>.
        /// Returns an object of type <see cref="AuthorAnonymizerProfile"/>.
        /// </summary>
        public object Read()
        {
            // Tracks the path of open elements so each text node can be matched by where it sits,
            // e.g. text inside <Profile><NewAuthor> is looked up as profile/newauthor.
            BreadCrumbs crumbs = new BreadCrumbs(PathDelimeter.Slash);

            // Create an instance of AuthorAnonymizerProfile. Copy values from the default profile first. 
            AuthorAnonymizerProfile profile;
            // A file named default.xml in any casing gets the name Default, so the casing comes
            // from the constant and not from the file; any other file, e.g. Team A.xml, gets Team
            // A.
            if (string.Equals(Path.GetFileName(FilePath), DefaultProfileName, System.StringComparison.OrdinalIgnoreCase))
            {
                // Create new profile with the specified name.
                profile = new AuthorAnonymizerProfile(Path.GetFileNameWithoutExtension(DefaultProfileName));
            }
            else
            {
                // Create new profile with the specified name.
                profile = new AuthorAnonymizerProfile(Path.GetFileNameWithoutExtension(FilePath));
            }

            // Set some default member values
            AuthorAnonymizerProfile defaultProfile = AuthorAnonymizerHelpers.GetFactoryDefaultProfile();
            // Every field starts at the factory default, so an element missing from the file keeps
            // that value.
            profile.Action = defaultProfile.Action;
            profile.AuthorList = defaultProfile.AuthorList;
            profile.UpdateAuthorsMatchCase = defaultProfile.UpdateAuthorsMatchCase;
            profile.NewAuthor = defaultProfile.NewAuthor;
            profile.NewAuthorInitials = defaultProfile.NewAuthorInitials;
            profile.Scope = defaultProfile.Scope;

            // Temp collection for adding authors to AuthorList
            List<string> authorList = new List<string>();

            // Open the file with the profile data.
            using (XmlReader reader = XmlReader.Create(FilePath))
            {
                // Exceptions from opening or parsing the file are not caught here and reach the
                // caller.
                while (reader.Read())
                {
                    XmlNodeType nType = reader.NodeType;
                    switch (nType)
                    {
                        case XmlNodeType.Element:

                            // Push step onto the crumb stack.
                            string shortName = reader.Name.ToLowerInvariant();
                            // Names are lowercased before being pushed, so the path matches below
                            // do not depend on the casing of element names in the file.
                            crumbs.GoForward(shortName);
                            // An empty element such as <Authors/> produces no EndElement node, so
                            // its step is popped at once; such an Authors element never reaches
                            // the EndElement branch and AuthorList keeps the default.
                            if (reader.IsEmptyElement)
                            {
                                crumbs.GoBack();
                            }

                            break;

                        case XmlNodeType.Text:

                            // Text is matched on the full path, so an element of the same name at
                            // another depth is ignored, and text under any unlisted path is
                            // skipped.
                            switch (crumbs.ToString())
                            {
                                case "profile/authors/author":
                                    // Whitespace-only author entries are dropped and the rest are
                                    // trimmed, whereas NewAuthor and NewAuthorInitials below are
                                    // stored exactly as read.
                                    if (!string.IsNullOrWhiteSpace(reader.Value))
                                        authorList.Add(reader.Value.Trim());
                                    break;

                                case "profile/newauthor":
                                    profile.NewAuthor = reader.Value;
                                    break;

                                case "profile/newauthorinitials":
                                    profile.NewAuthorInitials = reader.Value;
                                    break;

                                case "profile/updateauthorsmatchcase":
                                    profile.UpdateAuthorsMatchCase = StringHelpers.StringToBool(reader.Value);
                                    break;

                                case "profile/action":
                                    // Update defaults
                                    profile.Action = GetActionEnum(reader.Value);
                                    // RemoveAll clears the author fields, so element order
                                    // matters: Write puts Action first, which lets later elements
                                    // still set these fields, while an Action placed after Authors
                                    // wipes a list already assigned.
                                    if (profile.Action == AuthorAnonymizerAction.RemoveAll)
                                    {
                                        profile.AuthorList = null;
                                        profile.NewAuthor = "";
                                        profile.NewAuthorInitials = "";
                                    }
                                    break;

                                case "profile/scope":
                                    profile.Scope = GetUpdateScopeEnum(reader.Value);
                                    break;
                            }

                            break;

                        case XmlNodeType.EndElement:

                            // If processing ended on .../Authors... copy the author list to the property.
                            if (string.Equals(crumbs.ToString(), @"profile/authors", System.StringComparison.OrdinalIgnoreCase))
                            {
                                // The path still includes the closing element here because it is
                                // popped only afterwards; closing Authors directly under the root
                                // commits the collected names, giving an empty list if every
                                // Author was blank.
                                profile.AuthorList = authorList;
                            }

                            // Pop off the last step.
                            crumbs.GoBack();

                            break;
                    }
                }
            }

            return profile;
        }


        /// <summary>
        /// Writes the specified profile to the <see cref="FilePath"/>. Returns true to indicate success. Exceptions are otherwise bubbled
        /// up from the underlying File system. Expects a instance of type <see cref="AuthorAnonymizerProfile"/>.
        /// </summary>
        public bool Write(object profile)
        {
            // The as cast yields null for any object that is not an AuthorAnonymizerProfile, so
            // both null and an object of another type raise ArgumentNullException.
            AuthorAnonymizerProfile macroProfile = profile as AuthorAnonymizerProfile;
            if (macroProfile == null)
            {
                throw new System.ArgumentNullException("profile");
            }

            // FileMode.Create truncates an existing file at FilePath or creates a new one.
            FileStream fileStream = new FileStream(FilePath, FileMode.Create);
            XmlWriterSettings xwSettings = new XmlWriterSettings();
            xwSettings.Indent = true;
            xwSettings.OmitXmlDeclaration = false;
            xwSettings.Encoding = Encoding.UTF8;
            XmlWriter xWriter = XmlWriter.Create(fileStream, xwSettings);
            xWriter.WriteStartDocument();
            xWriter.WriteStartElement("Profile");
            // Read ignores these namespace attributes, since it only looks at element names and
            // text.
            xWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
            xWriter.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");

            #region Write Profile

            // Element names are written in mixed case; Read lowercases them before matching, so
            // Action is found as profile/action.
            xWriter.WriteStartElement("Action");
            xWriter.WriteString(GetActionString(macroProfile.Action));
            xWriter.WriteEndElement();

            // Author details are written only for Update; for RemoveAll the file holds only Action
            // and Scope, and Read then leaves AuthorList null through its Action handling.
            if (macroProfile.Action == AuthorAnonymizerAction.Update)
            {
                xWriter.WriteStartElement("Authors");
                IList<string> authorList = macroProfile.AuthorList;
                // A null list still writes an Authors element, and blank entries are skipped; with
                // no Author children WriteEndElement closes it as <Authors />, which Read treats
                // as empty, leaving AuthorList at the factory default.
                if (authorList != null)
                {
                    foreach (string author in authorList)
                    {
                        if (!string.IsNullOrWhiteSpace(author))
                        {
                            xWriter.WriteStartElement("Author");
                            xWriter.WriteString(author);
                            xWriter.WriteEndElement();
                        }
                    }
                }
                xWriter.WriteEndElement();

                xWriter.WriteStartElement("UpdateAuthorsMatchCase");
                xWriter.WriteString(JaldeNia.Strings.StringHelpers.BoolToString_English(macroProfile.UpdateAuthorsMatchCase));
                xWriter.WriteEndElement();

                xWriter.WriteStartElement("NewAuthor");
                // NewAuthor and NewAuthorInitials are written untrimmed, matching Read, which
                // stores them untrimmed.
                xWriter.WriteString(macroProfile.NewAuthor);
                xWriter.WriteEndElement();

                xWriter.WriteStartElement("NewAuthorInitials");
                xWriter.WriteString(macroProfile.NewAuthorInitials);
                xWriter.WriteEndElement();
            }

            xWriter.WriteStartElement("Scope");
            // Scope is written for both actions, as a comma-separated list such as Revisions,
            // Comments.
            xWriter.WriteString(GetUpdateScopeString(macroProfile.Scope));
            xWriter.WriteEndElement();

            #endregion

            xWriter.WriteEndElement();

            // The writer buffers its output, so it is flushed before the underlying stream is
            // closed; closing the stream first would lose the buffered XML.
            xWriter.Flush();
            fileStream.Close();

            return true;
        }
        #endregion Public Methods

        //======================================================
        #region Public Properties

        /// <summary>
        /// Location of the anonymizer profile on disk.
        /// </summary>
        public string FilePath
        {
            get;
            set;
        }
        #endregion Public Properties

        //======================================================
        #region Private Methods

        /// <summary>
        /// Takes an action and returns a string representation.
        /// Throws ArgumentOutOfRangeException for an invalid action value.
        /// </summary>
        /// <param name="action">Action</param>
        private string GetActionString(AuthorAnonymizerAction action)
        {
            // An undefined cast value throws; among defined values only RemoveAll maps to Remove
            // and every other value to Update, the two texts GetActionEnum reads back.
            if (!System.Enum.IsDefined(typeof(AuthorAnonymizerAction), action))
            {
                throw (new System.ArgumentOutOfRangeException("action"));
            }

            if (action == AuthorAnonymizerAction.RemoveAll)
            {
                return "Remove";
            }
            return "Update";
        }

        // Returns profile's action value or Update if the value can't be determined.

        private AuthorAnonymizerAction GetActionEnum(string type)
        {
            // Matching trims and ignores case, so " REMOVE " gives RemoveAll; null, empty or any
            // other text falls back to Update.
            if (type == null)
            {
                return AuthorAnonymizerAction.Update;
            }

            switch (type.Trim().ToLowerInvariant())
            {
                case "remove":
                    return AuthorAnonymizerAction.RemoveAll;
                case "update":
                    return AuthorAnonymizerAction.Update;
            }
            return AuthorAnonymizerAction.Update;
        }

        /// <summary>
        /// Takes an updatescope and returns a comma separated string representation.
        /// </summary>
        /// <param name="updateScope">Update scope</param>
        private string GetUpdateScopeString(AuthorAnonymizerUpdateScope updateScope)
        {
            // Flags are emitted in a fixed order (Revisions, Comments, Author, Last Saved By,
            // Manager, Company), joined by comma and space; Comments | DocCompany gives Comments,
            // Company, and a value holding none of the six flags gives an empty string.
            StringBuilder sb = new StringBuilder();

            if ((updateScope & AuthorAnonymizerUpdateScope.Revisions) == AuthorAnonymizerUpdateScope.Revisions)
            {
                sb.Append(GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope.Revisions));
            }
            if ((updateScope & AuthorAnonymizerUpdateScope.Comments) == AuthorAnonymizerUpdateScope.Comments)
            {
                // A separator is added only after something has been appended, so the result never
                // starts with a comma.
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope.Comments));
            }
            if ((updateScope & AuthorAnonymizerUpdateScope.DocAuthor) == AuthorAnonymizerUpdateScope.DocAuthor)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope.DocAuthor));
            }
            if ((updateScope & AuthorAnonymizerUpdateScope.DocLastSavedBy) == AuthorAnonymizerUpdateScope.DocLastSavedBy)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope.DocLastSavedBy));
            }
            if ((updateScope & AuthorAnonymizerUpdateScope.DocManager) == AuthorAnonymizerUpdateScope.DocManager)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope.DocManager));
            }
            if ((updateScope & AuthorAnonymizerUpdateScope.DocCompany) == AuthorAnonymizerUpdateScope.DocCompany)
            {
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope.DocCompany));
            }

            return sb.ToString();
        }

        // Returns profile's updateScope value or None if the value can't be determined.
        private AuthorAnonymizerUpdateScope GetUpdateScopeEnum(string updateScope)
        {
            // Null, empty or whitespace-only text gives None before any splitting.
            if (string.IsNullOrWhiteSpace(updateScope))
            {
                return AuthorAnonymizerUpdateScope.None;
            }

            // Splitting only on commas keeps multi-word names whole: Comments, Last Saved By
            // splits into Comments and " Last Saved By", which trims to a match for
            // DocLastSavedBy.
            string[] items = updateScope.Split(_listChars, System.StringSplitOptions.RemoveEmptyEntries);

            AuthorAnonymizerUpdateScope retVal = AuthorAnonymizerUpdateScope.None;
            foreach (string item in items)
            {
                // Each item is trimmed here because the lookup does not trim; an unrecognised or
                // blank item yields None and is ORed in like the rest.
                AuthorAnonymizerUpdateScope uScope = GetSingleUpdateScopeEnum(item.Trim());
                retVal = retVal | uScope;
            }
            return retVal;
        }

        /// <summary>
        /// Takes an updatescope and returns a string representation.
        /// Returns string.Empty if a value is passed that isn't handled here.
        /// </summary>
        /// <param name="scope">Update scope</param>
        private string GetSingleUpdateScopeString(AuthorAnonymizerUpdateScope scope)
        {
            // These texts are what Write saves and Read parses, so they must stay in step with the
            // lowercase cases in GetSingleUpdateScopeEnum.
            switch (scope)
            {
                case AuthorAnonymizerUpdateScope.Revisions:
                    return "Revisions";
                case AuthorAnonymizerUpdateScope.Comments:
                    return "Comments";
                case AuthorAnonymizerUpdateScope.DocAuthor:
                    return "Author";
                case AuthorAnonymizerUpdateScope.DocLastSavedBy:
                    return "Last Saved By";
                case AuthorAnonymizerUpdateScope.DocManager:
                    return "Manager";
                case AuthorAnonymizerUpdateScope.DocCompany:
                    return "Company";

                default:
                    return string.Empty;

            }
        }

        /// <summary>
        /// Takes a string representation and returns the matching updatescope.
        /// Returns None for a value that isn't handled here.
        /// </summary>
        /// <param name="scope">Update scope</param>
        private AuthorAnonymizerUpdateScope GetSingleUpdateScopeEnum(string scope)
        {
            if (scope == null)
            {
                return AuthorAnonymizerUpdateScope.None;
            }

            // The comparison ignores case but is otherwise exact, so internal spacing must match:
            // "last  saved by" with two spaces gives None.
            switch (scope.ToLowerInvariant())
            {
                case "revisions":
                    return AuthorAnonymizerUpdateScope.Revisions;
                case "comments":
                    return AuthorAnonymizerUpdateScope.Comments;
                case "author":
                    return AuthorAnonymizerUpdateScope.DocAuthor;
                case "last saved by":
                    return AuthorAnonymizerUpdateScope.DocLastSavedBy;
                case "manager":
                    return AuthorAnonymizerUpdateScope.DocManager;
                case "company":
                    return AuthorAnonymizerUpdateScope.DocCompany;

                default:
                    return AuthorAnonymizerUpdateScope.None;
            }
        }
        #endregion Private Methods
    }
}
