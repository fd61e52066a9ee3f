/*
 * Carries one match found in a text: the inclusive start and end indexes and text of the matched
 * part and of its wider context, the rule type, an optional phrase and context object, optional
 * Word ranges, and a visibility flag.
 */
using System;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    class SymbolizerRuleTextMatch
    {
        public SymbolizerRuleTextMatch()
        {
        }

        /// <summary>
        /// Rejects an empty matchText and any undefined rule type. The Word ranges are not set here
        /// and stay null until assigned. Only this constructor sets IsVisible to true; the
        /// parameterless one leaves it false.
        /// </summary>
        public SymbolizerRuleTextMatch(int matchStart, int matchEnd, string matchText, int contextStart, int contextEnd, string contextText, SymbolizerRuleType ruleType, SymbolizerRulePhrase phrase = null, object contextInfo = null)
        {
            if (String.IsNullOrEmpty(matchText))
            {
                throw new ArgumentNullException("matchText");
            }

            if (!Enum.IsDefined(typeof(SymbolizerRuleType), ruleType))
            {
                throw new ArgumentOutOfRangeException("ruleType");
            }

            this.MatchStart = matchStart;
            this.MatchEnd = matchEnd;
            this.MatchText = matchText;

            this.ContextStart = contextStart;
            this.ContextEnd = contextEnd;
            this.ContextText = contextText;

            this.Phrase = phrase;
            this.RuleType = ruleType;
            this.ContextInfo = contextInfo;

            this.IsVisible = true;
        }

        public int MatchStart { get; set; }

        public int MatchEnd { get; set; }

        /// <summary>
        /// Bounds are inclusive, so a match at 2..2 has length 1.
        /// </summary>
        public int MatchLength
        {
            get { return MatchEnd - MatchStart + 1; }
        }

        /// <summary>
        /// A Word range for the match, assigned separately from the character indexes.
        /// </summary>
        public Range MatchRange { get; set; }

        public string MatchText { get; set; }

        public string ContextText { get; set; }

        public int ContextStart { get; set; }

        public int ContextEnd { get; set; }

        /// <summary>
        /// Uses the same inclusive rule as MatchLength, so context 1..3 gives length 3.
        /// </summary>
        public int ContextLength
        {
            get { return ContextEnd - ContextStart + 1; }
        }

        public object ContextInfo { get; set; }

        public Range ContextRange { get; set; }

        public SymbolizerRulePhrase Phrase { get; set; }

        public SymbolizerRuleType RuleType { get; set; }

        public bool IsVisible { get; set; }
    }
}
