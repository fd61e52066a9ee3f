/*
 * Supplies fixed metadata for ISymbolizerRule, pairing RusNbspGlueYearAbbrevToDate with a constant
 * id and a resource-backed description; the class holds no state.
 */
namespace MinoVel
{
    internal class SymbolizerRuleRusNbspGlueYearAbbrevToDate : ISymbolizerRule
    {
        public SymbolizerRuleType Type { get { return SymbolizerRuleType.RusNbspGlueYearAbbrevToDate; } }
        public string Id { get { return "ru_nbsp_glue_year_abbrev_to_date"; } }
        public string Description { get { return Properties.Resources.Symbolizer_Rule_Rus_NbspGlueYearAbbrevToDate; } }
    }
}
