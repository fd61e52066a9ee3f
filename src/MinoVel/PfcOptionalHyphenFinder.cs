using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

using Rg = System.Text.RegularExpressions;
using Wd = Microsoft.Office.Interop.Word;
using JaldeNia.Office;
using JaldeNia.Office.Word;

namespace MinoVel
{
	/// <summary>Searcher class that searches optional hyphens in character story ranges.</summary>
	internal sealed class PfcOptionalHyphenFinder : PfcStoryRangeAnalyzerBase
	{
		#region Declarations

		private bool _checkOptionalHyphens;
		private bool _recordOptionalHyphenRanges;

		/// <summary>
		/// Counts every hyphen in the selection, including those beyond the stored range limit.
		/// </summary>
		private int _foundOptionalHyphenCount;
		private List<IPfcMatch> _foundHyphenRanges;

		/// <summary>
		/// Caps how many match ranges are kept, each holding a Word Range, while counting
		/// continues.
		/// </summary>
		private const int DefaultOptionalHyphenRangeLimit = 200;

		private int _storyIndex;

		private int _optionalHyphenRangeLimit;

		#endregion

		/// <summary>Constructs a new instance of the PfcOptionalHyphenFinder class.</summary>
		public PfcOptionalHyphenFinder(Application appObject, int appVersion)
			: base(appObject, appVersion)
		{
			OptionalHyphenRangeLimit = DefaultOptionalHyphenRangeLimit;
			LookInHiddenText = true;
		}


		/// <summary>Whether optional hyphen search is activated in the current processor.</summary>
		public bool IsActivated
		{
			get { return _checkOptionalHyphens; }
		}

		/// <summary>Whether the settings in this processor object are valid for performing the selected check.</summary>
		public override bool Validate()
		{
			return IsActivated;
		}

		/// <summary>Configures this instance of the processor object by using information from the specified profile.</summary>
		/// <param name="profile">The profile to use for configuring the processor</param>
		/// <exception cref="ArgumentNullException"><paramref name="profile"/> is a null reference.</exception>
		public override void ConfigureFromProfile(PfcProfile profile)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");

			_recordOptionalHyphenRanges = false;

			PfcCheckSettings settings = profile.GetCheckSettings(PfcCheckType.OptionalHyphens);
			_checkOptionalHyphens = settings.IsActive;
			if (_checkOptionalHyphens)
			{
				PfcCheckParamsOptionalHyphens parameters = settings.Parameters as PfcCheckParamsOptionalHyphens;
				if (parameters != null)
				{
					_recordOptionalHyphenRanges = parameters.DefaultShowList;

				}
			}

			_foundOptionalHyphenCount = 0;
			_foundHyphenRanges = null;
		}

		/// <summary>Configures this instance of the processor object to perform optional find search without using any profile.</summary>
		public void ConfigureForOptionalHyphenSearch()
		{
			_checkOptionalHyphens = true;

			_recordOptionalHyphenRanges = true;

			_foundOptionalHyphenCount = 0;
			_foundHyphenRanges = null;
		}

		/// <summary>Whether to look for optional hyphens in hidden text. Default value is true.</summary>
		public bool LookInHiddenText { get; set; }


		/// <summary>
		/// Determines how many optional hyphen ranges to store in the processed object. 
		/// Has effect only if optional hyphen ranges are recorded.
		/// Per default, the number of ranges stored is limited to 200.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException"><paramref name="value"/> is not a positive number.</exception>
		public int OptionalHyphenRangeLimit 
		{
			get { return _optionalHyphenRangeLimit; }
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("value");
				_optionalHyphenRangeLimit = value;
			}
		}

		/// <summary>
		/// Gets whether there are more stored hyphen ranges than what is returned by 
		/// <see cref="OptionalHyphenRanges"/>.
		/// </summary>
		public bool HasMoreOptionalHyphenRanges
		{
			get
			{
				// More were found than stored, which can only happen once the limit was exceeded.
				return _recordOptionalHyphenRanges && ((_foundHyphenRanges == null ? 0 : _foundHyphenRanges.Count) < _foundOptionalHyphenCount);
			}
		}

		/// <summary>Gets the optional hyphen ranges found during the search. Calling this property does not return full results unless <see cref="OptionalHyphenRangeLimit"/> has been set to a high enough number.</summary>
		public List<IPfcMatch> OptionalHyphenRanges
		{
			get
			{
				return _recordOptionalHyphenRanges && _foundHyphenRanges != null ? _foundHyphenRanges : new List<IPfcMatch>();
			}
		}

		/// <summary>Gets the number of found optional hyphens. Note that if the optional 
		/// hyphen analysis is limited, the value in this property may be different than the number of results
		/// in the property <see cref="OptionalHyphenRanges"/>.</summary>
		public int OptionalHyphenRangeCount
		{
			get { return _foundOptionalHyphenCount; }
		}

		/// <summary>Performs optional hyphen search on the specified storyrange.</summary>
		/// <returns>Returns true if optional hyphens were found, and false if no optional hyphens were found.</returns>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			int oldFoundHyphenCount = AccumulateResults ? _foundOptionalHyphenCount : 0;

			// Each call gets the next story number, starting at 1; the counter is never reset,
			// even by reconfiguration.
			_storyIndex++;

			Search(range, selection, _storyIndex);

			// Compares counts, so with AccumulateResults false the count is reset first and any
			// find in this story returns true.
			return (oldFoundHyphenCount < _foundOptionalHyphenCount);
		}

		/// <summary>
		/// Whether the search results are accumulated across searches instead of being reset before each search.
		/// </summary>
		public bool AccumulateResults { get; set; }

		/// <summary>Performs optional hyphen search on the specified storyrange.</summary>
		/// <param name="storyRange">Range of the story to check. This object is not modified by this method.</param>
		/// <param name="selection">A selection object to use for performing optional hyphen search in selected text only. This parameter can be null.</param>
		/// <param name="storyIndex">Story index to record for found optional hyphens in the results list.</param>
		/// <exception cref="ArgumentNullException"><paramref name="storyRange"/> is a null reference.</exception>
		public void Search(Range storyRange, WordDocumentSelection selection, int storyIndex)
		{
			if (storyRange == null)
				throw new ArgumentNullException("storyRange");

			if (!AccumulateResults)
			{
				_foundHyphenRanges = null;
				_foundOptionalHyphenCount = 0;
			}

			if (IsProgressObjectEnabled())
			{
				// The step total is the story's end position, so positions reported during the
				// search map onto progress directly.
				_progressObject.SetCurrentStepTotal(storyRange.End);
				_progressObject.SetOptimumStepNotificationSize();
			}

			bool hasSelection = (selection != null);

			Range analyzeRange = null;
			Microsoft.Office.Interop.Word.Find find = null;

			try
			{
				analyzeRange = storyRange.Duplicate;
				// Optional hyphens are searched in hidden text as well; LookInHiddenText is not
				// consulted here.
				WordHelpers.EnableHiddenTextInRange(analyzeRange);

				analyzeRange.Collapse(WdCollapseDirection.wdCollapseStart);

				find = analyzeRange.Find;
				if (find == null)
					return;

				find.Text = "^-";
				find.Forward = true;
				find.Wrap = WdFindWrap.wdFindStop;
				find.Format = false;

				bool done = false;

				do
				{
					if (IsCancelled)
						break;

					find.Execute(Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing, WdReplace.wdReplaceNone,
					             Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing);

					if (find.Found)
					{
						if (IsProgressObjectEnabled())
							_progressObject.IncrementUpTo(analyzeRange.End);

						if (!String.IsNullOrEmpty(analyzeRange.Text))
						{
							bool inSelection;
							bool continueReplace;
							if (hasSelection)
							{
								bool rangeModified;
								inSelection = selection.InSelectionShrinkable(analyzeRange, out continueReplace, out rangeModified);
							}
							else
							{
								inSelection = true;
								continueReplace = true;
							}

							if (inSelection)
							{
								_foundOptionalHyphenCount++;

								// Only the first OptionalHyphenRangeLimit matches are stored, e.g.
								// with limit 200 the 201st match only raises the count.
								if (_recordOptionalHyphenRanges && _foundOptionalHyphenCount <= OptionalHyphenRangeLimit)
								{
									if (_foundHyphenRanges == null)
										_foundHyphenRanges = new List<IPfcMatch>();

									// A duplicate is stored because analyzeRange is moved and
									// released after the search.
									var match = new PfcMatchOptionalHyphen(analyzeRange.Duplicate, storyIndex);
									_foundHyphenRanges.Add(match);
								}
							}

							// Stopping happens before collapsing, so a match cut short by the
							// selection edge is the last one considered.
							if (!continueReplace)
								break;

							int oldRangeEnd = analyzeRange.End;
							analyzeRange.Collapse(WdCollapseDirection.wdCollapseEnd);
							// If collapsing to the end does not move the start past the old end,
							// the search no longer advances and the loop stops.
							if (analyzeRange.Start < oldRangeEnd)
								done = true;
						}

						else
						{
							if (analyzeRange.Start != analyzeRange.End)
							{
								int oldRangeEnd = analyzeRange.End;
								analyzeRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								if (analyzeRange.Start < oldRangeEnd)
									done = true;
							}

							else
								done = true;
						}
					}
					else
						done = true;
				} while (!done);
			}
			finally
			{
				if (find != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
				if (analyzeRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(analyzeRange);
			}

			// A cancelled search leaves progress unfinished and keeps the partial count and
			// ranges.
			if (IsCancelled)
				return;

			if (IsProgressObjectEnabled())
			{
				_progressObject.IncrementToEnd();
				_progressObject.NextStep();
			}
		}
	}
}
