/*
 * Converts a dual-language assistant profile to and from an XML file at FilePath. The root
 * "Profile" element holds a name, table tool options, three text tool presets, hide tool options
 * and two shortcut strings. Read first fills a new profile from clones of the factory default
 * profile and then replaces each section it finds in the file, so a missing section keeps a
 * factory or constructor default instead of failing. Enumerated settings are stored as lowercase
 * keyword strings: each pair of private converters maps one enum onto the string constants
 * declared at the top, and every string-to-enum converter trims and lowercases its input before
 * matching. Write builds the whole document in memory, saves it to a temporary file and only then
 * replaces the file at FilePath, while unknown keywords (and blank ones for most required
 * settings) raise exceptions that end Read or Write without a result.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using JaldeNia.IO;
using JaldeNia.Math;
using JaldeNia.Office.Word;
using JaldeNia.UI;
using JaldeNia.XML;

namespace MinoVel
{
    /// <summary>
    /// Provides means for reading profile data from and writing them into XML files.
    /// </summary>
    class DualLangAssistantProfileReaderWriter : IProfileReaderWriter
    {
        /// <summary>
        /// Read compares the file name part of FilePath against this constant case-insensitively,
        /// so "default.xml" or "DEFAULT.XML" in any folder gets the provisional profile name
        /// "Default", taken from this constant rather than from the path.
        /// </summary>
        private const string DefaultProfileName = "Default.xml";

        // Various string constants for XML

        private const string TableFormatStringSingleRow = "single-row";

        /// <summary>
        /// Every keyword below is lowercase because each StringTo... converter lowercases the XML
        /// text with ToLowerInvariant before its switch; a constant containing a capital letter
        /// could be written but would never match on reading.
        /// </summary>
        private const string TableFormatStringRowPerPara = "row-per-para";

        /// <summary>
        /// Keywords for the unit child of the width element; MeasurementUnitToString and
        /// StringToMeasurementUnit map these six strings one-to-one onto
        /// DualLangAssistantMeasurementUnit members.
        /// </summary>
        private const string MeasurementUnitPercent = "percent";

        private const string MeasurementUnitCentimeters = "cm";

        private const string MeasurementUnitInches = "in";

        private const string MeasurementUnitMillimeters = "mm";

        private const string MeasurementUnitPicas = "pica";

        private const string MeasurementUnitPoints = "pt";

        /// <summary>
        /// Border width keywords for Word's WdLineWidth values; the zero width is written "0pt"
        /// although its enum member is wdLineWidth000pt, and the others keep two decimals, e.g.
        /// wdLineWidth025pt is "0.25pt". Matching is on exact text after trimming and lowercasing,
        /// so "0.5pt" or "0.250pt" does not match any case.
        /// </summary>
        private const string WdLineWidth0pt = "0pt";

        private const string WdLineWidth025pt = "0.25pt";

        private const string WdLineWidth050pt = "0.50pt";

        private const string WdLineWidth075pt = "0.75pt";

        private const string WdLineWidth100pt = "1.00pt";

        private const string WdLineWidth150pt = "1.50pt";

        private const string WdLineWidth225pt = "2.25pt";

        private const string WdLineWidth300pt = "3.00pt";

        private const string WdLineWidth450pt = "4.50pt";

        private const string WdLineWidth600pt = "6.00pt";

        /// <summary>
        /// Row alignment keywords; "left" and "right" also serve as translation side keywords,
        /// which causes no clash because each converter only ever sees the text of its own element.
        /// </summary>
        private const string WdRowAlignmentCenter = "center";

        private const string WdRowAlignmentLeft = "left";

        private const string WdRowAlignmentRight = "right";

        /// <summary>
        /// Text tool format keywords; the enum member TextAfterSelParas is stored as
        /// "after-all-paras", not as a shortened form of its own name.
        /// </summary>
        private const string TextAfterEachPara = "after-each-para";

        private const string TextAfterSelParas = "after-all-paras";

        private const string TranslationSideLeft = "left";

        private const string TranslationSideRight = "right";

        /// <summary>
        /// Separator keywords; the two combined separators join "slash" with "linebreak" or
        /// "paragraph" using a hyphen.
        /// </summary>
        private const string SeparatorSlash = "slash";

        private const string SeparatorBackSlash = "backslash";

        private const string SeparatorSlashPlusLineBreak = "slash-linebreak";

        private const string SeparatorSlashPlusParagraph = "slash-paragraph";

        private const string SeparatorLinebreak = "linebreak";

        private const string SeparatorParagraph = "paragraph";

        /// <summary>
        /// Keywords for the value child of duplicate-simple-paragraphs when it does not hold a
        /// boolean; "none" is accepted on reading but then turned back into plain duplication, and
        /// Write writes the boolean true instead of it.
        /// </summary>
        private const string ParaTypeNone = "none";

        private const string ParaTypeSpecialUnicodeCategories = "special-unicode-categories";

        private const string ParaTypeNoLetters = "no-letters";

        private const string ParaTypeSingleNumber = "single-number";

        private const string ParaTypeSingleNumberWithoutCurrency = "single-number-without-currency";

        private const string ParaTypeCustom = "custom";

        /// <summary>
        /// Hide tool operation keywords; HideExceptText is stored as "hide-except-highlighted-text"
        /// and HideText as "hide-highlighted-text".
        /// </summary>
        private const string HideUnhideActionExceptHighlightedText = "hide-except-highlighted-text";

        private const string HideUnhideActionOnlyHighlightedText = "hide-highlighted-text";

        /// <summary>
        /// Path of the XML file used by both Read and Write; Read requires it to be non-blank and
        /// to name an existing file, while Write creates or replaces the file at this path.
        /// </summary>
        public string FilePath { get;set;}

        /// <summary>
        /// Returns a DualLangAssistantProfile typed as object. The name, table format, width unit
        /// and alignment, each preset's format, separator and translation side, and the hide
        /// operation are required whenever their parent element is present, because their
        /// converters throw on blank or unknown text.
        /// </summary>
        public object Read()
        {
            if (string.IsNullOrWhiteSpace(FilePath))
                throw new InvalidOperationException("FilePath is not specified.");
            if (!File.Exists(FilePath))
                throw new FileNotFoundException("File not found", FilePath);

            // The name passed to the constructor is only provisional: the name element in the
            // file, or the file name as fallback, replaces it once the XML is loaded.
            DualLangAssistantProfile profile;

            // If the profile is the default one, use the standard default profile name and not the file name
            if (string.Equals(Path.GetFileName(FilePath), DefaultProfileName, StringComparison.OrdinalIgnoreCase))
                profile = new DualLangAssistantProfile(Path.GetFileNameWithoutExtension(DefaultProfileName));
            else
                profile = new DualLangAssistantProfile(Path.GetFileNameWithoutExtension(FilePath));

            // Fill dummy settings
            DualLangAssistantProfile dummy = DualLangAssistantHelpers.GetFactoryDefaultProfile();
            // Every section is pre-filled from the factory default profile so that a section
            // absent from the file still holds a complete setting; the option objects are cloned
            // so this profile gets its own instances rather than the factory profile's.
            profile.TableToolOptions = dummy.TableToolOptions.Clone();
            profile.TextToolOptionsPreset1 = dummy.TextToolOptionsPreset1.Clone();
            profile.TextToolOptionsPreset2 = dummy.TextToolOptionsPreset2.Clone();
            profile.TextToolOptionsPreset3 = dummy.TextToolOptionsPreset3.Clone();
            profile.HideToolOptions = dummy.HideToolOptions.Clone();
            profile.TableToolHotKey = dummy.TableToolHotKey;
            profile.TextToolHotKey = dummy.TextToolHotKey;

            // Load the contents from the file
            XElement rootElement = XDocument.Load(FilePath).Element("Profile");
            // XDocument.Load itself throws XmlException for malformed XML; this check covers
            // well-formed files whose root is not named exactly "Profile", since XML element names
            // are case-sensitive.
            if (rootElement == null)
                throw new XmlException("Invalid XML file format");

            // Example: for a FilePath ending in "default.xml" with no name element, the
            // constructor set "Default", but this fallback gives "default", taken from the actual
            // file name.
            profile.Name = rootElement.Element("name")?.Value ?? Path.GetFileNameWithoutExtension(FilePath);

            // When table-tool-options is present, a new options object replaces the factory clone
            // as a whole, so a child element missing here yields the converter fallback or the
            // DualLangAssistantTableOptions constructor value, not the factory value.
            XElement tableElement = rootElement.Element("table-tool-options");
            if (tableElement != null)
            {
                DualLangAssistantTableOptions tableOptions = new DualLangAssistantTableOptions();
                // A missing or blank format element makes StringToTableFormat throw
                // ArgumentNullException, which ends Read.
                tableOptions.Format = StringToTableFormat(tableElement.Element("format")?.Value);

                // Width value and unit are read only as a pair under width; once width is present
                // its unit child is required, while the value goes through StringToFloat with 0 as
                // its default argument.
                XElement widthElement = tableElement.Element("width");
                if (widthElement != null)
                {
                    tableOptions.Width = XmlHelpers.StringToFloat(widthElement.Element("value")?.Value, 0);
                    tableOptions.WidthUnit = StringToMeasurementUnit(widthElement.Element("unit")?.Value);
                }

                // An empty border-width element converts to null just like a missing one, which
                // matches Write leaving the element out when BorderWidth is null.
                XElement borderWidthElement = tableElement.Element("border-width");
                if (borderWidthElement != null)
                    tableOptions.BorderWidth = StringToWdLineWidth(borderWidthElement.Value);
                else
                    tableOptions.BorderWidth = null;

                tableOptions.Alignment = StringToWdRowAlignment(tableElement.Element("alignment")?.Value);
                // Indentation and column1-width are parsed by the helpers with 0 passed as the
                // default argument.
                tableOptions.Indentation = XmlHelpers.StringToInt(tableElement.Element("indentation")?.Value, 0);
                tableOptions.Column1Width = XmlHelpers.StringToFloat(tableElement.Element("column1-width")?.Value, 0);
                XElement translationColumnElement = tableElement.Element("translation-column");
                // TranslationColumn changes only when the text parses as a byte, and the parsed
                // value is clamped into 1–2: "0" becomes 1 and "7" becomes 2, while "300", "-1" or
                // "two" fail the parse and leave the value the new options object started with.
                if (translationColumnElement != null)
                {
                    byte transColVal;
                    if (byte.TryParse(translationColumnElement.Value, out transColVal))
                        tableOptions.TranslationColumn = transColVal.Clamp<byte>(1, 2);
                }
                tableOptions.TranslationColor = WordHelpers.StringToWdColorIndex(tableElement.Element("translation-color")?.Value);
                tableOptions.RespectParagraphStyles = XmlHelpers.StringToBool(tableElement.Element("respect-para-styles")?.Value);
                tableOptions.HideOriginalText = XmlHelpers.StringToBool(tableElement.Element("hide-original-text")?.Value);
                tableOptions.DisplayHiddenTextAfterHiding = XmlHelpers.StringToBool(tableElement.Element("display-hidden-text")?.Value);

                profile.TableToolOptions = tableOptions;
            }

            // The three presets share one child layout and differ only in their element names,
            // which Write produces through AddTextToolOptions with the same three names.
            profile.TextToolOptionsPreset1 = ReadTextToolOptions(rootElement.Element("text-tool-options-1"));
            profile.TextToolOptionsPreset2 = ReadTextToolOptions(rootElement.Element("text-tool-options-2"));
            profile.TextToolOptionsPreset3 = ReadTextToolOptions(rootElement.Element("text-tool-options-3"));

            // A present hide-tool-options element replaces the factory clone; its operation child
            // is required, since StringToHideUnhideAction throws on blank text.
            XElement hideElement = rootElement.Element("hide-tool-options");
            if (hideElement != null)
            {
                DualLangAssistantHideOptions _HideUnhideOptions = new DualLangAssistantHideOptions();
                _HideUnhideOptions.Operation = StringToHideUnhideAction(hideElement.Element("operation")?.Value);
                _HideUnhideOptions.HighlightColor = WordHelpers.StringToWdColorIndex(hideElement.Element("highlight-color")?.Value);
                profile.HideToolOptions = _HideUnhideOptions;
            }

            // Each shortcut is replaced only when its element exists and
            // TryLoadFromPersistableString succeeds; otherwise the factory hotkey assigned above
            // stays in place.
            XElement tableHotKeyElement = rootElement.Element("table-tool-shortcut");
            HotKey tableHotKey;
            if (tableHotKeyElement != null && HotKey.TryLoadFromPersistableString(tableHotKeyElement.Value, out tableHotKey))
                profile.TableToolHotKey = tableHotKey;
            XElement textHotKeyElement = rootElement.Element("text-tool-shortcut");
            HotKey textHotKey;
            if (textHotKeyElement != null && HotKey.TryLoadFromPersistableString(textHotKeyElement.Value, out textHotKey))
                profile.TextToolHotKey = textHotKey;

            return profile;
        }

        /// <summary>
        /// Builds one text preset from its element; format, separator and translation side are
        /// required and throw on blank or unknown text, while the spacing values, flags and the
        /// duplicate-simple-paragraphs block are optional.
        /// </summary>
        private DualLangAssistantTextOptions ReadTextToolOptions(XElement element)
        {
            // A missing element gives a preset made entirely of constructor defaults.
            if (element == null)
                return new DualLangAssistantTextOptions();

            DualLangAssistantTextOptions textOptions = new DualLangAssistantTextOptions();
            textOptions.Format = StringToTextFormat(element.Element("format")?.Value);
            textOptions.Separator = StringToSeparator(element.Element("separator")?.Value);
            textOptions.TranslationSide = StringToTranslationSide(element.Element("translation-side")?.Value);
            textOptions.TranslationColor = WordHelpers.StringToWdColorIndex(element.Element("translation-color")?.Value);
            textOptions.DuplicateInitialNumbering = XmlHelpers.StringToBool(element.Element("duplicate-initial-numbering")?.Value);

            // The value child holds either a boolean or a paragraph-type keyword, the two forms
            // AddTextToolOptions writes; when the whole element is missing,
            // DuplicateSimpleParagraphs keeps the constructor value.
            XElement paraDupModeElement = element.Element("duplicate-simple-paragraphs");
            if (paraDupModeElement != null)
            {
                string boolVal = paraDupModeElement.Element("value")?.Value;
                // A missing value child counts as true, and so does any text StringToBool reports
                // as true; when StringToBool reports false for a keyword such as "no-letters", the
                // else branch sets DuplicateSimpleParagraphs to false and the type to NoLetters.
                if (boolVal == null || XmlHelpers.StringToBool(boolVal))
                {
                    textOptions.DuplicateSimpleParagraphs = true;
                }
                else
                {
                    textOptions.DuplicateSimpleParagraphs = false;
                    textOptions.NoDuplicateSimpleParagraphOptions = new DualLangAssistantNoDuplicateParagraphOptions();
                    textOptions.NoDuplicateSimpleParagraphOptions.Type = StringToNoDuplicateParagraphType(paraDupModeElement.Element("value")?.Value);

                    // A "none" type is folded back into plain duplication and the options object
                    // dropped, so the result matches what a boolean true would have produced.
                    if (textOptions.NoDuplicateSimpleParagraphOptions.Type == DualLangAssistantNoDuplicateParagraphType.None)
                    {
                        textOptions.DuplicateSimpleParagraphs = true;
                        textOptions.NoDuplicateSimpleParagraphOptions = null;
                    }
                    else if (textOptions.NoDuplicateSimpleParagraphOptions.Type == DualLangAssistantNoDuplicateParagraphType.Custom)
                    {
                        // Only the custom type carries rules; a missing rules element leaves
                        // CustomConditions as the new options object set it, and rules are added
                        // in document order.
                        XElement rulesEl = paraDupModeElement.Element("rules");
                        if (rulesEl != null)
                        {
                            List<DualLangAssistantRegexCondition> conditions = new List<DualLangAssistantRegexCondition>();
                            foreach (XElement rule in rulesEl.Elements("rule"))
                            {
                                DualLangAssistantRegexCondition cond = new DualLangAssistantRegexCondition();
                                // A non-empty id marks a library condition and its description,
                                // regex and case-sensitive children are then ignored even if
                                // present; an empty or missing id makes a custom condition built
                                // from those three children.
                                string regexId = rule.Element("id")?.Value;
                                if (!string.IsNullOrEmpty(regexId))  // If the condition is in the library
                                {
                                    cond.RegexLibraryId = regexId;
                                }
                                else  // Custom condition
                                {
                                    cond.Description = rule.Element("description")?.Value;
                                    cond.RegexPattern = rule.Element("regex")?.Value;
                                    cond.IsCaseSensitive = XmlHelpers.StringToBool(rule.Element("case-sensitive")?.Value);
                                }
                                // The active flag is read for both library and custom conditions.
                                cond.IsActive = XmlHelpers.StringToBool(rule.Element("active")?.Value);
                                conditions.Add(cond);
                            }
                            textOptions.NoDuplicateSimpleParagraphOptions.CustomConditions = conditions;
                        }
                    }
                }
            }

            // A present element gives an integer through StringToInt with 0 as its default
            // argument, a missing one gives null: "<para-spacing-before>6</para-spacing-before>"
            // yields 6, no element yields null, and Write reproduces null by leaving the element
            // out.
            XElement paraSpacingBeforeEl = element.Element("para-spacing-before");
            if (paraSpacingBeforeEl != null)
                textOptions.NewParagraphSpacingBefore = XmlHelpers.StringToInt(paraSpacingBeforeEl.Value, 0);
            else
                textOptions.NewParagraphSpacingBefore = null;

            XElement paraSpacingAfterEl = element.Element("para-spacing-after");
            if (paraSpacingAfterEl != null)
                textOptions.NewParagraphSpacingAfter = XmlHelpers.StringToInt(paraSpacingAfterEl.Value, 0);
            else
                textOptions.NewParagraphSpacingAfter = null;

            // These three flags are read the same way for every preset and pass through
            // StringToBool without a default argument.
            textOptions.SkipHiddenParagraphs = XmlHelpers.StringToBool(element.Element("skip-hidden-paragraphs")?.Value);
            textOptions.HideOriginalText = XmlHelpers.StringToBool(element.Element("hide-original-text")?.Value);
            textOptions.DisplayHiddenTextAfterHiding = XmlHelpers.StringToBool(element.Element("display-hidden-text")?.Value);

            return textOptions;
        }

        /// <summary>
        /// Both a null argument and an object of another type throw ArgumentNullException, because
        /// the as cast yields null in either case. The method returns true whenever it reaches the
        /// end, and any failure surfaces as an exception instead of a false result.
        /// </summary>
        public bool Write(object profile)
        {
            DualLangAssistantProfile profileObj = profile as DualLangAssistantProfile;
            if (profileObj == null) throw new ArgumentNullException("profile");

            XElement rootElement = new XElement("Profile");

            rootElement.Add(new XAttribute(XNamespace.Xmlns + "xsi", "http://www.w3.org/2001/XMLSchema-instance"));
            rootElement.Add(new XAttribute(XNamespace.Xmlns + "xsd", "http://www.w3.org/2001/XMLSchema"));

            // Sections are added in a fixed order, but Read looks each one up by name, so reading
            // back does not depend on this order.
            rootElement.Add(new XElement("name", profileObj.Name));
            AddTableToolOptions(rootElement, profileObj.TableToolOptions);
            AddTextToolOptions(rootElement, profileObj.TextToolOptionsPreset1, "text-tool-options-1");
            AddTextToolOptions(rootElement, profileObj.TextToolOptionsPreset2, "text-tool-options-2");
            AddTextToolOptions(rootElement, profileObj.TextToolOptionsPreset3, "text-tool-options-3");
            AddHideToolOptions(rootElement, profileObj.HideToolOptions);
            // A shortcut is written only when it differs from HotKey.Empty, as the
            // ToPersistableString form that Read hands to TryLoadFromPersistableString.
            if (profileObj.TableToolHotKey != HotKey.Empty)
                rootElement.Add(new XElement("table-tool-shortcut", profileObj.TableToolHotKey.ToPersistableString()));
            if (profileObj.TextToolHotKey != HotKey.Empty)
                rootElement.Add(new XElement("text-tool-shortcut", profileObj.TextToolHotKey.ToPersistableString()));

            // The declaration states XML version 1.0, UTF-8 encoding and standalone="yes".
            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"), rootElement);
            // Write to a temp file first to avoid overwriting the profile file in case it fails to save due to an exception.
            // After it saves successfully, delete the current profile file and move the temp file to the profile file's path.
            string tempFilePath = FileFolderHelpers.GetTempFilePath(Path.GetTempPath(), "xml");
            doc.Save(tempFilePath);
            // File.Move throws when the destination already exists, so the old profile file is
            // deleted just before the temporary file is moved onto its path.
            if (File.Exists(FilePath)) File.Delete(FilePath);
            File.Move(tempFilePath, FilePath);
            return true;
        }

        /// <summary>
        /// Writes one preset under elementName; a null preset writes nothing, and Read then gives
        /// that preset constructor defaults.
        /// </summary>
        private void AddTextToolOptions(XElement rootElement, DualLangAssistantTextOptions textToolOptions, string elementName)
        {
            if (textToolOptions == null) return;

            XElement textToolOptionsElement = new XElement(elementName);
            rootElement.Add(textToolOptionsElement);

            textToolOptionsElement.Add(new XElement("format", TextFormatToString(textToolOptions.Format)));
            textToolOptionsElement.Add(new XElement("separator", SeparatorToString(textToolOptions.Separator)));
            textToolOptionsElement.Add(new XElement("translation-side", TranslationSideToString(textToolOptions.TranslationSide)));
            textToolOptionsElement.Add(new XElement("translation-color", WordHelpers.WdColorIndexToString(textToolOptions.TranslationColor)));
            textToolOptionsElement.Add(new XElement("duplicate-initial-numbering", XmlHelpers.BoolToString(textToolOptions.DuplicateInitialNumbering)));
            XElement paraDupModeElement = new XElement("duplicate-simple-paragraphs");
            // The value child gets the boolean true in three cases: duplication is on, no
            // non-duplicate options exist, or their type is None. Only otherwise is a type keyword
            // written; for example DuplicateSimpleParagraphs false with type SingleNumber writes
            // "single-number", which Read maps back to false with that type.
            if (textToolOptions.DuplicateSimpleParagraphs || textToolOptions.NoDuplicateSimpleParagraphOptions == null || textToolOptions.NoDuplicateSimpleParagraphOptions.Type == DualLangAssistantNoDuplicateParagraphType.None)
            {
                paraDupModeElement.Add(new XElement("value", XmlHelpers.BoolToString(true)));
            }
            else
            {
                paraDupModeElement.Add(new XElement("value", NoDuplicateParagraphTypeToString(textToolOptions.NoDuplicateSimpleParagraphOptions.Type)));
                if (textToolOptions.NoDuplicateSimpleParagraphOptions.Type == DualLangAssistantNoDuplicateParagraphType.Custom)
                {
                    XElement rulesElement = new XElement("rules");
                    foreach (DualLangAssistantRegexCondition cond in textToolOptions.NoDuplicateSimpleParagraphOptions.CustomConditions)
                    {
                        XElement conditionEl = new XElement("rule");
                        // IsLibraryRegex chooses the same split Read uses on the id element:
                        // library conditions store only their id, custom ones their description,
                        // pattern and case flag, and the active flag follows for both.
                        if (cond.IsLibraryRegex)
                        {
                            conditionEl.Add(new XElement("id", cond.RegexLibraryId));
                        }
                        else
                        {
                            conditionEl.Add(new XElement("description", cond.Description));
                            conditionEl.Add(new XElement("regex", cond.RegexPattern));
                            conditionEl.Add(new XElement("case-sensitive", XmlHelpers.BoolToString(cond.IsCaseSensitive)));
                        }
                        conditionEl.Add(new XElement("active", XmlHelpers.BoolToString(cond.IsActive)));
                        rulesElement.Add(conditionEl);
                    }
                    paraDupModeElement.Add(rulesElement);
                }
            }
            textToolOptionsElement.Add(paraDupModeElement);
            // The spacing values are nullable: null leaves the element out and the cast writes the
            // plain integer otherwise, matching Read, where a missing element gives null.
            if (textToolOptions.NewParagraphSpacingBefore != null)
                textToolOptionsElement.Add(new XElement("para-spacing-before", (int)textToolOptions.NewParagraphSpacingBefore));
            if (textToolOptions.NewParagraphSpacingAfter != null)
                textToolOptionsElement.Add(new XElement("para-spacing-after", (int)textToolOptions.NewParagraphSpacingAfter));
            textToolOptionsElement.Add(new XElement("skip-hidden-paragraphs", XmlHelpers.BoolToString(textToolOptions.SkipHiddenParagraphs)));
            textToolOptionsElement.Add(new XElement("hide-original-text", XmlHelpers.BoolToString(textToolOptions.HideOriginalText)));
            textToolOptionsElement.Add(new XElement("display-hidden-text", XmlHelpers.BoolToString(textToolOptions.DisplayHiddenTextAfterHiding)));
        }

        /// <summary>
        /// Always writes the hide-tool-options section with operation and highlight colour;
        /// HideUnhideActionToString throws for any action outside its two cases, which stops Write
        /// before anything is saved.
        /// </summary>
        private void AddHideToolOptions(XElement rootElement, DualLangAssistantHideOptions pHideToolOptions)
        {
            XElement hideToolOptionsElement = new XElement("hide-tool-options");
            rootElement.Add(hideToolOptionsElement);

            hideToolOptionsElement.Add(new XElement("operation", HideUnhideActionToString(pHideToolOptions.Operation)));
            hideToolOptionsElement.Add(new XElement("highlight-color", WordHelpers.WdColorIndexToString(pHideToolOptions.HighlightColor)));

        }

        /// <summary>
        /// Always writes the table section; border-width is its one optional child, left out when
        /// BorderWidth is null so that Read sets it back to null.
        /// </summary>
        private void AddTableToolOptions(XElement rootElement, DualLangAssistantTableOptions pTableToolOptions)
        {
            XElement tableToolOptionsElement = new XElement("table-tool-options");
            rootElement.Add(tableToolOptionsElement);

            tableToolOptionsElement.Add(new XElement("format", TableFormatToString(pTableToolOptions.Format)));
            XElement widthElement = new XElement("width");
            // Width goes through XElement's own value conversion, which formats numbers with
            // culture-independent XML rules, while column1-width goes through
            // XmlHelpers.FloatToString; Read parses both with XmlHelpers.StringToFloat.
            widthElement.Add(new XElement("value", pTableToolOptions.Width));
            widthElement.Add(new XElement("unit", MeasurementUnitToString(pTableToolOptions.WidthUnit)));
            tableToolOptionsElement.Add(widthElement);
            if (pTableToolOptions.BorderWidth != null)
                tableToolOptionsElement.Add(new XElement("border-width", WdLineWidthToString(pTableToolOptions.BorderWidth)));
            tableToolOptionsElement.Add(new XElement("alignment", WdRowAlignmentToString(pTableToolOptions.Alignment)));
            tableToolOptionsElement.Add(new XElement("indentation", pTableToolOptions.Indentation));
            tableToolOptionsElement.Add(new XElement("column1-width", XmlHelpers.FloatToString(pTableToolOptions.Column1Width)));
            // Written as its plain number; Read clamps whatever it parses back into the range 1–2.
            tableToolOptionsElement.Add(new XElement("translation-column", pTableToolOptions.TranslationColumn));
            tableToolOptionsElement.Add(new XElement("translation-color", WordHelpers.WdColorIndexToString(pTableToolOptions.TranslationColor)));
            tableToolOptionsElement.Add(new XElement("respect-para-styles", XmlHelpers.BoolToString(pTableToolOptions.RespectParagraphStyles)));
            tableToolOptionsElement.Add(new XElement("hide-original-text", XmlHelpers.BoolToString(pTableToolOptions.HideOriginalText)));
            tableToolOptionsElement.Add(new XElement("display-hidden-text", XmlHelpers.BoolToString(pTableToolOptions.DisplayHiddenTextAfterHiding)));
        }

        /// <summary>
        /// Like the other enum-to-string converters, this throws ArgumentOutOfRangeException for
        /// any value not named in a case, such as an integer cast to the enum, which aborts Write
        /// before the temporary file is saved.
        /// </summary>
        private string TableFormatToString(DualLangAssistantTableFormat format)
        {
            switch (format)
            {
                case DualLangAssistantTableFormat.TableRowPerPara:
                    return TableFormatStringRowPerPara;
                case DualLangAssistantTableFormat.TableOneRow:
                    return TableFormatStringSingleRow;
                default:
                    throw new ArgumentOutOfRangeException("format", format, null);
            }
        }

        /// <summary>
        /// Like the other string-to-enum converters, this trims and lowercases first, so "
        /// Row-Per-Para " reads as TableRowPerPara; blank input throws ArgumentNullException and
        /// unknown text throws ArgumentOutOfRangeException carrying the text as the actual value.
        /// </summary>
        private DualLangAssistantTableFormat StringToTableFormat(string format)
        {
            if (string.IsNullOrWhiteSpace(format))
                throw new ArgumentNullException("format");

            switch (format.Trim().ToLowerInvariant())
            {
                case TableFormatStringSingleRow:
                    return DualLangAssistantTableFormat.TableOneRow;
                case TableFormatStringRowPerPara:
                    return DualLangAssistantTableFormat.TableRowPerPara;
                default:
                    throw new ArgumentOutOfRangeException("format", format, null);
            }
        }

        private string MeasurementUnitToString(DualLangAssistantMeasurementUnit unit)
        {
            switch (unit)
            {
                case DualLangAssistantMeasurementUnit.Percent:
                    return MeasurementUnitPercent;
                case DualLangAssistantMeasurementUnit.Centimeters:
                    return MeasurementUnitCentimeters;
                case DualLangAssistantMeasurementUnit.Inches:
                    return MeasurementUnitInches;
                case DualLangAssistantMeasurementUnit.Millimeters:
                    return MeasurementUnitMillimeters;
                case DualLangAssistantMeasurementUnit.Picas:
                    return MeasurementUnitPicas;
                case DualLangAssistantMeasurementUnit.Points:
                    return MeasurementUnitPoints;
                default:
                    throw new ArgumentOutOfRangeException("unit", unit, null);
            }
        }

        private DualLangAssistantMeasurementUnit StringToMeasurementUnit(string unit)
        {
            if (string.IsNullOrWhiteSpace(unit))
                throw new ArgumentNullException("unit");

            switch (unit.Trim().ToLowerInvariant())
            {
                case MeasurementUnitPercent:
                    return DualLangAssistantMeasurementUnit.Percent;
                case MeasurementUnitCentimeters:
                    return DualLangAssistantMeasurementUnit.Centimeters;
                case MeasurementUnitInches:
                    return DualLangAssistantMeasurementUnit.Inches;
                case MeasurementUnitMillimeters:
                    return DualLangAssistantMeasurementUnit.Millimeters;
                case MeasurementUnitPicas:
                    return DualLangAssistantMeasurementUnit.Picas;
                case MeasurementUnitPoints:
                    return DualLangAssistantMeasurementUnit.Points;
                default:
                    throw new ArgumentOutOfRangeException("unit", unit, null);
            }
        }

        /// <summary>
        /// Unlike the other converters this one takes a nullable value and returns an empty string
        /// for null; StringToWdLineWidth turns that empty string back into null, so the pair
        /// round-trips a missing border width.
        /// </summary>
        private string WdLineWidthToString(WdLineWidth? width)
        {
            if (width != null)
            {
                switch (width)
                {
                    case WdLineWidth.wdLineWidth000pt:
                        return WdLineWidth0pt;
                    case WdLineWidth.wdLineWidth025pt:
                        return WdLineWidth025pt;
                    case WdLineWidth.wdLineWidth050pt:
                        return WdLineWidth050pt;
                    case WdLineWidth.wdLineWidth075pt:
                        return WdLineWidth075pt;
                    case WdLineWidth.wdLineWidth100pt:
                        return WdLineWidth100pt;
                    case WdLineWidth.wdLineWidth150pt:
                        return WdLineWidth150pt;
                    case WdLineWidth.wdLineWidth225pt:
                        return WdLineWidth225pt;
                    case WdLineWidth.wdLineWidth300pt:
                        return WdLineWidth300pt;
                    case WdLineWidth.wdLineWidth450pt:
                        return WdLineWidth450pt;
                    case WdLineWidth.wdLineWidth600pt:
                        return WdLineWidth600pt;
                    default:
                        throw new ArgumentOutOfRangeException("width", width, null);
                }
            }
            else  // width==null
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The one string converter that does not throw on blank input: blank text means no border
        /// width. Example: " 1.50PT " is trimmed and lowercased to "1.50pt" and gives
        /// wdLineWidth150pt.
        /// </summary>
        private WdLineWidth? StringToWdLineWidth(string width)
        {
            if (string.IsNullOrWhiteSpace(width))
                return null;

            switch (width.Trim().ToLowerInvariant())
            {
                case WdLineWidth0pt:
                    return WdLineWidth.wdLineWidth000pt;
                case WdLineWidth025pt:
                    return WdLineWidth.wdLineWidth025pt;
                case WdLineWidth050pt:
                    return WdLineWidth.wdLineWidth050pt;
                case WdLineWidth075pt:
                    return WdLineWidth.wdLineWidth075pt;
                case WdLineWidth100pt:
                    return WdLineWidth.wdLineWidth100pt;
                case WdLineWidth150pt:
                    return WdLineWidth.wdLineWidth150pt;
                case WdLineWidth225pt:
                    return WdLineWidth.wdLineWidth225pt;
                case WdLineWidth300pt:
                    return WdLineWidth.wdLineWidth300pt;
                case WdLineWidth450pt:
                    return WdLineWidth.wdLineWidth450pt;
                case WdLineWidth600pt:
                    return WdLineWidth.wdLineWidth600pt;
                default:
                    throw new ArgumentOutOfRangeException("width", width, null);
            }
        }

        private string WdRowAlignmentToString(WdRowAlignment alignment)
        {
            switch (alignment)
            {
                case WdRowAlignment.wdAlignRowCenter:
                    return WdRowAlignmentCenter;
                case WdRowAlignment.wdAlignRowLeft:
                    return WdRowAlignmentLeft;
                case WdRowAlignment.wdAlignRowRight:
                    return WdRowAlignmentRight;
                default:
                    throw new ArgumentOutOfRangeException("alignment", alignment, null);
            }
        }

        /// <summary>
        /// Required whenever table-tool-options is present, so a table section without an alignment
        /// child makes Read throw.
        /// </summary>
        private WdRowAlignment StringToWdRowAlignment(string alignment)
        {
            if (string.IsNullOrWhiteSpace(alignment))
                throw new ArgumentNullException("alignment");

            switch (alignment.Trim().ToLowerInvariant())
            {
                case WdRowAlignmentCenter:
                    return WdRowAlignment.wdAlignRowCenter;
                case WdRowAlignmentLeft:
                    return WdRowAlignment.wdAlignRowLeft;
                case WdRowAlignmentRight:
                    return WdRowAlignment.wdAlignRowRight;
                default:
                    throw new ArgumentOutOfRangeException("alignment", alignment, null);
            }
        }

        private string TextFormatToString(DualLangAssistantTextFormat format)
        {
            switch (format)
            {
                case DualLangAssistantTextFormat.TextAfterEachPara:
                    return TextAfterEachPara;
                case DualLangAssistantTextFormat.TextAfterSelParas:
                    return TextAfterSelParas;
                default:
                    throw new ArgumentOutOfRangeException("format", format, null);
            }
        }

        /// <summary>
        /// Called for every preset element that exists, so a preset without a format child makes
        /// Read throw even when the rest of it is valid.
        /// </summary>
        private DualLangAssistantTextFormat StringToTextFormat(string format)
        {
            if (string.IsNullOrWhiteSpace(format))
                throw new ArgumentNullException("format");

            switch (format.Trim().ToLowerInvariant())
            {
                case TextAfterEachPara:
                    return DualLangAssistantTextFormat.TextAfterEachPara;
                case TextAfterSelParas:
                    return DualLangAssistantTextFormat.TextAfterSelParas;
                default:
                    throw new ArgumentOutOfRangeException("format", format, null);
            }
        }

        private string TranslationSideToString(DualLangAssistantTranslationSide side)
        {
            switch (side)
            {
                case DualLangAssistantTranslationSide.Right:
                    return TranslationSideRight;
                case DualLangAssistantTranslationSide.Left:
                    return TranslationSideLeft;
                default:
                    throw new ArgumentOutOfRangeException("side", side, null);
            }
        }

        /// <summary>
        /// Required for every preset element that exists; blank or unknown text throws out of
        /// ReadTextToolOptions and therefore out of Read.
        /// </summary>
        private DualLangAssistantTranslationSide StringToTranslationSide(string side)
        {
            if (string.IsNullOrWhiteSpace(side))
                throw new ArgumentNullException("side");

            switch (side.Trim().ToLowerInvariant())
            {
                case TranslationSideLeft:
                    return DualLangAssistantTranslationSide.Left;
                case TranslationSideRight:
                    return DualLangAssistantTranslationSide.Right;
                default:
                    throw new ArgumentOutOfRangeException("side", side, null);
            }
        }

        private string SeparatorToString(DualLangAssistantSeparator separator)
        {
            switch (separator)
            {
                case DualLangAssistantSeparator.Slash:
                    return SeparatorSlash;
                case DualLangAssistantSeparator.BackSlash:
                    return SeparatorBackSlash;
                case DualLangAssistantSeparator.SlashPlusLineBreak:
                    return SeparatorSlashPlusLineBreak;
                case DualLangAssistantSeparator.SlashPlusParagraph:
                    return SeparatorSlashPlusParagraph;
                case DualLangAssistantSeparator.Linebreak:
                    return SeparatorLinebreak;
                case DualLangAssistantSeparator.Paragraph:
                    return SeparatorParagraph;
                default:
                    throw new ArgumentOutOfRangeException("separator", separator, null);
            }
        }

        /// <summary>
        /// Accepts exactly the six separator keywords declared at the top, after trimming and
        /// lowercasing.
        /// </summary>
        private DualLangAssistantSeparator StringToSeparator(string separator)
        {
            if (string.IsNullOrWhiteSpace(separator))
                throw new ArgumentNullException("separator");

            switch (separator.Trim().ToLowerInvariant())
            {
                case SeparatorSlash:
                    return DualLangAssistantSeparator.Slash;
                case SeparatorBackSlash:
                    return DualLangAssistantSeparator.BackSlash;
                case SeparatorSlashPlusLineBreak:
                    return DualLangAssistantSeparator.SlashPlusLineBreak;
                case SeparatorSlashPlusParagraph:
                    return DualLangAssistantSeparator.SlashPlusParagraph;
                case SeparatorLinebreak:
                    return DualLangAssistantSeparator.Linebreak;
                case SeparatorParagraph:
                    return DualLangAssistantSeparator.Paragraph;
                default: // Default for all other values
                    throw new ArgumentOutOfRangeException("separator", separator, null);
            }
        }

        /// <summary>
        /// Has a case for None even though AddTextToolOptions writes the boolean true instead of
        /// any None type, so this case is not reached from that caller.
        /// </summary>
        private string NoDuplicateParagraphTypeToString(DualLangAssistantNoDuplicateParagraphType paraType)
        {
            switch (paraType)
            {
                case DualLangAssistantNoDuplicateParagraphType.None:
                    return ParaTypeNone;
                case DualLangAssistantNoDuplicateParagraphType.SpecialUnicodeCategories:
                    return ParaTypeSpecialUnicodeCategories;
                case DualLangAssistantNoDuplicateParagraphType.NoLetters:
                    return ParaTypeNoLetters;
                case DualLangAssistantNoDuplicateParagraphType.SingleNumber:
                    return ParaTypeSingleNumber;
                case DualLangAssistantNoDuplicateParagraphType.SingleNumberWithoutCurrency:
                    return ParaTypeSingleNumberWithoutCurrency;
                case DualLangAssistantNoDuplicateParagraphType.Custom:
                    return ParaTypeCustom;
                default:
                    throw new ArgumentOutOfRangeException("paraType", paraType, null);
            }
        }

        /// <summary>
        /// Only maps the keyword; ReadTextToolOptions then turns None back into plain duplication
        /// and reads rules for Custom.
        /// </summary>
        private DualLangAssistantNoDuplicateParagraphType StringToNoDuplicateParagraphType(string paraType)
        {
            if (string.IsNullOrWhiteSpace(paraType))
                throw new ArgumentNullException("paraType");

            switch (paraType.Trim().ToLowerInvariant())
            {
                case ParaTypeNone:
                    return DualLangAssistantNoDuplicateParagraphType.None;
                case ParaTypeSpecialUnicodeCategories:
                    return DualLangAssistantNoDuplicateParagraphType.SpecialUnicodeCategories;
                case ParaTypeNoLetters:
                    return DualLangAssistantNoDuplicateParagraphType.NoLetters;
                case ParaTypeSingleNumber:
                    return DualLangAssistantNoDuplicateParagraphType.SingleNumber;
                case ParaTypeSingleNumberWithoutCurrency:
                    return DualLangAssistantNoDuplicateParagraphType.SingleNumberWithoutCurrency;
                case ParaTypeCustom:
                    return DualLangAssistantNoDuplicateParagraphType.Custom;
                default:
                    throw new ArgumentOutOfRangeException("paraType", paraType, null);
            }
        }

        /// <summary>
        /// Maps the two hide actions onto their keywords; AddHideToolOptions is the caller.
        /// </summary>
        private string HideUnhideActionToString(HideUnhideAction action)
        {
            switch (action)
            {
                case HideUnhideAction.HideExceptText:
                    return HideUnhideActionExceptHighlightedText;
                case HideUnhideAction.HideText:
                    return HideUnhideActionOnlyHighlightedText;
                default:
                    throw new ArgumentOutOfRangeException("action", action, null);
            }
        }

        /// <summary>
        /// Required whenever hide-tool-options is present, so a hide section without an operation
        /// child makes Read throw.
        /// </summary>
        private HideUnhideAction StringToHideUnhideAction(string action)
        {
            if (string.IsNullOrWhiteSpace(action))
                throw new ArgumentNullException("action");

            switch (action.Trim().ToLowerInvariant())
            {               
                case HideUnhideActionExceptHighlightedText:
                    return HideUnhideAction.HideExceptText;
                case HideUnhideActionOnlyHighlightedText:
                    return HideUnhideAction.HideText;
                default:
                    throw new ArgumentOutOfRangeException("action", action, null);
            }
        }
    }
}
