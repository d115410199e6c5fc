/*
 * A list of the flight plan's legs, with a button under it that clears the plan. The legs are
 * rebuilt from the plan's waypoints and the aircraft's position whenever the plan changes and once
 * a second, so distances and times follow the flight. Tapping a row runs the activate-leg command
 * with the row's index. SetColumns picks which leg values show, and the cell hook draws the active
 * leg in the accent colour with a bar at its left.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

namespace Alvatec.InfiniteRunway
{
	public class FlightPlanControl : Grid
	{
		private DataGrid flightPlanDataGrid;

		/// <summary>
		/// One row of the list: the leg that ends at a waypoint, from the one before (the first from
		/// the aircraft), with the totals from the aircraft.
		/// </summary>
		public class FlightPlanLeg
		{
			public string Waypoint { get; set; }
			public double Track { get; set; }
			public double Distance { get; set; }
			public double CumulativeDistance { get; set; }
			public double Time { get; set; }
			public double CumulativeTime { get; set; }
		}

		public FlightPlanControl()
		{
			RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
			RowDefinitions.Add(new RowDefinition(60f, 0f));
			ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
			flightPlanDataGrid = new DataGrid { Foreground = UIResources.TextForegroundColor, HeaderForeground = UIResources.InactiveForegroundColor, BackgroundColor = UIResources.BackgroundColor2, AlternateBackground = UIResources.AlternatingColor };
			flightPlanDataGrid.CellRendering += flightPlanDataGrid_CellRendering;
			flightPlanDataGrid.SelectedIndexChanged += (sender, e) =>
			{
				// The row index is passed as a string parameter named "Leg". Clearing the
				// selection to -1 runs nothing.
				if (flightPlanDataGrid.SelectedIndex >= 0)
					InputService.Instance.CommandsManager.ActivateFlightPlanLegCommand.Execute(new[] { new CommandParameter { Name = "Leg", Value = flightPlanDataGrid.SelectedIndex.ToString() } });
			};
			AddChild(0, 0, flightPlanDataGrid);
			var clearButton = new Button(Strings.ClearFPL, false) { Margin = new Margin(8, 8) };
			clearButton.ButtonClicked += (sender, e) => InputService.Instance.CommandsManager.ClearFlightPlanCommand.Execute();
			AddChild(0, 1, clearButton);
			SetColumns(new[] { ColumnType.WPT, ColumnType.DTK, ColumnType.DST, ColumnType.ETE });
			// Subscribed to the plan's change event, then filled once straight away so the list is
			// not empty until the first change.
			InfiniteRunwayCore.Instance.FlightPlan.FlightPlanChanged += FlightPlan_FlightPlanChanged;
			FlightPlan_FlightPlanChanged(this, EventArgs.Empty);
		}

		float refreshTime;

		/// <summary>
		/// The distances and times follow the aircraft, once a second.
		/// </summary>
		public override void Update(float p)
		{
			base.Update(p);
			// Time accumulates to one second, then the legs are rebuilt and the count restarts.
			refreshTime += p;
			if (refreshTime < 1)
				return;
			refreshTime = 0;
			FlightPlan_FlightPlanChanged(this, EventArgs.Empty);
		}

		public override void Render(RenderingContext context)
		{
			context.DrawRectangle(Bounds, new Color(18, 32, 48));
			base.Render(context);
		}

		public void SetColumns(ColumnType[] columns)
		{
			flightPlanDataGrid.Columns.Clear();
			foreach (var column in columns)
			{
				// The waypoint column gets twice the share of each other column. Headers come from
				// string keys named after the column type.
				var definition = new DataGridColumnDefinition { Header = Strings.Get(column.ToString()), HasStar = true, Percentage = column == ColumnType.WPT ? 2 : 1 };
				switch (column)
				{
					case ColumnType.WPT: definition.SetBinding(typeof(FlightPlanLeg), "Waypoint"); break;
					case ColumnType.DTK: definition.SetBinding(typeof(FlightPlanLeg), "Track"); definition.SetValueConverter(typeof(TrackConverter)); break;
					case ColumnType.DST: definition.SetBinding(typeof(FlightPlanLeg), "Distance"); definition.SetValueConverter(typeof(DistanceNauticalConverter)); break;
					case ColumnType.CUMDST: definition.SetBinding(typeof(FlightPlanLeg), "CumulativeDistance"); definition.SetValueConverter(typeof(DistanceNauticalConverter)); break;
					case ColumnType.ETE: definition.SetBinding(typeof(FlightPlanLeg), "Time"); definition.SetValueConverter(typeof(TimeConverter)); break;
					case ColumnType.CUMETE: definition.SetBinding(typeof(FlightPlanLeg), "CumulativeTime"); definition.SetValueConverter(typeof(TimeConverter)); break;
				}
				flightPlanDataGrid.AddColumn(definition);
			}
		}

		/// <summary>
		/// The legs again from the plan and where the aircraft is, flown at its ground speed.
		/// </summary>
		private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
		{
			var core = InfiniteRunwayCore.Instance;
			var legs = new List<FlightPlanLeg>();
			// Without an aircraft, the first leg starts at the flight's origin and every time is
			// zero.
			var from = core.Aircraft == null ? core.OriginLocation : core.Aircraft.State.Location;
			var speed = core.Aircraft == null ? 0 : core.Aircraft.State.GroundSpeed;
			double distance = 0, time = 0;
			foreach (var waypoint in core.FlightPlan.Waypoints)
			{
				// The east and north offsets of the waypoint from the leg's start give the leg's
				// straight-line length.
				AirportManager.Offset(from.Latitude, from.Longitude, new Coordinate(waypoint.Latitude, waypoint.Longitude), out double east, out double north);
				var leg = Math.Sqrt(east * east + north * north);
				distance += leg;
				// Times are left at zero below a ground speed of 1, which keeps a standing
				// aircraft from getting huge or infinite times.
				time += speed > 1 ? leg / speed : 0;
				// Atan2 of east over north measures the track clockwise from north: due east gives
				// 90, due west −90.
				legs.Add(new FlightPlanLeg { Waypoint = waypoint.ICAO, Track = MathHelper.ToDegrees((float)Math.Atan2(east, north)), Distance = leg, CumulativeDistance = distance, Time = speed > 1 ? leg / speed : 0, CumulativeTime = time });
				// The next leg starts at this waypoint.
				from = new Coordinate(waypoint.Latitude, waypoint.Longitude);
			}
			flightPlanDataGrid.ItemsSource = legs;
		}

		/// <summary>
		/// Per-cell hook for the flight plan grid, called with the row, column and cell bounds: the
		/// active leg is marked and drawn in the highlight colour.
		/// </summary>
		private void flightPlanDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition columnDefinition, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
		{
			var active = InfiniteRunwayCore.Instance.FlightPlan.ActiveLeg;
			// The row's place in the list is compared with the plan's active leg; a negative
			// active leg marks none.
			var isActive = active >= 0 && grid.ListBox.Items.IndexOf(item) == active;
			if (columnIndex == 0 && isActive)
				context.DrawRectangle(new Rectangle(rowBounds.X, rowBounds.Y, 4, rowBounds.Height), UIResources.AccentColor2);
			// The text is inset 6 pixels at each side.
			cellBounds.Inflate(-6, 0);
			context.DrawString(UIResources.NormalFont, UIResources.FontSizeSmall, value, cellBounds, columnDefinition.HorizontalAlignment, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, isActive ? UIResources.AccentColor2 : foreground);
		}
	}
}
