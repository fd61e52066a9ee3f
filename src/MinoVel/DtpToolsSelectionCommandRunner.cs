using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JaldeNia.UI;
using InxWord = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// Command handler for running selection commands. Serves as a wrapper around
    /// all the individual main command classes used by selection commands (DtpToolsWordSelectionCommand).
    /// </summary>
    internal class DtpToolsSelectionCommandRunner
    {
        #region Private Fields

        private DtpToolsWordValueConvertor              _valueConvertor;
        private Dictionary<WordFormattingType, bool>    _formattingTypeLookup;              // true when formatting type is paragraph formatting

        #endregion
        #region Public Constructor

        /// <summary>
        /// Deafult class constructor
        /// </summary>
        public DtpToolsSelectionCommandRunner()
        {
            // The lookup table is built once per runner instance and covers every value of the
            // formatting type enum.
            BuildFormattingTypeLookupTable();
            _valueConvertor = new DtpToolsWordValueConvertor();
        }

        #endregion
        #region Public Methods

        /// <summary>
        /// Runs a selection command.
        /// </summary>
        /// <param name="command">Command that will be executed on selection.</param>
        /// <param name="selection">Selection on which to run the command.</param>
        /// <param name="application">Object representing the real Word application.</param>
        /// <returns>True if command execution led to changes in the document, otherwise returns false.</returns>
        public bool RunCommand(DtpToolsSelectionCommandBase command, InxWord.Selection selection,
            InxWord.Application application)
        {
            // sanity check
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (selection == null)
            {
                throw new ArgumentNullException("selection");
            }
            if (application == null)
            {
                throw new ArgumentNullException("application");
            }
            
            // set global objects
            _valueConvertor.WordApp = application;
            // The application object is pushed into the shared convertors before any command runs,
            // since the conversions below use it.
            WordMeasurementConvertor.Instance.SetApplicationObject(application);

            // A command whose type does not match its class, or whose type is neither built-in nor
            // custom, does nothing and returns false.
            if (command.Type == DtpToolsSelectionCommandType.BuiltIn)
            {
                var builtInCommand = command as DtpToolsSelectionCommandBuiltin;
                if (builtInCommand == null)
                {
                    return false;
                }
                return RunBuiltInCommand(builtInCommand, selection, application);
            }
            else if (command.Type == DtpToolsSelectionCommandType.Custom)
            {
                var customCommand = command as DtpToolsSelectionCommandCustom;
                if (customCommand == null)
                {
                    return false;
                }
                return RunCustomCommand(customCommand, selection, application);
            }

            return false;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Runs built in command on the provided selection.
        /// </summary>
        /// <param name="command">Object representing command that will be run.</param>
        /// <param name="selection">Selection on which to run the command.</param>
        /// <param name="application">Represents the actual Word application.</param>
        /// <returns>True if the command changed the current selection, otherwise false.</returns>
        private bool RunBuiltInCommand(DtpToolsSelectionCommandBuiltin command, InxWord.Selection selection,
            InxWord.Application application)
        {
            // Command ids are matched case-insensitively; an unknown id changes nothing and
            // returns false.
            switch (command.Id.ToLowerInvariant())
            {
                // Formatting Reset Commands
                
                case "paragraph-shading-reset":
                    return new WordSelectionCmdApplyBasicFormatting(BasicWordSelectionCommandType.ResetParaShading, 
                        application, selection).Execute();

                case "font-formatting-reset":
                    return new WordSelectionCmdApplyBasicFormatting(BasicWordSelectionCommandType.ResetFontFormat,
                        application, selection).Execute();

                case "text-shading-reset":
                    return new WordSelectionCmdApplyBasicFormatting(BasicWordSelectionCommandType.ResetFontShading,
                        application, selection).Execute();

                case "paragraph-and-font-formatting-reset":
                    return new WordSelectionCmdApplyBasicFormatting(BasicWordSelectionCommandType.ResetParaAndFontFormat,
                        application, selection).Execute();

                // "Delete" Command Group

                case "bookmarks-remove-all-selected":
                    return new WordSelectionCmdDeleteAllBookmarks(application, selection).Execute();

                // "Conversion" Command Group

                case "toc-convert-to-text":
                    return new WordSelectionCmdConvertTocsToText(application, selection).Execute();

                case "field-convert-to-text":
                    return new WordSelectionCmdConvertFieldsToText(application, selection).Execute();

                case "hyperlink-convert-to-text":
                    return new WordSelectionCmdConvertHyperlinksToText(application, selection).Execute();

                case "numbered-list-items-convert-to-text":
                    return new WordSelectionCmdConvertNumberedListItemsToText(application, selection).Execute();

                case "textboxes-move-text-out":
                    return new WordSelectionCmdMoveTextOutOfSelTextboxes(application, selection).Execute();
            }
            return false;
        }

        /// <summary>
        /// Runs custom command, that, based on their settings, apply various types of formatting to the selection.
        /// </summary>
        /// <param name="command">Object representing the command.</param>
        /// <param name="selection">Selection on which to perform the command.</param>
        /// <param name="wordApp">Object representing real the Word application.</param>
        /// <returns>True if command performed a change in the document, otherwise false.</returns>
        private bool RunCustomCommand(DtpToolsSelectionCommandCustom command, InxWord.Selection selection,
            InxWord.Application wordApp)
        {
            // determine if some formatting types we should skip as they are mutually exclusive
            var skippableActionTypes = new HashSet<WordFormattingType>();

            // When both actions of an exclusive pair are active and enabled, the first one named
            // is skipped and the second wins. For example, with subscript and superscript both on,
            // only superscript is applied.
            var skippableActionType = GetSkippableMutuallyExclusiveActionType(command,
                WordFormattingType.FontSubscript, WordFormattingType.FontSuperscript);
            if (skippableActionType.HasValue)
            {
                skippableActionTypes.Add(skippableActionType.Value);
            }

            skippableActionType = GetSkippableMutuallyExclusiveActionType(command,
                WordFormattingType.FontAllCaps, WordFormattingType.FontSmallCaps);
            if (skippableActionType.HasValue)
            {
                skippableActionTypes.Add(skippableActionType.Value);
            }

            skippableActionType = GetSkippableMutuallyExclusiveActionType(command,
                WordFormattingType.FontStrikethrough, WordFormattingType.FontDoubleStrikethrough);
            if (skippableActionType.HasValue)
            {
                skippableActionTypes.Add(skippableActionType.Value);
            }

            // perform formatting actions
            int wordVer = JaldeNia.Office.Word.WordHelpers.GetVersion(wordApp);
            ParagraphFormat paraFormat = null;
            Font font = null;
            try
            {
                foreach (var action in command.FormattingActions)
                {
                    // Inactive actions and the losing side of each exclusive pair are never
                    // applied.
                    if (action.Active && !skippableActionTypes.Contains(action.FormattingType))
                    {
                            if (IsParagraphFormattingAction(action.FormattingType))
                            {
                                // The paragraph format and font objects are fetched from the
                                // selection at most once, and only if some action needs them, so
                                // each COM object is obtained and released a single time.
                                if (paraFormat == null)
                                {
                                    paraFormat = selection.ParagraphFormat;
                                }
                                // Paragraph and font actions are applied in the order they appear
                                // in the command's action list.
                                ApplyFormattingActionToParaFormat(wordApp, wordVer, paraFormat, action, command.RealValues);
                            }
                            else
                            {
                                if (font == null)
                                {
                                    font = selection.Font;
                                }
                                ApplyFormattingActionToFont(wordVer, font, action);
                            }                        
                    }
                }
            }
            finally
            {
                // Both COM objects are released in the finally block so they are freed even when
                // applying an action throws.
                if (paraFormat != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraFormat);
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }

            // The custom command returns false whatever actions were applied.
            return false;
        }

        #region Formatting Action Application Methods

        /// <summary>
        /// Applies specific action to paragraph formatting object.
        /// </summary>
        /// <param name="wordVersion">Version of word app.</param>
        /// <param name="paraFormat">Paragraph formatting object on which to apply action.</param>
        /// <param name="action">Action that is being performed.</param>
        private void ApplyFormattingActionToParaFormat(InxWord.Application wordApp, int wordVersion, ParagraphFormat paraFormat,
            DtpToolsSelectionCommandFormattingAction action, List<DtpToolsSelectionCommandRealValue> realValues)
        {
            // An action with no settings has nothing to apply and leaves the paragraph unchanged.
            if (action.Settings == null)
            {
                return;
            }

            switch (action.FormattingType)
            {
                case WordFormattingType.ParagraphAlignment:
                    paraFormat.Alignment = _valueConvertor.ConvertParagraphAlignmentToWord(
                        (WordParagraphAlignment)action.Settings);
                    break;

                case WordFormattingType.ParagraphOutlineLevel:
                    paraFormat.OutlineLevel = _valueConvertor.ConvertParagraphOutlineLevelToWord(
                        (WordParagraphOutlineLevel)action.Settings);
                    break;

                case WordFormattingType.ParagraphAsianTextAlignment:
                    paraFormat.BaseLineAlignment = _valueConvertor.ConvertParagraphBaseLineAlignmentToWord(
                        (WordParagraphAsianTextAlignment)action.Settings);
                    break;

                case WordFormattingType.ParagraphTightWrap:
                    // Tight wrap and mirror indents are set only when the version number is at
                    // least 12; on lower versions the action is skipped silently.
                    if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2007)
                    {
                        SetParagraphTightWrap(paraFormat, (WordParagraphTightWrap)action.Settings);
                    }
                    break;

                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                    paraFormat.AutoAdjustRightIndent = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphSnapToDefinedGrid:
                    // requires oposite value
                    paraFormat.DisableLineHeightGrid = BoolToOfficeBool(!((bool)action.Settings));
                    break;  

                case WordFormattingType.ParagraphWidowOrphanControl:
                    paraFormat.WidowControl = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphKeepWithNext:
                    paraFormat.KeepWithNext = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphKeepLinesTogether:
                    paraFormat.KeepTogether = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphPageBreakBefore:
                    paraFormat.PageBreakBefore = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphSuppressLineNumbers:
                    paraFormat.NoLineNumber = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphNoHyphenate:
                    // Hyphenation property works in oposite way than Hyphenate property
                    paraFormat.Hyphenation = BoolToOfficeBool(!((bool)action.Settings));
                    break;

                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                    paraFormat.FarEastLineBreakControl = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                    paraFormat.WordWrap = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                    paraFormat.HangingPunctuation = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                    paraFormat.HalfWidthPunctuationOnTopOfLine = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                    paraFormat.AddSpaceBetweenFarEastAndAlpha = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                    paraFormat.AddSpaceBetweenFarEastAndDigit = BoolToOfficeBool((bool)action.Settings);
                    break;

                case WordFormattingType.ParagraphMirrorIndents:
                    if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2007)
                    {
                        SetMirrorIndents(paraFormat, (bool)action.Settings);
                    }
                    break;

                case WordFormattingType.ParagraphRightIndent:
                    var rightInd = (WordMeasurementValue)action.Settings;
                    // Character-unit and point indents are alternatives: the one not used is set
                    // to zero before the other is assigned, so the value just written takes
                    // effect.
                    if (rightInd.Unit == WordMeasurementUnit.Characters)
                    {
                        paraFormat.RightIndent = 0;
                        paraFormat.CharacterUnitRightIndent = rightInd.Value;
                    }
                    else
                    {
                        float wordPts;
                        var realValue = GetUpdatedRealValue(realValues, action.FormattingType, rightInd);
                        if (realValue != null)
                        {
                            wordPts = (float)realValue.WordValue;
                        }
                        else
                        {
                            wordPts = _valueConvertor.ConvertParagraphIndentToWord(rightInd);
                        }
                        // The character-unit indent is cleared before the point value is set.
                        paraFormat.CharacterUnitRightIndent = 0;
                        paraFormat.RightIndent = wordPts;
                    }
                    break;

                case WordFormattingType.ParagraphLeftIndent:
                    var leftInd = (WordMeasurementValue)action.Settings;
                    if (leftInd.Unit == WordMeasurementUnit.Characters)
                    {
                        paraFormat.LeftIndent = 0;
                        paraFormat.CharacterUnitLeftIndent = leftInd.Value;
                    }
                    else
                    {
                        float wordPts;
                        var realValue = GetUpdatedRealValue(realValues, action.FormattingType, leftInd);
                        if (realValue != null)
                        {
                            wordPts = (float)realValue.WordValue;
                        }
                        else
                        {
                            wordPts = _valueConvertor.ConvertParagraphIndentToWord(leftInd);
                        }
                        paraFormat.CharacterUnitLeftIndent = 0;
                        paraFormat.LeftIndent = wordPts;
                    }
                    break;

                case WordFormattingType.ParagraphSpacingBefore:
                    // Automatic spacing is switched off first so the explicit spacing value is
                    // used.
                    paraFormat.SpaceBeforeAuto = 0;
                    paraFormat.SpaceBefore = _valueConvertor.ConvertParagraphSpacingToWord(
                        (WordMeasurementValue)action.Settings);
                    break;

                case WordFormattingType.ParagraphSpacingAfter:
                    // Automatic spacing is switched off first so the explicit spacing value is
                    // used.
                    paraFormat.SpaceAfterAuto = 0;
                    paraFormat.SpaceAfter = _valueConvertor.ConvertParagraphSpacingToWord(
                        (WordMeasurementValue)action.Settings);
                    break;

                case WordFormattingType.ParagraphSpecialIndent:
                    var specialIndent = (WordParagraphSpecialIndentValue)action.Settings;
                    var indentVal = specialIndent.Value;
                    if (indentVal.Unit == WordMeasurementUnit.Characters)
                    {
                        paraFormat.FirstLineIndent = 0;
                        // A hanging indent is stored as a negative first-line value and any other
                        // type as a positive one, whatever sign the user entered. For example, a
                        // hanging indent of 2 characters becomes -2 and a first-line indent of -2
                        // becomes 2.
                        paraFormat.CharacterUnitFirstLineIndent = specialIndent.IndentType != WordParagraphSpecialIndentType.Hanging ?
                            Math.Abs(indentVal.Value) : -Math.Abs(indentVal.Value);
                    }
                    else
                    {
                        float wordPts;
                        var realValue = GetUpdatedRealValue(realValues, action.FormattingType, specialIndent);
                        if (realValue != null)
                        {
                            wordPts = (float)realValue.WordValue;
                        }
                        else
                        {
                            wordPts = _valueConvertor.ConvertParagraphFirstLineIndentToWord(specialIndent);
                        }
                        paraFormat.CharacterUnitFirstLineIndent = 0;
                        paraFormat.FirstLineIndent = wordPts;
                    }
                    break;

                case WordFormattingType.ParagraphLineSpacing:
                    var lineSpacing = (WordParagraphLineSpacingValue)action.Settings;

                    if (lineSpacing.LineSpacingType == WordParagraphLineSpacingType.Multiple)
                    {
                        float wordPts;
                        var realValue = GetUpdatedRealValue(realValues, action.FormattingType, lineSpacing);
                        if (realValue != null)
                        {
                            wordPts = (float)realValue.WordValue;
                        }
                        else
                        {
                            wordPts = _valueConvertor.ConvertParagraphLineSpacingToWord(lineSpacing).Item2;
                        }
                        // have to remove Line unit before/after or it would not work
                        paraFormat.LineUnitBefore = 0;
                        paraFormat.LineUnitAfter = 0;
                        // have to set rule and then value, otherwise it will not work
                        paraFormat.LineSpacingRule = InxWord.WdLineSpacing.wdLineSpaceMultiple;
                        paraFormat.LineSpacing = wordPts;
                    }
                    else
                    {
                        var spacingVals = _valueConvertor.ConvertParagraphLineSpacingToWord(lineSpacing);
                        // have to remove Line unit before/after or it would not work
                        paraFormat.LineUnitBefore = 0;
                        paraFormat.LineUnitAfter = 0;
                        paraFormat.LineSpacingRule = spacingVals.Item1;
                        // set line spacing value only if ExactlyValue or AtLeasValue was selected
                        if (spacingVals.Item1 == InxWord.WdLineSpacing.wdLineSpaceAtLeast ||
                            spacingVals.Item1 == InxWord.WdLineSpacing.wdLineSpaceExactly)
                        {
                            paraFormat.LineSpacing = spacingVals.Item2;
                        }
                    }
                    break;

                case WordFormattingType.ParagraphTabs:
                    ApplyFormattingActionToTabs(wordApp, paraFormat, action, realValues);
                    break;
            }
        }

        /// <summary>
        /// Apply formatting action to font formatting object.
        /// </summary>
        /// <param name="wordVersion">Version of word app.</param>
        /// <param name="font">Font formatting object on which to perform the action.</param>
        /// <param name="action">Action to be performed.</param>
        /// <remarks>Settings for action are stored withing "action.Settings" member.</remarks>
        private void ApplyFormattingActionToFont(int wordVersion, Font font, DtpToolsSelectionCommandFormattingAction action)
        {
            // An action with no settings leaves the font unchanged.
            if (action.Settings == null)
            {
                return;
            }

            try
            {
                switch (action.FormattingType)
                {
                    case WordFormattingType.FontName:
                        // A null, empty or whitespace name leaves the font name unchanged.
                        var fontName = action.Settings as string;
                        if (string.IsNullOrWhiteSpace(fontName))
                        {
                            return;
                        }
                        font.Name = fontName;
                        break;

                    case WordFormattingType.FontNameAsian:
                        var asianFontName = action.Settings as string;
                        if (string.IsNullOrWhiteSpace(asianFontName))
                        {
                            return;
                        }
                        font.NameFarEast = asianFontName;
                        break;

                    case WordFormattingType.FontStyle:
                        _valueConvertor.SetFontStyleToWord(font, (WordFontStyle)action.Settings);
                        break;

                    case WordFormattingType.FontUnderlineStyle:
                        font.Underline = (WdUnderline)action.Settings;
                        break;

                    case WordFormattingType.FontEmphasisMark:
                        font.EmphasisMark = _valueConvertor.ConvertFontEmphasisMarkToWord(
                            (WordFontEmphasisMark)action.Settings);
                        break;

                    case WordFormattingType.FontScale:
                        // The setting is unboxed as int, so it must hold an int.
                        font.Scaling = (int)action.Settings;
                        break;

                    case WordFormattingType.FontSize:
                        // The setting is unboxed as float, so it must hold a float.
                        font.Size = (float)action.Settings;
                        break;

                    case WordFormattingType.FontColor:
                        // A setting that is not a selected-color object is ignored and leaves the
                        // color unchanged.
                        var selColor = action.Settings as WordColorPickerComboBox.SelectedColor;
                        if (selColor != null)
                        {
                            font.Color = _valueConvertor.ConvertColorObjectToWord(selColor);
                        }
                        break;

                    case WordFormattingType.FontUnderlineColor:
                        var selUnderlineColor = action.Settings as WordColorPickerComboBox.SelectedColor;
                        if (selUnderlineColor != null)
                        {
                            font.UnderlineColor = _valueConvertor.ConvertColorObjectToWord(selUnderlineColor);
                        }
                        break;

                    case WordFormattingType.FontStrikethrough:
                        font.StrikeThrough = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontDoubleStrikethrough:
                        font.DoubleStrikeThrough = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontSuperscript:
                        font.Superscript = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontSubscript:
                        font.Subscript = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontSmallCaps:
                        font.SmallCaps = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontAllCaps:
                        font.AllCaps = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontHidden:
                        font.Hidden = BoolToOfficeBool((bool)action.Settings);
                        break;

                    case WordFormattingType.FontSnapToDefinedGrid:
                        // property has oposite value
                        font.DisableCharacterSpaceGrid = !((bool)action.Settings);
                        break;

                    case WordFormattingType.FontUseContextualAlternates:
                        // The OpenType font properties below are set only when the version number
                        // is at least 14; on lower versions these actions do nothing.
                        if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2010)
                        {
                            SetSpecialFontProperty(font, "ContextualAlternates", BoolToOfficeBool((bool)action.Settings));
                        }
                        break;

                    case WordFormattingType.FontLigatures:
                        if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2010)
                        {
                            SetSpecialFontProperty(font, "Ligatures", 
                                _valueConvertor.ConvertFontLigaturesToWord((WordFontLigatures)action.Settings));
                        }
                        break;

                    case WordFormattingType.FontNumberSpacing:
                        if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2010)
                        {
                            SetSpecialFontProperty(font, "NumberSpacing",
                                _valueConvertor.ConvertFontNumberSpacingToWord((WordFontNumberSpacing)action.Settings));
                        }
                        break;

                    case WordFormattingType.FontNumberForms:
                        if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2010)
                        {
                            SetSpecialFontProperty(font, "NumberForm",
                                _valueConvertor.ConvertFontNumberFormToWord((WordFontNumberForms)action.Settings));
                        }
                        break;

                    case WordFormattingType.FontStylisticSets:
                        if (wordVersion >= JaldeNia.Office.Word.WordConstants.Word2010)
                        {
                            SetSpecialFontProperty(font, "StylisticSet",
                                _valueConvertor.ConvertFontStylisticSetToWord((WordFontStylisticSets)action.Settings));
                        }
                        break;

                    case WordFormattingType.FontSpacing:
                        font.Spacing = _valueConvertor.ConvertFontSpacingToWord((WordFontSpacingValue)action.Settings);
                        break;

                    case WordFormattingType.FontPosition:
                        font.Position = _valueConvertor.ConvertFontPositionToWord((WordFontPositionValue)action.Settings);
                        break;

                    case WordFormattingType.FontKerning:
                        font.Kerning = _valueConvertor.ConvertFontKerningToWord((WordFontKerningValue)action.Settings);
                        break;
                }
            }
            catch (COMException e)
            {
                // if font is not present on system, the Word does not allow us to change '.Name' property
                // when we try this Com exception error 0x8001A154 is raised - this is not an error, it's expected
                // error will occur if the specified font for some reason does not exist on a system 
                if (e.ErrorCode != JaldeNia.Office.Word.WordConstants.ErrorCodeFontPropCouldNotBeSet)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Apply formatting action to Tab formatting baseed on validation result from UI editor. Change is
        /// applied to provided paragraph formatting object.
        /// </summary>
        /// <param name="wordApp">Real instance of Word application.</param>
        /// <param name="paraFormat">Paragraph formatting object on which to perform the action.</param>
        /// <param name="action">Action to be performed.</param>
        /// <remarks>Settings for action are stored withing "action.Settings" member.</remarks>
        private void ApplyFormattingActionToTabs(InxWord.Application wordApp, ParagraphFormat paraFormat,
            DtpToolsSelectionCommandFormattingAction action, List<DtpToolsSelectionCommandRealValue> realValues)
        {
            // Settings of another type are ignored and no tab change is made.
            var tabValidationResult = action.Settings as WordTabEditingSettings;
            if (tabValidationResult == null)
            {
                return;
            }

            TabStops tabStops = null;
            try
            {
                // have to use it here as working with ParagraphFormat.TabStops.Parent() always crashes Word
                tabStops = paraFormat.TabStops;
                // Clearing happens before new tabs are added, so the custom tabs below always
                // survive the clear.
                if (tabValidationResult.ClearAllTabStops)
                {
                    // this will also clear the default tab stops
                    tabStops.ClearAll();                    
                }
                // The default tab stop is changed only when requested and greater than zero; it is
                // set on the whole active document, not only the selection.
                if (tabValidationResult.SetDefaultTabStops && tabValidationResult.DefaultTabStop > 0)
                {
                    SetActiveDocumentDefaultTabStop(wordApp, tabValidationResult.DefaultTabStop);
                }

                for (int i = 0; i < tabValidationResult.CustomTabs.Count; i++)
                {
                    var tab = tabValidationResult.CustomTabs[i];

                    float position;

                    // The extra key is the 1-based tab index, so the first custom tab is looked up
                    // under 1, the second under 2, and so on.
                    var realValue = GetUpdatedRealValue(realValues, action.FormattingType, tab.Position, i + 1);
                    if (realValue != null)
                    {
                        position = (float)realValue.WordValue;
                    }
                    else
                    {
                        position = _valueConvertor.ConvertTabStopPositionToWord(tab.Position);
                    }
                    
                    tabStops.Add(position,
                        _valueConvertor.ConvertTabStopAlignmentToWord(tab.Alignment),
                        _valueConvertor.ConvertTabStopLeaderToWord(tab.Leader));
                }
            }
            catch (COMException)
            {
                return;
            }
            finally
            {
                if (tabStops != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tabStops);
                }
            }
        }

        /// <summary>
        /// Sets default tab stops for active document.
        /// </summary>
        /// <param name="wordApp">Object representing the real Word application.</param>
        /// <param name="defaultTabStop">Default tab stop value in word points.</param>
        private void SetActiveDocumentDefaultTabStop(InxWord.Application wordApp, float defaultTabStop)
        {
            Document currentDoc = null;
            try
            {
                // A COM error reading or setting the active document is swallowed, leaving the
                // default tab stop unchanged.
                currentDoc = wordApp.ActiveDocument;
                if (currentDoc != null)
                {
                    currentDoc.DefaultTabStop = defaultTabStop;
                }
            }
            catch (COMException)
            {
                return;
            }
            finally
            {
                if (currentDoc != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(currentDoc);
                }
            }
        }
        #endregion
        #region Other Support Methods

        /// <summary>
        /// Determines if provided command has two mutually exclusive actions checked, that we have to skip
        /// while executing the command.
        /// </summary>
        /// <param name="command">Command object.</param>
        /// <param name="firstActionType">Type of the first action that should be checked.</param>
        /// <param name="secondActionType">Type of the second action that should be checked.</param>
        /// <returns>Returns null if one of the actions is missing or inactive. Otherwise returns the first
        /// action type if the second action's setting is enabled, else the second action type if the first
        /// action's setting is enabled, and null if neither setting is enabled.</returns>
        private WordFormattingType? GetSkippableMutuallyExclusiveActionType(DtpToolsSelectionCommandCustom command,
            WordFormattingType firstActionType, WordFormattingType secondActionType)
        {
            // Only active actions count, so a pair where one side is inactive is never reported as
            // a conflict and both are applied as configured.
            var firstAction = command.FormattingActions.FirstOrDefault(a => a.FormattingType == firstActionType && a.Active);
            var secondAction = command.FormattingActions.FirstOrDefault(a => a.FormattingType == secondActionType && a.Active);

            // if both are unchecked or if we are missing one action return
            if (firstAction == null || secondAction == null)
            {
                return null;
            }

            // determine which of the actions has its setting enabled
            bool firstIsEnabled = firstAction.Settings != null && (bool)firstAction.Settings;
            bool secondIsEnabled = secondAction.Settings != null && (bool)secondAction.Settings;

            // if one of action types is checked, return that one
            if (secondIsEnabled)
            {
                return firstActionType;
            }
            else if (firstIsEnabled)
            {
                return secondActionType;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Sets the special indent property (this is available only in Word 2007)
        /// </summary>
        /// <param name="paraFormat">Object representing the paragraph format.</param>
        /// <param name="mirrorIndents">True to make indent values mirrored.</param>
        private void SetMirrorIndents(ParagraphFormat paraFormat, bool mirrorIndents)
        {
            // The property is set through late binding with an Office tri-state value, -1 for true
            // and 0 for false.
            paraFormat.GetType().InvokeMember("MirrorIndents", BindingFlags.SetProperty,
                null, paraFormat, new object[] { mirrorIndents ? -1 : 0 });
        }

        /// <summary>
        /// Sets the paragraph tight wrap property (this is available only in Word 2007)
        /// </summary>
        /// <param name="paraFormat">Object representing the paragraph format.</param>
        /// <param name="tightWrap">Textbox wrap value to set.</param>
        private void SetParagraphTightWrap(ParagraphFormat paraFormat, WordParagraphTightWrap tightWrap)
        {
            var wdTightWrap = _valueConvertor.ConvertParagraphTextboxTightWrapToWord(tightWrap);

            // The property is set through late binding with the value converted from the setting.
            paraFormat.GetType().InvokeMember("TextboxTightWrap", BindingFlags.SetProperty,
                null, paraFormat, new object[] { wdTightWrap });
        }

        /// <summary>
        /// Sets properties that are not avaialble in Word native object model and have to be accessed with reflection.
        /// </summary>
        /// <param name="font">Object representing the font.</param>
        /// <param name="propName">Name of the property to set.</param>
        /// <param name="value">Value to set to specified font property.</param>
        private void SetSpecialFontProperty(Font font, string propName, int value)
        {
            // The property is set by name through late binding, so a misspelled name fails only at
            // run time.
            font.GetType().InvokeMember(propName, BindingFlags.SetProperty,
                                null, font, new object[] { value });
        }

        /// <summary>
        /// Builds formatting type lookup table.
        /// </summary>
        private void BuildFormattingTypeLookupTable()
        {
            _formattingTypeLookup = new Dictionary<WordFormattingType, bool>();

            // Each formatting type is marked true when its editor view is paragraph formatting and
            // false otherwise; all other types are handled as font actions.
            foreach (WordFormattingType wordFomattingType in Enum.GetValues(typeof(WordFormattingType)))
            {
                var viewType = DtpToolsHelpers.GetFormattingTypeView(wordFomattingType);
                _formattingTypeLookup.Add(wordFomattingType, viewType == DtpCommandFormattingEditorView.ParagraphFormatting);
            }
        }

        /// <summary>
        /// Checks if formatting type us paragraph formatting action or not.
        /// </summary>
        /// <param name="formattingType">Type of formatting to check.</param>
        /// <returns>True if it's paragraph formatting action.</returns>
        private bool IsParagraphFormattingAction(WordFormattingType formattingType)
        {
            bool isParaFormat;
            // A formatting type missing from the lookup is treated as a font action.
            if (_formattingTypeLookup.TryGetValue(formattingType, out isParaFormat))
            {
                return isParaFormat;
            }
            return false;
        }

        /// <summary>
        /// Converts specified boolean value to MsoTriState bool value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <returns>Value compliant with MsoTriState.</returns>
        private int BoolToOfficeBool(bool value)
        {
            // 0 - MsoFalse, -1 MsoTrue
            return value ? -1 : 0;
        }

        /// <summary>
        /// Gets updated real value with proper Word value that corelates with current user provided settings.
        /// Since numeric values may change on various regional settings, it is important to check for changes
        /// and update value if needed. This method is used only for those formatting types, that have 
        /// numeric settings values that can be affected by regional settings.
        /// </summary>
        /// <param name="realValues">Collection with all saved real values.</param>
        /// <param name="formattingType">Formatting type for which we are getting real value.</param>
        /// <param name="currentUserValue">Current user set value for the formatting type for which we need updated value.</param>
        /// <param name="extraKey">Extra key is used only for tab stop editing and is not used in other cases since
        /// all other numeric properties have only one real value in total.</param>
        /// <returns>Proper real value comliant with specified formatting type.</returns>
        private DtpToolsSelectionCommandRealValue GetUpdatedRealValue(List<DtpToolsSelectionCommandRealValue> realValues, 
            WordFormattingType formattingType, object currentUserValue, object extraKey = null)
        {
            bool updateRealValue = false;

            // For tab stops the lookup also matches the extra key, so each custom tab keeps its
            // own saved value; other formatting types have at most one saved value per type.
            var realValue = FindRealValue(realValues, formattingType, extraKey);

            if (realValue != null)
            {
                // now check if saved real value still matches the current user value
                switch (formattingType)
                {
                    case WordFormattingType.ParagraphLeftIndent:
                    case WordFormattingType.ParagraphRightIndent:
                        updateRealValue = (WordMeasurementValue)currentUserValue ==
                            (WordMeasurementValue)realValue.ConvertedValue;
                        break;

                    case WordFormattingType.ParagraphSpecialIndent:
                        updateRealValue = (WordParagraphSpecialIndentValue)currentUserValue ==
                            (WordParagraphSpecialIndentValue)realValue.ConvertedValue;
                        break;

                    case WordFormattingType.ParagraphLineSpacing:
                        updateRealValue = ((WordParagraphLineSpacingValue)currentUserValue).Value.Value ==
                            (float)realValue.ConvertedValue;
                        break;

                    case WordFormattingType.ParagraphTabs:
                        updateRealValue = extraKey == realValue.ExtraKey && (WordMeasurementValue)currentUserValue ==
                            (WordMeasurementValue)realValue.ConvertedValue;
                        break;
                }
            }

            // A saved real value is reused only when the value it was converted from still equals
            // the current user value; otherwise a fresh value is computed from the current
            // setting, so a stale stored Word value is never applied after the setting changes.
            if (updateRealValue)
            {
                return realValue;
            }

            // just return new value
            switch (formattingType)
            {
                case WordFormattingType.ParagraphLeftIndent:
                case WordFormattingType.ParagraphRightIndent:
                    float wordVal;
                    var measValue = (WordMeasurementValue)currentUserValue;
                    if (measValue.Unit == WordMeasurementUnit.Characters)
                    {
                        wordVal = measValue.Value;
                    }
                    else
                    {
                        wordVal = _valueConvertor.ConvertParagraphIndentToWord(measValue);
                    }
                    return new DtpToolsSelectionCommandRealValue()
                    {
                        FormattingType = formattingType,
                        ConvertedValue = currentUserValue,
                        WordValue = wordVal
                    };

                case WordFormattingType.ParagraphSpecialIndent:
                    float specWordVal;
                    var specMeasValue = (WordParagraphSpecialIndentValue)currentUserValue;
                    if (specMeasValue.Value.Unit == WordMeasurementUnit.Characters)
                    {
                        specWordVal = _valueConvertor.ConvertParagraphCharacterUnitFirstLineIndentToWord(specMeasValue);
                    }
                    else
                    {
                        specWordVal = _valueConvertor.ConvertParagraphFirstLineIndentToWord(specMeasValue);
                    }
                    return new DtpToolsSelectionCommandRealValue()
                    {
                        FormattingType = formattingType,
                        ConvertedValue = currentUserValue,
                        WordValue = specWordVal
                    };

                case WordFormattingType.ParagraphLineSpacing:
                    var spacingVal = _valueConvertor.ConvertParagraphLineSpacingToWord((WordParagraphLineSpacingValue)currentUserValue);
                    // Only the Multiple rule gets a stored real value; for other rules this
                    // returns null.
                    if (spacingVal.Item1 == InxWord.WdLineSpacing.wdLineSpaceMultiple)
                    {
                        return new DtpToolsSelectionCommandRealValue()
                        {
                            FormattingType = formattingType,
                            ConvertedValue = currentUserValue,
                            WordValue = spacingVal.Item2
                        };
                    }
                    break;

                case WordFormattingType.ParagraphTabs:
                    return new DtpToolsSelectionCommandRealValue()
                    {
                        FormattingType = formattingType,
                        ConvertedValue = currentUserValue,
                        WordValue = _valueConvertor.ConvertTabStopPositionToWord((WordMeasurementValue)currentUserValue),
                        ExtraKey = extraKey
                    };
            }

            // Formatting types without numeric real values return null.
            return null;
        }

        /// <summary>
        /// Finds real value in list using provided formatting type.
        /// </summary>
        /// <param name="realValues">Collection of real values to search.</param>
        /// <param name="formattingType">Formatting type of real value.</param>
        /// <param name="extraKey">Extra key is used for searching real value. This is only needed for tab stops,
        /// as all other numeric props have single equivalent in real word properties.</param>
        /// <returns>Real value collection if found, otherwise null.</returns>
        private DtpToolsSelectionCommandRealValue FindRealValue(List<DtpToolsSelectionCommandRealValue> realValues,
            WordFormattingType formattingType, object extraKey = null)
        {
            // A null list means no saved values, so nothing is found.
            if (realValues == null)
            {
                return null;
            }
            foreach (var realValue in realValues)
            {
                // The first entry with a matching type is returned; for tab stops the extra key
                // must also match.
                if (realValue.FormattingType == formattingType)
                {
                    if (formattingType == WordFormattingType.ParagraphTabs)
                    {
                        if (extraKey != realValue.ExtraKey)
                        {
                            continue;
                        }
                        return realValue;
                    }
                    return realValue;
                }
            }

            return null;
        }


        #endregion

        #endregion
    }
}
