/*
 * A navigation page that shows the map alone, the map beside the flight plan, or the flight plan
 * alone, with view buttons below. The three layouts are grids stacked in one cell, and Mode makes
 * just one of them visible. Each grid holds its own map or plan control. The two maps mirror each
 * other's selection, view and tracking through their events, and flags stop the copies from
 * echoing back. The mode button cycles the layouts. Reset and zoom act on the map of the shown
 * layout, if it has one.
 */
using System;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.UI;

using Microsoft.Xna.Framework;

using System.Xml.Serialization;

namespace Alvatec.InfiniteRunway
{
    public class NavigationPage : HUDPageBase
    {
        private Grid fullMapGrid;
        private Grid mapAndFPLGrid;

private Grid flightPlanGrid;

        private Grid buttonsGrid;

        /// <summary>
        /// The first map fills the full-map layout; the second sits beside the flight plan.
        /// </summary>
        private MapControl[] maps;
        private MapControl currentMap;
        private PageMode mode;
        /// <summary>
        /// Set while one map's change is copied to the others. Each copy raises the same event on
        /// the other map, and without these flags the handlers would call each other back.
        /// </summary>
        private bool ignoreMapItemChanges = false;
        private bool ignoreMapTransformChanges = false;
        private bool ignoreMapTrackingChanges = false;
        private Button settingsButton;
        private Button resetButton;
        private Button zoomInButton;
        private Button zoomOutButton;
        private Grid flightplanLegGrid;

        private FlightPlanControl[] flightPlanControls;
        private MapItemInfoControl infoControl;

        /// <summary>
        /// Set-only: it records the mode and switches the visible layout.
        /// </summary>
        public PageMode Mode
        {
            set
            {
                this.mode = value;
                // This calls the page's own grid switch, not the base class's page swap.
                this.ShowPage(value == PageMode.FullMap ? fullMapGrid : value == PageMode.MapAndFPL ? mapAndFPLGrid : flightPlanGrid);
            }
        }

        /// <summary>
        /// The map of the shown grid, when it has one.
        /// </summary>
        public MapControl CurrentMap
        {
            get { return this.currentMap; }
        }

        public MapItemInfoControl InfoControl
        {
            get { return this.infoControl; }
        }

        private void ShowPage(Grid grid)
        {
            fullMapGrid.IsVisible = grid == fullMapGrid;
            mapAndFPLGrid.IsVisible = grid == mapAndFPLGrid;
            flightPlanGrid.IsVisible = grid == flightPlanGrid;
            // The plan-only layout has no map. Reset and zoom then do nothing.
            currentMap = grid == fullMapGrid ? maps[0] : grid == mapAndFPLGrid ? maps[1] : null;
            // Any open item information closes on a layout change.
            infoControl.Close();
        }

        /// <summary>
        /// The item tapped on one map is selected on the others, its information shows beside it
        /// and its context menu opens where it was tapped.
        /// </summary>
	private void NavigationPage_SelectedItemChanged(object sender, EventArgs e)
	{
            if (ignoreMapItemChanges)
                return;
            var map = (MapControl)sender;
            // Only the selection is copied here; the other maps' own selection events return at
            // once while the flag is up.
            ignoreMapItemChanges = true;
            foreach (var other in maps)
                if (other != map) other.SelectedItem = map.SelectedItem;
            ignoreMapItemChanges = false;
            // A cleared selection is mirrored, but no information or menu opens.
            if (map.SelectedItem == null)
                return;
            var bounds = this.Bounds;
            infoControl.SelectedObject = map.SelectedItem;
            // The information panel is placed at the tapped spot within the page's bounds, and the
            // item's context menu opens there too.
            infoControl.Show(map.SelectedPosition, ref bounds);
            infoControl.SelectorItem.OpenContextMenu(map.SelectedPosition);
	}

	private void NavigationPage_TransformUpdated(object sender, EventArgs e)
	{
            if (ignoreMapTransformChanges)
                return;
            var map = (MapControl)sender;
            ignoreMapTransformChanges = true;
            foreach (var other in maps)
                if (other != map) other.SetTransform(map.Center, map.Scale);
            ignoreMapTransformChanges = false;
	}

	private void NavigationPage_TrackingModeChanged(object sender, EventArgs e)
        {
            if (ignoreMapTrackingChanges)
                return;
            var map = (MapControl)sender;
            ignoreMapTrackingChanges = true;
            // The sending map is included too; setting its own mode again is harmless while the
            // flag is up.
            foreach (var other in maps)
                other.TrackingMode = map.TrackingMode;
            ignoreMapTrackingChanges = false;
        }

        /// <summary>
        /// The map alone, the map beside the flight plan, or the flight plan alone, with the view
        /// buttons under them: the first steps through the three.
        /// </summary>
	public NavigationPage()
	{
            ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            RowDefinitions.Add(new RowDefinition(70f, 0f));

            maps = new[] { new MapControl(), new MapControl() };
            flightPlanControls = new[] { new FlightPlanControl(), new FlightPlanControl() };
            fullMapGrid = new Grid();
            fullMapGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            fullMapGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            fullMapGrid.AddChild(0, 0, maps[0]);
            mapAndFPLGrid = new Grid();
            mapAndFPLGrid.ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 0.6f, true), new ColumnDefinition(0f, 0.4f, true) });
            mapAndFPLGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            mapAndFPLGrid.AddChild(0, 0, maps[1]);
            mapAndFPLGrid.AddChild(1, 0, flightPlanControls[0]);
            flightPlanGrid = new Grid();
            flightPlanGrid.ColumnDefinitions.Add(new ColumnDefinition(0f, 1f, true));
            flightPlanGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            flightPlanGrid.AddChild(0, 0, flightPlanControls[1]);
            // All three layouts share cell 0,0; visibility decides which one shows.
            foreach (var grid in new[] { fullMapGrid, mapAndFPLGrid, flightPlanGrid })
                AddChild(0, 0, grid);

            foreach (var map in maps)
            {
                // Wiring comes after each map gets its settings, so the assignment fires none of
                // these handlers.
                SetMapOptions(map);
                map.SelectedItemChanged += NavigationPage_SelectedItemChanged;
                map.TransformUpdated += NavigationPage_TransformUpdated;
                map.TrackingModeChanged += NavigationPage_TrackingModeChanged;
            }

            buttonsGrid = new Grid();
            buttonsGrid.RowDefinitions.Add(new RowDefinition(0f, 1f) { HasStar = true });
            settingsButton = new Button(Strings.MapMode, false);
            resetButton = new Button(Strings.MapReset, false);
            zoomInButton = new Button("+", false);
            zoomOutButton = new Button("-", false);
            foreach (var button in new[] { settingsButton, resetButton, zoomInButton, zoomOutButton })
            {
                button.Margin = new Margin(8, 8);
                buttonsGrid.ColumnDefinitions.Add(new ColumnDefinition(140f, 0f));
                buttonsGrid.AddChild(buttonsGrid.ColumnDefinitions.Count - 1, 0, button);
            }
            // Steps the mode's number by one and wraps after the third, so the layouts go round in
            // turn.
            settingsButton.ButtonClicked += (sender, e) => Mode = (PageMode)(((int)mode + 1) % 3);
            resetButton.ButtonClicked += (sender, e) => { if (currentMap != null) currentMap.ResetView(); };
            zoomInButton.ButtonClicked += (sender, e) => { if (currentMap != null) currentMap.ZoomIn(); };
            zoomOutButton.ButtonClicked += (sender, e) => { if (currentMap != null) currentMap.ZoomOut(); };
            AddChild(0, 1, buttonsGrid);

            infoControl = new MapItemInfoControl();
            // Added after the layouts, so the information panel draws over them.
            AddChild(0, 0, infoControl);
            InfiniteRunwayCore.Instance.FlightPlan.FlightPlanChanged += FlightPlan_FlightPlanChanged;
            // Setting the mode here also sets the first visibility and current map.
            Mode = PageMode.FullMap;
	}

        /// <summary>
        /// A changed plan is drawn on the maps and listed again; the info of a waypoint just added
        /// closes.
        /// </summary>
	private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
	{
            infoControl.Close();
	}

	private void SetMapOptions(MapControl mapControl)
	{
            // Each map is given the first map's Settings object.
            mapControl.Settings = maps[0].Settings;
	}

	public override void NavigatedFrom()
	{
            infoControl.Close();
            // A context menu left open from a map tap is closed with the page; other modal dialogs
            // stay.
            if (UIManager.Instance.ModalDialog is UI.ContextMenu)
                UIManager.Instance.ModalDialog = null;
	}
    }
}
