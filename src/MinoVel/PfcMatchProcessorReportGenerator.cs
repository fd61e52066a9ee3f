namespace MinoVel
{
    using System;
    using System.Linq;
    using System.Text;
    using MinoVel.Properties;

    /// <summary>
    /// This class provides methods that generate processing report strings.
    /// </summary>
    internal class PfcMatchProcessorReportGenerator
    {
        /// <summary>
        /// Get a text (plain English) version of the processor processing report.
        /// </summary>
        /// <param name="processor">The processor that has just completed processing.</param>
        /// <returns>A string containing the plain English version of the processing report.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="processor"/> is null.</exception>
        public string GetTextReport(PfcMatchProcessor processor)
        {
            // A null processor is rejected before any count is read from it.
            if (processor == null)
            {
                throw new ArgumentNullException("processor");
            }

            // Total processed is the sum of all match processing that completed
            int totalProcessed = processor.MatchSuccessCount + processor.MatchSkippedNoChangeCount + processor.MatchUnknownFailureCount
                + processor.RangeMismatchErrorCount + processor.MatchSkippedFieldOverlapCount + processor.BookmarkDoesNotExistErrorCount;

            StringBuilder outputStringBuilder = new StringBuilder();
            // This branch runs only when every non-success count adds to zero. With nothing
            // processed at all it is also taken, so the all-success message reports 0.
            if (totalProcessed == processor.MatchSuccessCount)
            {
                // For consistency, we want to show the processed count although it is expected to succeed all match-items processed
                outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_AllSuccess, totalProcessed);
            }
            else
            {
                // The detailed branch always shows the processed total and the updated count, even
                // when the updated count is 0.
                outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_ProcessedCount, totalProcessed);
                // The two line breaks leave a blank line between the processed total and the
                // per-category lines.
                outputStringBuilder.AppendLine();
                outputStringBuilder.AppendLine();
                outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_TotalUpdated, processor.MatchSuccessCount);

                // Only display categories that did not have a 0 value
                if (processor.MatchSkippedNoChangeCount > 0)
                {
                    // Each category writes its line break before its text, so the report never
                    // ends with a trailing newline.
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_TotalSkipped, processor.MatchSkippedNoChangeCount);
                }

                if (processor.BookmarkDoesNotExistErrorCount > 0)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_BookmarksNotDeleted, processor.BookmarkDoesNotExistErrorCount);
                }

                if (processor.MatchSkippedFieldOverlapCount > 0)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_TotalSkippedFieldOverlap, processor.MatchSkippedFieldOverlapCount);
                }

                if (processor.RangeMismatchErrorCount > 0)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_TotalRangeMismatch, processor.RangeMismatchErrorCount);
                }

                if (processor.MatchUnknownFailureCount > 0)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.AppendFormat(Resources.PreflightChecker_ProcessingReport_TotalErrors, processor.MatchUnknownFailureCount);
                }
            }

            // The document-wide section does not depend on the match counts and is added after
            // either branch.
            if (processor.HiddenTextProcessed || processor.HighlightedTextProcessed || processor.OptionalHyphensProcessed)
            {
                // If we are making document-wide changes, add a header to the report for those
                outputStringBuilder.AppendLine();
                // This second line break leaves a blank line between the match summary and the
                // document-wide header.
                outputStringBuilder.AppendLine();
                outputStringBuilder.Append(Resources.PreflightChecker_ProcessingReport_DocumentWideCategoriesHeader);

                // Only list categories actually performed
                if (processor.HiddenTextProcessed)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.Append(Resources.PreflightChecker_ProcessingReport_HiddenText);
                }

                if (processor.HighlightedTextProcessed)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.Append(Resources.PreflightChecker_ProcessingReport_HighlightedText);
                }

                if (processor.OptionalHyphensProcessed)
                {
                    outputStringBuilder.AppendLine();
                    outputStringBuilder.Append(Resources.PreflightChecker_ProcessingReport_OptionalHyphens);
                }
            }

            return outputStringBuilder.ToString();
        }
    }
}
