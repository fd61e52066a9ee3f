/*
 * Builds the text summary shown after a multiple-replace run from the five counters a
 * WordMultipleReplaceMatchProcessor exposes. GetTextReport first adds up the counters, and if the
 * total equals the success count it returns one sentence. That sentence is chosen by the
 * processor's Action and by this generator's Mode. Otherwise it assembles a multi-line report: a
 * processed-count header, a success line, then one line for each non-zero skip or error category.
 * When the document is protected, both forms end with a note saying so, which is why the
 * constructor records protection up front.
 */
using System.Text;
using MinoVel.Properties;

namespace MinoVel {

   /// <summary>
   ///   Represents a class that generates reports for a <see cref="WordMultipleReplaceMatchProcessor"/> instance.
   /// </summary>
   /// <remarks>
   ///   Instances of this class might generate reports depending on the processing mode of a
   ///   <see cref="WordMultipleReplaceMatchProcessor"/> instance.
   /// </remarks>
   internal class WordMultipleReplaceMatchProcessorReportGenerator {

      /// <summary>
      ///   Initializes a new instance of the <see cref="WordMultipleReplaceMatchProcessorReportGenerator"/> class.
      /// </summary>
      /// <param name="isProtectedDocument">if set to <see langword="true"/> the document being processed has protections.</param>
      public WordMultipleReplaceMatchProcessorReportGenerator(bool isProtectedDocument) {
         // Fixed for the lifetime of the instance; both report forms consult it.
         _isProtectedDocument = isProtectedDocument;
      }

      /// <summary>
      /// Gets or sets the report generator mode.
      /// </summary>
      /// <value>
      /// The report generator mode.
      /// </value>
      public WordMultipleReplaceMatchProcessorReportGeneratorMode Mode {
         get { return _mode; }
         set {
            // Enum.IsDefined rejects integers cast to the enum type that match no named member, so
            // Mode only ever holds a named value.
            var isDefined = System.Enum.IsDefined(typeof(WordMultipleReplaceMatchProcessorReportGeneratorMode), value);
            if (!isDefined) {
               throw new System.ArgumentOutOfRangeException("value");
            }
            this._mode = value;
         }
      }

      /// <summary>
      ///   Generates a processor report in textual format.
      /// </summary>
      /// <param name="processor">The processor.</param>
      /// <returns>
      ///   A <see cref="string"/> that contains the report.
      /// </returns>
      public string GetTextReport(WordMultipleReplaceMatchProcessor processor) {
         if (processor == null) {
            throw new System.ArgumentNullException("processor");
         }

         // The sum of all five counters. For example, 3 successes, 1 skipped with no change and 2
         // range mismatches give a total of 6, while the success count stays 3.
         var totalUpdated = processor.MatchSuccessCount + processor.MatchSkippedNoChangeCount + processor.MatchUnknownFailureCount
            + processor.RangeMismatchErrorCount + processor.MatchSkippedFieldOverlapCount;

         // Also taken when every counter is zero (0 == 0), so an empty run gets the short success
         // sentence with a count of 0.
         if (totalUpdated == processor.MatchSuccessCount) {
            // The leading space lets the note follow the sentence directly; it is empty for
            // unprotected documents. It is joined to the resource before formatting, so it becomes
            // part of the format string.
            var noteProtectedDocument = _isProtectedDocument ? " " + Resources.BatchTool_Result_NoteProtectedDocument : string.Empty;
            // Replace selects the replacement wording; every other action uses the formatting
            // wording.
            if (processor.Action == WordMultipleReplaceMatchProcessorAction.Replace) {
               if (_mode == WordMultipleReplaceMatchProcessorReportGeneratorMode.Selected) {
                  // Here totalUpdated equals MatchSuccessCount, so either one could fill the
                  // placeholder.
                  return string.Format(Resources.MultipleReplace_ProcessingReport_Replace_Selected_AllSuccess + noteProtectedDocument
                     , totalUpdated);
               } else {
                  return string.Format(Resources.MultipleReplace_ProcessingReport_Replace_All_AllSuccess + noteProtectedDocument
                     , totalUpdated);
               }
            } else {
               if (_mode == WordMultipleReplaceMatchProcessorReportGeneratorMode.Selected) {
                  return string.Format(Resources.MultipleReplace_ProcessingReport_Format_Selected_AllSuccess + noteProtectedDocument
                     , totalUpdated);
               } else {
                  return string.Format(Resources.MultipleReplace_ProcessingReport_Format_All_AllSuccess + noteProtectedDocument
                     , totalUpdated);
               }
            }
         }
         // Mixed-outcome path: some matches were skipped or failed, so each category is reported
         // separately.
         var builder = new StringBuilder();
         // The header counts every processed match, not only the successful ones.
         if (_mode == WordMultipleReplaceMatchProcessorReportGeneratorMode.Selected) {
            builder.Append(string.Format(
               Resources.MultipleReplace_ProcessingReport_Selected_ProcessedCount
               , totalUpdated));
         } else {
            builder.Append(string.Format(
               Resources.MultipleReplace_ProcessingReport_All_ProcessedCount
               , totalUpdated));
         }
         // The first call ends the header line and the second leaves a blank line before the
         // breakdown.
         builder.AppendLine();
         builder.AppendLine();
         // Reports MatchSuccessCount rather than the total, with wording that depends on the
         // action.
         if (processor.Action == WordMultipleReplaceMatchProcessorAction.Replace) {
            builder.Append(string.Format(
               Resources.MultipleReplace_ProcessingReport_Replace_TotalUpdated
               , processor.MatchSuccessCount));
         } else {
            builder.Append(string.Format(
               Resources.MultipleReplace_ProcessingReport_Format_TotalUpdated
               , processor.MatchSuccessCount));
         }
         builder.AppendLine();
         // Categories with a zero count are left out, so the report lists only what actually
         // happened.
         if (processor.MatchSkippedNoChangeCount > 0) {
            builder.Append(string.Format(
               Resources.MultipleReplace_ProcessingReport_TotalSkipped
               , processor.MatchSkippedNoChangeCount));
            builder.AppendLine();
         }
         if (processor.MatchSkippedFieldOverlapCount > 0) {
            builder.Append(string.Format(
               Resources.MultipleReplace_ProcessingReport_TotalSkippedFieldOverlap
               , processor.MatchSkippedFieldOverlapCount));
            builder.AppendLine();
         }
         // This counter covers matches whose range was deleted or whose text changed after the
         // search.
         if (processor.RangeMismatchErrorCount > 0) {
            if (processor.Action == WordMultipleReplaceMatchProcessorAction.Replace) {
               builder.Append(string.Format(
                  Resources.MultipleReplace_ProcessingReport_Replace_TotalRangeMismatch
                  , processor.RangeMismatchErrorCount));
            } else {
               builder.Append(string.Format(
                  Resources.MultipleReplace_ProcessingReport_Format_TotalRangeMismatch
                  , processor.RangeMismatchErrorCount));
            }
            builder.AppendLine();
         }
         // This counter covers outright failures and matches whose range formatting changed.
         if (processor.MatchUnknownFailureCount > 0) {
            if (processor.Action == WordMultipleReplaceMatchProcessorAction.Replace) {
               builder.Append(string.Format(
                  Resources.MultipleReplace_ProcessingReport_Replace_TotalErrors
                  , processor.MatchUnknownFailureCount));
            } else {
               builder.Append(string.Format(
                  Resources.MultipleReplace_ProcessingReport_Format_TotalErrors
                  , processor.MatchUnknownFailureCount));
            }
            builder.AppendLine();
         }
         // Unlike the short form, the note goes on its own line and is followed by a blank line.
         if (_isProtectedDocument) {
            builder.AppendLine(Resources.BatchTool_Result_NoteProtectedDocument);
            builder.AppendLine();
         }
         return builder.ToString();
      }
      private bool _isProtectedDocument;
      private WordMultipleReplaceMatchProcessorReportGeneratorMode _mode;
   }
}
