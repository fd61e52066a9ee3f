/*
 * Finds bookmarks in a Word document, story scope or selection that count as redundant and returns
 * one match for each, carrying the configured default action. ConfigureFromProfile must run first,
 * because only it can turn the check on; until then Search returns an empty list. Search first
 * runs a document processor with BookmarkExtractor to collect bookmark names in scope. It then
 * runs up to three passes, chosen by the type flags: names no field references (found with
 * ReferencedBookmarkFinder), _Toc names no table of contents references, and OLE_LINK names. Each
 * pass advances the shared MultiStepProgress by one step when a progress object is set.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

namespace MinoVel
{
    /// <summary>
    /// Encapsulates a redundant bookmark finder.
    /// </summary>
    internal class PfcRedundantBookmarkFinder
    {
        #region Private Member Variables

        /// <summary>
        /// Written only by ConfigureFromProfile, so it stays false on a new instance and Search
        /// does nothing until a profile activates the check.
        /// </summary>
        private bool _checkRedundantBookmarks;
        /// <summary>
        /// Given to every match created by AddMatch; it starts from the helper default and is
        /// replaced by the profile's value.
        /// </summary>
        private PfcDefaultRedundantBookmarkAction _defaultRedundantBookmarkAction;
        /// <summary>
        /// Flag set that chooses which detection passes Search runs; the constructor fills it with
        /// the helper default, but the check is still off.
        /// </summary>
        private PfcRedundantBookmarkTypes _redundantBookmarkTypes;

        /// <summary>
        /// When null, every progress call in this class and in both nested processors is skipped,
        /// because ProgressObject is handed to them in Search.
        /// </summary>
        protected MultiStepProgress _progressObject;

        #endregion

        /// <summary>
        /// The Bookmark Name prefix of OLE link bookmarks.
        /// </summary>
        private const string BKM_OLE_PREFIX = @"OLE_LINK";

        /// <summary>
        /// The Bookmark Name prefix of table of contents bookmarks.
        /// </summary>
        private const string BKM_TOC_PREFIX = @"_Toc";

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PfcRedundantBookmarkFinder"/> class.
        /// </summary>
        /// <param name="appObject">The Microsoft Word application COM object.</param>
        /// <param name="appVersion">The verion of the host application.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="appObject"/> is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when <paramref name="appVersion"/> is less than 11.</exception>
        public PfcRedundantBookmarkFinder(Microsoft.Office.Interop.Word.Application appObject, int appVersion)
        {
            if (appObject == null )
            {
                throw new ArgumentNullException("appObject"); 
            }

            // WordConstants.Word2003 is the lowest host version accepted; any smaller value is
            // rejected before any state is stored.
            if (appVersion < WordConstants.Word2003)
            {
                throw new ArgumentOutOfRangeException("appVersion");
            }

            this.AppObject = appObject;
            this.AppVersion = appVersion;
            // These defaults are loaded here, but _checkRedundantBookmarks is not set, so the
            // instance stays inactive until ConfigureFromProfile runs.
            this._defaultRedundantBookmarkAction = PfcHelpers.GetRedundantBookmarkCheckDefaultAction();
            this._redundantBookmarkTypes = PfcHelpers.GetRedundantBookmarkCheckDefaultBookmarkTypes();
        }

        #endregion

        #region Properties

        public virtual Microsoft.Office.Interop.Word.Application AppObject { get; }

        public virtual int AppVersion { get; }

        public virtual MultiStepProgress ProgressObject
        {
            get
            {
                return this._progressObject;
            }

            set
            {
                this._progressObject = value;
            }
        }

        /// <summary>
        /// Used before every progress call, so running without a progress object is a supported
        /// case.
        /// </summary>
        protected bool IsProgressObjectEnabled()
        {
            return this._progressObject != null;
        }

        /// <summary>
        /// The default CancellationToken can never be cancelled, so this stays false unless a token
        /// with a real source is assigned.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return this.CancellationToken.IsCancellationRequested;
            }
        }

        /// <summary>
        /// Passed to both WordDocumentProcessor instances created in Search, so the bookmark scan
        /// and the reference scan both observe it.
        /// </summary>
        public virtual System.Threading.CancellationToken CancellationToken { get; set; }

        public bool IsActivated
        {
            get
            {
                return this._checkRedundantBookmarks;
            }
        }

        public PfcRedundantBookmarkTypes RedundantBookmarkTypes
        {
            get
            {
                return this._redundantBookmarkTypes;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gives the same result as IsActivated, which is true only after a profile turned the
        /// check on with at least one of the three bookmark types.
        /// </summary>
        public bool Validate()
        {
            //Check validity
            bool result = this.IsActivated;

            return result;
        }

        /// <summary>
        /// Reads the RedundantBookmarks settings from the profile and sets the action, the type
        /// flags and the activation flag from them.
        /// </summary>
        public void ConfigureFromProfile(PfcProfile profile)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            PfcCheckSettings checkSettings = profile.GetCheckSettings(PfcCheckType.RedundantBookmarks);

            if (checkSettings.IsActive)
            {
                // The "as" cast returns null for parameters of any other type, and that case falls
                // back to the helper defaults, as a missing object does.
                PfcCheckParamsRedundantBookmarks conditions = checkSettings.Parameters as PfcCheckParamsRedundantBookmarks;

                if( conditions != null)
                {
                    this._defaultRedundantBookmarkAction = conditions.DefaultAction;
                    this._redundantBookmarkTypes = conditions.BookmarkTypes;
                }
                else
                {
                    // Use defaults from settings
                    this._defaultRedundantBookmarkAction = PfcHelpers.GetRedundantBookmarkCheckDefaultAction();
                    this._redundantBookmarkTypes = PfcHelpers.GetRedundantBookmarkCheckDefaultBookmarkTypes();
                }

                // The check is active only if at least one of the three type flags is set. For
                // example, TocBookmarks alone gives true, and None gives false.
                this._checkRedundantBookmarks = ((this._redundantBookmarkTypes & PfcRedundantBookmarkTypes.UnreferencedBookmarks) == PfcRedundantBookmarkTypes.UnreferencedBookmarks) ||
                    ((this._redundantBookmarkTypes & PfcRedundantBookmarkTypes.TocBookmarks) == PfcRedundantBookmarkTypes.TocBookmarks) ||
                    ((this._redundantBookmarkTypes & PfcRedundantBookmarkTypes.StrayBookmarks) == PfcRedundantBookmarkTypes.StrayBookmarks);
            }
            else
            {
                // An inactive check resets all three fields, so a profile that was active earlier
                // leaves no types or action behind.
                this._checkRedundantBookmarks = false;
                this._defaultRedundantBookmarkAction = PfcDefaultRedundantBookmarkAction.Ignore;
                this._redundantBookmarkTypes = PfcRedundantBookmarkTypes.None;
            }
        }

        /// <summary>
        /// Returns an empty list when inactive or when no bookmarks lie in scope; otherwise it
        /// returns one match per redundant name, sorted without regard to case.
        /// </summary>
        public List<IPfcMatch> Search(Document document, Selection selection, WordDocumentSelection selectionObj, WordDocumentExtendedScope scope)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var matches = new List<IPfcMatch>();

            if (!this.IsActivated)
            {
                return matches;
            }

            // Pass 1: Get all bookmarks in script
            var bookmarkExtractor = new BookmarkExtractor { ProgressObject = this.ProgressObject };

            // Pass 1 also processes empty ranges, unlike pass 2 below, which sets
            // ProcessEmptyRanges to false.
            var documentProcessor = new WordDocumentProcessor { ExitOnSuccess = false, ProcessEmptyRanges = true, RangeProcessor = bookmarkExtractor, CancellationToken = this.CancellationToken};
            if (scope == WordDocumentExtendedScope.Selection)
            {
                documentProcessor.StoryFilter = WordDocumentStoryTypeFilter.All; // We will filter inside the processor to allow correct progress count with no unnecessary processing
                // Passing the selection object makes BookmarkExtractor test each bookmark with
                // InSelection instead of InRange.
                documentProcessor.ProcessSelection(selection, selectionObj);
            }
            else
            {
                // For scopes other than Selection, the scope is turned into a story filter and the
                // whole document is processed with that filter.
                documentProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
                documentProcessor.ProcessDocument(document);
            }
            // The set ignores case, so a name found in several stories or ranges counts once.
            var foundBookmarks = bookmarkExtractor.FoundBookmarks;

            // Collects the results of all passes; a name flagged by two passes still yields a
            // single match.
            var redundantBookmarks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            if( foundBookmarks.Count == 0)
            {
                // Skip to the end
                if(this.IsProgressObjectEnabled())
                {
                    // Moves past the remaining steps whose key starts with "redundantbookmarks_"
                    // so the overall progress stays aligned. If NextStep leaves CurrentStep
                    // unchanged, as at the last step, the loop breaks instead of spinning forever.
                    var progressStep = this._progressObject.CurrentStep;
                    while (this._progressObject.GetCurrentStepKey().StartsWith( "redundantbookmarks_"))
                    {
                        this._progressObject.NextStep();
                        var nextProgressStep = this._progressObject.CurrentStep;
                        if (nextProgressStep == progressStep)
                        {
                            break;
                        }
                        progressStep = nextProgressStep;
                    }
                }
                return matches;
            }

            // Pass 2: Detect bookmarks which are referenced by the document
            
            if ((this._redundantBookmarkTypes & PfcRedundantBookmarkTypes.UnreferencedBookmarks) == PfcRedundantBookmarkTypes.UnreferencedBookmarks)
            {
                // The finder receives the set of names found in pass 1 and hands it to the
                // extraction helper with each parsed field.
                var referenceFinder = new ReferencedBookmarkFinder(foundBookmarks) { ProgressObject = this.ProgressObject};

                // This pass always uses the All story filter on the whole document, whatever the
                // scope, so a reference from any story keeps a bookmark that was found only in the
                // selection.
                var documentProcessor2 = new WordDocumentProcessor { ExitOnSuccess = false, ProcessEmptyRanges = false, RangeProcessor = referenceFinder, CancellationToken = this.CancellationToken, StoryFilter = WordDocumentStoryTypeFilter.All };
                documentProcessor2.ProcessDocument(document);
                var referencedBookmarks = referenceFinder.ReferencedBookmarks;

                // Redundant Bookmarks = Bookmarks which are not referenced
                foreach (var bm in foundBookmarks)
                {
                    // For example, found {A, B, _Toc1} with referenced {A} adds B and _Toc1.
                    if (!referencedBookmarks.Contains(bm))
                    {
                        redundantBookmarks.Add(bm);
                    }
                }
            }

            if ((this._redundantBookmarkTypes & PfcRedundantBookmarkTypes.TocBookmarks) == PfcRedundantBookmarkTypes.TocBookmarks)
            {
                // Runs on the same names found in pass 1 and adds to the same set, so its results
                // merge with pass 2.
                this.ProcessTocBookmarks(document, foundBookmarks, redundantBookmarks);
            }

            // Pass 3: Detect stray bookmarks = bookmarks generated by Word which have been orphaned from content and field codes "in the middle of nowhere" (left behind by deleted content e.g.)

            if ((this._redundantBookmarkTypes & PfcRedundantBookmarkTypes.StrayBookmarks) == PfcRedundantBookmarkTypes.StrayBookmarks)
            {
                foreach (var bm in foundBookmarks)
                {
                    // The prefix test ignores case; "ole_link3" qualifies, while a name that
                    // merely contains OLE_LINK later in it does not.
                    if(bm.StartsWith(BKM_OLE_PREFIX, StringComparison.OrdinalIgnoreCase))
                    {
                        redundantBookmarks.Add(bm);
                    }
                }
            }

            // Sorting makes the order of matches follow the names, not the hash set, so {b, A, C}
            // gives A, b, C.
            var list = new List<string>(redundantBookmarks);
            list.Sort(StringComparer.OrdinalIgnoreCase);
            foreach (var item in list)
            {
                this.AddMatch(matches, item);
            }

            return matches;
        }

        #endregion

        #region Non-public Methods

        /// <summary>
        /// Process rich-text heaings via the TablesOfContents collection.
        /// </summary>
        /// <param name="document">Document object.</param>
        /// <param name="scopeBookmarks">The bookmarks collected in the overall scope.</param>
        /// <param name="extractedBookmarks">Receives the table-of-contents bookmarks that no table of contents references.</param>
        private void ProcessTocBookmarks(Document document, HashSet<string> scopeBookmarks, HashSet<string> extractedBookmarks)
        {
            // Declared outside the try so the finally block can release whatever COM objects were
            // obtained before an exception.
            TablesOfContents worddocTables = null;
            TableOfContents worddocTable = null;
            var tocReferencedBookmarks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            try
            {
                worddocTables = document.TablesOfContents;
                int cnt = worddocTables.Count;
                // The progress total is the number of tables of contents, with a notification on
                // every one, since such documents usually hold very few.
                if (cnt > 0 && this.IsProgressObjectEnabled())
                {
                    this._progressObject.SetCurrentStepTotal(cnt);
                    this._progressObject.NotificationSize = 1;
                }

                // Word collections are indexed from 1, so the loop runs from 1 to Count inclusive.
                for (var i = 1; i <= cnt; i++)
                {
                    worddocTable = worddocTables[i];
                    if (worddocTable != null)
                    {
                        Range textrange = null;
                        Fields fields = null;
                        Field field = null;

                        try
                        {
                            textrange = worddocTable.Range;
                            if (textrange == null)
                            {
                                // A continue inside this try still runs the inner finally, so the
                                // range and fields obtained so far are released.
                                continue;
                            }
                            fields = textrange.Fields;
                            if (fields == null)
                            {
                                continue;
                            }

                            var fieldCount = fields.Count;
                            for (int k = 1; k <= fieldCount; k++)
                            {
                                field = fields[k];
                                if (field != null)
                                {
                                    WdFieldType fieldType = field.Type;
                                    // Only HYPERLINK and PAGEREF fields are parsed, the kinds Word
                                    // places in table of contents entries to point at _Toc
                                    // bookmarks.
                                    if (fieldType == WdFieldType.wdFieldHyperlink || fieldType == WdFieldType.wdFieldPageRef)
                                    {
                                        PfcHelpers.ExtractReferencedBookmarksFromParsedField(WordFieldParser.Parse(field), fieldType, scopeBookmarks, tocReferencedBookmarks);
                                    }
                                    // Releasing and clearing the field here stops the finally
                                    // block from releasing the same field twice.
                                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                                    field = null;
                                }
                            }
                        }
                        finally
                        {
                            if (field != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                            }

                            if (fields != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                            }

                            if (textrange != null)
                            {
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(textrange);
                            }
                        }

                        if (this.IsProgressObjectEnabled())
                        {
                            this._progressObject.Increment();
                        }

                        // Cleared after release so the outer finally only releases a table whose
                        // loop iteration was cut short.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(worddocTable);
                        worddocTable = null;
                    }
                }
            }
            finally
            {
                if (worddocTable != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(worddocTable);
                }

                if (worddocTables != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(worddocTables);
                }
            }

            // Only names starting with _Toc, in any case, are considered. For example, scope
            // {_Toc100, _Toc200, Intro} with only _Toc100 referenced adds _Toc200; Intro is never
            // checked here.
            foreach (var bm in scopeBookmarks)
            {
                if (bm.StartsWith(BKM_TOC_PREFIX, StringComparison.OrdinalIgnoreCase))
                {
                    if (!tocReferencedBookmarks.Contains(bm))
                    {
                        extractedBookmarks.Add(bm);
                    }
                }
            }

            // Runs even when the document has no tables of contents, so this pass always uses
            // exactly one progress step.
            if (this.IsProgressObjectEnabled())
            {
                this._progressObject.IncrementToEnd();
                this._progressObject.NextStep();
            }
        }

        /// <summary>
        /// Builds one PfcMatchRedundantBookmark from the name and the action set by the constructor
        /// or ConfigureFromProfile.
        /// </summary>
        private void AddMatch(List<IPfcMatch> matches, string bookmarkName)
        {
            // Add the match
            var matchObject = new PfcMatchRedundantBookmark(bookmarkName, this._defaultRedundantBookmarkAction);
            matches.Add(matchObject);
        }

        #endregion

        #region Embedded classes

        /// <summary>
        /// Range processor that builds the set of bookmark names located inside each range it is
        /// given.
        /// </summary>
        private class BookmarkExtractor : WordRangeProcessorBase
        {
            /// <summary>
            /// Accumulates across all Process calls, so names from every story processed end up in
            /// one set.
            /// </summary>
            private HashSet<string> _foundBookmarks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            private MultiStepProgress _progressObject;

            public BookmarkExtractor()
            {               
            }

            /// <summary>
            /// Collects the names of the document's bookmarks, hidden ones included, that lie in
            /// the range, or with a selection in the selection.
            /// </summary>
            public override bool Process(Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
            {
                Document document = null;
                Bookmarks bookmarks = null;
                try
                {
                    document = range.Document;
                    bookmarks = document.Bookmarks;
                    // The original ShowHidden value is saved and restored in the finally block.
                    // Hidden bookmarks such as _Toc names are only listed while it is true, and
                    // the document setting must not stay changed.
                    bool origShowHidden = bookmarks.ShowHidden;
                    try
                    {
                        bookmarks.ShowHidden = true;
                        // The total comes from the whole document's bookmark collection, since
                        // every call walks all bookmarks and tests where each one lies.
                        if (bookmarks.Count > 0 && this.IsProgressObjectEnabled())
                        {
                            this._progressObject.SetCurrentStepTotal(bookmarks.Count);
                            this._progressObject.SetOptimumStepNotificationSize();
                        }

                        foreach (Bookmark bookmark in bookmarks)
                        {
                            Microsoft.Office.Interop.Word.Range bookmarkRange = bookmark.Range;
                            bool canContinue;
                            // Without a selection the bookmark must lie within the range; with
                            // one, the selection decides, and the canContinue output is not used.
                            if (selection == null ? bookmarkRange.InRange(range) : selection.InSelection(bookmarkRange, out canContinue))
                            {
                                this._foundBookmarks.Add(bookmark.Name);
                            }
                            // Each bookmark and its range are released in every iteration, so COM
                            // references do not pile up over large collections.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarkRange);
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmark);

                            if (this.IsProgressObjectEnabled())
                            {
                                this._progressObject.Increment();
                            }
                        }
                    }
                    finally
                    {
                        bookmarks.ShowHidden = origShowHidden;
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                finally
                {
                    if (bookmarks != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(bookmarks);
                    }
                    if (document != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(document);
                    }
                }

                // Each Process call completes and leaves its own progress step, even when the
                // catch above ended the scan early.
                if (this.IsProgressObjectEnabled())
                {
                    this._progressObject.IncrementToEnd();
                    this._progressObject.NextStep();
                }

                return true;
            }

            /// <summary>
            /// Returns the live set, not a copy; Search reads it after processing ends.
            /// </summary>
            public HashSet<string> FoundBookmarks
            {
                get
                {
                    return this._foundBookmarks;
                }
            }

            public MultiStepProgress ProgressObject
            {
                get
                {
                    return this._progressObject;
                }

                set
                {
                    this._progressObject = value;
                }
            }

            public bool IsProgressObjectEnabled()
            {
                return this._progressObject != null;
            }
        }

        /// <summary>
        /// Range processor that records which names from the scope set are referenced by fields in
        /// the ranges it is given.
        /// </summary>
        private class ReferencedBookmarkFinder : WordRangeProcessorBase
        {
            /// <summary>
            /// Accumulates across all Process calls and ignores case, matching the set of names
            /// found in pass 1.
            /// </summary>
            private HashSet<string> _referencedBookmarks = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            private HashSet<string> _scopeBookmarks;

            private MultiStepProgress _progressObject;

            public ReferencedBookmarkFinder(HashSet<string> scopeBookmarks)
            {
                if (scopeBookmarks == null)
                {
                    throw new ArgumentNullException("scopeBookmarks");
                }
                this._scopeBookmarks = scopeBookmarks;
            }

            public HashSet<string> ReferencedBookmarks
            {
                get
                {
                    return this._referencedBookmarks;
                }
            }

            public override bool Process(Microsoft.Office.Interop.Word.Range range, WordDocumentSelection selection)
            {
                Fields fields = null;
                Field field = null;
                try
                {
                    fields = range.Fields;

                    // The count is read once; the loop then indexes fields from 1 to that count.
                    int cnt = fields.Count;
                    if (cnt > 0 && this.IsProgressObjectEnabled())
                    {
                        this._progressObject.SetCurrentStepTotal(cnt);
                        this._progressObject.SetOptimumStepNotificationSize();
                    }

                    for (var i = 1; i <= cnt; i++)
                    {
                        field = fields[i];
                        if (field != null)
                        {
                            WdFieldType type = field.Type;
                            // Check the types of field where a bookmark may be referenced by parameter
                            if(PfcHelpers.IsBookmarkReferencingFieldType(type))
                            {
                                // The field is parsed first and then handed to the helper with its
                                // type, the scope names and the set that receives the referenced
                                // names.
                                PfcHelpers.ExtractReferencedBookmarksFromParsedField(WordFieldParser.Parse(field), type, this._scopeBookmarks, this._referencedBookmarks);
                            }

                            // Release and clear the field so the finally block only releases a
                            // field whose iteration was interrupted.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                            field = null;

                            // Progress advances only for fields that are not null, and
                            // IncrementToEnd below fills in any gap.
                            if (this.IsProgressObjectEnabled())
                            {
                                this._progressObject.Increment();
                            }
                        }
                    }
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                finally
                {
                    if (field != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                    }
                    if (fields != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
                    }
                }

                // Completes and leaves the progress step for this call, so each processed range
                // uses one step.
                if (this.IsProgressObjectEnabled())
                {
                    this._progressObject.IncrementToEnd();
                    this._progressObject.NextStep();
                }

                return true;
            }

            public MultiStepProgress ProgressObject
            {
                get
                {
                    return this._progressObject;
                }

                set
                {
                    this._progressObject = value;
                }
            }

            public bool IsProgressObjectEnabled()
            {
                return this._progressObject != null;
            }
        }
        #endregion
    }
}
