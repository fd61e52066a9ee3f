/*
 * Describes one rule for ISymbolizerRule: the GlobalNbspAsThousandSeparator type, a constant
 * string id, and description text read from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspAsThousandSeparator : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspAsThousandSeparator; } }
        public string Id { get { return "nbsp_thousand_separator"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspAsThousandSeparator; } }
    }
}
