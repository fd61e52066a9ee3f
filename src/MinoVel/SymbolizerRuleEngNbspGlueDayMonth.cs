/*
 * Describes one rule for the ISymbolizerRule contract: the EngNbspGlueDayMonth type, a constant
 * string id, and description text read from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleEngNbspGlueDayMonth : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.EngNbspGlueDayMonth; } }
        public string Id { get { return "en_nbsp_glue_day_and_month"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_Eng_NbspGlueDayMonth; } }
    }
}
