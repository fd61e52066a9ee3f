using TenTec.Windows.iGridLib;

namespace MinoVel
{
	internal abstract partial class PfcResultsListCtlBase
	{
		/// <summary>
		/// Sets up the check's results grid (columns, icons); called before rows are added.
		/// </summary>
		protected abstract void InitializeResultsGrid();

		/// <summary>
		/// Fills one grid row from a match: column COL_INDEX_CORRECT gets the check state and the
		/// match record in AuxValue.
		/// </summary>
		protected abstract void SetMatchInGridRow(PfcMatchRecord match, iGRow row);
	}
}
