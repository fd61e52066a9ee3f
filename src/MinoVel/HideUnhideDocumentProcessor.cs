/*
 * Hides or unhides parts of a Word document by running one reusable WordDocumentProcessor with a
 * range processor chosen for the requested action. Callers set properties and add colors or text
 * items, then call Process, which validates the choice, attaches progress reporting, and walks the
 * stories picked by the scope. Before hiding, hidden-formatting bookmarks are removed. After an
 * unhide, formatting is restored from bookmarks. After a successful hide, shape anchors get a
 * second pass when the chosen processor reports textboxes. Progress handlers share
 * _lastProgressValue so the caller's progress only moves forward, and the result carries the range
 * processor's ProcessedCount plus any notice about protection or locked content controls.
 */
using System;
using System.Collections.Generic;
using System.Security.Policy;
using System.Threading;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using JaldeNia.Common;
using MinoVel.Properties;
using JaldeNia.Office;
using JaldeNia;

namespace MinoVel
{
    /// <summary>
    /// Holds the hide and unhide settings between calls to Process; each call builds a fresh range
    /// processor from the current field values.
    /// </summary>
    internal class HideUnhideDocumentProcessor : JaldeNia.Office.IDocumentProcessor
    {
        /// <summary>
        /// One walker is reused across every run and every pass; Process replaces its
        /// RangeProcessor for each pass, and ProcessingScope keeps its StoryFilter in step with the
        /// scope.
        /// </summary>
        private WordDocumentProcessor _documentProcessor;

        /// <summary>
        /// Highest whole percent already passed to the caller's progress object; handlers forward a
        /// value only when it is larger, so a step that reports a lower total never moves the bar
        /// back.
        /// </summary>
        private int _lastProgressValue;

        /// <summary>
        /// Search items for hiding by text, filled by AddTextItem and AddTextItems;
        /// ValidateHidingOptionByText requires at least one.
        /// </summary>
        private List<SimpleFormattableTextItem> _textItems = new List<SimpleFormattableTextItem>();
        private HidingOption _hidingOption;
        private HideByColorType _hideByColorType;
        private HideByContentType _hideByContentType;
        private HideUnhideTableContentOptions _hideByContentTableOptions;
        /// <summary>
        /// A set, so adding the same color twice keeps one entry; hiding by color is only valid
        /// when it holds at least one color.
        /// </summary>
        private readonly HashSet<int> _colors = new HashSet<int>();

        /// <summary>
        /// Starts at the whole document, matching the All story filter set in the constructor.
        /// </summary>
        private WordDocumentExtendedScope _scope = WordDocumentExtendedScope.EntireDocument;

        private HiddenTextFormatting _hiddenTextFormatting = HiddenTextFormatting.HiddenFormatting;
        private HiddenTextClearingOptions _hiddenTextClearingOptions;
        /// <summary>
        /// Default action; Process refuses a protected document under this action.
        /// </summary>
        private HideUnhideAction _hideUnhideAction = HideUnhideAction.HideExceptText;

        /// <summary>
        /// Compared against WordConstants.Word2000 when hiding by text; left at zero, that check
        /// fails.
        /// </summary>
        private int _wordVersion;

        private bool _highlightFoundText;
        private int _foundTextHighlightColor;

        /// <summary>
        /// Set only when a hide-by-text processor is created, so FailedItemsInfo still reports that
        /// run after runs that use another option.
        /// </summary>
        private HideUnhideTextItemRangeProcessor _textItemRangeProcessor;


        /// <summary>
        /// Empty ranges are processed and every story is visited until ProcessingScope narrows the
        /// filter.
        /// </summary>
        public HideUnhideDocumentProcessor()
        {
            _documentProcessor = new WordDocumentProcessor();
            _documentProcessor.ProcessEmptyRanges = true;
            _documentProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
        }

        /// <summary>
        /// Typed as object to fit IDocumentProcessor; only values defined in
        /// WordDocumentExtendedScope are accepted.
        /// </summary>
        public object ProcessingScope
        {
            get
            {
                return _scope;
            }
            set
            {
                // Null is tested before the type check so a missing value gets
                // ArgumentNullException instead of a range error.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                if (!(value is WordDocumentExtendedScope))
                {
                    throw new ArgumentOutOfRangeException("value",
                        "Processing Scope must be of type WordDocumentExtendedScope.");
                }

                var safeValue = (WordDocumentExtendedScope)value;
                // A cast integer outside the enumeration passes the type test but fails here, e.g.
                // (WordDocumentExtendedScope)999.
                if (!Enum.IsDefined(typeof(WordDocumentExtendedScope), safeValue))
                {
                    throw new ArgumentOutOfRangeException("value",
                        "ProcessingScope must be a value from WordDocumentExtendedScope enumeration.");
                }
                _scope = safeValue;

                // The walker's story filter is derived from the scope; Process derives it again
                // from _scope when counting ranges for progress.
                _documentProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(safeValue);
            }
        }

        /// <summary>
        /// Unhide is checked first, so its validity ignores the hiding option; an action other than
        /// Unhide with no matching hiding option is invalid.
        /// </summary>
        public bool IsValidConfiguration
        {
            get
            {
                if (_hideUnhideAction == HideUnhideAction.Unhide)
                {
                    return ValidateUnhideOperation();
                }

                if (_hidingOption == HidingOption.HideByColor)
                {
                    return ValidateHidingOptionByColor();
                }
                else if (_hidingOption == HidingOption.HideByTextRegex)
                {
                    return ValidateHidingOptionByText();
                }
                else if (_hidingOption == HidingOption.HideByContent)
                {
                    return ValidateHidingOptionByContentTypes();
                }
                
                return false;
            }
        }


        public bool IsCancelled
        {
            // Reads the token held by the inner walker, so it reflects whatever token was last
            // assigned to CancellationToken.
            get { return CancellationToken.IsCancellationRequested; }
        }

        public CancellationToken CancellationToken
        {
            // The token lives on the inner walker; Process also passes it to the bookmark
            // processors.
            get { return _documentProcessor.CancellationToken; }
            set { _documentProcessor.CancellationToken = value; }
        }


        public HidingOption HidingOption
        {
            get
            {
                return _hidingOption;
            }
            set
            {
                // Enum.IsDefined catches out-of-range casts, and Undefined is refused separately
                // because it is a defined member.
                if (!Enum.IsDefined(typeof(HidingOption), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value == HidingOption.Undefined)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hidingOption = value;
            }
        }


        public HiddenTextFormatting HiddenTextFormatting
        {
            get
            {
                return _hiddenTextFormatting;
            }
            set
            {
                if (!Enum.IsDefined(typeof(HiddenTextFormatting), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value == HiddenTextFormatting.Undefined)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hiddenTextFormatting = value;
            }
        }

        public HideUnhideAction HideUnhideAction
        {
            get
            {
                return _hideUnhideAction;
            }
            set
            {
                if (!Enum.IsDefined(typeof(HideUnhideAction), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value == HideUnhideAction.Undefined)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hideUnhideAction = value;
            }
        }

        public HideByColorType HideByColorType
        {
            get
            {
                return _hideByColorType;
            }
            set
            {
                // Undefined is accepted here; ValidateHidingOptionByColor refuses it later.
                if (!Enum.IsDefined(typeof(HideByColorType), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hideByColorType = value;
            }
        }

        /// <summary>
        /// No range check; the value goes to the content-type processor as it is.
        /// </summary>
        public HideByContentType HideByContentType
        {
            get
            {
                return _hideByContentType;
            }
            set
            {
                _hideByContentType = value;
            }
        }

        public HideUnhideTableContentOptions HideByContentTableOptions
        {
            get
            {
                return _hideByContentTableOptions;
            }
            set
            {
                _hideByContentTableOptions = value;
            }
        }

        public HiddenTextClearingOptions HiddenTextClearingOptions
        {
            get
            {
                return _hiddenTextClearingOptions;
            }
            set
            {
                // Unlike the other enum setters, this one accepts every defined value.
                if (!Enum.IsDefined(typeof(HiddenTextClearingOptions), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _hiddenTextClearingOptions = value;
            }
        }

        /// <summary>
        /// The listed items the last hide by text could not search, each with the reason.
        /// </summary>
        public IEnumerable<Tuple<SimpleFormattableTextItem, SearchItemError>> FailedItemsInfo
        {
            // Before any hide-by-text processor exists, an empty list is returned instead of null.
            get { return _textItemRangeProcessor != null ? _textItemRangeProcessor.FailedItemsInfo : new List<Tuple<SimpleFormattableTextItem, SearchItemError>>(); }
        }

        public Microsoft.Office.Interop.Word.Application AppObject { get; set; }

        /// <summary>
        /// Passed to the unhide and hide-by-text processors, and checked for a minimum version only
        /// when hiding by text.
        /// </summary>
        public int WordVersion
        {
            get
            {
                return _wordVersion;
            }
            set
            {
                _wordVersion = value;
            }
        }

        public void AddColor(int color)
        {
            _colors.Add(color);
        }

        public void ClearColors()
        {
            _colors.Clear();
        }

        /// <summary>
        /// A null item is dropped without an error.
        /// </summary>
        public void AddTextItem(SimpleFormattableTextItem item)
        {
            if (item == null)
            {
                return;
            }
            _textItems.Add(item);
        }

        /// <summary>
        /// A null collection is ignored, but null elements inside it are added as they are.
        /// </summary>
        public void AddTextItems(IEnumerable<SimpleFormattableTextItem> collection)
        {
            if (collection == null)
            {
                return;
            }
            _textItems.AddRange(collection);
        }

        public void ClearTextItems()
        {
            // Replaces the list with a new one instead of emptying it in place.
            _textItems = new List<SimpleFormattableTextItem>();
        }

        public bool HighlightFoundText
        {
            get
            {
                return _highlightFoundText;
            }
            set
            {
                _highlightFoundText = value;
            }
        }

        /// <summary>
        /// Only a value above zero turns on highlighting in the hide-by-text processor, e.g. 0 or
        /// -1 leaves it off.
        /// </summary>
        public int FoundTextHighlightColor
        {
            get
            {
                return _foundTextHighlightColor;
            }
            set
            {
                _foundTextHighlightColor = value;
            }
        }

        /// <summary>
        /// Builds the range processor for the current settings, checks protection, attaches
        /// progress, removes bookmarks when hiding, runs the walker, then restores bookmarks after
        /// an unhide or processes shape anchors after a hide, and builds the result from the range
        /// processor's count.
        /// </summary>
        public IDocumentProcessingResult Process(object document, ISimpleProgress overallProgressObject)
        {
            // Anything that is not a Word Document, including null, is reported as a null
            // document.
            var safeDocument = document as Document;
            if (safeDocument == null)
            {
                throw new ArgumentNullException("document");
            }

            // Checked on the untouched document before anything changes; the result only adds a
            // notice to a successful result.
            bool lockContentControlFound = FindLockedContentControls(AppObject, safeDocument);

            IWordRangeProcessor processorObject = null;
            // The same precedence as IsValidConfiguration: Unhide wins, then the hiding option
            // picks the processor.
            if (_hideUnhideAction == HideUnhideAction.Unhide)
            {
                processorObject = CreateUnhideTextProcessor(safeDocument);
            }
            else if (_hidingOption == HidingOption.HideByColor)
            {
                processorObject = CreateHideByColorProcessor(safeDocument);
            }
            else if (_hidingOption == HidingOption.HideByTextRegex)
            {
                processorObject = CreateHideByTextProcessor(safeDocument);
            }
            else if (_hidingOption == HidingOption.HideByContent)
            {
                processorObject = CreateHideByContentTypeProcessor(safeDocument);
            }
            // A null processor means no hiding option matched, e.g. Undefined; this returns Failed
            // with a count of 0.
            if (processorObject == null || !processorObject.Validate())
            {
                return new DocumentProcessingResultSimple(
                    DocumentProcessingStatus.Failed, 0, "Incorrect configuration");
            }

            if (processorObject.IsProtectedDocument)
            {
                // Of the three actions, only HideText may continue on a protected document, and a
                // successful run then ends with a notice.
                if (_hideUnhideAction == HideUnhideAction.HideExceptText
                    || _hideUnhideAction == HideUnhideAction.Unhide)
                {
                    return new DocumentProcessingResultSimple(
                        DocumentProcessingStatus.Failed, 0,
                        Resources.BatchTool_Result_HideUnhide_ProtectedCannotContinue);
                }
            }

            var storyFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(_scope);

            // Progress is wired only when the caller supplies an object; otherwise the range
            // processors run without one.
            if (overallProgressObject != null)
            {
                if (_hideUnhideAction == HideUnhideAction.Unhide)
                {
                    var unhideProcessor = processorObject as UnhideRangeProcessor;
                    unhideProcessor.ProgressObject = GetDefaultProgressObject(safeDocument, storyFilter,
                        overallProgressObject);
                }
                else if (_hidingOption == HidingOption.HideByTextRegex)
                {
                    var hideByTextProcessor = processorObject as HideUnhideTextItemRangeProcessor;
                    if (hideByTextProcessor != null)
                    {
                        // Only hiding by text sizes its progress by whether the processor has a
                        // valid regex; the other actions use the per-range default.
                        hideByTextProcessor.ProgressObject = GetProgressObject(hideByTextProcessor.HasValidRegex,
                            safeDocument, storyFilter, overallProgressObject);
                    }
                }
                else if (_hidingOption == HidingOption.HideByColor)
                {
                    var hideByColorProcessor = processorObject as HideUnhideColorRangeProcessor;
                    hideByColorProcessor.ProgressObject = GetDefaultProgressObject(safeDocument, storyFilter,
                        overallProgressObject);
                }
                else if (_hidingOption == HidingOption.HideByContent)
                {
                    var byContentProcessor = processorObject as HideUnhideContentTypeRangeProcessor;
                    byContentProcessor.ProgressObject = GetDefaultProgressObject(safeDocument, storyFilter,
                        overallProgressObject);
                }
            }

            // Set before bookmark removal so the walker is ready for the main pass that follows.
            _documentProcessor.RangeProcessor = processorObject;

            if (_hideUnhideAction != HideUnhideAction.Unhide)
            {
                // Bookmarks are removed only before hiding; a cancellation during removal returns
                // Cancelled before any range is processed.
                RemoveHiddenFormattingBookmarks(AppObject, safeDocument, HiddenTextFormatting, CancellationToken);
                if (CancellationToken.IsCancellationRequested)
                {
                    return new DocumentProcessingResultSimple(DocumentProcessingStatus.Cancelled, 0, "");
                }
            }

            // A false result skips every later pass and ends as SuccessNothingFound.
            bool result = _documentProcessor.ProcessDocument(safeDocument);
            if (CancellationToken.IsCancellationRequested)
            {
                return new DocumentProcessingResultSimple(DocumentProcessingStatus.Cancelled, 0, "");
            }

            if (result && _hideUnhideAction == HideUnhideAction.Unhide)
            {
                // Document formatting was restored, now we adjust the formatting
                // as per options. Also we restore the formatting from bookmarks that were not removed prior
                // to hiding because of range processor glitch.
                RestoreHiddenFormattingFromBookmarks(AppObject, safeDocument, HiddenTextFormatting, CancellationToken);
                if (CancellationToken.IsCancellationRequested)
                {
                    return new DocumentProcessingResultSimple(DocumentProcessingStatus.Cancelled, 0, "");
                }
            }

            // Each branch below reads AreTextboxesProcessed from the processor chosen above for its
            // hiding option (text, color or content type).
            if (result && _hideUnhideAction != HideUnhideAction.Unhide)
            {
                bool processTextboxes = false;
                if (_hidingOption == HidingOption.HideByTextRegex)
                {
                    var hideByTextProcessor = processorObject as HideUnhideTextItemRangeProcessor;
                    if (hideByTextProcessor != null)
                    {
                        processTextboxes = hideByTextProcessor.AreTextboxesProcessed;
                    }
                }
                else if (_hidingOption == HidingOption.HideByColor)
                {
                    var hideUnhideColorRangeProcessor = processorObject as HideUnhideColorRangeProcessor;
                    if (hideUnhideColorRangeProcessor != null)
                    {
                        processTextboxes = hideUnhideColorRangeProcessor.AreTextboxesProcessed;
                    }
                }
                else
                {
                    var hideByContentProcessor = processorObject as HideUnhideContentTypeRangeProcessor;
                    if (hideByContentProcessor != null)
                    {
                        processTextboxes = hideByContentProcessor.AreTextboxesProcessed;
                    }
                }

                if (processTextboxes)
                {
                    // Shape anchor ranges are not found in the document story ranges. We need to additionally
                    // process all shape-anchors.

                    var shapeAnchorProcessor = new UnhideShapeAnchorProcessor();
                    // Replacing RangeProcessor leaves the walker pointing at the shape anchor
                    // processor after this pass; counts below still come from processorObject.
                    _documentProcessor.RangeProcessor = shapeAnchorProcessor;

                    _documentProcessor.ProcessDocument(safeDocument);
                }
            }

            // Read from the main range processor, so the shape anchor pass does not add to the
            // count.
            int processedCount = 0;
            if (_hideUnhideAction == HideUnhideAction.Unhide)
            {
                var unhideProcessor = processorObject as UnhideRangeProcessor;
                processedCount = unhideProcessor.ProcessedCount;
            }
            else if (_hidingOption == HidingOption.HideByTextRegex)
            {
                var hideByTextProcessor = processorObject as HideUnhideTextItemRangeProcessor;
                processedCount = hideByTextProcessor.ProcessedCount;
            }
            else if (_hidingOption == HidingOption.HideByColor)
            {
                var hideByColorProcessor = processorObject as HideUnhideColorRangeProcessor;
                processedCount = hideByColorProcessor.ProcessedCount;
            }
            else if (_hidingOption == HidingOption.HideByContent)
            {
                var hideByContentProcessor = processorObject as HideUnhideContentTypeRangeProcessor;
                processedCount = hideByContentProcessor.ProcessedCount;
            }

            string message = string.Format(Resources._Std_Message_ProcessedItemCount, processedCount);

            if (result)
            {
                DocumentProcessingStatus status;
                // Protection takes priority; when both apply, only the protected-document notice
                // is added.
                if (processorObject.IsProtectedDocument)
                {
                    status = DocumentProcessingStatus.SuccessWithNotices;
                    message = message + " " + Resources.BatchTool_Result_NoteProtectedDocument;
                }
                else if (lockContentControlFound)
                {
                    status = DocumentProcessingStatus.SuccessWithNotices;
                    message = message + " " + Resources.BatchTool_Result_HideUnhide_NoteLockedContentControlsFound;
                }
                else
                {
                    status = DocumentProcessingStatus.Success;
                }
                return new DocumentProcessingResultSimple(status, processedCount, message);
            }
            
            // Every run whose main pass returned false lands here with a count of 0, whatever the
            // range processor counted.
            return new DocumentProcessingResultSimple(
                DocumentProcessingStatus.SuccessNothingFound, 0, Resources.BatchTool_Result_SuccessNothingFound);
        }


        /// <summary>
        /// Needs only a defined hidden-text formatting; colors and text items play no part in an
        /// unhide.
        /// </summary>
        private bool ValidateUnhideOperation()
        {
            if (HiddenTextFormatting == HiddenTextFormatting.Undefined)
            {
                return false;
            }
            return true;
        }

        private bool ValidateHidingOptionByColor()
        {
            if (_colors == null || _colors.Count == 0)
            {
                return false;
            }

            // Only the two hide actions pass here, because an Unhide configuration is validated
            // elsewhere.
            if (_hideUnhideAction != HideUnhideAction.HideExceptText
                && _hideUnhideAction != HideUnhideAction.HideText)
            {
                return false;
            }

            if (_hiddenTextFormatting == HiddenTextFormatting.Undefined)
            {
                return false;
            }

            if (_hideByColorType == HideByColorType.Undefined)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Content-type hiding needs no colors or items; HideByContentType itself is not checked.
        /// </summary>
        private bool ValidateHidingOptionByContentTypes()
        {
            if (_hideUnhideAction != HideUnhideAction.HideExceptText
                && _hideUnhideAction != HideUnhideAction.HideText)
            {
                return false;
            }

            if (_hiddenTextFormatting == HiddenTextFormatting.Undefined)
            {
                return false;
            }

            return true;
        }

        private bool ValidateHidingOptionByText()
        {
            if (_textItems == null || _textItems.Count == 0)
            {
                return false;
            }

            if (_hideUnhideAction != HideUnhideAction.HideExceptText
                && _hideUnhideAction != HideUnhideAction.HideText)
            {
                return false;
            }

            if (_hiddenTextFormatting == HiddenTextFormatting.Undefined)
            {
                return false;
            }

            // minimum supported version
            if (_wordVersion < WordConstants.Word2000)
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Runs a separate bookmark processor over the whole document with the caller's formatting,
        /// application and token; Process then tests the token instead of the return value.
        /// </summary>
        private bool RemoveHiddenFormattingBookmarks(Microsoft.Office.Interop.Word.Application app,
            Document document,
            HiddenTextFormatting hiddenFormatting,
            CancellationToken cancellationToken)
        {
            var processor = new HiddenFormattingBookmarkProcessor()
            {
                HiddenTextFormatting = hiddenFormatting, 
                ApplicationObject = app,
                CancellationToken = cancellationToken
            };

            return processor.RemoveAllBookmarksInDocument(document);
        }

        /// <summary>
        /// Counterpart of RemoveHiddenFormattingBookmarks, run only after a successful unhide so
        /// bookmark-based formatting is reapplied on top of the restored text.
        /// </summary>
        private bool RestoreHiddenFormattingFromBookmarks(Microsoft.Office.Interop.Word.Application app,
            Document document,
            HiddenTextFormatting hiddenFormatting,
            CancellationToken cancellationToken)
        {
            var processor = new HiddenFormattingBookmarkProcessor()
            {
                HiddenTextFormatting = hiddenFormatting, 
                ApplicationObject = app,
                CancellationToken = cancellationToken
            };
                
            return processor.RestoreInDocument(document);
        }

        private IWordRangeProcessor CreateUnhideTextProcessor(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // The unhide processor needs only the formatting kind and the Word version.
            var processor = new UnhideRangeProcessor(document);
            processor.HiddenTextFormatting = HiddenTextFormatting;
            processor.WordVersion = WordVersion;
            return processor;
        }

        private IWordRangeProcessor CreateHideByTextProcessor(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var processor = new HideUnhideTextItemRangeProcessor(document);
            // Kept so FailedItemsInfo can report this processor's failed items after Process
            // returns.
            _textItemRangeProcessor = processor;

            processor.HiddenTextFormatting = HiddenTextFormatting;
            processor.HideUnhideAction = HideUnhideAction;
            processor.HiddenTextClearingOptions = HiddenTextClearingOptions;

            if (FoundTextHighlightColor > 0)
            {
                processor.HighlightFoundText = true;
                processor.FoundTextHighlightColor = FoundTextHighlightColor;
            }
            else
            {
                processor.HighlightFoundText = false;
            }

            // Items are handed over when the processor is built, so items added after Process
            // starts do not affect that run.
            processor.AddTextItems(_textItems);
            processor.AppObject = AppObject;
            processor.WordVersion = WordVersion;

            return processor;
        }

        private IWordRangeProcessor CreateHideByColorProcessor(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            var processor = new HideUnhideColorRangeProcessor(document);

            processor.HiddenTextFormatting = HiddenTextFormatting;
            processor.HiddenTextClearingOptions = HiddenTextClearingOptions;
            processor.HideByColorType = HideByColorType;
            processor.HideUnhideAction = HideUnhideAction;

            // Colors are copied one at a time; the order of a HashSet is not fixed, so the
            // processor should not depend on it.
            foreach (var color in _colors)
            {
                processor.AddColor(color);
            }

            return processor;
        }

        private IWordRangeProcessor CreateHideByContentTypeProcessor(Document document)
        {
            if (document == null)
            {
                throw new ArgumentNullException("document");
            }

            // Carries the table options as well as the content type.
            var processor = new HideUnhideContentTypeRangeProcessor(document);
            processor.HiddenTextFormatting = HiddenTextFormatting;
            processor.HideUnhideAction = HideUnhideAction;
            processor.HiddenTextClearingOptions = HiddenTextClearingOptions;
            processor.HideByContentType = HideByContentType;
            processor.HideByContentTableOptions = HideByContentTableOptions;

            return processor;
        }

        
        /// <summary>
        /// With a valid regex, a setup pass over the same stories counts paragraphs and configures
        /// the steps; otherwise it falls back to the per-range default. _lastProgressValue is reset
        /// afterwards so this run's handler starts from 0.
        /// </summary>
        private MultiStepProgress GetProgressObject(bool hasRegex, Document document,
            WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
        {
            MultiStepProgress progressObject;

            if (hasRegex)
            {
                progressObject = new MultiStepProgress();

                var setupRangeProcessor = new WordProgressObjectSetupRangeProcessorWithParaCount();

                // The caller's progress is scaled to 100, and handlers pass it whole percents
                // through IncrementUpTo.
                overallProgressObject.NotificationSize = 1;
                overallProgressObject.Total = 100;

                // ExitOnSuccess is false so the counting pass visits every range; empty ranges are
                // skipped, so they take no progress steps.
                var listOperationProcessor = new WordDocumentProcessor()
                {
                    RangeProcessor = setupRangeProcessor,
                    ExitOnSuccess = false,
                    ProcessEmptyRanges = false,
                    StoryFilter = storyTypes
                };

                listOperationProcessor.ProcessDocument(document);
                setupRangeProcessor.ConfigureProgressObject(progressObject);

                progressObject.NotificationSize = 1;
                // Converts a step's value to an overall percent and forwards it only when it
                // rises; any exception while reporting is caught so processing goes on.
                progressObject.ProgressChanged += (sender, args) => 
                {
                    try
                    {
                        var msp = sender as MultiStepProgress;
                        if (msp == null)
                        {
                            return;
                        }
                        int pc = msp.GetTotalPercentInt(args.Value);
                        if (pc > _lastProgressValue)
                        {
                            _lastProgressValue = pc;
                            overallProgressObject.IncrementUpTo(pc);
                        }
                    }
                    catch (Exception)
                    {
                    }
                };
            }
            else
            {
                progressObject = GetDefaultProgressObject(document, storyTypes, overallProgressObject);
            }

            _lastProgressValue = 0;
            return progressObject;
        }


        /// <summary>
        /// Splits 100 percent over the processable ranges in the selected stories: the first range
        /// takes 80 and the rest share 20. For 5 ranges that gives 80 + 4 × 5.
        /// </summary>
        private MultiStepProgress GetDefaultProgressObject(Document document,
            WordDocumentStoryTypeFilter storyTypes, ISimpleProgress overallProgressObject)
        {
            int paraCount = WordDocumentProcessor.GetDocumentProcessableRangeCount(document, false, storyTypes);

            overallProgressObject.NotificationSize = 1;
            overallProgressObject.Total = 100;

            var progressObject = new MultiStepProgress();

            // With zero or one range there is a single step worth the full 100.
            if (paraCount <= 1)
            {
                progressObject.AddStep(new ProgressStep()
                {
                    Key = "main",
                    PercentOfTotal = 100
                });
            }
            else
            {
                var firstPercent = (double)80;

                // paraCount is at least 2 here, so the divisor is never zero; for 3 ranges each
                // later step is 10.
                var stepPercent = (100 - firstPercent) / (paraCount - 1);

                progressObject.AddStep(new ProgressStep()
                {
                    Key = "main_1",
                    PercentOfTotal = firstPercent
                });

                // Step keys run main_1 to main_N, one per range, matching the order of the first
                // step added above.
                for (int i = 2; i <= paraCount; i++)
                {
                    progressObject.AddStep(new ProgressStep()
                    {
                        Key = "main_" + i.ToString(),
                        PercentOfTotal = stepPercent
                    });
                }
            }

            progressObject.NotificationSize = 1;
            // Same forwarding as the handler in GetProgressObject; it shares _lastProgressValue,
            // so a value left from an earlier run can hold back updates until the total passes it.
            progressObject.ProgressChanged += (sender, args) =>
            {
                try
                {
                    var msp = sender as MultiStepProgress;
                    if (msp == null)
                    {
                        return;
                    }
                    int pc = msp.GetTotalPercentInt(args.Value);
                    if (pc > _lastProgressValue)
                    {
                        _lastProgressValue = pc;
                        overallProgressObject.IncrementUpTo(pc);
                    }
                }
                catch (Exception)
                {
                }
            };

            return progressObject;
        }


        /// <summary>
        /// Looks for locked content controls in every story, first through the OpenXML check and
        /// otherwise through the detector as a range processor; the checker's result is taken as
        /// whether any were found.
        /// </summary>
        private bool FindLockedContentControls(Microsoft.Office.Interop.Word.Application wordApp, Document document)
        {
            var lccProcessor = new WordLockedContentControlDetector(wordApp);

            bool checkResult = new WordDocumentChecker(wordApp)
            {
                StoryFilter = WordDocumentStoryTypeFilter.All,
                ProcessEmptyStoryRanges = false,
                CancellationToken = CancellationToken.None, // not cancellable
                FallbackRangeProcessor = lccProcessor,
                WordOpenXmlProcessor = WordLockedContentControlDetector.HasLockedContentControls
            }.ProcessDocument(document);

            return checkResult;
        }
    }
}
