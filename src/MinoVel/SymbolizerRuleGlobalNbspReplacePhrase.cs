/*
 * Describes one rule for ISymbolizerRule: the GlobalNbspsReplacePhrase type, a constant string id,
 * and description text read from project resources.
 */
using System;

namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspReplacePhrase : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsReplacePhrase; } }
        public string Id { get { return "nbsp_replace_phrase"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsReplace; } }
    }
}
