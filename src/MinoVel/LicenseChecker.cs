using System;
using System.Windows.Forms;
using System.Net;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using JaldeNia.Licensing;
using JaldeNia.Logging;
using JaldeNia.UI;

namespace MinoVel
{
    /// <summary>
    /// Provides functionality for activating a license or starting a trial for a licensed add-in or utility.
    /// This form is strictly intended to be shown modally (via ShowDialog()); if shown modeless, this can cause
    /// unexpected errors when an exception occurred (due to missing labels for status displaying etc.).
    /// </summary>
    internal class LicenseChecker : Form
    {
        private LicenseCheckerStatus _status;
        private LicensedToolBase _tool;
        private bool _showRetryButton;
        private bool _showExitAppButton;
        private TaskScheduler _uiTaskScheduler;
        private TaskScheduler _newThreadScheduler;
        private IntPtr _previousThreadDpiAwarenessCtx;
        private string _obtainedSystemId;

        private const int HORIZ_DISTANCE_FROM_LOGO = 8;
        private const int VERT_DISTANCE_FROM_LOGO = 16;
        private const int LABEL_VERTICAL_DISTANCE = 3;
        private const int DISTANCE_FROM_CONTAINERBORDER_Y = 8;

        private const int SERVER_CALL_INTERVAL = 500;

        private System.ComponentModel.IContainer components;
        private PictureBox picLogo;
        private Label lblAppVersion;
        private Label lblAppTitle;
        private Label lblCopyright;
        private Label lblStatus;
        private Button btnRetry;
        private Button btnCancel;
        private System.Windows.Forms.Timer timer1;

        /// <summary>
        /// Stores details of a tool's license that the license checker needs to produce.
        /// </summary>
        private class LicenseDetails
        {
            /// <summary>
            /// The validated hardware system identifier.
            /// </summary>
            public string SystemId;

            /// <summary>
            /// Validated product identifier (may be different from the tool ID shown in UI, e.g. because of budget versions etc.).
            /// </summary>
            public string ProductId;

            /// <summary>
            /// The license trial expiration date. Must be validated before use by calling LicensingHelpers.ValidateServerTrialInfo().
            /// </summary>
            public string TrialExpirationDate;

            /// <summary>
            /// The license trial code - the trial code must correspond to the system ID and trial expiration date.
            /// To ensure the trial code is valid, call LicensingHelpers.ValidateServerTrialInfo() before using it.
            /// </summary>
            public string TrialCode;
        }

        /// <summary>
        /// Information about a license that is being reactivated.
        /// </summary>
        private class LicenseReactivationInfo
        {
            /// <summary>
            /// The validated internal tool ID, for which to activate the license on a new system.
            /// </summary>
            public string ProductId { get; set; }

            public DeactivationResult DeactivationResult { get; set; }

            public Exception DeactivationException { get; set; }

            public ActivationResult ActivationResult { get; set; }

            public Exception ActivationException { get; set; }

            public LocalLicenseInfo LocalLicenseInfo { get; set; }
        }

        /// <summary>
        /// Information about license reactivation.
        /// </summary>
        private class LicensesReactivationResult
        {
            public List<LicenseReactivationInfo> ReactivatedLicenses { get; set; }

            public LicensingException Exception { get; set; }

            public ReactivationResult Status { get; set; }
        }

        /// <summary>
        /// Result of reactivating one or more licenses.
        /// </summary>
        private enum ReactivationResult
        {
            /// <summary>
            /// Activation of a Full license failed.
            /// </summary>
            Fail = 0,

            /// <summary>
            /// Activation of a Full license was successful.
            /// </summary>
            SuccessFullLicense,

            /// <summary>
            /// Activation of all licenses that were deactivated was successful.
            /// This result can be returned by ReactivateLicenses() only if there is no Full license found.
            /// </summary>
            SuccessAllLicenses,

            /// <summary>
            /// A network error has occurred while reactivating licenses.
            /// </summary>
            ErrorWebException,

            /// <summary>
            /// No licenses suitable for re-activation (e.g. valid Full license or valid
            /// tool license) were found.
            /// </summary>
            NoApplicableLicensesFound,

            /// <summary>
            /// License deactivation had not succeeded for any license.
            /// </summary>
            ErrorNoLicensesDeactivated
        }

        /// <summary>
        /// Result of deactivating a license.
        /// </summary>
        private enum DeactivationResult
        {
            None,

            /// <summary>
            /// License deactivation failed.
            /// </summary>
            Fail,

            /// <summary>
            /// License deactivation was successful.
            /// </summary>
            Success,

            /// <summary>
            /// License deactivation failed because the license is not activated.
            /// </summary>
            NotActivated
        }

        /// <summary>
        /// Result of activating a license.
        /// </summary>
        private enum ActivationResult
        {
            None,
            Fail,
            Success
        }

        #region Constructor

        /// <summary>
        /// Creates a new instance of LicenseChecker dialogue and localizes language-specific UI elements.
        /// This form is strictly intended to be shown modally (via ShowDialog()); if shown modeless, this can cause
        /// unexpected errors when an exception occurred (due to missing labels for status displaying etc.).
        /// </summary>
        public LicenseChecker()
        {
            InitializeComponent();

            // The check is tied to Shown, so it runs only when the form is displayed and, as
            // stated above, is meant for ShowDialog().
            Shown += OnFormShown;

            // The buttons stay hidden until a failure or cancellation calls
            // ShowRetryExitButtons().
            btnRetry.Visible = btnCancel.Visible = false;

            SetFonts();
            LocalizeUi();
            LayoutControls();
        }

        #endregion

        #region Public data members

        /// <summary>
        /// Tool object for which to create a valid license.
        /// This property must be set before prompting for license check via ShowDialog().
        /// </summary>
        public LicensedToolBase Tool
        {
            get { return _tool; }
            set
            {
                // Null is rejected here, but leaving the property unset is caught only later in
                // ProcessObtainedSystemId().
                if (value == null)
                    throw new ArgumentNullException("value");

                _tool = value;
            }
        }

        /// <summary>
        /// Status of license check (valid, trial period etc.).
        /// </summary>
        public LicenseCheckerStatus Status
        {
            get { return _status; }
            internal set { _status = value; }
        }

        /// <summary>
        /// When Status is LicenseCheckerStatus.ShowTrialDialogue, this property contains trial expiration date.
        /// </summary>
        public string TrialExpirationDate { get; internal set; }

        #endregion

        #region UI methods

        /// <summary>
        /// This method contains the logic of startng the license check process.
        /// </summary>
        private void StartLicenseCheck()
        {
            lblStatus.Text = string.Empty;
            // The layout is recomputed only if the buttons were shown, which shrinks the form back
            // to the status line.
            if (_showRetryButton || _showExitAppButton)
            {
                _showRetryButton = _showExitAppButton = false;
                btnRetry.Visible = _showRetryButton;
                btnCancel.Visible = _showExitAppButton;
                LayoutControls();
            }

            lblStatus.Text = string.Format(MinoVel.Properties.Resources.LicenseCheck_Status_CheckingLicense, "JaldeNia+ v.2");

            // The DPI awareness context is re-saved on each attempt so that it can be restored once the background task completes.
            if (!DpiAwareness.TryGetThreadDpiAwarenessContext(out _previousThreadDpiAwarenessCtx))
                _previousThreadDpiAwarenessCtx = IntPtr.Zero;

            Task<string> currentTask;
            string existingSystemId;

            // This is cleared before each attempt so that a retry never reuses a system ID from an
            // earlier attempt that failed.
            _obtainedSystemId = null;

            // Continuations are bound to the current synchronization context, so that FinishGetSystemId() and the following
            // methods run on the UI thread after the long-running task has finished.
            _uiTaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            // The task is started on the scheduler that is current at this point. Together with
            // LongRunning, the blocking licensing calls run off the UI thread whenever this is the
            // default scheduler.
            _newThreadScheduler = TaskScheduler.Current;

            // A system ID cached in the LicenseValidator singleton skips the background lookup and
            // continues synchronously on the UI thread.
            existingSystemId = LicenseValidator.Instance.SystemId;
            if (string.IsNullOrEmpty(existingSystemId))
            {
                currentTask = new Task<string>(LicensingHelpers.GetSystemId, TaskCreationOptions.LongRunning);
                currentTask.ContinueWith(FinishGetSystemId, _uiTaskScheduler);
                currentTask.Start(_newThreadScheduler);
            }
            else
            {
                // LicenseValidator already has a validated system ID value.
                ProcessObtainedSystemId(existingSystemId);
            }
        }

        private void ProcessObtainedSystemId(string systemId)
        {
            _obtainedSystemId = systemId;

            if (_tool == null)
            {
                // Tool must be set before ShowDialog(). Without it the check stops here and only a
                // retry or cancel remains.
                DisplayTroubleshootingDialogueAndButtons(new LicensingException("The validated tool must be specified."),
                    MinoVel.Properties.Resources.Troubleshooter_Title_TrialVerification,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Checking tool", _obtainedSystemId);
                return;
            }

            var validationResult = LicensingHelpers.CheckLicenseInfo(_tool, systemId);
            if (validationResult == LicenseInfoCheckResult.OK)
            {
                // The system ID is persisted only after the license check succeeds for this ID.
                LicensingHelpers.SaveRegistrySystemIdMultiple(_tool, systemId);
                Status = LicenseCheckerStatus.LicenseOk;
                DialogResult = DialogResult.OK;
            }
            else if (validationResult == LicenseInfoCheckResult.WrongLicenseActivationCode)
            {
                // The activation code does not match this system; try re-activating the licenses.
                lblStatus.Text = MinoVel.Properties.Resources.LicenseCheck_Status_ReactivatingLicense;

                // Re-save the thread's DPI awareness context before starting the background task.
                if (!DpiAwareness.TryGetThreadDpiAwarenessContext(out _previousThreadDpiAwarenessCtx))
                    _previousThreadDpiAwarenessCtx = IntPtr.Zero;

                var currentTask = new Task<LicensesReactivationResult>(() => ReactivateLicenses(systemId), TaskCreationOptions.LongRunning);
                currentTask.ContinueWith(FinishReactivateLicenses, _uiTaskScheduler);
                currentTask.Start(_newThreadScheduler);
            }
            else
            {
                // Any check result other than OK or a wrong activation code falls back to the
                // trial check.
                CheckTrialVersion();
            }
        }

        private void CheckTrialVersion()
        {
            lblStatus.Text = MinoVel.Properties.Resources.LicenseCheck_Status_CheckingTrial;

            var licenseDetails = new LicenseDetails();

            // The trial is always requested for the individual-tool product ID of _tool, whatever
            // licenses are installed.
            licenseDetails.ProductId = LicensingHelpers.GetInternalProductId(LicenseType.IndividualTool, _tool);
            licenseDetails.SystemId = _obtainedSystemId;

            string expirationDate = null;
            string trialCode = null;
            // Trial information stored in the registry is used only if it validates against the
            // current system and product IDs. Otherwise a new trial is requested from the server.
            if (LicensingHelpers.GetRegistryTrialInfoExt(_tool, out expirationDate, out trialCode))
            {
                licenseDetails.TrialExpirationDate = expirationDate;
                licenseDetails.TrialCode = trialCode;
                if (LicensingHelpers.ValidateServerTrialInfo(
                    LicensingHelpers.ConstructTrialInfo(licenseDetails.SystemId, licenseDetails.ProductId, licenseDetails.TrialExpirationDate, licenseDetails.TrialCode)))
                {
                    Status = LicenseCheckerStatus.ShowTrialDialogue;
                    TrialExpirationDate = licenseDetails.TrialExpirationDate;
                    DialogResult = DialogResult.OK;
                    return;
                }
            }

            lblStatus.Text = string.Format(MinoVel.Properties.Resources.LicenseCheck_Status_StartingTrial, "JaldeNia+ v.2");

            // Re-save the thread's DPI awareness context before starting the background task.
            if (!DpiAwareness.TryGetThreadDpiAwarenessContext(out _previousThreadDpiAwarenessCtx))
                _previousThreadDpiAwarenessCtx = IntPtr.Zero;

            var serverRetrievalTask = new Task<LicenseDetails>(() => ObtainServerTrialInfo(licenseDetails), TaskCreationOptions.LongRunning);
            serverRetrievalTask.ContinueWith(FinishObtainServerTrialInfo, _uiTaskScheduler);
            serverRetrievalTask.Start(_newThreadScheduler);
        }

        /// <summary>
        /// This method processes the result of getting the system ID.
        /// If the system ID was retrieved successfully, the method stores it and continues the license check.
        /// Otherwise it shows the troubleshooting dialogue and the retry and cancel buttons.
        /// </summary>
        private void FinishGetSystemId(Task<string> previousTask)
        {
            RestoreThreadDpiAwarenessContextIfChanged();

            if (previousTask.IsFaulted)
            {
                AggregateException agg = previousTask.Exception.Flatten();
                DisplayTroubleshootingDialogueAndButtons(agg, MinoVel.Properties.Resources.Troubleshooter_Title,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Obtaining system ID", "");
                return;
            }

            if (previousTask.IsCanceled)
            {
                ShowRetryExitButtons();
                return;
            }

            // A completed task with a null result is reported like a failure so that the user can
            // retry.
            if (previousTask.Result == null)
            {
                DisplayTroubleshootingDialogueAndButtons(new LicensingException("GetSystemId returned null"), MinoVel.Properties.Resources.Troubleshooter_Title,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Obtaining system ID", "");
                return;
            }

            var systemId = previousTask.Result;
            // Only a non-empty ID is cached in LicenseValidator. An empty ID still goes on to the
            // license check, where it will not match any license.
            if (!string.IsNullOrEmpty(systemId))
                LicenseValidator.Instance.SystemId = systemId;
            ProcessObtainedSystemId(systemId);
        }

        /// <summary>
        /// This method restores the previous thread DPI awareness context if the current awareness context has changed.
        /// </summary>
        private void RestoreThreadDpiAwarenessContextIfChanged()
        {
            IntPtr curContext;
            // Zero means the context could not be read before the task started, so there is
            // nothing to restore.
            if (_previousThreadDpiAwarenessCtx == IntPtr.Zero)
                return;

            if (DpiAwareness.TryGetThreadDpiAwarenessContext(out curContext) && !DpiAwareness.IsDpiAwarenessContextsEqual(curContext, _previousThreadDpiAwarenessCtx))
                DpiAwareness.SetThreadDpiAwarenessContext(_previousThreadDpiAwarenessCtx);
        }

        /// <summary>
        /// Asks the licensing server for the trial information and stores the obtained trial expiration date and trial code
        /// in the supplied license details object.
        /// </summary>
        private LicenseDetails ObtainServerTrialInfo(LicenseDetails licenseDetails)
        {
            if (licenseDetails == null)
                throw new ArgumentNullException("licenseDetails");

            ServerTrialInfo info = LicensingHelpers.GetServerTrialInfo(licenseDetails.SystemId, licenseDetails.ProductId);
            // A null reply from the server leaves both trial fields empty.
            // FinishObtainServerTrialInfo treats that as incomplete information.
            if (info != null)
            {
                licenseDetails.TrialExpirationDate = info.TrialExpirationDate;
                licenseDetails.TrialCode = info.TrialCode;
            }

            return licenseDetails;
        }

        private void FinishObtainServerTrialInfo(Task<LicenseDetails> previousTask)
        {
            RestoreThreadDpiAwarenessContextIfChanged();

            if (previousTask.IsFaulted)
            {
                AggregateException agg = previousTask.Exception.Flatten();
                DisplayTroubleshootingDialogueAndButtons(agg,
                    MinoVel.Properties.Resources.Troubleshooter_Title,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Obtaining trial information", _obtainedSystemId);
                return;
            }

            if (previousTask.IsCanceled)
            {
                ShowRetryExitButtons();
                return;
            }

            // The continuation also runs when the task faults or is cancelled, so each of those
            // cases is handled before Result is read.
            if (previousTask.Result == null)
            {
                DisplayTroubleshootingDialogueAndButtons(new LicensingException("ObtainServerTrialInfo returned null"),
                    MinoVel.Properties.Resources.Troubleshooter_Title_TrialVerification,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Checking trial information", _obtainedSystemId);
                return;
            }

            var licenseDetails = previousTask.Result;

            // A missing code or date is reported as an error before validation is attempted.
            if (string.IsNullOrEmpty(licenseDetails.TrialCode) || string.IsNullOrEmpty(licenseDetails.TrialExpirationDate))
            {
                // The server returned no or incomplete trial information.
                DisplayTroubleshootingDialogueAndButtons(new LicensingException("Incomplete or no information returned from trial activation server"),
                    MinoVel.Properties.Resources.Troubleshooter_Title_TrialVerification,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Checking trial information", _obtainedSystemId);
            }
            else
            {
                if (LicensingHelpers.ValidateServerTrialInfo(
                            LicensingHelpers.ConstructTrialInfo(licenseDetails.SystemId, licenseDetails.ProductId, licenseDetails.TrialExpirationDate, licenseDetails.TrialCode)))
                {
                    // Trial information from the server is saved to the registry only after it
                    // validates, so the next start can use it without contacting the server.
                    LicensingHelpers.SaveRegistryTrialInfo(_tool, licenseDetails.TrialExpirationDate, licenseDetails.TrialCode);
                    Status = LicenseCheckerStatus.ShowTrialDialogue;
                    TrialExpirationDate = licenseDetails.TrialExpirationDate;
                    DialogResult = DialogResult.OK;
                    return;
                }

                DisplayTroubleshootingDialogueAndButtons(new LicensingException(MinoVel.Properties.Resources.LicenseCheck_Error_InvalidTrialCode),
                    MinoVel.Properties.Resources.Troubleshooter_Title_TrialVerification,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Checking trial information", _obtainedSystemId);
            }
        }

        /// <summary>
        /// Performs actions required for reactivatiion of licenses on a new system.
        /// </summary>
        /// <param name="newSystemId">The identifier of the newly obtained system, for which to reactivate licenses.</param>
        private LicensesReactivationResult ReactivateLicenses(string newSystemId)
        {
            // An empty ID is rejected too, even though the exception type names null only.
            if (string.IsNullOrEmpty(newSystemId))
                throw new ArgumentNullException("newSystemId");

            // Find the valid licenses whose activation code does not match the current system,
            // deactivate them on the server and activate them again for the new system ID.

            var result = new LicensesReactivationResult() { Status = ReactivationResult.Fail };
            var reactivatedLicenses = new List<LicenseReactivationInfo>();
            result.ReactivatedLicenses = reactivatedLicenses;

            foreach (var l in LicensingHelpers.GetAllLicenses())
            {
                if (l.IsValid)
                {
                    string productId = LicensingHelpers.GetInternalProductId(l.LicenseType, l.Tool);
                    // Only valid licenses whose activation code fails to match the new system ID
                    // are collected. Licenses that already match are left alone.
                    if (LicensingHelpers.CheckLicenseInfo(l, productId, newSystemId) == LicenseInfoCheckResult.WrongLicenseActivationCode)
                    {
                        reactivatedLicenses.Add(new LicenseReactivationInfo() { LocalLicenseInfo = l, ProductId = productId });
                    }
                }
            }

            // This status sends the caller on to the trial check instead of showing an error.
            if (reactivatedLicenses.Count == 0)
            {
                LogWriter.Instance.WriteToLog("Reactivating licenses: no licenses need re-activation.", LogLevel.Notification);
                result.Exception = new LicensingException("No valid licenses that require reactivation were found.");
                result.Status = ReactivationResult.NoApplicableLicensesFound;
                return result;
            }

            int deactivatedLicensesCount = 0;
            int fullLicenseIndex = -1;
            int i;
            for (i = 0; i < reactivatedLicenses.Count; i++)
            {
                LicenseReactivationInfo l = reactivatedLicenses[i];

                // The delay applies between server calls only, so the first deactivation is sent
                // without waiting. With n licenses the added wait is (n - 1) × 500 ms, plus one
                // more 500 ms before activation.
                if (i > 0)
                    // We delay calling next server method to wait for the result of deactivating previous license to travel to the server (and get complete)
                    Thread.Sleep(SERVER_CALL_INTERVAL);

                LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: deactivating license {0}...", i), LogLevel.Notification);

                try
                {
                    // If the license's system ID was not saved, the new system ID is used for deactivation.
                    bool deactivationResult = LicensingHelpers.DeactivateFromServer(l.LocalLicenseInfo.LicenseName, l.ProductId, string.IsNullOrEmpty(l.LocalLicenseInfo.SystemId) ? newSystemId : l.LocalLicenseInfo.SystemId);
                    LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: deactivation result for license {0} = {1}", i, deactivationResult), LogLevel.Notification);

                    // We record result but don't stop deactivating other licenses until the command to deactivate all licenses
                    // has been sent to the server.
                    l.DeactivationResult = deactivationResult ? DeactivationResult.Success : DeactivationResult.Fail;
                    if (deactivationResult)
                    {
                        // The local license code is removed as soon as the server confirms
                        // deactivation. It is written back only if a later activation succeeds.
                        LicensingHelpers.DeleteRegistryLicenseCodeExt(l.LocalLicenseInfo.LicenseType, l.LocalLicenseInfo.Tool);
                        deactivatedLicensesCount++;
                        // If several Full licenses are deactivated, the last one in the list is
                        // the one that gets reactivated.
                        if (l.LocalLicenseInfo.LicenseType == LicenseType.Full)
                            fullLicenseIndex = i;
                    }
                }
                catch (DeactivationException e)
                {
                    LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: deactivation error for license {0} = {1}", i, e.Code), LogLevel.Notification);
                    // A license the server reports as not activated is recorded separately from a
                    // failure. It is still skipped during activation and does not count towards
                    // deactivatedLicensesCount.
                    if (e.Code == DeactivationErrorCode.NotActivated)
                        l.DeactivationResult = DeactivationResult.NotActivated;
                    else
                    {
                        l.DeactivationException = e;
                        l.DeactivationResult = DeactivationResult.Fail;
                    }
                }
            }

            // Activation is attempted only for licenses that were deactivated. If none succeeded,
            // nothing changes on the server for the new system ID.
            if (deactivatedLicensesCount == 0)
            {
                LogWriter.Instance.WriteToLog("Reactivating licenses: no licenses could be deactivated.", LogLevel.Notification);
                result.Exception = new LicensingException("Your previously activated licenses could not be deactivated.");
                result.Status = ReactivationResult.ErrorNoLicensesDeactivated;
                return result;
            }

            // We delay calling next server method to wait for the result of deactivating previous license to travel to the server (and get complete)
            Thread.Sleep(SERVER_CALL_INTERVAL);

            LogWriter.Instance.WriteToLog("Reactivating licenses: activating licenses...", LogLevel.Notification);

            // A deactivated Full license takes priority. Other licenses that were deactivated in
            // the same pass are not activated again here, and their registry license codes have
            // already been deleted.
            if (fullLicenseIndex >= 0)
            {
                // If a Full license was deactivated, only the Full license is activated again.
                LicenseReactivationInfo l = reactivatedLicenses[fullLicenseIndex];
                LogWriter.Instance.WriteToLog("Reactivating licenses: activating Full License...", LogLevel.Notification);

                try
                {
                    ServerActivationInfo actInfo02 = LicensingHelpers.GetServerActivationInfo(l.LocalLicenseInfo.LicenseName, l.ProductId, newSystemId);
                    if (actInfo02 != null && LicensingHelpers.ValidateServerActivationInfo(actInfo02))
                    {
                        LogWriter.Instance.WriteToLog("Reactivating licenses: full license - activation code was obtained from server and successfully validated.", LogLevel.Notification);
                        l.ActivationResult = ActivationResult.Success;
                        l.LocalLicenseInfo.LicenseActivationCode = actInfo02.ActivationCode;
                        // The activation code is updated in memory first, and then the whole
                        // license record is written back with it.
                        LicensingHelpers.SaveRegistryLicenseInfoExt(l.LocalLicenseInfo.LicenseType, l.LocalLicenseInfo.Tool, l.LocalLicenseInfo.LicenseName, l.LocalLicenseInfo.LicenseCode, l.LocalLicenseInfo.LicenseActivationCode);
                        result.Status = ReactivationResult.SuccessFullLicense;
                        LicensingHelpers.SaveRegistrySystemId(newSystemId, l.LocalLicenseInfo.LicenseType, l.LocalLicenseInfo.Tool);
                    }
                    else
                    {
                        LogWriter.Instance.WriteToLog("Reactivating licenses: full license - activation code obtained from server is NULL or invalid.", LogLevel.Notification);
                        l.ActivationResult = ActivationResult.Fail;
                        l.ActivationException = new LicensingException("Activation code obtained from the licensing server is invalid.");
                        result.Exception = new LicensingException("The full license was not re-activated because the activation code obtained from the licensing server is invalid.");
                        result.Status = ReactivationResult.Fail;
                    }
                }
                catch (ActivationException e)
                {
                    LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: full license - ActivationException code '{0}'", e.Code), LogLevel.Notification);
                    l.ActivationException = e;
                    l.ActivationResult = ActivationResult.Fail;
                }
            }
            else
            {
                // No Full License found for reactivation: only individual tools were found for reactivation.
                int activatedLicensesNumber = 0;
                int totalReactivationLicensesNumber = 0;
                int index = -1;
                LogWriter.Instance.WriteToLog("Reactivating licenses: activating all licenses...", LogLevel.Notification);

                foreach (var l in reactivatedLicenses)
                {
                    index++;
                    LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: activating license {0}...", index), LogLevel.Notification);
                    // Both Fail and NotActivated are skipped, so only licenses confirmed as
                    // deactivated are counted in the total.
                    if (l.DeactivationException != null ||
                        l.DeactivationResult == DeactivationResult.Fail ||
                        l.DeactivationResult == DeactivationResult.NotActivated)
                    {
                        LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: skipping license {0} because it could not be deactivated.", index), LogLevel.Notification);
                        continue;
                    }

                    totalReactivationLicensesNumber++;

                    try
                    {
                        ServerActivationInfo actInfo02 = LicensingHelpers.GetServerActivationInfo(l.LocalLicenseInfo.LicenseName, l.ProductId, newSystemId);
                        if (actInfo02 != null && LicensingHelpers.ValidateServerActivationInfo(actInfo02))
                        {
                            LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: license {0} - activation code was obtained from server and successfully validated.", index), LogLevel.Notification);
                            l.ActivationResult = ActivationResult.Success;
                            l.LocalLicenseInfo.LicenseActivationCode = actInfo02.ActivationCode;
                            LicensingHelpers.SaveRegistryLicenseInfoExt(l.LocalLicenseInfo.LicenseType, l.LocalLicenseInfo.Tool, l.LocalLicenseInfo.LicenseName, l.LocalLicenseInfo.LicenseCode, l.LocalLicenseInfo.LicenseActivationCode);
                            LicensingHelpers.SaveRegistrySystemId(newSystemId, l.LocalLicenseInfo.LicenseType, l.LocalLicenseInfo.Tool);
                            activatedLicensesNumber++;
                        }
                        else
                        {
                            LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: license {0} - activation code obtained from server is NULL or invalid.", index), LogLevel.Notification);
                            l.ActivationResult = ActivationResult.Fail;
                            l.ActivationException = new LicensingException("Activation code obtained from the licensing server is invalid.");
                        }
                    }
                    catch (ActivationException e)
                    {
                        LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: license {0} - ActivationException code '{1}'", index, e.Code), LogLevel.Notification);
                        l.ActivationException = e;
                        l.ActivationResult = ActivationResult.Fail;
                    }
                }

                // When every deactivated license is skipped, both counters stay at 0 and the
                // status becomes SuccessAllLicenses. A partial result (for example 1 of 2
                // activated) leaves the initial status of Fail.
                if (activatedLicensesNumber == totalReactivationLicensesNumber)
                {
                    result.Status = ReactivationResult.SuccessAllLicenses;
                    LogWriter.Instance.WriteToLog("Reactivating licenses: all licenses successfully reactivated.", LogLevel.Notification);
                }
                else
                    LogWriter.Instance.WriteToLog(string.Format("Reactivating licenses: some licenses could not be reactivated (activated = {0}, total = {1}).", activatedLicensesNumber, totalReactivationLicensesNumber), LogLevel.Notification);
            }

            return result;
        }

        /// <summary>
        /// This method processes the result of license re-activation on the user's system.
        /// If the reactivation succeeded, the method sets the result to LicenseOk and closes the license check dialogue.
        /// Otherwise it informs the user about the error, shows the retry and cancel buttons and checks the trial version.
        /// </summary>
        private void FinishReactivateLicenses(Task<LicensesReactivationResult> previousTask)
        {
            RestoreThreadDpiAwarenessContextIfChanged();

            if (previousTask.IsFaulted)
            {
                AggregateException agg = previousTask.Exception.Flatten();
                DisplayTroubleshootingDialogueAndButtons(agg,
                    MinoVel.Properties.Resources.Troubleshooter_Title,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Reactivating licenses", _obtainedSystemId);
                return;
            }

            if (previousTask.IsCanceled)
            {
                ShowRetryExitButtons();
                return;
            }

            var result = previousTask.Result;
            // ReactivateLicenses() always returns an object, so this guards only against a change
            // in that contract.
            if (result == null)
            {
                DisplayTroubleshootingDialogueAndButtons(new LicensingException("ReactivateLicenses returned null"),
                    MinoVel.Properties.Resources.Troubleshooter_Title_LicenseReactivation,
                    MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                    "Reactivating licenses", _obtainedSystemId);
                return;
            }

            // Only these two statuses count as success. ErrorWebException, Fail and
            // ErrorNoLicensesDeactivated all take the troubleshooting path below.
            if (result.Status == ReactivationResult.SuccessAllLicenses || result.Status == ReactivationResult.SuccessFullLicense)
            {
                Status = LicenseCheckerStatus.LicenseOk;
                DialogResult = DialogResult.OK;
                return;
            }

            // No licenses needing reactivation is not an error. The trial check follows without
            // any dialogue.
            if (result.Status == ReactivationResult.NoApplicableLicensesFound)
            {
                // No licenses found that need reactivation.
                CheckTrialVersion();
                return;
            }

            DisplayTroubleshootingDialogueAndButtons(new LicensingException(MinoVel.Properties.Resources.LicenseCheck_Error_ReactivationFail,
                result.Exception ?? new LicensingException(string.Format("License reactivation attempt finished with the following status: {0}", result.Status))),
                MinoVel.Properties.Resources.Troubleshooter_Title_LicenseReactivation,
                MinoVel.Properties.Resources.Troubleshooter_Instructions_LicenseCheck,
                "Reactivating licenses", _obtainedSystemId);

            // A failed reactivation does not end the check. After the user closes the
            // troubleshooting dialogue, the trial check still runs, so the retry and cancel
            // buttons may already be visible while the trial status is being set.
            CheckTrialVersion();
        }

        /// <summary>
        /// This method shows an error dialogue with troubleshooting instructions to let the user take action to remedy the error.
        /// It also makes the license check dialogue show "Check again" and "Cancel" buttons.
        /// </summary>
        /// <param name="ex">Exception to process</param>
        /// <param name="dialogueTitle">Dialogue window title.</param>
        /// <param name="instructionsTemplate">Template for text of instructions.</param>
        /// <param name="context">Code execution context in which the exception was thrown.</param>
        /// <param name="systemId">System identifier to show in the troubleshooting dialogue.</param>
        private void DisplayTroubleshootingDialogueAndButtons(Exception ex, string dialogueTitle, string instructionsTemplate, string context, string systemId = "")
        {
            if (ex == null)
                throw new ArgumentNullException("ex");
            if (string.IsNullOrEmpty(dialogueTitle))
                throw new ArgumentNullException("dialogueTitle");
            if (string.IsNullOrEmpty(instructionsTemplate))
                throw new ArgumentNullException("instructionsTemplate");
            if (string.IsNullOrEmpty(context))
                throw new ArgumentNullException("context");

            lblStatus.Text = string.Empty;

            // Only a timeout that is the direct inner exception gets the short message box.
            // Exceptions passed in as an AggregateException are checked one level deep only.
            WebException webEx = ex.InnerException as WebException;
            if (webEx != null && webEx.Status == WebExceptionStatus.Timeout)
            {
                MessageBox.Show(MinoVel.Properties.Resources.Licensing_Error_ServerTimeout,
                                MinoVel.Properties.Resources.AppTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
            else
            {
                DialogLicenseException dle = new DialogLicenseException();
                dle.Text = dialogueTitle;
                dle.InstructionsTemplate = instructionsTemplate;
                dle.Exception = ex;
                dle.Context = context;
                dle.SystemId = systemId;
                // The troubleshooting dialogue is modal, so the retry and cancel buttons appear
                // only after the user closes it.
                dle.ShowDialog();
                dle.Dispose();
            }

            ShowRetryExitButtons();
        }

        /// <summary>
        /// This method change UI state to show "Check Again" and "Cancel" buttons.
        /// </summary>
        private void ShowRetryExitButtons()
        {
            btnRetry.Text = MinoVel.Properties.Resources.LicenseCheck_Button_Retry;
            btnCancel.Text = MinoVel.Properties.Resources.LicenseCheck_Button_Cancel;
            // The flags are kept together with the visibility because LayoutControls() reads the
            // flags, not Visible, to decide which buttons take space.
            _showRetryButton = _showExitAppButton = true;

            btnRetry.Visible = btnCancel.Visible = true;
            LayoutControls();
        }

        /// <summary>
        /// This function sets the fonts for those UI elements that need to have different font size.
        /// </summary>
        private void SetFonts()
        {
            // The title font is bold at twice the form's font size, so the title measures larger
            // before LayoutControls() positions the labels beneath it.
            lblAppTitle.Font = new Font(Font.FontFamily, Font.Size * 2f, FontStyle.Bold);
        }

        /// <summary>
        /// This method localizes those UI elements whose text has to be set from the resource file.
        /// </summary>
        private void LocalizeUi()
        {
            Text = MinoVel.Properties.Resources.LicenseCheck_Title;
            lblAppTitle.Text = MinoVel.Properties.Resources.AppTitle;
            lblAppVersion.Text = string.Format(MinoVel.Properties.Resources.AboutBox_VersionTemplate, AppHelpers.GetVersionString());

            int currentYear = DateTime.Now.Year;
            // The range is built only once the current year has passed 2017. For example, in 2020
            // the text is "2017–2020".
            string yearTemplate = (currentYear > 2017) ? string.Format("2017–{0}", currentYear) : "2017";
            lblCopyright.Text = string.Format(MinoVel.Properties.Resources.AboutBox_CopyrightTemplate, yearTemplate);
        }

        /// <summary>
        /// This method manually sets the positions of the form's controls and resizes the form.
        /// </summary>
        private void LayoutControls()
        {
            // The width limit uses VERT_DISTANCE_FROM_LOGO (16) as right padding. With the
            // designer sizes this gives 449 − 143 − 16 = 290 pixels for the title and version
            // labels.
            Size textLabelSizeLimit = new Size(ClientSize.Width - picLogo.Right - VERT_DISTANCE_FROM_LOGO, 0);
            lblAppTitle.MaximumSize = textLabelSizeLimit;
            lblAppVersion.MaximumSize = textLabelSizeLimit;

            lblAppTitle.Location = new Point(picLogo.Right + HORIZ_DISTANCE_FROM_LOGO, picLogo.Top);
            lblAppVersion.Location = new Point(lblAppTitle.Left, lblAppTitle.Bottom + lblAppTitle.Margin.Bottom + lblAppVersion.Margin.Top + LABEL_VERTICAL_DISTANCE);

            lblStatus.Left = picLogo.Left;
            ControlLayoutHelpers.OffsetDownFromControlEdge(lblStatus, picLogo, VERT_DISTANCE_FROM_LOGO);
            lblCopyright.Left = ClientSize.Width - HORIZ_DISTANCE_FROM_LOGO - lblCopyright.Width;
            lblCopyright.Top = lblStatus.Top;

            ControlLayoutHelpers.SetMaximumWidth(lblStatus, lblCopyright.Left - VERT_DISTANCE_FROM_LOGO);

            // Arrange buttons vertically below the status label; determine the bottom border of the dialogue depending on the visibility of the Check Again and Close buttons.

            Control lastVisibleControl = lblStatus;
            // The status label is filled with a long placeholder line only while the layout runs,
            // so that the auto-sized label takes its full measured height and the buttons and the
            // form's bottom edge are placed below that height rather than below an empty label.
            // The text is cleared again at the end of this method, so callers that set a status
            // must do so after calling LayoutControls().
            lblStatus.Text = "xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx xxx";
            
            if (_showRetryButton)
            {
                ControlLayoutHelpers.OffsetDownFromControlEdge(btnRetry, lastVisibleControl, LABEL_VERTICAL_DISTANCE);
                lastVisibleControl = btnRetry;
            }
            if (_showExitAppButton)
            {
                ControlLayoutHelpers.OffsetDownFromControlEdge(btnCancel, lastVisibleControl, LABEL_VERTICAL_DISTANCE);
                lastVisibleControl = btnCancel;
            }

            ControlLayoutHelpers.ResizeContainerVerticallyToFitControl(this, lastVisibleControl, DISTANCE_FROM_CONTAINERBORDER_Y);

            lblStatus.Text = "";
        }

        /// <summary>
        /// This method initates the license check procedure.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            // The license check is started by the timer after the form has been shown.
            timer1.Interval = SERVER_CALL_INTERVAL;
            timer1.Enabled = true;
            timer1.Start();
        }

        /// <summary>
        /// This method initates the license check procedure when the 500-ms timer is elapsed.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            // The timer is stopped first so that a slow synchronous check cannot be re-entered by
            // a later tick.
            timer1.Stop();
            timer1.Enabled = false;

            try
            {
                StartLicenseCheck();
            }
            catch (Exception ex)
            {
                // Exceptions thrown on the UI thread before any task starts are routed here
                // instead of leaving the event handler.
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// This method restarts the license check process (e.g. useful when we need to retry obtaining system ID, check the licensing server for license info etc.).
        /// </summary>
        private void OnRetryButtonClick(object sender, EventArgs e)
        {
            try
            {
                StartLicenseCheck();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        /// <summary>
        /// This method terminates the license check process in progress and closes the licnense checking dialogue.
        /// </summary>
        private void OnExitButtonClick(object sender, EventArgs e)
        {
            try
            {
                Status = LicenseCheckerStatus.Cancel;
                // Cancel also closes with DialogResult.OK. Callers must read Status (Cancel here)
                // to tell the outcomes apart.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.picLogo = new PictureBox();
            this.lblAppVersion = new Label();
            this.lblAppTitle = new Label();
            this.lblCopyright = new Label();
            this.lblStatus = new Label();
            this.btnRetry = new Button();
            this.btnCancel = new Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // picLogo
            // 
            this.picLogo.Image = MinoVel.Properties.Resources.jaldenia_130x120;
            this.picLogo.Location = new Point(13, 13);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new Size(130, 120);
            this.picLogo.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picLogo.TabIndex = 1;
            this.picLogo.TabStop = false;
            // 
            // lblAppVersion
            // 
            this.lblAppVersion.AutoSize = true;
            this.lblAppVersion.Location = new Point(153, 38);
            this.lblAppVersion.Name = "lblAppVersion";
            this.lblAppVersion.Size = new Size(71, 20);
            this.lblAppVersion.TabIndex = 3;
            this.lblAppVersion.Text = "Version: ";
            // 
            // lblAppTitle
            // 
            this.lblAppTitle.AutoSize = true;
            this.lblAppTitle.Location = new Point(153, 13);
            this.lblAppTitle.Name = "lblAppTitle";
            this.lblAppTitle.Size = new Size(116, 20);
            this.lblAppTitle.TabIndex = 2;
            this.lblAppTitle.Text = "Application title";
            // 
            // lblCopyright
            // 
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Location = new Point(220, 159);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new Size(220, 20);
            this.lblCopyright.TabIndex = 4;
            this.lblCopyright.Text = "© Example Author, 2017-now";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new Point(11, 159);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(56, 20);
            this.lblStatus.TabIndex = 5;
            this.lblStatus.Text = "Status";
            // 
            // btnRetry
            // 
            this.btnRetry.BackColor = SystemColors.ButtonFace;
            this.btnRetry.Location = new Point(13, 188);
            this.btnRetry.Name = "btnRetry";
            this.btnRetry.Size = new Size(427, 40);
            this.btnRetry.TabIndex = 6;
            this.btnRetry.Text = "Check license again";
            this.btnRetry.UseVisualStyleBackColor = false;
            this.btnRetry.Click += new EventHandler(this.OnRetryButtonClick);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = SystemColors.ButtonFace;
            this.btnCancel.Location = new Point(13, 234);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(427, 40);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.OnExitButtonClick);
            // 
            // timer1
            // 
            this.timer1.Tick += new EventHandler(this.OnTimerTick);
            // 
            // LicenseChecker
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.ClientSize = new Size(449, 287);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnRetry);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblAppVersion);
            this.Controls.Add(this.lblAppTitle);
            this.Controls.Add(this.picLogo);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseChecker";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "LicenseChecker";
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
