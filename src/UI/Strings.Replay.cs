/*
 * Holds the replay controls and status line, the violation names, the flight rating and logbook
 * labels, and the boarding-pass details of a flight, as Strings fields. The Format fields give the
 * numbers of the replay, the rating screen and the logbook totals.
 */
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
        /// <summary>
        /// Takes four arguments: a state text, the speed and two times. A speed of 0.5 prints
        /// "0.5x" and 2 prints "2x". mm\:ss shows only minutes and seconds, so 95 s gives "01:35"
        /// and 1 h 2 min 5 s gives "02:05". The doubled backslash is C# escaping and leaves one
        /// backslash, which makes the colon a literal in the time format.
        /// </summary>
        public static string ReplayStatusFormat = "{0} {1:0.##}x  {2:mm\\:ss} / {3:mm\\:ss}";
        public static string ReplayPlaying = "Playing";
        public static string ReplayPaused = "Paused";

        /// <summary>
        /// With ViolationAerobatics as its argument it gives "Violation: aerobatics".
        /// </summary>
        public static string ViolationFormat = "Violation: {0}";
        public static string ViolationFlightOverspeed = "speed over 250 kts below 10,000 ft";
        public static string ViolationGroundOverspeed = "taxi speed";
        public static string ViolationRunwayCamping = "standing on the runway";
        public static string ViolationAerobatics = "aerobatics";

        public static string FlightRatingTitle = "Flight rating";
        public static string ReputationEarned = "Reputation earned";
        public static string ReputationFormat = "{0:0.0}";
        public static string ViolationCountFormat = "Violations: {0}";
        /// <summary>
        /// Rounds to a whole percent: 12.6 gives "Penalty: 13 %".
        /// </summary>
        public static string PenaltyFormat = "Penalty: {0:0} %";
        /// <summary>
        /// 0.# drops a zero decimal: 3 gives "Standing: 3" and 3.44 gives "Standing: 3.4".
        /// </summary>
        public static string StandingFormat = "Standing: {0:0.#}";
        public static string BtnContinue = "Continue";
        public static string Logbook = "Logbook";
        public static string LogbookDate = "Date (UTC)";
        public static string LogbookAirplane = "Aircraft";
        public static string LogbookFrom = "From";
        public static string LogbookTo = "To";
        public static string LogbookDayTime = "Day";
        public static string LogbookNightTime = "Night";
        public static string LogbookTotalTime = "Total";
        /// <summary>
        /// Takes three arguments with no format, each printed by its own ToString. A TimeSpan of 95
        /// minutes therefore shows as 01:35:00.
        /// </summary>
        public static string LogbookTotalsFormat = "Landings: {0}    Total time: {1}    Longest flight: {2}";

        // The details of a flight.
        public static string BoardingPass_Summary_FlightDetailsSummary = "Flight";
        public static string BoardingPass_Detail_Airline_Code = "Airline";
        public static string BoardingPass_Detail_Flight_Number = "Flight number";
        public static string BoardingPass_Detail_Departing_Airport = "From";
        public static string BoardingPass_Detail_Destination_Airport = "To";
        public static string BoardingPass_Summary_FlightActualSummary = "Times (UTC)";
        public static string BoardingPass_Actual_Engine_On = "Engine on";
        public static string BoardingPass_Actual_Block_Out = "Block out";
        public static string BoardingPass_Actual_Takeoff = "Takeoff";
        public static string BoardingPass_Actual_Landing = "Landing";
        public static string BoardingPass_Actual_Engine_Off = "Engine off";
        public static string BoardingPass_Actual_Block_In = "Block in";
        public static string BoardingPass_Aircraft_Label = "Aircraft";
        public static string BoardingPass_Gate_Label = "Gate";
        public static string BoardingPass_Group_Label = "Group";
        public static string Globals_FlightTime_Label = "Flight time";
        public static string BoardingPass_Status_Label = "Status";
        public static string BoardingPass_Status_Completed_Landed = "Landed";
        public static string BoardingPass_Status_Completed_Airborne = "Ended in the air";
        public static string BoardingPass_Callsign_Label = "Call sign";
        public static string BoardingPass_Transponder_Code_Label = "Transponder";
    }
}
