using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JaldeNia.Office.Word;
using JaldeNia.Strings;
using JaldeNia.UI;
using TenTec.Windows.iGridLib;
using Word = Microsoft.Office.Interop.Word;

namespace MinoVel
{
	/// <summary>
	/// One check's results list in the preflight pane: a check box (the match record in its
	/// AuxValue; unticked when the check's parameters say DefaultUncheckAll), the match's
	/// description (its whole text as tooltip), the found text, what Correct makes of it and the
	/// row's action per row; clicking a row selects its match (a paragraph variation its
	/// paragraph) in the document; the base's popup menu and Space tick rows. Where the matches
	/// offer more than one option, the Action box sets them for the whole list (Individual keeps
	/// each row's own); where an option highlights, the highlight colour box sets the colour
	/// Correct uses. The lists of the document-wide checks (hidden and highlighted text, optional
	/// hyphens) show their count and a show-list button, and report without check boxes what the
	/// check's action does to the whole document; the paragraph-variation list shows each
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
		private readonly Word.Application _app;
		private readonly bool _documentWide;
		private readonly bool _defaultUncheckAll;
		private readonly PropertyInfo _highlightColorProperty;
		private readonly FlowLayoutPanel _pnlAction = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false, Visible = false };
		private readonly ComboBox _cboAction = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 220 };
		private readonly FlowLayoutPanel _pnlHighlightColor = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, WrapContents = false, Visible = false };
		private readonly WordColorPickerComboBox _cboHighlightColor = new WordColorPickerComboBox { Width = 160 };
		private bool _showActionControl;
		private bool _ignoreEvents;
		private int _colFoundText = -1, _colChange = -1, _colAction;

		public PfcResultsListCtl(PfcCheckType checkType, object parameters, Word.Application app)
		{
			_checkType = checkType;
			_parameters = parameters;
			_app = app;
			_documentWide = GetShowListTexts(checkType) != null;
			_defaultUncheckAll = parameters?.GetType().GetProperty("DefaultUncheckAll")?.GetValue(parameters) as bool? == true;
			_highlightColorProperty = parameters?.GetType().GetProperty("HighlightColor");
			SetHighlightColorValue(_cboHighlightColor, _highlightColorProperty?.GetValue(parameters));
			Controls.Add(_grid);
			// Clicking a match selects it in the document (hidden text is shown to select it).
			_grid.CellClick += (sender, e) =>
			{
				if (e.RowIndex >= 0)
					SelectInDocument(GetMatch(_grid.Rows[e.RowIndex])?.Match);
			};
			_grid.RequestCellToolTipText += (sender, e) =>
			{
				if (e.ColIndex == 1)
					e.Text = _grid.Rows[e.RowIndex].Cells[1].Value as string;
			};
			_grid.AfterCommitEdit += (sender, e) =>
			{
				if (e.ColIndex == _colAction)
					OnRowActionChanged(_grid.Rows[e.RowIndex]);
			};
			// The document-wide lists have no check boxes to tick.
			if (!_documentWide)
			{
				var menu = new ContextMenuStrip();
				menu.Opening += (sender, e) => e.Cancel = !ConfigureResultsGridPopupMenu(menu, _grid);
				menu.ItemClicked += (sender, e) => OnResultsGridMenuItemClickedImpl(sender, _grid, e);
				_grid.ContextMenuStrip = menu;
				_grid.KeyDown += (sender, e) => OnResultsGridKeyDownImpl(_grid, e);
				// The grid ticks a check-box cell on Space without raising KeyDown, so the row of
				// an earlier Space is forgotten once its KeyUp has toggled it.
				_grid.KeyUp += (sender, e) => { OnResultsGridKeyUpImpl(e); _keyDownCurrentRow = null; };
			}
			_cboAction.SelectedIndexChanged += (sender, e) =>
			{
				if (!_ignoreEvents)
					OnListActionChanged();
			};
			_pnlAction.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = Properties.Resources.PreFlightChecker_Results_General_Action });
			_pnlAction.Controls.Add(_cboAction);
			_pnlHighlightColor.Controls.Add(new Label { AutoSize = true, Anchor = AnchorStyles.Left, Text = Properties.Resources.PreFlightChecker_Results_General_HighlightColor });
			_pnlHighlightColor.Controls.Add(_cboHighlightColor);
			Controls.Add(_pnlHighlightColor);
			Controls.Add(_pnlAction);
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
			// Only the check boxes and the action drop-downs are edited.
			_grid.DefaultCol.CellStyle.ReadOnly = iGBool.True;
			// The header names the list's check, so each list can be told apart in the pane.
			iGCol correct = _grid.Cols.Add("correct", Properties.Resources.PreflightChecker_ResultsGridHeader_Correct);
			correct.CellStyle = new iGCellStyle(true) { Type = iGCellType.Check, ImageAlign = iGContentAlignment.MiddleCenter, ReadOnly = iGBool.False, SingleClickEdit = iGBool.True };
			// A document-wide list hides it; its width is the least, as Mono's grid still counts a
			// hidden column's width when it scrolls (a 60-pixel one kept the last columns out of reach).
			correct.Width = _documentWide ? 0 : 60;
			correct.Visible = !_documentWide;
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
			else
			{
				_colFoundText = _grid.Cols.Add("foundtext", Properties.Resources.PreflightChecker_ResultsGridHeader_FoundText).Index;
				_grid.Cols[_colFoundText].Width = 120;
				if (!_documentWide)
				{
					_colChange = _grid.Cols.Add("change", Properties.Resources.PreflightChecker_ResultsGridHeader_Change).Index;
					_grid.Cols[_colChange].Width = 120;
				}
			}
			_colAction = _grid.Cols.Add("action", Properties.Resources.PreflightChecker_ResultsGridHeader_Action).Index;
			_grid.Cols[_colAction].Width = 160;
			_resultsGridInitialized = true;
		}

		protected override void SetMatchInGridRow(PfcMatchRecord match, iGRow row)
		{
			var matchBase = match.Match as PfcMatchBase;
			// Document-wide rows have no check box: their check's action applies to the whole document.
			row.Cells[COL_INDEX_CORRECT].Value = !_documentWide && !_defaultUncheckAll && (matchBase == null || matchBase.Certainty >= MINIMUM_CHECKED_MATCH_CERTAINTY);
			row.Cells[COL_INDEX_CORRECT].AuxValue = match;
			row.Cells[1].Value = GetTooltipText(matchBase?.Description);
			if (match.Match is PfcMatchVarPara varPara)
				row.Cells[3].Value = GetTooltipText(string.Concat(varPara.Runs.Select(run => run.Text)));
			else
				row.Cells[_colFoundText].Value = GetDisplayText(GetContextRangeTextAfterCorrection(match.Match, _app, PfcModificationOptionLibrary.ModificationOptionCodeDoNotChange));
			if (_documentWide)
			{
				row.Cells[_colAction].Value = GetDocumentWideAction(out bool _);
				return;
			}
			// The row's action is the option's type in a drop-down of the match's options, which
			// the user may change where there is more than one.
			List<PfcMatchModificationOption> options = matchBase?.ModificationOptions ?? new List<PfcMatchModificationOption> { match.Match.DefaultModificationOption };
			var list = new iGDropDownList();
			foreach (PfcMatchModificationOption option in options)
				list.Items.Add(option.Type, option.Prompt);
			row.Cells[_colAction].Style = new iGCellStyle(true) { DropDownControl = list, ReadOnly = options.Count > 1 ? iGBool.False : iGBool.True, SingleClickEdit = iGBool.True };
			SetRowAction(row, match.Match.DefaultModificationOption.Type);
		}

		/// <summary>
		/// Sets a row's action and shows what Correct makes of its found text with it.
		/// </summary>
		private void SetRowAction(iGRow row, int option)
		{
			row.Cells[_colAction].Value = option;
			if (_colChange >= 0)
				row.Cells[_colChange].Value = GetDisplayText(GetContextRangeTextAfterCorrection(GetMatch(row).Match, _app, option));
		}

		/// <summary>
		/// A document text as the list shows it: cut to the tooltip length, spaces, tabs, breaks and
		/// zero-width characters as their symbols, an optional hyphen as '¬' (as Word shows them).
		/// </summary>
		private string GetDisplayText(string text)
		{
			return GetTooltipText(text).ConvertNonPrintingSymbols(true, true, true, true, true).Replace('\u001F', '\u00AC');
		}

		/// <summary>
		/// What a document-wide check's action does, and whether that is Ignore.
		/// </summary>
		private string GetDocumentWideAction(out bool ignore)
		{
			switch (_parameters)
			{
				case PfcCheckParamsHiddenText hidden:
					ignore = hidden.DefaultAction == PfcDefaultHiddenTextAction.Ignore;
					return PfcHelpers.GetHiddenTextCheckActionDescription(hidden.DefaultAction);
				case PfcCheckParamsHighlightedText highlighted:
					ignore = highlighted.DefaultAction == PfcDefaultHighlightedTextAction.Ignore;
					return PfcHelpers.GetHighlightedTextCheckActionDescription(highlighted.DefaultAction);
				case PfcCheckParamsOptionalHyphens hyphens:
					ignore = hyphens.DefaultAction == PfcDefaultHyphenAction.Ignore;
					return PfcHelpers.GetOptionalHyphenCheckActionDescription(hyphens.DefaultAction);
				default:
					ignore = false;
					return null;
			}
		}

		/// <summary>
		/// Selects a match in the document: a paragraph variation, which keeps only its paragraph's
		/// start, selects its paragraph; hidden text is shown to select it.
		/// </summary>
		private void SelectInDocument(IPfcMatch match)
		{
			Word.Range paraRange = (match as PfcMatchVarPara)?.GetParaRange();
			try
			{
				WordHelpers.ScrollToRangeAndSelect(_app, paraRange ?? match?.WorkingRange, _checkType == PfcCheckType.HiddenText);
			}
			finally
			{
				JaldeNia.Office.OfficeHelpers.ReleaseComObject(paraRange);
			}
		}

		/// <summary>
		/// The Action box's option becomes the action of every row that offers it; Individual
		/// keeps each row's own.
		/// </summary>
		private void OnListActionChanged()
		{
			var option = (PfcMatchModificationOption)_cboAction.SelectedItem;
			if (option.Type == USE_INDIVIDUAL_ACTION)
				return;
			int changed = 0;
			foreach (iGRow row in _grid.Rows)
			{
				if (GetMatch(row)?.Match is PfcMatchBase match && match.ModificationOptions.Contains(option) && (int)row.Cells[_colAction].Value != option.Type)
				{
					SetRowAction(row, option.Type);
					changed++;
				}
			}
			UpdateActionControls(option.Type);
			OnActionChanged(changed);
		}

		/// <summary>
		/// A row's own action was chosen: the Action box shows Individual.
		/// </summary>
		private void OnRowActionChanged(iGRow row)
		{
			int option = (int)row.Cells[_colAction].Value;
			SetRowAction(row, option);
			_ignoreEvents = true;
			_cboAction.SelectedIndex = 0;
			_ignoreEvents = false;
			UpdateActionControls(option);
			OnActionChanged(1);
		}

		/// <summary>
		/// Shows the Action box where the matches offer more than one option, and the highlight
		/// colour box once an option (by default or chosen) highlights; the list grows to hold them.
		/// </summary>
		private void UpdateActionControls(int chosenOption)
		{
			_showHighlightColorControl = (_showHighlightColorControl || chosenOption == PfcModificationOptionLibrary.Instance.StandardOptionHighlightInColor.Type) && _highlightColorProperty != null;
			_pnlAction.Visible = _showActionControl;
			_pnlHighlightColor.Visible = _showHighlightColorControl;
			AdjustHeight();
		}

		public override void AddResults(List<PfcMatchRecord> resultList, string document = null)
		{
			FillMatchesList(_grid, resultList);
			if (_checkType == PfcCheckType.ParagraphFormatVariations)
				_grid.Cols[1].Text = string.Format(Properties.Resources.PreFlightChecker_Results_VarParas_Title_Tpl, _grid.Rows.Count);
			// The Action box lists Individual and every option the matches offer.
			_ignoreEvents = true;
			_cboAction.Items.Clear();
			_cboAction.Items.Add(new PfcMatchModificationOption(USE_INDIVIDUAL_ACTION, Properties.Resources.PreFlightChecker_Results_General_Action_Individual));
			if (!_documentWide && resultList != null)
				_cboAction.Items.AddRange(resultList.Select(record => record.Match).OfType<PfcMatchBase>().SelectMany(match => match.ModificationOptions).Distinct().ToArray());
			_cboAction.SelectedIndex = 0;
			_ignoreEvents = false;
			_showActionControl = _cboAction.Items.Count > 2;
			UpdateActionControls(PfcModificationOptionLibrary.ModificationOptionCodeDoNotChange);
		}

		/// <summary>
		/// A list without matches shows only its header; the base's height rule would give it the
		/// full 250 pixels and push the lists with matches out of sight. The lists' columns are
		/// wider than the pane: their scroll bar is left room below the header.
		/// </summary>
		private void AdjustHeight()
		{
			int emptyHeight = _grid.Header.Height + 4 + SystemInformation.HorizontalScrollBarHeight;
			Height = (_hasResults ? CalculateRequiredGridHeight(_grid) : emptyHeight) + (_pnlShowList?.Height ?? 0)
				+ (_showActionControl ? _pnlAction.PreferredSize.Height : 0) + (_showHighlightColorControl ? _pnlHighlightColor.PreferredSize.Height : 0);
		}

		public override void ClearResults() { ClearMatchesList(_grid); }

		public override void ReleaseComObjects() { ReleaseComObjects(_grid); }

		public override bool HasResults => _hasResults;

		public override PfcCheckType CheckType => _checkType;

		public override bool HasCheckedItems => GetCheckedMatches().Count > 0;

		/// <summary>
		/// The checked matches with their rows' options; document-wide checks (hidden and
		/// highlighted text, optional hyphens) give a scope without matches unless their action is
		/// Ignore. Where the highlight colour box is shown, the parameters are a copy with its colour.
		/// </summary>
		public override PfcMatchProcessorScope GetProcessingScope()
		{
			var matches = GetCheckedMatches();
			GetDocumentWideAction(out bool ignore);
			if (_documentWide ? ignore : matches.Count == 0 && PfcHelpers.IsNormalProcessableMatch(_checkType))
				return null;
			object parameters = _parameters;
			if (_showHighlightColorControl && _cboHighlightColor.SelectedColors != null)
			{
				parameters = ((System.ICloneable)_parameters).Clone();
				_highlightColorProperty.SetValue(parameters, _cboHighlightColor.SelectedColors.GetVbaColorValue(true));
			}
			return new PfcMatchProcessorScope(_checkType, matches, parameters);
		}

		private List<PfcMatchRecordProcessingInfo> GetCheckedMatches()
		{
			var matches = new List<PfcMatchRecordProcessingInfo>();
			foreach (iGRow row in _grid.Rows)
			{
				PfcMatchRecord match = GetMatch(row);
				if (match != null && GetMatchUpdateSetting(row))
					matches.Add(new PfcMatchRecordProcessingInfo { MatchRecord = match, ModificationOption = (int)row.Cells[_colAction].Value });
			}
			return matches;
		}
	}
}
