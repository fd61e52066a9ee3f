/*
 * Builds Word find-and-replace operations from multiple-replace text items and saves or loads
 * lists of those items. SetFindObject and SetReplacementObject copy an item's search options, text
 * and font settings onto Word's shared Find and Replacement COM objects, and ReplaceOne runs them
 * once on a range, releasing every COM object it obtained. Small predicates decide whether an item
 * changes text, only formatting, or nothing. The list methods each create a fresh
 * TabulatedFileDataManager and move items between it and the per-user list folder, external .txt
 * files or the clipboard, reporting results in message boxes and passing loaded items to
 * caller-supplied actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using System.Runtime.InteropServices;
using JaldeNia.Common;

using TT = JaldeNia;
using TTIO = JaldeNia.IO;
using TW = JaldeNia.Office.Word;

namespace MinoVel
{
    internal static class WordMultipleReplaceTextItemHelpers
    {
        /// <summary>
        /// Returns the negation of AutoFormatAsYouTypeReplaceQuotes as read before any change, then
        /// writes the option as !disableSmartQuotes if it differs. With the option true and
        /// disableSmartQuotes true, it returns false and sets the option to false. Calling again
        /// with that returned value as disableSmartQuotes sets the option back to true. A
        /// COMException is swallowed and whatever was computed so far is returned.
        /// </summary>
        public static bool UpdateSmartQuotesOption(Microsoft.Office.Interop.Word.Application wordApp, bool disableSmartQuotes)
        {
            if (wordApp == null)
            {
                throw new ArgumentNullException(nameof(wordApp));
            }

            // Stays false when Options is null or reading the option throws, so those cases report
            // false and change nothing.
            var smartQuotesEnabled = false;

            Options options = null;

            try
            {
                options = wordApp.Options;

                if (options == null)
                {
                    return smartQuotesEnabled;
                }

                smartQuotesEnabled = !options.AutoFormatAsYouTypeReplaceQuotes;

                // Writes only on a mismatch, so an option already in the wanted state is not
                // touched.
                if (smartQuotesEnabled != disableSmartQuotes)
                {
                    options.AutoFormatAsYouTypeReplaceQuotes = !disableSmartQuotes;
                }
            }
            catch (COMException)
            {
            }
            finally
            {
                if (options != null)
                {
                    // Options is a COM object fetched here, so it is released even after an early
                    // return or a swallowed exception.
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(options);
                }
            }

            return smartQuotesEnabled;
        }

        /// <summary>
        /// True only when the item supplies no replacement text and nothing else would change the
        /// match. Without custom settings, it checks the item's own replacement formatting and
        /// highlight. With custom settings, the formatting and highlight come from GetNewFormatting
        /// instead.
        /// </summary>
        public static bool IsReplacedWithEmptyText(WordMultipleReplaceTextItem item, WordMultipleReplaceCustomReplaceSettings customReplaceSettings)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (!string.IsNullOrEmpty(item.ReplacementText))
            {
                return false;
            }

            if (customReplaceSettings == null)
            {
                // No custom settings: the match is left empty only if the item has neither
                // replacement formatting nor a highlight other than wdNoHighlight.
                return !item.HasReplacementFormatting && item.HighlightColor == WdColorIndex.wdNoHighlight;
            }

            TW.WordFindReplaceFontFormatting newFormatting;
            WdColorIndex? newHighlightColor;

            // The custom settings decide the effective formatting and highlight for this item.
            // Null formatting and no highlight value mean nothing would be applied besides the
            // empty text.
            WordMultipleReplaceCustomReplaceSettingsHelpers.GetNewFormatting(customReplaceSettings, item, out newFormatting, out newHighlightColor);

            return newFormatting == null && !newHighlightColor.HasValue;
        }

        /// <summary>
        /// Same result as the two-argument overload called with null custom settings.
        /// </summary>
        public static bool IsReplacedWithEmptyText(WordMultipleReplaceTextItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (!string.IsNullOrEmpty(item.ReplacementText))
            {
                return false;
            }

            return !item.HasReplacementFormatting && item.HighlightColor == WdColorIndex.wdNoHighlight;
        }

        /// <summary>
        /// A non-empty replacement text always counts as replacing. With empty text, replacement
        /// formatting or any highlight means the item changes formatting rather than text, so it
        /// returns false. Empty text, no formatting and wdNoHighlight returns true, which means the
        /// match is replaced with nothing.
        /// </summary>
        public static bool IsTextReplaced(WordMultipleReplaceTextItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (!string.IsNullOrEmpty(item.ReplacementText))
            {
                return true;
            }

            if (item.HasReplacementFormatting)
            {
                return false;
            }

            return item.HighlightColor == WdColorIndex.wdNoHighlight;
        }

        /// <summary>
        /// Builds a display string from one of four resource formats. A null item gives an empty
        /// string. Text items use the wildcard format, or the case and whole-word format. Any other
        /// item type uses a regex format chosen by whether a capturing group index is set.
        /// </summary>
        public static string GetReadableSearchOptions(WordMultipleReplaceTextItem textItem)
        {
            if (textItem == null)
            {
                return string.Empty;
            }

            if (textItem.Type == SearchableTextItemType.Text)
            {
                if (textItem.UseWordWildcardsSearchEnabled)
                {
                    // Inside this branch the wildcard flag is always true, so only that flag is
                    // shown; case and whole-word flags are ignored in wildcard mode (see
                    // SetFindObject).
                    return string.Format
                    (
                        Properties.Resources.MultipleReplace_SearchOptions_TextWildcards,
                        TT.Strings.StringHelpers.BoolToString_English(textItem.UseWordWildcardsSearchEnabled)
                    );
                }

                return string.Format
                (
                    Properties.Resources.MultipleReplace_SearchOptions_TextNonWildcards,
                    TT.Strings.StringHelpers.BoolToString_English(textItem.CaseSensitiveSearchEnabled),
                    TT.Strings.StringHelpers.BoolToString_English(textItem.FindWholeWordsSearchEnabled)
                );
            }

            // Index 0 selects the no-group format. Both regex formats show only case sensitivity.
            if (textItem.RegexCapturingGroupIndex != 0)
            {
                return string.Format
                (
                    Properties.Resources.MultipleReplace_SearchOptions_RegexCapturingGroup,
                    TT.Strings.StringHelpers.BoolToString_English(textItem.CaseSensitiveSearchEnabled)
                );
            }

            return string.Format
            (
                Properties.Resources.MultipleReplace_SearchOptions_RegexNoCapturingGroup,
                TT.Strings.StringHelpers.BoolToString_English(textItem.CaseSensitiveSearchEnabled)
            );
        }

        /// <summary>
        /// Returns false for items that do not replace text (see IsTextReplaced). For
        /// regular-expression items it also returns false when the computed replacement equals the
        /// range's current text, which avoids a write that changes nothing. Text items pass
        /// whenever IsTextReplaced is true; for them the two string arguments are not compared.
        /// </summary>
        public static bool ShouldReplaceRangeText(WordMultipleReplaceTextItem item, string replacementText, string currentRangeText)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (!IsTextReplaced(item))
            {
                return false;
            }

            if
            (
                item.Type == SearchableTextItemType.RegularExpression
                && replacementText == currentRangeText
            )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Picks the replacement text and delegates to the overload below. Items that replace text
        /// use their ReplacementText, which may be empty to delete the match. For formatting-only
        /// items the text is empty. In custom formatting mode, a null or IsNull custom formatting
        /// means nothing to apply, so it returns false without searching.
        /// </summary>
        public static bool ReplaceOne
        (
            WordMultipleReplaceTextItem item, Range range,
            bool useCustomReplacementFormatting = false,
            TW.WordFindReplaceFontFormatting customReplacementFormatting = null
        )
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            string replacementText;

            if (!IsTextReplaced(item))
            {
                if (useCustomReplacementFormatting)
                {
                    if (customReplacementFormatting != null && !customReplacementFormatting.IsNull)
                    {
                        replacementText = string.Empty;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    replacementText = string.Empty;
                }
            }
            else
            {
                replacementText = item.ReplacementText;
            }

            return ReplaceOne(item, range, replacementText, useCustomReplacementFormatting, customReplacementFormatting);
        }

        /// <summary>
        /// Replaces the first match of the item's find settings that starts at the beginning of
        /// range, and returns Find.Execute's result. Only Text items are accepted, and the range
        /// must be non-null. The caller keeps ownership of range; only the duplicate created for
        /// fields is released here.
        /// </summary>
        public static bool ReplaceOne
        (
            WordMultipleReplaceTextItem item, Range range, string replacementText,
            bool useCustomReplacementFormatting = false,
            TW.WordFindReplaceFontFormatting customReplacementFormatting = null
        )
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (item.Type != SearchableTextItemType.Text)
            {
                throw new ArgumentOutOfRangeException("Item type must be text.");
            }

            if (range == null)
            {
                throw new ArgumentNullException(nameof(range));
            }

            Find findObject = null;
            Replacement replaceObject = null;

            Range fieldRange = null;

            // Marks fieldRange as a duplicate this method created, which is the only case in which
            // it is released in finally.
            var shrinkedFieldRange = false;

            bool executeResult;

            try
            {
                // For a field that is not always visible, the search runs on a duplicate shrunk to
                // the field result. This leaves the caller's range unchanged and keeps the search
                // inside the displayed result.
                if (TW.WordFieldHelpers.RangeIsFieldExceptAlwaysVisibleField(range))
                {
                    fieldRange = range.Duplicate;
                    TW.WordFieldHelpers.ShrinkRangeToFieldResult(fieldRange);

                    shrinkedFieldRange = true;
                }
                else
                {
                    // Otherwise the caller's own Range object is used, so the Collapse and Execute
                    // below move that object.
                    fieldRange = range;
                }

                findObject = fieldRange.Find;

                if (findObject == null)
                {
                    return false;
                }

                replaceObject = findObject.Replacement;

                if (replaceObject == null)
                {
                    return false;
                }

                // Collapses to the start so Execute begins searching where the range began,
                // instead of matching the whole range text.
                fieldRange.Collapse(WdCollapseDirection.wdCollapseStart);

                // Both objects are configured before Execute. Execute passes Type.Missing for
                // every argument except Replace, so the Find and Replacement properties set here
                // are what Word uses.
                SetFindObject(item, findObject);
                SetReplacementObject
                (
                    item, replaceObject, replacementText,
                    useCustomReplacementFormatting, customReplacementFormatting
                );

                // wdReplaceOne replaces only the first match found. The result is true when a
                // match was found.
                executeResult = findObject.Execute
                (
                    FindText: Type.Missing, MatchCase: Type.Missing,
                    MatchWholeWord: Type.Missing, MatchWildcards: Type.Missing,
                    MatchSoundsLike: Type.Missing, MatchAllWordForms: Type.Missing,
                    Forward: Type.Missing, Wrap: Type.Missing,
                    Format: Type.Missing, ReplaceWith: Type.Missing,
                    Replace: WdReplace.wdReplaceOne, MatchKashida: Type.Missing,
                    MatchDiacritics: Type.Missing, MatchAlefHamza: Type.Missing, MatchControl: Type.Missing
                );
            }
            finally
            {
                // Find and Replacement are released even on the early false returns above. The
                // caller's range is never released here.
                if (replaceObject != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(replaceObject);
                }

                if (findObject != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(findObject);
                }

                if (shrinkedFieldRange && fieldRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fieldRange);
                }
            }

            return executeResult;
        }

        /// <summary>
        /// Configures the Replacement object for one item. Clearing formatting and resetting
        /// Highlight first removes settings left by a previous item on the same object. The text is
        /// always assigned. Font properties are written only when formatting applies and only for
        /// values the formatting object specifies.
        /// </summary>
        public static void SetReplacementObject
        (
            WordMultipleReplaceTextItem item,
            Replacement replacementObj,
            string replacementText,
            bool useCustomReplacementFormatting = false,
            TW.WordFindReplaceFontFormatting customReplacementFormatting = null
        )
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (replacementObj == null)
            {
                throw new ArgumentNullException(nameof(replacementObj));
            }

            replacementObj.ClearFormatting();
            replacementObj.Highlight = TW.WordConstants.WdUndefined;

            // In custom mode, only a non-null, non-IsNull custom formatting counts. Otherwise the
            // item's own HasReplacementFormatting flag decides.
            var applyFormatting = useCustomReplacementFormatting
                ? customReplacementFormatting != null && !customReplacementFormatting.IsNull
                : item.HasReplacementFormatting;

            replacementObj.Text = replacementText;

            if (!applyFormatting)
            {
                return;
            }

            // Holds the same choice as applyFormatting, so formattingObj is non-null whenever this
            // line runs.
            var formattingObj = useCustomReplacementFormatting ? customReplacementFormatting : item.ReplacementFormatting;

            Microsoft.Office.Interop.Word.Font font = null;

            try
            {
                font = replacementObj.Font;

                // A mixed name means no single font name, so Name is left unset and any font
                // matches.
                if (!formattingObj.NameIsMixed())
                {
                    font.Name = formattingObj.Name;
                }

                // MixedBoolean.Null leaves the property untouched. True and False are converted to
                // Word's integer booleans.
                if (formattingObj.Bold != MixedBoolean.Null)
                {
                    font.Bold = TW.WordHelpers.ConvertMixedBooleanToIntBoolean(formattingObj.Bold);
                }

                if (formattingObj.Italic != MixedBoolean.Null)
                {
                    font.Italic = TW.WordHelpers.ConvertMixedBooleanToIntBoolean(formattingObj.Italic);
                }

                if (formattingObj.Color.HasValue)
                {
                    font.Color = (WdColor)formattingObj.Color;
                }

                if (formattingObj.Size.HasValue)
                {
                    font.Size = (float)formattingObj.Size.Value;
                }

                if (formattingObj.UnderlineStyle.HasValue)
                {
                    font.Underline = formattingObj.UnderlineStyle.Value;
                }

                if (formattingObj.UnderlineColor.HasValue)
                {
                    font.UnderlineColor = (WdColor)formattingObj.UnderlineColor;
                }

                // Word uses -1 for true and 0 for false here. Superscript True wins and Subscript
                // is then left untouched. Only when neither is True are explicit False values
                // written, clearing each one separately.
                if (formattingObj.Superscript == MixedBoolean.True)
                {
                    font.Superscript = -1;
                }
                else if (formattingObj.Subscript == MixedBoolean.True)
                {
                    font.Subscript = -1;
                }
                else
                {
                    if (formattingObj.Superscript == MixedBoolean.False)
                    {
                        font.Superscript = 0;
                    }

                    if (formattingObj.Subscript == MixedBoolean.False)
                    {
                        font.Subscript = 0;
                    }
                }

                // Same precedence as the script pair: AllCaps True wins over SmallCaps, and False
                // values are written only when neither is True.
                if (formattingObj.AllCaps == MixedBoolean.True)
                {
                    font.AllCaps = -1;
                }
                else if (formattingObj.SmallCaps == MixedBoolean.True)
                {
                    font.SmallCaps = -1;
                }
                else
                {
                    if (formattingObj.AllCaps == MixedBoolean.False)
                    {
                        font.AllCaps = 0;
                    }

                    if (formattingObj.SmallCaps == MixedBoolean.False)
                    {
                        font.SmallCaps = 0;
                    }
                }

                // Same precedence: single strike-through True wins over double.
                if (formattingObj.StrikeThrough == MixedBoolean.True)
                {
                    font.StrikeThrough = -1;
                }
                else if (formattingObj.DoubleStrikeThrough == MixedBoolean.True)
                {
                    font.DoubleStrikeThrough = -1;
                }
                else
                {
                    if (formattingObj.StrikeThrough == MixedBoolean.False)
                    {
                        font.StrikeThrough = 0;
                    }

                    if (formattingObj.DoubleStrikeThrough == MixedBoolean.False)
                    {
                        font.DoubleStrikeThrough = 0;
                    }
                }

                // Hidden has no partner, so True and False map directly to -1 and 0, and Null
                // leaves it unset.
                if (formattingObj.Hidden == MixedBoolean.False)
                {
                    font.Hidden = 0;
                }
                else if (formattingObj.Hidden == MixedBoolean.True)
                {
                    font.Hidden = -1;
                }
            }
            finally
            {
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
        }

        /// <summary>
        /// Configures a Find object from an item. Clearing fuzzy options and formatting first stops
        /// settings from an earlier item leaking into this search. It always searches forward and
        /// stops at the end instead of wrapping. The find text is set last, after the options and
        /// formatting.
        /// </summary>
        public static void SetFindObject(WordMultipleReplaceTextItem item, Find findObject)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (findObject == null)
            {
                throw new ArgumentNullException(nameof(findObject));
            }

            findObject.ClearAllFuzzyOptions();
            findObject.ClearFormatting();

            findObject.Forward = true;
            findObject.Wrap = WdFindWrap.wdFindStop;

            // In wildcard mode, whole-word and case matching are forced off whatever the item's
            // flags say. This matches the wildcard format in GetReadableSearchOptions, which omits
            // those flags.
            if (item.UseWordWildcardsSearchEnabled)
            {
                findObject.MatchWildcards = true;

                findObject.MatchWholeWord = false;
                findObject.MatchCase = false;
            }
            else
            {
                findObject.MatchWildcards = false;

                findObject.MatchWholeWord = item.FindWholeWordsSearchEnabled;
                findObject.MatchCase = item.CaseSensitiveSearchEnabled;
            }

            // Format = true makes Word also match the font attributes set below. Without find
            // formatting it is set false, so formats left from an earlier search are not required.
            if (item.HasFindFormatting)
            {
                findObject.Format = true;

                var formattingObj = item.FindFormatting;

                Microsoft.Office.Interop.Word.Font font = null;

                try
                {
                    font = findObject.Font;

                    // Same rules as in SetReplacementObject: Null or mixed values leave a property
                    // unset, -1 means true and 0 means false, and in each exclusive pair the first
                    // True wins.
                    if (!formattingObj.NameIsMixed())
                    {
                        font.Name = formattingObj.Name;
                    }

                    if (formattingObj.Bold != MixedBoolean.Null)
                    {
                        font.Bold = TW.WordHelpers.ConvertMixedBooleanToIntBoolean(formattingObj.Bold);
                    }

                    if (formattingObj.Italic != MixedBoolean.Null)
                    {
                        font.Italic = TW.WordHelpers.ConvertMixedBooleanToIntBoolean(formattingObj.Italic);
                    }

                    if (formattingObj.Color.HasValue)
                    {
                        font.Color = (WdColor)formattingObj.Color;
                    }

                    if (formattingObj.Size.HasValue)
                    {
                        font.Size = (float)formattingObj.Size.Value;
                    }

                    if (formattingObj.UnderlineStyle.HasValue)
                    {
                        font.Underline = formattingObj.UnderlineStyle.Value;
                    }

                    if (formattingObj.UnderlineColor.HasValue)
                    {
                        font.UnderlineColor = (WdColor)formattingObj.UnderlineColor;
                    }

                    if (formattingObj.Superscript == MixedBoolean.True)
                    {
                        font.Superscript = -1;
                    }
                    else if (formattingObj.Subscript == MixedBoolean.True)
                    {
                        font.Subscript = -1;
                    }
                    else
                    {
                        if (formattingObj.Superscript == MixedBoolean.False)
                        {
                            font.Superscript = 0;
                        }

                        if (formattingObj.Subscript == MixedBoolean.False)
                        {
                            font.Subscript = 0;
                        }
                    }

                    if (formattingObj.AllCaps == MixedBoolean.True)
                    {
                        font.AllCaps = -1;
                    }
                    else if (formattingObj.SmallCaps == MixedBoolean.True)
                    {
                        font.SmallCaps = -1;
                    }
                    else
                    {
                        if (formattingObj.AllCaps == MixedBoolean.False)
                        {
                            font.AllCaps = 0;
                        }

                        if (formattingObj.SmallCaps == MixedBoolean.False)
                        {
                            font.SmallCaps = 0;
                        }
                    }

                    if (formattingObj.StrikeThrough == MixedBoolean.True)
                    {
                        font.StrikeThrough = -1;
                    }
                    else if (formattingObj.DoubleStrikeThrough == MixedBoolean.True)
                    {
                        font.DoubleStrikeThrough = -1;
                    }
                    else
                    {
                        if (formattingObj.StrikeThrough == MixedBoolean.False)
                        {
                            font.StrikeThrough = 0;
                        }

                        if (formattingObj.DoubleStrikeThrough == MixedBoolean.False)
                        {
                            font.DoubleStrikeThrough = 0;
                        }
                    }

                    if (formattingObj.Hidden == MixedBoolean.False)
                    {
                        font.Hidden = 0;
                    }
                    else if (formattingObj.Hidden == MixedBoolean.True)
                    {
                        font.Hidden = -1;
                    }
                }
                finally
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                }
            }
            else
            {
                findObject.Format = false;
            }

            findObject.Text = item.FindText;
        }

        #region List folder controls

        /// <summary>
        /// Subfolder name passed to AppHelpers.GetUserFolderPath. Every configuration list is read
        /// from and written to that folder.
        /// </summary>
        private static readonly string SearchListFolderName = "Multiple Replace Lists";

        #region Manager

        /// <summary>
        /// A new manager is created on each call, so the list methods share no manager state. Files
        /// use the txt extension, and each line is read and written by
        /// WordMultipleReplaceTextItemReaderWriter.
        /// </summary>
        public static TTIO.TabulatedFileDataManager<WordMultipleReplaceTextItem> CreateManager()
        {
            return new TTIO.TabulatedFileDataManager<WordMultipleReplaceTextItem>
            {
                FileExtension = "txt",
                LineReaderWriter = new TTIO.WordMultipleReplaceTextItemReaderWriter(),
            };
        }

        public static string GetListFolderPath()
        {
            return AppHelpers.GetUserFolderPath(SearchListFolderName);
        }

        /// <summary>
        /// Asks the manager whether a section with this name may be written to the list folder. The
        /// section carries only the name. A read-only message is shown only when silent is false
        /// and saving is not allowed.
        /// </summary>
        public static bool CanOverwriteStandardList(string listName, bool silent = true)
        {
            var manager = CreateManager();
            var folderPath = GetListFolderPath();

            var section = new TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>()
            {
                Name = listName,
            };

            var canSave = manager.CanSaveToConfigurationFolder(folderPath, section);

            if (!silent && !canSave)
            {
                MessageBox.Show
                (
                    Properties.Resources._Std_Prompt_NewListName_ListReadonly,
                    Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                );
            }

            return canSave;
        }

        /// <summary>
        /// Prompts until the user gives a usable new list name, or returns an empty string on
        /// Cancel. Existing sections are loaded once before the loop. A name is cleaned by
        /// trimming, removing invalid file-name characters, trimming again and dropping trailing
        /// dots. For example, "  Notes.. " becomes "Notes" if no character is removed.
        /// </summary>
        public static string PromptForNewListName()
        {
            var manager = CreateManager();
            var folderPath = GetListFolderPath();

            var configLists = manager.LoadSectionsFromConfigurationFolder(folderPath);

            var promptBox = default(InputBox);

            var validListName = string.Empty;

            try
            {
                promptBox = new InputBox(false, false, false)
                {
                    Title = Properties.Resources._Std_Prompt_NewListName_Title,
                    Prompt = Properties.Resources._Std_Prompt_NewListName_PromptText,
                };

                var hasValidListName = false;

                do
                {
                    if (promptBox.ShowDialog() == DialogResult.Cancel)
                    {
                        return string.Empty;
                    }

                    validListName = promptBox.Answer.Trim();
                    validListName = AppHelpers.RemoveInvalidFileNameChars(validListName).Trim();
                    validListName = validListName.TrimEnd('.');

                    // A name left empty by the cleaning is rejected without a message, and the box
                    // is shown again holding the empty result.
                    hasValidListName = !string.IsNullOrEmpty(validListName);

                    if (hasValidListName)
                    {
                        // A name is accepted only when the loaded list is non-null and no section
                        // matches it under IsNameEqual. Otherwise the list-exists warning is
                        // shown.
                        hasValidListName = configLists != null && configLists.FindIndex(s => s.IsNameEqual(validListName)) < 0;

                        if (!hasValidListName)
                        {
                            MessageBox.Show
                            (
                                Properties.Resources._Std_Prompt_NewListName_ListExists,
                                Properties.Resources.AppTitle,
                                MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                            );
                            // The cleaned name is put back in the box so the next prompt shows
                            // what was actually checked.
                            promptBox.Answer = validListName;
                        }
                    }
                    else
                    {
                        promptBox.Answer = validListName;
                    }
                }
                while (!hasValidListName);
            }
            finally
            {
                if (promptBox != null)
                {
                    // The InputBox is disposed on every exit, including the Cancel return inside
                    // the loop.
                    promptBox.Dispose();
                }
            }

            return validListName;
        }

        /// <summary>
        /// Prompts for a name, writes all items as a new section in the list folder, and reports
        /// success or failure in a message box. Cancel returns null without saving. An exception's
        /// message goes into the error text. Only a successful save returns a descriptor, marked as
        /// a clean, writable, non-internal configuration list.
        /// </summary>
        public static TTIO.ToolItemList SaveNewList(List<WordMultipleReplaceTextItem> textItems)
        {
            if (textItems == null)
            {
                throw new ArgumentNullException(nameof(textItems));
            }

            var listName = PromptForNewListName();

            if (string.IsNullOrEmpty(listName))
            {
                return null;
            }

            var manager = CreateManager();
            var folderPath = GetListFolderPath();

            var sectionToSave = new TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>() { Name = listName };

            foreach (var ti in textItems)
            {
                sectionToSave.AddItem(ti);
            }

            var exceptionMessage = string.Empty;
            var saveResult = false;

            try
            {
                // Exceptions are caught so that a failure is always shown to the user, not thrown
                // to the caller.
                saveResult = manager.SaveToConfigurationFolder(folderPath, sectionToSave);
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
            }

            if (saveResult)
            {
                MessageBox.Show
                (
                    Properties.Resources._Std_Message_ListSaveSuccess, Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information
                );
            }
            else
            {
                MessageBox.Show
                (
                    string.Format(Properties.Resources._Std_Message_ListSaveError, exceptionMessage), Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error
                );
            }

            return
                saveResult
                ? new TTIO.ToolItemList
                {
                    Type = TTIO.ToolItemListType.ConfigurationList,
                    Name = listName,
                    IsDirty = false,
                    IsReadOnly = false,
                    IsInternal = false,
                }
                : null;
        }

        /// <summary>
        /// Overwrites an already saved list and returns whether it was written. NewList and Default
        /// types throw, because they have no stored location. Exceptions from the manager are
        /// swallowed and give false. Types not handled below also give false.
        /// </summary>
        public static bool SaveExistingList(TTIO.ToolItemList list, List<WordMultipleReplaceTextItem> textItems)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            if (list.Type == TTIO.ToolItemListType.NewList || list.Type == TTIO.ToolItemListType.Default)
            {
                throw new InvalidOperationException("Wrong method call.");
            }

            if (textItems == null)
            {
                throw new ArgumentNullException(nameof(textItems));
            }

            var manager = CreateManager();
            var configFolderPath = GetListFolderPath();

            if (list.Type == TTIO.ToolItemListType.ConfigurationList)
            {
                var section = new TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>
                {
                    Name = list.Name,
                };

                // A read-only configuration list returns false without any message, unlike
                // CanOverwriteStandardList with silent set to false.
                if (!manager.CanSaveToConfigurationFolder(configFolderPath, section))
                {
                    return false;
                }

                // The section is rebuilt from textItems, so the saved list holds exactly these
                // items in this order.
                var sectionToSave = new TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>()
                {
                    Name = list.Name,
                };

                foreach (var ti in textItems)
                {
                    sectionToSave.AddItem(ti);
                }

                var saveResult = false;

                try
                {
                    saveResult = manager.SaveToConfigurationFolder(configFolderPath, sectionToSave);
                }
                catch (Exception)
                {
                }

                return saveResult;
            }
            else if (list.Type == TTIO.ToolItemListType.ExternalFile)
            {
                // GetDirectoryName can return null, for example for a root path. Mapping that to
                // empty keeps the comparison below from throwing.
                var fileFolderPath = Path.GetDirectoryName(list.FilePath) ?? string.Empty;

                // External files may not live in the list folder. Both paths are trimmed of
                // backslashes and compared case-insensitively, so "C:\Lists\" and "C:\Lists" count
                // as the same folder.
                if (string.Equals(configFolderPath.Trim('\\'), fileFolderPath.Trim('\\'), StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show
                    (
                        Properties.Resources._SearchExpressionList_Warning_ExternalFileToConfigFolder,
                        Properties.Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                    );

                    return false;
                }

                var saveResult = false;

                try
                {
                    saveResult = manager.SaveToFile(list.FilePath, textItems);
                }
                catch (Exception)
                {
                }

                return saveResult;
            }

            return false;
        }

        #endregion // Manager

        /// <summary>
        /// Returns one descriptor per section in the list folder, in the manager's load order.
        /// FilePath is derived as folder plus name plus ".txt", so a section named "Fixes" maps to
        /// "&lt;folder&gt;\Fixes.txt".
        /// </summary>
        public static List<TTIO.ToolItemList> GetConfigLists()
        {
            var manager = CreateManager();
            var configPath = GetListFolderPath();

            var sections = manager.LoadSectionsFromConfigurationFolder(configPath);
            var lists = new List<TTIO.ToolItemList>(sections.Count);

            foreach (var section in sections)
            {
                lists.Add
                (
                    new TTIO.ToolItemList
                    {
                        Type = TTIO.ToolItemListType.ConfigurationList,
                        Name = section.Name,
                        IsReadOnly = section.IsReadOnly,
                        IsInternal = section.IsInternal,
                        DisplayName = section.DisplayName,
                        FilePath = Path.Combine(configPath, section.Name + ".txt"),
                        Description = section.Description,
                    }
                );
            }

            return lists;
        }

        /// <summary>
        /// Writes items to a configuration list. An empty listName prompts for a new name, and
        /// Cancel returns silently. A given name must be writable, or a read-only warning is shown.
        /// With append and a given name, the items are merged into the stored section. Otherwise
        /// the section is replaced by exactly these items.
        /// </summary>
        public static void SaveListToConfigFile(List<WordMultipleReplaceTextItem> textItems, string listName, bool append = false)
        {
            if (textItems == null)
            {
                throw new ArgumentNullException(nameof(textItems));
            }

            var manager = CreateManager();
            var folderPath = GetListFolderPath();

            // Captured before the prompt, so a name typed at the prompt never triggers appending.
            // The prompt only accepts names that do not exist yet, so there is nothing to merge
            // with.
            var listNameIsEmpty = string.IsNullOrEmpty(listName);

            if (listNameIsEmpty)
            {
                listName = PromptForNewListName();

                if (string.IsNullOrEmpty(listName))
                {
                    return;
                }
            }
            else
            {
                var section = new TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>() { Name = listName };

                var canSave = manager.CanSaveToConfigurationFolder(folderPath, section);

                if (!canSave)
                {
                    MessageBox.Show
                    (
                        Properties.Resources._Std_Prompt_NewListName_ListReadonly, Properties.Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                    );

                    return;
                }
            }

            var sectionToSave = default(TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>);

            if (append && !listNameIsEmpty)
            {
                try
                {
                    sectionToSave = manager.LoadSectionFromConfigurationFolder(folderPath, listName);
                }
                catch (Exception exc)
                {
                    ShowSaveMessage(false, exc.Message);
                    return;
                }

                // A missing section ends the method without saving or showing a message.
                if (sectionToSave == null)
                {
                    return;
                }

                // Merging compares GetSignature strings ordinally. An incoming item is skipped
                // when its signature is already in the stored list. The set is not updated while
                // adding, so two equal new items are both added. For example, stored {A,B} plus
                // new A,C,C becomes A,B,C,C.
                var existingSignatures = sectionToSave.Items.Select(item => item.GetSignature()).ToList();

                if (existingSignatures.Count > 0)
                {
                    var existingSignTable = new HashSet<string>(existingSignatures, StringComparer.Ordinal);

                    foreach (var ti in textItems)
                    {
                        if (!existingSignTable.Contains(ti.GetSignature()))
                        {
                            sectionToSave.AddItem(ti);
                        }
                    }
                }
                else
                {
                    foreach (var ti in textItems)
                    {
                        sectionToSave.AddItem(ti);
                    }
                }
            }
            else
            {
                sectionToSave = new TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>() { Name = listName };

                foreach (var ti in textItems)
                {
                    sectionToSave.AddItem(ti);
                }
            }

            // The outcome is shown through ShowSaveMessage, which uses the export success and
            // error texts.
            var exceptionMessage = string.Empty;
            var saveResult = false;

            try
            {
                saveResult = manager.SaveToConfigurationFolder(folderPath, sectionToSave);
            }
            catch (Exception ex)
            {
                exceptionMessage = ex.Message;
            }

            ShowSaveMessage(saveResult, exceptionMessage);
        }

        /// <summary>
        /// Asks for a target file and writes the items there. The dialog is set to .txt and
        /// all-files filters, a default name cleaned from currentListName, and an overwrite prompt.
        /// Cancel does nothing.
        /// </summary>
        public static void ExportListToExternalFile
        (
            List<WordMultipleReplaceTextItem> textItems, SaveFileDialog saveFileDialog,
            bool append = false, string currentListName = ""
        )
        {
            if (saveFileDialog == null)
            {
                throw new ArgumentNullException(nameof(saveFileDialog));
            }

            if (textItems == null)
            {
                throw new ArgumentNullException(nameof(textItems));
            }

            var manager = CreateManager();

            saveFileDialog.Title = Properties.Resources._Std_Prompt_ExportTextItemsToFile_DialogTitle;
            saveFileDialog.Filter = string.Format
            (
                "{0}|*.txt|{1}|*.*",
                Properties.Resources.FileDialogue_Filter_TextFiles, Properties.Resources.FileDialogue_Filter_AllFiles
            );
            saveFileDialog.FileName = AppHelpers.RemoveInvalidFileNameChars(currentListName);
            saveFileDialog.OverwritePrompt = true;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                var configFolder = GetListFolderPath().Trim('\\');
                var fileFolder = (Path.GetDirectoryName(saveFileDialog.FileName) ?? "").Trim('\\');

                // The same folder rule as SaveExistingList: exporting into the list folder is
                // refused with a warning.
                if (string.Equals(configFolder, fileFolder, StringComparison.OrdinalIgnoreCase))
                {
                    MessageBox.Show
                    (
                        Properties.Resources._SearchExpressionList_Warning_ExternalFileToConfigFolder,
                        Properties.Resources.AppTitle,
                        MessageBoxButtons.OK, MessageBoxIcon.Exclamation
                    );

                    return;
                }

                var path = saveFileDialog.FileName;

                // Appending only happens when the file already exists. Otherwise the file is
                // written with just the new items.
                if (append && File.Exists(path))
                {
                    List<WordMultipleReplaceTextItem> existingTextItems = null;

                    try
                    {
                        existingTextItems = manager.LoadFromFile(path);
                    }
                    catch (Exception exc)
                    {
                        // A file that cannot be read stops the export before anything is written,
                        // so it is not overwritten.
                        ShowSaveMessage(false, exc.Message);
                        return;
                    }

                    if (existingTextItems != null)
                    {
                        // Stored items keep their order and come first. New items follow unless
                        // their signature is already stored. If the file held no items, textItems
                        // stays as given and is written alone.
                        var existingSignatures = existingTextItems.Select(item => item.GetSignature()).ToList();

                        if (existingSignatures.Count > 0)
                        {
                            var textItemSignatures = new HashSet<string>(existingSignatures, StringComparer.Ordinal);

                            existingTextItems.AddRange(textItems.Where(item => !textItemSignatures.Contains(item.GetSignature())));

                            // Only the local variable is reassigned, so the caller's list is not
                            // modified.
                            textItems = existingTextItems;
                        }
                    }
                }

                var exceptionMessage = string.Empty;
                var saveResult = false;

                try
                {
                    saveResult = manager.SaveToFile(path, textItems);
                }
                catch (Exception ex)
                {
                    exceptionMessage = ex.Message;
                }

                ShowSaveMessage(saveResult, exceptionMessage);
            }
        }

        /// <summary>
        /// Serializes the items with the manager and puts the text on the clipboard. An empty
        /// result leaves the clipboard unchanged but still reports success, because success here
        /// means only that no exception was caught.
        /// </summary>
        public static void SaveListToClipboard(List<WordMultipleReplaceTextItem> textItems)
        {
            if (textItems == null)
            {
                throw new ArgumentNullException(nameof(textItems));
            }

            var manager = CreateManager();

            var exceptionMessage = string.Empty;

            try
            {
                var convertedString = manager.ConvertToString(textItems);

                if (!string.IsNullOrEmpty(convertedString))
                {
                    Clipboard.SetText(convertedString);
                }
            }
            catch (Exception exc)
            {
                exceptionMessage = exc.Message;
            }

            ShowSaveMessage(exceptionMessage == string.Empty, exceptionMessage);
        }

        /// <summary>
        /// OrderBy is a stable sort, so sections keep their original order within the read-only
        /// group and within the writable group. The result is evaluated lazily when it is
        /// enumerated.
        /// </summary>
        public static IEnumerable<TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>> GetSortedSections(IEnumerable<TTIO.TabulatedFileDataManagerSection<WordMultipleReplaceTextItem>> sections)
        {
            if (sections == null)
            {
                throw new ArgumentNullException(nameof(sections));
            }

            // Read-only sections come first.
            return sections.OrderBy(section => section.IsReadOnly ? 0 : 1);
        }

        /// <summary>
        /// Loads a named configuration list and passes its items to gridAddAction, then calls
        /// successAction if one was given. The out flag is set false first, so it is defined on
        /// every exit. An empty name returns at once. Exceptions from loading are not caught here,
        /// unlike the file and clipboard loaders.
        /// </summary>
        public static void LoadListFromConfigFile
        (
            string listName,
            Action<IEnumerable<WordMultipleReplaceTextItem>> gridAddAction,
            Action successAction,
            out bool hasIndividualHighlightColorSetting
        )
        {
            if (gridAddAction == null)
            {
                throw new ArgumentNullException(nameof(gridAddAction));
            }

            hasIndividualHighlightColorSetting = false;

            if (string.IsNullOrEmpty(listName))
            {
                return;
            }

            var manager = CreateManager();
            var folderPath = GetListFolderPath();

            var ds = manager.LoadSectionFromConfigurationFolder(folderPath, listName);

            if (ds != null)
            {
                // The flag is true when at least one item has a highlight other than
                // wdNoHighlight.
                hasIndividualHighlightColorSetting = ds.Items.Any(item => item.HighlightColor != WdColorIndex.wdNoHighlight);
                gridAddAction(ds.Items);

                if (successAction != null)
                {
                    successAction();
                }
            }
        }

        /// <summary>
        /// Lets the user pick a file and loads its items into the grid through gridAddAction. The
        /// file name is cleared so no earlier choice is suggested. Every exception is swallowed,
        /// including ones from gridAddAction and successAction. The flag is computed before
        /// gridAddAction runs, so it keeps its value if that action throws.
        /// </summary>
        public static void LoadListFromExternalFile
        (
            OpenFileDialog openFileDialog,
            Action<IEnumerable<WordMultipleReplaceTextItem>> gridAddAction,
            Action successAction,
            out bool hasIndividualHighlightColorSetting
        )
        {
            if (openFileDialog == null)
            {
                throw new ArgumentNullException(nameof(openFileDialog));
            }

            if (gridAddAction == null)
            {
                throw new ArgumentNullException(nameof(gridAddAction));
            }

            hasIndividualHighlightColorSetting = false;

            var manager = CreateManager();

            openFileDialog.Title = Properties.Resources._Std_Prompt_ImportTextItemsFromFile_DialogTitle;
            openFileDialog.Filter = string.Format
            (
                "{0}|*.txt|{1}|*.*",
                Properties.Resources.FileDialogue_Filter_TextFiles, Properties.Resources.FileDialogue_Filter_AllFiles
            );
            openFileDialog.FileName = "";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    var searchItems = manager.LoadFromFile(openFileDialog.FileName);

                    if (searchItems != null)
                    {
                        hasIndividualHighlightColorSetting = searchItems.Any(item => item.HighlightColor != WdColorIndex.wdNoHighlight);

                        gridAddAction(searchItems);

                        if (successAction != null)
                        {
                            successAction();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Parses the clipboard text as a list and passes the items to gridAddAction. Empty
        /// clipboard text returns with the flag false. Parse failures and exceptions from either
        /// action are swallowed.
        /// </summary>
        public static void LoadListFromClipboard
        (
            Action<IEnumerable<WordMultipleReplaceTextItem>> gridAddAction,
            Action successAction,
            out bool hasIndividualHighlightColorSetting
        )
        {
            if (gridAddAction == null)
            {
                throw new ArgumentNullException(nameof(gridAddAction));
            }

            hasIndividualHighlightColorSetting = false;

            var manager = CreateManager();

            var clipboardString = Clipboard.GetText();

            if (string.IsNullOrEmpty(clipboardString))
            {
                return;
            }

            try
            {
                var searchItems = manager.LoadFromString(clipboardString);

                if (searchItems != null)
                {
                    hasIndividualHighlightColorSetting = searchItems.Any(item => item.HighlightColor != WdColorIndex.wdNoHighlight);

                    gridAddAction(searchItems);

                    if (successAction != null)
                    {
                        successAction();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion // List folder controls

        /// <summary>
        /// Shared result box for SaveListToConfigFile, ExportListToExternalFile and
        /// SaveListToClipboard. On failure the error message is formatted into the export error
        /// text. SaveNewList uses its own list-save texts instead.
        /// </summary>
        private static void ShowSaveMessage(bool success, string errorMessage)
        {
            if (success)
            {
                MessageBox.Show
                (
                    Properties.Resources._Std_Message_SearchItemListExportSuccess, Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Information
                );
            }
            else
            {
                MessageBox.Show
                (
                    string.Format(Properties.Resources._Std_Message_ListExportError, errorMessage), Properties.Resources.AppTitle,
                    MessageBoxButtons.OK, MessageBoxIcon.Error
                );
            }
        }
    }
}
