namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string Symbolizer_ProfileMgr_Prompt_RemoveProfile {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Prompt_RemoveProfile", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Prompt_ResetToDefaultsNotRequired {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Prompt_ResetToDefaultsNotRequired", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Prompt_UnsavedChangesCloseDialogue {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Prompt_UnsavedChangesCloseDialogue", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Tab_Global {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Tab_Global", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Tab_LangSpecific {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Tab_LangSpecific", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Title {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Title", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Warning_CannotUseDefaultName {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Warning_CannotUseDefaultName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileMgr_Warning_ProfileExists {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Warning_ProfileExists", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileNameTpl {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileNameTpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ProfileNameTpl_Builtin {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileNameTpl_Builtin", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Progress_ProcessingMatches {
            get {
                return ResourceManager.GetString("Symbolizer_Progress_ProcessingMatches", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Prompt_AllPhrasesExist {
            get {
                return ResourceManager.GetString("Symbolizer_Prompt_AllPhrasesExist", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Prompt_PhraseEmpty {
            get {
                return ResourceManager.GetString("Symbolizer_Prompt_PhraseEmpty", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Prompt_PhraseExists {
            get {
                return ResourceManager.GetString("Symbolizer_Prompt_PhraseExists", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Prompt_SomePhrasesExist {
            get {
                return ResourceManager.GetString("Symbolizer_Prompt_SomePhrasesExist", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Results_PopupMenu_CheckAll {
            get {
                return ResourceManager.GetString("Symbolizer_Results_PopupMenu_CheckAll", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Results_PopupMenu_CheckSelected {
            get {
                return ResourceManager.GetString("Symbolizer_Results_PopupMenu_CheckSelected", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Results_PopupMenu_UncheckAll {
            get {
                return ResourceManager.GetString("Symbolizer_Results_PopupMenu_UncheckAll", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Results_PopupMenu_UnCheckSelected {
            get {
                return ResourceManager.GetString("Symbolizer_Results_PopupMenu_UnCheckSelected", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGrid_NothingSelected {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGrid_NothingSelected", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_Certainty {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_Certainty", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_Change {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_Change", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_Correct {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_Correct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_Description {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_Description", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_FoundText {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_FoundText", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_Preview {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_Preview", resourceCulture);
            }
        }
        
        internal static string Symbolizer_ResultsGridHeader_Replacement {
            get {
                return ResourceManager.GetString("Symbolizer_ResultsGridHeader_Replacement", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_CheckNbsps {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_CheckNbsps", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ConsistentSpacesAroundSlash {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ConsistentSpacesAroundSlash", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ConsistentSpacesAroundSlash_NoSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ConsistentSpacesAroundSlash_NoSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ConsistentSpacesAroundSlash_NoSpacesZWSP {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ConsistentSpacesAroundSlash_NoSpacesZWSP", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ConsistentSpacesAroundSlash_SpaceBothSides {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ConsistentSpacesAroundSlash_SpaceBothSides", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Eng_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Eng_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ExcessiveSpacesIndentFirst {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ExcessiveSpacesIndentFirst", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ExcessiveSpacesRemoveAfterPunct {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ExcessiveSpacesRemoveAfterPunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ExcessiveSpacesRemoveBeforePunct {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ExcessiveSpacesRemoveBeforePunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ExcessiveSpacesRemoveStartEnd {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ExcessiveSpacesRemoveStartEnd", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Fr_NbspFinalPunctAndGuillemets {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Fr_NbspFinalPunctAndGuillemets", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_FrCa_NbspColon {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_FrCa_NbspColon", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_InsertMissingSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_InsertMissingSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Ja_FwToHf {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Ja_FwToHf", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Jp_FwToHw {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Jp_FwToHw", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_EngNbspGlueDayMonth_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_EngNbspGlueDayMonth_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_FractionSymbol_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_FractionSymbol_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_ExcessiveSpaces_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_ExcessiveSpaces_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesAfterPunct_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesAfterPunct_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesBeforePunct_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesBeforePunct_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndLine_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndLine_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndPara_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndPara_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartLine_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartLine_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartPara_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartPara_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_InsertSpacesAfter {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_InsertSpacesAfter", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_InsertSpacesBefore {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_InsertSpacesBefore", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_Letter_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_Letter_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_MultiplicationSign {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_MultiplicationSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspAfterText_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspAfterText_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspAsThousandSeparator {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspAsThousandSeparator", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspBeforeText_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspBeforeText_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspInsidePhrase_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspInsidePhrase_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspNumberedNoun_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspNumberedNoun_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspReplacePhrase_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspReplacePhrase_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_NbspTitle_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_NbspTitle_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_RusNbspGlueDayMonth_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_RusNbspGlueDayMonth_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_RusNbspGlueYearAbbrevToDate {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_RusNbspGlueYearAbbrevToDate", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_RusNbspGlueYearAbbrevToYear {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_RusNbspGlueYearAbbrevToYear", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_RusNbspInitials {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_RusNbspInitials", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_RusSymbolNumber {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_RusSymbolNumber", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_SymbolCopyrightSign {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_SymbolCopyrightSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_SymbolDegreeSign {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_SymbolDegreeSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_SymbolDegreeSign_None {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_SymbolDegreeSign_None", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_SymbolEllipsis {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_SymbolEllipsis", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_SymbolRegisteredMark {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_SymbolRegisteredMark", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_SymbolTrademarkSign {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_SymbolTrademarkSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_TextReplacement_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_TextReplacement_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_Uom_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_Uom_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MatchDescription_WrongSpacing_AroundSlash {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MatchDescription_WrongSpacing_AroundSlash", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MissingSpacesAfterClosingBracket {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MissingSpacesAfterClosingBracket", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MissingSpacesBeforeOpeningBracket {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MissingSpacesBeforeOpeningBracket", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_MissingSpacesEndPunct {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MissingSpacesEndPunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspAsThousandSeparator {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspAsThousandSeparator", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsAfterNumberedNoun {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsAfterNumberedNoun", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsAfterNumberedNoun_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsAfterNumberedNoun_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsAfterNumberedNoun_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsAfterNumberedNoun_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsAfterPreposition {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsAfterPreposition", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsAfterPreposition_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsAfterPreposition_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsAfterPreposition_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsAfterPreposition_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeTitle {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeTitle", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeTitle_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeTitle_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeTitle_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeTitle_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeUom {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeUom", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeUom_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeUom_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeUom_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeUom_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeWord {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeWord", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeWord_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeWord_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsBeforeWord_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsBeforeWord_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsInsidePhrase {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsInsidePhrase", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsInsidePhrase_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsInsidePhrase_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsInsidePhrase_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsInsidePhrase_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsReplace {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsReplace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsReplace_ListName {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsReplace_ListName", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_NbspsReplace_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_NbspsReplace_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_ReplaceExcessiveSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_ReplaceExcessiveSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Rus_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Rus_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Rus_NbspGlueInitials {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Rus_NbspGlueInitials", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Rus_NbspGlueYearAbbrevToDate {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Rus_NbspGlueYearAbbrevToDate", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Rus_NbspGlueYearAbbrevToYear {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Rus_NbspGlueYearAbbrevToYear", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_Rus_SymbolNumber {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_Rus_SymbolNumber", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsCopyright {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsCopyright", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsDegreeSign {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsDegreeSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsDotsToEllipsis {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsDotsToEllipsis", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsFractions {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsFractions", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsLessThanEqual {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsLessThanEqual", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsMoreThanEqual {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsMoreThanEqual", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsMultiplicationSign {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsMultiplicationSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsRegisteredMark {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsRegisteredMark", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Rule_SymbolsTrademark {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_SymbolsTrademark", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroup_MultiLangRules {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroup_MultiLangRules", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroup_Nbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroup_Nbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroup_Spaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroup_Spaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroup_Symbols {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroup_Symbols", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Eng_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Eng_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Fre_NbspColon {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Fre_NbspColon", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Fre_NbspFinalPunctAndGuillemets {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Fre_NbspFinalPunctAndGuillemets", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Ja_FwToHf {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Ja_FwToHf", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_MissingSpacesAfterClosingBracket {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_MissingSpacesAfterClosingBracket", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_MissingSpacesBeforeOpeningBracket {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_MissingSpacesBeforeOpeningBracket", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_MissingSpacesEndPunct {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_MissingSpacesEndPunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspAsThousandSeparator {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspAsThousandSeparator", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsAfterNumberedNoun {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsAfterNumberedNoun", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsAfterPreposition {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsAfterPreposition", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsBeforeTitle {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsBeforeTitle", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsBeforeUom {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsBeforeUom", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsBeforeWord {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsBeforeWord", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsInsidePhrase {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsInsidePhrase", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_NbspsReplace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_NbspsReplace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_ReplaceExcessiveSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_ReplaceExcessiveSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Rus_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Rus_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Rus_NbspGlueInitials {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Rus_NbspGlueInitials", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Rus_NbspGlueYearAbbrevToDate {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Rus_NbspGlueYearAbbrevToDate", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_Rus_NbspGlueYearAbbrevToYear {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Rus_NbspGlueYearAbbrevToYear", resourceCulture);
            }
        }
    }
}
