namespace MinoVel.Properties {
    internal partial class Resources {

        internal static string FindReplace_SpecialSymbol_Regex_RepFromTo {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepFromTo", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_DollarSign {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_DollarSign", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_Groupref {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_Groupref", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_InputString {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_InputString", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_InputTextAfterMatch {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_InputTextAfterMatch", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_InputTextBeforeMatch {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_InputTextBeforeMatch", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_LastCapturedGroup {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_LastCapturedGroup", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_Matchref {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_Matchref", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Replace_NamedGroupref {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Replace_NamedGroupref", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepOneMore {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepOneMore", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepOneMoreNongreedy {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepOneMoreNongreedy", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepZeroMore {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepZeroMore", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepZeroMoreNongreedy {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepZeroMoreNongreedy", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepZeroOne {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepZeroOne", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_RepZeroOneNongreedy {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_RepZeroOneNongreedy", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Start {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Start", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Tab {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Tab", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_UnicodeCategoryChar {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_UnicodeCategoryChar", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_UnicodeChar {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_UnicodeChar", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_UppercaseLetter {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_UppercaseLetter", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_Whitespace {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_Whitespace", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Regex_WordBoundary {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Regex_WordBoundary", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_AnyChar {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_AnyChar", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Caret {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Caret", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_ClipboardContents {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_ClipboardContents", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_ColBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_ColBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Digit {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Digit", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Ellipsis {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Ellipsis", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_EmDash {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_EmDash", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_EnDash {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_EnDash", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_EndnoteMark {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_EndnoteMark", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Field {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Field", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_FindWhatExpression {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_FindWhatExpression", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_FindWhatText {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_FindWhatText", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_FootnoteMark {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_FootnoteMark", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_FourPerEmSpace {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_FourPerEmSpace", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_FullWidthEllipsis {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_FullWidthEllipsis", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Graphic {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Graphic", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Letter {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Letter", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_LineBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_LineBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_LtrMark {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_LtrMark", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_NbHyphen {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_NbHyphen", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_NbSpace {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_NbSpace", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_NoWidthNonBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_NoWidthNonBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_NoWidthOptionalBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_NoWidthOptionalBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_OptionalHyphen {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_OptionalHyphen", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_PageBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_PageBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_ParaBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_ParaBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Pilcrow {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Pilcrow", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_RtlMark {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_RtlMark", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_SectionBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_SectionBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_SectionChar {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_SectionChar", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Tab {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Tab", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Whitespace {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Whitespace", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Zwjoiner {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Zwjoiner", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialSymbol_Word_Zwnonjoiner {
            get {
                return ResourceManager.GetString("FindReplace_SpecialSymbol_Word_Zwnonjoiner", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_AnyChar {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_AnyChar", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_CharRange {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_CharRange", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_Expression {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_Expression", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_FootnoteOrEndnoteMark {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_FootnoteOrEndnoteMark", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_Not {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_Not", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_NumOccurrences {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_NumOccurrences", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_PageSectionBreak {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_PageSectionBreak", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_PrevOnePlus {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_PrevOnePlus", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_WordEnd {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_WordEnd", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_WordStart {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_WordStart", resourceCulture);
            }
        }
        
        internal static string FindReplace_SpecialWildcardSymbol_Word_ZeroPlus {
            get {
                return ResourceManager.GetString("FindReplace_SpecialWildcardSymbol_Word_ZeroPlus", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_Add {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_Add", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_AddMultiple {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_AddMultiple", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_BatchEditParams {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_BatchEditParams", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_Clear {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_Clear", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_DisableAll {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_DisableAll", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_DisableAllExceptSelected {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_DisableAllExceptSelected", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_DisableSelected {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_DisableSelected", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_Duplicate {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_Duplicate", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_Edit {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_Edit", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_EnableAll {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_EnableAll", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_EnableAllExceptSelected {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_EnableAllExceptSelected", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_EnableSelected {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_EnableSelected", resourceCulture);
            }
        }
        
        internal static string FindReplaceGrid_PopupMenu_Remove {
            get {
                return ResourceManager.GetString("FindReplaceGrid_PopupMenu_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap font_format {
            get {
                object obj = ResourceManager.GetObject("font-format", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string FontKerningSelector_Label_Main {
            get {
                return ResourceManager.GetString("FontKerningSelector_Label_Main", resourceCulture);
            }
        }
        
        internal static string FontKerningSelector_Label_Secondary {
            get {
                return ResourceManager.GetString("FontKerningSelector_Label_Secondary", resourceCulture);
            }
        }
        
        internal static string FontPositionSelector_Label_By {
            get {
                return ResourceManager.GetString("FontPositionSelector_Label_By", resourceCulture);
            }
        }
        
        internal static string FontPositionSelector_Label_Type {
            get {
                return ResourceManager.GetString("FontPositionSelector_Label_Type", resourceCulture);
            }
        }
        
        internal static string FontSpacingSelector_Label_By {
            get {
                return ResourceManager.GetString("FontSpacingSelector_Label_By", resourceCulture);
            }
        }
        
        internal static string FontSpacingSelector_Label_Type {
            get {
                return ResourceManager.GetString("FontSpacingSelector_Label_Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///  Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap formatting_find {
            get {
                object obj = ResourceManager.GetObject("formatting_find", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static string Formatting_Font_AllCaps {
            get {
                return ResourceManager.GetString("Formatting_Font_AllCaps", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_AsianFontName_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_AsianFontName_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_AsianFontName_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_AsianFontName_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Color_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_Color_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Color_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_Color_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Color_None {
            get {
                return ResourceManager.GetString("Formatting_Font_Color_None", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_DoubleStrikethrough {
            get {
                return ResourceManager.GetString("Formatting_Font_DoubleStrikethrough", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Option_CommaBelow {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Option_CommaBelow", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Option_None {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Option_None", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Option_SolidCircleAbove {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Option_SolidCircleAbove", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Option_SolidCircleBelow {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Option_SolidCircleBelow", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_EmphasisMark_Option_WhiteCircleAbove {
            get {
                return ResourceManager.GetString("Formatting_Font_EmphasisMark_Option_WhiteCircleAbove", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_FontName_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_FontName_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_FontName_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_FontName_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Group_CharacterSpacing {
            get {
                return ResourceManager.GetString("Formatting_Font_Group_CharacterSpacing", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Group_Effects {
            get {
                return ResourceManager.GetString("Formatting_Font_Group_Effects", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Group_General {
            get {
                return ResourceManager.GetString("Formatting_Font_Group_General", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Group_OpenTypeFeatures {
            get {
                return ResourceManager.GetString("Formatting_Font_Group_OpenTypeFeatures", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Hidden {
            get {
                return ResourceManager.GetString("Formatting_Font_Hidden", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Kerning_Format_None {
            get {
                return ResourceManager.GetString("Formatting_Font_Kerning_Format_None", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Kerning_Format_Other {
            get {
                return ResourceManager.GetString("Formatting_Font_Kerning_Format_Other", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Option_All {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Option_All", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Option_HistoricalAndDiscretionary {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Option_HistoricalAndDiscretionary", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Option_None {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Option_None", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Option_StandardAndContextual {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Option_StandardAndContextual", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Ligatures_Option_StandardOnly {
            get {
                return ResourceManager.GetString("Formatting_Font_Ligatures_Option_StandardOnly", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberForms_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberForms_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberForms_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberForms_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberForms_Option_Default {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberForms_Option_Default", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberForms_Option_Lining {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberForms_Option_Lining", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberForms_Option_OldStyle {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberForms_Option_OldStyle", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberSpacing_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberSpacing_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberSpacing_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberSpacing_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberSpacing_Option_Default {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberSpacing_Option_Default", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberSpacing_Option_Proportional {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberSpacing_Option_Proportional", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_NumberSpacing_Option_Tabular {
            get {
                return ResourceManager.GetString("Formatting_Font_NumberSpacing_Option_Tabular", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_OpenTypeUseContextualAlternates {
            get {
                return ResourceManager.GetString("Formatting_Font_OpenTypeUseContextualAlternates", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Position_Format_Normal {
            get {
                return ResourceManager.GetString("Formatting_Font_Position_Format_Normal", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Position_Format_Other {
            get {
                return ResourceManager.GetString("Formatting_Font_Position_Format_Other", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Position_Option_Lowered {
            get {
                return ResourceManager.GetString("Formatting_Font_Position_Option_Lowered", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Position_Option_Normal {
            get {
                return ResourceManager.GetString("Formatting_Font_Position_Option_Normal", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Position_Option_Raised {
            get {
                return ResourceManager.GetString("Formatting_Font_Position_Option_Raised", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Scaling_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_Scaling_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Scaling_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_Scaling_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Size_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_Size_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Size_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_Size_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_SmallCaps {
            get {
                return ResourceManager.GetString("Formatting_Font_SmallCaps", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_SnapToDefinedGrid {
            get {
                return ResourceManager.GetString("Formatting_Font_SnapToDefinedGrid", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Spacing_Format_Normal {
            get {
                return ResourceManager.GetString("Formatting_Font_Spacing_Format_Normal", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Spacing_Format_Other {
            get {
                return ResourceManager.GetString("Formatting_Font_Spacing_Format_Other", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Spacing_Option_Condensed {
            get {
                return ResourceManager.GetString("Formatting_Font_Spacing_Option_Condensed", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Spacing_Option_Expanded {
            get {
                return ResourceManager.GetString("Formatting_Font_Spacing_Option_Expanded", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Spacing_Option_Normal {
            get {
                return ResourceManager.GetString("Formatting_Font_Spacing_Option_Normal", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Strikethrough {
            get {
                return ResourceManager.GetString("Formatting_Font_Strikethrough", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Style_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_Style_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Style_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_Style_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Style_Option_Bold {
            get {
                return ResourceManager.GetString("Formatting_Font_Style_Option_Bold", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Style_Option_BoldItalic {
            get {
                return ResourceManager.GetString("Formatting_Font_Style_Option_BoldItalic", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Style_Option_Italic {
            get {
                return ResourceManager.GetString("Formatting_Font_Style_Option_Italic", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Style_Option_Regular {
            get {
                return ResourceManager.GetString("Formatting_Font_Style_Option_Regular", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_StylisticSets_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_StylisticSets_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_StylisticSets_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_StylisticSets_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_StylisticSets_Option_Default {
            get {
                return ResourceManager.GetString("Formatting_Font_StylisticSets_Option_Default", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Subscript {
            get {
                return ResourceManager.GetString("Formatting_Font_Subscript", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_Superscript {
            get {
                return ResourceManager.GetString("Formatting_Font_Superscript", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_UnderlineColor_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineColor_Format", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_UnderlineColor_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineColor_Label", resourceCulture);
            }
        }
        
        internal static string Formatting_Font_UnderlineStyle_Format {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Format", resourceCulture);
            }
        }
    }
}
