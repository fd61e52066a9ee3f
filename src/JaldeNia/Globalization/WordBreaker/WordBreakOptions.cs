using System;

namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// Enumerates a set of modifications to the Word Breaking group rules, described at http://www.unicode.org/reports/tr29/tr29-23.html#Word_Boundary_Rules.
    /// </summary>
    [Flags]
    internal enum WordBreakOptions
    {
        /// <summary>
        /// Bit flags; combine with bitwise OR. None leaves the standard rules unchanged. ColonIsIWB
        /// and ApostropheIsIWB may be set together, but the colon option then takes precedence.
        /// </summary>
        None = 0,

        /// <summary>
        /// Specifies the colon symbol ':' is a forming character and breaks words that include it into multiple words.
        /// Overrides the @see ApostropheIsIWB option. 
        /// </summary>
        ColonIsIWB = 0x01,
        
        /// <summary>
        /// Specifies the apostrophe '’' and single quote-mark symbol "'" are forming characters and break words that include them into multiple words. 
        /// </summary>
        ApostropheIsIWB = 0x02,

        /// <summary>
        /// Specifies the hyphen/minus dash "-" is a forming character and breaks words that include it into multiple words.
        /// </summary>
        HyphenMinusIsIWB = 0x04,

        /// <summary>
        /// Specifies that a fuzzy formatting symbols test is enabled, which doesn't require Format or Extend word break properties on the surrounding characters (in order to be considered a Format or Extended word break symbol).
        /// This test is necessary for broader support of WordBreaker to handle dictionaries that are not fully compliant.
        /// </summary>
        UseFuzzySymbols = 0x8,

        /// <summary>
        /// Specifies that space is a thousand separator in the English language.
        /// </summary>
        SpaceIsThousandSeparator = 0x10,
    }
}
