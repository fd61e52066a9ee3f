/*
 * Stateless ISymbolizerRule metadata: GlobalNbspsBeforeTitle as its type, a constant id, and a
 * description fetched from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspBeforeTitle : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsBeforeTitle; } }
        public string Id { get { return "nbsp_before_title"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsBeforeTitle; } }
    }
}
