/*
 * Holds the outcome of one document in a batch run: its path, the result of each step, the overall
 * status and any exception raised.
 */
using System;
using System.Collections.Generic;
using JaldeNia.Common;

namespace MinoVel
    {
    internal class BatchDocumentProcessingResults
        {
        public string DocumentPath { get; set; }
        public List<BatchStepProcessingResult> StepResults { get; set; }
        public DocumentProcessingStatus OverallStatus { get; set; }
        public Exception Exception { get; set;  }
        }
    } // namespace MinoVel
