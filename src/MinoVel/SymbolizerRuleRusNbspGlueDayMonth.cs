/*
 * Describes one rule for ISymbolizerRule: the RusNbspGlueDayMonth type, a constant string id, and
 * description text read from project resources.
 */
namespace MinoVel
{
    internal class SymbolizerRuleRusNbspGlueDayMonth : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.RusNbspGlueDayMonth; } }
        public string Id { get { return "ru_nbsp_glue_day_and_month"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_Rus_NbspGlueDayMonth; } }
    }
}
