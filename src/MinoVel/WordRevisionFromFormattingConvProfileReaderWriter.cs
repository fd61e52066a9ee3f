/*
 * Loads and saves an XML profile that maps text formatting to insertion or deletion revisions,
 * each with a font color, at the path in FilePath. Read takes the root Profile element and its
 * name, then turns every formatting-settings child of the insertions and deletions elements into a
 * setting whose revision type comes from the parent element. If no settings are found, Read copies
 * the factory defaults. Write builds the same layout and maps formatting names and hex colors
 * through the matching helpers, so Read can load the insertion and deletion settings that Write
 * saved. Read needs FilePath to be set and the file to exist.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using JaldeNia.IO;
using JaldeNia.XML;

namespace MinoVel
{
    class WordRevisionFromFormattingConvProfileReaderWriter : IProfileReaderWriter
    {
        /// <summary>
        /// Compared with the file name case-insensitively to choose the profile's initial name.
        /// </summary>
        private const string DefaultProfileName = "Default.xml";

        public object Read()
        {
            if (string.IsNullOrWhiteSpace(FilePath))
                throw new InvalidOperationException("FilePath is not specified.");
            if (!File.Exists(FilePath))
                throw new FileNotFoundException("File not found", FilePath);

            WordRevisionFromFormattingConvProfile profile;
            // For a file such as "default.XML", the constructor gets "Default" with this
            // constant's casing; any other file gets its own name without the extension.
            if (string.Equals(Path.GetFileName(FilePath), 
                              DefaultProfileName, 
                              StringComparison.OrdinalIgnoreCase))
                profile = new WordRevisionFromFormattingConvProfile(Path.GetFileNameWithoutExtension(DefaultProfileName));
            else
                profile = new WordRevisionFromFormattingConvProfile(Path.GetFileNameWithoutExtension(FilePath));

            var doc = XDocument.Load(FilePath);
            var xml = doc.Element("Profile");
            // The root must be named exactly "Profile"; element names are case-sensitive here.
            if (xml == null)
                throw new System.Xml.XmlException("Invalid XML file format");

            // Replaces the name given to the constructor: the name element wins, otherwise the
            // file name without extension, so "default.xml" with no name element ends up named
            // "default".
            profile.Name = xml.Element("name")?.Value ?? Path.GetFileNameWithoutExtension(FilePath);

            var convSettings = new List<WordRevisionFromFormattingConversionSetting>();
            var insertions = xml.Element("insertions");
            if(insertions != null)
            {
                foreach(var elm in insertions.Elements("formatting-settings"))
                {
                    // The revision type comes from the enclosing element, not from the setting's
                    // own content.
                    var settings = ReadConversionSettings(elm, WordRevisionFromFormattingConvertionType.Insertion);
                    if (settings != null)
                        convSettings.Add(settings);
                }
            }

            var deletions = xml.Element("deletions");
            if (deletions != null)
            {
                foreach (var elm in deletions.Elements("formatting-settings"))
                {
                    var settings = ReadConversionSettings(elm, WordRevisionFromFormattingConvertionType.Deletion);
                    if (settings != null)
                        convSettings.Add(settings);
                }
            }
            

            // A file with no settings at all, or with empty or missing groups, gets the factory
            // defaults, rebuilt as new setting objects rather than the default profile's own
            // instances.
            if (convSettings.Count == 0)
            {
                var defaultProfile = WordRevisionFromFormattingConvertionHelpers.GetFactoryDefaultProfile();
                foreach (var defSetting in defaultProfile.ConversionSettings)
                {
                    convSettings.Add(
                        new WordRevisionFromFormattingConversionSetting(
                            defSetting.FormattingType, 
                            defSetting.RevisionType, 
                            defSetting.FontColor));
                }
            }
            profile.ConversionSettings = convSettings;


            return profile;
        }

        public bool Write(object profile)
        {
            var prof = profile as WordRevisionFromFormattingConvProfile;
            // Any argument that is not this profile type, including null, raises the same
            // exception.
            if (prof == null)
                throw new ArgumentNullException("profile");

            var profileElement = new XElement("Profile");
            profileElement.Add(
                new XAttribute(XNamespace.Xmlns + "xsi",
                    "http://www.w3.org/2001/XMLSchema-instance"));
            profileElement.Add(
                new XAttribute(XNamespace.Xmlns + "xsd",
                    "http://www.w3.org/2001/XMLSchema"));

            profileElement.Add(new XElement("name", prof.Name));

            XElement insertionsElement = null;
            XElement deletionsElement = null;

            var settingsList = prof.ConversionSettings;
            // An empty or null settings list writes the factory defaults instead, as Read does on
            // load.
            if (settingsList == null || settingsList.Count == 0)
                settingsList = WordRevisionFromFormattingConvertionHelpers.GetFactoryDefaultProfile().ConversionSettings;
            foreach (var settings in settingsList)
            {
                // Group elements are created only when needed, so an empty group is left out of
                // the file, which Read accepts. Settings with any other revision type are not
                // written.
                if (settings.RevisionType == WordRevisionFromFormattingConvertionType.Insertion)
                {
                    if (insertionsElement == null)
                        insertionsElement = new XElement("insertions");
                    insertionsElement.Add(
                        CreateConversionSettingElement(
                            settings, WordRevisionFromFormattingConvertionType.Insertion));
                }
                else if(settings.RevisionType == WordRevisionFromFormattingConvertionType.Deletion)
                {
                    if (deletionsElement == null)
                        deletionsElement = new XElement("deletions");
                    deletionsElement.Add(
                        CreateConversionSettingElement(
                            settings, WordRevisionFromFormattingConvertionType.Deletion));
                }
            }

            if (insertionsElement != null)
                profileElement.Add(insertionsElement);

            if (deletionsElement != null)
                profileElement.Add(deletionsElement);

            var doc = new XDocument(
                new XDeclaration("1.0", "utf-8", "yes"),
                profileElement);
            // The XML is saved to a temporary file first, so an error while building or saving it
            // leaves the existing file at FilePath untouched; only then is the old file deleted
            // and the new one moved in.
            var tempPath = FileFolderHelpers.GetTempFilePath(Path.GetTempPath(), "xml");
            doc.Save(tempPath);

            if (File.Exists(FilePath))
                File.Delete(FilePath);
            File.Move(tempPath, FilePath);


            return true;
        }

        public string FilePath { get; set; }

        WordRevisionFromFormattingConversionSetting ReadConversionSettings(
            XElement element, WordRevisionFromFormattingConvertionType type)
        {
            // Returns null only for a null element; a present element with bad content throws
            // instead.
            if (element == null)
                return null;

            // A missing formatting or color element passes null on, which makes the helper throw
            // ArgumentNullException. A color that is present but not valid hex yields null and the
            // exception below, e.g. "red" fails while "FF0000" gives 16711680.
            var fmt = StringToFormattingType(element.Element("formatting")?.Value);
            var color = HexToInt(element.Element("color")?.Value);
            if(color == null)
                throw new InvalidOperationException("Invalid color value in the profile XML.");

            return new WordRevisionFromFormattingConversionSetting(fmt, type, color.Value);
        }

        XElement CreateConversionSettingElement(WordRevisionFromFormattingConversionSetting convSettings, WordRevisionFromFormattingConvertionType type)
        {
            if (convSettings == null)
                throw new ArgumentNullException("convSettings");

            var xml = new XElement("formatting-settings");
            xml.Add(new XElement("formatting", FormattingTypeToString(convSettings.FormattingType)));
            xml.Add(new XElement("color", IntToHex(convSettings.FontColor)));

            return xml;
        }

        int? HexToInt(string hex)
        {
            if (hex == null)
                throw new ArgumentNullException("hex");

            int result;
            // HexNumber takes bare hex digits with optional surrounding whitespace but no "0x"
            // prefix; eight digits wrap into the sign bit, so "FFFFFFFF" reads back as -1.
            if (int.TryParse(hex,
                System.Globalization.NumberStyles.HexNumber,
                CultureInfo.InvariantCulture,
                out result))
                return result;
            return null;
        }

        string IntToHex(int value)
        {
            // Writes the fewest digits with no padding: 255 gives "FF" and -1 gives "FFFFFFFF",
            // and both parse back to the same int in HexToInt.
            return value.ToString("X", System.Globalization.CultureInfo.InvariantCulture).ToUpperInvariant();
        }

        /// <summary>
        /// Written as the text of the formatting element; Read compares trimmed, lower-cased input
        /// against these values, so " Single-Underline " still matches.
        /// </summary>
        const string RevisionFormattingUnderlineSingle = "single-underline";
        const string RevisionFormattingUnderlineDouble = "double-underline";
        const string RevisionFormattingStrikethroughSingle = "single-strikethrough";
        const string RevisionFormattingStrikethroughDouble = "double-strikethrough";

        string FormattingTypeToString(WordRevisionFormattingType formatting)
        {
            switch (formatting)
            {
                case WordRevisionFormattingType.UnderlineSingle:
                    return RevisionFormattingUnderlineSingle;
                case WordRevisionFormattingType.UnderlineDouble:
                    return RevisionFormattingUnderlineDouble;
                case WordRevisionFormattingType.CrossedOutSingle:
                    return RevisionFormattingStrikethroughSingle;
                case WordRevisionFormattingType.CrossedOutDouble:
                    return RevisionFormattingStrikethroughDouble;
            }
            // An unmapped enum value throws while the document is still being built, before any
            // file is written or deleted.
            throw new ArgumentOutOfRangeException("formatting", formatting, null);
        }

        WordRevisionFormattingType StringToFormattingType(string formatting)
        {
            // Whitespace-only text is rejected the same way as a missing element.
            if (string.IsNullOrWhiteSpace(formatting))
                throw new ArgumentNullException("formatting");

            switch (formatting.Trim().ToLowerInvariant())
            {
                case RevisionFormattingUnderlineSingle:
                    return WordRevisionFormattingType.UnderlineSingle;
                case RevisionFormattingUnderlineDouble:
                    return WordRevisionFormattingType.UnderlineDouble;
                case RevisionFormattingStrikethroughSingle:
                    return WordRevisionFormattingType.CrossedOutSingle;
                case RevisionFormattingStrikethroughDouble:
                    return WordRevisionFormattingType.CrossedOutDouble;
            }
            // Unknown names stop the whole Read rather than skipping that one setting.
            throw new ArgumentOutOfRangeException("formatting", formatting, null);
        }
    }
}
