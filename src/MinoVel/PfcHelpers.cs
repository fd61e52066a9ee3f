/*
 * Manages pre-flight checker profiles and their per-check settings for a Word add-in. It finds and
 * loads profile files from a per-user folder, sorts and labels profiles for the UI, and supplies
 * the built-in default for each check's options. It also copies check settings and check order
 * from one profile to another, and collects the bookmark names that parsed Word fields refer to.
 * The static _defaultChecksOrder array is the master list of checks. GetAvailableChecks,
 * FixChecksOrder and CopyChecksOrder all read it, so every profile's order list ends up holding
 * each check in that array.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Office.Interop.Word;

using JaldeNia.IO;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
	static class PfcHelpers
	{
		/// <summary>
		/// Public const, so its value is compiled into every assembly that references it; changing
		/// it needs those callers rebuilt.
		/// </summary>
		public const int ResultListHeight = 250;
		/// <summary>
		/// A fixed set of punctuation characters, held as one string. Like the const above, its
		/// value is copied into referencing assemblies at compile time.
		/// </summary>
		public const string NoteShiftPunctuationCharacters = ";:,.!?…";

		/// <summary>
		/// Name of the per-user subfolder that holds profile files. GetProfileFolderPath passes it
		/// to AppHelpers, and GetAllProfiles lists files from that location.
		/// </summary>
		private static readonly string ProfileFolderName = "Pre-flight Checker Profiles";

		/// <summary>
		/// An explicit FileName always wins. Only when it is null or empty is a name built from the
		/// profile name plus the fixed extension, e.g. Name "Legal" gives "Legal.xml". The profile
		/// name is used as is, with no check for characters that are invalid in file names.
		/// </summary>
		public static string GetProfileFileName(PfcProfile profile)
		{
			if(profile == null)
				throw new ArgumentNullException("profile");
			
			if(!String.IsNullOrEmpty(profile.FileName))
				return profile.FileName;

			return profile.Name + "." + PfcHelpers.GetProfileFileExtension();
		}

		/// <summary>
		/// Comparison for sorting, where built-in and read-only profiles count as one group. When
		/// both profiles are in that group they are ordered by name, with null or empty names
		/// first. When only one is in the group, that one sorts first. Two user profiles compare as
		/// 0, so their relative order depends on the sort algorithm. Null arguments are not guarded
		/// and throw NullReferenceException on the first property access.
		/// </summary>
		public static int CompareProfileNames(PfcProfile profile1, PfcProfile profile2)
		{
			if(profile1.IsBuiltIn || profile1.Readonly)
			{
				if(profile2.IsBuiltIn || profile2.Readonly)
				{
					if(String.IsNullOrEmpty(profile1.Name))
					{
						if(String.IsNullOrEmpty(profile2.Name))
							return 0;
						else
							return -1;
					}
					if(String.IsNullOrEmpty(profile2.Name))
						return 1;

					// Invariant-culture comparison is culture-aware but case-sensitive, and gives
					// the same order on every machine locale.
					return String.Compare(profile1.Name, profile2.Name, StringComparison.InvariantCulture);
				}
			}
			
			// Reached when profile1 is in the read-only group but profile2 is not, or when
			// profile1 is not in that group at all. For example, built-in versus user returns -1
			// here, and user versus built-in returns 1 on the next check.
			if(profile1.IsBuiltIn || profile1.Readonly)
				return -1;

			if(profile2.IsBuiltIn || profile2.Readonly)
				return 1;

			return 0;
		}

		/// <summary>
		/// Builds the label shown for a profile. For the panel selector, the result depends on
		/// read-only status and type: PreCat and PreDelivery profiles get a type abbreviation
		/// through the "WithType" templates, and every other type uses the "WithoutType" templates.
		/// Elsewhere, only read-only or built-in profiles are wrapped in a template, and user
		/// profiles show their bare name.
		/// </summary>
		public static string GetProfileUiDescription(PfcProfile profile, bool forPanelSelector = false)
		{
			if(profile == null)
				throw new ArgumentNullException("profile");

			if(forPanelSelector)
			{
				if(profile.IsBuiltIn || profile.Readonly)
				{
					switch(profile.Type)
					{
						case PfcProfileType.PreCat:
							return String.Format(Properties.Resources.PreflightChecker_Tpl_WithType_ReadonlyProfile, profile.Name, Properties.Resources.PreflightChecker_TypeAbbr_PreCAT);
						case PfcProfileType.PreDelivery:
							return String.Format(Properties.Resources.PreflightChecker_Tpl_WithType_ReadonlyProfile, profile.Name, Properties.Resources.PreflightChecker_TypeAbbr_PreDelivery);
						default:
							return String.Format(Properties.Resources.PreflightChecker_Tpl_WithoutType_ReadonlyProfile, profile.Name);
					}
				}
				else
				{
					switch(profile.Type)
					{
						case PfcProfileType.PreCat:
							return String.Format(Properties.Resources.PreflightChecker_Tpl_WithType, profile.Name, Properties.Resources.PreflightChecker_TypeAbbr_PreCAT);
						case PfcProfileType.PreDelivery:
							return String.Format(Properties.Resources.PreflightChecker_Tpl_WithType, profile.Name, Properties.Resources.PreflightChecker_TypeAbbr_PreDelivery);
						default:
							return String.Format(Properties.Resources.PreflightChecker_Tpl_WithoutType, profile.Name);
					}
				}
			}
			else
			{
				if(profile.IsBuiltIn || profile.Readonly)
					return String.Format(Properties.Resources.PreflightChecker_Tpl_ReadonlyProfile, profile.Name);
				else
					return profile.Name;
			}
		}

		/// <summary>
		/// Type assigned when a profile has no specific type, e.g. a newly created one.
		/// </summary>
		public static PfcProfileType GetDefaultProfileType()
		{
			return PfcProfileType.Other;
		}

		/// <summary>
		/// Loads every profile file with the profile extension from the profile folder. A single
		/// reader instance is reused by resetting FilePath before each Read. Results that are null
		/// or not a PfcProfile are skipped silently. A null or empty file list gives an empty list,
		/// so the result is never null. Exceptions thrown by Read are not caught here.
		/// </summary>
		public static List<PfcProfile> GetAllProfiles()
		{
			List<string> filePaths = FileFolderHelpers.GetDirectoryFilesSimple(PfcHelpers.GetProfileFolderPath(), PfcHelpers.GetProfileFileExtension());

			List<PfcProfile> outputProfiles = new List<PfcProfile>();
			if(filePaths != null && filePaths.Count > 0)
			{
				PfcProfileReaderWriter profileReader = new PfcProfileReaderWriter();
				foreach(string filePath in filePaths)
				{
					profileReader.FilePath = filePath;

					PfcProfile outputProfile = profileReader.Read() as PfcProfile;
					if(outputProfile != null)
						outputProfiles.Add(outputProfile);
				}
			}

			return outputProfiles;
		}

		/// <summary>
		/// Returns the shared static array itself, typed as IEnumerable, in the default check
		/// order.
		/// </summary>
		public static IEnumerable<PfcCheckType> GetAvailableChecks()
		{
			return _defaultChecksOrder;
		}

		/// <summary>
		/// Wraps the localized default name in brackets with inner spaces, e.g. a resource value
		/// "Default" becomes "[ Default ]".
		/// </summary>
		public static string GetDefaultProfileTitle()
		{
			return "[ " + Properties.Resources._DefaultProfileName + " ]";
		}

		/// <summary>
		/// Makes sure a profile's check order names every check known to this class. A null list is
		/// replaced, and an empty list receives the full default order. Otherwise the user's
		/// existing order is kept, and only the missing checks are appended at the end in default
		/// order. Duplicates and entries not found in the default array are left in place.
		/// </summary>
		public static void FixChecksOrder(PfcProfile profile)
		{
			if(profile == null)
				throw new ArgumentNullException("profile");

			if(profile.ChecksOrder == null)
				profile.ChecksOrder = new List<PfcCheckType>(_defaultChecksOrder.Length);
			if(profile.ChecksOrder.Count == 0)
			{
				profile.ChecksOrder.AddRange(_defaultChecksOrder);
				return;
			}

			// *** Fix in case we add more checks in the future ***
			bool needFix = false;
			// One flag per entry of _defaultChecksOrder, recording its presence before anything is
			// appended. For example, with ChecksOrder [RowHeights, TabCharacters], only those two
			// flags are true, and the other eleven checks are appended in default order.
			bool[] checkAvailability = new bool[_defaultChecksOrder.Length];
			for(int index=0; index<_defaultChecksOrder.Length; index++)
			{
				bool contains = profile.ChecksOrder.Contains(_defaultChecksOrder[index]);

				checkAvailability[index] = contains;
				if(!contains)
					needFix = true;
			}
			if(needFix)
			{
				for(int index=0; index<_defaultChecksOrder.Length; index++)
				{
					if(!checkAvailability[index])
						profile.ChecksOrder.Add(_defaultChecksOrder[index]);
				}
			}
		}

		/// <summary>
		/// Asks AppHelpers for the per-user folder path for the profile subfolder; GetAllProfiles
		/// lists files from here.
		/// </summary>
		public static string GetProfileFolderPath()
		{
			return AppHelpers.GetUserFolderPath(ProfileFolderName);
		}

		/// <summary>
		/// Returned without a leading dot; GetProfileFileName adds the dot itself.
		/// </summary>
		public static string GetProfileFileExtension()
		{
			return "xml";
		}

		/// <summary>
		/// True for exactly four check types: tabs, zero-width non-joiners, zero-width spaces and
		/// excessive spaces. Every other value, including undefined ones, gives false.
		/// </summary>
		public static bool IsProtectableMatch(PfcCheckType checkType)
		{
			return (checkType == PfcCheckType.TabCharacters		||
					checkType == PfcCheckType.ZeroWidthNonJoiners ||
					checkType == PfcCheckType.ZeroWidthSpaces ||
					checkType == PfcCheckType.ExcessiveSpaces);
		}

		/// <summary>
		/// Inverse test: false only for hidden text, highlighted text, optional hyphens and
		/// redundant bookmarks. Every other value, including undefined ones, gives true.
		/// </summary>
		public static bool IsNormalProcessableMatch(PfcCheckType checkType)
		{
			return !(checkType == PfcCheckType.HiddenText ||
					 checkType == PfcCheckType.HighlightedText ||
					 checkType == PfcCheckType.OptionalHyphens ||
					 checkType == PfcCheckType.RedundantBookmarks);
		}

		/// <summary>
		/// Default getters for each check's options start here. Each returns a fixed value that a
		/// new or reset profile can use.
		/// </summary>
		public static PfcDefaultTabAction GetTabsCheckDefaultAction()
		{
			return PfcDefaultTabAction.ReplaceOrRemove;
		}

		/// <summary>
		/// Highlight colours are stored as the int value of Word's WdColorIndex, not as RGB, so
		/// they must be cast back to WdColorIndex before being applied.
		/// </summary>
		public static int GetTabsCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdBrightGreen;
		}

		public static bool GetTabsCheckDefaultUncheckAll()
		{
			return true;
		}

		public static PfcDefaultZwnjAction GetZwnjCheckDefaultAction()
		{
			return PfcDefaultZwnjAction.Remove;
		}

		public static int GetZwnjCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdYellow;
		}

		public static bool GetZwnjCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultZwspAction GetZwspCheckDefaultAction()
		{
			return PfcDefaultZwspAction.Remove;
		}

		public static int GetZwspCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdYellow;
		}

		public static bool GetZwspCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultHiddenTextAction GetHiddenTextCheckDefaultAction()
		{
			return PfcDefaultHiddenTextAction.Ignore;
		}

		public static int GetHiddenTextCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdYellow;
		}

		public static bool GetHiddenTextCheckDefaultShowList()
		{
			return false;
		}

		public static PfcDefaultHighlightedTextAction GetHighlightedTextCheckDefaultAction()
		{
			return PfcDefaultHighlightedTextAction.Ignore;
		}

		public static bool GetHighlightedTextCheckDefaultShowList()
		{
			return false;
		}

		public static PfcDefaultHyphenAction GetOptionalHyphensCheckDefaultAction()
		{
			return PfcDefaultHyphenAction.Remove;
		}

		public static bool GetOptionalHyphensCheckDefaultShowList()
		{
			return false;
		}

		public static PfcDefaultRedundantBookmarkAction GetRedundantBookmarkCheckDefaultAction()
		{
			return PfcDefaultRedundantBookmarkAction.Remove;
		}

		/// <summary>
		/// A flags value: both stray and unreferenced bookmarks are selected by default, while TOC
		/// bookmarks are not.
		/// </summary>
		public static PfcRedundantBookmarkTypes GetRedundantBookmarkCheckDefaultBookmarkTypes()
		{
			return PfcRedundantBookmarkTypes.StrayBookmarks | PfcRedundantBookmarkTypes.UnreferencedBookmarks;
		}

		public static bool GetRedundantBookmarkCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultVarParasAction GetVarParasCheckDefaultAction()
		{
			return PfcDefaultVarParasAction.Highlight;
		}

		public static int GetVarParasCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdDarkYellow;
		}

		public static PfcFontSizeNormalization GetVarParasCheckDefaultFontSizeNormalization()
		{
			// Default tolerance for font-size differences: the three-point option out of the point
			// and percent choices listed in GetFontSizeNormalizationOptionDescription.
			return PfcFontSizeNormalization.NormalizeThreePointDiff;
		}

		public static bool GetVarParasCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultFalseTocAction GetFalseTocsCheckDefaultAction()
		{
			return PfcDefaultFalseTocAction.ConvertToText;
		}

		public static int GetFalseTocsCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdTurquoise;
		}

		public static bool GetFalseTocsCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultFootnoteShiftBeforeAction GetFootnoteShiftBeforeCheckDefaultAction()
		{
			return PfcDefaultFootnoteShiftBeforeAction.Shift;
		}

		public static int GetFootnoteShiftBeforeCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdTurquoise;
		}

		public static bool GetFootnoteShiftBeforeCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultFootnoteShiftAfterAction GetFootnoteShiftAfterCheckDefaultAction()
		{
			return PfcDefaultFootnoteShiftAfterAction.Shift;
		}

		public static int GetFootnoteShiftAfterCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdTurquoise;
		}

		public static bool GetFootnoteShiftAfterCheckDefaultUncheckAll()
		{
			return false;
		}

		public static bool GetSpacesCheckDefaultIndentFirstLine()
		{
			return false;
		}

		public static bool GetSpacesCheckDefaultRemoveAtStartEnd()
		{
			return true;
		}

		public static bool GetSpacesCheckDefaultRemoveBeforePunctuation()
		{
			return true;
		}

		/// <summary>
		/// Default characters for the option that removes spaces before punctuation, held as one
		/// string with no separators.
		/// </summary>
		public static string GetSpacesCheckDefaultRemoveBeforePunctuationChars()
		{
			return ")],.?!;:»…";
		}

		public static bool GetSpacesCheckDefaultRemoveAfterPunctuation()
		{
			return true;
		}

		/// <summary>
		/// Default characters for the option that removes spaces after punctuation, held as one
		/// string with no separators.
		/// </summary>
		public static string GetSpacesCheckDefaultRemoveAfterPunctuationChars()
		{
			return "([¡¿«";
		}

		public static bool GetSpacesCheckDefaultUncheckAll()
		{
			return false;
		}

		public static PfcDefaultRowHeightAction GetRowHeightsCheckDefaultAction()
		{
			return PfcDefaultRowHeightAction.AutoHeight;
		}

		public static int GetRowHeightsCheckDefaultHighlightColor()
		{
			return (int)WdColorIndex.wdYellow;
		}

		public static PfcDefaultRowHeightScope GetRowHeightsCheckDefaultRowScope()
		{
			return PfcDefaultRowHeightScope.FixedHeight;
		}

		public static bool GetRowHeightsCheckDefaultUncheckAll()
		{
			return false;
		}

		/// <summary>
		/// Copies the settings of all thirteen checks, the same list as _defaultChecksOrder, one
		/// check at a time. A new check type must be added here as well, or its settings will not
		/// be copied. Check order is not copied; that is CopyChecksOrder's job.
		/// </summary>
		public static void CopyProfileChecks(PfcProfile sourceProfile, PfcProfile targetProfile)
		{
			if(sourceProfile == null)
				throw new ArgumentNullException("sourceProfile");
			if(targetProfile == null)
				throw new ArgumentNullException("targetProfile");

			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.TabCharacters);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.ZeroWidthNonJoiners);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.ZeroWidthSpaces);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.HiddenText);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.HighlightedText);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.OptionalHyphens);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.ParagraphFormatVariations);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.FalseTocs);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.ExcessiveSpaces);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.RedundantBookmarks);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.RowHeights);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.FootnoteShiftBeforePunctuation);
			PfcHelpers.CopyProfileCheckSettings(sourceProfile, targetProfile, PfcCheckType.FootnoteShiftAfterPunctuation);
		}

		/// <summary>
		/// Gives the target its own new list rather than sharing the source's list, so later edits
		/// to one profile do not affect the other. A null or empty source order gives the full
		/// default order. Otherwise the source order is copied and then completed by
		/// FixChecksOrder.
		/// </summary>
		public static void CopyChecksOrder(PfcProfile sourceProfile, PfcProfile targetProfile)
		{
			if(sourceProfile == null)
				throw new ArgumentNullException("sourceProfile");
			if(targetProfile == null)
				throw new ArgumentNullException("targetProfile");

			if(sourceProfile.ChecksOrder == null || sourceProfile.ChecksOrder.Count == 0)
			{
				targetProfile.ChecksOrder = new List<PfcCheckType>(_defaultChecksOrder.Length);
				targetProfile.ChecksOrder.AddRange(_defaultChecksOrder);
			}
			else
			{
				targetProfile.ChecksOrder = new List<PfcCheckType>(sourceProfile.ChecksOrder.Count);
				targetProfile.ChecksOrder.AddRange(sourceProfile.ChecksOrder);

				PfcHelpers.FixChecksOrder(targetProfile);
			}
		}

		/// <summary>
		/// Rejects values that are not defined in PfcCheckType. When the source has no settings for
		/// the check, the target is left unchanged, not cleared. Otherwise the target gets a new
		/// PfcCheckSettings object carrying IsActive and a clone of Parameters.
		/// </summary>
		public static void CopyProfileCheckSettings(PfcProfile sourceProfile, PfcProfile targetProfile, PfcCheckType checkType)
		{
			if(sourceProfile == null)
				throw new ArgumentNullException("sourceProfile");
			if(targetProfile == null)
				throw new ArgumentNullException("targetProfile");
			if(!Enum.IsDefined(typeof(PfcCheckType), checkType))
				throw new ArgumentOutOfRangeException("checkType");

			PfcCheckSettings sourceCheckSettings = sourceProfile.GetCheckSettings(checkType);
			if(sourceCheckSettings != null)
			{
				PfcCheckSettings newCheckSettings = new PfcCheckSettings();
				newCheckSettings.IsActive = sourceCheckSettings.IsActive;
				// Parameters must implement ICloneable, or the cast throws InvalidCastException.
				// If Parameters is null the cast yields null, and calling Clone then throws
				// NullReferenceException. How deep the copy goes depends on each parameters type's
				// Clone.
				newCheckSettings.Parameters = ((ICloneable)sourceCheckSettings.Parameters).Clone();

				targetProfile.SetCheckSettings(checkType, newCheckSettings);
			}
		}

		/// <summary>
		/// Adds to referencedBookmarks each name from the field code that is also in allBookmarks.
		/// Names are matched with the comparer of the allBookmarks set. Duplicate additions are
		/// ignored by the HashSet. parsedField itself is not null-checked, and a null value throws
		/// when Elements is read.
		/// </summary>
		public static void ExtractReferencedBookmarksFromParsedField(WordFieldElementField parsedField, WdFieldType fieldType, HashSet<string> allBookmarks, HashSet<string> referencedBookmarks)
		{
			if(allBookmarks == null)
				throw new ArgumentNullException("allBookmarks");
			if(referencedBookmarks == null)
				throw new ArgumentNullException("referencedBookmarks");

			if(parsedField.Elements != null)
			{
				if(fieldType == WdFieldType.wdFieldHyperlink)
				{
					// HYPERLINK field references a bookmark through the "\\l" switch in the form of:
					//	{ HYPERLINK \l "first_bookmark" }
					// We're looking for said switch and then grab subsequent argument.
					foreach(IWordFieldCodeElement fieldElement in parsedField.Elements)
					{
						if(fieldElement.Type == WordFieldElementType.ParameterizedSwitch)
						{
							WordFieldElementParameterizedSwitch tocSwitch = fieldElement as WordFieldElementParameterizedSwitch;
							// The switch name is compared case-insensitively, so both \l and \L
							// match. Only a simple argument is accepted; any other argument type
							// is skipped.
							if(tocSwitch != null && String.Equals(tocSwitch.Name, "l", StringComparison.OrdinalIgnoreCase) &&
								tocSwitch.Argument != null && tocSwitch.Argument.Type == WordFieldElementType.SimpleArgument)
							{
								WordFieldElementSimpleArgument tocSwitchArg = tocSwitch.Argument as WordFieldElementSimpleArgument;
								if(tocSwitchArg != null)
								{
									// Quoted arguments are unquoted first, so { HYPERLINK \l
									// "intro" } is looked up as intro, not "intro" with the
									// quotes.
									string bookmarkStr = tocSwitchArg.IsQuoted ? StringHelpers.UnquoteDoubleQuotedString(tocSwitchArg.Text) : tocSwitchArg.Text;

									if(allBookmarks.Contains(bookmarkStr))
									{
										referencedBookmarks.Add(bookmarkStr);
									}
								}
							}
						}
					}
				}
				else
				{
					// For every other field type, any simple argument whose text equals a known
					// bookmark name counts as a reference, wherever it appears. For { REF chapter1
					// \h }, chapter1 is added if it is a bookmark. Switch arguments are not
					// examined in this branch.
					foreach(IWordFieldCodeElement fieldElement in parsedField.Elements)
					{
						if(fieldElement.Type == WordFieldElementType.SimpleArgument)
						{
							WordFieldElementSimpleArgument fieldElementSimpleArg = fieldElement as WordFieldElementSimpleArgument;
							if(fieldElementSimpleArg != null)
							{
								string bookmarkStr = fieldElementSimpleArg.IsQuoted ? StringHelpers.UnquoteDoubleQuotedString(fieldElementSimpleArg.Text) : fieldElementSimpleArg.Text;
								
								if(allBookmarks.Contains(bookmarkStr))
								{
									referencedBookmarks.Add(bookmarkStr);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True for nine Word field types. HYPERLINK is the one that
		/// ExtractReferencedBookmarksFromParsedField reads through its \l switch instead of its
		/// plain arguments.
		/// </summary>
		public static bool IsBookmarkReferencingFieldType(WdFieldType fieldType)
		{
			return fieldType == WdFieldType.wdFieldRef ||
					fieldType == WdFieldType.wdFieldPageRef ||
					fieldType == WdFieldType.wdFieldHyperlink ||
					fieldType == WdFieldType.wdFieldAsk ||
					fieldType == WdFieldType.wdFieldBarCode ||
					fieldType == WdFieldType.wdFieldGoToButton ||
					fieldType == WdFieldType.wdFieldNoteRef ||
					fieldType == WdFieldType.wdFieldSequence ||
					fieldType == WdFieldType.wdFieldSet;
		}

		/// <summary>
		/// Maps each of the thirteen check types to its localized title; any other value gives an
		/// empty string.
		/// </summary>
		public static string GetCheckTypeDescription(PfcCheckType checkType)
		{
			switch(checkType)
			{
				case PfcCheckType.TabCharacters:
					return Properties.Resources.PreflightChecker_CheckTitle_Tabs;
				case PfcCheckType.ZeroWidthNonJoiners:
					return Properties.Resources.PreflightChecker_CheckTitle_Zwnj;
				case PfcCheckType.ZeroWidthSpaces:
					return Properties.Resources.PreflightChecker_CheckTitle_Zwsp;
				case PfcCheckType.HiddenText:
					return Properties.Resources.PreflightChecker_CheckTitle_HiddenText;
				case PfcCheckType.HighlightedText:
					return Properties.Resources.PreflightChecker_CheckTitle_HighlightedText;
				case PfcCheckType.OptionalHyphens:
					return Properties.Resources.PreflightChecker_CheckTitle_OptionalHyphens;
				case PfcCheckType.ParagraphFormatVariations:
					return Properties.Resources.PreflightChecker_CheckTitle_VarParas;
				case PfcCheckType.FalseTocs:
					return Properties.Resources.PreflightChecker_CheckTitle_FalseTocs;
				case PfcCheckType.ExcessiveSpaces:
					return Properties.Resources.PreflightChecker_CheckTitle_ExcessiveSpaces;
				case PfcCheckType.RedundantBookmarks:
					return Properties.Resources.PreflightChecker_CheckTitle_RedundantBookmarks;
				case PfcCheckType.RowHeights:
					return Properties.Resources.PreflightChecker_CheckTitle_RowHeight;
				case PfcCheckType.FootnoteShiftBeforePunctuation:
					return Properties.Resources.PreflightChecker_CheckTitle_Footnotes_ShiftBefore;
				case PfcCheckType.FootnoteShiftAfterPunctuation:
					return Properties.Resources.PreflightChecker_CheckTitle_Footnotes_ShiftAfter;

				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// The action-description methods below share this shape. Actions common to several checks
		/// (Highlight, Ignore, Remove, Replace with space) reuse shared "Common" resources.
		/// Check-specific actions have their own resources. Any enum value without a case returns
		/// an empty string.
		/// </summary>
		public static string GetTabCheckActionDescription(PfcDefaultTabAction action)
		{
			switch(action)
			{
				case PfcDefaultTabAction.ReplaceOrRemove:
					return Properties.Resources.PreflightChecker_Settings_Tabs_Action_ReplaceOrRemove;
				case PfcDefaultTabAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultTabAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetZwnjCheckActionDescription(PfcDefaultZwnjAction action)
		{
			switch(action)
			{
				case PfcDefaultZwnjAction.Remove:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Remove;
				case PfcDefaultZwnjAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultZwnjAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetZwspCheckActionDescription(PfcDefaultZwspAction action)
		{
			switch(action)
			{
				case PfcDefaultZwspAction.Remove:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Remove;
				case PfcDefaultZwspAction.ReplaceWithSpace:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_ReplaceWithSpace;
				case PfcDefaultZwspAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultZwspAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetHiddenTextCheckActionDescription(PfcDefaultHiddenTextAction action)
		{
			switch(action)
			{
				case PfcDefaultHiddenTextAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;
				case PfcDefaultHiddenTextAction.Unhide:
					return Properties.Resources.PreflightChecker_Settings_HiddenText_Action_Unhide;
				case PfcDefaultHiddenTextAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;

				default:
					return String.Empty;
			}
		}

		public static string GetHighlightedTextCheckActionDescription(PfcDefaultHighlightedTextAction action)
		{
			switch(action)
			{
				case PfcDefaultHighlightedTextAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;
				case PfcDefaultHighlightedTextAction.ClearHighlight:
					return Properties.Resources.PreflightChecker_Settings_HighlightedText_Action_Unhighlight;

				default:
					return String.Empty;
			}
		}

		public static string GetOptionalHyphenCheckActionDescription(PfcDefaultHyphenAction action)
		{
			switch(action)
			{
				case PfcDefaultHyphenAction.Remove:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Remove;
				case PfcDefaultHyphenAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetVarParasCheckActionDescription(PfcDefaultVarParasAction action)
		{
			switch(action)
			{
				case PfcDefaultVarParasAction.NormalizeAll:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeAll;
				case PfcDefaultVarParasAction.NormalizeSizeAndFont:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeSizeAndFont;
				case PfcDefaultVarParasAction.NormalizeSizeAndColor:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeSizeAndColor;
				case PfcDefaultVarParasAction.NormalizeFontAndColor:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeFontAndColor;
				case PfcDefaultVarParasAction.NormalizeSize:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeSize;
				case PfcDefaultVarParasAction.NormalizeFont:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeFont;
				case PfcDefaultVarParasAction.NormalizeColor:
					return Properties.Resources.PreflightChecker_Settings_VarParas_Action_NormalizeColor;
				case PfcDefaultVarParasAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultVarParasAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetFalseTocCheckActionDescription(PfcDefaultFalseTocAction action)
		{
			switch(action)
			{
				case PfcDefaultFalseTocAction.ConvertToText:
					return Properties.Resources.PreflightChecker_Settings_FalseToc_Action_ConvertToText;
				case PfcDefaultFalseTocAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultFalseTocAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetRedundantBookmarkCheckActionDescription(PfcDefaultRedundantBookmarkAction action)
		{
			switch(action)
			{
				case PfcDefaultRedundantBookmarkAction.Remove:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Remove;
				case PfcDefaultRedundantBookmarkAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetFootnoteShiftBeforeCheckActionDescription(PfcDefaultFootnoteShiftBeforeAction action)
		{
			switch(action)
			{
				case PfcDefaultFootnoteShiftBeforeAction.Shift:
					return Properties.Resources.PreflightChecker_Settings_Footnotes_ShiftBefore_Action_Shift;
				case PfcDefaultFootnoteShiftBeforeAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultFootnoteShiftBeforeAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetFootnoteShiftAfterCheckActionDescription(PfcDefaultFootnoteShiftAfterAction action)
		{
			switch(action)
			{
				case PfcDefaultFootnoteShiftAfterAction.Shift:
					return Properties.Resources.PreflightChecker_Settings_Footnotes_ShiftAfter_Action_Shift;
				case PfcDefaultFootnoteShiftAfterAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultFootnoteShiftAfterAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		public static string GetRowHeightCheckActionDescription(PfcDefaultRowHeightAction action)
		{
			switch(action)
			{
				case PfcDefaultRowHeightAction.FixedHeightToMinHeight:
					return Properties.Resources.PreflightChecker_Settings_RowHeight_Action_FixedToMinHeight;
				case PfcDefaultRowHeightAction.AutoHeight:
					return Properties.Resources.PreflightChecker_Settings_RowHeight_Action_AutoHeight;
				case PfcDefaultRowHeightAction.Highlight:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Highlight;
				case PfcDefaultRowHeightAction.Ignore:
					return Properties.Resources.PreflightChecker_Settings_Common_Action_Ignore;

				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Joins the labels of the set flags with ", " in a fixed order: unreferenced, then TOC,
		/// then stray, whatever order the flags were combined in. For example, the default
		/// StrayBookmarks | UnreferencedBookmarks gives "&lt;unreferenced&gt;, &lt;stray&gt;". A
		/// value with none of the three flags gives an empty string.
		/// </summary>
		public static string GetRedundantBookmarkTypeDescription(PfcRedundantBookmarkTypes types)
		{
			string retVal = String.Empty;
			string commaSep = ", ";
			
			if((types & PfcRedundantBookmarkTypes.UnreferencedBookmarks) == PfcRedundantBookmarkTypes.UnreferencedBookmarks)
			{
				// The separator is added only once retVal already holds text, so the first label
				// has no leading comma.
				retVal += (retVal == String.Empty ? "" : commaSep) + Properties.Resources.PreflightChecker_Settings_RedundantBookmarks_Type_Unreferenced;
			}
			
			if((types & PfcRedundantBookmarkTypes.TocBookmarks) == PfcRedundantBookmarkTypes.TocBookmarks)
			{
				retVal += (retVal == String.Empty ? "" : commaSep) + Properties.Resources.PreflightChecker_Settings_RedundantBookmarks_Type_Toc;
			}
			
			if((types & PfcRedundantBookmarkTypes.StrayBookmarks) == PfcRedundantBookmarkTypes.StrayBookmarks)
			{
				retVal += (retVal == String.Empty ? "" : commaSep) + Properties.Resources.PreflightChecker_Settings_RedundantBookmarks_Type_Stray;
			}
			
			return retVal;
		}

		/// <summary>
		/// Labels which rows the row-height check covers; values without a case return an empty
		/// string.
		/// </summary>
		public static string GetRowHeightScopeDescription(PfcDefaultRowHeightScope scope)
		{
			switch(scope)
			{
				case PfcDefaultRowHeightScope.FixedHeight:
					return Properties.Resources.PreflightChecker_Settings_RowHeight_Scope_FixedHeightRows;
				case PfcDefaultRowHeightScope.FixedAndMinHeight:
					return Properties.Resources.PreflightChecker_Settings_RowHeight_Scope_FixedMinHeightRows;
				case PfcDefaultRowHeightScope.FixedHeightWithInvisibleText:
					return Properties.Resources.PreflightChecker_Settings_RowHeight_Scope_FixedHeightInvisibleText;

				default:
					return String.Empty;
			}
		}

		/// <summary>
		/// Labels each size-tolerance option, in points or percent; values without a case return an
		/// empty string.
		/// </summary>
		public static string GetFontSizeNormalizationOptionDescription(PfcFontSizeNormalization option)
		{
			switch(option)
			{
				case PfcFontSizeNormalization.NormalizeOnePointDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_1pt;
				case PfcFontSizeNormalization.NormalizeTwoPointDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_2pt;
				case PfcFontSizeNormalization.NormalizeThreePointDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_3pt;
				case PfcFontSizeNormalization.NormalizeTenPercentDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_10percent;
				case PfcFontSizeNormalization.NormalizeTwentyPercentDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_20percent;
				case PfcFontSizeNormalization.NormalizeThirtyPercentDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_30percent;
				case PfcFontSizeNormalization.NormalizeFortyPercentDiff:
					return Properties.Resources.PreflightChecker_Settings_VarParas_SizeNormalization_40percent;

				default:
					return String.Empty;
			}
		}

		#region Member Variables

		/// <summary>
		/// Master list and default order of all checks. It is returned by GetAvailableChecks, used
		/// to fill or complete profile order lists, and its length sizes new order lists.
		/// CopyProfileChecks repeats the same thirteen entries, so the two must change together.
		/// </summary>
		private static PfcCheckType[] _defaultChecksOrder = new PfcCheckType[] {
																					PfcCheckType.TabCharacters,
																					PfcCheckType.ZeroWidthNonJoiners,
																					PfcCheckType.ZeroWidthSpaces,
																					PfcCheckType.HiddenText,
																					PfcCheckType.HighlightedText,
																					PfcCheckType.OptionalHyphens,
																					PfcCheckType.ParagraphFormatVariations,
																					PfcCheckType.FalseTocs,
																					PfcCheckType.ExcessiveSpaces,
																					PfcCheckType.RedundantBookmarks,
																					PfcCheckType.RowHeights,
																					PfcCheckType.FootnoteShiftBeforePunctuation,
																					PfcCheckType.FootnoteShiftAfterPunctuation
																				};
	
		#endregion
	}
}
