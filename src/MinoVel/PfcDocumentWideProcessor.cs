using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;


namespace MinoVel
{
	/// <summary>Represents the processor used for document-wide processing of PFC checks that are applied to a whole range rather than match by match.</summary>
	internal class PfcDocumentWideProcessor : WordRangeProcessorBase
	{
		#region Declarations

		/// <summary>
		/// Progress is reported against 100 for this step, each internal step advancing to its
		/// FinalPercent and anything left over filled up to 100.
		/// </summary>
		private MultiStepProgress _progressObject;
		private List<Tuple<PfcCheckType, object>> _steps;

		/// <summary>
		/// Reset to false by every change to steps or operation type, so the next Process or
		/// Pre/Post call rebuilds the internal step list and parameter objects.
		/// </summary>
		private bool _internalConfigurationDone;
		/// <summary>
		/// True only when a hidden text step is selected for the current operation type; the Post
		/// calls then restore formatting through the bookmark processor.
		/// </summary>
		private bool _stepUnhideOn;
		private List<InternalStep> _internalSteps;
		private PfcCheckParamsHiddenText _hiddenTextParams;
		private PfcCheckParamsHighlightedText _highlightedTextParams;
		private PfcCheckParamsOptionalHyphens _optionalHyphenParams;
		private HighlightRemoverRangeProcessor _highlightRemoverRangeProcessor;
		private HiddenFormattingBookmarkProcessor _hiddenFormattingBookmarkProcessor;
		private PfcDocumentWideProcessorOperations _requiredOperations;

		#endregion

		#region Constructor

		/// <summary>Constructs a new instance of the PfcDocumentWideProcessor class with the given arguments.</summary>
		/// <param name="appObject">Word application object.</param>
		/// <param name="document">Current Word document object.</param>
		/// <param name="appVersion">Word application version.</param>
		public PfcDocumentWideProcessor(Application appObject, Document document, int appVersion)
		{
			if (appObject == null)
				throw new ArgumentNullException("appObject");
			if (document == null)
				throw new ArgumentNullException("document");
			// Versions below 11 are rejected.
			if (appVersion < WordConstants.Word2003)
				throw new ArgumentOutOfRangeException("appVersion");

			AppObject = appObject;
			AppVersion = appVersion;
			IsProtectedDocument = WordHelpers.IsProtectedDocument(document);
		}

		#endregion

		#region Public Methods / Properties

		public PfcDocumentWideProcessorOperations RequiredOperationsType
		{
			get { return _requiredOperations; }
			set
			{
				// Casting an arbitrary integer to the enum would pass the type system, so
				// undefined values are checked explicitly.
				if (!Enum.IsDefined(typeof(PfcDocumentWideProcessorOperations), value))
					throw new ArgumentOutOfRangeException("value");
				if (value == PfcDocumentWideProcessorOperations.None)
					throw new ArgumentOutOfRangeException("value", "Provide a valid type of operations to be executed by the processor.");

				_requiredOperations = value;
				// The set of steps that apply depends on the operation type, so the derived
				// configuration must be rebuilt.
				_internalConfigurationDone = false;
			}
		}

		/// <summary>The Word application object.</summary>
		public Application AppObject { get; private set; }
		/// <summary>The Word application version.</summary>
		public int AppVersion { get; private set; }

		/// <summary>The progress handling object.</summary>
		public MultiStepProgress ProgressObject
		{
			get { return _progressObject; }
			set { _progressObject = value; }
		}

		/// <summary>Whether the progress object is enabled.</summary>
		public bool IsProgressObjectEnabled()
		{
			return _progressObject != null;
		}

		/// <summary>Adds the specified step to processing. Required steps must all be added.</summary>
		/// <param name="checkType">The type of check performed for this step at the beginning.</param>
		/// <param name="settings">Settings for the step.</param>
		/// <exception cref="ArgumentNullException"><paramref name="settings"/> is null.</exception>
		public void AddStep(PfcCheckType checkType, object settings)
		{
			if (settings == null)
				throw new ArgumentNullException("settings");

			if (_steps == null)
				_steps = new List<Tuple<PfcCheckType, object>>();

			// Duplicates are kept; configuration later uses the last step of each check type that
			// matches the operation type.
			_steps.Add(new Tuple<PfcCheckType, object>(checkType, settings));
			_internalConfigurationDone = false;
		}

		/// <summary>Clears previously added steps for processing. Steps must be re-added before each processing run.</summary>
		public void ClearSteps()
		{
			_steps = new List<Tuple<PfcCheckType, object>>();

			_internalSteps = new List<InternalStep>();
			_hiddenTextParams = null;
			_highlightedTextParams = null;
			_optionalHyphenParams = null;
			_stepUnhideOn = false;

			_internalConfigurationDone = false;
		}

		/// <summary>Returns whether the settings in this processor object are valid for performing the selected check.</summary>
		public override bool Validate()
		{
			// Only checks that steps were added; whether any of them match the operation type is
			// decided at configuration time.
			return _steps != null && _steps.Count > 0;
		}

		/// <summary>Performs PFC processing on the specified range.</summary>
		/// <returns>True if processing succeeded, false otherwise.</returns>
		public override bool Process(Range range, WordDocumentSelection selection)
		{
			// Throws when RequiredOperationsType was never set, because the field starts as the
			// default enum value.
			ThrowIfInvalidConfiguration();

			if (!_internalConfigurationDone)
				InternalConfigure();

			if (IsProgressObjectEnabled())
				_progressObject.SetCurrentStepTotal(100);

			// Indexes into _internalSteps, not _steps; -1 means the check is not part of this run.
			int iStepHl = -1;
			int iStepHt = -1;
			int iStepOH = -1;
			for (int i = 0; i < _internalSteps.Count; i++)
			{
				switch (_internalSteps[i].Type)
				{
					case PfcCheckType.HiddenText:
						iStepHt = i;
						break;
					case PfcCheckType.HighlightedText:
						iStepHl = i;
						break;
					case PfcCheckType.OptionalHyphens:
						iStepOH = i;
						break;
				}
			}

			// Fixed order: highlight clearing, then hidden text, then optional hyphens, whatever
			// order the steps were added in.
			if (iStepHl >= 0)
			{
				// Cancellation is checked only between steps; a step already running is not
				// interrupted here.
				if (IsCancelled)
					return false;

				if (_highlightedTextParams != null && _highlightedTextParams.DefaultAction == PfcDefaultHighlightedTextAction.ClearHighlight)
					ClearHighlight(range, selection);

				if (IsProgressObjectEnabled())
					_progressObject.IncrementUpTo(_internalSteps[iStepHl].FinalPercent);
			}

			if (iStepHt >= 0)
			{
				if (IsCancelled)
					return false;

				if (_hiddenTextParams != null)
				{
					if (_hiddenTextParams.DefaultAction == PfcDefaultHiddenTextAction.Highlight)
						HighlightHiddenTextRanges(range, selection, (WdColorIndex)_hiddenTextParams.HighlightColor);
					else if (_hiddenTextParams.DefaultAction == PfcDefaultHiddenTextAction.Unhide)
						UnhideTextInRange(range);
				}

				if (IsProgressObjectEnabled())
					_progressObject.IncrementUpTo(_internalSteps[iStepHt].FinalPercent);
			}

			if (iStepOH >= 0)
			{
				if (IsCancelled)
					return false;

				if (_optionalHyphenParams != null && _optionalHyphenParams.DefaultAction == PfcDefaultHyphenAction.Remove)
					RemoveOptionalHyphens(range, selection);

				if (IsProgressObjectEnabled())
					_progressObject.IncrementUpTo(_internalSteps[iStepOH].FinalPercent);
			}

			if (IsProgressObjectEnabled())
			{
				_progressObject.IncrementUpTo(100);
				_progressObject.NextStep();
			}

			return true;
		}


		/// <summary>Called at the beginning of document-wide processing.</summary>
		public void ProcessDocumentPre(Document document)
		{
			if (!_internalConfigurationDone)
				InternalConfigure();
		}

		/// <summary>Called at the beginning of selection-wide processing.</summary>
		public void ProcessSelectionPre(Document document, Selection selection, WordDocumentSelection selectionObj)
		{
			if (!_internalConfigurationDone)
				InternalConfigure();
		}

		/// <summary>Called at the end of document-wide processing.</summary>
		public void ProcessDocumentPost(Document document)
		{
			// Configuration is forced so that _stepUnhideOn reflects the current steps before
			// deciding whether to restore.
			if (!_internalConfigurationDone)
				InternalConfigure();
			if (_stepUnhideOn)
				_hiddenFormattingBookmarkProcessor.RestoreInDocument(document);
		}

		/// <summary>Called at the end of selection-wide processing.</summary>
		public void ProcessSelectionPost(Document document, Selection selection, WordDocumentSelection selectionObj)
		{
			if (!_internalConfigurationDone)
				InternalConfigure();
			// With no document or selection there is nothing to restore against, so the restore is
			// skipped.
			if (_stepUnhideOn && document != null && selection != null)
				_hiddenFormattingBookmarkProcessor.RestoreInSelection(selection, document);
		}

		#endregion

		private void ThrowIfInvalidConfiguration()
		{
			if (_requiredOperations == PfcDocumentWideProcessorOperations.None)
				throw new InvalidOperationException("The specified operation type is invalid.");
		}

		private PfcDocumentWideProcessorOperations GetStepOperationType(PfcCheckType checkType)
		{
			// Hidden text and highlight checks run before per-match processing, optional hyphens
			// after it; other check types never run in this processor.
			switch (checkType)
			{
				case PfcCheckType.HiddenText:
				case PfcCheckType.HighlightedText:
					return PfcDocumentWideProcessorOperations.BeforeMatchProcessing;
				case PfcCheckType.OptionalHyphens:
					return PfcDocumentWideProcessorOperations.AfterMatchProcessing;
			}

			return PfcDocumentWideProcessorOperations.None;
		}

		private void InternalConfigure()
		{
			_stepUnhideOn = false;

			// An empty step list is an error here even though Process would otherwise find nothing
			// to do.
			if (_steps == null || _steps.Count == 0)
				throw new InvalidOperationException("No steps have been added.");

			int iStepHt = -1;
			int iStepHl = -1;
			int iStepOH = -1;
			int stepCount = 0;

			for (int i = 0; i < _steps.Count; i++)
			{
				Tuple<PfcCheckType, object> step = _steps[i];

				// Steps of the other operation type are ignored, so one added set of steps can
				// serve both the before and after passes.
				if (_requiredOperations != GetStepOperationType(step.Item1))
					continue;

				switch (step.Item1)
				{
					case PfcCheckType.HiddenText:
						iStepHt = i;
						stepCount++;
						break;
					case PfcCheckType.HighlightedText:
						iStepHl = i;
						stepCount++;
						break;
					case PfcCheckType.OptionalHyphens:
						iStepOH = i;
						stepCount++;
						break;
					default:
						continue;
				}
			}

			// A settings object of the wrong type becomes null, and Process then skips that step's
			// action while still advancing progress.
			_hiddenTextParams = (iStepHt == -1) ? null : _steps[iStepHt].Item2 as PfcCheckParamsHiddenText;
			_highlightedTextParams = (iStepHl == -1) ? null : _steps[iStepHl].Item2 as PfcCheckParamsHighlightedText;
			_optionalHyphenParams = (iStepOH == -1) ? null : _steps[iStepOH].Item2 as PfcCheckParamsOptionalHyphens;

			// Integer division: with 3 steps each step gets 33, FinalPercents are 33, 66 and 99,
			// and Process fills the last 1 up to 100.
			int step100Percent = (stepCount == 0) ? 0 : 100 / stepCount;

			_stepUnhideOn = iStepHt >= 0;

			_internalSteps = new List<InternalStep>(stepCount);
			int percentSum = 0;
			if (iStepHl >= 0)
			{
				percentSum += step100Percent;
				_internalSteps.Add(new InternalStep { Type = PfcCheckType.HighlightedText, FinalPercent = percentSum });

				// The remover is created once and reused across reconfigurations; it keeps the
				// protected state read at construction.
				if (_highlightRemoverRangeProcessor == null)
				{
					_highlightRemoverRangeProcessor = new HighlightRemoverRangeProcessor
					                                  	{
					                                  		CancellationToken = CancellationToken.None,
					                                  		ClearExceptSelectedColors = false,
					                                  		LookInHiddenText = true,
					                                  		ProgressObject = null,
					                                  		IsProtectedDocument = IsProtectedDocument
					                                  	};
					// Color 0 is added with ClearExceptSelectedColors false.
					_highlightRemoverRangeProcessor.AddColor(0);
				}
			}

			if (iStepHt >= 0)
			{
				percentSum += step100Percent;
				_internalSteps.Add(new InternalStep { Type = PfcCheckType.HiddenText, FinalPercent = percentSum });

				if (_hiddenFormattingBookmarkProcessor == null)
				{
					_hiddenFormattingBookmarkProcessor = new HiddenFormattingBookmarkProcessor
					                                     	{
					                                     		ApplicationObject = AppObject,
					                                     		CancellationToken = CancellationToken.None,
					                                     		HiddenTextFormatting = HiddenTextFormatting.HiddenFormatting,
					                                     		ProgressObject = null,
					                                     		SelectFoundText = false
					                                     	};
				}
			}

			if (iStepOH >= 0)
			{
				percentSum += step100Percent;
				_internalSteps.Add(new InternalStep { Type = PfcCheckType.OptionalHyphens, FinalPercent = percentSum });
			}

			_internalConfigurationDone = true;
		}

		private void UnhideTextInRange(Range range)
		{
			Microsoft.Office.Interop.Word.Font f = null;

			try
			{
				f = range.Font;
				// Sets the whole range's hidden attribute to 0, including any parts outside the
				// user's selection.
				f.Hidden = 0;
			}
			finally
			{
				if (f != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(f);
			}
		}

		/// <summary>Searches the specified range for hidden text and highlights all found ranges.</summary>
		/// <param name="range">The range to search. This object is not modified at all during the process.</param>
		/// <param name="selection">The selection object to use for finding out whether a given range is part of a selection or not. This parameter can be null.</param>
		/// <param name="highlightColor">The color to use for the highlights.</param>
		/// <returns>Returns true if any hidden text was highlighted. 
		/// Returns false if no hidden text was highlighted or if the search was cancelled by the user by activating the CancellationToken object, in which case the results of the highlight are unspecified.</returns>
		/// <exception cref="ArgumentNullException"><paramref name="range"/> is null.</exception>
		private bool HighlightHiddenTextRanges(Range range, WordDocumentSelection selection, WdColorIndex highlightColor)
		{
			if (range == null)
				throw new ArgumentNullException("range");

			bool hasSelection = (selection != null);
			bool hiddenTextFound = false;

			Range analyzeRange = null;
			Microsoft.Office.Interop.Word.Find find = null;
			Microsoft.Office.Interop.Word.Font f = null;

			try
			{
				// Searching runs on a duplicate so the caller's range keeps its bounds.
				analyzeRange = range.Duplicate;
				// Find only matches text Word can see, so hidden text is made searchable before
				// the search.
				WordHelpers.EnableHiddenTextInRange(analyzeRange);

				analyzeRange.Collapse(WdCollapseDirection.wdCollapseStart);

				find = analyzeRange.Find;
				if (find == null)
					return false;

				// An empty search text with Format true makes Find match by formatting only, here
				// any hidden run.
				find.Text = "";
				find.Forward = true;
				find.Wrap = WdFindWrap.wdFindStop;
				find.Format = true;

				f = find.Font;
				f.Hidden = -1;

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
								// The match may be cut down to the part inside the selection;
								// continueReplace false means later matches lie outside it and the
								// loop ends.
								inSelection = selection.InSelectionShrinkable(analyzeRange, out continueReplace, out rangeModified);
							}
							else
							{
								inSelection = true;
								continueReplace = true;
							}

							if (inSelection)
							{
								analyzeRange.HighlightColorIndex = highlightColor;
								hiddenTextFound = true;

								int oldRangeEnd = analyzeRange.End;
								analyzeRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								// If collapsing did not move the start past the old end, the
								// search is not advancing and the loop stops to avoid repeating
								// the same match.
								if (analyzeRange.Start < oldRangeEnd)
									done = true;
							}

							else
							{
								int oldRangeEnd = analyzeRange.End;
								analyzeRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								if (analyzeRange.Start < oldRangeEnd)
									done = true;
							}

							if (!continueReplace)
								break;
						}
						else
						{
							// Matches with empty text either still span characters and are skipped
							// past, or are collapsed, which ends the loop.
							if (analyzeRange.End < analyzeRange.Start || analyzeRange.End < 0)
								done = true;
							else if (analyzeRange.Start != analyzeRange.End)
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
				if (f != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(f);
				if (find != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
				if (analyzeRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(analyzeRange);
			}

			if (IsCancelled)
				return false;

			if (IsProgressObjectEnabled())
			{
				_progressObject.IncrementToEnd();
				// This advances the shared progress object to its next step, in addition to the
				// NextStep Process calls at its own end.
				_progressObject.NextStep();
			}

			return hiddenTextFound;
		}

		private bool ClearHighlight(Range range, WordDocumentSelection selection)
		{
			if (_highlightRemoverRangeProcessor != null)
			{
				Range copyRange = null;
				try
				{
					// The remover receives a duplicate so the caller's range is not altered by it.
					copyRange = range.Duplicate;

					bool retVal = _highlightRemoverRangeProcessor.Process(copyRange, selection);
					return retVal;
				}
				finally
				{
					if (copyRange != null)
						JaldeNia.Office.OfficeHelpers.ReleaseComObject(copyRange);
				}
			}
			return false;
		}

		/// <summary>Searches the specified range for optional hyphens and removes them from the specified range.</summary>
		/// <param name="range">The range to search. This object is not modified at all during the process.</param>
		/// <param name="selection">The selection object to use for finding out whether a given range is part of a selection or not. This parameter can be null.</param>
		/// <returns>Returns true if any optional hyphens were removed. 
		/// Returns false if no optional hyphens were removed or if the search was cancelled by the user by activating the CancellationToken object, in which case the results of the removal are unspecified.</returns>
		private bool RemoveOptionalHyphens(Range range, WordDocumentSelection selection)
		{
			Microsoft.Office.Interop.Word.Find find = null;
			Microsoft.Office.Interop.Word.Replacement replacement = null;
			Range analyzeRange = null;

			bool hasSelection = (selection != null);
			bool done = false;

			int counter = 0;

			try
			{
				analyzeRange = range.Duplicate;
				WordHelpers.EnableHiddenTextInRange(analyzeRange);

				analyzeRange.Collapse(WdCollapseDirection.wdCollapseStart);

				find = analyzeRange.Find;
				if (find == null)
					return false;

				replacement = find.Replacement;
				if (replacement == null)
					return false;

				// Word's ^- code matches optional hyphens; the empty replacement deletes each
				// match.
				find.Text = "^-";
				find.Forward = true;
				find.Wrap = WdFindWrap.wdFindStop;
				find.Format = false;

				replacement.Text = "";

				while (!done)
				{
					if (IsCancelled)
						return false;

					find.Execute(Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing, WdReplace.wdReplaceNone,
					             Type.Missing, Type.Missing, Type.Missing,
					             Type.Missing);

					if (find.Found)
					{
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
								// The match is collapsed to its start so the replace-one Find from
								// that point hits the same hyphen again and removes it.
								analyzeRange.Collapse(WdCollapseDirection.wdCollapseStart);

								if (find.Execute(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, WdReplace.wdReplaceOne,  Type.Missing, Type.Missing, Type.Missing, Type.Missing))
								{
									counter++;

									int oldRangeEnd = analyzeRange.End;
									analyzeRange.Collapse(WdCollapseDirection.wdCollapseEnd);
									if (analyzeRange.Start < oldRangeEnd)
										done = true;
								}
								else
								{
									// If the replacing Find finds nothing, the loop ends rather
									// than risk cycling.
									done = true;
								}
							}
							else
							{
								int oldRangeEnd = analyzeRange.End;
								analyzeRange.Collapse(WdCollapseDirection.wdCollapseEnd);
								if (analyzeRange.Start < oldRangeEnd)
									done = true;
							}

							if (!continueReplace)
								break;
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
				}
			}
			finally
			{
				if (replacement != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(replacement);
				if (find != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(find);
				if (analyzeRange != null)
					JaldeNia.Office.OfficeHelpers.ReleaseComObject(analyzeRange);
			}

			// A cancelled run returns false earlier even if some hyphens were already removed.
			return counter > 0;
		}

		/// <summary>
		/// FinalPercent is the cumulative progress value reached when the step has finished.
		/// </summary>
		private class InternalStep
		{
			public PfcCheckType Type { get; set; }
			public int FinalPercent { get; set; }
		}
	}
}
