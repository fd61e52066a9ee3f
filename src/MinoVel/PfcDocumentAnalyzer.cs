using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using MSOWord = Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

namespace MinoVel
{
  /// <summary>
  /// The JaldeNia analyzer class for Microsoft Word documents.
  /// </summary>
  internal sealed class PfcDocumentAnalyzer
  {
    /// <summary>
    /// Rejects a null application and any version below 11, the same limits CreateFinderObjects
    /// repeats, so the finders are never built for a version this class refuses.
    /// </summary>
    public PfcDocumentAnalyzer(MSOWord.Application appObject, int appVersion)
    {
      if (appObject == null)
        throw new ArgumentNullException("appObject");
      if (appVersion < WordConstants.Word2003)
        throw new ArgumentOutOfRangeException("appVersion");

      AppObject = appObject;
      AppVersion = appVersion;
      // The finders are created here but both stay switched off until ConfigureFromProfile has
      // run, so an analyzer that was never configured runs no finder.
      CreateFinderObjects(appObject, appVersion);
      _foundIssues = new List<PfcMatchRecord>();
    }

    public MSOWord.Application AppObject { get; private set; }

    public int AppVersion { get; private set; }

    /// <summary>
    /// The profile to use when analyzing the document.
    /// </summary>
    public PfcProfile SelectedProfile
    {
      get { return _profile; }
    }

    /// <summary>
    /// Any found issues in the document that have been logged.
    /// </summary>
    public List<PfcMatchRecord> FoundIssues
    {
      // Lazily recreated so callers never see null, although the constructor and every Analyze
      // call already assign a fresh list.
      get
      {
        if (_foundIssues == null)
          _foundIssues = new List<PfcMatchRecord>();
        return _foundIssues;
      }
    }

    /// <summary>
    /// The scope to use when analyzing the document.
    /// </summary>
    public WordDocumentExtendedScope Scope
    {
      get { return _scope; }
      set
      {
        // None is refused because it stands for no scope at all and would leave nothing to
        // analyze; the default is EntireDocument.
        if (value == WordDocumentExtendedScope.None)
          throw new ArgumentOutOfRangeException("value");
        _scope = value;
      }
    }

    /// <summary>
    /// True if the last process request was cancelled.
    /// </summary>
    public bool IsCancelled
    {
      // Reads the token on each call, so a token replaced after a run reports the new state, not
      // the state of that run.
      get { return CancellationToken.IsCancellationRequested; }
    }

    public CancellationToken CancellationToken { get; set; }

    /// <summary>
    /// Configures the analyzer from the options on the specified profile.
    /// </summary>
    /// <param name="profile">The profile to use for the configuration.</param>
    public void ConfigureFromProfile(PfcProfile profile)
    {
      if (profile == null)
        throw new ArgumentNullException("profile");

      // Each finder decides from the profile whether it is activated, and that flag is copied
      // here; Analyze and the progress estimate only consult the copied flags.
      _falseTocFinder.ConfigureFromProfile(profile);
      _useFalseTocFinder = _falseTocFinder.IsActivated;
      _redundantBookmarkFinder.ConfigureFromProfile(profile);
      _useRedundantBookmarkFinder = _redundantBookmarkFinder.IsActivated;
      // Stored last, so if a finder throws while reading the profile, the previous profile stays
      // in place.
      _profile = profile;
    }

    /// <summary>
    /// Performs the document analysis.
    /// </summary>
    /// <param name="document">The document to process.</param>
    /// <param name="selection">The current selection object.</param>
    /// <param name="overallProgressObject">The overall progress indicator.</param>
    /// <returns>A <see cref="PfcDocumentContentReport"/> object which lists the findings from the search.</returns>
    public PfcDocumentContentReport Analyze(MSOWord.Document document,
      MSOWord.Selection selection, ISimpleProgress overallProgressObject)
    {
      if (document == null)
        throw new ArgumentNullException("document");
      // A profile is required because the range analyzer and both finders take their options from
      // it.
      if (_profile == null)
        throw new InvalidOperationException("No valid profile to analyze the document.");

      // clear out existing items
      _foundIssues = new List<PfcMatchRecord>();

      // document variables
      string fullDocPath = GetFullPath(document);

      // setup document class and confirm support
      WordDocumentSelection docSelection = null;
      WordScreenUpdatingDisabler screenDisabler = null;
      WordRevisionDisplayChanger revDisplayManager = null;
      try
      {
        // Only a Selection scope creates docSelection; for every other scope it stays null, and
        // the finders and TOC counting treat null as "whole document".
        if (Scope == WordDocumentExtendedScope.Selection)
        {
          docSelection = new WordDocumentSelection(selection);
          // note: we use the doc selection object as the differentiator
          // of whether the process was for the selection or not (null)
          if (!docSelection.IsSupported(true, false, false))
            return new PfcDocumentContentReport(fullDocPath);
        }

        // setup range processor and validate if we need to process
        PfcStoryRangeAnalyzer rangeProcessor =
          new PfcStoryRangeAnalyzer(AppObject, AppVersion);
        rangeProcessor.Document = document;
        if (_profile != null)
          rangeProcessor.ConfigureFromProfile(_profile);
        else
          throw new InvalidOperationException("No profile has been specified.");
        // When the range analyzer has nothing to check and neither finder is on, null is returned
        // rather than an empty report, so callers must handle null both here and on cancellation.
        if (!rangeProcessor.Validate())
        {
          if (_useFalseTocFinder == false &&
            _useRedundantBookmarkFinder == false)
            return null;
        }

        // setup progress
        MultiStepProgress docProgress = null;
        bool updateProgress = false;
        if (overallProgressObject != null)
        {
          // Built before screen updating is disabled, because building it walks the whole scope
          // once to estimate the total work.
          docProgress = GetDocumentProgressObject(Scope, document, selection,
            docSelection, rangeProcessor, overallProgressObject);
          _lastDocumentProgressValue = 0;
          docProgress.FirstStep();
          updateProgress = true;
        }

        // The screen disabler and revision display changer are released in the finally block
        // whatever happens, including the early returns on cancellation.
        screenDisabler = new WordScreenUpdatingDisabler(AppObject);
        // revision display
        revDisplayManager = new WordRevisionDisplayChanger();
        revDisplayManager.SilentMode = true;
        // Revisions are switched to clouds for the scan, presumably so inline revision marks do
        // not mix with the searched text; the previous display returns on Dispose.
        revDisplayManager.UpdateRevisionDisplay(document,
          AppObject, RevisionDisplayMode.RevisionsAsClouds);

        if (_useFalseTocFinder)
        {
          _falseTocFinder.ProgressObject = docProgress;
          foreach (IPfcMatch match in _falseTocFinder.Search(document, docSelection, Scope))
            _foundIssues.Add(new PfcMatchRecord() { Match = match, IsValid = true });
          // Cancellation is checked after each stage, and a cancelled run returns null, dropping
          // the partial findings from the report.
          if (IsCancelled)
            return null;
        }
        if (_useRedundantBookmarkFinder)
        {
          _redundantBookmarkFinder.ProgressObject = docProgress;
          foreach (IPfcMatch match in _redundantBookmarkFinder.Search(document,
            selection, docSelection, Scope))
            _foundIssues.Add(new PfcMatchRecord() { Match = match, IsValid = true });
          if (IsCancelled)
            return null;
        }
        // Validate is called again instead of reusing the first result, so the range pass runs
        // only when the analyzer has checks to make, even if a finder has kept the run going.
        if (rangeProcessor.Validate())
        {
          rangeProcessor.ProgressObject = docProgress;
          WordDocumentProcessor docProcessor =
            new WordDocumentProcessor();
          docProcessor.CancellationToken = CancellationToken;
          docProcessor.RangeProcessor = rangeProcessor;
          docProcessor.ProcessEmptyRanges = true;
          // A selection can reach into any story, so all story types are allowed and the selection
          // decides the limits; other scopes map to a story filter.
          if (Scope == WordDocumentExtendedScope.Selection)
            docProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
          else
            docProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(Scope);
          if (Scope == WordDocumentExtendedScope.Selection)
            docProcessor.ProcessSelection(selection, docSelection);
          else
            docProcessor.ProcessDocument(document);
          if (IsCancelled)
            return null;
          // Range findings are appended after the finder results, so finder issues come first in
          // the list and in each report group.
          _foundIssues.AddRange(rangeProcessor.FoundIssues);
        }
        if (updateProgress)
          docProgress.FinishAllSteps();
        PfcDocumentContentReport report =
          new PfcDocumentContentReport(fullDocPath);
        // When the range pass is skipped these counts are read from an analyzer that never ran, so
        // they hold whatever an unrun analyzer reports.
        report.HiddenTextCount = rangeProcessor.HiddenTextCount;
        report.HighlightedTextCount = rangeProcessor.HighlightedTextCount;
        report.OptionalHyphenCount = rangeProcessor.OptionalHyphenCount;
        if (_foundIssues.Count > 0)
        {
          foreach(var record in _foundIssues)
          {
            // Each record goes into exactly one group by its check type; a type not listed here is
            // left out of every group, though it is still in FoundIssues.
            switch (record.Match.CheckType)
            {
              case PfcCheckType.TabCharacters:
                report.TabIssues.Add(record);
                break;
              case PfcCheckType.ZeroWidthNonJoiners:
                report.ZwnjIssues.Add(record);
                break;
              case PfcCheckType.ZeroWidthSpaces:
                report.ZwspIssues.Add(record);
                break;
              case PfcCheckType.HiddenText:
                report.HiddenTextIssues.Add(record);
                break;
              case PfcCheckType.HighlightedText:
                report.HighlightedTextIssues.Add(record);
                break;
              case PfcCheckType.OptionalHyphens:
                report.OptionalHyphenIssues.Add(record);
                break;
              case PfcCheckType.ParagraphFormatVariations:
                report.VarParaIssues.Add(record);
                break;
              case PfcCheckType.FalseTocs:
                report.FalseTocIssues.Add(record);
                break;
              case PfcCheckType.ExcessiveSpaces:
                report.SpaceIssues.Add(record);
                break;
              case PfcCheckType.RedundantBookmarks:
                report.RedundantBookmarkIssues.Add(record);
                break;
              case PfcCheckType.RowHeights:
                report.RowHeightIssues.Add(record);
                break;
              case PfcCheckType.FootnoteShiftBeforePunctuation:
                report.FootnoteShiftBeforePunctuationIssues.Add(record);
                break;
              case PfcCheckType.FootnoteShiftAfterPunctuation:
                report.FootnoteShiftAfterPunctuationIssues.Add(record);
                break;
            }
          }
        }
        return report;
      }
      finally
      {
        if (screenDisabler != null)
          screenDisabler.Dispose();
        if (revDisplayManager != null)
          revDisplayManager.Dispose();
        if (docSelection != null)
          docSelection.Dispose();
      }
    }

    /// <summary>
    /// Gets a progress object for finding conversion points in the document.
    /// </summary>
    /// <param name="scope">The scope to process.</param>
    /// <param name="document">The document to search.</param>
    /// <param name="selection">The selection object to perform searches on, if <c>scope</c>
    /// is set to <see cref="WordDocumentExtendedScope.Selection"/>.</param>
    /// <param name="selectionObj">The selection range object to process, if <c>scope</c>
    /// is set to <see cref="WordDocumentExtendedScope.Selection"/>.</param>
    /// <param name="rangeProcessor">The range processing object.</param>
    /// <param name="overallProgressObject">The overall progress indicator.</param>
    /// <returns>A <see cref="MultiStepProgress"/> object which manages progress
    /// of processing.</returns>
    private MultiStepProgress GetDocumentProgressObject(WordDocumentExtendedScope scope,
      MSOWord.Document document, MSOWord.Selection selection, WordDocumentSelection selectionObj,
      PfcStoryRangeAnalyzer rangeProcessor, ISimpleProgress overallProgressObject)
    {
      if (overallProgressObject == null)
        throw new ArgumentNullException("overallProgressObject");
      if (rangeProcessor == null)
        throw new ArgumentNullException("rangeProcessor");

      // The overall indicator runs from 0 to 100 and is advanced only to a new higher percentage,
      // as the handler below shows.
      overallProgressObject.NotificationSize = 1;
      overallProgressObject.Total = 100;

      // estimate processable count
      MultiStepProgress result = new MultiStepProgress();
      // TOC counting
      int tocCount = GetProcessableTocCount(document, selectionObj, scope);
      // redundant bookmark finding; needed for proper progress display
      PfcRedundantBookmarkDocumentProcessingMetrics redunBookmarkMetrics =
        CreateRedundantBookmarkFinderMetrics(document);
      // full processor
      PfcProgressObjectSetupRangeProcessor progressProcessor =
        new PfcProgressObjectSetupRangeProcessor(
          _profile, redunBookmarkMetrics, tocCount);
      WordDocumentProcessor docProcessor =
        new WordDocumentProcessor();
      // ExitOnSuccess is off so the walk visits every range and does not stop at the first one the
      // processor handles.
      docProcessor.ExitOnSuccess = false; // no combo processor, allow run
      docProcessor.ProcessEmptyRanges = true;
      docProcessor.RangeProcessor = progressProcessor;
      if (scope == WordDocumentExtendedScope.Selection)
      {
        // very important to make sure this is enabled
        docProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
        docProcessor.ProcessSelection(selection, selectionObj);
      }
      else
      {
        docProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
        docProcessor.ProcessDocument(document);
      }
      // complete processsing
      progressProcessor.ConfigureProgressObject(result);

      // setup progress object
      result.NotificationSize = 1;
      result.ProgressChanged += new EventHandler<ProgressEventArgs>((object sender,
        ProgressEventArgs args) =>
      {
        try
        {
          MultiStepProgress msg = sender as MultiStepProgress;
          if (msg == null)
            return;

          // The percent is across all steps, not just the current one, so the outer indicator
          // advances smoothly through the steps.
          int percent = msg.GetTotalPercentInt(args.Value);
          int curTime = GetTimeSinceStartup();
          // The first test catches the masked tick count wrapping back to a small value, which
          // would otherwise stop DoEvents until the count caught up; in normal running it fires at
          // most once per second.
          if (_lastDoEventsCall > curTime ||
            (curTime >= _lastDoEventsCall && curTime - _lastDoEventsCall >= _doEventsInterval))
          {
            _lastDoEventsCall = curTime;
            // DoEvents lets the window repaint and receive a cancel click while the long scan runs
            // on the UI thread.
            System.Windows.Forms.Application.DoEvents();
          }
          // Only rising values are sent on, so repeated or falling percentages from step changes
          // never move the outer indicator back.
          if (percent > _lastDocumentProgressValue)
          {
            _lastDocumentProgressValue = percent;
            overallProgressObject.IncrementUpTo(percent);
          }
        }
        // swallow any exception; we don't want this to fail because of an exception from the progress
        // indicator
        catch (Exception) {}
      });
      // Both trackers are reset here; Analyze resets the percentage again just before starting, in
      // case the estimate pass changed it.
      _lastDocumentProgressValue = 0;
      _lastDoEventsCall = GetTimeSinceStartup();
      return result;
    }

    /// <summary>
    /// Creates document metrics for a redundant bookmark finder, if it is activated.
    /// </summary>
    /// <param name="document">The document to scan.</param>
    /// <returns>A <see cref="PfcRedundantBookmarkDocumentProcessingMetrics"/> object which stores
    /// document metrics for the redundant bookmarker.</returns>
    /// <remarks>If RBMF is not activated, returns an empty object.</remarks>
    private PfcRedundantBookmarkDocumentProcessingMetrics CreateRedundantBookmarkFinderMetrics(
      MSOWord.Document document)
    {
      PfcRedundantBookmarkDocumentProcessingMetrics result =
        new PfcRedundantBookmarkDocumentProcessingMetrics();
      // Returns zero-valued metrics when the finder is off, so the progress setup can read them
      // without a null check.
      if (_useRedundantBookmarkFinder == false)
        return result;
      if (_redundantBookmarkFinder.RedundantBookmarkTypes.HasFlag(
        PfcRedundantBookmarkTypes.TocBookmarks))
      {
        // Counts every TOC in the document regardless of scope, unlike GetProcessableTocCount.
        result.TocCount = GetDocumentTocCount(document);
      }
      else
        result.TocCount = 0;
      if (_redundantBookmarkFinder.RedundantBookmarkTypes.HasFlag(
        PfcRedundantBookmarkTypes.UnreferencedBookmarks))
      {
        ExtraStoryMetricsGenerator generator =
          new ExtraStoryMetricsGenerator();
        WordDocumentProcessor processor = new WordDocumentProcessor();
        processor.ExitOnSuccess = false; // no combo processor, allow run
        // Empty ranges are skipped here, so only stories with content add an entry to
        // StoryMetrics.
        processor.ProcessEmptyRanges = false;
        processor.RangeProcessor = generator;
        processor.StoryFilter = WordDocumentStoryTypeFilter.All;
        processor.ProcessDocument(document);
        result.StoryMetrics = generator.StoryMetrics;
      }
      return result;
    }

    /// <summary>
    /// Returns the time since Windows startup in milliseconds, configured
    /// down to the bottom of the Int32.
    /// </summary>
    /// <returns>The number of milliseconds since startup.</returns>
    private int GetTimeSinceStartup()
    {
      // Masking the sign bit keeps the value non-negative: after about 24.9 days of uptime
      // TickCount goes negative, and for example int.MinValue + 5 becomes 5.
      return Environment.TickCount & Int32.MaxValue;
    }

    /// <summary>
    /// Creates the finder objects.
    /// </summary>
    /// <param name="appObject">The application object.</param>
    /// <param name="appVersion">The application version.</param>
    private void CreateFinderObjects(MSOWord.Application appObject, int appVersion)
    {
      if (appObject == null)
        throw new ArgumentNullException("appObject");
      if (appVersion < WordConstants.Word2003)
        throw new ArgumentOutOfRangeException("appVersion");

      // Both finders start switched off; only ConfigureFromProfile can turn them on.
      _falseTocFinder = new PfcFalseTocFinder(appObject, appVersion);
      _useFalseTocFinder = false;
      _redundantBookmarkFinder = new PfcRedundantBookmarkFinder(appObject, appVersion);
      _useRedundantBookmarkFinder = false;
    }

    private static string GetFullPath(MSOWord.Document document)
    {
      if (document == null)
        throw new ArgumentNullException("document");
      // An unsaved document has an empty Path, so its Name alone is used, for example "Document1";
      // a saved one yields something like "C:\Docs" combined with "a.docx".
      string retval = document.Path;
      if (String.IsNullOrEmpty(retval))
      {
        // new document
        return document.Name;
      }
      else
      {
        // incorporate the existing path
        return System.IO.Path.Combine(retval, document.Name);
      }
    }

    /// <summary>
    /// Releases a sequence of range objects.
    /// </summary>
    /// <param name="ranges">The ranges to release.</param>
    private void ReleaseRanges(IEnumerable<MSOWord.Range> ranges)
    {
      if (ranges == null)
        return;
      foreach (MSOWord.Range item in ranges)
      {
        try
        {
          if (item != null)
            JaldeNia.Office.OfficeHelpers.ReleaseComObject(item);
        }
        // swallow; this should not happen
        catch (ArgumentException) { }
      }
    }

    /// <summary>
    /// Gets the number of processable TOC instances.
    /// </summary>
    /// <param name="document">The document with the TOCs to search.</param>
    /// <param name="selectionObj">The selection search object.</param>
    /// <param name="scope">The search scope.</param>
    /// <returns>The number of processable TOCs.</returns>
    private int GetProcessableTocCount(MSOWord.Document document,
      WordDocumentSelection selectionObj, WordDocumentExtendedScope scope)
    {
      // A non-null selection object means Selection scope, so TOCs are tested against the
      // selection and not against the story filter.
      bool validSelectionType = selectionObj != null;
      WordDocumentStoryTypeFilter storyFilter =
        (scope == WordDocumentExtendedScope.Selection ? WordDocumentStoryTypeFilter.All :
        WordHelpers.ExtendedScopeToStoryTypeFilter(scope));
      bool continueProcess = true;

      int retval = 0;
      MSOWord.TablesOfContents tocs = null;
      try
      {
        tocs = document.TablesOfContents;
        if (tocs == null)
          return 0;
        int count = tocs.Count;
        if (count > 0)
        {
          // Word collections are 1-based, so the loop runs from 1 through Count inclusive.
          for (int ctr = 1; ctr <= count; ctr++)
          {
            MSOWord.TableOfContents toc = null;
            MSOWord.Range range = null;
            try
            {
              toc = tocs[ctr];
              range = toc.Range;
              bool result;
              if (validSelectionType)
                result = selectionObj.InSelection(range, out continueProcess);
              else
              {
                WordDocumentStoryTypeFilter id =
                  WordHelpers.GetStoryRangeFilteredType(range);
                // The TOC's story counts only when every bit of its type is included in the
                // filter.
                result = (storyFilter & id) == id;
              }
              if (result)
                retval++;
            }
            finally
            {
              // Each COM wrapper is released as soon as it is used, so Word references do not pile
              // up over a long loop.
              if (range != null)
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
              if (toc != null)
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(toc);
            }
            // The selection reports when later TOCs cannot fall inside it, which ends the loop
            // early.
            if (validSelectionType && !continueProcess)
              break;
          }
        }
      }
      finally
      {
        if (tocs != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocs);
      }
      return retval;
    }

    private int GetDocumentTocCount(MSOWord.Document document)
    {
      MSOWord.TablesOfContents tocs = null;
      try
      {
        tocs = document.TablesOfContents;
        if (tocs == null)
          return 0;
        return tocs.Count;
      }
      finally
      {
        if (tocs != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocs);
      }
    }

    private int DebugDocumentGetTocCount(MSOWord.Document document)
    {
      MSOWord.TablesOfContents tocs = null;
      try
      {
        tocs = document.TablesOfContents;
        if (tocs == null)
          return 0;
        return tocs.Count;
      }
      finally
      {
        if (tocs != null)
          JaldeNia.Office.OfficeHelpers.ReleaseComObject(tocs);
      }
    }

    [Conditional("TIMING")]
    private void DebugStartDocument(MSOWord.Document document)
    {
    }

    [Conditional("TIMING")]
    private void DebugEndDocument(MSOWord.Document document)
    {
    }

    [Conditional("TIMING")]
    private void DebugStartStep(Stopwatch stopWatch, string stepName)
    {
      // Reset and then Start, so each step is timed from zero and does not add to the time of the
      // step before.
      stopWatch.Reset();
      stopWatch.Start();
    }

    [Conditional("TIMING")]
    private void DebugEndStep(Stopwatch stopWatch, string stepName)
    {
      stopWatch.Stop();
    }

    [Conditional("TIMING")]
    private void DebugDocumentInformation(MSOWord.Document document)
    {
      int count = DebugDocumentGetTocCount(document);
    }

    [Conditional("TIMING")]
    private void WriteToLogAndDebug(string message, bool isSeparator = false)
    {
    }

    #region Fields

    /// <summary>
    /// Any found issues in the document that have been logged.
    /// </summary>
    private List<PfcMatchRecord> _foundIssues;
    /// <summary>
    /// The profile to use when analyzing the document.
    /// </summary>
    private PfcProfile _profile;
    /// <summary>
    /// Holds the last progress value for the document, so we can eliminate counter repetitions.
    /// </summary>
    private int _lastDocumentProgressValue;
    /// <summary>
    /// Holds the last progress value for the story range processor, so we can eliminate counter repetitions.
    /// </summary>
    private int _lastStoryRangeProcessorProgressValue;
    /// <summary>
    /// Holds the last call to Application.DoEvents().
    /// </summary>
    private int _lastDoEventsCall;
    /// <summary>
    /// Holds the milliseconds between Application.DoEvents() calls.
    /// </summary>
    private const int _doEventsInterval = 1000;
    private PfcFalseTocFinder _falseTocFinder;
    private PfcRedundantBookmarkFinder _redundantBookmarkFinder;
    private bool _useFalseTocFinder;
    private bool _useRedundantBookmarkFinder;
    /// <summary>
    /// The scope to use when analyzing the document.
    /// </summary>
    private WordDocumentExtendedScope _scope = WordDocumentExtendedScope.EntireDocument;

    #endregion

    #region Helper Classes

    /// <summary>
    /// Records the field count and story length of each story, which the redundant bookmark finder
    /// uses to size its progress.
    /// </summary>
    private class ExtraStoryMetricsGenerator: WordRangeProcessorBase
    {
      #region Properties

      public List<PfcRedundantBookmarkStoryProcessingMetrics> StoryMetrics
      {
        get { return _storyMetrics; }
      }

      #endregion
      #region Overrides

      public override bool Process(MSOWord.Range range,
        WordDocumentSelection selection)
      {
        // story length
        int storyLength = range.StoryLength;
        // Field count
        int fieldCount = 0;
        MSOWord.Fields fields = null;
        try
        {
          // Reading the fields can throw a COMException for some stories; such a story is recorded
          // with zero fields instead of failing the pass.
          fields = range.Fields;
          if (fields != null)
            fieldCount = fields.Count;
        }
        catch (COMException)
        {
          // no fields
        }
        finally
        {
          if (fields != null)
            JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
        }
        _storyMetrics.Add(
          new PfcRedundantBookmarkStoryProcessingMetrics(fieldCount, storyLength));
        // Returning true lets the walk continue, and since ExitOnSuccess is off the result does
        // not end the walk.
        return true;
      }

      #endregion

      #region Fields

      List<PfcRedundantBookmarkStoryProcessingMetrics> _storyMetrics =
        new List<PfcRedundantBookmarkStoryProcessingMetrics>();

      #endregion
    }

    #endregion
  }
}
