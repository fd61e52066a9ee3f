namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string Symbolizer_RuleGroupTitle_Rus_SymbolNumber {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_Rus_SymbolNumber", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsCopyright {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsCopyright", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsDegreeSign {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsDegreeSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsDotsToEllipsis {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsDotsToEllipsis", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsFractions {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsFractions", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsLessThanEqual {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsLessThanEqual", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsMoreThanEqual {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsMoreThanEqual", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsMultiplicationSign {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsMultiplicationSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsRegisteredMark {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsRegisteredMark", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_SymbolsTrademark {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_SymbolsTrademark", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleGroupTitle_WrongSpacingAroundSlash {
            get {
                return ResourceManager.GetString("Symbolizer_RuleGroupTitle_WrongSpacingAroundSlash", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_Nbsps {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_Nbsps", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_RemoveSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_RemoveSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_RemoveSpacesZwspAfter {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_RemoveSpacesZwspAfter", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_Spaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalInsertSpacesAroundSlash_Spaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Blank {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Blank", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Indent {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Indent", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Linebreak {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Linebreak", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Nbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Nbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Parabreak {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Parabreak", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_RegularSpace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_RegularSpace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Space {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Space", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Tab {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_GlobalReplaceExcessiveSpaces_Tab", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_InsertSpaces_Nbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_InsertSpaces_Nbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_InsertSpaces_Space {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_InsertSpaces_Space", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_JpFwToHf {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_JpFwToHf", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_NbspReplacePhrase_NBSP_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_NbspReplacePhrase_NBSP_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_NbspReplacePhrase_RegularSpaces_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_NbspReplacePhrase_RegularSpaces_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_RusNbspGlueInitials_Nbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_RusNbspGlueInitials_Nbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_RusSymbolNumber_Nbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_RusSymbolNumber_Nbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_RusSymbolNumber_NoSpace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_RusSymbolNumber_NoSpace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_RusSymbolNumber_OrigSpace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_RusSymbolNumber_OrigSpace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_Standard_KeepUnchanged {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_Standard_KeepUnchanged", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_Standard_UseNbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_Standard_UseNbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_Standard_UseRegularSpace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_Standard_UseRegularSpace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolCopyrightSign {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolCopyrightSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolDegreeSign_Nbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolDegreeSign_Nbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolDegreeSign_NoSpace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolDegreeSign_NoSpace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolDegreeSign_OrigSpacing {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolDegreeSign_OrigSpacing", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolEllipsis {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolEllipsis", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolFractionSign_Tpl {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolFractionSign_Tpl", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolMultiplicationSign {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolMultiplicationSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolRegisteredMark {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolRegisteredMark", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_SymbolTrademarkSign {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_SymbolTrademarkSign", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleOption_UseText {
            get {
                return ResourceManager.GetString("Symbolizer_RuleOption_UseText", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Eng_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Eng_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Fr_NbspFinalPunctAndGuillemets {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Fr_NbspFinalPunctAndGuillemets", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_FrCa_NbspColon {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_FrCa_NbspColon", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_InsertMissingSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_InsertMissingSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_InsertNbsp {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_InsertNbsp", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Jp_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Jp_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_LangRules {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_LangRules", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_MissingSpacesAfterClosingBracket {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_MissingSpacesAfterClosingBracket", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_MissingSpacesAroundSlash {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_MissingSpacesAroundSlash", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_MissingSpacesBeforeOpeningBracket {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_MissingSpacesBeforeOpeningBracket", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_MissingSpacesEndPunct {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_MissingSpacesEndPunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspAsThousandSeparator {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspAsThousandSeparator", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsAfterNumberedNoun {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsAfterNumberedNoun", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsAfterPreposition {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsAfterPreposition", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsBeforeTitle {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsBeforeTitle", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsBeforeUom {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsBeforeUom", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsBeforeWord {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsBeforeWord", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsInsidePhrase {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsInsidePhrase", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_NbspsReplace {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_NbspsReplace", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_RemoveExcessiveSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_RemoveExcessiveSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Rus_NbspGlueDayMonth {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Rus_NbspGlueDayMonth", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Rus_NbspGlueInitials {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Rus_NbspGlueInitials", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Rus_NbspGlueYearAbbrevToDate {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Rus_NbspGlueYearAbbrevToDate", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Rus_NbspGlueYearAbbrevToYear {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Rus_NbspGlueYearAbbrevToYear", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Rus_SymbolNumber {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Rus_SymbolNumber", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Sub_ExcessiveSpacesIndentFirst {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Sub_ExcessiveSpacesIndentFirst", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Sub_ExcessiveSpacesRemoveAfterPunct {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Sub_ExcessiveSpacesRemoveAfterPunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Sub_ExcessiveSpacesRemoveBeforePunct {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Sub_ExcessiveSpacesRemoveBeforePunct", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Sub_ExcessiveSpacesRemoveStartEnd {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Sub_ExcessiveSpacesRemoveStartEnd", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Sub_ReplaceExcessiveSpaces {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Sub_ReplaceExcessiveSpaces", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_SymbolSettings {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_SymbolSettings", resourceCulture);
            }
        }
        
        internal static string Symbolizer_RuleSummary_Warning_DocumentLanguageEmpty {
            get {
                return ResourceManager.GetString("Symbolizer_RuleSummary_Warning_DocumentLanguageEmpty", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tab_Options_Caption {
            get {
                return ResourceManager.GetString("Symbolizer_Tab_Options_Caption", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tab_Results_Caption {
            get {
                return ResourceManager.GetString("Symbolizer_Tab_Results_Caption", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tab_Results_WithHidden_Caption {
            get {
                return ResourceManager.GetString("Symbolizer_Tab_Results_WithHidden_Caption", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tab_Results_WithHidden_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_Tab_Results_WithHidden_Tooltip", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tooltip_EditSelProfile {
            get {
                return ResourceManager.GetString("Symbolizer_Tooltip_EditSelProfile", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tooltip_ManageProfiles {
            get {
                return ResourceManager.GetString("Symbolizer_Tooltip_ManageProfiles", resourceCulture);
            }
        }
        
        internal static string Symbolizer_Tooltip_Refresh {
            get {
                return ResourceManager.GetString("Symbolizer_Tooltip_Refresh", resourceCulture);
            }
        }
        
        internal static string TabEditingSettings_CustomTabStop_Format {
            get {
                return ResourceManager.GetString("TabEditingSettings_CustomTabStop_Format", resourceCulture);
            }
        }
        
        internal static string TabEditingSettings_Option_ClearAll {
            get {
                return ResourceManager.GetString("TabEditingSettings_Option_ClearAll", resourceCulture);
            }
        }
        
        internal static string TabEditingSettings_Option_SetTabDefaults {
            get {
                return ResourceManager.GetString("TabEditingSettings_Option_SetTabDefaults", resourceCulture);
            }
        }
        
        internal static string TabEditingSettings_SetTabStops {
            get {
                return ResourceManager.GetString("TabEditingSettings_SetTabStops", resourceCulture);
            }
        }
        
        internal static string TabEditor_ColumnHeader_TabAlignment {
            get {
                return ResourceManager.GetString("TabEditor_ColumnHeader_TabAlignment", resourceCulture);
            }
        }
        
        internal static string TabEditor_ColumnHeader_TabLeader {
            get {
                return ResourceManager.GetString("TabEditor_ColumnHeader_TabLeader", resourceCulture);
            }
        }
        
        internal static string TabEditor_ColumnHeader_TabPosition {
            get {
                return ResourceManager.GetString("TabEditor_ColumnHeader_TabPosition", resourceCulture);
            }
        }
        
        internal static string TabEditor_Option_ClearAll {
            get {
                return ResourceManager.GetString("TabEditor_Option_ClearAll", resourceCulture);
            }
        }
        
        internal static string TabEditor_Option_Modify {
            get {
                return ResourceManager.GetString("TabEditor_Option_Modify", resourceCulture);
            }
        }
        
        internal static string TabEditor_Option_SetTabDefaults {
            get {
                return ResourceManager.GetString("TabEditor_Option_SetTabDefaults", resourceCulture);
            }
        }
        
        internal static string TabEditor_Title {
            get {
                return ResourceManager.GetString("TabEditor_Title", resourceCulture);
            }
        }
        
        internal static string TabIconRtf {
            get {
                return ResourceManager.GetString("TabIconRtf", resourceCulture);
            }
        }
        
        internal static string Tool_ApplyHighlighting_BatchOperation_Details {
            get {
                return ResourceManager.GetString("Tool_ApplyHighlighting_BatchOperation_Details", resourceCulture);
            }
        }
        
        internal static string Tool_AuthorAnonymizer_Title {
            get {
                return ResourceManager.GetString("Tool_AuthorAnonymizer_Title", resourceCulture);
            }
        }
        
        internal static string Tool_AuthorAnonymizer_Tooltip {
            get {
                return ResourceManager.GetString("Tool_AuthorAnonymizer_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_BatchTool_Title {
            get {
                return ResourceManager.GetString("Tool_BatchTool_Title", resourceCulture);
            }
        }
        
        internal static string Tool_BatchTool_Tooltip {
            get {
                return ResourceManager.GetString("Tool_BatchTool_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_Button_Configure {
            get {
                return ResourceManager.GetString("Tool_Button_Configure", resourceCulture);
            }
        }
        
        internal static string Tool_ClearHighlighting_BatchOperation_Details {
            get {
                return ResourceManager.GetString("Tool_ClearHighlighting_BatchOperation_Details", resourceCulture);
            }
        }
        
        internal static string Tool_DtpTools_Title {
            get {
                return ResourceManager.GetString("Tool_DtpTools_Title", resourceCulture);
            }
        }
        
        internal static string Tool_DtpTools_Tooltip {
            get {
                return ResourceManager.GetString("Tool_DtpTools_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_DualLanguageAssistant_CommandName_ConvertToTable {
            get {
                return ResourceManager.GetString("Tool_DualLanguageAssistant_CommandName_ConvertToTable", resourceCulture);
            }
        }
        
        internal static string Tool_DualLanguageAssistant_CommandName_ConvertToText {
            get {
                return ResourceManager.GetString("Tool_DualLanguageAssistant_CommandName_ConvertToText", resourceCulture);
            }
        }
        
        internal static string Tool_DualLanguageAssistant_Title {
            get {
                return ResourceManager.GetString("Tool_DualLanguageAssistant_Title", resourceCulture);
            }
        }
        
        internal static string Tool_DualLanguageAssistant_Title_Short {
            get {
                return ResourceManager.GetString("Tool_DualLanguageAssistant_Title_Short", resourceCulture);
            }
        }
        
        internal static string Tool_DualLanguageAssistant_Tooltip {
            get {
                return ResourceManager.GetString("Tool_DualLanguageAssistant_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_HideUnhide_BatchOperation_Details {
            get {
                return ResourceManager.GetString("Tool_HideUnhide_BatchOperation_Details", resourceCulture);
            }
        }
        
        internal static string Tool_HideUnhide_CommandName_Hide {
            get {
                return ResourceManager.GetString("Tool_HideUnhide_CommandName_Hide", resourceCulture);
            }
        }
        
        internal static string Tool_HideUnhide_CommandName_Unhide {
            get {
                return ResourceManager.GetString("Tool_HideUnhide_CommandName_Unhide", resourceCulture);
            }
        }
        
        internal static string Tool_HideUnhide_Title {
            get {
                return ResourceManager.GetString("Tool_HideUnhide_Title", resourceCulture);
            }
        }
        
        internal static string Tool_HideUnhide_Tooltip {
            get {
                return ResourceManager.GetString("Tool_HideUnhide_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_HighlightingTool_CommandName_ApplyHighlighting {
            get {
                return ResourceManager.GetString("Tool_HighlightingTool_CommandName_ApplyHighlighting", resourceCulture);
            }
        }
        
        internal static string Tool_HighlightingTool_CommandName_FindHighlighting {
            get {
                return ResourceManager.GetString("Tool_HighlightingTool_CommandName_FindHighlighting", resourceCulture);
            }
        }
        
        internal static string Tool_HighlightingTool_CommandName_RemoveHighlighting {
            get {
                return ResourceManager.GetString("Tool_HighlightingTool_CommandName_RemoveHighlighting", resourceCulture);
            }
        }
        
        internal static string Tool_HighlightingTool_Title {
            get {
                return ResourceManager.GetString("Tool_HighlightingTool_Title", resourceCulture);
            }
        }
        
        internal static string Tool_HighlightingTool_Tooltip {
            get {
                return ResourceManager.GetString("Tool_HighlightingTool_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_MultipleReplace_CommandName_FormatSelected {
            get {
                return ResourceManager.GetString("Tool_MultipleReplace_CommandName_FormatSelected", resourceCulture);
            }
        }
        
        internal static string Tool_MultipleReplace_CommandName_Replace {
            get {
                return ResourceManager.GetString("Tool_MultipleReplace_CommandName_Replace", resourceCulture);
            }
        }
        
        internal static string Tool_MultipleReplace_CommandName_ReplaceAll {
            get {
                return ResourceManager.GetString("Tool_MultipleReplace_CommandName_ReplaceAll", resourceCulture);
            }
        }
        
        internal static string Tool_MultipleReplace_CommandName_ReplaceSelected {
            get {
                return ResourceManager.GetString("Tool_MultipleReplace_CommandName_ReplaceSelected", resourceCulture);
            }
        }
        
        internal static string Tool_MultipleReplace_Title {
            get {
                return ResourceManager.GetString("Tool_MultipleReplace_Title", resourceCulture);
            }
        }
        
        internal static string Tool_MultipleReplace_Tooltip {
            get {
                return ResourceManager.GetString("Tool_MultipleReplace_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_PreflightChecker_CommandName_UpdateSelected {
            get {
                return ResourceManager.GetString("Tool_PreflightChecker_CommandName_UpdateSelected", resourceCulture);
            }
        }
        
        internal static string Tool_PreflightChecker_Title {
            get {
                return ResourceManager.GetString("Tool_PreflightChecker_Title", resourceCulture);
            }
        }
        
        internal static string Tool_PreflightChecker_Tooltip {
            get {
                return ResourceManager.GetString("Tool_PreflightChecker_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_RevConverter_CommandName_ConvertFormatting {
            get {
                return ResourceManager.GetString("Tool_RevConverter_CommandName_ConvertFormatting", resourceCulture);
            }
        }
        
        internal static string Tool_RevConverter_Title {
            get {
                return ResourceManager.GetString("Tool_RevConverter_Title", resourceCulture);
            }
        }
        
        internal static string Tool_RevConverter_Tooltip {
            get {
                return ResourceManager.GetString("Tool_RevConverter_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_SelectionFinder_Title {
            get {
                return ResourceManager.GetString("Tool_SelectionFinder_Title", resourceCulture);
            }
        }
        
        internal static string Tool_SelectionFinder_Tooltip {
            get {
                return ResourceManager.GetString("Tool_SelectionFinder_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_Symbolizer_CommandName_CorrectSelected {
            get {
                return ResourceManager.GetString("Tool_Symbolizer_CommandName_CorrectSelected", resourceCulture);
            }
        }
        
        internal static string Tool_Symbolizer_CommandName_FormatSelected {
            get {
                return ResourceManager.GetString("Tool_Symbolizer_CommandName_FormatSelected", resourceCulture);
            }
        }
        
        internal static string Tool_Symbolizer_Title {
            get {
                return ResourceManager.GetString("Tool_Symbolizer_Title", resourceCulture);
            }
        }
        
        internal static string Tool_Symbolizer_Tooltip {
            get {
                return ResourceManager.GetString("Tool_Symbolizer_Tooltip", resourceCulture);
            }
        }
        
        internal static string Tool_WordMultipleFindReplace_ReplaceAll_Details {
            get {
                return ResourceManager.GetString("Tool_WordMultipleFindReplace_ReplaceAll_Details", resourceCulture);
            }
        }
        
        internal static string Tool_WordMultipleFindReplace_ReplaceAll_Title {
            get {
                return ResourceManager.GetString("Tool_WordMultipleFindReplace_ReplaceAll_Title", resourceCulture);
            }
        }
        
        internal static string Tool_WordRevAssistant_Title {
            get {
                return ResourceManager.GetString("Tool_WordRevAssistant_Title", resourceCulture);
            }
        }
        
        internal static string Tool_WordRevAssistant_Tooltip {
            get {
                return ResourceManager.GetString("Tool_WordRevAssistant_Tooltip", resourceCulture);
            }
        }
        
        internal static byte[] track_changes_32 {
            get {
                object obj = ResourceManager.GetObject("track-changes-32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static System.Drawing.Bitmap jaldenia_130x120 {
            get {
                object obj = ResourceManager.GetObject("jaldenia_130x120", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap text {
            get {
                object obj = ResourceManager.GetObject("text", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string TrialBox_Button_Close {
            get {
                return ResourceManager.GetString("TrialBox_Button_Close", resourceCulture);
            }
        }
        
        internal static string TrialBox_Button_ContinueEval {
            get {
                return ResourceManager.GetString("TrialBox_Button_ContinueEval", resourceCulture);
            }
        }
        
        internal static string TrialBox_Button_Purchase {
            get {
                return ResourceManager.GetString("TrialBox_Button_Purchase", resourceCulture);
            }
        }
        
        internal static string TrialBox_Button_Register {
            get {
                return ResourceManager.GetString("TrialBox_Button_Register", resourceCulture);
            }
        }
        
        internal static string TrialBox_Description_EvalFinished {
            get {
                return ResourceManager.GetString("TrialBox_Description_EvalFinished", resourceCulture);
            }
        }
        
        internal static string TrialBox_Description_EvalInProgress {
            get {
                return ResourceManager.GetString("TrialBox_Description_EvalInProgress", resourceCulture);
            }
        }
        
        internal static string TrialBox_Message_HasExpired {
            get {
                return ResourceManager.GetString("TrialBox_Message_HasExpired", resourceCulture);
            }
        }
        
        internal static string TrialBox_Message_WhenExpires {
            get {
                return ResourceManager.GetString("TrialBox_Message_WhenExpires", resourceCulture);
            }
        }
    }
}
