using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using JaldeNia.Strings;

namespace MinoVel
{
    /// <summary>
    /// Finds in plain text the symbol rules that look at single signs and their neighbours:
    /// degree and multiplication signs, the Russian number sign, missing spaces after end
    /// punctuation and around brackets, the spacing around slashes and the French non-breaking
    /// spaces. SymbolizerRangeSymbolFinder turns the hits into rule matches in the document.
    /// </summary>
    internal class SymbolizerSymbolFinder
    {
        private const string S = " \u00A0\u2000-\u200A\u202F\u205F\u3000";
        private static readonly Regex DegreeRegex = new Regex(@"(?<=(?<num>\d))(?<sp>[" + S + @"]{0,2})(?<sign>[°º˚ᵒ⁰o]?)(?<sym>[CСF])(?![\p{L}\p{N}])");
        private static readonly Regex MultiplicationRegex = new Regex(@"(?<=(?<num>\d+))(?<sp1>[" + S + @"]?)(?<x>[xXхХ*])(?<sp2>[" + S + @"]?)(?=\d)");
        private static readonly Regex RusNumberRegex = new Regex(@"(?<![\p{L}\p{N}])#(?<sp>[" + S + @"]{0,2})(?=\d)");
        private static readonly Regex EndPunctRegex = new Regex(@"(?<=[\p{L}\p{N})\]""'»”’])[.!?;:,](?=\p{L})");
        private static readonly Regex OpeningBracketRegex = new Regex(@"(?<=[\p{L}\p{N}])[(\[{]");
        private static readonly Regex ClosingBracketRegex = new Regex(@"[)\]}](?=[\p{L}\p{N}])");
        private static readonly Regex MarkerAfterRegex = new Regex(@"\G[(\[](\p{L}{1,3}|\d+)[)\]]");
        private static readonly Regex MarkerBeforeRegex = new Regex(@"[(\[](\p{L}{1,3}|\d+)\G", RegexOptions.RightToLeft);
        private static readonly Regex FreBeforeRegex = new Regex(@"(?<=[^\s\p{Cc}!?;:«»])(?<sp>[" + S + @"]{0,3})(?<p>[!?;:»])");
        private static readonly Regex FreAfterRegex = new Regex(@"«(?<sp>[" + S + @"]{0,3})(?=[^\s\p{Cc}])");

        public bool DegreeSign { get; set; }
        public bool MultiplicationSign { get; set; }
        public bool RusNumberSign { get; set; }
        public bool SpacesAfterEndPunct { get; set; }
        public bool SpacesBeforeBracket { get; set; }
        public bool SpacesAfterBracket { get; set; }
        public bool Slash { get; set; }
        public SymbolizerSlashSpacing SlashSpacing { get; set; }
        /// <summary>
        /// French spaces before "!", "?", ";", ":" and "»" and after "«"; with FreColonOnly (Canadian
        /// French) before ":" only.
        /// </summary>
        public bool FrePunct { get; set; }
        public bool FreColonOnly { get; set; }

        public bool IsActivated
        {
            get { return DegreeSign || MultiplicationSign || RusNumberSign || SpacesAfterEndPunct || SpacesBeforeBracket || SpacesAfterBracket || Slash || FrePunct; }
        }

        /// <summary>
        /// What a hit needs besides its offsets to become a rule match.
        /// </summary>
        public class HitInfo
        {
            public int SpaceCount;
            public int NbspCount;
            public int SpaceCountAfter;
            public string Sign;
            public string Symbol;
            public string CharsBefore;
            public string CharsAfter;
            /// <summary>
            /// An uncertain end punctuation, digits on both sides of a slash, or the Canadian
            /// colon rule.
            /// </summary>
            public bool Flag;
            public byte Certainty = 100;
        }

        /// <summary>
        /// The hits of the configured rules in plain text, rule by rule, each in text order.
        /// Offsets are inclusive; ContextInfo holds a HitInfo.
        /// </summary>
        public List<SymbolizerRuleTextMatch> Search(string text)
        {
            var hits = new List<SymbolizerRuleTextMatch>();
            if (string.IsNullOrEmpty(text)) { return hits; }

            if (DegreeSign) { FindDegreeSigns(text, hits); }
            if (MultiplicationSign) { FindMultiplicationSigns(text, hits); }
            if (RusNumberSign) { FindRusNumberSigns(text, hits); }
            if (SpacesAfterEndPunct) { FindEndPunct(text, hits); }
            if (SpacesBeforeBracket || SpacesAfterBracket) { FindBrackets(text, hits); }
            if (Slash) { FindSlashes(text, hits); }
            if (FrePunct) { FindFrenchPunct(text, hits); }
            return hits;
        }

        private void FindDegreeSigns(string text, List<SymbolizerRuleTextMatch> hits)
        {
            foreach (Match m in DegreeRegex.Matches(text))
            {
                string sp = m.Groups["sp"].Value;
                string sign = m.Groups["sign"].Value;
                var info = new HitInfo { SpaceCount = sp.Length, NbspCount = sp.Split('\u00A0').Length - 1, Sign = sign, Symbol = m.Groups["sym"].Value };
                if (sign == "°")
                {
                    // A correct sign needs looking at only when ordinary spaces stand before it.
                    if (sp.Length == 0 || sp == "\u00A0" || sp == "\u202F") { continue; }
                }
                else if (sign.Length == 0)
                {
                    // "25 C" without any sign is a guess.
                    if (sp.Length > 1) { continue; }
                    info.Certainty = 50;
                }
                else if (sign == "o")
                {
                    info.Certainty = 75;
                }
                int signStart = m.Groups["sign"].Index;
                Add(hits, text, SymbolizerRuleType.GlobalSymbolsDegreeSign, signStart, m.Index + m.Length - 1, m.Index - 1, m.Index + m.Length - 1, info);
            }
        }

        private void FindMultiplicationSigns(string text, List<SymbolizerRuleTextMatch> hits)
        {
            foreach (Match m in MultiplicationRegex.Matches(text))
            {
                Group x = m.Groups["x"];
                string sp1 = m.Groups["sp1"].Value;
                string sp2 = m.Groups["sp2"].Value;
                // "0x1F" is a hexadecimal number.
                if (x.Value == "x" && sp1.Length == 0 && m.Groups["num"].Value == "0") { continue; }
                bool symmetric = (sp1 == sp2);
                var info = new HitInfo { Sign = x.Value, Certainty = (byte)((symmetric && (x.Value == "x" || x.Value == "х")) ? 100 : 75) };
                int numEnd = m.Index - 1;
                int nextDigit = m.Index + m.Length;
                Add(hits, text, SymbolizerRuleType.GlobalSymbolsMultiplicationSign, x.Index, x.Index, numEnd, nextDigit, info);
            }
        }

        private void FindRusNumberSigns(string text, List<SymbolizerRuleTextMatch> hits)
        {
            foreach (Match m in RusNumberRegex.Matches(text))
            {
                string sp = m.Groups["sp"].Value;
                var info = new HitInfo { SpaceCount = sp.Length, NbspCount = sp.Split('\u00A0').Length - 1 };
                Add(hits, text, SymbolizerRuleType.RusSymbolNumber, m.Index, m.Index, m.Index, m.Index + m.Length - 1, info);
            }
        }

        /// <summary>
        /// A sure hit has an upper-case letter after ".", "!" or "?", or letters on both sides of
        /// "," or ";"; the others (abbreviations, file names) are uncertain.
        /// </summary>
        private void FindEndPunct(string text, List<SymbolizerRuleTextMatch> hits)
        {
            foreach (Match m in EndPunctRegex.Matches(text))
            {
                if (IsInLink(text, m.Index)) { continue; }
                char prev = text[m.Index - 1];
                char next = text[m.Index + 1];
                bool sure = (".!?".IndexOf(m.Value[0]) >= 0) ? (char.IsUpper(next) && char.IsLower(prev)) : (",;".IndexOf(m.Value[0]) >= 0 && char.IsLetter(prev));
                Add(hits, text, SymbolizerRuleType.GlobalInsertSpacesAfterEndPunct, m.Index, m.Index, m.Index - 1, m.Index, new HitInfo { Flag = !sure });
            }
        }

        /// <summary>
        /// Skips short bracketed markers joined to a word, such as "item(s)" or "(re)write",
        /// and references such as "text[1]".
        /// </summary>
        private void FindBrackets(string text, List<SymbolizerRuleTextMatch> hits)
        {
            if (SpacesBeforeBracket)
            {
                foreach (Match m in OpeningBracketRegex.Matches(text))
                {
                    if (MarkerAfterRegex.IsMatch(text, m.Index) || IsInLink(text, m.Index)) { continue; }
                    Add(hits, text, SymbolizerRuleType.GlobalInsertSpacesBeforeBracket, m.Index, m.Index, m.Index, m.Index, new HitInfo());
                }
            }
            if (SpacesAfterBracket)
            {
                foreach (Match m in ClosingBracketRegex.Matches(text))
                {
                    if (MarkerBeforeRegex.IsMatch(text, m.Index) || IsInLink(text, m.Index)) { continue; }
                    Add(hits, text, SymbolizerRuleType.GlobalInsertSpacesAfterBracket, m.Index, m.Index, m.Index, m.Index, new HitInfo());
                }
            }
        }

        /// <summary>
        /// A slash between two words, numbers or symbols (up to three spaces on each side) whose
        /// spacing is not the profile's.
        /// </summary>
        private void FindSlashes(string text, List<SymbolizerRuleTextMatch> hits)
        {
            for (int i = text.IndexOf('/'); i >= 0; i = text.IndexOf('/', i + 1))
            {
                int start = i, end = i;
                while (start > 0 && i - start < 4 && IsSlashSpace(text[start - 1])) { start--; }
                while (end < text.Length - 1 && end - i < 4 && IsSlashSpace(text[end + 1])) { end++; }
                if (i - start > 3 || end - i > 3 || start == 0 || end == text.Length - 1) { continue; }
                char before = text[start - 1];
                char after = text[end + 1];
                if (!before.IsLetterNumberOrSymbol() || !after.IsLetterNumberOrSymbol() || IsInLink(text, i)) { continue; }

                string charsBefore = text.Substring(start, i - start);
                string charsAfter = text.Substring(i + 1, end - i);
                if (IsWantedSlashSpacing(charsBefore, charsAfter)) { continue; }
                var info = new HitInfo { CharsBefore = charsBefore, CharsAfter = charsAfter, SpaceCount = charsBefore.Length, SpaceCountAfter = charsAfter.Length, Flag = char.IsDigit(before) && char.IsDigit(after) };
                Add(hits, text, SymbolizerRuleType.GlobalInsertSpacesAroundSlash, i, i, start, end, info);
            }
        }

        private bool IsWantedSlashSpacing(string before, string after)
        {
            switch (SlashSpacing)
            {
                case SymbolizerSlashSpacing.SpacesBothSides:
                    return before == " " && after == " ";
                case SymbolizerSlashSpacing.NoSpacesZeroWidthSpaceAfter:
                    return before.Length == 0 && after == Strings.ZeroWidthSpace;
                default:
                    return before.Length == 0 && after.Length == 0;
            }
        }

        /// <summary>
        /// French: a non-breaking space before "!", "?", ";", ":" and "»" and after "«" (only
        /// before ":" for Canadian French). A single (narrow) non-breaking space is right already.
        /// </summary>
        private void FindFrenchPunct(string text, List<SymbolizerRuleTextMatch> hits)
        {
            SymbolizerRuleType rule = FreColonOnly ? SymbolizerRuleType.FreNbspColon : SymbolizerRuleType.FreNbspPunctAndGuillemets;
            foreach (Match m in FreBeforeRegex.Matches(text))
            {
                string sp = m.Groups["sp"].Value;
                Group p = m.Groups["p"];
                if (sp == "\u00A0" || sp == "\u202F" || (FreColonOnly && p.Value != ":") || IsInLink(text, p.Index)) { continue; }
                // Times such as "10:30".
                if (p.Value == ":" && sp.Length == 0 && p.Index + 1 < text.Length && char.IsDigit(text[p.Index + 1]) && char.IsDigit(text[m.Index - 1])) { continue; }
                Add(hits, text, rule, p.Index, p.Index, m.Index - 1, p.Index, new HitInfo { Sign = p.Value, SpaceCount = sp.Length, Flag = FreColonOnly });
            }
            if (FreColonOnly) { return; }
            foreach (Match m in FreAfterRegex.Matches(text))
            {
                string sp = m.Groups["sp"].Value;
                if (sp == "\u00A0" || sp == "\u202F") { continue; }
                Add(hits, text, rule, m.Index, m.Index, m.Index, m.Index + m.Length, new HitInfo { Sign = "«", SpaceCount = sp.Length });
            }
        }

        private static bool IsSlashSpace(char c)
        {
            return c.IsSpace(false) || c == Strings.CharZeroWidthSpace;
        }

        /// <summary>
        /// Whether the word around the offset is a web or mail address.
        /// </summary>
        private static bool IsInLink(string text, int index)
        {
            int start = index, end = index;
            while (start > 0 && !char.IsWhiteSpace(text[start - 1]) && !char.IsControl(text[start - 1])) { start--; }
            while (end < text.Length - 1 && !char.IsWhiteSpace(text[end + 1]) && !char.IsControl(text[end + 1])) { end++; }
            string word = text.Substring(start, end - start + 1);
            return word.Contains("://") || word.Contains("@") || word.StartsWith("www.", StringComparison.OrdinalIgnoreCase);
        }

        private static void Add(List<SymbolizerRuleTextMatch> hits, string text, SymbolizerRuleType rule, int matchStart, int matchEnd, int contextStart, int contextEnd, HitInfo info)
        {
            hits.Add(new SymbolizerRuleTextMatch(matchStart, matchEnd, text.Substring(matchStart, matchEnd - matchStart + 1),
                contextStart, contextEnd, text.Substring(contextStart, contextEnd - contextStart + 1), rule, null, info));
        }
    }
}
