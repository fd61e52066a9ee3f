using System;
using System.Globalization;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    /// <summary>
    /// A text or regular-expression item of the hide/unhide and highlighting tools' lists. The list
    /// files hold it as "find text TAB description TAB options", the options being the
    /// semicolon-separated "key=value" pairs of GetOptions (type, case, whole words, wildcards,
    /// capturing group, disabled); keys that SetOptions does not know are ignored and missing keys
    /// keep their defaults.
    /// </summary>
    internal class SimpleFormattableTextItem : IWordSearchableTextItem, IObjectSignature, ICloneable<SimpleFormattableTextItem>, IComparable<SimpleFormattableTextItem>
    {
        private const string OptType = "type", OptCase = "case", OptWholeWords = "wholewords", OptWildcards = "wildcards",
            OptGroup = "group", OptDisabled = "disabled", TypeRegex = "regex", TypeText = "text";

        private string _findText = string.Empty;
        private string _description = string.Empty;

        public string FindText { get { return _findText; } set { _findText = value ?? string.Empty; } }
        public string Description { get { return _description; } set { _description = value ?? string.Empty; } }
        public SearchableTextItemType Type { get; set; }
        public bool CaseSensitive { get; set; }
        public bool FindWholeWords { get; set; }
        public bool UseWordWildcards { get; set; }
        public int RegexCapturingGroupIndex { get; set; }
        public bool Disabled { get; set; }

        // The library's interface names the library's own enum of the same two values.
        JaldeNia.Common.SearchableTextItemType IWordSearchableTextItem.Type
        {
            get { return (JaldeNia.Common.SearchableTextItemType)Type; }
            set { Type = (SearchableTextItemType)value; }
        }

        // The item editor's names for the same values.
        public string Name { get { return Description; } set { Description = value; } }
        public string Text { get { return FindText; } set { FindText = value; } }
        public bool CaseSentitive { get { return CaseSensitive; } set { CaseSensitive = value; } }
        public int CapturingGroupIndex { get { return RegexCapturingGroupIndex; } set { RegexCapturingGroupIndex = value; } }

        /// <summary>Case applies to plain text unless Word wildcards are on (Word ignores it then), and to regular expressions.</summary>
        public bool CaseSensitiveSearchEnabled
        {
            get { return CaseSensitive && (Type == SearchableTextItemType.RegularExpression || !UseWordWildcards); }
        }

        /// <summary>Whole words apply to plain text without wildcards only.</summary>
        public bool FindWholeWordsSearchEnabled
        {
            get { return FindWholeWords && Type == SearchableTextItemType.Text && !UseWordWildcards; }
        }

        public bool UseWordWildcardsSearchEnabled
        {
            get { return UseWordWildcards && Type == SearchableTextItemType.Text; }
        }

        public string GetOptions()
        {
            return string.Join(";",
                OptType + "=" + (Type == SearchableTextItemType.RegularExpression ? TypeRegex : TypeText),
                OptCase + "=" + (CaseSensitive ? 1 : 0),
                OptWholeWords + "=" + (FindWholeWords ? 1 : 0),
                OptWildcards + "=" + (UseWordWildcards ? 1 : 0),
                OptGroup + "=" + RegexCapturingGroupIndex.ToString(CultureInfo.InvariantCulture),
                OptDisabled + "=" + (Disabled ? 1 : 0));
        }

        public void SetOptions(string options)
        {
            Type = SearchableTextItemType.Text;
            CaseSensitive = FindWholeWords = UseWordWildcards = Disabled = false;
            RegexCapturingGroupIndex = 0;
            if (string.IsNullOrWhiteSpace(options))
                return;

            foreach (string pair in options.Split(';'))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0)
                    continue;
                string key = pair.Substring(0, eq).Trim().ToLowerInvariant();
                string value = pair.Substring(eq + 1).Trim();
                bool flag = value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                switch (key)
                {
                    case OptType: Type = value.Equals(TypeRegex, StringComparison.OrdinalIgnoreCase) ? SearchableTextItemType.RegularExpression : SearchableTextItemType.Text; break;
                    case OptCase: CaseSensitive = flag; break;
                    case OptWholeWords: FindWholeWords = flag; break;
                    case OptWildcards: UseWordWildcards = flag; break;
                    case OptDisabled: Disabled = flag; break;
                    case OptGroup:
                        int group;
                        RegexCapturingGroupIndex = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out group) && group > 0 ? group : 0;
                        break;
                }
            }
        }

        /// <summary>The find text with the options that change what it finds; lists use it to drop duplicates.</summary>
        public string GetSignature()
        {
            return FindText + "\t" + GetSearchOptions();
        }

        public SimpleFormattableTextItem Clone()
        {
            return (SimpleFormattableTextItem)MemberwiseClone();
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>Compares every persisted field; 0 means an edit changed nothing.</summary>
        public int CompareTo(SimpleFormattableTextItem other)
        {
            if (other == null)
                return 1;
            int res = string.CompareOrdinal(FindText, other.FindText);
            if (res == 0)
                res = string.CompareOrdinal(Description, other.Description);
            return res != 0 ? res : string.CompareOrdinal(GetOptions(), other.GetOptions());
        }

        /// <summary>Orders items by what they search for (find text, then effective options), so equal searches sit together.</summary>
        public int SearchSortCompareTo(SimpleFormattableTextItem other)
        {
            if (other == null)
                return 1;
            int res = string.CompareOrdinal(FindText, other.FindText);
            return res != 0 ? res : string.CompareOrdinal(GetSearchOptions(), other.GetSearchOptions());
        }

        public bool SearchSortIsEqualTo(SimpleFormattableTextItem other)
        {
            return SearchSortCompareTo(other) == 0;
        }

        private string GetSearchOptions()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}{4}", (int)Type, CaseSensitiveSearchEnabled ? 1 : 0,
                FindWholeWordsSearchEnabled ? 1 : 0, UseWordWildcardsSearchEnabled ? 1 : 0,
                Type == SearchableTextItemType.RegularExpression ? RegexCapturingGroupIndex : 0);
        }

        public override string ToString()
        {
            return FindText;
        }
    }
}
