/*
 * Holds the add-in's settings names and one lazily created shared object with a runtime option.
 * The constants name registry key paths and the value names stored under them. Instance builds the
 * object on first access and sets its option. The private constructor makes Instance the only way
 * to get the object, and the licensing key path is chosen in one place by
 * GetUserLicensingSettingsRegKeyPath.
 */
using System.Windows.Forms;

namespace MinoVel
{
    internal class AppProperties
    {
        /// <summary>
        /// Null until Instance is first read; it is assigned only there.
        /// </summary>
        static AppProperties _instance = null;

        bool _storeDatabaseFilesInProgramDir;
        bool _readError;
        bool _throwErrors;

        /// <summary>
        /// Same path as GeneralSettingsRegKeyPath, so window settings and general settings share
        /// one registry key.
        /// </summary>
        public const string UserWindowSettingsRegKeyPath = "Software\\JaldeNia+\\General";
        public const string GeneralSettingsRegKeyPath = "Software\\JaldeNia+\\General";
        public const string WordSymbolizerSettingsRegKeyPath = "Software\\JaldeNia+\\Word\\Symbolizer";
        public const string WordMultipleFindReplaceSettingsRegKeyPath = "Software\\JaldeNia+\\Word\\MultipleFindReplace";
        public const string WordDtpToolsSettingsRegKeyPath = "Software\\JaldeNia+\\Word\\DtpTools";
        public const string WordRevAssistantSettingsRegKeyPath = "Software\\JaldeNia+\\Word\\RevAssistant";

        /// <summary>
        /// Two licensing key versions are defined; GetUserLicensingSettingsRegKeyPath returns v2,
        /// so v1 is reached only through this constant by name.
        /// </summary>
        public const string UserLicensingSettingsRegKeyPath_v1 = "Software\\JaldeNia+\\License\\v1";
        public const string UserLicensingSettingsRegKeyPath_v2 = "Software\\JaldeNia+\\License\\v2";

        public const string HideUnhideDisplayHiddenTextRegValueName = "WordHideUnhideDisplayHiddenText";
        public const string PfcDisplayHiddenTextRegValueName = "WordPreflightCheckerDisplayHiddenText";
        public const string SearchItemListErrorsPostSearchWarningRegValueName = "WordSearchItemErrorsWarning";
        public const string SearchItemListErrorsPostUpdateWarningRegValueName = "WordSearchItemPostUpdateErrorsWarning";
        public const string EditingMultipleSelectedSearchItemsWarningRegValueName = "WarningEditingMultipleSelectedSearchItems";
        public const string WordMultipleReplaceReplaceWithEmptyRegValueName = "WordMultipleReplaceReplaceWithEmptyText";
        public const string WordDefaultProcessingScope = "DefaultProcessingScope";
        public const string ItemEditorExpressionFontSizeRegValueName = "SimpleItemEditorExpressionFontSizeDiff";
        public const string SearchItemGridFontSizeRegValueName = "SearchItemGridFontSizeDiff";
        public const string NextVersionCheckDateValueName = "NextVersionCheckDate";
        public const string DefaultShowAdvancedFormattingRegValueName = "DefaultShowAdvancedFormatting";
        public const string RevAssistantExportFormatRegValueName = "ExportFormat";
        public const string RevAssistantCsvSeparatorRegValueName = "CsvSeparator";

        /// <summary>
        /// Width and height are kept as separate value names rather than one combined size.
        /// </summary>
        public const string GeneralSettingsConfigDialogWidth = "ConfigDialogWidth";
        public const string GeneralSettingsConfigDialogHeight = "ConfigDialogHeight";

        /// <summary>
        /// The regex dialog has one size pair for search-only mode and a separate pair for
        /// search-and-replace mode, so each mode keeps its own size.
        /// </summary>
        public const string RegexTestingDialogWidthSearchOnly = "RegexTestingGroundWidthSearchOnly";
        public const string RegexTestingDialogHeightSearchOnly = "RegexTestingGroundHeightSearchOnly";

        public const string RegexTestingDialogWidthSearchReplace = "RegexTestingGroundWidthSearchReplace";
        public const string RegexTestingDialogHeightSearchReplace = "RegexTestingGroundHeightSearchReplace";

        public const string SimpleSearchExpressionEditorDialogWidth = "SimpleItemEditorDialogWidth";
        public const string MfrSearchExpressionEditorDialogWidth = "MultipleFindReplaceItemEditorDialogWidth";

        enum AppPropertiesSection
        {
            None,
            Main,
            Users,
            LanguageSettings
        }

        /// <summary>
        /// Private, so callers get the object only through Instance.
        /// </summary>
        AppProperties()
        {
        }


        public static AppProperties Instance
        {
            get
            {
                // The first access creates the object and sets ExpandMoreButtonSymbolizerAddPhrase
                // to false; later accesses return that same object without resetting it.
                if (_instance == null)
                {
                    _instance = new AppProperties();
                    _instance.ExpandMoreButtonSymbolizerAddPhrase = false;
                }

                return _instance;
            }
        }
        
        /// <summary>
        /// Callers get the licensing key path here rather than from the constants, so switching the
        /// key version changes only this return.
        /// </summary>
        public static string GetUserLicensingSettingsRegKeyPath()
        {
            return UserLicensingSettingsRegKeyPath_v2;
        }

        /// <summary>
        /// Starts as false, set by Instance; any caller can change it, and the new value is seen by
        /// every later reader of Instance.
        /// </summary>
        public bool ExpandMoreButtonSymbolizerAddPhrase { get; set; }
    }
}
