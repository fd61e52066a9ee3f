namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string HideUnhide_LockedContentControlsWarning_Choice_Unlock_Document {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_Unlock_Document", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Choice_Unlock_Selection {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_Unlock_Selection", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Message_HideExceptText_Document {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Message_HideExceptText_Document", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Message_HideExceptText_Selection {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Message_HideExceptText_Selection", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Message_HideText_Document {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Message_HideText_Document", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Message_HideText_Selection {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Message_HideText_Selection", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Message_Unhide_Document {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Message_Unhide_Document", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Message_Unhide_Selection {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Message_Unhide_Selection", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_Title {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Title", resourceCulture);
            }
        }

        internal static string HideUnhide_LockedContentControlsWarning_WhatToDo {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_WhatToDo", resourceCulture);
            }
        }

        internal static string HideUnhide_Message {
            get {
                return ResourceManager.GetString("HideUnhide_Message", resourceCulture);
            }
        }

        internal static string HideUnhide_Message_ConfigFileNotFound {
            get {
                return ResourceManager.GetString("HideUnhide_Message_ConfigFileNotFound", resourceCulture);
            }
        }

        internal static string HideUnhide_Message_HideByContentTypeNotSpecified {
            get {
                return ResourceManager.GetString("HideUnhide_Message_HideByContentTypeNotSpecified", resourceCulture);
            }
        }

        internal static string HideUnhide_Notification_ProcessingSuccessful_Count_HideExceptText {
            get {
                return ResourceManager.GetString("HideUnhide_Notification_ProcessingSuccessful_Count_HideExceptText", resourceCulture);
            }
        }

        internal static string HideUnhide_Notification_ProcessingSuccessful_Count_HideSpecificText {
            get {
                return ResourceManager.GetString("HideUnhide_Notification_ProcessingSuccessful_Count_HideSpecificText", resourceCulture);
            }
        }

        internal static string HideUnhide_Notification_ProcessingSuccessful_SpecialNote {
            get {
                return ResourceManager.GetString("HideUnhide_Notification_ProcessingSuccessful_SpecialNote", resourceCulture);
            }
        }

        internal static string HideUnhide_Notification_ProcessingSuccessful_Unhide {
            get {
                return ResourceManager.GetString("HideUnhide_Notification_ProcessingSuccessful_Unhide", resourceCulture);
            }
        }

        internal static string HideUnhide_Notification_ProcessingSuccessful_Unhide_RehiddenText {
            get {
                return ResourceManager.GetString("HideUnhide_Notification_ProcessingSuccessful_Unhide_RehiddenText", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideByColor {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideByColor", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideByContentType_v1 {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideByContentType_v1", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideByContentType_v2 {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideByContentType_v2", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideByTextOrRegex {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideByTextOrRegex", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideExceptText {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideExceptText", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideText {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideText", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HideText_MoreOptions {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HideText_MoreOptions", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_HighlightFoundText {
            get {
                return ResourceManager.GetString("HideUnhide_Option_HighlightFoundText", resourceCulture);
            }
        }

        internal static string HideUnhide_Option_Unhide {
            get {
                return ResourceManager.GetString("HideUnhide_Option_Unhide", resourceCulture);
            }
        }

        internal static string HideUnhide_OptionsLabel {
            get {
                return ResourceManager.GetString("HideUnhide_OptionsLabel", resourceCulture);
            }
        }

        internal static string HideUnhide_Progress_FindingHiddenFormatting {
            get {
                return ResourceManager.GetString("HideUnhide_Progress_FindingHiddenFormatting", resourceCulture);
            }
        }

        internal static string HideUnhide_Progress_Preparing {
            get {
                return ResourceManager.GetString("HideUnhide_Progress_Preparing", resourceCulture);
            }
        }

        internal static string HideUnhide_Progress_RestoringFormatting {
            get {
                return ResourceManager.GetString("HideUnhide_Progress_RestoringFormatting", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ExistingHiddenFormatting_Message {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ExistingHiddenFormatting_Message", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ExistingHiddenFormatting_OptionIgnore {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ExistingHiddenFormatting_OptionIgnore", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ExistingHiddenFormatting_OptionRetain {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ExistingHiddenFormatting_OptionRetain", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ExistingHiddenFormatting_OptionReview {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ExistingHiddenFormatting_OptionReview", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ExistingHiddenFormatting_Title {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ExistingHiddenFormatting_Title", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ReviewBookmarkedHiddenFormatting {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ReviewBookmarkedHiddenFormatting", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ReviewHiddenFormatting {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ReviewHiddenFormatting", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ReviewSingleStrikethrough {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ReviewSingleStrikethrough", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ShowHiddenText {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ShowHiddenText", resourceCulture);
            }
        }

        internal static string HideUnhide_Prompt_ShowHiddenText_Title {
            get {
                return ResourceManager.GetString("HideUnhide_Prompt_ShowHiddenText_Title", resourceCulture);
            }
        }

        internal static string HideUnhide_ScopeLabel {
            get {
                return ResourceManager.GetString("HideUnhide_ScopeLabel", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_Caption {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_Caption", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddCondition_HeaderText {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddCondition_HeaderText", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddCondition_Indexes {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddCondition_Indexes", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_HeaderText {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_HeaderText", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_InvalidTextMessage {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_InvalidTextMessage", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_MatchCase {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_MatchCase", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_Title {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByHeaderDlg_Title", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Option_IndexRange {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Option_IndexRange", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Option_SpecificIndex {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Option_SpecificIndex", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Title {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_AddConditionByIndexDlg_Title", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_All {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_All", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific_Add {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific_Add", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific_Modify {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific_Modify", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific_Remove {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific_Remove", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithExactIndex {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithExactIndex", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithHeader {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithHeader", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithIndexRange {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithIndexRange", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_Highlight {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_Highlight", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_MinOneColumnRequired {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_MinOneColumnRequired", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_AllTables {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_AllTables", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_Columns {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_Columns", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_Columns_All {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_Columns_All", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_Highlight {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_Highlight", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_NoHighlight {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_NoHighlight", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_Rows {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_Rows", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_Rows_All {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_Rows_All", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_Rows_Range {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_Rows_Range", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_TablesExactColCount {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_TablesExactColCount", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_ReadableFormat_TablesMinColCount {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_ReadableFormat_TablesMinColCount", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_RowKind {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_RowKind", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_RowKind_All {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_RowKind_All", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_RowKind_Specific {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_RowKind_Specific", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_RowKind_Specific_EndIndex {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_RowKind_Specific_EndIndex", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_RowKind_Specific_StartIndex {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_RowKind_Specific_StartIndex", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_TableKind {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_TableKind", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_TableKind_All {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_TableKind_All", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_TableKind_ExactColCount {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_TableKind_ExactColCount", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_TableKind_MinColCount {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_TableKind_MinColCount", resourceCulture);
            }
        }

        internal static string HideUnhide_TableOptions_TableKindColCount {
            get {
                return ResourceManager.GetString("HideUnhide_TableOptions_TableKindColCount", resourceCulture);
            }
        }

        internal static string HideUnhide_TextGridHeader_Description {
            get {
                return ResourceManager.GetString("HideUnhide_TextGridHeader_Description", resourceCulture);
            }
        }

        internal static string HideUnhide_TextGridHeader_LastError {
            get {
                return ResourceManager.GetString("HideUnhide_TextGridHeader_LastError", resourceCulture);
            }
        }

        internal static string HideUnhide_TextGridHeader_Value {
            get {
                return ResourceManager.GetString("HideUnhide_TextGridHeader_Value", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap hideunhide_unhide_32 {
            get {
                object obj = ResourceManager.GetObject("hideunhide_unhide_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap highlight_color {
            get {
                object obj = ResourceManager.GetObject("highlight_color", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string HighlightingTool_ApplyTool_Button {
            get {
                return ResourceManager.GetString("HighlightingTool_ApplyTool_Button", resourceCulture);
            }
        }

        internal static string HighlightingTool_ApplyTool_Caption {
            get {
                return ResourceManager.GetString("HighlightingTool_ApplyTool_Caption", resourceCulture);
            }
        }

        internal static string HighlightingTool_Caption {
            get {
                return ResourceManager.GetString("HighlightingTool_Caption", resourceCulture);
            }
        }

        internal static string HighlightingTool_Find_StatusBarSuccessMessage {
            get {
                return ResourceManager.GetString("HighlightingTool_Find_StatusBarSuccessMessage", resourceCulture);
            }
        }

        internal static string HighlightingTool_FindTool_Button {
            get {
                return ResourceManager.GetString("HighlightingTool_FindTool_Button", resourceCulture);
            }
        }

        internal static string HighlightingTool_FindTool_Caption {
            get {
                return ResourceManager.GetString("HighlightingTool_FindTool_Caption", resourceCulture);
            }
        }

        internal static string HighlightingTool_Label_HighlightColor {
            get {
                return ResourceManager.GetString("HighlightingTool_Label_HighlightColor", resourceCulture);
            }
        }

        internal static string HighlightingTool_Label_HighlightColorApplyTool {
            get {
                return ResourceManager.GetString("HighlightingTool_Label_HighlightColorApplyTool", resourceCulture);
            }
        }

        internal static string HighlightingTool_Option_ClearExceptSelected {
            get {
                return ResourceManager.GetString("HighlightingTool_Option_ClearExceptSelected", resourceCulture);
            }
        }

        internal static string HighlightingTool_Option_ProcessHiddenText {
            get {
                return ResourceManager.GetString("HighlightingTool_Option_ProcessHiddenText", resourceCulture);
            }
        }

        internal static string HighlightingTool_Option_StartFromBeginning {
            get {
                return ResourceManager.GetString("HighlightingTool_Option_StartFromBeginning", resourceCulture);
            }
        }

        internal static string HighlightingTool_OptionTip_ClearExceptSelected {
            get {
                return ResourceManager.GetString("HighlightingTool_OptionTip_ClearExceptSelected", resourceCulture);
            }
        }

        internal static string HighlightingTool_OptionTip_ProcessHiddenText {
            get {
                return ResourceManager.GetString("HighlightingTool_OptionTip_ProcessHiddenText", resourceCulture);
            }
        }

        internal static string HighlightingTool_Prompt_HighlightingErrors {
            get {
                return ResourceManager.GetString("HighlightingTool_Prompt_HighlightingErrors", resourceCulture);
            }
        }

        internal static string HighlightingTool_RemoveTool_Button {
            get {
                return ResourceManager.GetString("HighlightingTool_RemoveTool_Button", resourceCulture);
            }
        }

        internal static string HighlightingTool_RemoveTool_Caption {
            get {
                return ResourceManager.GetString("HighlightingTool_RemoveTool_Caption", resourceCulture);
            }
        }

        internal static string HotKeySelector_Message_InvalidMainKeyCode {
            get {
                return ResourceManager.GetString("HotKeySelector_Message_InvalidMainKeyCode", resourceCulture);
            }
        }

        internal static string HotKeySelector_Message_MainKeyCodeRequiresModifiers {
            get {
                return ResourceManager.GetString("HotKeySelector_Message_MainKeyCodeRequiresModifiers", resourceCulture);
            }
        }

        internal static string HotKeySelector_Message_MissingMainKeyCode {
            get {
                return ResourceManager.GetString("HotKeySelector_Message_MissingMainKeyCode", resourceCulture);
            }
        }

        internal static string HotKeySelector_Message_MissingModifiers {
            get {
                return ResourceManager.GetString("HotKeySelector_Message_MissingModifiers", resourceCulture);
            }
        }

        internal static string HotKeySelector_Message_UnacceptableSingleModifierAlt {
            get {
                return ResourceManager.GetString("HotKeySelector_Message_UnacceptableSingleModifierAlt", resourceCulture);
            }
        }

        internal static string HotKeySelector_Message_UnacceptableSingleModifierShift {
            get {
                return ResourceManager.GetString("HotKeySelector_Message_UnacceptableSingleModifierShift", resourceCulture);
            }
        }

        internal static string HotKeySelector_Option_CustomShortcut {
            get {
                return ResourceManager.GetString("HotKeySelector_Option_CustomShortcut", resourceCulture);
            }
        }

        internal static string HotKeySelector_Option_NoShortcut {
            get {
                return ResourceManager.GetString("HotKeySelector_Option_NoShortcut", resourceCulture);
            }
        }

        internal static string HotKeySelector_SelectMainKey {
            get {
                return ResourceManager.GetString("HotKeySelector_SelectMainKey", resourceCulture);
            }
        }

        internal static string HotKeySelector_Title {
            get {
                return ResourceManager.GetString("HotKeySelector_Title", resourceCulture);
            }
        }

        internal static byte[] if_highlighter_text_32 {
            get {
                object obj = ResourceManager.GetObject("if_highlighter_text_32", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static System.Drawing.Bitmap increase_font {
            get {
                object obj = ResourceManager.GetObject("increase_font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Label_Wait {
            get {
                return ResourceManager.GetString("Label_Wait", resourceCulture);
            }
        }

        internal static string Language_Name_abk {
            get {
                return ResourceManager.GetString("Language_Name_abk", resourceCulture);
            }
        }

        internal static string Language_Name_af {
            get {
                return ResourceManager.GetString("Language_Name_af", resourceCulture);
            }
        }

        internal static string Language_Name_am {
            get {
                return ResourceManager.GetString("Language_Name_am", resourceCulture);
            }
        }

        internal static string Language_Name_ar {
            get {
                return ResourceManager.GetString("Language_Name_ar", resourceCulture);
            }
        }

        internal static string Language_Name_ar_ae {
            get {
                return ResourceManager.GetString("Language_Name_ar_ae", resourceCulture);
            }
        }

        internal static string Language_Name_ar_bh {
            get {
                return ResourceManager.GetString("Language_Name_ar_bh", resourceCulture);
            }
        }

        internal static string Language_Name_ar_dz {
            get {
                return ResourceManager.GetString("Language_Name_ar_dz", resourceCulture);
            }
        }

        internal static string Language_Name_ar_eg {
            get {
                return ResourceManager.GetString("Language_Name_ar_eg", resourceCulture);
            }
        }

        internal static string Language_Name_ar_iq {
            get {
                return ResourceManager.GetString("Language_Name_ar_iq", resourceCulture);
            }
        }

        internal static string Language_Name_ar_jo {
            get {
                return ResourceManager.GetString("Language_Name_ar_jo", resourceCulture);
            }
        }

        internal static string Language_Name_ar_kw {
            get {
                return ResourceManager.GetString("Language_Name_ar_kw", resourceCulture);
            }
        }

        internal static string Language_Name_ar_lb {
            get {
                return ResourceManager.GetString("Language_Name_ar_lb", resourceCulture);
            }
        }

        internal static string Language_Name_ar_ly {
            get {
                return ResourceManager.GetString("Language_Name_ar_ly", resourceCulture);
            }
        }

        internal static string Language_Name_ar_ma {
            get {
                return ResourceManager.GetString("Language_Name_ar_ma", resourceCulture);
            }
        }

        internal static string Language_Name_ar_om {
            get {
                return ResourceManager.GetString("Language_Name_ar_om", resourceCulture);
            }
        }

        internal static string Language_Name_ar_qa {
            get {
                return ResourceManager.GetString("Language_Name_ar_qa", resourceCulture);
            }
        }

        internal static string Language_Name_ar_sa {
            get {
                return ResourceManager.GetString("Language_Name_ar_sa", resourceCulture);
            }
        }

        internal static string Language_Name_ar_sy {
            get {
                return ResourceManager.GetString("Language_Name_ar_sy", resourceCulture);
            }
        }

        internal static string Language_Name_ar_tn {
            get {
                return ResourceManager.GetString("Language_Name_ar_tn", resourceCulture);
            }
        }

        internal static string Language_Name_ar_ye {
            get {
                return ResourceManager.GetString("Language_Name_ar_ye", resourceCulture);
            }
        }

        internal static string Language_Name_as {
            get {
                return ResourceManager.GetString("Language_Name_as", resourceCulture);
            }
        }

        internal static string Language_Name_az {
            get {
                return ResourceManager.GetString("Language_Name_az", resourceCulture);
            }
        }

        internal static string Language_Name_az_cyrl_az {
            get {
                return ResourceManager.GetString("Language_Name_az_cyrl_az", resourceCulture);
            }
        }

        internal static string Language_Name_az_latn_az {
            get {
                return ResourceManager.GetString("Language_Name_az_latn_az", resourceCulture);
            }
        }

        internal static string Language_Name_be {
            get {
                return ResourceManager.GetString("Language_Name_be", resourceCulture);
            }
        }

        internal static string Language_Name_bg {
            get {
                return ResourceManager.GetString("Language_Name_bg", resourceCulture);
            }
        }

        internal static string Language_Name_bin {
            get {
                return ResourceManager.GetString("Language_Name_bin", resourceCulture);
            }
        }

        internal static string Language_Name_bn {
            get {
                return ResourceManager.GetString("Language_Name_bn", resourceCulture);
            }
        }

        internal static string Language_Name_bod {
            get {
                return ResourceManager.GetString("Language_Name_bod", resourceCulture);
            }
        }

        internal static string Language_Name_bs {
            get {
                return ResourceManager.GetString("Language_Name_bs", resourceCulture);
            }
        }

        internal static string Language_Name_bs_cyrl_ba {
            get {
                return ResourceManager.GetString("Language_Name_bs_cyrl_ba", resourceCulture);
            }
        }

        internal static string Language_Name_bs_latn_ba {
            get {
                return ResourceManager.GetString("Language_Name_bs_latn_ba", resourceCulture);
            }
        }

        internal static string Language_Name_ca {
            get {
                return ResourceManager.GetString("Language_Name_ca", resourceCulture);
            }
        }

        internal static string Language_Name_chr {
            get {
                return ResourceManager.GetString("Language_Name_chr", resourceCulture);
            }
        }

        internal static string Language_Name_cs {
            get {
                return ResourceManager.GetString("Language_Name_cs", resourceCulture);
            }
        }

        internal static string Language_Name_cy {
            get {
                return ResourceManager.GetString("Language_Name_cy", resourceCulture);
            }
        }

        internal static string Language_Name_da {
            get {
                return ResourceManager.GetString("Language_Name_da", resourceCulture);
            }
        }

        internal static string Language_Name_de {
            get {
                return ResourceManager.GetString("Language_Name_de", resourceCulture);
            }
        }

        internal static string Language_Name_de_at {
            get {
                return ResourceManager.GetString("Language_Name_de_at", resourceCulture);
            }
        }

        internal static string Language_Name_de_ch {
            get {
                return ResourceManager.GetString("Language_Name_de_ch", resourceCulture);
            }
        }

        internal static string Language_Name_de_de {
            get {
                return ResourceManager.GetString("Language_Name_de_de", resourceCulture);
            }
        }

        internal static string Language_Name_de_li {
            get {
                return ResourceManager.GetString("Language_Name_de_li", resourceCulture);
            }
        }

        internal static string Language_Name_de_lu {
            get {
                return ResourceManager.GetString("Language_Name_de_lu", resourceCulture);
            }
        }

        internal static string Language_Name_dv {
            get {
                return ResourceManager.GetString("Language_Name_dv", resourceCulture);
            }
        }

        internal static string Language_Name_dz {
            get {
                return ResourceManager.GetString("Language_Name_dz", resourceCulture);
            }
        }

        internal static string Language_Name_el {
            get {
                return ResourceManager.GetString("Language_Name_el", resourceCulture);
            }
        }

        internal static string Language_Name_en {
            get {
                return ResourceManager.GetString("Language_Name_en", resourceCulture);
            }
        }

        internal static string Language_Name_en_au {
            get {
                return ResourceManager.GetString("Language_Name_en_au", resourceCulture);
            }
        }

        internal static string Language_Name_en_bz {
            get {
                return ResourceManager.GetString("Language_Name_en_bz", resourceCulture);
            }
        }

        internal static string Language_Name_en_ca {
            get {
                return ResourceManager.GetString("Language_Name_en_ca", resourceCulture);
            }
        }

        internal static string Language_Name_en_cb {
            get {
                return ResourceManager.GetString("Language_Name_en_cb", resourceCulture);
            }
        }

        internal static string Language_Name_en_gb {
            get {
                return ResourceManager.GetString("Language_Name_en_gb", resourceCulture);
            }
        }

        internal static string Language_Name_en_id {
            get {
                return ResourceManager.GetString("Language_Name_en_id", resourceCulture);
            }
        }
    }
}
