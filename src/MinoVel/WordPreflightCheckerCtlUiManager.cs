/*
 * Connects the preflight checker control to profile loading. The constructor subscribes to the
 * control's refresh button and then fills its profile list once; each refresh click loads the list
 * again from PfcHelpers. A failure during the first load is swallowed, while a failure on refresh
 * is passed to AppExceptionHandler.
 */
#region ================== NAMESPACES

using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using JaldeNia.Globalization;
using JaldeNia.Office;
using JaldeNia.UI;
using MinoVel.Properties;

#endregion

namespace MinoVel
{
	/// <summary>
	/// Manages handling and display logic for PreflightCheckerCtl.
	/// </summary>
	partial class WordPreflightCheckerCtlUiManager : IToolControlUiManager
	{
	#region ================== FIELDS

		private WordPreflightCheckerCtl _ctl;
		private bool _ignoreEvents;

	#endregion

	#region ================== CONSTRUCTION

		private WordPreflightCheckerCtlUiManager()
		{
			// prevent unintentional use of default ctor
		}

		public WordPreflightCheckerCtlUiManager(WordPreflightCheckerCtl control)
		{
			if (control == null) throw new ArgumentNullException("control");

			_ctl = control;
			_ctl.RefreshButtonClick += OnRefreshButtonClick;

			// Runs after the handler is attached, so the control is subscribed even if this first
			// load fails.
			InitiallyLoadUi();
		}

	#endregion

	#region ================== PROPERTIES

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
			get { return _ctl; }
		}

	#endregion

	#region ================== METHODS

		private void InitiallyLoadUi()
		{
			try
			{
				// Any exception is ignored, leaving the control with whatever Profiles it already
				// had.
				_ctl.Profiles = PfcHelpers.GetAllProfiles();
			}
			catch(Exception)
			{
			}
		}

		private void OnRefreshButtonClick(object sender, EventArgs eventArgs)
		{
			// Keeps exceptions out of the control's event dispatch by sending them to the
			// application handler.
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
			_ctl.Profiles = PfcHelpers.GetAllProfiles();
		}

	#endregion
	}
}
