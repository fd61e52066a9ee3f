namespace MinoVel.Properties {

    /// <summary>
    /// The strings of the revision assistant's report and the batch tool's results that the first
    /// commit's Resources did not declare.
    /// </summary>
    internal partial class Resources {
        internal static string BatchTool_Document_Status_Success => ResourceManager.GetString("BatchTool_Document_Status_Success", resourceCulture);
        internal static string RevCount_ReportDlg_ColHeader_Chars => ResourceManager.GetString("RevCount_ReportDlg_ColHeader_Chars", resourceCulture);
        internal static string RevCount_ReportDlg_ColHeader_CharsWithSpaces => ResourceManager.GetString("RevCount_ReportDlg_ColHeader_CharsWithSpaces", resourceCulture);
        internal static string RevCount_ReportDlg_ColHeader_ElementCount => ResourceManager.GetString("RevCount_ReportDlg_ColHeader_ElementCount", resourceCulture);
        internal static string RevCount_ReportDlg_ColHeader_Percentage => ResourceManager.GetString("RevCount_ReportDlg_ColHeader_Percentage", resourceCulture);
        internal static string RevCount_ReportDlg_ColHeader_WordCount => ResourceManager.GetString("RevCount_ReportDlg_ColHeader_WordCount", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Additions => ResourceManager.GetString("RevCount_ReportDlg_Stats_Additions", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Deletions => ResourceManager.GetString("RevCount_ReportDlg_Stats_Deletions", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_DistinctAdditions => ResourceManager.GetString("RevCount_ReportDlg_Stats_DistinctAdditions", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_DistinctDeletions => ResourceManager.GetString("RevCount_ReportDlg_Stats_DistinctDeletions", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_DistinctMoves => ResourceManager.GetString("RevCount_ReportDlg_Stats_DistinctMoves", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_InnerChars => ResourceManager.GetString("RevCount_ReportDlg_Stats_InnerChars", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Moves => ResourceManager.GetString("RevCount_ReportDlg_Stats_Moves", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_MultiWords => ResourceManager.GetString("RevCount_ReportDlg_Stats_MultiWords", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Paragraphs => ResourceManager.GetString("RevCount_ReportDlg_Stats_Paragraphs", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Punct => ResourceManager.GetString("RevCount_ReportDlg_Stats_Punct", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Sentences => ResourceManager.GetString("RevCount_ReportDlg_Stats_Sentences", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_SingleWords => ResourceManager.GetString("RevCount_ReportDlg_Stats_SingleWords", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_SpacesBreaks => ResourceManager.GetString("RevCount_ReportDlg_Stats_SpacesBreaks", resourceCulture);
        internal static string RevCount_ReportDlg_Stats_Totals => ResourceManager.GetString("RevCount_ReportDlg_Stats_Totals", resourceCulture);
    }
}
