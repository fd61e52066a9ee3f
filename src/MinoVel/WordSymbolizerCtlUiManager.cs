/*
 * Wires a symbolizer control's buttons to their actions and loads the control's first state. On
 * construction it hooks the refresh, edit-profile, manage-profiles and options events. It then
 * fills the control with the saved profiles, the language provider and two settings read from the
 * current user's registry key. The profile and options handlers share a busy flag, so a second
 * click while one of them is running returns at once. Each handler passes exceptions to
 * AppExceptionHandler. Options confirmed in their dialogue go to the control first and are then
 * written back to the same registry values they were loaded from.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using JaldeNia;
using JaldeNia.Common;
using JaldeNia.Registry;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Connects the symbolizer control to profile loading, its refresh button, the profile manager
    /// (SymbolizerRuleProfileDlg) and the options (WordSymbolizerCtlOptionDlg, kept under
    /// AppProperties.WordSymbolizerSettingsRegKeyPath).
    /// </summary>
    internal class WordSymbolizerCtlUiManager: MinoVel.IToolControlUiManager
    {
        /// <summary>
        /// Private so that a manager cannot be created without a control.
        /// </summary>
        private WordSymbolizerCtlUiManager()
        {
        }

        /// <summary>
        /// A null control throws before any event is hooked. The edit and manage buttons share one
        /// handler and are told apart by the flag the lambdas pass in. The events are hooked before
        /// the initial load runs.
        /// </summary>
        public WordSymbolizerCtlUiManager(WordSymbolizerCtl control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            _ctl = control;
            _ctl.RefreshButtonClick += OnRefreshButtonClick;
            _ctl.EditProfileButtonClick += (sender, e) => OnProfileButtonClick(true);
            _ctl.ManageProfilesButtonClick += (sender, e) => OnProfileButtonClick(false);
            _ctl.OptionsButtonClick += OnOptionsButtonClick;
            InitiallyLoadUi();
        }

        public Microsoft.Office.Interop.Word.Application AppObject
        {
            get;
            set;
        }

        public SaveFileDialog SaveFileDialog
        {
            get;
            set;
        }

        public OpenFileDialog OpenFileDialog
        {
            get;
            set;
        }

        public UserControl ManagedControl
        {
            get
            {
                return _ctl;
            }
        }

        /// <summary>
        /// All four steps sit in one try with an empty catch. If one throws, the steps after it are
        /// skipped and nothing is reported, so their order decides what is still loaded.
        /// </summary>
        private void InitiallyLoadUi()
        {
            try
            {
                _ctl.LanguageInfoProvider = AppHelpers.Languages;
                _ctl.Profiles = SymbolizerHelpers.GetAllProfiles();
                // Languages are stored as one comma-joined string. Empty entries are dropped, so a
                // missing value (empty by default) gives an empty list, and "a,,b" gives the two
                // items a and b.
                _ctl.DefaultDocumentLanguages = RegistryHelpers.GetStringValue(RegistryHive.CurrentUser, AppProperties.WordSymbolizerSettingsRegKeyPath,
                    DefaultDocumentLanguagesValueName, string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                // The stored integer is cast straight to the enum with no range check. When the
                // value is absent, SortNormal is used.
                _ctl.ResultAppearanceMode = (ResultAppearanceMode)RegistryHelpers.GetIntegerValue(RegistryHive.CurrentUser,
                    AppProperties.WordSymbolizerSettingsRegKeyPath, DefaultResultAppearanceModeValueName, (int)ResultAppearanceMode.SortNormal);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This handler does not check _ignoreEvents. Exceptions are passed to AppExceptionHandler.
        /// </summary>
        private void OnRefreshButtonClick(object sender, EventArgs eventArgs)
        {
            try
            {
                OnRefreshButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
        }

        private void OnRefreshButtonClickImpl()
        {
            _ctl.Profiles = SymbolizerHelpers.GetAllProfiles();
        }

        /// <summary>
        /// _ignoreEvents is set before the dialogue opens and cleared in finally, so it is reset
        /// even when the dialogue or the reload throws.
        /// </summary>
        private void OnProfileButtonClick(bool editSelected)
        {
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                _ignoreEvents = true;
                OnProfileButtonClickImpl(editSelected);
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
            finally
            {
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// Opens the profile manager, on the selected profile alone (OK saves and closes) when
        /// editing it. The dialogue saves the profiles itself and closes with OK either way, so the
        /// saved profiles are reloaded only when it made changes, keeping the selection by name.
        /// </summary>
        private void OnProfileButtonClickImpl(bool editSelected)
        {
            string selectedName = _ctl.SelectedProfileName;
            // The using block disposes the dialogue before the profiles are reloaded, and also on
            // the early return when nothing changed.
            using (var dlg = new SymbolizerRuleProfileDlg())
            {
                if (editSelected)
                {
                    dlg.ConfirmImmediately = true;
                    dlg.SetSelectedProfile(selectedName);
                }
                dlg.ShowDialog(_ctl);
                if (!dlg.ChangesMade)
                {
                    return;
                }
            }
            _ctl.Profiles = SymbolizerHelpers.GetAllProfiles();
            _ctl.SelectedProfileName = selectedName;
        }

        private void OnOptionsButtonClick(object sender, EventArgs eventArgs)
        {
            // Shares _ignoreEvents with the two profile buttons, so only one of these dialogues is
            // handled at a time.
            if (_ignoreEvents)
            {
                return;
            }

            try
            {
                _ignoreEvents = true;
                OnOptionsButtonClickImpl();
            }
            catch (Exception ex)
            {
                AppExceptionHandler.HandleException(ex);
            }
            finally
            {
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// Opens the pane's options; OK gives them to the control and saves them.
        /// </summary>
        private void OnOptionsButtonClickImpl()
        {
            // The dialogue starts from the control's current values. The values go back to the
            // control only on OK, and any other result leaves both the control and the registry
            // unchanged.
            using (var dlg = new WordSymbolizerCtlOptionDlg())
            {
                dlg.LanguageInfoProvider = AppHelpers.Languages;
                dlg.DefaultDocumentLanguages = _ctl.DefaultDocumentLanguages;
                dlg.DefaultResultAppearanceMode = _ctl.ResultAppearanceMode;
                if (dlg.ShowDialog(_ctl) != DialogResult.OK)
                {
                    return;
                }
                _ctl.DefaultDocumentLanguages = dlg.DefaultDocumentLanguages;
                _ctl.ResultAppearanceMode = dlg.DefaultResultAppearanceMode;
            }
            // Saves in the same forms that InitiallyLoadUi parses: languages as a comma-joined
            // string, for example a and b as "a,b", and the appearance mode as its integer value.
            // The values are read back from the control after the dialogue is disposed.
            RegistryHelpers.SaveStringValue(RegistryHive.CurrentUser, AppProperties.WordSymbolizerSettingsRegKeyPath,
                DefaultDocumentLanguagesValueName, string.Join(",", _ctl.DefaultDocumentLanguages));
            RegistryHelpers.SaveIntegerValue(RegistryHive.CurrentUser, AppProperties.WordSymbolizerSettingsRegKeyPath,
                DefaultResultAppearanceModeValueName, (int)_ctl.ResultAppearanceMode);
        }

        /// <summary>
        /// Registry value names under AppProperties.WordSymbolizerSettingsRegKeyPath. The load and
        /// save paths both use them.
        /// </summary>
        private const string DefaultDocumentLanguagesValueName = "DefaultDocumentLanguages";
        private const string DefaultResultAppearanceModeValueName = "DefaultResultAppearanceMode";

        private WordSymbolizerCtl _ctl;
        /// <summary>
        /// Busy flag shared by the profile and options handlers. It is set while a dialogue is
        /// being handled.
        /// </summary>
        private bool _ignoreEvents;
    }
}
