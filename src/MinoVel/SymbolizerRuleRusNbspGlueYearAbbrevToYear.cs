/*
 * Describes the Russian rule for the year abbreviation and year, returning its fixed rule type,
 * string id and resource-table description; the default profile factory's Create turns it on.
 */
using System;
using JaldeNia.Languages;

namespace MinoVel
{
    class SymbolizerRuleRusNbspGlueYearAbbrevToYear : ISymbolizerRule
    {
        public SymbolizerRuleType Type
        {
            get
            {
                return SymbolizerRuleType.RusNbspGlueYearAbbrevToYear;
            }
        }

        public string Id
        {
            get
            {
                return "ru_nbsp_glue_year_abbrev_to_year";
            }
        }

        public string Description
        {
            get
            {
                return Properties.Resources.Symbolizer_Rule_Rus_NbspGlueYearAbbrevToYear;
            }
        }
    }
}
