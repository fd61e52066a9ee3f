/*
 * Helpers for batch operations. They check whether an operation may run under its tool's
 * licensing, turn a processing status into localized text, and build the list of available
 * operations. Each list call builds new operation instances, so a manager cached by one instance
 * is not shared with the instances from another call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeNia.Common;

namespace MinoVel
    {
    static class BatchOperationHelpers
        {
        public const int DefaultMaximumOperationCount = 10;

        /// <summary>
        /// Returns false for a null operation or a null tool. The license validator is called only
        /// when the tool requires a license; otherwise the result is true without it.
        /// </summary>
        public static bool CanExecuteBatchOperation(IBatchOperation operation)
            {
            if (operation == null || operation.Tool == null) { return false; }

            return (operation.Tool.RequiresLicense == false || LicenseValidator.Instance.Validate(operation.Tool));
            }

        #region - Status Descriptions -

        /// <summary>
        /// Maps a status to its resource string. A status with no case returns an empty string, and
        /// extraNote is then ignored. When there is a note, a period is added if missing before the
        /// note is appended, so "Done" with "2 skipped" gives "Done. 2 skipped".
        /// </summary>
        public static string GetDocumentProcessingStatusDescription(DocumentProcessingStatus status, string extraNote = "")
            {
            string desc;
            switch (status)
                {
                case DocumentProcessingStatus.Success:
                    desc = MinoVel.Properties.Resources.BatchTool_Result_Success;
                    break;
                case DocumentProcessingStatus.SuccessWithErrors:
                    desc = MinoVel.Properties.Resources.BatchTool_Result_SuccessWithErrors;
                    break;
                case DocumentProcessingStatus.SuccessNothingFound:
                    desc = MinoVel.Properties.Resources.BatchTool_Result_SuccessNothingFound;
                    break;
                case DocumentProcessingStatus.SuccessWithNotices:
                    desc = MinoVel.Properties.Resources.BatchTool_Result_SuccessWithNotices;
                    break;
                case DocumentProcessingStatus.Cancelled:
                    desc = MinoVel.Properties.Resources.BatchTool_Result_Cancelled;
                    break;
                case DocumentProcessingStatus.Failed:
                    desc = MinoVel.Properties.Resources.BatchTool_Result_Failed;
                    break;
                default:
                    return string.Empty;
                }

            if (extraNote != string.Empty)
                {
                if (!desc.EndsWith(".")) { desc = desc + "."; }
                desc = desc + " " + extraNote;
                }

            return desc;
            }

        #endregion

        #region - Getting all available batch operations -

        public static List<IBatchOperation> GetAllBatchOperations()
            {
            return new List<IBatchOperation>()
                {
                new BatchOperationHideUnhideText(),
                new BatchOperationWordApplyHighlighting(),
                new BatchOperationWordClearHighlighting(),
                new BatchOperationWordReplaceAll(),
                };
            }

        public static List<IBatchOperation> GetWordBatchOperations()
            {
            // Reads Tool on each operation, which builds a new tool object on each read, and keeps
            // only the operations whose tool is hosted in Word.
            return GetAllBatchOperations().Where(op => (op.Tool.HostApplication == LicensedToolHostApplication.Word)).ToList();
            }

        #endregion
        }
    }
