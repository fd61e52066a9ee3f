namespace MinoVel.Properties {
    using System;
    
    
    internal partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to (new list).
        /// </summary>
        internal static string _SearchExpressionList_New {
            get {
                return ResourceManager.GetString("_SearchExpressionList_New", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Read-only list: changes cannot be saved..
        /// </summary>
        internal static string _SearchExpressionList_Readonly {
            get {
                return ResourceManager.GetString("_SearchExpressionList_Readonly", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save the list.
        /// </summary>
        internal static string _SearchExpressionList_Save {
            get {
                return ResourceManager.GetString("_SearchExpressionList_Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unsaved changes.
        /// </summary>
        internal static string _SearchExpressionList_UnsavedChanges {
            get {
                return ResourceManager.GetString("_SearchExpressionList_UnsavedChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to See the step details below..
        /// </summary>
        internal static string BatchTool_Document_Status_Success {
            get {
                return ResourceManager.GetString("BatchTool_Document_Status_Success", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Characters.
        /// </summary>
        internal static string RevCount_ReportDlg_ColHeader_Chars {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_ColHeader_Chars", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Characters (with spaces).
        /// </summary>
        internal static string RevCount_ReportDlg_ColHeader_CharsWithSpaces {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_ColHeader_CharsWithSpaces", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Elements.
        /// </summary>
        internal static string RevCount_ReportDlg_ColHeader_ElementCount {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_ColHeader_ElementCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Percentage.
        /// </summary>
        internal static string RevCount_ReportDlg_ColHeader_Percentage {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_ColHeader_Percentage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Words.
        /// </summary>
        internal static string RevCount_ReportDlg_ColHeader_WordCount {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_ColHeader_WordCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Insertions.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Additions {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Additions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Deletions.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Deletions {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Deletions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Distinct insertions.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_DistinctAdditions {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_DistinctAdditions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Distinct deletions.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_DistinctDeletions {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_DistinctDeletions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Distinct moves.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_DistinctMoves {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_DistinctMoves", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Characters within words.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_InnerChars {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_InnerChars", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Moves.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Moves {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Moves", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Multiple words.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_MultiWords {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_MultiWords", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paragraphs.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Paragraphs {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Paragraphs", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Punctuation.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Punct {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Punct", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sentences.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Sentences {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Sentences", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Single words.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_SingleWords {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_SingleWords", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Spaces and breaks.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_SpacesBreaks {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_SpacesBreaks", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Totals.
        /// </summary>
        internal static string RevCount_ReportDlg_Stats_Totals {
            get {
                return ResourceManager.GetString("RevCount_ReportDlg_Stats_Totals", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CAT.
        /// </summary>
        internal static string Ribbon_GroupTitle_CAT {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_CAT", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Document Processing.
        /// </summary>
        internal static string Ribbon_GroupTitle_DocProcessing {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_DocProcessing", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to DTP.
        /// </summary>
        internal static string Ribbon_GroupTitle_DTP {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_DTP", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dual Language.
        /// </summary>
        internal static string Ribbon_GroupTitle_DualLanguage {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_DualLanguage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Miscellaneous.
        /// </summary>
        internal static string Ribbon_GroupTitle_Misc {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_Misc", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        internal static string Ribbon_GroupTitle_More {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_More", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to QA.
        /// </summary>
        internal static string Ribbon_GroupTitle_QA {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_QA", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Track Changes.
        /// </summary>
        internal static string Ribbon_GroupTitle_TrackChanges {
            get {
                return ResourceManager.GetString("Ribbon_GroupTitle_TrackChanges", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap right_arrow_blue32 {
            get {
                object obj = ResourceManager.GetObject("right_arrow_blue32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap save_blue_32 {
            get {
                object obj = ResourceManager.GetObject("save_blue_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select at least one type of content..
        /// </summary>
        internal static string ScopeSelector_Customizer_NothingSelected {
            get {
                return ResourceManager.GetString("ScopeSelector_Customizer_NothingSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the types of content to process:.
        /// </summary>
        internal static string ScopeSelector_Customizer_Prompt {
            get {
                return ResourceManager.GetString("ScopeSelector_Customizer_Prompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Custom Scope.
        /// </summary>
        internal static string ScopeSelector_Customizer_Title {
            get {
                return ResourceManager.GetString("ScopeSelector_Customizer_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Main text.
        /// </summary>
        internal static string ScopeSelector_Option_Body {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Body", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Comments.
        /// </summary>
        internal static string ScopeSelector_Option_Comments {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Comments", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Endnotes.
        /// </summary>
        internal static string ScopeSelector_Option_Endnotes {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Endnotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Entire document.
        /// </summary>
        internal static string ScopeSelector_Option_EntireDocument {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_EntireDocument", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Footers.
        /// </summary>
        internal static string ScopeSelector_Option_Footers {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Footers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Footnotes.
        /// </summary>
        internal static string ScopeSelector_Option_Footnotes {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Footnotes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headers.
        /// </summary>
        internal static string ScopeSelector_Option_Headers {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Headers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Headers and footers.
        /// </summary>
        internal static string ScopeSelector_Option_HeadersFooters {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_HeadersFooters", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Save as default.
        /// </summary>
        internal static string ScopeSelector_Option_SaveAsDefault {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_SaveAsDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Text boxes.
        /// </summary>
        internal static string ScopeSelector_Option_Textboxes {
            get {
                return ResourceManager.GetString("ScopeSelector_Option_Textboxes", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {\i [section break]}.
        /// </summary>
        internal static string SectionBreakRtf {
            get {
                return ResourceManager.GetString("SectionBreakRtf", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap success_32 {
            get {
                object obj = ResourceManager.GetObject("success_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] symbolizer_32x32 {
            get {
                object obj = ResourceManager.GetObject("symbolizer_32x32", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        internal static string Symbolizer_Copier_Button_CopyToTargetProfile {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Button_CopyToTargetProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove.
        /// </summary>
        internal static string Symbolizer_Copier_Button_RemoveFromTargetProfile {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Button_RemoveFromTargetProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrase list:.
        /// </summary>
        internal static string Symbolizer_Copier_Label_List {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Label_List", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrases in the source profile:.
        /// </summary>
        internal static string Symbolizer_Copier_Label_SourcePhrases {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Label_SourcePhrases", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Source profile:.
        /// </summary>
        internal static string Symbolizer_Copier_Label_SourceProfile {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Label_SourceProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrases in the target profile:.
        /// </summary>
        internal static string Symbolizer_Copier_Label_TargetPhrases {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Label_TargetPhrases", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target profile:.
        /// </summary>
        internal static string Symbolizer_Copier_Label_TargetProfile {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Label_TargetProfile", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Only phrases copied in this session can be removed from the target profile..
        /// </summary>
        internal static string Symbolizer_Copier_Prompt_RemoveOnlyNew {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Prompt_RemoveOnlyNew", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy Phrases.
        /// </summary>
        internal static string Symbolizer_Copier_Title {
            get {
                return ResourceManager.GetString("Symbolizer_Copier_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Active.
        /// </summary>
        internal static string Symbolizer_LangRuleList_Col_Active {
            get {
                return ResourceManager.GetString("Symbolizer_LangRuleList_Col_Active", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        internal static string Symbolizer_LangRuleList_Col_Description {
            get {
                return ResourceManager.GetString("Symbolizer_LangRuleList_Col_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Grouped by type.
        /// </summary>
        internal static string Symbolizer_MatchAppearance_GroupByType {
            get {
                return ResourceManager.GetString("Symbolizer_MatchAppearance_GroupByType", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to In document order.
        /// </summary>
        internal static string Symbolizer_MatchAppearance_Normal {
            get {
                return ResourceManager.GetString("Symbolizer_MatchAppearance_Normal", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default document languages:.
        /// </summary>
        internal static string Symbolizer_OptionsDlg_DefaultDocLanguages {
            get {
                return ResourceManager.GetString("Symbolizer_OptionsDlg_DefaultDocLanguages", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The languages whose language-specific rules are checked by default..
        /// </summary>
        internal static string Symbolizer_OptionsDlg_DefaultDocLanguages_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_OptionsDlg_DefaultDocLanguages_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to These options apply to every check..
        /// </summary>
        internal static string Symbolizer_OptionsDlg_Description {
            get {
                return ResourceManager.GetString("Symbolizer_OptionsDlg_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show results:.
        /// </summary>
        internal static string Symbolizer_OptionsDlg_ResultAppearance {
            get {
                return ResourceManager.GetString("Symbolizer_OptionsDlg_ResultAppearance", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to How the matches are listed in the results..
        /// </summary>
        internal static string Symbolizer_OptionsDlg_ResultAppearance_Tooltip {
            get {
                return ResourceManager.GetString("Symbolizer_OptionsDlg_ResultAppearance_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Options.
        /// </summary>
        internal static string Symbolizer_OptionsDlg_Title {
            get {
                return ResourceManager.GetString("Symbolizer_OptionsDlg_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Case sensitive.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Checkbox_CaseSensitive {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Checkbox_CaseSensitive", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} (current profile).
        /// </summary>
        internal static string Symbolizer_PhraseAdd_CurrentProfileTpl {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_CurrentProfileTpl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add to profiles:.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_AddUnderProfiles {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_AddUnderProfiles", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find text:.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_FindText {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_FindText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Language:.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_Language {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_Language", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter each phrase on a separate line..
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_NoteMore {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_NoteMore", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Replace with:.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_ReplacementText {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_ReplacementText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrase:.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_Text {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrases (one per line):.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Label_Text_Multiple {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Label_Text_Multiple", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Add more phrases.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Link_AddMore {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Link_AddMore", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Phrase.
        /// </summary>
        internal static string Symbolizer_PhraseAdd_Title {
            get {
                return ResourceManager.GetString("Symbolizer_PhraseAdd_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All {0} matches have been corrected..
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Correct_AllSuccess {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Correct_AllSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches not corrected because of an error: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Correct_TotalErrors {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Correct_TotalErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches not corrected because the text has changed: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Correct_TotalRangeMismatch {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Correct_TotalRangeMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches corrected: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Correct_TotalUpdated {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Correct_TotalUpdated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All {0} matches have been highlighted..
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Highlight_AllSuccess {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Highlight_AllSuccess", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches not highlighted because of an error: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Highlight_TotalErrors {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Highlight_TotalErrors", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches not highlighted because the text has changed: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Highlight_TotalRangeMismatch {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Highlight_TotalRangeMismatch", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches highlighted: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_Highlight_TotalUpdated {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_Highlight_TotalUpdated", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches processed: {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_ProcessedCount {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_ProcessedCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches skipped (no change needed): {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_TotalSkipped {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_TotalSkipped", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Matches skipped (overlapping a field): {0}.
        /// </summary>
        internal static string Symbolizer_ProcessingReport_TotalSkippedFieldOverlap {
            get {
                return ResourceManager.GetString("Symbolizer_ProcessingReport_TotalSkippedFieldOverlap", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy Phrases....
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Button_CopyPhrases {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Button_CopyPhrases", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Duplicate....
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Button_Duplicate {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Button_Duplicate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rename....
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Button_Rename {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Button_Rename", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Language:.
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Label_FilterLanguage {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Label_FilterLanguage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profiles:.
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Label_ProfileListPrompt {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Label_ProfileListPrompt", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile name:.
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Label_ProfileName {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Label_ProfileName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter a name for the copy of the profile:.
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Prompt_DuplicateProfile_PromptText {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Prompt_DuplicateProfile_PromptText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter the profile name:.
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Prompt_Profile_PromptText {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Prompt_Profile_PromptText", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Profile Name.
        /// </summary>
        internal static string Symbolizer_ProfileMgr_Prompt_Profile_Title {
            get {
                return ResourceManager.GetString("Symbolizer_ProfileMgr_Prompt_Profile_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Missing spaces around slash.
        /// </summary>
        internal static string Symbolizer_Rule_MissingSpacesAroundSlash {
            get {
                return ResourceManager.GetString("Symbolizer_Rule_MissingSpacesAroundSlash", resourceCulture);
            }
        }
    }
}
