/*
 * Stateless ISymbolizerRule metadata: GlobalNbspsBeforeUom as its type, a constant id, and a
 * description fetched from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspBeforeUom : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsBeforeUom; } }
        public string Id { get { return "nbsp_before_uom"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsBeforeUom; } }
    }
}
