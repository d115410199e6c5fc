/*
 * The ATC job board: destination airports with inbound flights, grouped by region, with five icon
 * columns showing which ATC facilities have an active session there. RefreshDashboard clears the
 * rows, fetches flight positions, waits for the active facilities, counts flights per known
 * destination, then fetches the ATC session to mark the active facility before writing rows and
 * raising SelectedItemChanged. updatePending keeps one refresh at a time, and lastUpdate with
 * TimeLimit lets a non-forced refresh through only once the data is that old. Setting TimeLimit in
 * the constructor starts the first refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alvatec.InfiniteRunway;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Timers;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.Cloud;
using Microsoft.WindowsAzure.MobileServices;
using System.Collections;

namespace Alvatec.InfiniteRunway.UI
{
    /// <summary>
    /// What the job board shows, as the user's ATC job stands: nothing, the airports with inbound
    /// flights, or the job being tracked.
    /// </summary>
    public enum AtcDisplayMode
    {
        Disabled,
        Inbound,
        Tracking,
    }

    public class ATCJobBoardControl : Grid
    {
        /// <summary>
        /// Raised on a grid selection change, when SelectedItem is set to a new item, and after
        /// each refresh that writes rows.
        /// </summary>
        public event EventHandler SelectedItemChanged;
        /// <summary>The controller's own aircraft cannot be picked (in the follow camera).</summary>
        public bool DisableMyPlaneSelection { get; set; }

        DataGrid destinationAirportDataGrid;
        Button refreshButton;
        /// <summary>
        /// The no-airports placeholder; Render adds it and RefreshDashboard removes it.
        /// </summary>
        Grid noItemsGrid;

        /// <summary>
        /// True from the start of a refresh until its rows are written or its flight fetch fails;
        /// while true, RefreshDashboard does nothing and Render adds no placeholder.
        /// </summary>
        bool updatePending;
        string nickname;

        /// <summary>
        /// One row of the board. AirplaneList holds the aircraft of the flights heading there,
        /// joined with '|', and the five flags light the icon columns.
        /// </summary>
        public class FlightScheduleItem
        {
            string region;

			public string Region { set { region = value; } get { return region; } }
            string destinationAirport;

			public string DestinationAirport { set { destinationAirport = value; } get { return destinationAirport; } }
            int airplaneCount;

			public int AirplaneCount { set { airplaneCount = value; } get { return airplaneCount; } }
            bool ground;

			public bool Ground { set { ground = value; } get { return ground; } }
            bool tower;

			public bool Tower { set { tower = value; } get { return tower; } }
            bool approach;

			public bool Approach { set { approach = value; } get { return approach; } }
            bool departure;

			public bool Departure { set { departure = value; } get { return departure; } }
            bool center;

			public bool Center { set { center = value; } get { return center; } }
            string airplaneList;

			public string AirplaneList { set { airplaneList = value; } get { return airplaneList; } }
        }

        FlightScheduleItem selectedItem;

		/// <summary>
		/// Selects the matching row by reference; an item that is not among the rows clears the
		/// grid selection but is still kept as SelectedItem. A change always raises
		/// SelectedItemChanged.
		/// </summary>
		public FlightScheduleItem SelectedItem
        {
            set
            {
                if (selectedItem != value)
                {
                    selectedItem = value;

                    // Compares as objects, so only the same instance matches, not an equal copy.
                    object dataGridItem = destinationAirportDataGrid.ListBox.Items.FirstOrDefault(i => i == selectedItem);

                    if (dataGridItem != null)
                    {
                        destinationAirportDataGrid.SelectedItem = dataGridItem;
                    }
                    else
                    {
                        destinationAirportDataGrid.SelectedItem = null;
                    }

                    // Raises SelectedItemChanged through the grid's handler, whether or not the
                    // grid reported a change.
                    destinationAirportDataGrid_SelectedIndexChanged(this,      
                        EventArgs.Empty);
                }
            }
            get
            {
                return selectedItem;
            }
        }

        public ATCJobBoardControl()
        {
            nickname = InfiniteFlightCloudService.UserInfo?.DisplayName;

            destinationAirportDataGrid = new DataGrid();
            destinationAirportDataGrid.AlternateBackground = UIResources.AlternatingColor;
            // Widths by share: region 2, airport 4, count 2 and 0.8 for each of the five icon
            // columns, 12 in all, so the airport column gets a third.
            destinationAirportDataGrid.Columns.Add(new DataGridColumnDefinition { Header = "Region", Binding = "Region", Percentage = 2, HasStar = true });
            destinationAirportDataGrid.Columns.Add(new DataGridColumnDefinition { Header = "Destination Airport", Binding = "DestinationAirport", Percentage = 4, HasStar = true });
            destinationAirportDataGrid.Columns.Add(new DataGridColumnDefinition { Header = "Airplanes", Binding = "AirplaneCount", Percentage = 2, HasStar = true });
            // Five icon columns, at indices 3 to 7; only the first has a header, and they bind
            // nothing because the cell renderer draws them.
            for (int i = 0; i < 5; i++)
                destinationAirportDataGrid.Columns.Add(new DataGridColumnDefinition { Header = i == 0 ? "ATC" : "", BindingStringFormat = "", Percentage = 0.8, HasStar = true });
            destinationAirportDataGrid.HeaderForeground = UIResources.AccentColor2;
            destinationAirportDataGrid.BackgroundColor = UIResources.BackgroundColor2;
            // Rows are 48 pixels high, leaving room for the 20 pixel icons centred in them.
            destinationAirportDataGrid.RowHeight = 48f;
            destinationAirportDataGrid.SelectedIndexChanged += destinationAirportDataGrid_SelectedIndexChanged;
            destinationAirportDataGrid.CellTapped += destinationAirportDataGrid_CellTapped;
            destinationAirportDataGrid.CellRendering += destinationAirportDataGrid_CellRendering;
            AddChild(destinationAirportDataGrid);
            
            refreshButton = new Button();
            refreshButton.BackgroundColor = UIResources.AccentColor;
            refreshButton.Font = UIResources.BoldFont;
            refreshButton.FontSize = UIResources.FontSizeSmall;
            refreshButton.ForegroundColor = UIResources.TextForegroundColor;
            refreshButton.Text = Strings.Get("RefreshList");
            refreshButton.HorizontalAlignment = HorizontalAlignment.Left;
            refreshButton.VerticalAlignment = VerticalAlignment.Top;
            refreshButton.Margin = new Margin(8, 8, 8, 8);
            refreshButton.Height = 50f;
            refreshButton.Width = 300f;
            refreshButton.ButtonClicked += refreshButton_ButtonClicked;
            AddChild(refreshButton);

            // Detached again in Dispose.
            CloudService.Instance.AuthenticationCompleted += CloudService_AuthenticationCompleted;
            // 15 minutes in seconds; since it differs from the initial 0, the setter runs a forced
            // refresh, so building the board starts the first fetch.
            TimeLimit = 15 * 60;
        }

        /// <summary>
        /// The board as part of another page, which sets its DisplayMode.
        /// </summary>
        public ATCJobBoardControl(bool embedded) : this()
        {
        }

        /// <summary>
        /// Starts as Inbound; changing the mode only shows or hides the board and starts no
        /// refresh.
        /// </summary>
        AtcDisplayMode displayMode = AtcDisplayMode.Inbound;

        /// <summary>
        /// A disabled board is hidden.
        /// </summary>
        public AtcDisplayMode DisplayMode
        {
            get { return displayMode; }
            set
            {
                displayMode = value;
                IsVisible = value != AtcDisplayMode.Disabled;
            }
        }

        /// <summary>
        /// Forwards the grid's selection change as SelectedItemChanged; the SelectedItem setter
        /// also calls it directly.
        /// </summary>
        private void destinationAirportDataGrid_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SelectedItemChanged != null)
            {
                SelectedItemChanged(this, EventArgs.Empty);
            }
        }
        
        public override void Dispose()
        {
            base.Dispose();
            CloudService.Instance.AuthenticationCompleted -= CloudService_AuthenticationCompleted;
        }

        /// <summary>
        /// A finished sign-in refreshes only if the data is older than TimeLimit.
        /// </summary>
        private void CloudService_AuthenticationCompleted(object sender, EventArgs e)
        {
            RefreshDashboard(false);
        }

        /// <summary>
        /// The button forces a refresh, unless one is already running.
        /// </summary>
        private void refreshButton_ButtonClicked(object sender, EventArgs e)
        {
            RefreshDashboard(true);
        }

        /// <summary>
        /// A tapped airport opens the facility selection, set on that airport.
        /// </summary>
        private void destinationAirportDataGrid_CellTapped(object sender, CellTappedEventArgs e)
        {
            // Rows keep the airport's Name, so the airport is found again by name; a row whose
            // airport is not in the database opens nothing.
            FlightScheduleItem item = e.Item as FlightScheduleItem;
            Place airport = item == null ? null : AviationDatabase.Instance.Airports.FirstOrDefault(p => p.Name == item.DestinationAirport);
            if (airport != null)
            {
                // The next page starts at the airport's position.
                PageManager.SetNextPage(new ATCFacilitySelectionPage(new Situation { StartLatitude = airport.Position.Latitude, StartLongitude = airport.Position.Longitude }));
            }
        }

        /// <summary>
        /// Draws a 14x20 icon centred in the cell for columns 3 to 7: ground, tower, approach,
        /// departure and center, purple when active and line-coloured when not; the other columns'
        /// text as the grid draws it.
        /// </summary>
        private void destinationAirportDataGrid_CellRendering(DataGrid grid, RenderingContext context, object item, string value, DataGridColumnDefinition column, Rectangle rowBounds, int columnIndex, Rectangle cellBounds, Color foreground)
        {
            // Columns 0 to 2 are text, and 3 to 7 icons. For a cell of 60 by 48 at (100, 200), the
            // icon's top left is (100 + 23, 200 + 14) = (123, 214).
            if (columnIndex > 2)
            {
                FlightScheduleItem flightScheduleItem = (FlightScheduleItem)item;

                Rectangle bounds = new Rectangle(cellBounds.X + ((cellBounds.Width - 14) / 2), cellBounds.Y + ((cellBounds.Height - 20) / 2), 14, 20);

                if (columnIndex == 3)
                {
                    // Purple when the facility has an active session at that airport, LineColor
                    // otherwise; the other four icons follow the same rule.
                    context.Draw(UIResources.ATCGround, bounds, flightScheduleItem.Ground ? Color.Purple : UIResources.LineColor);
                }
                else if (columnIndex == 4)
                {
                    context.Draw(UIResources.ATCTower, bounds, flightScheduleItem.Tower ? Color.Purple : UIResources.LineColor);
                }
                else if (columnIndex == 5)
                {
                    context.Draw(UIResources.ATCApproach, bounds, flightScheduleItem.Approach ? Color.Purple : UIResources.LineColor);
                }
                else if (columnIndex == 6)
                {
                    context.Draw(UIResources.ATCDeparture, bounds, flightScheduleItem.Departure ? Color.Purple : UIResources.LineColor);
                }
                else if (columnIndex == 7)
                {
                    context.Draw(UIResources.ATCCenter, bounds, flightScheduleItem.Center ? Color.Purple : UIResources.LineColor);
                }
            }
            else
            {
                // 6 pixels of padding on each side, and the text is cut with an ellipsis when too
                // long.
                cellBounds.Inflate(-6, 0);
                context.DrawString(grid.Font, grid.FontSize, value, cellBounds, column.HorizontalAlignment, VerticalAlignment.Center, Trimming.CharacterEllipsis, true, foreground);
            }
        }

        public override void Render(RenderingContext context)
        {
            destinationAirportDataGrid.IsVisible = (destinationAirportDataGrid.ListBox.Items.Count > 0);

            if (destinationAirportDataGrid.ListBox.Items.Count < 1)
            {
                // The placeholder is added once, only when the render area has a size and no
                // refresh is running; it stays until the next refresh removes it.
                if (context.Bounds != null && context.Bounds.Width > 0 && context.Bounds.Height > 0 && noItemsGrid == null && !updatePending)
                {
                    noItemsGrid = UIUtils.SetupNoItemsGrid(Strings.Get("NoAirports"));
                    AddChild(noItemsGrid);
                }
            }

            base.Render(context);
        }

        /// <summary>
        /// Cleared when a refresh starts, and set to the session's Id only when the session's
        /// airport is found.
        /// </summary>
        public string CurrentSessionID { get; set; }
        /// <summary>
        /// In seconds; the time since lastUpdate is measured against it.
        /// </summary>
        double timeLimit;
        /// <summary>
        /// Starts at DateTime's minimum, so the first refresh that is not forced goes ahead.
        /// </summary>
        DateTime lastUpdate;

        public double TimeLimit
        {
            set
            {
                if (timeLimit != value)
                {
                    timeLimit = value;
                    RefreshDashboard(true);
                }
            }
            get
            {
                return timeLimit;
            }
        }

        /// <summary>
        /// With TimeLimit 900 and rows written at 10:00:00, a call without force does nothing until
        /// after 10:15:00; a forced call goes ahead at once as long as no refresh is running. The
        /// rows are cleared at the start, so the board stays empty until the fetched data is
        /// written.
        /// </summary>
        public void RefreshDashboard(bool force)
        {
            if (!updatePending)
            {
                if (force || (DateTime.Now > lastUpdate.AddSeconds(timeLimit)))
                {
                    if (noItemsGrid != null)
                    {
                        RemoveChild(noItemsGrid);
                        noItemsGrid = null;
                    }
                    destinationAirportDataGrid.ListBox.Items.Clear();
                    destinationAirportDataGrid.SelectedItem = null;

                    // Set before any fetch, so a second call cannot start an overlapping refresh.
                    updatePending = true;
                    CurrentSessionID = null;

                    // Every known facility is marked inactive before anything is fetched, and in
                    // this method only the session step sets one active again.
                    foreach (ActiveATCFacility activeFacility in InfiniteFlightCloudService.ActiveATCFacilities)
                    {
                        activeFacility.SessionActive = false;
                    }

                    // The rest runs once the flight positions arrive.
                    InfiniteFlightCloudService.Client.GetFlightPositions().ContinueWith((flightPositionTask) =>
                    {
                        // A failed fetch or a null result ends the refresh with no rows.
                        if (flightPositionTask.IsCompletedSuccessfully && flightPositionTask.Result != null)
                        {
                            // Blocks until the facility fetch ends before the flights are counted.
                            RefreshATCList();
                            // Flights per destination code, counting only destinations known to
                            // the database: destinations X, X, Y and an unknown Z give X 2 and Y
                            // 1.
                            Dictionary<string, int> airportCount = new Dictionary<string, int>();

                            foreach (var flightPosition in flightPositionTask.Result)
                            {
                                Place airport = AviationDatabase.Instance.GetAirportByICAO(flightPosition.Destination);

                                if (airport != null)
                                {
                                    int count = 0;

                                    if (airportCount.TryGetValue(flightPosition.Destination, out count))
                                    {
                                        airportCount[flightPosition.Destination] = count + 1;
                                    }
                                    else
                                    {
                                        airportCount[flightPosition.Destination] = 1;
                                    }
                                }
                            }

                            // The ATC session is fetched only after the counts exist.
                            InfiniteFlightCloudService.Client.GetAtcSession().ContinueWith((sessionTask) =>
                            {
                                IEnumerator<int> task = Tasks.EnumerateReturn(sessionTask, count =>
                                {
                                    // This step acts only when given 0: it marks the facilities of
                                    // every counted airport inactive, then marks the session's
                                    // facility active.
                                    if (count == 0)
                                    {
                                        foreach (var item in airportCount)
                                        {
                                            Place airport = AviationDatabase.Instance.GetAirportByICAO(item.Key);

                                            if (airport != null)
                                            {
                                                foreach (ActiveATCFacility facility in InfiniteFlightCloudService.ActiveATCFacilities.Where(f => f.Airport == airport))
                                                {
                                                    facility.SessionActive = false;
                                                }
                                            }
                                        }

                                        // A session counts only when it was fetched and its
                                        // latitude, longitude and station type are all present.
                                        if (sessionTask.IsCompletedSuccessfully && sessionTask.Result != null && sessionTask.Result.Latitude.HasValue && sessionTask.Result.Longitude.HasValue && sessionTask.Result.StationType.HasValue)
                                        {
                                            // Finds the session's airport by exact coordinate
                                            // equality, so any rounding difference leaves no
                                            // airport and no active position.
                                            Place activeAirport = AviationDatabase.Instance.Airports.FirstOrDefault(p => p.Position.Latitude == sessionTask.Result.Latitude.Value && p.Position.Longitude == sessionTask.Result.Longitude.Value);

                                            // Only a session whose airport is found sets
                                            // CurrentSessionID.
                                            if (activeAirport != null)
                                            {
                                                CurrentSessionID = sessionTask.Result.Id;

                                                if (InfiniteFlightCloudService.ActiveATCFacilities != null)
                                                {
                                                    foreach (ActiveATCFacility facility in InfiniteFlightCloudService.ActiveATCFacilities.Where(f => f.Airport == activeAirport))
                                                    {
                                                        // The station type is cast to FacilityType, so at
                                                        // that airport only the facility of the session's
                                                        // type is active, and the others there are marked
                                                        // inactive.
                                                        facility.SessionActive = (facility.Type == (FacilityType)sessionTask.Result.StationType.Value);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                });

                                // The step that turns the counts into rows.
                                IEnumerator<bool> routineTask = Tasks.Enumerate(task, (success) =>
                                {
                                    // Keyed by region name, so airports whose regions share a name
                                    // share a group.
                                    Dictionary<string, RegionStats> regionStats = new Dictionary<string, RegionStats>();

                                    foreach (var item in airportCount.ToArray())
                                    {
                                        Place airport = AviationDatabase.Instance.GetAirportByICAO(item.Key);

                                        if (airport != null)
                                        {
                                            RegionStats airportRegionStats;

                                            if (!regionStats.TryGetValue(airport.Region.Name, out airportRegionStats))
                                            {
                                                airportRegionStats = new RegionStats();
                                                airportRegionStats.Region = airport.Region;
                                                airportRegionStats.Airports = new List<AirportStats>();
                                                // Every region's FlightCount is set to -1 and stays
                                                // so here, so all regions tie in the OrderBy below.
                                                airportRegionStats.FlightCount = -1;
                                                regionStats[airport.Region.Name] = airportRegionStats;
                                            }

                                            AirportStats stats = new AirportStats();
                                            stats.AirportName = airport.Name;
                                            stats.Region = airport.Region;
                                            // The facilities at this airport, with the
                                            // SessionActive flags the session step left.
                                            stats.Facilities = InfiniteFlightCloudService.ActiveATCFacilities.Where(f => f.Airport == airport).ToList();
                                            stats.FlightCount = item.Value;
                                            // The flights bound for this airport, whose aircraft
                                            // go into AirplaneList.
                                            stats.IncomingFlights = flightPositionTask.Result.Where(fp => fp.Destination == item.Key).ToList();

                                            airportRegionStats.Airports.Add(stats);
                                        }
                                    }

                                    destinationAirportDataGrid.ListBox.Items.Clear();
                                    destinationAirportDataGrid.SelectedItem = null;

                                    foreach (var regionItem in regionStats.Select(r => r.Value).OrderBy(r => r.FlightCount).ToArray())
                                    {
                                        // Within a region the busiest airport comes first: X with
                                        // 2 flights before Y with 1.
                                        foreach (var airportItem in regionItem.Airports.OrderByDescending(i => i.FlightCount))
                                        {
                                            destinationAirportDataGrid.ListBox.Items.Add(new FlightScheduleItem
                                            {
                                                DestinationAirport = airportItem.AirportName,
                                                Region = airportItem.Region.Id,
                                                AirplaneCount = airportItem.FlightCount,
                                                Ground = airportItem.Facilities.Any(f => f.SessionActive && f.Type == FacilityType.Ground),
                                                Tower = airportItem.Facilities.Any(f => f.SessionActive && f.Type == FacilityType.Tower),
                                                Approach = airportItem.Facilities.Any(f => f.SessionActive && f.Type == FacilityType.Approach),
                                                Departure = airportItem.Facilities.Any(f => f.SessionActive && f.Type == FacilityType.Departure),
                                                Center = airportItem.Facilities.Any(f => f.SessionActive && f.Type == FacilityType.Center),
                                                AirplaneList = string.Join("|", airportItem.IncomingFlights.Select(f => f.Aircraft).ToArray())
                                            });
                                        }
                                    }

                                    // lastUpdate is set only here, after rows are written, so the
                                    // TimeLimit wait counts from data that arrived.
                                    lastUpdate = DateTime.Now;
                                    updatePending = false;

                                    if (SelectedItemChanged != null)
                                    {
                                        SelectedItemChanged(this, EventArgs.Empty);
                                    }
                                });
                                task.MoveNext();
                            });
                        }
                        else
                        {
                            // A failed or null flight fetch clears only the pending flag: the rows
                            // stay empty and lastUpdate keeps the time of the last refresh that
                            // wrote rows.
                            updatePending = false;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Fetches the facilities open now; on the fetch's own thread, which waits for it. A failed
        /// fetch keeps the facilities known.
        /// </summary>
        private void RefreshATCList()
        {
            // WaitAny on the single task blocks this thread until the fetch ends, without
            // rethrowing a failure.
            System.Threading.Tasks.Task.WaitAny(InfiniteFlightCloudService.RefreshActiveATCFacilities());
        }

        /// <summary>
        /// One airport's figures while rows are built: name, region, facilities, flight count and
        /// the flights bound for it.
        /// </summary>
        private class AirportStats
        {
            string airportName;

			public string AirportName { set { airportName = value; } get { return airportName; } }
            Scenery region;

			public Scenery Region { set { region = value; } get { return region; } }
            List<ActiveATCFacility> facilities;

			public List<ActiveATCFacility> Facilities { set { facilities = value; } get { return facilities; } }
            int flightCount;

			public int FlightCount { set { flightCount = value; } get { return flightCount; } }
            List<FlightPositionEntry> incomingFlights;

			public List<FlightPositionEntry> IncomingFlights { set { incomingFlights = value; } get { return incomingFlights; } }
        }

        /// <summary>
        /// One region's group of airports while rows are built.
        /// </summary>
        private class RegionStats
        {
            Scenery region;

			public Scenery Region { set { region = value; } get { return region; } }
            List<AirportStats> airports;

			public List<AirportStats> Airports { set { airports = value; } get { return airports; } }
            int flightCount;

			public int FlightCount { set { flightCount = value; } get { return flightCount; } }
            int flightCountWithFlightPlans;

			public int FlightCountWithFlightPlans { set { flightCountWithFlightPlans = value; } get { return flightCountWithFlightPlans; } }

            public RegionStats()
            {

            }
        }
    }
}
