using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using Microsoft.Office.Interop.Word;

namespace MinoVel
{
	partial class WordPreflightCheckerCtlUiManager
	{
		/// <summary>
		/// The report of the last correction, or null.
		/// </summary>
		public string LastProcessingReport { get; private set; }

		/// <summary>
		/// Connects the check and correct buttons; the pane calls this once AppObject is set.
		/// </summary>
		public void ConnectCheckButtons()
		{
			_ctl.CheckButtonClick += (sender, e) => RunGuarded(CheckDocument);
			_ctl.CorrectButtonClick += (sender, e) => RunGuarded(() => { CorrectDocument(); ShowLastProcessingReport(); });
			_ctl.OptionsButtonClick += (sender, e) => RunGuarded(EditProfileOptions);
		}

		private static void RunGuarded(System.Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				AppExceptionHandler.HandleException(ex);
			}
		}

		/// <summary>
		/// Runs the selected profile's checks over the active document and lists the matches.
		/// </summary>
		public void CheckDocument()
		{
			PfcProfile profile = _ctl.SelectedProfile;
			if (profile == null)
			{
				MessageBox.Show(Properties.Resources.PreflightChecker_Message_NoProfileSelected, Properties.Resources.PreflightChecker_Caption);
				return;
			}
			var analyzer = new PfcDocumentAnalyzer(AppObject, WordHelpers.GetVersion(AppObject));
			analyzer.ConfigureFromProfile(profile);
			analyzer.Analyze(AppObject.ActiveDocument, AppObject.Selection, null);
			_ctl.ShowResults(profile, analyzer.FoundIssues);
		}

		/// <summary>
		/// Fixes the checked matches of every list (and the document-wide checks) and keeps the
		/// processor's report.
		/// </summary>
		public void CorrectDocument()
		{
			var scopes = new List<PfcMatchProcessorScope>();
			foreach (PfcResultsListCtl list in _ctl.ResultLists)
			{
				PfcMatchProcessorScope scope = list.GetProcessingScope();
				if (scope != null)
					scopes.Add(scope);
			}
			var processor = new PfcMatchProcessor(AppObject, WordHelpers.GetVersion(AppObject)) { ProcessingScopes = scopes };
			processor.Process(AppObject.ActiveDocument, WordDocumentExtendedScope.EntireDocument, AppObject.Selection, null, null, CancellationToken.None);
			LastProcessingReport = new PfcMatchProcessorReportGenerator().GetTextReport(processor);
			_ctl.ClearResults();
		}
	}
}
