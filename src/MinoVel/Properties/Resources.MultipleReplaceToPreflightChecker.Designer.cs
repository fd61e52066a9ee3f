namespace MinoVel.Properties {
    internal partial class Resources {
        
        internal static string MultipleReplace_ReplaceSelected_ReplaceWithEmptyWarning {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplaceSelected_ReplaceWithEmptyWarning", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ReplaceWithEmptyWarning_Caption {
            get {
                return ResourceManager.GetString("MultipleReplace_ReplaceWithEmptyWarning_Caption", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Results_PopupMenu_CheckAll {
            get {
                return ResourceManager.GetString("MultipleReplace_Results_PopupMenu_CheckAll", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Results_PopupMenu_CheckSelected {
            get {
                return ResourceManager.GetString("MultipleReplace_Results_PopupMenu_CheckSelected", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Results_PopupMenu_EditReplacement {
            get {
                return ResourceManager.GetString("MultipleReplace_Results_PopupMenu_EditReplacement", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Results_PopupMenu_UnCheckAll {
            get {
                return ResourceManager.GetString("MultipleReplace_Results_PopupMenu_UnCheckAll", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Results_PopupMenu_UnCheckSelected {
            get {
                return ResourceManager.GetString("MultipleReplace_Results_PopupMenu_UnCheckSelected", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_NotAllItemsHaveFormatting {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_NotAllItemsHaveFormatting", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_NothingSelected {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_NothingSelected", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_Description {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_Description", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_EmptyReplacement {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_EmptyReplacement", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_FindOptions {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_FindOptions", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_HighlightColor {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_HighlightColor", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_NoteDoubleStrikethrough {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_NoteDoubleStrikethrough", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_NoteHiddenFormat {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_NoteHiddenFormat", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_NoteUnderlineStyles {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_NoteUnderlineStyles", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_RangeChanged {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_RangeChanged", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_RangeDeleted {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_RangeDeleted", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_ReplacementFormat {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_ReplacementFormat", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_TextAfter {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_TextAfter", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_TextBefore {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_TextBefore", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGrid_Tooltip_TextNotChanged {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGrid_Tooltip_TextNotChanged", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGridHeader_Description {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGridHeader_Description", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGridHeader_FoundText {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGridHeader_FoundText", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGridHeader_Options {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGridHeader_Options", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGridHeader_Preview {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGridHeader_Preview", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGridHeader_Process {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGridHeader_Process", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_ResultsGridHeader_Replacement {
            get {
                return ResourceManager.GetString("MultipleReplace_ResultsGridHeader_Replacement", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_SearchOptions_RegexCapturingGroup {
            get {
                return ResourceManager.GetString("MultipleReplace_SearchOptions_RegexCapturingGroup", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_SearchOptions_RegexNoCapturingGroup {
            get {
                return ResourceManager.GetString("MultipleReplace_SearchOptions_RegexNoCapturingGroup", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_SearchOptions_TextNonWildcards {
            get {
                return ResourceManager.GetString("MultipleReplace_SearchOptions_TextNonWildcards", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_SearchOptions_TextWildcards {
            get {
                return ResourceManager.GetString("MultipleReplace_SearchOptions_TextWildcards", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Tab_List_Caption {
            get {
                return ResourceManager.GetString("MultipleReplace_Tab_List_Caption", resourceCulture);
            }
        }
        
        internal static string MultipleReplace_Tab_Results_Caption {
            get {
                return ResourceManager.GetString("MultipleReplace_Tab_Results_Caption", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Button_AddFromClipboard {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Button_AddFromClipboard", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Button_Remove {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Button_Remove", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Column_FindWhat {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Column_FindWhat", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Column_ReplaceWith {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Column_ReplaceWith", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_NewRowPrompt {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_NewRowPrompt", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Prompt_RemoveRow {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Prompt_RemoveRow", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Prompt_RemoveSelRows {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Prompt_RemoveSelRows", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Title {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Title", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Tooltip_RegexError {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Tooltip_RegexError", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Warning_ClipboardEmpty {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Warning_ClipboardEmpty", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Warning_InvalidRowsExist_Tpl {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Warning_InvalidRowsExist_Tpl", resourceCulture);
            }
        }
        
        internal static string MultiSearchExpressionEditor_Warning_NoValidRows {
            get {
                return ResourceManager.GetString("MultiSearchExpressionEditor_Warning_NoValidRows", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap notice_16 {
            get {
                object obj = ResourceManager.GetObject("notice_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notice_20 {
            get {
                object obj = ResourceManager.GetObject("notice_20", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notice_24 {
            get {
                object obj = ResourceManager.GetObject("notice_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notice_32 {
            get {
                object obj = ResourceManager.GetObject("notice_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notice_48 {
            get {
                object obj = ResourceManager.GetObject("notice_48", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap notice_64 {
            get {
                object obj = ResourceManager.GetObject("notice_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string Notification_OperationSuccessful {
            get {
                return ResourceManager.GetString("Notification_OperationSuccessful", resourceCulture);
            }
        }
        
        internal static string Notification_ProcessingSuccessful_Count {
            get {
                return ResourceManager.GetString("Notification_ProcessingSuccessful_Count", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap open {
            get {
                object obj = ResourceManager.GetObject("open", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string PageBreakRtf {
            get {
                return ResourceManager.GetString("PageBreakRtf", resourceCulture);
            }
        }

        internal static System.Drawing.Bitmap paragraph_format {
            get {
                object obj = ResourceManager.GetObject("paragraph-format", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static string ParagraphLineSpacingSelector_Label_At {
            get {
                return ResourceManager.GetString("ParagraphLineSpacingSelector_Label_At", resourceCulture);
            }
        }
        
        internal static string ParagraphLineSpacingSelector_Label_LineSpacing {
            get {
                return ResourceManager.GetString("ParagraphLineSpacingSelector_Label_LineSpacing", resourceCulture);
            }
        }
        
        internal static string ParagraphSpecialIndentSelector_Label_By {
            get {
                return ResourceManager.GetString("ParagraphSpecialIndentSelector_Label_By", resourceCulture);
            }
        }
        
        internal static string ParagraphSpecialIndentSelector_Label_SpecialIndent {
            get {
                return ResourceManager.GetString("ParagraphSpecialIndentSelector_Label_SpecialIndent", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Button_Add_Text {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Button_Add_Text", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Button_Add_Tooltip {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Button_Add_Tooltip", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Button_Remove_Text {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Button_Remove_Text", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Button_Remove_Tooltip {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Button_Remove_Tooltip", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Col_CaseSensitive {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Col_CaseSensitive", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Col_Language {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Col_Language", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Col_OrigPhrase {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Col_OrigPhrase", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Col_Phrase {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Col_Phrase", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Col_ReplacementPhrase {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Col_ReplacementPhrase", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Language_None {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Language_None", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_NewRowPrompt {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_NewRowPrompt", resourceCulture);
            }
        }
        
        internal static string PhraseListEditorCtl_Prompt_RemoveSelected {
            get {
                return ResourceManager.GetString("PhraseListEditorCtl_Prompt_RemoveSelected", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Button_CheckDocument {
            get {
                return ResourceManager.GetString("PreflightChecker_Button_CheckDocument", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Button_CheckDocument_Tooltip {
            get {
                return ResourceManager.GetString("PreflightChecker_Button_CheckDocument_Tooltip", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Button_CorrectSelected {
            get {
                return ResourceManager.GetString("PreflightChecker_Button_CorrectSelected", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Button_CorrectSelResults_Tooltip {
            get {
                return ResourceManager.GetString("PreflightChecker_Button_CorrectSelResults_Tooltip", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Button_EditProfileOptions {
            get {
                return ResourceManager.GetString("PreflightChecker_Button_EditProfileOptions", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Button_SelectProfileManage {
            get {
                return ResourceManager.GetString("PreflightChecker_Button_SelectProfileManage", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Caption {
            get {
                return ResourceManager.GetString("PreflightChecker_Caption", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_FootnoteEndnoteAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_FootnoteEndnoteAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_FootnoteEndnoteBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_FootnoteEndnoteBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_MultiEndnoteAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_MultiEndnoteAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_MultiEndnoteBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_MultiEndnoteBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_MultiFootnoteAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_MultiFootnoteAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_MultiFootnoteBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_MultiFootnoteBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_SingleEndnoteAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_SingleEndnoteAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_SingleEndnoteBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_SingleEndnoteBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_SingleFootnoteAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_SingleFootnoteAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Footnote_SingleFootnoteBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Footnote_SingleFootnoteBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_RedundantBookmark {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_RedundantBookmark", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_AtLineStart {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_AtLineStart", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_BeforeBreak {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_BeforeBreak", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_BetweenWords {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_BetweenWords", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_FollowedByProperCaseWord {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_FollowedByProperCaseWord", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_PrecededByBullet {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_PrecededByBullet", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_WithSpacesAtLineStart {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_WithSpacesAtLineStart", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_WithSpacesBeforeBreak {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_WithSpacesBeforeBreak", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Tab_WithSpacesBetweenWords {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Tab_WithSpacesBetweenWords", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Zwnj {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Zwnj", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Check_MatchDescription_Zwsp {
            get {
                return ResourceManager.GetString("PreflightChecker_Check_MatchDescription_Zwsp", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_ExcessiveSpaces {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_ExcessiveSpaces", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_FalseTocs {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_FalseTocs", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_Footnotes_ShiftAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_Footnotes_ShiftAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_Footnotes_ShiftBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_Footnotes_ShiftBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_HiddenText {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_HiddenText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_HighlightedText {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_HighlightedText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_OptionalHyphens {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_OptionalHyphens", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_RedundantBookmarks {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_RedundantBookmarks", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_RowHeight {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_RowHeight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_Tabs {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_Tabs", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_VarParas {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_VarParas", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_Zwnj {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_Zwnj", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTip_Zwsp {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTip_Zwsp", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_ExcessiveSpaces {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_ExcessiveSpaces", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_FalseTocs {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_FalseTocs", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_Footnotes_ShiftAfter {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_Footnotes_ShiftAfter", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_Footnotes_ShiftBefore {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_Footnotes_ShiftBefore", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_HiddenText {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_HiddenText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_HighlightedText {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_HighlightedText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_OptionalHyphens {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_OptionalHyphens", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_RedundantBookmarks {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_RedundantBookmarks", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_RowHeight {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_RowHeight", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_Tabs {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_Tabs", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_VarParas {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_VarParas", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_Zwnj {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_Zwnj", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_CheckTitle_Zwsp {
            get {
                return ResourceManager.GetString("PreflightChecker_CheckTitle_Zwsp", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Label_CheckSummary {
            get {
                return ResourceManager.GetString("PreflightChecker_Label_CheckSummary", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Label_SelectProfile {
            get {
                return ResourceManager.GetString("PreflightChecker_Label_SelectProfile", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Message_NoProfileSelected {
            get {
                return ResourceManager.GetString("PreflightChecker_Message_NoProfileSelected", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Notification_CheckDocument_NothingFound {
            get {
                return ResourceManager.GetString("PreflightChecker_Notification_CheckDocument_NothingFound", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Notification_CheckDocument_Success_Count {
            get {
                return ResourceManager.GetString("PreflightChecker_Notification_CheckDocument_Success_Count", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_Notification_ProcessDocument_SelectionMismatch {
            get {
                return ResourceManager.GetString("PreflightChecker_Notification_ProcessDocument_SelectionMismatch", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_AllSuccess {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_AllSuccess", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_BookmarksNotDeleted {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_BookmarksNotDeleted", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_DocumentWideCategoriesHeader {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_DocumentWideCategoriesHeader", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_HiddenText {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_HiddenText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_HighlightedText {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_HighlightedText", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_OptionalHyphens {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_OptionalHyphens", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_ProcessedCount {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_ProcessedCount", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_TotalErrors {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_TotalErrors", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_TotalRangeMismatch {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_TotalRangeMismatch", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_TotalSkipped {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_TotalSkipped", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_TotalSkippedFieldOverlap {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_TotalSkippedFieldOverlap", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProcessingReport_TotalUpdated {
            get {
                return ResourceManager.GetString("PreflightChecker_ProcessingReport_TotalUpdated", resourceCulture);
            }
        }
        
        internal static string PreFlightChecker_ProfileMgr_Button_Duplicate {
            get {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Button_Duplicate", resourceCulture);
            }
        }
        
        internal static string PreFlightChecker_ProfileMgr_Button_Rename {
            get {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Button_Rename", resourceCulture);
            }
        }
        
        internal static string PreFlightChecker_ProfileMgr_Button_RestoreDefault {
            get {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Button_RestoreDefault", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProfileMgr_CheckOrder_Col_Name {
            get {
                return ResourceManager.GetString("PreflightChecker_ProfileMgr_CheckOrder_Col_Name", resourceCulture);
            }
        }
        
        internal static string PreflightChecker_ProfileMgr_CheckOrder_Col_Seqno {
            get {
                return ResourceManager.GetString("PreflightChecker_ProfileMgr_CheckOrder_Col_Seqno", resourceCulture);
            }
        }
        
        internal static string PreFlightChecker_ProfileMgr_Label_CheckOrder {
            get {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Label_CheckOrder", resourceCulture);
            }
        }
    }
}
