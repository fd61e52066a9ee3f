/*
 * Describes the Russian initials rule with its fixed rule type, string id and resource-table
 * description; the default profile factory's Create leaves this rule inactive.
 */
using System;
using JaldeNia.Languages;

namespace MinoVel
{
    class SymbolizerRuleRusNbspGlueInitials : ISymbolizerRule
    {
        public SymbolizerRuleType Type
        {
            get
            {
                return SymbolizerRuleType.RusNbspGlueInitials;
            }
        }

        public string Id
        {
            get
            {
                return "ru_nbsp_glue_initials";
            }
        }

        public string Description
        {
            get
            {
                return Properties.Resources.Symbolizer_Rule_Rus_NbspGlueInitials;
            }
        }
    }
}
