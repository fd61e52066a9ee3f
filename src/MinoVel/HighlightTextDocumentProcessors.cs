/*
 * Applies or removes highlighting across the stories of a Word document and turns each run into a
 * status, a count and a message. In each processor, Process builds a new range processor from the
 * stored settings, validates it, and optionally attaches a MultiStepProgress that forwards only
 * rising percentages to the caller's progress object. It then runs the shared
 * WordDocumentProcessor and maps cancellation, the scope-processed flag and document protection
 * onto a result. Settings and the CancellationToken must be set before Process is called. The
 * remaining types switch a UI control into remove mode, delete or rename item-list files on disk,
 * and derive a find/replace result from match counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using JaldeNia;
using JaldeNia.Common;
using JaldeNia.IO;
using JaldeNia.Office;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

using MSWord = Microsoft.Office.Interop.Word;

namespace MinoVel
{
	/// <summary>
	/// Holds the text items and highlight colour between runs and hands copies of the settings to a
	/// new HighlightApplierRangeProcessor on each Process call.
	/// </summary>
	internal class HighlightApplyDocumentProcessor : IDocumentProcessor
	{
		/// <summary>
		/// Items accumulate over AddTextItem and AddTextItems calls until ClearTextItems; an empty
		/// list makes IsValidConfiguration false.
		/// </summary>
		private List<SimpleFormattableTextItem> _textItems = new List<SimpleFormattableTextItem>();
		private WordDocumentProcessor _documentProcessor;
		/// <summary>
		/// The constructor sets StoryFilter to All independently of this default; only the
		/// ProcessingScope setter replaces it with the filter mapped from a scope.
		/// </summary>
		private WordDocumentExtendedScope _scope = WordDocumentExtendedScope.EntireDocument;
		/// <summary>
		/// IsValidConfiguration compares this to WordConstants.Word2000, so the default of 0 keeps
		/// the configuration invalid until it is set.
		/// </summary>
		private int _wordVersion;
		private int _highlightColor;

		private int _lastProgressValue;	// just a simple protection from possible decrease in progress value

		#region Constructor

		public HighlightApplyDocumentProcessor()
		{
			_documentProcessor = new WordDocumentProcessor();
			// Empty ranges are passed to the range processor here, unlike the counting pass in
			// GetProgressObject, which sets this to false.
			_documentProcessor.ProcessEmptyRanges = true;
			_documentProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
		}

		#endregion Constructor

		#region IDocumentProcessor

		public object ProcessingScope
		{
			get { return _scope; }
			// Rejects null, a value of another type, and an undefined enum value such as
			// (WordDocumentExtendedScope)999, which passes the type check but fails IsDefined;
			// only then are the scope and the inner story filter updated together.
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (!(value is WordDocumentExtendedScope))
					throw new ArgumentOutOfRangeException("value", "Processing Scope must be of type WordDocumentExtendedScope.");

				var scope = (WordDocumentExtendedScope)value;

				if (!Enum.IsDefined(typeof(WordDocumentExtendedScope), scope))
					throw new ArgumentOutOfRangeException("value", "ProcessingScope must be a value from WordDocumentExtendedScope enumeration.");

				_scope = scope;
				_documentProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
			}
		}

		public bool IsValidConfiguration
		{
			get
			{
				if (_textItems == null || _textItems.Count == 0)
					return false;
				if (_wordVersion < WordConstants.Word2000)
					return false;
				return true;
			}
		}

		public bool IsCancelled { get { return CancellationToken.IsCancellationRequested; } }

		/// <summary>
		/// The token is stored on the inner processor; Process checks it only after ProcessDocument
		/// returns and then reports Cancelled with count 0, ignoring ProcessedCount.
		/// </summary>
		public CancellationToken CancellationToken
		{
			get { return _documentProcessor.CancellationToken; }
			set { _documentProcessor.CancellationToken = value; }
		}

		#endregion IDocumentProcessor

		#region Properties

		public int WordVersion
		{
			get { return _wordVersion; }
			set { _wordVersion = value; }
		}

		public MSWord.Application AppObject { get; set; }

		#endregion Properties

		#region Text item methods

		/// <summary>
		/// Null items are ignored and duplicates are kept.
		/// </summary>
		public void AddTextItem(SimpleFormattableTextItem item)
		{
			if (item == null)
				return;
			_textItems.Add(item);
		}

		/// <summary>
		/// Only a null collection is ignored; null elements inside it are added, unlike with
		/// AddTextItem.
		/// </summary>
		public void AddTextItems(IEnumerable<SimpleFormattableTextItem> collection)
		{
			if (collection == null)
				return;
			_textItems.AddRange(collection);
		}

		public void ClearTextItems()
		{
			_textItems = new List<SimpleFormattableTextItem>();
		}

		#endregion Text item methods

		#region Highlight apply settings

		/// <summary>
		/// Passed unchanged to the range processor on each Process call; no range check is made
		/// here.
		/// </summary>
		public int HighlightColor
		{
			get { return _highlightColor; }
			set { _highlightColor = value; }
		}

		#endregion Highlight apply settings

		#region Execution

		/// <summary>
		/// Any object that is not an MSWord.Document, including null, throws ArgumentNullException.
		/// A new range processor per call means ProcessedCount reflects this run only.
		/// </summary>
		public IDocumentProcessingResult Process(object document, ISimpleProgress overallProgressObject)
		{
			MSWord.Document doc = document as MSWord.Document;
			if (doc == null)
				throw new ArgumentNullException("document");

			var rangeProcessor = new HighlightApplierRangeProcessor(doc);
			rangeProcessor.HighlightColor = _highlightColor;
			rangeProcessor.AddTextItems(_textItems);
			rangeProcessor.AppObject = this.AppObject;
			rangeProcessor.WordVersion = _wordVersion;

			// A failed Validate returns Failed with count 0 before any story is traversed.
			if (!rangeProcessor.Validate())
				return new DocumentProcessingResultSimple(DocumentProcessingStatus.Failed, 0, "Incorrect configuration");
			// Read before processing; when the run succeeds, a protected document turns Success
			// into SuccessWithNotices and adds a note to the message.
			bool isProtectedDocument = rangeProcessor.IsProtectedDocument;

			var storyFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(_scope);

			if (overallProgressObject != null)
			{
				// Progress is built only when the caller supplies an object; otherwise the range
				// processor gets no progress object.
				var mprogress = GetProgressObject(rangeProcessor.HasValidRegex, doc, storyFilter, overallProgressObject);
				rangeProcessor.ProgressObject = mprogress;
			}

			_documentProcessor.RangeProcessor = rangeProcessor;
			// A false return is reported as SuccessNothingFound with count 0, whatever
			// ProcessedCount holds.
			bool scopeProcessed = _documentProcessor.ProcessDocument(doc);

			if (CancellationToken.IsCancellationRequested)
				return new DocumentProcessingResultSimple(DocumentProcessingStatus.Cancelled, 0, "");

			int matchCount = rangeProcessor.ProcessedCount;
			string affectedCountMessage = string.Format(Properties.Resources._Std_Message_ProcessedItemCount, matchCount);
			if (scopeProcessed)
			{
				DocumentProcessingStatus status;
				if (isProtectedDocument)
				{
					status = DocumentProcessingStatus.SuccessWithNotices;
					affectedCountMessage += " " + Properties.Resources.BatchTool_Result_NoteProtectedDocument;
				}
				else
					status = DocumentProcessingStatus.Success;
				return new DocumentProcessingResultSimple(status, matchCount, affectedCountMessage);
			}
			return new DocumentProcessingResultSimple(DocumentProcessingStatus.SuccessNothingFound, 0, Properties.Resources.BatchTool_Result_SuccessNothingFound);
		}

		/// <summary>
		/// With a valid regex, a separate pass over the same stories (ExitOnSuccess false) fills a
		/// WordProgressObjectSetupRangeProcessorWithParaCount, which then defines the steps of the
		/// MultiStepProgress; without one, the range-weighted default steps are used.
		/// </summary>
		private MultiStepProgress GetProgressObject(bool hasRegex, MSWord.Document document, WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
		{
			MultiStepProgress progress;
			if (hasRegex)
			{
				progress = new MultiStepProgress();
				var processor = new WordProgressObjectSetupRangeProcessorWithParaCount();

				// The overall object is normalised to 0..100, so the integer percentages from
				// GetTotalPercentInt can go straight to IncrementUpTo.
				overallProgressObject.NotificationSize = 1;
				overallProgressObject.Total = 100;
				var docProcess = new WordDocumentProcessor();
				docProcess.ExitOnSuccess = false;
				docProcess.ProcessEmptyRanges = false;
				docProcess.RangeProcessor = processor;
				docProcess.StoryFilter = storyTypes;
				docProcess.ProcessDocument(document);
				processor.ConfigureProgressObject(progress);
				progress.NotificationSize = 1;
				// Only increases are forwarded: step values giving 40, 35 and 50 percent forward
				// 40 and 50. Exceptions are swallowed so that a progress failure cannot stop
				// processing.
				progress.ProgressChanged += (sender, args) =>
				{
					try
					{
						var pr = sender as MultiStepProgress;
						if (pr == null)
							return;
						int value = pr.GetTotalPercentInt(args.Value);
						if (value > _lastProgressValue)
						{
							_lastProgressValue = value;
							overallProgressObject.IncrementUpTo(value);
						}
					}
					catch (Exception)
					{
					}
				};
			}
			else
				progress = GetDefaultProgressObject(document, storyTypes, overallProgressObject);
			// Reset after the handler is attached and before processing, so a second Process call
			// starts from 0 rather than suppressing values below the last run's maximum.
			_lastProgressValue = 0;
			return progress;
		}

		/// <summary>
		/// The first processable range gets 80 percent and the rest share 20 percent equally; with
		/// 0 or 1 ranges, a single step takes 100 percent.
		/// </summary>
		private MultiStepProgress GetDefaultProgressObject(MSWord.Document document, WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
		{
			int progressRangeCount = WordDocumentProcessor.GetDocumentProcessableRangeCount(document, false, storyTypes);

			overallProgressObject.NotificationSize = 1;
			overallProgressObject.Total = 100;

			var progress = new MultiStepProgress();
			if (progressRangeCount <= 1)
				progress.AddStep(new ProgressStep { Key = "main", PercentOfTotal = 100d });
			else
			{
				double singleRangeLength = 80d;
				// Reached only when the count is at least 2, so it never divides by zero. Example:
				// 5 ranges give main_1 80 and main_2 to main_5 5 each, totalling 100.
				double rangeLength = (100d - singleRangeLength) / (progressRangeCount - 1);
				progress.AddStep(new ProgressStep { Key = "main_1", PercentOfTotal = singleRangeLength });
				for (int i = 2; i <= progressRangeCount; i++)
					progress.AddStep(new ProgressStep { Key = "main_" + i.ToString(), PercentOfTotal = rangeLength });
			}

			progress.NotificationSize = 1;
			// Same rising-only forwarding as in GetProgressObject, and it also swallows
			// exceptions.
			progress.ProgressChanged += (sender, args) =>
			{
				try
				{
					var dp = sender as MultiStepProgress;
					if (dp == null)
						return;
					int value = dp.GetTotalPercentInt(args.Value);
					if (value > _lastProgressValue)
					{
						_lastProgressValue = value;
						overallProgressObject.IncrementUpTo(value);
					}
				}
				catch (Exception)
				{
				}
			};
			return progress;
		}

		#endregion Execution
	}

	/// <summary>
	/// Collects colour codes and two flags and passes them to a new HighlightRemoverRangeProcessor
	/// on each Process call.
	/// </summary>
	internal class HighlightClearDocumentProcessor : IDocumentProcessor
	{
		/// <summary>
		/// The set drops repeated colours. IsValidConfiguration counts every entry, but Process
		/// skips -1, so a set holding only -1 is valid here yet gives the range processor no
		/// colours.
		/// </summary>
		private HashSet<int> _colors = new HashSet<int>();
		/// <summary>
		/// Hidden text is searched unless this is turned off.
		/// </summary>
		private bool _lookInHiddenText = true;
		private bool _clearExceptSelectedColors = false;
		private WordDocumentProcessor _documentProcessor;
		private WordDocumentExtendedScope _scope = WordDocumentExtendedScope.EntireDocument;

		private int _lastProgressValue;	// just a simple protection from possible decrease in progress value

		#region Constructor

		public HighlightClearDocumentProcessor()
		{
			_documentProcessor = new WordDocumentProcessor();
			_documentProcessor.ProcessEmptyRanges = true;
			_documentProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
		}

		#endregion Constructor

		#region IDocumentProcessor

		public object ProcessingScope
		{
			get { return _scope; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (!(value is WordDocumentExtendedScope))
					throw new ArgumentOutOfRangeException("value", "Processing Scope must be of type WordDocumentExtendedScope.");

				var scope = (WordDocumentExtendedScope)value;

				if (!Enum.IsDefined(typeof (WordDocumentExtendedScope), scope))
					throw new ArgumentOutOfRangeException("value", "ProcessingScope must be a value from WordDocumentExtendedScope enumeration.");

				_scope = scope;
				_documentProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
			}
		}

		public bool IsValidConfiguration
		{
			get
			{
				if (_colors == null || _colors.Count == 0)
					return false;
				return true;
			}
		}

		public bool IsCancelled { get { return CancellationToken.IsCancellationRequested; } }

		public CancellationToken CancellationToken
		{
			get { return _documentProcessor.CancellationToken; }
			set { _documentProcessor.CancellationToken = value; }
		}

		#endregion IDocumentProcessor

		#region Highlight remove settings

		public bool ClearExceptSelectedColors
		{
			get { return _clearExceptSelectedColors; }
			set { _clearExceptSelectedColors = value; }
		}

		public bool LookInHiddenText
		{
			get { return _lookInHiddenText; }
			set { _lookInHiddenText = value; }
		}

		public void AddColor(int color)
		{
			_colors.Add(color);
		}

		public void ClearColors()
		{
			_colors.Clear();
		}

		#endregion Highlight remove settings

		#region Execution

		/// <summary>
		/// Same flow as HighlightApplyDocumentProcessor.Process, except for the colour filtering
		/// and the protected-document check below; a non-document argument throws
		/// ArgumentNullException.
		/// </summary>
		public IDocumentProcessingResult Process(object document, ISimpleProgress overallProgressObject)
		{
			MSWord.Document doc = document as MSWord.Document;
			if (doc == null)
				throw new ArgumentNullException("document");

			var rangeProcessor = new HighlightRemoverRangeProcessor(doc);
			rangeProcessor.LookInHiddenText = LookInHiddenText;
			rangeProcessor.ClearExceptSelectedColors = ClearExceptSelectedColors;
			// Entries equal to -1 are not passed on.
			foreach (int color in _colors)
			{
				if (color == -1)
					continue;
				rangeProcessor.AddColor(color);
			}

			if (!rangeProcessor.Validate())
				return new DocumentProcessingResultSimple(DocumentProcessingStatus.Failed, 0, "Incorrect configuration");

			bool isProtectedDocument = rangeProcessor.IsProtectedDocument;
			// A protected document combined with HasAnyHighlightColor fails before traversal with
			// a dedicated message; protection alone only adds a notice after a successful run.
			if (isProtectedDocument && rangeProcessor.HasAnyHighlightColor)
				return new DocumentProcessingResultSimple(DocumentProcessingStatus.Failed, 0, Properties.Resources.BatchTool_Result_HighlightingTool_RemoveTool_RemoveAll_ProtectedCannotContinue);

			var storyFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(_scope);

			if (overallProgressObject != null)
			{
				// Only the range-weighted default steps are used here; there is no separate
				// counting pass.
				MultiStepProgress mprogress = GetDefaultProgressObject(doc, storyFilter, overallProgressObject);
				rangeProcessor.ProgressObject = mprogress;
			}

			_documentProcessor.RangeProcessor = rangeProcessor;
			// As in the apply processor, false maps to SuccessNothingFound, and cancellation
			// overrides every other outcome.
			bool scopeProcessed = _documentProcessor.ProcessDocument(doc);

			if (CancellationToken.IsCancellationRequested)
				return new DocumentProcessingResultSimple(DocumentProcessingStatus.Cancelled, 0, "");

			int matchCount = rangeProcessor.ProcessedCount;
			string affectedCountMessage = string.Format(Properties.Resources._Std_Message_ProcessedItemCount, matchCount);
			if (scopeProcessed)
			{
				DocumentProcessingStatus status;
				if (isProtectedDocument)
				{
					status = DocumentProcessingStatus.SuccessWithNotices;
					affectedCountMessage += " " + Properties.Resources.BatchTool_Result_NoteProtectedDocument;
				}
				else
					status = DocumentProcessingStatus.Success;
				return new DocumentProcessingResultSimple(status, matchCount, affectedCountMessage);
			}
			return new DocumentProcessingResultSimple(DocumentProcessingStatus.SuccessNothingFound, 0, Properties.Resources.BatchTool_Result_SuccessNothingFound);
		}

		/// <summary>
		/// Same 80/20 weighting and rising-only forwarding as the apply processor's default
		/// progress. Example: 3 ranges give 80, 10 and 10.
		/// </summary>
		private MultiStepProgress GetDefaultProgressObject(MSWord.Document document, WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
		{
			int progressRangeCount = WordDocumentProcessor.GetDocumentProcessableRangeCount(document, false, storyTypes);

			overallProgressObject.NotificationSize = 1;
			overallProgressObject.Total = 100;

			var progress = new MultiStepProgress();
			if (progressRangeCount <= 1)
				progress.AddStep(new ProgressStep { Key = "main", PercentOfTotal = 100d });
			else
			{
				double singleRangeLength = 80d;
				double rangeLength = (100d - singleRangeLength) / (progressRangeCount - 1);
				progress.AddStep(new ProgressStep { Key = "main_1", PercentOfTotal = singleRangeLength });
				for (int i = 2; i <= progressRangeCount; i++)
					progress.AddStep(new ProgressStep { Key = "main_" + i.ToString(), PercentOfTotal = rangeLength });
			}

			progress.NotificationSize = 1;
			progress.ProgressChanged += (sender, args) =>
			{
				try
				{
					var dp = sender as MultiStepProgress;
					if (dp == null)
						return;
					int value = dp.GetTotalPercentInt(args.Value);
					if (value > _lastProgressValue)
					{
						_lastProgressValue = value;
						overallProgressObject.IncrementUpTo(value);
					}
				}
				catch (Exception)
				{
				}
			};
			return progress;
		}

		#endregion Execution
	}

	#region Helpers

	/// <summary>
	/// Ties a HighlightFindRemoveCtl to the tool framework and switches it to Remove mode when it
	/// is constructed.
	/// </summary>
	internal class HighlightRemoveCtlUiManager : IToolControlUiManager
	{
		private HighlightFindRemoveCtl _ctl = null;
		private bool _ignoreEvents = false;

		public MSWord.Application AppObject { get; set; }

		public SaveFileDialog SaveFileDialog { get; set;  }

		public OpenFileDialog OpenFileDialog { get; set; }

		#region Constructors

		/// <summary>
		/// Private so that every usable instance is created with a non-null control.
		/// </summary>
		private HighlightRemoveCtlUiManager() { }

		public HighlightRemoveCtlUiManager(HighlightFindRemoveCtl control)
		{
			if (control == null)
				throw new ArgumentNullException("control");
			_ctl = control;
			_ctl.Mode = HighlightFindRemoveCtlMode.Remove;
		}

		#endregion Constructors

		#region IToolControlUiManager

		public UserControl ManagedControl
		{
			get { return _ctl; }
		}

		#endregion IToolControlUiManager
	}

	/// <summary>
	/// Manages item-list files through their FilePath; lists marked read-only or internal are never
	/// changed.
	/// </summary>
	internal class SimpleFormattableTextItemListManager : IToolItemListManager
	{
		#region IToolItemListManager

		/// <summary>
		/// Returns false without touching the disk for read-only or internal lists, an empty path
		/// or a missing file. Exceptions from File.Delete propagate.
		/// </summary>
		public bool DeleteList(JaldeNia.IO.ToolItemList list)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			if (list.IsReadOnly || list.IsInternal)
				return false;
			string path = list.FilePath;
			if (string.IsNullOrEmpty(path))
				return false;
			if (!System.IO.File.Exists(path))
				return false;
			System.IO.File.Delete(path);
			return true;
		}

		/// <summary>
		/// Throws for a null list or an empty name, and returns false for a protected list, a
		/// missing file, an unchanged name or an existing target. The list object is updated only
		/// after the copy and delete both succeed.
		/// </summary>
		public bool RenameList(JaldeNia.IO.ToolItemList list, string newName)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			if (string.IsNullOrEmpty(newName))
				throw new ArgumentNullException("newName");
			if (list.IsReadOnly || list.IsInternal)
				return false;
			string path = list.FilePath;
			if (string.IsNullOrEmpty(path))
				return false;
			if (!System.IO.File.Exists(path))
				return false;
			if (newName == System.IO.Path.GetFileNameWithoutExtension(path))
				return false;
			// The new file always gets a .txt extension in the same folder, whatever the old
			// extension was; for example, Lists/Colors.dat renamed to Marks becomes
			// Lists/Marks.txt.
			string newPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(path), newName + ".txt");
			if (System.IO.File.Exists(newPath))
				return false;

			// Copy followed by Delete rather than a move; if Delete throws, both files remain and
			// the list keeps its old path.
			System.IO.File.Copy(path, newPath);
			System.IO.File.Delete(path);

			list.FilePath = newPath;
			list.Name = newName;
			return true;
		}

		public List<JaldeNia.IO.ToolItemList> LoadConfigurationLists()
		{
			return SimpleFormattableTextItemHelpers.GetConfigLists();
		}

		public string ListPath
		{
			get { return SimpleFormattableTextItemHelpers.GetListFolderPath(); }
		}

		#endregion IToolItemListManager
	}

	#endregion Helpers

	/// <summary>
	/// Process result model for multiple Find/Replace.
	/// </summary>
	internal class DocumentProcessingResultMultipleFindReplace : IDocumentProcessingResult
	{
		private bool _isProtectedDocument;

		#region Constructors

		/// <summary>
		/// Skips outrank errors: any field-overlap or no-change skip gives SuccessWithNotices even
		/// when failures occurred. Otherwise failures give SuccessWithErrors if anything succeeded,
		/// else SuccessNothingFound. For example, 3 successes and 1 unknown failure give
		/// SuccessWithErrors, and adding 1 skip gives SuccessWithNotices.
		/// </summary>
		public DocumentProcessingResultMultipleFindReplace(WordMultipleReplaceMatchProcessor processor, bool isProtectedDocument)
		{
			if (processor == null)
				throw new ArgumentNullException("processor");
			_isProtectedDocument = isProtectedDocument;

			// 1. the most important, status

			if (processor.MatchSkippedFieldOverlapCount > 0 || processor.MatchSkippedNoChangeCount > 0)
				Status = DocumentProcessingStatus.SuccessWithNotices;
			else if (processor.RangeMismatchErrorCount > 0 || processor.MatchUnknownFailureCount > 0)
			{
				if (processor.MatchSuccessCount > 0)
					Status = DocumentProcessingStatus.SuccessWithErrors;
				else
					Status = DocumentProcessingStatus.SuccessNothingFound;
			}
			else
				Status = DocumentProcessingStatus.Success;
			// Protection only upgrades plain Success; error and nothing-found statuses are kept.
			if (isProtectedDocument && Status == DocumentProcessingStatus.Success)
				Status = DocumentProcessingStatus.SuccessWithNotices;

			// 2. 'Replaced count' information

			AffectedCount = processor.MatchSuccessCount;

			// 3. Detailed information

			var reportGenerator = new WordMultipleReplaceMatchProcessorReportGenerator(isProtectedDocument);
			// The full text report becomes DetailedInformation; AffectedCount is the success
			// count, even when there were errors.
			reportGenerator.Mode = WordMultipleReplaceMatchProcessorReportGeneratorMode.All;
			DetailedInformation = reportGenerator.GetTextReport(processor);
		}

		/// <summary>
		/// Used when no match processor exists; the count is always 0. The detail text is a fixed
		/// nothing-found message, a status description with the protection note, or a plain status
		/// description.
		/// </summary>
		public DocumentProcessingResultMultipleFindReplace(DocumentProcessingStatus status, bool isProtectedDocument)
		{
			_isProtectedDocument = isProtectedDocument;

			// 1. the most important, status
			Status = status;
			if (isProtectedDocument && Status == DocumentProcessingStatus.Success)
				Status = DocumentProcessingStatus.SuccessWithNotices;

			// 2. 'Replaced count' information
			AffectedCount = 0;

			// 3. Detailed information
			if (Status == DocumentProcessingStatus.SuccessNothingFound)
				DetailedInformation = Properties.Resources.BatchTool_Result_SuccessNothingFound;
			else if (isProtectedDocument && Status == DocumentProcessingStatus.SuccessWithNotices)
				DetailedInformation = BatchOperationHelpers.GetDocumentProcessingStatusDescription(Status, Properties.Resources.BatchTool_Result_NoteProtectedDocument);
			else
				DetailedInformation = BatchOperationHelpers.GetDocumentProcessingStatusDescription(Status, "");
		}

		#endregion Constructors

		public bool IsProtectedDocument { get { return _isProtectedDocument; } }

		#region IDocumentProcessingResult

		#region - Status -

		private DocumentProcessingStatus _status;
		/// <summary>
		/// The private setter rejects undefined enum values, so every status set by either
		/// constructor must be a defined member.
		/// </summary>
		public DocumentProcessingStatus Status
		{
			get { return _status; }
			private set
			{
				if (!Enum.IsDefined(typeof(DocumentProcessingStatus), value))
					throw new ArgumentOutOfRangeException("value");
				_status = value;
			}
		}

		#endregion - Status -

		#region - DetailedInformation -

		private string _detailedInformation;
		public string DetailedInformation
		{
			// A null report from the generator is returned as an empty string.
			get { return _detailedInformation ?? String.Empty; }
			private set
			{
				_detailedInformation = value;
			}
		}

		#endregion - DetailedInformation -

		#region - AffectedCount -

		private int _affectedCount;
		public int AffectedCount
		{
			get { return _affectedCount; }
			// A negative MatchSuccessCount would make the first constructor throw here.
			private set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("value");
				_affectedCount = value;
			}
		}

		#endregion - AffectedCount -

		#endregion IDocumentProcessingResult
	}
}
