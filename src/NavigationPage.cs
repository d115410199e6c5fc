using System;

using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Core;

using Microsoft.Xna.Framework;

using System.Xml.Serialization;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Navigation page that switches among full map, map with flight plan, and flight plan views.
    /// </summary>
    public class NavigationPage : HUDPageBase
    {
        private Grid fullMapGrid;
        private Grid mapAndFPLGrid;

private Grid flightPlanGrid;

        private Grid buttonsGrid;

        private MapControl[] maps;
        private MapControl currentMap;
        private PageMode mode;
        /// <summary>
        /// These flags stop one map's change events from feeding back into the others while the
        /// page copies state between maps.
        /// </summary>
        private bool ignoreMapItemChanges = false;
        private bool ignoreMapTransformChanges = false;
        private bool ignoreMapTrackingChanges = false;
        private Button settingsButton;
        private Button resetButton;
        private Button zoomInButton;
        private Button zoomOutButton;
        private Grid flightplanLegGrid;

        /// <summary>
        /// Write-only; the current mode is kept in mode.
        /// </summary>
        public PageMode Mode
        {
            set { this.mode = value; }
        }

        /// <summary>
        /// Makes the given grid the visible page content.
        /// </summary>
        private void ShowPage(Grid grid)
        {
        }
        
	private void NavigationPage_SelectedItemChanged(object sender, EventArgs e)
	{
	}

	private void NavigationPage_TransformUpdated(object sender, EventArgs e)
	{
	}

	private void NavigationPage_TrackingModeChanged(object sender, EventArgs e)
        {
        }

	public NavigationPage()
	{
	}

	private void FlightPlan_FlightPlanChanged(object sender, EventArgs e)
	{
	}

	/// <summary>
	/// Applies the page's shared options to one map control.
	/// </summary>
	private void SetMapOptions(MapControl mapControl)
	{
	}

	public override void NavigatedFrom()
	{
	}
    }
}
