using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using JaldeNia.IO;
using JaldeNia.Office.Word;
using WdSaveFormat = Microsoft.Office.Interop.Word.WdSaveFormat;

namespace MinoVel
{
    internal partial class AuthorAnonymizerDlg
    {
        /// <summary>
        /// Reads the authors of the documents in the settings' scope into the author list. Every
        /// document is read from a temporary Open XML copy (other formats are converted by Word on
        /// the UI thread first), so the files themselves stay untouched; the reading runs on a
        /// worker thread and FinishAddAuthorNamesFromDocuments takes the result.
        /// </summary>
        private void AddAuthorNamesFromDocuments(List<string> filePaths)
        {
            if (!CheckDocumentListForInvalidFiles(filePaths))
            {
                return;
            }

            StartLongOperation();
            try
            {
                var queue = new List<DocumentProcessingInfo>();
                WordAppObjectCreator alternativeWordAppCreator = new WordAppObjectCreator();
                foreach (string filePath in filePaths)
                {
                    var info = new DocumentProcessingInfo
                    {
                        OriginalFilePath = filePath,
                        OriginalFileType = WordHelpers.GetDocumentTypeByPath(filePath)
                    };
                    WordDocumentType type = info.OriginalFileType;
                    try
                    {
                        if (type == WordDocumentType.DocX || type == WordDocumentType.DocM ||
                            type == WordDocumentType.DotX || type == WordDocumentType.DotM)
                        {
                            string tempFilePath = GetTempFilePath(filePath, type);
                            File.Copy(filePath, tempFilePath);
                            info.TemporaryFilePath = tempFilePath;
                        }
                        else
                        {
                            WdSaveFormat saveFormat;
                            info.TemporaryFilePath = ConvertDocumentToOpenXml(filePath, null, alternativeWordAppCreator, out saveFormat);
                            info.IsConverted = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        info.Exception = ex;
                    }
                    queue.Add(info);
                }

                var parameters = new ExtractAuthorNamesMethodParameters { ProcessingQueue = queue, ProcessingScope = ctlSettings.Scope };
                Task.Factory.StartNew<AuthorNameExtractionResult>(ExtractAuthorNames, parameters)
                    .ContinueWith(FinishAddAuthorNamesFromDocuments, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch
            {
                StopLongOperation();
                throw;
            }
        }
    }
}
