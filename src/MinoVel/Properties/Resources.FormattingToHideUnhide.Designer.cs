namespace MinoVel.Properties {
    using System;
    
    
    internal partial class Resources {

        /// <summary>
        /// Looks up a localized string similar to Underline style:.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Label {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_Dash {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_Dash", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Heavy Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DashHeavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DashHeavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Long Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DashLong {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DashLong", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Heavy Long Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DashLongHeavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DashLongHeavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dot Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DotDash {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DotDash", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Heavy Dot Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DotDashHeavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DotDashHeavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dot Dot Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DotDotDash {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DotDotDash", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Heavy Dot Dot Dash.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DotDotDashHeavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DotDotDashHeavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dotted.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_Dotted {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_Dotted", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Heavy Dotted.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_DottedHeavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_DottedHeavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Double.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_Double {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_Double", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to None.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_None {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_None", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Single.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_Single {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_Single", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Thick.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_Thick {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_Thick", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Wavy.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_Wavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_Wavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Double Wavy.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_WavyDouble {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_WavyDouble", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Heavy Wavy.
        /// </summary>
        internal static string Formatting_Font_UnderlineStyle_Option_WavyHeavy {
            get {
                return ResourceManager.GetString("Formatting_Font_UnderlineStyle_Option_WavyHeavy", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Alignment: {0}.
        /// </summary>
        internal static string Formatting_Para_Alignment_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Alignment:.
        /// </summary>
        internal static string Formatting_Para_Alignment_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Centered.
        /// </summary>
        internal static string Formatting_Para_Alignment_Option_Centered {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Option_Centered", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Distributed.
        /// </summary>
        internal static string Formatting_Para_Alignment_Option_Distributed {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Option_Distributed", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Justified.
        /// </summary>
        internal static string Formatting_Para_Alignment_Option_Justified {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Option_Justified", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Left.
        /// </summary>
        internal static string Formatting_Para_Alignment_Option_Left {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Option_Left", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Right.
        /// </summary>
        internal static string Formatting_Para_Alignment_Option_Right {
            get {
                return ResourceManager.GetString("Formatting_Para_Alignment_Option_Right", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Allow compression at the beginning of a line.
        /// </summary>
        internal static string Formatting_Para_AsianCharSpacingAllowCompressLineStartPunctuation {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianCharSpacingAllowCompressLineStartPunctuation", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Automatically adjust it when text is added before or after mixed characters.
        /// </summary>
        internal static string Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndLatin", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Automatically adjust it when text is added before or after Latin characters.
        /// </summary>
        internal static string Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianCharSpacingAutoAdjustSpaceBetweenAsianAndNumbers", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Allow punctuation to hang outside the right margin if an unaltered line would break too much space on the line (like a hanging indent).
        /// </summary>
        internal static string Formatting_Para_AsianLineBreakAllowHangingPunctuation {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianLineBreakAllowHangingPunctuation", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Break lines in the middle of a word if the word will not fit within the text column.
        /// </summary>
        internal static string Formatting_Para_AsianLineBreakAllowWrapWithinWordForLatin {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianLineBreakAllowWrapWithinWordForLatin", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Adjust text spacing to avoid placing first or last Asian characters that are on lines within size restrictions of the text column.
        /// </summary>
        internal static string Formatting_Para_AsianLineBreakControlFirstLastChars {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianLineBreakControlFirstLastChars", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Font alignment: {0}.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Font alignment:.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Auto.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Option_Auto {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Option_Auto", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Baseline.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Option_Baseline {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Option_Baseline", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Bottom.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Option_Bottom {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Option_Bottom", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Center.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Option_Center {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Option_Center", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Top.
        /// </summary>
        internal static string Formatting_Para_AsianTextAlignment_Option_Top {
            get {
                return ResourceManager.GetString("Formatting_Para_AsianTextAlignment_Option_Top", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Adjust right indent when grid is defined.
        /// </summary>
        internal static string Formatting_Para_AutoAdjustRightIndentWithDefinedGrid {
            get {
                return ResourceManager.GetString("Formatting_Para_AutoAdjustRightIndentWithDefinedGrid", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Asian character spacing.
        /// </summary>
        internal static string Formatting_Para_Group_AsianCharSpacing {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_AsianCharSpacing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Asian line breaks.
        /// </summary>
        internal static string Formatting_Para_Group_AsianLineBreak {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_AsianLineBreak", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Formatting exceptions.
        /// </summary>
        internal static string Formatting_Para_Group_FormattingExceptions {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_FormattingExceptions", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to General.
        /// </summary>
        internal static string Formatting_Para_Group_General {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_General", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Indents.
        /// </summary>
        internal static string Formatting_Para_Group_Indentation {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_Indentation", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Pagination.
        /// </summary>
        internal static string Formatting_Para_Group_Pagination {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_Pagination", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Spacing.
        /// </summary>
        internal static string Formatting_Para_Group_Spacing {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_Spacing", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tabs.
        /// </summary>
        internal static string Formatting_Para_Group_Tabs {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_Tabs", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Textbox options.
        /// </summary>
        internal static string Formatting_Para_Group_TextboxOptions {
            get {
                return ResourceManager.GetString("Formatting_Para_Group_TextboxOptions", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Keep lines together.
        /// </summary>
        internal static string Formatting_Para_KeepLinesTogether {
            get {
                return ResourceManager.GetString("Formatting_Para_KeepLinesTogether", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Keep with next.
        /// </summary>
        internal static string Formatting_Para_KeepWithNext {
            get {
                return ResourceManager.GetString("Formatting_Para_KeepWithNext", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Left: {0}.
        /// </summary>
        internal static string Formatting_Para_LeftIndent_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_LeftIndent_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Left:.
        /// </summary>
        internal static string Formatting_Para_LeftIndent_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_LeftIndent_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to {0}.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Format_Other {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Format_Other", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Line spacing: {0}.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Format_Simple {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Format_Simple", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to At least.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Option_AtLeast {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Option_AtLeast", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Double.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Option_Double {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Option_Double", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Exactly.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Option_Exactly {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Option_Exactly", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Multiple.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Option_Multiple {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Option_Multiple", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to 1.5 Lines.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Option_OneHalfLines {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Option_OneHalfLines", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Single.
        /// </summary>
        internal static string Formatting_Para_LineSpacing_Option_Single {
            get {
                return ResourceManager.GetString("Formatting_Para_LineSpacing_Option_Single", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Mirror indents.
        /// </summary>
        internal static string Formatting_Para_MirrorIndents {
            get {
                return ResourceManager.GetString("Formatting_Para_MirrorIndents", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Don&apos;t hyphenate.
        /// </summary>
        internal static string Formatting_Para_NoHyphenate {
            get {
                return ResourceManager.GetString("Formatting_Para_NoHyphenate", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No space between paragraphs of the same style.
        /// </summary>
        internal static string Formatting_Para_NoSpaceBwParagraphsOfSameStyle {
            get {
                return ResourceManager.GetString("Formatting_Para_NoSpaceBwParagraphsOfSameStyle", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Outline level: {0}.
        /// </summary>
        internal static string Formatting_Para_OutlineLevel_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_OutlineLevel_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Outline level:.
        /// </summary>
        internal static string Formatting_Para_OutlineLevel_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_OutlineLevel_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Body text.
        /// </summary>
        internal static string Formatting_Para_OutlineLevel_Option_BodyText {
            get {
                return ResourceManager.GetString("Formatting_Para_OutlineLevel_Option_BodyText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string for a numbered outline level option.
        /// </summary>
        internal static string Formatting_Para_OutlineLevel_Option_Level {
            get {
                return ResourceManager.GetString("Formatting_Para_OutlineLevel_Option_Level", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Page break before.
        /// </summary>
        internal static string Formatting_Para_PageBreakBefore {
            get {
                return ResourceManager.GetString("Formatting_Para_PageBreakBefore", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Right: {0}.
        /// </summary>
        internal static string Formatting_Para_RightIndent_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_RightIndent_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Right:.
        /// </summary>
        internal static string Formatting_Para_RightIndent_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_RightIndent_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Snap to grid.
        /// </summary>
        internal static string Formatting_Para_SnapToDefinedGrid {
            get {
                return ResourceManager.GetString("Formatting_Para_SnapToDefinedGrid", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to After: {0}.
        /// </summary>
        internal static string Formatting_Para_SpacingAfter_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_SpacingAfter_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to After:.
        /// </summary>
        internal static string Formatting_Para_SpacingAfter_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_SpacingAfter_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Before: {0}.
        /// </summary>
        internal static string Formatting_Para_SpacingBefore_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_SpacingBefore_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Before:.
        /// </summary>
        internal static string Formatting_Para_SpacingBefore_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_SpacingBefore_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Special: None.
        /// </summary>
        internal static string Formatting_Para_SpecialIndent_Format_None {
            get {
                return ResourceManager.GetString("Formatting_Para_SpecialIndent_Format_None", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Special: {0} By: {1}.
        /// </summary>
        internal static string Formatting_Para_SpecialIndent_Format_Other {
            get {
                return ResourceManager.GetString("Formatting_Para_SpecialIndent_Format_Other", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to First line.
        /// </summary>
        internal static string Formatting_Para_SpecialIndent_Option_FirstLine {
            get {
                return ResourceManager.GetString("Formatting_Para_SpecialIndent_Option_FirstLine", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hanging.
        /// </summary>
        internal static string Formatting_Para_SpecialIndent_Option_Hanging {
            get {
                return ResourceManager.GetString("Formatting_Para_SpecialIndent_Option_Hanging", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to None.
        /// </summary>
        internal static string Formatting_Para_SpecialIndent_Option_None {
            get {
                return ResourceManager.GetString("Formatting_Para_SpecialIndent_Option_None", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Suppress line numbers.
        /// </summary>
        internal static string Formatting_Para_SuppressLineNumbers {
            get {
                return ResourceManager.GetString("Formatting_Para_SuppressLineNumbers", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Bar.
        /// </summary>
        internal static string Formatting_Para_TabAlignment_Option_Bar {
            get {
                return ResourceManager.GetString("Formatting_Para_TabAlignment_Option_Bar", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Center.
        /// </summary>
        internal static string Formatting_Para_TabAlignment_Option_Center {
            get {
                return ResourceManager.GetString("Formatting_Para_TabAlignment_Option_Center", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Decimal.
        /// </summary>
        internal static string Formatting_Para_TabAlignment_Option_Decimal {
            get {
                return ResourceManager.GetString("Formatting_Para_TabAlignment_Option_Decimal", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Left.
        /// </summary>
        internal static string Formatting_Para_TabAlignment_Option_Left {
            get {
                return ResourceManager.GetString("Formatting_Para_TabAlignment_Option_Left", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Right.
        /// </summary>
        internal static string Formatting_Para_TabAlignment_Option_Right {
            get {
                return ResourceManager.GetString("Formatting_Para_TabAlignment_Option_Right", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dashes.
        /// </summary>
        internal static string Formatting_Para_TabLeader_Option_Dashes {
            get {
                return ResourceManager.GetString("Formatting_Para_TabLeader_Option_Dashes", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Dots.
        /// </summary>
        internal static string Formatting_Para_TabLeader_Option_Dots {
            get {
                return ResourceManager.GetString("Formatting_Para_TabLeader_Option_Dots", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Middle dots.
        /// </summary>
        internal static string Formatting_Para_TabLeader_Option_MiddleDots {
            get {
                return ResourceManager.GetString("Formatting_Para_TabLeader_Option_MiddleDots", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to None.
        /// </summary>
        internal static string Formatting_Para_TabLeader_Option_None {
            get {
                return ResourceManager.GetString("Formatting_Para_TabLeader_Option_None", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Underscores.
        /// </summary>
        internal static string Formatting_Para_TabLeader_Option_Underscores {
            get {
                return ResourceManager.GetString("Formatting_Para_TabLeader_Option_Underscores", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Allow line breaking override: {0}.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Format {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Format", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Allow line breaking override:.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Label {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Label", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to All lines.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Option_All {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Option_All", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to First and last lines.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Option_FirstLastLines {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Option_FirstLastLines", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to First line only.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Option_FirstLineOnly {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Option_FirstLineOnly", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Last line only.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Option_LastLineOnly {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Option_LastLineOnly", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to None.
        /// </summary>
        internal static string Formatting_Para_TightWrap_Option_None {
            get {
                return ResourceManager.GetString("Formatting_Para_TightWrap_Option_None", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Allow widow/orphan control.
        /// </summary>
        internal static string Formatting_Para_WidowOrphanControl {
            get {
                return ResourceManager.GetString("Formatting_Para_WidowOrphanControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap formatting_replace {
            get {
                object obj = ResourceManager.GetObject("formatting_replace", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Looks up a localized string similar to 4&lt;i&gt;more...&lt;/i&gt;.
        /// </summary>
        internal static string Grid_ButtonText_AddMultipleText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_AddMultipleText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add.
        /// </summary>
        internal static string Grid_ButtonText_AddText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_AddText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Batch&lt;br /&gt;Edit.
        /// </summary>
        internal static string Grid_ButtonText_BatchEdit {
            get {
                return ResourceManager.GetString("Grid_ButtonText_BatchEdit", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Clear.
        /// </summary>
        internal static string Grid_ButtonText_Clear {
            get {
                return ResourceManager.GetString("Grid_ButtonText_Clear", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Duplicate.
        /// </summary>
        internal static string Grid_ButtonText_DuplicateText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_DuplicateText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit.
        /// </summary>
        internal static string Grid_ButtonText_EditText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_EditText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Export.
        /// </summary>
        internal static string Grid_ButtonText_ExportText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_ExportText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Find.
        /// </summary>
        internal static string Grid_ButtonText_FindText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_FindText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Import.
        /// </summary>
        internal static string Grid_ButtonText_ImportText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_ImportText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Manage lists.
        /// </summary>
        internal static string Grid_ButtonText_ManageLists {
            get {
                return ResourceManager.GetString("Grid_ButtonText_ManageLists", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Remove.
        /// </summary>
        internal static string Grid_ButtonText_RemoveText {
            get {
                return ResourceManager.GetString("Grid_ButtonText_RemoveText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add entry.
        /// </summary>
        internal static string Grid_ButtonTooltip_Add {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Add", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Add multiple entries.
        /// </summary>
        internal static string Grid_ButtonTooltip_AddMultiple {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_AddMultiple", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Clear entry.
        /// </summary>
        internal static string Grid_ButtonTooltip_Clear {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Clear", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Duplicate entry.
        /// </summary>
        internal static string Grid_ButtonTooltip_Duplicate {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Duplicate", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit entry.
        /// </summary>
        internal static string Grid_ButtonTooltip_Edit {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Edit", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Find next.
        /// </summary>
        internal static string Grid_ButtonTooltip_FindNext {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_FindNext", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Load list.
        /// </summary>
        internal static string Grid_ButtonTooltip_Load {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Load", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Manage stored lists.
        /// </summary>
        internal static string Grid_ButtonTooltip_Manage {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Manage", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Remove selected.
        /// </summary>
        internal static string Grid_ButtonTooltip_RemoveSelected {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_RemoveSelected", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Save list.
        /// </summary>
        internal static string Grid_ButtonTooltip_Save {
            get {
                return ResourceManager.GetString("Grid_ButtonTooltip_Save", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap help {
            get {
                object obj = ResourceManager.GetObject("help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The documentation file was not found in the user&apos;s JaldeNia syspag directory. Would you like to open the copy that was installed with WordOtter?.
        /// </summary>
        internal static string Help_Message_DocumentationFileNotFound {
            get {
                return ResourceManager.GetString("Help_Message_DocumentationFileNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        internal static byte[] hideunhide_32x32 {
            get {
                object obj = ResourceManager.GetObject("hideunhide_32x32", resourceCulture);
                return ((byte[])(obj));
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide or Unhide selection.
        /// </summary>
        internal static string HideUnhide_ActionLabel {
            get {
                return ResourceManager.GetString("HideUnhide_ActionLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Attribute to toggle: .
        /// </summary>
        internal static string HideUnhide_AttributeLabel {
            get {
                return ResourceManager.GetString("HideUnhide_AttributeLabel", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Attribute to turn on: .
        /// </summary>
        internal static string HideUnhide_AttributeLabel_Unhide {
            get {
                return ResourceManager.GetString("HideUnhide_AttributeLabel_Unhide", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to _Hide.
        /// </summary>
        internal static string HideUnhide_Button_Hide {
            get {
                return ResourceManager.GetString("HideUnhide_Button_Hide", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to _Unhide.
        /// </summary>
        internal static string HideUnhide_Button_Unhide {
            get {
                return ResourceManager.GetString("HideUnhide_Button_Unhide", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide/Unhide Selection.
        /// </summary>
        internal static string HideUnhide_Caption {
            get {
                return ResourceManager.GetString("HideUnhide_Caption", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to With hidden text, what would you like to do with A) text-level formatting (empty fields, hyperlinks), and B) the right and left edges of the remaining selection?.
        /// </summary>
        internal static string HideUnhide_ClearHiddenTextOptionsDlg_Message {
            get {
                return ResourceManager.GetString("HideUnhide_ClearHiddenTextOptionsDlg_Message", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Remove/revert text-level formatting and shrink the remaining selection to its left/right edges.
        /// </summary>
        internal static string HideUnhide_ClearHiddenTextOptionsDlg_Option_Clear {
            get {
                return ResourceManager.GetString("HideUnhide_ClearHiddenTextOptionsDlg_Option_Clear", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Maintain existing formatting and selection edges.
        /// </summary>
        internal static string HideUnhide_ClearHiddenTextOptionsDlg_Option_Preserve {
            get {
                return ResourceManager.GetString("HideUnhide_ClearHiddenTextOptionsDlg_Option_Preserve", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Text formatting options.
        /// </summary>
        internal static string HideUnhide_ClearHiddenTextOptionsDlg_Title {
            get {
                return ResourceManager.GetString("HideUnhide_ClearHiddenTextOptionsDlg_Title", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Font color.
        /// </summary>
        internal static string HideUnhide_ColorOption_FontColor {
            get {
                return ResourceManager.GetString("HideUnhide_ColorOption_FontColor", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Highlight color.
        /// </summary>
        internal static string HideUnhide_ColorOption_HighlightColor {
            get {
                return ResourceManager.GetString("HideUnhide_ColorOption_HighlightColor", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Document Body.
        /// </summary>
        internal static string HideUnhide_ContentType_Body {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Body", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to By default, selects all content in the document body. If part of the body is selected, considers only the selected area. If only text is selected, hides text only.
        /// </summary>
        internal static string HideUnhide_ContentType_Body_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Body_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Comments.
        /// </summary>
        internal static string HideUnhide_ContentType_Comments {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Comments", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Always includes all comments, even when only part of the body is selected.
        /// </summary>
        internal static string HideUnhide_ContentType_Comments_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Comments_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Endnotes.
        /// </summary>
        internal static string HideUnhide_ContentType_Endnotes {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Endnotes", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Always includes all the document&apos;s endnotes, even when only part of the body is selected.
        /// </summary>
        internal static string HideUnhide_ContentType_Endnotes_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Endnotes_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Footnotes.
        /// </summary>
        internal static string HideUnhide_ContentType_Footnotes {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Footnotes", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Always includes all the document&apos;s footnotes when only part of the body is selected.
        /// </summary>
        internal static string HideUnhide_ContentType_Footnotes_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Footnotes_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Headers and footers.
        /// </summary>
        internal static string HideUnhide_ContentType_HeadersFooters {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_HeadersFooters", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to When part of the body is selected, always includes all headers and footers for pages containing selected text, except empty headers and footers in sections with Same As Previous turned on.
        /// </summary>
        internal static string HideUnhide_ContentType_HeadersFooters_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_HeadersFooters_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Tables.
        /// </summary>
        internal static string HideUnhide_ContentType_Tables {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Tables", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Edit Hide/Unhide Selection exceptions.
        /// </summary>
        internal static string HideUnhide_ContentType_Tables_EditButton_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Tables_EditButton_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide text but not tables. By default, if part of the body is selected, unselects any part of a table in the selection. Use the Edit button to specify different exceptions.
        /// </summary>
        internal static string HideUnhide_ContentType_Tables_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Tables_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Textboxes.
        /// </summary>
        internal static string HideUnhide_ContentType_Textboxes {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Textboxes", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide text but not textboxes. By default, if part of the body is selected, unselects any part of a textbox in the selection. Use the Edit button to specify different exceptions.
        /// </summary>
        internal static string HideUnhide_ContentType_Textboxes_Tooltip {
            get {
                return ResourceManager.GetString("HideUnhide_ContentType_Textboxes_Tooltip", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide text but not the following:.
        /// </summary>
        internal static string HideUnhide_ContentTypesTitle_HideExceptText {
            get {
                return ResourceManager.GetString("HideUnhide_ContentTypesTitle_HideExceptText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide text in the following:.
        /// </summary>
        internal static string HideUnhide_ContentTypesTitle_HideText {
            get {
                return ResourceManager.GetString("HideUnhide_ContentTypesTitle_HideText", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Double Strikethrough.
        /// </summary>
        internal static string HideUnhide_HiddenFormatting_DoubleStrikethru {
            get {
                return ResourceManager.GetString("HideUnhide_HiddenFormatting_DoubleStrikethru", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hidden.
        /// </summary>
        internal static string HideUnhide_HiddenFormatting_Hidden {
            get {
                return ResourceManager.GetString("HideUnhide_HiddenFormatting_Hidden", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Resolved insertion/deletion formatting.
        /// </summary>
        internal static string HideUnhide_HiddenFormatting_MRA {
            get {
                return ResourceManager.GetString("HideUnhide_HiddenFormatting_MRA", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap hideunhide_hide_32 {
            get {
                object obj = ResourceManager.GetObject("hideunhide_hide_32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Hide or Unhide Selection exceptions.
        /// </summary>
        internal static string HideUnhide_ItemEditor_Title {
            get {
                return ResourceManager.GetString("HideUnhide_ItemEditor_Title", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string HideUnhide_LockedContentControlsWarning_Choice_Cancel {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_Cancel", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Process anyway: Hide all text in the document except the locked content controls.
        /// </summary>
        internal static string HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_HideExceptText_Document {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_HideExceptText_Do" +
                        "cument", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Process anyway: Hide all text in the selection except the locked content controls.
        /// </summary>
        internal static string HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_HideExceptText_Selection {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_HideExceptText_Sel" +
                        "ection", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Process anyway: Toggle hide/unhide of the entire document as one unit even though there are locked content controls.
        /// </summary>
        internal static string HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_Standard_Document {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_Standard_Document" +
                        "", resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Process anyway: Toggle hide/unhide of the entire selection as one unit even though there are locked content controls.
        /// </summary>
        internal static string HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_Standard_Selection {
            get {
                return ResourceManager.GetString("HideUnhide_LockedContentControlsWarning_Choice_ProcessAnyway_Standard_Selection" +
                        "", resourceCulture);
            }
        }
    }
}
