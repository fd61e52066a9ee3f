/*
 * Keeps one shared registry that maps string ids to PfcCheckType values, and maps each type to a
 * single check object, so callers can fetch a check by either key. The constructor fills the id
 * table and then the check table. GetById resolves the string through the first table and passes
 * the result to GetByType for the second lookup. Both lookups return null when there is no match,
 * while bad arguments throw.
 */
using System;
using System.Collections.Generic;

namespace MinoVel
{
    internal class PfcCheckRepository
    {
        /// <summary>
        /// Set on the first read of Instance and returned on every later read.
        /// </summary>
        private static PfcCheckRepository instance;

        /// <summary>
        /// These strings are the keys GetById accepts, compared with the default case-sensitive
        /// ordinal string equality, so "Tabs" does not match "tabs".
        /// </summary>
        public const string CheckId_Tabs = "tabs";
        public const string CheckId_ZeroWidthNonJoiners = "zero_width_non_joiners";
        public const string CheckId_ZeroWidthSpaces = "zero_width_spaces";
        public const string CheckId_HiddenText = "hidden_text";
        public const string CheckId_HighlightedText = "highlighted_text";
        public const string CheckId_OptionalHyphens = "manual_hyphens";
        /// <summary>
        /// Callers must pass this exact value to reach ParagraphFormatVariations.
        /// </summary>
        public const string CheckId_VarParas = "para_format_vatiations";
        public const string CheckId_FalseTocs = "false_tocs";
        public const string CheckId_FootnoteShiftBeforeFinalPunct = "footnote_shift_before";
        public const string CheckId_FootnoteShiftAfterFinalPunct = "footnote_shift_after";
        public const string CheckId_ExcessiveSpaces = "excessive_spaces";
        public const string CheckId_VerticalRowSizing = "row_heights";
        public const string CheckId_RedundantBookmarks = "redundant_bookmarks";

        /// <summary>
        /// Id string to check type, filled once in CreateIdHashTable.
        /// </summary>
        private Dictionary<string, PfcCheckType> _hashTable;
        /// <summary>
        /// Holds one check object per type, and GetByType hands out these same objects, so any
        /// state a check keeps is shared by all callers.
        /// </summary>
        private Dictionary<PfcCheckType, IPfcCheck> _checks;

        private PfcCheckRepository()
        {
            CreateIdHashTable();
            CreateChecks();
        }

        public static PfcCheckRepository Instance
        {
            get
            {                
                // Builds the repository, with both tables, only when no instance exists yet.
                if (instance == null)
                {
                    instance = new PfcCheckRepository();
                }

                return instance;
            }
        }

        public IPfcCheck GetById(string id)
        {
            // Both null and an empty string throw ArgumentNullException.
            if (string.IsNullOrEmpty(id)) throw new ArgumentNullException("id");

            PfcCheckType type;
            // An unknown id, such as "tab" instead of "tabs", returns null rather than throwing.
            if (_hashTable.TryGetValue(id, out type))
            {
                return GetByType(type);
            }

            return null;
        }

        public IPfcCheck GetByType(PfcCheckType type)
        {
            // An integer cast to PfcCheckType with no named member throws here, while a named
            // member that has no entry in _checks falls through and returns null.
            if (!Enum.IsDefined(typeof(PfcCheckType), type))
            {
                throw new ArgumentOutOfRangeException("type");
            }            

            IPfcCheck check;
            if (_checks.TryGetValue(type, out check))
            {
                return check;
            }
            
            return null;
        }

        private void CreateChecks()
        {
            // Dictionary.Add throws on a duplicate key, so each type can be registered only once,
            // and a new check needs an entry here as well as an id below to be found by GetById.
            _checks = new Dictionary<PfcCheckType, IPfcCheck>();
            _checks.Add(PfcCheckType.TabCharacters, new PfcCheckTabs());
            _checks.Add(PfcCheckType.ZeroWidthNonJoiners, new PfcCheckZwnj());
            _checks.Add(PfcCheckType.ZeroWidthSpaces, new PfcCheckZwsp());
            _checks.Add(PfcCheckType.HiddenText, new PfcCheckHiddenText());
            _checks.Add(PfcCheckType.HighlightedText, new PfcCheckHighlightedText());
            _checks.Add(PfcCheckType.OptionalHyphens, new PfcCheckOptionalHyphens());
            _checks.Add(PfcCheckType.ParagraphFormatVariations, new PfcCheckVarParas());
            _checks.Add(PfcCheckType.FalseTocs, new PfcCheckFalseTOCs());
            _checks.Add(PfcCheckType.ExcessiveSpaces, new PfcCheckExcessiveSpaces());
            _checks.Add(PfcCheckType.RowHeights, new PfcCheckRowHeights());
            _checks.Add(PfcCheckType.FootnoteShiftBeforePunctuation, new PfcCheckFootnoteShiftBefore());
            _checks.Add(PfcCheckType.FootnoteShiftAfterPunctuation, new PfcCheckFootnoteShiftAfter());
            _checks.Add(PfcCheckType.RedundantBookmarks, new PfcCheckRedundantBookmarks());
        }

        private void CreateIdHashTable()
        {
            // Ids must be unique because Add throws on duplicates, though two different ids could
            // map to the same type.
            _hashTable = new Dictionary<string, PfcCheckType>();
            _hashTable.Add(CheckId_Tabs, PfcCheckType.TabCharacters);
            _hashTable.Add(CheckId_ZeroWidthNonJoiners, PfcCheckType.ZeroWidthNonJoiners);
            _hashTable.Add(CheckId_ZeroWidthSpaces, PfcCheckType.ZeroWidthSpaces);
            _hashTable.Add(CheckId_HiddenText, PfcCheckType.HiddenText);
            _hashTable.Add(CheckId_HighlightedText, PfcCheckType.HighlightedText);
            _hashTable.Add(CheckId_OptionalHyphens, PfcCheckType.OptionalHyphens);
            _hashTable.Add(CheckId_VarParas, PfcCheckType.ParagraphFormatVariations);
            _hashTable.Add(CheckId_FalseTocs, PfcCheckType.FalseTocs);
            _hashTable.Add(CheckId_ExcessiveSpaces, PfcCheckType.ExcessiveSpaces);
            _hashTable.Add(CheckId_VerticalRowSizing, PfcCheckType.RowHeights);
            _hashTable.Add(CheckId_FootnoteShiftBeforeFinalPunct, PfcCheckType.FootnoteShiftBeforePunctuation);
            _hashTable.Add(CheckId_FootnoteShiftAfterFinalPunct, PfcCheckType.FootnoteShiftAfterPunctuation);
            _hashTable.Add(CheckId_RedundantBookmarks, PfcCheckType.RedundantBookmarks);
        }
    }
}
