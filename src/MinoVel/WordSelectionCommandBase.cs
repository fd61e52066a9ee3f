/*
 * Base for Word selection commands: it holds the application and selection a command works on, a
 * default Execute that throws NotSupportedException, and helpers that get the active document and
 * write progress percentages to a status bar.
 */
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using MinoVel.Properties;
using MSWord = Microsoft.Office.Interop.Word;

namespace MinoVel
{
    internal class WordSelectionCommandBase
    {
        protected WordStatusBar _statusBar;
        protected int _lastProgressValue;

        public virtual MSWord.Application WordApp { get; set; }
        public virtual MSWord.Selection Selection { get; set; }

        public virtual bool Execute()
        {
            throw new System.NotSupportedException();
        }

        protected MSWord.Document GetActiveDocument()
        {
            try
            {
                return WordApp.ActiveDocument;
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }

            return null;
        }

        /// <summary>
        /// The status bar is updated only when the percentage rises above the last value shown, so
        /// repeated or falling values are ignored; errors are swallowed so that progress reporting
        /// cannot stop a command.
        /// </summary>
        protected void OnSimpleProgressChanged(object sender, ProgressEventArgs args)
        {
            try
            {
                SimpleProgress sp = sender as SimpleProgress;
                if (sp == null) return;
                if (_statusBar == null) return;

                int p = sp.GetTotalPercentInt(args.Value);
                if (p > _lastProgressValue)
                {
                    _lastProgressValue = p;
                    _statusBar.Text = string.Format(Resources._Std_Progress_ProcessingDocument, p);
                }
            }
            catch (System.Exception)
            {
            }
        }
    }
}
