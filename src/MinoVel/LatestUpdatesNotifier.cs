/*
 * Runs a single background check for a newer product version and, when a newer one exists, shows a
 * dialog through the caller's scheduler. CheckForUpdates decides from the registry, or from an
 * explicit request, whether to check. It then records that a check happened, saves the calling
 * thread's DPI awareness, and starts a task that waits Timeout milliseconds before querying. The
 * continuation restores the saved DPI context and shows the dialog, whose answer can write the
 * next allowed check date to the registry.
 */
using System;
using System.Globalization;
using Microsoft.Win32;
using System.Threading;
using System.Threading.Tasks;
using JaldeNia.Registry;
using JaldeNia.UI;
using JaldeNia.Version;

namespace MinoVel
    {
    internal class LatestUpdatesNotifier
        {
        /// <summary>
        /// Created lazily by Instance. The constructor is private, so every caller shares
        /// _updatesChecked and the saved DPI context.
        /// </summary>
        private static LatestUpdatesNotifier _instance;
        /// <summary>
        /// Set on the first CheckForUpdates call, whichever path it takes, so every later call
        /// finds no check allowed.
        /// </summary>
        private bool _updatesChecked;
        private const int DEF_TIMEOUT = 1000;
        private IntPtr _previousThreadDpiAwarenessCtx; // the context to set when we're done with the UI


        private LatestUpdatesNotifier()
            {
            }

        public static LatestUpdatesNotifier Instance
            {
            get
                {
                if (_instance == null)
                    {
                    _instance = new LatestUpdatesNotifier();
                    // The default wait before the version query is 1000 ms; zero or a negative
                    // value skips the wait.
                    _instance.Timeout = DEF_TIMEOUT;
                    }

                return _instance;
                }
            }

        public bool UpdatesAlreadyChecked
            { get { return _updatesChecked; } }

        public int Timeout { get; set; }

        public void CheckForUpdates(bool doNotCheckRegistry = false)
            {
            bool allowCheck;

            if (doNotCheckRegistry)
                {
                // An explicit request ignores the stored date but still runs only once. It also
                // deletes the stored date, so that date no longer holds back later automatic
                // checks.
                allowCheck = (!_updatesChecked);
                DeleteRegistryValue();
                }
            else
                allowCheck = IsAutomaticCheckAllowed();

            // Marked before the allow test, so even a refused check blocks every later call.
            _updatesChecked = true;

            if (!allowCheck) { return; }

            // IntPtr.Zero marks that no context was saved, in which case
            // RestoreThreadDpiAwarenessContextIfChanged does nothing.
            if (!DpiAwareness.TryGetThreadDpiAwarenessContext(out _previousThreadDpiAwarenessCtx))
                _previousThreadDpiAwarenessCtx = IntPtr.Zero;

            TaskScheduler uiThreadScheduler;
            if (SynchronizationContext.Current != null) // host application has a synchronization context
                { uiThreadScheduler = TaskScheduler.FromCurrentSynchronizationContext(); } // upon task continuation, it will restore the context that was current when the task was started;
            else // host application is single-threaded
                { uiThreadScheduler = TaskScheduler.Current; } // upon task continuation, it will call it on the context provided here, which is the default thread of the host app;

            // LongRunning hints that the blocking sleep and query should get their own thread
            // rather than hold a pool thread.
            var getUpdatesTask = new Task<VersionCheckResult>(() => GetLatestVersionAndUpdatesPaused(), TaskCreationOptions.LongRunning);
                // upon task completion, it will call the 'FinishGetVersionAndUpdates' method on the UI thread
                // it captures the current synchronization context (if none, uses the default scheduler)
            getUpdatesTask.ContinueWith(prevTask => FinishGetLatestVersionAndUpdates(prevTask), uiThreadScheduler);
                // do NOT touch the thread DPI awareness here (following tasks can be scheduled on host app's thread: don't set its DPI awareness to our value) !!
                // start the task
            getUpdatesTask.Start(TaskScheduler.Current);
            }

        public static bool IsAutomaticCheckAllowed()
            {
            // Returns false once any check has run on the shared instance. Otherwise, only a
            // stored date that has not yet passed blocks the check.
            if (Instance.UpdatesAlreadyChecked) { return false; }

            string checkDateString = RegistryHelpers.GetStringValue(
                RegistryHive.CurrentUser, "Software\\JaldeNia+\\General",
                "NextVersionCheckDate", "");

            if (!string.IsNullOrEmpty(checkDateString))
                {
                DateTime checkDate = ParseRegistryDate(checkDateString);
                // A current time earlier than or equal to the stored deadline blocks the check, so
                // a date saved as 23:59:59 of a day allows checks from the next day on.
                if (DateTime.Compare(DateTime.UtcNow, checkDate) <= 0) { return false; }
                }

            return true;
            }

        public static VersionCheckResult GetLatestVersionAndUpdates()
            {
            VersionChecker vc = new VersionChecker() { ProductId = "minovel",
                ProductVersion = GetCurrentProductVersion() };

            return vc.GetVersionInformation();
            }

        public static string GetCurrentProductVersion()
            { return AppHelpers.GetVersionString(); }

        public static void ShowDialog(VersionCheckResult latestVersionInfo, bool showDoNotCheckUpdatesControls)
            {
            // Switches the calling thread's DPI awareness for the dialogue; the continuation
            // restores the saved context after it returns.
            DpiAwareness.SetCorrectThreadDpiAwarenessContext();

            VersionCheckDlg dlg = new VersionCheckDlg();
            dlg.VersionCheckResult = latestVersionInfo;
            dlg.ShowDoNotCheckUpdatesControls = showDoNotCheckUpdatesControls;
            dlg.ShowDialog();

            // A date is stored only when the opt-out controls were shown, the dialog closed with
            // OK, and the chosen interval is not Never.
            if (showDoNotCheckUpdatesControls && dlg.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                var doNotCheckInterval = dlg.NextCheckInterval;
                if (doNotCheckInterval != VersionCheckInterval.Never)
                    {
                    DateTime nextCheckDate = GetNextCheckDate(doNotCheckInterval);
                    // Uses the universal sortable format with the invariant culture, which is the
                    // format ParseRegistryDate expects.
                    string nextCheckDateString = nextCheckDate.ToString("u", System.Globalization.CultureInfo.InvariantCulture);

                    RegistryHelpers.SaveStringValue(
                        RegistryHive.CurrentUser, "Software\\JaldeNia+\\General",
                        "NextVersionCheckDate", nextCheckDateString);
                    }
                }

            // Disposed explicitly because a form shown with ShowDialog is not disposed when it
            // closes.
            dlg.Dispose();
            }

        #region Helper methods

        private VersionCheckResult GetLatestVersionAndUpdatesPaused()
            {
            // Runs on the background task, so the sleep delays only the query and not the caller.
            if (Timeout > 0) { Thread.Sleep(Timeout); }

            return GetLatestVersionAndUpdates();
            }

        private void FinishGetLatestVersionAndUpdates(Task<VersionCheckResult> previousTask)
            {
            // Restoring first returns the thread to the context saved in CheckForUpdates before
            // any of the early exits below.
            RestoreThreadDpiAwarenessContextIfChanged();

            if (previousTask.IsFaulted)
                { // Check for exception scenario
                // Faulted, cancelled and null results all end without showing a dialog.
                previousTask.Exception.Flatten();
                return;
                }

            if (previousTask.IsCanceled) { return; }

            if (previousTask.Result == null) { return; }

            VersionCheckResult latestVersionInfo = previousTask.Result;

            // The dialog appears only when the comparison is negative; zero or a positive value
            // returns without showing anything.
            int compResult = VersionComparer.CompareVersions(GetCurrentProductVersion(), latestVersionInfo.LatestProductVersion);
            if (compResult >= 0) { return; } // no new updates for this product

            ShowDialog(latestVersionInfo, true);
            // ShowDialog switched the thread's DPI awareness, so the saved context is restored
            // again.
            RestoreThreadDpiAwarenessContextIfChanged();
            }

        private void RestoreThreadDpiAwarenessContextIfChanged()
            {
            if (_previousThreadDpiAwarenessCtx == IntPtr.Zero) { return; }

            IntPtr curCtx;
            // Sets the context only when the current one can be read and differs from the saved
            // one.
            if (DpiAwareness.TryGetThreadDpiAwarenessContext(out curCtx) &&
                !DpiAwareness.IsDpiAwarenessContextsEqual(curCtx, _previousThreadDpiAwarenessCtx))
                { DpiAwareness.SetThreadDpiAwarenessContext(_previousThreadDpiAwarenessCtx); }
            }

        private static DateTime ParseRegistryDate(string dateString)
            {
            DateTime date;
            if (DateTime.TryParseExact(dateString, "u", CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) { return date; }

            // if failed, set to yesterday, so automatic check will be allowed next time
            DateTime yesterday = DateTime.UtcNow.AddDays(-1.0);
            // For example, an unreadable value yields 23:59:59 UTC of the previous day. That time
            // has already passed, so IsAutomaticCheckAllowed lets the check run.
            return new DateTime(yesterday.Year, yesterday.Month, yesterday.Day, 23, 59, 59, DateTimeKind.Utc);
            }

        private static DateTime GetNextCheckDate(VersionCheckInterval interval)
            {
            DateTime date;
            if (interval == VersionCheckInterval.Week) { date = DateTime.UtcNow.AddDays(7); }
            else if (interval == VersionCheckInterval.Month) { date = DateTime.UtcNow.AddMonths(1); }
            else { date = DateTime.UtcNow.AddDays(1); } // check tomorrow

            // The time is moved to 23:59:59 UTC of the target day: Week adds 7 days, Month adds
            // one calendar month, and any other value adds one day.
            return new DateTime(date.Year, date.Month, date.Day, 23, 59, 59, DateTimeKind.Utc);
            }

        private void DeleteRegistryValue()
            {
            // Opens the 64-bit registry view explicitly. Any exception while opening the subkey or
            // deleting the value is swallowed, and the subkey is closed in finally.
            using (RegistryKey currUser = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry64))
                {
                RegistryKey settingsKey = null;
                try
                    {
                    settingsKey = currUser.OpenSubKey("Software\\JaldeNia+\\General");
                    if (settingsKey != null)
                        { RegistryHelpers.DeleteValue(settingsKey, "NextVersionCheckDate"); }
                    }
                catch (Exception)
                    { // just ignore
                    }
                finally
                    {
                    if (settingsKey != null) { settingsKey.Close(); }
                    }
                }
            }
        #endregion
        }
    } // namespace MinoVel
