/*
 * Decides whether a licensed tool may be used, and remembers which tools have been approved.
 * Validate returns true straight away for a tool that needs no license or is already remembered.
 * Otherwise it tries a silent check against the stored system ID, and if that fails it shows a
 * license checker dialog, which may lead on to a registration or trial dialog. Approved tools are
 * stored by RegisterValidatedTool, and Invalidate or InvalidateAllTools clears them so the next
 * Validate call checks again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JaldeNia.Utils;

namespace MinoVel {
    /// <summary>
    /// A singleton class that validates licenses.
    /// </summary>
    internal class LicenseValidator {
        #region Fields

        private static LicenseValidator _instance;
        /// <summary>
        /// Null until the first approval or InvalidateAllTools. Keys ignore case, so ids that
        /// differ only in case share one entry.
        /// </summary>
        private Dictionary<string, LicensedToolBase> _validatedTools;
        /// <summary>
        /// The silent check in Validate runs only when this is neither null nor empty.
        /// </summary>
        private string _systemId;
        #endregion

        #region Constructors

        /// <summary>
        /// Private, so the only instance is the one Instance creates on first access.
        /// </summary>
        private LicenseValidator() { }

        #endregion

        #region Properties

        /// <summary>
        /// Provides access to the only <see cref="LicenseValidator"/> instance.
        /// </summary>
        public static LicenseValidator Instance {
            get {
                if (_instance == null) _instance = new LicenseValidator();
                return _instance;
            }
        }

        /// <summary>
        /// Gets or sets the SystemId to use for subsequent license verifications.
        /// </summary>
        public string SystemId { get { return _systemId ?? string.Empty; } set { _systemId = value; } }
        #endregion

        #region Public Methods

        /// <summary>
        /// Validates a tool - to the extent possible (some tools don't need or have additional validation).
        /// </summary>
        /// <param name="tool">The tool to validate.</param>
        /// <returns>True if the license is validated or isn't needed; false otherwise.</returns>
        public bool Validate(LicensedToolBase tool) {
            if (tool == null) throw new ArgumentNullException("tool");
            if (!tool.RequiresLicense) return true;
            // A remembered approval skips every later check until Invalidate or InvalidateAllTools
            // removes it.
            if (_validatedTools != null && _validatedTools.ContainsKey(tool.Id)) return true;
            // Any result other than OK falls through to the dialog.
            if (!string.IsNullOrEmpty(_systemId)) {
                // see if license is valid already
                if (JaldeNia.Licensing.LicensingHelpers.CheckLicenseInfo(tool, _systemId) ==
                    JaldeNia.Licensing.LicenseInfoCheckResult.OK) return true;
            }
            var licenseCheckerDlg = new LicenseCheckerDlg { Tool = tool };
            licenseCheckerDlg.ShowDialog();
            // Status and trial date are read before Dispose, and the date is later passed to
            // TrialBox.
            var newStatus = licenseCheckerDlg.Status;
            var expirationDate = licenseCheckerDlg.TrialExpirationDate;
            licenseCheckerDlg.Dispose();
            switch (newStatus) {
                case LicenseCheckerStatus.LicenseOk:
                    RegisterValidatedTool(tool);
                    return true;
                case LicenseCheckerStatus.Cancel:
                case LicenseCheckerStatus.NoAction:
                    return false;
                case LicenseCheckerStatus.ShowRegistrationDialogue:
                    using (var registerBox = new RegisterBox()) {
                        registerBox.ShowDialog();
                        var result = registerBox.DialogResult;
                        var status = registerBox.Status;
                        registerBox.Dispose();
                        // Approval needs both an OK dialog result and a successful registration.
                        if (result != DialogResult.OK || status != RegistrationDialogStatus.RegistrationSuccessful) return false;
                        RegisterValidatedTool(tool);
                        return true;
                    }
                case LicenseCheckerStatus.ShowTrialDialogue:
                    using (var trialBox = new TrialBox(expirationDate, tool)) {
                        trialBox.ShowDialog();
                        var status = trialBox.Status;
                        var result = trialBox.DialogResult;
                        trialBox.Dispose();
                        // A successful registration approves the tool whatever the dialog result
                        // was.
                        if (status == TrialDialogStatus.RegistrationSuccessful) {
                            RegisterValidatedTool(tool);
                            return true;
                        }
                        // Otherwise an OK result approves the tool unless the status is Cancel or
                        // NoAction.
                        if (result != DialogResult.OK || status == TrialDialogStatus.Cancel || status == TrialDialogStatus.NoAction) return false;
                        RegisterValidatedTool(tool);
                        return true;
                    }
                // Any status not handled above denies the tool.
                default:
                    return false;
            }
        }
        public void Invalidate(LicensedToolBase tool) {
            if (_validatedTools == null) return;
            // Ids that are not remembered are ignored.
            if (_validatedTools.ContainsKey(tool.Id)) _validatedTools.Remove(tool.Id);
        }

        public void InvalidateAllTools() {
            // Replaces the cache with an empty dictionary using the same case-insensitive
            // comparer, rather than leaving it null.
            _validatedTools = new Dictionary<string, LicensedToolBase>(StringComparer.OrdinalIgnoreCase);
        }

        #endregion

        #region Private Methods

        private void RegisterValidatedTool(LicensedToolBase tool) {
            if (tool == null) throw new ArgumentNullException("tool");
            if (_validatedTools == null) _validatedTools = new Dictionary<string, LicensedToolBase>(StringComparer.OrdinalIgnoreCase);
            // The indexer overwrites any entry with the same id, so registering a tool twice is
            // harmless.
            _validatedTools[tool.Id] = tool;
        }
        #endregion
    }
}
