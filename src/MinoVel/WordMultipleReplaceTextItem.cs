/*
 * Holds one find/replace rule and its persisted form. GetOptions and SetOptions write and read
 * every setting except the two texts and the description as one ';'-separated string, and they
 * encode formatting through FormattingToString and FormattingFromString. GetSignature adds the
 * find and replacement texts to that string, and CompareTo builds on the signature. GetSearchKey
 * uses only the settings that really take part in a search, so rules that find the same matches
 * sort together. Clone copies the rule with its own formatting copies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using JaldeNia;
using JaldeNia.Common;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    /// <summary>
    /// One find/replace rule of the multiple replace tool: what to find (plain text, Word wildcards
    /// or a regular expression, with optional find formatting), what to replace it with (text,
    /// formatting, highlight colour), and whether the rule is switched off.
    /// </summary>
    internal class WordMultipleReplaceTextItem : IWordSearchableTextItem, IObjectSignature,
        ICloneable<WordMultipleReplaceTextItem>, IComparable<WordMultipleReplaceTextItem>
    {
        /// <summary>
        /// Strings start empty, not null, and no highlight is set. Type keeps the default value of
        /// its enum.
        /// </summary>
        public WordMultipleReplaceTextItem()
        {
            Description = string.Empty;
            FindText = string.Empty;
            ReplacementText = string.Empty;
            HighlightColor = WdColorIndex.wdNoHighlight;
        }

        public string Description { get; set; }

        public string FindText { get; set; }

        public string ReplacementText { get; set; }

        public SearchableTextItemType Type { get; set; }

        /// <summary>
        /// The interface's enum and this class's enum are cast by number, so the two enums must
        /// keep the same numeric values for each member.
        /// </summary>
        JaldeNia.Common.SearchableTextItemType IWordSearchableTextItem.Type
        {
            get { return (JaldeNia.Common.SearchableTextItemType)Type; }
            set { Type = (SearchableTextItemType)value; }
        }

        public bool CaseSensitive { get; set; }

        /// <summary>The editors' name for <see cref="CaseSensitive"/>.</summary>
        public bool CaseSentitive { get => CaseSensitive; set => CaseSensitive = value; }

        public bool FindWholeWords { get; set; }

        public bool UseWordWildcards { get; set; }

        /// <summary>The regular expression group whose text is the match (0: the whole match).</summary>
        public int RegexCapturingGroupIndex { get; set; }

        /// <summary>The editors' name for <see cref="RegexCapturingGroupIndex"/>.</summary>
        public int CapturingGroupIndex { get => RegexCapturingGroupIndex; set => RegexCapturingGroupIndex = value; }

        public bool Disabled { get; set; }

        /// <summary>Highlight given to replaced text; wdNoHighlight for none.</summary>
        public WdColorIndex HighlightColor { get; set; }

        /// <summary>Formatting the found text must have (plain text items only).</summary>
        public WordFindReplaceFontFormatting FindFormatting { get; set; }

        /// <summary>Formatting given to replaced text.</summary>
        public WordFindReplaceFontFormatting ReplacementFormatting { get; set; }

        /// <summary>
        /// A formatting object that reports IsNull counts as absent. Callers should test this
        /// property rather than testing for null.
        /// </summary>
        public bool HasFindFormatting
        {
            get { return FindFormatting != null && !FindFormatting.IsNull; }
        }

        public bool HasReplacementFormatting
        {
            get { return ReplacementFormatting != null && !ReplacementFormatting.IsNull; }
        }

        // Word turns case and whole-word matching off for wildcard searches, and regular
        // expressions know neither whole words nor wildcards.
        public bool CaseSensitiveSearchEnabled
        {
            // Example: a Text item with CaseSensitive and UseWordWildcards both set reports false
            // here. A RegularExpression item with the same flags reports true, because wildcards
            // are not effective for it.
            get { return CaseSensitive && !UseWordWildcardsSearchEnabled; }
        }

        public bool FindWholeWordsSearchEnabled
        {
            // Only plain-text searches without wildcards can match whole words.
            get { return FindWholeWords && Type == SearchableTextItemType.Text && !UseWordWildcards; }
        }

        public bool UseWordWildcardsSearchEnabled
        {
            get { return UseWordWildcards && Type == SearchableTextItemType.Text; }
        }

        #region Options (the persisted form)

        // Flags are written when set; formatting as comma-separated Key:Value pairs, the font
        // name last since it may hold any character but ';'. Example:
        // "Regex;CaseSensitive;Group=1;Highlight=7;Replace=Bold:1,Size:12,Font:Arial"
        public string GetOptions()
        {
            // Options at their default values are not written, so a fresh item gives an empty
            // string.
            var options = new List<string>();
            if (Type == SearchableTextItemType.RegularExpression) options.Add("Regex");
            if (CaseSensitive) options.Add("CaseSensitive");
            if (FindWholeWords) options.Add("WholeWords");
            if (UseWordWildcards) options.Add("Wildcards");
            // The group is written only when positive, even for a non-regex item, so that it
            // round-trips.
            if (RegexCapturingGroupIndex > 0) options.Add("Group=" + RegexCapturingGroupIndex.ToString(CultureInfo.InvariantCulture));
            if (Disabled) options.Add("Disabled");
            // The highlight is stored as the enum's integer value.
            if (HighlightColor != WdColorIndex.wdNoHighlight) options.Add("Highlight=" + ((int)HighlightColor).ToString(CultureInfo.InvariantCulture));
            if (HasFindFormatting) options.Add("Find=" + FormattingToString(FindFormatting));
            if (HasReplacementFormatting) options.Add("Replace=" + FormattingToString(ReplacementFormatting));
            return string.Join(";", options);
        }

        /// <summary>
        /// Sets every option from the persisted form; what it does not name is reset. Unknown
        /// names and bad values are ignored.
        /// </summary>
        public void SetOptions(string options)
        {
            // Every option is reset first, so options from an earlier call cannot survive into the
            // new state.
            Type = SearchableTextItemType.Text;
            CaseSensitive = FindWholeWords = UseWordWildcards = Disabled = false;
            RegexCapturingGroupIndex = 0;
            HighlightColor = WdColorIndex.wdNoHighlight;
            FindFormatting = ReplacementFormatting = null;

            // A null string acts as empty. Empty segments, such as those from ";;", give an empty
            // name that matches no case.
            foreach (string option in (options ?? string.Empty).Split(';'))
            {
                // Only the first '=' splits the name from the value, so the value keeps any later
                // '='. The name is trimmed and compared case-insensitively, but the value is used
                // as written.
                int eq = option.IndexOf('=');
                string name = (eq < 0 ? option : option.Substring(0, eq)).Trim();
                string value = eq < 0 ? string.Empty : option.Substring(eq + 1);
                int number;
                switch (name.ToLowerInvariant())
                {
                    case "regex": Type = SearchableTextItemType.RegularExpression; break;
                    case "casesensitive": CaseSensitive = true; break;
                    case "wholewords": FindWholeWords = true; break;
                    case "wildcards": UseWordWildcards = true; break;
                    case "disabled": Disabled = true; break;
                    case "group":
                        // A group that is zero, negative or not a number leaves the index at 0,
                        // the whole match.
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number) && number > 0)
                            RegexCapturingGroupIndex = number;
                        break;
                    case "highlight":
                        // Any integer is accepted here; it is not checked against the enum's
                        // range.
                        if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                            HighlightColor = (WdColorIndex)number;
                        break;
                    // FormattingFromString returns null when nothing is set, so an empty "Find="
                    // leaves the item without find formatting.
                    case "find": FindFormatting = FormattingFromString(value); break;
                    case "replace": ReplacementFormatting = FormattingFromString(value); break;
                }
            }
        }

        /// <summary>
        /// The index pairs each name with the flag in the same position in GetFlags, so the two
        /// lists must stay in the same order.
        /// </summary>
        private static readonly string[] FlagNames =
            { "Bold", "Italic", "Strike", "DoubleStrike", "Superscript", "Subscript", "SmallCaps", "AllCaps", "Hidden" };

        private static MixedBoolean[] GetFlags(WordFindReplaceFontFormatting f)
        {
            return new[] { f.Bold, f.Italic, f.StrikeThrough, f.DoubleStrikeThrough, f.Superscript, f.Subscript, f.SmallCaps, f.AllCaps, f.Hidden };
        }

        /// <summary>
        /// Example: Bold True with Size 12 and font Arial gives "Bold:1,Size:12,Font:Arial".
        /// </summary>
        private static string FormattingToString(WordFindReplaceFontFormatting formatting)
        {
            var parts = new List<string>();
            MixedBoolean[] flags = GetFlags(formatting);
            for (int i = 0; i < flags.Length; i++)
            {
                // Flags that are Null (unspecified) are left out, and only True or False is
                // written.
                if (flags[i] != MixedBoolean.Null) parts.Add(FlagNames[i] + (flags[i] == MixedBoolean.True ? ":1" : ":0"));
            }
            // The "R" round-trip format lets float.TryParse read back exactly the same size.
            if (formatting.Size.HasValue) parts.Add("Size:" + formatting.Size.Value.ToString("R", CultureInfo.InvariantCulture));
            if (formatting.Color.HasValue) parts.Add("Color:" + formatting.Color.Value.ToString(CultureInfo.InvariantCulture));
            if (formatting.UnderlineStyle.HasValue) parts.Add("Underline:" + ((int)formatting.UnderlineStyle.Value).ToString(CultureInfo.InvariantCulture));
            if (formatting.UnderlineColor.HasValue) parts.Add("UnderlineColor:" + formatting.UnderlineColor.Value.ToString(CultureInfo.InvariantCulture));
            // The font name goes last and is not escaped, because the parser takes everything
            // after "Font:" as the name.
            if (!formatting.NameIsMixed()) parts.Add("Font:" + formatting.Name);
            return string.Join(",", parts);
        }

        private static WordFindReplaceFontFormatting FormattingFromString(string text)
        {
            var f = new WordFindReplaceFontFormatting();
            // Everything after the first "Font:" is the name, commas included. Example: in
            // "Bold:1,Size:12,Font:Arial", fontAt is 15, the name is "Arial", and
            // "Bold:1,Size:12," is left to parse.
            int fontAt = text.IndexOf("Font:", StringComparison.Ordinal);
            if (fontAt >= 0)
            {
                f.Name = text.Substring(fontAt + 5);
                text = text.Substring(0, fontAt);
            }

            // RemoveEmptyEntries drops the empty part that the trailing comma before "Font:" would
            // leave.
            foreach (string part in text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int colon = part.IndexOf(':');
                // A part without a colon is skipped.
                if (colon < 0) continue;
                string key = part.Substring(0, colon);
                string value = part.Substring(colon + 1);
                int number;
                bool isNumber = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number);
                // Any value other than "1" or "0" makes the flag Null, that is, unspecified.
                MixedBoolean flag = value == "1" ? MixedBoolean.True : value == "0" ? MixedBoolean.False : MixedBoolean.Null;
                float size;
                // Keys here are matched case-sensitively, unlike option names in SetOptions.
                switch (key)
                {
                    case "Bold": f.Bold = flag; break;
                    case "Italic": f.Italic = flag; break;
                    case "Strike": f.StrikeThrough = flag; break;
                    case "DoubleStrike": f.DoubleStrikeThrough = flag; break;
                    case "Superscript": f.Superscript = flag; break;
                    case "Subscript": f.Subscript = flag; break;
                    case "SmallCaps": f.SmallCaps = flag; break;
                    case "AllCaps": f.AllCaps = flag; break;
                    case "Hidden": f.Hidden = flag; break;
                    case "Size":
                        if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out size)) f.Size = size;
                        break;
                    case "Color": if (isNumber) f.Color = number; break;
                    case "Underline": if (isNumber) f.UnderlineStyle = (WdUnderline)number; break;
                    case "UnderlineColor": if (isNumber) f.UnderlineColor = number; break;
                }
            }

            // Returning null when nothing was parsed keeps "no formatting" the same as in
            // HasFindFormatting and HasReplacementFormatting.
            return f.IsNull ? null : f;
        }

        #endregion

        /// <summary>
        /// Identifies the rule by everything but its description: lists skip an item whose
        /// signature they already hold.
        /// </summary>
        public string GetSignature()
        {
            // Tabs separate the parts. The description is not included, so two items that differ
            // only in description have equal signatures.
            return (FindText ?? string.Empty) + "\t" + (ReplacementText ?? string.Empty) + "\t" + GetOptions();
        }

        /// <summary>0 when the two items are the same in every persisted respect.</summary>
        public int CompareTo(WordMultipleReplaceTextItem other)
        {
            // Null sorts before any item.
            if (other == null) return 1;
            int result = string.CompareOrdinal(GetSignature(), other.GetSignature());
            // Ties on the signature are broken by description, so 0 means the description also
            // matches.
            return result != 0 ? result : string.CompareOrdinal(Description ?? string.Empty, other.Description ?? string.Empty);
        }

        /// <summary>
        /// Orders items by what they search for, so that items that find the same matches sit
        /// next to each other (the finders keep the first of them).
        /// </summary>
        public int SearchSortCompareTo(WordMultipleReplaceTextItem other)
        {
            // Items are compared ordinally by search key. Replacement text, highlight, replacement
            // formatting and Disabled do not count.
            if (other == null) return 1;
            return string.CompareOrdinal(GetSearchKey(), other.GetSearchKey());
        }

        public bool SearchSortIsEqualTo(WordMultipleReplaceTextItem other)
        {
            return SearchSortCompareTo(other) == 0;
        }

        /// <summary>
        /// The key uses the effective search flags, not the stored ones. A regular-expression item
        /// with FindWholeWords set therefore gets the same key as one without it. The group counts
        /// only for regular expressions, and find formatting only for Text items. The type number
        /// comes first, so items of one type sort together.
        /// </summary>
        private string GetSearchKey()
        {
            var key = new StringBuilder();
            key.Append((int)Type).Append(CaseSensitiveSearchEnabled ? 'C' : 'c').Append(FindWholeWordsSearchEnabled ? 'W' : 'w')
                .Append(UseWordWildcardsSearchEnabled ? 'X' : 'x').Append(Type == SearchableTextItemType.RegularExpression ? RegexCapturingGroupIndex : 0)
                .Append('\t').Append(HasFindFormatting && Type == SearchableTextItemType.Text ? FormattingToString(FindFormatting) : string.Empty)
                .Append('\t').Append(FindText ?? string.Empty);
            return key.ToString();
        }

        /// <summary>
        /// MemberwiseClone already copies the strings and value fields. Each formatting is then
        /// replaced with its own Clone, so the copy does not hold the original's formatting
        /// objects.
        /// </summary>
        public WordMultipleReplaceTextItem Clone()
        {
            var clone = (WordMultipleReplaceTextItem)MemberwiseClone();
            clone.FindFormatting = FindFormatting == null ? null : FindFormatting.Clone();
            clone.ReplacementFormatting = ReplacementFormatting == null ? null : ReplacementFormatting.Clone();
            return clone;
        }

        /// <summary>
        /// The untyped ICloneable.Clone returns the same deep copy as the typed Clone.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
