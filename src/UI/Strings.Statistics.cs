/*
 * Supplies Strings with the statistics and ranking texts: the time-scope choices, the loading and
 * failure notices, the service-state messages and the column headings of the results. All of them
 * are plain texts without placeholders.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string FlightTime = "Flight time";
        public static string Missions = "Missions";
        public static string Flights = "Flights";
        /// <summary>
        /// TimeScopeNow reads "This month": the field name and the text differ, and only the name
        /// is what Get looks up.
        /// </summary>
        public static string TimeScopeNow = "This month";
        public static string TimeScopeLastThreeMonths = "Last three months";
        public static string TimeScopeAllTime = "All time";
        public static string Loading = "Loading";
        public static string RankingFailed = "The ranking could not be loaded.";
        public static string YourRank = "Your rank";
        public static string NotRanked = "not ranked";
        public static string NotamsFailed = "The notices could not be loaded.";
        public static string ServerMaintenance = "The service is down for maintenance.";
        public static string NewVersionRequired = "A newer version of the program is needed to connect.";
        public static string noResults = "No results";
        public static string Cost = "Cost";
        public static string Experience = "Experience";
        public static string Takeoffs = "Takeoffs";
        public static string FuelConsumption = "Fuel consumption";
        public static string Quality = "Quality";
        public static string Violations = "Violations";
        public static string Highscore = "Highscore";
    }
}
