using System;

using Microsoft.Xna.Framework;

using Alvatec.Framework;

namespace Alvatec.InfiniteRunway
{
	/// <summary>
	/// Grid wrapping a DataGrid that lists the flight plan.
	/// </summary>
	public class FlightPlanControl : Grid
	{
		private DataGrid flightPlanDataGrid;

		public FlightPlanControl()
		{
		}

		/// <summary>
		/// Sets which columns the flight plan grid shows.
		/// </summary>
		public void SetColumns(ColumnType[] columns)
		{
		}

		private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Per-cell hook for the flight plan grid, called with the row, column and cell bounds.
		/// </summary>
		private void flightPlanDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition columnDefinition, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
		{
		}
	}
}
