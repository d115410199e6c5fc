namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string Loading = "Loading...";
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
