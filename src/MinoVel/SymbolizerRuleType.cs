namespace MinoVel
{
    /// <summary>
    /// The symbolizer's rules. Profiles store them by text id (SymbolizerRuleRepository), so the
    /// values only order them; None, Invalid and Unknown all mean "no rule", and the phrase
    /// copier's list names are aliases of the global NBSP rules.
    /// </summary>
    internal enum SymbolizerRuleType
    {
        None = 0,
        Invalid = None,
        Unknown = None,

        GlobalReplaceExcessiveSpaces = 1,
        GlobalRemoveSpacesIndentLine,
        GlobalRemoveSpacesAtStartEnd,
        GlobalRemoveSpacesBeforePunct,
        GlobalRemoveSpacesAfterPunct,
        GlobalInsertSpacesAfterEndPunct,
        GlobalInsertSpacesBeforeBracket,
        GlobalInsertSpacesAfterBracket,
        GlobalInsertSpacesAroundSlash,

        GlobalNbspsBeforeUom,
        GlobalNbspsAfterNumberedNoun,
        GlobalNbspsAfterPreposition,
        GlobalNbspsBeforeParticle,
        GlobalNbspsBeforeTitle,
        GlobalNbspsInsidePhrase,
        GlobalNbspsReplacePhrase,
        GlobalNbspAsThousandSeparator,

        GlobalSymbolsDegreeSign,
        GlobalSymbolsMultiplicationSign,
        GlobalSymbolsTrademarkSign,
        GlobalSymbolsRegisteredMark,
        GlobalSymbolsCopyrightSign,
        GlobalSymbolsFractionSigns,
        GlobalSymbolsLessThanOrEqual,
        GlobalSymbolsMoreThanOrEqual,
        GlobalSymbolsEllipsis,

        EngNbspGlueDayMonth,
        RusNbspGlueDayMonth,
        RusNbspGlueYearAbbrevToDate,
        RusNbspGlueYearAbbrevToYear,
        RusNbspGlueInitials,
        RusSymbolNumber,
        FreNbspPunctAndGuillemets,
        FreNbspColon,
        JpFwToHf,

        NbspsBeforeUom = GlobalNbspsBeforeUom,
        NbspsAfterNumberedNoun = GlobalNbspsAfterNumberedNoun,
        NbspsBeforeTitle = GlobalNbspsBeforeTitle,
        NbspsAfterPartOfSpeech = GlobalNbspsAfterPreposition,
        NbspsBeforeWord = GlobalNbspsBeforeParticle,
        NbspsInsidePhrase = GlobalNbspsInsidePhrase,
        NbspsReplace = GlobalNbspsReplacePhrase
    }
}
