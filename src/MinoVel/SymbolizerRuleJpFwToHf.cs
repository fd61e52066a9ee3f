/*
 * Describes the rule that SymbolizerRuleMatchJpFwToHf reports: the JpFwToHf type, a fixed id
 * string and a description taken from the resources.
 */
using System;
using MinoVel.Properties;

namespace MinoVel
{
    internal class SymbolizerRuleJpFwToHf : ISymbolizerRule
    {
        public SymbolizerRuleType Type
        {
            get { return SymbolizerRuleType.JpFwToHf; }
        }

        public string Id
        {
            get { return "jp_fw_to_hw"; }
        }

        public string Description
        {
            get { return Resources.Symbolizer_Rule_Jp_FwToHw; }
        }
    }
}
