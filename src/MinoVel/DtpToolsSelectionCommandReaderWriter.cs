/*
 * Converts selection commands to and from XML elements. There are two shapes. Built-in commands
 * are marked by an internal-id attribute and hold only a name, description and hotkey. Custom
 * commands hold a list of formatting actions. On read, each action's type string picks a parser by
 * the kind of value it holds, and the write side repeats the same grouping, so the two switch
 * tables must stay aligned. Enum settings are stored as lowercase enum names through translation
 * tables built in the constructor. Some measurements also carry a realvalue number, collected into
 * the command's RealValues on read and reused on write only while the user value is unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.Office.Interop.Word;
using JaldeNia.IO;
using JaldeNia.UI;
using JaldeNia.Strings;
using System.Linq;
using Application = Microsoft.Office.Interop.Word.Application;
using System.Globalization;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// One instance holds the compiled regexes, the translation tables and the value convertor, and
    /// uses them for both reading and writing.
    /// </summary>
    class DtpToolsSelectionCommandReaderWriter : IXmlFileElementReaderWriter<DtpToolsSelectionCommandBase>
    {
        // translations between XML format and enumerated constants
        Tuple<string, object>[] _paraAlignmentTranslations;
        Tuple<string, object>[] _paraOutlineLevelTranslations;
        Tuple<string, object>[] _paraSpecialIndentTranslations;
        Tuple<string, object>[] _paraLineSpacingTranslations;
        Tuple<string, object>[] _paraTightWrapTranslations;
        Tuple<string, object>[] _paraAsianTextAlignmentTranslations;
        Tuple<string, object>[] _paraTabAlignmentTranslations;
        Tuple<string, object>[] _paraTabLeaderTranslations;
        Tuple<string, object>[] _fontStyleTranslations;
        Tuple<string, object>[] _fontUnderlineStyleTranslations;
        Tuple<string, object>[] _fontEmphasisMarkTranslations;
        Tuple<string, object>[] _fontSpacingTranslations;
        Tuple<string, object>[] _fontPositionTranslations;
        Tuple<string, object>[] _fontLigatureTranslations;
        Tuple<string, object>[] _fontNumberSpacingTranslations;
        Tuple<string, object>[] _fontNumberFormTranslations;
        Tuple<string, object>[] _fontStylisticSetTranslations;

        /// <summary>
        /// Turns user-facing measurements into the numbers written as realvalue. It receives the
        /// Word application only in the constructor, so assigning WordApp later does not reach it.
        /// </summary>
        DtpToolsWordValueConvertor _valueConvertor;

        /// <summary>
        /// Matches a signed decimal number followed by one of six unit suffixes, with optional
        /// whitespace, e.g. "-1.5 cm" or "12pt". Only text of this shape is handed to
        /// WordMeasurementValue.Parse. Forms such as ".5cm", "+2cm" or "1,5cm" do not match.
        /// </summary>
        Regex _withUomRegex = new Regex(@"^\s*\-?\d+(\.\d+)?\s*(cm|mm|in|ch|pt|pi)\s*$",
            RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// The same number shape with no unit. It is used for unitless measurements, which then
        /// take a caller-supplied unit, and for font size and kerning.
        /// </summary>
        Regex _withoutUomRegex = new Regex(@"^\s*\-?\d+(\.\d+)?\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// A '#' followed by exactly six hex digits, e.g. "#FF8000". A short form such as "#F80"
        /// does not match, falls through to the integer branch and fails there as well.
        /// </summary>
        Regex _hexColorRegex = new Regex(@"^\s*\#[0-9abcdef]{6}\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        /// <summary>
        /// Allows up to ten digits with an optional minus sign. Ten digits can exceed Int32, e.g.
        /// "9999999999", so the color reader still guards the match with TryParse.
        /// </summary>
        Regex _wordColorRegex = new Regex(@"^\s*\-?\d{1,10}\s*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Returned by the tab-position parser when parsing fails. A parsed position that compares
        /// equal to it is treated as unreadable, and that tab is dropped.
        /// </summary>
        WordMeasurementValue _invalidTabPosition = new WordMeasurementValue(0, WordMeasurementUnit.Characters);

        /// <summary>
        /// The translation tables must exist before any read or write, because every enum lookup
        /// scans them. The convertor is handed the same Word application for its conversions.
        /// </summary>
        public DtpToolsSelectionCommandReaderWriter(Application wordApp)
        {
            if (wordApp == null) throw new ArgumentNullException("wordApp");

            WordApp = wordApp;

            InitTranslationTables();
            _valueConvertor = new DtpToolsWordValueConvertor();
            _valueConvertor.WordApp = wordApp;
        }

        /// <summary>
        /// Read by the color parser to resolve theme colors against the active document. When it is
        /// null, theme colors produce no setting and the action is dropped.
        /// </summary>
        public Application WordApp { get; set; }

        /// <summary>
        /// A non-blank internal-id attribute makes the element a built-in command; anything else is
        /// read as a custom command. Child element names are compared after trimming and
        /// lowercasing, so "Name" and "name" are treated alike. Unknown children are ignored. A
        /// custom command gets its mutually exclusive pairs cleaned up only after every action has
        /// been read.
        /// </summary>
        public DtpToolsSelectionCommandBase ReadElement(XElement element)
        {
            // check whether the element is an atomic command
            var attIdAtomic = element.Attributes("internal-id").FirstOrDefault();
            if (attIdAtomic != null && !string.IsNullOrWhiteSpace(attIdAtomic.Value))
            {
                // The id is trimmed, so " abc " and "abc" select the same built-in command.
                var command = new DtpToolsSelectionCommandBuiltin(attIdAtomic.Value.Trim());

                foreach (XElement elem in element.Elements())
                {
                    switch (elem.Name.ToString().Trim().ToLowerInvariant())
                    {
                        case "name":
                            // A blank name or description leaves whatever the built-in command
                            // already holds. The custom branch below differs: it assigns the
                            // trimmed text even when that text is empty.
                            string name1 = elem.Value.Trim();
                            if (!string.IsNullOrEmpty(name1))
                                command.Name = name1;
                            break;
                        case "description":
                            string name2 = elem.Value.Trim();
                            if (!string.IsNullOrEmpty(name2))
                                command.Description = name2;
                            break;
                        case "hotkey":
                            string hkText = elem.Value.Trim();
                            if (!string.IsNullOrEmpty(hkText))
                            {
                                HotKey hotKey = new HotKey(hkText);
                                // A hotkey must use Alt or Shift. If the parsed key is non-empty
                                // and has neither modifier, it is reset before it is stored, so
                                // the command ends up with a reset hotkey rather than the one in
                                // the file.
                                if (!hotKey.IsEmpty && !hotKey.Alt && !hotKey.Shift)
                                    hotKey.Reset();
                                command.HotKey = hotKey;
                            }
                            break;
                    }
                }
                return command;
            }

            // the element is not an atomic command, so it is a custom command
            var selCommand = new DtpToolsSelectionCommandCustom();
            // Only a temporary for the loop below. Each parsed action is added to the command as
            // soon as it is non-null.
            DtpToolsSelectionCommandFormattingAction action = null;

            foreach (XElement elem in element.Elements())
            {
                switch (elem.Name.ToString().Trim().ToLowerInvariant())
                {
                    case "name":
                        selCommand.Name = elem.Value.Trim();
                        break;
                    case "description":
                        selCommand.Description = elem.Value.Trim();
                        break;
                    case "hotkey":
                        // Unlike the built-in branch, empty hotkey text is still passed to HotKey
                        // and assigned after the same Alt/Shift rule is applied.
                        HotKey hotKey = new HotKey(elem.Value.Trim());
                        if (!hotKey.IsEmpty && !hotKey.Alt && !hotKey.Shift)
                            hotKey.Reset();
                        selCommand.HotKey = hotKey;
                        break;
                    case "actions":
                        // Only child elements named exactly "action" are read. An action is
                        // skipped when its type attribute is missing, its type string is unknown,
                        // or its parser returns null. A missing enabled attribute makes the action
                        // inactive but does not drop it.
                        foreach (XElement actionElement in elem.Elements("action"))
                        {
                            var typeElement = actionElement.Attribute("type");
                            if (typeElement == null)
                                continue;

                            var formattingType = GetFormattingTypeEnumFromString(typeElement.Value);
                            if (formattingType == null)
                                continue;

                            var element1 = actionElement.Attribute("enabled");
                            bool active = element1 != null ? element1.Value.StringToBool() : false;

                            // Parsers that handle realvalue children append to
                            // selCommand.RealValues, so the list fills in the same pass as the
                            // actions that own those records.
                            action = GetFormattingAction(formattingType.Value, active, actionElement, selCommand.RealValues);
                            if (action == null)
                                continue;

                            selCommand.FormattingActions.Add(action);
                        }
                        break;
                }
            }

            // This has to run after every action is loaded, because either member of a pair may
            // come first in the file. When both members of a pair are true, the second is set to
            // false. For example, strikethrough and double strikethrough both set to true leaves
            // only strikethrough on.
            EnsureOnlyOneMutuallyExclusiveParamIsTrue(selCommand, WordFormattingType.FontStrikethrough,
                WordFormattingType.FontDoubleStrikethrough);
            EnsureOnlyOneMutuallyExclusiveParamIsTrue(selCommand, WordFormattingType.FontSuperscript,
                WordFormattingType.FontSubscript);
            EnsureOnlyOneMutuallyExclusiveParamIsTrue(selCommand, WordFormattingType.FontAllCaps,
                WordFormattingType.FontSmallCaps);

            return selCommand;
        }

        /// <summary>
        /// Dispatches on the command's Type value rather than on its runtime class. A Type outside
        /// the two handled values returns null instead of an element.
        /// </summary>
        public XElement WriteElement(DtpToolsSelectionCommandBase obj)
        {
            if (obj == null) throw new ArgumentNullException("obj");

            switch (obj.Type)
            {
                case DtpToolsSelectionCommandType.BuiltIn:
                    return WriteBuiltInCommand((DtpToolsSelectionCommandBuiltin) obj);
                case DtpToolsSelectionCommandType.Custom:
                    return WriteCustomCommand((DtpToolsSelectionCommandCustom) obj);
                default:
                    return null;
            }
        }

        public string ElementXmlName { get; set; }

        /// <summary>
        /// Name and description are written even when empty. The hotkey element is omitted when no
        /// hotkey is set, which matches the reader skipping blank hotkey text.
        /// </summary>
        XElement WriteBuiltInCommand(DtpToolsSelectionCommandBuiltin command)
        {
            XElement commandElement = new XElement("command", new XAttribute("internal-id", command.Id));
            commandElement.Add(new XElement("name", command.Name));
            commandElement.Add(new XElement("description", command.Description));
            if (!command.HotKey.IsEmpty)
                commandElement.Add(new XElement("hotkey", command.HotKey.ToPersistableString()));
            return commandElement;
        }

        XElement WriteCustomCommand(DtpToolsSelectionCommandCustom command)
        {
            // A custom command carries no internal-id attribute, and that absence is what makes
            // the reader treat it as custom.
            XElement commandElement = new XElement("command");
            commandElement.Add(new XElement("name", command.Name));
            commandElement.Add(new XElement("description", command.Description));
            if (!command.HotKey.IsEmpty)
                commandElement.Add(new XElement("hotkey", command.HotKey.ToPersistableString()));

            // The actions container is written even when the command has no actions; on read, it
            // then simply yields nothing.
            XElement actionsElement = new XElement("actions");
            commandElement.Add(actionsElement);

            foreach (var action in command.FormattingActions)
            {
                // The type and enabled attributes are written before the builder runs, so every
                // kept action element has them whatever the builder adds afterwards.
                XElement actionElement = new XElement("action",
                    new XAttribute("type", GetFormattingTypeStringFromEnum(action.FormattingType)),
                    new XAttribute("enabled", action.Active.BoolToString_English()));
                // Each builder either appends value children or sets actionElement to null to drop
                // the action. Types the builder does not handle keep only the two attributes.
                // ParagraphNoSpaceBwParagraphsOfSameStyle gets an empty type string, so the reader
                // later skips that element as unknown.
                BuildXmlElementForFormattingAction(action, ref actionElement, command);
                if (actionElement != null)
                    actionsElement.Add(actionElement);
            }
            return commandElement;
        }

        /// <summary>
        /// Builds one lookup table per enum. The WdUnderline names have their "wdunderline" text
        /// removed, so wdUnderlineDouble is stored and matched as "double". Each table is consulted
        /// both when reading and when writing its formatting types.
        /// </summary>
        void InitTranslationTables()
        {
            InitTranslationTable<WordParagraphAlignment>(ref _paraAlignmentTranslations);
            InitTranslationTable<WordParagraphOutlineLevel>(ref _paraOutlineLevelTranslations);
            InitTranslationTable<WordParagraphSpecialIndentType>(ref _paraSpecialIndentTranslations);
            InitTranslationTable<WordParagraphLineSpacingType>(ref _paraLineSpacingTranslations);
            InitTranslationTable<WordParagraphTightWrap>(ref _paraTightWrapTranslations);
            InitTranslationTable<WordParagraphAsianTextAlignment>(ref _paraAsianTextAlignmentTranslations);
            InitTranslationTable<WordTabAlignment>(ref _paraTabAlignmentTranslations);
            InitTranslationTable<WordTabLeader>(ref _paraTabLeaderTranslations);

            InitTranslationTable<WordFontStyle>(ref _fontStyleTranslations);
            InitTranslationTable<WdUnderline>(ref _fontUnderlineStyleTranslations, s => !string.IsNullOrEmpty(s) ? s.Replace("wdunderline", "") : s);
            InitTranslationTable<WordFontEmphasisMark>(ref _fontEmphasisMarkTranslations);
            InitTranslationTable<WordFontSpacingType>(ref _fontSpacingTranslations);
            InitTranslationTable<WordFontPositionType>(ref _fontPositionTranslations);
            InitTranslationTable<WordFontLigatures>(ref _fontLigatureTranslations);
            InitTranslationTable<WordFontNumberSpacing>(ref _fontNumberSpacingTranslations);
            InitTranslationTable<WordFontNumberForms>(ref _fontNumberFormTranslations);
            InitTranslationTable<WordFontStylisticSets>(ref _fontStylisticSetTranslations);
        }

        DtpToolsSelectionCommandFormattingAction GetActionFromBooleanXmlElement(WordFormattingType formattingType, bool active, XElement element)
        {
            // Only the first value child counts, and its text is passed to StringToBool. A missing
            // value child drops the action.
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement != null)
            {
                return new DtpToolsSelectionCommandFormattingAction
                {
                    FormattingType = formattingType,
                    Active = active,
                    Settings = valueElement.Value.StringToBool()
                };
            }
            else
                return null;
        }

        /// <summary>
        /// Parses single-enum settings. Blank value text makes GetEnumValue return null, which
        /// drops the action. Non-blank text that matches no enum name falls back to the default
        /// listed for that type.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromSimpleEnumXmlElement(WordFormattingType formattingType, bool active, XElement element)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement == null)
                return null;

            DtpToolsSelectionCommandFormattingAction action = new DtpToolsSelectionCommandFormattingAction
                                                                  {
                                                                      FormattingType = formattingType,
                                                                      Active = active,
                                                                  };

            switch (formattingType)
            {
                case WordFormattingType.ParagraphAlignment:
                    // Example: "Center" matches the "center" entry case-insensitively, while an
                    // unknown word such as "middle" yields Left.
                    action.Settings = GetEnumValue(_paraAlignmentTranslations, valueElement.Value, WordParagraphAlignment.Left);
                    break;
                case WordFormattingType.ParagraphOutlineLevel:
                    action.Settings = GetEnumValue(_paraOutlineLevelTranslations, valueElement.Value, WordParagraphOutlineLevel.BodyText);
                    break;
                case WordFormattingType.ParagraphTightWrap:
                    action.Settings = GetEnumValue(_paraTightWrapTranslations, valueElement.Value, WordParagraphTightWrap.None);
                    break;
                case WordFormattingType.ParagraphAsianTextAlignment:
                    action.Settings = GetEnumValue(_paraAsianTextAlignmentTranslations, valueElement.Value, WordParagraphAsianTextAlignment.Auto);
                    break;
                case WordFormattingType.FontStyle:
                    action.Settings = GetEnumValue(_fontStyleTranslations, valueElement.Value, WordFontStyle.Regular);
                    break;
                case WordFormattingType.FontUnderlineStyle:
                    // Underline names are matched without their prefix, e.g. "double" rather than
                    // "wdunderlinedouble".
                    action.Settings = GetEnumValue(_fontUnderlineStyleTranslations, valueElement.Value, WdUnderline.wdUnderlineNone);
                    break;
                case WordFormattingType.FontEmphasisMark:
                    action.Settings = GetEnumValue(_fontEmphasisMarkTranslations, valueElement.Value, WordFontEmphasisMark.None);
                    break;
                case WordFormattingType.FontLigatures:
                    action.Settings = GetEnumValue(_fontLigatureTranslations, valueElement.Value, WordFontLigatures.None);
                    break;
                case WordFormattingType.FontNumberSpacing:
                    action.Settings = GetEnumValue(_fontNumberSpacingTranslations, valueElement.Value, WordFontNumberSpacing.Default);
                    break;
                case WordFormattingType.FontNumberForms:
                    action.Settings = GetEnumValue(_fontNumberFormTranslations, valueElement.Value, WordFontNumberForms.Default);
                    break;
                case WordFormattingType.FontStylisticSets:
                    action.Settings = GetEnumValue(_fontStylisticSetTranslations, valueElement.Value, WordFontStylisticSets.Default);
                    break;
            }

            // Settings stays null for formatting types not listed in the switch above, and for
            // blank text, so the action is dropped in both cases.
            if (action.Settings != null)
                return action;

            return null;
        }

        /// <summary>
        /// Parses settings that pair an enum kind with a number. The type child is required. The
        /// value child is also required, except for line spacing kinds that carry no amount. Any
        /// exception during parsing is swallowed and the action dropped, and a type name that
        /// matches nothing also leaves no setting.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromTypedEnumXmlElement(WordFormattingType formattingType, bool active, XElement element, List<DtpToolsSelectionCommandRealValue> realValues)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            XElement typeElement = element.Elements("type").FirstOrDefault();
            // A missing type child rejects the action before anything is built.
            if (typeElement == null)
                return null;

            try
            {
                var action = new DtpToolsSelectionCommandFormattingAction
                {
                    FormattingType = formattingType,
                    Active = active,
                };

                object convertedValue = null;
                DtpToolsSelectionCommandRealValue realValue = null;

                switch (formattingType)
                {
                    case WordFormattingType.ParagraphSpecialIndent:
                        if (valueElement == null || string.IsNullOrWhiteSpace(valueElement.Value))
                            return null;

                        // The indent amount is a measurement that defaults to centimeters: "1.27"
                        // means 1.27 cm and "0.5in" keeps inches. Text that cannot be parsed
                        // becomes 0 cm instead of dropping the action.
                        object t = GetEnumValue(_paraSpecialIndentTranslations, typeElement.Value);
                        if (t != null)
                        {
                            convertedValue = new WordParagraphSpecialIndentValue(ParseToWordMeasurementValue(valueElement.Value,
                                                WordMeasurementUnit.Centimeters,
                                                new WordMeasurementValue(0, WordMeasurementUnit.Centimeters)),
                                                    (WordParagraphSpecialIndentType)t);

                            // The realvalue record is keyed on the whole special indent value, so
                            // the writer can tell later whether the indent or its type has
                            // changed.
                            var realValueElement = element.Elements("realvalue").FirstOrDefault();
                            realValue = GetRealValueFromXmlElement(realValueElement, convertedValue, formattingType);
                        }
                        break;
                    case WordFormattingType.ParagraphLineSpacing:
                        var t2 = GetEnumValue(_paraLineSpacingTranslations, typeElement.Value);
                        if (t2 != null)
                        {
                            WordParagraphLineSpacingType lineSpacingType = (WordParagraphLineSpacingType)t2;
                            // Only AtLeast, Exactly and Multiple carry an amount. Every other kind
                            // is stored as 0 points, and any value child it has is ignored.
                            if (lineSpacingType == WordParagraphLineSpacingType.AtLeast ||
                                lineSpacingType == WordParagraphLineSpacingType.Exactly ||
                                lineSpacingType == WordParagraphLineSpacingType.Multiple)
                            {
                                if (valueElement == null || string.IsNullOrWhiteSpace(valueElement.Value))
                                    return null;

                                // For these three kinds a value that is not a number leaves
                                // convertedValue null, so the action is dropped.
                                var value = GetFloatFromString(valueElement.Value);
                                if (value != null)
                                {
                                    if (lineSpacingType == WordParagraphLineSpacingType.Multiple)
                                    {
                                        // Multiple is stored in the Characters unit, e.g. "1.5"
                                        // for one and a half lines. Its realvalue is keyed on the
                                        // bare float rather than on the spacing object, which
                                        // GetUpdatedRealValue relies on when it casts both sides
                                        // to float.
                                        WordParagraphLineSpacingValue lineSpacingValue =
                                            new WordParagraphLineSpacingValue(value.Value, WordMeasurementUnit.Characters, lineSpacingType);
                                        convertedValue = lineSpacingValue;

                                        var realValueElement = element.Elements("realvalue").FirstOrDefault();
                                        realValue = GetRealValueFromXmlElement(realValueElement, lineSpacingValue.Value.Value, formattingType);
                                    }
                                    else
                                    {
                                        // AtLeast and Exactly amounts are points and keep no
                                        // realvalue.
                                        convertedValue = new WordParagraphLineSpacingValue(value.Value, WordMeasurementUnit.Points, lineSpacingType);
                                    }
                                }
                            }
                            else
                                convertedValue = new WordParagraphLineSpacingValue(0, WordMeasurementUnit.Points, lineSpacingType);
                        }
                        break;
                    case WordFormattingType.FontSpacing:
                        if (valueElement == null || string.IsNullOrWhiteSpace(valueElement.Value))
                            return null;

                        // The font spacing amount is a plain float in points. A unit suffix such
                        // as "1pt" fails GetFloatFromString and drops the action, unlike special
                        // indent, which accepts units.
                        var t4 = GetEnumValue(_fontSpacingTranslations, typeElement.Value);
                        if (t4 != null)
                        {
                            var value4 = GetFloatFromString(valueElement.Value);
                            if (value4 != null)
                                convertedValue = new WordFontSpacingValue(value4.Value, WordMeasurementUnit.Points, (WordFontSpacingType)t4);
                        }
                        break;
                    case WordFormattingType.FontPosition:
                        if (valueElement == null || string.IsNullOrWhiteSpace(valueElement.Value))
                            return null;

                        // Font position follows the same rules as font spacing: a raw number in
                        // points, with the enum taken from the type child.
                        var t3 = GetEnumValue(_fontPositionTranslations, typeElement.Value);
                        if (t3 != null)
                        {
                            var value3 = GetFloatFromString(valueElement.Value);
                            if (value3 != null)
                                convertedValue = new WordFontPositionValue(value3.Value, WordMeasurementUnit.Points, (WordFontPositionType)t3);
                        }
                        break;
                }

                // The realvalue is recorded only when its action is kept, so RealValues never
                // holds a record without an action.
                if (convertedValue != null)
                {
                    action.Settings = convertedValue;
                    if (realValue != null)
                        realValues.Add(realValue);
                    return action;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// Indents default to centimeters and paragraph spacing to points. Text that cannot be
        /// parsed falls back to zero in that unit rather than dropping the action. Only the left
        /// and right indents keep a realvalue.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromMeasurementValueXmlElement(WordFormattingType formattingType, bool active, XElement element, List<DtpToolsSelectionCommandRealValue> realValues)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement == null)
                return null;

            var action = new DtpToolsSelectionCommandFormattingAction
            {
                FormattingType = formattingType,
                Active = active,
            };

            object convertedValue = null;
            DtpToolsSelectionCommandRealValue realValue = null;

            try
            {
                switch (formattingType)
                {
                    case WordFormattingType.ParagraphLeftIndent:
                    case WordFormattingType.ParagraphRightIndent:
                        convertedValue = ParseToWordMeasurementValue(valueElement.Value, WordMeasurementUnit.Centimeters,
                                                    new WordMeasurementValue(0, WordMeasurementUnit.Centimeters));

                        var realValueElement = element.Elements("realvalue").FirstOrDefault();
                        realValue = GetRealValueFromXmlElement(realValueElement, convertedValue, formattingType);
                        break;
                    case WordFormattingType.ParagraphSpacingBefore:
                    case WordFormattingType.ParagraphSpacingAfter:
                        // Example: "6" becomes 6 points, while "0.5cm" keeps centimeters because
                        // the unit regex matches first.
                        convertedValue = ParseToWordMeasurementValue(valueElement.Value, WordMeasurementUnit.Points,
                                                new WordMeasurementValue(0, WordMeasurementUnit.Points));
                        break;
                }
            }
            catch (Exception)
            {
            }

            if (convertedValue != null)
            {
                action.Settings = convertedValue;
                if (realValue != null)
                    realValues.Add(realValue);
                return action;
            }

            return null;
        }

        /// <summary>
        /// Font names are stored trimmed, and blank text drops the action.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromStringXmlElement(WordFormattingType formattingType, bool active, XElement element)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement == null)
                return null;

            if (string.IsNullOrWhiteSpace(valueElement.Value))
                return null;

            return new DtpToolsSelectionCommandFormattingAction
                       {
                           FormattingType = formattingType,
                           Active = active,
                           Settings = valueElement.Value.Trim(),
                       };
        }

        DtpToolsSelectionCommandFormattingAction GetActionFromIntXmlElement(WordFormattingType formattingType, bool active, XElement element)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement == null)
                return null;

            var action = new DtpToolsSelectionCommandFormattingAction
            {
                FormattingType = formattingType,
                Active = active,
            };

            int value;
            // NumberStyles.None accepts digits only, so "-10", "+10" and "1,000" all fail and drop
            // the action. Surrounding whitespace is already removed by Trim.
            if (Int32.TryParse(valueElement.Value.Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out value))
            {
                action.Settings = value;
                return action;
            }

            return null;
        }

        /// <summary>
        /// Color text takes one of three forms: "automatic", a "#RRGGBB" hex string, or a Word
        /// color integer classified by WordColorTranslator. Every result stores -1 as its
        /// non-standard value except theme colors, which keep their integer id so the writer can
        /// emit that id unchanged.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromColorXmlElement(WordFormattingType formattingType, bool active, XElement element)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement == null)
                return null;

            var action = new DtpToolsSelectionCommandFormattingAction
            {
                FormattingType = formattingType,
                Active = active,
            };

            string value = valueElement.Value.Trim();

            // "automatic" is matched case-insensitively and stored as the automatic font color
            // with a black placeholder.
            if (string.Equals(value, "automatic", StringComparison.OrdinalIgnoreCase))
            {
                action.Settings = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.FromArgb(0, 0, 0), -1);
            }
            else if (_hexColorRegex.IsMatch(value))
            {
                action.Settings = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor, ColorTranslator.FromHtml(value), -1);
            }
            else
            {
                int colorId;
                // The regex limits the shape and TryParse rejects values that overflow Int32, so
                // only a proper integer reaches the WdColor cast.
                if (_wordColorRegex.IsMatch(value) && Int32.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out colorId))
                {
                    // Automatic and RGB classes resolve without a document. A theme color needs
                    // the active document to produce its RGB value. Any other class leaves
                    // Settings null and drops the action.
                    ColorType colorType = WordColorTranslator.GetColorType((WdColor)colorId);

                    if (colorType == ColorType.Automatic)
                    {
                        action.Settings = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.AutomaticFontColor, Color.Black, -1);
                    }
                    else if (colorType == ColorType.RGB)
                    {
                        action.Settings = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor, ColorSelector.VbaColorValueToColor(colorId), -1);
                    }
                    else if (colorType == ColorType.Theme && WordApp != null)
                    {
                        Document doc = null;
                        try
                        {
                            try
                            {
                                // Word's ActiveDocument raises a COMException when no document is
                                // open. In that case the theme id is kept with a Transparent
                                // placeholder color.
                                doc = WordApp.ActiveDocument;
                            }
                            catch (System.Runtime.InteropServices.COMException)
                            {
                                doc = null;
                            }

                            if (doc != null)
                            {
                                Color color = WordColorTranslator.GetRgbColor((WdColor) colorId, doc);
                                action.Settings = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor, color, colorId);
                            }
                            else
                            {
                                action.Settings = new WordColorPickerComboBox.SelectedColor(ColorSelectorColorType.NormalColor, Color.Transparent, colorId);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        finally
                        {
                            // The document wrapper is released in finally on both the success and
                            // exception paths. Any other failure was swallowed above, which leaves
                            // Settings null and drops the action.
                            if (doc != null)
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
                        }
                    }
                }
            }

            if (action.Settings != null)
                return action;

            return null;
        }

        /// <summary>
        /// Unlike the other parsers, this one always returns an action, even with no options and no
        /// tabs, starting from a 35.4-point default stop. Options are matched by their name
        /// attribute case-insensitively. Options with another name are ignored, and an option
        /// without an enabled attribute reads as false.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromTabSettingsXmlElement(WordFormattingType formattingType, bool active, XElement element, List<DtpToolsSelectionCommandRealValue> realValues)
        {
            var action = new DtpToolsSelectionCommandFormattingAction
                             {
                                 FormattingType = formattingType,
                                 Active = active,
                             };

            WordTabEditingSettings settings = new WordTabEditingSettings();
            settings.DefaultTabStop = 35.4f;

            foreach (XElement optionElement in element.Elements("option"))
            {
                var attName = optionElement.Attribute("name");
                if (attName == null)
                    continue;

                var attEnabled = optionElement.Attribute("enabled");
                string name = attName.Value.Trim();
                if (string.Equals(name, "clear-existing", StringComparison.OrdinalIgnoreCase))
                {
                    settings.ClearAllTabStops = attEnabled != null && attEnabled.Value.StringToBool();
                }
                else if (string.Equals(name, "set-default", StringComparison.OrdinalIgnoreCase))
                {
                    settings.SetDefaultTabStops = attEnabled != null && attEnabled.Value.StringToBool();
                    XElement valueElement = optionElement.Elements("value").FirstOrDefault();
                    if (valueElement != null)
                    {
                        // A unitless default-stop value is taken as centimeters, and text that
                        // cannot be parsed falls back to 35.4 points. The result is then stored in
                        // points, e.g. "1.25" means 1.25 cm converted to points.
                        var value = ParseToWordMeasurementValue(valueElement.Value, WordMeasurementUnit.Centimeters,
                                                        new WordMeasurementValue(35.4f, WordMeasurementUnit.Points));
                        var pValue = WordMeasurementConvertor.Instance.ConvertToUnit(value, WordMeasurementUnit.Points);
                        settings.DefaultTabStop =
                            pValue.Value;
                    }
                    else
                    {
                        settings.DefaultTabStop = 35.4f;
                    }
                }
            }

            XElement customTabsElement = element.Elements("custom-tabs").FirstOrDefault();
            if (customTabsElement != null)
            {
                // counter numbers only the accepted tabs, starting at 1, and becomes the realvalue
                // key; the writer numbers tabs as i + 1 in the same order. Example: if the second
                // of three custom-tab elements has an unreadable position, the first and third
                // tabs get keys 1 and 2.
                int counter = 0;
                foreach (XElement customTabElement in customTabsElement.Elements("custom-tab"))
                {
                    XElement positionElement = customTabElement.Elements("position").FirstOrDefault();
                    if (positionElement == null)
                        continue;

                    XElement valueElement = positionElement.Elements("value").FirstOrDefault();
                    if (valueElement == null)
                        continue;

                    // The position is a measurement that defaults to centimeters. Failure returns
                    // the sentinel, which the next check rejects.
                    var value = ParseToWordMeasurementValue(valueElement.Value, WordMeasurementUnit.Centimeters, _invalidTabPosition);
                    if (value == _invalidTabPosition)
                        continue;

                    counter++;

                    WordTab tab = new WordTab();

                    tab.Position = value;

                    XElement realValelement = positionElement.Elements("realvalue").FirstOrDefault();
                    DtpToolsSelectionCommandRealValue realValue = GetRealValueFromXmlElement(realValelement, value, WordFormattingType.ParagraphTabs, counter);
                    if (realValue != null)
                        realValues.Add(realValue);

                    // A missing alignment child means Left and a missing leader child means None.
                    // An unmatched name also falls back to those defaults through GetEnumValue.
                    var alignmentElement = customTabElement.Elements("alignment").FirstOrDefault();
                    if (alignmentElement != null)
                        tab.Alignment = (WordTabAlignment)GetEnumValue(_paraTabAlignmentTranslations, alignmentElement.Value, WordTabAlignment.Left);
                    else
                        tab.Alignment = WordTabAlignment.Left;

                    var leaderElement = customTabElement.Elements("leader").FirstOrDefault();
                    if (leaderElement != null)
                        tab.Leader = (WordTabLeader)GetEnumValue(_paraTabLeaderTranslations, leaderElement.Value, WordTabLeader.None);
                    else
                        tab.Leader = WordTabLeader.None;

                    settings.AddTab(tab);
                }
            }

            // Tabs are added in file order. The ClearAllTabStops and SetDefaultTabStops flags are
            // taken as read, with no cross-checking.
            action.Settings = settings;

            return action;
        }

        /// <summary>
        /// Only FontSize and FontKerning reach this parser, and the value must match the unitless
        /// number regex. Kerning below 1, e.g. "0", means kerning off with the class's minimum
        /// size. A value of 1 or more turns kerning on from that size, so "12" means on at 12.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetActionFromFloatXmlElement(WordFormattingType formattingType, bool active, XElement element)
        {
            XElement valueElement = element.Elements("value").FirstOrDefault();
            if (valueElement == null)
                return null;

            var action = new DtpToolsSelectionCommandFormattingAction
            {
                FormattingType = formattingType,
                Active = active,
            };

            float value;
            if (_withoutUomRegex.IsMatch(valueElement.Value))
            {
                if (Single.TryParse(valueElement.Value.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    if (formattingType == WordFormattingType.FontSize)
                        action.Settings = value;
                    else if (formattingType == WordFormattingType.FontKerning)
                    {
                        if (value >= 1.0f)
                            action.Settings = new WordFontKerningValue(true, value);
                        else
                            action.Settings = new WordFontKerningValue(false, WordFontKerningValue.MinFontSize);
                    }

                    return action;
                }
            }

            return null;
        }

        /// <summary>
        /// Has three outcomes. Text with a unit goes through WordMeasurementValue.Parse. A bare
        /// number takes defaultUomIfNoUom, so "2.5" with Centimeters gives 2.5 cm. Anything else
        /// returns the fallback unchanged. Parse is only reached after the regex has checked the
        /// text's shape.
        /// </summary>
        WordMeasurementValue ParseToWordMeasurementValue(string text, WordMeasurementUnit defaultUomIfNoUom, WordMeasurementValue defaultValueIfParsingFailed)
        {
            if (_withUomRegex.IsMatch(text))
            {
                return WordMeasurementValue.Parse(text.Trim(), System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                float val;
                if (_withoutUomRegex.IsMatch(text) && Single.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                {
                    return new WordMeasurementValue(val, defaultUomIfNoUom);
                }
            }

            return defaultValueIfParsingFailed;
        }

        /// <summary>
        /// Invariant culture with NumberStyles.Float accepts a sign, a decimal point and an
        /// exponent: "1.5e1" gives 15, but "1,5" fails. Blank text gives null.
        /// </summary>
        float? GetFloatFromString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;

            float f;
            if (Single.TryParse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                return f;

            return null;
        }

        /// <summary>
        /// Builds a record that pairs the user value the number belongs to with the float read from
        /// a realvalue child. A missing child, or blank or non-numeric text, gives null. extraKey
        /// is only set for tabs, where it separates one tab's record from another's.
        /// </summary>
        DtpToolsSelectionCommandRealValue GetRealValueFromXmlElement(XElement element, object convertedValue,
            WordFormattingType formattingType, object extraKey = null)
        {
            if (element == null)
                return null;

            string value = element.Value.Trim();
            if (string.IsNullOrWhiteSpace(value))
                return null;

            var floatVal = GetFloatFromString(value);
            if (floatVal == null)
                return null;

            return new DtpToolsSelectionCommandRealValue
            {
                ConvertedValue = convertedValue,
                WordValue = floatVal.Value,
                ExtraKey = extraKey,
                FormattingType = formattingType,
            };
        }

        /// <summary>
        /// Scans the lowercase names one by one, case-insensitively. Blank or unmatched text gives
        /// null, which lets the typed-enum parser reject the action.
        /// </summary>
        object GetEnumValue(Tuple<string, object>[] array, string textValue)
        {
            if (string.IsNullOrWhiteSpace(textValue))
                return null;

            textValue = textValue.Trim();
            foreach (var valuePair in array)
            {
                if (string.Equals(valuePair.Item1, textValue, StringComparison.OrdinalIgnoreCase))
                    return valuePair.Item2;
            }

            return null;
        }

        /// <summary>
        /// Falls back to defaultValue only for unmatched text. Blank text still returns null, so
        /// callers that cast the result must be sent non-blank text.
        /// </summary>
        object GetEnumValue(Tuple<string, object>[] array, string textValue, object defaultValue)
        {
            if (string.IsNullOrWhiteSpace(textValue))
                return null;

            textValue = textValue.Trim();
            foreach (var valuePair in array)
            {
                if (string.Equals(valuePair.Item1, textValue, StringComparison.OrdinalIgnoreCase))
                    return valuePair.Item2;
            }

            return defaultValue;
        }

        /// <summary>
        /// Looks up the name by integer value, so it relies on enums backed by int. A null or
        /// unmatched value writes defaultValue.ToString(), which is the enum's own cased name. The
        /// reader's case-insensitive match accepts that name, except for WdUnderline:
        /// "wdUnderlineNone" matches no stripped entry, and reading then resolves it to the same
        /// default anyway.
        /// </summary>
        string GetStringValue(Tuple<string, object>[] array, object enumValue, object defaultValue)
        {
            if (enumValue != null)
            {
                int iValue = (int)enumValue;
                foreach (var valuePair in array)
                {
                    // The first entry with a matching value wins, so when an enum has two names
                    // for one value, the name listed first in the table is written.
                    int i = (int)valuePair.Item2;
                    if (i == iValue)
                        return valuePair.Item1;
                }
            }
            return defaultValue.ToString();
        }

        /// <summary>
        /// Entries follow the order of Enum.GetValues. The transformer runs after lowercasing, so
        /// it must look for lowercase text. A non-enum T throws here, during construction.
        /// </summary>
        void InitTranslationTable<T>(ref Tuple<string, object>[] array, Func<string, string> stringTransformer = null) where T : struct
        {
            if (!typeof(T).IsEnum)
                throw new ArgumentException("T must be an enumerated type");

            T[] enums = (T[])Enum.GetValues(typeof(T));
            array = new Tuple<string, object>[enums.Length];
            for (int i = 0; i < enums.Length; i++)
            {
                if (stringTransformer == null)
                    array[i] = new Tuple<string, object>(enums[i].ToString().ToLowerInvariant(), enums[i]);
                else
                    array[i] = new Tuple<string, object>(stringTransformer(enums[i].ToString().ToLowerInvariant()), enums[i]);
            }
        }

        /// <summary>
        /// The groups here must mirror those in GetFormattingAction, so each type is written in the
        /// shape its parser expects. Types that fall through leave the element with only its
        /// attributes.
        /// </summary>
        void BuildXmlElementForFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement, DtpToolsSelectionCommandCustom command)
        {
            switch (action.FormattingType)
            {
                case WordFormattingType.ParagraphSpecialIndent:
                case WordFormattingType.ParagraphLineSpacing:
                case WordFormattingType.FontSpacing:
                case WordFormattingType.FontPosition:
                    BuildXmlElementForTypedEnumFormattingAction(action, ref actionElement, command);
                    break;

                case WordFormattingType.ParagraphAlignment:
                case WordFormattingType.ParagraphOutlineLevel:
                case WordFormattingType.ParagraphTightWrap:
                case WordFormattingType.ParagraphAsianTextAlignment:
                case WordFormattingType.FontStyle:
                case WordFormattingType.FontUnderlineStyle:
                case WordFormattingType.FontEmphasisMark:
                case WordFormattingType.FontLigatures:
                case WordFormattingType.FontNumberSpacing:
                case WordFormattingType.FontNumberForms:
                case WordFormattingType.FontStylisticSets:
                    BuildXmlElementForSimpleEnumFormattingAction(action, ref actionElement);
                    break;

                case WordFormattingType.ParagraphMirrorIndents:
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                case WordFormattingType.ParagraphWidowOrphanControl:
                case WordFormattingType.ParagraphKeepWithNext:
                case WordFormattingType.ParagraphKeepLinesTogether:
                case WordFormattingType.ParagraphPageBreakBefore:
                case WordFormattingType.ParagraphSuppressLineNumbers:
                case WordFormattingType.ParagraphNoHyphenate:
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                case WordFormattingType.FontStrikethrough:
                case WordFormattingType.FontDoubleStrikethrough:
                case WordFormattingType.FontSuperscript:
                case WordFormattingType.FontSubscript:
                case WordFormattingType.FontSmallCaps:
                case WordFormattingType.FontAllCaps:
                case WordFormattingType.FontHidden:
                case WordFormattingType.FontSnapToDefinedGrid:
                case WordFormattingType.FontUseContextualAlternates:
                    BuildXmlElementForBooleanFormattingAction(action, ref actionElement);
                    break;

                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                case WordFormattingType.ParagraphSpacingBefore:
                case WordFormattingType.ParagraphSpacingAfter:
                    BuildXmlElementForMeasurementValueFormattingAction(action, ref actionElement, command);
                    break;
                case WordFormattingType.FontName:
                case WordFormattingType.FontNameAsian:
                    BuildXmlElementForStringFormattingAction(action, ref actionElement);
                    break;
                case WordFormattingType.FontSize:
                case WordFormattingType.FontKerning:
                    BuildXmlElementForFloatFormattingAction(action, ref actionElement);
                    break;
                case WordFormattingType.FontScale:
                    BuildXmlElementForIntFormattingAction(action, ref actionElement);
                    break;
                case WordFormattingType.FontColor:
                case WordFormattingType.FontUnderlineColor:
                    BuildXmlElementForColorFormattingAction(action, ref actionElement);
                    break;
                case WordFormattingType.ParagraphTabs:
                    BuildXmlElementForTabSettingsFormattingAction(action, ref actionElement, command);
                    break;
                case WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A null setting drops the action. Special indent and Multiple line spacing also write a
        /// realvalue, taken from GetUpdatedRealValue.
        /// </summary>
        void BuildXmlElementForTypedEnumFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement, DtpToolsSelectionCommandCustom command)
        {
            if (action.Settings == null)
            {
                actionElement = null;
                return;
            }

            switch (action.FormattingType)
            {
                case WordFormattingType.ParagraphSpecialIndent:
                    {
                        WordParagraphSpecialIndentValue value = (WordParagraphSpecialIndentValue)action.Settings;
                        // The indent amount is written through the measurement's own invariant
                        // formatting. The reader feeds it back to ParseToWordMeasurementValue, so
                        // a unit written here is kept.
                        string type = GetStringValue(_paraSpecialIndentTranslations, value.IndentType,
                            WordParagraphSpecialIndentType.None);
                        var realValue = GetUpdatedRealValue(command, action.FormattingType, value);
                        actionElement.Add(
                            new XElement("type", type),
                            new XElement("value", value.Value.ToString(CultureInfo.InvariantCulture)));
                        if (realValue != null)
                        {
                            float wordValue = (float)realValue.WordValue;
                            actionElement.Add(new XElement("realvalue", wordValue.ToString(CultureInfo.InvariantCulture)));
                        }
                        break;
                    }
                case WordFormattingType.ParagraphLineSpacing:
                    {
                        WordParagraphLineSpacingValue value = (WordParagraphLineSpacingValue)action.Settings;
                        string type = GetStringValue(_paraLineSpacingTranslations, value.LineSpacingType,
                            WordParagraphLineSpacingType.Single);
                        actionElement.Add(new XElement("type", type));

                        // AtLeast and Exactly write only the float amount, in points. Multiple
                        // writes its amount plus a realvalue. Every other kind writes just the
                        // type, which matches the reader's 0-point default.
                        if (value.LineSpacingType == WordParagraphLineSpacingType.AtLeast ||
                            value.LineSpacingType == WordParagraphLineSpacingType.Exactly)
                        {
                            actionElement.Add(
                            new XElement("value", value.Value.Value.ToString(CultureInfo.InvariantCulture)));
                        }
                        else if (value.LineSpacingType == WordParagraphLineSpacingType.Multiple)
                        {
                            actionElement.Add(
                            new XElement("value", value.Value.Value.ToString(CultureInfo.InvariantCulture)));

                            // The bare float is passed as the user value, the same shape the
                            // reader used as the record's ConvertedValue.
                            var realValue = GetUpdatedRealValue(command, action.FormattingType, value.Value.Value);
                            if (realValue != null)
                            {
                                float wordValue = (float)realValue.WordValue;
                                actionElement.Add(new XElement("realvalue", wordValue.ToString(CultureInfo.InvariantCulture)));
                            }
                        }

                        break;
                    }
                case WordFormattingType.FontSpacing:
                    {
                        // Font spacing and position write only the float, with no unit, because
                        // the reader parses them as plain points.
                        WordFontSpacingValue value = (WordFontSpacingValue)action.Settings;
                        string type = GetStringValue(_fontSpacingTranslations, value.Type, WordFontSpacingType.Normal);
                        actionElement.Add(
                            new XElement("type", type),
                            new XElement("value", value.Value.Value.ToString(CultureInfo.InvariantCulture)));
                        break;
                    }
                case WordFormattingType.FontPosition:
                    {
                        WordFontPositionValue value = (WordFontPositionValue)action.Settings;
                        string type = GetStringValue(_fontPositionTranslations, value.Type, WordFontPositionType.Normal);
                        actionElement.Add(
                            new XElement("type", type),
                            new XElement("value", value.Value.Value.ToString(CultureInfo.InvariantCulture)));
                        break;
                    }
            }
        }

        /// <summary>
        /// No null check here: a null setting makes GetStringValue write the name of the default.
        /// </summary>
        void BuildXmlElementForSimpleEnumFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement)
        {
            switch (action.FormattingType)
            {
                case WordFormattingType.ParagraphAlignment:
                    actionElement.Add(new XElement("value", GetStringValue(_paraAlignmentTranslations, action.Settings, WordParagraphAlignment.Left)));
                    break;
                case WordFormattingType.ParagraphOutlineLevel:
                    actionElement.Add(new XElement("value", GetStringValue(_paraOutlineLevelTranslations, action.Settings, WordParagraphOutlineLevel.BodyText)));
                    break;
                case WordFormattingType.ParagraphTightWrap:
                    actionElement.Add(new XElement("value", GetStringValue(_paraTightWrapTranslations, action.Settings, WordParagraphTightWrap.None)));
                    break;
                case WordFormattingType.ParagraphAsianTextAlignment:
                    actionElement.Add(new XElement("value", GetStringValue(_paraAsianTextAlignmentTranslations, action.Settings, WordParagraphAsianTextAlignment.Auto)));
                    break;
                case WordFormattingType.FontStyle:
                    actionElement.Add(new XElement("value", GetStringValue(_fontStyleTranslations, action.Settings, WordFontStyle.Regular)));
                    break;
                case WordFormattingType.FontUnderlineStyle:
                    actionElement.Add(new XElement("value", GetStringValue(_fontUnderlineStyleTranslations, action.Settings, WdUnderline.wdUnderlineNone)));
                    break;
                case WordFormattingType.FontEmphasisMark:
                    actionElement.Add(new XElement("value", GetStringValue(_fontEmphasisMarkTranslations, action.Settings, WordFontEmphasisMark.None)));
                    break;
                case WordFormattingType.FontLigatures:
                    actionElement.Add(new XElement("value", GetStringValue(_fontLigatureTranslations, action.Settings, WordFontLigatures.None)));
                    break;
                case WordFormattingType.FontNumberSpacing:
                    actionElement.Add(new XElement("value", GetStringValue(_fontNumberSpacingTranslations, action.Settings, WordFontNumberSpacing.Default)));
                    break;
                case WordFormattingType.FontNumberForms:
                    actionElement.Add(new XElement("value", GetStringValue(_fontNumberFormTranslations, action.Settings, WordFontNumberForms.Default)));
                    break;
                case WordFormattingType.FontStylisticSets:
                    actionElement.Add(new XElement("value", GetStringValue(_fontStylisticSetTranslations, action.Settings, WordFontStylisticSets.Default)));
                    break;
            }
        }

        void BuildXmlElementForBooleanFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement)
        {
            if (action.Settings == null)
            {
                actionElement = null;
                return;
            }

            // Settings must be a boxed bool, and the text written is what BoolToString_English
            // produces for it.
            actionElement.Add(new XElement("value", ((bool)action.Settings).BoolToString_English()));
        }

        /// <summary>
        /// Both indents write the measurement's invariant text plus a refreshed realvalue.
        /// Paragraph spacing writes only the measurement.
        /// </summary>
        void BuildXmlElementForMeasurementValueFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement, DtpToolsSelectionCommandCustom command)
        {
            if (action.Settings == null)
            {
                actionElement = null;
                return;
            }

            WordMeasurementValue val = (WordMeasurementValue)action.Settings;
            switch (action.FormattingType)
            {
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                    actionElement.Add(new XElement("value", val.ToString(CultureInfo.InvariantCulture)));
                    var realValue = GetUpdatedRealValue(command, action.FormattingType, val);
                    if (realValue != null)
                    {
                        float wordValue = (float)realValue.WordValue;
                        actionElement.Add(new XElement("realvalue", wordValue.ToString(CultureInfo.InvariantCulture)));
                    }
                    break;
                case WordFormattingType.ParagraphSpacingBefore:
                case WordFormattingType.ParagraphSpacingAfter:
                    actionElement.Add(new XElement("value", val.ToString(CultureInfo.InvariantCulture)));
                    break;
            }
        }

        void BuildXmlElementForFloatFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement)
        {
            if (action.Settings == null)
            {
                actionElement = null;
                return;
            }

            if (action.FormattingType == WordFormattingType.FontSize)
            {
                // Font size is stored as a boxed float and written in invariant form, so "10.5"
                // stays "10.5" in every locale.
                actionElement.Add(new XElement("value", ((float)action.Settings).ToString(CultureInfo.InvariantCulture)));
            }
            else if (action.FormattingType == WordFormattingType.FontKerning)
            {
                WordFontKerningValue val = (WordFontKerningValue)action.Settings;
                if (!val.Enabled)
                {
                    // Disabled kerning is written as "0", which the reader maps back to disabled
                    // because it is below 1.
                    actionElement.Add(new XElement("value", "0"));
                }
                else
                {
                    actionElement.Add(new XElement("value", val.MinimumFontSize.ToString(CultureInfo.InvariantCulture)));
                }
            }
        }

        void BuildXmlElementForStringFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement)
        {
            string val = action.Settings as string;

            if (string.IsNullOrWhiteSpace(val))
            {
                actionElement = null;
                return;
            }

            actionElement.Add(new XElement("value", val.Trim()));
        }

        void BuildXmlElementForIntFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement)
        {
            if (action.Settings == null)
            {
                actionElement = null;
                return;
            }

            actionElement.Add(new XElement("value", ((int)action.Settings).ToString()));
        }

        /// <summary>
        /// A normal color that keeps a non-standard integer, as theme colors do, is written as that
        /// integer, so the reader classifies and resolves it again. Other normal colors become hex.
        /// Any color type other than automatic or normal drops the action.
        /// </summary>
        void BuildXmlElementForColorFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement)
        {
            WordColorPickerComboBox.SelectedColor val = action.Settings as WordColorPickerComboBox.SelectedColor;

            if (val == null)
            {
                actionElement = null;
                return;
            }

            string color;
            if (val.Type == ColorSelectorColorType.AutomaticFontColor)
            {
                color = "automatic";
            }
            else if (val.Type == ColorSelectorColorType.NormalColor)
            {
                if (val.NonStandardColorValue != -1)
                    color = val.NonStandardColorValue.ToString();
                else
                    color = ColorToHtmlHexValue(val.Color);
            }
            else
            {
                actionElement = null;
                return;
            }

            actionElement.Add(new XElement("value", color));
        }

        void BuildXmlElementForTabSettingsFormattingAction(DtpToolsSelectionCommandFormattingAction action, ref XElement actionElement, DtpToolsSelectionCommandCustom command)
        {
            WordTabEditingSettings settings = action.Settings as WordTabEditingSettings;
            if (settings == null)
            {
                actionElement = null;
                return;
            }

            // Both options are always written, so a reader gets explicit flags even when they are
            // false.
            XElement optionElement = new XElement("option",
                                        new XAttribute("name", "clear-existing"),
                                        new XAttribute("enabled", settings.ClearAllTabStops.BoolToString_English()));
            actionElement.Add(optionElement);

            optionElement = new XElement("option",
                                        new XAttribute("name", "set-default"),
                                        new XAttribute("enabled", settings.SetDefaultTabStops.BoolToString_English()));

            // The default stop is kept in points and written in the convertor's default unit; the
            // reader converts it back to points.
            var val = WordMeasurementConvertor.Instance.ConvertFromPointsToDefaultUnit(settings.DefaultTabStop);
            optionElement.Add(new XElement("value", val.ToString(CultureInfo.InvariantCulture)));

            actionElement.Add(optionElement);

            // custom-tabs is omitted when there are no tabs, and the reader then adds none.
            if (settings.CustomTabs.Count > 0)
            {
                XElement customTabsElement = new XElement("custom-tabs");
                actionElement.Add(customTabsElement);

                for (int i = 0; i < settings.CustomTabs.Count; i++)
                {
                    var tab = settings.CustomTabs[i];

                    XElement tabElement = new XElement("custom-tab");
                    customTabsElement.Add(tabElement);

                    XElement positionElement = new XElement("position");
                    tabElement.Add(positionElement);

                    positionElement.Add(new XElement("value", tab.Position.ToString(CultureInfo.InvariantCulture)));

                    // The key i + 1 matches the 1-based counter used when reading, so each tab's
                    // realvalue is looked up by its position in the list.
                    var realValue = GetUpdatedRealValue(command, action.FormattingType, tab.Position, i + 1);
                    if (realValue != null)
                    {
                        float wordValue = (float)realValue.WordValue;
                        positionElement.Add(new XElement("realvalue", wordValue.ToString(CultureInfo.InvariantCulture)));
                    }

                    tabElement.Add(new XElement("alignment", GetStringValue(_paraTabAlignmentTranslations, tab.Alignment, WordTabAlignment.Left)));
                    tabElement.Add(new XElement("leader", GetStringValue(_paraTabLeaderTranslations, tab.Leader, WordTabLeader.None)));
                }
            }
        }

        /// <summary>
        /// Alpha is dropped, so R=255, G=128, B=0 gives "#FF8000", which the reader's hex regex
        /// accepts.
        /// </summary>
        string ColorToHtmlHexValue(Color color)
        {
            return "#" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2");
        }

        /// <summary>
        /// Chooses the parser by the kind of value the type holds. Types not listed, such as
        /// ParagraphNoSpaceBwParagraphsOfSameStyle, return null and are dropped on read.
        /// </summary>
        DtpToolsSelectionCommandFormattingAction GetFormattingAction(WordFormattingType formattingType, bool active, XElement actionElement, List<DtpToolsSelectionCommandRealValue> realValues)
        {
            switch (formattingType)
            {
                case WordFormattingType.ParagraphSpecialIndent:
                case WordFormattingType.ParagraphLineSpacing:
                case WordFormattingType.FontSpacing:
                case WordFormattingType.FontPosition:
                    return GetActionFromTypedEnumXmlElement(formattingType, active, actionElement, realValues);

                case WordFormattingType.ParagraphAlignment:
                case WordFormattingType.ParagraphOutlineLevel:
                case WordFormattingType.ParagraphTightWrap:
                case WordFormattingType.ParagraphAsianTextAlignment:
                case WordFormattingType.FontStyle:
                case WordFormattingType.FontUnderlineStyle:
                case WordFormattingType.FontEmphasisMark:
                case WordFormattingType.FontLigatures:
                case WordFormattingType.FontNumberSpacing:
                case WordFormattingType.FontNumberForms:
                case WordFormattingType.FontStylisticSets:
                    return GetActionFromSimpleEnumXmlElement(formattingType, active, actionElement);

                case WordFormattingType.ParagraphMirrorIndents:
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                case WordFormattingType.ParagraphWidowOrphanControl:
                case WordFormattingType.ParagraphKeepWithNext:
                case WordFormattingType.ParagraphKeepLinesTogether:
                case WordFormattingType.ParagraphPageBreakBefore:
                case WordFormattingType.ParagraphSuppressLineNumbers:
                case WordFormattingType.ParagraphNoHyphenate:
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                case WordFormattingType.FontStrikethrough:
                case WordFormattingType.FontDoubleStrikethrough:
                case WordFormattingType.FontSuperscript:
                case WordFormattingType.FontSubscript:
                case WordFormattingType.FontSmallCaps:
                case WordFormattingType.FontAllCaps:
                case WordFormattingType.FontHidden:
                case WordFormattingType.FontSnapToDefinedGrid:
                case WordFormattingType.FontUseContextualAlternates:
                    return GetActionFromBooleanXmlElement(formattingType, active, actionElement);

                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                case WordFormattingType.ParagraphSpacingBefore:
                case WordFormattingType.ParagraphSpacingAfter:
                    return GetActionFromMeasurementValueXmlElement(formattingType, active, actionElement, realValues);
                case WordFormattingType.FontName:
                case WordFormattingType.FontNameAsian:
                    return GetActionFromStringXmlElement(formattingType, active, actionElement);
                case WordFormattingType.FontSize:
                case WordFormattingType.FontKerning:
                    return GetActionFromFloatXmlElement(formattingType, active, actionElement);
                case WordFormattingType.FontScale:
                    return GetActionFromIntXmlElement(formattingType, active, actionElement);
                case WordFormattingType.FontColor:
                case WordFormattingType.FontUnderlineColor:
                    return GetActionFromColorXmlElement(formattingType, active, actionElement);
                case WordFormattingType.ParagraphTabs:
                    return GetActionFromTabSettingsXmlElement(formattingType, active, actionElement, realValues);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Settings are unboxed to bool, so both types must be boolean actions. Only the first
        /// action of each type is checked.
        /// </summary>
        void EnsureOnlyOneMutuallyExclusiveParamIsTrue(DtpToolsSelectionCommandCustom command, WordFormattingType typeMajor, WordFormattingType typeMinor)
        {
            DtpToolsSelectionCommandFormattingAction actionMajor = GetFormattingActionByType(command, typeMajor);
            DtpToolsSelectionCommandFormattingAction actionMinor = GetFormattingActionByType(command, typeMinor);
            if (actionMajor != null &&
                actionMinor != null &&
                actionMajor.Settings != null &&
                actionMinor.Settings != null &&
                (bool)actionMajor.Settings &&
                (bool)actionMinor.Settings)
            {
                actionMinor.Settings = false;
            }
        }

        DtpToolsSelectionCommandFormattingAction GetFormattingActionByType(DtpToolsSelectionCommandCustom command, WordFormattingType type)
        {
            if (command == null) throw new ArgumentNullException("command");

            // When several actions share a type, the first in list order is returned.
            return command.FormattingActions.FirstOrDefault(a => a.FormattingType == type);
        }

        /// <summary>
        /// Returns the first record of the given type. For tabs the extraKey must also match
        /// through Equals, so boxed ints compare by value. A null RealValues list gives null.
        /// </summary>
        DtpToolsSelectionCommandRealValue FindRealValue(DtpToolsSelectionCommandCustom command, WordFormattingType formattingType, object extraKey = null)
        {
            if (command.RealValues == null)
                return null;

            foreach (var rv in command.RealValues)
            {
                if (rv.FormattingType == formattingType)
                {
                    if (formattingType == WordFormattingType.ParagraphTabs)
                    {
                        if (!Equals(extraKey, rv.ExtraKey))
                            continue;
                        else
                            return rv;
                    }
                    else
                        return rv;
                }
            }

            return null;
        }

        /// <summary>
        /// Reuses a stored record only when its source value equals the current user value, which
        /// keeps the loaded realvalue. Otherwise it builds a new record from the convertor. The new
        /// record is only used for output and is not added to the command. Example: an indent
        /// loaded as 2 cm writes its loaded realvalue back while it stays 2 cm, and gets a freshly
        /// computed one at 3 cm.
        /// </summary>
        DtpToolsSelectionCommandRealValue GetUpdatedRealValue(DtpToolsSelectionCommandCustom command, WordFormattingType formattingType, object currentUserValue, object extraKey = null)
        {
            var realValue = FindRealValue(command, formattingType, extraKey);

            if (realValue != null)
            {
                bool returnExisting = false;
                switch (formattingType)
                {
                    case WordFormattingType.ParagraphLeftIndent:
                    case WordFormattingType.ParagraphRightIndent:
                        // Measurements and special indent values are compared with their ==
                        // operators, while line spacing compares the bare floats.
                        returnExisting = ((WordMeasurementValue)currentUserValue) == ((WordMeasurementValue)realValue.ConvertedValue);
                        break;
                    case WordFormattingType.ParagraphSpecialIndent:
                        returnExisting = ((WordParagraphSpecialIndentValue)currentUserValue) == ((WordParagraphSpecialIndentValue)realValue.ConvertedValue);
                        break;
                    case WordFormattingType.ParagraphLineSpacing:
                        returnExisting = ((float)currentUserValue) == ((float)realValue.ConvertedValue);
                        break;
                    case WordFormattingType.ParagraphTabs:
                        // For tabs the key must match as well, so a record for tab 2 is never
                        // reused for tab 1, even when the two positions are equal.
                        returnExisting = Equals(extraKey, realValue.ExtraKey) && ((WordMeasurementValue)currentUserValue) == ((WordMeasurementValue)realValue.ConvertedValue);
                        break;
                }

                if (returnExisting)
                    return realValue;
            }

            switch (formattingType)
            {
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                    float paraLeftIndent;
                    WordMeasurementValue measurementVal = (WordMeasurementValue)currentUserValue;
                    // An indent already in Characters is passed through as its bare number; other
                    // units go through the convertor.
                    if (measurementVal.Unit == WordMeasurementUnit.Characters)
                        paraLeftIndent = measurementVal.Value;
                    else
                        paraLeftIndent = _valueConvertor.ConvertParagraphIndentToWord(measurementVal);

                    return new DtpToolsSelectionCommandRealValue
                               {
                                   FormattingType = formattingType,
                                   ConvertedValue = currentUserValue,
                                   WordValue = paraLeftIndent
                               };

                case WordFormattingType.ParagraphSpecialIndent:
                    float cnvVal;
                    WordParagraphSpecialIndentValue val = (WordParagraphSpecialIndentValue)currentUserValue;
                    // Character-unit first-line indents and other units use different convertor
                    // methods, chosen by the unit of the indent amount.
                    if (val.Value.Unit == WordMeasurementUnit.Characters)
                        cnvVal = _valueConvertor.ConvertParagraphCharacterUnitFirstLineIndentToWord(val);
                    else
                        cnvVal = _valueConvertor.ConvertParagraphFirstLineIndentToWord(val);

                    return new DtpToolsSelectionCommandRealValue
                               {
                                   FormattingType = formattingType,
                                   ConvertedValue = currentUserValue,
                                   WordValue = cnvVal
                               };

                case WordFormattingType.ParagraphLineSpacing:
                    // Line spacing is rebuilt as a Multiple value. A record is produced only when
                    // the convertor still reports multiple spacing; otherwise null is returned and
                    // no realvalue is written.
                    var tuple = _valueConvertor.ConvertParagraphLineSpacingToWord(
                        new WordParagraphLineSpacingValue((float)currentUserValue, WordMeasurementUnit.Characters, WordParagraphLineSpacingType.Multiple));
                    if (tuple.Item1 == WdLineSpacing.wdLineSpaceMultiple)
                    {
                        return new DtpToolsSelectionCommandRealValue
                                   {
                                       FormattingType = formattingType,
                                       ConvertedValue = currentUserValue,
                                       WordValue = tuple.Item2
                                   };
                    }

                    break;

                case WordFormattingType.ParagraphTabs:
                    // Tab records carry the same extraKey they were looked up with, so the
                    // numbering stays consistent.
                    return new DtpToolsSelectionCommandRealValue
                               {
                                   FormattingType = formattingType,
                                   ConvertedValue = currentUserValue,
                                   WordValue = _valueConvertor.ConvertTabStopPositionToWord((WordMeasurementValue)currentUserValue),
                                   ExtraKey = extraKey
                               };
            }

            return null;
        }

        /// <summary>
        /// Must stay the inverse of GetFormattingTypeEnumFromString. The strings are not derived
        /// from enum names: ParagraphKeepLinesTogether is "para_keeptogether", and the Asian
        /// line-break types drop "asian". Unlisted types give an empty string.
        /// </summary>
        string GetFormattingTypeStringFromEnum(WordFormattingType value)
        {
            switch (value)
            {
                case WordFormattingType.ParagraphAlignment:
                    return "para_alignment";
                case WordFormattingType.ParagraphOutlineLevel:
                    return "para_outlinelevel";
                case WordFormattingType.ParagraphLeftIndent:
                    return "para_leftindent";
                case WordFormattingType.ParagraphRightIndent:
                    return "para_rightindent";
                case WordFormattingType.ParagraphSpecialIndent:
                    return "para_specialindent";
                case WordFormattingType.ParagraphMirrorIndents:
                    return "para_mirrorindents";
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                    return "para_autoadjustrightindentwithdefinedgrid";
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                    return "para_snaptodefinedgrid";
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                    return "para_controlfirstlastchars";
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                    return "para_allowwrapwithinwordforlatin";
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                    return "para_allowhangingpunctuation";
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                    return "para_allowcompresslinestartpunctuation";
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                    return "para_autoadjustspacebetweenasianandlatin";
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                    return "para_autoadjustspacebetweenasianandnumbers";
                case WordFormattingType.ParagraphSpacingBefore:
                    return "para_spacingbefore";
                case WordFormattingType.ParagraphSpacingAfter:
                    return "para_spacingafter";
                case WordFormattingType.ParagraphLineSpacing:
                    return "para_linespacing";
                case WordFormattingType.ParagraphTabs:
                    return "para_tabs";
                case WordFormattingType.ParagraphWidowOrphanControl:
                    return "para_widoworphancontrol";
                case WordFormattingType.ParagraphKeepWithNext:
                    return "para_keepwithnext";
                case WordFormattingType.ParagraphKeepLinesTogether:
                    return "para_keeptogether";
                case WordFormattingType.ParagraphPageBreakBefore:
                    return "para_pagebreakbefore";
                case WordFormattingType.ParagraphSuppressLineNumbers:
                    return "para_suppresslinenumbers";
                case WordFormattingType.ParagraphNoHyphenate:
                    return "para_nohyphenate";
                case WordFormattingType.ParagraphTightWrap:
                    return "para_tightwrap";
                case WordFormattingType.ParagraphAsianTextAlignment:
                    return "para_asiantextalignment";
                case WordFormattingType.FontName:
                    return "font_fontname";
                case WordFormattingType.FontNameAsian:
                    return "font_asianfontname";
                case WordFormattingType.FontStyle:
                    return "font_style";
                case WordFormattingType.FontSize:
                    return "font_size";
                case WordFormattingType.FontColor:
                    return "font_color";
                case WordFormattingType.FontUnderlineStyle:
                    return "font_underlinestyle";
                case WordFormattingType.FontUnderlineColor:
                    return "font_underlinecolor";
                case WordFormattingType.FontEmphasisMark:
                    return "font_emphasismark";
                case WordFormattingType.FontStrikethrough:
                    return "font_strikethrough";
                case WordFormattingType.FontDoubleStrikethrough:
                    return "font_doublestrikethrough";
                case WordFormattingType.FontSuperscript:
                    return "font_superscript";
                case WordFormattingType.FontSubscript:
                    return "font_subscript";
                case WordFormattingType.FontSmallCaps:
                    return "font_smallcaps";
                case WordFormattingType.FontAllCaps:
                    return "font_allcaps";
                case WordFormattingType.FontHidden:
                    return "font_hidden";
                case WordFormattingType.FontScale:
                    return "font_scale";
                case WordFormattingType.FontSpacing:
                    return "font_spacing";
                case WordFormattingType.FontPosition:
                    return "font_position";
                case WordFormattingType.FontKerning:
                    return "font_kerning";
                case WordFormattingType.FontSnapToDefinedGrid:
                    return "font_snaptodefinedgrid";
                case WordFormattingType.FontLigatures:
                    return "font_ligatures";
                case WordFormattingType.FontNumberSpacing:
                    return "font_numberspacing";
                case WordFormattingType.FontNumberForms:
                    return "font_numberforms";
                case WordFormattingType.FontStylisticSets:
                    return "font_stylisticsets";
                case WordFormattingType.FontUseContextualAlternates:
                    return "font_usecontextualalternates";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Trims and lowercases the text first, so "Font_Size" is accepted. Blank or unknown text
        /// gives null, and the reader then skips the action.
        /// </summary>
        WordFormattingType? GetFormattingTypeEnumFromString(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return null;
            switch (value.Trim().ToLowerInvariant())
            {
                case "para_alignment": return WordFormattingType.ParagraphAlignment;
                case "para_outlinelevel": return WordFormattingType.ParagraphOutlineLevel;
                case "para_leftindent": return WordFormattingType.ParagraphLeftIndent;
                case "para_rightindent": return WordFormattingType.ParagraphRightIndent;
                case "para_specialindent": return WordFormattingType.ParagraphSpecialIndent;
                case "para_mirrorindents": return WordFormattingType.ParagraphMirrorIndents;
                case "para_autoadjustrightindentwithdefinedgrid": return WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid;
                case "para_snaptodefinedgrid": return WordFormattingType.ParagraphSnapToDefinedGrid;
                case "para_controlfirstlastchars": return WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars;
                case "para_allowwrapwithinwordforlatin": return WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin;
                case "para_allowhangingpunctuation": return WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation;
                case "para_allowcompresslinestartpunctuation": return WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation;
                case "para_autoadjustspacebetweenasianandlatin": return WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin;
                case "para_autoadjustspacebetweenasianandnumbers": return WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers;
                case "para_spacingbefore": return WordFormattingType.ParagraphSpacingBefore;
                case "para_spacingafter": return WordFormattingType.ParagraphSpacingAfter;
                case "para_linespacing": return WordFormattingType.ParagraphLineSpacing;
                case "para_tabs": return WordFormattingType.ParagraphTabs;
                case "para_widoworphancontrol": return WordFormattingType.ParagraphWidowOrphanControl;
                case "para_keepwithnext": return WordFormattingType.ParagraphKeepWithNext;
                case "para_keeptogether": return WordFormattingType.ParagraphKeepLinesTogether;
                case "para_pagebreakbefore": return WordFormattingType.ParagraphPageBreakBefore;
                case "para_suppresslinenumbers": return WordFormattingType.ParagraphSuppressLineNumbers;
                case "para_nohyphenate": return WordFormattingType.ParagraphNoHyphenate;
                case "para_tightwrap": return WordFormattingType.ParagraphTightWrap;
                case "para_asiantextalignment": return WordFormattingType.ParagraphAsianTextAlignment;
                case "font_fontname": return WordFormattingType.FontName;
                case "font_asianfontname": return WordFormattingType.FontNameAsian;
                case "font_style": return WordFormattingType.FontStyle;
                case "font_size": return WordFormattingType.FontSize;
                case "font_color": return WordFormattingType.FontColor;
                case "font_underlinestyle": return WordFormattingType.FontUnderlineStyle;
                case "font_underlinecolor": return WordFormattingType.FontUnderlineColor;
                case "font_emphasismark": return WordFormattingType.FontEmphasisMark;
                case "font_strikethrough": return WordFormattingType.FontStrikethrough;
                case "font_doublestrikethrough": return WordFormattingType.FontDoubleStrikethrough;
                case "font_superscript": return WordFormattingType.FontSuperscript;
                case "font_subscript": return WordFormattingType.FontSubscript;
                case "font_smallcaps": return WordFormattingType.FontSmallCaps;
                case "font_allcaps": return WordFormattingType.FontAllCaps;
                case "font_hidden": return WordFormattingType.FontHidden;
                case "font_scale": return WordFormattingType.FontScale;
                case "font_spacing": return WordFormattingType.FontSpacing;
                case "font_position": return WordFormattingType.FontPosition;
                case "font_kerning": return WordFormattingType.FontKerning;
                case "font_snaptodefinedgrid": return WordFormattingType.FontSnapToDefinedGrid;
                case "font_ligatures": return WordFormattingType.FontLigatures;
                case "font_numberspacing": return WordFormattingType.FontNumberSpacing;
                case "font_numberforms": return WordFormattingType.FontNumberForms;
                case "font_stylisticsets": return WordFormattingType.FontStylisticSets;
                case "font_usecontextualalternates": return WordFormattingType.FontUseContextualAlternates;
                default: return null;
            }
        }
    }
}
