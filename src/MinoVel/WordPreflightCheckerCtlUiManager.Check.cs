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

		// The document, scope and selection of the last check, which the show-list button lists again.
		private Document _checkedDocument;
		private WordDocumentExtendedScope _checkedScope;
		private int _checkedSelectionStart;
		private int _checkedSelectionEnd;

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
			_checkedDocument = AppObject.ActiveDocument;
			_checkedScope = analyzer.Scope;
			_checkedSelectionStart = AppObject.Selection.Start;
			_checkedSelectionEnd = AppObject.Selection.End;
			PfcDocumentContentReport report = analyzer.Analyze(_checkedDocument, AppObject.Selection, null);
			_ctl.ShowResults(profile, analyzer.FoundIssues, AppObject);
			foreach (PfcResultsListCtl list in _ctl.ResultLists)
			{
				list.ShowListButtonClicked += (sender, e) => RunGuarded(() => ShowList((PfcResultsListCtl)sender));
				if (report != null && GetDocumentWideIssues(report, list.CheckType, out int count) != null)
					list.SetFoundIssueCount(count);
			}
		}

		/// <summary>
		/// Lists each match of a document-wide check (hidden or highlighted text, optional hyphens)
		/// in its results list, found in the checked document and scope; a selection that changed
		/// since the check is refused with a prompt to select the same text again.
		/// </summary>
		private void ShowList(PfcResultsListCtl list)
		{
			if (_checkedScope == WordDocumentExtendedScope.Selection
				&& (AppObject.Selection.Start != _checkedSelectionStart || AppObject.Selection.End != _checkedSelectionEnd))
			{
				string prompt = (list.CheckType == PfcCheckType.HiddenText) ? Properties.Resources.PreflightChecker_Prompt_HiddenText_EnsureSameSelection
					: (list.CheckType == PfcCheckType.HighlightedText) ? Properties.Resources.PreflightChecker_Prompt_HighlightedText_EnsureSameSelection
					: Properties.Resources.PreflightChecker_Prompt_OptionalHyphens_EnsureSameSelection;
				MessageBox.Show(prompt, Properties.Resources.PreflightChecker_Caption);
				return;
			}
			var loader = new PfcDocumentMatchLoader(AppObject, WordHelpers.GetVersion(AppObject)) { CheckType = list.CheckType, Scope = _checkedScope };
			PfcDocumentContentReport report = loader.Analyze(_checkedDocument, AppObject.Selection, null);
			list.AddResults(GetDocumentWideIssues(report, list.CheckType, out int _));
		}

		/// <summary>
		/// A report's matches and count for a document-wide check; null and 0 for other checks.
		/// </summary>
		private static List<PfcMatchRecord> GetDocumentWideIssues(PfcDocumentContentReport report, PfcCheckType checkType, out int count)
		{
			switch (checkType)
			{
				case PfcCheckType.HiddenText:
					count = report.HiddenTextCount;
					return report.HiddenTextIssues;
				case PfcCheckType.HighlightedText:
					count = report.HighlightedTextCount;
					return report.HighlightedTextIssues;
				case PfcCheckType.OptionalHyphens:
					count = report.OptionalHyphenCount;
					return report.OptionalHyphenIssues;
				default:
					count = 0;
					return null;
			}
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
