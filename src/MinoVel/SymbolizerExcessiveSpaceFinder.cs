using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
	// This class implements the global excessive space removal for Symbolizer.
	internal class SymbolizerExcessiveSpaceFinder : SymbolizerRangeProcessorBase
	{
		// Options.
		bool _removeExcessiveSpaces = true;
		bool _indentFirstLine;
		bool _removeAtStartEnd;
		bool _removeBeforePunct;
		string _removeBeforePunctChars = string.Empty;
		bool _removeAfterPunct;
		string _removeAfterPunctChars = string.Empty;
		bool _findOneSpace;					// also check single spaces
		bool _ignoreSingleNbspBeforeColon;
		bool _ignoreSingleNbspBeforeOtherPunct;
		bool _ignoreSingleNbspAfterGuillemet;
		const string _frenchPunctExcludingColon = "!;?»";
		string _allowSingleSpaceBeforeChars = string.Empty;
		bool _allowSingleSpaceAfterGuillemet;
		bool _convertThreeDotsToEllipsis;

		#region SpaceInfo class

		// This class holds space info.
		private class SpaceInfo
		{
			/// <summary>
			/// These are flags, so one space can carry a start or end type together with a
			/// punctuation type.
			/// </summary>
			public ExcessiveSpaceType SpaceType { set; get; }

			public string CharBefore { set; get; }

			public string CharAfter { set; get; }

			public int Length { set; get; }

			public string SpaceSequence { set; get; }

			/// <summary>
			/// True when the space should be cut down to one space instead of being removed
			/// entirely.
			/// </summary>
			public bool ReplaceWithSingleSpace { set; get; }
		}

		#endregion

		#region Public methods and properties

		#region ConfigureFromProfile

		// This function configures the processor from profile.
		public override void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");
			if (langFilter == null)
				throw new ArgumentNullException("langFilter");

			// Clear previous options.
			ClearOptions();

			// Check if we need to process.
			_removeExcessiveSpaces = profile.IsRuleActive(SymbolizerRuleType.GlobalReplaceExcessiveSpaces);
			if (!_removeExcessiveSpaces)
				return;

			// Set options.
			_indentFirstLine = profile.IsRuleActive(SymbolizerRuleType.GlobalRemoveSpacesIndentLine);
			_removeAtStartEnd = profile.IsRuleActive(SymbolizerRuleType.GlobalRemoveSpacesAtStartEnd);
			_removeBeforePunct = profile.IsRuleActive(SymbolizerRuleType.GlobalRemoveSpacesBeforePunct);
			if (_removeBeforePunct)
			{
				// Get punct chars.
				_removeBeforePunctChars = string.Empty;
				SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesBeforePunct);
				if (ruleSettings != null && ruleSettings.IsActive)
				{
					string punctChars = ruleSettings.Parameters as string;
					if (punctChars != null)
						_removeBeforePunctChars = punctChars;
				}

				// Check if we have chars.
				if (_removeBeforePunctChars == string.Empty)
					_removeBeforePunct = false;
			}

			_removeAfterPunct = profile.IsRuleActive(SymbolizerRuleType.GlobalRemoveSpacesAfterPunct);
			if (_removeAfterPunct)
			{
				// Get punct chars.
				_removeAfterPunctChars = string.Empty;
				SymbolizerRuleSettings ruleSettings = profile.GetRuleSettings(SymbolizerRuleType.GlobalRemoveSpacesAfterPunct);
				if (ruleSettings != null && ruleSettings.IsActive)
				{
					string punctChars = ruleSettings.Parameters as string;
					if (punctChars != null)
						_removeAfterPunctChars = punctChars;
				}

				// Check if we have chars.
				if (_removeAfterPunctChars == string.Empty)
					_removeAfterPunct = false;
			}

			_convertThreeDotsToEllipsis = profile.IsRuleActive(SymbolizerRuleType.GlobalSymbolsEllipsis);

			// A single space can only be a finding under an indent, start/end or punctuation rule,
			// so single spaces are examined only when at least one of those is on.
			_findOneSpace = _indentFirstLine || _removeAtStartEnd || _removeBeforePunct || _removeAfterPunct;

			// Check if we need to ignore single nbsp before colons in French.
			var findFrNbspList = SymbolizerHelpers.GetMutuallyExclusiveLanguageSpecificRuleSettings(profile, langFilter);

			_ignoreSingleNbspBeforeColon = false;
			_ignoreSingleNbspBeforeOtherPunct = false;
			_ignoreSingleNbspAfterGuillemet = false;
			var ignoringNbspsAndGuillemets = false;
			// Later entries override earlier ones. A colon-only rule clears the other two flags,
			// so the last matching rule in the list decides the French nbsp behaviour.
			foreach (var findFrNbsp in findFrNbspList)
			{
				var type = findFrNbsp.Item2.Rule.Type;
				if (type == SymbolizerRuleType.FreNbspColon)
				{
					_ignoreSingleNbspBeforeColon = true;
					_ignoreSingleNbspBeforeOtherPunct = false;
					_ignoreSingleNbspAfterGuillemet = false;
					ignoringNbspsAndGuillemets = true;
				}
				else if (type == SymbolizerRuleType.FreNbspPunctAndGuillemets)
				{
					_ignoreSingleNbspBeforeColon = true;
					_ignoreSingleNbspBeforeOtherPunct = true;
					_ignoreSingleNbspAfterGuillemet = true;
					ignoringNbspsAndGuillemets = true;
				}
			}

			_allowSingleSpaceBeforeChars = string.Empty;
			_allowSingleSpaceAfterGuillemet = false;
			// The language-based single-space allowances apply only when no French nbsp rule was
			// found. Otherwise the nbsp rules alone decide what is kept.
			if (!ignoringNbspsAndGuillemets)
			{
				// Special options for French Canada. Need to allow single spaces before colons.
				if (langFilter.Contains("FR-CA", StringComparer.OrdinalIgnoreCase))
				{
					// For FR-CA, only the colon gets the single-space allowance, and only when
					// colon is one of the chosen before-punctuation characters.
					if (_removeBeforePunct && _removeBeforePunctChars.IndexOf(':') >= 0)
					{
						_allowSingleSpaceBeforeChars = ":";
						return;
					}
				}

				// Special options for French. Need to allow single spaces before "?!»:" and after "«".
				else if (langFilter.Exists(l => (string.Equals(l, "FR", StringComparison.OrdinalIgnoreCase) || string.Equals(JaldeNia.Languages.LanguageHelpers.GetGenericLanguage(l), "FR", StringComparison.OrdinalIgnoreCase))))
				{
					if (_removeBeforePunct && _removeBeforePunctChars != string.Empty)
					{
						// Only those of "!?:»" that the user actually listed get the allowance.
						// For example, a list of ":;" yields ":".
						foreach (var c in "!?:»")
						{
							if (_removeBeforePunctChars.IndexOf(c) >= 0)
								_allowSingleSpaceBeforeChars += c;
						}
					}
					if (_removeAfterPunct && _removeAfterPunctChars.IndexOf('«') >= 0)
						_allowSingleSpaceAfterGuillemet = true;
				}
			}
		}

		#endregion

		#region IsActivated

		// This read-only property specifies whether the conversions are activated and ready to go.
		public bool IsActivated { get { return _removeExcessiveSpaces; } }

		#endregion

		#region Validate

		// This function validates the processor against the profile.
		public override bool Validate()
		{
			return IsActivated;
		}

		#endregion

		#region Process, Search

		// This method will never be called.
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			// This method will never be used. Need to use Search.
			throw new InvalidOperationException("SymbolizerExcessiveSpaceFinder should be used by calling Search method.");
		}

		// This function searches for excessive spaces.
		public List<ISymbolizerRuleMatch> Search(Range storyRange, WordDocumentSelection selection)
		{
			if (storyRange == null)
				throw new ArgumentNullException("storyRange");

			// Reset progress object.
			if (IsProgressObjectEnabled())
			{
				// Progress is measured in character positions, up to the end of the story.
				_progressObject.SetCurrentStepTotal(storyRange.End);
				_progressObject.SetOptimumStepNotificationSize();
			}

			// Holds the result matches.
			var spaceMatchList = new List<ISymbolizerRuleMatch>();

			// Get space characters.
			var spaceChars = StringHelpers.GetSpaceCharacters(true);

			// Check if we are in a Selection.
			bool inMainDoc = selection != null;

			// Find ranges for spaces in story.
			Range foundRange = null;
			try
			{
				// Get duplicate for search range.
				foundRange = storyRange.Duplicate;
				WordHelpers.ChangeRangeTextRetrievalOptions(foundRange, true, false);

				// Collapse it to beginning.
				foundRange.Collapse(WdCollapseDirection.wdCollapseStart);

				// Find regular spaces first.
				int numCharsFound = 0;
				do
				{
					if (IsCancelled)
						break;

					// This skips ahead to the next space character. A return of zero ends the
					// loop, so the scan stops once no further space is found.
					numCharsFound = foundRange.MoveStartUntil(spaceChars);
					if (numCharsFound != 0)
					{
						if (IsProgressObjectEnabled())
							_progressObject.IncrementUpTo(foundRange.End);

						// Check if we are at end of the range.
						numCharsFound = foundRange.MoveEnd(WdUnits.wdCharacter, 1);
						if (numCharsFound == 0)
							break;

						// Check if space is within selection.
						bool spaceInSelection = true;
						if (inMainDoc)
						{
							bool canContinue;
							spaceInSelection = selection.InSelection(foundRange, out canContinue);
							if (!canContinue)
								break;
						}

						if (spaceInSelection)
						{
							// First, extend found range to next N characters in order to check if we have more excessive spaces.
							int charsMoved;
							// This extends over up to 500 further space characters. A positive
							// count means a run of at least two, which is always reported.
							// Otherwise only a single space is left, handled below.
							WordHelpers.MoveEndForwardBy(foundRange, spaceChars, 500, out charsMoved);
							if (charsMoved > 0)
							{
								// Trim the found range so it doesn't exceed the selection range.
								var spaceText = foundRange.Text;

								// The text is read before trimming, so the reported length covers
								// the whole run even when the range is cut back to the selection
								// end.
								if (inMainDoc && !selection.IsTableSelection && selection.Range.End < foundRange.End)
									foundRange.End = selection.Range.End;

								// Skip space sequences with more than one tab.
								bool isValidProcess = true;
								// A run holding two or more tabs is not reported at all. For
								// example, " \t\t" is skipped while " \t " is kept.
								if (CountTabs(spaceText) > 1)
									isValidProcess = false;

								if (isValidProcess)
								{
									// Find number of spaces and see if they are excessive.
									var spaceInfo = GetSpaceInfo(foundRange);

									// See if we need to highlight entire space or part.
									var spaceRange = foundRange.Duplicate;
									if ((spaceInfo.SpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct)
									{
										// Highlight from punct to end.
										spaceRange.MoveStart(WdUnits.wdCharacter, -1);
									}
									else if ((spaceInfo.SpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct)
									{
										// Highlight from beginning to punct.
										spaceRange.MoveEnd(WdUnits.wdCharacter, 1);
									}

									// Add match.
									var match = new SymbolizerRuleMatchExcessiveSpaces(foundRange.Duplicate, spaceRange, spaceText.Length,
										spaceInfo.SpaceType, _indentFirstLine, GetDefaultOptionForSpaceType(spaceInfo));
									spaceMatchList.Add(match);
								}
							}
							else if (_findOneSpace)
							{
								// Get space info.
								var spaceInfo = GetSpaceInfo(foundRange);
								if (spaceInfo.SpaceType != ExcessiveSpaceType.Normal)
								{
									// See if we need to highlight entire space or part.
									var spaceRange = foundRange.Duplicate;
									if ((spaceInfo.SpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct)
									{
										// Highlight from punct to end.
										spaceRange.MoveStart(WdUnits.wdCharacter, -1);
									}
									else if ((spaceInfo.SpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct)
									{
										// Highlight from beginning to punct.
										if (!_convertThreeDotsToEllipsis || WordHelpers.GetFollowingText(spaceRange, 3) != "...")
											spaceRange.MoveEnd(WdUnits.wdCharacter, 1);
									}

									// Add match.
									var spaceText = foundRange.Text;
									var match = new SymbolizerRuleMatchExcessiveSpaces(foundRange.Duplicate, spaceRange, spaceText.Length,
										spaceInfo.SpaceType, _indentFirstLine, GetDefaultOptionForSpaceType(spaceInfo));
									spaceMatchList.Add(match);
								}
							}
						}

						// Collapse to end.
						foundRange.Collapse(WdCollapseDirection.wdCollapseEnd);
					}

				} while (numCharsFound > 0);

			}
			finally
			{
				if (foundRange != null)
				{
					// This releases the Word COM range even when the scan breaks or throws.
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(foundRange);
				}
			}

			// Increment progress object.
			if (IsProgressObjectEnabled())
			{
				_progressObject.IncrementToEnd();
				_progressObject.NextStep();
			}

			return spaceMatchList;
		}

		// This function counts the '\t' in string
		private int CountTabs(string text) { 

			if (string.IsNullOrEmpty(text))
				return 0;

			// This counts every tab in the text, so " \t\t " gives 2.
			int loc = text.IndexOf('\t');
			int cnt = 0;

			while (loc >= 0)
			{
				cnt++;

				loc = text.IndexOf('\t', loc + 1);
			};

			return cnt;
		}

		// This function returns the default option to select.
		private int GetDefaultOptionForSpaceType(SpaceInfo spaceInfo)
		{
			// Handle indent first line.
			if (_indentFirstLine && ((spaceInfo.SpaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart))
				return 64;

			// Handle remove at start/end.
			if (_removeAtStartEnd && IsSpaceAtStartEndOfParaOrLine(spaceInfo.SpaceType))
				return 32;

			// Handle remove before punctuation.
			if (_removeBeforePunct && ((spaceInfo.SpaceType & ExcessiveSpaceType.BeforePunct) == ExcessiveSpaceType.BeforePunct))
			{
				// If rule allows single space before punctuation:
				if (_allowSingleSpaceBeforeChars.Length > 0
					&& !string.IsNullOrEmpty(spaceInfo.CharAfter)
					&& _allowSingleSpaceBeforeChars.IndexOf(spaceInfo.CharAfter[0]) >= 0)
				{
					// A space before an allowed character keeps one space instead of being
					// removed.
					return 1;
				}

				// Default is to remove spaces before punctuation.
				return 32;
			}

			// Handle remove after punctuation.
			if (_removeAfterPunct && ((spaceInfo.SpaceType & ExcessiveSpaceType.AfterPunct) == ExcessiveSpaceType.AfterPunct))
			{
				// A space after « is reduced to one when the French guillemet allowance is on.
				if (_allowSingleSpaceAfterGuillemet && spaceInfo.CharBefore == "\xAB")      // U+00AB '«'
				{
					return 1;
				}

				// Default is to remove spaces after punctuation.
				return 32;
			}

			// Handle default options.
			if (spaceInfo.Length == 1)
			{
				return 0;
			}

			if (spaceInfo.SpaceSequence.Contains("\t"))
			{
				return 4;
			}

			return 1;
		}

		// This function returns space info.
		private SpaceInfo GetSpaceInfo(Range spaceRange)
		{
			if (spaceRange == null)
				throw new ArgumentNullException("spaceRange");

			var spaceText = spaceRange.Text;
			var spaceInfo = new SpaceInfo { Length = spaceText.Length, SpaceSequence = spaceText };

			Range testRange = null;
			try
			{
				// Check the preceding character.
				var spaceType = ExcessiveSpaceType.Normal;
				testRange = spaceRange.Duplicate;
				testRange.Collapse(WdCollapseDirection.wdCollapseStart);

				// Zero movement means the space begins the story, and that counts as a paragraph
				// start.
				if (testRange.MoveStart(WdUnits.wdCharacter, -1) < 0)
				{
					var text = testRange.Text;

					// Check out the text.
					if (!string.IsNullOrEmpty(text))
					{
						// "\r\a" is Word's end-of-cell mark, so a space after it starts a
						// paragraph.
						if (text == "\r\a")
						{
							spaceType = ExcessiveSpaceType.ParaStart;
						}
						else if (text.Length == 1)
						{
							var ch = text[0];

							// 0x0B is Word's manual line break, which marks a line start rather
							// than a paragraph start.
							if (ch == 0x0B)
							{
								spaceType = ExcessiveSpaceType.LineStart;
							}
							else if (ch == '\r' || ch == '\f' || ch == '\x0E' || ch == '\a')
							{
								spaceType = ExcessiveSpaceType.ParaStart;
							}
							else if (_removeAfterPunct && _removeAfterPunctChars.IndexOf(ch) >= 0)
							{
								spaceInfo.CharBefore = text;

								// Check if we need to process.
								if (ch != '\xAB' || !_allowSingleSpaceAfterGuillemet || spaceText.Length != 1)
								{
									if (ch == '(')
									{
										string textRange;
										char symbol;

										// After "(" the space is flagged only when
										// GetCharSymbolInformation returns false for that
										// character.
										if (!WordHelpers.GetCharSymbolInformation(testRange, AppObject, out symbol, out textRange))
											spaceType = ExcessiveSpaceType.AfterPunct;
									}
									else if (ch != '\xAB' || !_ignoreSingleNbspAfterGuillemet || spaceText != "\xA0")
									{
										spaceType = ExcessiveSpaceType.AfterPunct;
										// Flagged spaces after « are marked to become a single
										// space rather than be removed.
										spaceInfo.ReplaceWithSingleSpace = ch == '\xAB' && _allowSingleSpaceAfterGuillemet;
									}
								}
							}
						}
					}
				}
				else
				{
					// At top of document.
					spaceType = ExcessiveSpaceType.ParaStart;
				}

				// The first test range is released before being replaced, so the finally block
				// releases only the second one.
				JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
				testRange = null;

				// Check the following character.
				var spaceTypeEnd = ExcessiveSpaceType.Normal;
				testRange = spaceRange.Duplicate;
				testRange.Collapse(WdCollapseDirection.wdCollapseEnd);
				// A zero result means the space ends the story, and that counts as a paragraph
				// end.
				if (testRange.MoveEnd(WdUnits.wdCharacter, 1) > 0)
				{
					var text = testRange.Text;
					if (!string.IsNullOrEmpty(text))
					{
						if (text == "\r\a")
						{
							spaceTypeEnd = ExcessiveSpaceType.ParaEnd;
						}
						else if (text.Length == 1)
						{
							var ch = text[0];
							if (ch == 0x0B)
							{
								spaceTypeEnd = ExcessiveSpaceType.LineEnd;
							}
							else if (ch == '\r' || ch == '\f' || ch == '\x0E' || ch == '\a')
							{
								spaceTypeEnd = ExcessiveSpaceType.ParaEnd;
							}
							else if (_removeBeforePunct && _removeBeforePunctChars.IndexOf(ch) >= 0)
							{
								spaceInfo.CharAfter = text;

								// Allow single space before punctuation for French and French Canada.
								if (spaceText.Length != 1 || _allowSingleSpaceBeforeChars.Length <= 0 || _allowSingleSpaceBeforeChars.IndexOf(ch) < 0)
								{
									if (spaceText == "\xA0")
									{
										// Check special scenario for French where we need to ignore certain nbsp's.
										if ((!_ignoreSingleNbspBeforeColon || ch != ':')
											&& (!_ignoreSingleNbspBeforeOtherPunct || _frenchPunctExcludingColon.IndexOf(ch) < 0))
										{
											spaceTypeEnd = ExcessiveSpaceType.BeforePunct;
											spaceInfo.ReplaceWithSingleSpace
												= _allowSingleSpaceBeforeChars.Length > 0
													&& _allowSingleSpaceBeforeChars.IndexOf(ch) >= 0;
										}
									}
									else
									{
										spaceTypeEnd = ExcessiveSpaceType.BeforePunct;
										spaceInfo.ReplaceWithSingleSpace
											= _allowSingleSpaceBeforeChars.Length > 0
												&& _allowSingleSpaceBeforeChars.IndexOf(ch) >= 0;
									}
								}
							}
						}
					}
				}
				else
				{
					// At end of document.
					spaceTypeEnd = ExcessiveSpaceType.ParaEnd;
				}

				// If we don't want to remove at start/end of lines/paragraphs, remove those types.
				if (!_removeAtStartEnd)
				{
					spaceType &= ~ExcessiveSpaceType.LineStart;
					if (!_indentFirstLine)
						spaceType &= ~ExcessiveSpaceType.ParaStart;

					spaceTypeEnd &= ~ExcessiveSpaceType.LineEnd;
					spaceTypeEnd &= ~ExcessiveSpaceType.ParaEnd;
				}

				// Start and end flags are combined. For example, a space between a line break and
				// ";" can carry LineStart together with BeforePunct.
				spaceInfo.SpaceType = (spaceType | spaceTypeEnd);

				// Return.
				return spaceInfo;
			}
			finally
			{
				if (testRange != null)
				{
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(testRange);
				}
			}
		}

		// This function returns TRUE if the given space is at the start or end of a line.
		private bool IsSpaceAtStartEndOfParaOrLine(ExcessiveSpaceType spaceType)
		{
			if ((spaceType & ExcessiveSpaceType.ParaStart) == ExcessiveSpaceType.ParaStart)
				return true;
			if ((spaceType & ExcessiveSpaceType.ParaEnd) == ExcessiveSpaceType.ParaEnd)
				return true;
			if ((spaceType & ExcessiveSpaceType.LineStart) == ExcessiveSpaceType.LineStart)
				return true;
			if ((spaceType & ExcessiveSpaceType.LineEnd) == ExcessiveSpaceType.LineEnd)
				return true;
			return false;
		}

		// This method clears options.
		private void ClearOptions()
		{
			_removeExcessiveSpaces = true;
			_indentFirstLine = false;
			_removeAtStartEnd = false;
			_removeBeforePunct = false;
			_removeAfterPunct = false;
			_removeBeforePunctChars = string.Empty;
			_removeAfterPunctChars = string.Empty;
		}

		#endregion

		#endregion
	}
}
