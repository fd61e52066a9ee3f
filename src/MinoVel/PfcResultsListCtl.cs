using System.Collections.Generic;
using System.Windows.Forms;
using TenTec.Windows.iGridLib;

namespace MinoVel
{
	/// <summary>
	/// One check's results list in the preflight pane: a check box (the match record in its
	/// AuxValue) and the match's description per row.
	/// </summary>
	internal class PfcResultsListCtl : PfcResultsListCtlBase
	{
		private readonly iGrid _grid = new iGrid { Dock = DockStyle.Fill };
		private readonly PfcCheckType _checkType;
		private readonly object _parameters;

		public PfcResultsListCtl(PfcCheckType checkType, object parameters)
		{
			_checkType = checkType;
			_parameters = parameters;
			Controls.Add(_grid);
		}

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
			_resultsGridInitialized = true;
		}

		protected override void SetMatchInGridRow(PfcMatchRecord match, iGRow row)
		{
			row.Cells[COL_INDEX_CORRECT].Value = !(match.Match is PfcMatchBase matchBase) || matchBase.Certainty >= MINIMUM_CHECKED_MATCH_CERTAINTY;
			row.Cells[COL_INDEX_CORRECT].AuxValue = match;
			row.Cells[1].Value = GetTooltipText((match.Match as PfcMatchBase)?.Description);
		}

		public override void AddResults(List<PfcMatchRecord> resultList, string document = null)
		{
			FillMatchesList(_grid, resultList);
			// A list without matches shows only its header; the base's height rule would give it the
			// full 250 pixels and push the lists with matches out of sight.
			Height = _hasResults ? CalculateRequiredGridHeight(_grid) : _grid.Header.Height + 4;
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
