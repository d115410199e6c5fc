/*
 * Gives Strings the map page's texts: the flight-plan buttons, the short column headings of the
 * plan table, and the formats of the map's item details.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string BtnMap = "Map";
        public static string BtnFlight = "Flight";
        public static string AddToFPL = "Add to FPL";
        public static string DirectTo = "Direct To";
        public static string ClearFPL = "Clear";
        public static string MapMode = "View";
        public static string MapReset = "Reset";
        public static string WPT = "WPT";
        public static string DTK = "DTK";
        public static string DST = "DST";
        public static string CUMDST = "Total";
        public static string ETE = "ETE";
        public static string CUMETE = "Total ETE";
        public static string MapItemAirport = "Airport, elevation {0:0} ft";
        /// <summary>
        /// Takes three arguments: "09", 92.4 and 7001 give "Runway 09: 092°, 7001 ft".
        /// </summary>
        public static string MapItemRunway = "Runway {0}: {1:000}\u00B0, {2:0} ft";
        public static string MapItemVOR = "VOR {0:0.00} MHz";
        public static string MapItemFix = "Fix";
        /// <summary>
        /// Has eight placeholders, none with a format. String.Format throws FormatException when
        /// given fewer than eight arguments.
        /// </summary>
        public static string MapItemWeather = "{0}: wind {1}, visibility {2}, {3}, {4}/{5}, {6}, {7}";
    }
}
