/*
 * Loads, saves and lists the profiles that turn formatting into tracked changes, each kept as an
 * XML file in a per-user folder, and sets up the colour picker used to edit them. The profile
 * named Default is handled specially. When no file exists for it, a factory-default profile is
 * built once in memory and cached, mapping single underline to blue insertions and single
 * strike-through to red deletions. GetAllProfiles puts the default first and sorts the rest by
 * name. The settings control and a profile hand their conversion-settings list to each other by
 * plain assignment.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using JaldeNia.IO;
using JaldeNia.UI;

namespace MinoVel
{
    internal static class WordRevisionFromFormattingConvertionHelpers
    {
        /// <summary>
        /// The same string serves as the default profile's file name in ReadSingleProfile and as
        /// the profile Name compared against in GetAllProfiles.
        /// </summary>
        public static string GetDefaultProfileName()
        {
            return DefaultProfileFileName;
        }

        /// <summary>
        /// The path comes from AppHelpers.GetUserFolderPath with the fixed folder name. This method
        /// does no existence check of its own.
        /// </summary>
        public static string GetProfileFolderPath()
        {
            return AppHelpers.GetUserFolderPath(ProfileFolderName);
        }

        /// <summary>
        /// Returned without a dot. ReadSingleProfile inserts the dot itself when it builds a path.
        /// </summary>
        public static string GetProfileFileExtension()
        {
            return "xml";
        }

        /// <summary>
        /// Builds the path as folder\name.xml and reads it. For example, the name Default with no
        /// Default.xml on disk returns the cached factory default without reading anything. For any
        /// other name, a missing or unreadable file is left to the reader-writer. A result that is
        /// not a WordRevisionFromFormattingConvProfile comes back as null through the as cast.
        /// </summary>
        public static WordRevisionFromFormattingConvProfile ReadSingleProfile(string profileName)
        {
            // Null, empty and whitespace-only names all throw ArgumentNullException.
            if (String.IsNullOrWhiteSpace(profileName))
            {
                throw new ArgumentNullException("profileName");
            }

            string path = System.IO.Path.Combine(GetProfileFolderPath(), profileName + "." + GetProfileFileExtension());
            // The name test ignores case, so "default" or "DEFAULT" also fall back to the factory
            // profile when the file is absent.
            if (String.Equals(profileName, DefaultProfileFileName, StringComparison.OrdinalIgnoreCase)
                && !System.IO.File.Exists(path))
            {
                return GetFactoryDefaultProfile();
            }

            var rw = new WordRevisionFromFormattingConvProfileReaderWriter();
            rw.FilePath = path;
            WordRevisionFromFormattingConvProfile profile = rw.Read() as WordRevisionFromFormattingConvProfile;
            return profile;
        }

        /// <summary>
        /// Writes to exactly the path given. Unlike ReadSingleProfile, the path is not built from
        /// the profile folder. The return value is whatever the reader-writer's Write reports.
        /// </summary>
        public static bool WriteSingleProfile(WordRevisionFromFormattingConvProfile profile, 
            string filePath)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            if (String.IsNullOrWhiteSpace(filePath))
            {
                throw new ArgumentNullException("filePath");
            }

            var wr = new WordRevisionFromFormattingConvProfileReaderWriter();
            wr.FilePath = filePath;
            return wr.Write(profile);
        }

        /// <summary>
        /// Returns bare profile names: file names with no folder and no extension. Unlike
        /// GetAllProfiles, it opens no files, so a default profile that has never been saved does
        /// not appear in the list.
        /// </summary>
        public static List<string> GetAllProfileFilenames()
        {
            string dirPath = GetProfileFolderPath();
            List<string> rawFiles = FileFolderHelpers.GetDirectoryFilesSimple(dirPath, GetProfileFileExtension());
            return rawFiles.Select(System.IO.Path.GetFileNameWithoutExtension).ToList();
        }

        /// <summary>
        /// Reads every XML file in the profile folder, reusing one reader-writer by changing its
        /// FilePath. Files that do not read as a profile are dropped. The profile whose Name, not
        /// its file name, matches Default (ignoring case) is held back from the list. If several
        /// match, the last one read wins.
        /// </summary>
        public static List<WordRevisionFromFormattingConvProfile> GetAllProfiles()
        {
            string dirPath = GetProfileFolderPath();
            List<string> files = JaldeNia.IO.FileFolderHelpers.GetDirectoryFilesSimple(dirPath, GetProfileFileExtension());

            var profiles = new List<WordRevisionFromFormattingConvProfile>();
            WordRevisionFromFormattingConvProfile defaultProfile = null;
            if (files != null && files.Count > 0)
            {
                var rw = new WordRevisionFromFormattingConvProfileReaderWriter();
                foreach (string filePath in files)
                {
                    rw.FilePath = filePath;
                    var profile = rw.Read() as WordRevisionFromFormattingConvProfile;
                    if (profile != null)
                    {
                        if (String.Equals(profile.Name, GetDefaultProfileName(), StringComparison.OrdinalIgnoreCase))
                        {
                            defaultProfile = profile;
                        }
                        else
                        {
                            profiles.Add(profile);
                        }
                    }
                }
            }

            // The comparison is ordinal and ignores case. For example, "draft" sorts before
            // "Final", while "_x" sorts after "Zeta" because the underscore's character code is
            // above the capital letters.
            if (profiles.Count > 1)
            {
                // Sort (but leave the default profile at the top)
                profiles.Sort((p1, p2) => String.Compare(p1.Name, p2.Name, StringComparison.OrdinalIgnoreCase));
            }

            // The returned list therefore always holds at least one profile, with the default at
            // index 0, even when no files were found.
            if (defaultProfile == null)
            {
                // Profile hasn't been saved yet, so create a factory default one on the fly
                defaultProfile = GetFactoryDefaultProfile();
            }

            profiles.Insert(0, defaultProfile);

            return profiles;
        }

        /// <summary>
        /// Built on the first call and cached in a static field, so every caller gets the same
        /// instance. Changes made to it are seen by later callers, for example ConversionSettings
        /// replaced through ReadSettingsControlIntoProfile. Colours are stored as OLE colour
        /// integers from ColorTranslator.ToOle.
        /// </summary>
        public static WordRevisionFromFormattingConvProfile GetFactoryDefaultProfile()
        {
            if (_factoryDefaultProfile == null)
            {
                // Capacity 2 matches the two default settings: single underline becomes an
                // insertion in the default insertion colour, and single strike-through becomes a
                // deletion in the default deletion colour.
                List<WordRevisionFromFormattingConversionSetting> cfgList
                    = new List<WordRevisionFromFormattingConversionSetting>(2)
                    {
                        new WordRevisionFromFormattingConversionSetting(
                            WordRevisionFormattingType.UnderlineSingle,
                            WordRevisionFromFormattingConvertionType.Insertion,
                            ColorTranslator.ToOle(GetDefaultInsertionColor())
                            ),
                        new WordRevisionFromFormattingConversionSetting(
                            WordRevisionFormattingType.CrossedOutSingle,
                            WordRevisionFromFormattingConvertionType.Deletion,
                            ColorTranslator.ToOle(GetDefaultDeletionColor())
                            ),
                    };

                _factoryDefaultProfile = new WordRevisionFromFormattingConvProfile(isFactoryDefault: true)
                {
                    ConversionSettings = cfgList
                };
            }

            return _factoryDefaultProfile;
        }

        /// <summary>
        /// Pushes the profile's conversion settings into the control. Both arguments must be
        /// non-null.
        /// </summary>
        public static void ApplyProfileToSettingsControl(WordRevisionFromFormattingOptionsCtl settingsCtl, 
            WordRevisionFromFormattingConvProfile profile)
        {
            if (settingsCtl == null)
            {
                throw new ArgumentNullException("settingsCtl");
            }
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            settingsCtl.ConversionSettings = profile.ConversionSettings;
        }

        /// <summary>
        /// The reverse of ApplyProfileToSettingsControl: the control's current settings replace the
        /// profile's settings. Both arguments must be non-null.
        /// </summary>
        public static void ReadSettingsControlIntoProfile(WordRevisionFromFormattingOptionsCtl settingsCtl, 
            WordRevisionFromFormattingConvProfile profile)
        {
            if (settingsCtl == null)
            {
                throw new ArgumentNullException("settingsCtl");
            }
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            profile.ConversionSettings = settingsCtl.ConversionSettings;
        }

        /// <summary>
        /// Switches the selector to its custom-colour list. It allows picking a custom colour and
        /// the selection colour, turns off the any-highlight choice and clears the any-colour text,
        /// then fills the palette.
        /// </summary>
        public static void InitializeColorSelector(ColorSelector colorSelector)
        {
            colorSelector.Mode = ColorSelectorMode.CustomColors;
            colorSelector.UseSelectCustomColor = true;
            colorSelector.UseSelectionColor = true;
            colorSelector.UseHighlightColorAny = false;
            colorSelector.AnyColorCustomText = null;
            AddCustomColorsToColorSelector(colorSelector);
        }

        /// <summary>
        /// Clears the palette before adding, so repeated calls do not duplicate entries.
        /// Transparent stands for the "any colour" item. Black is added twice: once as plain black,
        /// and once as Automatic with a third argument that differs from the -1 every other entry
        /// passes.
        /// </summary>
        public static void AddCustomColorsToColorSelector(ColorSelector colorSelector)
        {
            colorSelector.ClearCustomColors();
            colorSelector.AddCustomColor(System.Drawing.Color.Transparent,
                MinoVel.Properties.Resources.ColorSelector_AnyColor, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.Black,
                MinoVel.Properties.Resources.ColorSelector_Black, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.Black,
                MinoVel.Properties.Resources.ColorSelector_Automatic, -16777216);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0, 0, 0xFF),
                MinoVel.Properties.Resources.ColorSelector_Blue, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0, 0xFF, 0xFF),
                MinoVel.Properties.Resources.ColorSelector_Turquoise, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0, 0xFF, 0),
                MinoVel.Properties.Resources.ColorSelector_BrightGreen, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0xFF, 0, 0xFF),
                MinoVel.Properties.Resources.ColorSelector_Pink, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0xFF, 0, 0),
                MinoVel.Properties.Resources.ColorSelector_Red, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0xFF, 0xFF, 0),
                MinoVel.Properties.Resources.ColorSelector_Yellow, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0xFF, 0xFF, 0xFF),
                MinoVel.Properties.Resources.ColorSelector_White, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0, 0x80, 0x80),
                MinoVel.Properties.Resources.ColorSelector_Teal, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0, 0x80, 0),
                MinoVel.Properties.Resources.ColorSelector_Green, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0x80, 0, 0x80),
                MinoVel.Properties.Resources.ColorSelector_Violet, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0x80, 0, 0),
                MinoVel.Properties.Resources.ColorSelector_DarkRed, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0x80, 0x80, 0),
                MinoVel.Properties.Resources.ColorSelector_DarkYellow, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0x80, 0x80, 0x80),
                MinoVel.Properties.Resources.ColorSelector_Gray50, -1);
            colorSelector.AddCustomColor(System.Drawing.Color.FromArgb(0xc0, 0xc0, 0xc0),
                MinoVel.Properties.Resources.ColorSelector_Gray25, -1);
        }

        /// <summary>
        /// Replaces the whole selection with one entry, the default insertion colour (0, 0, 255).
        /// This is the same blue the factory default profile uses for insertions.
        /// </summary>
        public static void SetDefaultInsertionColor(ColorSelector colorSelector)
        {
            colorSelector.SelectedColors = new List<ColorSelector.SelectedColor>
            {
                new ColorSelector.SelectedColor(
                    ColorSelectorColorType.NormalColor, GetDefaultInsertionColor(), -1),
            };
        }

        /// <summary>
        /// Replaces the whole selection with one entry, the default deletion colour (255, 0, 0).
        /// This is the same red the factory default profile uses for deletions.
        /// </summary>
        public static void SetDefaultDeletionColor(ColorSelector colorSelector)
        {
            colorSelector.SelectedColors = new List<ColorSelector.SelectedColor>
            {
                new ColorSelector.SelectedColor(
                    ColorSelectorColorType.NormalColor, GetDefaultDeletionColor(), -1),
            };
        }

        private static Color GetDefaultInsertionColor()
        {
            return Color.FromArgb(0, 0, 0xFF);
        }

        private static Color GetDefaultDeletionColor()
        {
            return Color.FromArgb(0xFF, 0, 0);
        }


        /// <summary>
        /// Fixed folder name passed to AppHelpers.GetUserFolderPath. It is shared by reading,
        /// listing and GetProfileFolderPath.
        /// </summary>
        private static readonly string ProfileFolderName = "Formatting To Tracked Changes Profiles";
        private static readonly string DefaultProfileFileName = "Default";
        /// <summary>
        /// Cache for GetFactoryDefaultProfile. It stays null until that method is first called.
        /// </summary>
        private static WordRevisionFromFormattingConvProfile _factoryDefaultProfile;
    }
}
