/*
 * Holds the main menu's texts in Strings: the time-of-day choices, the errors shown when a flight
 * cannot start, and the Live connection and sign-in notices. None of them has a placeholder.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string OK = "OK";
        public static string Back = "Back";
        public static string Time = "Time";
        public static string Sunrise = "Sunrise";
        public static string Noon = "Noon";
        public static string Sunset = "Sunset";
        public static string Night = "Night";
        public static string NLiveUTC = "Time: live (UTC)";
        public static string NCustomLocal = "Time: custom (local)";
        public static string WeightAndBalance = "Weight and balance";
        /// <summary>
        /// missingContent starts in lower case, unlike its neighbours. Get needs the exact
        /// spelling, so Get("MissingContent") comes back unchanged as the name itself.
        /// </summary>
        public static string missingContent = "The aircraft's content is missing.";
        public static string AircraftNotAvailable = "The chosen aircraft is not available on this device.";
        public static string UnableToStartFlight = "Unable to start the flight";
        public static string UnableConnectLIVE = "Unable to connect to Live: sign in first.";
        public static string SubscriptionExpired = "Your subscription has expired.";
        public static string ConnectedToLive = "Connected to Live.";
        public static string DisconnectedFromLive = "Disconnected from Live.";
        public static string SigningIn = "Signing in...";
    }
}
