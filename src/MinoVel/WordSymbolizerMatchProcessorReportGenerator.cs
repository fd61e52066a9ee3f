/*
 * Turns a match processor's five counters into a text report, using format strings from the
 * resources. When every counted match succeeded, it returns a single all-success sentence.
 * Otherwise it builds a summary with the total, the updated count, and one line for each other
 * counter above zero. The wording depends on whether the action was Correct or Highlight.
 */
using System;
using System.Text;

namespace MinoVel
{
    internal class WordSymbolizerMatchProcessorReportGenerator
    {
        public string GetTextReport(WordSymbolizerMatchProcessor processor)
        {
            if (processor == null)
            {
                throw new ArgumentNullException("processor");
            }

            // The total is the sum of the five counters. It can be smaller than the number of
            // matches given to Process, because matches passed over in correct mode are not
            // counted.
            int total = processor.MatchSuccessCount + processor.MatchSkippedNoChangeCount
                + processor.MatchUnknownFailureCount + processor.RangeMismatchErrorCount
                + processor.MatchSkippedFieldOverlapCount;

            // This test is also true when the total is 0, so an empty run gets the all-success
            // text with a count of 0.
            if (total == processor.MatchSuccessCount)
            {
                // Only Correct gets the correct wording; any other action gets the highlight
                // wording.
                if (processor.Action == WordSymbolizerMatchProcessorAction.Correct)
                {
                    return String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Correct_AllSuccess, total);
                }
                else
                {
                    return String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Highlight_AllSuccess, total);
                }
            }

            StringBuilder report = new StringBuilder();
            // Header line with the total, followed by a blank line.
            report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_ProcessedCount, total));
            report.AppendLine();
            report.AppendLine();

            if (processor.Action == WordSymbolizerMatchProcessorAction.Correct)
            {
                report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Correct_TotalUpdated, processor.MatchSuccessCount));
            }
            else
            {
                report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Highlight_TotalUpdated, processor.MatchSuccessCount));
            }
            report.AppendLine();

            // Each remaining line appears only when its count is above zero. For example, 8
            // successes and 2 field overlaps give the header with 10, the updated line with 8 and
            // just the field-overlap line.
            if (processor.MatchSkippedNoChangeCount > 0)
            {
                report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_TotalSkipped, processor.MatchSkippedNoChangeCount));
                report.AppendLine();
            }

            if (processor.MatchSkippedFieldOverlapCount > 0)
            {
                report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_TotalSkippedFieldOverlap, processor.MatchSkippedFieldOverlapCount));
                report.AppendLine();
            }

            // Deleted and changed ranges are reported together in a single line.
            if (processor.RangeMismatchErrorCount > 0)
            {
                if (processor.Action == WordSymbolizerMatchProcessorAction.Correct)
                {
                    report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Correct_TotalRangeMismatch, processor.RangeMismatchErrorCount));
                }
                else
                {
                    report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Highlight_TotalRangeMismatch, processor.RangeMismatchErrorCount));
                }
                report.AppendLine();
            }

            if (processor.MatchUnknownFailureCount > 0)
            {
                if (processor.Action == WordSymbolizerMatchProcessorAction.Correct)
                {
                    report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Correct_TotalErrors, processor.MatchUnknownFailureCount));
                }
                else
                {
                    report.Append(String.Format(MinoVel.Properties.Resources.Symbolizer_ProcessingReport_Highlight_TotalErrors, processor.MatchUnknownFailureCount));
                }
                report.AppendLine();
            }

            return report.ToString();
        }
    }
}
