/*
 * Runs one multiple find-and-replace-all pass over Word documents for a batch tool. Items, the
 * Word application, options and scope are set on this object first. Then Process is called once
 * per document: it builds a fresh range processor, copies that configuration onto it, validates
 * it, optionally attaches a progress object, and runs it through the shared document processor
 * while revision display is hidden. Progress from either progress builder reaches the caller's
 * overall progress only as rising whole percents, tracked in one shared field. FailedItemsInfo and
 * the result reflect only the most recent Process call.
 */
namespace MinoVel
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Office.Interop.Word;
    using JaldeNia.Common;
    using JaldeNia.Office;
    using JaldeNia.Office.Word;
    using JaldeNia.Progress;

    #endregion

    internal class WordMultipleReplaceAllDocumentProcessor : IDocumentProcessor
    {
        #region Fields

        /// <summary>
        /// Reused for every document; only its RangeProcessor is swapped on each Process call, and
        /// FailedItemsInfo reads whichever one was set last.
        /// </summary>
        private WordDocumentProcessor _documentProcessor;

        /// <summary>
        /// Highest percent already sent to the overall progress. Both progress handlers compare
        /// against it, so the overall value never moves backwards. GetProgressObject resets it to 0
        /// for each new document.
        /// </summary>
        private int _lastProgressValue;

        /// <summary>
        /// AddTextItem drops null items, but AddTextItems adds a collection as given, so null
        /// elements inside a collection are kept.
        /// </summary>
        private List<WordMultipleReplaceTextItem> _textItems = new List<WordMultipleReplaceTextItem>();

        private WordDocumentExtendedScope _scope = WordDocumentExtendedScope.EntireDocument;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The story filter starts at All; assigning ProcessingScope later replaces it with the
        /// filter derived from the scope.
        /// </summary>
        public WordMultipleReplaceAllDocumentProcessor()
        {
            this._documentProcessor = new WordDocumentProcessor();
            this._documentProcessor.ProcessEmptyRanges = true;
            this._documentProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
        }

        #endregion Constructors

        #region Properties

        public object ProcessingScope 
        {
            get
            {
                return this._scope;
            }
            set
            {
                // Null gets ArgumentNullException; a non-null value of any other type gets
                // ArgumentOutOfRangeException.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                if (!(value is WordDocumentExtendedScope))
                {
                    throw new ArgumentOutOfRangeException("value", "Processing Scope must be of type WordDocumentExtendedScope.");
                }

                var v = (WordDocumentExtendedScope)value;
                
                this._scope = v;
                // Keeps the inner processor's story filter in step with the stored scope, so the
                // replace pass and the progress counting see the same stories.
                this._documentProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(v);
            }
        }

        /// <summary>
        /// Checks whether the current configuration is valid.
        /// </summary>
        /// <returns>True if configuration is valid, otherwise false.</returns>
        public bool IsValidConfiguration
        {
            // Checks run in order: at least one item, then an application object, then custom
            // options. Only then can the getter show a Yes/No dialog, so reading this property can
            // block on user input. It asks again on every read.
            get
            {
                if (this._textItems == null || this._textItems.Count == 0)
                {
                    return false;
                }

                if (this.AppObject == null)
                {
                    return false;
                }

                if (this.CustomReplacementOptions == null)
                {
                    return false;
                }

                // If any item would be replaced with empty text, the user must confirm. Answering
                // No makes the configuration invalid; answering Yes lets it pass.
                if (this._textItems.Any(item => WordMultipleReplaceTextItemHelpers.IsReplacedWithEmptyText(item, this.CustomReplacementOptions)))
                {
                    var choice = MessageBox.Show(Properties.Resources.BatchTool_MultipleReplace_ReplaceAll_ReplaceWithEmptyWarning, Properties.Resources.AppTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (choice == DialogResult.No)
                    {
                        return false;
                    }
                }
                

                return true;
            }
        }
        #region Implement IDocumentProcessor

        /// <summary>
        /// Gets whether the user has cancelled.
        /// </summary>
        public bool IsCancelled
        {
            get
            {
                return this.CancellationToken.IsCancellationRequested;
            }
        }

        /// <summary>
        /// Gets or sets the <code>CancellationToken</code>.
        /// </summary>
        public global::System.Threading.CancellationToken CancellationToken
        {
            get
            {
                // The token lives on the inner processor, so the cancellation check in Process
                // reads the same token that processing observed.
                return this._documentProcessor.CancellationToken;
            }
            set
            {
                this._documentProcessor.CancellationToken = value;
            }
        }

        #endregion Implement IDocumentProcessor

        #region Configuration

        public Microsoft.Office.Interop.Word.Application AppObject { get; set; }

        public bool DisableSmartQuotes { get; set; }

        public bool MinimizeReplacedTextLength { get; set; }

        /// <summary>
        /// The replacement options for 'Replace with Custom...'.
        /// </summary>
        public WordMultipleReplaceCustomReplaceSettings CustomReplacementOptions { get; set; }

        /// <summary>
        /// The items the last run could not search, each with the reason.
        /// </summary>
        public IEnumerable<Tuple<WordMultipleReplaceTextItem, SearchItemError>> FailedItemsInfo
        {
            get
            {
                // Before the first Process call the inner processor has no replace-all range
                // processor, and an empty sequence is returned.
                var rangeProcessor = this._documentProcessor.RangeProcessor as WordMultipleReplaceTextItemReplaceAllProcessor;
                return rangeProcessor != null ? rangeProcessor.FailedItemsInfo : Enumerable.Empty<Tuple<WordMultipleReplaceTextItem, SearchItemError>>();
            }
        }

        #endregion Configuration

        #endregion Properties

        #region Methods

        /// <summary>
        /// Adds an item.
        /// </summary>
        /// <param name="item">The item to be added.</param>
        public void AddTextItem(WordMultipleReplaceTextItem item)
        {
            if (item == null)
            {
                return;
            }

            this._textItems.Add(item);
        }

        /// <summary>
        /// Adds a collection of items.
        /// </summary>
        /// <param name="collection">The collection of items.</param>
        public void AddTextItems(IEnumerable<WordMultipleReplaceTextItem> collection)
        {
            if (collection == null)
            {
                return;
            }

            this._textItems.AddRange(collection);
        }

        public void ClearTextItems()
        {
            // Assigns a new list rather than emptying the old one.
            this._textItems = new List<WordMultipleReplaceTextItem>();
        }

        #region Implement IDocumentProcessor

        /// <summary>
        /// Processes the document.
        /// </summary>
        /// <param name="document">The document to be processed.</param>
        /// <returns>The result.</returns>
        public IDocumentProcessingResult Process(object document, ISimpleProgress overallProgressObject)
        {
            // Any argument that is not a Word Document, including null, throws
            // ArgumentNullException.
            var doc = document as Microsoft.Office.Interop.Word.Document;

            if (doc == null)
            {
                throw new global::System.ArgumentNullException("document");
            }

            // A new range processor per document, so failures and reporting data do not carry over
            // between documents.
            var rangeProcessor = new WordMultipleReplaceTextItemReplaceAllProcessor(doc);
            rangeProcessor.AddTextItems(this._textItems);
            rangeProcessor.AppObject = this.AppObject;
            rangeProcessor.DisableSmartQuotes = this.DisableSmartQuotes;
            rangeProcessor.MinimizeReplacedTextLength = this.MinimizeReplacedTextLength;
            rangeProcessor.CustomReplacementOptions = this.CustomReplacementOptions;
            rangeProcessor.WordVersion = WordHelpers.GetVersion(this.AppObject);

            // validate first
            if (!rangeProcessor.Validate())
            {
                // Validation failure ends the call before any range is touched, and the shared
                // processor's RangeProcessor is left unchanged.
                return new DocumentProcessingResultSimple(DocumentProcessingStatus.Failed, 0, "Incorrect configuration");
            }

            // Read before any replacement is made and passed into both kinds of result.
            var doNotComplain = rangeProcessor.IsProtectedDocument;
            var storyTypeFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(this._scope);

            // Without an overall progress object the range processor gets no progress object at
            // all.
            if (overallProgressObject != null)
            {
                var multiProgress = this.GetProgressObject(rangeProcessor.HasValidRegex, doc, storyTypeFilter, overallProgressObject);

                // configure
                rangeProcessor.ProgressObject = multiProgress;
            }

            this._documentProcessor.RangeProcessor = rangeProcessor;

            var anyWereReplaced = false;

            // Revisions are hidden only for the duration of the replace pass. The deactivator is
            // disposed when the block ends, including on the cancelled return.
            using (var revDeactivator = new WordRevisionDisplayDeactivator())
            {
                revDeactivator.SilentMode = true;

                revDeactivator.HideRevisions(doc, this.AppObject);

                anyWereReplaced = this._documentProcessor.ProcessDocument(doc);

                // Checked right after processing, so a cancelled run returns Cancelled even if
                // some replacements were already made.
                if (this.CancellationToken.IsCancellationRequested)
                {
                    return new DocumentProcessingResultSimple(DocumentProcessingStatus.Cancelled, 0, "");
                }
            }

            if (anyWereReplaced)
            {
                // The range processor's reporting data is returned only when at least one
                // replacement happened. Otherwise the status is SuccessNothingFound.
                return new DocumentProcessingResultMultipleFindReplace(rangeProcessor.GetReportingProcessor(), doNotComplain);
            }
            else
            {
                return new DocumentProcessingResultMultipleFindReplace(DocumentProcessingStatus.SuccessNothingFound, doNotComplain);
            }
        }

        private MultiStepProgress GetProgressObject(bool hasRegex, Microsoft.Office.Interop.Word.Document document, WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
        {
            MultiStepProgress multiProgress;

            // With a valid regex, progress is measured in paragraphs, so a first pass over the
            // same story types counts them before any replacing.
            if (hasRegex)
            {
                multiProgress = new MultiStepProgress();

                // make first pass to get the para count for % reporting later

                var prepRangeProcessor = new WordProgressObjectSetupRangeProcessorWithParaCount();

                // set the progress reporter to an initial state
                overallProgressObject.NotificationSize = 1;
                overallProgressObject.Total = 100;

                var prepDocumentProcessor = new WordDocumentProcessor();
                // ExitOnSuccess false makes the counting pass visit every range instead of
                // stopping early. Empty ranges are skipped here, unlike in the replace pass.
                prepDocumentProcessor.ExitOnSuccess = false;
                prepDocumentProcessor.ProcessEmptyRanges = false;
                prepDocumentProcessor.RangeProcessor = prepRangeProcessor;
                prepDocumentProcessor.StoryFilter = storyTypes;
                prepDocumentProcessor.ProcessDocument(document);

                // configure the progress object to use paras instead of %
                prepRangeProcessor.ConfigureProgressObject(multiProgress);

                multiProgress.NotificationSize = 1;

                multiProgress.ProgressChanged += (sender, args) =>
                {
                    try
                    {
                        var propObj = sender as MultiStepProgress;

                        if (propObj == null)
                        {
                            return;
                        }

                        // Converts the step-relative value into a whole percent of the entire
                        // document.
                        var percentComplete = propObj.GetTotalPercentInt(args.Value);

                        if (percentComplete > this._lastProgressValue)
                        {
                            this._lastProgressValue = percentComplete;

                            // send the whole document progress
                            overallProgressObject.IncrementUpTo(percentComplete);
                        }
                    }
                    catch (Exception)
                    {
                        return;
                    }
                };
            }
            else
            {
                multiProgress = this.GetDefaultProgressObject(document, storyTypes, overallProgressObject);
            }

            // Reset after the handler is attached and before processing starts, so the new
            // document's progress is compared against 0 and not the previous document's final
            // value.
            this._lastProgressValue = 0;

            return multiProgress;
        }

        private MultiStepProgress GetDefaultProgressObject(Microsoft.Office.Interop.Word.Document document, WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
        {
            // Progress is split per processable range. Empty ranges are not counted here, though
            // the replace pass processes them.
            var rangesCount = WordDocumentProcessor.GetDocumentProcessableRangeCount(document, false, storyTypes);

            // set the progress reporter to an initial state
            overallProgressObject.NotificationSize = 1;
            overallProgressObject.Total = 100;

            var multiProgress = new MultiStepProgress();

            // Zero or one range gets a single step worth 100 percent; this also avoids dividing by
            // zero below.
            if (rangesCount <= 1)
            {
                multiProgress.AddStep(new ProgressStep()
                {
                    Key = "main",
                    PercentOfTotal = 100,
                });
            }
            else
            {
                var firstPercent = 80d;

                // The first range takes 80 percent and the rest share the remaining 20 equally.
                // For example, 5 ranges give 80, then (100 - 80) / 4 = 5 each, totalling 100.
                var otherPercent = ((100d - firstPercent) / (rangesCount - 1));

                multiProgress.AddStep(new ProgressStep()
                {
                    Key = "main_1",
                    PercentOfTotal = firstPercent,
                });

                // Step keys run main_1 through main_N, one per counted range.
                for (var i = 2; i <= rangesCount; i++)
                {
                    multiProgress.AddStep(new ProgressStep()
                    {
                        Key = "main_" + i.ToString(),
                        PercentOfTotal = otherPercent,
                    });
                }
            }


            multiProgress.NotificationSize = 1;

            // Same forwarding as the regex path: only a percent higher than the last one sent
            // reaches the overall progress, and errors are ignored.
            multiProgress.ProgressChanged += (sender, args) =>
            {
                try
                {
                    var propObj = sender as MultiStepProgress;

                    if (propObj == null)
                    {
                        return;
                    }

                    var percentComplete = propObj.GetTotalPercentInt(args.Value);

                    if (percentComplete > this._lastProgressValue)
                    {
                        this._lastProgressValue = percentComplete;

                        // send the whole document progress
                        overallProgressObject.IncrementUpTo(percentComplete);
                    }
                }
                catch (Exception)
                {
                    return;
                }
            };

            return multiProgress;
        }

        #endregion Implement IDocumentProcessor

        #endregion Methods
    }
}
