// Stands in for the push-button cell helper that comes with the grid control library
// TenTec.Windows.iGridLib (namespace PushButtonCells), written from the add-in's callers: once
// attached, the cells of the columns tagged "button" show their text on a push button, and a
// click on one raises CellButtonClicked with the cell's row and column.
using TenTec.Windows.iGridLib;

namespace PushButtonCells
{
	public delegate void iGButtonCellClickedEventHandler(int rowIndex, int colIndex);

	public class iGButtonCellManager
	{
		internal const string ButtonColTag = "button";

		public event iGButtonCellClickedEventHandler CellButtonClicked;

		public void Attach(iGrid grid)
		{
			grid.ButtonCells = this;
			grid.Invalidate();
		}

		internal void RaiseCellButtonClicked(int rowIndex, int colIndex) => CellButtonClicked?.Invoke(rowIndex, colIndex);
	}
}
