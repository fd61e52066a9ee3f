using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.Office.Interop.Word;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using WdColorIndex = Microsoft.Office.Interop.Word.WdColorIndex;

namespace MinoVel {
    /// <summary>
    ///   Represents a class that processes a collection of matches in a document.
    /// </summary>
    internal class WordMultipleReplaceMatchProcessor {

        /// <summary>
        ///   Initializes a new instance of the <see cref="WordMultipleReplaceMatchProcessor" /> class.
        /// </summary>
        public WordMultipleReplaceMatchProcessor() {
        }

        /// <summary>
        ///   Gets or sets the action to execute on each specified replacement match.
        /// </summary>
        /// <value>
        ///   The action to execute on each specified replacement match.
        /// </value>
        public WordMultipleReplaceMatchProcessorAction Action {
            get { return _action; }
            set {
                // Enum.IsDefined rejects integer values cast to the enum that have no named
                // member, so Process only ever branches on a known action; anything other than
                // ApplyFormatting runs the replace path.
                var isDefined = Enum.IsDefined(typeof(WordMultipleReplaceMatchProcessorAction), value);
                if (!isDefined) {
                    throw new ArgumentOutOfRangeException("value");
                }
                _action = value;
            }
        }

        /// <summary>
        ///   Gets or sets a value that specifies the scope of the process which this instance will execute.
        /// </summary>
        /// <value>
        ///   The scope.
        /// </value>
        public WordMultipleReplaceMatchProcessorScope Scope {
            get { return _scope; }
            set {
                // Rejecting undefined values here matters because the scope is passed on to the
                // replacer, whose own setter would throw later, in the middle of a run.
                var isDefined = Enum.IsDefined(typeof(WordMultipleReplaceMatchProcessorScope), value);
                if (!isDefined) {
                    throw new ArgumentOutOfRangeException("value");
                }
                _scope = value;
            }
        }

        /// <summary>
        ///   Gets or sets the custom replacement options.
        /// </summary>
        /// <value>
        ///   The custom replacement options.
        /// </value>
        public WordMultipleReplaceCustomReplaceSettings CustomReplacementOptions { get; set; }

        /// <summary>
        ///   Gets or sets the application object.
        /// </summary>
        /// <value>
        ///   The application object.
        /// </value>
        public Microsoft.Office.Interop.Word.Application AppObject { get; set; }

        /// <summary>
        ///   Gets or sets a value that indicates whether smart quotes should be disabled while performing text replacements.
        /// </summary>
        /// <value>
        ///   <see langword="true" /> if smart quotes should be disabled while performing text replacements; otherwise, <see langword="false" />.
        /// </value>
        public bool DisableSmartQuotes { get; set; }

        /// <summary>
        ///   Gets or sets a value that indicates whether to minimize the length of the modified text during replacements.
        /// </summary>
        /// <value>
        ///   <see langword="true" /> if the length of the modified text should be minimized during replacements; otherwise, <see langword="false" />.
        /// </value>
        /// <remarks>
        ///   When enabled, this option minimizes the length of the replacement text by reducing unnecessary modifications, 
        ///   which can be useful for certain formats such as HTML to avoid issues with deleted <c>&lt;a&gt;</c> tags.
        /// </remarks>
        public bool MinimizeReplacedTextLength { get; set; }

        /// <summary>
        ///   Sets the counts.
        /// </summary>
        /// <param name="matchSuccessCount">The match success count.</param>
        /// <param name="matchSkippedNoChangeCount">The match skipped no change count.</param>
        /// <param name="matchUnknownFailureCount">The match unknown failure count.</param>
        /// <param name="rangeMismatchErrorCount">The range mismatch error count.</param>
        /// <param name="matchSkippedFieldOverlapCount">The match skipped field overlap count.</param>
        public void SetCounts(int matchSuccessCount, int matchSkippedNoChangeCount, int matchUnknownFailureCount,
            int rangeMismatchErrorCount, int matchSkippedFieldOverlapCount) {
            // Overwrites every counter, so a report can be built for counts gathered elsewhere; a
            // later Process call clears them again.
            _matchReplaceSuccesses = matchSuccessCount;
            _matchSkippedNoChange = matchSkippedNoChangeCount;
            _matchUnknownFailures = matchUnknownFailureCount;
            _rangeMismatchErrors = rangeMismatchErrorCount;
            _matchSkippedFieldOverlap = matchSkippedFieldOverlapCount;
        }

        /// <summary>
        ///   Gets the "range mismatch" error count.
        /// </summary>
        /// <value>
        ///   The range mismatch error count.
        /// </value>
        public int RangeMismatchErrorCount {
            get { return _rangeMismatchErrors; }
        }

        /// <summary>
        ///   Gets the matches skipped count.
        /// </summary>
        /// <value>
        ///   The matches skipped count.
        /// </value>
        public int MatchSkippedNoChangeCount {
            get { return _matchSkippedNoChange; }
        }

        /// <summary>
        ///   Gets the matches skipped field overlap count.
        /// </summary>
        /// <value>
        ///   The matches skipped field overlap count.
        /// </value>
        public int MatchSkippedFieldOverlapCount {
            get { return _matchSkippedFieldOverlap; }
        }

        /// <summary>
        ///   Gets the match success count.
        /// </summary>
        /// <value>
        ///   The match success count.
        /// </value>
        public int MatchSuccessCount {
            get { return _matchReplaceSuccesses; }
        }

        /// <summary>
        ///   Gets the unknown failure counts.
        /// </summary>
        /// <value>
        ///   The unknown failure counts.
        /// </value>
        public int MatchUnknownFailureCount {
            get { return _matchUnknownFailures; }
        }

        /// <summary>
        ///   Processes the specified collection of replacement matches.
        /// </summary>
        /// <param name="matches">The matches to process.</param>
        /// <param name="progress">The progress interface.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        ///   <see langword="true" /> if one or more matches were successfuly processed, otherwise <see langword="false" />.
        /// </returns>
        public bool Process(List<WordMultipleReplaceMatchListRecord> matches, MultiStepProgress progress, CancellationToken cancellationToken) {
            // Every precondition is checked before the counters are reset, so a call that throws
            // here leaves the previous counts untouched.
            if (matches == null) {
                throw new ArgumentNullException("matches");
            } if (AppObject == null) {
                throw new InvalidOperationException("AppObject is not initialized.");
            } if (CustomReplacementOptions == null) {
                throw new InvalidOperationException("CustomReplacementOptions is not initialized.");
            }
            // Progress is optional; a null progress object only turns off reporting.
            var reportProgress = progress != null;

            // Initialize counters
            ResetReportingVariables();

            // Formatting never changes the document text, so this path needs neither the
            // smart-quote toggle nor the protection of adjacent matches.
            if (_action == WordMultipleReplaceMatchProcessorAction.ApplyFormatting) {
                bool useCustomFormatting;
                bool useCustomColor;
                WordFindReplaceFontFormatting customFormatting;
                WdColorIndex? customHighlightColor;
                this.GetCustomFormattingSettings(out useCustomFormatting, out customFormatting, out useCustomColor, out customHighlightColor);
                foreach (var item in matches) {
                    if (cancellationToken.IsCancellationRequested) {
                        break;
                    }
                    var result = FormatRange(item.Match, useCustomFormatting, customFormatting, useCustomColor, customHighlightColor);
                    HandleReplacementResult(result);
                    if (reportProgress) {
                        progress.Increment();
                    }
                }
            } else {
                // Holds the value to restore in the finally block; false stands in if the first
                // update throws before returning anything.
                var result = false;
                try {
                    // Smart quotes are switched for the whole batch and always restored in the
                    // finally block, even if a replacement throws.
                    result = WordMultipleReplaceTextItemHelpers.UpdateSmartQuotesOption(AppObject, DisableSmartQuotes);
                    var replacer = new WordMultipleReplaceMatchReplacer {
                        AppObject = AppObject,
                        CustomReplacementOptions = CustomReplacementOptions,
                        Scope = this._scope,
                        MinimizeReplacedTextLength = this.MinimizeReplacedTextLength
                    };

                    {
                        // Matches are handled in list order, and the adjacency check assumes that
                        // each later match lies after the current one in the document.
                        for (var i = 0; i < matches.Count; i++) {
                            if (cancellationToken.IsCancellationRequested) {
                                break;
                            }
                            var reportedRecord = matches[i];
                            int nextMatchIndex = -1;
                            // Finds the next match that still has a valid range, skipping invalid
                            // ones, so that protection looks past matches that can no longer be
                            // used.
                            for (var j = i + 1; j < matches.Count; j++) {
                                if (matches[j].Match.IsValid && matches[j].Match.Range != null) {
                                    nextMatchIndex = j;
                                    break;
                                }
                            }
                            WordMultipleReplaceMatchReplacementResult replaceResult;
                            JaldeNia.Office.Word.WordMatchProtector linkProtector = null;
                            if (nextMatchIndex != -1) {
                                var nextRecord = matches[nextMatchIndex];
                                // If the next match starts exactly where this one ends, replacing
                                // this range could pull the new text into the next range or shift
                                // its start; the protector keeps that boundary in place until the
                                // replacement is done.
                                if (reportedRecord.Match.Range != null
                                    && nextRecord.Match.Range.Start == reportedRecord.Match.Range.End) {
                                    linkProtector = new JaldeNia.Office.Word.WordMatchProtector(nextRecord.Match);
                                }
                            }
                            // The user's text, when there is any, replaces the text built from the
                            // rule; null means the replacement is taken from the rule.
                            replaceResult = replacer.Replace(reportedRecord.Match, reportedRecord.UserReplacementText);
                            HandleReplacementResult(replaceResult);

                            if (linkProtector != null) {
                                // Unprotect is called only on the normal path; if Replace throws a
                                // non-COM exception, the protector stays in place and the loop
                                // ends.
                                linkProtector.Unprotect();
                            }
                            if (reportProgress) {
                                progress.Increment();
                            }
                        }
                    }
                }
                finally {
                    WordMultipleReplaceTextItemHelpers.UpdateSmartQuotesOption(AppObject, result);
                }
            }

            if (reportProgress) {
                // Fills any progress steps that were not used, for example when the list is
                // shorter than the number of steps that were planned.
                progress.IncrementToEnd();
            }

            // Only successes count; a run made up entirely of skips or errors returns false.
            var somethingHappened = _matchReplaceSuccesses > 0;
            return somethingHappened;
        }

        /// <summary>
        ///   Processes the specified collection of replacement matches.
        /// </summary>
        /// <param name="matches">The matches to process.</param>
        /// <param name="progress">The progress interface.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>
        ///   <see langword="true" /> if one or more matches were successfuly processed, otherwise <see langword="false" />.
        /// </returns>
        public bool Process(List<WordMultipleReplaceRangeMatch> matches, MultiStepProgress progress, CancellationToken cancellationToken) {
            if (matches == null) {
                throw new ArgumentNullException("matches");
            } if (AppObject == null) {
                throw new InvalidOperationException("AppObject is not initialized.");
            } if (CustomReplacementOptions == null) {
                throw new InvalidOperationException("CustomReplacementOptions is not initialized.");
            }
            var reportProgress = progress != null;

            // Initialize counters
            ResetReportingVariables();

            if (_action == WordMultipleReplaceMatchProcessorAction.ApplyFormatting) {
                bool useCustomFormatting;
                bool useCustomColor;
                WordFindReplaceFontFormatting customFormatting;
                WdColorIndex? customHighlightColor;
                this.GetCustomFormattingSettings(out useCustomFormatting, out customFormatting, out useCustomColor, out customHighlightColor);

                foreach (var match in matches) {
                    if (cancellationToken.IsCancellationRequested) {
                        break;
                    }
                    var result = FormatRange(match, useCustomFormatting, customFormatting, useCustomColor, customHighlightColor);
                    HandleReplacementResult(result);
                    if (reportProgress) {
                        progress.Increment();
                    }
                }
            } else {
                var result = false;
                try {
                    result = WordMultipleReplaceTextItemHelpers.UpdateSmartQuotesOption(AppObject, DisableSmartQuotes);
                    var replacer = new WordMultipleReplaceMatchReplacer {
                        AppObject = AppObject,
                        CustomReplacementOptions = CustomReplacementOptions,
                        Scope = this._scope,
                        MinimizeReplacedTextLength = this.MinimizeReplacedTextLength
                    };

                    {
                        for (var i = 0; i < matches.Count; i++) {
                            if (cancellationToken.IsCancellationRequested) {
                                break;
                            }
                            var match = matches[i];
                            int nextMatchIndex = -1;
                            for (var j = i + 1; j < matches.Count; j++) {
                                if (matches[j].IsValid && matches[j].Range != null) {
                                    nextMatchIndex = j;
                                    break;
                                }
                            }
                            WordMultipleReplaceMatchReplacementResult replaceResult;
                            JaldeNia.Office.Word.WordMatchProtector linkProtector = null;
                            if (nextMatchIndex != -1) {
                                var nextMatch = matches[nextMatchIndex];
                                // Protects a directly adjacent following match, as in the record
                                // overload.
                                if (match.Range != null && nextMatch.Range.Start == match.Range.End) {
                                    linkProtector = new JaldeNia.Office.Word.WordMatchProtector(nextMatch);
                                }
                            }
                            // Null selects the replacement from the rule, so the case of the found
                            // text may be adapted to it.
                            replaceResult = replacer.Replace(match, null);
                            HandleReplacementResult(replaceResult);

                            if (linkProtector != null) {
                                linkProtector.Unprotect();
                            }
                            if (reportProgress) {
                                progress.Increment();
                            }
                        }
                    }
                }
                finally {
                    WordMultipleReplaceTextItemHelpers.UpdateSmartQuotesOption(AppObject, result);
                }
            }

            if (reportProgress) {
                progress.IncrementToEnd();
            }

            var somethingHappened = _matchReplaceSuccesses > 0;
            return somethingHappened;
        }

        /// <summary>
        /// Gets the custom formatting settings.
        /// </summary>
        /// <param name="useCustomFormatting">if set to <see langword="true" /> custom font formatting should be used.</param>
        /// <param name="customFormatting">The custom font formatting to use, or <see langword="null" /> to use the found item formatting.</param>
        /// <param name="useCustomColor">if set to <see langword="true" /> a custom highlight color will be used.</param>
        /// <param name="customHighlightColor">The custom highlight color.</param>
        private void GetCustomFormattingSettings(out bool useCustomFormatting, out WordFindReplaceFontFormatting customFormatting, out bool useCustomColor, out WdColorIndex? customHighlightColor) {
            // Defaults mean the formatting and highlight of each item are used, which also covers
            // a missing options object.
            useCustomFormatting = false;
            customFormatting = null;
            useCustomColor = false;
            customHighlightColor = null;

            if (this.CustomReplacementOptions == null) {
                return;
            }

            // Any option other than ItemFormatting disables the item's own font formatting;
            // customFormatting is set only for Custom with a formatting that is not empty, so
            // other options apply no font formatting at all.
            if (this.CustomReplacementOptions.ReplacementFormattingOption != MultipleReplaceFormattingOptions.ItemFormatting) {
                useCustomFormatting = true;
                if (this.CustomReplacementOptions.ReplacementFormattingOption == MultipleReplaceFormattingOptions.Custom
                    && this.CustomReplacementOptions.CustomReplacementFormatting != null
                    && !this.CustomReplacementOptions.CustomReplacementFormatting.IsNull) {
                    customFormatting = this.CustomReplacementOptions.CustomReplacementFormatting;
                }
            }
            // Likewise, any highlight option other than ItemFormatting disables the item's colour,
            // and a colour is used only for Custom.
            if (this.CustomReplacementOptions.HighlightingOption != MultipleReplaceFormattingOptions.ItemFormatting) {
                useCustomColor = true;
                if (this.CustomReplacementOptions.HighlightingOption == MultipleReplaceFormattingOptions.Custom) {
                    customHighlightColor = this.CustomReplacementOptions.CustomHighlightColor;
                }
            }
        }

        /// <summary>
        ///   Resets the reporting variables.
        /// </summary>
        private void ResetReportingVariables() {
            _matchReplaceSuccesses = 0;
            _matchSkippedNoChange = 0;
            _matchSkippedFieldOverlap = 0;
            _matchUnknownFailures = 0;
            _rangeMismatchErrors = 0;
        }

        /// <summary>
        ///   Handles the replacement result.
        /// </summary>
        /// <param name="result">The <see cref="WordMultipleReplaceMatchReplacementResult" />.</param>
        private void HandleReplacementResult(WordMultipleReplaceMatchReplacementResult result) {
            // Results that are not listed here are not counted, which would make the report total
            // smaller than the number of matches.
            switch (result) {
                case WordMultipleReplaceMatchReplacementResult.Success:
                    _matchReplaceSuccesses++;
                    return;
                case WordMultipleReplaceMatchReplacementResult.SkippedNoChange:
                    _matchSkippedNoChange++;
                    return;
                case WordMultipleReplaceMatchReplacementResult.SkippedFieldOverlap:
                    _matchSkippedFieldOverlap++;
                    return;
                // Both a changed range and a deleted range are reported together as a mismatch
                // between the range and its match.
                case WordMultipleReplaceMatchReplacementResult.RangeChanged:
                case WordMultipleReplaceMatchReplacementResult.RangeDeleted:
                    _rangeMismatchErrors++;
                    return;
                case WordMultipleReplaceMatchReplacementResult.Failure:
                case WordMultipleReplaceMatchReplacementResult.RangeFormattingChanged:
                    _matchUnknownFailures++;
                    return;
            }
        }

        /// <summary>
        /// Formats the text within the range pointed to by the specified match.
        /// </summary>
        /// <param name="match">The match.</param>
        /// <param name="useCustomFormatting">if set to <see langword="true" />, the formatting instructions in <paramref name="customFormatting" /> will be applied.</param>
        /// <param name="customFormatting">The custom formatting.</param>
        /// <param name="useCustomColor">if set to <see langword="true" />, the custom text highlighting color in <paramref name="customHighlightColor" /> will be applied.</param>
        /// <param name="customHighlightColor">The custom highlight color.</param>
        /// <returns></returns>
        private WordMultipleReplaceMatchReplacementResult FormatRange(WordMultipleReplaceRangeMatch match, bool useCustomFormatting, WordFindReplaceFontFormatting customFormatting, bool useCustomColor, WdColorIndex? customHighlightColor) {
            if (match == null) {
                return WordMultipleReplaceMatchReplacementResult.Failure;
            }
            // The stored range may have been deleted by earlier edits; IsObjectValid detects this
            // without touching the dead COM object.
            if (match.Range == null || !AppObject.IsObjectValid[match.Range]) {
                return WordMultipleReplaceMatchReplacementResult.RangeDeleted;
            }
            // The range text must still equal the text that was found; otherwise earlier
            // replacements have shifted or edited it, and formatting it would hit the wrong text.
            if (!WordHelpers.RangeTextEquals(match.Range, match.MatchText)) {
                return WordMultipleReplaceMatchReplacementResult.RangeChanged;
            }
            var item = match.SearchItem as WordMultipleReplaceTextItem;
            if (item == null) {
                return WordMultipleReplaceMatchReplacementResult.Failure;
            }
            var success = false;

            // With the custom option chosen but no formatting given, nothing is applied, and the
            // item's own formatting is not used as a fallback.
            if (useCustomFormatting) {
                if (customFormatting != null) {
                    customFormatting.ApplyFormatting(match.Range);
                    success = true;
                }
            } else if (item.HasReplacementFormatting) {
                item.ReplacementFormatting.ApplyFormatting(match.Range);
                success = true;
            }

            if (useCustomColor) {
                if (customHighlightColor.HasValue) {
                    match.Range.HighlightColorIndex = customHighlightColor.Value;
                    success = true;
                }
            } else if (item.HighlightColor != WdColorIndex.wdNoHighlight) {
                match.Range.HighlightColorIndex = item.HighlightColor;
                success = true;
            }

            // A match on which neither formatting nor highlight was applied counts as skipped, not
            // as failed.
            if (!success) {
                return WordMultipleReplaceMatchReplacementResult.SkippedNoChange;
            }

            return WordMultipleReplaceMatchReplacementResult.Success;
        }

        private WordMultipleReplaceMatchProcessorAction _action;
        private int _rangeMismatchErrors;
        private int _matchSkippedNoChange;
        private int _matchUnknownFailures;
        private int _matchReplaceSuccesses;
        private WordMultipleReplaceMatchProcessorScope _scope;
        private int _matchSkippedFieldOverlap;
    }
}
