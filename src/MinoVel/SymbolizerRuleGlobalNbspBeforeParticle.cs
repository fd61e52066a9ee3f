/*
 * Describes one rule for ISymbolizerRule: the GlobalNbspsBeforeParticle type, a constant string
 * id, and description text read from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleGlobalNbspBeforeParticle : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.GlobalNbspsBeforeParticle; } }
        public string Id { get { return "nbsp_before_particle"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_NbspsBeforeWord; } }
    }
}
