using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using JaldeNia;
using MinoVel.Properties;

namespace MinoVel
{
    /// <summary>
    /// Connects the symbolizer control to profile loading and to its refresh button.
    /// </summary>
    internal class WordSymbolizerCtlUiManager: MinoVel.IToolControlUiManager
    {
        /// <summary>
        /// Private so that the manager can only be built around a control.
        /// </summary>
        private WordSymbolizerCtlUiManager()
        {
        }

        public WordSymbolizerCtlUiManager(WordSymbolizerCtl control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            _ctl = control;
            _ctl.RefreshButtonClick += OnRefreshButtonClick;
            // Loads the profiles while still in the constructor; a failure there leaves the
            // control empty instead of breaking construction.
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

        private void InitiallyLoadUi()
        {
            try
            {
                _ctl.LanguageInfoProvider = AppHelpers.Languages;
                _ctl.Profiles = SymbolizerHelpers.GetAllProfiles();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event handlers pass errors to the application handler, so an exception never escapes
        /// into the event source.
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

        private WordSymbolizerCtl _ctl;
        private bool _ignoreEvents;
    }
}
