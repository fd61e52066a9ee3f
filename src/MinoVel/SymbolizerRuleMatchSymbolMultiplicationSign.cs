/*
 * Marks found text that should become the multiplication sign "×", optionally with a certainty
 * chosen by the caller. It also declares the option type that every match in these files returns
 * from ModificationOptions and DefaultModificationOption: a Type number with a Prompt, where
 * equality goes by Type alone.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using JaldeNia;
using JaldeNia.Office.Word;

namespace MinoVel
{
    class SymbolizerRuleMatchSymbolMultiplicationSign : SymbolizerRuleMatchSimpleTextReplacement
    {
        public SymbolizerRuleMatchSymbolMultiplicationSign(Range workingRange, Range contextRange, string currentText) : base(workingRange, contextRange, currentText, "×") { }
        /// <summary>
        /// Same as the first constructor, but overwrites the base's _certainty after the base
        /// constructor has run, so the caller's value wins.
        /// </summary>
        public SymbolizerRuleMatchSymbolMultiplicationSign(Range workingRange, Range contextRange, string currentText, byte certainty) : base(workingRange, contextRange, currentText, "×") { this._certainty = certainty; }

        public override SymbolizerRuleType Rule
        {
            get { return SymbolizerRuleType.GlobalSymbolsMultiplicationSign; }
        }

        public override string Description
        {
            // The found text is first wrapped in the letter template, and the result goes into the
            // replacement template with the multiplication sign's resource name.
            get { return string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_TextReplacement_Tpl, Properties.Resources.Symbolizer_Rule_MatchDescription_MultiplicationSign, string.Format(Properties.Resources.Symbolizer_Rule_MatchDescription_Letter_Tpl, this._currentText)); }
        }

        public override List<SymbolizerRuleMatchModificationOption> ModificationOptions
        {
            // Keep unchanged, then the default option, which is fetched again on each read.
            get { return new List<SymbolizerRuleMatchModificationOption> { SymbolizerModificationOptionLibrary.Instance.StandardOptionKeepUnchanged, DefaultModificationOption }; }
        }

        public override SymbolizerRuleMatchModificationOption DefaultModificationOption
        {
            // Library query keyed by 1, this rule type and "×". The prompt uses the multiplication
            // sign's resource name.
            get { return SymbolizerModificationOptionLibrary.Instance.QueryTemplatedOption(1, SymbolizerRuleType.GlobalSymbolsMultiplicationSign, this._replacementText, string.Format(Properties.Resources.Symbolizer_RuleOption_UseText, Properties.Resources.Symbolizer_RuleOption_SymbolMultiplicationSign)); }
        }
    }

    /// <summary>
    /// Immutable once built: both properties have private setters and are set only by the public
    /// constructor.
    /// </summary>
    class SymbolizerRuleMatchModificationOption : IEquatable<SymbolizerRuleMatchModificationOption>
    {
        /// <summary>
        /// Keeps code outside the class from creating an option without a type and a prompt.
        /// </summary>
        private SymbolizerRuleMatchModificationOption() { }
        public SymbolizerRuleMatchModificationOption(int type, string prompt)
        {
            this.Type = type;
            this.Prompt = prompt;
        }

        public int Type { get; private set; }
        public string Prompt { get; private set; }

        /// <summary>
        /// Two options with the same Type are equal even if their prompts differ; a null argument
        /// is never equal.
        /// </summary>
        public bool Equals(SymbolizerRuleMatchModificationOption other)
        {
            if (other == null) return false;
            if (object.ReferenceEquals(this, other)) return true;
            
            return this.Type.Equals(other.Type);
        }
        /// <summary>
        /// The prompt is what is shown when the option is turned into text, for example in a list.
        /// </summary>
        public override string ToString() { return this.Prompt; }
        public override bool Equals(object obj)
        {
            // Objects of any other type, and null, are unequal. Everything else goes to the typed
            // Equals.
            SymbolizerRuleMatchModificationOption other = obj as SymbolizerRuleMatchModificationOption;
            if (other == null) return false;
            return Equals(other);
        }
        public static bool operator ==(SymbolizerRuleMatchModificationOption item1, SymbolizerRuleMatchModificationOption item2)
        {
            // The casts to object keep this null check from calling the operator itself. If either
            // side is null, the operator returns true only when both are null.
            if ((object)item1 == null || (object)item2 == null) return object.Equals(item1, item2);
            return item1.Equals(item2);
        }
        public static bool operator !=(SymbolizerRuleMatchModificationOption item1, SymbolizerRuleMatchModificationOption item2)
        {
            // Mirrors the == operator: with a null on either side, it returns false only when both
            // are null.
            if ((object)item1 == null || (object)item2 == null) return !object.Equals(item1, item2);
            return !item1.Equals(item2);
        }
        public override int GetHashCode()
        {
            // Mixes Type and then Prompt into the hash by multiplying by 23 before each addition.
            // For Type 1 the first step gives 17*23+1 = 392, which is then multiplied by 23 and
            // added to the prompt's hash.
            int hash = 17;
            hash = hash * 23 + this.Type.GetHashCode();
            hash = hash * 23 + this.Prompt.GetHashCode();
            return hash;
        }
    }
}
