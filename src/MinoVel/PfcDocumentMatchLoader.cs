/*
 * Runs one Word content check (hidden text, highlighted text or optional hyphens) over a whole
 * document, a scope of it or a selection, and turns the finder's matches into a
 * PfcDocumentContentReport. Callers construct it with a Word application and version, set
 * CheckType and optionally Scope and CancellationToken, then call Analyze. Analyze gets a
 * configured finder from GetProcessor and, if given a progress object, first sizes it with a
 * separate counting pass. It then runs the main pass with screen updating disabled and revisions
 * shown as clouds, and disposes those helpers in finally. GetReport copies the finder's ranges
 * into the report.
 */
using System;
using System.Threading;
using Word = Microsoft.Office.Interop.Word;
using PfcResources = MinoVel.Properties.Resources;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

namespace MinoVel
{
    internal sealed class PfcDocumentMatchLoader
    {


        #region private members


        WordDocumentExtendedScope _scope;
        /// <summary>
        /// Until CheckType is assigned this holds the enum's default value, and Analyze throws
        /// unless it is one of the three supported checks.
        /// </summary>
        PfcCheckType _checkType;



        /// <summary>
        /// Being private, it leaves the public constructor as the only way to build an instance, so
        /// an application object is always supplied.
        /// </summary>
        private PfcDocumentMatchLoader() { }


        #endregion


        #region ctors


        public PfcDocumentMatchLoader(Word.Application appObject, int appVersion)
        {
            if (appObject == null) throw new ArgumentNullException("appObject");
            // Versions below WordConstants.Word2003 are rejected; the scope starts as
            // EntireDocument.
            if (appVersion < WordConstants.Word2003) throw new ArgumentOutOfRangeException("appVersion");
            this.AppObject = appObject;
            this.AppVersion = appVersion;

            _scope = WordDocumentExtendedScope.EntireDocument;
        }


        #endregion


        #region properties


        public Word.Application AppObject { get; }


        public int AppVersion { get; }


        public WordDocumentExtendedScope Scope
        {
            get { return _scope; }
            set
            {
                // Only HeadersAndFooters is refused; Selection is later processed directly, and
                // other scopes are mapped to a story filter.
                if (value == WordDocumentExtendedScope.HeadersAndFooters)
                    throw new ArgumentOutOfRangeException("value");
                _scope = value;
            }
        }


        public PfcCheckType CheckType
        {
            get { return _checkType; }
            set
            {
                // Accepts only the three checks that GetProcessor and GetReport know how to build
                // and read.
                if (value != PfcCheckType.HiddenText &&
                    value != PfcCheckType.HighlightedText &&
                    value != PfcCheckType.OptionalHyphens)
                    throw new ArgumentOutOfRangeException("value");
                _checkType = value;
            }
        }


        /// <summary>
        /// Reads the current token; with a default token this stays false.
        /// </summary>
        public bool IsCancelled { get { return CancellationToken.IsCancellationRequested; } }


        public CancellationToken CancellationToken { get; set; }


        #endregion


        #region public methods


        /// <summary>
        /// Returns null if cancelled, otherwise the report; selection is only read when Scope is
        /// Selection, and progressObject may be null.
        /// </summary>
        public PfcDocumentContentReport Analyze(Word.Document document, Word.Selection selection, MultiStepProgress progressObject)
        {
            if (document == null) throw new ArgumentNullException("document");
            // Validated before any Word state is touched, so an unset check type fails without
            // side effects.
            ThrowIfInvalidConfiguration();

            string docFullPath = GetFullPath(document);

            WordDocumentSelection docSelection = null;
            WordScreenUpdatingDisabler screenUpdatingDisabler = null;
            WordRevisionDisplayChanger revisionDisplayChanger = null;
            try
            {
                // One wrapper is created here and passed to both the counting pass and the main
                // pass.
                if (Scope == WordDocumentExtendedScope.Selection)
                    docSelection = new WordDocumentSelection(selection);

                var processor = GetProcessor();

                bool usesProgressObject = false;
                if (progressObject != null)
                {
                    // The counting pass runs before screen updating and revision display are
                    // changed.
                    SetupProgressObject(progressObject, Scope, document, selection, docSelection);
                    progressObject.FirstStep();
                    usesProgressObject = true;
                }
                // Assigned even when null, in which case the finder runs without reporting
                // progress.
                processor.ProgressObject = progressObject;
                
                screenUpdatingDisabler = new WordScreenUpdatingDisabler(AppObject);

                revisionDisplayChanger = new WordRevisionDisplayChanger();
                revisionDisplayChanger.SilentMode = true;
                revisionDisplayChanger.UpdateRevisionDisplay(document, AppObject, RevisionDisplayMode.RevisionsAsClouds);
                
                var processorRunner = new WordDocumentProcessor();
                processorRunner.CancellationToken = CancellationToken;
                processorRunner.RangeProcessor = processor;
                processorRunner.ProcessEmptyRanges = true;

                // A selection allows every story type and bounds the work itself; other scopes
                // become a story-type filter.
                if (Scope == WordDocumentExtendedScope.Selection)
                    processorRunner.StoryFilter = WordDocumentStoryTypeFilter.All;
                else processorRunner.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(Scope);

                if (Scope == WordDocumentExtendedScope.Selection)
                    processorRunner.ProcessSelection(selection, docSelection);
                else processorRunner.ProcessDocument(document);

                // On cancellation no partial report is returned and the progress object is not
                // advanced.
                if (IsCancelled)
                    return null;

                if (usesProgressObject)
                    progressObject.NextStep();

                return GetReport(processor, docFullPath);
            }
            finally
            {
                // Runs even when processing throws; helpers not yet created at that point are
                // still null and are skipped.
                if (screenUpdatingDisabler != null)
                    screenUpdatingDisabler.Dispose();
                if (revisionDisplayChanger != null)
                    revisionDisplayChanger.Dispose();
                if (docSelection != null)
                    docSelection.Dispose();
            }
        }


        #endregion


        #region private methods
        

        /// <summary>
        /// Walks the same ranges as the main pass, with the same scope and story filter, using a
        /// paragraph-counting range processor; ExitOnSuccess is false so every range is visited.
        /// The progress object is reset only after counting and then configured from the counts,
        /// with a notification size of 1.
        /// </summary>
        void SetupProgressObject(MultiStepProgress progress, 
            WordDocumentExtendedScope scope,
            Word.Document document, Word.Selection selection, WordDocumentSelection selectionObj)
        {
            var progressObjectPreparer = new WordProgressObjectSetupRangeProcessorWithParaCount();
            var processor = new WordDocumentProcessor();
            processor.ExitOnSuccess = false;
            processor.ProcessEmptyRanges = true;
            processor.RangeProcessor = progressObjectPreparer;

            if (scope == WordDocumentExtendedScope.Selection)
            {
                processor.StoryFilter = WordDocumentStoryTypeFilter.All;
                processor.ProcessSelection(selection, selectionObj);
            }
            else
            {
                processor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
                processor.ProcessDocument(document);
            }

            progress.Reset();
            progressObjectPreparer.ConfigureProgressObject(progress);
            progress.NotificationSize = 1;
        }


        /// <summary>
        /// CheckType picks which finder type to cast to; if the processor is not that type, the
        /// report holds only the path. The count comes from the finder's count property, not from
        /// how many ranges were copied, and every record is marked valid.
        /// </summary>
        PfcDocumentContentReport GetReport(PfcStoryRangeAnalyzerBase processor, string documentPath)
        {
            var report = new PfcDocumentContentReport(documentPath);

            if (CheckType == PfcCheckType.HiddenText)
            {
                var hiddenTextFinder = processor as PfcHiddenTextFinder;
                if (hiddenTextFinder != null)
                {
                    report.HiddenTextCount = hiddenTextFinder.HiddenTextRangeCount;
                    foreach (var match in hiddenTextFinder.HiddenTextRanges)
                    {
                        report.HiddenTextIssues.Add(new PfcMatchRecord() { Match = match, IsValid = true});
                    }
                }
            }
            else if (CheckType == PfcCheckType.HighlightedText)
            {
                var highlightedTextFinder = processor as PfcHighlightedTextFinder;
                if (highlightedTextFinder != null)
                {
                    report.HighlightedTextCount = highlightedTextFinder.HighlightedTextRangeCount;
                    foreach (var match in highlightedTextFinder.HighlightedTextRanges)
                    {
                        report.HighlightedTextIssues.Add(new PfcMatchRecord() { Match = match, IsValid = true });
                    }
                }
            }
            else if (CheckType == PfcCheckType.OptionalHyphens)
            {
                var optionalHyphenFinder = processor as PfcOptionalHyphenFinder;
                if (optionalHyphenFinder != null)
                {
                    report.OptionalHyphenCount = optionalHyphenFinder.OptionalHyphenRangeCount;
                    foreach (var match in optionalHyphenFinder.OptionalHyphenRanges)
                    {
                        report.OptionalHyphenIssues.Add(new PfcMatchRecord() { Match = match, IsValid = true });
                    }
                }
            }
            

            return report;
        }



        /// <summary>
        /// Each finder is set to accumulate results so GetReport can read its ranges after the
        /// pass; the highlight and hyphen finders also search hidden text.
        /// </summary>
        PfcStoryRangeAnalyzerBase GetProcessor()
        {
            if (CheckType == PfcCheckType.HiddenText)
            {
                var processor = new PfcHiddenTextFinder(AppObject, AppVersion);
                processor.ConfigureForHiddenTextSearch();
                processor.AccumulateResults = true;

                return processor;
            }
            else if (CheckType == PfcCheckType.HighlightedText)
            {
                var processor = new PfcHighlightedTextFinder(AppObject, AppVersion)
                {
                    LookInHiddenText = true,
                };
                processor.ConfigureForHighlightedTextSearch();
                processor.AccumulateResults = true;

                return processor;
            }
            else if (CheckType == PfcCheckType.OptionalHyphens)
            {
                var processor = new PfcOptionalHyphenFinder(AppObject, AppVersion)
                {
                    LookInHiddenText = true
                };
                processor.ConfigureForOptionalHyphenSearch();
                processor.AccumulateResults = true;

                return processor;
            }

            // Reached only for a check type outside the three branches, where this call throws
            // InvalidOperationException.
            ThrowIfInvalidConfiguration();

            return null;
        }



        void ThrowIfInvalidConfiguration()
        {
            if (_checkType != PfcCheckType.HiddenText &&
                _checkType != PfcCheckType.HighlightedText &&
                _checkType != PfcCheckType.OptionalHyphens)
                throw new InvalidOperationException("Invalid CheckType.");
        }


        /// <summary>
        /// An unsaved document has an empty Path, so only its Name is returned; for Path "C:\Docs"
        /// and Name "a.docx" the result is "C:\Docs\a.docx".
        /// </summary>
        static string GetFullPath(Word.Document document)
        {
            if (document == null) throw new ArgumentNullException("document");
            string path = document.Path;
            if (string.IsNullOrEmpty(path))
                return document.Name;
            else return System.IO.Path.Combine(path, document.Name);
        }


        #endregion 
    }
}
