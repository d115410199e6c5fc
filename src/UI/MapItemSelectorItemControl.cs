using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;
using Alvatec.InfiniteRunway.ATC;

namespace Alvatec.InfiniteRunway.UI
{
	/// <summary>
	/// One row of the selector, with buttons to add the item to the flight plan and to fly direct
	/// to it.
	/// </summary>
	public class MapItemSelectorItemControl : Grid
    {
        private TextBlock infoTextBlock;
        private TextBlock infoTextBlock2;
        private Button addToFplButton;
        private Button directToButton;

        private ContextMenu contextMenu;
#if ATC
        private WeatherReport currentWeatherReport;
#endif
        private bool weatherRequestPending;

        /// <summary>
        /// Raised toward the owning selector, which handles it in control_FlightPlanItemAdded.
        /// </summary>
        public event System.EventHandler FlightPlanItemAdded;

        public event System.EventHandler DirectToButtonClicked;

        public MapItemSelectorItemControl()
        { }

        private void directToButton_ButtonClicked(object sender, System.EventArgs e)
        { }

        private void contextMenu_MenuItemClicked(object sender, System.EventArgs e)
        { }

        private void SetDirectTo()
        { }

        private void addToFplButton_ButtonClicked(object sender, System.EventArgs e)
        { }

        public override void Render(RenderingContext context)
        { }

        protected override void UpdateDataContext()
        { }

    }
}
