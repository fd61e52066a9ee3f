/*
 * Applies a list of check scopes to a Word document in fixed phases: optional bookmark deletion, a
 * document-wide pass before match updates, updates of protectable matches, updates of
 * non-protectable matches, and a document-wide pass after them. Process reads ProcessingScopes,
 * validates it, sorts the scopes into groups and works out which phases are needed, then sizes a
 * progress tree whose steps follow the same phase order. Each phase checks the cancellation token,
 * and Process returns false as soon as cancellation is requested. Every match outcome goes through
 * HandleUpdateResult into private counters, which Process zeroes at its start and the read-only
 * count properties expose afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading;
using System.Runtime.InteropServices;
using JaldeNia.Progress;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;

namespace MinoVel
{
    internal partial class PfcMatchProcessor
    {
        /// <summary>
        /// Outcome counters filled by HandleUpdateResult during Process; a RangeChanged result and
        /// a RangeDeleted result both add to this one.
        /// </summary>
        int _rangeMismatchErrors = 0;
        int _matchSkippedNoChange = 0;
        int _matchUnknownFailures = 0;
        int _matchReplaceSuccesses = 0;
        int _matchSkippedFieldOverlap = 0;
        /// <summary>
        /// Incremented only for a BookmarkDoesNotExist result.
        /// </summary>
        int _bookmarkDoesNotExistErrors = 0;

        /// <summary>
        /// Stores the Word application and its version for the match updates and for each
        /// document-wide processor built later. A null application, or a version below
        /// WordConstants.Word2003, is rejected before anything is stored.
        /// </summary>
        public PfcMatchProcessor(Microsoft.Office.Interop.Word.Application appObject, int appVersion)
        {
            if (appObject == null) throw new System.ArgumentNullException("appObject");
            if (appVersion < WordConstants.Word2003) throw new System.ArgumentOutOfRangeException("appVersion");

            AppObject = appObject;
            AppVersion = appVersion;
        }

        /// <summary>
        /// Overwrites all six outcome counters at once. Process calls ResetReportingVariables
        /// first, so counts set here before a Process call are zeroed by it.
        /// </summary>
        public void SetCounts(int matchSuccessCount, int matchSkippedNoChangeCount,
            int matchUnknownFailureCount, int rangeMismatchErrorCount, int matchSkippedFieldOverlapCount,
            int bookmarkDoesNotExistErrors)
        {
            _matchReplaceSuccesses = matchSuccessCount;
            _matchSkippedNoChange = matchSkippedNoChangeCount;
            _matchUnknownFailures = matchUnknownFailureCount;
            _rangeMismatchErrors = rangeMismatchErrorCount;
            _matchSkippedFieldOverlap = matchSkippedFieldOverlapCount;
            _bookmarkDoesNotExistErrors = bookmarkDoesNotExistErrors;
        }

        public Microsoft.Office.Interop.Word.Application AppObject { get; }
        public int AppVersion { get; }

        public WdColorIndex FallBackHighlightColor { get; set; }

        public int BookmarkDoesNotExistErrorCount => _bookmarkDoesNotExistErrors;
        public int RangeMismatchErrorCount => _rangeMismatchErrors;
        public int MatchSkippedNoChangeCount => _matchSkippedNoChange;
        public int MatchSkippedFieldOverlapCount => _matchSkippedFieldOverlap;
        public int MatchSuccessCount => _matchReplaceSuccesses;
        public int MatchUnknownFailureCount => _matchUnknownFailures;
        /// <summary>
        /// Set by UpdateDocumentWideReportingVariables after the document-wide passes finish, and
        /// cleared at the start of every Process call; they stay false if Process is cancelled
        /// before that point.
        /// </summary>
        public bool HiddenTextProcessed { get; private set; }
        public bool HighlightedTextProcessed { get; private set; }
        public bool OptionalHyphensProcessed { get; private set; }
        /// <summary>
        /// Input for Process. It is null by default, and a null or empty list makes Process return
        /// false before any work.
        /// </summary>
        public List<PfcMatchProcessorScope> ProcessingScopes { get; set; } = null;

        /// <summary>
        /// Runs the phases in order and returns true when at least one match update counted as a
        /// success or a document-wide processor was built. Returns false when the scopes fail
        /// validation or when cancellation is seen at any checkpoint; counters then hold whatever
        /// was reached so far. The scope, selection and selectionObj arguments are used only by the
        /// document-wide passes and their progress sizing.
        /// </summary>
        public bool Process(Microsoft.Office.Interop.Word.Document document, WordDocumentExtendedScope scope,
            Selection selection, WordDocumentSelection selectionObj, MultiStepProgress progress, CancellationToken cancellationToken)
        {
            if (AppObject == null)
                throw new InvalidOperationException("AppObject is not initialized.");

            bool progressExists = progress != null;

            // Zeroes counters and flags first so that results from an earlier run on the same
            // instance are not mixed in.
            ResetReportingVariables();

            // Validation must come before grouping, because GetProcessingScopeGroups iterates
            // ProcessingScopes without a null check.
            if (!ValidateProcessingScopes())
                return false;

            var scopeGroups = GetProcessingScopeGroups();

            // These flags decide which phases run and which progress steps exist. The two match
            // flags need at least one scope of that kind with matches; the other three only need a
            // scope of the right check type.
            CheckRequiredSteps(out bool protectableMatches, out bool nonProtectableMatches, out bool documentWideProcessingPre, out bool documentWideProcessingPost, out bool bookmarkDeletion);

            PfcDocumentWideProcessor documentWideProcessor = null;
            if ((documentWideProcessingPre || documentWideProcessingPost))
            {
                // Built only when a hidden text, highlighted text or optional hyphen scope exists.
                // It receives the overall progress here, which is replaced by docWideProgress
                // before each pass.
                documentWideProcessor = GetDocumentWideProcessor(document, progress, cancellationToken);
            }

            MultiStepProgress docWideProgress = null;
            if ((documentWideProcessingPre || documentWideProcessingPost))
            {
                // A separate progress tree sized by the number of processable ranges; the same
                // object is embedded in both document-wide steps of the overall progress.
                docWideProgress = GetDocumentWideProgressObject(document, scope, selection, selectionObj);
            }

            // Adds overall steps in the same order as the phases below: bookmarks, document-wide
            // pre, protectable, non-protectable, document-wide post.
            ConfigureOverallProgressObject(progress, docWideProgress, protectableMatches, nonProtectableMatches,
                documentWideProcessingPre, documentWideProcessingPost, bookmarkDeletion);

            if (cancellationToken.IsCancellationRequested)
                return false;

            // Runs only when a RedundantBookmarks scope exists; if several exist, only the last
            // one grouped is passed.
            if (bookmarkDeletion && scopeGroups.BookmarkDeletion != null)
            {
                ProcessBookmarkDeletionStep(scopeGroups.BookmarkDeletion, document, progress, cancellationToken);
                // The overall progress moves to its next step only when a progress object was
                // supplied.
                if (progressExists)
                    progress.NextStep();

                if (cancellationToken.IsCancellationRequested)
                    return false;
            }

            // Pre pass for hidden and highlighted text: the processor's own pre method, then a
            // WordDocumentProcessor walk that feeds each range to it, then its post method.
            // docWideProgress is advanced after the first call and again after the last.
            if (documentWideProcessingPre && documentWideProcessor != null)
            {
                documentWideProcessor.RequiredOperationsType = PfcDocumentWideProcessorOperations.BeforeMatchProcessing;
                documentWideProcessor.ProgressObject = docWideProgress;

                // Selection is a flag bit inside the extended scope, so the mask test picks
                // selection mode even when other scope bits are also set.
                bool selectionOnly = (scope & WordDocumentExtendedScope.Selection)
                    == WordDocumentExtendedScope.Selection;
                if (selectionOnly)
                {
                    documentWideProcessor.ProcessSelectionPre(document, selection, selectionObj);
                }
                else
                {
                    documentWideProcessor.ProcessDocumentPre(document);
                }
                if (docWideProgress != null)
                {
                    docWideProgress.NextStep();
                }

                if (cancellationToken.IsCancellationRequested)
                    return false;

                // A fresh WordDocumentProcessor is built for each pass and given the same token,
                // so the range walk can see cancellation.
                var docProcessor = new WordDocumentProcessor();
                docProcessor.CancellationToken = cancellationToken;
                docProcessor.RangeProcessor = documentWideProcessor;
                // Empty ranges are handed to the range processor as well.
                docProcessor.ProcessEmptyRanges = true;
                // In selection mode every story type is allowed; otherwise the story filter is
                // derived from the extended scope.
                if (selectionOnly)
                    docProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
                else
                    docProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
                if (selectionOnly)
                {
                    docProcessor.ProcessSelection(selection, selectionObj);
                }
                else
                {
                    docProcessor.ProcessDocument(document);
                }

                // A cancelled range walk skips the processor's post method entirely.
                if (cancellationToken.IsCancellationRequested)
                    return false;

                if (selectionOnly)
                {
                    documentWideProcessor.ProcessSelectionPost(document, selection, selectionObj);
                }
                else
                {
                    documentWideProcessor.ProcessDocumentPost(document);
                }
                if (docWideProgress != null)
                {
                    docWideProgress.NextStep();
                }
            }

            // Protectable and non-protectable groups each sort their own matches, and one group
            // finishes before the other starts.
            if (protectableMatches)
            {
                ProcessProtectableMatches(scopeGroups, progress, cancellationToken);
                if (progressExists)
                    progress.NextStep();

                if (cancellationToken.IsCancellationRequested)
                    return false;
            }

            if (nonProtectableMatches)
            {
                ProcessNonProtectableMatches(scopeGroups, progress, cancellationToken);
                if (progressExists)
                    progress.NextStep();

                if (cancellationToken.IsCancellationRequested)
                    return false;
            }

            // Post pass for optional hyphens. It reuses docWideProgress, so FirstStep rewinds it
            // before the same pre, range walk and post sequence runs again.
            if (documentWideProcessingPost && documentWideProcessor != null)
            {
                if (docWideProgress != null)
                    docWideProgress.FirstStep();

                // The same processor object is reused, switched to AfterMatchProcessing for this
                // pass.
                documentWideProcessor.RequiredOperationsType = PfcDocumentWideProcessorOperations.AfterMatchProcessing;
                documentWideProcessor.ProgressObject = docWideProgress;

                bool selectionOnly = (scope & WordDocumentExtendedScope.Selection)
                    == WordDocumentExtendedScope.Selection;
                if (selectionOnly)
                {
                    documentWideProcessor.ProcessSelectionPre(document, selection, selectionObj);
                }
                else
                {
                    documentWideProcessor.ProcessDocumentPre(document);
                }
                if (docWideProgress != null)
                {
                    docWideProgress.NextStep();
                }

                if (cancellationToken.IsCancellationRequested)
                    return false;

                var docProcessor = new WordDocumentProcessor();
                docProcessor.CancellationToken = cancellationToken;
                docProcessor.RangeProcessor = documentWideProcessor;
                docProcessor.ProcessEmptyRanges = true;
                if (selectionOnly)
                    docProcessor.StoryFilter = WordDocumentStoryTypeFilter.All;
                else
                    docProcessor.StoryFilter = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);
                if (selectionOnly)
                {
                    docProcessor.ProcessSelection(selection, selectionObj);
                }
                else
                {
                    docProcessor.ProcessDocument(document);
                }

                if (cancellationToken.IsCancellationRequested)
                    return false;

                if (selectionOnly)
                {
                    documentWideProcessor.ProcessSelectionPost(document, selection, selectionObj);
                }
                else
                {
                    documentWideProcessor.ProcessDocumentPost(document);
                }
                if (docWideProgress != null)
                {
                    docWideProgress.NextStep();
                }
            }

            // The processed flags are set from the scope list, not from what the passes reported,
            // and only when no cancellation stopped Process earlier.
            if (documentWideProcessingPre || documentWideProcessingPost)
                UpdateDocumentWideReportingVariables();

            if (cancellationToken.IsCancellationRequested)
                return false;

            // Example: with zero successes but a hidden text scope present, the result is still
            // true because a document-wide processor was built; a run with only match scopes and
            // no successful update returns false.
            return (_matchReplaceSuccesses > 0) || (documentWideProcessor != null);
        }

        /// <summary>
        /// Returns true at the first scope that gives Process something to do: a normal match scope
        /// or a RedundantBookmarks scope with at least one match, or a scope of any other check
        /// type whether or not it has matches. Example: a list holding only a HiddenText scope with
        /// no matches is valid, while one holding only empty normal scopes is not.
        /// </summary>
        public bool ValidateProcessingScopes()
        {
            var scopes = ProcessingScopes;
            if (scopes == null || scopes.Count == 0)
                return false;

            foreach (var scope in scopes)
            {
                if (!PfcHelpers.IsNormalProcessableMatch(scope.CheckType))
                {
                    if (scope.CheckType == PfcCheckType.RedundantBookmarks)
                    {
                        if (scope.Matches != null && scope.Matches.Count > 0)
                            return true;
                    }
                    else
                    {
                        return true;
                    }
                }
                else if (scope.Matches != null && scope.Matches.Count > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the nested progress used by both document-wide passes: a fixed 5 percent pre
        /// step, 80 percent spread over the approximate range count, and a fixed 15 percent post
        /// step. The range count uses the extended scope's story filter, in selection or document
        /// mode.
        /// </summary>
        private MultiStepProgress GetDocumentWideProgressObject(Microsoft.Office.Interop.Word.Document document,
            WordDocumentExtendedScope scope, Selection selection, WordDocumentSelection selectionObj)
        {
            int approx_rangeCount;
            WordDocumentStoryTypeFilter storyTypeFilter
                = WordHelpers.ExtendedScopeToStoryTypeFilter(scope);

            if ((scope & WordDocumentExtendedScope.Selection)
                == WordDocumentExtendedScope.Selection)
            {
                approx_rangeCount = WordDocumentProcessor.GetSelectionProcessableRangeCount(selection,
                    selectionObj, true, storyTypeFilter);
            }
            else
            {
                approx_rangeCount = WordDocumentProcessor.GetDocumentProcessableRangeCount(document,
                    true, storyTypeFilter);
            }

            // Share of the nested bar given to range steps; 5 + 80 + 15 keeps the total at 100.
            const double portionOfTotal = 0.8;

            var docWideProgress = new MultiStepProgress();
            docWideProgress.AddStep(new JaldeNia.Progress.ProgressStep
            {
                Key = "pre",
                PercentOfTotal = 5 //Miscellaneous preparation and final operations - not a progress reflection
            });
            // With zero or one range, a single main step holds the whole 80 percent.
            if (approx_rangeCount <= 1)
            {
                docWideProgress.AddStep(new JaldeNia.Progress.ProgressStep
                {
                    Key = "main",
                    PercentOfTotal = 100 * portionOfTotal
                });
            }
            else
            {
                // Example with 5 ranges: main_1 gets 80 * 0.8 = 64, stepPortions is 20 / 4 = 5,
                // and main_2 to main_5 get 5 * 0.8 = 4 each, so the range steps total 80.
                const double firstRangePortion = 80;
                double stepPortions = (100 - firstRangePortion) / (approx_rangeCount - 1);
                //First range takes up majority of progress bar - the rest get shared evenly (in case there are many)
                docWideProgress.AddStep(new JaldeNia.Progress.ProgressStep
                {
                    Key = "main_1",
                    PercentOfTotal = firstRangePortion * portionOfTotal
                });
                // Keys run from main_2 up to main_N, so every step key stays unique.
                for (int i = 2; i <= approx_rangeCount; ++i)
                {
                    docWideProgress.AddStep(new JaldeNia.Progress.ProgressStep
                    {
                        Key = "main_" + i.ToString(),
                        PercentOfTotal = stepPortions * portionOfTotal
                    });
                }
            }
            docWideProgress.AddStep(new JaldeNia.Progress.ProgressStep
            {
                Key = "post",
                PercentOfTotal = 15 //Miscellaneous preparation and final operations - not a progress reflection
            });
            docWideProgress.NotificationSize = 1; //To avoid crashes on small document with many ranges
            return docWideProgress;
        }

        /// <summary>
        /// Turns the active phases into overall progress steps whose PercentOfTotal values come
        /// from AllocateStepPercentages, scaled by 100. Does nothing without an overall progress
        /// object; FirstStep at the end positions it on the first added step.
        /// </summary>
        private void ConfigureOverallProgressObject(MultiStepProgress progress, MultiStepProgress docWideProgress,
            bool protectableMatches, bool nonProtectableMatches, bool documentWideProcessingPre, bool documentWideProcessingPost,
            bool bookmarkDeletion)
        {
            if (progress == null)
                return;

            // Document-wide work has priority 0, so it keeps its fixed 0.75 and gets no leftover.
            // Bookmark deletion has priority 2 and takes the largest leftover share whenever it is
            // active.
            var stepRules = new List<PfcMatchProcessor.StepRule>
    {
        new PfcMatchProcessor.StepRule(PfcMatchProcessor.Step.Protectable,
            isActive: protectableMatches, baseWeight: 0.10, priority: 1),
        new PfcMatchProcessor.StepRule(PfcMatchProcessor.Step.NonProtectable,
            isActive: nonProtectableMatches, baseWeight: 0.10, priority: 1),
        new PfcMatchProcessor.StepRule(PfcMatchProcessor.Step.DocumentWide,
            isActive: documentWideProcessingPre || documentWideProcessingPost, baseWeight: 0.75, priority: 0),
        new PfcMatchProcessor.StepRule(PfcMatchProcessor.Step.BookmarkDeletion,
            isActive: bookmarkDeletion, baseWeight: 0.05, priority: 2)
    };

            var allocatedStepPortions = AllocateStepPercentages(stepRules);

            double docWidePortionPre = 0;
            double docWidePortionPost = 0;
            // When both passes run, the document-wide share is split between them. Example: with
            // all four phases active the share is 0.75, giving pre 0.6 and post 0.15 when both
            // hidden and highlighted text scopes exist, else 0.525 and 0.225.
            if (documentWideProcessingPre || documentWideProcessingPost)
            {
                // The DocumentWide key exists here because its rule is active whenever either pass
                // runs; keys of inactive steps are absent from the dictionary and a lookup on them
                // would throw.
                double portion = allocatedStepPortions[PfcMatchProcessor.Step.DocumentWide];
                if (documentWideProcessingPre && documentWideProcessingPost)
                {
                    // Null-safe checks on ProcessingScopes; Process has already validated the list
                    // as non-empty by this point.
                    bool hiddenText = (ProcessingScopes?.Any(s => s.CheckType == PfcCheckType.HiddenText)) ?? false;
                    bool highlightedText = (ProcessingScopes?.Any(s => s.CheckType == PfcCheckType.HighlightedText)) ?? false;
                    if (hiddenText && highlightedText)
                    {
                        docWidePortionPre = portion * 0.8;
                        docWidePortionPost = portion * 0.2;
                    }
                    else
                    {
                        docWidePortionPre = portion * 0.7;
                        docWidePortionPost = portion * 0.3;
                    }
                }
                else if (documentWideProcessingPre)
                {
                    docWidePortionPre = portion;
                }
                else
                {
                    docWidePortionPost = portion;
                }
            }

            // Each step is added only for an active phase, so every dictionary lookup below hits a
            // key that exists.
            if (bookmarkDeletion)
            {
                progress.AddStep(new ProgressStep
                {
                    Key = "bookmarks",
                    PercentOfTotal = 100 * allocatedStepPortions[PfcMatchProcessor.Step.BookmarkDeletion]
                });
            }
            // Both document-wide steps embed the same docWideProgress object, which Process
            // rewinds with FirstStep before the post pass.
            if (documentWideProcessingPre)
            {
                progress.AddStep(new ProgressStep
                {
                    Key = "documentwide_pre",
                    PercentOfTotal = 100 * docWidePortionPre,
                    EmbeddedProgress = docWideProgress
                });
            }
            if (protectableMatches)
            {
                progress.AddStep(new ProgressStep
                {
                    Key = "protectable_matches",
                    PercentOfTotal = 100 * allocatedStepPortions[PfcMatchProcessor.Step.Protectable]
                });
            }
            if (nonProtectableMatches)
            {
                progress.AddStep(new ProgressStep
                {
                    Key = "non_protectable_matches",
                    PercentOfTotal = 100 * allocatedStepPortions[PfcMatchProcessor.Step.NonProtectable]
                });
            }
            if (documentWideProcessingPost)
            {
                progress.AddStep(new ProgressStep
                {
                    Key = "documentwide_post",
                    PercentOfTotal = 100 * docWidePortionPost,
                    EmbeddedProgress = docWideProgress
                });
            }

            progress.FirstStep();
        }

        /// <summary>
        /// Gives each active step its base weight, then spreads any weight left below 1.0 over
        /// steps with priority above zero. The leftover is split between distinct priority values
        /// in proportion to the value, and each group's share is split evenly among its steps.
        /// Example: protectable, non-protectable and bookmarks active gives 0.25 assigned and 0.75
        /// left; priorities 1 and 2 total 3, so the priority 1 group gets 0.25 (0.125 each, 0.225
        /// per step in all) and bookmarks get 0.5 (0.55 in all).
        /// </summary>
        private Dictionary<PfcMatchProcessor.Step, double> AllocateStepPercentages(IEnumerable<PfcMatchProcessor.StepRule> rules)
        {
            var active = rules.Where(r => r.IsActive).ToList();

            // ToDictionary throws on two rules for the same step; the list built in
            // ConfigureOverallProgressObject has one rule per step.
            var portions = active.ToDictionary(r => r.Step, r => r.BaseWeight);

            // Calculate how much weight remains to fill to 1.0
            double totalAssigned = portions.Values.Sum();
            double remaining = 1.0 - totalAssigned;

            // With all four steps active the base weights are 0.10 + 0.10 + 0.75 + 0.05 = 1.0, so
            // nothing is redistributed.
            if (remaining <= 0)
                return portions; // nothing to redistribute

            // Only steps with priority > 0 get redistributed extra
            var flexible = active.Where(r => r.Priority > 0).ToList();
            // If only DocumentWide is active there is no flexible step, and the result stays at
            // 0.75 rather than 1.0.
            if (!flexible.Any())
                return portions; // nothing to redistribute

            // Group flexible steps by priority
            var priorityGroups = flexible
                .GroupBy(r => r.Priority)
                .ToList();

            // Sums each distinct priority once, not once per step, so two priority 1 steps still
            // add only 1 to the total.
            int totalPriority = priorityGroups.Sum(g => g.Key);

            // Distribute remaining weight based on priority
            foreach (var group in priorityGroups)
            {
                double groupShare = remaining * (double)group.Key / totalPriority;
                double perStep = groupShare / group.Count();
                foreach (var step in group)
                {
                    portions[step.Step] += perStep;
                }
            }
            return portions;
        }

        /// <summary>
        /// Derives the five phase flags from ProcessingScopes. The match flags latch: once a flag
        /// is true, later scopes of that kind are not rechecked, and a scope with no matches leaves
        /// it false. Bookmark deletion and the document-wide flags turn true for a scope of the
        /// right type even without matches.
        /// </summary>
        private void CheckRequiredSteps(out bool protectableMatches, out bool nonProtectableMatches,
            out bool documentWideProcessingPre, out bool documentWideProcessingPost,
            out bool bookmarkDeletion
            )
        {
            protectableMatches = false;
            nonProtectableMatches = false;
            documentWideProcessingPre = false;
            documentWideProcessingPost = false;
            bookmarkDeletion = false;

            var scopes = ProcessingScopes;
            if (scopes == null || scopes.Count == 0)
                return;

            foreach (var scope in scopes)
            {
                if (PfcHelpers.IsNormalProcessableMatch(scope.CheckType))
                {
                    if (PfcHelpers.IsProtectableMatch(scope.CheckType))
                    {
                        if (!protectableMatches)
                            protectableMatches = (scope.Matches != null && scope.Matches.Count > 0);
                    }
                    else if (!nonProtectableMatches)
                    {
                        nonProtectableMatches = (scope.Matches != null && scope.Matches.Count > 0);
                    }
                }
                else if (scope.CheckType == PfcCheckType.RedundantBookmarks)
                {
                    // Set even for a RedundantBookmarks scope with no matches, unlike
                    // ValidateProcessingScopes, which counts such a scope only when it has
                    // matches.
                    bookmarkDeletion = true;
                }
                else if (scope.CheckType == PfcCheckType.HighlightedText
                    || scope.CheckType == PfcCheckType.HiddenText)
                {
                    documentWideProcessingPre = true;
                }
                else if (scope.CheckType == PfcCheckType.OptionalHyphens)
                {
                    documentWideProcessingPost = true;
                }
            }
        }

        /// <summary>
        /// Scopes sorted by phase in GetProcessingScopeGroups; Process reads BookmarkDeletion and
        /// the two match lists.
        /// </summary>
        class ProcessingScopeGroups
        {
            public List<PfcMatchProcessorScope> DocumentWideScopesPre { get; set; }
            public List<PfcMatchProcessorScope> ProtectableMatchScopes { get; set; }
            public List<PfcMatchProcessorScope> NonProtectableMatchScopes { get; set; }
            public List<PfcMatchProcessorScope> DocumentWideScopesPost { get; set; }
            /// <summary>
            /// Holds a single scope; with several RedundantBookmarks scopes, the last one in the
            /// list wins.
            /// </summary>
            public PfcMatchProcessorScope BookmarkDeletion { get; set; }
        }

        /// <summary>
        /// Updates protectable matches in comparer order using two loops. The first loop skips
        /// matches whose stored range no longer verifies or that report no update info, counting
        /// each one, until it finds one that can be updated. The second loop updates that match,
        /// then looks ahead for the next match that still reports update info and jumps straight to
        /// it; matches passed over by that lookahead get no HandleUpdateResult call and no counter.
        /// </summary>
        private void ProcessProtectableMatches(PfcMatchProcessor.ProcessingScopeGroups scopeGroups, ISimpleProgress progress, CancellationToken cancellationToken)
        {
            if (scopeGroups.ProtectableMatchScopes == null || scopeGroups.ProtectableMatchScopes.Count == 0)
                return;

            var allMatches = new List<MatchUpdateInfo>();

            foreach (var scope in scopeGroups.ProtectableMatchScopes)
            {
                foreach (var match in scope.Matches)
                {
                    // Each match carries its scope's Parameters, which reach Update as the extra
                    // options in PfcMatchUpdateOptions.
                    allMatches.Add(new MatchUpdateInfo(match, scope.Parameters));
                }
            }

            if (allMatches.Count == 0)
                return;

            var progressExists = progress != null;

            if (progressExists)
            {
                progress.Total = allMatches.Count;
                progress.NotificationSize = 1; //To avoid crashing with small documents
            }

            // The sort puts matches in story, record index and start order, which the lookahead
            // below uses to compare neighbouring ranges.
            if (allMatches.Count > 1)
            {
                allMatches.Sort(new MatchUpdateInfoComparer());
            }

            // Find the first match that can be processed
            int index = 0;
            // Cancellation here returns without IncrementToEnd, leaving progress where it stopped;
            // the same holds for the second loop.
            while (index < allMatches.Count)
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Verify match range is as expected
                var matchVerificationResult =
                    allMatches[index].MatchInfo.MatchRecord.Match.VerifyMatchRange(this.AppObject);
                // A deleted range and a modified range both end up in the range mismatch counter.
                if (matchVerificationResult == PfcMatchVerificationResult.RangeInvalid)
                {
                    HandleUpdateResult(PfcMatchProcessingResult.RangeDeleted);
                }
                else if (matchVerificationResult == PfcMatchVerificationResult.RangeModified)
                {
                    HandleUpdateResult(PfcMatchProcessingResult.RangeChanged);
                }
                else
                {
                    // Check this match is up to date before going further
                    var updateRange = allMatches[index].MatchInfo.MatchRecord.Match.GetUpdateInfo(AppObject,
                        allMatches[index].MatchInfo.ModificationOption);
                    // The update info serves only as a test here; its Range COM object is released
                    // at once.
                    if (updateRange != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(updateRange.Range);
                        // Now process the match
                        break;
                    }
                    //Always a failed validation because we rely on the range to be unchanged throughout
                    HandleUpdateResult(PfcMatchProcessingResult.Failure);
                }

                // Progress advances for each skipped match, so the bar reaches the current index
                // before the main loop starts.
                ++index;
                if (progressExists)
                {
                    progress.IncrementUpTo(index);
                }
            }

            // index becomes -1 when the lookahead finds no further updatable match, which ends the
            // loop. If the first loop ran past the end, this loop does not run at all.
            while (index >= 0 && index < allMatches.Count)
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Story index of the current match, compared below with the next match's story
                // index to decide whether the two can touch.
                int currentStoryIndex = allMatches[index].MatchInfo.MatchRecord.Match.StoryIndex;
                int nextIndex = -1;
                // The lookahead runs before the current update, so it judges the next match
                // against the document as it is now.
                for (int i = index + 1; i < allMatches.Count; ++i)
                {
                    var updRng = allMatches[i].MatchInfo.MatchRecord.Match.GetUpdateInfo(AppObject,
                        allMatches[i].MatchInfo.ModificationOption);
                    if (updRng != null)
                    {
                        nextIndex = i;
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(updRng.Range);
                        break;
                    }
                }

                WordRangeProtector rangeProtector = null;
                // Example: a current range from 100 to 110 and a next range from 110 to 115 in the
                // same story meet at 110, so a WordRangeProtector is built on the next range;
                // ranges 100 to 110 and 111 to 115 do not get one.
                if (nextIndex != -1 && currentStoryIndex == allMatches[nextIndex].MatchInfo.MatchRecord.Match.StoryIndex)
                {
                    var currRange = allMatches[index].MatchInfo.MatchRecord.Match.WorkingRange;
                    var nextRange = allMatches[nextIndex].MatchInfo.MatchRecord.Match.WorkingRange;
                    if (currRange.End == nextRange.Start)
                    {
                        rangeProtector = new WordRangeProtector(nextRange);
                    }
                }
                // The update response maps one to one onto processing results; a response not
                // listed in the switch changes no counter.
                var matchUpdateResponse = allMatches[index].MatchInfo.MatchRecord.Match.Update(AppObject, 
                    new PfcMatchUpdateOptions(allMatches[index].MatchInfo.ModificationOption, allMatches[index].ExtraProcessingOptions));
                switch (matchUpdateResponse)
                {
                    case PfcMatchUpdateResponse.OK:
                        HandleUpdateResult(PfcMatchProcessingResult.Success);
                        break;
                    case PfcMatchUpdateResponse.NoChange:
                        HandleUpdateResult(PfcMatchProcessingResult.SkippedNoChange);
                        break;
                    case PfcMatchUpdateResponse.Fail:
                        HandleUpdateResult(PfcMatchProcessingResult.Failure);
                        break;
                    case PfcMatchUpdateResponse.RangeInvalid:
                        HandleUpdateResult(PfcMatchProcessingResult.RangeDeleted);
                        break;
                    case PfcMatchUpdateResponse.RangeModified:
                        HandleUpdateResult(PfcMatchProcessingResult.RangeChanged);
                        break;
                    case PfcMatchUpdateResponse.SkippedFieldOverlap:
                        HandleUpdateResult(PfcMatchProcessingResult.SkippedFieldOverlap);
                        break;
                }
                // Unprotect runs after each update that returns, so the protector does not carry
                // over into the next iteration.
                if (rangeProtector != null)
                    rangeProtector.Unprotect();

                if (progressExists)
                {
                    // Progress is set to one past the current match; matches skipped by the
                    // lookahead are covered when a later index is reached or by IncrementToEnd.
                    progress.IncrementUpTo(index + 1);
                }

                index = nextIndex;
            }

            // IncrementToEnd fills whatever the jumps left, such as trailing matches the lookahead
            // skipped.
            if (progressExists)
            {
                progress.IncrementToEnd();
            }
        }

        /// <summary>
        /// Updates non-protectable matches one by one in comparer order, with no verification pass,
        /// no lookahead and no range protection. Every match gets one Update call and its response
        /// is counted, unless cancellation stops the loop.
        /// </summary>
        private void ProcessNonProtectableMatches(PfcMatchProcessor.ProcessingScopeGroups scopeGroups, ISimpleProgress progress, CancellationToken cancellationToken)
        {
            if (scopeGroups.NonProtectableMatchScopes == null || scopeGroups.NonProtectableMatchScopes.Count == 0)
                return;

            var allMatches = new List<MatchUpdateInfo>();

            foreach (var scope in scopeGroups.NonProtectableMatchScopes)
            {
                foreach (var match in scope.Matches)
                {
                    allMatches.Add(new MatchUpdateInfo(match, scope.Parameters));
                }
            }

            if (allMatches.Count == 0)
                return;

            var progressExists = progress != null;

            if (progressExists)
            {
                progress.Total = allMatches.Count;
                progress.NotificationSize = 1; //To avoid crashing with small documents
            }

            if (allMatches.Count > 1)
            {
                allMatches.Sort(new MatchUpdateInfoComparer());
            }

            for (int index = 0; index < allMatches.Count; ++index)
            {
                if (cancellationToken.IsCancellationRequested)
                    return;

                // Update receives the match's modification option and the scope parameters.
                var matchUpdateResponse = allMatches[index].MatchInfo.MatchRecord.Match.Update(AppObject,
                    new PfcMatchUpdateOptions(allMatches[index].MatchInfo.ModificationOption, allMatches[index].ExtraProcessingOptions));
                switch (matchUpdateResponse)
                {
                    case PfcMatchUpdateResponse.OK:
                        HandleUpdateResult(PfcMatchProcessingResult.Success);
                        break;
                    case PfcMatchUpdateResponse.NoChange:
                        HandleUpdateResult(PfcMatchProcessingResult.SkippedNoChange);
                        break;
                    case PfcMatchUpdateResponse.Fail:
                        HandleUpdateResult(PfcMatchProcessingResult.Failure);
                        break;
                    case PfcMatchUpdateResponse.RangeInvalid:
                        HandleUpdateResult(PfcMatchProcessingResult.RangeDeleted);
                        break;
                    case PfcMatchUpdateResponse.RangeModified:
                        HandleUpdateResult(PfcMatchProcessingResult.RangeChanged);
                        break;
                    case PfcMatchUpdateResponse.SkippedFieldOverlap:
                        HandleUpdateResult(PfcMatchProcessingResult.SkippedFieldOverlap);
                        break;
                }

                if (progressExists)
                {
                    progress.IncrementUpTo(index + 1);
                }
            } //for--

            if (progressExists)
            {
                progress.IncrementToEnd();
            }
        }

        /// <summary>
        /// Raises a processed flag for each hidden text, highlighted text or optional hyphen scope
        /// in the list; other check types are ignored.
        /// </summary>
        private void UpdateDocumentWideReportingVariables()
        {
            var scopes = ProcessingScopes;
            if (scopes == null || scopes.Count == 0)
                return;

            foreach (var scope in scopes)
            {
                switch (scope.CheckType)
                {
                    case PfcCheckType.HiddenText:
                        this.HiddenTextProcessed = true;
                        break;
                    case PfcCheckType.HighlightedText:
                        this.HighlightedTextProcessed = true;
                        break;
                    case PfcCheckType.OptionalHyphens:
                        this.OptionalHyphensProcessed = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Creates the processor lazily at the first hidden text, highlighted text or optional
        /// hyphen scope, then adds one step per such scope in list order. Returns null when no such
        /// scope exists, so Process skips both document-wide passes.
        /// </summary>
        private PfcDocumentWideProcessor GetDocumentWideProcessor(Microsoft.Office.Interop.Word.Document document, MultiStepProgress progress, CancellationToken cancellationToken)
        {
            var scopes = ProcessingScopes;
            if (scopes == null || scopes.Count == 0)
                return null;

            PfcDocumentWideProcessor documentWideProcessor = null;

            foreach (var scope in scopes)
            {
                switch (scope.CheckType)
                {
                    case PfcCheckType.HiddenText:
                        if (documentWideProcessor == null)
                            documentWideProcessor = CreateBlankDocumentWideProcessor(document, progress, cancellationToken);
                        documentWideProcessor.AddStep(scope.CheckType, scope.Parameters);
                        break;
                    case PfcCheckType.HighlightedText:
                        if (documentWideProcessor == null)
                            documentWideProcessor = CreateBlankDocumentWideProcessor(document, progress, cancellationToken);
                        documentWideProcessor.AddStep(scope.CheckType, scope.Parameters);
                        break;
                    case PfcCheckType.OptionalHyphens:
                        if (documentWideProcessor == null)
                            documentWideProcessor = CreateBlankDocumentWideProcessor(document, progress, cancellationToken);
                        documentWideProcessor.AddStep(scope.CheckType, scope.Parameters);
                        break;
                }
            }

            return documentWideProcessor;
        }

        /// <summary>
        /// The processor gets the application, document and version, plus the overall progress and
        /// token; Process later replaces ProgressObject with the nested docWideProgress.
        /// </summary>
        private PfcDocumentWideProcessor CreateBlankDocumentWideProcessor(Microsoft.Office.Interop.Word.Document document, MultiStepProgress progress, CancellationToken cancellationToken)
        {
            return new PfcDocumentWideProcessor(AppObject, document, AppVersion)
            {
                ProgressObject = progress,
                CancellationToken = cancellationToken
            };
        }

        /// <summary>
        /// Puts each scope into one group using the same tests as CheckRequiredSteps, so the flags
        /// and the groups agree. Check types outside these tests land in no group. Requires
        /// ProcessingScopes to be non-null.
        /// </summary>
        private PfcMatchProcessor.ProcessingScopeGroups GetProcessingScopeGroups()
        {
            var scopes = ProcessingScopes;
            var scopeGroups = new PfcMatchProcessor.ProcessingScopeGroups
            {
                ProtectableMatchScopes = new List<PfcMatchProcessorScope>(),
                NonProtectableMatchScopes = new List<PfcMatchProcessorScope>(),
                DocumentWideScopesPre = new List<PfcMatchProcessorScope>(),
                DocumentWideScopesPost = new List<PfcMatchProcessorScope>(),
                BookmarkDeletion = null
            };

            foreach (var scope in scopes)
            {
                var checkType = scope.CheckType;
                if (PfcHelpers.IsNormalProcessableMatch(checkType))
                {
                    if (PfcHelpers.IsProtectableMatch(checkType))
                    {
                        scopeGroups.ProtectableMatchScopes.Add(scope);
                    }
                    else
                    {
                        scopeGroups.NonProtectableMatchScopes.Add(scope);
                    }
                }
                else if (scope.CheckType == PfcCheckType.RedundantBookmarks)
                {
                    scopeGroups.BookmarkDeletion = scope;
                }
                else if (scope.CheckType == PfcCheckType.HighlightedText
                    || scope.CheckType == PfcCheckType.HiddenText)
                {
                    scopeGroups.DocumentWideScopesPre.Add(scope);
                }
                else if (scope.CheckType == PfcCheckType.OptionalHyphens)
                {
                    scopeGroups.DocumentWideScopesPost.Add(scope);
                }
            }

            return scopeGroups;
        }

        /// <summary>
        /// Called at the start of Process; zeroes all six counters and the three processed flags,
        /// including any values set through SetCounts.
        /// </summary>
        private void ResetReportingVariables()
        {
            _matchReplaceSuccesses = 0;
            _matchSkippedNoChange = 0;
            _matchSkippedFieldOverlap = 0;
            _matchUnknownFailures = 0;
            _rangeMismatchErrors = 0;
            _bookmarkDoesNotExistErrors = 0;
            this.HiddenTextProcessed = false;
            this.HighlightedTextProcessed = false;
            this.OptionalHyphensProcessed = false;
        }

        /// <summary>
        /// The single place that turns a processing result into a counter increment; results not
        /// named here are ignored.
        /// </summary>
        void HandleUpdateResult(PfcMatchProcessingResult result)
        {
            switch (result)
            {
                case PfcMatchProcessingResult.Success:
                    _matchReplaceSuccesses++;
                    break;
                case PfcMatchProcessingResult.SkippedNoChange:
                    _matchSkippedNoChange++;
                    break;
                case PfcMatchProcessingResult.SkippedFieldOverlap:
                    _matchSkippedFieldOverlap++;
                    break;
                case PfcMatchProcessingResult.RangeChanged:
                case PfcMatchProcessingResult.RangeDeleted:
                    _rangeMismatchErrors++;
                    break;
                case PfcMatchProcessingResult.BookmarkDoesNotExist:
                    _bookmarkDoesNotExistErrors++;
                    break;
                case PfcMatchProcessingResult.Failure:
                    _matchUnknownFailures++;
                    break;
            }
        }

        /// <summary>
        /// Pairs one match record with the Parameters of the scope it came from.
        /// </summary>
        class MatchUpdateInfo
        {
            public MatchUpdateInfo(PfcMatchRecordProcessingInfo matchInfo, object extraInfo)
            {
                MatchInfo = matchInfo;
                ExtraProcessingOptions = extraInfo;
            }

            public PfcMatchRecordProcessingInfo MatchInfo { get; set; }
            public object ExtraProcessingOptions { get;  set; }
        }

        /// <summary>
        /// Orders matches by story index, then record index, then start. Ties at the same start are
        /// broken by insertion side for zero-length matches, then by check specificity, then longer
        /// match first.
        /// </summary>
        class MatchUpdateInfoComparer : IComparer<MatchUpdateInfo>
        {
            public int Compare(MatchUpdateInfo x, MatchUpdateInfo y)
            {
                // A null x sorts before anything, and a null y sorts after anything.
                if (x == null)
                    return -1;
                if (y == null)
                    return 1;

                var matchXRec = x.MatchInfo.MatchRecord;
                var matchYRec = y.MatchInfo.MatchRecord;
                int result = matchXRec.Match.StoryIndex.CompareTo(matchYRec.Match.StoryIndex);
                if (result != 0)
                    return result;

                result = matchXRec.Index.CompareTo(matchYRec.Index);
                if (result != 0)
                    return result;

                // Matches at different starts keep plain start order; the tie rules below apply
                // only when starts are equal.
                result = matchXRec.Start.CompareTo(matchYRec.Start);
                if (result == 0)
                {
                    // For zero-length matches, we want processing on the "right" side first, because modifying
                    // that first (usually by inserting text) will not throw off the "left-extended" range.
                    // - Process an insertion of text first.
                    // - Then modify the "left-extended" zero-length range only if it still exists, else skip it.
                    if (matchXRec.Length == 0)
                    {
                        // Example: x is zero-length and y has length 4 with InsertBefore at the
                        // same start; returning 1 places y first, so the insertion happens before
                        // the zero-length match is touched.
                        if (matchYRec.Length > 0 && matchYRec.Match.ModificationSide == MatchModificationSide.InsertBefore)
                            return 1;
                    }
                    else if (matchYRec.Length == 0 && matchXRec.Length > 0)
                    {
                        // Mirror case: x has length and InsertBefore while y is zero-length, so x
                        // sorts first.
                        if (matchXRec.Match.ModificationSide == MatchModificationSide.InsertBefore)
                            return -1;
                    }

                    // This is to put the more specific operations earlier, leaving the "catch-all" operations of the same range until later.
                    // Otherwise of the two available matches, the first one is processed and the other one skipped.
                    result = GetCheckSpecificityIndex(matchXRec.Match.CheckType)
                        .CompareTo(GetCheckSpecificityIndex(matchYRec.Match.CheckType));
                    if (result == 0)
                    {
                        // With equal specificity the longer match sorts first, because y's length
                        // is compared to x's.
                        result = matchYRec.Length.CompareTo(matchXRec.Length);
                    }
                }
                return result;
            }

            /// <summary>
            /// TabCharacters maps to 1 and other types map to their enum value plus 500, and lower
            /// values sort first. Example: a type with enum value 3 maps to 503, which sorts after
            /// TabCharacters at 1.
            /// </summary>
            private int GetCheckSpecificityIndex(PfcCheckType checkType)
            {
                if (checkType == PfcCheckType.TabCharacters)
                    return 1;

                return ((int)checkType) + 500;
            }
        }

        /// <summary>
        /// Keys for the weight dictionary in AllocateStepPercentages; each StepRule names one of
        /// them.
        /// </summary>
        enum Step
        {
            Protectable = 0,
            NonProtectable = 1,
            DocumentWide = 2,
            BookmarkDeletion = 3,
        }

        /// <summary>
        /// One phase's input to AllocateStepPercentages: whether it runs, its fixed base weight and
        /// its priority for leftover weight.
        /// </summary>
        sealed class StepRule
        {
            public StepRule(
                PfcMatchProcessor.Step step,
                bool isActive,
                double baseWeight,
                int priority)
            {
                Step = step;
                IsActive = isActive;
                BaseWeight = baseWeight;
                Priority = priority;
            }

            public PfcMatchProcessor.Step Step { get; private set; }
            public bool IsActive { get; private set; }    // Enabled by logic/settings
            public double BaseWeight { get; private set; }    // Relative weight baseline
            public int Priority { get; private set; }    // Higher = more share of leftover weight (0 means no share given)
        }
    }
}
