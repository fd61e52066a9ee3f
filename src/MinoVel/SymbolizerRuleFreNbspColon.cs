/*
 * Describes the rule that SymbolizerRuleMatchInsertNbspNearPunct reports when built with the colon
 * flag: a fixed type, a string id and a resource description.
 */
using System;
using MinoVel.Properties;

namespace MinoVel
{
    internal class SymbolizerRuleFreNbspColon : ISymbolizerRule
    {
        public SymbolizerRuleType Type
        {
            get { return SymbolizerRuleType.FreNbspColon; }
        }

        public string Id
        {
            get { return "fr_nbsp_colon"; }
        }

        public string Description
        {
            get { return Resources.Symbolizer_Rule_FrCa_NbspColon; }
        }
    }
}
