/*
 * Checks that every resource property of the Resources class loads to a non-null value, that each
 * listed format template uses exactly the argument indexes its callers pass, and that chosen form
 * resources hold image lists and icons. The properties are gathered once by reflection and reused
 * for the template lookups. Each template is both scanned for placeholder indexes and actually
 * formatted, so a broken brace sequence fails as well as a wrong count. Form resources are read
 * through separate ResourceManagers built from the form name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Xunit;

namespace MinoVel.Tests
{
	public class ResourcesTests
	{
		// Templates by the number of arguments their callers in src/ fill (string.Format, AppendFormat,
		// the labelled format providers and iGrid format strings).
		private static readonly Dictionary<int, string> TemplatesByArgumentCount = new Dictionary<int, string>
		{
			{ 1, "AboutBox_CopyrightTemplate AboutBox_VersionTemplate AuthorAnonymizer_FinalReport_ErrorTpl "
				+ "AuthorAnonymizer_Prompt_ProfileExists AuthorAnonymizer_StepTitle_FilesOptions "
				+ "BatchTool_Message_SingleDocumentProcessingResults_OperationFailed_Tpl BatchTool_ScopeTemplate "
				+ "BatchTool_StepSelector_NoMoreStepsAllowed BatchTool_Warning_InvalidStepConfiguration "
				+ "BatchTool_Warning_LicensesRequired DtpTools_SelectionTools_CommandDlg_HotKeyBoundToAnotherCmd_Tpl "
				+ "DtpTools_SelectionTools_CommandDlg_WordHotKeyBinding_Tpl DtpTools_SelectionTools_CommandTooltip_Desc_Tpl "
				+ "DtpTools_SelectionTools_CommandTooltip_Hotkey_Tpl DtpTools_SelectionTools_CommandUndo_Tpl "
				+ "DtpTools_SelectionTools_Prompt_DeletedBookmarkCount DtpTools_SelectionTools_Prompt_FieldsConvertedToText "
				+ "DtpTools_SelectionTools_Prompt_HyperlinksConvertedToText "
				+ "DtpTools_SelectionTools_Prompt_ListItemsConvertedToText DtpTools_SelectionTools_Prompt_RemoveOneCommand "
				+ "DtpTools_SelectionTools_Prompt_TextboxesMovedToBody DtpTools_SelectionTools_Prompt_TocsConvertedToText "
				+ "DtpTools_SelectionTools_Warning_HotKeyBoundToAnotherCmd FindReplace_ListEditor_ErrorTemplate_Loading "
				+ "Formatting_Font_AsianFontName_Format Formatting_Font_Color_Format Formatting_Font_EmphasisMark_Format "
				+ "Formatting_Font_FontName_Format Formatting_Font_Kerning_Format_Other Formatting_Font_Ligatures_Format "
				+ "Formatting_Font_NumberForms_Format Formatting_Font_NumberSpacing_Format Formatting_Font_Scaling_Format "
				+ "Formatting_Font_Size_Format Formatting_Font_Style_Format Formatting_Font_StylisticSets_Format "
				+ "Formatting_Font_UnderlineColor_Format Formatting_Font_UnderlineStyle_Format Formatting_Para_Alignment_Format "
				+ "Formatting_Para_AsianTextAlignment_Format Formatting_Para_LeftIndent_Format "
				+ "Formatting_Para_OutlineLevel_Format Formatting_Para_OutlineLevel_Option_Level "
				+ "Formatting_Para_RightIndent_Format Formatting_Para_SpacingAfter_Format Formatting_Para_SpacingBefore_Format "
				+ "Formatting_Para_TightWrap_Format HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithExactIndex "
				+ "LicenseCheck_Status_CheckingLicense LicenseCheck_Status_StartingTrial "
				+ "ListImportExportPrompt_ReadOnlyListTemplate MultipleReplace_ProcessingReport_All_ProcessedCount "
				+ "MultipleReplace_ProcessingReport_Format_All_AllSuccess "
				+ "MultipleReplace_ProcessingReport_Format_Selected_AllSuccess "
				+ "MultipleReplace_ProcessingReport_Format_TotalErrors MultipleReplace_ProcessingReport_Format_TotalRangeMismatch "
				+ "MultipleReplace_ProcessingReport_Format_TotalUpdated MultipleReplace_ProcessingReport_Replace_All_AllSuccess "
				+ "MultipleReplace_ProcessingReport_Replace_Selected_AllSuccess "
				+ "MultipleReplace_ProcessingReport_Replace_TotalErrors "
				+ "MultipleReplace_ProcessingReport_Replace_TotalRangeMismatch "
				+ "MultipleReplace_ProcessingReport_Replace_TotalUpdated MultipleReplace_ProcessingReport_Selected_ProcessedCount "
				+ "MultipleReplace_ProcessingReport_TotalSkipped MultipleReplace_ProcessingReport_TotalSkippedFieldOverlap "
				+ "MultipleReplace_Notification_FindAllSuccess_Count "
				+ "MultipleReplace_SearchOptions_RegexCapturingGroup MultipleReplace_SearchOptions_RegexNoCapturingGroup "
				+ "MultipleReplace_SearchOptions_TextWildcards "
				+ "PreFlightChecker_Results_RowHeights_PartiallyInvisibleUncheckables_Description_Tpl "
				+ "PreFlightChecker_Results_RowHeights_PartiallyInvisible_Description_Tpl "
				+ "PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncertainTpl "
				+ "PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_UncheckableTpl "
				+ "PreFlightChecker_Results_VarPara_Desc_Color PreFlightChecker_Results_VarPara_Desc_Name "
				+ "PreFlightChecker_Results_VarPara_Desc_Size PreFlightChecker_Results_VarPara_FontSizeNoFontNameTpl "
				+ "PreflightChecker_Check_MatchDescription_RedundantBookmark PreflightChecker_ProcessingReport_AllSuccess "
				+ "PreflightChecker_ProcessingReport_BookmarksNotDeleted PreflightChecker_ProcessingReport_ProcessedCount "
				+ "PreflightChecker_ProcessingReport_TotalErrors PreflightChecker_ProcessingReport_TotalRangeMismatch "
				+ "PreflightChecker_ProcessingReport_TotalSkipped PreflightChecker_ProcessingReport_TotalSkippedFieldOverlap "
				+ "PreflightChecker_ProcessingReport_TotalUpdated PreflightChecker_Tpl_ReadonlyProfile "
				+ "PreflightChecker_Tpl_WithoutType PreflightChecker_Tpl_WithoutType_ReadonlyProfile Symbolizer_ProfileMgr_Title "
				+ "Symbolizer_PhraseAdd_CurrentProfileTpl Symbolizer_ProcessingReport_Correct_AllSuccess "
				+ "Symbolizer_ProcessingReport_Correct_TotalErrors Symbolizer_ProcessingReport_Correct_TotalRangeMismatch "
				+ "Symbolizer_ProcessingReport_Correct_TotalUpdated Symbolizer_ProcessingReport_Highlight_AllSuccess "
				+ "Symbolizer_ProcessingReport_Highlight_TotalErrors Symbolizer_ProcessingReport_Highlight_TotalRangeMismatch "
				+ "Symbolizer_ProcessingReport_Highlight_TotalUpdated Symbolizer_ProcessingReport_ProcessedCount "
				+ "Symbolizer_ProcessingReport_TotalSkipped Symbolizer_ProcessingReport_TotalSkippedFieldOverlap "
				+ "Symbolizer_ProfileNameTpl Symbolizer_ProfileNameTpl_Builtin Symbolizer_RuleOption_NbspReplacePhrase_NBSP_Tpl "
				+ "Symbolizer_RuleOption_NbspReplacePhrase_RegularSpaces_Tpl Symbolizer_RuleOption_SymbolFractionSign_Tpl "
				+ "Symbolizer_RuleOption_UseText Symbolizer_Rule_MatchDescription_EngNbspGlueDayMonth_Tpl "
				+ "Symbolizer_Rule_MatchDescription_FractionSymbol_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_ExcessiveSpaces_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesAfterPunct_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesBeforePunct_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndLine_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesEndPara_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartLine_Tpl "
				+ "Symbolizer_Rule_MatchDescription_GlobalReplaceExcessiveSpaces_SpacesStartPara_Tpl "
				+ "Symbolizer_Rule_MatchDescription_InsertSpacesAfter Symbolizer_Rule_MatchDescription_InsertSpacesBefore "
				+ "Symbolizer_Rule_MatchDescription_Letter_Tpl Symbolizer_Rule_MatchDescription_NbspAfterText_Tpl "
				+ "Symbolizer_Rule_MatchDescription_NbspBeforeText_Tpl Symbolizer_Rule_MatchDescription_NbspInsidePhrase_Tpl "
				+ "Symbolizer_Rule_MatchDescription_NbspNumberedNoun_Tpl Symbolizer_Rule_MatchDescription_NbspTitle_Tpl "
				+ "Symbolizer_Rule_MatchDescription_RusNbspGlueDayMonth_Tpl Symbolizer_Rule_MatchDescription_SymbolDegreeSign "
				+ "Symbolizer_Rule_MatchDescription_Uom_Tpl TabEditingSettings_Option_ClearAll "
				+ "TabEditingSettings_Option_SetTabDefaults Troubleshooter_Details_Template_Context "
				+ "Troubleshooter_Details_Template_SystemId _Exception_Details_Template _Exception_Message_Template "
				+ "_ProfilePanel_RemoveProfile _Std_Message_ListExportError _Std_Message_ListSaveError "
				+ "_Std_Message_ProcessedItemCount _Std_Progress_ProcessingDocument _Std_Prompt_RemoveItems " },
			{ 2, "AuthorAnonymizer_FinalReport_File AuthorAnonymizer_Prompt_ProfileDeleteError BatchTool_StepTitleTemplate "
				+ "DtpTools_SelectionTools_CommandsCopiedPartially Formatting_Font_Position_Format_Other "
				+ "Formatting_Font_Spacing_Format_Other HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithHeader "
				+ "HideUnhide_TableOptions_ColumnKind_Specific_Tpl_ColWithIndexRange "
				+ "MultipleReplace_SearchOptions_TextNonWildcards PreFlightChecker_Results_RowHeights_Description_Standard_Tpl "
				+ "PreFlightChecker_Results_RowHeights_PartiallyInvisible_Tooltip_LineTpl "
				+ "PreFlightChecker_Results_VarPara_Desc_NameAndColor PreFlightChecker_Results_VarPara_Desc_SizeAndColor "
				+ "PreFlightChecker_Results_VarPara_Desc_SizeAndName PreflightChecker_Tpl_WithType "
				+ "PreflightChecker_Tpl_WithType_ReadonlyProfile Symbolizer_Rule_MatchDescription_NbspReplacePhrase_Tpl "
				+ "Symbolizer_Rule_MatchDescription_TextReplacement_Tpl Troubleshooter_Details_Template_Time " },
			{ 3, "BatchTool_Message_SingleDocumentProcessingResults_StepTemplate "
				+ "PreFlightChecker_Results_RowHeights_Description_PartiallyInvisible_Tpl "
				+ "PreFlightChecker_Results_VarPara_Desc_All _Std_Progress_ProcessingMultipleDocuments " },
			{ 4, "TabEditingSettings_CustomTabStop_Format " },
		};

		[Fact]
		public void ResourcesLoadUnderMonoAndTemplatesTakeTheirCallersArguments()
		{
			// Takes static properties of any visibility and drops ResourceManager and Culture, so
			// every remaining property is read as a value below.
			var properties = typeof(MinoVel.Properties.Resources)
				.GetProperties(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
				.Where(p => p.Name != "ResourceManager" && p.Name != "Culture")
				.ToList();
			// Without a lower bound, a reflection call that found no properties would let the null
			// check below pass on an empty list; the message reports the actual count.
			Assert.True(properties.Count > 2400, "properties: " + properties.Count);

			// GetValue(null) works because the properties are static; a resource that fails to
			// load shows as null, and its name goes into the failure message.
			var missing = properties.Where(p => p.GetValue(null) == null).Select(p => p.Name).ToList();
			Assert.True(missing.Count == 0, "null: " + string.Join(", ", missing));

			// Each key is the argument count, and its value is a space-separated list of property
			// names.
			foreach (var pair in TemplatesByArgumentCount)
			{
				// RemoveEmptyEntries drops the empty piece that the trailing space of each list
				// would otherwise give.
				foreach (var name in pair.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					// Single throws if a listed name has no matching property, so a renamed or
					// removed resource fails the test here.
					var template = (string)properties.Single(p => p.Name == name).GetValue(null);
					// Collects the distinct numbers after each opening brace, so "{0:N2}" and
					// "{0}" both count as index 0.
					var used = Regex.Matches(template, @"\{(\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).Distinct();
					// The sorted indexes must be exactly 0 to n-1: with n = 2, a template using
					// {0} and {1} passes, while one using only {1}, or {0}, {1} and {2}, fails.
					Assert.True(used.OrderBy(i => i).SequenceEqual(Enumerable.Range(0, pair.Key)), name + ": " + template);
					// Formats with n boxed integers under the invariant culture; a malformed
					// placeholder throws a FormatException here even when the index check passed.
					string.Format(CultureInfo.InvariantCulture, template, Enumerable.Repeat((object)1, pair.Key).ToArray());
				}
			}

			// The values that forms ask their ComponentResourceManager for.
			var assembly = typeof(MinoVel.Properties.Resources).Assembly;
			// Each entry is "form key count": the form name, the resource key or "-", and the
			// expected image count, which icon and "-" entries leave at an unused 0.
			foreach (var entry in new[] { "AddinModule imageList1.ImageStream 11", "BatchTool imageList1.ImageStream 3",
				"BatchToolResults imageList1.ImageStream 5", "BatchToolResultsDlg imageList1.ImageStream 5",
				"BatchTool $this.Icon 0", "AuthorAnonymizerDlg $this.Icon 0", "WordSymbolizerCtlOptionDlg - 0" })
			{
				var parts = entry.Split(' ');
				// The base name must match an embedded .resources name in the assembly, or the
				// lookups below throw MissingManifestResourceException.
				var manager = new ResourceManager("MinoVel." + parts[0], assembly);
				if (parts[1] == "-")
				{
					// For "-", only checks that a resource set exists; tryParents falls back to
					// the neutral resources when the current UI culture has none.
					Assert.NotNull(manager.GetResourceSet(CultureInfo.CurrentUICulture, true, true));
					continue;
				}
				// GetObject returns null for a missing key, and null then fails the Icon check
				// below.
				var value = manager.GetObject(parts[1]);
				// Image lists are stored as an ImageListStreamer, which must be loaded into an
				// ImageList before its images can be counted.
				if (value is ImageListStreamer stream)
				{
					using (var list = new ImageList())
					{
						// Assigning ImageStream loads the images; for "BatchTool
						// imageList1.ImageStream 3" the list must then hold 3.
						list.ImageStream = stream;
						Assert.Equal(int.Parse(parts[2]), list.Images.Count);
					}
				}
				else
				{
					// Every entry that is not an image list must be an Icon, which covers the
					// $this.Icon form icons.
					Assert.IsType<Icon>(value);
				}
			}
		}
	}
}
