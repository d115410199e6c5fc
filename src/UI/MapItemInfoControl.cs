using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Alvatec.Framework;

using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Cloud;

namespace Alvatec.InfiniteRunway.UI
{
	public class MapItemInfoControl : Grid
    {
        private TextBlock airportTextInfoControl;
        private TextBlock weatherTextInfoControl;
        private TextBlock aircraftTextInfoControl;
        private TextBlock genericTextInfoControl;
        private TabControl genericTabControl;
        private TabControl airportTabControl;
        private TabControl aircraftTabControl;
        private TextBlock titleTextBlock;
        private RectangleShape headerRectangle;	
        private ListBox runwaysListbox;
        private Button closeButton;
        private Button reportButton;
        /// <summary>
        /// Static, so every info pop-up shares one copy of the user details and one pending-request
        /// flag.
        /// </summary>
        private static UserDetails userDetails;
        private static bool userDetailsRequestPending;
#if ATC
        private ATCFlightStrip userFlightStrip;
#endif
        /// <summary>
        /// Per-instance flag, separate from the static user-details flag above.
        /// </summary>
        private bool weatherRequestPending;
#if ATC
        private WeatherReport currentWeatherReport;
#endif
        /// <summary>
        /// Held as object so one pop-up can show different kinds of map item, each with its own tab
        /// control.
        /// </summary>
        private object selectedObject;
        private Button copyFlightPlanButton;

        public object SelectedObject
        {
            set
            { }
        }

		private void UpdatePages()
        {
        }

        private void ShowTabControl(TabControl tabcontrol)
        { }

        public MapItemInfoControl() { }

        private void copyFlightPlanButton_ButtonClicked(object sender, System.EventArgs e) { }

        private void reportButton_ButtonClicked(object sender, System.EventArgs e)
        { }

		private void closeButton_ButtonClicked(object sender, System.EventArgs e)
        { }

		private void Instance_Paused(object sender, System.EventArgs e)
        { }

        private void runwaysListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        { }
        
        /// <summary>
        /// Raised from outside this control, so it can arrive after the pop-up has closed.
        /// </summary>
#if ATC
        void World_WeatherUpdateReceived(object sender, WeatherUpdateReceivedEventArgs e)
        {
        }
#endif

        public void Close()
        { }

        public override void Update(float p)
        { }

        static void SetTextBlockSizes(TextBlock textBlock)
        {
        }

        public override void Dispose()
        { }

        /// <summary>
        /// The bounds are passed by ref to avoid copying the struct. This method can change the
        /// caller's rectangle.
        /// </summary>
        internal void Show(Vector2 position, ref Rectangle maxBounds)
		{
		}

		public override void Render(RenderingContext context)
        { }
    }
}
