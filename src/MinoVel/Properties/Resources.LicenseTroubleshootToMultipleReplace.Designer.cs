namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static byte[] multi_doc_plus_gears_32 {
            get {
                object obj = ResourceManager.GetObject("multi_doc_plus_gears_32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string Licensing_TrialExpiryDate {
            get {
                return ResourceManager.GetString("Licensing_TrialExpiryDate", resourceCulture);
            }
        }
        
        internal static string Licensing_TrialExpired {
            get {
                return ResourceManager.GetString("Licensing_TrialExpired", resourceCulture);
            }
        }
        
        internal static string Licensing_ManualTroubleshootingTip {
            get {
                return ResourceManager.GetString("Licensing_ManualTroubleshootingTip", resourceCulture);
            }
        }
        
        internal static string Licensing_Error_ServerTimeout {
            get {
                return ResourceManager.GetString("Licensing_Error_ServerTimeout", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap list_manage_16x16 {
            get {
                object obj = ResourceManager.GetObject("list-manage-16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string ListCopyToPrompt_Title {
            get {
                return ResourceManager.GetString("ListCopyToPrompt_Title", resourceCulture);
            }
        }
        
        internal static string ListCopyToPrompt_Message {
            get {
                return ResourceManager.GetString("ListCopyToPrompt_Message", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Import_Message {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Import_Message", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Import_Title {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Import_Title", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Import_Option_ExistingList {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Import_Option_ExistingList", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Import_Option_File {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Import_Option_File", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Import_Option_Clipboard {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Import_Option_Clipboard", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Message {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Message", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Title {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Title", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Option_ExistingList {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Option_ExistingList", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Option_File {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Option_File", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Option_Clipboard {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Option_Clipboard", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Label_Mode {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Label_Mode", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Option_Overwrite {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Option_Overwrite", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_Export_Option_Append {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_Export_Option_Append", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_ReadOnlyListTemplate {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_ReadOnlyListTemplate", resourceCulture);
            }
        }
        
        internal static string ListImportExportPrompt_NewList {
            get {
                return ResourceManager.GetString("ListImportExportPrompt_NewList", resourceCulture);
            }
        }
        
        internal static string ListManager_Prompt_ConfirmListDelete {
            get {
                return ResourceManager.GetString("ListManager_Prompt_ConfirmListDelete", resourceCulture);
            }
        }
        
        internal static string ListManager_Prompt_ListDeleteFailure {
            get {
                return ResourceManager.GetString("ListManager_Prompt_ListDeleteFailure", resourceCulture);
            }
        }
        
        internal static string ListManager_Prompt_ListRenameFailure {
            get {
                return ResourceManager.GetString("ListManager_Prompt_ListRenameFailure", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_SubjectTpl {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_SubjectTpl", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_Title {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Title", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_Message {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_Message", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_MessageHeaderTpl {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_MessageHeaderTpl", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Label_LicenseName {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Label_LicenseName", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Label_LicenseCode {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Label_LicenseCode", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Label_ActivationCode {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Label_ActivationCode", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Label_DeactivationCode {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Label_DeactivationCode", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Instructions_Activate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Instructions_Activate", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Instructions_Deactivate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Instructions_Deactivate", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Button_GenerateEmail {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Button_GenerateEmail", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Button_Deactivate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Button_Deactivate", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_DeactivationMessageTpl {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_DeactivationMessageTpl", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_DeactivationMessageSubject {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_DeactivationMessageSubject", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Message_ActivationSuccessful {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Message_ActivationSuccessful", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Message_ActivationCodeInvalid {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Message_ActivationCodeInvalid", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Message_DeactivationSuccessful {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Message_DeactivationSuccessful", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Message_DeactivationCodeInvalid {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Message_DeactivationCodeInvalid", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Message_CopySuccess {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Message_CopySuccess", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_LicenseActivator_Message_InvalidCode {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_LicenseActivator_Message_InvalidCode", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_MessageHeaderTpl {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_MessageHeaderTpl", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Prompt_SelectTool {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Prompt_SelectTool", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Label_Tool {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Label_Tool", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Label_ExpirationDate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Label_ExpirationDate", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Label_ActivationCode {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Label_ActivationCode", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Tool_None {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Tool_None", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Instructions_Activate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Instructions_Activate", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Button_GenerateEmail {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Button_GenerateEmail", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Button_Activate {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Button_Activate", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_ActivationMessageTpl {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_ActivationMessageTpl", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_ActivationMessageSubject {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_ActivationMessageSubject", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Message_ActivationSuccessful {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Message_ActivationSuccessful", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Message_ActivationDataInvalid {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Message_ActivationDataInvalid", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Message_CopySuccess {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Message_CopySuccess", resourceCulture);
            }
        }
        
        internal static string LicenseTroubleshoot_TrialActivator_Message_TrialExists {
            get {
                return ResourceManager.GetString("LicenseTroubleshoot_TrialActivator_Message_TrialExists", resourceCulture);
            }
        }
        
        internal static string LinebreakIconRtf {
            get {
                return ResourceManager.GetString("LinebreakIconRtf", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap linkedin_24x24 {
            get {
                object obj = ResourceManager.GetObject("linkedin_24x24", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap move_down {
            get {
                object obj = ResourceManager.GetObject("move_down", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap move_up {
            get {
                object obj = ResourceManager.GetObject("move_up", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string MultipleReplace_Caption {
            get {
                return ResourceManager.GetString("MultipleReplace_Caption", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_HighlightColorTip {
            get {
                return ResourceManager.GetString("MultipleReplace_HighlightColorTip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_HighlightOption_ItemHighlight {
            get {
                return ResourceManager.GetString("MultipleReplace_HighlightOption_ItemHighlight", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplaceFormattingOption_ItemFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplaceFormattingOption_ItemFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplaceFormattingOption_NoChange {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplaceFormattingOption_NoChange", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplaceFormattingOption_Custom {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplaceFormattingOption_Custom", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_Replace {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_Replace", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_Replace_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_Replace_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_ReplaceSelected {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_ReplaceSelected", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_ReplaceSelected_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_ReplaceSelected_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_ReplaceAll {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_ReplaceAll", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_ReplaceAll_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_ReplaceAll_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FindNext {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FindNext", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FindNext_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FindNext_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FindAll {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FindAll", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FindAll_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FindAll_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FormatSelected {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FormatSelected", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FormatSelected_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FormatSelected_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FormatAll {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FormatAll", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Button_FormatAll_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_Button_FormatAll_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_GridText_HighlightColorTemplate {
            get {
                return ResourceManager.GetString("MultipleReplace_GridText_HighlightColorTemplate", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_GridText_FindFormattingTemplate {
            get {
                return ResourceManager.GetString("MultipleReplace_GridText_FindFormattingTemplate", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_GridText_ReplacementFormattingTemplate {
            get {
                return ResourceManager.GetString("MultipleReplace_GridText_ReplacementFormattingTemplate", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_GridText_NoReplaceText {
            get {
                return ResourceManager.GetString("MultipleReplace_GridText_NoReplaceText", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Grid_Template_TextSearchOptions {
            get {
                return ResourceManager.GetString("MultipleReplace_Grid_Template_TextSearchOptions", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Grid_Template_RegexSearchOptions {
            get {
                return ResourceManager.GetString("MultipleReplace_Grid_Template_RegexSearchOptions", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemGridHeader_Description {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemGridHeader_Description", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemGridHeader_FindWhat {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemGridHeader_FindWhat", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemGridHeader_ReplaceWith {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemGridHeader_ReplaceWith", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemGridHeader_LastError {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemGridHeader_LastError", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemGridHeader_Options {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemGridHeader_Options", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_FormattingSettings_Checkbox_HighlightColor {
            get {
                return ResourceManager.GetString("MultipleReplace_FormattingSettings_Checkbox_HighlightColor", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Grid_ApplyHighlightColor {
            get {
                return ResourceManager.GetString("MultipleReplace_Grid_ApplyHighlightColor", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_FormattingSettings_Checkbox_HighlightColor_MatchList {
            get {
                return ResourceManager.GetString("MultipleReplace_FormattingSettings_Checkbox_HighlightColor_MatchList", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_FormattingSettings_Checkbox_ReplacementFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_FormattingSettings_Checkbox_ReplacementFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Grid_ReplaceFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_Grid_ReplaceFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_FormattingSettings_Checkbox_ReplacementFormatting_MatchList {
            get {
                return ResourceManager.GetString("MultipleReplace_FormattingSettings_Checkbox_ReplacementFormatting_MatchList", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_FormattingSettings_Button_ChangeFormatting_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_FormattingSettings_Button_ChangeFormatting_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_FormattingSettings_Button_ChangeFormatting_Text {
            get {
                return ResourceManager.GetString("MultipleReplace_FormattingSettings_Button_ChangeFormatting_Text", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Grid_DoNotChangeText {
            get {
                return ResourceManager.GetString("MultipleReplace_Grid_DoNotChangeText", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Grid_FindFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_Grid_FindFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_Title {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_Title", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_Multiple_Title {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_Multiple_Title", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_ApplyHighlightColor {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_ApplyHighlightColor", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_HighlightColorTip {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_HighlightColorTip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_ReplaceFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_ReplaceFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_FindFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_FindFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_Warning_NothingToFindText {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_Warning_NothingToFindText", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_Warning_NothingToFindRegex {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_Warning_NothingToFindRegex", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_ReplaceWith {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_ReplaceWith", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_NoteReplacementBlank {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_NoteReplacementBlank", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_NoteReplacementFormatOnly {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_NoteReplacementFormatOnly", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ItemEditor_Label_TestRegex {
            get {
                return ResourceManager.GetString("MultipleReplace_ItemEditor_Label_TestRegex", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Notification_FindAll_NothingFound {
            get {
                return ResourceManager.GetString("MultipleReplace_Notification_FindAll_NothingFound", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplacementEdit_ButtonInsertChar {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplacementEdit_ButtonInsertChar", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplacementEdit_ButtonUse {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplacementEdit_ButtonUse", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplacementEdit_OrigReplacement {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplacementEdit_OrigReplacement", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplacementEdit_ReplaceWith {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplacementEdit_ReplaceWith", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplacementEdit_SpecialCodesWarning {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplacementEdit_SpecialCodesWarning", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplacementEdit_Title {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplacementEdit_Title", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Replace_All_AllSuccess {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Replace_All_AllSuccess", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Replace_Selected_AllSuccess {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Replace_Selected_AllSuccess", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Format_All_AllSuccess {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Format_All_AllSuccess", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Selected_ProcessedCount {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Selected_ProcessedCount", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Format_Selected_AllSuccess {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Format_Selected_AllSuccess", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Replace_TotalUpdated {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Replace_TotalUpdated", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Replace_TotalRangeMismatch {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Replace_TotalRangeMismatch", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Format_TotalUpdated {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Format_TotalUpdated", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Format_TotalRangeMismatch {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Format_TotalRangeMismatch", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_TotalSkipped {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_TotalSkipped", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_TotalSkippedFieldOverlap {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_TotalSkippedFieldOverlap", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Format_TotalErrors {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Format_TotalErrors", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_Replace_TotalErrors {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_Replace_TotalErrors", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ProcessingReport_All_ProcessedCount {
            get {
                return ResourceManager.GetString("MultipleReplace_ProcessingReport_All_ProcessedCount", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplaceAll_ReplaceWithEmptyWarning {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplaceAll_ReplaceWithEmptyWarning", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Progress_ProcessingMatches {
            get {
                return ResourceManager.GetString("MultipleReplace_Progress_ProcessingMatches", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Notification_FindAllSuccess_Count {
            get {
                return ResourceManager.GetString("MultipleReplace_Notification_FindAllSuccess_Count", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_PreviewTooltip_Caption {
            get {
                return ResourceManager.GetString("MultipleReplace_PreviewTooltip_Caption", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_CustomFormattingEditor_Title {
            get {
                return ResourceManager.GetString("MultipleReplace_CustomFormattingEditor_Title", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_CustomFormattingEditor_Prompt {
            get {
                return ResourceManager.GetString("MultipleReplace_CustomFormattingEditor_Prompt", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_OptionsDlg_Title {
            get {
                return ResourceManager.GetString("MultipleReplace_OptionsDlg_Title", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_OptionsDlg_Description {
            get {
                return ResourceManager.GetString("MultipleReplace_OptionsDlg_Description", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_OptionsDlg_SmartQuotes {
            get {
                return ResourceManager.GetString("MultipleReplace_OptionsDlg_SmartQuotes", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_OptionsDlg_SmartQuotes_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_OptionsDlg_SmartQuotes_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_OptionsDlg_MinimizeReplacements {
            get {
                return ResourceManager.GetString("MultipleReplace_OptionsDlg_MinimizeReplacements", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_OptionsDlg_MinimizeReplacements_Tooltip {
            get {
                return ResourceManager.GetString("MultipleReplace_OptionsDlg_MinimizeReplacements_Tooltip", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Prompt_NothingMoreToReplaceSelection {
            get {
                return ResourceManager.GetString("MultipleReplace_Prompt_NothingMoreToReplaceSelection", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Prompt_ReplacementImpossibleFieldOverlap {
            get {
                return ResourceManager.GetString("MultipleReplace_Prompt_ReplacementImpossibleFieldOverlap", resourceCulture);
            }
        }
    }
}
