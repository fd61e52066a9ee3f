/*
 * Supports the dual language assistant with the same profile storage as the author anonymizer: XML
 * files in a per-user folder, the Default profile listed first, and a cached factory default when
 * no Default file exists. Mirror methods copy seven settings between a profile and the settings
 * control. Helpers map no-duplicate-paragraph types to regex library ids and anchor some library
 * patterns. Two checks decide whether Word's current selection suits the text or table tool, and
 * warn the user in a message box in some rejected cases.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.IO;
using System.Linq;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using JaldeNia.UI;
using Application = Microsoft.Office.Interop.Word.Application;

namespace MinoVel
{
    internal class DualLangAssistantHelpers
    {
        #region Public static methods --------------------------------------------------------------

        /// <summary>
        /// The same string is both the Default profile's Name and its file name without extension.
        /// </summary>
        public static string GetDefaultProfileName()
        {
            return DefaultProfileFileName;
        }


        public static string GetProfileFolderPath()
        {
            return AppHelpers.GetUserFolderPath(ProfileFolderName);
        }


        /// <summary>
        /// Returned without a dot; callers add "." when building paths.
        /// </summary>
        public static string GetProfileFileExtension()
        {
            return "xml";
        }


        /// <summary>
        /// A blank name throws. A missing Default file yields the cached factory default, and any
        /// other name is read from "&lt;folder&gt;\&lt;name&gt;.xml".
        /// </summary>
        public static DualLangAssistantProfile ReadSingleProfile(string profileName)
        {
            if (String.IsNullOrWhiteSpace(profileName))
                throw new ArgumentNullException("profileName");

            string filePath = Path.Combine(GetProfileFolderPath(), profileName + "." + GetProfileFileExtension());

            // Return factory default if default profile has been requested, but default profile file does not exist
            if (String.Equals(profileName, DefaultProfileFileName, StringComparison.OrdinalIgnoreCase) && !File.Exists(filePath)) 
                return GetFactoryDefaultProfile();

            // Null when the reader returns something that is not a dual language assistant
            // profile.
            return new DualLangAssistantProfileReaderWriter {FilePath = filePath}.Read() as DualLangAssistantProfile;
        }


        public static bool WriteSingleProfile(DualLangAssistantProfile profile, string filePath)
        {
            if (profile == null)
                throw new ArgumentNullException("profile");

            if (String.IsNullOrWhiteSpace(filePath))
                throw new ArgumentNullException("filePath");

            // Throws on a null profile or a blank path, and otherwise passes on Write's result.
            return new DualLangAssistantProfileReaderWriter { FilePath = filePath }.Write(profile);
        }


        /// <summary>
        /// Lists the file names only, so "&lt;folder&gt;\Work.xml" becomes "Work". Files are not
        /// opened, so unlike GetAllProfiles this adds no factory default and does not sort.
        /// </summary>
        public static List<string> GetAllProfileFilenames()
        {
            return FileFolderHelpers.GetDirectoryFilesSimple(GetProfileFolderPath(),  GetProfileFileExtension()).Select(Path.GetFileNameWithoutExtension).ToList();
        }


        /// <summary>
        /// Reads each top-level .xml file and skips any that is not a profile. The rest are sorted
        /// by name ignoring case, and the Default profile, read from disk or built in code, is
        /// placed first, so the list is never empty.
        /// </summary>
        public static List<DualLangAssistantProfile> GetAllProfiles()
        {
            // Top-level directory files = profiles
            List<string> filePaths = FileFolderHelpers.GetDirectoryFilesSimple(GetProfileFolderPath(), GetProfileFileExtension());

            // Create list of all profiles
            List<DualLangAssistantProfile> profiles = new List<DualLangAssistantProfile>();

            // Track default profile
            DualLangAssistantProfile defaultProfile = null;

            if (filePaths != null && filePaths.Count > 0)
            {
                // One reader/writer is reused, with FilePath reset before each read.
                DualLangAssistantProfileReaderWriter rw = new DualLangAssistantProfileReaderWriter();

                foreach (string filePath in filePaths)
                {
                    rw.FilePath = filePath;
                    DualLangAssistantProfile profile = rw.Read() as DualLangAssistantProfile;
                    
                    if (profile != null)
                    {
                        // Matched by the profile's Name rather than its file name; if several
                        // match, the last one read becomes the Default.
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

            // Inserted after sorting so Default stays first regardless of its name.
            profiles.Insert(0, defaultProfile);

            return profiles;
        }


        /// <summary>
        /// Built once and shared, so callers that change the returned profile change it for every
        /// later caller. Preset 1 separates with a slash, preset 2 with a paragraph and duplicated
        /// initial numbering, and preset 3 with a line break. Neither tool has a hot key, and the
        /// table and hide options use their defaults.
        /// </summary>
        public static DualLangAssistantProfile GetFactoryDefaultProfile()
        {
            if (_factoryDefaultProfile == null)
            {
                _factoryDefaultProfile = new DualLangAssistantProfile(true)
                                         {
                                            TableToolOptions     = new DualLangAssistantTableOptions(),
                                            TableToolHotKey      = HotKey.Empty,
                                            TextToolOptionsPreset1 = new DualLangAssistantTextOptions { Separator = DualLangAssistantSeparator.Slash },
                                            TextToolOptionsPreset2 = new DualLangAssistantTextOptions { Separator = DualLangAssistantSeparator.Paragraph, DuplicateInitialNumbering = true },
                                            TextToolOptionsPreset3 = new DualLangAssistantTextOptions { Separator = DualLangAssistantSeparator.Linebreak },
                                            TextToolHotKey       = HotKey.Empty,
                                            HideToolOptions      = new DualLangAssistantHideOptions()
                                         };
            }
            
            return _factoryDefaultProfile;
        }


        /// <summary>
        /// Mirror of ReadSettingsControlIntoProfile; both copy the same seven settings, so the two
        /// lists must change together.
        /// </summary>
        public static void ApplyProfileToSettingsControl(WordDualLanguageAssistantCtl dualLangAssistantCtl, DualLangAssistantProfile profile)
        {
            if (dualLangAssistantCtl == null)
                throw new ArgumentNullException("dualLangAssistantCtl");

            if (profile == null)
                throw new ArgumentNullException("profile");

            dualLangAssistantCtl.TableToolOptions     = profile.TableToolOptions;
            dualLangAssistantCtl.TextToolOptionsPreset1 = profile.TextToolOptionsPreset1;
            dualLangAssistantCtl.TextToolOptionsPreset2 = profile.TextToolOptionsPreset2;
            dualLangAssistantCtl.TextToolOptionsPreset3 = profile.TextToolOptionsPreset3;
            dualLangAssistantCtl.TableToolHotKey  = profile.TableToolHotKey;
            dualLangAssistantCtl.TextToolHotKey   = profile.TextToolHotKey;
            dualLangAssistantCtl.HideToolOptions  = profile.HideToolOptions;
        }


        public static void ReadSettingsControlIntoProfile(WordDualLanguageAssistantCtl dualLangAssistantCtl, DualLangAssistantProfile profile)
        {
            if (dualLangAssistantCtl == null)
                throw new ArgumentNullException("dualLangAssistantCtl");

            if (profile == null)
                throw new ArgumentNullException("profile");

            profile.TableToolOptions     = dualLangAssistantCtl.TableToolOptions;
            profile.TextToolOptionsPreset1 = dualLangAssistantCtl.TextToolOptionsPreset1;
            profile.TextToolOptionsPreset2 = dualLangAssistantCtl.TextToolOptionsPreset2;
            profile.TextToolOptionsPreset3 = dualLangAssistantCtl.TextToolOptionsPreset3;
            profile.TableToolHotKey      = dualLangAssistantCtl.TableToolHotKey;
            profile.TextToolHotKey       = dualLangAssistantCtl.TextToolHotKey;
            profile.HideToolOptions      = dualLangAssistantCtl.HideToolOptions;
        }


        /// <summary>
        /// Given a library id and that entry's pattern, returns the pattern to use for the
        /// no-duplicate-paragraph option. Four ids are wrapped in "^" and "$" so the pattern must
        /// match the whole input, as "\d+" becomes "^\d+$". Every other id, known or not, returns
        /// the pattern unchanged.
        /// </summary>
        public static string ModifyLibraryRegexForNoDuplicateParagraphOption(string guid, string regex)
        {
            switch (guid)
            {
                // Letters match can stay the same
                case "e61758ba-8b8d-484c-9be8-b689ed4f87fe":
                    return regex;

                // No letters match can stay the same
                case "0d619303-a1e0-4259-b61d-1015b3a50653":
                    return regex;

                // A number or number+unit match need to be surrounded by anchors
                case "4e56ac21-a0e3-4c9d-b330-98d2306b5ee2":
                case "3b55e438-e984-4959-8fc8-7c622a0dc733":
                case "1818919e-3187-4db1-b1a2-42725d7424dc":
                case "4b82d63b-0058-4544-a546-6ef99070eeda":
                    return "^" + regex + "$";

                // No other match types supported yet
                default:
                    return regex;
            }
        }


        /// <summary>
        /// Maps four paragraph types to library ids; any other value returns null, which callers
        /// must handle.
        /// </summary>
        public static string GetRegexLibraryGuidForNoDuplicateParagraphType(DualLangAssistantNoDuplicateParagraphType type)
        {
            switch (type)
            {
                case DualLangAssistantNoDuplicateParagraphType.SpecialUnicodeCategories:
                    return "e61758ba-8b8d-484c-9be8-b689ed4f87fe";

                case DualLangAssistantNoDuplicateParagraphType.NoLetters:
                    return "0d619303-a1e0-4259-b61d-1015b3a50653";

                case DualLangAssistantNoDuplicateParagraphType.SingleNumber:
                    return "010c2ea4-d694-443e-b626-15bce436d2fe";

                case DualLangAssistantNoDuplicateParagraphType.SingleNumberWithoutCurrency:
                    return "4e56ac21-a0e3-4c9d-b330-98d2306b5ee2";

                default:
                    return null;
            }
        }


        /// <summary>
        /// For the text tool, an insertion point or normal selection is accepted. Column and row
        /// selections are accepted only with the TextAfterEachPara format. A block selection shows
        /// a warning and returns false. Other types, and column or row selections with another
        /// format, return false without a message.
        /// </summary>
        public static bool IsSelectionSupportedForDualLanguageText(Application wordApp, DualLangAssistantTextOptions options)
        {
            Selection selection = null;

            try
            {
                selection = wordApp.Selection;

                // No selection returns false without a message.
                if (selection == null)
                    return false;

                WdSelectionType selectionType = selection.Type;

                // Block selection not supported
                if (selectionType == WdSelectionType.wdSelectionBlock)
                {
                    MessageBox.Show(Properties.Resources.Warning_BlockSelectionNotSupported, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
            
                // Insertion point and normal selection are supported
                if (selectionType == WdSelectionType.wdSelectionIP ||
                    selectionType == WdSelectionType.wdSelectionNormal)
                {
                    return true;
                }
            
                // Column and row selections are only supported for "Text after each para"
                if (selectionType == WdSelectionType.wdSelectionColumn ||
                    selectionType == WdSelectionType.wdSelectionRow)
                {
                    if (options.Format == DualLangAssistantTextFormat.TextAfterEachPara)
                        return true;
                }

                return false;
            }
            finally
            {
                // The finally block releases the Selection COM object on every return path,
                // including the early returns inside the try.
                if (selection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
            }
        }
        

        /// <summary>
        /// For the table tool, only an insertion point or normal selection with no table cells is
        /// accepted. Every other case shows a warning before returning false, except a missing
        /// selection, which returns false silently.
        /// </summary>
        public static bool IsSelectionSupportedForDualLanguageTable(Application wordApp, DualLangAssistantTableOptions options)
        {
            Selection selection = null;

            try
            {
                selection = wordApp.Selection;

                if (selection == null)
                    return false;

                WdSelectionType selectionType = selection.Type;

                // Block selection not supported
                if (selectionType == WdSelectionType.wdSelectionBlock)
                {
                    MessageBox.Show(Properties.Resources.Warning_BlockSelectionNotSupported, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }

                // Insertion point and normal selection are supported
                if (selectionType == WdSelectionType.wdSelectionIP ||
                    selectionType == WdSelectionType.wdSelectionNormal)
                {
                    // Cells not supported
                    if (WordHelpers.SelectionContainsCells(wordApp))
                    {
                        MessageBox.Show(Properties.Resources.DualLangAssistant_Warning_SelectionContainsCells, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        return false;
                    }
                    return true;
                }

                // Reached for any selection type other than block, insertion point or normal, such
                // as column or row.
                MessageBox.Show(Properties.Resources.DualLangAssistant_Warning_InvalidSelectionType_DualLangTable, Properties.Resources.AppTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            finally
            {
                // Released in finally so the COM reference is freed whichever branch returned.
                if (selection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(selection);
            }
        }

        #endregion Public static methods


        #region Private static fields --------------------------------------------------------------

        /// <summary>
        /// ProfileFolderName is passed to AppHelpers to locate the profile folder;
        /// DefaultProfileFileName doubles as the Default profile's name.
        /// </summary>
        private static readonly string                   ProfileFolderName          = "Dual Language Assistant Profiles";
        private static readonly string                   DefaultProfileFileName     = "Default";
        private static          DualLangAssistantProfile _factoryDefaultProfile;

        #endregion Private static fields
        
        #region Public constants -------------------------------------------------------------------

        public const int TableBorderWidthDefault = -1;
        public const int TableBorderWidthNone = 0;
        #endregion Public constants

    }
}
