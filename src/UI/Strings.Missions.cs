/*
 * Supplies Strings with the mission texts: the smooth-landing challenge messages, the help lines
 * of the mission, lesson and challenge lists, and the formation results. It also holds the takeoff
 * lesson's step-by-step instructions and readouts. The speeds, angle and height in the takeoff
 * instructions are written into the sentences, not passed as arguments.
 */
namespace Alvatec.InfiniteRunway.UI
{
    public static partial class Strings
    {
        public static string LANDING_WELCOME_MESSAGE = "Welcome to the smooth landing challenge.";
        public static string LANDING_BRIEFING_MESSAGE = "Land on the runway ahead as softly as you can, on its centreline, and stop in as little runway as you can.";
        public static string LANDING_IMPOSSIBLE_INSTRUCTIONS = "Land on the runway: off it, the landing does not count.";
        /// <summary>
        /// {0} has no format, so the score prints as its own ToString gives it in the current
        /// culture: 87.5 gives "Landed. Score: 87.5".
        /// </summary>
        public static string LANDING_SCORE = "Landed. Score: {0}";
        public static string LANDING_FAILED = "The landing failed.";
        public static string Lessons = "Lessons";
        public static string PackageMissionsHelp = "Pick a mission, read what it asks, and tap Fly.";
        public static string PackageTutorialsHelp = "Pick a lesson, read what it teaches, and tap Fly.";
        public static string PackageChallengesHelp = "Pick a challenge, read what it asks, and tap Fly.";
        public static string MissionAircraftNotOwned = "This mission is flown in an aircraft you do not own yet: buy it on the aircraft page.";
        /// <summary>
        /// F0 rounds to whole seconds: 12.6 and 3.2 give "In the box 13 s, out 3 s".
        /// </summary>
        public static string FormationTimes = "In the box {0:F0} s, out {1:F0} s";
        /// <summary>
        /// Takes three arguments: the score, then the seconds in and out, rounded as in
        /// FormationTimes.
        /// </summary>
        public static string FormationScore = "Landed. Score: {0} ({1:F0} s in the box, {2:F0} s out)";
        public static string TakeoffTaxi = "Release the brakes and add a little throttle: taxi towards the runway.";
        public static string TakeoffLineUp = "Steer with the rudder and line up on the runway.";
        public static string TakeoffRotate = "The throttle is open. At 55 knots pull back gently to lift off.";
        public static string TakeoffClimb = "Keep the nose about 10 degrees up and climb at 70 knots to 500 feet.";
        public static string TakeoffDone = "Well done: you took off.";
        public static string PitchFormat = "Pitch {0:F0}°";
        public static string AirspeedFormat = "Airspeed {0:F0} kt";
        public static string LessonTakeoff = "Takeoff";
        public static string LessonTakeoffDescription = "From the stand to the runway, the takeoff roll, the rotation and the climb.";
        public static string LessonFirstFlight = "First flight";
        public static string LessonFirstFlightDescription = "A first flight from Half Moon Bay.";
    }
}
