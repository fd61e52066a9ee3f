/*
 * Settings for one find item in Word: text, type (plain or regex), capture group index,
 * description, and switches for case, whole words and Word wildcards. Each switch has a read-only
 * ...SearchEnabled companion, and the options round-trip as a string through GetOptions and
 * SetOptions.
 */
using System;

namespace JaldeNia.Office.Word
{
    internal interface IWordSearchableTextItem
    {
        bool CaseSensitive { get; set; }
        bool CaseSensitiveSearchEnabled { get; }
        bool Disabled { get; set; }
        bool FindWholeWords { get; set; }
        bool FindWholeWordsSearchEnabled { get; }
        bool UseWordWildcards { get; set; }
        bool UseWordWildcardsSearchEnabled { get; }

        int RegexCapturingGroupIndex { get; set; }

        Common.SearchableTextItemType Type { get; set; }

        string FindText { get; set; }

        string GetOptions();
        void SetOptions(string options);

        string GetSignature();

        string Description { get; set; }
    }
}
