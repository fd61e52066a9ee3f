namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string DtpTools_SelectionTools_CommandDlg_Label_HotKey {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Label_HotKey", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Label_ParaFormatting {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Label_ParaFormatting", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Message {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Message", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Prompt_FormattingEmpty {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Prompt_FormattingEmpty", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Prompt_NameEmpty {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Prompt_NameEmpty", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Title {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Title", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Title_New {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Title_New", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_AsianTextFontNotes {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_AsianTextFontNotes", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAll_Notes {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAll_Notes", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAllFontFormat {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAllFontFormat", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAllParaFormat {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_CheckAllParaFormat", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_ColorNotes {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_ColorNotes", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_EditDisabledOrMixedParam {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_EditDisabledOrMixedParam", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_FontNotes {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_FontNotes", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_OnOffCheckbox {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_OnOffCheckbox", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_OnOffMixedCheckbox {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_OnOffMixedCheckbox", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_UnCheckAllFontFormat {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_UnCheckAllFontFormat", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_UnCheckAllParaFormat {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_UnCheckAllParaFormat", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_Tooltip_UseAdvancedSettings {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_Tooltip_UseAdvancedSettings", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandDlg_WordHotKeyBinding_Tpl {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandDlg_WordHotKeyBinding_Tpl", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandListExportSuccess {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandListExportSuccess", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Button_ExportSel {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Button_ExportSel", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Button_Import {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Button_Import", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Button_RemoveSel {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Button_RemoveSel", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Col_Desc {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Col_Desc", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Col_Hotkey {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Col_Hotkey", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Col_Name {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Col_Name", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Col_Seqno {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Col_Seqno", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Label_Commands {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Label_Commands", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Label_List {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Label_List", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandMgr_Title {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandMgr_Title", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandsCopiedPartially {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandsCopiedPartially", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandTooltip_BuiltInCommand {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandTooltip_BuiltInCommand", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandTooltip_CustomCommand {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandTooltip_CustomCommand", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandTooltip_Desc_Tpl {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandTooltip_Desc_Tpl", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandTooltip_FormattingAction_TabStops {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandTooltip_FormattingAction_TabStops", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandTooltip_FormattingActions {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandTooltip_FormattingActions", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandTooltip_Hotkey_Tpl {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandTooltip_Hotkey_Tpl", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CommandUndo_Tpl {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CommandUndo_Tpl", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CopySelected_DlgTitle {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CopySelected_DlgTitle", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_CopySelected_Message {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_CopySelected_Message", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_EmptyListLabel {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_EmptyListLabel", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Export_DlgTitle {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Export_DlgTitle", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Export_Label_Mode {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Export_Label_Mode", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Export_Message {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Export_Message", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Export_Option_Append {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Export_Option_Append", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Import_DlgTitle {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Import_DlgTitle", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Import_Message {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Import_Message", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_MenuItem_CopyToList {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_MenuItem_CopyToList", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_MenuItem_Duplicate {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_MenuItem_Duplicate", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_MenuItem_Edit {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_MenuItem_Edit", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_MenuItem_Remove {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_MenuItem_Remove", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_NewList {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_NewList", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_NoActiveDocument {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_NoActiveDocument", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_ClearItems {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_ClearItems", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_CopyMultiple_AllFailure {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_CopyMultiple_AllFailure", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_CopyMultiple_AllSuccess {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_CopyMultiple_AllSuccess", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_CopyMultiple_SomeSuccess {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_CopyMultiple_SomeSuccess", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_CopyOne_AllSuccess {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_CopyOne_AllSuccess", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_CopyOne_FailureExists {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_CopyOne_FailureExists", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_DeletedBookmarkCount {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_DeletedBookmarkCount", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_ExportCommandsToFile_DialogTitle {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_ExportCommandsToFile_DialogTitle", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_FieldsConvertedToText {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_FieldsConvertedToText", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_HyperlinksConvertedToText {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_HyperlinksConvertedToText", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_ImportCommandsFromFile_DialogTitle {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_ImportCommandsFromFile_DialogTitle", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_KeepSuperSubscript {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_KeepSuperSubscript", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_KeepSuperSubscript_Title {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_KeepSuperSubscript_Title", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_ListItemsConvertedToText {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_ListItemsConvertedToText", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_ListNotSaved {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_ListNotSaved", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_ListUnsavedChanges {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_ListUnsavedChanges", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_NormalOrIpSelectionInBodyHeaderOrTextboxRequired {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_NormalOrIpSelectionInBodyHeaderOrTextboxRequired", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_RemoveItems {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_RemoveItems", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_RemoveOneCommand {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_RemoveOneCommand", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_SomeListsNotSaved {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_SomeListsNotSaved", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_TextboxesMovedToBody {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_TextboxesMovedToBody", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_TextboxSelectionRequired {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_TextboxSelectionRequired", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Prompt_TocsConvertedToText {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Prompt_TocsConvertedToText", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Warning_HotKeyBoundToAnotherCmd {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Warning_HotKeyBoundToAnotherCmd", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_Warning_NameClashWithAnotherCmd {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_Warning_NameClashWithAnotherCmd", resourceCulture);
            }
        }
        
        internal static string DtpTools_SelectionTools_ZeroCommandsCopied {
            get {
                return ResourceManager.GetString("DtpTools_SelectionTools_ZeroCommandsCopied", resourceCulture);
            }
        }
        
        internal static byte[] dual_language_32 {
            get {
                object obj = ResourceManager.GetObject("dual_language_32", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_table_16 {
            get {
                object obj = ResourceManager.GetObject("dual_language_table_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_table_20 {
            get {
                object obj = ResourceManager.GetObject("dual_language_table_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_table_24 {
            get {
                object obj = ResourceManager.GetObject("dual_language_table_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_table_32 {
            get {
                object obj = ResourceManager.GetObject("dual_language_table_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_table_48 {
            get {
                object obj = ResourceManager.GetObject("dual_language_table_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_table_64 {
            get {
                object obj = ResourceManager.GetObject("dual_language_table_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_text_16 {
            get {
                object obj = ResourceManager.GetObject("dual_language_text_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_text_20 {
            get {
                object obj = ResourceManager.GetObject("dual_language_text_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_text_24 {
            get {
                object obj = ResourceManager.GetObject("dual_language_text_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_text_32 {
            get {
                object obj = ResourceManager.GetObject("dual_language_text_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_text_48 {
            get {
                object obj = ResourceManager.GetObject("dual_language_text_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap dual_language_text_64 {
            get {
                object obj = ResourceManager.GetObject("dual_language_text_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string DualLangAssistant_Button_ChangeOptions {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_ChangeOptions", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Button_ConfigNumOnlyParaOption {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_ConfigNumOnlyParaOption", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Button_HideToolRun {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_HideToolRun", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Button_ModifyHotKey {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_ModifyHotKey", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Button_TableToolRun {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_TableToolRun", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Button_TextToolRun {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_TextToolRun", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Button_UnhideToolRun {
            get {
                return ResourceManager.GetString("DualLangAssistant_Button_UnhideToolRun", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Caption {
            get {
                return ResourceManager.GetString("DualLangAssistant_Caption", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Checkbox_DisplayHiddenText {
            get {
                return ResourceManager.GetString("DualLangAssistant_Checkbox_DisplayHiddenText", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Checkbox_HideOriginal {
            get {
                return ResourceManager.GetString("DualLangAssistant_Checkbox_HideOriginal", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Checkbox_SkipHiddenParagraphs {
            get {
                return ResourceManager.GetString("DualLangAssistant_Checkbox_SkipHiddenParagraphs", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Checkbox_TableRespectParaStyles {
            get {
                return ResourceManager.GetString("DualLangAssistant_Checkbox_TableRespectParaStyles", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Checkbox_TextNoDuplicateInitNumbers {
            get {
                return ResourceManager.GetString("DualLangAssistant_Checkbox_TextNoDuplicateInitNumbers", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Checkbox_TextNoDuplicateNumOnlyParas {
            get {
                return ResourceManager.GetString("DualLangAssistant_Checkbox_TextNoDuplicateNumOnlyParas", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_DescriptionTpl_DisplayHiddenText {
            get {
                return ResourceManager.GetString("DualLangAssistant_DescriptionTpl_DisplayHiddenText", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_DescriptionTpl_HideOriginal {
            get {
                return ResourceManager.GetString("DualLangAssistant_DescriptionTpl_HideOriginal", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_DescriptionTpl_HighlightColor {
            get {
                return ResourceManager.GetString("DualLangAssistant_DescriptionTpl_HighlightColor", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_DescriptionTpl_NoHighlight {
            get {
                return ResourceManager.GetString("DualLangAssistant_DescriptionTpl_NoHighlight", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_DescriptionTpl_SkipHiddenParagraphs {
            get {
                return ResourceManager.GetString("DualLangAssistant_DescriptionTpl_SkipHiddenParagraphs", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Group_Presets {
            get {
                return ResourceManager.GetString("DualLangAssistant_Group_Presets", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Group_PresetTpl {
            get {
                return ResourceManager.GetString("DualLangAssistant_Group_PresetTpl", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_KeyboardShortcut_ClashWarning_Tpl {
            get {
                return ResourceManager.GetString("DualLangAssistant_KeyboardShortcut_ClashWarning_Tpl", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_Hide_HighlightColor {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_Hide_HighlightColor", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_Hide_Operation {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_Hide_Operation", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_Hide_Operation_HideEverythingExceptHighlighted {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_Hide_Operation_HideEverythingExceptHighlighted", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_Hide_Operation_HideHighlighted {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_Hide_Operation_HideHighlighted", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_HideToolTitle {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_HideToolTitle", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_IndentBy {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_IndentBy", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_Percent {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_Percent", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_Pt {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_Pt", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableAlignment {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableAlignment", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableBorderWidth {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableBorderWidth", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableCol1 {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableCol1", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableCol2 {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableCol2", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableColWidths {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableColWidths", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableFormat {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableFormat", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableHighlight {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableHighlight", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableToolFormat {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableToolFormat", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableToolTitle {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableToolTitle", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableTranslationTarget {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableTranslationTarget", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TableWidth {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TableWidth", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextNewParaSpacing {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextNewParaSpacing", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextNewParaSpacingAfter {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextNewParaSpacingAfter", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextNewParaSpacingBefore {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextNewParaSpacingBefore", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextSeparator {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextSeparator", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextToolFormat {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextToolFormat", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextToolTitle {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextToolTitle", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_TextTranslationTarget {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_TextTranslationTarget", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_ToolHotKey {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_ToolHotKey", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Label_UnhideToolTitle {
            get {
                return ResourceManager.GetString("DualLangAssistant_Label_UnhideToolTitle", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Column_Apply {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Column_Apply", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Column_CaseSensitive {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Column_CaseSensitive", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Column_Description {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Column_Description", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Column_Pattern {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Column_Pattern", resourceCulture);
            }
        }
    }
}
