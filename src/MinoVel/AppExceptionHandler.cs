using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MinoVel
{
    /// <summary>
    /// The add-in's last stop for exceptions from its event handlers: the error is traced and
    /// reported to the user in a message box, explained in plain words where Word's error is known.
    /// </summary>
    internal static class AppExceptionHandler
    {
        /// <summary>Word's error 6124: the selection is in a protected part of the document.</summary>
        private const int WordErrorDocumentProtected = unchecked((int)0x800A17EC);

        public static void HandleException(Exception exception)
        {
            if (exception == null) return;

            Trace.TraceError(exception.ToString());
            var explanation = GetReadableExceptionExplanation(exception);
            var text = explanation != null
                ? explanation.Title + Environment.NewLine + Environment.NewLine + explanation.Message
                : string.Format(Properties.Resources._ExceptionDialog_ErrorDescriptionTemplate, exception.Message);
            MessageBox.Show(text, Properties.Resources._ExceptionDialog_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// What went wrong in the user's terms, for the exceptions whose cause is known; null for
        /// any other.
        /// </summary>
        public static AppExceptionExplanation GetReadableExceptionExplanation(Exception exception)
        {
            var comException = exception as COMException;
            if (comException != null && comException.ErrorCode == WordErrorDocumentProtected)
            {
                return new AppExceptionExplanation(
                    Properties.Resources.Exception_Explanation_ComDocumentProtected_Title,
                    Properties.Resources.Exception_Explanation_ComDocumentProtected_Message);
            }
            return null;
        }
    }
}
