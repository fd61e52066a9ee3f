/*
 * Provides the static helpers behind the Word selection-tools feature. RunCommand checks the
 * license and then hands the current selection to a command runner inside an undo scope that names
 * the command. A group of lookups turns formatting types and stored option indices into display
 * text. GetCommandTooltipText uses these lookups to describe each active formatting action of a
 * custom command. Other helpers sort a formatting type into the advanced set or into a paragraph
 * or font editor view, convert a WinForms hot key into a Word key code, and read Word's
 * measurement unit. Every method releases the COM objects it fetches itself. The class keeps no
 * state apart from its constants.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Word = Microsoft.Office.Interop.Word;

using JaldeNia.Office.Word;

using TenTec.Windows.iGridLib;

using JaldeNia.UI;


namespace MinoVel
{
    /// <summary>
    /// Holds feature helper methods.
    /// </summary>
    static partial class DtpToolsHelpers
    {
        #region Constants

        public const float DefaultTabStop = 35.4f;

        /// <summary>
        /// These action keys are compile-time constants. Callers in other assemblies copy the
        /// values into their own code at build time, so if a string here changes, those callers
        /// must be rebuilt before they see the new value.
        /// </summary>
        public const string AddNew = "add";
        public const string EditSelected = "edit";
        public const string DuplicateSelected = "duplicate";
        public const string RemoveSingle = "removeone";
        public const string RemoveMultiple = "removemulti";
        public const string CopyToList = "copytolist";
        public const string Clear = "clear";

        /// <summary>
        /// Normal font size for default Styles document.
        /// </summary>
        private const float DefaultFontSize = 8F;

        #endregion Constants

        #region Methods

        /// <summary>
        /// Runs a Selection Tools command.
        /// </summary>
        /// <param name="command">The Selection Tools command to run.</param>
        /// <param name="wordApp">The Word Application object.</param>
        /// <returns>True if the command runs successfully, otherwise false.</returns>
        public static bool RunCommand(DtpToolsSelectionCommandBase command, Word.Application wordApp)
        {
            // Both arguments are checked before the license. A null argument therefore throws at
            // once, while a license failure only makes the method return false.
            if (command == null) throw new ArgumentNullException("command");
            if (wordApp == null) throw new ArgumentNullException("wordApp");

            //check if valid license
            DtpToolsWord dtpApp = new DtpToolsWord();
            // A new DtpToolsWord is built on each call only so the validator can check it. When
            // validation fails, the method returns false before it reads the selection or opens an
            // undo scope, so the document is left as it was.
            if (!LicenseValidator.Instance.Validate(dtpApp))
            {
                return false;
            }

            // Both locals are declared outside the try and start as null, so the finally block can
            // tell which of them was actually obtained when an exception comes part-way through.
            Word.Selection sel = null;
            WordUndo undo = null;
            try
            {
                // The selection is read from the application each time rather than cached. The
                // runner therefore works on whatever the user has selected when the command fires.
                sel = wordApp.Selection;
                // The undo object gets its label from the resource template with the command name
                // filled in. It is created before the runner starts and disposed only after the
                // runner returns or throws, so it brackets the whole run.
                undo = new WordUndo(wordApp, String.Format(Properties.Resources.DtpTools_SelectionTools_CommandUndo_Tpl, command.Name));

                //running command
                var runner = new DtpToolsSelectionCommandRunner();
                // The runner's boolean result is passed straight back to the caller. The finally
                // block still runs after this return.
                var result = runner.RunCommand(command, sel, wordApp);
                return result;
            }
            finally
            {
                // Cleanup runs on success and on exception. The selection COM reference is
                // released first and the undo scope is disposed after it. Each step is guarded so
                // that a failure before assignment does not call cleanup on a null.
                if (sel != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(sel);
                if (undo != null) undo.Dispose();
            }
        }

        /// <summary>
        /// Determines whether the specified id is a valid Selection Tools builtin command identifier.
        /// </summary>
        /// <param name="id">The string to check.</param>
        /// <returns>True if the string is a valid Selection Tools builtin command identifier, otherwise false.</returns>
        public static bool IsValidSelectionToolsBuiltinCommandId(string id)
        {
            // A null id is reported as invalid instead of throwing, so callers can pass unchecked
            // input from settings.
            if (id == null)
            {
                return false;
            }

            // The id is normalized before matching, so surrounding spaces and letter case do not
            // matter. For example, " Font-Formatting-Reset " matches the "font-formatting-reset"
            // case.
            id = id.Trim().ToLowerInvariant();
            // Ten ids are accepted. Any other value returns false, including an empty string or an
            // id that is all spaces.
            switch (id)
            {
                case "paragraph-shading-reset":
                case "textboxes-move-text-out":
                case "font-formatting-reset":
                case "field-convert-to-text":
                case "text-shading-reset":
                case "paragraph-and-font-formatting-reset":
                case "numbered-list-items-convert-to-text":
                case "bookmarks-remove-all-selected":
                case "toc-convert-to-text":
                case "hyperlink-convert-to-text":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gets a formatting provider for given formatting type.
        /// </summary>
        /// <param name="formattingType"> The formatting type.</param>
        /// <returns>A format provider.</returns>
        public static object GetFormatProviderByFormattingType(WordFormattingType formattingType)
        {
            // The result takes one of three shapes: a provider object, a raw resource format
            // string (used for font name, Asian font name and size), or null for any type not
            // listed. GetCommandTooltipText first tries the result as IFormatProvider and then as
            // a string. A new case must therefore return something one of those casts accepts, or
            // its action is left out of the tooltip.
            switch (formattingType)
            {
                // Each labelled numeric provider pairs a format resource with one of the
                // index-to-label converter funcs below. A stored option index is thus shown as its
                // localized name rather than as a number.
                case WordFormattingType.ParagraphAlignment:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Para_Alignment_Format, DtpToolsHelpers.GetParagraphAlignmentConverterFunc());

                case WordFormattingType.ParagraphOutlineLevel:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Para_OutlineLevel_Format, DtpToolsHelpers.GetParagraphOutlineLevelConverterFunc());

                // Indents and spacing share the measurement-value provider class. Only the label
                // resource differs between these cases.
                case WordFormattingType.ParagraphLeftIndent:
                    return new LabelledWordMeasurementValueFormatProvider(Properties.Resources.Formatting_Para_LeftIndent_Format);

                case WordFormattingType.ParagraphRightIndent:
                    return new LabelledWordMeasurementValueFormatProvider(Properties.Resources.Formatting_Para_RightIndent_Format);

                case WordFormattingType.ParagraphSpecialIndent:
                    return new WordParagraphSpecialIndentValueFormatProvider();

                // Every on/off paragraph option uses the boolean provider, which is given only the
                // option's label resource.
                case WordFormattingType.ParagraphMirrorIndents:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_MirrorIndents);

                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AutoAdjustRightIndentWithDefinedGrid);

                case WordFormattingType.ParagraphSpacingBefore:
                    return new LabelledWordMeasurementValueFormatProvider(Properties.Resources.Formatting_Para_SpacingBefore_Format);

                case WordFormattingType.ParagraphSpacingAfter:
                    return new LabelledWordMeasurementValueFormatProvider(Properties.Resources.Formatting_Para_SpacingAfter_Format);

                case WordFormattingType.ParagraphLineSpacing:
                    return new WordParagraphLineSpacingValueFormatProvider();

                case WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_NoSpaceBwParagraphsOfSameStyle);

                case WordFormattingType.ParagraphSnapToDefinedGrid:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_SnapToDefinedGrid);

                // A provider is created for tabs here, but GetCommandTooltipText never asks for
                // it. That method prints a fixed tab-stops line instead.
                case WordFormattingType.ParagraphTabs:
                    return new WordTabEditingSettingsFormatProvider();

                case WordFormattingType.ParagraphWidowOrphanControl:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_WidowOrphanControl);

                case WordFormattingType.ParagraphKeepWithNext:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_KeepWithNext);

                case WordFormattingType.ParagraphKeepLinesTogether:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_KeepLinesTogether);

                case WordFormattingType.ParagraphPageBreakBefore:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_PageBreakBefore);

                case WordFormattingType.ParagraphSuppressLineNumbers:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_SuppressLineNumbers);

                case WordFormattingType.ParagraphNoHyphenate:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_NoHyphenate);

                case WordFormattingType.ParagraphTightWrap:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Para_TightWrap_Format, DtpToolsHelpers.GetParagraphTightWrapConverterFunc());

                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AsianLineBreakControlFirstLastChars);

                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AsianLineBreakAllowWrapWithinWordForLatin);

                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AsianLineBreakAllowHangingPunctuation);

                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AsianCharSpacingAllowCompressLineStartPunctuation);

                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin);

                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers);

                case WordFormattingType.ParagraphAsianTextAlignment:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Para_AsianTextAlignment_Format, DtpToolsHelpers.GetParagraphAsianTextAlignmentConverterFunc());


                // The font name, Asian font name and size cases return the resource string itself,
                // not an object. The tooltip code then uses that string directly as a composite
                // format with the settings as its argument.
                case WordFormattingType.FontName:
                    return Properties.Resources.Formatting_Font_FontName_Format;

                case WordFormattingType.FontNameAsian:
                    return Properties.Resources.Formatting_Font_AsianFontName_Format;

                // The font cases that show an option index reuse the labelled numeric provider
                // with their own converter funcs, just as the paragraph cases do.
                case WordFormattingType.FontStyle:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Font_Style_Format, GetFontStyleConverterFunc());

                case WordFormattingType.FontSize:
                    return Properties.Resources.Formatting_Font_Size_Format;

                case WordFormattingType.FontColor:
                    return new WordColorPickerSelectedColorFormatProvider(Properties.Resources.Formatting_Font_Color_Format, false);

                case WordFormattingType.FontUnderlineStyle:
                    return new WordUnderlineStyleFormatProvider();

                case WordFormattingType.FontUnderlineColor:
                    return new WordColorPickerSelectedColorFormatProvider(Properties.Resources.Formatting_Font_UnderlineColor_Format, false);

                case WordFormattingType.FontEmphasisMark:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Font_EmphasisMark_Format, GetFontEmphasisMarkConverterFunc());

                case WordFormattingType.FontStrikethrough:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_Strikethrough);

                case WordFormattingType.FontDoubleStrikethrough:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_DoubleStrikethrough);

                case WordFormattingType.FontSuperscript:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_Superscript);

                case WordFormattingType.FontSubscript:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_Subscript);

                case WordFormattingType.FontSmallCaps:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_SmallCaps);

                case WordFormattingType.FontAllCaps:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_AllCaps);

                case WordFormattingType.FontHidden:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_Hidden);

                case WordFormattingType.FontScale:
                    return new WordFontScalingFormatProvider(Properties.Resources.Formatting_Font_Scaling_Format);

                case WordFormattingType.FontSpacing:
                    return new WordFontSpacingValueFormatProvider();

                case WordFormattingType.FontPosition:
                    return new WordFontPositionValueFormatProvider();

                case WordFormattingType.FontKerning:
                    return new WordFontKerningFormatProvider();

                case WordFormattingType.FontSnapToDefinedGrid:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_SnapToDefinedGrid);

                case WordFormattingType.FontLigatures:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Font_Ligatures_Format, GetFontLigaturesConverterFunc());

                case WordFormattingType.FontNumberSpacing:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Font_NumberSpacing_Format, GetFontNumberSpacingConverterFunc());

                case WordFormattingType.FontNumberForms:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Font_NumberForms_Format, GetFontNumberFormsConverterFunc());

                case WordFormattingType.FontStylisticSets:
                    return new LabelledNumericValueFormatProvider(Properties.Resources.Formatting_Font_StylisticSets_Format, GetFontStylisticSetsConverterFunc());

                case WordFormattingType.FontUseContextualAlternates:
                    return new BooleanFormattingParameterFormatProvider(Properties.Resources.Formatting_Font_OpenTypeUseContextualAlternates);

                // Any value not listed falls through to null, and so does a number cast to the
                // enum that is not a defined member. GetCommandTooltipText then leaves that action
                // out without an error.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns a converter function which takes an paragraph alignment index and returns a paragraph alignment name.
        /// </summary>
        /// <returns>A converter function which takes an paragraph alignment index and returns a paragraph alignment name.</returns>
        public static Func<int, string> GetParagraphAlignmentConverterFunc()
        {
            // Each call builds a new delegate. Indices 0 to 4 map to localized alignment names.
            // Any other value, negative ones included, gives String.Empty rather than throwing, so
            // a bad stored index shows an empty label.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Para_Alignment_Option_Left;

                    case 1:
                        return Properties.Resources.Formatting_Para_Alignment_Option_Centered;

                    case 2:
                        return Properties.Resources.Formatting_Para_Alignment_Option_Right;

                    case 3:
                        return Properties.Resources.Formatting_Para_Alignment_Option_Justified;

                    case 4:
                        return Properties.Resources.Formatting_Para_Alignment_Option_Distributed;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a paragraph outline level index and returns a paragraph outline level name.
        /// </summary>
        /// <returns>A converter function which takes a paragraph outline level index and returns a paragraph outline level name.</returns>
        public static Func<int, string> GetParagraphOutlineLevelConverterFunc()
        {
            // Index 0 is body text and 1 to 9 are numbered levels. The argument i - 1 + 1
            // evaluates to i, so index 3 fills the template's placeholder with 3. Values outside 0
            // to 9 give String.Empty.
            return (i =>
            {
                if (i == 0)
                {
                    return Properties.Resources.Formatting_Para_OutlineLevel_Option_BodyText;
                }
                else if (i >= 1 && i <= 9)
                {
                    return String.Format(Properties.Resources.Formatting_Para_OutlineLevel_Option_Level, i - 1 + 1);
                }
                else
                {
                    return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a tight wrap mode index and returns a tight wrap mode name.
        /// </summary>
        /// <returns>A converter function which takes a tight wrap mode index and returns a tight wrap mode name.</returns>
        public static Func<int, string> GetParagraphTightWrapConverterFunc()
        {
            // Indices 0 to 4 map to the five tight-wrap labels. Every other value gives
            // String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Para_TightWrap_Option_None;

                    case 1:
                        return Properties.Resources.Formatting_Para_TightWrap_Option_All;

                    case 2:
                        return Properties.Resources.Formatting_Para_TightWrap_Option_FirstLastLines;

                    case 3:
                        return Properties.Resources.Formatting_Para_TightWrap_Option_FirstLineOnly;

                    case 4:
                        return Properties.Resources.Formatting_Para_TightWrap_Option_LastLineOnly;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes an Asian text alignment index and returns an Asian text alignment name.
        /// </summary>
        /// <returns>A converter function which takes an Asian text alignment index and returns an Asian text alignment name.</returns>
        public static Func<int, string> GetParagraphAsianTextAlignmentConverterFunc()
        {
            // Indices 0 to 4 map to the Asian text alignment labels. Out-of-range values give
            // String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Para_AsianTextAlignment_Option_Auto;

                    case 1:
                        return Properties.Resources.Formatting_Para_AsianTextAlignment_Option_Top;

                    case 2:
                        return Properties.Resources.Formatting_Para_AsianTextAlignment_Option_Center;

                    case 3:
                        return Properties.Resources.Formatting_Para_AsianTextAlignment_Option_Baseline;

                    case 4:
                        return Properties.Resources.Formatting_Para_AsianTextAlignment_Option_Bottom;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a font style index and returns a font style name.
        /// </summary>
        /// <returns>A converter function which takes a font style index and returns a font style name.</returns>
        public static Func<int, string> GetFontStyleConverterFunc()
        {
            // Only 0 to 3 are mapped here, one fewer than the paragraph converters above. Index 4
            // and beyond give String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Font_Style_Option_Regular;

                    case 1:
                        return Properties.Resources.Formatting_Font_Style_Option_Italic;

                    case 2:
                        return Properties.Resources.Formatting_Font_Style_Option_Bold;

                    case 3:
                        return Properties.Resources.Formatting_Font_Style_Option_BoldItalic;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a font emphasis mark index and returns a font emphasis mark name.
        /// </summary>
        /// <returns>A converter function which takes a font emphasis mark index and returns a font emphasis mark name.</returns>
        public static Func<int, string> GetFontEmphasisMarkConverterFunc()
        {
            // Indices 0 to 3 map to the emphasis mark labels. Every other value gives
            // String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Font_EmphasisMark_Option_None;

                    case 1:
                        return Properties.Resources.Formatting_Font_EmphasisMark_Option_SolidCircleAbove;

                    case 2:
                        return Properties.Resources.Formatting_Font_EmphasisMark_Option_WhiteCircleAbove;

                    case 3:
                        return Properties.Resources.Formatting_Font_EmphasisMark_Option_SolidCircleBelow;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a font ligatures index and returns a font ligatures name.
        /// </summary>
        /// <returns>A converter function which takes a font ligatures index and returns a font ligatures name.</returns>
        public static Func<int, string> GetFontLigaturesConverterFunc()
        {
            // Indices 0 to 4 map to the ligature labels. Out-of-range values give String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Font_Ligatures_Option_None;

                    case 1:
                        return Properties.Resources.Formatting_Font_Ligatures_Option_StandardOnly;

                    case 2:
                        return Properties.Resources.Formatting_Font_Ligatures_Option_StandardAndContextual;

                    case 3:
                        return Properties.Resources.Formatting_Font_Ligatures_Option_HistoricalAndDiscretionary;

                    case 4:
                        return Properties.Resources.Formatting_Font_Ligatures_Option_All;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a font number spacing index and returns a font number spacing name.
        /// </summary>
        /// <returns>A converter function which takes a font number spacing index and returns a font number spacing name.</returns>
        public static Func<int, string> GetFontNumberSpacingConverterFunc()
        {
            // Only three values, 0 to 2, are mapped. For example, 2 gives the tabular label and 3
            // gives String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Font_NumberSpacing_Option_Default;

                    case 1:
                        return Properties.Resources.Formatting_Font_NumberSpacing_Option_Proportional;

                    case 2:
                        return Properties.Resources.Formatting_Font_NumberSpacing_Option_Tabular;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a font number form index and returns a font number form name.
        /// </summary>
        /// <returns>A converter function which takes a font number form index and returns a font number form name.</returns>
        public static Func<int, string> GetFontNumberFormsConverterFunc()
        {
            // Three values, 0 to 2, are mapped, matching the number spacing converter. Any other
            // value gives String.Empty.
            return (i =>
            {
                switch (i)
                {
                    case 0:
                        return Properties.Resources.Formatting_Font_NumberForms_Option_Default;

                    case 1:
                        return Properties.Resources.Formatting_Font_NumberForms_Option_Lining;

                    case 2:
                        return Properties.Resources.Formatting_Font_NumberForms_Option_OldStyle;

                    default:
                        return String.Empty;
                }
            });
        }

        /// <summary>
        /// Returns a converter function which takes a a font stylistic sets index and returns a font stylistic sets name.
        /// </summary>
        /// <returns>A converter function which takes a font stylistic sets index and returns a font stylistic sets name.</returns>
        public static Func<int, string> GetFontStylisticSetsConverterFunc()
        {
            // Index 0 shows the default label and 1 to 20 are shown as the bare number through
            // i.ToString(), so 7 becomes "7". Values outside 0 to 20 give String.Empty.
            return (i =>
            {
                if (i == 0)
                {
                    return Properties.Resources.Formatting_Font_StylisticSets_Option_Default;
                }
                else if (i >= 1 && i <= 20)
                {
                    return i.ToString();
                }
                else
                {
                    return String.Empty;
                }
            });
        }

        /// <summary>
        /// Gets the formatted tooltip text for a Selection Tools command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns> The formatted tooltip text.</returns>
        public static string GetCommandTooltipText(DtpToolsSelectionCommandBase command)
        {
            // A null command yields an empty tooltip instead of an exception.
            if (command == null)
            {
                return String.Empty;
            }

            // The tooltip always starts with the command name. Each section after it is preceded
            // by two AppendLine calls, which leaves a blank line between sections.
            var tooltip = new StringBuilder();
            tooltip.Append(command.Name);

            //desc
            if (!String.IsNullOrWhiteSpace(command.Description))
            {
                tooltip.AppendLine();
                tooltip.AppendLine();
                tooltip.AppendFormat(Properties.Resources.DtpTools_SelectionTools_CommandTooltip_Desc_Tpl, command.Description);
            }

            //hotkey
            if (!command.HotKey.IsEmpty)
            {
                tooltip.AppendLine();
                tooltip.AppendLine();
                tooltip.AppendFormat(Properties.Resources.DtpTools_SelectionTools_CommandTooltip_Hotkey_Tpl, command.HotKey);
            }

            // Only BuiltIn gets the short built-in note. Every other command type is treated as
            // custom and gets a list of its formatting actions.
            if (command.Type == DtpToolsSelectionCommandType.BuiltIn)
            {
                tooltip.AppendLine();
                tooltip.AppendLine();
                tooltip.Append(Properties.Resources.DtpTools_SelectionTools_CommandTooltip_BuiltInCommand);
            }
            else
            {
                tooltip.AppendLine();
                tooltip.AppendLine();
                tooltip.Append(Properties.Resources.DtpTools_SelectionTools_CommandTooltip_CustomCommand);
                tooltip.AppendLine();
                tooltip.AppendLine();
                // AppendLine after the header puts the first bullet on its own line. Each bullet
                // also ends with a newline, so a custom command's tooltip ends with a line break.
                tooltip.AppendLine(Properties.Resources.DtpTools_SelectionTools_CommandTooltip_FormattingActions);
                // Every action line starts with this prefix, followed by the formatted settings or
                // by the fixed tab-stops text.
                var actionBulletChars = "- ";
                foreach (var command2 in command.FormattingActions)
                {
                    //only those which are active and have settings are added
                    if (command2.Active && command2.Settings != null)
                    {
                        // Tab settings are not formatted through a provider. They get the fixed
                        // line in the else branch instead.
                        if (command2.FormattingType != WordFormattingType.ParagraphTabs)
                        {
                            // The lookup can return a provider object, a format string or null.
                            // The two casts below decide how the settings are rendered, and a null
                            // result matches neither cast, so that action adds no line.
                            var converter = DtpToolsHelpers.GetFormatProviderByFormattingType(command2.FormattingType);

                            //try to convert to format provider
                            var formattableConverter = converter as IFormatProvider;
                            // With a provider, String.Format asks it for an ICustomFormatter
                            // through GetFormat to render {0}. If it returns none, the settings
                            // object's own formatting is used.
                            if (formattableConverter != null)
                            {
                                tooltip.AppendLine(actionBulletChars + String.Format(formattableConverter, "{0}", command2.Settings));
                            }
                            else
                            {
                                //convert to string
                                var stringConverter = converter as String;
                                // A string result is itself the composite format, and the settings
                                // object is its only argument.
                                if (stringConverter != null)
                                {
                                    tooltip.AppendLine(actionBulletChars + String.Format(stringConverter, command2.Settings));
                                }
                            }
                        }
                        else
                        {
                            tooltip.AppendLine(actionBulletChars + Properties.Resources.DtpTools_SelectionTools_CommandTooltip_FormattingAction_TabStops);
                        }
                    }
                }
            }

            // The builder holds the name, the optional sections and, for custom commands, one line
            // per rendered action.
            return tooltip.ToString();
        }

        /// <summary>
        /// Determines whether a formatting type is advanced.
        /// </summary>
        /// <param name="formattingType">The formatting type.</param>
        /// <returns>True if this it is an advanced formatting type; otherwise - false.</returns>
        public static bool IsAdvancedFormattingType(WordFormattingType formattingType)
        {
            // The 27 cases listed are the advanced types. Any other value, including an undefined
            // number, returns false. For example, ParagraphAlignment is not advanced and
            // FontUnderlineColor is.
            switch (formattingType)
            {
                case WordFormattingType.ParagraphOutlineLevel:
                case WordFormattingType.ParagraphMirrorIndents:
                case WordFormattingType.ParagraphAutoAdjustRightIndentWithDefinedGrid:
                case WordFormattingType.ParagraphNoSpaceBwParagraphsOfSameStyle:
                case WordFormattingType.ParagraphSnapToDefinedGrid:
                case WordFormattingType.ParagraphSuppressLineNumbers:
                case WordFormattingType.ParagraphNoHyphenate:
                case WordFormattingType.ParagraphTightWrap:
                case WordFormattingType.ParagraphAsianLineBreakControlFirstLastChars:
                case WordFormattingType.ParagraphAsianLineBreakAllowWrapWithinWordForLatin:
                case WordFormattingType.ParagraphAsianLineBreakAllowHangingPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAllowCompressLineStartPunctuation:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin:
                case WordFormattingType.ParagraphAsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers:
                case WordFormattingType.ParagraphAsianTextAlignment:
                case WordFormattingType.FontUnderlineColor:
                case WordFormattingType.FontEmphasisMark:
                case WordFormattingType.FontScale:
                case WordFormattingType.FontSpacing:
                case WordFormattingType.FontPosition:
                case WordFormattingType.FontKerning:
                case WordFormattingType.FontSnapToDefinedGrid:
                case WordFormattingType.FontLigatures:
                case WordFormattingType.FontNumberSpacing:
                case WordFormattingType.FontNumberForms:
                case WordFormattingType.FontStylisticSets:
                case WordFormattingType.FontUseContextualAlternates:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the Font or Paragraph view type based on a formatting type.
        /// </summary>
        /// <param name="formattingType">The formatting type.</param>
        /// <returns>A view type or None.</returns>
        public static DtpCommandFormattingEditorView GetFormattingTypeView(WordFormattingType formattingType)
        {
            // An undefined value throws before the range checks run, so a number cast to the enum
            // that is not a member never reaches the None result.
            if (!Enum.IsDefined(typeof(WordFormattingType), formattingType))
            {
                throw new ArgumentOutOfRangeException("formattingType");
            }

            //paragraph: WordFormattingType.ParagraphAlignment .. WordFormattingType.ParagraphTabs = 1..27
            if (formattingType >= WordFormattingType.ParagraphAlignment && formattingType <= WordFormattingType.ParagraphTabs)
            {
                return DtpCommandFormattingEditorView.ParagraphFormatting;
            }
            else if (formattingType >= WordFormattingType.FontName && formattingType <= WordFormattingType.FontUseContextualAlternates)
            {
                //font: WordFormattingType.FontName .. WordFormattingType.FontUseContextualAlternates = 28..52
                return DtpCommandFormattingEditorView.FontFormatting;
            }
            else
            {
                // This branch is reached only by defined members whose values lie outside both
                // ranges.
                return DtpCommandFormattingEditorView.None;
            }
        }

        /// <summary>
        /// Converts a hot key to a Word hotkey code and returns it.
        /// </summary>
        /// <param name="hotKey">The hot key.</param>
        /// <param name="wordApp">The Word Application object.</param>
        /// <returns>The hot key code.</returns>
        public static int BuildOfficeHotKeyCode(HotKey hotKey, Word.Application wordApp)
        {
            // The main key is held as object because BuildKeyCode takes its optional key arguments
            // by ref as object. The three WdKey locals are the modifier slots.
            object keyCode;
            Word.WdKey keyCode1, keyCode2, keyCode3;

            // Only hotKey.KeyCode is matched here. Modifiers are read later from the Alt, Control
            // and Shift flags. A key with no case returns 0 at once, before any modifier is looked
            // at.
            switch (hotKey.KeyCode)
            {
                case Keys.D0: keyCode = Word.WdKey.wdKey0; break;
                case Keys.D1: keyCode = Word.WdKey.wdKey1; break;
                case Keys.D2: keyCode = Word.WdKey.wdKey2; break;
                case Keys.D3: keyCode = Word.WdKey.wdKey3; break;
                case Keys.D4: keyCode = Word.WdKey.wdKey4; break;
                case Keys.D5: keyCode = Word.WdKey.wdKey5; break;
                case Keys.D6: keyCode = Word.WdKey.wdKey6; break;
                case Keys.D7: keyCode = Word.WdKey.wdKey7; break;
                case Keys.D8: keyCode = Word.WdKey.wdKey8; break;
                case Keys.D9: keyCode = Word.WdKey.wdKey9; break;
                case Keys.A: keyCode = Word.WdKey.wdKeyA; break;
                case Keys.B: keyCode = Word.WdKey.wdKeyB; break;
                // The WinForms OEM key names are paired here with the Word punctuation keys.
                // Changing one pairing changes which Word key a stored hot key binds to.
                case Keys.Oemtilde: keyCode = Word.WdKey.wdKeyBackSingleQuote; break;
                case Keys.OemPipe: keyCode = Word.WdKey.wdKeyBackSlash; break;
                case Keys.Back: keyCode = Word.WdKey.wdKeyBackspace; break;
                case Keys.C: keyCode = Word.WdKey.wdKeyC; break;
                case Keys.OemCloseBrackets: keyCode = Word.WdKey.wdKeyCloseSquareBrace; break;
                case Keys.Oemcomma: keyCode = Word.WdKey.wdKeyComma; break;
                case Keys.D: keyCode = Word.WdKey.wdKeyD; break;
                case Keys.Delete: keyCode = Word.WdKey.wdKeyDelete; break;
                case Keys.E: keyCode = Word.WdKey.wdKeyE; break;
                case Keys.End: keyCode = Word.WdKey.wdKeyEnd; break;
                case Keys.Oemplus: keyCode = Word.WdKey.wdKeyEquals; break;
                case Keys.Escape: keyCode = Word.WdKey.wdKeyEscape; break;
                case Keys.F: keyCode = Word.WdKey.wdKeyF; break;
                case Keys.F1: keyCode = Word.WdKey.wdKeyF1; break;
                case Keys.F10: keyCode = Word.WdKey.wdKeyF10; break;
                case Keys.F11: keyCode = Word.WdKey.wdKeyF11; break;
                case Keys.F12: keyCode = Word.WdKey.wdKeyF12; break;
                case Keys.F13: keyCode = Word.WdKey.wdKeyF13; break;
                case Keys.F14: keyCode = Word.WdKey.wdKeyF14; break;
                case Keys.F15: keyCode = Word.WdKey.wdKeyF15; break;
                case Keys.F16: keyCode = Word.WdKey.wdKeyF16; break;
                case Keys.F2: keyCode = Word.WdKey.wdKeyF2; break;
                case Keys.F3: keyCode = Word.WdKey.wdKeyF3; break;
                case Keys.F4: keyCode = Word.WdKey.wdKeyF4; break;
                case Keys.F5: keyCode = Word.WdKey.wdKeyF5; break;
                case Keys.F6: keyCode = Word.WdKey.wdKeyF6; break;
                case Keys.F7: keyCode = Word.WdKey.wdKeyF7; break;
                case Keys.F8: keyCode = Word.WdKey.wdKeyF8; break;
                case Keys.F9: keyCode = Word.WdKey.wdKeyF9; break;
                case Keys.G: keyCode = Word.WdKey.wdKeyG; break;
                case Keys.H: keyCode = Word.WdKey.wdKeyH; break;
                case Keys.Home: keyCode = Word.WdKey.wdKeyHome; break;
                case Keys.OemMinus: keyCode = Word.WdKey.wdKeyHyphen; break;
                case Keys.I: keyCode = Word.WdKey.wdKeyI; break;
                case Keys.Insert: keyCode = Word.WdKey.wdKeyInsert; break;
                case Keys.J: keyCode = Word.WdKey.wdKeyJ; break;
                case Keys.K: keyCode = Word.WdKey.wdKeyK; break;
                case Keys.L: keyCode = Word.WdKey.wdKeyL; break;
                case Keys.M: keyCode = Word.WdKey.wdKeyM; break;
                case Keys.N: keyCode = Word.WdKey.wdKeyN; break;
                // Number-pad keys map to Word's separate numeric keys, so NumPad1 and D1 produce
                // different codes. The same goes for Add and Subtract versus Oemplus and OemMinus.
                case Keys.NumPad0: keyCode = Word.WdKey.wdKeyNumeric0; break;
                case Keys.NumPad1: keyCode = Word.WdKey.wdKeyNumeric1; break;
                case Keys.NumPad2: keyCode = Word.WdKey.wdKeyNumeric2; break;
                case Keys.NumPad3: keyCode = Word.WdKey.wdKeyNumeric3; break;
                case Keys.NumPad4: keyCode = Word.WdKey.wdKeyNumeric4; break;
                case Keys.NumPad5: keyCode = Word.WdKey.wdKeyNumeric5; break;
                case Keys.NumPad6: keyCode = Word.WdKey.wdKeyNumeric6; break;
                case Keys.NumPad7: keyCode = Word.WdKey.wdKeyNumeric7; break;
                case Keys.NumPad8: keyCode = Word.WdKey.wdKeyNumeric8; break;
                case Keys.NumPad9: keyCode = Word.WdKey.wdKeyNumeric9; break;
                case Keys.Add: keyCode = Word.WdKey.wdKeyNumericAdd; break;
                case Keys.Decimal: keyCode = Word.WdKey.wdKeyNumericDecimal; break;
                case Keys.Divide: keyCode = Word.WdKey.wdKeyNumericDivide; break;
                case Keys.Multiply: keyCode = Word.WdKey.wdKeyNumericMultiply; break;
                case Keys.Subtract: keyCode = Word.WdKey.wdKeyNumericSubtract; break;
                case Keys.O: keyCode = Word.WdKey.wdKeyO; break;
                case Keys.OemOpenBrackets: keyCode = Word.WdKey.wdKeyOpenSquareBrace; break;
                case Keys.P: keyCode = Word.WdKey.wdKeyP; break;
                case Keys.Next: keyCode = Word.WdKey.wdKeyPageDown; break;
                case Keys.Prior: keyCode = Word.WdKey.wdKeyPageUp; break;
                case Keys.Pause: keyCode = Word.WdKey.wdKeyPause; break;
                case Keys.OemPeriod: keyCode = Word.WdKey.wdKeyPeriod; break;
                case Keys.Q: keyCode = Word.WdKey.wdKeyQ; break;
                case Keys.R: keyCode = Word.WdKey.wdKeyR; break;
                case Keys.Return: keyCode = Word.WdKey.wdKeyReturn; break;
                case Keys.S: keyCode = Word.WdKey.wdKeyS; break;
                case Keys.Scroll: keyCode = Word.WdKey.wdKeyScrollLock; break;
                case Keys.OemSemicolon: keyCode = Word.WdKey.wdKeySemiColon; break;
                case Keys.OemQuotes: keyCode = Word.WdKey.wdKeySingleQuote; break;
                case Keys.OemQuestion: keyCode = Word.WdKey.wdKeySlash; break;
                case Keys.Space: keyCode = Word.WdKey.wdKeySpacebar; break;
                case Keys.T: keyCode = Word.WdKey.wdKeyT; break;
                case Keys.Tab: keyCode = Word.WdKey.wdKeyTab; break;
                case Keys.U: keyCode = Word.WdKey.wdKeyU; break;
                case Keys.V: keyCode = Word.WdKey.wdKeyV; break;
                case Keys.W: keyCode = Word.WdKey.wdKeyW; break;
                case Keys.X: keyCode = Word.WdKey.wdKeyX; break;
                case Keys.Y: keyCode = Word.WdKey.wdKeyY; break;
                case Keys.Z: keyCode = Word.WdKey.wdKeyZ; break;
                default:
                    return 0;
            }

            // (Word.WdKey)255 is the empty-slot marker for all three modifier slots. Every check
            // below compares against it to find the first free slot.
            keyCode1 = keyCode2 = keyCode3 = (Word.WdKey)255;

            // Modifiers fill the slots in a fixed order, Alt then Control then Shift, each taking
            // the first free slot. Ctrl+Shift gives Control in slot one and Shift in slot two.
            // Alt+Ctrl+Shift fills all three slots.
            if (hotKey.Alt)
            {
                keyCode1 = Word.WdKey.wdKeyAlt;
            }

            if (hotKey.Control)
            {
                if (keyCode1 == (Word.WdKey)255)
                {
                    keyCode1 = Word.WdKey.wdKeyControl;
                }
                else
                {
                    keyCode2 = Word.WdKey.wdKeyControl;
                }
            }

            // Shift is checked last, so it is the only modifier that can reach the third slot, and
            // only when Alt and Control are both held.
            if (hotKey.Shift)
            {
                if (keyCode1 == (Word.WdKey)255)
                {
                    keyCode1 = Word.WdKey.wdKeyShift;
                }
                else if (keyCode2 == (Word.WdKey)255)
                {
                    keyCode2 = Word.WdKey.wdKeyShift;
                }
                else
                {
                    keyCode3 = Word.WdKey.wdKeyShift;
                }
            }

            // The number of filled slots picks how many arguments go to BuildKeyCode, and the main
            // key is always passed last. Alt+Ctrl+Shift+K passes Alt, Control, Shift and K.
            if (keyCode3 != (Word.WdKey)255)
            {
                // The modifiers are boxed into object locals because the ref parameters need
                // assignable object variables, not enum values.
                object key2 = keyCode2;
                object key3 = keyCode3;

                return wordApp.BuildKeyCode(keyCode1, ref key2, ref key3, ref keyCode);
            }
            else if (keyCode2 != (Word.WdKey)255)
            {
                // Two modifiers: for example, Ctrl+Shift+K passes Control, Shift and K, and the
                // fourth argument is left as Type.Missing.
                object key2 = keyCode2;

                return wordApp.BuildKeyCode(keyCode1, ref key2, ref keyCode, Type.Missing);
            }
            else if (keyCode1 != (Word.WdKey)255)
            {
                // One modifier: the modifier and the main key are passed, and the two unused
                // optional arguments are Type.Missing.
                return wordApp.BuildKeyCode(keyCode1, ref keyCode, Type.Missing, Type.Missing);
            }

            // With no modifiers, the method returns 0 even for a mapped key. A bare F5 therefore
            // gives the same result as an unmapped key.
            return 0;
        }

        /// <summary>
        /// Gets the default measurement unit from MS Word.
        /// </summary>
        /// <param name="app">The Word Application object.</param>
        /// <returns>The default measurement unit.</returns>
        public static Word.WdMeasurementUnits GetDefaultMeasurementUnitFromWord(Word.Application app)
        {
            // Options is kept in a local so the finally block can release that COM reference after
            // MeasurementUnit has been read.
            Word.Options options = null;
            try
            {
                options = app.Options;
                // MeasurementUnit is an enum value, so the returned result still holds after the
                // finally block releases the Options object.
                return options.MeasurementUnit;
            }
            finally
            {
                if (options != null) JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
            }
        }

        #endregion Methods
    }
}
