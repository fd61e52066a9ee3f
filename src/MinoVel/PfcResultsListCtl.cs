using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using TenTec.Windows.iGridLib;

namespace MinoVel
{
	/// <summary>
	/// One check's results list in the preflight pane: a check box (the match record in its
	/// AuxValue) and the match's description per row; clicking a row selects its match in the
	/// document. The lists of the document-wide checks (hidden and highlighted text, optional
	/// hyphens) show their count and a show-list button; the paragraph-variation list shows each
	/// paragraph's formatted preview (with its tooltip) and text.
	/// </summary>
	internal class PfcResultsListCtl : PfcResultsListCtlBase
	{
		private readonly iGrid _grid = new iGrid { Dock = DockStyle.Fill };
		private readonly PfcCheckType _checkType;
		private readonly object _parameters;
		private readonly FlowLayoutPanel _pnlShowList;
		private readonly Label _lblCount = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
		private int _foundIssueCount;

		public PfcResultsListCtl(PfcCheckType checkType, object parameters)
		{
			_checkType = checkType;
			_parameters = parameters;
			Controls.Add(_grid);
			// Clicking a match selects it in the document (hidden text is shown to select it).
			_grid.CellClick += (sender, e) =>
			{
				if (e.RowIndex >= 0)
					WordHelpers.ScrollToRangeAndSelect(AppHelpers.WordApp, GetMatch(_grid.Rows[e.RowIndex])?.Match.WorkingRange, _checkType == PfcCheckType.HiddenText);
			};
			string[] texts = GetShowListTexts(checkType);
			if (texts != null)
			{
				var btnShowList = new Button { Text = texts[0], AutoSize = true };
				btnShowList.Click += (sender, e) => OnShowListButtonClicked();
				new ToolTip().SetToolTip(btnShowList, texts[1]);
				_pnlShowList = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
				_pnlShowList.Controls.Add(_lblCount);
				_pnlShowList.Controls.Add(btnShowList);
				Controls.Add(_pnlShowList);
				SetFoundIssueCount(0);
			}
		}

		/// <summary>
		/// The show-list button's text, its tooltip and the count template of a document-wide
		/// check; null for the other checks.
		/// </summary>
		private static string[] GetShowListTexts(PfcCheckType checkType)
		{
			switch (checkType)
			{
				case PfcCheckType.HiddenText:
					return new[] { Properties.Resources.PreflightChecker_Settings_HiddenText_ShowList, Properties.Resources.PreFlightChecker_Results_HiddenText_ClickToView, Properties.Resources.PreFlightChecker_Results_HiddenText_ResultCount };
				case PfcCheckType.HighlightedText:
					return new[] { Properties.Resources.PreflightChecker_Settings_HighlightedText_ShowList, Properties.Resources.PreFlightChecker_Results_HighlightedText_ClickToView, Properties.Resources.PreFlightChecker_Results_HighlightedText_ResultCount };
				case PfcCheckType.OptionalHyphens:
					return new[] { Properties.Resources.PreflightChecker_Settings_OptionalHyphens_ShowList, Properties.Resources.PreFlightChecker_Results_OptionalHyphens_ClickToView, Properties.Resources.PreFlightChecker_Results_OptionalHyphens_ResultCount };
				default:
					return null;
			}
		}

		/// <summary>
		/// Shows the number of passages a document-wide check counted.
		/// </summary>
		public override void SetFoundIssueCount(int count)
		{
			_foundIssueCount = count;
			_lblCount.Text = string.Format(GetShowListTexts(_checkType)[2], count);
		}

		public override int GetFoundIssueCount() { return _foundIssueCount; }

		protected override void InitializeResultsGrid()
		{
			if (_resultsGridInitialized)
				return;
			SetCommonGridParameters(_grid);
			// The header names the list's check, so each list can be told apart in the pane.
			iGCol correct = _grid.Cols.Add("correct", Properties.Resources.PreflightChecker_ResultsGridHeader_Correct);
			correct.CellStyle = new iGCellStyle(true) { Type = iGCellType.Check, ImageAlign = iGContentAlignment.MiddleCenter, ReadOnly = iGBool.False, SingleClickEdit = iGBool.True };
			correct.Width = 60;
			_grid.Cols.Add("description", PfcHelpers.GetCheckTypeDescription(_checkType)).Width = 220;
			if (_checkType == PfcCheckType.ParagraphFormatVariations)
			{
				iGCol preview = _grid.Cols.Add("preview", Properties.Resources.PreflightChecker_ResultsGridHeader_Preview);
				preview.Tag = PfcVarParaGridPreviewDisplayManager.CELL_TAG;
				preview.Width = 220;
				_grid.Cols.Add("paratext", Properties.Resources.PreflightChecker_ResultsGridHeader_ParaText).Width = 220;
				new PfcVarParaGridPreviewDisplayManager { MatchColumnIndex = COL_INDEX_CORRECT, Font = _grid.Font }.Attach(_grid);
				new PfcVarParaToolTipManager(preview.Index, 500).Attach(_grid);
			}
			_resultsGridInitialized = true;
		}

		protected override void SetMatchInGridRow(PfcMatchRecord match, iGRow row)
		{
			row.Cells[COL_INDEX_CORRECT].Value = !(match.Match is PfcMatchBase matchBase) || matchBase.Certainty >= MINIMUM_CHECKED_MATCH_CERTAINTY;
			row.Cells[COL_INDEX_CORRECT].AuxValue = match;
			row.Cells[1].Value = GetTooltipText((match.Match as PfcMatchBase)?.Description);
			if (match.Match is PfcMatchVarPara varPara)
				row.Cells[3].Value = GetTooltipText(string.Concat(varPara.Runs.Select(run => run.Text)));
		}

		public override void AddResults(List<PfcMatchRecord> resultList, string document = null)
		{
			FillMatchesList(_grid, resultList);
			if (_checkType == PfcCheckType.ParagraphFormatVariations)
				_grid.Cols[1].Text = string.Format(Properties.Resources.PreFlightChecker_Results_VarParas_Title_Tpl, _grid.Rows.Count);
			// A list without matches shows only its header; the base's height rule would give it the
			// full 250 pixels and push the lists with matches out of sight. The paragraph-variation
			// list's columns are wider than the pane: its scroll bar is left room below the header.
			int emptyHeight = _grid.Header.Height + 4 + (_checkType == PfcCheckType.ParagraphFormatVariations ? SystemInformation.HorizontalScrollBarHeight : 0);
			Height = (_hasResults ? CalculateRequiredGridHeight(_grid) : emptyHeight) + (_pnlShowList?.Height ?? 0);
		}

		public override void ClearResults() { ClearMatchesList(_grid); }

		public override void ReleaseComObjects() { ReleaseComObjects(_grid); }

		public override bool HasResults => _hasResults;

		public override PfcCheckType CheckType => _checkType;

		public override bool HasCheckedItems => GetCheckedMatches().Count > 0;

		/// <summary>
		/// The checked matches with their default option; document-wide checks (hidden and
		/// highlighted text, optional hyphens) give a scope even without listed matches.
		/// </summary>
		public override PfcMatchProcessorScope GetProcessingScope()
		{
			var matches = GetCheckedMatches();
			if (matches.Count == 0 && PfcHelpers.IsNormalProcessableMatch(_checkType))
				return null;
			return new PfcMatchProcessorScope(_checkType, matches, _parameters);
		}

		private List<PfcMatchRecordProcessingInfo> GetCheckedMatches()
		{
			var matches = new List<PfcMatchRecordProcessingInfo>();
			foreach (iGRow row in _grid.Rows)
			{
				PfcMatchRecord match = GetMatch(row);
				if (match != null && GetMatchUpdateSetting(row))
					matches.Add(new PfcMatchRecordProcessingInfo { MatchRecord = match, ModificationOption = match.Match.DefaultModificationOption.Type });
			}
			return matches;
		}
	}
}
