/*
 * Describes the rule that SymbolizerRuleMatchInsertNbspNearPunct reports when built without the
 * colon flag. It pairs that enum value with a fixed id string and a resource description.
 */
using System;
using MinoVel.Properties;

namespace MinoVel
{
    internal class SymbolizerRuleFreNbspPunctAndGuillemets : ISymbolizerRule
    {
        public SymbolizerRuleType Type
        {
            get { return SymbolizerRuleType.FreNbspPunctAndGuillemets; }
        }

        public string Id
        {
            get { return "fr_nbsp_final_punct_and_guillemets"; }
        }

        public string Description
        {
            get { return Resources.Symbolizer_Rule_Fr_NbspFinalPunctAndGuillemets; }
        }
    }
}
