/*
 * A panel for the map item the user picked. Setting SelectedObject fills the title, the item row
 * and a line of details. Airports show their elevation in feet and list their runways, and during
 * a connected ATC session the airport's weather is requested. The WeatherUpdateReceived handler
 * fills the weather line when a report arrives for the airport that is still selected. Choosing a
 * runway sets it as the approach runway. Show places the panel next to a screen point inside the
 * given bounds, Close hides it, and Dispose detaches the weather handler.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using Alvatec.Framework;

using Alvatec.InfiniteRunway.ATC;
using Alvatec.InfiniteRunway.Cloud;
using Alvatec.InfiniteRunway.Core;
using Alvatec.InfiniteRunway.Weather;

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
        private static UserDetails userDetails;
        private static bool userDetailsRequestPending;
        private ATCFlightStrip userFlightStrip;
        private bool weatherRequestPending;
        private WeatherReport currentWeatherReport;
        private object selectedObject;
        private Button copyFlightPlanButton;
        /// <summary>
        /// The item's row with its flight plan buttons and context menu.
        /// </summary>
        private MapItemSelectorItemControl selectorItem;

        public object SelectedObject
        {
            get { return selectedObject; }
            set
            {
                selectedObject = value;
                // Every assignment rebuilds the panel's content, even when the same object is
                // assigned again.
                UpdatePages();
            }
        }

        public MapItemSelectorItemControl SelectorItem
        {
            get { return selectorItem; }
        }

        /// <summary>
        /// The title and text of the selected item; an airport also lists its runways.
        /// </summary>
		private void UpdatePages()
        {
            // A selection that is not a MapItem gives a null title and an empty item row.
            var item = selectedObject as MapItem;
            titleTextBlock.Text = item == null ? null : item.ICAO + " - " + item.Name;
            selectorItem.DataContext = item;
            runwaysListbox.Items.Clear();
            var airport = item as AirportItem;
            // The previous item's weather is cleared before a new report is requested, so it never
            // shows under another airport.
            weatherTextInfoControl.Text = null;
            currentWeatherReport = null;
            if (airport != null)
            {
                // Elevation is divided by 0.3048, the number of meters in a foot, so 100 becomes
                // about 328.1 before the format string shows it.
                genericTextInfoControl.Text = string.Format(Strings.MapItemAirport, airport.Airport.Elevation / 0.3048f);
                runwaysListbox.Items.AddRange(airport.Airport.Runway);
                // In a live session, the airport's report is asked for; it shows when it comes.
                var atc = ATCManager.Instance;
                if (atc != null && atc.World != null && atc.World.IsConnected)
                {
                    // Removing the handler before adding it keeps a single subscription however
                    // often an airport is selected.
                    atc.World.WeatherUpdateReceived -= World_WeatherUpdateReceived;
                    atc.World.WeatherUpdateReceived += World_WeatherUpdateReceived;
                    weatherRequestPending = true;
                    atc.DownloadWeatherUpdates(new[] { airport.ICAO });
                }
            }
            else if (item is VORMapItem)
            {
                // A VOR shows its frequency; any other item gets the generic text.
                genericTextInfoControl.Text = string.Format(Strings.MapItemVOR, ((VORMapItem)item).VOR.Frequency);
            }
            else
            {
                genericTextInfoControl.Text = Strings.MapItemFix;
            }
        }

        private void ShowTabControl(TabControl tabcontrol)
        { }

        public MapItemInfoControl()
        {
            ColumnDefinitions.AddRange(new[] { new ColumnDefinition(0f, 1f, true), new ColumnDefinition(60f, 0f) });
            // Rows: 44 pixels for the title, 36 for the details, 66 for the weather, the star row
            // for the runways and 70 for the item row. The 60-pixel column holds the close button.
            RowDefinitions.AddRange(new[] { new RowDefinition(44f, 0f), new RowDefinition(36f, 0f), new RowDefinition(66f, 0f), new RowDefinition(0f, 1f) { HasStar = true }, new RowDefinition(70f, 0f) });
            titleTextBlock = new TextBlock { Font = UIResources.BoldFont, VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(8, 0) };
            genericTextInfoControl = new TextBlock { VerticalTextAlignment = VerticalAlignment.Center, Margin = new Margin(8, 0) };
            weatherTextInfoControl = new TextBlock { TextWrapping = Alvatec.Framework.Threading.TextWrapping.Wrap, Margin = new Margin(8, 0) };
            closeButton = new Button("X", false) { Margin = new Margin(4, 4) };
            runwaysListbox = new ListBox { ItemHeight = 32 };
            selectorItem = new MapItemSelectorItemControl();
            AddChild(0, 0, titleTextBlock);
            AddChild(1, 0, closeButton);
            // The arguments are column, row, column span and row span; these rows span both
            // columns.
            AddChild(0, 1, 2, 1, genericTextInfoControl);
            AddChild(0, 2, 2, 1, weatherTextInfoControl);
            AddChild(0, 3, 2, 1, runwaysListbox);
            AddChild(0, 4, 2, 1, selectorItem);
            closeButton.ButtonClicked += closeButton_ButtonClicked;
            runwaysListbox.RenderingItem += runwaysListbox_RenderingItem;
            // The runway tapped is the one the autopilot's approach flies to.
            runwaysListbox.SelectedIndexChanged += (sender, e) =>
            {
                var runway = runwaysListbox.SelectedItem as RunwayDefinition;
                // UpdatePages puts runways in the list only when the selected item is an airport,
                // and this handler reads that airport from selectedObject.
                if (runway != null)
                    InfiniteRunwayCore.Instance.AirportManager.SetApproachRunway(((AirportItem)selectedObject).Airport, runway);
            };
            // Hidden until Show is called.
            IsVisible = false;
        }

        private void copyFlightPlanButton_ButtonClicked(object sender, System.EventArgs e) { }

        private void reportButton_ButtonClicked(object sender, System.EventArgs e)
        { }

		private void closeButton_ButtonClicked(object sender, System.EventArgs e)
        {
            Close();
        }

		private void Instance_Paused(object sender, System.EventArgs e)
        { }

        private void runwaysListbox_RenderingItem(ListBox list, RenderingContext context, object item, Rectangle bounds, Color foreground, int rowIndex)
        {
            var runway = (RunwayDefinition)item;
            // Runway length is converted the same way as elevation, by dividing by 0.3048. The
            // text starts 8 pixels in from the row's left edge.
            context.DrawString(UIResources.NormalFont, UIResources.FontSizeSmall, string.Format(Strings.MapItemRunway, runway.Name, runway.Heading, runway.Length / 0.3048f), new Rectangle(bounds.X + 8, bounds.Y, bounds.Width - 8, bounds.Height), HorizontalAlignment.Left, VerticalAlignment.Center, Trimming.None, true, foreground);
        }
        
        void World_WeatherUpdateReceived(object sender, WeatherUpdateReceivedEventArgs e)
        {
            var airport = selectedObject as AirportItem;
            // Reports for other airports, or reports arriving when no airport is selected, are
            // ignored.
            WeatherReport report = airport == null ? null : e.Reports.FirstOrDefault(r => r.ICAO == airport.ICAO);
            if (report == null)
                return;
            weatherRequestPending = false;
            currentWeatherReport = report;
            var metar = new Metar();
            // The raw METAR is parsed into its parts for the formatted line.
            metar.Parse(report.Metar);
            Wind wind = metar.wind;
            // The wind part is null when there is no speed; otherwise it is the direction and
            // speed, followed by G and the gust when there is one. Visibilities are joined by
            // spaces, and weather and clouds are joined by commas in one list.
            weatherTextInfoControl.Text = string.Format(Strings.MapItemWeather, metar.time.TextandUnit,
                wind.Speed == null ? null : wind.Direction.TextandUnit + " " + wind.Speed.TextandUnit + (wind.Gust == null ? null : " G " + wind.Gust.TextandUnit),
                string.Join(" ", metar.visibilityList.Select(v => v.TextandUnit)), string.Join(", ", metar.weatherList.Select(w => w.TextandUnit).Concat(metar.cloudsList.Select(c => c.TextandUnit))),
                metar.temperature.TextandUnit, metar.dewpoint.TextandUnit, metar.pressure.TextandUnit, metar.notes);
        }

        public void Close()
        {
            IsVisible = false;
            // Only the field is cleared; the texts stay until the next selection fills them.
            selectedObject = null;
        }

        public override void Update(float p)
        {
            base.Update(p);
        }

        static void SetTextBlockSizes(TextBlock textBlock)
        {
        }

        public override void Dispose()
        {
            // The handler added in UpdatePages is detached from the current manager's world.
            if (ATCManager.Instance != null && ATCManager.Instance.World != null)
                ATCManager.Instance.World.WeatherUpdateReceived -= World_WeatherUpdateReceived;
            base.Dispose();
        }

        internal void Show(Vector2 position, ref Rectangle maxBounds)
		{
            // A 420 by 366 box starting 270 pixels to the right of the point and 100 pixels above
            // it.
            var bounds = new Rectangle((int)position.X + 270, (int)position.Y - 100, 420, 366);
            // Clamping keeps the whole box inside maxBounds. With the point at 900, 50 and bounds
            // of 1024 by 768 from 0, 0, X goes from 1170 to 604 and Y from -50 to 0.
            bounds.X = MathHelper.Clamp(bounds.X, maxBounds.Left, maxBounds.Right - bounds.Width);
            bounds.Y = MathHelper.Clamp(bounds.Y, maxBounds.Top, maxBounds.Bottom - bounds.Height);
            Bounds = bounds;
            IsVisible = true;
		}

		public override void Render(RenderingContext context)
        {
            // The panel's background is drawn before its children so they appear on top.
            context.DrawRectangle(Bounds, new Color(38, 46, 58));
            base.Render(context);
        }
    }
}
