namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Description {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Description", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_ExpEditor_IgnoreCase {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_ExpEditor_IgnoreCase", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Message_RegexEmpty {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Message_RegexEmpty", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Message_RegexInvalid {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Message_RegexInvalid", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Regex {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Regex", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Title {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_ExpEditor_Title", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Label_Custom {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Label_Custom", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Label_SelectType {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Label_SelectType", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Message_ConfirmDelete {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Message_ConfirmDelete", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Message_NoActiveConditions {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Message_NoActiveConditions", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Message_SelectRow {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Message_SelectRow", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_MultipleRegexes {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_MultipleRegexes", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Option_Custom {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Option_Custom", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Option_NoLetters {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Option_NoLetters", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Option_SingleNumber {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Option_SingleNumber", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Option_SingleNumberWithoutCurrency {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Option_SingleNumberWithoutCurrency", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Option_SpecialUnicodeCategories {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Option_SpecialUnicodeCategories", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_NoDuplicateParasDlg_Title {
            get {
                return ResourceManager.GetString("DualLangAssistant_NoDuplicateParasDlg_Title", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_PointsTemplate {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_PointsTemplate", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_Same {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_Same", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_SeparatorBackSlash {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_SeparatorBackSlash", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_SeparatorLineBreak {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_SeparatorLineBreak", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_SeparatorParaBreak {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_SeparatorParaBreak", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_SeparatorSlash {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_SeparatorSlash", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_SeparatorSlashPlusLineBreak {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_SeparatorSlashPlusLineBreak", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_SeparatorSlashPlusParaBreak {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_SeparatorSlashPlusParaBreak", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableAlign_Center {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableAlign_Center", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableAlign_Left {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableAlign_Left", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableAlign_Right {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableAlign_Right", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableBorderWidth_Default {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableBorderWidth_Default", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableBorderWidth_None {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableBorderWidth_None", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableFormatAllInOneRow {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableFormatAllInOneRow", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableFormatParaPerRow {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableFormatParaPerRow", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableTranslationTarget_Col1 {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableTranslationTarget_Col1", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableTranslationTarget_Col2 {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableTranslationTarget_Col2", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableWidth_Centimeter {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableWidth_Centimeter", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableWidth_Inch {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableWidth_Inch", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableWidth_Millimeter {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableWidth_Millimeter", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableWidth_Percent {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableWidth_Percent", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableWidth_Pica {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableWidth_Pica", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TableWidth_Points {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TableWidth_Points", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TextFormatAfterEachPara {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TextFormatAfterEachPara", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TextFormatAfterSelParas {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TextFormatAfterSelParas", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TranslationSideLeft {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TranslationSideLeft", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Option_TranslationSideRight {
            get {
                return ResourceManager.GetString("DualLangAssistant_Option_TranslationSideRight", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Progress_Processing {
            get {
                return ResourceManager.GetString("DualLangAssistant_Progress_Processing", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_DuplicateTableToolShortcut {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_DuplicateTableToolShortcut", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_DuplicateTextToolShortcut {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_DuplicateTextToolShortcut", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_OperationCancelled {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_OperationCancelled", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_ParaSpacingValueInvalid {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_ParaSpacingValueInvalid", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_ProfileDeleteError {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_ProfileDeleteError", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_ProfileExists {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_ProfileExists", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Prompt_TableWidthInvalid {
            get {
                return ResourceManager.GetString("DualLangAssistant_Prompt_TableWidthInvalid", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_Description_TableSettings {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_Description_TableSettings", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_Format {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_Format", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_RespectParaStyles {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_RespectParaStyles", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_TableAlignLeft {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_TableAlignLeft", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_TableAlignOther {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_TableAlignOther", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_TableBorderWidth {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_TableBorderWidth", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_TableColumnWidths {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_TableColumnWidths", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_TableWidth {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_TableWidth", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TableTool_DescriptionTpl_TargetColumn {
            get {
                return ResourceManager.GetString("DualLangAssistant_TableTool_DescriptionTpl_TargetColumn", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_Format {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_Format", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateInitNumbers {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateInitNumbers", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateSimpleParaOptions {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateSimpleParaOptions", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateSimpleParaOptions_Custom {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateSimpleParaOptions_Custom", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateSimpleParas {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_NoDuplicateSimpleParas", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_ParaSpacing {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_ParaSpacing", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_Separator {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_Separator", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_TextTool_DescriptionTpl_TargetSide {
            get {
                return ResourceManager.GetString("DualLangAssistant_TextTool_DescriptionTpl_TargetSide", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Warning_InvalidSelectionType_DualLangTable {
            get {
                return ResourceManager.GetString("DualLangAssistant_Warning_InvalidSelectionType_DualLangTable", resourceCulture);
            }
        }
        
        internal static string DualLangAssistant_Warning_SelectionContainsCells {
            get {
                return ResourceManager.GetString("DualLangAssistant_Warning_SelectionContainsCells", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap edit__small_pencil_ {
            get {
                object obj = ResourceManager.GetObject("edit__small_pencil_", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap error {
            get {
                object obj = ResourceManager.GetObject("error", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Exception_Explanation_ComDocumentHighlightingDisabled_Message {
            get {
                return ResourceManager.GetString("Exception_Explanation_ComDocumentHighlightingDisabled_Message", resourceCulture);
            }
        }
        
        internal static string Exception_Explanation_ComDocumentHighlightingDisabled_Title {
            get {
                return ResourceManager.GetString("Exception_Explanation_ComDocumentHighlightingDisabled_Title", resourceCulture);
            }
        }
        
        internal static string Exception_Explanation_ComDocumentProtected_Message {
            get {
                return ResourceManager.GetString("Exception_Explanation_ComDocumentProtected_Message", resourceCulture);
            }
        }
        
        internal static string Exception_Explanation_ComDocumentProtected_Title {
            get {
                return ResourceManager.GetString("Exception_Explanation_ComDocumentProtected_Title", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap exclamation {
            get {
                object obj = ResourceManager.GetObject("exclamation", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Icon exclamation_32x32 {
            get {
                object obj = ResourceManager.GetObject("exclamation_32x32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap eyedropper {
            get {
                object obj = ResourceManager.GetObject("eyedropper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap facebook_24x24 {
            get {
                object obj = ResourceManager.GetObject("facebook_24x24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FileDialogue_Filter_AllFiles {
            get {
                return ResourceManager.GetString("FileDialogue_Filter_AllFiles", resourceCulture);
            }
        }
        
        internal static string FileDialogue_Filter_TextFiles {
            get {
                return ResourceManager.GetString("FileDialogue_Filter_TextFiles", resourceCulture);
            }
        }
        
        internal static string FileDialogue_Filter_XmlFiles {
            get {
                return ResourceManager.GetString("FileDialogue_Filter_XmlFiles", resourceCulture);
            }
        }
        
        internal static string FileSelector_Button_AddFiles {
            get {
                return ResourceManager.GetString("FileSelector_Button_AddFiles", resourceCulture);
            }
        }
        
        internal static string FileSelector_Button_AddFolder {
            get {
                return ResourceManager.GetString("FileSelector_Button_AddFolder", resourceCulture);
            }
        }
        
        internal static string FileSelector_Button_Clear {
            get {
                return ResourceManager.GetString("FileSelector_Button_Clear", resourceCulture);
            }
        }
        
        internal static string FileSelector_Button_Remove {
            get {
                return ResourceManager.GetString("FileSelector_Button_Remove", resourceCulture);
            }
        }
        
        internal static string FileSelector_GridColumn_FileName {
            get {
                return ResourceManager.GetString("FileSelector_GridColumn_FileName", resourceCulture);
            }
        }
        
        internal static string FileSelector_GridColumn_Location {
            get {
                return ResourceManager.GetString("FileSelector_GridColumn_Location", resourceCulture);
            }
        }
        
        internal static byte[] find_selection {
            get {
                object obj = ResourceManager.GetObject("find_selection", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        internal static string FindReplace_ItemEditor_Button_Insert {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Button_Insert", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_CapturingGroup_Tooltip {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_CapturingGroup_Tooltip", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_CapturingGroupInvalid {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_CapturingGroupInvalid", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_CapturingGroupLabel {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_CapturingGroupLabel", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_CapturingGroupNotSelected {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_CapturingGroupNotSelected", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Disabled {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Disabled", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_FindWhat {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_FindWhat", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_FindWhatTooLongWarning {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_FindWhatTooLongWarning", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_InvalidCapturingGroupWarning {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_InvalidCapturingGroupWarning", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_ItemDescription {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_ItemDescription", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Label_TestRegex {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Label_TestRegex", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Message_FindWholeWordsUnacceptable {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Message_FindWholeWordsUnacceptable", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Mixed_DifferentValues {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Mixed_DifferentValues", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Mixed_No {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Mixed_No", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Mixed_Yes {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Mixed_Yes", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_RegexWarning {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_RegexWarning", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_ReplacementOptions {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_ReplacementOptions", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_SearchOptions {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_SearchOptions", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Tooltip_DecreaseFontSize {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Tooltip_DecreaseFontSize", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Tooltip_IncreaseFontSize {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Tooltip_IncreaseFontSize", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Tooltip_InsertButton {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Tooltip_InsertButton", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_Type {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_Type", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_TypeRegex {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_TypeRegex", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_TypeRegex_Tooltip {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_TypeRegex_Tooltip", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_TypeText {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_TypeText", resourceCulture);
            }
        }
        
        internal static string FindReplace_ItemEditor_TypeText_Tooltip {
            get {
                return ResourceManager.GetString("FindReplace_ItemEditor_TypeText_Tooltip", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Button_Delete_Caption {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Button_Delete_Caption", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Button_Delete_Tooltip {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Button_Delete_Tooltip", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Button_Rename_Caption {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Button_Rename_Caption", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Button_Rename_Tooltip {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Button_Rename_Tooltip", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Column_ListDescription {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Column_ListDescription", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Column_ListName {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Column_ListName", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_ErrorTemplate_Loading {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_ErrorTemplate_Loading", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_ErrorTemplate_Saving {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_ErrorTemplate_Saving", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Message {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Message", resourceCulture);
            }
        }
        
        internal static string FindReplace_ListEditor_Title {
            get {
                return ResourceManager.GetString("FindReplace_ListEditor_Title", resourceCulture);
            }
        }
        
        internal static string FindReplace_Option_MatchCase {
            get {
                return ResourceManager.GetString("FindReplace_Option_MatchCase", resourceCulture);
            }
        }
        
        internal static string FindReplace_Option_WholeWords {
            get {
                return ResourceManager.GetString("FindReplace_Option_WholeWords", resourceCulture);
            }
        }
        
        internal static string FindReplace_Option_WordWildcards {
            get {
                return ResourceManager.GetString("FindReplace_Option_WordWildcards", resourceCulture);
            }
        }
        
        internal static string FindReplace_Prompt_ContinueFromBeginning {
            get {
                return ResourceManager.GetString("FindReplace_Prompt_ContinueFromBeginning", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Alphanumeric {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Alphanumeric", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Alternatives {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Alternatives", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_AnyChar {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_AnyChar", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_CharRange {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_CharRange", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_CharSet {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_CharSet", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Digit {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Digit", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_End {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_End", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Group {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Group", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_GroupBackref {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_GroupBackref", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_GroupNoncapturing {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_GroupNoncapturing", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_LowercaseLetter {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_LowercaseLetter", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_NegativeLookahead {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_NegativeLookahead", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_NegativeLookbehind {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_NegativeLookbehind", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_NonAlphanumeric {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_NonAlphanumeric", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_NonWhitespace {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_NonWhitespace", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_NotCharSet {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_NotCharSet", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_PositiveLookahead {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_PositiveLookahead", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_PositiveLookbehind {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_PositiveLookbehind", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepExactly {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepExactly", resourceCulture);
            }
        }
    }
}
