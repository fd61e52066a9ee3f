namespace MinoVel.Properties {
    internal partial class Resources {
        internal static string BatchTool_Result_SuccessWithNotices {
            get {
                return ResourceManager.GetString("BatchTool_Result_SuccessWithNotices", resourceCulture);
            }
        }
        internal static string BatchTool_ResultsDialogue_DocNameColumn {
            get {
                return ResourceManager.GetString("BatchTool_ResultsDialogue_DocNameColumn", resourceCulture);
            }
        }
        internal static string BatchTool_ResultsDialogue_Message {
            get {
                return ResourceManager.GetString("BatchTool_ResultsDialogue_Message", resourceCulture);
            }
        }
        internal static string BatchTool_ResultsDialogue_MoreInfoColumn {
            get {
                return ResourceManager.GetString("BatchTool_ResultsDialogue_MoreInfoColumn", resourceCulture);
            }
        }
        internal static string BatchTool_ResultsDialogue_StatusColumn {
            get {
                return ResourceManager.GetString("BatchTool_ResultsDialogue_StatusColumn", resourceCulture);
            }
        }
        internal static string BatchTool_ResultsDialogue_Title {
            get {
                return ResourceManager.GetString("BatchTool_ResultsDialogue_Title", resourceCulture);
            }
        }
        internal static string BatchTool_ScopeTemplate {
            get {
                return ResourceManager.GetString("BatchTool_ScopeTemplate", resourceCulture);
            }
        }
        internal static string BatchTool_StepSelector_NoMoreStepsAllowed {
            get {
                return ResourceManager.GetString("BatchTool_StepSelector_NoMoreStepsAllowed", resourceCulture);
            }
        }
        internal static string BatchTool_StepSelector_Prompt {
            get {
                return ResourceManager.GetString("BatchTool_StepSelector_Prompt", resourceCulture);
            }
        }
        internal static string BatchTool_StepSelector_Title {
            get {
                return ResourceManager.GetString("BatchTool_StepSelector_Title", resourceCulture);
            }
        }
        internal static string BatchTool_StepTitleTemplate {
            get {
                return ResourceManager.GetString("BatchTool_StepTitleTemplate", resourceCulture);
            }
        }
        internal static string BatchTool_Title {
            get {
                return ResourceManager.GetString("BatchTool_Title", resourceCulture);
            }
        }
        internal static string BatchTool_Warning_InvalidStepConfiguration {
            get {
                return ResourceManager.GetString("BatchTool_Warning_InvalidStepConfiguration", resourceCulture);
            }
        }
        internal static string BatchTool_Warning_LicenseRequired {
            get {
                return ResourceManager.GetString("BatchTool_Warning_LicenseRequired", resourceCulture);
            }
        }
        internal static string BatchTool_Warning_LicensesRequired {
            get {
                return ResourceManager.GetString("BatchTool_Warning_LicensesRequired", resourceCulture);
            }
        }
        internal static string Boolean_No {
            get {
                return ResourceManager.GetString("Boolean_No", resourceCulture);
            }
        }
        internal static string Boolean_Yes {
            get {
                return ResourceManager.GetString("Boolean_Yes", resourceCulture);
            }
        }
        internal static string Button_Abort {
            get {
                return ResourceManager.GetString("Button_Abort", resourceCulture);
            }
        }
        internal static string Button_Add {
            get {
                return ResourceManager.GetString("Button_Add", resourceCulture);
            }
        }
        internal static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }
        internal static string Button_Clear {
            get {
                return ResourceManager.GetString("Button_Clear", resourceCulture);
            }
        }
        internal static string Button_Close {
            get {
                return ResourceManager.GetString("Button_Close", resourceCulture);
            }
        }
        internal static string Button_Configure_Tooltip {
            get {
                return ResourceManager.GetString("Button_Configure_Tooltip", resourceCulture);
            }
        }
        internal static string Button_Continue {
            get {
                return ResourceManager.GetString("Button_Continue", resourceCulture);
            }
        }
        internal static string Button_CopyClipboard {
            get {
                return ResourceManager.GetString("Button_CopyClipboard", resourceCulture);
            }
        }
        internal static string Button_CopyToList {
            get {
                return ResourceManager.GetString("Button_CopyToList", resourceCulture);
            }
        }
        internal static string Button_Duplicate {
            get {
                return ResourceManager.GetString("Button_Duplicate", resourceCulture);
            }
        }
        internal static string Button_Edit {
            get {
                return ResourceManager.GetString("Button_Edit", resourceCulture);
            }
        }
        internal static string Button_Help {
            get {
                return ResourceManager.GetString("Button_Help", resourceCulture);
            }
        }
        internal static string Button_Help_Tooltip {
            get {
                return ResourceManager.GetString("Button_Help_Tooltip", resourceCulture);
            }
        }
        internal static string Button_Ignore {
            get {
                return ResourceManager.GetString("Button_Ignore", resourceCulture);
            }
        }
        internal static string Button_Less {
            get {
                return ResourceManager.GetString("Button_Less", resourceCulture);
            }
        }
        internal static string Button_More {
            get {
                return ResourceManager.GetString("Button_More", resourceCulture);
            }
        }
        internal static string Button_MoveDown {
            get {
                return ResourceManager.GetString("Button_MoveDown", resourceCulture);
            }
        }
        internal static string Button_MoveUp {
            get {
                return ResourceManager.GetString("Button_MoveUp", resourceCulture);
            }
        }
        internal static string Button_No {
            get {
                return ResourceManager.GetString("Button_No", resourceCulture);
            }
        }
        internal static string Button_OK {
            get {
                return ResourceManager.GetString("Button_OK", resourceCulture);
            }
        }
        internal static string Button_Paste {
            get {
                return ResourceManager.GetString("Button_Paste", resourceCulture);
            }
        }
        internal static string Button_Remove {
            get {
                return ResourceManager.GetString("Button_Remove", resourceCulture);
            }
        }
        internal static string Button_RemoveSel {
            get {
                return ResourceManager.GetString("Button_RemoveSel", resourceCulture);
            }
        }
        internal static string Button_Save {
            get {
                return ResourceManager.GetString("Button_Save", resourceCulture);
            }
        }
        internal static string Button_Update {
            get {
                return ResourceManager.GetString("Button_Update", resourceCulture);
            }
        }
        internal static string Button_Yes {
            get {
                return ResourceManager.GetString("Button_Yes", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap cellbackground {
            get {
                object obj = ResourceManager.GetObject("cellbackground", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_all {
            get {
                object obj = ResourceManager.GetObject("check-all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_list_16 {
            get {
                object obj = ResourceManager.GetObject("check_list_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_list_20 {
            get {
                object obj = ResourceManager.GetObject("check_list_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_list_24 {
            get {
                object obj = ResourceManager.GetObject("check_list_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_list_32 {
            get {
                object obj = ResourceManager.GetObject("check_list_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_list_48 {
            get {
                object obj = ResourceManager.GetObject("check_list_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap check_list_64 {
            get {
                object obj = ResourceManager.GetObject("check_list_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static byte[] checklist_32 {
            get {
                object obj = ResourceManager.GetObject("checklist-32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static string ColBreakRtf {
            get {
                return ResourceManager.GetString("ColBreakRtf", resourceCulture);
            }
        }
        internal static string colorpalette {
            get {
                return ResourceManager.GetString("colorpalette", resourceCulture);
            }
        }
        internal static string ColorSelector_Add {
            get {
                return ResourceManager.GetString("ColorSelector_Add", resourceCulture);
            }
        }
        internal static string ColorSelector_AnyColor {
            get {
                return ResourceManager.GetString("ColorSelector_AnyColor", resourceCulture);
            }
        }
        internal static string ColorSelector_Automatic {
            get {
                return ResourceManager.GetString("ColorSelector_Automatic", resourceCulture);
            }
        }
        internal static string ColorSelector_Black {
            get {
                return ResourceManager.GetString("ColorSelector_Black", resourceCulture);
            }
        }
        internal static string ColorSelector_Blue {
            get {
                return ResourceManager.GetString("ColorSelector_Blue", resourceCulture);
            }
        }
        internal static string ColorSelector_BrightGreen {
            get {
                return ResourceManager.GetString("ColorSelector_BrightGreen", resourceCulture);
            }
        }
        internal static string ColorSelector_Brown {
            get {
                return ResourceManager.GetString("ColorSelector_Brown", resourceCulture);
            }
        }
        internal static string ColorSelector_CustomColor_Format {
            get {
                return ResourceManager.GetString("ColorSelector_CustomColor_Format", resourceCulture);
            }
        }
        internal static string ColorSelector_DarkBlue {
            get {
                return ResourceManager.GetString("ColorSelector_DarkBlue", resourceCulture);
            }
        }
        internal static string ColorSelector_DarkRed {
            get {
                return ResourceManager.GetString("ColorSelector_DarkRed", resourceCulture);
            }
        }
        internal static string ColorSelector_DarkYellow {
            get {
                return ResourceManager.GetString("ColorSelector_DarkYellow", resourceCulture);
            }
        }
        internal static string ColorSelector_Dialog_SelectedColor {
            get {
                return ResourceManager.GetString("ColorSelector_Dialog_SelectedColor", resourceCulture);
            }
        }
        internal static string ColorSelector_Dialog_Title {
            get {
                return ResourceManager.GetString("ColorSelector_Dialog_Title", resourceCulture);
            }
        }
        internal static string ColorSelector_DoNotHighlight {
            get {
                return ResourceManager.GetString("ColorSelector_DoNotHighlight", resourceCulture);
            }
        }
        internal static string ColorSelector_Gray25 {
            get {
                return ResourceManager.GetString("ColorSelector_Gray25", resourceCulture);
            }
        }
        internal static string ColorSelector_Gray50 {
            get {
                return ResourceManager.GetString("ColorSelector_Gray50", resourceCulture);
            }
        }
        internal static string ColorSelector_Green {
            get {
                return ResourceManager.GetString("ColorSelector_Green", resourceCulture);
            }
        }
        internal static string ColorSelector_LightBlue {
            get {
                return ResourceManager.GetString("ColorSelector_LightBlue", resourceCulture);
            }
        }
        internal static string ColorSelector_LightGreen {
            get {
                return ResourceManager.GetString("ColorSelector_LightGreen", resourceCulture);
            }
        }
        internal static string ColorSelector_Message_SelectRealColorForMultipleColors {
            get {
                return ResourceManager.GetString("ColorSelector_Message_SelectRealColorForMultipleColors", resourceCulture);
            }
        }
        internal static string ColorSelector_None {
            get {
                return ResourceManager.GetString("ColorSelector_None", resourceCulture);
            }
        }
        internal static string ColorSelector_Orange {
            get {
                return ResourceManager.GetString("ColorSelector_Orange", resourceCulture);
            }
        }
        internal static string ColorSelector_Pink {
            get {
                return ResourceManager.GetString("ColorSelector_Pink", resourceCulture);
            }
        }
        internal static string ColorSelector_Prompt_PickScreenColor {
            get {
                return ResourceManager.GetString("ColorSelector_Prompt_PickScreenColor", resourceCulture);
            }
        }
        internal static string ColorSelector_Purple {
            get {
                return ResourceManager.GetString("ColorSelector_Purple", resourceCulture);
            }
        }
        internal static string ColorSelector_Red {
            get {
                return ResourceManager.GetString("ColorSelector_Red", resourceCulture);
            }
        }
        internal static string ColorSelector_Remove {
            get {
                return ResourceManager.GetString("ColorSelector_Remove", resourceCulture);
            }
        }
        internal static string ColorSelector_SelectCustomColorPrompt {
            get {
                return ResourceManager.GetString("ColorSelector_SelectCustomColorPrompt", resourceCulture);
            }
        }
        internal static string ColorSelector_SelectionColor {
            get {
                return ResourceManager.GetString("ColorSelector_SelectionColor", resourceCulture);
            }
        }
        internal static string ColorSelector_Teal {
            get {
                return ResourceManager.GetString("ColorSelector_Teal", resourceCulture);
            }
        }
        internal static string ColorSelector_Turquoise {
            get {
                return ResourceManager.GetString("ColorSelector_Turquoise", resourceCulture);
            }
        }
        internal static string ColorSelector_UseMultiple {
            get {
                return ResourceManager.GetString("ColorSelector_UseMultiple", resourceCulture);
            }
        }
        internal static string ColorSelector_Violet {
            get {
                return ResourceManager.GetString("ColorSelector_Violet", resourceCulture);
            }
        }
        internal static string ColorSelector_White {
            get {
                return ResourceManager.GetString("ColorSelector_White", resourceCulture);
            }
        }
        internal static string ColorSelector_Yellow {
            get {
                return ResourceManager.GetString("ColorSelector_Yellow", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_Button_ResetToDefaults {
            get {
                return ResourceManager.GetString("ConfigurationDlg_Button_ResetToDefaults", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_Button_ShortcutSet {
            get {
                return ResourceManager.GetString("ConfigurationDlg_Button_ShortcutSet", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_Group_Accessibility {
            get {
                return ResourceManager.GetString("ConfigurationDlg_Group_Accessibility", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_ParamLabel_FocusActiveToolPanel {
            get {
                return ResourceManager.GetString("ConfigurationDlg_ParamLabel_FocusActiveToolPanel", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_Tab_General {
            get {
                return ResourceManager.GetString("ConfigurationDlg_Tab_General", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_Title {
            get {
                return ResourceManager.GetString("ConfigurationDlg_Title", resourceCulture);
            }
        }
        internal static string ConfigurationDlg_Warning_UnsavedChanges {
            get {
                return ResourceManager.GetString("ConfigurationDlg_Warning_UnsavedChanges", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap configure_blue_16 {
            get {
                object obj = ResourceManager.GetObject("configure_blue_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap configure_blue_20 {
            get {
                object obj = ResourceManager.GetObject("configure_blue_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap configure_blue_24 {
            get {
                object obj = ResourceManager.GetObject("configure_blue_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap configure_blue_32 {
            get {
                object obj = ResourceManager.GetObject("configure_blue_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap configure_blue_48 {
            get {
                object obj = ResourceManager.GetObject("configure_blue_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap configure_blue_64 {
            get {
                object obj = ResourceManager.GetObject("configure_blue_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string Configure_Title {
            get {
                return ResourceManager.GetString("Configure_Title", resourceCulture);
            }
        }
        internal static string Configure_Tooltip {
            get {
                return ResourceManager.GetString("Configure_Tooltip", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_Action {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_Action", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_ConfidentCorrectionColor {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_ConfidentCorrectionColor", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_ConfidentHighlightColor {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_ConfidentHighlightColor", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_CorrectionColors {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_CorrectionColors", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_HighlightColors {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_HighlightColors", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_UncertainCorrectionColor {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_UncertainCorrectionColor", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Label_UncertainHighlightColor {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Label_UncertainHighlightColor", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Option_Correct {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Option_Correct", resourceCulture);
            }
        }
        internal static string CorrectionOptionsControl_Option_Highlight {
            get {
                return ResourceManager.GetString("CorrectionOptionsControl_Option_Highlight", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap create {
            get {
                object obj = ResourceManager.GetObject("create", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string DeactivationBox_Confirmation {
            get {
                return ResourceManager.GetString("DeactivationBox_Confirmation", resourceCulture);
            }
        }
        internal static string DeactivationBox_Message {
            get {
                return ResourceManager.GetString("DeactivationBox_Message", resourceCulture);
            }
        }
        internal static string DeactivationBox_Message_Failure {
            get {
                return ResourceManager.GetString("DeactivationBox_Message_Failure", resourceCulture);
            }
        }
        internal static string DeactivationBox_Message_Success {
            get {
                return ResourceManager.GetString("DeactivationBox_Message_Success", resourceCulture);
            }
        }
        internal static string DeactivationBox_Title {
            get {
                return ResourceManager.GetString("DeactivationBox_Title", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap decrease_font {
            get {
                object obj = ResourceManager.GetObject("decrease_font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap delete {
            get {
                object obj = ResourceManager.GetObject("delete", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap delete_blue_16 {
            get {
                object obj = ResourceManager.GetObject("delete_blue_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap delete_blue_20 {
            get {
                object obj = ResourceManager.GetObject("delete_blue_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap delete_blue_24 {
            get {
                object obj = ResourceManager.GetObject("delete_blue_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap delete_blue_32 {
            get {
                object obj = ResourceManager.GetObject("delete_blue_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap delete_blue_48 {
            get {
                object obj = ResourceManager.GetObject("delete_blue_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string DoNotAskMeAgainDialog_CheckboxText_DoNotAsk {
            get {
                return ResourceManager.GetString("DoNotAskMeAgainDialog_CheckboxText_DoNotAsk", resourceCulture);
            }
        }
        internal static string DoNotAskMeAgainDialog_CheckboxText_DoNotShow {
            get {
                return ResourceManager.GetString("DoNotAskMeAgainDialog_CheckboxText_DoNotShow", resourceCulture);
            }
        }
        internal static System.Drawing.Bitmap down_arrow_blue {
            get {
                object obj = ResourceManager.GetObject("down_arrow_blue", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static System.Drawing.Bitmap dropdown_arrow {
            get {
                object obj = ResourceManager.GetObject("dropdown_arrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        internal static string DtpCommand_Button_More {
            get {
                return ResourceManager.GetString("DtpCommand_Button_More", resourceCulture);
            }
        }
        internal static string DtpCommand_Button_Run {
            get {
                return ResourceManager.GetString("DtpCommand_Button_Run", resourceCulture);
            }
        }
        internal static string DtpCommand_Tooltip_Execute {
            get {
                return ResourceManager.GetString("DtpCommand_Tooltip_Execute", resourceCulture);
            }
        }
        internal static string DtpCommand_Tooltip_More {
            get {
                return ResourceManager.GetString("DtpCommand_Tooltip_More", resourceCulture);
            }
        }
        internal static byte[] dtptools_32 {
            get {
                object obj = ResourceManager.GetObject("dtptools-32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_BookmarksRemoveAllSelected {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_BookmarksRemoveAllSelected", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_FieldConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_FieldConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_FontFormattingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_FontFormattingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_HyperlinkConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_HyperlinkConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_NumberedListItemsConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_NumberedListItemsConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_ParagraphAndFontFormattingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_ParagraphAndFontFormattingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_ParagraphShadingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_ParagraphShadingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_TextboxesMoveTextOut {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_TextboxesMoveTextOut", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_TextShadingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_TextShadingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Desc_TocConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Desc_TocConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_BookmarksRemoveAllSelected {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_BookmarksRemoveAllSelected", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_FieldConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_FieldConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_FontFormattingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_FontFormattingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_HyperlinkConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_HyperlinkConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_NumberedListItemsConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_NumberedListItemsConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_ParagraphAndFontFormattingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_ParagraphAndFontFormattingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_ParagraphShadingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_ParagraphShadingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_TextboxesMoveTextOut {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_TextboxesMoveTextOut", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_TextShadingReset {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_TextShadingReset", resourceCulture);
            }
        }
        internal static string DtpTools_BuiltinCommand_Name_TocConvertToText {
            get {
                return ResourceManager.GetString("DtpTools_BuiltinCommand_Name_TocConvertToText", resourceCulture);
            }
        }
        internal static string DtpTools_Caption {
            get {
                return ResourceManager.GetString("DtpTools_Caption", resourceCulture);
            }
        }
        internal static string DtpTools_OptionsDlg_DefaultShowAdvancedFormatting {
            get {
                return ResourceManager.GetString("DtpTools_OptionsDlg_DefaultShowAdvancedFormatting", resourceCulture);
            }
        }
        internal static string DtpTools_OptionsDlg_DefaultShowAdvancedFormatting_Tooltip {
            get {
                return ResourceManager.GetString("DtpTools_OptionsDlg_DefaultShowAdvancedFormatting_Tooltip", resourceCulture);
            }
        }
        internal static string DtpTools_OptionsDlg_Description {
            get {
                return ResourceManager.GetString("DtpTools_OptionsDlg_Description", resourceCulture);
            }
        }
        internal static string DtpTools_OptionsDlg_Title {
            get {
                return ResourceManager.GetString("DtpTools_OptionsDlg_Title", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonText_Add {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonText_Add", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonText_Clear {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonText_Clear", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonText_Export {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonText_Export", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonText_Import {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonText_Import", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonText_ManageCommands {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonText_ManageCommands", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonTooltip_Add {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonTooltip_Add", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonTooltip_Clear {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonTooltip_Clear", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonTooltip_Export {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonTooltip_Export", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonTooltip_Import {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonTooltip_Import", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_ButtonTooltip_ManageCommands {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ButtonTooltip_ManageCommands", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_Caption {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Caption", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Button_CheckAll {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Button_CheckAll", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Button_UncheckAll {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Button_UncheckAll", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Checkbox_AdvancedSettings {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Checkbox_AdvancedSettings", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_HotKeyBoundToAnotherCmd_Tpl {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_HotKeyBoundToAnotherCmd_Tpl", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Label_BuiltinCommandWarning {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Label_BuiltinCommandWarning", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Label_CommandDesc {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Label_CommandDesc", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Label_CommandName {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Label_CommandName", resourceCulture);
            }
        }
        internal static string DtpTools_SelectionTools_CommandDlg_Label_FontFormatting {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Label_FontFormatting", resourceCulture);
            }
        }
    }
}
