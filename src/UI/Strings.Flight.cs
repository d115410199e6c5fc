/*
 * Holds the loading-screen step captions of a flight and the pause, resume and end-flight button
 * texts as Strings fields. Each is a complete caption with no placeholder, so it is shown as
 * stored.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string LoadingStarting = "Starting";
        public static string LoadingDatabases = "Loading the databases";
        public static string LoadingInput = "Setting up the controls";
        public static string LoadingWeather = "Loading the weather";
        public static string LoadingEarth = "Loading the earth";
        public static string LoadingPhysics = "Setting up the physics";
        public static string LoadingAircraft = "Loading the aircraft";
        public static string LoadingScene = "Setting up the scene";
        public static string LoadingSituation = "Placing the aircraft";
        public static string BtnPause = "Pause";
        public static string BtnResume = "Resume";
        public static string BtnEndFlight = "End flight";
    }
}
