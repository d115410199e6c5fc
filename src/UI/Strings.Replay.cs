namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string BtnRewind = "Back 15 s";
        public static string BtnReplay = "Replay";
        public static string BtnPlay = "Play";
        public static string BtnSlower = "Slower";
        public static string BtnFaster = "Faster";
        public static string BtnStop = "Stop";
        public static string BtnFlyFromHere = "Fly from here";
        public static string ReplayStatusFormat = "{0} {1:0.##}x  {2:mm\\:ss} / {3:mm\\:ss}";
        public static string ReplayPlaying = "Playing";
        public static string ReplayPaused = "Paused";

        public static string ViolationFormat = "Violation: {0}";
        public static string ViolationFlightOverspeed = "speed over 250 kts below 10,000 ft";
        public static string ViolationGroundOverspeed = "taxi speed";
        public static string ViolationRunwayCamping = "standing on the runway";
        public static string ViolationAerobatics = "aerobatics";

        public static string FlightRatingTitle = "Flight rating";
        public static string ReputationEarned = "Reputation earned";
        public static string ReputationFormat = "{0:0.0}";
        public static string ViolationCountFormat = "Violations: {0}";
        public static string PenaltyFormat = "Penalty: {0:0} %";
        public static string StandingFormat = "Standing: {0:0} %";
        public static string BtnContinue = "Continue";
    }
}
