using System.Windows.Forms;

namespace MinoVel
    {
    // Provicdes methods that handle opening of certain dialogue boxes (one instance of each box type can be opened at most).
    internal static class DialogueOpener
        {
        // store dialogue instances to open only one at a time
        private static BatchToolDlg _batchToolDlgDlg;
        private static AuthorAnonymizerDlg _authorAnonymizerToolDlg;
        private static ConfigurationDlg _configDlg;

        // surfaces the appropriate Batch Processing Tool dialogue and sets its properties
        public static void OpenBatchTool(LicensedToolHostApplication hostApplication, object appObject)
            {
            // Nothing is opened without a host application object; the call returns silently
            // instead of failing.
            if (appObject == null) { return; }

            // A dialogue closed by the user is disposed but the field still holds it, so
            // IsDisposed is checked as well as null to allow a fresh one.
            if (_batchToolDlgDlg == null || _batchToolDlgDlg.IsDisposed)
                {
                _batchToolDlgDlg = new BatchToolDlg();
                // The handle is read from the active Word window; if appObject is not a Word
                // Application the cast yields null.
                _batchToolDlgDlg.ParentApplicationWindowHandle = JaldeNia.Office.Word.WordHelpers.GetActiveWordWindowHandle(appObject as Microsoft.Office.Interop.Word.Application);
                _batchToolDlgDlg.HostApplication = hostApplication;
                _batchToolDlgDlg.AppObject = appObject;
                _batchToolDlgDlg.Show();
                }

            // Reached for both a new and an already open dialogue, so a second request only brings
            // the existing one forward.
            _batchToolDlgDlg.BringToFront();
            }

        // surfaces the appropriate Author Anonymizer dialogue and sets its properties
        public static void OpenAuthorAnonymizerTool(object appObject)
            {
            if (appObject == null) { return; }

            // Same single-instance rule as the batch tool: reuse a live dialogue, replace a
            // disposed one.
            if (_authorAnonymizerToolDlg == null || _authorAnonymizerToolDlg.IsDisposed)
                {
                _authorAnonymizerToolDlg = new AuthorAnonymizerDlg();
                _authorAnonymizerToolDlg.ParentApplicationWindowHandle = JaldeNia.Office.Word.WordHelpers.GetActiveWordWindowHandle(appObject as Microsoft.Office.Interop.Word.Application);
                _authorAnonymizerToolDlg.AppObject = appObject;
                _authorAnonymizerToolDlg.Show();
                }

            _authorAnonymizerToolDlg.BringToFront();
            }

        public static void OpenOptionsWindow(object appObject, BuiltInShortcutManager builtInShortcutManager)
            {
            if (appObject == null) { return; }
            if (builtInShortcutManager == null) { return; }

            // Options dialogue is also single-instance; the shortcut manager passed on later calls
            // is ignored while one is open.
            if (_configDlg == null || _configDlg.IsDisposed)
                {
                _configDlg = new ConfigurationDlg(builtInShortcutManager);
                _configDlg.ParentApplicationWindowHandle = JaldeNia.Office.Word.WordHelpers.GetActiveWordWindowHandle(appObject as Microsoft.Office.Interop.Word.Application);
                _configDlg.Show();
                }

            _configDlg.BringToFront();
            }
        }
    } // namespace MinoVel
