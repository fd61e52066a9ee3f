/*
 * Applies a list of symbolizer rule matches to a Word document, either by highlighting each match
 * or by correcting it. It tallies each outcome into five counters that the report generator reads.
 * Highlight mode visits every match in order, checks that its range is still valid, and colours it
 * by certainty. Correct mode first skips ahead to the first match whose correction info can be
 * built. It then repeatedly finds the next such match, wraps that match's working range in a
 * WordRangeProtector, corrects the current match, unprotects the range and moves on. AppObject
 * must be set before Process is called, and the counters are reset at the start of every call.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;

namespace MinoVel
{
    internal class WordSymbolizerMatchProcessor
    {
        public WordSymbolizerMatchProcessor()
        {
        }

        /// <summary>
        /// Only defined members of the action enum are accepted. Process takes the highlight path
        /// for Highlight and the correct path for every other action.
        /// </summary>
        public WordSymbolizerMatchProcessorAction Action
        {
            get
            {
                return _action;
            }
            set
            {
                if (!Enum.IsDefined(typeof(WordSymbolizerMatchProcessorAction), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _action = value;
            }
        }

        public Application AppObject
        {
            get;
            set;
        }

        /// <summary>
        /// Highlight applied to matches with Certainty of 100 or more. With wdNoHighlight, such
        /// matches are counted as skipped instead of coloured. The value is also passed to Correct
        /// in its options.
        /// </summary>
        public WdColorIndex ConfidentColor
        {
            get
            {
                return _confidentColor;
            }
            set
            {
                if (!Enum.IsDefined(typeof(WdColorIndex), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _confidentColor = value;
            }
        }

        /// <summary>
        /// Highlight applied to matches with Certainty below 100. The same wdNoHighlight rule
        /// applies, and the value is also passed to Correct.
        /// </summary>
        public WdColorIndex UncertainColor
        {
            get
            {
                return _uncertainColor;
            }
            set
            {
                if (!Enum.IsDefined(typeof(WdColorIndex), value))
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                _uncertainColor = value;
            }
        }

        /// <summary>
        /// Loads all five counters directly, for example to build a report from given counts. The
        /// next Process call sets them back to zero.
        /// </summary>
        public void SetCounts(int matchSuccessCount, int matchSkippedNoChangeCount, int matchUnknownFailureCount,
            int rangeMismatchErrorCount, int matchSkippedFieldOverlapCount)
        {
            _matchReplaceSuccesses = matchSuccessCount;
            _matchSkippedNoChange = matchSkippedNoChangeCount;
            _matchUnknownFailures = matchUnknownFailureCount;
            _rangeMismatchErrors = rangeMismatchErrorCount;
            _matchSkippedFieldOverlap = matchSkippedFieldOverlapCount;
        }

        /// <summary>
        /// Counts deleted ranges (RangeInvalid) and changed ranges (RangeModified) together.
        /// </summary>
        public int RangeMismatchErrorCount
        {
            get
            {
                return _rangeMismatchErrors;
            }
        }

        public int MatchSkippedNoChangeCount
        {
            get
            {
                return _matchSkippedNoChange;
            }
        }

        public int MatchSkippedFieldOverlapCount
        {
            get
            {
                return _matchSkippedFieldOverlap;
            }
        }

        public int MatchSuccessCount
        {
            get
            {
                return _matchReplaceSuccesses;
            }
        }

        public int MatchUnknownFailureCount
        {
            get
            {
                return _matchUnknownFailures;
            }
        }

        /// <summary>
        /// Returns true only if at least one match succeeded. A null list throws
        /// ArgumentNullException, and an unset AppObject throws InvalidOperationException, both
        /// before the counters are reset. Cancellation ends the loops early, but the progress is
        /// still moved to its end.
        /// </summary>
        public bool Process(List<SymbolizerRuleMatchRecordProcessingInfo> matches,
            MultiStepProgress progress, CancellationToken cancellationToken)
        {
            if (matches == null)
            {
                throw new ArgumentNullException("matches");
            }
            if (AppObject == null)
            {
                throw new InvalidOperationException("AppObject is not initialized.");
            }

            bool hasProgress = (progress != null);
            ResetReportingVariables();
            if (_action == WordSymbolizerMatchProcessorAction.Highlight)
            {
                // Each match is formatted and counted with one progress step. A cancelled token
                // stops the loop before the next match.
                foreach (var sRuleMatchRec in matches)
                {
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    WordSymbolizerMatchProcessingResult result = FormatRange(sRuleMatchRec.MatchRecord);
                    HandleCorrectionResult(result);

                    if (hasProgress)
                    {
                        progress.Increment();
                    }
                }
            }
            else
            {
                // moving
                int i = 0;
                WordRangeProtector protector;
                SymbolizerMatchVerificationResult matchVerify;
                // Finds the first match that can be corrected. A deleted or changed range is
                // counted as a mismatch, and null correction info is counted as a failure. All
                // three are skipped with no progress step. This scan does not check cancellation.
                for ( ; i < matches.Count; i++)
                {
                    matchVerify = matches[i].MatchRecord.Match.VerifyMatchRange(AppObject);
                    if (matchVerify == SymbolizerMatchVerificationResult.RangeInvalid)
                    {
                        HandleCorrectionResult(WordSymbolizerMatchProcessingResult.RangeDeleted);
                        continue;
                    }
                    else if (matchVerify == SymbolizerMatchVerificationResult.RangeModified)
                    {
                        HandleCorrectionResult(WordSymbolizerMatchProcessingResult.RangeChanged);
                        continue;
                    }
                    RangeCorrectionInfo rci = matches[i].MatchRecord.Match.GetCorrectionInfo(AppObject, matches[i].ModificationOption);
                    // The found range is released at once, since only whether correction info
                    // exists is tested here. If no match qualifies, i ends at matches.Count and
                    // the loop below never runs.
                    if  (rci != null)
                    {
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(rci.Range);
                        break;
                    }
                    HandleCorrectionResult(WordSymbolizerMatchProcessingResult.Failure);
                }

                // i becomes -1 once no later match qualifies, which ends the loop. For example,
                // with matches 0–3 where match 2 yields no correction info: match 0 is corrected
                // with 1 protected, then 1 with 3 protected, then 3 with nothing protected. Match
                // 2 is neither corrected nor counted.
                while (i >= 0 && i < matches.Count && !cancellationToken.IsCancellationRequested)
                {
                    int nextIdx = -1;
                    for (int j = i + 1; j < matches.Count; j++)
                    {
                        // Correction info is rebuilt against the document as it stands after the
                        // earlier corrections. Its range is released straight away, since only
                        // whether it exists matters here.
                        RangeCorrectionInfo rciLive = matches[j].MatchRecord.Match.GetCorrectionInfo(AppObject, matches[j].ModificationOption);
                        if (rciLive != null)
                        {
                            nextIdx = j;
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(rciLive.Range);
                            break;
                        }
                    }

                    protector = null;
                    if (nextIdx != -1)
                    {
                        // Only the next match to be corrected is protected. When no later match
                        // qualifies, no protector is created.
                        protector = new WordRangeProtector(matches[nextIdx].MatchRecord.Match.WorkingRange);
                    }

                    // do the move
                    SymbolizerMatchCorrectionResponse copyResult = matches[i].MatchRecord.Match
                        .Correct(AppObject, new SymbolizerMatchCorrectionOptions(matches[i].ModificationOption, ConfidentColor, UncertainColor));
                    // Each Correct response is mapped to one counter. A response not listed here
                    // leaves every counter unchanged.
                    switch (copyResult)
                    {
                        case SymbolizerMatchCorrectionResponse.OK:
                            HandleCorrectionResult(WordSymbolizerMatchProcessingResult.Success);
                            break;

                        case SymbolizerMatchCorrectionResponse.NoChange:
                            HandleCorrectionResult(WordSymbolizerMatchProcessingResult.SkippedNoChange);
                            break;

                        case SymbolizerMatchCorrectionResponse.Fail:
                            HandleCorrectionResult(WordSymbolizerMatchProcessingResult.Failure);
                            break;

                        case SymbolizerMatchCorrectionResponse.RangeInvalid:
                            HandleCorrectionResult(WordSymbolizerMatchProcessingResult.RangeDeleted);
                            break;

                        case SymbolizerMatchCorrectionResponse.RangeModified:
                            HandleCorrectionResult(WordSymbolizerMatchProcessingResult.RangeChanged);
                            break;

                        case SymbolizerMatchCorrectionResponse.SkippedFieldOverlap:
                            HandleCorrectionResult(WordSymbolizerMatchProcessingResult.SkippedFieldOverlap);
                            break;

                    }

                    // The protected range is released after the current match is corrected, before
                    // that match becomes the current one.
                    if (protector != null)
                    {
                        protector.Unprotect();
                    }

                    // One progress step per correction attempt. Matches passed over by the scan
                    // get no step, and IncrementToEnd makes up the difference.
                    if (hasProgress)
                    {
                        progress.Increment();
                    }
                    i = nextIdx;
                }
            }

            // Fills the progress to its end whether the run finished, was cancelled or passed over
            // matches.
            if (hasProgress)
            {
                progress.IncrementToEnd();
            }
            return _matchReplaceSuccesses > 0;
        }

        private void ResetReportingVariables()
        {
            _matchReplaceSuccesses = 0;
            _matchSkippedNoChange = 0;
            _matchSkippedFieldOverlap = 0;
            _matchUnknownFailures = 0;
            _rangeMismatchErrors = 0;
        }

        /// <summary>
        /// Maps a result to its counter. RangeChanged and RangeDeleted share one counter, and any
        /// unlisted value is ignored.
        /// </summary>
        private void HandleCorrectionResult(WordSymbolizerMatchProcessingResult result)
        {
            switch (result)
            {
                case WordSymbolizerMatchProcessingResult.Success:
                    {
                        ++_matchReplaceSuccesses;
                        break;
                    }

                case WordSymbolizerMatchProcessingResult.SkippedNoChange:
                    {
                        ++_matchSkippedNoChange;
                        break;
                    }

                case WordSymbolizerMatchProcessingResult.SkippedFieldOverlap:
                    {
                        ++_matchSkippedFieldOverlap;
                        break;
                    }

                case WordSymbolizerMatchProcessingResult.RangeChanged:
                case WordSymbolizerMatchProcessingResult.RangeDeleted:
                    {
                        ++_rangeMismatchErrors;
                        break;
                    }

                case WordSymbolizerMatchProcessingResult.Failure:
                    {
                        ++_matchUnknownFailures;
                        break;
                    }
            }
        }

        /// <summary>
        /// Highlights one match. A null record counts as a failure, a range that no longer verifies
        /// counts as a mismatch, and missing correction info (requested with option 0) counts as a
        /// failure. Certainty of 100 or more gets ConfidentColor, and lower gets UncertainColor.
        /// For example, certainty 80 with UncertainColor set to wdNoHighlight is counted as skipped
        /// and the document is left untouched.
        /// </summary>
        private WordSymbolizerMatchProcessingResult FormatRange(SymbolizerRuleMatchRecord match)
        {
            if (match == null)
            {
                return WordSymbolizerMatchProcessingResult.Failure;
            }

            SymbolizerMatchVerificationResult matchVerify = match.Match.VerifyMatchRange(AppObject);
            if (matchVerify == SymbolizerMatchVerificationResult.RangeInvalid)
            {
                return WordSymbolizerMatchProcessingResult.RangeDeleted;
            }
            else if (matchVerify == SymbolizerMatchVerificationResult.RangeModified)
            {
                return WordSymbolizerMatchProcessingResult.RangeChanged;
            }

            RangeCorrectionInfo rndInfo = match.Match.GetCorrectionInfo(AppObject, 0);
            if (rndInfo == null)
            {
                return WordSymbolizerMatchProcessingResult.Failure;
            }

            // The finally block releases the range on every exit from the try, including the early
            // skipped returns.
            try
            {
                if (match.Match.Certainty >= 100)
                {
                    // Confident
                    if (ConfidentColor == WdColorIndex.wdNoHighlight)
                    {
                        return WordSymbolizerMatchProcessingResult.SkippedNoChange;
                    }
                    else
                    {
                        rndInfo.Range.HighlightColorIndex = ConfidentColor;
                    }
                }
                else
                {
                    // Uncertain
                    if (UncertainColor == WdColorIndex.wdNoHighlight)
                    {
                        return WordSymbolizerMatchProcessingResult.SkippedNoChange;
                    }
                    else
                    {
                        rndInfo.Range.HighlightColorIndex = UncertainColor;
                    }
                }
            }
            finally
            {
                if (rndInfo.Range != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(rndInfo.Range);
                }
            }
            return WordSymbolizerMatchProcessingResult.Success;
        }

        private WordSymbolizerMatchProcessorAction _action;
        /// <summary>
        /// Counters filled by HandleCorrectionResult, reset by ResetReportingVariables, loadable
        /// through SetCounts and read through the public count properties.
        /// </summary>
        private int _rangeMismatchErrors;
        private int _matchSkippedNoChange;
        private int _matchUnknownFailures;
        private int _matchReplaceSuccesses;
        private int _matchSkippedFieldOverlap;
        private WdColorIndex _confidentColor;
        private WdColorIndex _uncertainColor;
    }
}
