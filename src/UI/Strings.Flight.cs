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
        public static string FlightReadouts = "IAS {0:0} kt    ALT {1:0} ft    AGL {2:0} ft    VS {3:0} ft/min    HDG {4:000}\nPitch {5:0.0}    Bank {6:0.0}    G {7:0.00}\nThrottle {8:0} %    Flaps {9:0}    Gear {10}    Brakes {11}    {12}";
        public static string On = "on";
        public static string Off = "off";
        public static string OnGround = "On the ground";
        public static string StallWarning = "STALL";
    }
}
