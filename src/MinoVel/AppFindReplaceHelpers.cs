/*
 * Builds the symbol-insertion and grid context menus used by find & replace, and converts the
 * caret codes and placeholders those menus insert into the forms each search mode needs.
 * ConfigureInsertFindReplaceSymbolPopupMenu fills a menu whose item tags are codes of the kind
 * GetFindReplaceSymbol maps for wildcard, plain-text or regex use.
 * ConvertSpecialReplacementSequencesToText then turns caret codes and the {para}-style
 * placeholders into real characters. AddRtfRunWithSpecialSymbols renders a subset of the same
 * codes as visible RTF marks, and FindSpecialCodes lets AdaptReplacementTextCase change letter
 * case without touching codes. Both menu builders keep state in the ContextMenuStrip itself, in
 * its Tag or in item tags, so repeated calls reuse or update the existing items instead of
 * rebuilding them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using JaldeNia.RTF;
using JaldeNia.Strings;
using TenTec.Windows.iGridLib;

namespace MinoVel
{
    /// <summary>
    /// Provides helper methods for functionality related to find&replace patterns.
    /// </summary>
    internal static class AppFindReplaceHelpers
    {
        #region Constants

        /// <summary>
        /// Tag for the "Add" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string AddNew = "add";

        /// <summary>
        /// Tag for the "Add multiple" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string AddNewMultiple = "addmultiple";

        /// <summary>
        /// Tag for the "Edit" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string EditSelected = "edit";

        /// <summary>
        /// Tag for the "Batch edit" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string BatchEditSelected = "batchedit";

        /// <summary>
        /// Tag for the "Duplicate" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string DuplicateSelected = "duplicate";

        /// <summary>
        /// Tag for the "Remove" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string RemoveSelected = "remove";

        /// <summary>
        /// Tag for the "Clear" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string Clear = "clear";

        /// <summary>
        /// Tag for the "Enable selected" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string EnableSelected = "enableselected";

        /// <summary>
        /// Tag for the "Disable selected" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string DisableSelected = "disableselected";

        /// <summary>
        /// Tag for the "Enable all" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string EnableAll = "enableall";

        /// <summary>
        /// Tag for the "Disable all" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string DisableAll = "disableall";

        /// <summary>
        /// Tag for the "Enable all except selected" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string EnableAllExceptSelected = "enableallexceptselected";

        /// <summary>
        /// Tag for the "Disable all except selected" command of the popup menu of the find&replace grid.
        /// </summary>
        public const string DisableAllExceptSelected = "disableallexceptselected";

        /// <summary>
        /// Tag for the toolstrip separator preceding the options for enabling/disabling selected rows of the grid.
        /// </summary>
        public const string SeparatorEnableDisableSelected = "sep-enablesel";

        /// <summary>
        /// Tag for the toolstrip separator preceding the options for enabling/disabling all rows of the grid.
        /// </summary>
        public const string SeparatorEnableDisableAll = "sep-enableall";

        /// <summary>
        /// Tag for the toolstrip separator preceding the options for enabling/disabling all rows except selected.
        /// </summary>
        public const string SeparatorEnableDisableAllExceptSelected = "sep-enableallexcept";

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for wildcard find / wildcard replace.
        /// </summary>
        private const int SECTION_WILDCARDS_WILDCARDS = 1;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for wildcard find.
        /// </summary>
        private const int SECTION_WILDCARDS_FINDWHAT = 2;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for non-wildcard non-plaintext find/replace.
        /// </summary>
        private const int SECTION_NONPRINT_MAIN = 3;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails text symbols for wildcard find/replace.
        /// </summary>
        private const int SECTION_TEXT_WILDCARDS = 4;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails printable special symbols (non-whitespace) for all find-replace contexts.
        /// </summary>
        private const int SECTION_PRINT_MAIN = 5;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special replace symbols.
        /// </summary>
        private const int SECTION_REPLACE_SPECIAL = 6;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for all dashes for all find-replace contexts.
        /// </summary>
        private const int SECTION_PRINT_DASH = 7;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for objects.
        /// </summary>
        private const int SECTION_OBJECTS = 8;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for breaks in non-plaintext mode.
        /// </summary>
        private const int SECTION_NONPRINT_SPECIALBREAKS = 9;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special space symbols.
        /// </summary>
        private const int SECTION_NONPRINT_SPACES = 10;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for non-wildcard regex find.
        /// </summary>
        private const int SECTION_REGEX_FIND = 11;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for non-wildcard regex replace.
        /// </summary>
        private const int SECTION_REGEX_REPLACE = 12;

        /// <summary>
        /// Menu option to use when configuring menus: This section entails special symbols for right-to-left context.
        /// </summary>
        private const int SECTION_RTL = 13;

        #endregion

        #region configuration methods

        /// <summary>
        /// Fills the menu with insertable symbols for one combination of flags: isText selects
        /// caret-code mode over regex mode, useWildcards applies only in text mode, and replacement
        /// selects the replace field. Each item's Text is a resource label and its Tag is the
        /// literal code to insert. Sections are separated by comparing lastSectionId before each
        /// block, so consecutive blocks that share a section id run together. For example, text +
        /// wildcards + find gives the wildcard block, breaks and tab, printable marks, dashes, ^2,
        /// ^m, the special breaks including ^n, spaces without ^w, and the right-to-left marks,
        /// with no regex section.
        /// </summary>
        public static void ConfigureInsertFindReplaceSymbolPopupMenu(ContextMenuStrip menuStrip, bool useWildcards, bool isText, bool replacement = false, bool forReplacementTextEditDialog = false)
        {
            if (menuStrip == null)
                throw new ArgumentNullException("menuStrip");

            // The four flags are packed into a tuple and stored in menuStrip.Tag at the end of the
            // method. Tuple equality compares the values, so a later call with the same flags is
            // recognised as unchanged.
            Tuple<bool, bool, bool, bool> newState = new Tuple<bool, bool, bool, bool>(isText, useWildcards, replacement, forReplacementTextEditDialog);

            // The paragraph-break item ^p is offered in text mode or in any replace field; a regex
            // find field (isText false, replacement false) gets no ^p item.
            bool mainCharsParaBreakIsWorking = isText || replacement;
            // Equivalent to isText || !replacement. It controls only the column-break item ^n,
            // which is therefore left out in the regex replace field only.
            bool mainCharsLineBreakIsWorking = !(!isText && replacement);

            // Rebuilding is skipped only when the menu already has items and its stored flags
            // match. An empty menu is always rebuilt, even if its Tag happens to hold the same
            // tuple.
            if (menuStrip.Items.Count > 0)
            {
                // The as-cast yields null when the Tag holds anything else, and Equals(null) is
                // false, so a foreign Tag forces a rebuild.
                Tuple<bool, bool, bool, bool> state = menuStrip.Tag as Tuple<bool, bool, bool, bool>;
                if (newState.Equals(state))
                    return;
            }

            menuStrip.Items.Clear();

            // Holds the id of the last section that added items. A separator is inserted only when
            // a block's id differs from it and the menu is not empty, so the menu never starts
            // with a separator and sections that share an id are not split.
            int lastSectionId = 0;

            // Wildcard operators are offered only in the find field of text mode with wildcards
            // on. Their tags are inserted literally, although GetFindReplaceSymbol adjusts {;} to
            // the current list separator.
            if (!replacement && isText && useWildcards)
            {
                lastSectionId = SECTION_WILDCARDS_WILDCARDS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_AnyChar, Tag = "?" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_CharRange, Tag = "[-]" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_WordStart, Tag = "<" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_WordEnd, Tag = ">" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_Expression, Tag = "()" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_Not, Tag = "[!]" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_NumOccurrences, Tag = "{;}" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_PrevOnePlus, Tag = "@" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_ZeroPlus, Tag = "*" });
            }

            // In wildcard replace, \1 refers back to the first parenthesised expression of the
            // find pattern. It is left out when the menu serves the standalone replacement-text
            // edit dialog.
            if (replacement && isText && useWildcards && !forReplacementTextEditDialog)
            {
                if (lastSectionId != SECTION_WILDCARDS_FINDWHAT && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_WILDCARDS_FINDWHAT;
                menuStrip.Items.Add(new ToolStripMenuItem() {Text = Properties.Resources.FindReplace_SpecialSymbol_Word_FindWhatExpression, Tag = @"\1"});
            }

            // This section is always added, so from here on the menu is never empty and the later
            // Items.Count checks only keep a separator out of the very first position.
            if (lastSectionId != SECTION_NONPRINT_MAIN && menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            lastSectionId = SECTION_NONPRINT_MAIN;

            if (mainCharsParaBreakIsWorking)
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_ParaBreak, Tag = "^p" });

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_LineBreak, Tag = "^l" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Tab, Tag = "^t" });

            // Any-character, digit and letter codes exist only for a non-wildcard text find. With
            // wildcards the operators above cover these cases.
            if (!replacement && isText && !useWildcards)
            {
                if (lastSectionId != SECTION_TEXT_WILDCARDS && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_TEXT_WILDCARDS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_AnyChar, Tag = "^?" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Digit, Tag = "^#" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Letter, Tag = "^$" });
            }

            // Caret, section sign, pilcrow and ellipsis are offered in every mode. In regex mode
            // GetFindReplaceSymbol converts their caret tags to escapes or literal characters.
            if (lastSectionId != SECTION_PRINT_MAIN && menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            lastSectionId = SECTION_PRINT_MAIN;

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Caret, Tag = "^^" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_SectionChar, Tag = "^%" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Pilcrow, Tag = "^v" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Ellipsis, Tag = "^i" });

            // Replace options only
            if (replacement && isText)
            {
                if (lastSectionId != SECTION_REPLACE_SPECIAL && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_REPLACE_SPECIAL;

                if (!forReplacementTextEditDialog)
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_FindWhatText, Tag = "^&" });

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_ClipboardContents, Tag = "^c" });
            }

            if (lastSectionId != SECTION_PRINT_DASH && menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            lastSectionId = SECTION_PRINT_DASH;

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_EnDash, Tag = "^=" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_EmDash, Tag = "^+" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_NbHyphen, Tag = "^~" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_OptionalHyphen, Tag = "^-" });

            // Graphic, field, footnote and endnote marks are searchable only in a non-wildcard
            // text find.
            if (!replacement && isText && !useWildcards)
            {
                if (lastSectionId != SECTION_OBJECTS && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_OBJECTS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Graphic, Tag = "^g" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Field, Tag = "^d" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_FootnoteMark, Tag = "^f" });
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_EndnoteMark, Tag = "^e" });
            }

            // Shares SECTION_OBJECTS with the block above, so in non-wildcard text find the ^2
            // item joins that group without a separator. With wildcards on it opens the group on
            // its own.
            if (!replacement && isText)
            {
                if (lastSectionId != SECTION_OBJECTS && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_OBJECTS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_FootnoteOrEndnoteMark, Tag = "^2" });
            }

            // The three blocks that follow all use SECTION_NONPRINT_SPECIALBREAKS, so each adds a
            // separator only if it is the first of them to add anything. The first two conditions
            // exclude each other, so a single ^m item appears, labelled as page/section break for
            // a wildcard find and as page break for a non-wildcard find or a text replace.
            if (!replacement && isText && useWildcards)
            {
                if (lastSectionId != SECTION_NONPRINT_SPECIALBREAKS && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_NONPRINT_SPECIALBREAKS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialWildcardSymbol_Word_PageSectionBreak, Tag = "^m" });
            }

            if (isText && (replacement || !useWildcards))
            {
                if (lastSectionId != SECTION_NONPRINT_SPECIALBREAKS && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_NONPRINT_SPECIALBREAKS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_PageBreak, Tag = "^m" });
            }

            // The section-break code ^b is offered only in a non-wildcard text find.
            if (isText && !replacement && !useWildcards)
            {
                if (lastSectionId != SECTION_NONPRINT_SPECIALBREAKS && menuStrip.Items.Count > 0)
                    menuStrip.Items.Add(new ToolStripSeparator());

                lastSectionId = SECTION_NONPRINT_SPECIALBREAKS;

                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_SectionBreak, Tag = "^b" });
            }

            // Also shares the special-breaks id, so when a ^m or ^b block ran just before, the
            // column and no-width break items follow them with no separator.
            if (lastSectionId != SECTION_NONPRINT_SPECIALBREAKS && menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            lastSectionId = SECTION_NONPRINT_SPECIALBREAKS;

            if (mainCharsLineBreakIsWorking)
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_ColBreak, Tag = "^n" });

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_NoWidthOptionalBreak, Tag = "^x" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_NoWidthNonBreak, Tag = "^z" });

            if (lastSectionId != SECTION_NONPRINT_SPACES && menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            lastSectionId = SECTION_NONPRINT_SPACES;

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_NbSpace, Tag = "^s" });

            // The any-whitespace code ^w is a find-only code and is not offered in wildcard mode
            // or in regex mode.
            if (isText && !replacement && !useWildcards)
                menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Whitespace, Tag = "^w" });

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_FourPerEmSpace, Tag = "^q" });

            // Right-to-left, left-to-right and zero-width joiner/non-joiner marks are offered in
            // every mode.
            if (lastSectionId != SECTION_RTL && menuStrip.Items.Count > 0)
                menuStrip.Items.Add(new ToolStripSeparator());

            lastSectionId = SECTION_RTL;

            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_RtlMark, Tag = "^r" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_LtrMark, Tag = "^h" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Zwjoiner, Tag = "^y" });
            menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Word_Zwnonjoiner, Tag = "^o" });

            // Regex syntax is added only in regex mode and never for the replacement-text edit
            // dialog. Find and replace get different sets because .NET regex patterns and
            // substitution strings use different syntax.
            if (!forReplacementTextEditDialog && !isText)
            {
                if (!replacement)
                {
                    if (lastSectionId != SECTION_REGEX_FIND && menuStrip.Items.Count > 0)
                        menuStrip.Items.Add(new ToolStripSeparator());

                    lastSectionId = SECTION_REGEX_FIND;

                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_AnyChar, Tag = "." });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Digit, Tag = @"\d" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Whitespace, Tag = @"\s" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_NonWhitespace, Tag = @"\S" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Alphanumeric, Tag = @"\w" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_NonAlphanumeric, Tag = @"\W" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Tab, Tag = @"\t" });

                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_UppercaseLetter, Tag = @"\p{Lu}" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_LowercaseLetter, Tag = @"\p{Ll}" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_UnicodeChar, Tag = @"\u0000" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_UnicodeCategoryChar, Tag = @"\p{X}" });

                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_CharRange, Tag = @"[a-z]" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_CharSet, Tag = @"[abc]" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_NotCharSet, Tag = @"[^abc]" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Alternatives, Tag = @"(A|B)" });

                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepZeroOne, Tag = @"?" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepOneMore, Tag = @"+" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepZeroMore, Tag = @"*" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepZeroOneNongreedy, Tag = @"??" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepOneMoreNongreedy, Tag = @"+?" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepZeroMoreNongreedy, Tag = @"*?" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepFromTo, Tag = @"{1,3}" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_RepExactly, Tag = @"{2}" });

                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Group, Tag = @"()" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_GroupNoncapturing, Tag = @"(?:)" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_PositiveLookahead, Tag = @"(?=)" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_NegativeLookahead, Tag = @"(?!)" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_PositiveLookbehind, Tag = @"(?<=)" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_NegativeLookbehind, Tag = @"(?<!)" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Start, Tag = @"^" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_End, Tag = @"$" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_WordBoundary, Tag = @"\b" });
                    // \1 is a back reference inside the pattern. The replace section below uses $1
                    // to insert the same group into the result.
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_GroupBackref, Tag = @"\1" });
                }
                else
                {
                    if (lastSectionId != SECTION_REGEX_REPLACE && menuStrip.Items.Count > 0)
                        menuStrip.Items.Add(new ToolStripSeparator());

                    lastSectionId = SECTION_REGEX_REPLACE;

                    // These are the .NET Regex.Replace substitution tokens: the whole match, a
                    // numbered or named group, a literal dollar, the text before or after the
                    // match, the last captured group and the whole input.
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_Matchref, Tag = @"$&" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_Groupref, Tag = @"$1" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_NamedGroupref, Tag = @"${name}" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_DollarSign, Tag = @"$$" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_InputTextBeforeMatch, Tag = @"$`" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_InputTextAfterMatch, Tag = @"$'" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_LastCapturedGroup, Tag = @"$+" });
                    menuStrip.Items.Add(new ToolStripMenuItem() { Text = Properties.Resources.FindReplace_SpecialSymbol_Regex_Replace_InputString, Tag = @"$_" });
                }
            }

            // The flags are recorded only after the menu has been fully built, so the next call
            // can compare against them.
            menuStrip.Tag = newState;
        }

        /// <summary>
        /// Updates the grid's context menu to reflect the current selection and the
        /// enabled/disabled state of the rows. On the first call, when the menu is empty, it
        /// creates every item with tags from the constants above. Later calls find those items by
        /// tag and only change Enabled and Visible, so commands handled through the tags keep
        /// working. The Add and Add multiple items carry no condition and are never updated. A
        /// row's state comes from the IWordSearchableTextItem held in the AuxValue of its first
        /// cell, and rows without one count as neither enabled nor disabled.
        /// </summary>
        public static void ConfigureFindGridPopupMenu(ContextMenuStrip menuStrip, iGrid grid)
        {
            if (menuStrip == null)
                throw new ArgumentNullException("menuStrip");

            if (grid == null)
                throw new ArgumentNullException("grid");

            int selectedRowCount = grid.SelectedRows.Count;
            int totalRowCount = grid.Rows.Count;
            bool hasSelection = selectedRowCount > 0;
            bool hasMultiSelection = selectedRowCount > 1;
            bool hasItems = totalRowCount > 0;
            bool anyEnabled = false;
            bool anyDisabled = false;
            bool anyEnabledSelected = false;
            bool anyDisabledSelected = false;

            // Scans only the selected rows and stops early once both an enabled and a disabled
            // item have been seen, because no later row can change either flag.
            if (hasSelection)
            {
                foreach (iGRow row in grid.SelectedRows)
                {
                    IWordSearchableTextItem item = row.Cells[0].AuxValue as IWordSearchableTextItem;
                    if (item != null)
                    {
                        if (item.Disabled)
                            anyDisabledSelected = true;
                        else
                            anyEnabledSelected = true;

                        if (anyEnabledSelected && anyDisabledSelected)
                            break;
                    }
                }
            }

            // Whole-grid flags are derived without a second scan where possible. If every row is
            // selected, the selection flags are the grid flags. For an empty grid with no
            // selection this gives both as false. If the selection already holds both states, the
            // grid holds both too. Only in the remaining case are all rows scanned, for example
            // with 5 rows of which 2 are selected and both enabled, where only a full scan can
            // reveal a disabled row.
            if (totalRowCount == selectedRowCount)
            {
                anyEnabled = anyEnabledSelected;
                anyDisabled = anyDisabledSelected;
            }
            else if (anyEnabledSelected && anyDisabledSelected)
            {
                anyEnabled = true;
                anyDisabled = true;
            }
            else
            {
                foreach (iGRow row in grid.Rows)
                {
                    IWordSearchableTextItem item = row.Cells[0].AuxValue as IWordSearchableTextItem;
                    if (item != null)
                    {
                        if (item.Disabled)
                            anyDisabled = true;
                        else
                            anyEnabled = true;

                        if (anyEnabled && anyDisabled)
                            break;
                    }
                }
            }

            // An empty menu is treated as not yet built. Any existing items are assumed to be the
            // set created here, because the update branch changes only items it can match by tag.
            if (menuStrip.Items.Count == 0)
            {
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_Add, Tag = AppFindReplaceHelpers.AddNew });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_AddMultiple, Tag = AppFindReplaceHelpers.AddNewMultiple });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_Edit, Tag = AppFindReplaceHelpers.EditSelected, Enabled = hasSelection });
                // Batch edit needs at least two selected rows, so it stays disabled with a single
                // selection.
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_BatchEditParams, Tag = AppFindReplaceHelpers.BatchEditSelected, Enabled = hasMultiSelection });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_Duplicate, Tag = AppFindReplaceHelpers.DuplicateSelected, Enabled = hasSelection });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_Remove, Tag = AppFindReplaceHelpers.RemoveSelected, Enabled = hasSelection });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_Clear, Tag = AppFindReplaceHelpers.Clear, Enabled = hasItems });

                // Each separator carries its own tag so the update branch can hide it together
                // with the items it introduces.
                menuStrip.Items.Add(new ToolStripSeparator { Tag = AppFindReplaceHelpers.SeparatorEnableDisableSelected, Visible = hasSelection });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_EnableSelected, Tag = AppFindReplaceHelpers.EnableSelected, Enabled = anyDisabledSelected, Visible = hasSelection });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_DisableSelected, Tag = AppFindReplaceHelpers.DisableSelected, Enabled = anyEnabledSelected, Visible = hasSelection });

                menuStrip.Items.Add(new ToolStripSeparator { Tag = AppFindReplaceHelpers.SeparatorEnableDisableAll, Visible = hasItems });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_EnableAll, Tag = AppFindReplaceHelpers.EnableAll, Enabled = anyDisabled, Visible = hasItems });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_DisableAll, Tag = AppFindReplaceHelpers.DisableAll, Enabled = anyEnabled, Visible = hasItems });

                // The "all except selected" commands make sense only when some rows are not
                // selected. With 4 rows and 4 selected they are hidden, and with 4 rows and 1
                // selected they show. They are always enabled when shown, and their state is not
                // checked.
                menuStrip.Items.Add(new ToolStripSeparator { Tag = AppFindReplaceHelpers.SeparatorEnableDisableAllExceptSelected, Visible = hasSelection && selectedRowCount < totalRowCount });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_EnableAllExceptSelected, Tag = AppFindReplaceHelpers.EnableAllExceptSelected, Enabled = true, Visible = hasSelection && selectedRowCount < totalRowCount });
                menuStrip.Items.Add(new ToolStripMenuItem { Text = Properties.Resources.FindReplaceGrid_PopupMenu_DisableAllExceptSelected, Tag = AppFindReplaceHelpers.DisableAllExceptSelected, Enabled = true, Visible = hasSelection && selectedRowCount < totalRowCount });
            }
            else
            {
                // The update branch applies the same conditions as the creation branch above, so
                // any change to a condition must be made in both places to keep the first and
                // later openings consistent.
                foreach (ToolStripItem item in menuStrip.Items)
                {
                    ToolStripMenuItem customItem = item as ToolStripMenuItem;
                    if (customItem != null)
                    {
                        string tag = customItem.Tag as string;
                        if (tag == null)
                            continue;

                        switch (tag)
                        {
                            case AppFindReplaceHelpers.EditSelected:
                                customItem.Enabled = hasSelection;
                                break;
                            case AppFindReplaceHelpers.DuplicateSelected:
                                customItem.Enabled = hasSelection;
                                break;
                            case AppFindReplaceHelpers.RemoveSelected:
                                customItem.Enabled = hasSelection;
                                break;
                            case AppFindReplaceHelpers.Clear:
                                customItem.Enabled = hasItems;
                                break;
                            case AppFindReplaceHelpers.EnableSelected:
                                customItem.Enabled = anyDisabledSelected;
                                customItem.Visible = hasSelection;
                                break;
                            case AppFindReplaceHelpers.DisableSelected:
                                customItem.Enabled = anyEnabledSelected;
                                customItem.Visible = hasSelection;
                                break;
                            case AppFindReplaceHelpers.EnableAll:
                                customItem.Enabled = anyDisabled;
                                customItem.Visible = hasItems;
                                break;
                            case AppFindReplaceHelpers.DisableAll:
                                customItem.Enabled = anyEnabled;
                                customItem.Visible = hasItems;
                                break;
                            case AppFindReplaceHelpers.EnableAllExceptSelected:
                                customItem.Enabled = true;
                                customItem.Visible = hasSelection && selectedRowCount < totalRowCount;
                                break;
                            case AppFindReplaceHelpers.DisableAllExceptSelected:
                                customItem.Enabled = true;
                                customItem.Visible = hasSelection && selectedRowCount < totalRowCount;
                                break;
                            case AppFindReplaceHelpers.BatchEditSelected:
                                customItem.Enabled = hasMultiSelection;
                                break;
                        }

                        // Skips the separator check for menu items; an item is either a
                        // ToolStripMenuItem or a ToolStripSeparator, never both.
                        continue;
                    }

                    ToolStripSeparator separatorItem = item as ToolStripSeparator;
                    if (separatorItem != null)
                    {
                        string tag = separatorItem.Tag as string;
                        if (tag == null)
                            continue;

                        switch (tag)
                        {
                            case AppFindReplaceHelpers.SeparatorEnableDisableSelected:
                                separatorItem.Visible = hasSelection;
                                break;
                            case AppFindReplaceHelpers.SeparatorEnableDisableAll:
                                separatorItem.Visible = hasItems;
                                break;
                            case AppFindReplaceHelpers.SeparatorEnableDisableAllExceptSelected:
                                // Equivalent to hasSelection && selectedRowCount < totalRowCount,
                                // the condition used for the items of this group.
                                separatorItem.Visible = hasSelection ? selectedRowCount < totalRowCount : false;
                                break;
                        }
                    }
                }
            }
        }

        #endregion

        #region other methods

        /// <summary>
        /// Converts a symbol-menu tag into the text to insert for the given mode. Wildcard find
        /// returns tags almost unchanged. Regex find returns escape sequences the regex parser
        /// understands. Regex replace returns literal characters or brace placeholders such as
        /// {para}, which ConvertSpecialReplacementSequencesToText later turns into characters.
        /// Plain-text mode and any tag without a mapping, such as ^m or regex tags, are returned as
        /// given.
        /// </summary>
        public static string GetFindReplaceSymbol(string findReplaceSymbolTag, bool useWildcards, bool isText, bool replacement = false)
        {
            if (!replacement && isText && useWildcards)
            {
                // In wildcard find ^p is replaced by ^13, the code for the paragraph character,
                // which FindSpecialCodes and ConvertSpecialReplacementSequencesToText also
                // recognise.
                if (findReplaceSymbolTag == "^p")
                    return "^13";

                if (findReplaceSymbolTag == "{;}")
                    return findReplaceSymbolTag.Replace(";", CultureInfo.CurrentCulture.TextInfo.ListSeparator);

                return findReplaceSymbolTag;
            }
            
            if (!isText)
            {
                // regex find or replace, no wildcards
                if (!replacement)
                {
                    switch (findReplaceSymbolTag)
                    {
                        case "^p": return @"\u000D";
                        case "^l": return @"\u000B";
                        case "^t": return @"\u0009";
                        case "^^": return @"\^";
                        case "^%": return @"\u00A7";
                        case "^v": return @"\u00B6";
                        case "^+": return @"\u2014";
                        case "^=": return @"\u2013";
                        case "^~": return @"\u001E";
                        case "^s": return @"\u00A0";
                        case "^-": return @"\u001F";
                        case "^i":
                        case "^j": return @"\u2026";
                        case "^q": return @"\u2005";
                        case "^x":
                        case "^o": return @"\u200C";
                        case "^z":
                        case "^y": return @"\u200D";
                        case "^n": return @"\u000E";
                        case "^r": return @"\u200F";
                        case "^h": return @"\u200E";
                    }
                }
                else
                {
                    switch (findReplaceSymbolTag)
                    {
                        case "^p": return @"{para}";
                        case "^l": return @"{br}";
                        case "^t": return @"{tab}";
                        case "^^": return @"^";  // No regex replacement equivalent
                        case "^%": return @"§";  // No regex replacement equivalent
                        case "^v": return @"¶";  // No regex replacement equivalent
                        case "^+": return @"—";  // No regex replacement equivalent
                        case "^=": return @"–";  // No regex replacement equivalent
                        case "^~": return @"{nbhyphen}";
                        case "^s": return "\u00A0";
                        case "^-": return @"{opthyphen}";
                        case "^i":
                        case "^j": return @"…";  // No regex replacement equivalent
                        case "^q": return "\u2005";
                        case "^x":
                        case "^o": return "\u200C";
                        case "^z":
                        case "^y": return "\u200D";
                        case "^r": return "\u200F";
                        case "^h": return "\u200E";
                    }
                }
            }
            
            return findReplaceSymbolTag;
        }

        /// <summary>
        /// Returns the positions of every caret code and brace placeholder that the conversion
        /// methods in this class understand. The search is ordinal so case and culture cannot
        /// change what counts as a code. The actual matching, including how overlapping needles
        /// such as ^13 and ^0013 are resolved, is done by StringHelpers.FindAllNeedles.
        /// </summary>
        public static List<NeedleInfo> FindSpecialCodes(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            string[] needles = { "^^", "^p", "^l", "^t", "^%", "^v", "^+", "^=", "^~", "^s", "^-", "^m", "^&", "^n", "^c", "^i", "^j", "^q", "^x", "^z", "^r", "^h", "^y", "^o", "^13", "^0013", "{para}", "{br}", "{tab}", "{nbhyphen}", "{opthyphen}" };
            return StringHelpers.FindAllNeedles(text, needles, StringComparison.Ordinal);
        }

        /// <summary>
        /// Makes the replacement follow the case of the found text while keeping special codes
        /// intact. Mixed case and empty text are returned unchanged. For AllUppercase, only the
        /// text between codes is uppercased, because uppercasing a code would change its meaning.
        /// For example, "ab^pcd" becomes "AB^pCD", not "AB^PCD". Any other case value only
        /// capitalises a leading lowercase letter, so "word" becomes "Word" and "1st" is left
        /// alone.
        /// </summary>
        public static string AdaptReplacementTextCaseWithSpecialCodes(string replacementText, WordFoundRangeReplacementCase foundTextCase)
        {
            if (replacementText == null)
                throw new ArgumentNullException("replacementText");

            if (foundTextCase == WordFoundRangeReplacementCase.Mixed
                || replacementText == string.Empty)
                return replacementText;

            if (foundTextCase == WordFoundRangeReplacementCase.AllUppercase)
            {
                List<NeedleInfo> codesInfo = AppFindReplaceHelpers.FindSpecialCodes(replacementText);
                // With no codes present the whole string can be uppercased in one call.
                if (codesInfo.Count == 0)
                    return replacementText.ToUpperInvariant();

                StringBuilder resultTextSb = new StringBuilder(replacementText.Length);
                int currentIndex = 0;
                // The matches are expected in ascending order without overlap. Each segment before
                // a match is uppercased, the code itself is copied as is, and currentIndex moves
                // past it. Tracing "ab^pcd": the match at 2 with length 2 appends "AB" then "^p",
                // currentIndex becomes 4, and the tail "CD" is added after the loop.
                foreach (NeedleInfo codeInfo in codesInfo)
                {
                    string code = replacementText.Substring(codeInfo.Start, codeInfo.Length);
                    if (currentIndex < codeInfo.Start)
                        resultTextSb.Append(replacementText.Substring(currentIndex, codeInfo.Start - currentIndex).ToUpperInvariant());
                    resultTextSb.Append(code);
                    currentIndex = codeInfo.Start + codeInfo.Length;
                }
                if (currentIndex < replacementText.Length)
                    resultTextSb.Append(replacementText.Substring(currentIndex).ToUpperInvariant());

                return resultTextSb.ToString();
            }
            else
            {
                // Only the first character is examined. Text starting with a caret code, digit or
                // uppercase letter is returned unchanged.
                if (CharUnicodeInfo.GetUnicodeCategory(replacementText[0]) == UnicodeCategory.LowercaseLetter)
                    return char.ToUpperInvariant(replacementText[0]).ToString() + replacementText.Substring(1);
            }

            return replacementText;
        }

        /// <summary>
        /// Turns caret codes and brace placeholders in a replacement string into the characters
        /// they stand for. Unknown codes such as ^&amp;, ^c or ^m are left in place. Each
        /// conversion rebuilds the string, and the next search starts one past the converted
        /// position. As a result the caret produced by ^^ is not read again as the start of a code,
        /// so "^^p" yields "^p", not a paragraph mark.
        /// </summary>
        public static string ConvertSpecialReplacementSequencesToText(string text)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (text == string.Empty)
                return text;

            int startIndex = text.IndexOf('^');
            if (startIndex >= 0)
            {
                do
                {
                    // A caret in the last position has no code letter after it and ends the scan,
                    // leaving it in the text.
                    if (text.Length <= startIndex + 1)
                        break;

                    // te counts the characters after the caret that belong to the code, 1 for a
                    // letter code, 2 for ^13 and 4 for ^0013. The replacement removes 1 + te
                    // characters starting at the caret. A t value of '\0' marks "not a known
                    // code".
                    int te;
                    char t;
                    switch (text.Substring(startIndex + 1, 1))
                    {
                        case "p":
                            t = '\r';
                            te = 1;
                            break;
                        case "l":
                            t = '\v';
                            te = 1;
                            break;
                        case "t":
                            t = '\t';
                            te = 1;
                            break;
                        case "^":
                            t = '^';
                            te = 1;
                            break;
                        case "%":
                            t = '§';
                            te = 1;
                            break;
                        case "v":
                            t = '¶';
                            te = 1;
                            break;
                        case "+":
                            t = '—';
                            te = 1;
                            break;
                        case "=":
                            t = '–';
                            te = 1;
                            break;
                        case "~":
                            t = '\u001E';
                            te = 1;
                            break;
                        case "s":
                            t = '\u00A0';
                            te = 1;
                            break;
                        case "-":
                            t = '\u001F';
                            te = 1;
                            break;
                        case "i":
                        case "j":
                            t = '…';
                            te = 1;
                            break;
                        case "x":
                            t = '\u200C';
                            te = 1;
                            break;
                        case "z":
                            t = '\u200D';
                            te = 1;
                            break;
                        case "q":
                            t = '\u2005';
                            te = 1;
                            break;
                        case "r":
                            t = '\u200F';
                            te = 1;
                            break;
                        case "h":
                            t = '\u200E';
                            te = 1;
                            break;
                        case "y":
                            t = '\u200D';
                            te = 1;
                            break;
                        case "o":
                            t = '\u200C';
                            te = 1;
                            break;
                        default:
                            // Numeric paragraph codes are checked by length. For "^13x",
                            // SubstringEx(text, 1, 2) is "13", so "^13" becomes '\r' and the
                            // result is "\rx". For "^0013" the two-character test sees "00" and
                            // fails, and the four-character test matches.
                            if (StringHelpers.SubstringEx(text, startIndex + 1, 2) == "13")
                            {
                                t = '\r';
                                te = 2;
                                break;
                            }
                            else if (StringHelpers.SubstringEx(text, startIndex + 1, 4) == "0013")
                            {
                                t = '\r';
                                te = 4;
                                break;
                            }
                            else
                            {
                                t = '\0';
                                te = 0;
                                break;
                            }
                    }

                    // Example: in "a^pb" the caret is at 1, t is '\r' and te is 1, so the text
                    // becomes "a" + "\r" + "b". The next search starts at 2, past the inserted
                    // character.
                    if (t != (char)0)
                        text = (startIndex == 0 ? string.Empty : text.Substring(0, startIndex)) + t.ToString() + text.Substring(startIndex + 1 + te);

                    startIndex = text.IndexOf('^', startIndex + 1);
                }
                while (startIndex >= 0);
            }

            // The placeholders produced by GetFindReplaceSymbol for regex replace are converted
            // last, after caret processing, into the same characters the matching caret codes
            // produce.
            return text.Replace("{para}", '\r'.ToString()).Replace("{br}", '\v'.ToString()).Replace("{tab}", '\t'.ToString()).Replace("{nbhyphen}", '\u001e'.ToString()).Replace("{opthyphen}", '\u001f'.ToString());
        }

        /// <summary>
        /// Appends text to an RTF generator, drawing certain caret codes as visible marks instead
        /// of raw codes. Plain segments and symbol marks are added as runs with the given
        /// formatting. Tab and line break use freeform RTF from the resources, and ^p and ^l are
        /// also followed by a real line break. Codes without a mark, and a trailing lone caret,
        /// stay in the text as written. Example: "a^pb" gives run "a", run "¶", a line break, then
        /// run "b".
        /// </summary>
        public static void AddRtfRunWithSpecialSymbols(string text, SimpleRtfGenerator generator, bool bold, bool italic, bool underlined, int fontColorIndex = 0, int highlightColorIndex = 0)
        {
            if (text == null)
                throw new ArgumentNullException("text");

            if (generator == null)
                throw new ArgumentNullException("generator");

            if (text == string.Empty)
                return;

            // Text without any caret is emitted as a single run, skipping the scan.
            int startIndex = text.IndexOf('^');
            if (startIndex == -1)
            {
                generator.AddRun(text, bold, italic, underlined, fontColorIndex, highlightColorIndex);
            }
            else
            {
                // prevIndex is the start of the text not yet emitted. It moves past a code only
                // when that code produced output, so unknown codes are later emitted as part of
                // the plain text around them.
                int prevIndex = 0;
                do
                {
                    if (text.Length <= startIndex + 1)
                        break;

                    bool isSpecialBreak = false;
                    string symbol = null;
                    string freeformRtfFormat = null;
                    // A two-character code is assumed. Index startIndex + 1 exists because the
                    // length check above has already handled a caret in the last position.
                    char sequence = text[startIndex + 1];
                    switch (sequence)
                    {
                        case 'p':
                            symbol = "¶";
                            isSpecialBreak = true;
                            break;
                        case 'l':
                            freeformRtfFormat = Properties.Resources.LinebreakIconRtf;
                            isSpecialBreak = true;
                            break;
                        case 't':
                            freeformRtfFormat = Properties.Resources.TabIconRtf;
                            break;
                        case '^':
                            symbol = "^";
                            break;
                        case '%':
                            symbol = "§";
                            break;
                        case 'v':
                            symbol = "¶";
                            break;
                        case '+':
                            symbol = "—";
                            break;
                        case '=':
                            symbol = "–";
                            break;
                        case '~':
                            symbol = "‒";
                            break;
                        case 's':
                            symbol = "°";
                            break;
                        case '-':
                            symbol = "¬";
                            break;
                    }

                    if (symbol != null || freeformRtfFormat != null)
                    {
                        // Any plain text between the previous code and this one is flushed first,
                        // so runs stay in document order.
                        if (prevIndex < startIndex)
                            generator.AddRun(text.Substring(prevIndex, startIndex - prevIndex), bold, italic, underlined, fontColorIndex, highlightColorIndex);

                        if (symbol != null)
                            generator.AddRun(symbol, bold, italic, underlined, fontColorIndex, highlightColorIndex);
                        else if (freeformRtfFormat != null)
                            generator.AddFreeformRtf(freeformRtfFormat);

                        // Paragraph and line-break codes show their mark and also start a new
                        // line, so the preview keeps the text's line structure.
                        if (isSpecialBreak)
                            generator.AddLineBreak();

                        prevIndex = startIndex + 2;
                    }

                    // Stops when the code ends the text. Otherwise the search resumes after the
                    // two code characters, so the second caret of ^^ is not read as a new code.
                    if (startIndex + 2 >= text.Length)
                        break;

                    startIndex = text.IndexOf('^', startIndex + 2);
                }
                while (startIndex >= 0);

                // Emits whatever follows the last rendered code. This includes unknown codes and a
                // trailing caret that stopped the loop.
                if (prevIndex < text.Length)
                    generator.AddRun(text.Substring(prevIndex), bold, italic, underlined, fontColorIndex, highlightColorIndex);
            }
        }

        /// <summary>
        /// Tells the user which items of a list could not be searched, and why: the post-search
        /// message after a search, the post-update one after the document was changed. Nothing is
        /// shown when no item failed or the user chose not to see that message again.
        /// </summary>
        public static void ShowSearchItemListErrors<T>(IEnumerable<Tuple<T, SearchItemError>> failedItems, bool afterUpdate)
            where T : IWordSearchableTextItem
        {
            // Builds one line per failed item: its find text, an en dash, and the error
            // description. The whole list is placed into the chosen resource message through
            // string.Format.
            var lines = new StringBuilder();
            foreach (var failed in failedItems ?? Enumerable.Empty<Tuple<T, SearchItemError>>())
                lines.AppendLine(failed.Item1.FindText + " \u2013 " + GetSearchItemErrorText(failed.Item2));
            // Returns when no line was added, either because failedItems was null or because it
            // was empty, so no empty dialog is shown.
            if (lines.Length == 0)
                return;
            // Each message uses its own registry value name under the current user's settings key,
            // so the post-search and post-update messages are kept apart. TrimEnd removes the
            // final newline added by AppendLine.
            DoNotAskMeAgainMessageBox.Show(
                string.Format(afterUpdate ? Properties.Resources._Std_Prompt_SearchItemListHasErrors_PostUpdate_Message
                    : Properties.Resources._Std_Prompt_SearchItemListHasErrors_PostSearch_Message, lines.ToString().TrimEnd()),
                Properties.Resources._Std_Prompt_SearchItemListHasErrors_Title, Properties.Resources.DoNotAskMeAgainDialog_CheckboxText_DoNotShow,
                DoNotAskMeAgainButtonSet.OK, DoNotAskMeAgainDefaultButton.OK, AppProperties.GeneralSettingsRegKeyPath,
                afterUpdate ? AppProperties.SearchItemListErrorsPostUpdateWarningRegValueName : AppProperties.SearchItemListErrorsPostSearchWarningRegValueName,
                Microsoft.Win32.RegistryHive.CurrentUser);
        }

        /// <summary>
        /// Maps a known error type to its localized resource text. Any other type falls back to the
        /// message carried by the error itself.
        /// </summary>
        private static string GetSearchItemErrorText(SearchItemError error)
        {
            switch (error.Type)
            {
                case SearchItemErrorType.RegexInvalid: return Properties.Resources._SearchExpressionList_SearchItemError_RegexInvalid;
                case SearchItemErrorType.FindWhatInvalidSyntax: return Properties.Resources._SearchExpressionList_SearchItemError_FindWhatInvalidSyntax;
                case SearchItemErrorType.FindWhatTooLong: return Properties.Resources._SearchExpressionList_SearchItemError_FindWhatTooLong;
                default: return error.CustomErrorMessage;
            }
        }

        #endregion
    }
}
