/*
 * Runs the bookmark-deletion step. Each match in the scope is updated with its own modification
 * option and the scope's parameters, and the response is mapped to a processing result that
 * HandleUpdateResult counts.
 */
using System.Threading;
using JaldeNia.Progress;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal partial class PfcMatchProcessor
    {
        /// <summary>
        /// Deletes the redundant bookmarks marked for removal; a bookmark already gone counts as
        /// BookmarkDoesNotExist.
        /// </summary>
        private void ProcessBookmarkDeletionStep(PfcMatchProcessorScope scope, Document document, MultiStepProgress progress, CancellationToken cancellationToken)
        {
            if (scope.Matches == null)
                return;

            foreach (var matchInfo in scope.Matches)
            {
                // Cancellation is checked before each match, so a request stops the loop between
                // deletions and leaves the remaining bookmarks untouched.
                if (cancellationToken.IsCancellationRequested)
                    return;

                var response = matchInfo.MatchRecord.Match.Update(AppObject,
                    new PfcMatchUpdateOptions(matchInfo.ModificationOption, scope.Parameters));
                switch (response)
                {
                    case PfcMatchUpdateResponse.OK:
                        HandleUpdateResult(PfcMatchProcessingResult.Success);
                        break;
                    case PfcMatchUpdateResponse.NoChange:
                        HandleUpdateResult(PfcMatchProcessingResult.SkippedNoChange);
                        break;
                    case PfcMatchUpdateResponse.RangeInvalid:
                        HandleUpdateResult(PfcMatchProcessingResult.BookmarkDoesNotExist);
                        break;
                    // Any response not named above is counted as Failure rather than skipped.
                    default:
                        HandleUpdateResult(PfcMatchProcessingResult.Failure);
                        break;
                }
            }
        }
    }
}
