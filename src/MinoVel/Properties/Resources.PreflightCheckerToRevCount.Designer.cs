namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string PreflightChecker_Settings_RedundantBookmarks_TypeLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_TypeLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RedundantBookmarks_Types {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_Types", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RedundantBookmarks_UncheckAllDefault {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_UncheckAllDefault", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Action_AutoHeight {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Action_AutoHeight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Action_FixedToMinHeight {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Action_FixedToMinHeight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Check {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Check", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_DefaultActionLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_DefaultActionLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_HighlightColorLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_HighlightColorLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Note_FixedHeightWithInvisibleText {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Note_FixedHeightWithInvisibleText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Scope_FixedHeightInvisibleText {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Scope_FixedHeightInvisibleText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Scope_FixedHeightRows {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Scope_FixedHeightRows", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_Scope_FixedMinHeightRows {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_Scope_FixedMinHeightRows", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_RowHeight_ScopeLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_RowHeight_ScopeLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Spaces_Check {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Spaces_Check", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Spaces_Option_IndentFirstLine {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Spaces_Option_IndentFirstLine", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Spaces_Option_RemoveAfterPunct {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Spaces_Option_RemoveAfterPunct", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Spaces_Option_RemoveAtStartEnd {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Spaces_Option_RemoveAtStartEnd", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Spaces_Option_RemoveBeforePunct {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Spaces_Option_RemoveBeforePunct", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Tabs_Action_ReplaceOrRemove {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Tabs_Action_ReplaceOrRemove", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Tabs_Check {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Tabs_Check", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Tabs_DefaultActionLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Tabs_DefaultActionLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Tabs_HighlightColorLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Tabs_HighlightColorLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeAll {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeAll", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeColor {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeFont {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeFont", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeFontAndColor {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeFontAndColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeSize {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeSize", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeSizeAndColor {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeSizeAndColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Action_NormalizeSizeAndFont {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Action_NormalizeSizeAndFont", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Check {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Check", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_DefaultActionLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_DefaultActionLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_HighlightColorLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_HighlightColorLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_Option_DefaultSizeNormalizationLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_Option_DefaultSizeNormalizationLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_10percent {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_10percent", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_1pt {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_1pt", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_20percent {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_20percent", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_2pt {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_2pt", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_30percent {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_30percent", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_3pt {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_3pt", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_VarParas_SizeNormalization_40percent {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_VarParas_SizeNormalization_40percent", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Zwnj_Check {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Zwnj_Check", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Zwnj_DefaultActionLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Zwnj_DefaultActionLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Zwnj_HighlightColorLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Zwnj_HighlightColorLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Zwsp_Check {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Zwsp_Check", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Zwsp_DefaultActionLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Zwsp_DefaultActionLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Settings_Zwsp_HighlightColorLabel {
            get {
                return ResourceManager.GetString("PreflightChecker_Settings_Zwsp_HighlightColorLabel", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_Autoheight {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_Autoheight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_ClearHighlight {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_ClearHighlight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_ConvertToText {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_ConvertToText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_FixedToMinHeight {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_FixedToMinHeight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_FootnoteShiftAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_FootnoteShiftAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_FootnoteShiftBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_FootnoteShiftBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_HighlightInColor {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_HighlightInColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_Ignore {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_Ignore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeColor {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeFont {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeFont", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeFontAndColor {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeFontAndColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeSize {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeSize", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeSizeAndColor {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeSizeAndColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeSizeAndFont {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeSizeAndFont", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_NormalizeSizeFontAndColor {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_NormalizeSizeFontAndColor", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_Remove {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_Remove", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_ReplaceWithNbsp {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_ReplaceWithNbsp", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_ReplaceWithRegularSpace {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_ReplaceWithRegularSpace", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_StandardAction_Unhide {
            get {
                return ResourceManager.GetString("PreflightChecker_StandardAction_Unhide", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tab_Options_Caption {
            get {
                return ResourceManager.GetString("PreflightChecker_Tab_Options_Caption", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tab_Results_Caption {
            get {
                return ResourceManager.GetString("PreflightChecker_Tab_Results_Caption", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tab_Results_HiddenText {
            get {
                return ResourceManager.GetString("PreflightChecker_Tab_Results_HiddenText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tab_Results_HighlightedText {
            get {
                return ResourceManager.GetString("PreflightChecker_Tab_Results_HighlightedText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tab_Results_OptionalHyphens {
            get {
                return ResourceManager.GetString("PreflightChecker_Tab_Results_OptionalHyphens", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tooltip_EditSelProfile {
            get {
                return ResourceManager.GetString("PreflightChecker_Tooltip_EditSelProfile", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tooltip_ManageProfiles {
            get {
                return ResourceManager.GetString("PreflightChecker_Tooltip_ManageProfiles", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tooltip_Refresh {
            get {
                return ResourceManager.GetString("PreflightChecker_Tooltip_Refresh", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tpl_ReadonlyProfile {
            get {
                return ResourceManager.GetString("PreflightChecker_Tpl_ReadonlyProfile", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tpl_WithoutType {
            get {
                return ResourceManager.GetString("PreflightChecker_Tpl_WithoutType", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tpl_WithoutType_ReadonlyProfile {
            get {
                return ResourceManager.GetString("PreflightChecker_Tpl_WithoutType_ReadonlyProfile", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tpl_WithType {
            get {
                return ResourceManager.GetString("PreflightChecker_Tpl_WithType", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Tpl_WithType_ReadonlyProfile {
            get {
                return ResourceManager.GetString("PreflightChecker_Tpl_WithType_ReadonlyProfile", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_TypeAbbr_PreCAT {
            get {
                return ResourceManager.GetString("PreflightChecker_TypeAbbr_PreCAT", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_TypeAbbr_PreDelivery {
            get {
                return ResourceManager.GetString("PreflightChecker_TypeAbbr_PreDelivery", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap profile_icon {
            get {
                object obj = ResourceManager.GetObject("profile-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap refresh {
            get {
                object obj = ResourceManager.GetObject("refresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap regex {
            get {
                object obj = ResourceManager.GetObject("regex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string RegexTestingGround_Button_UpdateExpression {
            get {
                return ResourceManager.GetString("RegexTestingGround_Button_UpdateExpression", resourceCulture);
            }
        }
        
        internal static string RegexTestingGround_Title {
            get {
                return ResourceManager.GetString("RegexTestingGround_Title", resourceCulture);
            }
        }
        
        internal static string RegexTestingGround_UpdateExpression_Option_UpdateAll_FindOnly {
            get {
                return ResourceManager.GetString("RegexTestingGround_UpdateExpression_Option_UpdateAll_FindOnly", resourceCulture);
            }
        }
        
        internal static string RegexTestingGround_UpdateExpression_Option_UpdateAll_FindReplace {
            get {
                return ResourceManager.GetString("RegexTestingGround_UpdateExpression_Option_UpdateAll_FindReplace", resourceCulture);
            }
        }
        
        internal static string RegexTestingGround_UpdateExpression_Option_UpdateRegexOnly {
            get {
                return ResourceManager.GetString("RegexTestingGround_UpdateExpression_Option_UpdateRegexOnly", resourceCulture);
            }
        }
        
        internal static string RegisterBox_EnterLicense_Code {
            get {
                return ResourceManager.GetString("RegisterBox_EnterLicense_Code", resourceCulture);
            }
        }
        
        internal static string RegisterBox_EnterLicense_Message {
            get {
                return ResourceManager.GetString("RegisterBox_EnterLicense_Message", resourceCulture);
            }
        }
        
        internal static string RegisterBox_EnterLicense_Name {
            get {
                return ResourceManager.GetString("RegisterBox_EnterLicense_Name", resourceCulture);
            }
        }
        
        internal static string RegisterBox_GetLicenseCode_Button {
            get {
                return ResourceManager.GetString("RegisterBox_GetLicenseCode_Button", resourceCulture);
            }
        }
        
        internal static string RegisterBox_GetLicenseCode_Message {
            get {
                return ResourceManager.GetString("RegisterBox_GetLicenseCode_Message", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Message_ActivationLimitReached {
            get {
                return ResourceManager.GetString("RegisterBox_Message_ActivationLimitReached", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Message_ActivationSuccessful {
            get {
                return ResourceManager.GetString("RegisterBox_Message_ActivationSuccessful", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Message_NoRegisteredLicenseOrDisabledLicense {
            get {
                return ResourceManager.GetString("RegisterBox_Message_NoRegisteredLicenseOrDisabledLicense", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Message_TemplateActivatedProduct {
            get {
                return ResourceManager.GetString("RegisterBox_Message_TemplateActivatedProduct", resourceCulture);
            }
        }
        
        internal static string RegisterBox_ProgressLabel_ActivatingLicense {
            get {
                return ResourceManager.GetString("RegisterBox_ProgressLabel_ActivatingLicense", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_EnterLicenseCode {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_EnterLicenseCode", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_EnterLicenseName {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_EnterLicenseName", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_FullLicenseActivated {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_FullLicenseActivated", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_InvalidLicenseCode {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_InvalidLicenseCode", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_LicenseActivated {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_LicenseActivated", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_LicenseCodeForNewerVersion {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_LicenseCodeForNewerVersion", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_LicenseCodeForOlderVersion {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_LicenseCodeForOlderVersion", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_LicenseCodeInvalidCharacters {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_LicenseCodeInvalidCharacters", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_JaldeNiaProLicenseEntered {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_JaldeNiaProLicenseEntered", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Prompt_JaldeNiaProLicenseEntered_Title {
            get {
                return ResourceManager.GetString("RegisterBox_Prompt_JaldeNiaProLicenseEntered_Title", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Register_Button {
            get {
                return ResourceManager.GetString("RegisterBox_Register_Button", resourceCulture);
            }
        }
        
        internal static string RegisterBox_ReportIssueLink {
            get {
                return ResourceManager.GetString("RegisterBox_ReportIssueLink", resourceCulture);
            }
        }
        
        internal static string RegisterBox_Title {
            get {
                return ResourceManager.GetString("RegisterBox_Title", resourceCulture);
            }
        }
        
        internal static byte[] replace_32x32 {
            get {
                object obj = ResourceManager.GetObject("replace_32x32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string ReplacementFormattingEditor_EmptyFormatting {
            get {
                return ResourceManager.GetString("ReplacementFormattingEditor_EmptyFormatting", resourceCulture);
            }
        }
        
        internal static string ReplacementFormattingEditor_Prompt {
            get {
                return ResourceManager.GetString("ReplacementFormattingEditor_Prompt", resourceCulture);
            }
        }
        
        internal static string ReplacementFormattingEditor_Title {
            get {
                return ResourceManager.GetString("ReplacementFormattingEditor_Title", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_AddFormatting {
            get {
                return ResourceManager.GetString("RevConverter_Button_AddFormatting", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_AddFormatting_AccessibleName {
            get {
                return ResourceManager.GetString("RevConverter_Button_AddFormatting_AccessibleName", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_ClearFormatting_AccessibleName {
            get {
                return ResourceManager.GetString("RevConverter_Button_ClearFormatting_AccessibleName", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_ColorOptions {
            get {
                return ResourceManager.GetString("RevConverter_Button_ColorOptions", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_ColorOptions_Tooltip {
            get {
                return ResourceManager.GetString("RevConverter_Button_ColorOptions_Tooltip", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_Menu_UseDefaultColors {
            get {
                return ResourceManager.GetString("RevConverter_Button_Menu_UseDefaultColors", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_Menu_UseDocumentColors {
            get {
                return ResourceManager.GetString("RevConverter_Button_Menu_UseDocumentColors", resourceCulture);
            }
        }
        
        internal static string RevConverter_Button_Process {
            get {
                return ResourceManager.GetString("RevConverter_Button_Process", resourceCulture);
            }
        }
        
        internal static string RevConverter_Formatting_DoubleStrikethrough {
            get {
                return ResourceManager.GetString("RevConverter_Formatting_DoubleStrikethrough", resourceCulture);
            }
        }
        
        internal static string RevConverter_Formatting_DoubleUnderline {
            get {
                return ResourceManager.GetString("RevConverter_Formatting_DoubleUnderline", resourceCulture);
            }
        }
        
        internal static string RevConverter_Formatting_Strikethrough {
            get {
                return ResourceManager.GetString("RevConverter_Formatting_Strikethrough", resourceCulture);
            }
        }
        
        internal static string RevConverter_Formatting_Underline {
            get {
                return ResourceManager.GetString("RevConverter_Formatting_Underline", resourceCulture);
            }
        }
        
        internal static string RevConverter_Label_Color {
            get {
                return ResourceManager.GetString("RevConverter_Label_Color", resourceCulture);
            }
        }
        
        internal static string RevConverter_Label_DeletionsAndMovesFrom {
            get {
                return ResourceManager.GetString("RevConverter_Label_DeletionsAndMovesFrom", resourceCulture);
            }
        }
        
        internal static string RevConverter_Label_Formatting {
            get {
                return ResourceManager.GetString("RevConverter_Label_Formatting", resourceCulture);
            }
        }
        
        internal static string RevConverter_Label_InsertionsAndMovesTo {
            get {
                return ResourceManager.GetString("RevConverter_Label_InsertionsAndMovesTo", resourceCulture);
            }
        }
        
        internal static string RevConverter_Label_Scope {
            get {
                return ResourceManager.GetString("RevConverter_Label_Scope", resourceCulture);
            }
        }
        
        internal static string RevConverter_Label_Settings {
            get {
                return ResourceManager.GetString("RevConverter_Label_Settings", resourceCulture);
            }
        }
        
        internal static string RevConverter_Prompt_ProfileDeleteError {
            get {
                return ResourceManager.GetString("RevConverter_Prompt_ProfileDeleteError", resourceCulture);
            }
        }
        
        internal static string RevConverter_Prompt_ProfileExists {
            get {
                return ResourceManager.GetString("RevConverter_Prompt_ProfileExists", resourceCulture);
            }
        }
        
        internal static string RevConverter_Success_MultipleWarnings {
            get {
                return ResourceManager.GetString("RevConverter_Success_MultipleWarnings", resourceCulture);
            }
        }
        
        internal static string RevConverter_Success_OneWarning {
            get {
                return ResourceManager.GetString("RevConverter_Success_OneWarning", resourceCulture);
            }
        }
        
        internal static string RevConverter_Title {
            get {
                return ResourceManager.GetString("RevConverter_Title", resourceCulture);
            }
        }
        
        internal static string RevConverter_Warning_MultipleOriginalColors {
            get {
                return ResourceManager.GetString("RevConverter_Warning_MultipleOriginalColors", resourceCulture);
            }
        }
        
        internal static string RevConverter_Warning_OverlapsFound {
            get {
                return ResourceManager.GetString("RevConverter_Warning_OverlapsFound", resourceCulture);
            }
        }
        
        internal static string RevCount_BaseUnit_Char {
            get {
                return ResourceManager.GetString("RevCount_BaseUnit_Char", resourceCulture);
            }
        }
        
        internal static string RevCount_BaseUnit_CharSpaces {
            get {
                return ResourceManager.GetString("RevCount_BaseUnit_CharSpaces", resourceCulture);
            }
        }
        
        internal static string RevCount_BaseUnit_Word {
            get {
                return ResourceManager.GetString("RevCount_BaseUnit_Word", resourceCulture);
            }
        }
        
        internal static string RevCount_Button_CreateReport {
            get {
                return ResourceManager.GetString("RevCount_Button_CreateReport", resourceCulture);
            }
        }
        
        internal static string RevCount_Button_CreateReport_Tooltip {
            get {
                return ResourceManager.GetString("RevCount_Button_CreateReport_Tooltip", resourceCulture);
            }
        }
        
        internal static string RevCount_Button_Export {
            get {
                return ResourceManager.GetString("RevCount_Button_Export", resourceCulture);
            }
        }
        
        internal static string RevCount_Button_Export_Tooltip {
            get {
                return ResourceManager.GetString("RevCount_Button_Export_Tooltip", resourceCulture);
            }
        }
        
        internal static string RevCount_Button_UpdateReport {
            get {
                return ResourceManager.GetString("RevCount_Button_UpdateReport", resourceCulture);
            }
        }
        
        internal static string RevCount_Button_UpdateReport_Tooltip {
            get {
                return ResourceManager.GetString("RevCount_Button_UpdateReport_Tooltip", resourceCulture);
            }
        }
        
        internal static string RevCount_ExportDlg_Format_Text {
            get {
                return ResourceManager.GetString("RevCount_ExportDlg_Format_Text", resourceCulture);
            }
        }
        
        internal static string RevCount_ExportDlg_Option_CSV {
            get {
                return ResourceManager.GetString("RevCount_ExportDlg_Option_CSV", resourceCulture);
            }
        }
        
        internal static string RevCount_ExportDlg_Option_Semicolon {
            get {
                return ResourceManager.GetString("RevCount_ExportDlg_Option_Semicolon", resourceCulture);
            }
        }
        
        internal static string RevCount_ExportDlg_Option_Tab {
            get {
                return ResourceManager.GetString("RevCount_ExportDlg_Option_Tab", resourceCulture);
            }
        }
        
        internal static string RevCount_ExportDlg_Separator_Text {
            get {
                return ResourceManager.GetString("RevCount_ExportDlg_Separator_Text", resourceCulture);
            }
        }
        
        internal static string RevCount_ExportDlg_Title {
            get {
                return ResourceManager.GetString("RevCount_ExportDlg_Title", resourceCulture);
            }
        }
        
        internal static string RevCount_Label_BaseUnit {
            get {
                return ResourceManager.GetString("RevCount_Label_BaseUnit", resourceCulture);
            }
        }
        
        internal static string RevCount_Message_ErrorEnumeratingAllRevs_Header {
            get {
                return ResourceManager.GetString("RevCount_Message_ErrorEnumeratingAllRevs_Header", resourceCulture);
            }
        }
        
        internal static string RevCount_Message_ErrorEnumeratingAllRevs_ResaveTo_Docx {
            get {
                return ResourceManager.GetString("RevCount_Message_ErrorEnumeratingAllRevs_ResaveTo_Docx", resourceCulture);
            }
        }
    }
}
