namespace MinoVel
{
    /// <summary>
    /// The rules whose profile editor shows an example (SymbolizerRuleExampleConfigurator).
    /// </summary>
    internal enum SymbolizerRuleExampleType
    {
        None,
        NbspsBeforeUom,
        NbspsAfterNumberedNoun,
        NbspsAfterPreposition,
        NbspsBeforeTitle,
        NbspsInsidePhrase,
        SymbolsDegreeSign,
        SymbolsMultiplicationSign
    }
}
