/*
 * Describes the Russian number-symbol rule with its fixed rule type, string id and resource-table
 * description; the default profile factory's Create leaves it inactive.
 */
using System;
using JaldeNia.Languages;

namespace MinoVel
{
    class SymbolizerRuleRusSymbolNumber : ISymbolizerRule
    {
        public SymbolizerRuleType Type
        {
            get
            {
                return SymbolizerRuleType.RusSymbolNumber;
            }
        }

        public string Id
        {
            get
            {
                return "ru_symbol_number";
            }
        }

        public string Description
        {
            get
            {
                return Properties.Resources.Symbolizer_Rule_Rus_SymbolNumber;
            }
        }
    }
}
