namespace MinoVel.Properties
{
    internal partial class Resources
    {
        internal static string PreFlightChecker_ProfileMgr_Label_ProfileListPrompt
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Label_ProfileListPrompt", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Label_ProfileName
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Label_ProfileName", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Label_ProfileType
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Label_ProfileType", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Label_Settings
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Label_Settings", resourceCulture);
            }
        }

        internal static string PreflightChecker_ProfileMgr_Prompt_ConfirmResetToDefaults
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ProfileMgr_Prompt_ConfirmResetToDefaults", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Prompt_EditingReadonlyProfile
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Prompt_EditingReadonlyProfile", resourceCulture);
            }
        }

        internal static string PreflightChecker_ProfileMgr_Prompt_MutuallyExclusiveChecks_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ProfileMgr_Prompt_MutuallyExclusiveChecks_Tpl", resourceCulture);
            }
        }

        internal static string PreflightChecker_ProfileMgr_Prompt_RemoveProfile
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ProfileMgr_Prompt_RemoveProfile", resourceCulture);
            }
        }

        internal static string PreflightChecker_ProfileMgr_Prompt_ResetToDefaultsNotRequired
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ProfileMgr_Prompt_ResetToDefaultsNotRequired", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Title
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Title", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Type_Other
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Type_Other", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Type_PreCat
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Type_PreCat", resourceCulture);
            }
        }

        internal static string PreFlightChecker_ProfileMgr_Type_PreDelivery
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_ProfileMgr_Type_PreDelivery", resourceCulture);
            }
        }

        internal static string PreflightChecker_Progress_ProcessingMatches
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Progress_ProcessingMatches", resourceCulture);
            }
        }

        internal static string PreflightChecker_Prompt_HiddenText_EnsureSameSelection
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Prompt_HiddenText_EnsureSameSelection", resourceCulture);
            }
        }

        internal static string PreflightChecker_Prompt_HighlightedText_EnsureSameSelection
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Prompt_HighlightedText_EnsureSameSelection", resourceCulture);
            }
        }

        internal static string PreflightChecker_Prompt_OptionalHyphens_EnsureSameSelection
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Prompt_OptionalHyphens_EnsureSameSelection", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Prompt_ShowHiddenText
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Prompt_ShowHiddenText", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Prompt_ShowHiddenText_Title
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Prompt_ShowHiddenText_Title", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_FalseTocs_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_FalseTocs_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_Action
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_Action", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_Action_Individual
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_Action_Individual", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_FontSizeNormalization
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_FontSizeNormalization", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_HighlightColor
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_HighlightColor", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_MoreMatchesExist
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_MoreMatchesExist", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_NoIssuesFound
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_NoIssuesFound", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_FortyPercentDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_FortyPercentDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_OnePointDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_OnePointDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_TenPercentDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_TenPercentDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_ThirtyPercentDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_ThirtyPercentDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_ThreePointDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_ThreePointDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_TwentyPercentDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_TwentyPercentDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_General_SizeNormalization_TwoPointDiff
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_General_SizeNormalization_TwoPointDiff", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HiddenText_Action
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HiddenText_Action", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HiddenText_ClickToView
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HiddenText_ClickToView", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HiddenText_Note
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HiddenText_Note", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HiddenText_ResultCount
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HiddenText_ResultCount", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HiddenText_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HiddenText_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HighlightedText_Action
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HighlightedText_Action", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HighlightedText_ClickToView
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HighlightedText_ClickToView", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HighlightedText_ResultCount
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HighlightedText_ResultCount", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_HighlightedText_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_HighlightedText_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_OptionalHyphens_Action
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_OptionalHyphens_Action", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_OptionalHyphens_ClickToView
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_OptionalHyphens_ClickToView", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_OptionalHyphens_Note
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_OptionalHyphens_Note", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_OptionalHyphens_ResultCount
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_OptionalHyphens_ResultCount", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_OptionalHyphens_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_OptionalHyphens_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_PopupMenu_CheckAll
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_PopupMenu_CheckAll", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_PopupMenu_CheckSelected
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_PopupMenu_CheckSelected", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_PopupMenu_UncheckAll
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_PopupMenu_UncheckAll", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_PopupMenu_UnCheckSelected
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_PopupMenu_UnCheckSelected", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_PreviewTooltip_Caption
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_PreviewTooltip_Caption", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RedundantBookmarks_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RedundantBookmarks_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Description_PartiallyInvisible_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Description_PartiallyInvisible_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Description_Standard_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Description_Standard_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_PartiallyInvisible_Description_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_PartiallyInvisible_Description_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_Header
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_Header", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_LineTpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_LineTpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncertainTpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncertainTpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncheckableTpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncheckableTpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_PartiallyInvisibleUncheckables_Description_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_PartiallyInvisibleUncheckables_Description_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Prompt_FixedAndMinRowsFound
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Prompt_FixedAndMinRowsFound", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Prompt_FixedRowsFound
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Prompt_FixedRowsFound", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Prompt_InvisibleRowsFound
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Prompt_InvisibleRowsFound", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Prompt_MinRowsFound
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Prompt_MinRowsFound", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_RowHeights_VmergedCellAutofitWarning
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_RowHeights_VmergedCellAutofitWarning", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_RowType_FixedHeight
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_RowType_FixedHeight", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_RowType_FixedPlusMinimumHeight
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_RowType_FixedPlusMinimumHeight", resourceCulture);
            }
        }

        internal static string PreflightChecker_Results_RowType_MinimumHeight
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Results_RowType_MinimumHeight", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_ShiftFootnoteAfterPunct_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_ShiftFootnoteAfterPunct_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_ShiftFootnoteBeforePunct_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_ShiftFootnoteBeforePunct_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_Spaces_HighlightColorLabel
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_Spaces_HighlightColorLabel", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_Spaces_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_Spaces_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_Tabs_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_Tabs_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_All
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_All", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_Color
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_Color", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_Name
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_Name", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_NameAndColor
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_NameAndColor", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_Size
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_Size", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_SizeAndColor
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_SizeAndColor", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_SizeAndName
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_SizeAndName", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_VarSizeBelowThreshold
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_VarSizeBelowThreshold", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_Desc_VarSpacesOnly
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_Desc_VarSpacesOnly", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarPara_FontSizeNoFontNameTpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarPara_FontSizeNoFontNameTpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_VarParas_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_VarParas_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_Zwnj_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_Zwnj_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreFlightChecker_Results_Zwsp_Title_Tpl
        {
            get
            {
                return ResourceManager.GetString("PreFlightChecker_Results_Zwsp_Title_Tpl", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGrid_NothingSelected
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGrid_NothingSelected", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Action
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Action", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_BookmarkName
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_BookmarkName", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Certainty
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Certainty", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Change
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Change", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Correct
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Correct", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Description
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Description", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_FoundText
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_FoundText", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_HighlightColor
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_HighlightColor", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Location
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Location", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_ParaText
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_ParaText", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_PartlyInvisibleText
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_PartlyInvisibleText", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Preview
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Preview", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_Replacement
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_Replacement", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_RowType
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_RowType", resourceCulture);
            }
        }

        internal static string PreflightChecker_ResultsGridHeader_TocText
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_ResultsGridHeader_TocText", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Common_Action_Highlight
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Common_Action_Highlight", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Common_Action_Ignore
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Common_Action_Ignore", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Common_Action_Remove
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Common_Action_Remove", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Common_Action_ReplaceWithSpace
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Common_Action_ReplaceWithSpace", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Common_UncheckAllDefault
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Common_UncheckAllDefault", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_FalseToc_Action_ConvertToText
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_FalseToc_Action_ConvertToText", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_FalseToc_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_FalseToc_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_FalseToc_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_FalseToc_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_FalseToc_HighlightColorLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_FalseToc_HighlightColorLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_FinalPunctuationChars
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_FinalPunctuationChars", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_HighlightColorLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_HighlightColorLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftAfter_Action_Shift
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftAfter_Action_Shift", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftAfter_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftAfter_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftAfter_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftAfter_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftAfter_FinalPunct
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftAfter_FinalPunct", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftAfter_FinalPunct_Short
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftAfter_FinalPunct_Short", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftBefore_Action_Shift
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftBefore_Action_Shift", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftBefore_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftBefore_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftBefore_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftBefore_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftBefore_FinalPunct
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftBefore_FinalPunct", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_Footnotes_ShiftBefore_FinalPunct_Short
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_Footnotes_ShiftBefore_FinalPunct_Short", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HiddenText_Action_Unhide
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HiddenText_Action_Unhide", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HiddenText_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HiddenText_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HiddenText_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HiddenText_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HiddenText_HighlightColorLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HiddenText_HighlightColorLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HiddenText_ShowList
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HiddenText_ShowList", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HighlightedText_Action_Unhighlight
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HighlightedText_Action_Unhighlight", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HighlightedText_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HighlightedText_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HighlightedText_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HighlightedText_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_HighlightedText_ShowList
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_HighlightedText_ShowList", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_OptionalHyphens_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_OptionalHyphens_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_OptionalHyphens_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_OptionalHyphens_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_OptionalHyphens_ShowList
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_OptionalHyphens_ShowList", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_RedundantBookmarks_Check
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_Check", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_RedundantBookmarks_DefaultActionLabel
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_DefaultActionLabel", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_RedundantBookmarks_Type_Stray
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_Type_Stray", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_RedundantBookmarks_Type_Toc
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_Type_Toc", resourceCulture);
            }
        }

        internal static string PreflightChecker_Settings_RedundantBookmarks_Type_Unreferenced
        {
            get
            {
                return ResourceManager.GetString("PreflightChecker_Settings_RedundantBookmarks_Type_Unreferenced", resourceCulture);
            }
        }
    }
}
