/*
 * Manages author anonymizer profiles stored as XML files in a per-user folder. A profile can be
 * read by name, written to a path, or all profiles loaded into a list with the Default profile
 * first. When no Default file exists, a cached factory default built in code stands in for it. Two
 * mirror methods copy the same six settings between a profile and the settings control. A separate
 * check decides whether an open Word document's save format can be processed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Interop.Word;
using JaldeNia.IO;
using _Document = Microsoft.Office.Interop.Word._Document;

namespace MinoVel
{
    internal static class AuthorAnonymizerHelpers
    {
        #region Public static methods --------------------------------------------------------------

        /// <summary>
        /// The same string is the default profile's Name and its file name without extension, and
        /// is compared ignoring case wherever it is matched.
        /// </summary>
        public static string GetDefaultProfileName()
        {
            return DefaultProfileFileName;
        }


        /// <summary>
        /// The folder location is resolved by AppHelpers from ProfileFolderName; the folder itself
        /// is not created or checked here.
        /// </summary>
        public static string GetProfileFolderPath()
        {
            return AppHelpers.GetUserFolderPath(ProfileFolderName);
        }


        /// <summary>
        /// Returned without a leading dot, so callers join it with "." themselves, as
        /// ReadSingleProfile does.
        /// </summary>
        public static string GetProfileFileExtension()
        {
            return "xml";
        }


        /// <summary>
        /// The suffix of backup file names when the settings give none.
        /// </summary>
        public static string GetRealDefaultBackupSuffix()
        {
            return "_bak";
        }


        /// <summary>
        /// Builds the file path as folder plus name plus ".xml", so "Default" becomes
        /// "&lt;folder&gt;\Default.xml". A null, empty or whitespace-only name throws
        /// ArgumentNullException.
        /// </summary>
        public static AuthorAnonymizerProfile ReadSingleProfile(string profileName)
        {
            if (String.IsNullOrWhiteSpace(profileName))
                throw new ArgumentNullException("profileName");

            string filePath = Path.Combine(GetProfileFolderPath(), profileName + "." + GetProfileFileExtension());

            // Return factory default if default profile has been requested, but default profile file does not exist
            if (String.Equals(profileName, DefaultProfileFileName, StringComparison.OrdinalIgnoreCase) && !File.Exists(filePath)) 
                return GetFactoryDefaultProfile();

            // The "as" cast yields null when the reader returns anything other than an author
            // anonymizer profile.
            return new AuthorAnonymizerProfileReaderWriter {FilePath = filePath}.Read() as AuthorAnonymizerProfile;
        }


        /// <summary>
        /// Throws on a null profile or a blank path; otherwise the result is whatever the
        /// reader/writer's Write reports.
        /// </summary>
        public static bool WriteSingleProfile(AuthorAnonymizerProfile profile, string filePath)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");

            if (String.IsNullOrWhiteSpace(filePath))
                throw new ArgumentNullException("filePath");

            return new AuthorAnonymizerProfileReaderWriter {FilePath = filePath}.Write(profile);
        }


        /// <summary>
        /// Only top-level .xml files in the profile folder are read. Files that do not read as a
        /// profile are skipped. The returned list is never empty, because the Default profile, read
        /// from disk or built in code, is always placed at index 0.
        /// </summary>
        public static List<AuthorAnonymizerProfile> GetAllProfiles()
        {
            // Top-level directory files = profiles
            List<string> filePaths = FileFolderHelpers.GetDirectoryFilesSimple(GetProfileFolderPath(), GetProfileFileExtension());

            // Create list of all profiles
            List<AuthorAnonymizerProfile> profiles = new List<AuthorAnonymizerProfile>();

            // Track default profile
            AuthorAnonymizerProfile defaultProfile = null;

            if (filePaths != null && filePaths.Count > 0)
            {
                // One reader/writer is reused for every file, with only its FilePath changed
                // before each Read.
                AuthorAnonymizerProfileReaderWriter rw = new AuthorAnonymizerProfileReaderWriter();

                foreach (string filePath in filePaths)
                {
                    rw.FilePath = filePath;
                    AuthorAnonymizerProfile profile = rw.Read() as AuthorAnonymizerProfile;
                    
                    if (profile != null)
                    {
                        // The Default profile is recognised by its Name, not its file name; if
                        // several files carry that name, the last one read wins.
                        if (String.Equals(profile.Name, GetDefaultProfileName(), StringComparison.OrdinalIgnoreCase))
                            defaultProfile = profile;
                        else
                            profiles.Add(profile);
                    }
                }
            }

            // Sort alphabetically
            if (profiles.Count > 1)
                profiles.Sort((p1, p2) => String.Compare(p1.Name, p2.Name, StringComparison.OrdinalIgnoreCase));

            // If Default profile file does not exist, use factory Default and ensure that it appears first in list
            if (defaultProfile == null)
                defaultProfile = GetFactoryDefaultProfile();

            // Inserted after sorting so the Default profile stays at index 0 whatever its name
            // would sort to.
            profiles.Insert(0, defaultProfile);

            return profiles;
        }


        /// <summary>
        /// Built once and cached in a static field, so every call returns the same instance and any
        /// change a caller makes to it is seen by later callers.
        /// </summary>
        public static AuthorAnonymizerProfile GetFactoryDefaultProfile()
        {
            if (_factoryDefaultProfile == null)
            {
                // Factory settings: update action, replacement author "Translator" with initials
                // "T", applied to both revisions and comments, with author matching that ignores
                // case.
                _factoryDefaultProfile = new AuthorAnonymizerProfile(true)
                                         {
                                             Action                = AuthorAnonymizerAction.Update,
                                             NewAuthor             = "Translator",
                                             NewAuthorInitials     = "T",
                                             Scope                 = AuthorAnonymizerUpdateScope.Revisions |
                                                                     AuthorAnonymizerUpdateScope.Comments,
                                             UpdateAuthorsMatchCase = false,
                                         };
            }

            return _factoryDefaultProfile;
        }


        /// <summary>
        /// Mirror of ApplyProfileToSettingsControl; both copy the same six settings, so a setting
        /// added to one must be added to the other or it will not survive a save and load.
        /// </summary>
        public static void ReadSettingsControlIntoProfile(AuthorAnonymizerCtl authorAnonymizerCtl, AuthorAnonymizerProfile profile)
        {
            if (authorAnonymizerCtl == null)
                throw new ArgumentNullException("authorAnonymizerCtl");
            
            if (profile == null)
                throw new ArgumentNullException("profile");

            profile.Action = authorAnonymizerCtl.Action;
            profile.AuthorList = authorAnonymizerCtl.AuthorList;
            profile.UpdateAuthorsMatchCase = authorAnonymizerCtl.UpdateAuthorsMatchCase;
            profile.NewAuthor = authorAnonymizerCtl.NewAuthor;
            profile.NewAuthorInitials = authorAnonymizerCtl.NewAuthorInitials;
            profile.Scope = authorAnonymizerCtl.Scope;
        }


        public static void ApplyProfileToSettingsControl(AuthorAnonymizerCtl authorAnonymizerCtl, AuthorAnonymizerProfile profile)
        {
            if (authorAnonymizerCtl == null)
                throw new ArgumentNullException("authorAnonymizerCtl");

            if (profile == null)
                throw new ArgumentNullException("profile");

            authorAnonymizerCtl.Action = profile.Action;
            authorAnonymizerCtl.AuthorList = profile.AuthorList;
            authorAnonymizerCtl.UpdateAuthorsMatchCase = profile.UpdateAuthorsMatchCase;
            authorAnonymizerCtl.NewAuthor = profile.NewAuthor;
            authorAnonymizerCtl.NewAuthorInitials = profile.NewAuthorInitials;
            authorAnonymizerCtl.Scope = profile.Scope;
        }


        /// <summary>
        /// Returns true for seven save formats: binary document and template, RTF, and the four
        /// Open XML document and template formats with and without macros. Any other format, such
        /// as plain text, gives false. A null document throws.
        /// </summary>
        public static bool IsValidDocumentFormat(Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            // SaveFormat is read through the _Document interface and compared with the
            // WdSaveFormat values cast to int.
            switch (((_Document) document).SaveFormat)
            {
                case (int) WdSaveFormat.wdFormatDocument:
                case (int) WdSaveFormat.wdFormatTemplate:
                case (int) WdSaveFormat.wdFormatRTF:
                case (int) WdSaveFormat.wdFormatXMLDocument:
                case (int) WdSaveFormat.wdFormatXMLDocumentMacroEnabled:
                case (int) WdSaveFormat.wdFormatXMLTemplate:
                case (int) WdSaveFormat.wdFormatXMLTemplateMacroEnabled:
                    return true;

                default:
                    return false;
            }
        }

        #endregion Public static methods

        #region Private static fields --------------------------------------------------------------
        
        /// <summary>
        /// ProfileFolderName is passed to AppHelpers as the folder name. DefaultProfileFileName
        /// doubles as the Default profile's name.
        /// </summary>
        private static readonly string                  ProfileFolderName             = "Author Anonymizer Profiles";
        private static readonly string                  DefaultProfileFileName        = "Default";
        private static          AuthorAnonymizerProfile _factoryDefaultProfile;

        #endregion Private static fields
    }
}
